using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
/// <summary>
/// Switches between the main menu and the audio panel and keeps the slider value in PlayerPrefs
/// "musicVolume".
/// </summary>
public class OpenAudioMenu : MonoBehaviour
{

    public GameObject audioMenuUI;
    [SerializeField] public GameObject mainMenuUI; 
    [SerializeField] private Slider VolumeSlider;
    
    [SerializeField] private Selectable firstAudioButton;


    // Start is called before the first frame update
    /**
     * On start set playerprefs to 1
     * Load current playerpref 1
     * Set current slider value as 1
     * If slider value changes save it in playerpref
     * Volume music value equal to slider value
     */
    public void Start() {

        if(!PlayerPrefs.HasKey("musicVolume")) {

            // First run defaults to full volume (1).
            PlayerPrefs.SetFloat("musicVolume", 1);
        }
        Load();
    }

    public void Update()
{
    // Closes only while the audio panel is active, so MenuBack/MenuPause elsewhere do nothing
    // here.
    if (Input.GetButtonDown("MenuPause") || Input.GetButtonDown("MenuBack"))
    {
        if (audioMenuUI.activeSelf)
        {
            Resume(); // ← sakrij audio menu i vrati se
        }
    }
}
    
    public void Resume()
    {
audioMenuUI.SetActive(false);
mainMenuUI.SetActive(true);
        // Leaves the selection empty; MenuNavigator selects again on the next input.
        EventSystem.current.SetSelectedGameObject(null);
    }
    
    public void Pause()
    {
        mainMenuUI.SetActive(false);
        audioMenuUI.SetActive(true);  
        // Clearing first makes the EventSystem register the new selection even if the same object
        // was selected.
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(firstAudioButton.gameObject);




    }

    /// <summary>
    /// Only saves; applying the volume to audio is left to the slider's other listeners.
    /// </summary>
    public void ChangeVolume() {

        Save();
    }

    private void Load() {

        float volume = PlayerPrefs.GetFloat("musicVolume");
        VolumeSlider.value = volume;
    }

    public void Save() {

        PlayerPrefs.SetFloat("musicVolume", VolumeSlider.value);
    }
}
