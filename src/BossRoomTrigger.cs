/*
 * On the player's first entry, starts the timer for duration seconds, swaps normal music for boss
 * music and activates the managed enemies. alreadyTriggered keeps later entries from restarting
 * the timer or music.
 */
using UnityEngine;

public class BossRoomTrigger : MonoBehaviour
{
    public AudioSource normalMusic;
    public AudioSource bossMusic;

    [Header("Duration in seconds")]
    public int duration = 60; 

    public Timer timer;
    public EnemyManager enemyManager;

    private bool alreadyTriggered = false; 

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (alreadyTriggered) return; 

        if (other.CompareTag("Player"))
        {
            alreadyTriggered = true; 

            timer.StartTimer(duration);
            normalMusic.Stop();
            bossMusic.Play();

            if (enemyManager != null)
            {
                enemyManager.ActivateEnemies();
            }
        }
    }
}
