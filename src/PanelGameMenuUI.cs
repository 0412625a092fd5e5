/*
 * Runs the in-game menu panel. Resume re-enables the buttons of the current screen and dismisses
 * the panel. Options and Help open their panels and move them to the MinigameMenu layer. Exit
 * starts the FadeToExit timer, a black fade and the sound fade-outs. Update polls that timer and,
 * when it finishes, closes the menu and loads the arcade screen or the title screen. Every button
 * acts only while no panel, or PanelGameMenu, is current.
 */
using UnityEngine;

/// <summary>
/// MonoBehaviour PanelGameMenuUI
/// </summary>
public class PanelGameMenuUI : MonoBehaviour
{
    #region Variables (Private)

        /// <summary>
        /// A non-null value means an exit is in progress. ButtonExit creates it and Update clears
        /// it.
        /// </summary>
        private Timer FadeToExit = null;

    #endregion Variables (Private)

    #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public PanelGameMenuUI ()
        {
        }

    #endregion Constructor

    #region Methods (Unity)

        /// <summary>
        /// Start
        /// </summary>
        void Start ()
        {
        }

        /// <summary>
        /// Update
        /// </summary>
        void Update ()
        {
            if(FadeToExit != null)
            {
                // The timer advances only through this call, so the exit waits as long as this
                // component keeps updating.
                FadeToExit.Update();

                if(FadeToExit.Finished)
                {
                    // Set to null first so the exit steps run once even though Update keeps
                    // running.
                    FadeToExit = null;
                    UIPanelManager uiPanelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
                    Admin.IsShowingMenu = false;
                    uiPanelManager.Dismiss();
                    EZAnimator.instance.EndAll();

                    // Arcade mode records the finished screen and goes back to the arcade screen.
                    // Story mode loads the title screen and saves.
                    if(Admin.IsArcadeMode)
                    {
                        Admin.FinishedArcadeScreen();
                        Globals.LoadGotoScreen("ScreenArcadeMode");
                    }
                    else
                    {
                        Globals.LoadGotoScreen("ScreenTitle");
                        Globals.Save(false);
                    }
                }
            }
        }

        /// <summary>
        /// ButtonResume
        /// </summary>
        void ButtonResume()
        {
            UIPanelManager UiPanelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");

            // Presses are ignored while another panel such as Options or Help is current.
            if (UiPanelManager.CurrentPanel == null || (UiPanelManager.CurrentPanel != null && UiPanelManager.CurrentPanel.name == "PanelGameMenu"))
            {
                // Scene names not listed here skip this step, so none of their buttons are
                // re-enabled.
                switch (Application.loadedLevelName)
                {
                    case "ScreenGame":
                    case "ScreenGameArcade":
                        if (Admin.CurrentScene != null)
                        {
                            Admin.CurrentScene.EnableGuiButtons();
                        }
                        break;
                    // Minigame screens only re-enable their menu and reset buttons. A missing
                    // button is skipped.
                    case "ScreenMinigame1":
                    case "ScreenMinigame2":
                    case "ScreenMinigame3":
                    case "ScreenMinigame5":
                    case "ScreenMinigame6":
                    case "ScreenMinigame7":
                    case "ScreenMinigame8":
                    case "ScreenMinigame9":
                    case "ScreenMinigame10":
                        GameObject button = null;
                        UIButton btn = null;

                        button = GameObject.Find("ButtonMenu");

                        if (button != null)
                        {
                            btn = (UIButton)button.GetComponent("UIButton");
                            btn.controlIsEnabled = true;
                        }

                        button = GameObject.Find("ButtonReset");

                        if (button != null)
                        {
                            btn = (UIButton)button.GetComponent("UIButton");
                            btn.controlIsEnabled = true;
                        }
                        break;
                }

                // The menu flag is cleared before the panel is dismissed, on every screen.
                Admin.IsShowingMenu = false;
                UiPanelManager.Dismiss();

                // Fades the black backdrop object named BlackFadeObject, the one ButtonMenu faded
                // in when the menu opened.
                Globals.StartBlackBehindFade("BlackFadeObject", false, true, 2.5f, 0f, 0.6f, Layers.Default, 1.5f, 0f);
            }
        }

        /// <summary>
        /// ButtonOptions
        /// </summary>
        void ButtonOptions()
        {
            UIPanelManager UiPanelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");

            if (UiPanelManager.CurrentPanel == null || (UiPanelManager.CurrentPanel != null && UiPanelManager.CurrentPanel.name == "PanelGameMenu"))
            {
                // Sets up the options panel before it is brought in.
                Globals.SetupOptionsPanel();

                UiPanelManager.BringIn("PanelOptions");

                // Finds the panel after BringIn, then moves it and all its children to the
                // MinigameMenu layer.
                GameObject panelOptions = GameObject.Find("PanelOptions");
                Globals.SetGameObjectAndChildrenLayer(panelOptions.transform, Layers.MinigameMenu);
            }
        }

        /// <summary>
        /// ButtonHelp
        /// </summary>
        void ButtonHelp()
        {
            UIPanelManager uiPanelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");

            if (uiPanelManager.CurrentPanel == null || (uiPanelManager.CurrentPanel != null && uiPanelManager.CurrentPanel.name == "PanelGameMenu"))
            {
                uiPanelManager.BringIn("PanelHelp");

                GameObject panelHelp = GameObject.Find("PanelHelp");
                Globals.SetGameObjectAndChildrenLayer(panelHelp.transform, Layers.MinigameMenu);
            }
        }

        /// <summary>
        /// ButtonExit
        /// </summary>
        void ButtonExit()
        {
            UIPanelManager uiPanelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");

            if (uiPanelManager.CurrentPanel == null || (uiPanelManager.CurrentPanel != null && uiPanelManager.CurrentPanel.name == "PanelGameMenu"))
            {
                // Presses made while the exit timer is running are ignored, so the exit starts
                // only once.
                if(FadeToExit == null)
                {
                    // Saves the hint values before the scene is left, in the same way as the globe
                    // button does.
                    Admin.StoreHintValues();
                    FadeToExit = new Timer(1f);
                    FadeToExit.Start();
                    Globals.StartBlackBehindFade("BlackFadeObjectExtra", true, false, -8.5f, 0f, 1f, Layers.MinigameMenu, 1f, 0f);

                    // Music, environment and sweetener sounds all fade out with the same arguments
                    // while the timer runs.
                    Admin.SoundCore.StopMusic(true, 0.75f);
                    Admin.SoundCore.StopEnvironment(true, 0.75f);
                    Admin.SoundCore.StopSweetener(true, 0.75f);
                }
            }
        }

    #endregion Methods (Unity)
}
