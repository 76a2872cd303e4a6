using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mutes all audio through AudioListener.pause and keeps the choice in PlayerPrefs "muted" (1
/// muted, 0 sound on).
/// </summary>
public class MuteUnmuteAudio : MonoBehaviour
{
    
    [SerializeField] private Image soundOnIcon;
    [SerializeField] private Image soundOffIcon;
    
    private bool muted = false;

    // Start is called before the first frame update

    /**
     * Check playerpref if saved on slota, if not create i store mutated false (audio on)
     * Load that existing value, update the sprite in the button and mute/unmute
     * 
     * mute - buttonPressed = false 
     * unmute - buttonPressed = true
     */
    private void Start()
    {
        if(!PlayerPrefs.HasKey("muted"))
        {
           // First run defaults to sound on.
           PlayerPrefs.SetInt("muted", 0);
        } 
        Load();   
        UpdateButtonIcon();
        
        AudioListener.pause = muted;
    }

    public void OnButtonPress(){

        muted = !muted;
        // AudioListener.pause also stops audio when the game is not paused.
        AudioListener.pause = muted;

        Save();

        UpdateButtonIcon();

    }

    private void UpdateButtonIcon()
    {
// If muted, show mute icon (soundOffIcon) and hide unmute icon (soundOnIcon)
soundOnIcon.enabled = !muted;
// Exactly one of the two icons is visible.
soundOffIcon.enabled = muted;

    }

    private void Load(){

        muted = PlayerPrefs.GetInt("muted") == 1;

    }

    private void Save(){

        PlayerPrefs.SetInt("muted", muted ? 1 : 0); // 1 for true

    }
    
}
