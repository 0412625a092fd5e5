/*
 * Runs a 7 by 7 tile-rotation puzzle. CreateLevel fills listPieces with random tiles, overlays
 * fixed tiles from a level resource through OpenLevel, and rerolls until the board is not already
 * solved. Each frame Update first services the intro dialog, then runs LogicCheats, LogicMinigame
 * and LogicFinished. Clicking a path tile rotates it, and CheckPathOn floods again from StartPiece
 * to light every connected tile. The puzzle is won when the flood reaches NextToExitPiece with its
 * right side open and touches no soldier; LogicFinished then drives the victory panel, the fade to
 * black and the move to the next story screen.
 */
using System;
using System.Collections;
using System. Collections. Generic;
using System.IO;
using UnityEngine;

public class ScreenMinigame6 : MonoBehaviour
{
	// CONST
	private const int NUM_LEVELS = 1;
	/// <summary>
	/// The grid holds 7 * 7 = 49 pieces, stored row by row in listPieces and read in the same order
	/// by OpenLevel.
	/// </summary>
	private const int NUM_HORIZONTAL = 7;
	private const int NUM_VERTICAL = 7;
	
	/// <summary>
	/// Pixel position of the top-left cell; each further column or row adds one piece WIDTH or
	/// HEIGHT before the vertical flip in CreateLevel.
	/// </summary>
	private const float START_X = 231f;
	private const float START_Y = 132f;

    // PUBLIC
    public GameObject PrefabParticleMinigameFinished;
	public GameObject GoSkipButton;
	/// <summary>
	/// Each tile kind has a plain prefab and an "On" prefab; CheckOnOff shows exactly one of the
	/// pair depending on whether the flood reached the piece.
	/// </summary>
	public GameObject PrefabM601;
	public GameObject PrefabM601On;
	public GameObject PrefabM602;
	public GameObject PrefabM602On;
	public GameObject PrefabM603;
	public GameObject PrefabM603On;
	public GameObject PrefabM604;
	public GameObject PrefabM604On;
	public GameObject PrefabM605;
	public GameObject PrefabM605On;
	public GameObject PrefabM6Exit;
	public GameObject PrefabM6ExitOn;
	public GameObject PrefabM6Soldier;
	public GameObject PrefabM6SoldierOn;
	public GameObject PrefabM6Start;

	/// <summary>
	/// StartPiece and NextToExitPiece are picked by OpenLevel from the S and E markers; ExitPiece
	/// is built afterwards one column to the right and is not in listPieces, so it is handled
	/// separately wherever the list is walked.
	/// </summary>
	private Minigame6Piece StartPiece;
	private Minigame6Piece NextToExitPiece;
	private Minigame6Piece ExitPiece;

	/// <summary>
	/// mouseOverObject is recomputed from nothing each frame, while mouseOverObjectGlow remembers
	/// which piece currently has a hover overlay switched on, so it can be switched off later.
	/// </summary>
	private Minigame6Piece mouseOverObject;
	private Minigame6Piece mouseOverObjectGlow;

	/// <summary>
	/// finishedTimer doubles as the "puzzle is done" flag: once it is non-null, input is ignored
	/// and no second completion can start.
	/// </summary>
	private Timer finishedTimer;
	private Timer FadeToExit;
	private Timer SkipPuzzleTimer;
	
	private ArrayList listPieces = new ArrayList();

	private GameObject victoryParticle;
	private Timer victoryTimer;
	
	/// <summary>
	/// Rolling buffer of typed characters, trimmed in LogicCheats so it never grows past 19
	/// characters between frames.
	/// </summary>
	private string cheatString = string.Empty;
	
	// FUNCTIONS
	#region QUIT

	void OnApplicationQuit()
	{
		Globals.Save(false);
		Globals.OnApplicationQuitCheck();
	}
	
	#endregion

	#region AWAKE / START

	void Awake () 
	{
		// All scene setup is gated on Admin.GameStartLoaded; when it is false, Start also skips
		// CreateLevel and the scene builds nothing.
		Admin.CheckGameStart(Application.loadedLevelName);
		if (Admin.GameStartLoaded == true)
		{
			Transform panelManager = GameObject.Find("UIPanelManager").transform;
			GameObject go = null;

			go = (GameObject)Instantiate(Admin.PrefabPanelCredits);
			go.transform.parent = panelManager;
			// Stripping "(Clone)" matters because later code finds these panels by exact name,
			// such as "PanelVictory" and "PanelGameMenu".
			go.name = go.name.Replace("(Clone)", string.Empty);
			
			go = (GameObject)Instantiate(Admin.PrefabPanelOptions);
			go.transform.parent = panelManager;
			go.name = go.name.Replace("(Clone)", string.Empty);
			
			go = (GameObject)Instantiate(Admin.PrefabPanelHelp);
			go.transform.parent = panelManager;
			go.name = go.name.Replace("(Clone)", string.Empty);
			
			go = (GameObject)Instantiate(Admin.PrefabPanelGameMenu);
			go.transform.parent = panelManager;
			go.name = go.name.Replace("(Clone)", string.Empty);

			// victory panel
			go = (GameObject)Instantiate(Admin.PrefabPanelVictory);
			go.transform.parent = panelManager;
			go.name = go.name.Replace("(Clone)", string.Empty);

			Globals.CreateMouseCursor(Layers.MinigameMenu);

			Globals.StartBlackBehindFade("BlackFadeObjectStart", false, false, -8.5f, 0f, 1f, Layers.MinigameMenu, 1f, 0f);
			
			Admin.SoundCore.StopEverything();
			List<string> playlist = new List<string>();
			playlist.Clear();
			playlist.Add("adventure_forest");
			playlist.Add("adventure_outside_cave");
			playlist.Add("adventure_outside_tower");
			playlist.Add("adventure_secret_room");
			playlist.Add("creepy_inside_house");
			playlist.Add("creepy_inside_ship");
			playlist.Add("creepy_kitchen");
			playlist.Add("creepy_library");
			playlist.Add("creepy_witch_house");
			playlist.Add("mystery_cave");
			playlist.Add("mystery_mask");
			playlist.Add("mystery_museum");
			playlist.Add("mystery_mystical_room");
			playlist.Add("mystery_temple");
			playlist.Add("peaceful_beach");
			playlist.Add("peaceful_captains_cabin");
			playlist.Add("peaceful_docks");
			playlist.Add("peaceful_living_room");
			playlist.Add("peaceful_river");
			playlist.Add("peaceful_ship_deck");
			playlist.Add("pleasant_fountain");
			playlist.Add("pleasant_gate");
			playlist.Add("pleasant_market");
			playlist.Add("pleasant_pirate_bar");
			playlist.Add("really_scary_boathouse");
			playlist.Add("really_scary_ghostship");
			playlist.Add("really_scary_hidden_loft");
			playlist.Add("really_scary_hidden_room");
			playlist.Add("really_scary_prison");
			Admin.SoundCore.PlayMusicList(playlist, false, SoundCore.MUSICLIST_NOTGAME_WAIT);

			// The skip button stays hidden until SkipPuzzleTimer, started in Update, has run for
			// 60 seconds.
			GoSkipButton.SetActiveRecursively(false);
			Globals.SetLocalizationTextMinigame();

			Globals.SetAllButtonsClickSound();
		}
	}

	private void Start()
	{
		if (Admin.GameStartLoaded)
		{
			// the level
			CreateLevel();
		}
	}
	#endregion

	#region UPDATE
	void Update () 
	{
		Admin.LogicDebug();

		// While a dialog is open, only the dialog is updated, so cheats, board input and finish
		// logic all pause until it is closed.
		if (Admin.CurrentGameDialog != null)
		{
			// update dialog while showing
			Admin.CurrentGameDialog.Update();
			if (Admin.CurrentGameDialog != null && Admin.CurrentGameDialog.HasPressedOK == true)
			{
				// The null check starts the skip countdown once, on the first OK press; the timer
				// only advances later, in the else branch, after the dialog is gone.
				if (SkipPuzzleTimer == null)
				{
					// on the first dialog presses, start timer to show the skip puzzle button
					SkipPuzzleTimer = new Timer(60f);
					SkipPuzzleTimer.Start();
				}
			}
		}
		else
		{
			// update skip puzzle timer
			if (SkipPuzzleTimer != null)
			{
				SkipPuzzleTimer.Update();
				if (SkipPuzzleTimer.Finished == true)
				{
					// button is visible
					SkipPuzzleTimer = null;
					GoSkipButton.SetActiveRecursively(true);
				}
			}
			
			// cheats
			LogicCheats();
			
			// the actual mini game
			LogicMinigame();
			
			// finished
			LogicFinished();

		}
	}

	#region LOGIC CHEATS
	public void LogicCheats()
	{
		char c;
		// Input.inputString can hold several characters from a single frame, so every one of them
		// is appended.
		string inputString = Input.inputString;
		for (int i = 0; i < inputString.Length; i++)
		{
			c = inputString[i];
			cheatString = cheatString +c;           
		}
		
		// Matching is case-insensitive and looks anywhere in the buffer, so "xxPIRATE" also
		// triggers it; the buffer is cleared first so the same word cannot fire again.
		if (cheatString.ToLower().Contains("pirate"))
		{
			// complete minigame
			cheatString = string.Empty;
			
			CompleteMinigame();
		}
		
		// At 20 characters the first 10 are dropped, e.g. a 20-character buffer keeps its last 10,
		// which still leaves room for a partly typed "pirate".
		if (cheatString.Length >= 20)
		{
			cheatString = cheatString.Substring(10);
		}
	}
	private void CompleteMinigame()
	{
		// Guarding on finishedTimer means the cheat, the skip button and a real solve can each
		// start the victory sequence only once.
		if (finishedTimer == null)
		{
			CreateFinishedParticle();
		}
	}
	#endregion

	#region LOGIC MINIGAME
	private void LogicMinigame()
	{
		// Board input stops while the game menu is open and after the puzzle is finished.
		if (Admin.IsShowingMenu == true || finishedTimer != null)
		{
			return;
		}

		mouseOverObject = null;
		
		#region CHECK MOUSE OVER AND INPUT
		foreach (Minigame6Piece piece in listPieces)
		{
			// mouse over
			if (piece.PieceID >= Minigame6Piece.PIECE_PATH1 && piece.PieceID <= Minigame6Piece.PIECE_PATH5)
			{
				if (piece.IsMouseOver() == true)
				{
					// turn off glow
					if (mouseOverObjectGlow != null)
					{
						if (mouseOverObjectGlow.gameObjectMO != null)
						{
							mouseOverObjectGlow.gameObjectMO.active = false;
						}
						
						if (mouseOverObjectGlow.gameObjectOnMO != null)
						{
							mouseOverObjectGlow.gameObjectOnMO.active = false;
						}
						mouseOverObjectGlow = null;
					}
					
					mouseOverObject = piece;

					// GetMouseButton is true for as long as the button is held, so the animation
					// check below is what limits a held click to one rotation per finished turn.
					if (Input.GetMouseButton(0) == true)
					{
						// if not already animating, then go
						if (piece.animateRotation == null || (piece.animateRotation != null && piece.animateRotation.running == false))
						{
							piece.NextRotation();
							// Each rotation re-floods the whole board; CheckPathOn may itself
							// start the victory sequence.
							CheckPathOn();
							
							Admin.SoundCore.PlaySound(Admin.SoundCore.SoundRotatePiece);
						}
					}
				}
			}
		}
		#endregion
		
		#region GLOW
		// if mouse over object, then glow
		if (mouseOverObject != null)
		{
			// if not already glowing, glow
			if (mouseOverObjectGlow == null)
			{
				// The overlay is chosen to match the piece's current state: the plain TileMO child
				// when unlit, the On prefab's TileMO child when lit.
				mouseOverObjectGlow = mouseOverObject;
				
				GameObject go = null;
				
				if (mouseOverObjectGlow.gameObjectMO != null)
				{
					mouseOverObjectGlow.gameObjectMO.active = false;
				}
				
				if (mouseOverObjectGlow.gameObjectOnMO != null)
				{
					mouseOverObjectGlow.gameObjectOnMO.active = false;
				}
				
				if (mouseOverObjectGlow.PieceOn == false)
				{
					go = mouseOverObjectGlow.gameObjectMO;
				}
				else
				{
					go = mouseOverObjectGlow.gameObjectOnMO;
				}
				
				if (go != null)
				{
					// set color: glow color
					go.active = true;
					PackedSprite sprite = (PackedSprite)go.GetComponent("PackedSprite");
					sprite.SetColor(new Color(1f, 1f, 1f, 1f));
				}
			}
		}
		else
		{
			// no object being mouse over'ed, turn off any glow
			if (mouseOverObjectGlow != null)
			{
				if (mouseOverObjectGlow.gameObjectMO != null)
				{
					mouseOverObjectGlow.gameObjectMO.active = false;
				}
				
				if (mouseOverObjectGlow.gameObjectOnMO != null)
				{
					mouseOverObjectGlow.gameObjectOnMO.active = false;
				}
				
				mouseOverObjectGlow = null;
			}
		}
		#endregion
	}
	#endregion

	#region LOGIC FINISHED
	private void LogicFinished()
	{
		#region FADE TO EXIT
		// fade to exit
		if (FadeToExit != null)
		{
			// Second stage of the ending: after the 1-second fade, the dialog and EZAnimator
			// animations are cleared before the story advances.
			FadeToExit.Update();
			
			if (FadeToExit.Finished == true)
			{
				FadeToExit = null;
				
				Admin.CurrentGameDialog = null;
				
				EZAnimator.instance.EndAll();
				
				// move to next screen
				Admin.NextStoryScreen(false);
				// Loading is skipped when a level load is already in progress, so NextStoryScreen
				// and this call do not start two loads.
				if (Application.isLoadingLevel == false)
				{
					// load move forward scene
					Globals.LoadGotoScreen("ScreenGame");
				}
			}
		}
		#endregion
		
		#region FINISHED
		if (finishedTimer != null)
		{
			finishedTimer.Update();
			if (finishedTimer.Finished == true)
			{
				// finishedTimer runs 6 seconds; when it ends, the FadeToExit null check makes sure
				// the fade and the audio fade-outs start only once, even though finishedTimer
				// stays non-null.
				if (FadeToExit == null)
				{
					FadeToExit = new Timer(1f);
					FadeToExit.Start();
					
					Globals.StartBlackBehindFade("BlackFadeObjectStart", true, false, -8.5f, 0f, 1f, Layers.MinigameMenu, 1f, 0f);
					
					Admin.SoundCore.StopMusic(true, 0.75f);
					Admin.SoundCore.StopEnvironment(true, 0.75f);
					Admin.SoundCore.StopSweetener(true, 0.75f);
				}
			}
		}
		#endregion
		
		#region VICTORY DISMISS
		// victoryTimer (3 seconds) runs alongside finishedTimer (6 seconds), so the victory panel
		// is dismissed about halfway before the screen fades out.
		if (victoryTimer != null)
		{
			victoryTimer.Update();
			if (victoryTimer.Finished == true)
			{
				// dismiss panel
				UIPanelManager panelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
				panelManager.Dismiss(UIPanelManager.MENU_DIRECTION.Auto);
				
				// Mirrors the overlay fade in CreateFinishedParticle with its two fade values
				// swapped, taking the darkening behind the panel back down.
				Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f, 0.6f, 0f, Layers.Default, 1f, 0f);

				// turn off victory particle
				ParticleEmitter pEmitter = (ParticleEmitter)victoryParticle.GetComponent("ParticleEmitter");
				pEmitter.emit = false;
				
				victoryTimer = null;
			}
		}
		#endregion
	}
	#endregion

	private void CreateLevel()
	{
		// create pieces from file		
		
		bool validPuzzle = false;
		
		string filename = "m6-";
		// Levels are numbered from 1, and PadLeft makes the number two digits, e.g. 1 becomes
		// "m6-01".
		int rand = UnityEngine.Random.Range(1, (NUM_LEVELS + 1));
		
		string levelName;
		levelName = filename + rand.ToString().PadLeft(2, '0');
		
		// Each pass rebuilds the whole board; it repeats only while CheckPathOn reports the fresh
		// board as already solved.
		while (validPuzzle == false)
		{
			listPieces.Clear();

			// create all the pieces
			int lastPieceID = 0;
			for (int j = 0; j < NUM_VERTICAL; j++)
			{
				for (int i = 0; i < NUM_HORIZONTAL; i++)
				{
					// create piece
					Minigame6Piece piece = new Minigame6Piece();
					
					// set array x, y
					piece.ArrayX = i;
					piece.ArrayY = j;
					
					// set rand piece id
					piece.PieceID = UnityEngine.Random.Range(4, 9); // 4-8
					// Redraws until the ID differs from the previous piece's, and lastPieceID
					// carries across rows, so no two consecutive pieces in row-major order share a
					// random ID.
					while (lastPieceID == piece.PieceID)
					{
						piece.PieceID = UnityEngine.Random.Range(4, 9);
					}
					lastPieceID = piece.PieceID;
 
					// random rotation
					piece.SetRandomRotation();

					listPieces.Add(piece);
				}
			}
			
			// open level
			OpenLevel(levelName);

			if (CheckPathOn() == true)
			{
				// solved but not visible, because piece is on before it is paint (is paint in LateUpdate call)				
				validPuzzle = false;
			}
			else
			{
				// not solved and blank
				validPuzzle = true;
			}
		}
		
		// set pieces x, y on screen
		foreach (Minigame6Piece piece in listPieces)
		{
			// Columns grow to the right from START_X; rows are measured down from START_Y and then
			// subtracted from 600, flipping the vertical axis before the conversion to world
			// space.
			piece.X = START_X + (piece.ArrayX * Minigame6Piece.WIDTH);
			piece.Y = 600f - (START_Y + (piece.ArrayY * Minigame6Piece.HEIGHT));
			Vector3 thePos = Globals.GetScreenToWorldPoint(piece.X, piece.Y, 3.5f, 0.5f, 0.78f, true);

			// instantiate
			switch (piece.PieceID)
			{
				case Minigame6Piece.PIECE_PATH1:
					CreateLevelFunction(piece, "01", thePos, PrefabM601, PrefabM601On);
					break;
					
				case Minigame6Piece.PIECE_PATH2:
					CreateLevelFunction(piece, "02", thePos, PrefabM602, PrefabM602On);
					break;
					
				case Minigame6Piece.PIECE_PATH3:
					CreateLevelFunction(piece, "03", thePos, PrefabM603, PrefabM603On);
					break;
					
				case Minigame6Piece.PIECE_PATH4:
					CreateLevelFunction(piece, "04", thePos, PrefabM604, PrefabM604On);
					break;
					
				case Minigame6Piece.PIECE_PATH5:
					CreateLevelFunction(piece, "05", thePos, PrefabM605, PrefabM605On);
					break;
				
				case Minigame6Piece.PIECE_SOLDIER:
					// Soldier
					CreateLevelFunction(piece, "Soldier", thePos, PrefabM6Soldier, PrefabM6SoldierOn);
					break;
					
				case Minigame6Piece.PIECE_EXIT:
					// NextToExit
					CreateLevelFunction(piece, "NextToExit", thePos, PrefabM6Exit, PrefabM6ExitOn);
					break;
					
				case Minigame6Piece.PIECE_START:
					// Start
					CreateLevelFunction(piece, "Start", thePos, PrefabM6Start, null);
					break;
			}
			
			piece.SetRotationOnObjects();
		}
		
		// create exit
		if (NextToExitPiece != null)
		{
			ExitPiece = new Minigame6Piece();
			// The exit sits one column past NextToExitPiece, which can be outside the 7-column
			// grid, so GetPiece never returns it and it only lights through the right-side check
			// in CheckPathOn.
			ExitPiece.X = START_X + ((NextToExitPiece.ArrayX + 1) * Minigame6Piece.WIDTH);
			ExitPiece.Y = 600f - (START_Y + (NextToExitPiece.ArrayY * Minigame6Piece.HEIGHT));
			
			Vector3 thePos = Globals.GetScreenToWorldPoint(ExitPiece.X, ExitPiece.Y, 3.5f, 0.5f, 0.78f, true);
			
			CreateLevelFunction(ExitPiece, "Exit", thePos, PrefabM6Exit, PrefabM6ExitOn);
		}

		// The board is flooded once more after the exit exists, so ExitPiece and every game object
		// show the correct lit or unlit state before the intro dialog opens.
		CheckPathOn();
		CheckOnOff();
		
		Admin.ShowDialog("m06-s", false, false, string.Empty, 0f);
	}
	
	private void CreateLevelFunction(Minigame6Piece piece, string textName, Vector3 thePos, GameObject preFabMain, GameObject preFabMainOn)
	{
		if (preFabMain != null)
		{
			piece.gameObject = (GameObject)Instantiate(preFabMain, thePos, Quaternion.identity);
			// Each prefab may carry a child named "TileMO", used as its hover overlay; a prefab
			// without one gets no glow.
			Transform t = piece.gameObject.transform.FindChild("TileMO");
			if (t != null)
			{
				piece.gameObjectMO = t.gameObject;
			}
		}

		if (preFabMainOn != null)
		{
			piece.gameObjectOn = (GameObject)Instantiate(preFabMainOn, thePos, Quaternion.identity);
			Transform t = piece.gameObjectOn.transform.FindChild("TileMO");
			if (t != null)
			{
				piece.gameObjectOnMO = t.gameObject;
			}
		}
		
		if (piece.gameObject != null)
		{
			piece.gameObject.transform.position = thePos;
			piece.gameObject.active = true;
			// Objects are named from grid position and kind, e.g. a soldier at column 3, row 5
			// becomes "M6-35-Soldier", with "MO", "On" and "OnMO" added for the other parts; only
			// the plain object starts active.
			piece.gameObject.name = "M6-" + piece.ArrayX.ToString() + piece.ArrayY.ToString() + "-" + textName;
		}

		if (piece.gameObjectMO != null)
		{
			piece.gameObjectMO.transform.position = thePos;
			piece.gameObjectMO.active = false;
			piece.gameObjectMO.name = "M6-" + piece.ArrayX.ToString() + piece.ArrayY.ToString() + "-" + textName + "MO";
		}

		if (piece.gameObjectOn != null)
		{
			piece.gameObjectOn.transform.position = thePos;
			piece.gameObjectOn.active = false;
			piece.gameObjectOn.name = "M6-" + piece.ArrayX.ToString() + piece.ArrayY.ToString() + "-" + textName + "On";
		}
		
		if (piece.gameObjectOnMO != null)
		{
			piece.gameObjectOnMO.transform.position = thePos;
			piece.gameObjectOnMO.active = false;
			piece.gameObjectOnMO.name = "M6-" + piece.ArrayX.ToString() + piece.ArrayY.ToString() + "-" + textName + "OnMO";
		}
	}
	
	private void OpenLevel(string filename)
	{
		// The level comes from a Resources TextAsset; a missing asset leaves filePath null and
		// stops the load at filePath.bytes.
		TextAsset filePath = (TextAsset)Resources.Load("levels/" + filename);

		using (StreamReader r = new StreamReader(new MemoryStream(filePath.bytes)))
		{
			char[] readChar = new char[2];
			int pieceID = 0;
			int pieceRot = 0;
			int arrayPos = 0;
			for (int j = 0; j < NUM_VERTICAL; j++)
			{
				for (int i = 0; i < NUM_HORIZONTAL; i++)
				{
					Minigame6Piece piece = (Minigame6Piece)listPieces[arrayPos];
					
					// Each cell is two characters: a digit for the piece ID, then either a
					// rotation digit, "S" for the start piece or "E" for the piece next to the
					// exit.
					r.Read(readChar, 0, 2);
					// int.Parse needs a digit here, so any other first character makes the load
					// throw.
					pieceID = int.Parse(readChar[0].ToString());
					
					if (readChar[1].ToString() == "S")
					{
						pieceRot = 0;
						StartPiece = piece;
					}
					else if (readChar[1].ToString() == "E")
					{
						pieceRot = 0;
						NextToExitPiece = piece;
					}
					else
					{
						// Rotation digits map 0 to 0, 1 to 90, 2 to 180 and 3 to 270 degrees; any
						// other number falls to the default and becomes 0. For example, the cell
						// "31" gives ID 3 at 90 degrees.
						pieceRot = int.Parse(readChar[1].ToString());
					}

					// An ID of 0 leaves the random piece untouched, including its rotation, even
					// when the second character was S or E.
					if (pieceID != 0)
					{
						piece.PieceID = pieceID;
						piece.PieceOn = false;
						switch (pieceRot)
						{
							default:
							case 0:
								piece.Rotation = 0;
								break;
								
							case 1:
								piece.Rotation = 90;								
								break;
								
							case 2:
								piece.Rotation = 180;
								break;
								
							case 3:
								piece.Rotation = 270;
								break;
						}
					}
					arrayPos++;
				}
				// After each row of seven cells, two more characters are read and thrown away
				// before the next row starts.
				r.Read(readChar, 0, 2);
			}
		}
	}
	
	/// <summary>
	/// Linear search over all 49 pieces; coordinates outside the grid, such as -1 or 7, return
	/// null, which is how CheckPathOn stops at the edges.
	/// </summary>
	private Minigame6Piece GetPiece(int X, int Y)
	{
		foreach (Minigame6Piece piece in listPieces)
		{
			if (piece.ArrayX == X && piece.ArrayY == Y)
			{
				return piece;
			}
		}
		
		return null;
	}
	
	private bool CheckPathOn()
	{
		ArrayList pathList = new ArrayList();
		
		Minigame6Piece thePiece = null;
		Minigame6Piece theNextPiece = null;
		int thePathPos = 0;
		bool pathToExitFound = false;
		bool foundNextToExitPiece = false;
		bool foundDangerPiece = false;
		
		// Without a start piece nothing is lit or reset, and the board can never count as solved.
		if (StartPiece == null)
		{
			return false;
		}
		
		// turn everything off
		foreach (Minigame6Piece piece in listPieces)
		{
			piece.PieceOn = false;
		}
		
		if (ExitPiece != null)
		{
			ExitPiece.PieceOn = false;
		}
		
		// turn on start
		StartPiece.PieceOn = true;
		pathList.Add(StartPiece);

		// pathList works as a breadth-first queue: thePathPos walks forward while new neighbours
		// are appended, and the Contains checks keep each piece from being queued twice.
		thePiece = (Minigame6Piece)pathList[thePathPos];
		while (thePiece != null)
		{
			// The exit counts as reached only if NextToExitPiece is in the flood and its right
			// side is open, since ExitPiece sits directly to its right.
			if (thePiece == NextToExitPiece)
			{
				foundNextToExitPiece = true;
				
				bool[] openPaths = thePiece.GetOpenPaths();
				if (openPaths[BUTTON_DIRECTION.RIGHT] == true)
				{
					// turn on last piece (not made yet while CreateLevel checks the level)
					pathToExitFound = true;
					if (ExitPiece != null)
					{
						ExitPiece.PieceOn = true;
					}
				}
			}
			
			// this piece is on
			thePiece.PieceOn = true;
			
			// search surrounding pieces and
			// add any found as a possible next path and turn them on
			#region UP
			theNextPiece = GetPiece(thePiece.ArrayX, (thePiece.ArrayY - 1));
			// Each direction is checked in the same order: a soldier neighbour lights and marks
			// danger if this piece opens toward it, an exit-kind neighbour lights and marks the
			// exit side, and otherwise CheckCanLightUp decides whether the neighbour joins the
			// queue. Soldier and exit-kind tiles are never queued, so the flood does not pass
			// through them.
			if (theNextPiece != null && theNextPiece.PieceID == Minigame6Piece.PIECE_SOLDIER)
			{
				// danger
				bool[] openPaths = thePiece.GetOpenPaths();
				if (openPaths[BUTTON_DIRECTION.UP] == true)
				{
					theNextPiece.PieceOn = true;
					foundDangerPiece = true;
				}
			}
			else if (theNextPiece != null && theNextPiece.PieceID == Minigame6Piece.PIECE_EXIT)
			{
				// next to exit
				bool[] openPaths = thePiece.GetOpenPaths();
				if (openPaths[BUTTON_DIRECTION.UP] == true)
				{
					theNextPiece.PieceOn = true;
					foundNextToExitPiece = true;
				}
			}
			else if (theNextPiece != null && thePiece.CheckCanLightUp(BUTTON_DIRECTION.UP, theNextPiece)== true && pathList.Contains(theNextPiece) == false)
			{
				pathList.Add(theNextPiece);
			}
			#endregion

			#region DOWN
			theNextPiece = GetPiece(thePiece.ArrayX, (thePiece.ArrayY + 1));
			if (theNextPiece != null && theNextPiece.PieceID == Minigame6Piece.PIECE_SOLDIER)
			{					
				// danger
				bool[] openPaths = thePiece.GetOpenPaths();
				if (openPaths[BUTTON_DIRECTION.DOWN] == true)
				{
					theNextPiece.PieceOn = true;
					foundDangerPiece = true;
				}
			}
			else if (theNextPiece != null && theNextPiece.PieceID == Minigame6Piece.PIECE_EXIT)
			{
				// next to exit
				bool[] openPaths = thePiece.GetOpenPaths();
				if (openPaths[BUTTON_DIRECTION.DOWN] == true)
				{
					theNextPiece.PieceOn = true;
					foundNextToExitPiece = true;
				}
			}
			else if (theNextPiece != null && thePiece.CheckCanLightUp(BUTTON_DIRECTION.DOWN, theNextPiece)== true && pathList.Contains(theNextPiece) == false)
			{
				pathList.Add(theNextPiece);
			}
			#endregion
			
			#region LEFT
			theNextPiece = GetPiece((thePiece.ArrayX - 1), thePiece.ArrayY);
			if (theNextPiece != null && theNextPiece.PieceID == Minigame6Piece.PIECE_SOLDIER)
			{
				// danger
				bool[] openPaths = thePiece.GetOpenPaths();
				if (openPaths[BUTTON_DIRECTION.LEFT] == true)
				{
					theNextPiece.PieceOn = true;
					foundDangerPiece = true;
				}
			}
			else if (theNextPiece != null && theNextPiece.PieceID == Minigame6Piece.PIECE_EXIT)
			{
				// next to exit
				bool[] openPaths = thePiece.GetOpenPaths();
				if (openPaths[BUTTON_DIRECTION.LEFT] == true)
				{
					theNextPiece.PieceOn = true;
					foundNextToExitPiece = true;
				}
			}
			else if (theNextPiece != null && thePiece.CheckCanLightUp(BUTTON_DIRECTION.LEFT, theNextPiece)== true && pathList.Contains(theNextPiece) == false)
			{
				pathList.Add(theNextPiece);
			}
			#endregion
			
			#region RIGHT
			theNextPiece = GetPiece((thePiece.ArrayX + 1), thePiece.ArrayY);
			if (theNextPiece != null && theNextPiece.PieceID == Minigame6Piece.PIECE_SOLDIER)
			{
				// danger
				bool[] openPaths = thePiece.GetOpenPaths();
				if (openPaths[BUTTON_DIRECTION.RIGHT] == true)
				{
					theNextPiece.PieceOn = true;
					foundDangerPiece = true;
				}
			}
			else if (theNextPiece != null && theNextPiece.PieceID == Minigame6Piece.PIECE_EXIT)
			{
				// next to exit
				bool[] openPaths = thePiece.GetOpenPaths();
				if (openPaths[BUTTON_DIRECTION.RIGHT] == true)
				{
					theNextPiece.PieceOn = true;
					foundNextToExitPiece = true;
				}
			}
			else if (theNextPiece != null && thePiece.CheckCanLightUp(BUTTON_DIRECTION.RIGHT, theNextPiece)== true && pathList.Contains(theNextPiece) == false)
			{
				pathList.Add(theNextPiece);
			}
			#endregion

			// next piece
			thePathPos++;
			// The loop ends once every queued piece has been expanded; at most 49 pieces can be
			// queued.
			if (pathList.Count - 1 >= thePathPos)
			{
				thePiece = (Minigame6Piece)pathList[thePathPos];
			}
			else
			{
				thePiece = null;
			}
		}

		CheckOnOff();
		
		// A win needs the exit reached with no soldier touched, and only before finishing has
		// started; otherwise the call reports false.
		if (foundNextToExitPiece == true && pathToExitFound == true && foundDangerPiece == false && finishedTimer == null)
		{
			CreateFinishedParticle();
			
			return true;
		}
		
		return false;
	}
	
	private void CreateFinishedParticle()
	{
		// Starting finishedTimer here is what makes LogicMinigame ignore further input and lets
		// LogicFinished run the 6-second ending.
		finishedTimer = new Timer(6f);
		finishedTimer.Start();
		
		// disable menu button
		UIButton uiButton = (UIButton)GameObject.Find("ButtonMenu").GetComponent("UIButton");
		uiButton.controlIsEnabled = false;

		// skip button
		GameObject goSkip = GameObject.Find("ButtonSkip");
		if (goSkip != null)
		{
			uiButton = (UIButton)goSkip.GetComponent("UIButton");
			uiButton.controlIsEnabled = false;
		}
		
		// particle
		Vector3 thePos = Globals.GetScreenToWorldPoint(400f, 300f, 2.65f, 0f, 0.78f, true);
		victoryParticle = (GameObject)Instantiate(PrefabParticleMinigameFinished, thePos, Quaternion.identity);
		victoryParticle.layer = Layers.MinigameMenu;
		
		Admin.SoundCore.PlaySound(Admin.SoundCore.SoundPuzzleDone);
		
		// victory panel, should be last thing so my particle effect stays ontop
		GameObject goVictory = GameObject.Find("PanelVictory");
		Globals.SetGameObjectAndChildrenLayer(goVictory.transform, Layers.MinigameMenu);
		
		UIPanelManager panelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
		panelManager.BringIn("PanelVictory");
		
		Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f, 0f, 0.6f, Layers.Default, 1f, 0f);

		// The shorter 3-second timer makes LogicFinished dismiss the victory panel before the fade
		// to exit begins.
		victoryTimer = new Timer(3f);
		victoryTimer.Start();
	}

	private void CheckOnOff()
	{
		// Exactly one of each piece's plain and "On" objects is shown; the hover overlays are left
		// to LogicMinigame.
		foreach (Minigame6Piece piece in listPieces)
		{
			if (piece.PieceOn == true)
			{
				if (piece.gameObject != null)
				{
					piece.gameObject.active = false;
				}
				
				if (piece.gameObjectOn != null)
				{
					piece.gameObjectOn.active = true;
				}
			}
			else
			{
				if (piece.gameObject != null)
				{
					piece.gameObject.active = true;
				}
				
				if (piece.gameObjectOn != null)
				{
					piece.gameObjectOn.active = false;
				}
			}
		}
		
		// ExitPiece is not in listPieces, so its two objects are switched here by the same rule.
		if (ExitPiece != null)
		{
			if (ExitPiece.PieceOn == true)
			{
				if (ExitPiece.gameObject != null)
				{
					ExitPiece.gameObject.active = false;
				}
				
				if (ExitPiece.gameObjectOn != null)
				{
					ExitPiece.gameObjectOn.active = true;
				}
			}
			else
			{
				if (ExitPiece.gameObject != null)
				{
					ExitPiece.gameObject.active = true;
				}
				
				if (ExitPiece.gameObjectOn != null)
				{
					ExitPiece.gameObjectOn.active = false;
				}
			}
		}
	}
	#endregion

	#region BUTTON PRESSES

	private void ButtonSkip()
	{
		UIPanelManager panelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
		
		// Presses are ignored while some panel is open and the puzzle is unfinished, or while a
		// dialog is showing.
		if (finishedTimer == null && panelManager.CurrentPanel != null)
		{
			return;
		}
		
		// if in dialog, ignore
		if (Admin.CurrentGameDialog != null)
		{
			return;
		}
		
		// CompleteMinigame does nothing if the victory sequence is already running.
		CompleteMinigame();
	}
	
	private void ButtonMenu()
	{
		UIPanelManager panelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
		
		if (finishedTimer == null && panelManager.CurrentPanel != null)
		{
			return;
		}
		
		// if in dialog, ignore
		if (Admin.CurrentGameDialog != null)
		{
			return;
		}
		
		// Disabling the menu button prevents a second press while the menu panel is open.
		UIButton uiButton = (UIButton)GameObject.Find("ButtonMenu").GetComponent("UIButton");
		uiButton.controlIsEnabled = false;

		panelManager.BringIn("PanelGameMenu");
		Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f, 0f, 0.6f, Layers.Default, 1f, 0f);
		// Setting IsShowingMenu is what makes LogicMinigame stop reacting to hover and clicks
		// while the menu is open.
		Admin.IsShowingMenu = true;
		
		GameObject goPanel = GameObject.Find("PanelGameMenu");
		Globals.SetGameObjectAndChildrenLayer(goPanel.transform, Layers.MinigameMenu);
	}
	#endregion
}
