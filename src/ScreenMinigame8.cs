using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScreenMinigame8 : MonoBehaviour
{		
	#region Constant Class Members
	/// <summary>
	/// 10 x 7 gives 70 tiles. CreateLevel expects scene objects named M8-01 to M8-70 and throws if
	/// one is missing.
	/// </summary>
	private const int NUM_HORIZONTAL = 10;
	private const int NUM_VERTICAL = 7;
	/// <summary>
	/// Layout units. Columns sit at X = 180 + h*50 (180 to 630) and rows at Y = 600 - (150 + v*50)
	/// (450 down to 150), flipped because the mouse position is measured from the bottom.
	/// </summary>
	private const float START_X = 180;
	private const float START_Y = 150;
	#endregion
	
	#region Class Variables
	public GameObject Image; // Visual Tiles are positioned/rotated directly onto this image.
	public GameObject Grid;
	
	public Minigame8Piece mouseOverObject = null;
	public Minigame8Piece mouseOverObjectGlow = null;

	private ArrayList listPieces = new ArrayList();
	private string cheatString = string.Empty;
	public GameObject PrefabParticleMinigameFinished;
	public GameObject GoSkipButton;
	
	private Timer finishedTimer = null;
	private Timer FadeToExit = null;
	private Timer SkipPuzzleTimer = null;
	
	private Timer victoryTimer = null;
	private GameObject victoryParticle = null;
    #endregion

    #region Class Methods
	/// <summary>
	/// Called when the application quits this level.
	/// </summary>
    private void OnApplicationQuit()
    {
		Globals.Save(false);
		Globals.OnApplicationQuitCheck();
	}

	/// <summary>
	/// Called before the Start function, useful for referencing variables of other objects from the internal methods of this object.
	/// </summary>
	private void Awake()
	{
		// All setup here and in Start is skipped unless the game start has loaded, and listPieces
		// then stays empty.
		Admin.CheckGameStart(Application.loadedLevelName);
		if (Admin.GameStartLoaded)
		{
			// Setup the panels directly in the scene so if they change a panel we can expect it to appear correctly here.
			Transform t = GameObject.Find("UIPanelManager").transform;
			
			// Get our panels that are hosted in the resource folder.
			GameObject g = null;
			
			g = (GameObject)Instantiate(Admin.PrefabPanelCredits);
			g.transform.parent = t;
			// Stripping "(Clone)" lets later GameObject.Find calls such as "PanelVictory" and
			// "PanelGameMenu" locate these instances by name.
			g.name = g.name.Replace ("(Clone)", string.Empty);
			
			g = (GameObject)Instantiate(Admin.PrefabPanelOptions);
			g.transform.parent = t;
			g.name = g.name.Replace ("(Clone)", string.Empty);
			
			g = (GameObject)Instantiate(Admin.PrefabPanelHelp);
			g.transform.parent = t;
			g.name = g.name.Replace ("(Clone)", string.Empty);
			
			g = (GameObject)Instantiate(Admin.PrefabPanelGameMenu);
			g.transform.parent = t;
			g.name = g.name.Replace ("(Clone)", string.Empty);
			
			g = (GameObject)Instantiate(Admin.PrefabPanelVictory);
			g.transform.parent = t;
			g.name = g.name.Replace ("(Clone)", string.Empty);
			
			Globals.CreateMouseCursor(Layers.MinigameMenu);
				
			Globals.StartBlackBehindFade("BlackFadeObjectStart", false, false, -8.5f, 0f, 1f, Layers.MinigameMenu, 1f, 0f);
				
			Admin.SoundCore.StopEverything();		
			List<string> music = new List<string>();	
			music.Clear();
			music.Add("adventure_forest");
			music.Add("adventure_outside_cave");
			music.Add("adventure_outside_tower");
			music.Add("adventure_secret_room");
			music.Add("creepy_inside_house");
			music.Add("creepy_inside_ship");
			music.Add("creepy_kitchen");
			music.Add("creepy_library");
			music.Add("creepy_witch_house");
			music.Add("mystery_cave");
			music.Add("mystery_mask");
			music.Add("mystery_museum");
			music.Add("mystery_mystical_room");
			music.Add("mystery_temple");
			music.Add("peaceful_beach");
			music.Add("peaceful_captains_cabin");
			music.Add("peaceful_docks");
			music.Add("peaceful_living_room");
			music.Add("peaceful_river");
			music.Add("peaceful_ship_deck");
			music.Add("pleasant_fountain");
			music.Add("pleasant_gate");
			music.Add("pleasant_market");
			music.Add("pleasant_pirate_bar");
			music.Add("really_scary_boathouse");
			music.Add("really_scary_ghostship");
			music.Add("really_scary_hidden_loft");
			music.Add("really_scary_hidden_room");
			music.Add("really_scary_prison");
			Admin.SoundCore.PlayMusicList(music, false, SoundCore.MUSICLIST_NOTGAME_WAIT);		
			
			// Stays hidden until SkipPuzzleTimer runs out after a dialog is confirmed.
			GoSkipButton.SetActiveRecursively(false);
			
			// Setup any localized text
			Globals.SetLocalizationTextMinigame();
		}
	}
	
	/// <summary>
	/// Called when this component is enabled, but before the Update().
	/// </summary>
	private void Start()
    {
		if (Admin.GameStartLoaded)
		{
			// Set up all the puzzle-specific information.
			CreateLevel();
			Globals.SetAllButtonsClickSound();
		}
	}
	
	/// <summary>
	/// Called every frame.
	/// </summary>
	private void Update()
    {
		Admin.LogicDebug();
		if (Admin.CurrentGameDialog != null)
		{
			Admin.CurrentGameDialog.Update();
			// The dialog's Update may close it and null CurrentGameDialog, so it is checked again.
			if (Admin.CurrentGameDialog != null)
			{
				if ((Admin.CurrentGameDialog.HasPressedOK == true) && (SkipPuzzleTimer == null))
				{
					// The null test keeps later frames of the same OK from restarting the
					// countdown.
					SkipPuzzleTimer = new Timer(1 * 60f);
					SkipPuzzleTimer.Start();
				}
			}
		}
		else
		{
			// The skip countdown, cheats and puzzle only advance while no dialog is open.
			if (SkipPuzzleTimer != null)
			{
				SkipPuzzleTimer.Update();
				if (SkipPuzzleTimer.Finished == true)
				{
					SkipPuzzleTimer = null;
					GoSkipButton.SetActiveRecursively(true);
				}
			}
			
			// Check all cheat states.
			LogicCheats();
			
			// Logic for mouse over affects, selections, removal of cards.
			LogicMinigame();
			
			// Logic for the finish of the minigame.
			LogicFinished();
		}
	}
	
	/// <summary>
	/// Checks cheat codes.
	/// </summary>
	public void LogicCheats()
	{
		// Keep track of the last so many letters pressed.
		char letter;
		// inputString holds only the characters typed this frame, so they are buffered across
		// frames.
		string str = Input.inputString;
		for (int i = 0; i < str.Length; i++)
		{
		    letter = str[i];
			cheatString += letter;
        }
		
		// Check a few cheats.
		if (cheatString.ToLower().Contains("pirate") == true)
		{
			// The match is found anywhere in the buffer and in any case, and the buffer is cleared
			// so one entry fires once.
			cheatString = string.Empty;
			CompleteMinigame();
		}
		
		// Only keep the last so many characters for cheats.
		if (cheatString.Length >= 20)
		{
			// At 20 or more characters the first 10 are dropped, e.g. 20 become 10, which is still
			// enough to hold a partly typed six-letter code.
			cheatString = cheatString.Substring(10);
		}
	}

	
	/// <summary>
	/// Only resets angles. LogicFinished sees every piece at 0 on the next frame and starts the
	/// finish sequence.
	/// </summary>
	private void CompleteMinigame()
	{
		// Basically, make all pieces solved.
		foreach(Minigame8Piece p in listPieces)
		{
			p.gameObject.transform.localEulerAngles = new Vector3(0f, 0f, (0f));
			p.Rotation = 0f;
		}
	}
	
	/// <summary>
	/// Logic for mouse over affects, selections, etc.
	/// </summary>
	private void LogicMinigame()
	{
		// Block all input logic if we are showing a menu.
		if ((Admin.IsShowingMenu == true) || (finishedTimer != null))
		{
			// finishedTimer is set once the puzzle is solved, so input stops from then on.
			return;
		}
		
		mouseOverObject = null;
		
		// Check mouse over status for each button.
		foreach(Minigame8Piece p in listPieces)
		{
			// There is no break, so every piece under the cursor is processed and the last one
			// becomes mouseOverObject.
			if (p.IsMouseOver() == true)
			{
				// If it was a previous mouse over object glow, turn that off.
				if (mouseOverObjectGlow != null)
				{
					// This runs even when the same piece is still hovered, so the block below
					// re-applies the glow every frame.
					if (mouseOverObjectGlow.gameObjectMO != null)
					{
						mouseOverObjectGlow.gameObjectMO.active = false;
					}
					mouseOverObjectGlow = null;
				}
				
				// New mouse over object.  Don't process anything further.
				mouseOverObject = p;
				
				// Perform a click action if input says to.
				if (Input.GetMouseButtonDown(0))
				{
					// Only the spin from this piece's last click is checked. A click during it is
					// ignored, so each spin finishes its full 90 degrees.
					if ((p.animateRotation == null) || ((p.animateRotation != null) && (p.animateRotation.running == false)))
					{
						p.NextRotation();
						Admin.SoundCore.PlaySound(Admin.SoundCore.SoundRotatePiece);
					}
				}
			}
		}
		
		// We have a new mouse over object.
		if (mouseOverObject != null)
		{
			// If we are not currently glowing anything, set it to the new object.
			if (mouseOverObjectGlow == null)
			{
				mouseOverObjectGlow = mouseOverObject;
				
				// Make sure the glow game object reference is active.
				if (mouseOverObjectGlow.gameObjectMO != null)
				{
					mouseOverObjectGlow.gameObjectMO.active = false;
				}
				// CreateLevel always assigns gameObjectMO, so it is non-null for listed pieces.
				mouseOverObjectGlow.gameObjectMO.active = true;
				
				// Just sanity check - make sure the glow color is white/opaque.
				PackedSprite p = (PackedSprite)mouseOverObjectGlow.gameObjectMO.GetComponent("PackedSprite");
				// TileMO must carry a PackedSprite, otherwise GetComponent gives null and this
				// call throws.
				p.SetColor (new Color(1f, 1f, 1f, 1f));
			}
		}
		else if (mouseOverObjectGlow != null)
		{
			if (mouseOverObjectGlow.gameObjectMO != null)
			{
				mouseOverObjectGlow.gameObjectMO.active = false;
			}
			mouseOverObjectGlow = null;
		}
	}
	
	/// <summary>
	/// Logic for the finishing of minigame.
	/// </summary>
	private void LogicFinished()
	{
		// =========================================================================
		// PERFORM THIS BEFORE PUTTING FADE-OUT LOGIC HERE TO PREVENT FADE WHEN TRANSITIONING
		// =========================================================================
		
		if (FadeToExit != null)
		{
			FadeToExit.Update();
			if (FadeToExit.Finished == true)
			{
				// Cleared first so the exit steps below run only once.
				FadeToExit = null;
				
				Admin.CurrentGameDialog = null;
				// Stops any running tweens before leaving. The screen load is skipped if a level
				// is already loading.
				EZAnimator.instance.EndAll();
				Admin.NextStoryScreen(false);
				if (Application.isLoadingLevel == false)
				{
					Globals.LoadGotoScreen("ScreenGame");
				}
			}
		}
		
		
		// =========================================================================
		// PUZZLE SOLVED LOGIC
		// =========================================================================
		
		// Every object must be at 0 degrees!
		if (finishedTimer == null)
		{
			bool isFinished = true;
			
			if (listPieces.Count == 0)
			{
				// With no pieces (setup skipped), the puzzle never counts as solved.
				isFinished = false;
			}
			else
			{
				foreach(Minigame8Piece p in listPieces)
				{
					// Reads the visual angle that NextRotation turns, not Rotation. The cast
					// truncates, so any z from 0 up to but not including 1 passes.
					Vector3 rot = p.gameObject.transform.localEulerAngles;
					if ((int)rot.z != 0)
					{
						isFinished = false;
						break;
					}
				}
			}
			
			if (isFinished == true)
			{
				// CreateFinishedParticle sets finishedTimer, so this branch runs only once.
				CreateFinishedParticle();
			}
		}
		else
		{
			finishedTimer.Update();
			if (finishedTimer.Finished == true)
			{
				if (FadeToExit == null)
				{
					// After finishedTimer (8) ends, a fade of 1 starts. When it ends, the block at
					// the top leaves the screen.
					FadeToExit = new Timer(1 * 1.00f);
					FadeToExit.Start();
					
					Globals.StartBlackBehindFade("BlackFadeObjectStart", true, false, -8.5f, 0f, 1f, Layers.MinigameMenu, 1f, 0f);
					Admin.SoundCore.StopMusic(true, 0.75f);
					Admin.SoundCore.StopEnvironment(true, 0.75f);
					Admin.SoundCore.StopSweetener(true, 0.75f);
				}
			}
		}
		
		
		// =========================================================================
		// COMPLETED VICTORY LOGIC
		// =========================================================================

		// Check victory countdown, etc.
		if (victoryTimer != null)
		{
			victoryTimer.Update();
			if (victoryTimer.Finished == true)
			{				
				// Three into the finish, the victory panel is dismissed, the dim overlay fades
				// from 0.6 back to 0, and the particle stops emitting while the exit countdown
				// continues.
				UIPanelManager panelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
				panelManager.Dismiss(UIPanelManager.MENU_DIRECTION.Backwards);
				
				Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f, 0.6f, 0f, Layers.Default, 1f, 0f);
				
				ParticleEmitter e = (ParticleEmitter)victoryParticle.GetComponent("ParticleEmitter");
				e.emit = false;
				victoryTimer = null;
			}
		}
	}
	
	/// <summary>
	/// Creates the finished particle effect and sound.
	/// </summary>
	public void CreateFinishedParticle()
	{
		// Set first. It blocks puzzle input and marks the puzzle solved for LogicFinished.
		finishedTimer = new Timer(8f);
		finishedTimer.Start();
		
		// ButtonMenu must exist, while ButtonSkip may be absent.
		UIButton b = (UIButton)GameObject.Find("ButtonMenu").GetComponent("UIButton");
		b.controlIsEnabled = false;
		
		GameObject obj = GameObject.Find("ButtonSkip");
		if (obj != null)
		{
			b = (UIButton)obj.GetComponent("UIButton");
			b.controlIsEnabled = false;
		}
		
		// Destroy all the pieces and shrink the grid.
		Instantiate(PrefabParticleMinigameFinished);
		foreach(Minigame8Piece p in listPieces)
		{
			p.gameObject.active = false;
		}
		Grid.active = false;
		
		Image.active = true;
		// Grows the image by 6 percent over 5 / Time.timeScale after a delay of 3, e.g. 10 at a
		// time scale of 0.5.
		AnimateScale.Do(Image, EZAnimation.ANIM_MODE.FromTo, new Vector3(1f, 1f, 1f), new Vector3(1.06f, 1.06f, 1f), EZAnimation.linear, 5 / Time.timeScale, 3f, null, null);

		// Place a particle above the image.
		Vector3 v = Globals.GetScreenToWorldPoint(400, 300, 2.65f, 0, 0.78f, true);
		// This second copy is kept in victoryParticle so LogicFinished can stop its emission.
		victoryParticle = (GameObject)Instantiate(PrefabParticleMinigameFinished, v, Quaternion.identity);
		victoryParticle.layer = Layers.MinigameMenu;
		
		// Play the finish sound.
		Admin.SoundCore.PlaySound(Admin.SoundCore.SoundPuzzleDone);
		
		// Set the victory panel to our layer.
		GameObject go = GameObject.Find("PanelVictory");
		// Puts the panel on the minigame layer so it draws above the dim overlay.
		Globals.SetGameObjectAndChildrenLayer(go.transform, Layers.MinigameMenu);
		
		// Bring up the panel now.
		UIPanelManager panelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
		panelManager.BringIn("PanelVictory");
		// Fades the dim overlay from 0 to 0.6. LogicFinished reverses it when victoryTimer ends.
		Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f, 0f, 0.6f, Layers.Default, 1f, 0f);
		
		// Start the victory countdown now.
		victoryTimer = new Timer(3 * 1f);
		victoryTimer.Start();
	}
		
	/// <summary>
	/// Sets the initial puzzle - board of tiles and starting positions.
	/// </summary>
	public void CreateLevel()
	{
		// Starts at 1 because names are numbered from 01, so index = v*10 + h + 1, e.g. row 2,
		// column 3 gives "M8-24".
		int index = 1;
		for(int v=0; v<NUM_VERTICAL; v++)
		{
			for(int h=0; h<NUM_HORIZONTAL; h++)
			{
				Minigame8Piece p = new Minigame8Piece();
				p.gameObject = GameObject.Find("M8-" + index.ToString().PadLeft(2, '0'));	// gameObject for the visuals - it rotates independently.
				p.gameObjectMO = p.gameObject.transform.FindChild("TileMO").gameObject;
				// The glow stays off until the mouse is over the tile.
				p.gameObjectMO.active = false;
				
				p.X = START_X + (h * 50);
				p.Y= 600 - (START_Y + (v * 50));
				
				p.SetRandomRotation();
				listPieces.Add(p);
				
				index++;
			}
		}
		
		// Fire off the dialog syncronously.
		Admin.ShowDialog("m08-s", false, false, string.Empty, 0f);
	}

	/// <summary>
	/// Called when the button is clicked.
	/// </summary>
	private void ButtonSkip()
	{
		// Instant win?
		
		UIPanelManager panelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
		
		// Prevent clicks during particle.
		if (finishedTimer == null)
		{
			// Shortcut for busy check.
			if (panelManager.CurrentPanel != null)
			{
				// Only reached while unsolved. Once finishedTimer is set, an open panel no longer
				// blocks the skip.
				return;
			}
		}
		
		// Prevent clicking when a dialog is being shown.
		if (Admin.CurrentGameDialog != null)
		{
			return;
		}
		
		// The solve itself is picked up by LogicFinished on a following frame.
		CompleteMinigame();
	}
	
	
		
	/// <summary>
	/// Called when the button is clicked.
	/// </summary>
	private void ButtonMenu()
	{
		UIPanelManager panelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
		
		// Prevent clicks during particle.
		if (finishedTimer == null)
		{
			// Shortcut for busy check.
			if (panelManager.CurrentPanel != null)
			{
				// Only reached while unsolved. Once finishedTimer is set, only an open dialog
				// blocks the menu.
				return;
			}
		}
		
		// Prevent clicking when a dialog is being shown.
		if (Admin.CurrentGameDialog != null)
		{
			return;
		}
		
		// Disable the button clicked.
		UIButton b = (UIButton)GameObject.Find("ButtonMenu").GetComponent("UIButton");
		b.controlIsEnabled = false;
		
		// Bring in the game menu and turn on the menu violet fading.
		panelManager.BringIn("PanelGameMenu");
		Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f, 0, 0.6f, Layers.Default, 1, 0);
		// While set, LogicMinigame ignores all puzzle input.
		Admin.IsShowingMenu = true;
		
		// Also, make sure this panel and its children are placed on the minigame layer so it appears over the blocker.
		GameObject go = GameObject.Find("PanelGameMenu");
		Globals.SetGameObjectAndChildrenLayer(go.transform, Layers.MinigameMenu);
	}
    #endregion
}
