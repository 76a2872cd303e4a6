/*
 * Drives gamepad and keyboard navigation for whichever of the main, pause or audio panels is open.
 * Each frame it does nothing unless one panel is active in the hierarchy. If nothing is selected
 * and the player presses something, it gives focus to that panel's first selectable. It then
 * either moves a focused slider with the horizontal axis or, on MenuForward, clicks a focused
 * button. OnEnable gives the main menu focus as soon as the component turns on.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MenuNavigator : MonoBehaviour
{
    [Header("Paneli")]
    [Tooltip("Glavni menu (u MainMenu sceni)")]
    [SerializeField] private GameObject mainMenuPanel;

    [Tooltip("Pause menu (u level scenama)")]
    [SerializeField] private GameObject pauseMenuPanel;

    [Tooltip("Audio menu (može biti child pause ili main)")]
    [SerializeField] private GameObject audioMenuPanel;

    [Header("Prve selekcije")]
    [SerializeField] private Selectable firstMainSelectable;
    [SerializeField] private Selectable firstPauseSelectable;
    [SerializeField] private Selectable firstAudioSelectable;

    void Start()
    {
    }

    private bool upHeld = false;
    private bool downHeld = false;
    private bool lastPauseState = false; // pause state tracking
    private bool leftHeld = false;
    private bool rightHeld = false;

private void OnEnable()
    {
        // kada se MenuNavigator enable-uje (npr. scene loaded), force select ako je main panel open
        if (mainMenuPanel != null && mainMenuPanel.activeInHierarchy)
        {
            // This runs only if the main panel is already open when the component enables; the
            // pause and audio panels get focus from the auto-select in Update.
            EventSystem.current.SetSelectedGameObject(firstMainSelectable.gameObject);
        }
    }

    void Update()
    {
        // Provera da je bar jedan od menija aktivan (uključujući AudioMenu!)
        if ((!mainMenuPanel || !mainMenuPanel.activeInHierarchy) && 
            (!pauseMenuPanel || !pauseMenuPanel.activeInHierarchy) && 
            (!audioMenuPanel || !audioMenuPanel.activeInHierarchy))
            return;

        var eventSystem = EventSystem.current;
        GameObject selected = eventSystem.currentSelectedGameObject;

        // AUTO-SELECT AK NISTA SELEKTOVANO
        if (selected == null)
        {
            // Stick deflection past 0.5 on either axis, or a press of any of these three buttons,
            // counts as navigating; without it nothing gets selected and the null check below ends
            // the frame.
            bool anyInput = Mathf.Abs(Input.GetAxisRaw("Vertical")) > 0.5f || 
                           Mathf.Abs(Input.GetAxisRaw("Horizontal")) > 0.5f ||
                           Input.GetButtonDown("MenuForward") || 
                           Input.GetButtonDown("MenuBack") ||
                           Input.GetButtonDown("Submit");
            
            if (anyInput)
            {
                // Prioritetski redosled: Main → Pause → Audio
                if (mainMenuPanel != null && mainMenuPanel.activeInHierarchy)
                {
                    eventSystem.SetSelectedGameObject(firstMainSelectable.gameObject);
                }
                else if (pauseMenuPanel != null && pauseMenuPanel.activeInHierarchy)
                {
                    eventSystem.SetSelectedGameObject(firstPauseSelectable.gameObject);
                }
                else if (audioMenuPanel != null && audioMenuPanel.activeInHierarchy)
                {
                    eventSystem.SetSelectedGameObject(firstAudioSelectable.gameObject);
                }
                // Re-read so the rest of the frame works on the object that just received focus;
                // if none did, stop.
                selected = eventSystem.currentSelectedGameObject;
                if (selected == null) return;
            }
        }

        // NULL safety check for Selectable access
        try
        {
            if (selected == null)
            {
                return;
            }
            // A focused object without a Selectable is left alone.
            if (selected.GetComponent<Selectable>() == null)
            {
                return;
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError($"Error accessing Selectable component: {e.Message}");
            return;
        }
        
        // Horizontal navigation for sliders
        Slider slider = selected.GetComponent<Slider>();
        if (slider != null)
        {
            float inputHorizontal = Input.GetAxisRaw("Horizontal");
            // The 0.5 dead zone ignores small stick drift; at full tilt with a 0.02 s unscaled
            // frame, the value moves by 1 × 5 × 0.02 = 0.1, clamped to the slider's range.
            if (Mathf.Abs(inputHorizontal) > 0.5f)
            {
                // 5 units per second at full tilt, in unscaled time, so it moves while paused.
                slider.value = Mathf.Clamp(slider.value + inputHorizontal * 5f * Time.unscaledDeltaTime,
                    slider.minValue, slider.maxValue);
            }
            // A focused slider uses up the frame, so the MenuForward check below never runs while
            // one is selected.
            return;
        }

        // Aktivacija dugmeta / pausizacije
        if (Input.GetButtonDown("MenuForward"))
        {
            Button b = selected.GetComponent<Button>();
            // Only a Button whose object is active in the hierarchy is clicked; its onClick
            // listeners run directly, in the same frame as the press.
            if (b != null && b.gameObject.activeInHierarchy)
                b.onClick.Invoke();
        }
    }
}
