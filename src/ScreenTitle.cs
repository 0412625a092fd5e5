/*
 * Runs the title menu. Awake adds the credits and options panels. Start sets the localized and
 * welcome text, unlocks arcade mode once the story is complete, starts the menu video and music,
 * and brings in the main panel after a short delay. Each frame, Update scans typed text for a
 * cheat phrase and runs the debug keys and the arcade tooltip, but hands the frame to an open game
 * dialog instead when one exists. OnGUI draws two debug overlays: a notice after the config folder
 * is zipped, and a warp zone that jumps to a chosen story index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

public class ScreenTitle : MonoBehaviour
{
    public GUITexture GUIMenuVideo;
    public AudioSource GUIMenuVideoAudio;
    public GameObject GoWelcomeMessage;
    public GameObject GoButtonBuyNow;
    public GameObject GoLockedChain;
    public GameObject GoSurveyBuild;
    /// <summary>
    /// Compared in LogicTooltips against the mouse position after Globals.GetScreenToWorldPoint;
    /// Rect.Contains uses only its x and y.
    /// </summary>
    public Rect RectTooltipArcadeMode;
    public SpriteText TextTooltipArcadeMode;

    /// <summary>
    /// Stays false until 1.5 seconds after PanelMain is brought in. LogicTooltips keeps the tooltip
    /// hidden while this is false.
    /// </summary>
    private bool showTooltips = false;
    /// <summary>
    /// Set when the config zip is written. DrawHud shows the notice until OK or Return is pressed.
    /// </summary>
    private bool showZipConfirm = false;

    /// <summary>
    /// Set only at the end of Start, and only when the game start was loaded.
    /// </summary>
    public bool finishedStart = false;
    private bool showWarpZone = false;
    private string theZipName = string.Empty;
    /// <summary>
    /// Collects the characters typed across frames, for LogicCheats.
    /// </summary>
    private string cheatString = string.Empty;
    /// <summary>
    /// Holds the warp zone input, at most three characters.
    /// </summary>
    private string warpZoneText = string.Empty;

    void OnApplicationQuit()
    {
        // The save runs before the shared quit check.
        Globals.Save(false);

        Globals.OnApplicationQuitCheck();
    }

    void Awake()
    {
        Admin.CheckGameStart(Application.loadedLevelName);

        if (Admin.GameStartLoaded)
        {
            Transform uiPanelManager = GameObject.Find("UIPanelManager").transform;
            GameObject panel = null;

            panel = (GameObject)UnityEngine.Object.Instantiate(Admin.PrefabPanelCredits);
            panel.transform.parent = uiPanelManager;
            // Unity appends (Clone) to instantiated objects. Stripping it gives each panel the
            // prefab's own name under UIPanelManager.
            panel.name = panel.name.Replace("(Clone)", string.Empty);

            panel = (GameObject)UnityEngine.Object.Instantiate(Admin.PrefabPanelOptions);
            panel.transform.parent = uiPanelManager;
            panel.name = panel.name.Replace("(Clone)", string.Empty);

            Globals.CreateMouseCursor(Layers.MinigameMenu);
            Globals.StartBlackBehindFade("BlackFadeObject", false, false, -8.5f, 0, 1, Layers.MinigameMenu, 1, 0);
        }
    }

    void Start()
    {
        if (Admin.GameStartLoaded)
        {
            this.SetWelcomeText();

            // PanelMain comes in half a second later from the coroutine, after Start has finished.
            StartCoroutine(this.ShowPanelMain());

            // While CurrentGameDialog is non-null, Update forwards each frame to it and skips the
            // menu's own logic.
            Admin.CurrentGameDialog = null;

            if (Globals.GAME_BUILD == Globals.GAME_BUILD_TYPE.BUILD_PORTAL_SURVEYBUILD_LORVOZA)
            {
                this.GoSurveyBuild.SetActive(true);
            }

            // An index equal to StoryList.Count means the last story is done; for example, with 12
            // stories, index 12 unlocks arcade mode. The flag is checked first and saved at once,
            // so the unlock dialog appears only the first time. Survey builds never unlock here.
            if (Globals.GAME_BUILD != Globals.GAME_BUILD_TYPE.BUILD_PORTAL_SURVEYBUILD_LORVOZA &&
                UserProfileManager.CurrentPlayer.UnlockedArcadeMode == false && Admin.CurrentStoryIndex == Admin.StoryList.Count)
            {
                UserProfileManager.CurrentPlayer.UnlockedArcadeMode = true;
                UserProfileManager.CurrentPlayer.Save(false);

                Admin.ShowDialog("arcade-unlocked", false, false, string.Empty, 0);
            }

            // Runs after the possible unlock, so the button reflects it.
            this.UpdateArcadeMode();

            Admin.SoundCore.StopEverything();
            Admin.SoundCore.PlayMusic(Admin.SoundCore.MusicMainMenu, true, false, true);

            ((MovieTexture)this.GUIMenuVideo.texture).loop = true;
            ((MovieTexture)this.GUIMenuVideo.texture).Play();

            if (Config.MusicOn)
            {
                this.GUIMenuVideoAudio.loop = true;
                this.GUIMenuVideoAudio.volume = Config.MusicVolume;
                this.GUIMenuVideoAudio.Play();
            }

            this.SetLocalizationText();

            // The buy button shows only on the out-of-games build for an unregistered copy. Every
            // other build hides it.
            if (Globals.GAME_BUILD == Globals.GAME_BUILD_TYPE.BUILD_PORTAL_OUTOFGAMES_LORVOZA)
            {
                if (Globals.IsRegistered())
                {
                    this.GoButtonBuyNow.SetActive(false);
                }
                else
                {
                    this.GoButtonBuyNow.SetActive(true);
                }
            }
            else
            {
                this.GoButtonBuyNow.SetActive(false);
            }

            Globals.SetAllButtonsClickSound();

            // The arcade tooltip starts hidden; LogicTooltips decides when it shows.
            this.TextTooltipArcadeMode.gameObject.SetActive(false);

            this.finishedStart = true;
        }
    }

    public void ShowTooltips()
    {
        this.showTooltips = true;
    }

    /// <summary>
    /// Hides tooltips now and turns them back on after 1.5 seconds. Counted from Start, they appear
    /// about two seconds in: 0.5 from ShowPanelMain plus 1.5.
    /// </summary>
    public void WaitTooltips()
    {
        this.showTooltips = false;
        Invoke("ShowTooltips", 1.5f);
    }

    IEnumerator ShowPanelMain()
    {
        yield return new WaitForSeconds(0.5f);

        UIPanelManager uiPanelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
        uiPanelManager.BringIn("PanelMain");

        this.WaitTooltips();
    }

    private void SetLocalizationText()
    {
        Globals.SetLocalizationTextOptionsPanel();

        Globals.SetGameObjectText(Admin.GameTextCore.GetText("PLAY"), "PanelMain", "ButtonPlay", "uibutton");
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("ARCADE"), "PanelMain", "ButtonArcadeMode", "uibutton");
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("OPTIONS"), "PanelMain", "ButtonOptions", "uibutton");
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("EXIT"), "PanelMain", "ButtonExit", "uibutton");
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("PLAYERS"), "ChangePlayer", "ButtonChangePlayer", "uibutton");

        Globals.SetGameObjectText(Admin.GameTextCore.GetText("UNLOCKED COMPLETING GAME"), "ButtonArcadeMode", "Tooltip", "spritetext");

        Globals.SetGameObjectText(Admin.GameTextCore.GetText("OK"), "ButtonsMessageBoxOK", "ButtonOK", "uibutton");

        Globals.SetGameObjectText(Admin.GameTextCore.GetText("YES"), "ButtonsMessageBoxYesNo", "ButtonYes", "uibutton");
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("NO"), "ButtonsMessageBoxYesNo", "ButtonNo", "uibutton");

        Globals.SetGameObjectText(Admin.GameTextCore.GetText("OK"), "ButtonsName", "ButtonOK", "uibutton");
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("CANCEL"), "ButtonsName", "ButtonCancel", "uibutton");

        Globals.SetGameObjectText(Admin.GameTextCore.GetText("PLAYERS"), "PanelPlayers", "Caption", "spritetext");
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("OK"), "ButtonsPlayers", "ButtonOK", "uibutton");
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("DELETE"), "ButtonsPlayers", "ButtonDelete", "uibutton");
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("RENAME"), "ButtonsPlayers", "ButtonRename", "uibutton");
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("NEW"), "ButtonsPlayers", "ButtonNew", "uibutton");
    }

    void Update()
    {
        // Cheats and Admin debug run every frame, even while a dialog is open. The tooltip and the
        // debug keys below do not.
        this.LogicCheats();

        Admin.LogicDebug();

        if (Admin.CurrentGameDialog != null)
        {
            Admin.CurrentGameDialog.Update();

            return;
        }

        this.LogicDebug();
        this.LogicTooltips();
    }

    void OnGUI()
    {
        this.DrawHud();
    }

    private void LogicTooltips()
    {
        UIPanelManager uiPanelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");

        // The tooltip shows only when tooltips are enabled, the current panel is none or
        // PanelMain, a player exists whose arcade mode is locked, and the mouse is inside
        // RectTooltipArcadeMode. Every other case hides it, so it never lingers.
        if (this.showTooltips &&
            (uiPanelManager.CurrentPanel == null ||
            (uiPanelManager.CurrentPanel != null && uiPanelManager.CurrentPanel.name == "PanelMain")))
        {
            if (UserProfileManager.CurrentPlayer != null &&
                UserProfileManager.CurrentPlayer.UnlockedArcadeMode == false)
            {
                Vector3 mousePosition = Globals.GetScreenToWorldPoint(Input.mousePosition.x, Input.mousePosition.y);

                if (this.RectTooltipArcadeMode.Contains(mousePosition))
                {
                    this.TextTooltipArcadeMode.gameObject.SetActive(true);
                }
                else
                {
                    this.TextTooltipArcadeMode.gameObject.SetActive(false);
                }
            }
            else
            {
                this.TextTooltipArcadeMode.gameObject.SetActive(false);
            }
        }
        else
        {
            this.TextTooltipArcadeMode.gameObject.SetActive(false);
        }
    }

    private void LogicDebug()
    {
        // Left Control and Left Shift with F10 or W open the warp zone. The check is skipped while
        // the warp zone is already open.
        if (this.showWarpZone == false &&
            Input.GetKey(KeyCode.LeftControl) &&
            Input.GetKey(KeyCode.LeftShift))
        {
            if (Input.GetKeyDown(KeyCode.F10) || Input.GetKeyDown(KeyCode.W))
            {
                this.showWarpZone = true;
            }
        }

        if (Input.GetKey(KeyCode.LeftControl) &&
            Input.GetKey(KeyCode.LeftShift))
        {
            // F12 or O with the same modifiers leaves full screen and opens the config folder
            // through the operating system. Any exception from this is swallowed.
            if (Input.GetKeyDown(KeyCode.F12) || Input.GetKeyDown(KeyCode.O))
            {
                try
                {
                    Screen.fullScreen = false;
                    Process.Start(Config.GetConfigFolder());
                }
                catch (System.Exception)
                { }
            }
        }

        if (Input.GetKey(KeyCode.LeftControl) &&
            Input.GetKey(KeyCode.LeftShift) &&
            Input.GetKeyDown(KeyCode.Z))
        {
            this.theZipName = string.Empty;
            this.theZipName = Config.ZipConfigFolder();

            // An empty result from ZipConfigFolder shows no notice.
            if (this.theZipName != string.Empty)
            {
                this.showZipConfirm = true;
            }
        }
    }

    public void LogicCheats()
    {
        // Input.inputString holds only the characters typed this frame, so cheatString builds up
        // across frames.
        foreach (char c in Input.inputString)
        {
            this.cheatString += c;
        }

        // The phrase is matched case-insensitively anywhere in the buffer. The buffer is emptied
        // so the phrase fires once, then the unlock is saved and the button refreshed.
        if (this.cheatString.ToLower().Contains("swashbuckler"))
        {
            this.cheatString = String.Empty;

            UserProfileManager.CurrentPlayer.UnlockedArcadeMode = true;
            UserProfileManager.CurrentPlayer.Save(false);
            this.UpdateArcadeMode();
        }

        // For example, at 20 characters only the last 11 remain, so after each call the buffer
        // holds at most 19.
        if (this.cheatString.Length >= 20)
        {
            this.cheatString = this.cheatString.Substring(this.cheatString.Length - 11); // the last 11: a 12-letter cheat being typed stays whole
        }
    }

    private void DrawHud()
    {
        if (this.showZipConfirm)
        {
            // The message is drawn twice, black first and then white one pixel up and to the left,
            // which gives the white text a shadow.
            GUI.color = Color.black;
            GUI.Label(new Rect(30, 210, 250, 150), "ZIP saved to your Desktop using name:\n\n" + this.theZipName);
            GUI.color = Color.white;
            GUI.Label(new Rect(29, 209, 250, 150), "ZIP saved to your Desktop using name:\n\n" + this.theZipName);

            if (GUI.Button(new Rect(30, 330, 50, 30), "OK") || Input.GetKeyDown(KeyCode.Return))
            {
                this.showZipConfirm = false;
            }
        }

        if (this.showWarpZone)
        {
            GUI.Label(new Rect(100, 210, 200, 50), "Warp Zone!");

            GUI.SetNextControlName("WarpZoneText");

            // The field accepts at most three characters and is refocused on every OnGUI pass, so
            // typing goes straight into it.
            this.warpZoneText = GUI.TextField(new Rect(100, 250, 200, 20), this.warpZoneText, 3);

            GUI.FocusControl("WarpZoneText");

            if (GUI.Button(new Rect(100, 280, 50, 30), "OK") || Input.GetKeyDown(KeyCode.Return))
            {
                // Confirming clears the current chat, dialog, scenes and hint state, reopens the
                // story, then jumps to the typed index.
                this.showWarpZone = false;

                Admin.CurrentGameChat = null;
                Admin.CurrentGameDialog = null;
                Admin.CurrentHosceneMinigame = string.Empty;
                Admin.CurrentStoryScreen = null;
                Admin.CurrentScene = null;
                Admin.OpenScenes.Clear();

                Admin.LoadCurrentGameDialog = string.Empty;
                Admin.LoadCurrentGameChat = string.Empty;

                Admin.HintStored = false;
                Admin.HintTimeElapsed = 0;
                Admin.HintTimeTotal = 0;
                Admin.HintArrowRotation = 0;
                Admin.HintMaskRotation = 0;

                Admin.OpenStory();
                try
                {
                    // The parsed index is clamped: with 40 stories, 999 becomes 39 and -5 becomes
                    // 0. Text that does not parse, including an empty field, gives 0. OpenStory
                    // has already run before this clamp against StoryList.Count.
                    Admin.CurrentStoryIndex = Int32.Parse(this.warpZoneText.Trim());
                    if (Admin.CurrentStoryIndex < 0) { Admin.CurrentStoryIndex = 0; }
                    if (Admin.CurrentStoryIndex >= Admin.StoryList.Count) { Admin.CurrentStoryIndex = Admin.StoryList.Count - 1; }
                }
                catch (System.Exception)
                {
                    Admin.CurrentStoryIndex = 0;
                }
                // No previous story is recorded after a warp.
                Admin.PreviousStoryIndex = -1;

                Admin.UsedHoFiles.Clear();
                EZAnimator.instance.EndAll();

                Admin.SetStoryScreen(false);

                Admin.SoundCore.StopMusic(false, 0.0f);
                Admin.SoundCore.StopEnvironment(false, 0.0f);
                Admin.SoundCore.StopSweetener(false, 0.0f);

                // EndAll runs again after SetStoryScreen and the sound stops, so animations
                // started in between are also ended.
                EZAnimator.instance.EndAll();

                // Only a hidden-object story screen loads ScreenGame here; other screen types load
                // nothing in this method.
                if (Admin.CurrentStoryScreen.ScreenType == "hiddenobjectscene")
                {
                    Globals.LoadGotoScreen("ScreenGame");
                }
            }
        }
    }

    public void SetWelcomeText()
    {
        // The ### placeholder in the localized text is replaced by the player name; for example,
        // "Welcome back, ###" becomes "Welcome back, Guest".
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("WELCOME MESSAGE").Replace("###", UserProfileManager.CurrentPlayer.PlayerName), string.Empty,
            "WelcomeMessage", "spritetext");
    }

    public void UpdateArcadeMode()
    {
        // The button's enabled state mirrors the unlock flag, and the locked-chain graphic shows
        // only while arcade mode is locked. Start and the cheat both call this after the flag may
        // have changed.
        UIButton button = (UIButton)GameObject.Find("ButtonArcadeMode").GetComponent("UIButton");
        button.controlIsEnabled = UserProfileManager.CurrentPlayer.UnlockedArcadeMode;

        if (UserProfileManager.CurrentPlayer.UnlockedArcadeMode)
        {
            this.GoLockedChain.SetActive(false);
        }
        else
        {
            this.GoLockedChain.SetActive(true);
        }
    }

    public void ButtonBuyNow()
    {
        Globals.BuyNow();
    }
}
