/*
 * Shows splash logos read from numbered image files under the application's Data/logos folder,
 * each with optional audio. ScanForLogos builds the list once in Start, and NextLogo loads each
 * entry and starts a three-phase fade timer. OnGUI draws the logo under a black overlay whose
 * alpha follows the timer phase. Update advances the timer and moves to the next logo when the
 * timer finishes or on click, Escape or Return, except in one build type. Once the list runs out,
 * it loads ScreenTitle.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class ScreenLogo : MonoBehaviour
{
    /// <summary>
    /// Appended to Application.dataPath, followed by the prefix and the index.
    /// </summary>
    private const string LOGO_PATH = "/Data/logos/";
    private const string LOGO_PATH_PREFIX = "logo-";
    /// <summary>
    /// The three phase lengths add up to 4.0 s per logo.
    /// </summary>
    private const float FADE_PHASE_1 = 1.75f;
    private const float FADE_PHASE_2 = 0.75f;
    private const float FADE_PHASE_3 = 1.50f;

    public Texture blackTexture;

    /// <summary>
    /// Holds LogoPart entries in index order; logoIndex points at the next one to show.
    /// </summary>
    private ArrayList logoList = new ArrayList();
    private int logoIndex = 0;

    private Texture2D currentLogo = null;
    private AudioClip currentAudioClip = null;

    private Timer fadeTimer = null;

    //======================
    // ON INIT OR AWAKE
    //======================

    public void Awake()
    {
        // no game start init happened so far
        Admin.CheckGameStart(Application.loadedLevelName);
    }

    // fake logo support w/ images and audio
    public void Start()
    {
        // If the game start has not loaded, no logos are scanned and NextLogo is never scheduled.
        if (Admin.GameStartLoaded)
        {
            ScanForLogos();
            Screen.showCursor = false;

            Invoke("NextLogo", 0.50f);
            Globals.SetAllButtonsClickSound();
        }
    }

    //======================
    // ON DRAW
    //======================

    // draws the interface
    public void OnGUI()
    {
        if (currentLogo != null)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), currentLogo);
        }

		if (fadeTimer != null)
		{
			// GUI.color is saved and restored, so the overlay's tint does not carry over to later
			// GUI drawing.
			Color oldColor = GUI.color;
			// Phase 0 takes its alpha from GetPercentageInv and phase 2 from GetPercentage; phase
			// 1 draws the overlay fully transparent, leaving the logo clear.
			switch (fadeTimer.CurrentPhase)
			{
				case 0:
					GUI.color = new Color(0, 0, 0, fadeTimer.GetPercentageInv());
					break;
				case 1:
					GUI.color = new Color(0, 0, 0, 0);
					break;
				case 2:
					GUI.color = new Color(0, 0, 0, fadeTimer.GetPercentage());
					break;
			}
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackTexture);
			GUI.color = oldColor;
		}
	}

    //======================
    // ON UPDATE
    //======================

    bool hasResetInput = false;
    public void Update()
    {
        if (!hasResetInput && Input.GetMouseButtonDown(0))
        {
            Input.ResetInputAxes();
            hasResetInput = true;
        }

        if (fadeTimer != null)
        {
            fadeTimer.Update();

            // logic
            if (Globals.GAME_BUILD != Globals.GAME_BUILD_TYPE.BUILD_PORTAL_ELMELIA)
            {
                if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Return))
                {
                    NextLogo();
                }
            }

            // end of logo?
            if (fadeTimer != null) // needed since the skip can set it to null
            {
                if (fadeTimer.Finished)
                {
                    NextLogo();
                }
            }
        }

        // play loaded audio
        if (currentAudioClip != null)
        {
            if (currentAudioClip.isReadyToPlay)
            {
                AudioSource.PlayClipAtPoint(currentAudioClip, Vector3.zero, Config.SoundVolume);
                currentAudioClip = null;
            }
        }
    }

    // play the next logo
    private void NextLogo()
    {
        // This branch is also reached when the scan found nothing, which sends the player straight
        // to the title screen.
        if (logoList.Count == 0 || logoIndex >= logoList.Count)
        {
            fadeTimer = null;
            currentLogo = null;
            Globals.LoadGotoScreen("ScreenTitle");
        }
        else
        {
            // load the new
            LogoPart part = (LogoPart)logoList[logoIndex];

            WWW www = new WWW("file:///" + part.imageFile);
            while (!www.isDone) { } // a local file: wait for it, else the texture is a placeholder
            currentLogo = www.texture;

            // load audio
			if (Config.SoundOn && part.audioFile != string.Empty)
			{
				WWW www2 = new WWW("file:///" + part.audioFile);
				currentAudioClip = www2.audioClip;
			}

            // start fader
            fadeTimer = new Timer(FADE_PHASE_1);
            fadeTimer.AddPhase(FADE_PHASE_2);
            fadeTimer.AddPhase(FADE_PHASE_3);
            fadeTimer.Start();

            logoIndex++;
        }
    }

    // scan for any image files
    private void ScanForLogos()
    {
        // Scanning stops at the first index with no .png or .jpg file; audio alone does not keep
        // it going. With logo-0.png, logo-1.jpg and logo-3.png, only two entries are made. PNG
        // wins over JPG and OGG over WAV.
        int index = 0;
        bool stop = false;
        while (!stop)
        {
            LogoPart part = new LogoPart();
            stop = true;

            string file = Application.dataPath + LOGO_PATH + LOGO_PATH_PREFIX + index.ToString();
            if (File.Exists(file + ".png"))
            {
                stop = false;
                part.imageFile = file + ".png";
            }
            else if (File.Exists(file + ".jpg"))
            {
                stop = false;
                part.imageFile = file + ".jpg";
            }

            if (File.Exists(file + ".ogg"))
            {
                part.audioFile = file + ".ogg";
            }
            else if (File.Exists(file + ".wav"))
            {
                part.audioFile = file + ".wav";
            }

            if (part.imageFile != string.Empty)
            {
                logoList.Add(part);
            }

            index++;
        }
    }
}
