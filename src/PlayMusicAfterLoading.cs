/*
 * Freezes game time for five real seconds after the scene starts, then resumes normal speed and
 * starts the music.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayMusicAfterLoading : MonoBehaviour
{

    public AudioSource audioSource;

    void Start()
    {
        StartCoroutine(FreezeTimeAndPlayAudio());
    }

    private IEnumerator FreezeTimeAndPlayAudio()
    {
        Time.timeScale = 0f;
        // A realtime wait is needed because scaled waits do not advance while timeScale is 0.
        yield return new WaitForSecondsRealtime(5f);
        Time.timeScale = 1f;
        
        if (audioSource != null)
        {
            audioSource.Play();
        }
    }
}
