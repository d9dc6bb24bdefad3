/*
 * Shows an Image overlay at full opacity when FadeToBlack is called, then lowers its alpha every
 * frame until it hides itself again.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fade : MonoBehaviour
{

    Color myColor;
    public float lowPitchRange = .95f;
    public float highPitchRange = 1.05f;
    float fadeSpeed = 0.02f;

    void Awake()
    {
        gameObject.SetActive(false);
        fadeSpeed = 0.04f;
    }

    // Update is called once per frame
    void Update()
    {
        myColor = GetComponent<Image>().color;
        if (gameObject.activeSelf)
        {
            myColor.a -= fadeSpeed;
            // At 0.04 per frame, alpha falls from 1 below 0.1 on the 23rd frame, so the fade's
            // length depends on frame rate.
            if (myColor.a <= 0.1f)
            {
                myColor.a = 0.1f;
                gameObject.SetActive(false);
            }
            GetComponent<Image>().color = myColor;
        }
    }

    public void FadeToBlack()
    {
        myColor.a = 1f;
        GetComponent<Image>().color = myColor;
        gameObject.SetActive(true);
    }



}
