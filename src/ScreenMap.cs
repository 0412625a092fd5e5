/*
 * Shows the story map. In Start, one clickable pointer is placed for each open scene of the
 * current story screen, labelled with how many objects are left, and one of four map backgrounds
 * is shown. Each frame, Update either drives an open dialog or finds the hovered pointer and shows
 * its localized name. Clicking a pointer or Back starts a one-second fade, after which LogicFade
 * selects the chosen scene and loads either the arcade or the normal game screen.
 */
using System;
using System.Collections;
using UnityEngine;

public class ScreenMap : MonoBehaviour
{
    // the prefabs
    public GameObject PrefabMapPointer = null;
    /// <summary>
    /// Only one of these map objects is active at a time, chosen in Start from
    /// Admin.CurrentMapFile.
    /// </summary>
    public GameObject GoMap_c01m01 = null;
    public GameObject GoMap_c02m01 = null;
    public GameObject GoMap_c03m01 = null;
    public GameObject GoMap_c04m01 = null;
    public GameObject GoMapText = null;

    private Timer fadeTimer = null;
    /// <summary>
    /// Holds the hovered pointer's object name ("MapPointer-" followed by the scene name), or empty
    /// when none is hovered; it is rebuilt every frame.
    /// </summary>
    private string mouseOverMapPointer = string.Empty;
    private ArrayList listMapPointers = new ArrayList();
    /// <summary>
    /// The scene to open when the fade ends; empty means the player went back.
    /// </summary>
    private string fadePlace = string.Empty;

    //==============
    //  APPLICATION QUIT
    //==============

    // quit application
    void OnApplicationQuit()
    {
        Globals.Save(false);
        Globals.OnApplicationQuitCheck();
    }

    //======================
    // ON INIT OR AWAKE
    //======================

    // initialization, on levels start
    void Awake()
    {
        // no game start init happened so far
        Admin.CheckGameStart(Application.loadedLevelName);
    }

    // initialization, button clicks etc. will have an effect from Start on. triggered after Awake on main camera
    void Start()
    {
        if (Admin.GameStartLoaded)
        {
            // Only scenes marked Open get a pointer.
            foreach (StoryHiddenObjectScene scene in Admin.CurrentStoryScreen.SceneList)
            {
                if (scene.Open)
                {
                    // The map's Y value is flipped against 600 before conversion; for example,
                    // MapY 150 becomes 450.
                    GameObject goItem = (GameObject)UnityEngine.Object.Instantiate(PrefabMapPointer, Globals.GetScreenToWorldPoint(scene.MapX, 600f - scene.MapY, 2.5f, 0f, 0.78f, true), Quaternion.identity);
                    Globals.CutFloatDecimals(goItem, 0.50f);
                    // The scene name stored in the object name is read back in Update and
                    // ButtonMapPointer.
                    goItem.name = "MapPointer-" + scene.Name;

                    UIButton mapButton = (UIButton)goItem.GetComponent("UIButton");
                    mapButton.scriptWithMethodToInvoke = this;

                    SpriteText textObjects = (SpriteText)goItem.transform.FindChild("Text").gameObject.GetComponent("SpriteText");

                    //----------------------

                    if (Admin.GetHiddenObjectScene(scene.Name).completedScene)
                    {
                        textObjects.Text = "0";
                    }
                    else
                    {
                        HoSceneObject.SCENE_TYPE st = Admin.GetHiddenObjectScene(scene.Name).hoSceneObject.SceneType;
                        switch (st)
                        {
                            default:
                                textObjects.Text = Admin.GetHiddenObjectScene(scene.Name).GetHowManyObjectsLeft().ToString();
                                break;
                            case HoSceneObject.SCENE_TYPE.place:
                                textObjects.Text = Admin.GetHiddenObjectScene(scene.Name).GetAllObjectsHowManyLeft().ToString();
                                break;
                        }
                    }

                    listMapPointers.Add(goItem);
                }
            }

            //--- ---
            Globals.CreateMouseCursor(Layers.MinigameMenu);

            // fade in
            Globals.StartBlackBehindFade("BlackFadeObjectStart", false, false, -8.50f, 0.0f, 1.0f, Layers.Default, 1.0f, 0f);

            // map
            GoMap_c01m01.active = false;
            GoMap_c02m01.active = false;
            GoMap_c03m01.active = false;
            GoMap_c04m01.active = false;
            // ToLower makes the match case-insensitive, and any unknown name falls through to the
            // first map.
            switch (Admin.CurrentMapFile.ToLower())
            {
            case "c01m01":
            default:
                GoMap_c01m01.active = true;
                break;
            case "c02m01":
                GoMap_c02m01.active = true;
                break;
            case "c03m01":
                GoMap_c03m01.active = true;
                break;
            case "c04m01":
                GoMap_c04m01.active = true;
                break;
            }

            //--- ---
            if (!Admin.ShownMapStartDialog)
            {
                Admin.ShownMapStartDialog = true;
                Admin.ShowDialog("map-s", false, false, string.Empty, 0f);
            }

			SetLocalizationText();
            Globals.SetAllButtonsClickSound();
        } // GameStartLoaded
    } // Start

	private void SetLocalizationText()
	{
		Globals.SetGameObjectText(Admin.GameTextCore.GetText("BACK"), "PanelMain", "ButtonBack", "uibutton");
		Globals.SetGameObjectText(Admin.GameTextCore.GetText("MAP HEADER"), string.Empty, "TitleText", "spritetext");
	}

    //======================
    // ON UPDATE
    //======================

    // game logic, 60 times per second if possible
    void Update()
    {
        Admin.LogicDebug();

        // The early return skips both the hover check and LogicFade, so a running fade timer does
        // not advance while a dialog is open.
        if (Admin.CurrentGameDialog != null)
        {
            Admin.CurrentGameDialog.Update();
            return;
        }
        else
        {
            // Reset every frame. The first pointer in the OVER or ACTIVE state wins, and the loop
            // stops there.
            mouseOverMapPointer = string.Empty;
            GoMapText.active = false;
            foreach (GameObject goItem in listMapPointers)
            {
                UIButton mapButton = (UIButton)goItem.GetComponent("UIButton");
                if (mapButton.controlState == UIButton.CONTROL_STATE.OVER ||
                    mapButton.controlState == UIButton.CONTROL_STATE.ACTIVE)
                {
                    mouseOverMapPointer = mapButton.gameObject.name;
                    GoMapText.active = true;

                    SpriteText textPointer = (SpriteText)GoMapText.GetComponent("SpriteText");
                    // The text key is built from the scene name; "MapPointer-harbor" looks up
                    // "ARCADE - harbor".
                    textPointer.Text = Admin.GameTextCore.GetText("ARCADE - " + mouseOverMapPointer.Replace("MapPointer-", string.Empty));

                    break;
                }
            }
        }

        LogicFade();
    }

    //============================

    // logic regarding fadeouts
    private void LogicFade()
    {
        if (fadeTimer != null)
        {
            fadeTimer.Update();
            if (fadeTimer.Finished)
            {
                fadeTimer = null;

                // Back leaves fadePlace empty, so the current scene is not changed.
                if (fadePlace != string.Empty)
                {
                    Admin.SetHoScene(fadePlace);
                }

                // Every open scene is marked as not created before either game screen loads.
                Admin.SetAllOpenScenesAsNotCreated();
                if (Admin.IsArcadeMode)
                {
                    Globals.LoadGotoScreen("ScreenGameArcade");
                }
                else
                {
                    Globals.LoadGotoScreen("ScreenGame");
                }
            }
        }
    }

    //=============================================================
    //  EVENT METHODS
    //=============================================================

    // userinterface back button
    void ButtonBack()
    {
        if (Admin.CurrentGameDialog != null)
        {
            return;
        }

        // While a fade is running, further Back clicks are ignored.
        if (fadeTimer == null)
        {
            fadePlace = string.Empty;
            StartFadeOut();
        }
    }

    // map pointer button
    void ButtonMapPointer()
    {
        if (mouseOverMapPointer != string.Empty && fadeTimer == null)
        {
            // Element 1 is the part after the first dash; "MapPointer-harbor" yields "harbor".
            string[] splitted = mouseOverMapPointer.Split('-');
            fadePlace = splitted[1];

            StartFadeOut();
        }
    }

    private void StartFadeOut()
    {
        // The sounds fade over 0.75 s, which is inside this one-second timer, so they finish
        // before LogicFade loads the next screen.
        fadeTimer = new Timer(1.0f);
        fadeTimer.Start();

        Globals.StartBlackBehindFade("BlackFadeObject", true, true, -8.50f, 0.0f, 1.0f, Layers.Default, 1.0f, 0f);

        Admin.SoundCore.StopMusic(true, 0.75f);
        Admin.SoundCore.StopEnvironment(true, 0.75f);
        Admin.SoundCore.StopSweetener(true, 0.75f);
    }
}
