using UnityEngine;
using UnityEngine.SceneManagement;

public class Chest : MonoBehaviour
{
    public GameObject[] rings;
    Animator animator;

    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();
        Debug.Log("qweqwe" + SaveData.chestOpened);
        // Any other value leaves the chest in its default state. A value of 1 replays the open
        // trigger so the chest shows as already opened.
        if (SaveData.chestOpened == 1)
        {
            animator.SetTrigger("open");
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
