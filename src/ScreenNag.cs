/*
 * Runs the demo nag screen. It plays the menu video and music, fills in localized labels including
 * the demo time left, and offers buying, entering a registration key, or leaving. Entering a key
 * disables the three main buttons and brings in a key panel. Confirming the key validates it and
 * shows the result in a message box, whose OK either reopens the key panel or closes the screen.
 * Closing starts a one-second timer and a fade, and when the timer finishes Update picks the next
 * screen from Admin.DemoReturnScreen. The flags showingKeyField and showingMessageBox decide what
 * the Return key does.
 */
using UnityEngine;

/// <summary>
/// Used for "Fake Game is Over" Demo screen.
/// </summary>
public class ScreenNag : MonoBehaviour
{
    public GUITexture GUIMenuVideo;
    public AudioSource GUIMenuVideoAudio;
    public GameObject PanelMessageBoxOKLabel;
    public GameObject LabelGameSaved;

    /// <summary>
    /// Non-null only while the exit fade runs. CloseScreen creates it, Update ticks it and sets it
    /// back to null once it finishes, and ButtonMaybeLater checks it so repeated presses do not
    /// restart the fade.
    /// </summary>
    private Timer FadeToExit = null;

    /// <summary>
    /// Set by ButtonAlreadyPaidOK and read by ButtonMessageBoxOK to choose between leaving the
    /// screen and reopening the key panel.
    /// </summary>
    private bool wasCorrectKey = false;
    /// <summary>
    /// While true, Return confirms the typed key instead of leaving the screen. Update checks this
    /// flag before showingMessageBox.
    /// </summary>
    private bool showingKeyField = false;
    /// <summary>
    /// While true, Return closes the message box through ButtonMessageBoxOK.
    /// </summary>
    private bool showingMessageBox = false;
    /// <summary>
    /// Set just before Update calls Globals.ExitGame, so OnApplicationQuit does not call it a
    /// second time.
    /// </summary>
    private bool alreadyExited = false;

    void OnApplicationQuit()
    {
        // The save runs on every quit, whether or not the exit went through the fade path.
        Globals.Save(false);

        if (!this.alreadyExited)
        {
            Globals.ExitGame();
        }
    }

    void Awake()
    {
        // Awake and Start both do nothing unless Admin reports the game start as loaded after this
        // check.
        Admin.CheckGameStart(Application.loadedLevelName);

        if (Admin.GameStartLoaded)
        {
            Globals.CreateMouseCursor(Layers.MinigameMenu);
            // CloseScreen makes the same call with the second argument set to true.
            Globals.StartBlackBehindFade("BlackFadeObject", false, false, -8.5f, 0, 1, Layers.MinigameMenu, 1, 0);
        }
    }

    void Start()
    {
        if (Admin.GameStartLoaded)
        {
            // All sound is stopped before the menu music starts. The video set up next requires
            // GUIMenuVideo to hold a MovieTexture, or the casts throw.
            Admin.SoundCore.StopEverything();
            Admin.SoundCore.PlayMusic(Admin.SoundCore.MusicMainMenu, true, false, true);

            ((MovieTexture)this.GUIMenuVideo.texture).loop = true;
            ((MovieTexture)this.GUIMenuVideo.texture).Play();

            // The video's sound is a separate AudioSource and plays only when music is enabled,
            // looping at the configured music volume. The video itself loops either way.
            if (Config.MusicOn)
            {
                this.GUIMenuVideoAudio.loop = true;
                this.GUIMenuVideoAudio.volume = Config.MusicVolume;
                this.GUIMenuVideoAudio.Play();
            }

            this.SetLocalizationText();

            // The saved label is shown only when Admin.DemoDidSave is set.
            this.LabelGameSaved.SetActive(Admin.DemoDidSave);

            Globals.SetAllButtonsClickSound();
        }
    }

    void Update()
    {
        // See if its a key press #13
        if (this.showingKeyField && Input.GetKeyUp(KeyCode.Return))
        {
            // Only one branch runs per frame, so the Return that confirms a key and opens the
            // message box is not also taken as that box's OK. With neither panel showing, Return
            // acts like the leave button.
            this.ButtonAlreadyPaidOK();
        }
        else if (this.showingMessageBox && Input.GetKeyUp(KeyCode.Return))
        {
            this.ButtonMessageBoxOK();
        }
        else if (Input.GetKeyUp(KeyCode.Return))
        {
            this.ButtonMaybeLater();
        }

        if (this.FadeToExit != null)
        {
            this.FadeToExit.Update();
            if (this.FadeToExit.Finished)
            {
                this.FadeToExit = null;

                // Exit quits the game directly, and four menu screens load by name.
                // ScreenGameArcade goes back to the arcade menu instead. Any other value, such as
                // ScreenGame, reloads saved progress and resumes story play with arcade mode off.
                if (Admin.DemoReturnScreen == "Exit")
                {
                    this.alreadyExited = true;
                    Globals.ExitGame();
                }
                else if (
                    Admin.DemoReturnScreen == "ScreenArcadeMode" ||
                    Admin.DemoReturnScreen == "ScreenTitle" ||
                    Admin.DemoReturnScreen == "ScreenLoad" ||
                    Admin.DemoReturnScreen == "ScreenLogo")
                {
                    Globals.LoadGotoScreen(Admin.DemoReturnScreen);
                }
                else if (Admin.DemoReturnScreen == "ScreenGameArcade")
                {
                    // Rewritten before loading, so DemoReturnScreen now holds the arcade menu
                    // rather than the arcade game.
                    Admin.DemoReturnScreen = "ScreenArcadeMode";
                    Globals.LoadGotoScreen(Admin.DemoReturnScreen);
                }
                else
                {
                    Admin.DemoReturnScreen = "ScreenGame";
                    Admin.IsArcadeMode = false;
                    Globals.Load();
                    Globals.ContinuePlay();
                }
            }
        }
    }

    private void SetLocalizationText()
    {
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("REGISTRATION BUY"), string.Empty, "ButtonBuyNow", "uibutton");
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("REGISTRATION ALREADY PAID"), string.Empty, "ButtonAlreadyPaid", "uibutton");
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("REGISTRATION SAVED"), string.Empty, "LabelGameSaved", "spritetext");

        // The leave button reads EXIT in the same case where pressing it ends the game, because
        // after expiry ButtonMaybeLater sets DemoReturnScreen to Exit.
        if (Config.HasExpired || Admin.DemoReturnScreen == "Exit")
        {
            Globals.SetGameObjectText(Admin.GameTextCore.GetText("EXIT"), string.Empty, "ButtonMaybeLater", "uibutton");
        }
        else
        {
            Globals.SetGameObjectText(Admin.GameTextCore.GetText("REGISTRATION MAYBE LATER"), string.Empty, "ButtonMaybeLater", "uibutton");
        }

        Globals.SetGameObjectText(Admin.GameTextCore.GetText("REGISTRATION LABEL"), "PanelKey", "Label", "spritetext");
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("OK"), "ButtonsKey", "ButtonOK", "uibutton");
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("CANCEL"), "ButtonsKey", "ButtonCancel", "uibutton");
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("OK"), "ButtonsMessageBoxOK", "ButtonOK", "uibutton");

        // Stays 0 when there is no demo timer, as after a valid key has been entered.
        int timeLeft = 0;
        if (Admin.DemoTimer != null)
        {
            // The remaining time is truncated to a whole number before the integer division. For
            // example, 600.5 - 120.2 = 480.3, cast to 480, divided by 60 gives 8. A negative
            // remainder such as -30.5 gives -30 / 60 = 0.
            timeLeft = (int)(Admin.DemoTimer.GetCurrentPhaseLength() - Admin.DemoTimer.ElapsedTime) / 60;
        }

        Globals.SetGameObjectText(timeLeft.ToString(), string.Empty, "LabelTimeLeft", "spritetext");
    }

    public void CloseScreen()
    {
        // Update leaves the screen only when this timer reports Finished.
        this.FadeToExit = new Timer(1.0f);
        this.FadeToExit.Start();

        Globals.StartBlackBehindFade("BlackFadeObject", true, false, -8.5f, 0, 1, Layers.MinigameMenu, 1, 0);

        Admin.SoundCore.StopMusic(true, 0.75f);
        Admin.SoundCore.StopEnvironment(true, 0.75f);
        Admin.SoundCore.StopSweetener(true, 0.75f);
    }

    private void ButtonBuyNow()
    {
        Globals.BuyNow();
    }

    private void ButtonAlreadyPaid()
    {
        // Set first so Return confirms the key from now on. The three main buttons are disabled so
        // only the key panel takes clicks, and the background is dimmed. ButtonAlreadyPaidCancel
        // undoes each of these steps.
        this.showingKeyField = true;

        UIButton buyNow = (UIButton)GameObject.Find("ButtonBuyNow").GetComponent("UIButton");
        buyNow.controlIsEnabled = false;

        UIButton alreadyPaid = (UIButton)GameObject.Find("ButtonAlreadyPaid").GetComponent("UIButton");
        alreadyPaid.controlIsEnabled = false;

        UIButton maybeLater = (UIButton)GameObject.Find("ButtonMaybeLater").GetComponent("UIButton");
        maybeLater.controlIsEnabled = false;

        Globals.StartBlackBehindFade("BlackFadeObject", true, true, -1f, 0, 0.6f, Layers.MinigameMenu, 1.5f, 0);

        UIPanelManager uiPanelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
        uiPanelManager.BringIn("PanelKey");

        UITextField textBox = (UITextField)GameObject.Find("PanelKey").transform.FindChild("NameTextField").gameObject.GetComponent("UITextField");
        // The field is cleared and focused each time the panel opens, so typing goes straight into
        // it.
        textBox.Text = string.Empty;
        UIManager.instance.FocusObject = textBox;

        // PanelKey and its children are moved to the MinigameMenu layer, the same layer this
        // screen's cursor and fades use.
        Globals.SetGameObjectAndChildrenLayer(GameObject.Find("PanelKey").transform, Layers.MinigameMenu);
    }

    private void ButtonMaybeLater()
    {
        // Ignored while a fade is already running, so a second click or Return cannot start
        // CloseScreen twice.
        if (this.FadeToExit == null)
        {
            // An expired demo always exits the game, whatever screen it was set to return to.
            if (Config.HasExpired)
            {
                Admin.DemoReturnScreen = "Exit";
            }

            this.CloseScreen();
        }
    }

    private void ButtonAlreadyPaidOK()
    {
        // Cleared before checking, so Return now goes to the message box that both branches show.
        this.showingKeyField = false;

        UITextField textBox = (UITextField)GameObject.Find("PanelKey").transform.FindChild("NameTextField").gameObject.GetComponent("UITextField");
        // On success the demo timer is removed, the key stored, the expiry cleared and the config
        // saved, all before the message appears. The result therefore persists even if the game
        // quits while the message box is open.
        if (Globals.CheckRegistrationKey(textBox.Text))
        {
            Admin.DemoTimer = null;
            Config.RegistrationKey = textBox.Text;
            Config.HasExpired = false;
            Globals.Save(false);
            this.ShowMessageBox(Admin.GameTextCore.GetText("REGISTRATION CORRECT"));
            this.wasCorrectKey = true;
        }
        else
        {
            this.ShowMessageBox(Admin.GameTextCore.GetText("REGISTRATION NOT CORRECT"));
            this.wasCorrectKey = false;
        }
    }

    private void ButtonAlreadyPaidCancel()
    {
        // Reverses ButtonAlreadyPaid. Key mode goes off, the three buttons are re-enabled, the
        // dimming is faded back with the second argument false, and the current panel is
        // dismissed.
        this.showingKeyField = false;

        UIButton buyNow = (UIButton)GameObject.Find("ButtonBuyNow").GetComponent("UIButton");
        buyNow.controlIsEnabled = true;

        UIButton alreadyPaid = (UIButton)GameObject.Find("ButtonAlreadyPaid").GetComponent("UIButton");
        alreadyPaid.controlIsEnabled = true;

        UIButton maybeLater = (UIButton)GameObject.Find("ButtonMaybeLater").GetComponent("UIButton");
        maybeLater.controlIsEnabled = true;

        Globals.StartBlackBehindFade("BlackFadeObject", false, true, -1f, 0, 0.6f, Layers.MinigameMenu, 1.5f, 0);

        UIPanelManager uiPanelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
        uiPanelManager.Dismiss(UIPanelManager.MENU_DIRECTION.Auto);
    }

    private void ShowMessageBox(string message)
    {
        // Set before the panel appears, so the next Return goes to ButtonMessageBoxOK. The label
        // is a serialized reference, while the panel itself is found by name.
        this.showingMessageBox = true;

        SpriteText text = (SpriteText)this.PanelMessageBoxOKLabel.GetComponent("SpriteText");
        text.Text = message;

        UIPanelManager uiPanelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
        uiPanelManager.BringIn("PanelMessageBoxOK");

        Globals.SetGameObjectAndChildrenLayer(GameObject.Find("PanelMessageBoxOK").transform, Layers.MinigameMenu);
    }

    private void ButtonMessageBoxOK()
    {
        this.showingMessageBox = false;
      
        // With a correct key the screen closes to the title screen. HasExpired was cleared, so
        // ButtonMaybeLater does not switch the target to Exit.
        if (this.wasCorrectKey)
        {
            Admin.DemoReturnScreen = "ScreenTitle";
            this.ButtonMaybeLater();
        }
        else
        {
            // A wrong key reopens the key panel in key mode, with the previous text still in the
            // field and focused so it can be edited.
            this.showingKeyField = true;

            UIPanelManager uiPanelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
            uiPanelManager.BringIn("PanelKey");

            UITextField textBox = (UITextField)GameObject.Find("PanelKey").transform.FindChild("NameTextField").gameObject.GetComponent("UITextField");
            string text = textBox.Text;
            textBox.Text = text; // Don't clear it on purpose
            UIManager.instance.FocusObject = textBox;
        }
    }
}
