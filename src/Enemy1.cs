using UnityEngine;

/// <summary>
/// Empty component. Both of its Unity callbacks do nothing.
/// </summary>
public class Enemy1 : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
