/*
 * Toggles pause on MenuPause by freezing time, showing the pause panel and freeing the cursor, and
 * undoes this on resume; Home and Restart load scenes with time restored.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour
{
    public GameObject pauseMenuUI;
    private bool isPaused = false;

    public Selectable firstPauseSelectable;

    void Update()
    {
        if (Input.GetButtonDown("MenuPause"))
        {
            if (isPaused)
            {
                Cursor.visible = false;
                Cursor.lockState = CursorLockMode.Locked;
                Resume();
            }
            else
            {
                Cursor.visible = true;
                Cursor.lockState = CursorLockMode.None;
                Pause();
            }
        }
    }

    public void Resume()
    {
        Time.timeScale = 1f;
        pauseMenuUI.SetActive(false);
        isPaused = false;

        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;

    }

    public void Home()
    {
        // Time scale carries over when a scene loads, so it is reset first or the new scene would
        // start frozen.
        Time.timeScale = 1f;
        SceneManager.LoadScene("MainMenu");
    }

    public void Restart()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    private void Pause()
    {


        Time.timeScale = 0f;
        pauseMenuUI.SetActive(true);
        isPaused = true;

        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None; // Za GamePad važno

        // Clearing first makes the EventSystem treat the first selectable as newly selected even
        // if it already was, so its highlight appears.
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(firstPauseSelectable.gameObject);

    }
}
