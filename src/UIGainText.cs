/*
 * Floating text that rises, fades and then removes itself. Start runs the Fade coroutine, which
 * about every 0.01 seconds moves the object up by pushSpeed and lowers the Text alpha by
 * fadeSpeed. Once alpha drops below 0.2 it destroys the GameObject, which takes about forty steps
 * from full opacity at the defaults.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class UIGainText : MonoBehaviour {

    Color color;
    public GameObject player;
    public float fadeSpeed = 0.02f;
    public float pushSpeed = 0.02f;

    /// <summary>
    /// Reparents the text under the first object with the given tag.
    /// </summary>
    public void XPSetParent(string myparent)
    {
        transform.SetParent(GameObject.FindGameObjectWithTag(myparent).transform);
    }

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        StartCoroutine("Fade");
    }

    void Update()
    {
    }

    IEnumerator Fade()
    {
        while (true)
        {

            transform.position = new Vector3(transform.position.x, transform.position.y + pushSpeed, transform.position.z);

            color = GetComponent<Text>().color;
            color.a -= fadeSpeed;
            GetComponent<Text>().color = color;

            if (GetComponent<Text>().color.a < 0.2f)
            {
                DestroyObject(gameObject);
            }

            yield return new WaitForSeconds(0.01f);
        }
    }
}
