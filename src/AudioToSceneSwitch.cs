/*
 * Loads the named scene once the audio source has stopped after playing; the time check keeps a
 * source that never advanced from counting as finished.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioToSceneSwitch : MonoBehaviour
{
    public AudioSource audioSource;
    public string mainMenuSceneName = "MainMenu"; 

    void Update()
    {
        if (!audioSource.isPlaying && audioSource.time > 0)
        {
            SceneManager.LoadScene(mainMenuSceneName);
        }
    }
}
