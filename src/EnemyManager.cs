/*
 * Activates the boss room enemies with an objective update, then checks each frame whether every
 * enemy is destroyed or inactive. When all are, it swaps to victory music, reopens the door, sets
 * the exit objective and disables itself so the unlock runs once.
 */
using UnityEngine;

public class EnemyManager : MonoBehaviour
{
    public GameObject[] enemies; 
    public AudioSource bossMusic; 
    public AudioSource victoryMusic;
    public EnableDoorLiftController enableDoorLiftController;
    public ChangeObjective changeObjective;
    private bool enemiesActivated = false;

    public void ActivateEnemies()
    {
        foreach (GameObject enemy in enemies)
        {
            enemy.SetActive(true);
        }
        enemiesActivated = true;
        changeObjective.setText("Kill all enemies!");
    }

    void Update()
    {
       if (enemiesActivated && AreAllEnemiesDefeated())
        {
            UnlockPassage();
        }
    }

    private bool AreAllEnemiesDefeated()
    {
        foreach (GameObject enemy in enemies)
        {
            // Destroyed enemies compare equal to null and count as defeated, as do inactive ones;
            // an empty array counts as all defeated.
            if (enemy != null && enemy.activeSelf) 
            {
                return false; 
            }
        }
        
        return true; 
    }

    private void UnlockPassage()
    {
        bossMusic.Stop();
        victoryMusic.Play();
        enableDoorLiftController.EnableController();
        changeObjective.setText("Find the exit quickly!");
        this.enabled = false;
    }
}
