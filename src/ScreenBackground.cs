/*
 * Plays one story interstitial chosen from the current story screen's background: the opening
 * movie with timed subtitles, a chapter title card, a single text card, or the scrolling credits.
 * Start picks the mode, and its Create method activates only that mode's object group and builds
 * that mode's Timer. Each Update then advances the active mode in its Logic method, firing fades
 * as timer phases change. Every mode ends through NextScreen, which starts a one-second exit timer
 * and stops audio; when that timer finishes, Update advances the story and loads ScreenGame. The
 * chapter and text modes share TimerHasSet so each phase's action runs once.
 */
using UnityEngine;
using System.Collections;

public class ScreenBackground : MonoBehaviour
{
	// General
	private int TimerHasSet = -1;
	
	// Objects in GUI
	public GameObject GoChapter = null;
	public GameObject GoChapterText = null;
	public GameObject GoSubtitleText = null;
	public GameObject GoEnding = null;
	public GameObject GoEndingObjects = null;
	public GameObject GoIntroObjects = null;
	public GameObject GoIntroSubtitleText = null;
	/// <summary>
	/// Both LogicIntro and CreateIntro cast this texture to MovieTexture, so the intro mode needs a
	/// movie assigned here.
	/// </summary>
	public GUITexture GUIIntroVideo = null;
	/// <summary>
	/// Played alongside the movie only when music is enabled, at the configured music volume and
	/// without looping.
	/// </summary>
	public AudioSource GUIIntroVideoAudio = null;
	public GameObject GoText = null;
	public GameObject GoTextText = null;
	
	// Text variables
	private SpriteText spriteTextChapter = null;
	private SpriteText spriteTextSubtitle = null;
	private SpriteText spriteTextText = null;
	
	// Timers
	private Timer VideoStartTimer = null;
	/// <summary>
	/// Only the timer for the mode that Start selected is created. Each is set to null when it
	/// finishes or when NextScreen runs, which stops its Logic method from acting again.
	/// </summary>
	private Timer ScrollTimer = null;
	private Timer ChapterTimer = null;
	private Timer TextTimer = null;
	/// <summary>
	/// Non-null only while leaving the screen. NextScreen tests it, so a second skip, or a timer
	/// ending during the exit, does not restart the fade or the audio stop.
	/// </summary>
	private Timer FadeToExit = null;

	// Video
	private bool hasStartedVideo = false;

	// Subtitles
	private SubtitleText currentSubtitleText = null;
	/// <summary>
	/// Position of currentSubtitleText in subtitleList. LogicIntro moves it forward each time the
	/// current subtitle reports that it has finished.
	/// </summary>
	private int subtitleListIndex = 0;
	private ArrayList subtitleList = new ArrayList();

	private void OnApplicationQuit()
	{
		Globals.Save(false);
		Globals.OnApplicationQuitCheck();
	}

	private void Awake()
	{
		Admin.CheckGameStart(Application.loadedLevelName);
	}
	
	private void Start() 
	{
		// Check start
		if (Admin.GameStartLoaded == true)
		{
			if (Admin.CurrentStoryScreen != null)
			{
				// The background is compared in lower case, so "C02" and "c02" both open chapter
				// 2. Names that match no case, such as text-card keys, fall through to the prefix
				// test below.
				switch (Admin.CurrentStoryScreen.Background.ToLower())
				{
					case "intro":
						this.CreateIntro();
						break;
					
					case "c01":
						this.CreateChapterIntro("1");
						break;
					
					case "c02":
						this.CreateChapterIntro("2");
						break;
					
					case "c03":
						this.CreateChapterIntro("3");
						break;
					
					case "c04":
						this.CreateChapterIntro("4");
						break;
					
					case "ending":
						this.CreateEndingIntro();
						break;
				}

				// A text card is any background that starts with "text" after lower-casing and
				// trimming. The same normalized string becomes the text key, so " Text-TheEnd" is
				// passed on as "text-theend".
				if (Admin.CurrentStoryScreen.Background.ToLower().Trim().StartsWith("text"))
				{
					this.CreateTextIntro(Admin.CurrentStoryScreen.Background.ToLower().Trim());
				}
			}
			
			// Setup all buttons
			Globals.SetAllButtonsClickSound();
		}
	}
	
	private void Update() 
	{
		if (this.FadeToExit != null)
		{
			this.FadeToExit.Update();
			
			if (this.FadeToExit.Finished == true)
			{
				// Cleared first so that the story advance and the scene load below are requested
				// only once.
				this.FadeToExit = null;
				
				// Ends every running EZAnimator animation, including any text fades this screen
				// started, before the scene changes.
				EZAnimator.instance.EndAll();
				
				Globals.StartBlackBehindFade("BlackFadeObjectBlack", true, false, -8.5f, 0.0f, 1.0f, Layers.MinigameMenu, 0.0f, 0.0f);
				
				Admin.NextStoryScreen(false);
				
				// Make sure game is not loading already
				if (Application.isLoadingLevel == false)
	            {
					Globals.LoadGotoScreen("ScreenGame");
				}
			}
		}
		
		// Each Logic method returns at once unless its own object group is active, so only the
		// mode chosen in Start does any work.
		this.LogicChapter();
		this.LogicText();
		this.LogicEnding();
		this.LogicIntro();
	}

	private void LogicIntro()
	{
		if (GoIntroObjects.active == true)
		{
			// Video
			if (hasStartedVideo == true)
			{
				// Once the movie has started, its stopping counts as its end. On the Windows
				// player the screen advances only while Admin.SoundCore.HasPaused is false; on
				// every other platform it advances as soon as isPlaying is false.
				if (((MovieTexture)GUIIntroVideo.texture).isPlaying == false)
				{
					// Check PC
					if ((Application.platform != RuntimePlatform.WindowsPlayer)||
						(Admin.SoundCore.HasPaused == false))
					{
						GUIIntroVideo.gameObject.active = false;
		
						this.NextScreen();
					}
				}
			}
			
			// Video start timer
			if (VideoStartTimer != null)
			{
				VideoStartTimer.Update();
				if (VideoStartTimer.Finished == true)
				{
					// Nulled first so that the movie, the music and the fade each start only once.
					VideoStartTimer = null;
					GUIIntroVideo.gameObject.active = true;
					((MovieTexture)GUIIntroVideo.texture).Play();

					// Play music 
					if (Config.MusicOn == true)
					{
						GUIIntroVideoAudio.loop = false;
						GUIIntroVideoAudio.volume = Config.MusicVolume;
						GUIIntroVideoAudio.Play();
					}
					
					// Set only after Play, so the end check above never sees a movie that has not
					// started yet.
					hasStartedVideo = true;
					
					Globals.StartBlackBehindFade("BlackFadeObject", false, false, 5.0f, 0.0f, 1.0f, Layers.MinigameMenu, 1.0f, 0.0f);
				}
			}
			
			// Subtitle text
			if (currentSubtitleText != null)
			{
				if (currentSubtitleText.Update() == true)
				{
					// Subtitles play strictly one after another. After the fourth one reports
					// finished, the subtitle object is hidden and this branch stops running.
					subtitleListIndex += 1;
					
					if (subtitleListIndex < subtitleList.Count)
					{
						currentSubtitleText = (SubtitleText)subtitleList[subtitleListIndex];	
					}
					else
					{
						currentSubtitleText = null;
						
						GoIntroSubtitleText.SetActiveRecursively(false);
					}
				}
			}
		}
	}
	
	private void LogicChapter() 
	{
		if (GoChapter.active == true)
		{	
			if (this.ChapterTimer != null)
			{	
				// TimerHasSet starts at -1, so the first frame always enters the switch for phase
				// 0. After that the switch runs once per phase change, so each fade starts once
				// even though this method runs every frame.
				if (TimerHasSet != this.ChapterTimer.CurrentPhase)
				{
					switch (this.ChapterTimer.CurrentPhase)
					{
						case 0:
							break;
						
						case 1:
							// Fades the header from transparent to opaque over the length of the
							// phase just entered, so the fade ends together with the phase.
							FadeText.Do(spriteTextChapter, EZAnimation.ANIM_MODE.FromTo, 
							            new Color(1.0f, 1.0f, 1.0f, 0.0f), 
							            new Color(1.0f, 1.0f, 1.0f, 1.0f), 
							            EZAnimation.linear, this.ChapterTimer.GetCurrentPhaseLength(), 0.0f, null, null);
							break;
						
						case 2:
							break;
						
						case 3:
							FadeText.Do(spriteTextSubtitle, EZAnimation.ANIM_MODE.FromTo, 
							            new Color(1.0f, 1.0f, 1.0f, 0.0f), 
							            new Color(1.0f, 1.0f, 1.0f, 1.0f), 
							            EZAnimation.linear, this.ChapterTimer.GetCurrentPhaseLength(), 0.0f, null, null);
							break;
						
						case 4:
							break;
						
						case 5:
							// Header and subtitle fade out together, from opaque back to
							// transparent.
							FadeText.Do(spriteTextChapter, EZAnimation.ANIM_MODE.FromTo, 
							            new Color(1.0f, 1.0f, 1.0f, 1.0f), 
							            new Color(1.0f, 1.0f, 1.0f, 0.0f), 
							            EZAnimation.linear, this.ChapterTimer.GetCurrentPhaseLength(), 0.0f, null, null);
							FadeText.Do(spriteTextSubtitle, EZAnimation.ANIM_MODE.FromTo, 
							            new Color(1.0f, 1.0f, 1.0f, 1.0f), 
							            new Color(1.0f, 1.0f, 1.0f, 0.0f), 
							            EZAnimation.linear, this.ChapterTimer.GetCurrentPhaseLength(), 0.0f, null, null);
							break;
						
						case 6:
							break;
					}
					TimerHasSet = this.ChapterTimer.CurrentPhase;
				}
				
				// The timer advances after the phase check, so the action for a new phase fires on
				// the following frame.
				this.ChapterTimer.Update();
				// After NextScreen the timer is null, but the click test below still runs in this
				// frame. A click then calls NextScreen again, and its FadeToExit guard turns that
				// second call into a no-op.
				if (this.ChapterTimer.Finished == true)
				{
					this.ChapterTimer = null;
					
					// Go to game screen
					this.NextScreen();
				}
				
				// Click
				if (((Input.GetKeyDown(KeyCode.Escape) == true)||
				     (Input.GetKeyDown(KeyCode.Return) == true)||
					 (Input.GetMouseButtonDown(0) == true))||
					(Input.GetMouseButtonDown(1) == true))
				{
					// Go to game screen
					this.NextScreen();
				}
			}
		}
	}
	
	private void LogicText()
	{
		if (GoText.active == true)
		{	
			if (this.TextTimer != null)
			{	
				// Shares TimerHasSet with LogicChapter. The Create methods never activate
				// GoChapter and GoText together, so only one of these two methods uses it on a
				// given screen.
				if (TimerHasSet != this.TextTimer.CurrentPhase)
				{
					switch (this.TextTimer.CurrentPhase)
					{
						case 0:
							break;
						
						case 1:
							// The text fades in during phase 1 and fades out during phase 3, each
							// over the length of that phase.
							FadeText.Do(spriteTextText, EZAnimation.ANIM_MODE.FromTo, 
							            new Color(1.0f, 1.0f, 1.0f, 0.0f), 
							            new Color(1.0f, 1.0f, 1.0f, 1.0f), 
							            EZAnimation.linear, this.TextTimer.GetCurrentPhaseLength(), 0.0f, null, null);
							break;
						
						case 2:
							break;

						case 3:
							FadeText.Do(spriteTextText, EZAnimation.ANIM_MODE.FromTo, 
							            new Color(1.0f, 1.0f, 1.0f, 1.0f), 
							            new Color(1.0f, 1.0f, 1.0f, 0.0f), 
							            EZAnimation.linear, this.TextTimer.GetCurrentPhaseLength(), 0.0f, null, null);
							break;
						
						case 4:
							break;
					}
					TimerHasSet = this.TextTimer.CurrentPhase;
				}
				
				this.TextTimer.Update();
				if (this.TextTimer.Finished == true)
				{
					this.TextTimer = null;
					
					// Go to game screen
					this.NextScreen();
				}
				
				// Click
				if (((Input.GetKeyDown(KeyCode.Escape) == true)||
				     (Input.GetKeyDown(KeyCode.Return) == true)||
					 (Input.GetMouseButtonDown(0) == true))||
					(Input.GetMouseButtonDown(1) == true))
				{
					// Go to game screen
					this.NextScreen();
				}
			}
		}
	}

	private void LogicEnding()
	{
		if (GoEnding.active == true)
		{	
			if (this.ScrollTimer != null)
			{	
				// Maps timer progress onto a vertical scroll that starts at -420 and rises by 1770
				// units. For example, a percentage of 0.5 puts the credits at y = 465, and a
				// percentage of 1.0 puts them at 1350.
				GoEnding.transform.position = new Vector3(0, -420.0f + (this.ScrollTimer.GetPercentage() * 1770.0f), 0.0f);
				Globals.CutFloatDecimals(GoEnding, 0.0f);
				
				this.ScrollTimer.Update();
				if (this.ScrollTimer.Finished == true)
				{
					this.ScrollTimer = null;
					
					// Go to game screen
					this.NextScreen();
				}
				
				// Click
				if (((Input.GetKeyDown(KeyCode.Escape) == true)||
				     (Input.GetKeyDown(KeyCode.Return) == true)||
				     (Input.GetMouseButtonDown(0) == true))||
				    (Input.GetMouseButtonDown(1) == true))
				{
					// Go to game screen
					this.NextScreen();
				}
			}
		}
	}
	
	private void NextScreen()
	{
		// Check if fade to exit is active
		if (this.FadeToExit == null)
		{
			// Dropping these timers stops the chapter, credits and movie-start logic from acting
			// during the exit fade.
			this.ChapterTimer = null;
			this.ScrollTimer = null;
			this.VideoStartTimer = null;

			// Update checks this timer every frame. Music, environment and sweetener audio are
			// stopped with 0.75 passed to each call, which is shorter than this one-second timer.
			this.FadeToExit = new Timer(1.0f);
			this.FadeToExit.Start();

			Globals.StartBlackBehindFade("BlackFadeObjectExtra", true, false, -8.5f, 0.0f, 1.0f, Layers.MinigameMenu, 1.0f, 0.0f);
			
			Admin.SoundCore.StopMusic(true, 0.75f);
			Admin.SoundCore.StopEnvironment(true, 0.75f);
			Admin.SoundCore.StopSweetener(true, 0.75f);
		}
	}
	
	/// <summary>
	/// The chapter argument is spliced into the text keys, so "3" looks up "CHAPTER 3 - HEADER" and
	/// "CHAPTER 3 - SUBTITLE".
	/// </summary>
	private void CreateChapterIntro(string chapter)
	{
		GoChapter.SetActiveRecursively(true);
		GoEnding.SetActiveRecursively(false);
		GoEndingObjects.SetActiveRecursively(false);
		GoIntroObjects.SetActiveRecursively(false);
		GoText.SetActiveRecursively(false);
		
		spriteTextChapter = (SpriteText)GoChapterText.GetComponent("SpriteText");
		spriteTextSubtitle = (SpriteText)GoSubtitleText.GetComponent("SpriteText");
		
		spriteTextChapter.Text = Admin.GameTextCore.GetText("CHAPTER "+chapter+" - HEADER");
		spriteTextSubtitle.Text = Admin.GameTextCore.GetText("CHAPTER "+chapter+" - SUBTITLE");
		
		// Both texts start fully transparent, which matches the 0-alpha starting colour of the
		// phase 1 and phase 3 fade-ins.
		spriteTextChapter.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.0f));
		spriteTextSubtitle.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.0f));

		// The constructor value and six AddPhase calls give the seven durations matched by cases 0
		// to 6 in LogicChapter, 10.5 seconds together.
		this.ChapterTimer = new Timer(1.0f);
		this.ChapterTimer.AddPhase(2.0f);
		this.ChapterTimer.AddPhase(0.5f);
		this.ChapterTimer.AddPhase(2.0f);
		this.ChapterTimer.AddPhase(2.0f);
		this.ChapterTimer.AddPhase(2.0f);
		this.ChapterTimer.AddPhase(1.0f);
		this.ChapterTimer.Start();
		
		Globals.StartBlackBehindFade("BlackFadeObject", false, false, -8.5f, 0.0f, 1.0f, Layers.MinigameMenu, 1.0f, 0.0f);
		
		Admin.SoundCore.StopEverything();
		Admin.SoundCore.PlaySound(Admin.SoundCore.SoundChapter);
	}

	private void CreateTextIntro(string chapter)
	{
		GoChapter.SetActiveRecursively(false);
		GoEnding.SetActiveRecursively(false);
		GoEndingObjects.SetActiveRecursively(false);
		GoIntroObjects.SetActiveRecursively(false);
		GoText.SetActiveRecursively(true);
		
		spriteTextText = (SpriteText)GoTextText.GetComponent("SpriteText");
		
		// The whole lower-cased background string is used as the lookup key.
		spriteTextText.Text = Admin.GameTextCore.GetText(chapter);

		spriteTextText.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.0f));

		// Five durations for cases 0 to 4 in LogicText: a 0.5 s wait, a 2 s fade-in, a 2 s hold, a
		// 2 s fade-out and a final 0.5 s.
		this.TextTimer = new Timer(0.5f);
		this.TextTimer.AddPhase(2.0f);
		this.TextTimer.AddPhase(2.0f);
		this.TextTimer.AddPhase(2.0f);
		this.TextTimer.AddPhase(0.5f);
		this.TextTimer.Start();
		
		Globals.StartBlackBehindFade("BlackFadeObject", false, false, -8.5f, 0.0f, 1.0f, Layers.MinigameMenu, 1.0f, 0.0f);
		
		Admin.SoundCore.StopEverything();
		// Only the "text-theend" card plays the chapter sound; every other text card runs silent
		// after StopEverything.
		if (chapter == "text-theend")
		{
			Admin.SoundCore.PlaySound(Admin.SoundCore.SoundChapter);
		}
	}
	
	private void CreateEndingIntro()
	{
		GoChapter.SetActiveRecursively(false);
		GoEnding.SetActiveRecursively(true);
		GoEndingObjects.SetActiveRecursively(true);
		GoIntroObjects.SetActiveRecursively(false);
		GoText.SetActiveRecursively(false);
		
		// Fills the credit lines under PanelEnding with localized strings, locating each line by
		// its child name.
		Globals.SetGameObjectText(Admin.GameTextCore.GetText("CREDITS HEADER"), "PanelEnding", "3-Credits", "spritetext");
		Globals.SetGameObjectText(Admin.GameTextCore.GetText("CREDITS SUBTITLE"), "PanelEnding", "2-Subtitle", "spritetext");
		Globals.SetGameObjectText(Admin.GameTextCore.GetText("CREDITS DEVELOPED BY")+"Blue Harbor Studio", "PanelEnding", "4-Developed", "spritetext");
		Globals.SetGameObjectText(Admin.GameTextCore.GetText("CREDITS CREATED BY"), "PanelEnding", "6-Programmed", "spritetext");
		Globals.SetGameObjectText(Admin.GameTextCore.GetText("CREDITS ART BY"), "PanelEnding", "10-Art", "spritetext");
		Globals.SetGameObjectText(Admin.GameTextCore.GetText("CREDITS SOUND BY"), "PanelEnding", "14-Sound", "spritetext");
		Globals.SetGameObjectText(Admin.GameTextCore.GetText("CREDITS SPECIAL THANKS"), "PanelEnding", "17-Special", "spritetext");
		Globals.SetGameObjectText(Admin.GameTextCore.GetText("CREDITS THANKS FOR PLAYING"), "PanelEnding", "22-Thanks", "spritetext");

		// The credits scroll for 73 seconds unless the player skips them; LogicEnding turns this
		// timer's progress into the panel position.
		this.ScrollTimer = new Timer(73.0f);
		this.ScrollTimer.Start();
		
		Globals.StartBlackBehindFade("BlackFadeObject", false, false, -8.5f, 0.0f, 1.0f, Layers.MinigameMenu, 1.0f, 0.0f);
		
		Admin.SoundCore.StopEverything();
		Admin.SoundCore.PlayMusic(Admin.SoundCore.MusicMainMenu, true, false, true);
	}
	
	private void CreateIntro()
	{
		GoChapter.SetActiveRecursively(false);
		GoEnding.SetActiveRecursively(false);
		GoEndingObjects.SetActiveRecursively(false);
		GoIntroObjects.SetActiveRecursively(true);
		GoText.SetActiveRecursively(false);
		
		Globals.StartBlackBehindFade("BlackFadeObject", false, false, -8.5f, 0.0f, 1.0f, Layers.MinigameMenu, 1.0f, 0.0f);
		Globals.SetGameObjectText(Admin.GameTextCore.GetText("SKIP"), "IntroObjects", "ButtonSkip", "uibutton");
		
		// Init subtitles
		SpriteText theSpriteText = (SpriteText)GoIntroSubtitleText.GetComponent("SpriteText");
		// The four subtitles share one text object and sprite, each with a 1 s delay, and are
		// shown for 3, 3.5, 6 and 3.5 seconds. LogicIntro updates only one of them at a time.
		subtitleList.Add(new SubtitleText(Admin.GameTextCore.GetText("INTRO - MESSAGE 1"), 1.0f, 3.0f, GoIntroSubtitleText, theSpriteText, new Vector3(0.1f, 0.1f, -1.0f)));
		subtitleList.Add(new SubtitleText(Admin.GameTextCore.GetText("INTRO - MESSAGE 2"), 1.0f, 3.5f, GoIntroSubtitleText, theSpriteText, new Vector3(0.1f, 0.1f, -1.0f)));
		subtitleList.Add(new SubtitleText(Admin.GameTextCore.GetText("INTRO - MESSAGE 3"), 1.0f, 6.0f, GoIntroSubtitleText, theSpriteText, new Vector3(0.1f, 0.1f, -1.0f)));
		subtitleList.Add(new SubtitleText(Admin.GameTextCore.GetText("INTRO - MESSAGE 4"), 1.0f, 3.5f, GoIntroSubtitleText, theSpriteText, new Vector3(0.1f, 0.1f, -1.0f)));
		subtitleListIndex = 0;
		currentSubtitleText = (SubtitleText)subtitleList[subtitleListIndex];
		
		Admin.SoundCore.StopEverything();
		Globals.CreateMouseCursor(Layers.MinigameMenu);
		Admin.SoundCore.PlaySound(Admin.SoundCore.SoundIntro);
		
		// The movie is hidden and stopped here. It is played only when VideoStartTimer ends 21
		// seconds later, while SoundIntro and the subtitles run first.
		GUIIntroVideo.gameObject.active = false;
		((MovieTexture)GUIIntroVideo.texture).Stop();
		
		this.VideoStartTimer = new Timer(21.0f);
		this.VideoStartTimer.Start();
	}
	
	/// <summary>
	/// Hiding the movie before NextScreen removes it from view during the exit fade.
	/// </summary>
	private void ButtonSkip()
	{
		GUIIntroVideo.gameObject.active = false;
		
		this.NextScreen();
	}
}
