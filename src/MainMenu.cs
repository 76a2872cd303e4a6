/*
 * Loads build index 1 with time running and a visible, unlocked cursor, or quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public void PlayGame()
    {
        SceneManager.LoadScene(1); 
        Time.timeScale = 1f; // Ensure game is running
        Cursor.visible = true; // Shows cursor
        Cursor.lockState = CursorLockMode.None;
    }    

    public void QuitGame()
    {
        Application.Quit();
    }
}
