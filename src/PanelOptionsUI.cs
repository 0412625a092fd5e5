/*
 * Options panel behaviour that keeps the settings checkboxes and sliders in step with Config and
 * with what is playing. Start caches the fullscreen checkbox. Update then runs a repeating timer
 * cycle: each time the timer finishes, the checkbox is set from the real window state and the
 * timer is dropped so the next frame starts a new one. Each Checked or Changed handler reads its
 * control by object name, writes the matching Config value and, for cursor, fullscreen and music,
 * pushes the change out at once. ButtonOK saves Config and returns to the main panel or the
 * in-game menu, depending on the loaded level.
 */
using UnityEngine;
public class PanelOptionsUI : MonoBehaviour
{
    /// <summary>
    /// Null means the next Update creates a new timer; it is set back to null after each sync,
    /// which makes the check repeat instead of running once.
    /// </summary>
    private Timer checkFullscreenTimer;
    /// <summary>
    /// Cached once in Start; while it is null the timer still cycles but no toggle state is set.
    /// </summary>
    private UIStateToggleBtn checkFullscreen;
    private void Start()
    {
        // Fond check object
        this.checkFullscreen = (UIStateToggleBtn)GameObject.Find("CheckBoxFullscreen").GetComponent("UIStateToggleBtn");
    }
    private void Update()
    {
        // Create and start timer
        if (this.checkFullscreenTimer == null)
        {
            // A new timer per cycle, so the checkbox is re-read once per timer period for as long
            // as the panel's object is active.
            this.checkFullscreenTimer = new Timer(2.0f);
            this.checkFullscreenTimer.Start();
        }
        // Check when the timer finishes
        if (this.checkFullscreenTimer != null)
        {
            this.checkFullscreenTimer.Update();
            if (this.checkFullscreenTimer.Finished)
            {
                // Set toggle
                if (this.checkFullscreen != null)
                {
                    // The checkbox follows Screen.fullScreen, the actual window state, rather than
                    // Config.Fullscreen, so it is corrected whenever the two differ.
                    if (Screen.fullScreen)
                    {
                        this.checkFullscreen.SetToggleState("Checked");
                    }
                    else
                    {
                        this.checkFullscreen.SetToggleState("Unchecked");
                    }
                }
                // Clearing the field lets the next Update begin another cycle.
                this.checkFullscreenTimer = null;
            }
        }
    }
    /// <summary>
    /// Click sounds are re-applied and Config is written before the panel switch. Which panel comes
    /// back depends on the level: the title screen gets its main panel plus a black fade and the
    /// tooltip wait, and any other level gets the in-game menu.
    /// </summary>
    private void ButtonOK()
    {
        // Set sound on all buttons
        Globals.SetAllButtonsClickSound();
        // Save settings
        Config.Save();
        // Bring in panel
        UIPanelManager panelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
        if (Application.loadedLevelName == "ScreenTitle")
        {
            panelManager.BringIn("PanelMain");
            Globals.StartBlackBehindFade("BlackFadeObject", false, true, -1f, 0.0f, 0.6f, Layers.MinigameMenu, 1.5f, 0.0f);
            ScreenTitle screen = (ScreenTitle)GameObject.Find("ScreenTitle").GetComponent("ScreenTitle");
            if (screen != null)
            {
                screen.WaitTooltips();
            }
        }
        else
        {
            panelManager.BringIn("PanelGameMenu");
        }
    }
    private void ButtonCredits()
    {
        // Bring in panel
        UIPanelManager panelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
        panelManager.BringIn("PanelCredits");
        // Set up gameobjects to be rendered by iso camera
        GameObject panelCredits = GameObject.Find("PanelCredits");
        // Runs after BringIn, moving the credits panel and all its children onto the MinigameMenu
        // layer.
        Globals.SetGameObjectAndChildrenLayer(panelCredits.transform, Layers.MinigameMenu);
    }
    /// <summary>
    /// Any state name other than "Checked" counts as off; SetupCustomCursor then applies the new
    /// Config value.
    /// </summary>
    private void CheckedCustomCursor()
    {
        // Get object
        UIStateToggleBtn checkBox = null;
        checkBox = (UIStateToggleBtn)GameObject.Find("CheckBoxCustomCursor").GetComponent("UIStateToggleBtn");
        // Set bool
        if (checkBox.StateName == "Checked")
        {
            Config.CustomCursor = true;
        }
        else
        {
            Config.CustomCursor = false;
        }
        // Tell cursor
        Globals.SetupCustomCursor();
    }
    /// <summary>
    /// SetupFullscreen applies the new Config value; the Update cycle later resets the checkbox
    /// from Screen.fullScreen if the window state does not match.
    /// </summary>
    private void CheckedFullscreen()
    {
        // Get object
        UIStateToggleBtn checkBox = null;
        checkBox = (UIStateToggleBtn)GameObject.Find("CheckBoxFullscreen").GetComponent("UIStateToggleBtn");
        // Set bool
        if (checkBox.StateName == "Checked")
        {
            Config.Fullscreen = true;
        }
        else
        {
            Config.Fullscreen = false;
        }
        // Tell container
        Globals.SetupFullscreen();
    }
    /// <summary>
    /// Music and environment tracks are handled together here: turning music on plays each one that
    /// exists, and turning it off pauses each one that exists.
    /// </summary>
    private void CheckedMusic()
    {
        // Get object
        UIStateToggleBtn checkBox = null;
        checkBox = (UIStateToggleBtn)GameObject.Find("CheckBoxMusic").GetComponent("UIStateToggleBtn");
        // Set bool
        if (checkBox.StateName == "Checked")
        {
            Config.MusicOn = true;
        }
        else
        {
            Config.MusicOn = false;
        }
        // Pause or play music
        if (Config.MusicOn)
        {
            // The isPlaying check keeps a track that is already running from being started again.
            if (Admin.SoundCore.CurrentAudioMusic != null && !Admin.SoundCore.CurrentAudioMusic.isPlaying)
            {
                Admin.SoundCore.CurrentAudioMusic.Play();
            }
            if (Admin.SoundCore.CurrentAudioEnvironment != null && !Admin.SoundCore.CurrentAudioEnvironment.isPlaying)
            {
                Admin.SoundCore.CurrentAudioEnvironment.Play();
            }
        }
        else
        {
            if (Admin.SoundCore.CurrentAudioMusic != null)
            {
                Admin.SoundCore.CurrentAudioMusic.Pause();
            }
            if (Admin.SoundCore.CurrentAudioEnvironment != null)
            {
                Admin.SoundCore.CurrentAudioEnvironment.Pause();
            }
        }
        // Music video
        if (Application.loadedLevelName == "ScreenTitle")
        {
            ScreenTitle screen = (ScreenTitle)GameObject.Find("ScreenTitle").GetComponent("ScreenTitle");
            if (screen != null)
            {
                if (Config.MusicOn)
                {
                    screen.GUIMenuVideoAudio.loop = true;
                    screen.GUIMenuVideoAudio.Play();
                }
                else
                {
                    screen.GUIMenuVideoAudio.Pause();
                }
            }
        }
    }
    /// <summary>
    /// Only stores Config.SoundOn; unlike music, nothing is paused or played here.
    /// </summary>
    private void CheckedSound()
    {
        // Get object
        UIStateToggleBtn checkBox = null;
        checkBox = (UIStateToggleBtn)GameObject.Find("CheckBoxSound").GetComponent("UIStateToggleBtn");
        // Set bool
        if (checkBox.StateName == "Checked")
        {
            Config.SoundOn = true;
        }
        else
        {
            Config.SoundOn = false;
        }
    }
    /// <summary>
    /// The slider value goes straight into Config.MusicVolume and is applied at once. The
    /// environment track shares the music volume, and on the title screen so does the menu video
    /// audio.
    /// </summary>
    private void ChangedMusicVolume()
    {
        // Get object
        UISlider slider = null;
        slider = (UISlider)GameObject.Find("SliderMusic").GetComponent("UISlider");
        // Set value
        Config.MusicVolume = slider.Value;
        // Set audio
        if (Admin.SoundCore.CurrentAudioMusic != null)
        {
            Admin.SoundCore.CurrentAudioMusic.volume = Config.MusicVolume;
        }
        if (Admin.SoundCore.CurrentAudioEnvironment != null)
        {
            Admin.SoundCore.CurrentAudioEnvironment.volume = Config.MusicVolume;
        }
        if (Application.loadedLevelName == "ScreenTitle")
        {
            ScreenTitle screen = (ScreenTitle)GameObject.Find("ScreenTitle").GetComponent("ScreenTitle");
            if (screen != null)
            {
                screen.GUIMenuVideoAudio.volume = Config.MusicVolume;
            }
        }
    }
    /// <summary>
    /// Stored in Config only; no playing source is adjusted here.
    /// </summary>
    private void ChangedSoundVolume()
    {
        // Get object
        UISlider slider = null;
        slider = (UISlider)GameObject.Find("SliderSound").GetComponent("UISlider");
        // Set value
        Config.SoundVolume = slider.Value;
    }
}
