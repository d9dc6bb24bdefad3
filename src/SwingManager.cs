/*
 * Persistent singleton that plays swing sounds, picking a random clip and pitch for each call.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class SwingManager : MonoBehaviour
{
    public static SwingManager instance = null;
    public AudioSource efxSource;
    public float lowPitchRange = 0.95f;
    public float highPitchRange = 1.05f;


    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    public void RandomizeSfx(params AudioClip[] clips)
    {
        int rndSfx = Random.Range(0, clips.Length);
        float rndPitch = Random.Range(lowPitchRange, highPitchRange);
        float rndVolume = Random.Range(0.5f, 0.8f);
        efxSource.pitch = rndPitch;
        efxSource.volume = rndVolume;
        efxSource.clip = clips[rndSfx];

        // The volume is fixed at 0.5 just before playback.
        efxSource.volume = 0.5f;
        efxSource.Play();
        // Setting time after Play starts the clip 0.1 seconds in.
        efxSource.time = 0.1f;
    }
}
