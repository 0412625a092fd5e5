/*
 * Runs the arcade scene picker. Awake triggers the game start load and hides every panel element
 * by fading it to zero alpha. Start builds the shared Admin.ArcadeScenes list when it is empty and
 * labels one ScreenNN slot per entry with its name and best time. It then starts the music list
 * and either opens the one-time start dialog or schedules the first page slide-in. Update handles
 * hovering over slots. While a dialog is open, it only drives the dialog. Otherwise it waits for
 * the showingNewScreens timer, then hover-tests the eight slots of the current page and moves the
 * ArcadeOver highlight. ScreenArcadeModeUI reads mouseOverScreen to pick a scene, and it restarts
 * showingNewScreens on each page change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class ScreenArcadeMode : MonoBehaviour
{
    /// <summary>
    /// Name of the hovered slot object, such as "Screen07", or empty. It is recomputed every Update
    /// and parsed by ScreenArcadeModeUI into a list index.
    /// </summary>
    public string mouseOverScreen = string.Empty;
    /// <summary>
    /// Non-null while a page fade is running. Update skips hover tests until it finishes, and
    /// ScreenArcadeModeUI treats null as permission to page.
    /// </summary>
    public Timer showingNewScreens;
    /// <summary>
    /// Highlight marker that is moved onto the hovered slot, or parked at a fixed spot when none is
    /// hovered.
    /// </summary>
    GameObject arcadeOver;
    /// <summary>
    /// OnApplicationQuit, save on your way out
    /// </summary>
    void OnApplicationQuit()
    {
        Globals.Save(false);
        Globals.OnApplicationQuitCheck();
    }
    private void Awake()
    {
        // Load game preferences, language, etc
        Admin.CheckGameStart(Application.loadedLevelName);
        // Everything here, in Start and in Update depends on the game start data being loaded
        // first.
        if (Admin.GameStartLoaded)
        {
            // Hide all game objects here
            GameObject panelManager = GameObject.Find("UIPanelManager");
            // All sprites, texts and buttons under the panel manager start invisible, so pages
            // appear only through SlideFirst or the Next/Previous fades.
            Globals.FadeSpriteAlphaOnAll(panelManager, 0.0f, 0.0f, 0.0f, 0.0f, new EZAnimation.Interpolator(EZAnimation.linear));
            Globals.FadeTextAlphaOnAll(panelManager, 0.0f, 0.0f, 0.0f, 0.0f, new EZAnimation.Interpolator(EZAnimation.linear));
            Globals.FadeButtonAlphaOnAll(panelManager, 0.0f, 0.0f, 0.0f, 0.0f, new EZAnimation.Interpolator(EZAnimation.linear));
        }
    }
    private void Start()
    {
        if (Admin.GameStartLoaded)
        {
            // The list is built only when empty, so returning to this screen reuses the existing
            // entries with their completed flags and times.
            if (Admin.ArcadeScenes.Count == 0)
            {
                CreateScenes();
            }
            // Slots are matched by order: the nth entry fills the object named Screen plus n
            // padded to two digits, for example 3 gives Screen03. Each entry needs such an object,
            // since GameObject.Find returns null otherwise.
            int screenNumber = 1;
            foreach (ArcadeScene arc in Admin.ArcadeScenes)
            {
                GameObject screen = GameObject.Find("Screen" + screenNumber.ToString().PadLeft(2, '0'));
                GameObject Check = screen.transform.FindChild("Check").gameObject;
                GameObject TextSceneTitle = screen.transform.FindChild("TextSceneTitle").gameObject;
                GameObject TextSceneBestTime = screen.transform.FindChild("TextSceneBestTime").gameObject;
                SpriteText textSceneTitle = (SpriteText)TextSceneTitle.GetComponent("SpriteText");
                SpriteText textSceneBestTime = (SpriteText)TextSceneBestTime.GetComponent("SpriteText");
                textSceneTitle.Text = arc.name;
                if (arc.completed)
                {
                    // Minutes and seconds come from completedTime by /60 and %60, each padded to
                    // two digits. With an integer time of 125, this gives 2 and 5, shown as 02:05
                    // after the localized prefix.
                    textSceneBestTime.Text = Admin.GameTextCore.GetText("ARCADE - BEST TIME") + (arc.completedTime/60).ToString().PadLeft(2, '0') + ":" + (arc.completedTime%60).ToString().PadLeft(2, '0');
                }
                else
                {
                    // For an unfinished scene, the check mark and the best time text are hidden
                    // and only the title shows.
                    Check.active = false;
                    TextSceneBestTime.active = false;
                }
                screenNumber++;
            }
            UIBtnChangePanel previousButton = (UIBtnChangePanel)GameObject.Find("ButtonPrevious").GetComponent("UIBtnChangePanel");
            // Paging starts on page 1, so Previous starts disabled; ScreenArcadeModeUI enables it
            // again on Next.
            previousButton.controlIsEnabled = false;
            arcadeOver = GameObject.Find("ArcadeOver");
            Globals.CreateMouseCursor(Layers.MinigameMenu);
            Globals.StartBlackBehindFade("BlackFadeObjectStart", false, false, -8.5f, 0.0f, 1.0f, Layers.Default, 1.0f, 0.0f);
            // Everything from the previous screen is stopped before this screen's music list
            // starts.
            Admin.SoundCore.StopEverything();
            // Track names are handed to SoundCore.PlayMusicList as one list, together with the
            // not-in-game wait constant.
            List<string> musicList = new List<string>();
            musicList.Clear();
            musicList.Add("adventure_forest");
            musicList.Add("adventure_outside_cave");
            musicList.Add("adventure_outside_tower");
            musicList.Add("adventure_secret_room");
            musicList.Add("creepy_inside_house");
            musicList.Add("creepy_inside_ship");
            musicList.Add("creepy_kitchen");
            musicList.Add("creepy_library");
            musicList.Add("creepy_witch_house");
            musicList.Add("mystery_cave");
            musicList.Add("mystery_mask");
            musicList.Add("mystery_museum");
            musicList.Add("mystery_mystical_room");
            musicList.Add("mystery_temple");
            musicList.Add("peaceful_beach");
            musicList.Add("peaceful_captains_cabin");
            musicList.Add("peaceful_docks");
            musicList.Add("peaceful_living_room");
            musicList.Add("peaceful_river");
            musicList.Add("peaceful_ship_deck");
            musicList.Add("pleasant_fountain");
            musicList.Add("pleasant_gate");
            musicList.Add("pleasant_market");
            musicList.Add("pleasant_pirate_bar");
            musicList.Add("really_scary_boathouse");
            musicList.Add("really_scary_ghostship");
            musicList.Add("really_scary_hidden_loft");
            musicList.Add("really_scary_hidden_room");
            musicList.Add("really_scary_prison");
            Admin.SoundCore.PlayMusicList(musicList, false, SoundCore.MUSICLIST_NOTGAME_WAIT);
            SetLocalizationText();
            // This first timer keeps Update from hover-testing while the first page is appearing.
            showingNewScreens = new Timer(1.5f);
            showingNewScreens.Start();
            // The flag is set before the dialog opens, so the dialog appears on the first visit
            // only. On that visit the first page slides in when OK is pressed; later visits slide
            // it in after a delay instead.
            if (!Admin.ShownArcadeStartDialog)
            {
                Admin.ShownArcadeStartDialog = true;
                Admin.ShowDialog("arcade-s", false, false, string.Empty, 0.0f);
                // We need this to render on top
                Invoke("ShownMessageBox", 0.05f);
            }
            else
            {
                // With no dialog, the first page is revealed by the coroutine after one second.
                StartCoroutine(SlideFirst());
            }
            Globals.SetAllButtonsClickSound();
        }
    }
    /// <summary>
    /// Waits one second, then has ScreenArcadeModeUI fade in its current page.
    /// </summary>
    private IEnumerator SlideFirst()
    {
        yield return new WaitForSeconds(1.0f);
        ScreenArcadeModeUI screenArcadeModeUI = (ScreenArcadeModeUI)GameObject.Find("ScreenArcadeModeUI").GetComponent("ScreenArcadeModeUI");
        screenArcadeModeUI.SlideFirst();
    }
    /// <summary>
    /// Invoked shortly after the dialog opens; it moves the message box and its black fade, with
    /// their children, onto the MinigameMenu layer.
    /// </summary>
    private void ShownMessageBox()
    {
        Globals.SetGameObjectAndChildrenLayer(GameObject.Find("PanelMessageBox").transform, Layers.MinigameMenu);
        Globals.SetGameObjectAndChildrenLayer(GameObject.Find("BlackFadeObject").transform, Layers.MinigameMenu);
    }
    private void SetLocalizationText()
    {
        // Texts come from GameTextCore keys and are set on the objects found by these names.
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("BACK"), string.Empty, "ButtonBack", "uibutton");
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("ARCADE HEADER"), string.Empty, "Title", "spritetext");
    }
    /// <summary>
    /// Adds the fixed scene list in order: 5 scenes for c01, 9 for c02, 8 for c03 and 8 for c04, 30
    /// in all, matching the 30 slots Update scans. Each display name is looked up by "Arcade - "
    /// plus the scene id, for example "Arcade - c01s01". The order decides which ScreenNN slot and
    /// which index ButtonOverScreen uses.
    /// </summary>
    private void CreateScenes()
    {
        ArcadeScene arc = null;
        arc = new ArcadeScene();
        arc.scene = "c01s01";
        arc.name = Admin.GameTextCore.GetText("Arcade - " + arc.scene);
        Admin.ArcadeScenes.Add(arc);
        arc = new ArcadeScene();
        arc.scene = "c01s02";
        arc.name = Admin.GameTextCore.GetText("Arcade - " + arc.scene);
        Admin.ArcadeScenes.Add(arc);
        arc = new ArcadeScene();
        arc.scene = "c01s03";
        arc.name = Admin.GameTextCore.GetText("Arcade - " + arc.scene);
        Admin.ArcadeScenes.Add(arc);
        arc = new ArcadeScene();
        arc.scene = "c01s04";
        arc.name = Admin.GameTextCore.GetText("Arcade - " + arc.scene);
        Admin.ArcadeScenes.Add(arc);
        arc = new ArcadeScene();
        arc.scene = "c01s05";
        arc.name = Admin.GameTextCore.GetText("Arcade - " + arc.scene);
        Admin.ArcadeScenes.Add(arc);
        arc = new ArcadeScene();
        arc.scene = "c02s01";
        arc.name = Admin.GameTextCore.GetText("Arcade - " + arc.scene);
        Admin.ArcadeScenes.Add(arc);
        arc = new ArcadeScene();
        arc.scene = "c02s02";
        arc.name = Admin.GameTextCore.GetText("Arcade - " + arc.scene);
        Admin.ArcadeScenes.Add(arc);
        arc = new ArcadeScene();
        arc.scene = "c02s03";
        arc.name = Admin.GameTextCore.GetText("Arcade - " + arc.scene);
        Admin.ArcadeScenes.Add(arc);
        arc = new ArcadeScene();
        arc.scene = "c02s04";
        arc.name = Admin.GameTextCore.GetText("Arcade - " + arc.scene);
        Admin.ArcadeScenes.Add(arc);
        arc = new ArcadeScene();
        arc.scene = "c02s05";
        arc.name = Admin.GameTextCore.GetText("Arcade - " + arc.scene);
        Admin.ArcadeScenes.Add(arc);
        arc = new ArcadeScene();
        arc.scene = "c02s06";
        arc.name = Admin.GameTextCore.GetText("Arcade - " + arc.scene);
        Admin.ArcadeScenes.Add(arc);
        arc = new ArcadeScene();
        arc.scene = "c02s07";
        arc.name = Admin.GameTextCore.GetText("Arcade - " + arc.scene);
        Admin.ArcadeScenes.Add(arc);
        arc = new ArcadeScene();
        arc.scene = "c02s08";
        arc.name = Admin.GameTextCore.GetText("Arcade - " + arc.scene);
        Admin.ArcadeScenes.Add(arc);
        arc = new ArcadeScene();
        arc.scene = "c02s09";
        arc.name = Admin.GameTextCore.GetText("Arcade - " + arc.scene);
        Admin.ArcadeScenes.Add(arc);
        arc = new ArcadeScene();
        arc.scene = "c03s01";
        arc.name = Admin.GameTextCore.GetText("Arcade - " + arc.scene);
        Admin.ArcadeScenes.Add(arc);
        arc = new ArcadeScene();
        arc.scene = "c03s02";
        arc.name = Admin.GameTextCore.GetText("Arcade - " + arc.scene);
        Admin.ArcadeScenes.Add(arc);
        arc = new ArcadeScene();
        arc.scene = "c03s03";
        arc.name = Admin.GameTextCore.GetText("Arcade - " + arc.scene);
        Admin.ArcadeScenes.Add(arc);
        arc = new ArcadeScene();
        arc.scene = "c03s04";
        arc.name = Admin.GameTextCore.GetText("Arcade - " + arc.scene);
        Admin.ArcadeScenes.Add(arc);
        arc = new ArcadeScene();
        arc.scene = "c03s05";
        arc.name = Admin.GameTextCore.GetText("Arcade - " + arc.scene);
        Admin.ArcadeScenes.Add(arc);
        arc = new ArcadeScene();
        arc.scene = "c03s06";
        arc.name = Admin.GameTextCore.GetText("Arcade - " + arc.scene);
        Admin.ArcadeScenes.Add(arc);
        arc = new ArcadeScene();
        arc.scene = "c03s07";
        arc.name = Admin.GameTextCore.GetText("Arcade - " + arc.scene);
        Admin.ArcadeScenes.Add(arc);
        arc = new ArcadeScene();
        arc.scene = "c03s08";
        arc.name = Admin.GameTextCore.GetText("Arcade - " + arc.scene);
        Admin.ArcadeScenes.Add(arc);
        arc = new ArcadeScene();
        arc.scene = "c04s01";
        arc.name = Admin.GameTextCore.GetText("Arcade - " + arc.scene);
        Admin.ArcadeScenes.Add(arc);
        arc = new ArcadeScene();
        arc.scene = "c04s02";
        arc.name = Admin.GameTextCore.GetText("Arcade - " + arc.scene);
        Admin.ArcadeScenes.Add(arc);
        arc = new ArcadeScene();
        arc.scene = "c04s03";
        arc.name = Admin.GameTextCore.GetText("Arcade - " + arc.scene);
        Admin.ArcadeScenes.Add(arc);
        arc = new ArcadeScene();
        arc.scene = "c04s04";
        arc.name = Admin.GameTextCore.GetText("Arcade - " + arc.scene);
        Admin.ArcadeScenes.Add(arc);
        arc = new ArcadeScene();
        arc.scene = "c04s05";
        arc.name = Admin.GameTextCore.GetText("Arcade - " + arc.scene);
        Admin.ArcadeScenes.Add(arc);
        arc = new ArcadeScene();
        arc.scene = "c04s06";
        arc.name = Admin.GameTextCore.GetText("Arcade - " + arc.scene);
        Admin.ArcadeScenes.Add(arc);
        arc = new ArcadeScene();
        arc.scene = "c04s07";
        arc.name = Admin.GameTextCore.GetText("Arcade - " + arc.scene);
        Admin.ArcadeScenes.Add(arc);
        arc = new ArcadeScene();
        arc.scene = "c04s08";
        arc.name = Admin.GameTextCore.GetText("Arcade - " + arc.scene);
        Admin.ArcadeScenes.Add(arc);
    }
    private void Update()
    {
        if (Admin.GameStartLoaded)
        {
            // Update admin
            Admin.LogicDebug();
            // While a dialog is open, it is updated and the rest of the frame is skipped, so the
            // highlight and mouseOverScreen keep their last values underneath it.
            if (Admin.CurrentGameDialog != null)
            {
                Admin.CurrentGameDialog.Update();
                // Pressing OK on the start dialog is what slides the first page in on a first
                // visit.
                if (Admin.CurrentGameDialog != null && Admin.CurrentGameDialog.HasPressedOK)
                {
                    ScreenArcadeModeUI screenArcadeModeUI = (ScreenArcadeModeUI)GameObject.Find("ScreenArcadeModeUI").GetComponent("ScreenArcadeModeUI");
                    screenArcadeModeUI.SlideFirst();
                }
                return;
            }
            // Clearing the finished timer re-enables both the hover test below and Next/Previous
            // in ScreenArcadeModeUI.
            if (showingNewScreens != null)
            {
                showingNewScreens.Update();
                if (showingNewScreens.Finished)
                {
                    showingNewScreens = null;
                }
            }
            // Is mouse over screen
            mouseOverScreen = string.Empty;
            // mouseOverScreen was emptied just above, so during a page fade it stays empty and the
            // highlight is parked.
            if (showingNewScreens == null)
            {
                ScreenArcadeModeUI screenArcadeModeUI = (ScreenArcadeModeUI)GameObject.Find("ScreenArcadeModeUI").GetComponent("ScreenArcadeModeUI");
                // All 30 slots are scanned, but only those on the current page are tested. Slot a
                // is on page (a-1)/8+1, so slots 1 to 8 are page 1 and 9 to 16 are page 2, while
                // slot 30 gives 29/8+1 = 4.
                for (int a = 1; a <= 30; a++)
                {
                    if ((((a - 1) / 8) + 1) == screenArcadeModeUI.currentScreen)
                    {
                        GameObject screen = GameObject.Find("Screen" + a.ToString().PadLeft(2, '0'));
                        UIButton screenButton = (UIButton)screen.GetComponent("UIButton");
                        // The first slot hit wins: the highlight takes that slot's position with z
                        // forced to -5, and the loop stops.
                        if (IsMouseOver(screen))
                        {
                            mouseOverScreen = screenButton.gameObject.name;
                            arcadeOver.transform.position = screenButton.gameObject.transform.position;
                            arcadeOver.transform.position = new Vector3(arcadeOver.transform.position.x, arcadeOver.transform.position.y, -5);
                            break;
                        }
                    }
                }
            }
            if (mouseOverScreen == string.Empty)
            {
                // Nothing is hovered, so the highlight goes to its fixed parking spot.
                arcadeOver.transform.position = new Vector3(750, 0, -5);
            }
        }
    }
    /// <summary>
    /// Check if the mouse is over a gameobject
    /// </summary>
    /// <param name="theGo">The game object.</param>
    /// <returns>If mouse is over.</returns>
    public bool IsMouseOver(GameObject theGo)
    {
        // Get go dimensions
        float buttonWidth = 110f;
        // Every slot is tested as the same 110 by 100 box centred on its transform, whatever its
        // real size. For a slot at x 200, the box spans 145 to 255 before the SCALE_DOWN factor
        // brings it into the same space as the converted cursor point.
        float buttonHeight = 100f;
        // Grab rect
        Rect rect = new Rect((theGo.transform.position.x - buttonWidth / 2f) * Globals.SCALE_DOWN,
            (theGo.transform.position.y - buttonHeight / 2f) * Globals.SCALE_DOWN,
            buttonWidth * Globals.SCALE_DOWN, buttonHeight * Globals.SCALE_DOWN);
        // Get position clicked/touched
        Vector3 position = Globals.GetScreenToWorldPoint(Input.mousePosition.x,
            Input.mousePosition.y, 0.0f, 0.0f, 0.0f, false);
        // Check if contained within rect
        if (rect.Contains(position))
        {
            // Rect.Contains with a Vector3 checks x and y only, so the z of the converted point
            // plays no part.
            return true;
        }
        return false;
    }
}
