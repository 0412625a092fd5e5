/*
 * Holds the game's shared state in static fields and moves the player through a story read from an
 * XML resource. OpenStory fills StoryList with StoryScreen entries. NextStoryScreen advances the
 * index, and SetStoryScreen either builds the HoScene objects for a hidden-object screen or loads
 * a separate level for the other screen types. Update calls LogicFade each frame, which advances
 * FadeTimer or FadeToScreen, swaps scenes midway through a fade and shows start dialogs when it
 * ends. Save and Load write and read one shared line-by-line text layout. StoreHintValues and
 * SetHintValues carry the hint countdown across scene changes.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// Every member is static, so all screens share one copy of this state, and it stays put across
/// level loads; Clear resets only the per-story part.
/// </summary>
public class Admin
{
	/// <summary>
	/// Set true by GameStart. CheckGameStart reads it so that opening any level first routes
	/// through the GameStart level, with the requested screen kept in GameStartScreen.
	/// </summary>
	public static bool GameStartLoaded = false;
	public static string GameStartScreen = "ScreenLogo";

	public static Scene CurrentScene 					= null;
	public static GameDialog CurrentGameDialog 			= null;
	public static GameChat CurrentGameChat				= null;
	/// <summary>
	/// Written and read as a raw line by Save and Load, and reset by Clear; nothing else here reads
	/// it.
	/// </summary>
	public static string CurrentHosceneMinigame			= string.Empty;	

	/// <summary>
	/// Filled by Load with the saved dialog and chat names; Load only stores them and shows nothing
	/// itself.
	/// </summary>
	public static string LoadCurrentGameDialog			= string.Empty;
	public static string LoadCurrentGameChat			= string.Empty;
	
	/// <summary>
	/// The scenes of the current hidden-object story screen. SetStoryScreen and Load rebuild this
	/// list, and GetHiddenObjectScene searches it by name.
	/// </summary>
	public static ArrayList OpenScenes 				= new ArrayList();
	/// <summary>
	/// Saved and restored as a counted list of strings; FinishedArcadeScreen swaps back the list
	/// held by the arcade scene.
	/// </summary>
	public static ArrayList UsedHoFiles			= new ArrayList();
	
	/// <summary>
	/// Update sets this while a dialog, chat or menu is up and clears it at the end of each Update,
	/// so it can only be true during the fade, dialog and scene logic of that pass.
	/// </summary>
	public static bool IgnoreMouseClick				= false;

	public static ArrayList StoryList 				= new ArrayList();
	/// <summary>
	/// -1 means no story screen is selected yet; NextStoryScreen increments the index before using
	/// it, so the first call selects index 0.
	/// </summary>
	public static int CurrentStoryIndex				= -1;
	public static int PreviousStoryIndex			= -1;
	public static StoryScreen CurrentStoryScreen	= null;
	public static StoryScreen PreviousStoryScreen	= null;	

	public static string CurrentHoScene				= string.Empty;
	public static bool ShownMapStartDialog			= false;
	public static bool ShownArcadeStartDialog		= false;
	/// <summary>
	/// Set by CheckAllFinishedScenes when it shows the all-completed dialog, chat or minigame;
	/// NextStoryScreen resets all three.
	/// </summary>
	public static bool ShowingAllCompletedDialog	= false;
	public static bool ShowingAllCompletedChat		= false;
	public static bool ShowingAllCompletedMinigame	= false;
	
	public static Shader TransparentShader			= null;
	public static Shader TextShader					= null;
	
	public static Material BlackMaterial				= null;
	public static Material HintMaterial					= null;

	public static GameObject PanelMessageBox			= null;
	public static GameObject PanelChat					= null;

	public static GameObject Sky1						= null;
	public static GameObject Sky2						= null;
	public static GameObject Sky3						= null;
	public static GameObject Sky4						= null;
	
	public static GameObject BlackFadeObject			= null;
	
	public static GameObject PrefabPanelCredits			= null;
	public static GameObject PrefabPanelOptions			= null;
	public static GameObject PrefabPanelGameMenu		= null;
	public static GameObject PrefabPanelHelp			= null;
	public static GameObject PrefabPanelVictory			= null;

	public static GameObject PrefabGameHudButtons		= null;
	public static GameObject PrefabGameHudGame			= null;

	public static GameObject PrefabGameDarkTreasureCrosshair	= null;
	public static GameObject PrefabGameSplitCrosshair	= null;

	public static GameObject PrefabGameTooManyClicks	= null;

	public static GameObject PrefabTextBookAntiqua22	= null;

	public static GameObject PrefabImageCharacterMary			= null;
	public static GameObject PrefabImageCharacterMarySmall		= null;
	public static GameObject PrefabImageCharacterOldMan			= null;
	public static GameObject PrefabImageCharacterCaptain		= null;
	public static GameObject PrefabImageCharacterGhost			= null;
	public static GameObject PrefabImageCharacterCowboy			= null;
	public static GameObject PrefabImageCharacterWizard			= null;
	public static GameObject PrefabImageCharacterFather			= null;
	public static GameObject PrefabImageCharacterFatherMask		= null;
	
	public static GameObject PrefabDialogImageGlobe				= null;
	
	public static GameObject PrefabMouseCursor					= null;
	public static GameObject TheMouseCursor						= null;

	public static GameObject TheTooManyClicks					= null;
	
	public static GameObject PrefabTopMessage					= null;
	public static GameObject PrefabBottomMessage				= null;
	
	public static GameObject AnimParticleHint					= null;
	public static GameObject AnimParticleTorch					= null;
	public static GameObject AnimParticleCandle					= null;
	public static GameObject AnimParticleFireplace				= null;
	public static GameObject AnimParticleFlare					= null;
	public static GameObject AnimParticleFoundTorch				= null;
	public static GameObject AnimParticleWaterFountain			= null;
	
	public static GameObject ParticleFoundObject				= null;
	
	public static GameObject ParticleMinigameFinished			= null;

	public static GameObject ParticleRoundDone					= null;
	
	public static GameObject FontHudObjects						= null;
	public static GameObject FontHudObjectsBold					= null;
	
	public static GUIStyle GameDialogStyle		= null;
	public static GUIStyle GameHudObjectsStyle	= null;

	public static SoundCore SoundCore			= null;
	
	public static TextCore GameTextCore			= new TextCore("game");
	public static TextCore GameObjectTextCore	= new TextCore("objects");
	public static TextCore GameRiddleTextCore	= new TextCore("riddles");

	/// <summary>
	/// A snapshot of the hint countdown and of the arrow and mask angles, taken by StoreHintValues
	/// and replayed by SetHintValues, so a hidden-object scene's hint state survives leaving it and
	/// survives a save.
	/// </summary>
	public static Timer HintResetTimer			= null;
	public static bool HintStored				= false;
	public static float HintTimeElapsed			= 0.0f;
	public static float HintTimeTotal			= 0.0f;
	public static float HintArrowRotation		= 0.0f;
	public static float HintMaskRotation		= 0.0f;
	
	public static GameObject navButtonGlobe = null;
	public static GameObject navButtonUp = null;
	public static GameObject navButtonDown = null;
	public static GameObject navButtonLeft = null;
	public static GameObject navButtonRight = null;

	/// <summary>
	/// These hold the running glow animations, so GlowNavigationArrowsOffFunction can stop them
	/// before new ones start.
	/// </summary>
	public static FadeSprite fadingNavButtonUp = null;
	public static FadeSprite fadingNavButtonDown = null;
	public static FadeSprite fadingNavButtonLeft = null;
	public static FadeSprite fadingNavButtonRight = null;

	/// <summary>
	/// Counts down the remaining demo time. GameStart creates it only for an unregistered STANDARD
	/// build whose demo has not expired, and LogicRegistration advances it.
	/// </summary>
	public static Timer DemoTimer				= null;
	public static string DemoReturnScreen		= string.Empty;
	public static bool DemoDidSave				= false;
	public static bool OpenedExitUrl			= false;
	
	public static string LoadGotoScreen			= string.Empty;
	
	/// <summary>
	/// FadeTimer has two phases. LogicFade performs the scene swap once at the start of phase 1,
	/// guarded by HasSetNextScene, and runs the follow-up once when the timer finishes.
	/// </summary>
	public static Timer FadeTimer				= null;
	public static bool HasSetNextScene			= false;
	/// <summary>
	/// A one-phase timer set by ShowMinigame; when it finishes, LogicFade loads the level named in
	/// FadeToScreenName.
	/// </summary>
	public static Timer FadeToScreen			= null;
	
	/// <summary>
	/// Chooses what LogicFade does at the swap point and after the fade finishes.
	/// </summary>
	public static Globals.FADE_TYPE FadeType	= Globals.FADE_TYPE.SCENE;
	public static string NextHoScene			= string.Empty;
	public static string FadeToScreenName		= string.Empty;
	
	/// <summary>
	/// If this is non-empty when a fade finishes, this dialog is shown instead of the screen's
	/// start dialogs and then cleared.
	/// </summary>
	public static string ShowSpecialDialog		= string.Empty;
	
	public static bool IsShowingMenu			= false;
	public static bool IsArcadeMode				= false;

	public static string CurrentMapFile			= string.Empty;
	
	public static ArrayList ArcadeScenes		= new ArrayList();
	
	public static ArcadeScene CurrentArcadeScene = null;
	public static ArcadeHoScene ArcadeHoScene 	= null;

	/// <summary>
	/// Logs a startup banner, reads the story and settings, then picks the first screen. An
	/// unregistered STANDARD build goes to ScreenNag, with DemoReturnScreen recording where to go
	/// afterwards. Every other case goes straight to GameStartScreen.
	/// </summary>
	public static void GameStart()
	{
		// The banner has its own try, so any exception while it is built is only logged and
		// startup carries on.
		try
		{
			Globals.WriteLogForce("######################################################");
			Globals.WriteLogForce("Game: Pirate Mysteries v1.04 (a)");
			Globals.WriteLogForce("Build: Norvitia, " + (int)Globals.GAME_BUILD + ", " + (int)Globals.GAME_LANGUAGE);
			Globals.WriteLogForce("OS: " + System.Environment.OSVersion.ToString());
			Globals.WriteLogForce("######################################################");
		}
		catch (Exception e)
		{
			Globals.WriteLogForce("Admin.GameStart Exception: " + e.ToString());
		}
		
		// Set before any level is loaded, so a CheckGameStart call in the level loaded below does
		// not reroute again.
		GameStartLoaded = true;
		
		// Only the Windows player keeps running while unfocused; every other platform pauses.
		if (Application.platform == RuntimePlatform.WindowsPlayer)
		{
			Application.runInBackground = true;
		}
		else
		{
			Application.runInBackground = false;
		}		
		
		// StoryList is filled here first. Admin.Load later resolves saved indexes and scene names
		// against it, and an index past its end gives a null CurrentStoryScreen.
		OpenStory();
		Globals.Load();
		Globals.SetupCustomCursor();
		Globals.SetupFullscreen();
		
		switch(Globals.GAME_BUILD)
		{
			case Globals.GAME_BUILD_TYPE.STANDARD:
				if (Globals.IsRegistered() == false)
				{
					// An expired demo gets no timer but is still sent to the nag screen.
					if (Config.HasExpired == false)
					{
						DemoTimer = new Timer(Config.DemoTimeLeft);
						DemoTimer.Start();
					}

					DemoReturnScreen = GameStartScreen;
					Globals.LoadGotoScreen("ScreenNag");
				}
				else
				{
					Globals.LoadGotoScreen(GameStartScreen);
				}
				break;
				
			default:
				Globals.LoadGotoScreen(GameStartScreen);
				break;
		}
	}
	
	/// <summary>
	/// Before GameStart has run, this records the requested screen and loads the GameStart level in
	/// its place; GameStart then ends by going to that screen. Once GameStartLoaded is true, the
	/// call does nothing.
	/// </summary>
	public static void CheckGameStart(string gotoScreen)
	{
		if (GameStartLoaded == false)
		{
			GameStartScreen = gotoScreen;
			Application.LoadLevel("GameStart");				
		}
	}

	/// <summary>
	/// Resets the per-playthrough story and hint state to the field defaults. Prefabs, shaders,
	/// sound, StoryList, ArcadeScenes, HintResetTimer and the fade timers are left as they are.
	/// OpenScenes and UsedHoFiles get new lists, so any holder of the old lists keeps their
	/// contents.
	/// </summary>
	public static void Clear()
	{
		CurrentScene 					= null;
		CurrentGameDialog 				= null;
		CurrentGameChat 				= null;
		CurrentHosceneMinigame			= string.Empty;
		OpenScenes 						= new ArrayList();
		UsedHoFiles						= new ArrayList();	
		CurrentStoryIndex				= -1;
		PreviousStoryIndex				= -1;
		CurrentStoryScreen				= null;
		PreviousStoryScreen				= null;
		CurrentHoScene					= string.Empty;
		ShownMapStartDialog				= false;
		ShownArcadeStartDialog			= false;
		ShowingAllCompletedDialog		= false;
		ShowingAllCompletedChat			= false;
		ShowingAllCompletedMinigame		= false;
		HintStored						= false;
		HintTimeElapsed					= 0.0f;
		HintTimeTotal					= 0.0f;
		HintArrowRotation				= 0.0f;
		HintMaskRotation				= 0.0f;
	}
	
	public static void Awake()
	{
	}
		
	public static void Start()
	{
	}
	
	/// <summary>
	/// Runs in a fixed order each frame: the click gate, debug keys, fade timers, dialog and chat
	/// updates, then the current scene's own Logic.
	/// </summary>
	public static void Update()
	{
		if (CurrentGameDialog != null || CurrentGameChat != null || IsShowingMenu)
		{
			IgnoreMouseClick = true;			
		}
		else
		{
			IgnoreMouseClick = false;
		}
		
		LogicDebug();
		LogicFade();
		LogicDialogs();
		
		if (CurrentScene != null)
		{
			CurrentScene.Logic();
		}		
		
		// Cleared again so the flag only holds during this Update pass.
		IgnoreMouseClick = false;
	}

	/// <summary>
	/// All immediate-mode GUI drawing is handed to the current scene; nothing is drawn when there
	/// is none.
	/// </summary>
	public static void OnGUI()
	{
		if (CurrentScene != null)
		{
			CurrentScene.DrawGUI();
		}
	}
	
	/// <summary>
	/// When the demo time runs out, this marks the config expired and saves. It then stops all
	/// three sound channels, snapshots the hints, ends animations and sends the player to
	/// ScreenNag, with DemoReturnScreen set to the level that was showing.
	/// </summary>
	public static void LogicRegistration()
	{
		// The countdown only advances while some level other than ScreenNag is loaded, so time
		// spent on the nag screen is not counted.
		if (DemoTimer != null && Application.loadedLevelName != "ScreenNag")
		{
			DemoTimer.Update();
			
			if (DemoTimer.Finished)
			{
				DemoTimer 				= null;
				Config.HasExpired 		= true;
				Config.DemoTimeLeft 	= 0.0f;

				Globals.Save(false);
				
				DemoReturnScreen 		= Application.loadedLevelName;
				DemoDidSave 			= true;

				SoundCore.StopMusic(false, 0.0f);
				SoundCore.StopEnvironment(false, 0.0f);
				SoundCore.StopSweetener(false, 0.0f);

				StoreHintValues();

				EZAnimator.instance.EndAll();
				
				Globals.LoadGotoScreen("ScreenNag");
			}
		}
	}
	
	public static void LogicDebug()
	{
		// Change time-scale
		if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.F6))
		{
			// Only an exact scale of 1 counts as normal, so any other scale toggles back to 1.
			if (Time.timeScale == 1.0f)
			{
				Time.timeScale = 0.25f;
				Globals.WriteLog("Speed: Slow");
			}
			else
			{
				Time.timeScale = 1.0f;
				Globals.WriteLog("Speed: Normal");
			}
		}
		
		// SHOW DIALOG: show the current dialog again
		if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.F5))
		{
			if (CurrentGameDialog != null)
			{
				// The dialog is shown again by name with no open-minigame and no delay, whatever
				// the first call passed.
				CurrentGameDialog.Show(CurrentGameDialog.DialogName, string.Empty, 0.0f);					
			}
			
			if (CurrentGameChat != null)
			{
				CurrentGameChat.Show(CurrentGameChat.ChatName);
			}
		}
	}
	
	public static void LogicDialogs()
	{
		if (CurrentGameDialog != null)
		{
			CurrentGameDialog.Update();
		}
		
		if (CurrentGameChat != null)
		{
			CurrentGameChat.Update();
		}
	}
	
	/// <summary>
	/// Drives both fade mechanisms. FadeToScreen just loads FadeToScreenName when it runs out.
	/// FadeTimer does the swap at phase 1 and the follow-up when it finishes, and both are checked
	/// in the same frame, so a very short second phase can swap and finish in one pass.
	/// </summary>
	public static void LogicFade()
	{
		if (FadeToScreen != null)
		{
			FadeToScreen.Update();
			
			if (FadeToScreen.Finished)
			{
				// Nulled before the load, so the level is requested only once.
				FadeToScreen = null;
				
				Globals.LoadGotoScreen(FadeToScreenName);
			}
		}
		
		if (FadeTimer != null)
		{
			FadeTimer.Update();
			
			if (FadeTimer.CurrentPhase == 1)
			{
				// Make sure to create fade-in animation as soon as possible
				if (HasSetNextScene == false)
				{
					// Stop any active animations
					EZAnimator.instance.EndAll();
					
					Globals.UnloadUnusedAssets();
					
					// Starts the fade back in, lasting as long as the second phase;
					// StartNextSceneFade builds Timer(0.5) plus AddPhase(0.5), so this fade takes
					// 0.5 s.
					Globals.StartBlackBehindFade("BlackFadeObject", false, false, -8.5f, 0.0f, 1.0f, Layers.Default, FadeTimer.Phases[1], 0.0f);
					
					switch(FadeType)
					{
						case Globals.FADE_TYPE.SCENE:
							// For a hidden-object screen, SetStoryScreen has just built the scenes
							// and set CurrentScene. FadeType is switched to HOSCENE so that the
							// finish step uses that scene's start dialog, chat or minigame.
							NextStoryScreen(true);
							
							if (Admin.CurrentScene.sceneType == Scene.SCENE_TYPE.HIDDENOBJECT)
							{
								FadeType = Globals.FADE_TYPE.HOSCENE;
							}
							
							if (Admin.CurrentStoryScreen.ScreenType == "hiddenobjectscene")
							{
								// The other screen types already asked for another level inside
								// SetStoryScreen, so only hidden-object screens are shown here.
								Admin.ShowCurrentScene();							
							}
							break;
						
						case Globals.FADE_TYPE.HOSCENE:
							// SetHoScene hides the outgoing scene and selects NextHoScene, then
							// ShowCurrentScene shows it while the screen is still black.
							Admin.SetHoScene(NextHoScene);
							Admin.ShowCurrentScene();
							break;
							
						case Globals.FADE_TYPE.MAP:
							EZAnimator.instance.EndAll();

							// The fade is restarted with a zero-length fade-in before ScreenMap
							// loads. FadeTimer is static, so it still finishes after the level
							// change and triggers the map start dialog.
							Globals.StartBlackBehindFade("BlackFadeObject", true, false, -8.5f, 0.0f, 1.0f, Layers.Default, 0.0f, 0.0f);

							Globals.LoadGotoScreen("ScreenMap");
							break;						
					}
					
					HasSetNextScene = true;
				}
			}
			
			// Fade has finished, now create the dialog or chat or whatever
			if (FadeTimer.Finished)
			{
				NextHoScene = string.Empty;
				FadeTimer = null;
				
				// A pending special dialog replaces the screen's start dialogs for this fade.
				if (ShowSpecialDialog != string.Empty)
				{
					ShowDialog(ShowSpecialDialog, true, true, string.Empty, 0.0f);
					ShowSpecialDialog = string.Empty;
				}
				// Or show the screen's start dialogs
				else
				{	
					switch(FadeType)
					{
						case Globals.FADE_TYPE.SCENE:
							// CheckShowDialogOrChatOrMinigame shows at most one of these per call.
							Admin.CheckShowDialogOrChatOrMinigame(Admin.CurrentStoryScreen.StartDialog, Admin.CurrentStoryScreen.StartChat, string.Empty);	
							break;
						
						case Globals.FADE_TYPE.HOSCENE:
							// The start entries come from the story's entry for the current scene
							// name, which must exist in the current story screen.
							Admin.CheckShowDialogOrChatOrMinigame((GetStoryHiddenObjectScene(Admin.CurrentHoScene).StartDialog), GetStoryHiddenObjectScene(Admin.CurrentHoScene).StartChat, GetStoryHiddenObjectScene(Admin.CurrentHoScene).StartMinigame);
							break;
							
						case Globals.FADE_TYPE.MAP:
							if (ShownMapStartDialog == false)
							{
								// This is shown only once per playthrough, until Clear or Load
								// resets the flag.
								Admin.ShowDialog("map-s", true, false, string.Empty, 0.0f);
								Admin.ShownMapStartDialog = true;
							}
							break;
					}						
				}
			}
		}
	}
	
	/// <summary>
	/// Drops the hint snapshot and its timer. It then restores the scene, story screen and
	/// used-file list held in the arcade scene's Old fields, and clears nothing else.
	/// </summary>
	public static void FinishedArcadeScreen()
	{
		HintResetTimer				= null;
		HintStored					= false;
		HintTimeElapsed				= 0.0f;
		HintTimeTotal				= 0.0f;
		HintArrowRotation			= 0.0f;
		HintMaskRotation			= 0.0f;
		
		Admin.CurrentScene = ArcadeHoScene.OldCurrentScene;
		Admin.CurrentStoryScreen = ArcadeHoScene.OldCurrentStoryScreen;
		Admin.UsedHoFiles = ArcadeHoScene.OldUsedHoFiles;
	}
	
	/// <summary>
	/// Shows the first of the dialog, chat and minigame that is non-empty and not yet shown for the
	/// current scene, then marks it as shown. For example, with both a dialog and a chat set, the
	/// first call shows the dialog, a later call shows the chat, and a third call does nothing.
	/// CurrentScene must not be null.
	/// </summary>
	public static void CheckShowDialogOrChatOrMinigame(string theDialog, string theChat, string theMinigame)
	{
		if (CurrentScene.hasShownStartDialog == false && theDialog != string.Empty)
		{
			ShowDialog(theDialog, true, true, string.Empty, 0.0f);
			CurrentScene.hasShownStartDialog = true;							
		}
		else if (CurrentScene.hasShownStartChat == false && theChat != string.Empty)
		{
			ShowChat(theChat, true);
			CurrentScene.hasShownStartChat = true;							
		}
		else if (CurrentScene.hasShownStartMinigame == false && theMinigame != string.Empty)
		{
			ShowMinigame(theMinigame);
			CurrentScene.hasShownStartMinigame = true;							
		}
	}
	
	/// <summary>
	/// Advances CurrentStoryIndex and applies it through SetStoryScreen. For example, with three
	/// screens and the index at 2, the index becomes 3, which is past the end, so ScreenTitle is
	/// loaded, false is returned and the index stays at 3.
	/// </summary>
	public static bool NextStoryScreen(bool createGameObjects)
	{
		Globals.WriteLog("Next Scene");
		
		ShowingAllCompletedChat			= false;
		ShowingAllCompletedDialog		= false;
		ShowingAllCompletedMinigame		= false;
		
		// The old index is kept, so SetStoryScreen can fill PreviousStoryScreen.
		PreviousStoryIndex				= CurrentStoryIndex;
		CurrentStoryIndex++;
		
		if (CurrentStoryIndex >= StoryList.Count || CurrentStoryIndex < 0)
		{
			Globals.LoadGotoScreen("ScreenTitle");
			return false;
		}
		
		SetStoryScreen(createGameObjects);
		return true;
	}
	
	/// <summary>
	/// Resolves the indexes to StoryScreen objects, unloads and forgets the old open scenes,
	/// autosaves, then acts on the new screen's type.
	/// </summary>
	public static void SetStoryScreen(bool createGameObjects)
	{
		if (PreviousStoryIndex != -1)
		{
			PreviousStoryScreen = (StoryScreen)StoryList[PreviousStoryIndex];
		}
		
		// An index of -1 leaves CurrentStoryScreen unchanged, and the switch below reads the type
		// of whatever screen it holds.
		if (CurrentStoryIndex != -1)
		{
			CurrentStoryScreen = (StoryScreen)StoryList[CurrentStoryIndex];
		}
		
		// Unload any loaded theme textures, will be reloaded when needed
		foreach(Scene auxScene in OpenScenes)
		{
			// Graphics are released before the list is cleared, because afterwards these scenes
			// can no longer be reached through OpenScenes.
			auxScene.UnloadGraphics();
		}

		// EVERYTIME YOU CHANGE SCREENS, XML WILL BE SAVED!
		Globals.WriteLog("Autosaving.");
		Globals.Save(true);

		OpenScenes.Clear();

		// Screen types other than the four handled below get only the autosave.
		switch(CurrentStoryScreen.ScreenType)
		{
			// Background screen
			case "backgroundscene":
				// Each branch that does not build hidden-object scenes ends animations, starts the
				// black fade and loads a separate level.
				EZAnimator.instance.EndAll();
				Globals.StartBlackBehindFade("BlackFadeObject", true, false, -8.5f, 0.0f, 1.0f, Layers.Default, 0.0f, 0.0f);
				Globals.LoadGotoScreen("ScreenBackground");
				break;
				
			// Comic Strip screen
			case "comicstripscene":
				EZAnimator.instance.EndAll();
				Globals.StartBlackBehindFade("BlackFadeObject", true, false, -8.5f, 0.0f, 1.0f, Layers.Default, 0.0f, 0.0f);				
				Globals.LoadGotoScreen("ScreenChat");
				break;

			// Hidden Object screen
			case "hiddenobjectscene":			
				// Create scenes
				foreach(StoryHiddenObjectScene auxScene in CurrentStoryScreen.SceneList)
				{
					// Each scene reads its layout from scenes/ plus its name. Game objects are
					// built and then hidden only when createGameObjects is true, and the recovery
					// path in Load passes false.
					HoScene newScene = new HoScene();
					
					newScene.name = auxScene.Name;
					newScene.Create();
					newScene.LoadScene("scenes/" + newScene.name, false);
					newScene.PreloadData();
		
					if (createGameObjects)
					{
						newScene.CreateSceneGameObjects();
						newScene.Hide();
					}
					
					OpenScenes.Add(newScene);
				}
				
				// Set current scene
				SetHoScene(CurrentStoryScreen.StartScene);
				break;
				
			// Minigame screen
			case "minigamescene":
				EZAnimator.instance.EndAll();
				Globals.StartBlackBehindFade("BlackFadeObject", true, false, -8.5f, 0.0f, 1.0f, Layers.Default, 0.0f, 0.0f);
				
				string goToMinigameScreen = string.Empty;
				// Any minigame code not listed leaves the screen name empty before the load.
				switch(CurrentStoryScreen.Minigame)
				{
					case "m01":
						goToMinigameScreen = "ScreenMinigame1";
						break;
						
					case "m02":
						goToMinigameScreen = "ScreenMinigame2";
						break;
						
					case "m03":
						goToMinigameScreen = "ScreenMinigame3";
						break;
						
					case "m05":
						goToMinigameScreen = "ScreenMinigame5";
						break;
						
					case "m06":
						goToMinigameScreen = "ScreenMinigame6";
						break;
						
					case "m07":
						goToMinigameScreen = "ScreenMinigame7";
						break;
						
					case "m08":
						goToMinigameScreen = "ScreenMinigame8";
						break;
						
					case "m09":
						goToMinigameScreen = "ScreenMinigame9";						
						break;
						
					case "m10":
						goToMinigameScreen = "ScreenMinigame10";						
						break;
				}
				
				Globals.LoadGotoScreen(goToMinigameScreen);
				break;
		}
	}

	/// <summary>
	/// Hides the current scene, cast to HoScene, then selects the named scene from OpenScenes. An
	/// unknown name makes CurrentScene null while CurrentHoScene still holds the name.
	/// </summary>
	public static void SetHoScene(string sceneName)
	{
		if (Admin.CurrentScene != null)
		{
			((HoScene)Admin.CurrentScene).HideScene();
		}
		
		Admin.CurrentHoScene = sceneName;
		Admin.CurrentScene = GetHiddenObjectScene(CurrentHoScene);
	}
	
	/// <summary>
	/// Hidden-object scenes are shown with the StoryHiddenObjectScene entry of the same name; other
	/// scene types use a plain Show.
	/// </summary>
	public static void ShowCurrentScene()
	{
		if (Admin.CurrentScene.sceneType == Scene.SCENE_TYPE.HIDDENOBJECT)
		{
			((HoScene)Admin.CurrentScene).ShowScene(GetStoryHiddenObjectScene(Admin.CurrentHoScene));
		}
		else
		{
			Admin.CurrentScene.Show();	
		}
	}
	
	/// <summary>
	/// A linear search of the current story screen by name, where the first match wins and null is
	/// returned when nothing matches; CurrentStoryScreen must be set.
	/// </summary>
	public static StoryHiddenObjectScene GetStoryHiddenObjectScene(string sceneName)
	{
		foreach(StoryHiddenObjectScene auxScene in Admin.CurrentStoryScreen.SceneList)
		{
			if (auxScene.Name == sceneName)
			{
				return auxScene;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Stops every running glow first. Then, if the current scene is completed, it starts a fade-in
	/// glow on each navigation button whose base button is active. Nothing happens in arcade mode.
	/// </summary>
	public static void GlowNavigationArrows(){
		if (Admin.IsArcadeMode) return;
		
		GlowNavigationArrowsOffFunction(ref fadingNavButtonUp, GameObject.Find("ButtonNavUpGlow"));
		GlowNavigationArrowsOffFunction(ref fadingNavButtonDown, GameObject.Find("ButtonNavDownGlow"));
		GlowNavigationArrowsOffFunction(ref fadingNavButtonLeft, GameObject.Find("ButtonNavLeftGlow"));
		GlowNavigationArrowsOffFunction(ref fadingNavButtonRight, GameObject.Find("ButtonNavRightGlow"));
			
		if (Admin.CurrentHoScene != null && GetHiddenObjectScene(Admin.CurrentHoScene).completedScene == true)
		{
			fadingNavButtonUp = GlowNavigationArrowsFunction(GameObject.Find("ButtonNavUpGlow"), navButtonUp.active);
			fadingNavButtonDown = GlowNavigationArrowsFunction(GameObject.Find("ButtonNavDownGlow"),navButtonDown.active);
			fadingNavButtonLeft = GlowNavigationArrowsFunction(GameObject.Find("ButtonNavLeftGlow"), navButtonLeft.active);
			fadingNavButtonRight = GlowNavigationArrowsFunction(GameObject.Find("ButtonNavRightGlow"), navButtonRight.active);
		}
	}
	
	/// <summary>
	/// Ends and clears the stored animation, nulls the caller's reference through ref, and sets the
	/// glow sprite to transparent white. When no animation is stored, the sprite colour is left
	/// untouched.
	/// </summary>
	public static void GlowNavigationArrowsOffFunction(ref FadeSprite fadeSprite, GameObject goButton){
		if(fadeSprite != null){			
			fadeSprite.End();
			fadeSprite.Clear();
			fadeSprite = null;
			if(goButton != null){
				PackedSprite sprite = (PackedSprite)goButton.GetComponent("PackedSprite");
				sprite.SetColor(new Color(1,1,1,0));
			}
		}
	}
	
	/// <summary>
	/// Returns null when the base button is inactive or the glow object is missing. Otherwise it
	/// returns a linear alpha fade of the glow sprite from 0 to 1.
	/// </summary>
	public static FadeSprite GlowNavigationArrowsFunction(GameObject goButton, bool isActive){
		if(!isActive){return null;}
		if(goButton != null){
			PackedSprite sprite = (PackedSprite)goButton.GetComponent("PackedSprite");
			return FadeSprite.Do(sprite, EZAnimation.ANIM_MODE.By, new Color(1.0f, 1.0f, 1.0f,0.0f), new Color(1.0f, 1.0f, 1.0f,1.0f), EZAnimation.linear, -0.5f, 0.0f, null, null);
		}
		return null;
	}
	
	/// <summary>
	/// While any open scene is incomplete, this only refreshes the navigation glow. Once all scenes
	/// are complete, it snapshots the hints and shows, in priority order, the all-completed dialog,
	/// chat or minigame. Only when none of these is set does it fade to the next story screen and
	/// remove the finishing scene's messages.
	/// </summary>
	public static void CheckAllFinishedScenes(HoScene fromHoScene)
	{
		// Check if all screens have been completed
		foreach(Scene auxScene in OpenScenes)		
		{
			if (auxScene.completedScene == false)
			{
				GlowNavigationArrows();
				return;
			}
		}
		
		StoreHintValues();
		
		// Go to the next screen, unless it has all completed dialog/chat/minigame
		if (CurrentStoryScreen.AllCompletedDialog != string.Empty)
		{
			ShowingAllCompletedDialog = true;
			ShowDialog(CurrentStoryScreen.AllCompletedDialog, true, true, string.Empty, 0.0f);
		}
		else if (CurrentStoryScreen.AllCompletedChat != string.Empty)
		{
			ShowingAllCompletedChat = true;
			ShowChat(CurrentStoryScreen.AllCompletedChat, true);
		}
		else if (CurrentStoryScreen.AllCompletedMinigame != string.Empty)
		{
			ShowingAllCompletedMinigame = true;
			ShowMinigame(CurrentStoryScreen.AllCompletedMinigame);
		}
		else
		{
			// Fade out current screen
			StartNextSceneFade();
			
			// Remove the top message from the scene that completed the level
			if (fromHoScene != null)
			{
				fromHoScene.FadeoutTopMessage();
				
                if (fromHoScene.goBottomMessage != null)
                {
                    GameObject.Destroy(fromHoScene.goBottomMessage);
				    fromHoScene.goBottomMessage = null;
                }     
            }
		}
	}
	
	/// <summary>
	/// Builds a FadeTimer that is already in its second phase, with HasSetNextScene set to true, so
	/// LogicFade skips the swap and runs only the finish step. For example, Timer(0) plus a 1 s
	/// phase, advanced once, finishes after 1 s and then shows the start entries for the current
	/// scene.
	/// </summary>
	public static void StartJustFadeIn()
	{
		// Create just a fade in animation
		Admin.HasSetNextScene = true;

		if (Admin.CurrentScene.sceneType == Scene.SCENE_TYPE.HIDDENOBJECT)
		{
			Admin.FadeType = Globals.FADE_TYPE.HOSCENE;
		}
		else
		{
			Admin.FadeType = Globals.FADE_TYPE.SCENE;	
		}		

		if (Admin.CurrentStoryScreen.ScreenType == "hiddenobjectscene")
		{
			// Set so that a fade of type HOSCENE still names the scene that is already current.
			NextHoScene = Admin.CurrentHoScene;
		}
		
		Admin.FadeTimer = new Timer(0.0f);
		Admin.FadeTimer.AddPhase(1.0f);
		Admin.FadeTimer.Start();
		Admin.FadeTimer.NextPhase();
		Globals.StartBlackBehindFade("BlackFadeObject", false, false, -8.5f, 0.0f, 1.0f, Layers.Default, 1.0f, 0.0f);
	}
	
	/// <summary>
	/// Fades out for 0.5 s and back in for 0.5 s, while music, environment and sweetener fade over
	/// 0.75 s. FadeType SCENE makes LogicFade call NextStoryScreen at the swap.
	/// </summary>
	public static void StartNextSceneFade()
	{
		Admin.HasSetNextScene = false;
		Admin.FadeType = Globals.FADE_TYPE.SCENE;
		Admin.FadeTimer = new Timer(0.5f);
		Admin.FadeTimer.AddPhase(0.5f);
		Admin.FadeTimer.Start();
		Globals.StartBlackBehindFade("BlackFadeObject", true, false, -8.5f, 0.0f, 1.0f, Layers.Default, 1.0f, 0.0f);		
        SoundCore.StopMusic(true, 0.75f);
        SoundCore.StopEnvironment(true, 0.75f);
        SoundCore.StopSweetener(true, 0.75f);
	}

	/// <summary>
	/// Snapshots the hints first, so the outgoing scene's countdown can be resumed later. At the
	/// swap, LogicFade makes sceneName current and shows it. Unlike StartNextSceneFade, this leaves
	/// the sound playing.
	/// </summary>
	public static void StartNextHoSceneFade(string sceneName)
	{
		StoreHintValues();
		
		NextHoScene = sceneName;
		Admin.HasSetNextScene = false;
		Admin.FadeType = Globals.FADE_TYPE.HOSCENE;			
		Admin.FadeTimer = new Timer(0.5f);
		Admin.FadeTimer.AddPhase(0.5f);
		Admin.FadeTimer.Start();
		Globals.StartBlackBehindFade("BlackFadeObject", true, false, -8.5f, 0.0f, 1.0f, Layers.Default, 0.5f, 0.0f);		
	}
	
	/// <summary>
	/// Acts only for a hidden-object scene outside arcade mode. A running HintResetTimer is
	/// captured only when both the arrow and the mask exist; if either is missing, the previous
	/// snapshot stays. With no timer, the snapshot is reset.
	/// </summary>
	public static void StoreHintValues()
	{
		if (Admin.IsArcadeMode) return;
		
		if (Admin.CurrentScene != null && Admin.CurrentScene.sceneType == Scene.SCENE_TYPE.HIDDENOBJECT)
		{
			HoScene hoScene = (HoScene)Admin.CurrentScene;
			
			if (hoScene != null)
			{
				if (HintResetTimer != null)
				{
					if (hoScene.goHintArrow != null && hoScene.goHintMask != null)
					{
						HintStored = true;
						HintTimeElapsed = HintResetTimer.ElapsedTime;
						// For example, a 60 s phase with 20 s elapsed stores 20 and 60, so
						// SetHintValues later turns the arrow and mask to zero over the remaining
						// 40 s.
						HintTimeTotal = HintResetTimer.GetCurrentPhaseLength();
						HintArrowRotation = hoScene.goHintArrow.transform.localEulerAngles.z;
						HintMaskRotation = hoScene.goHintMask.transform.localEulerAngles.z;
					}					
				}
				else
				{
					HintStored = false;
					HintTimeElapsed = 0.0f;
					HintTimeTotal = 0.0f;
					HintArrowRotation = 0.0f;
					HintMaskRotation = 0.0f;					
				}
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the hint timer from the snapshot with its elapsed time restored, and puts the arrow
	/// and mask back at their stored angles. It then animates both to zero over the remaining time
	/// and disables ButtonHint. The arrow, the mask and a ButtonHint object must all exist.
	/// </summary>
	public static void SetHintValues()
	{
		HoScene hoScene = (HoScene)Admin.CurrentScene;
		
		if (Admin.IsArcadeMode) return;
		
		if (hoScene != null && HintStored == true)
		{
			HintResetTimer = new Timer(HintTimeTotal);
			HintResetTimer.Start();
			HintResetTimer.ElapsedTime = HintTimeElapsed;
			hoScene.goHintArrow.transform.localEulerAngles = new Vector3(0.0f, 0.0f, HintArrowRotation);
			hoScene.goHintMask.transform.localEulerAngles = new Vector3(0.0f, 0.0f, HintMaskRotation);
			hoScene.animateRotationHintMask = AnimateRotation.Do(hoScene.goHintMask, EZAnimation.ANIM_MODE.To, new Vector3(0.0f, 0.0f, 0.0f), EZAnimation.linear, HintTimeTotal - HintTimeElapsed, 0.0f, null, null);
			hoScene.animateRotationHintArrow = AnimateRotation.Do(hoScene.goHintArrow, EZAnimation.ANIM_MODE.To, new Vector3(0.0f, 0.0f, 0.0f), EZAnimation.linear, HintTimeTotal - HintTimeElapsed, 0.0f, null, null);
			
			UIButton buttonHint = (UIButton)GameObject.Find("ButtonHint").GetComponent("UIButton");
			buttonHint.controlIsEnabled = false;
		}
	}
	
	/// <summary>
	/// Fades out for 1 s and back in for 1 s; FadeType MAP makes LogicFade load ScreenMap at the
	/// swap and show the map start dialog at the end.
	/// </summary>
	public static void StartMapFade()
	{
		Admin.HasSetNextScene = false;
		Admin.FadeType = Globals.FADE_TYPE.MAP;
		Admin.FadeTimer = new Timer(1.0f);
		Admin.FadeTimer.AddPhase(1.0f);
		Admin.FadeTimer.Start();
		Globals.StartBlackBehindFade("BlackFadeObject", true, false, -8.5f, 0.0f, 1.0f, Layers.Default, 1.0f, 0.0f);
	}
	
	/// <summary>
	/// Only a scene whose name matches and whose type is HIDDENOBJECT is returned; the first match
	/// wins, and null is returned otherwise.
	/// </summary>
	public static HoScene GetHiddenObjectScene(string sceneName)
	{
		foreach(Scene auxScene in OpenScenes)
		{
			if (auxScene.name == sceneName && auxScene.sceneType == Scene.SCENE_TYPE.HIDDENOBJECT)
			{
				return (HoScene)auxScene;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Opens each closed scene whose OpenRules all name completed scenes, so a scene with no rules
	/// opens on the first call. Several scenes can open in one call, and each new ShowDialog
	/// replaces CurrentGameDialog. Every rule name must be found in OpenScenes.
	/// </summary>
	public static void CheckHoOpenRules()
	{
		// Check the current story screen's scenes to see if any should be open
		if (Admin.CurrentStoryScreen != null)
		{	
			foreach(StoryHiddenObjectScene auxScene in Admin.CurrentStoryScreen.SceneList)
			{
				if (auxScene.Open == false)
				{
					bool isOpen = true;
					
					foreach(string auxRule in auxScene.OpenRules)
					{
						if (GetHiddenObjectScene(auxRule).completedScene == false)
						{
							isOpen = false;
							break;
						}
					}
					
					if (isOpen == true)
					{
						auxScene.Open = true;
						
						((HoScene)Admin.CurrentScene).UpdateNavigationButtons();
						
						// Check for opendialog
						if (auxScene.OpenDialog != string.Empty)
						{
							// The open minigame is handed to the dialog, so the minigame goes with
							// it rather than being started here.
							ShowDialog(auxScene.OpenDialog, true, true, auxScene.OpenMinigame, 0.0f);
						}
						// Check for openminigame
						else if (auxScene.OpenMinigame != string.Empty)
						{
							ShowMinigame(auxScene.OpenMinigame);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Replaces CurrentGameDialog with a new dialog. setSaveName decides whether Save writes this
	/// dialog's name, so only dialogs stored that way come back as LoadCurrentGameDialog after a
	/// load.
	/// </summary>
	public static void ShowDialog(string dialog, bool disableGuiButtons, bool setSaveName, string openMinigame, float delayTime)
	{
		if (disableGuiButtons && Admin.CurrentScene != null)
		{
			Admin.CurrentScene.DisableGuiButtons();
		}

		Admin.CurrentGameDialog = new GameDialog();
		Admin.CurrentGameDialog.Show(dialog, openMinigame, delayTime);
	
		if (setSaveName)
		{
			Admin.CurrentGameDialog.SaveDialogName = dialog;			
		}
		else
		{
			Admin.CurrentGameDialog.SaveDialogName = string.Empty;
		}
	}
	
	/// <summary>
	/// Unlike ShowDialog, this always disables the scene's GUI buttons when a scene exists.
	/// </summary>
	public static void ShowChat(string chat, bool setSaveName)
	{
		if (Admin.CurrentScene != null)
		{
			Admin.CurrentScene.DisableGuiButtons();
		}
		
		Admin.CurrentGameChat = new GameChat();
		Admin.CurrentGameChat.Show(chat);
		
		if (setSaveName)
		{
			Admin.CurrentGameChat.SaveChatName = chat;
		}
		else
		{
			Admin.CurrentGameChat.SaveChatName = string.Empty;
		}
	}
	
	// minigame is prefixed with m, eg. m01, m02, etc
	public static void ShowMinigame(string minigame)
	{
		Globals.WriteLog("ShowMinigame() - " + minigame);

		StoreHintValues();
		
		// Stop any active animations
		EZAnimator.instance.EndAll();
		
		// Reset rotation back to the stored hint values
		if (Admin.HintStored && Admin.CurrentScene != null && Admin.CurrentScene.sceneType == Scene.SCENE_TYPE.HIDDENOBJECT)
		{
			// This branch runs only when a snapshot exists, and it needs both rotation animations
			// and both hint objects to be non-null.
			HoScene hoScene = (HoScene)Admin.CurrentScene;
			
			hoScene.animateRotationHintMask.End();
			hoScene.animateRotationHintArrow.End();
			hoScene.animateRotationHintMask = null;
			hoScene.animateRotationHintArrow = null;
			hoScene.goHintArrow.transform.localEulerAngles = new Vector3(0.0f, 0.0f, Admin.HintArrowRotation);
			hoScene.goHintMask.transform.localEulerAngles = new Vector3(0.0f, 0.0f, Admin.HintMaskRotation);
		}		
		
		// Set all open scenes as not created yet (so if player clicks back button it will reload the scenes back in)
		SetAllOpenScenesAsNotCreated();
		
		// A code not listed here leaves FadeToScreenName holding its earlier value.
		switch(minigame)
		{
			case "m01":
				Admin.FadeToScreenName = "ScreenMinigame1";
				break;
				
			case "m02":
				Admin.FadeToScreenName = "ScreenMinigame2";
				break;
				
			case "m03":
				Admin.FadeToScreenName = "ScreenMinigame3";
				break;

			case "m05":
				Admin.FadeToScreenName = "ScreenMinigame5";
				break;

			case "m06":
				Admin.FadeToScreenName = "ScreenMinigame6";
				break;

			case "m07":
				Admin.FadeToScreenName = "ScreenMinigame7";
				break;

			case "m08":
				Admin.FadeToScreenName = "ScreenMinigame8";
				break;

			case "m09":
				Admin.FadeToScreenName = "ScreenMinigame9";
				break;

			case "m10":
				Admin.FadeToScreenName = "ScreenMinigame10";
				break;				
		}		
		
		Admin.FadeToScreen = new Timer(1.0f);
		Admin.FadeToScreen.Start();
		Globals.StartBlackBehindFade("BlackFadeObject", true, false, -8.5f, 0.0f, 1.0f, Layers.Default, 1.0f, 0.0f);
        SoundCore.StopMusic(true, 0.75f);
        SoundCore.StopEnvironment(true, 0.75f);
        SoundCore.StopSweetener(true, 0.75f);
	}
	
	public static void SetAllOpenScenesAsNotCreated()
	{
		foreach(Scene auxScene in OpenScenes)
		{
			auxScene.hasCreatedGameObjects = false;
		}
	}
	
	/// <summary>
	/// Tells XmlCore the layout before Open is called: a story root with screen entries.
	/// </summary>
	public static void CreateStoryXmlPreset(XmlCore xmlCore)
	{
		xmlCore.XmlPresetStart("story");
		xmlCore.XmlPresetInsert("screen");
		xmlCore.XmlPresetEnd("story");
	}

	/// <summary>
	/// Resets the story indexes and screens, then parses the scenes/story TextAsset from Resources.
	/// </summary>
	public static void OpenStory()
	{
		CurrentStoryIndex		= -1;
		CurrentStoryScreen		= null;
		PreviousStoryIndex		= -1;
		PreviousStoryScreen		= null;
		StoryList.Clear();
		
		TextAsset theFile = (TextAsset)Resources.Load("scenes/story");		
		OpenStoryXml(theFile.text, "scenes/story");
	}
	
	/// <summary>
	/// XmlCore returns each story entry as an XML fragment string. The fragment is parsed again
	/// with a declaration prepended, and scenes, rules and music one level down are handled the
	/// same way. Only the four known type values add a StoryScreen, so StoryList indexes count
	/// recognised screens only. The method always returns true.
	/// </summary>
	public static bool OpenStoryXml(string xmlContents, string filename)
	{		
		bool result = false;
		string currentElement = string.Empty;		
	
		XmlCore theStoryXml = new XmlCore(filename, xmlContents);
		CreateStoryXmlPreset(theStoryXml); 
		theStoryXml.Open();	
		
		// Clear story list if it has anything in it
		Admin.StoryList.Clear();

		// Get the root story xml section			
		ArrayList storyElements = (ArrayList)theStoryXml.GetXmlValue("story", new ArrayList());
		
		foreach(string element in storyElements)
		{
			// The declaration is prepended so that each fragment parses as a document of its own.
			XmlCore theXml = new XmlCore(filename, "<?xml version=\"1.0\" encoding=\"utf-16\"?>" + element);
			theXml.Open();
			currentElement = (string)theXml.GetXmlValue("type", string.Empty);
			
			// HO scene
			if (currentElement == "hiddenobjectscene")
			{		
				StoryScreen newStoryScreen = new StoryScreen();
				newStoryScreen.ScreenType = currentElement;
				newStoryScreen.Name = (string)theXml.GetXmlValue("name", string.Empty);
				newStoryScreen.StartScene = (string)theXml.GetXmlValue("startscene", string.Empty);
				newStoryScreen.Map = (string)theXml.GetXmlValue("map", string.Empty);
				newStoryScreen.AllCompletedDialog = (string)theXml.GetXmlValue("allcompleteddialog", string.Empty);
				newStoryScreen.AllCompletedChat = (string)theXml.GetXmlValue("allcompletedchat", string.Empty);
				newStoryScreen.AllCompletedMinigame = (string)theXml.GetXmlValue("allcompletedminigame", string.Empty);			
				
				// Scene elements
				ArrayList sceneElements = (ArrayList)theXml.GetXmlValue("scenes", new ArrayList());
		
				foreach(string sceneElement in sceneElements)
				{
					XmlCore theXml2 = new XmlCore(filename, "<?xml version=\"1.0\" encoding=\"utf-16\"?>" + sceneElement);
					StoryHiddenObjectScene newScene = new StoryHiddenObjectScene();
					
					theXml2.Open();
					
					newScene.Name 				= (string)theXml2.GetXmlValue("name", string.Empty);
					newScene.MapName 			= (string)theXml2.GetXmlValue("mapname", string.Empty);
					// These casts need GetXmlValue to return a boxed bool for open and boxed ints
					// for mapx and mapy.
					newScene.Open 				= (bool)theXml2.GetXmlValue("open", false);
					newScene.NavigationUp 		= (string)theXml2.GetXmlValue("navigation-up", string.Empty);
					newScene.NavigationDown 	= (string)theXml2.GetXmlValue("navigation-down", string.Empty);
					newScene.NavigationLeft 	= (string)theXml2.GetXmlValue("navigation-left", string.Empty);
					newScene.NavigationRight 	= (string)theXml2.GetXmlValue("navigation-right", string.Empty);
					newScene.StartChat 			= (string)theXml2.GetXmlValue("startchat", string.Empty);
					newScene.StartDialog 		= (string)theXml2.GetXmlValue("startdialog", string.Empty);
					newScene.EndDialog			= (string)theXml2.GetXmlValue("enddialog", string.Empty);
					newScene.OpenDialog 		= (string)theXml2.GetXmlValue("opendialog", string.Empty);
					newScene.OpenMinigame 		= (string)theXml2.GetXmlValue("openminigame", string.Empty);
					newScene.StartMinigame 		= (string)theXml2.GetXmlValue("startminigame", string.Empty);				
					newScene.EndMinigame 		= (string)theXml2.GetXmlValue("endminigame", string.Empty);				
					newScene.MapX				= (int)theXml2.GetXmlValue("mapx", 0);
					newScene.MapY				= (int)theXml2.GetXmlValue("mapy", 0);
					
					ArrayList ruleElements = (ArrayList)theXml2.GetXmlValue("openrules", new ArrayList());
					foreach(string ruleElement in ruleElements)
					{
						XmlCore theXml3 = new XmlCore(filename, "<?xml version=\"1.0\" encoding=\"utf-16\"?>" + ruleElement);
						
						theXml3.Open();
						// Each rule names a scene that must be completed before this one opens;
						// CheckHoOpenRules reads this list.
						newScene.OpenRules.Add((string)theXml3.GetXmlValue("scene", string.Empty));
						theXml3 = null;
					}
					
					theXml2 = null;					
					newStoryScreen.SceneList.Add(newScene);
				}
				
				// Music elements
				ArrayList musicElements = (ArrayList)theXml.GetXmlValue("music", new ArrayList());
		
				foreach(string musicElement in musicElements)
				{
					XmlCore theXml2 = new XmlCore(filename, "<?xml version=\"1.0\" encoding=\"utf-16\"?>" + musicElement);
					theXml2.Open();
					newStoryScreen.Music.Add((string)theXml2.GetXmlValue("song", string.Empty));
					theXml2 = null;
				}
				
				Admin.StoryList.Add(newStoryScreen);
			}
			// Comic strip scene
			if (currentElement == "comicstripscene")
			{
				StoryScreen newStoryScreen = new StoryScreen();
				newStoryScreen.ScreenType = currentElement;
				newStoryScreen.Name = (string)theXml.GetXmlValue("name", string.Empty);
				newStoryScreen.Comicstrip = (string)theXml.GetXmlValue("comicstrip", string.Empty);
				
				Admin.StoryList.Add(newStoryScreen);
			}
			// Minigame scene
			if (currentElement == "minigamescene")
			{
				StoryScreen newStoryScreen = new StoryScreen();
				newStoryScreen.ScreenType = currentElement;
				newStoryScreen.Name = (string)theXml.GetXmlValue("name", string.Empty);
				newStoryScreen.Minigame = (string)theXml.GetXmlValue("minigame", string.Empty);
				newStoryScreen.StartDialog = (string)theXml.GetXmlValue("startdialog", string.Empty);
				newStoryScreen.EndDialog = (string)theXml.GetXmlValue("enddialog", string.Empty);
				
				Admin.StoryList.Add(newStoryScreen);				
			}						
			// Background scene
			if (currentElement == "backgroundscene")
			{
				StoryScreen newStoryScreen = new StoryScreen();
				newStoryScreen.ScreenType = currentElement;
				newStoryScreen.Name = (string)theXml.GetXmlValue("name", string.Empty);
				newStoryScreen.Background = (string)theXml.GetXmlValue("background", string.Empty);
				newStoryScreen.StartDialog = (string)theXml.GetXmlValue("startdialog", string.Empty);
				newStoryScreen.StartChat = (string)theXml.GetXmlValue("startchat", string.Empty);
                     
				Admin.StoryList.Add(newStoryScreen);
			}
			
			theXml = null;
		}
		
		theStoryXml = null;
		result = true;
		return result;
	}
	
	/// <summary>
	/// Writes the state one value per line, in the exact order Load reads it back, so any line
	/// added or moved here needs the same change in Load. Each list is preceded by its count.
	/// </summary>
	public static void Save(System.IO.StringWriter sw)
	{
		int counter = 0;

		if (sw == null)
		{
			return;
		}
		
		sw.WriteLine(OpenScenes.Count);
		
		foreach(Scene auxScene in OpenScenes)
		{
			// The scene type comes before each scene's own data, so Load can tell which class to
			// build.
			sw.WriteLine((int)auxScene.sceneType);
			auxScene.Save(sw);
		}
		
		sw.WriteLine(UsedHoFiles.Count);
		
		foreach(string auxFile in UsedHoFiles)
		{
			sw.WriteLine(auxFile);
		}
		
		if (Admin.CurrentScene == null)
		{
			// An empty line is written when there is no scene; on load, the name lookup turns it
			// back into a null CurrentScene.
			sw.WriteLine(string.Empty);
		}
		else
		{
			sw.WriteLine(Admin.CurrentScene.name);			
		}
		
		if (CurrentGameDialog != null)
		{
			sw.WriteLine(CurrentGameDialog.SaveDialogName);
		}
		else
		{
			sw.WriteLine(String.Empty);
		}
		
		if (CurrentGameChat != null)
		{
			sw.WriteLine(CurrentGameChat.SaveChatName);
		}
		else
		{
			sw.WriteLine(String.Empty);
		}
		
		sw.WriteLine(CurrentHosceneMinigame);
		
		sw.WriteLine(CurrentStoryIndex);
		sw.WriteLine(PreviousStoryIndex);
		sw.WriteLine(CurrentHoScene);
		sw.WriteLine(ShownMapStartDialog);
		sw.WriteLine(ShownArcadeStartDialog);
		sw.WriteLine(ShowingAllCompletedDialog);
		sw.WriteLine(ShowingAllCompletedChat);
		sw.WriteLine(ShowingAllCompletedMinigame);
		
		// Only the names of open story scenes are written, with their count first; closed scenes
		// keep their XML default after a load.
		counter = 0;
		if (CurrentStoryScreen != null)
		{
			foreach(StoryHiddenObjectScene auxScene in CurrentStoryScreen.SceneList)
			{
				if (auxScene.Open)
				{
					counter++;
				}
			}
		}
		
		sw.WriteLine(counter.ToString());
		
		if (CurrentStoryScreen != null)
		{
			foreach(StoryHiddenObjectScene auxScene in CurrentStoryScreen.SceneList)
			{
				if (auxScene.Open)
				{
					sw.WriteLine(auxScene.Name);
				}
			}
		}		
		
		// Arcade scenes
		sw.WriteLine(ArcadeScenes.Count);
		
		foreach(ArcadeScene auxArcadeScene in ArcadeScenes)
		{
			auxArcadeScene.Save(sw);
		}
		
		sw.WriteLine(HintStored);
		sw.WriteLine(HintTimeElapsed);
		sw.WriteLine(HintTimeTotal);
		sw.WriteLine(HintArrowRotation);
		sw.WriteLine(HintMaskRotation);
	}
	
	/// <summary>
	/// Reads the lines Save wrote, in the same order. Clear runs first, so even a null reader
	/// leaves the defaults in place. StoryList must already hold the story, because indexes and
	/// scene names are resolved against it.
	/// </summary>
	public static void Load(System.IO.StringReader sr)
	{
		int count = 0;
		
		Clear();
		
		if (sr == null)
		{
			return;
		}
		
		// Load scenes
		count = int.Parse(sr.ReadLine());
		OpenScenes.Clear();
		
		for(int i = 0;i < count;i++)
		{
			Scene.SCENE_TYPE sceneType = (Scene.SCENE_TYPE)int.Parse(sr.ReadLine());
			switch(sceneType)
			{
				// Each hidden-object scene is created and then fills itself from the lines that
				// follow, before its data is preloaded.
				case Scene.SCENE_TYPE.HIDDENOBJECT:
					HoScene newHoScene = new HoScene();
					newHoScene.Create();
					newHoScene.Load(sr);
					newHoScene.PreloadData();
					OpenScenes.Add(newHoScene);
					break;
			}
		}
		
		// Load used HO files
		count = int.Parse(sr.ReadLine());
		UsedHoFiles.Clear();
		
		for(int i = 0;i < count;i++)
		{
			UsedHoFiles.Add(sr.ReadLine());
		}
		
		// This is resolved against OpenScenes, which is already rebuilt; the story screen is not
		// needed for it.
		Admin.CurrentScene = GetHiddenObjectScene(sr.ReadLine());
		LoadCurrentGameDialog = sr.ReadLine();
		LoadCurrentGameChat = sr.ReadLine();
		CurrentHosceneMinigame = sr.ReadLine();
		
		Admin.CurrentStoryIndex = int.Parse(sr.ReadLine());
		Admin.PreviousStoryIndex = int.Parse(sr.ReadLine());
		Admin.CurrentHoScene = sr.ReadLine();
		Admin.ShownMapStartDialog = bool.Parse(sr.ReadLine());
		Admin.ShownArcadeStartDialog = bool.Parse(sr.ReadLine());
		Admin.ShowingAllCompletedDialog = bool.Parse(sr.ReadLine());
		Admin.ShowingAllCompletedChat = bool.Parse(sr.ReadLine());
		Admin.ShowingAllCompletedMinigame = bool.Parse(sr.ReadLine());
		
		// An index past the list, such as 5 with four screens, gives a null screen instead of an
		// exception.
		if (Admin.CurrentStoryIndex != -1 && Admin.CurrentStoryIndex <= Admin.StoryList.Count - 1)
		{
			Admin.CurrentStoryScreen = (StoryScreen)StoryList[CurrentStoryIndex];
		}
		else
		{
			Admin.CurrentStoryScreen = null;
		}
		
		if (Admin.PreviousStoryIndex != -1 && Admin.PreviousStoryIndex <= Admin.StoryList.Count - 1)
		{
			Admin.PreviousStoryScreen = (StoryScreen)StoryList[PreviousStoryIndex];
		}
		else
		{
			Admin.PreviousStoryScreen = null;
		}
		
		// Load open StoryHiddenObjectScenes as a string list
		count = int.Parse(sr.ReadLine());
		
		for(int i = 0;i < count;i++)
		{
			// This resolves against the CurrentStoryScreen set above; names that are not found are
			// skipped.
			StoryHiddenObjectScene auxScene = Admin.GetStoryHiddenObjectScene(sr.ReadLine());
			
			if (auxScene != null)
			{
				auxScene.Open = true;
			}
		}
		
		if (Admin.CurrentScene != null && Admin.CurrentScene.sceneType == Scene.SCENE_TYPE.HIDDENOBJECT)
		{
			// Reselects the scene by CurrentHoScene, hiding the scene found from the saved scene
			// name first.
			SetHoScene(CurrentHoScene);
		}
		
		// Arcade scenes
		count = int.Parse(sr.ReadLine());
		ArcadeScenes.Clear();
		
		for(int i = 0;i < count;i++)
		{
			ArcadeScene auxArcade = new ArcadeScene();
			auxArcade.Load(sr);
			
			ArcadeScenes.Add(auxArcade);	
		}
		
		// Load hint values
		Admin.HintStored = bool.Parse(sr.ReadLine());
		Admin.HintTimeElapsed = float.Parse(sr.ReadLine());
		Admin.HintTimeTotal = float.Parse(sr.ReadLine());
		Admin.HintArrowRotation = float.Parse(sr.ReadLine());
		Admin.HintMaskRotation = float.Parse(sr.ReadLine());
		
		// Check if story screen is a hidden object scene but no scenes were loaded
		// If no scenes were loaded, then need to reload the scenes
		if (CurrentStoryScreen != null && CurrentStoryScreen.ScreenType == "hiddenobjectscene" && CurrentScene == null)
		{
			Globals.WriteLogForce("Admin.Load Error: No scenes opened. Re-loading scenes.");
			// false loads the scenes without building their game objects.
			SetStoryScreen(false);
		}
	}
}
