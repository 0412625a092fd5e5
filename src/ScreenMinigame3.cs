using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;


public class ScreenMinigame3 : MonoBehaviour
{
	/// <summary>
	/// Number of correct answers in a row needed to finish.
	/// </summary>
	private const int NUM_QUESTIONS = 5;
	
	/// <summary>
	/// The last 10 riddles shown, kept across wrong answers so recent riddles do not come straight
	/// back.
	/// </summary>
	private ArrayList previousRiddles = new ArrayList();
	private ArrayList listRiddles = new ArrayList();
	/// <summary>
	/// Riddles picked in the current streak of correct answers. Emptied on a wrong answer.
	/// </summary>
	private ArrayList usedRiddles = new ArrayList();
	
	private Minigame3Riddle currentRiddle;
	
	private Minigame3Riddle mouseOverObjectGlow;
	public GameObject MessageObjectText;
	public GameObject PrefabParticleMinigameFinished;
	
	private Timer FadeinTimer;
	private Timer FadeoutTimer;
	private Timer WrongTimer;
	private Minigame3Riddle wrongRiddle;
	
	private Timer rotateTimer;
	
	private Timer finishedTimer;
	private Timer FadeToExit;
	
	private GameObject victoryParticle;
	private Timer victoryTimer;
	
    private Timer SkipPuzzleTimer;
    public GameObject GoSkipButton = null;

    string cheatString = string.Empty;

    void OnApplicationQuit ()
    {
        Globals.Save( false );

        // Call it through Globals
        Globals.OnApplicationQuitCheck();
    }

    void Awake ()
	{
        Admin.CheckGameStart( Application.loadedLevelName );
		
		if ( Admin.GameStartLoaded ) {
			
			// Create all the panels for this scene straight away, optimisation
			Transform panelManagerTransform = GameObject.Find( "UIPanelManager" ).transform;
			GameObject panel = null;
			
			panel = (GameObject) Instantiate( Admin.PrefabPanelCredits );
			panel.transform.parent = panelManagerTransform;
			// Instantiate appends "(Clone)". It is stripped so GameObject.Find and BringIn can
			// reach panels like "PanelVictory" by name.
			panel.name = panel.name.Replace( "(Clone)", "" );
			
			panel = (GameObject) Instantiate( Admin.PrefabPanelOptions );
			panel.transform.parent = panelManagerTransform;
			panel.name = panel.name.Replace( "(Clone)", "" );
			
			panel = (GameObject) Instantiate( Admin.PrefabPanelHelp );
			panel.transform.parent = panelManagerTransform;
			panel.name = panel.name.Replace( "(Clone)", "" );
						
			panel = (GameObject) Instantiate( Admin.PrefabPanelGameMenu );
			panel.transform.parent = panelManagerTransform;
			panel.name = panel.name.Replace( "(Clone)", "" );
			
			panel = (GameObject) Instantiate( Admin.PrefabPanelVictory );
			panel.transform.parent = panelManagerTransform;
			panel.name = panel.name.Replace( "(Clone)", "" );
			
			// Create new mouse
			Globals.CreateMouseCursor( Layers.MinigameMenu );
			
			// Fade in the background
			Globals.StartBlackBehindFade( "BlackFadeObjectStart", false, false, -8.5f, 0f, 1f, Layers.MinigameMenu, 1f, 0f );
			
			// Play sound
			Admin.SoundCore.StopEverything();

			List<string> objList = new List<string>();
			
			objList.Clear();
			objList.Add( "adventure_forest" );
			objList.Add( "adventure_outside_cave" );
			objList.Add( "adventure_outside_tower" );
			objList.Add( "adventure_secret_room" );
			
			objList.Add( "creepy_inside_house" );
			objList.Add( "creepy_inside_ship" );
			objList.Add( "creepy_kitchen" );
			objList.Add( "creepy_library" );
			objList.Add( "creepy_witch_house" );
			
			objList.Add( "mystery_cave" );
			objList.Add( "mystery_mask" );
			objList.Add( "mystery_museum" );
			objList.Add( "mystery_mystical_room" );
			objList.Add( "mystery_temple" );
			
			objList.Add( "peaceful_beach" );
			objList.Add( "peaceful_captains_cabin" );
			objList.Add( "peaceful_docks" );
			objList.Add( "peaceful_living_room" );
			objList.Add( "peaceful_river" );
			objList.Add( "peaceful_ship_deck" );
			
			objList.Add( "pleasant_fountain" );
			objList.Add( "pleasant_gate" );
			objList.Add( "pleasant_market" );
			objList.Add( "pleasant_pirate_bar" );
			
			objList.Add( "really_scary_boathouse" );
			objList.Add( "really_scary_ghostship" );
			objList.Add( "really_scary_hidden_loft" );
			objList.Add( "really_scary_hidden_room" );
			objList.Add( "really_scary_prison" );

			Admin.SoundCore.PlayMusicList( objList, false, SoundCore.MUSICLIST_NOTGAME_WAIT );
            GoSkipButton.SetActiveRecursively(false); 
			
			// Set all text
			Globals.SetLocalizationTextMinigame();
		}	
	}
	
	void Start ()
	{	
		if ( Admin.GameStartLoaded ) {
			
			// Create 24 riddles
			for ( int i = 1; i <= 24; i++ ) {
				Minigame3Riddle objNew = new Minigame3Riddle();
				objNew.Text = Admin.GameTextCore.GetText( "M3 - RIDDLE " + i.ToString() );
				// Scene objects use two-digit names ("Riddle01" .. "Riddle24"), while text keys
				// are unpadded ("M3 - RIDDLE 1").
				objNew.gameObject = GameObject.Find( "Riddle" + i.ToString().PadLeft( 2, '0' ) );
				objNew.glowGameObject = objNew.gameObject.transform.FindChild( "RiddleMO" ).gameObject;
				objNew.glowGameObject.active = false;
				
				// Get X and Y in screen 800x600 coords
				Vector3 pos = Camera.main.WorldToScreenPoint( objNew.gameObject.transform.position );
				// Stored for the mouse-over test on each riddle.
				objNew.X = pos.x * Globals.SCALE_UP;
				objNew.Y = pos.y * Globals.SCALE_UP;
				
				listRiddles.Add( objNew );
			}
			
			// Start the ball
			NextRiddle();
			
			// Start dialog
			Admin.ShowDialog( "m03-s", false, false, string.Empty, 0 );
			
			// Set the button sound
			Globals.SetAllButtonsClickSound();
		}
	}

	void Update ()
	{
		// Normal logic
		
		// Save/Load hotkeys and snapshot for debug
		Admin.LogicDebug();
		
		if ( Admin.CurrentGameDialog != null ) {
			// In the middle of a dialog
			Admin.CurrentGameDialog.Update();

            // The skip countdown starts once, after the first dialog is confirmed. It is never
            // restarted while a timer exists.
            if (Admin.CurrentGameDialog != null && Admin.CurrentGameDialog.HasPressedOK && this.SkipPuzzleTimer==null )
            {
                this.SkipPuzzleTimer = new Timer(60);
                this.SkipPuzzleTimer.Start();
            }

			return;
		}

        if (this.SkipPuzzleTimer != null)
        {
            this.SkipPuzzleTimer.Update();
            if (this.SkipPuzzleTimer.Finished)
            {
                this.SkipPuzzleTimer = null;
                // Cleared so the timer is not updated again after the button is shown.
                GoSkipButton.SetActiveRecursively(true); 
            }

        }
       
		
		// Cheats code
		LogicCheats();
		
		// Minigame logic
		LogicMinigame();
		
		// Different finished puzzle conditions
		LogicFinished();
	}
	
	// Cheats code
	public void LogicCheats()
	{
        foreach (char c in Input.inputString)
        {
					cheatString = cheatString + c;
        }

		if ( cheatString.ToLower().Contains( "pirate" ) ) {
			cheatString = string.Empty;
			CompleteMinigame();
		}
		
		// Prevent a memory explosion of typing, normal strings are max 6 characters
		if ( cheatString.Length >= 20 ) {
			cheatString = cheatString.Substring( 10 );
		}
	}
	
	private void CompleteMinigame()
	{
		// The finish has already started; this stops a second victory sequence.
		if ( finishedTimer != null ) {
			return;
		}
		
		// Get all riddles right in a row
		ClearRiddles();
		
		// Each pass picks a riddle and answers it, so the fifth pass reaches the finish branch of
		// CorrectRiddle. ClearRiddles first makes the count start from zero.
		for ( int i = 0; i < NUM_QUESTIONS; i++ ) {
			NextRiddle();
			CorrectRiddle( currentRiddle );
		}
		
		// Set to null to look more attractive
		FadeinTimer = null;
		FadeoutTimer = null;
	}
	
	private void LogicMinigame()
	{
		if ( Admin.IsShowingMenu || finishedTimer != null ) {
			return;
		}

		if ( WrongTimer != null ) {
			WrongTimer.Update();
			if ( WrongTimer.Finished ) {
				WrongTimer = null;
				
				// Stop the fading glow object
				wrongRiddle.fadingGlowObject.End();
				wrongRiddle.fadingGlowObject.Clear();
				wrongRiddle.fadingGlowObject = null;
				
				// Fade out during next riddle
				PackedSprite wrongRiddleSprite = ( PackedSprite )wrongRiddle.glowGameObject.GetComponent( "PackedSprite" );
				// The glow stays active with zero alpha rather than being switched off.
				wrongRiddleSprite.SetColor( new Color( 1, 1, 1, 0 ) );
				wrongRiddle.glowGameObject.active = true;
								
				wrongRiddle = null;
				
				// Start a fade out at the same time
				StartFadeout();
			}
		}
		
		if ( FadeinTimer != null ) {
			FadeinTimer.Update();
			if ( FadeinTimer.Finished ) {
				FadeinTimer = null;
			}
		}

		if ( FadeoutTimer != null ) {
			FadeoutTimer.Update();
			if ( FadeoutTimer.Finished ) {
				FadeoutTimer = null;
				
				if ( finishedTimer == null ) {
					// Create the next riddle
					NextRiddle();
				}
			}
		}
		
		// Iterate over the riddles and see what the mouse is over
		Minigame3Riddle actualMouseOver = null;
		foreach ( Minigame3Riddle objRiddle in listRiddles ) {
			
			// Only the first riddle under the mouse is used, even if several overlap.
			if ( objRiddle.IsMouseOver() && actualMouseOver == null ) {
				
				if ( objRiddle != mouseOverObjectGlow && mouseOverObjectGlow != null ) {
					// Already previously showing another image, clear it
					if ( mouseOverObjectGlow.fadingGlowObject == null ) {
						mouseOverObjectGlow.glowGameObject.active = false;
					}
					mouseOverObjectGlow = null;
				}
				
				// Mouse over and only if not wrong/fading
				// While wrong; VS fading in/out the text riddles
				if ( WrongTimer == null && FadeinTimer == null && FadeoutTimer == null && ( ( Input.GetMouseButtonDown( 0 ) ) ) ) {
					// Clicked
					if ( objRiddle == currentRiddle ) {
						// Correct
						CorrectRiddle( objRiddle );
					} else {
						// Incorrect
						
						ClearRiddles();
						
						// Set to red
						WrongTimer = new Timer( 2.0f );
						WrongTimer.Start();
						
						// Flash the correct riddle in red
						currentRiddle.glowGameObject.active = true;
						PackedSprite currentRiddleSprite = ( PackedSprite )currentRiddle.glowGameObject.GetComponent( "PackedSprite" );
						currentRiddleSprite.SetColor( new Color( 1, 1, 1, 0 ) );
						wrongRiddle = currentRiddle;
						
						// Start a quick animation
						wrongRiddle.fadingGlowObject = FadeSprite.Do( currentRiddleSprite, EZAnimation.ANIM_MODE.By, new Color( 1, 0, 0, 0 ), new Color( 1, 0, 0, 1 ), EZAnimation.linear, -0.5f, 0.0f, null, null );
						
						// Play audio, wrong answer
						Admin.SoundCore.PlaySound( Admin.SoundCore.SoundRiddleWrong );

					}
				}
				
				actualMouseOver = objRiddle;
			}
		}
		
		if ( actualMouseOver != null ) {
			// Only add the image once
			if ( mouseOverObjectGlow == null ) {
				mouseOverObjectGlow = actualMouseOver;
				mouseOverObjectGlow.glowGameObject.active = true;
				PackedSprite mouseOverObjectGlowSprite = ( PackedSprite )mouseOverObjectGlow.glowGameObject.GetComponent( "PackedSprite" );
				mouseOverObjectGlowSprite.SetColor( new Color( 1, 1, 1, 1 ) );
			}
		} else {
			if ( mouseOverObjectGlow != null ) {
				// If mouse goes off it, remove the image, unless it running wrong question animation
				if ( mouseOverObjectGlow.fadingGlowObject == null ) {
					mouseOverObjectGlow.glowGameObject.active = false;
				}
				mouseOverObjectGlow = null;
			}
		}
	}
	
	private void LogicFinished()
	{
		// After the finished victory, fade to new screen
		if ( FadeToExit != null ) {
			FadeToExit.Update();
			if ( FadeToExit.Finished ) {
				FadeToExit = null;
				
				Admin.CurrentGameDialog = null;

				// Before for anything
				EZAnimator.instance.EndAll();
				
				// Assumes Application.LoadLevel()
				Admin.NextStoryScreen( false );
				// NextStoryScreen is expected to start a level load; when it has not, fall back to
				// the game screen.
				if ( !Application.isLoadingLevel ) {
					Globals.LoadGotoScreen( "ScreenGame" );
				}

			}
		}
	
		if ( finishedTimer != null ) {
			// Wait a bit before fading out
			finishedTimer.Update();
			// finishedTimer is never reset, so it stays Finished. The null check makes the exit
			// fade start only once.
			if ( finishedTimer.Finished && FadeToExit == null ) {
				// Fade out and exit
				FadeToExit = new Timer( 1 );
				FadeToExit.Start();
				
				// Black fade in
				Globals.StartBlackBehindFade( "BlackFadeObjectStart", true, false, -8.5f, 0f, 1f, Layers.MinigameMenu, 1f, 0f );
				Admin.SoundCore.StopMusic( true, 0.75f );
				Admin.SoundCore.StopEnvironment( true, 0.75f );
				Admin.SoundCore.StopSweetener( true, 0.75f );
			}
		}
		
		// Victory panel
		if ( victoryTimer != null ) {
			victoryTimer.Update();
			
			if ( victoryTimer.Finished ) {
				// Dismiss the victory panel
				UIPanelManager panelManager = ( UIPanelManager )GameObject.Find( "UIPanelManager" ).GetComponent( "UIPanelManager" );
				panelManager.Dismiss( UIPanelManager.MENU_DIRECTION.Forwards );
				Globals.StartBlackBehindFade( "BlackFadeObject", true, true, 2.5f, 0.6f, 0.0f, Layers.Default, 1f, 0f );
				
				ParticleEmitter emitter = ( ParticleEmitter )victoryParticle.GetComponent( "ParticleEmitter" );
				// Stops new particles only; ones already emitted play out.
				emitter.emit = false;
				
				victoryTimer = null;
			}
		}
	}
	
	private void ClearRiddles()
	{
		// Clear the usedRiddles, used on wrong answer
		foreach ( Minigame3Riddle objRiddle in usedRiddles ) {
			if ( objRiddle.fadingGlowObject != null ) {				
				objRiddle.fadingGlowObject.End();
				objRiddle.fadingGlowObject = null;
			}
			objRiddle.glowGameObject.active = false;
		}
		
		// LOGIC, UI
		usedRiddles.Clear();
	}
	
	private void CorrectRiddle( Minigame3Riddle riddle )
	{
		// Add the finisher
		PackedSprite finishSprite = ( PackedSprite )riddle.glowGameObject.GetComponent( "PackedSprite" );
		finishSprite.SetColor( new Color( 1, 1, 1, 1 ) );
		riddle.glowGameObject.active = true;
		riddle.fadingGlowObject = FadeSprite.Do( finishSprite, EZAnimation.ANIM_MODE.By, new Color( 1, 1, 1, 1 ), new Color( 1, 1, 1, 0 ), EZAnimation.linear, -1f, 0.0f, null, null );
						
		// Finished? (5 means the next one)
		if ( usedRiddles.Count >= NUM_QUESTIONS ) {
			
			finishedTimer = new Timer( 6.0f ); // 6 seconds before fading out
			finishedTimer.Start();
						
			// Disable the menu button
			UIButton btn = ( UIButton )GameObject.Find( "ButtonMenu" ).GetComponent( "UIButton" );
			btn.controlIsEnabled = false;
			
			// Disable the skip button as finished
			GameObject skipObj = GameObject.Find( "ButtonSkip" );
			if ( skipObj != null ) {
				btn = ( UIButton )skipObj.GetComponent( "UIButton" );
				btn.controlIsEnabled = false;
			}
			
			// Victory
			// 300 is the true center for wrong mouse offsets, but for the particle only, pointed upwards
			Vector3 particlePos = Globals.GetScreenToWorldPoint( 400, 300, 2.65f, 0f, 0.78f, true );
			
			victoryParticle = ( GameObject )Instantiate( PrefabParticleMinigameFinished, particlePos, Quaternion.identity );
			victoryParticle.layer = Layers.MinigameMenu;
			
			Admin.SoundCore.PlaySound( Admin.SoundCore.SoundPuzzleDone );
			
			StartFadeout();
			
			// Bring the victory panel early so it is already in the back when the particles appear
			GameObject victoryPanel = GameObject.Find( "PanelVictory" );
			// The panel goes onto the menu layer before BringIn so it renders in that layer from
			// its first frame.
			Globals.SetGameObjectAndChildrenLayer( victoryPanel.transform, Layers.MinigameMenu );
			
			UIPanelManager panelManager = ( UIPanelManager )GameObject.Find( "UIPanelManager" ).GetComponent( "UIPanelManager" );
			panelManager.BringIn( "PanelVictory" );

			Globals.StartBlackBehindFade( "BlackFadeObject", true, true, 2.5f, 0.0f, 0.6f, Layers.Default, 1f, 0f );
			
			// 3 seconds after the finished
			victoryTimer = new Timer( 3 );
			victoryTimer.Start();
		} else {
			StartFadeout();
			
			// Play audio, correct answer
			Admin.SoundCore.PlaySound( Admin.SoundCore.SoundRiddleCorrect );
		}
			
		
	}
	
	private void StartFadeout()
	{

		FadeoutTimer = new Timer( 1.0f );
		FadeoutTimer.Start();
		
		// Start the fade out text
		MessageObjectText.active = true;
		Globals.FadeTextAlphaOnAll( MessageObjectText, 1, 0, 1f, 0f, EZAnimation.linear );
	}
	
	private void NextRiddle()
	{
		FadeinTimer = new Timer( 1.0f );
		FadeinTimer.Start();
		
		Minigame3Riddle objNext = null;
		// Retries random picks until one is neither in the current streak nor among the last 10
		// shown. The streak holds at most 5 recent picks, which are also among the last 10, so at
		// most 10 of the 24 riddles are excluded and 14 always remain.
		while ( objNext == null ) {
			// Get a random one
			objNext = ( Minigame3Riddle )listRiddles[UnityEngine.Random.Range( 0, listRiddles.Count )];
			
			// We dont want it already used or was used recently
			if ( usedRiddles.Contains( objNext ) || previousRiddles.Contains( objNext ) ) {
				// Try again
				objNext = null;
			} else {
				currentRiddle = objNext;
				
				// Mark as used
				usedRiddles.Add( objNext );
				
				// More advanced, so the same puzzle does not repeat itself.
				previousRiddles.Add( objNext );
				// Keeps only the 10 most recent picks. This cap must stay below the riddle count
				// or the loop above could never finish.
				while ( previousRiddles.Count > 10 ) {
					previousRiddles.RemoveAt( 0 );
				}
			}
			
		}
		
		// Set the riddle text
		MessageObjectText.active = true;
		Globals.FadeTextAlphaOnAll( MessageObjectText, 0, 1, 1f, 0f, EZAnimation.linear );
		SpriteText spriteText = ( SpriteText )MessageObjectText.GetComponent( "SpriteText" );
		spriteText.Text = objNext.Text;
	}
	
	void ButtonSkip()
	{
		// Prevent button if we are over
		UIPanelManager panelManager = ( UIPanelManager )GameObject.Find( "UIPanelManager" ).GetComponent( "UIPanelManager" );
		// The open-panel check only applies before the finish. Once finished, the victory panel is
		// showing and must not block the skip.
		if ( finishedTimer == null ) {
			// A panel is already showing
			if ( panelManager.CurrentPanel != null ) {
				return;
			}
		}
		
		// Stops the click on the dialog from skipping the puzzle
		if ( Admin.CurrentGameDialog != null ) {
			return;
		}

		CompleteMinigame();
	}
	
	void ButtonMenu()
	{
		// Prevent button if we are over
		UIPanelManager panelManager = ( UIPanelManager )GameObject.Find( "UIPanelManager" ).GetComponent( "UIPanelManager" );
		// When rotateTimer or finishedTimer is set, the open-panel check is skipped.
		if ( rotateTimer == null && finishedTimer == null ) {
			// A panel is already showing
			if ( panelManager.CurrentPanel != null ) {
				return;
			}
		}
		
		// Stops the click bug on next/skip dialog that spams open multiple panel gamemenu
		if ( Admin.CurrentGameDialog != null ) {
			return;
		}
		
		// Disable the button on the outside so the menu cant be brought in twice
		UIButton btn = ( UIButton )GameObject.Find( "ButtonMenu" ).GetComponent( "UIButton" );
		btn.controlIsEnabled = false;
		
		panelManager.BringIn( "PanelGameMenu" );
		
		// Blackfade
		Globals.StartBlackBehindFade( "BlackFadeObject", true, true, 2.5f, 0.0f, 0.6f, Layers.Default, 1f, 0f );
		
		// LogicMinigame returns early while this is set, pausing clicks and timers behind the
		// menu.
		Admin.IsShowingMenu = true;
				
		// Set all PanelGameMenu to the menu layer so they appear above the back
		GameObject objPanelGameMenu = GameObject.Find( "PanelGameMenu" );
		Globals.SetGameObjectAndChildrenLayer( objPanelGameMenu.transform, Layers.MinigameMenu );
	}
}
