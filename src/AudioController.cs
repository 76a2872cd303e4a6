/*
 * Scales this source's volume by the saved "musicVolume" preference, reread every frame so a
 * settings change applies live. The Inspector volume is the ceiling: 0.8 with a preference of 0.5
 * gives 0.4.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioController : MonoBehaviour
{
    private AudioSource audioSource;
    private float initialVolume;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        // Captured once so each frame multiplies the original volume, not the previous result.
        initialVolume = audioSource.volume;
        UpdateVolume();
    }

    private void Update()
    {
        UpdateVolume();
    }

    private void UpdateVolume()
    {
        float musicVolume = PlayerPrefs.GetFloat("musicVolume", 1.0f);
        audioSource.volume = initialVolume * musicVolume;
    }
}
