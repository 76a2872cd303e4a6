using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement; // Required for scene management 


/// <summary>
/// Counts down from StartTimer's duration in scaled time, then restarts the active scene through
/// SceneFader; it does nothing until StartTimer is called.
/// </summary>
public class Timer : MonoBehaviour
{
    public TextMeshProUGUI timerText; // Reference to the UI Text element
    private float timeRemaining;
    private bool timerRunning = false;

    private void Start()
    {
        // Initially hide the timer
        timerText.gameObject.SetActive(false);
    }

    public void StartTimer(float duration)
    {
        timeRemaining = duration;
        timerRunning = true;

        // Show the timer
        timerText.gameObject.SetActive(true);
    }

    private void Update()
    {
        if (timerRunning)
        {
            // The tick that crosses zero stops at 0 and shows 0:00; the next frame ends the timer.
            if (timeRemaining > 0)
            {
                timeRemaining = Mathf.Max(timeRemaining - Time.deltaTime, 0);
                UpdateTimerText();
            }
            else
            {
                timeRemaining = 0;
                // Cleared before TimerEnded so the end sequence runs only once.
                timerRunning = false;
                UpdateTimerText();
                TimerEnded();
            }
        }
    }

    private void UpdateTimerText()
    {
        // Example: 125.7 seconds gives minutes 2 and seconds 5, shown as "2:05".
        int minutes = Mathf.FloorToInt(timeRemaining / 60);
        int seconds = Mathf.FloorToInt(timeRemaining % 60);
        timerText.text = string.Format("{0}:{1:D2}", minutes, seconds);
    }

    private void TimerEnded()
    {
        // Get the name of the current scene
        string sceneName = SceneManager.GetActiveScene().name;

        // Needs a SceneFader on this same GameObject.
        GetComponent<SceneFader>().FadeToScene(sceneName);

        // Print to console for debugging
        Debug.Log("Timer ended!");

        // Hide the timer
        timerText.gameObject.SetActive(false);
    }
}
