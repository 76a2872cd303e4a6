/*
 * The menu, settings, fade, scene start and credits jobs, played in the example's scenes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MenuTests
{
    /// <summary>
    /// The null-conditional gives null, not an exception, when nothing is selected.
    /// </summary>
    private static string Selected => EventSystem.current.currentSelectedGameObject?.name;

    [Fact]
    public void PlayLoadsLevelOneWithTimeRunningAndQuitEnds()
    {
        Start("MainMenu");
        Run("1");
        // Time is stopped and the cursor hidden and locked first, so the asserts show that Play
        // undoes all three.
        Time.timeScale = 0f;
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        Run("1 click=Play");
        Assert.Equal(("Level 1", 1), (Scene, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal((true, CursorLockMode.None), (Cursor.visible, Cursor.lockState));

        Start("MainMenu");
        Run("1 click=Quit");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void AudioPanelLoadsSavesAndAppliesTheVolume()
    {
        Start("MainMenu");
        // The saved volume is set before the panel opens, so the panel must load it into the
        // slider. The music at 0.4 here and 0.2 at 0.25 matches a music volume of 0.8 times the
        // saved value.
        PlayerPrefs.SetFloat("musicVolume", 0.5f);
        Run("1 click=Audio");
        Assert.Null(Find("MainPanel"));
        Assert.Equal("VolumeSlider", Selected);
        Near(0.5f, Get<Slider>("VolumeSlider").value);
        Near(0.4f, Get<AudioSource>("Music").volume);

        // Time is stopped, yet holding left for 3 steps still lowers the value to 0.25, so slider
        // input does not rely on timeScale.
        Time.timeScale = 0;
        Run("3 Horizontal=-1");
        Near(0.25f, PlayerPrefs.GetFloat("musicVolume"));
        Near(0.2f, Get<AudioSource>("Music").volume);

        Run("1 MenuBack");
        Assert.Null(Find("AudioPanel"));
        Assert.NotNull(Find("MainPanel"));
        // Leaving the panel brings back the main panel with nothing selected.
        Assert.Null(Selected);
    }

    [Fact]
    public void MuteButtonPausesAudioSavesAndSwapsIcons()
    {
        Start("MainMenu");
        Run("1");
        // The first step already saves muted as 0 with the listener not paused.
        Assert.Equal((true, 0, false), (PlayerPrefs.HasKey("muted"), PlayerPrefs.GetInt("muted"), AudioListener.pause));
        Run("1 click=Audio", "1 click=MuteButton");
        Assert.Equal((1, true), (PlayerPrefs.GetInt("muted"), AudioListener.pause));
        Assert.Equal((false, true), (Get<Image>("SoundOnIcon").enabled, Get<Image>("SoundOffIcon").enabled));
        // Host.Dump holds the text the run has written, including the paused listener and music.
        Assert.Contains("sound paused", Host.Dump());
        Assert.Contains("audio Music paused", Host.Dump());
        Run("1 click=MuteButton");
        Assert.Equal((0, false), (PlayerPrefs.GetInt("muted"), AudioListener.pause));
        Assert.Contains("audio Music playing", Host.Dump());
        Assert.Equal((true, false), (Get<Image>("SoundOnIcon").enabled, Get<Image>("SoundOffIcon").enabled));
    }

    [Fact]
    public void GamepadSelectsFirstMovesSlidersAndClicksButtons()
    {
        Start("MainMenu");
        Run("1");
        Assert.Equal("Play", Selected);
        // With the selection cleared, vertical input selects the first button again.
        EventSystem.current.SetSelectedGameObject(null);
        Run("1 Vertical=1");
        Assert.Equal("Play", Selected);

        Run("1 click=Audio");
        EventSystem.current.SetSelectedGameObject(null);
        // Submit with nothing selected picks the volume slider.
        Run("1 Submit");
        Assert.Equal("VolumeSlider", Selected);
        // MenuForward on the audio panel leaves it open.
        Run("1 MenuForward");
        Assert.NotNull(Find("AudioPanel"));

        // Back returns to the main panel, and MenuForward there starts Level 1 as Play does.
        Run("1 MenuBack", "1 MenuForward");
        Assert.Equal("Level 1", Scene);
    }

    [Fact]
    public void PauseMenuPausesResumesRestartsAndGoesHome()
    {
        Start("Level 1");
        Run("1", "1 MenuPause");
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(Find("PausePanel"));
        Assert.Equal("ResumeButton", Selected);
        Assert.Equal((true, CursorLockMode.None), (Cursor.visible, Cursor.lockState));
        Run("1 MenuForward");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Find("PausePanel"));
        Assert.Equal((false, CursorLockMode.Locked), (Cursor.visible, Cursor.lockState));
        // Pause, one step, then pause again resumes, so time runs again.
        Run("1 MenuPause", "1", "1 MenuPause");
        Assert.Equal(1f, Time.timeScale);

        Teleport(-2);
        // Restart puts the player back at x 0 from -2 with time running.
        Run("1", "1 MenuPause", "1 click=RestartButton");
        Assert.Equal((1f, 0f), (Time.timeScale, Player.position.x));
        Run("1", "1 MenuPause", "1 click=HomeButton");
        Assert.Equal(("MainMenu", 1f), (Scene, Time.timeScale));
    }

    [Fact]
    public void ScenesFadeFromBlackAndFadeToBlackBeforeLoading()
    {
        Start("Level 1");
        Run("30");
        // Thirty steps into a scene the black cover is about half clear, within 0.05, and it is
        // fully clear by step 62.
        Near(0.5f, Get<Image>("Fade").color.a, 0.05f);
        Run("32");
        Assert.Equal(0f, Get<Image>("Fade").color.a);

        // FadeToScene darkens to half over 30 steps while Level 1 stays loaded, then loads Level 2
        // within 31 more.
        Get<SceneFader>("Player").FadeToScene("Level 2");
        Run("30");
        Near(0.5f, Get<Image>("Fade").color.a, 0.05f);
        Assert.Equal("Level 1", Scene);
        Run("31");
        Assert.Equal("Level 2", Scene);

        Start("MainMenu");
        Run("10");
        Assert.Equal(0f, Get<Image>("Fade").color.a);
    }

    [Fact]
    public void SceneStartSetsFrameRateCursorAndFreezesUntilTheMusic()
    {
        Start("Level 1");
        Run("1");
        // The first lines written on a level's start record the hidden locked cursor, a frame rate
        // of 300 and sound on.
        Assert.StartsWith("cursor hidden locked frame rate 300 sound on\n", Host.Dump());

        Start("MainMenu");
        Run("1");
        Assert.True(Cursor.visible);
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        // The menu's cursor changes made by hand hold for 298 steps and are undone by step 301.
        Run("298");
        Assert.False(Cursor.visible);
        Run("3");
        Assert.Equal((true, CursorLockMode.None), (Cursor.visible, Cursor.lockState));

        Start("Credits");
        // The credits keep time stopped and the music off for 298 steps, and both start by step
        // 301.
        Run("298");
        Assert.Equal((0f, false), (Time.timeScale, Get<AudioSource>("CreditsMusic").isPlaying));
        Run("3");
        Assert.Equal((1f, true), (Time.timeScale, Get<AudioSource>("CreditsMusic").isPlaying));
    }

    [Fact]
    public void CreditsScrollUpAndReturnToTheMenuWhenTheMusicEnds()
    {
        Start("Credits");
        Run("301", "60");
        // One second after the music starts the credits text has risen to about y -250.
        Near(-250f, Find("CreditsText").transform.position.y, 1f);
        Run("1080");
        Assert.Equal("Credits", Scene);
        Run("120");
        // The menu loads between 1,441 and 1,561 steps after the credits begin.
        Assert.Equal("MainMenu", Scene);
    }
}
