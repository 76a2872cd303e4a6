using UnityEngine;

/// <summary>
/// Starts and stops looped playback on one AudioSource that must be assigned in the Inspector.
/// </summary>
public class AudioLoopController : MonoBehaviour
{
    public AudioSource audioSource;  // Reference to the AudioSource component

    // Call this function to play the sound and make it loop
    public void PlaySoundWithLoop()
    {
        // Check if the AudioSource component is assigned
        if (audioSource == null)
        {
            Debug.LogError("AudioSource is not assigned in the Inspector!");
            return;
        }

        audioSource.loop = true;  // Ensures the audio loops

        // Calling this again does not restart a sound already playing.
        if (!audioSource.isPlaying)  // To prevent restarting the audio if it's already playing
        {
            audioSource.Play();
        }
    }

    // Call this function to stop the sound (if needed)
    public void StopSound()
    {
        // Check if the AudioSource component is assigned
        if (audioSource == null)
        {
            Debug.LogError("AudioSource is not assigned in the Inspector!");
            return;
        }

        // Clearing loop before Stop means a later Play will not loop unless PlaySoundWithLoop is
        // used.
        audioSource.loop = false;  // Stops the loop from being enabled
        if (audioSource.isPlaying) // To prevent stopping if the sound isn't playing
        {
            audioSource.Stop();  // Stops the audio if needed
        }
    }
}
