/*
 * Runs a puzzle of six rotating circles. Each click on a circle's drawn pixels turns it by -90
 * degrees, and the puzzle counts as solved once every circle shares one z angle with no x or y
 * tilt. Awake builds the UI panels, cursor, fade and music, and Start collects the circles at
 * their starting angles. Update then feeds each frame through the dialog, skip-timer, cheat, input
 * and finish logic. Solving starts overlapping victory and finished timers, followed by a fade
 * that moves on to the next story screen.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ScreenMinigame5 : MonoBehaviour
{
	public GameObject PrefabParticleMinigameFinished;
	public GameObject GoSkipButton;
	/// <summary>
	/// Set for the 0.5 seconds of a rotation animation; while it is set, LogicMinigame ignores
	/// further clicks.
	/// </summary>
	private Timer rotateTimer = null;
	/// <summary>
	/// Set once the puzzle is solved and never cleared here, so it blocks input and stops the solve
	/// check for the rest of the scene.
	/// </summary>
	private Timer finishedTimer = null;
	private Timer FadeToExit = null;
	/// <summary>
	/// Starts when the opening dialog's OK is pressed; after 60 seconds it reveals the skip button.
	/// </summary>
	private Timer SkipPuzzleTimer = null;
	private Timer victoryTimer = null;
	private GameObject victoryParticle = null;
	/// <summary>
	/// Holds Circle1 to Circle6 in that order; the first entry supplies the target angle in the
	/// solve check.
	/// </summary>
	private ArrayList listCircles = new ArrayList();
	/// <summary>
	/// Rolling buffer of typed characters that LogicCheats searches.
	/// </summary>
	private string cheatString = string.Empty;
	private void OnApplicationQuit()
	{
		Globals.Save(false);
		Globals.OnApplicationQuitCheck();
	}
	void Awake()
	{
		// Setup here and in Start runs only when Admin.GameStartLoaded is true after this check.
		Admin.CheckGameStart(Application.loadedLevelName);
		if(Admin.GameStartLoaded)
		{
			Transform UIPanelManagerTransform = GameObject.Find("UIPanelManager").transform;
			GameObject newPanel = null;
			
			// create credits panel
			newPanel = (GameObject)Instantiate(Admin.PrefabPanelCredits);
			newPanel.transform.parent = UIPanelManagerTransform;
			// Removing the "(Clone)" suffix lets later lookups by plain name, such as
			// "PanelVictory" and "PanelGameMenu", match these panels.
			newPanel.name = newPanel.name.Replace("(Clone)", string.Empty);
			
			// create options panel
			newPanel = (GameObject)Instantiate(Admin.PrefabPanelOptions);
			newPanel.transform.parent = UIPanelManagerTransform;
			newPanel.name = newPanel.name.Replace("(Clone)", string.Empty);	
			
			// create help panel
			newPanel = (GameObject)Instantiate(Admin.PrefabPanelHelp);
			newPanel.transform.parent = UIPanelManagerTransform;
			newPanel.name = newPanel.name.Replace("(Clone)", string.Empty);	
			
			// create game menu panel
			newPanel = (GameObject)Instantiate(Admin.PrefabPanelGameMenu);
			newPanel.transform.parent = UIPanelManagerTransform;
			newPanel.name = newPanel.name.Replace("(Clone)", string.Empty);	
			
			// create victory panel
			newPanel = (GameObject)Instantiate(Admin.PrefabPanelVictory);
			newPanel.transform.parent = UIPanelManagerTransform;
			newPanel.name = newPanel.name.Replace("(Clone)", string.Empty);	
			
			Globals.CreateMouseCursor(Layers.MinigameMenu);
			Globals.StartBlackBehindFade("BlackFadeObjectStart", false, false, -8.5f, 0.0f, 1.0f, Layers.MinigameMenu, 1.0f, 0.0f);
			
			// music
			Admin.SoundCore.StopEverything();
			List<string> MusicList = new List<string>();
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
			Admin.SoundCore.PlayMusicList(MusicList, false, SoundCore.MUSICLIST_NOTGAME_WAIT);
			
			// hide skip
			GoSkipButton.SetActiveRecursively(false);
			
			Globals.SetLocalizationTextMinigame();
		}
	}
	// Use this for initialization
	void Start()
	{
		if(Admin.GameStartLoaded)
		{
			GameObject go = null;
				
			go = GameObject.Find("Circle1");
			// Starting angles are 90, 270, 0, 180, 270 and 0. Each click subtracts 90, so Circle1
			// reaches 0 after one click and Circle2 after three.
			go.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 90.0f);
			listCircles.Add(go);
			
			go = GameObject.Find("Circle2");
			go.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 270.0f);
			listCircles.Add(go);
		
			go = GameObject.Find("Circle3");
			go.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
			listCircles.Add(go);
			
			go = GameObject.Find("Circle4");
			go.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 180.0f);
			listCircles.Add(go);
			
			go = GameObject.Find("Circle5");
			go.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 270.0f);
			listCircles.Add(go);
				
			go = GameObject.Find("Circle6");
			go.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
			listCircles.Add(go);
				
			// Update returns early while this dialog is open, and pressing its OK starts the skip
			// timer.
			Admin.ShowDialog("m05-s", false, false, string.Empty, 0.0f);
				
			Globals.SetAllButtonsClickSound();
		}
	}
	// Update is called once per frame
	void Update()
	{
		Admin.LogicDebug();
		
		if(Admin.CurrentGameDialog != null)
		{
			Admin.CurrentGameDialog.Update();
			
			// check for skip puzzle
			if(Admin.CurrentGameDialog != null)
			{
				// The null check starts the timer only once per dialog instead of restarting it
				// every frame.
				if(Admin.CurrentGameDialog.HasPressedOK && SkipPuzzleTimer == null)
				{
					SkipPuzzleTimer = new Timer(60.0f);
					SkipPuzzleTimer.Start();
				}
			}
			
			// While any dialog is open, cheats, clicks and the finish logic are all paused.
			return;
		}
		if(SkipPuzzleTimer != null)
		{
			SkipPuzzleTimer.Update();
			if(SkipPuzzleTimer.Finished)
			{
				SkipPuzzleTimer = null;
				GoSkipButton.SetActiveRecursively(true);
			}
		}
		LogicCheats();
		LogicMinigame();
		LogicFinished();
	}
	public void LogicCheats()
	{
		// add current input
		string inkey = Input.inputString;
		// Every character typed this frame is appended, so a word typed across several frames
		// still builds up.
		foreach(char c in inkey)
		{
			cheatString = cheatString + c;
		}
		
		// pirate
		if(cheatString.ToLower().Contains("pirate"))
		{
			cheatString = string.Empty;
			CompleteMinigame();
		}
		
		// crop string
		if(cheatString.Length >= 20)
		{
			// Once the buffer reaches 20 characters it keeps only the last 10, so a word that
			// straddles the cut can still be completed.
			cheatString = cheatString.Substring(10);
		}
	}
	private void CompleteMinigame()
	{
		// All circles at 0 share one angle, which is what the solve check needs; a common nonzero
		// angle would pass equally well.
		foreach(GameObject go in listCircles)
		{
			go.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
		}
	}
	private void LogicMinigame()
	{
		// An open menu or a solved puzzle blocks input; rotateTimer below allows only one rotation
		// at a time.
		if(Admin.IsShowingMenu == true || finishedTimer != null)
			return;
		
		if(rotateTimer == null && Input.GetMouseButtonDown(0) == true)
		{
			CheckObjectsClick(Input.mousePosition.x, Input.mousePosition.y);
		}
		if(rotateTimer != null)
		{
			rotateTimer.Update();
			if(rotateTimer.Finished)
			{
				rotateTimer = null;
			}
		}
	}
	private void LogicFinished()
	{
		// fade to exit?
		if(FadeToExit != null)
		{
			FadeToExit.Update();
			if(FadeToExit.Finished)
			{
				// When the one-second fade ends, the dialog is cleared, animations are ended, the
				// story advances, and ScreenGame loads unless a level load is already underway.
				FadeToExit = null;
				Admin.CurrentGameDialog = null;
				
				EZAnimator.instance.EndAll();
				Admin.NextStoryScreen(false);
				if(Application.isLoadingLevel == false)
				{
					Globals.LoadGotoScreen("ScreenGame");
				}
			}
		}
		if(finishedTimer == null)
		{
			// check if we've solved it
			bool complete = true;
			int correctValue = -1;
			// An empty list, as when Start skipped setup, never counts as solved.
			if(listCircles.Count == 0)
			{
				complete = false;
			}
			else
			{
				foreach(GameObject go in listCircles)
				{
					// The value -1 marks "not yet set". Rounding plus % 360 folds values near the
					// wrap together: a z of 359.9999 rounds to 360 and becomes 0, matching a
					// circle at 0.
					if(correctValue == -1) correctValue = Mathf.RoundToInt(go.transform.localEulerAngles.z) % 360;
					if(Mathf.RoundToInt(go.transform.localEulerAngles.x) % 360 != 0 || Mathf.RoundToInt(go.transform.localEulerAngles.y) % 360 != 0 || Mathf.RoundToInt(go.transform.localEulerAngles.z) % 360 != correctValue)
					{
						complete = false;
						break;
					}
				}
			}
			
			if(complete == true)
			{
				// complete this minigame
				finishedTimer = new Timer(6.0f);
				finishedTimer.Start();
				
				// disable left menu panel buttons
				UIButton uibutton = (UIButton)(GameObject.Find("ButtonMenu")).GetComponent("UIButton");
				uibutton.controlIsEnabled = false;
				// The skip button may be missing, because GameObject.Find returns only active
				// objects and the button stays inactive until the skip timer finishes.
				GameObject tempGO = GameObject.Find("ButtonSkip");
				if(tempGO != null)
				{
					uibutton = (UIButton)tempGO.GetComponent("UIButton");
					uibutton.controlIsEnabled = false;
				}
				
				// create victory particle
				Vector3 position = Globals.GetScreenToWorldPoint(400.0f, 300.0f, 2.65f, 0.0f, 0.78f, true);
				victoryParticle = (GameObject)Instantiate(PrefabParticleMinigameFinished, position, Quaternion.identity);
				victoryParticle.layer = Layers.MinigameMenu;
				
				// sound
				Admin.SoundCore.PlaySound(Admin.SoundCore.SoundPuzzleDone);
				
				// show panel
				GameObject goPanelVictory = GameObject.Find("PanelVictory");
				Globals.SetGameObjectAndChildrenLayer(goPanelVictory.transform, Layers.MinigameMenu);
				UIPanelManager panelScriptVict = (UIPanelManager)(GameObject.Find("UIPanelManager")).GetComponent("UIPanelManager");			
				panelScriptVict.BringIn("PanelVictory");
				Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f, 0.0f, 0.6f, Layers.Default, 1.0f, 0.0f);
				
				victoryTimer = new Timer(3.0f);
				victoryTimer.Start();
			}
		}
		else
		{
			finishedTimer.Update();
			// Checking FadeToExit == null starts the exit fade once, even though finishedTimer
			// keeps reporting Finished on later frames.
			if(finishedTimer.Finished && FadeToExit == null)
			{
				FadeToExit = new Timer(1.0f);
				FadeToExit.Start();
				Globals.StartBlackBehindFade("BlackFadeObjectStart", true, false, -8.5f, 0.0f, 1.0f, Layers.MinigameMenu, 1.0f, 0.0f);
				Admin.SoundCore.StopMusic(true, 0.75f);
				Admin.SoundCore.StopEnvironment(true, 0.75f);
				Admin.SoundCore.StopSweetener(true, 0.75f);
			}
		}
		
		if(victoryTimer != null)
		{
			victoryTimer.Update();
			if(victoryTimer.Finished)
			{
				// Dismisses the victory panel, fades the dim overlay from 0.6 back to 0, and stops
				// new particles while existing ones play out.
				UIPanelManager panelScript = (UIPanelManager)(GameObject.Find("UIPanelManager")).GetComponent("UIPanelManager");			
				panelScript.Dismiss(UIPanelManager.MENU_DIRECTION.Forwards);
				Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f, 0.6f, 0.0f, Layers.Default, 1.0f, 0.0f);
				ParticleEmitter ParticleScript = (ParticleEmitter)(victoryParticle.GetComponent("ParticleEmitter"));
				ParticleScript.emit = false;
				victoryTimer = null;
			}
		}
	}
	public bool CheckObjectsClick(float theX, float theY)
	{
		// Only the first circle hit is rotated; it returns true, and false means nothing was
		// rotated.
		foreach(GameObject go in listCircles)
		{
			if(go != null)
			{
				Sprite spriteInstance = (Sprite)go.GetComponent("Sprite");
				Rect rect = Globals.GetSpriteRect(spriteInstance, go.transform.position, 0);
				// The cheap bounding-rectangle test runs first, and the per-pixel texture test
				// below runs only when it passes.
				if(rect.Contains(new Vector2(theX, theY)) == true)
				{
					// got a match, pixel perfect
					Rect spriteRect = Globals.GetSpriteRect(spriteInstance, go.transform.position, 0);
					// Spans theX-2 to theX+3, so a 5 by 5 area around the click is tested against
					// the sprite's pixels.
					Rect clickRect = new Rect(theX - 2, theY - 2, 5, 5);
					Rect resultRect = Globals.IntersectRects(spriteRect, clickRect);
					resultRect.width = Mathf.RoundToInt(resultRect.width);
					resultRect.height = Mathf.RoundToInt(resultRect.height);
					if((Globals.CheckPositionTexturePixel(resultRect, spriteInstance, spriteRect, (Texture2D)go.renderer.sharedMaterial.mainTexture) == true))
					{
						// RUN ROTATION ANIMATE ON THIS
						AnimateRotation.Do(go, EZAnimation.ANIM_MODE.By, new Vector3(0, 0, -90), EZAnimation.linear, 0.5f, 0.0f, null, null);
						// This 0.5-second timer matches the 0.5-second animation, which keeps a
						// circle from being clicked again mid-turn.
						rotateTimer = new Timer(0.5f);
						rotateTimer.Start();
						Admin.SoundCore.PlaySound(Admin.SoundCore.SoundRotateWheel);
						return(true);
					}
				}
			}
		}
		return(false);
	}
	private void ButtonSkip()
	{
		UIPanelManager panelScript = (UIPanelManager)(GameObject.Find("UIPanelManager")).GetComponent("UIPanelManager");			
		// The skip is ignored while a panel is open before the solve, or while a dialog is shown.
		if(finishedTimer == null && panelScript.CurrentPanel != null)
			return;
		if(Admin.CurrentGameDialog != null)
			return;
		
		// The next LogicFinished pass sees every circle at 0 and runs the normal victory sequence.
		CompleteMinigame();
	}
	private void ButtonMenu()
	{
		UIPanelManager panelScript = (UIPanelManager)(GameObject.Find("UIPanelManager")).GetComponent("UIPanelManager");
		// Returns when no rotation or finish is in progress and a panel is already current.
		if(rotateTimer == null && finishedTimer == null && panelScript.CurrentPanel != null)
			return;
		if(Admin.CurrentGameDialog != null)
			return;
		
		// disable menu button
		UIButton uibutton = (UIButton)(GameObject.Find("ButtonMenu")).GetComponent("UIButton");			
		// Setting Admin.IsShowingMenu below halts LogicMinigame while the menu is open.
		uibutton.controlIsEnabled = false;
		panelScript.BringIn("PanelGameMenu");
		Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f, 0.0f, 0.6f, Layers.Default, 1.0f, 0.0f);
		Admin.IsShowingMenu = true;
		GameObject goPanel = GameObject.Find("PanelGameMenu");
		Globals.SetGameObjectAndChildrenLayer(goPanel.transform, Layers.MinigameMenu);
	}
}
