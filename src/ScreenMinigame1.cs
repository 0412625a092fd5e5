/*
 * A drag-and-drop map puzzle: the player drags 24 pieces onto fixed target spots, and each piece
 * locks in place when dropped close enough. Awake builds the UI panels, text cameras and music,
 * and Start registers the pieces and opens the intro dialog; both do this only when
 * Admin.GameStartLoaded is true. Each frame, Update runs an open dialog instead of the puzzle, and
 * otherwise runs cheat input, dragging and the finish check in that order. The shared state is
 * listPieces, holdingPiece and a chain of timers. Once every piece is correct, finishedTimer stops
 * further input and runs a victory sequence that ends by loading the next story screen.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// One puzzle piece: its scene object and its target spot. correctY counts down from the top of a
/// 600-unit-high layout, as the 600 - correctY flip when snapping shows.
/// </summary>
public class Minigame1Piece
{
	public GameObject gameObject = null;
	/// <summary>
	/// Set when the piece snaps into place or when CompleteMinigame runs. Pieces with this set can
	/// no longer be picked up, and the puzzle finishes once all of them have it.
	/// </summary>
	public bool isCorrect = false;
	public int correctX = 0;
	public int correctY = 0;
}

public class ScreenMinigame1 : MonoBehaviour 
{
	/// <summary>
	/// Side of the square snap zone around a target, before scaling. The integer division
	/// PIECE_CHECK/2 gives 12, so for Piece1 (correctX 508) the zone covers x 496 to 521, times
	/// Globals.SCALE_DOWN.
	/// </summary>
	private const int PIECE_CHECK = 25;
	private const int PIECE_OFFSET_Y = 0;

	// general
	public Camera theCamera;
	public GameObject MapObject;
	public GameObject MapCorrectObject;
	public GameObject PrefabParticleMinigameFinished;
	public GameObject SwordObject;
	public GameObject GoSkipButton;
	
	/// <summary>
	/// Dark tint given to locked pieces, and to the finished map before it fades toward full white.
	/// </summary>
	private Color LockedColor = new Color(0.3f, 0.3f, 0.3f, 1f);
	
	// victory
	private GameObject victoryParticle = null;
	/// <summary>
	/// Runs 3 s from completion; when it ends, the victory panel is dismissed and the backdrop dim
	/// is undone.
	/// </summary>
	private Timer victoryTimer = null;
	/// <summary>
	/// Created at completion and runs 9 s. While it is non-null, LogicMinigame ignores input and
	/// ButtonSkip/ButtonMenu skip their open-panel check.
	/// </summary>
	private Timer finishedTimer = null;
	/// <summary>
	/// The piece being dragged, or null. Only one piece is held at a time; a new pick is tried only
	/// while this is null.
	/// </summary>
	private Minigame1Piece holdingPiece = null;
	/// <summary>
	/// The 1 s fade before the scene change; when it ends, the story advances and ScreenGame loads.
	/// </summary>
	private Timer FadeToExit = null;
	/// <summary>
	/// Starts when the intro dialog's OK is pressed and counts 60 s of dialog-free frames before
	/// the skip button appears.
	/// </summary>
	private Timer SkipPuzzleTimer = null;
	
	// logic
	private ArrayList listPieces = new ArrayList();
	
	/// <summary>
	/// Rolling buffer of typed characters that LogicCheats searches for the cheat word.
	/// </summary>
	private string cheatString = string.Empty;
	
	private void OnApplicationQuit()
	{
		// Saves progress before the quit check so nothing is lost when the application closes
		// mid-puzzle.
		Globals.Save(false);
		Globals.OnApplicationQuitCheck();
	}
	
	private void Awake()
	{
		// logic
		Admin.CheckGameStart(Application.loadedLevelName);
		
		// Everything below runs only when Admin.GameStartLoaded is true; otherwise the scene gets
		// no panels, music or pieces.
		if(Admin.GameStartLoaded == true)
		{
			// filtered instantiation!
			Transform parentTransform = GameObject.Find("UIPanelManager").transform;
			GameObject objectCreated = null;

			objectCreated = (GameObject)Instantiate(Admin.PrefabPanelCredits);
			objectCreated.transform.parent = parentTransform;
			// The "(Clone)" suffix is stripped so later lookups by the bare name, such as
			// GameObject.Find("PanelVictory"), can match.
			objectCreated.name = objectCreated.name.Replace("(Clone)", string.Empty);

			objectCreated = (GameObject)Instantiate(Admin.PrefabPanelOptions);
			objectCreated.transform.parent = parentTransform;
			objectCreated.name = objectCreated.name.Replace("(Clone)", string.Empty);

			objectCreated = (GameObject)Instantiate(Admin.PrefabPanelHelp);
			objectCreated.transform.parent = parentTransform;
			objectCreated.name = objectCreated.name.Replace("(Clone)", string.Empty);
			
			objectCreated = (GameObject)Instantiate(Admin.PrefabPanelGameMenu);
			objectCreated.transform.parent = parentTransform;
			objectCreated.name = objectCreated.name.Replace("(Clone)", string.Empty);

			objectCreated = (GameObject)Instantiate(Admin.PrefabPanelVictory);
			objectCreated.transform.parent = parentTransform;
			objectCreated.name = objectCreated.name.Replace("(Clone)", string.Empty);


			UnityEngine.Object[] objects = FindObjectsOfType(typeof(SpriteText));
			foreach(UnityEngine.Object obj in objects)
			{
				SpriteText spriteText = (SpriteText)obj;
				// Text with no render camera is given the scene camera; text that already has one
				// keeps it.
				if(spriteText.renderCamera == null)
				{
					spriteText.renderCamera = theCamera;
				}
			}

			// general
			Globals.CreateMouseCursor(Layers.MinigameMenu);
			Globals.StartBlackBehindFade("BlackFadeObjectStart", false, false, -8.5f, 0.0f, 1.0f, Layers.MinigameMenu, 1.0f, 0f);
			Admin.SoundCore.StopEverything();
			List<string> listMusic = new List<string>();
			listMusic.Clear();
			listMusic.Add("adventure_forest");
			listMusic.Add("adventure_outside_cave");
			listMusic.Add("adventure_outside_tower");
			listMusic.Add("adventure_secret_room");
			listMusic.Add("creepy_inside_house");
			listMusic.Add("creepy_inside_ship");
			listMusic.Add("creepy_kitchen");
			listMusic.Add("creepy_library");
			listMusic.Add("creepy_witch_house");
			listMusic.Add("mystery_cave");
			listMusic.Add("mystery_mask");
			listMusic.Add("mystery_museum");
			listMusic.Add("mystery_mystical_room");
			listMusic.Add("mystery_temple");
			listMusic.Add("peaceful_beach");
			listMusic.Add("peaceful_captains_cabin");
			listMusic.Add("peaceful_docks");
			listMusic.Add("peaceful_living_room");
			listMusic.Add("peaceful_river");
			listMusic.Add("peaceful_ship_deck");
			listMusic.Add("pleasant_fountain");
			listMusic.Add("pleasant_gate");
			listMusic.Add("pleasant_market");
			listMusic.Add("pleasant_pirate_bar");
			listMusic.Add("really_scary_boathouse");
			listMusic.Add("really_scary_ghostship");
			listMusic.Add("really_scary_hidden_loft");
			listMusic.Add("really_scary_hidden_room");
			listMusic.Add("really_scary_prison");
			// Plays the list with the MUSICLIST_NOTGAME_WAIT setting; the list order is the order
			// of the Add calls above.
			Admin.SoundCore.PlayMusicList(listMusic, false, SoundCore.MUSICLIST_NOTGAME_WAIT);
			// Hidden until SkipPuzzleTimer runs out in Update.
			GoSkipButton.SetActiveRecursively(false);
			Globals.SetLocalizationTextMinigame();
		}
	}
	
	// Use this for initialization
	void Start() 
	{
		// logic
		if(Admin.GameStartLoaded == true)
		{
			// Links each target spot to a scene object named Piece1 to Piece24. CheckObjectsClick
			// tests pieces in this list order, so where pieces overlap, the first one listed wins.
			Minigame1Piece mp = null;

			mp = new Minigame1Piece();
			mp.correctX = 508;
			mp.correctY = 127;
			mp.gameObject = GameObject.Find("Piece1");
			listPieces.Add(mp);
			
			mp = new Minigame1Piece();
			mp.correctX = 565;
			mp.correctY = 174;
			mp.gameObject = GameObject.Find("Piece2");
			listPieces.Add(mp);
			
			mp = new Minigame1Piece();
			mp.correctX = 630;
			mp.correctY = 128;
			mp.gameObject = GameObject.Find("Piece3");
			listPieces.Add(mp);

			mp = new Minigame1Piece();
			mp.correctX = 495;
			mp.correctY = 201;
			mp.gameObject = GameObject.Find("Piece4");
			listPieces.Add(mp);

			mp = new Minigame1Piece();
			mp.correctX = 626;
			mp.correctY = 232;
			mp.gameObject = GameObject.Find("Piece5");
			listPieces.Add(mp);

			mp = new Minigame1Piece();
			mp.correctX = 442;
			mp.correctY = 272;
			mp.gameObject = GameObject.Find("Piece6");
			listPieces.Add(mp);

			mp = new Minigame1Piece();
			mp.correctX = 497;
			mp.correctY = 337;
			mp.gameObject = GameObject.Find("Piece7");
			listPieces.Add(mp);

			mp = new Minigame1Piece();
			mp.correctX = 644;
			mp.correctY = 326;
			mp.gameObject = GameObject.Find("Piece8");
			listPieces.Add(mp);

			mp = new Minigame1Piece();
			mp.correctX = 547;
			mp.correctY = 458;
			mp.gameObject = GameObject.Find("Piece9");
			listPieces.Add(mp);
			
			mp = new Minigame1Piece();
			mp.correctX = 646;
			mp.correctY = 448;
			mp.gameObject = GameObject.Find("Piece10");
			listPieces.Add(mp);
			
			mp = new Minigame1Piece();
			mp.correctX = 450;
			mp.correctY = 446;
			mp.gameObject = GameObject.Find("Piece11");
			listPieces.Add(mp);
			
			mp = new Minigame1Piece();
			mp.correctX = 388;
			mp.correctY = 273;
			mp.gameObject = GameObject.Find("Piece12");
			listPieces.Add(mp);

			mp = new Minigame1Piece();
			mp.correctX = 396;
			mp.correctY = 134;
			mp.gameObject = GameObject.Find("Piece13");
			listPieces.Add(mp);
			
			mp = new Minigame1Piece();
			mp.correctX = 308;
			mp.correctY = 269;
			mp.gameObject = GameObject.Find("Piece14");
			listPieces.Add(mp);
			
			mp = new Minigame1Piece();
			mp.correctX = 314;
			mp.correctY = 390;
			mp.gameObject = GameObject.Find("Piece15");
			listPieces.Add(mp);
			
			mp = new Minigame1Piece();
			mp.correctX = 374;
			mp.correctY = 482;
			mp.gameObject = GameObject.Find("Piece16");
			listPieces.Add(mp);
			
			mp = new Minigame1Piece();
			mp.correctX = 274;
			mp.correctY = 489;
			mp.gameObject = GameObject.Find("Piece17");
			listPieces.Add(mp);
			
			mp = new Minigame1Piece();
			mp.correctX = 244;
			mp.correctY = 409;
			mp.gameObject = GameObject.Find("Piece18");
			listPieces.Add(mp);
			
			mp = new Minigame1Piece();
			mp.correctX = 216;
			mp.correctY = 271;
			mp.gameObject = GameObject.Find("Piece19");
			listPieces.Add(mp);
			
			mp = new Minigame1Piece();
			mp.correctX = 271;
			mp.correctY = 144;
			mp.gameObject = GameObject.Find("Piece20");
			listPieces.Add(mp);
			
			mp = new Minigame1Piece();
			mp.correctX = 163;
			mp.correctY = 456;
			mp.gameObject = GameObject.Find("Piece21");
			listPieces.Add(mp);
			
			mp = new Minigame1Piece();
			mp.correctX = 176;
			mp.correctY = 346;
			mp.gameObject = GameObject.Find("Piece22");
			listPieces.Add(mp);
			
			mp = new Minigame1Piece();
			mp.correctX = 153;
			mp.correctY = 242;
			mp.gameObject = GameObject.Find("Piece23");
			listPieces.Add(mp);
			
			mp = new Minigame1Piece();
			mp.correctX = 168;
			mp.correctY = 132;
			mp.gameObject = GameObject.Find("Piece24");
			listPieces.Add(mp);
			
			// Opens the intro dialog. Update runs nothing else until the dialog clears, and its OK
			// starts SkipPuzzleTimer.
			Admin.ShowDialog("m01-s", false, false, string.Empty, 0.0f);
			Globals.SetAllButtonsClickSound();
		}
	}
	
	private void Update()
	{
		Admin.LogicDebug();
		
		// logic
		if(Admin.CurrentGameDialog != null)
		{
			// Admin.CurrentGameDialog is checked again after its Update because that call may
			// clear it.
			Admin.CurrentGameDialog.Update();
			if(Admin.CurrentGameDialog != null)
			{
				if(Admin.CurrentGameDialog.HasPressedOK == true)
				{
					if(SkipPuzzleTimer == null)
					{
						// Created only once, on the first OK press. It counts down only on later
						// frames that have no dialog.
						SkipPuzzleTimer = new Timer(60.0f);
						SkipPuzzleTimer.Start();
					}
				}
			}
			// While a dialog is open, the return blocks the cheats, dragging and finish logic.
			return;
		}
		else
		{
			if(SkipPuzzleTimer != null)
			{
				SkipPuzzleTimer.Update();
				if(SkipPuzzleTimer.Finished)
				{
					SkipPuzzleTimer = null;
					GoSkipButton.SetActiveRecursively(true);
				}
			}
		}
		
		// Cheats run before the finish check, so a cheat-completed puzzle starts its victory
		// sequence in the same frame.
		LogicCheats();
		LogicMinigame();
		LogicFinished();
	}


	/// <summary>
	/// Appends this frame's typed characters and completes the puzzle when the lowercase buffer
	/// contains "pirate".
	/// </summary>
	public void LogicCheats()
	{
		string keysString = Input.inputString;
		for(int i = 0; i < keysString.Length; i++)
		{
			char k = keysString[i];
			cheatString += k;
		}
		
		if(cheatString.ToLower().Contains("pirate") == true)
		{
			cheatString = string.Empty;
			CompleteMinigame();
		}
		
		if(cheatString.Length >= 20)
		{
			// Once the buffer reaches 20 characters, it keeps only the characters from index 10
			// on. The last 10 are kept, so a six-letter word typed across the trim still matches.
			cheatString = cheatString.Substring(10);
		}
	}

	/// <summary>
	/// Only flags every piece as correct and moves nothing. LogicFinished then hides all pieces and
	/// shows the completed map, so their positions no longer matter.
	/// </summary>
	private void CompleteMinigame()
	{
		foreach(Minigame1Piece piece in listPieces)
		{
			piece.isCorrect = true;
		}

	}
	
	private void LogicMinigame()
	{
		// An open game menu or a finished puzzle freezes all dragging.
		if(Admin.IsShowingMenu == true)
		{
			return;
		}
		
		if(finishedTimer != null)
		{
			return;
		}

		if(holdingPiece != null)
		{
			// A held piece follows the mouse at depth 3 and is then clamped to x within ±350 and y
			// within ±250 in world units, so it cannot leave the board.
			holdingPiece.gameObject.transform.position = Globals.GetScreenToWorldPoint(Input.mousePosition.x, Input.mousePosition.y, 3.0f, 0f, 0f, false);
			if(holdingPiece.gameObject.transform.position.x < -350.0f)
			{
				holdingPiece.gameObject.transform.position = new Vector3(-350.0f, holdingPiece.gameObject.transform.position.y, holdingPiece.gameObject.transform.position.z);
			}
			if(holdingPiece.gameObject.transform.position.x > 350.0f)
			{
				holdingPiece.gameObject.transform.position = new Vector3(350.0f, holdingPiece.gameObject.transform.position.y, holdingPiece.gameObject.transform.position.z);
			}
			if(holdingPiece.gameObject.transform.position.y < -250.0f)
			{
				holdingPiece.gameObject.transform.position = new Vector3(holdingPiece.gameObject.transform.position.x, -250.0f, holdingPiece.gameObject.transform.position.z);
			}
			if(holdingPiece.gameObject.transform.position.y > 250.0f)
			{
				holdingPiece.gameObject.transform.position = new Vector3(holdingPiece.gameObject.transform.position.x, 250.0f, holdingPiece.gameObject.transform.position.z);
			}
		}
		
		// A press with nothing held tries a pick; the piece starts following the mouse on the next
		// frame's pass above.
		if(Input.GetMouseButton(0) == true)
		{
			if(holdingPiece == null)
			{
				CheckObjectsClick(Input.mousePosition.x, Input.mousePosition.y);
			}
		}
		else
		{
			if(holdingPiece != null)
			{
				// On release, the piece is first placed at depth 4 under the mouse.
				holdingPiece.gameObject.transform.position = Globals.GetScreenToWorldPoint(Input.mousePosition.x, Input.mousePosition.y, 4.0f, 0f, 0f, false);
				
				// The snap test uses the mouse position, not the piece's centre. The y is flipped
				// to top-down, sent through GetScreenToWorldPoint and back through
				// Camera.main.WorldToScreenPoint, then tested against the scaled snap square.
				Vector3 piecePosAsScreen = Globals.GetScreenToWorldPoint(Input.mousePosition.x, Screen.height - Input.mousePosition.y, 0.0f, 0f, 0f, false);
				Vector3 piecePosFromWorldCamera = Camera.main.WorldToScreenPoint(piecePosAsScreen);
				Rect pieceCheck = new Rect((holdingPiece.correctX - (PIECE_CHECK/2)) * Globals.SCALE_DOWN, (holdingPiece.correctY - (PIECE_CHECK/2)) * Globals.SCALE_DOWN, PIECE_CHECK * Globals.SCALE_DOWN, PIECE_CHECK * Globals.SCALE_DOWN);
				if(pieceCheck.Contains(piecePosFromWorldCamera) == true)
				{
					holdingPiece.gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
						
					// Snaps to the exact target at depth 5. 600 - correctY turns the top-down
					// target back into the bottom-up value this call takes.
					holdingPiece.gameObject.transform.position = Globals.GetScreenToWorldPoint(holdingPiece.correctX, 600 - holdingPiece.correctY, 5.0f, 0, 0, true);
					
					// Once locked, the piece is darkened, plays the found sound and is skipped by
					// all later clicks.
					holdingPiece.isCorrect = true;
					Sprite gameObjectSprite = (Sprite)holdingPiece.gameObject.GetComponent("Sprite");
					gameObjectSprite.SetColor(LockedColor);
					Admin.SoundCore.PlaySound(Admin.SoundCore.SoundFoundObject);
				}
				else
				{
					// A miss leaves the piece where it was dropped, with the same board clamp as
					// during dragging.
					if(holdingPiece.gameObject.transform.position.x < -350.0f)
					{
						holdingPiece.gameObject.transform.position = new Vector3(-350.0f, holdingPiece.gameObject.transform.position.y, holdingPiece.gameObject.transform.position.z);
					}
					if(holdingPiece.gameObject.transform.position.x > 350.0f)
					{
						holdingPiece.gameObject.transform.position = new Vector3(350.0f, holdingPiece.gameObject.transform.position.y, holdingPiece.gameObject.transform.position.z);
					}
					if(holdingPiece.gameObject.transform.position.y < -250.0f)
					{
						holdingPiece.gameObject.transform.position = new Vector3(holdingPiece.gameObject.transform.position.x, -250.0f, holdingPiece.gameObject.transform.position.z);
					}
					if(holdingPiece.gameObject.transform.position.y > 250.0f)
					{
						holdingPiece.gameObject.transform.position = new Vector3(holdingPiece.gameObject.transform.position.x, 250.0f, holdingPiece.gameObject.transform.position.z);
					}
				}
				// Released in both cases, so the next press can pick a piece.
				holdingPiece = null;
			}
		}
	}
	
	/// <summary>
	/// Runs the end of the puzzle in stages. Completion starts finishedTimer (9 s) and victoryTimer
	/// (3 s). At t=3 the victory panel goes away; at t=9 FadeToExit (1 s) starts; at t=10 the next
	/// screen loads.
	/// </summary>
	private void LogicFinished()
	{
		if(FadeToExit != null)
		{
			FadeToExit.Update();
			if(FadeToExit.Finished)
			{
				FadeToExit = null;
				Admin.CurrentGameDialog = null;
				EZAnimator.instance.EndAll();
				Admin.NextStoryScreen(false);
				// The load is skipped if a level load is already in progress.
				if(Application.isLoadingLevel == false)
				{
					Globals.LoadGotoScreen("ScreenGame");
				}
			}
		}

		if(finishedTimer == null)
		{
			bool canFinish = true;
			// An empty list never counts as finished; this happens when Start skipped setup
			// because GameStartLoaded was false.
			if(listPieces.Count == 0)
			{
				canFinish = false;
			}
			else
			{
				foreach(Minigame1Piece piece in listPieces)
				{
					if(piece.isCorrect == false)
					{
						canFinish = false;
						break;
					}
				}
			}
			
			if(canFinish == true)
			{
				finishedTimer = new Timer(9.0f);
				finishedTimer.Start();

				// Both buttons are disabled at once. The skip button may not exist, so only it is
				// null-checked.
				UIButton menuButton = (UIButton)GameObject.Find("ButtonMenu").GetComponent("UIButton");
				menuButton.controlIsEnabled = false;
				
				GameObject skipButton = GameObject.Find("ButtonSkip");
				if(skipButton != null)
				{
					menuButton = (UIButton)skipButton.GetComponent("UIButton");
					menuButton.controlIsEnabled = false;
				}

				// All pieces are hidden and replaced by the completed map, which starts in
				// LockedColor and is animated toward opaque white.
				foreach(Minigame1Piece piece in listPieces)
				{
					piece.gameObject.active = false;
				}
				MapObject.active = false;
				MapCorrectObject.active = true;
				
				PackedSprite mapSprite = (PackedSprite)MapCorrectObject.GetComponent("PackedSprite");
				mapSprite.SetColor(LockedColor);
				FadeSprite.Do(mapSprite, EZAnimation.ANIM_MODE.To, new Color(1.0f, 1.0f, 1.0f, 1.0f), EZAnimation.linear, 1.0f, 4.5f, null, null);
				
				// The sword moves from (490, 430) to (97, -47) with quadratic easing, and its end
				// callback plays the thump. Dividing by Time.timeScale stretches the time passed
				// in at slow speeds, for example 1.5 at timeScale 0.5.
				Vector3 fromPoint = new Vector3(400 + 90.0f, 600 + 30.0f - 200.0f, 0.95f);
				Vector3 toPoint = new Vector3(97.0f, 600 - 647.0f, 0.95f);
				SwordObject.transform.position = fromPoint;
				SwordObject.active = true;
				AnimatePosition.Do(SwordObject, EZAnimation.ANIM_MODE.FromTo, fromPoint, toPoint, EZAnimation.quadraticIn, 0.75f / Time.timeScale, 5.5f, null, PlaySoundSwordLanding);
				
				// -- victory
				Vector3 particlePosition = Globals.GetScreenToWorldPoint(400f, 300.0f, 2.65f, 0f, 0.78f, true);

				// Celebration particles are placed at layout point (400, 300) on the minigame
				// layer.
				victoryParticle = (GameObject)Instantiate(PrefabParticleMinigameFinished, particlePosition, Quaternion.identity);
				victoryParticle.layer = Layers.MinigameMenu;
				Admin.SoundCore.PlaySound(Admin.SoundCore.SoundPuzzleDone);
				
				GameObject panelVictory = GameObject.Find("PanelVictory");
				// The panel is moved onto the minigame layer before it is brought in.
				Globals.SetGameObjectAndChildrenLayer(panelVictory.transform, Layers.MinigameMenu);

				UIPanelManager panelManager = ((UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager"));
				panelManager.BringIn("PanelVictory");
				
				// Dims the backdrop from 0 to 0.6; the victoryTimer branch below runs the reverse
				// fade from 0.6 to 0.
				Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f, 0.0f, 0.6f, Layers.Default, 1.0f, 0f);
				victoryTimer = new Timer(3.0f);
				victoryTimer.Start();
			}
		}
		else
		{
			finishedTimer.Update();
			if(finishedTimer.Finished == true)
			{
				// The null check makes the fade and the audio fades start only once, even though
				// finishedTimer stays finished every frame after.
				if(FadeToExit == null)
				{
					FadeToExit = new Timer(1.0f);
					FadeToExit.Start();
					Globals.StartBlackBehindFade("BlackFadeObjectStart", true, false, -8.5f, 0.0f, 1.0f, Layers.MinigameMenu, 1.0f, 0f);
					// Music, environment and sweetener sounds each fade out over 0.75 s while the
					// screen goes black.
					Admin.SoundCore.StopMusic(true, 0.75f);
					Admin.SoundCore.StopEnvironment(true, 0.75f);
					Admin.SoundCore.StopSweetener(true, 0.75f);
				}
			}
		}
		
		if(victoryTimer != null)
		{
			victoryTimer.Update();
			if(victoryTimer.Finished)
			{
				// remove victory panel
				UIPanelManager panelManager = ((UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager"));
				panelManager.Dismiss(UIPanelManager.MENU_DIRECTION.Forwards);
				
				Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f, 0.6f, 0.0f, Layers.Default, 1.0f, 0f);
				ParticleEmitter emitter = (ParticleEmitter)victoryParticle.GetComponent("ParticleEmitter");
				// Stops new particles; ones already emitted are left to finish.
				emitter.emit = false;
				victoryTimer = null;
			}
		}

	}
	
	/// <summary>
	/// End callback for the sword animation, with the delegate signature the animation expects.
	/// </summary>
	private void PlaySoundSwordLanding(EZAnimation ani)
	{
		Admin.SoundCore.PlaySound(Admin.SoundCore.SoundThump);
	}
	
	public float GetRandomRotation()
	{
		// Range(0, 3) on ints gives 0, 1 or 2, so the result is 90, 180 or 270 with equal odds and
		// never 0.
		switch(UnityEngine.Random.Range(0, 3))
		{
			case 0:
			default:
				return 90.0f;
			case 1:
				return 180.0f;
			case 2:
				return 270.0f;
		}
	}

	/// <summary>
	/// Finds the first unlocked piece under the click and makes it holdingPiece. A piece must first
	/// contain the click in its bounding rect, and then pass Globals.CheckPositionTexturePixel on a
	/// 5x5 area (theX-2 to theX+3) clipped to the sprite rect, with width and height rounded.
	/// Returns false when no piece qualifies.
	/// </summary>
	public bool CheckObjectsClick(float theX, float theY)
	{
		foreach(Minigame1Piece piece in listPieces)
		{
			if(piece.gameObject != null)
			{
				if(piece.isCorrect == false)
				{
					Sprite sprite = (Sprite)piece.gameObject.GetComponent("Sprite");
					Rect spriteRect = Globals.GetSpriteRect(sprite, piece.gameObject.transform.position, 0);
	
					if(spriteRect.Contains(new Vector2(theX, theY)) == true)
					{
						spriteRect = Globals.GetSpriteRect(sprite, piece.gameObject.transform.position, 0);
						Rect textureClick = new Rect(theX - 2.0f, theY - 2.0f, 5, 5);
						Rect intersect = Globals.IntersectRects(spriteRect, textureClick);
						intersect.width = Mathf.RoundToInt(intersect.width);
						intersect.height = Mathf.RoundToInt(intersect.height);
						if(Globals.CheckPositionTexturePixel(intersect, sprite, spriteRect, (Texture2D)piece.gameObject.renderer.sharedMaterial.mainTexture) == true)
						{
							holdingPiece = piece;
							return true;
						}
					}
				}
			}
		}
		return false;
	}
	
	private void ButtonSkip()
	{
		UIPanelManager panelManager = ((UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager"));
		// Before completion, any open panel blocks the button. After completion this check is
		// skipped, since the victory panel is open then.
		if(finishedTimer == null)
		{
			if(panelManager.CurrentPanel != null)
			{
				return;
			}
		}
		
		// logic
		if(Admin.CurrentGameDialog != null)
		{
			return;
		}
		
		CompleteMinigame();
	}
	
	private void ButtonMenu()
	{
		UIPanelManager panelManager = ((UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager"));
		if(finishedTimer == null)
		{
			if(panelManager.CurrentPanel != null)
			{
				return;
			}
		}
		
		// logic
		if(Admin.CurrentGameDialog != null)
		{
			return;
		}
		
		UIButton menuButton = (UIButton)GameObject.Find("ButtonMenu").GetComponent("UIButton");
		// The menu button is disabled while the menu is up; nothing here enables it again.
		menuButton.controlIsEnabled = false;

		panelManager.BringIn("PanelGameMenu");
		Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f, 0.0f, 0.6f, Layers.Default, 1.0f, 0f);
		// This flag makes LogicMinigame return early, freezing the puzzle until something else
		// clears it.
		Admin.IsShowingMenu = true;
		GameObject panelGameMenu = GameObject.Find("PanelGameMenu");
		// The menu panel is moved to the minigame layer after being brought in.
		Globals.SetGameObjectAndChildrenLayer(panelGameMenu.transform, Layers.MinigameMenu);
	}
}
