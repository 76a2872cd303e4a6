using UnityEngine;

/// <summary>
/// On the player's first entry it stops the boss music and plays the victory sound.
/// </summary>
public class EndHellRoom : MonoBehaviour
{
    public GameObject[] enemies;  // Enemies to detect
    public AudioSource bossMusic; // Boss fight music (already playing)
    public AudioSource victoryMusic; // Victory sound

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Trigger messages still reach a disabled script, so enabled is checked here.
        if (enabled && collision.CompareTag("Player"))
        {
            UnlockPassage();
        }
    }

    /// <summary>
    /// The enemies array is not read here.
    /// </summary>
    void UnlockPassage()
    {

        // Stop boss fight music
        bossMusic.Stop();

        // Play victory sound
        victoryMusic.Play();

        // Disable this script to prevent repeat triggering
        enabled = false;
    }
}
