/*
 * Persistent singleton with separate audio sources for effects, footsteps and music. Effects and
 * footsteps pick a random clip from the given list and a random pitch, and the music calls only
 * start or stop playback when it is not already in that state.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance = null;
    public AudioSource efxSource;
    public AudioSource footStepsSource;
    public AudioSource musicSource;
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

    public void StopFootsteps()
    {
        if (footStepsSource.isPlaying)
        {
            footStepsSource.Stop();
        }
    }

    public void PlayFootsteps(params AudioClip[] clips)
    {
        // Integer Random.Range excludes the maximum, so any clip index can be picked; an empty
        // list makes clips[0] throw.
        int rndSfx = Random.Range(0, clips.Length);
        float rndPitch = Random.Range(0.95f, 1.05f);
        footStepsSource.pitch = rndPitch;
        footStepsSource.clip = clips[rndSfx];
        footStepsSource.Play();
    }

    public void RandomizeSfx(params AudioClip[] clips)
    {
        int rndSfx = Random.Range(0, clips.Length);
        // Moves the pitch window down by 0.3: with the defaults, effects play between 0.65 and
        // 0.75.
        float rndPitch = Random.Range(lowPitchRange - 0.3f, highPitchRange - 0.3f);
        efxSource.pitch = rndPitch;
        efxSource.clip = clips[rndSfx];
        efxSource.Play();
    }

    public void PlaySingle(AudioClip clip)
    {
        // Uses whatever pitch the last RandomizeSfx call left on efxSource.
        efxSource.clip = clip;
        efxSource.Play();
    }

    public void PlayAudio()
    {
        if (!musicSource.isPlaying)
        {
            musicSource.Play();
        }

    }

    public void StopAudio()
    {
        if (musicSource.isPlaying)
        {
            musicSource.Stop();
        }

    }
}
