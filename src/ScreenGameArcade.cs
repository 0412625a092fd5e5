/*
 * Runs the arcade hidden-object game screen. Awake builds the UI panels, creates
 * Admin.ArcadeHoScene for Admin.CurrentArcadeScene, fades in and queues the music. OnGUI and
 * Update then pass every frame to that scene. ButtonBack starts a one-second FadeToExit timer, and
 * Update polls it before going back to ScreenArcadeMode. The pause and focus handlers keep a
 * running hint across focus loss: LostFocus saves the hint timer and both rotations into static
 * fields, and GotFocus replays them through ReloadHint after half a second.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScreenGameArcade : MonoBehaviour
{
    public AudioSource SoundFoundObject = null;
    public AudioSource SoundHint = null;
    public AudioSource SoundInvalid = null;
    public AudioSource SoundMinigamePlaced = null;
    public AudioSource SoundRoundDone = null;
    public AudioSource SoundTorchStart = null;

    /// <summary>
    /// Null means no exit is under way; ButtonBack sets it and Update clears it once it finishes,
    /// so the exit sequence runs once.
    /// </summary>
    public Timer FadeToExit = null;
    /// <summary>
    /// Rebuilt in Awake with 29 track names, which are handed to SoundCore as one list.
    /// </summary>
    public List<string> MusicList = new List<string>();

    //==============
    //  APPLICATION QUIT
    //==============

    // quit application
    void OnApplicationQuit()
    {
        Config.Save();
        Globals.OnApplicationQuitCheck();
    }

    //======================
    // ON INIT OR AWAKE
    //======================

    // initialization, on levels start
    void Awake()
    {
        //--- PREFABS ---
        Transform panelManager = GameObject.Find("UIPanelManager").transform;
        GameObject go = null;

        // Each panel is cloned, placed under UIPanelManager, and has Unity's "(Clone)" suffix
        // removed so the object carries the prefab's own name.
        go = (GameObject)Object.Instantiate(Admin.PrefabPanelCredits);
        go.transform.parent = panelManager;
        go.name = go.name.Replace("(Clone)", string.Empty);

        go = (GameObject)Object.Instantiate(Admin.PrefabPanelOptions);
        go.transform.parent = panelManager;
        go.name = go.name.Replace("(Clone)", string.Empty);

        go = (GameObject)Object.Instantiate(Admin.PrefabPanelHelp);
        go.transform.parent = panelManager;
        go.name = go.name.Replace("(Clone)", string.Empty);

        go = (GameObject)Object.Instantiate(Admin.PrefabPanelGameMenu);
        go.transform.parent = panelManager;
        go.name = go.name.Replace("(Clone)", string.Empty);

        go = (GameObject)Object.Instantiate(Admin.PrefabGameHudButtons);
        // The HUD buttons go to the scene root rather than under the panel manager.
        go.transform.parent = null;
        go.name = go.name.Replace("(Clone)", string.Empty);

        go = (GameObject)Object.Instantiate(Admin.PrefabPanelVictory);
        go.transform.parent = panelManager;
        go.name = go.name.Replace("(Clone)", string.Empty);

        // Any sound left over from the previous screen is stopped before the new music list is
        // queued.
        Admin.SoundCore.StopEverything();

        //--- NAV BUTTONS ---
        Admin.navButtonGlobe = GameObject.Find("ButtonNavGlobe");
        Admin.navButtonUp = GameObject.Find("ButtonNavUp");
        Admin.navButtonDown = GameObject.Find("ButtonNavDown");
        Admin.navButtonLeft = GameObject.Find("ButtonNavLeft");
        Admin.navButtonRight = GameObject.Find("ButtonNavRight");

        //--- INIT ---
        Admin.ArcadeHoScene = new ArcadeHoScene();
        Admin.ArcadeHoScene.Init(Admin.CurrentArcadeScene);

        Admin.StartJustFadeIn(); // fade in

        //--- MUSIC ---
        MusicList.Clear();
        MusicList.Add("adventure_forest");
        MusicList.Add("adventure_outside_cave");
        MusicList.Add("adventure_outside_tower");
        MusicList.Add("adventure_secret_room");
        MusicList.Add("creepy_inside_house");
        MusicList.Add("creepy_inside_ship");
        MusicList.Add("creepy_kitchen");
        MusicList.Add("creepy_library");
        MusicList.Add("creepy_witch_house");
        MusicList.Add("mystery_cave");
        MusicList.Add("mystery_mask");
        MusicList.Add("mystery_museum");
        MusicList.Add("mystery_mystical_room");
        MusicList.Add("mystery_temple");
        MusicList.Add("peaceful_beach");
        MusicList.Add("peaceful_captains_cabin");
        MusicList.Add("peaceful_docks");
        MusicList.Add("peaceful_living_room");
        MusicList.Add("peaceful_river");
        MusicList.Add("peaceful_ship_deck");
        MusicList.Add("pleasant_fountain");
        MusicList.Add("pleasant_gate");
        MusicList.Add("pleasant_market");
        MusicList.Add("pleasant_pirate_bar");
        MusicList.Add("really_scary_boathouse");
        MusicList.Add("really_scary_ghostship");
        MusicList.Add("really_scary_hidden_loft");
        MusicList.Add("really_scary_hidden_room");
        MusicList.Add("really_scary_prison");
        Admin.SoundCore.PlayMusicList(MusicList, false, SoundCore.MUSICLIST_WAIT);

        Globals.SetLocalizationTextGame();
    }

    // initialization
    void Start()
    {
        Globals.CreateMouseCursor(Layers.MinigameMenu);
        Admin.FadeTimer = null;
        Globals.SetAllButtonsClickSound();
    }

    //======================
    // ON DRAW
    //======================

    // draws the interface
    void OnGUI()
    {
        Admin.ArcadeHoScene.OnGUI();
    }

    //======================
    // ON UPDATE
    //======================

    // game logic, 60 times per second if possible
    void Update()
    {
        Admin.ArcadeHoScene.Update();

        if (FadeToExit != null)
        {
            FadeToExit.Update();
            // The timer is cleared first so that this branch runs once. Animations are then ended,
            // the arcade result is finished and the game is saved, all before the next screen
            // loads.
            if (FadeToExit.Finished)
            {
                FadeToExit = null;
                EZAnimator.instance.EndAll();
                Admin.FinishedArcadeScreen();
                Globals.Save(false);
                Globals.LoadGotoScreen("ScreenArcadeMode");
            }
        }
    }

    //=============================================================
    //  EVENT METHODS
    //=============================================================

    // button exit gamescene
    public void ButtonBack()
    {
        // The music, environment and sweetener sounds fade over 0.75 s, inside the one-second exit
        // timer.
        FadeToExit = new Timer(1.00f);
        FadeToExit.Start();
        Globals.StartBlackBehindFade("BlackFadeObjectExtra", true, false, -8.50f, 0.0f, 1.0f, Layers.MinigameMenu, 1.0f, 0f);

        Admin.SoundCore.StopMusic(true, 0.75f);
        Admin.SoundCore.StopEnvironment(true, 0.75f);
        Admin.SoundCore.StopSweetener(true, 0.75f);
    }

    //============================================================

    // the app looses focus
    void OnApplicationPause(bool pause)
    {
        // Pause and focus events can both fire for the same switch; the guards in LostFocus and
        // GotFocus make repeated calls harmless.
        if (pause)
        {
            LostFocus();
        }
        else
        {
            GotFocus();
        }
    }

    // the app looses focus
    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            GotFocus();
        }
        else
        {
            LostFocus();
        }
    }

    //----------------------------

    // the app looses focus
    public bool isGameInFocus = true;
    void LostFocus()
    {
        // Nothing is captured while a reload is still pending, so a half-restored hint is never
        // saved over the stored one.
        if (isGameInFocus && !hintWaitingForReload)
        {
            isGameInFocus = false;

            // A non-null HintResetTimer means a hint is counting down. Its state is stored only
            // when both the arrow and the mask objects still exist.
            if (Admin.HintResetTimer != null) // hint active?
            {
                HoScene hoScene = (HoScene)Admin.ArcadeHoScene.currentScene;
                if (hoScene.goHintArrow != null && hoScene.goHintMask != null) // hint active?
                {
                    HintStored = true;
                    // For example, a 30 s phase with 12 s elapsed stores 12 and 30, and ReloadHint
                    // later animates over the remaining 18 s.
                    HintTimeElapsed = Admin.HintResetTimer.ElapsedTime;
                    HintTimeTotal = Admin.HintResetTimer.GetCurrentPhaseLength();
                    HintArrowRotation = hoScene.goHintArrow.transform.localEulerAngles.z;
                    HintMaskRotation = hoScene.goHintMask.transform.localEulerAngles.z;
                }
            }
            else // no hint
            {
                HintStored = false;
                HintTimeElapsed = 0.0f;
                HintTimeTotal = 0.0f;
                HintArrowRotation = 0.0f;
                HintMaskRotation = 0.0f;
            }
        }
    } // LostFocus

    //----------------------------

    // the app got focus again
    public bool hintWaitingForReload = false;
    void GotFocus()
    {
        if (!isGameInFocus && !hintWaitingForReload)
        {
            isGameInFocus = true;

            // Invoke looks the method up by its name string, so renaming ReloadHint would silently
            // stop the restore.
            Invoke("ReloadHint", 0.50f); // hint needs a few frames before we set the values
            hintWaitingForReload = true;
        }
    } // GotFocus

    // creates a new hint animation
    public static bool HintStored = false; // true if the hint values are stored
    public static float HintTimeElapsed = 0.0f; // the time it already was running
    public static float HintTimeTotal = 0.0f; // the total value of the duration it had
    public static float HintArrowRotation = 0.0f;
    public static float HintMaskRotation = 0.0f;
    void ReloadHint()
    {
        // The flag must be cleared on this path too, or both focus handlers would stay blocked.
        if (!HintStored) // nothing was stored: no hint to reload
        {
            hintWaitingForReload = false;
            return;
        }

        HoScene hoScene = (HoScene)Admin.ArcadeHoScene.currentScene;

        // Any animation EZAnimator holds on the arrow and mask is ended before their rotations are
        // set by hand below.
        EZAnimator.instance.End(hoScene.goHintArrow);
        EZAnimator.instance.End(hoScene.goHintMask);

        // set values
        Admin.HintResetTimer = new Timer(HintTimeTotal);
        Admin.HintResetTimer.Start();
        Admin.HintResetTimer.ElapsedTime = HintTimeElapsed;

        hoScene.goHintArrow.transform.localEulerAngles = new Vector3(0.0f, 0.0f, HintArrowRotation);
        hoScene.goHintMask.transform.localEulerAngles = new Vector3(0.0f, 0.0f, HintMaskRotation);

        // start new animation
        hoScene.animateRotationHintMask = AnimateRotation.Do
        (
            hoScene.goHintMask, EZAnimation.ANIM_MODE.To,
            new Vector3(0.0f, 0.0f, 0.0f), EZAnimation.linear,
            (HintTimeTotal - HintTimeElapsed),
            0.0f, null, null
        );
        hoScene.animateRotationHintArrow = AnimateRotation.Do
        (
            hoScene.goHintArrow, EZAnimation.ANIM_MODE.To,
            new Vector3(0.0f, 0.0f, 0.0f), EZAnimation.linear,
            (HintTimeTotal - HintTimeElapsed),
            0.0f, null, null
        );

        // The hint button stays disabled while the restored hint counts down; it is looked up by
        // the name "ButtonHint".
        UIButton iconHint = (UIButton)GameObject.Find("ButtonHint").GetComponent("UIButton");
        iconHint.controlIsEnabled = false;

        hintWaitingForReload = false;
    } // ReloadHint
}
