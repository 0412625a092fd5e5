/*
 * Runs a sliding-tile puzzle of eight pieces on nine connected points, with one point left empty.
 * CreateLevel builds the pieces and the adjacency graph and places the starting layout. Each
 * frame, Update ticks any open dialog first, then LogicMinigame handles hover glow, clicks and
 * finished slide animations, and LogicFinished checks the layout and runs the victory and exit
 * timers. A click on a piece next to the empty point tweens it there through that edge's waypoint
 * object, and the two points swap piece IDs only once the tween component is gone. The cheat text
 * and the skip button both snap every piece to its target through CompleteMinigame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScreenMinigame9 : MonoBehaviour {

	public GameObject TempPosition;
    public GameObject PrefabParticleMinigameFinished;

    /// <summary>
    /// Waypoints that each slide curves through, one per edge of the point graph; the digits name
    /// the two point IDs the edge joins.
    /// </summary>
    public GameObject pointBetween12;
    public GameObject pointBetween13;
    public GameObject pointBetween14;
    public GameObject pointBetween23;
    public GameObject pointBetween25;
    public GameObject pointBetween34;
    public GameObject pointBetween35;
    public GameObject pointBetween36;
    public GameObject pointBetween47;
    public GameObject pointBetween58;
    public GameObject pointBetween67;
    public GameObject pointBetween68;
    public GameObject pointBetween69;
    public GameObject pointBetween79;
    public GameObject pointBetween89;

    /// <summary>
    /// Hidden in Awake and shown only after SkipPuzzleTimer runs out.
    /// </summary>
    public GameObject GoSkipButton;
	
	#region Start and Update

    /// <summary>
    /// Points and pieces are looked up by a linear search on ID in GetPoint and GetPiece, so list
    /// order only matters for hover priority and layout placement.
    /// </summary>
    private ArrayList listPoints = new ArrayList();
    private ArrayList listPieces = new ArrayList();

    /// <summary>
    /// Set together when a slide starts; LogicMinigame moves the piece ID from start to end once
    /// the slide's tween ends.
    /// </summary>
    private Minigame9Point moveEndPoint;
    private Minigame9Point moveStartPoint;
    /// <summary>
    /// mouseOverObject is rebuilt every frame; mouseOverObjectGlow remembers which point's piece
    /// currently has its TileMO highlight on, so it can be turned off later.
    /// </summary>
    private Minigame9Point mouseOverObject;
    private Minigame9Point mouseOverObjectGlow;
    /// <summary>
    /// Non-null only while a piece is sliding, which blocks new clicks and hover glow.
    /// </summary>
    private GameObject movingObject;

    /// <summary>
    /// finishedTimer runs from solving until the exit fade, FadeToExit until the scene change, and
    /// SkipPuzzleTimer from the intro dialog's OK until the skip button appears.
    /// </summary>
    private Timer finishedTimer;
    private Timer FadeToExit;
    private Timer SkipPuzzleTimer;

    private Timer victoryTimer;
    private GameObject victoryParticle;

    void OnApplicationQuit() {
        Globals.Save();
        Globals.OnApplicationQuitCheck();
    }

	void Awake() {
        // All scene setup is skipped unless Admin reports the game start as loaded; Start and
        // CreateLevel are gated by the same flag.
        Admin.CheckGameStart(Application.loadedLevelName);
        if (Admin.GameStartLoaded) {
            Transform theManager = GameObject.Find("UIPanelManager").transform;

            GameObject newPanelGO = null;
            // Each panel prefab is cloned under UIPanelManager, and the "(Clone)" suffix is
            // removed so later GameObject.Find calls and BringIn can use the plain names, such as
            // "PanelVictory".
            newPanelGO = (GameObject)GameObject.Instantiate(Admin.PrefabPanelCredits);
            newPanelGO.transform.parent = theManager;
            newPanelGO.name = newPanelGO.name.Replace("(Clone)", "");

            newPanelGO = (GameObject)GameObject.Instantiate(Admin.PrefabPanelOptions);
            newPanelGO.transform.parent = theManager;
            newPanelGO.name = newPanelGO.name.Replace("(Clone)", "");

            newPanelGO = (GameObject)GameObject.Instantiate(Admin.PrefabPanelHelp);
            newPanelGO.transform.parent = theManager;
            newPanelGO.name = newPanelGO.name.Replace("(Clone)", "");

            newPanelGO = (GameObject)GameObject.Instantiate(Admin.PrefabPanelGameMenu);
            newPanelGO.transform.parent = theManager;
            newPanelGO.name = newPanelGO.name.Replace("(Clone)", "");

            newPanelGO = (GameObject)GameObject.Instantiate(Admin.PrefabPanelVictory);
            newPanelGO.transform.parent = theManager;
            newPanelGO.name = newPanelGO.name.Replace("(Clone)", "");

            Globals.CreateMouseCursor(Layers.MinigameMenu);
            Globals.StartBlackBehindFade("BlackFadeObjectStart", false, false, -8.5f, 0, 1, Layers.MinigameMenu, 1f, 0f);

            Admin.SoundCore.StopEverything();

            // Background music candidates for this screen, all handed to SoundCore as one list.
            List<string> list = new List<string>();
            list.Clear();
            list.Add("adventure_forest");
            list.Add("adventure_outside_cave");
            list.Add("adventure_outside_tower");
            list.Add("adventure_secret_room");
            list.Add("creepy_inside_house");
            list.Add("creepy_inside_ship");
            list.Add("creepy_kitchen");
            list.Add("creepy_library");
            list.Add("creepy_witch_house");
            list.Add("mystery_cave");
            list.Add("mystery_mask");
            list.Add("mystery_museum");
            list.Add("mystery_mystical_room");
            list.Add("mystery_temple");
            list.Add("peaceful_beach");
            list.Add("peaceful_captains_cabin");
            list.Add("peaceful_docks");
            list.Add("peaceful_living_room");
            list.Add("peaceful_river");
            list.Add("peaceful_ship_deck");
            list.Add("pleasant_fountain");
            list.Add("pleasant_gate");
            list.Add("pleasant_market");
            list.Add("pleasant_pirate_bar");
            list.Add("really_scary_boathouse");
            list.Add("really_scary_ghostship");
            list.Add("really_scary_hidden_loft");
            list.Add("really_scary_hidden_room");
            list.Add("really_scary_prison");
            Admin.SoundCore.PlayMusicList(list, false, SoundCore.MUSICLIST_NOTGAME_WAIT);

            GoSkipButton.SetActiveRecursively(false);
            Globals.SetLocalizationTextMinigame();
        }
    }

	void Start() {
        if (Admin.GameStartLoaded) {
            CreateLevel();
            Globals.SetAllButtonsClickSound();
        }
	}
	
	void Update() {
        Admin.LogicDebug();

        // While a dialog is open, only the dialog is updated and the rest of the frame is skipped,
        // so the puzzle cannot be played behind it.
        if (Admin.CurrentGameDialog != null) {
            Admin.CurrentGameDialog.Update();
            // The null check is repeated because the dialog's own Update can clear
            // Admin.CurrentGameDialog. The SkipPuzzleTimer null check makes the timer start only
            // once, on the first frame OK is seen.
            if (Admin.CurrentGameDialog != null && Admin.CurrentGameDialog.HasPressedOK && SkipPuzzleTimer == null) {
                SkipPuzzleTimer = new Timer(1 * 60.0f); // start the timer
                SkipPuzzleTimer.Start();
            }
            return;
        } else {
            // The skip countdown only advances once no dialog is open.
            if (SkipPuzzleTimer != null) {
                SkipPuzzleTimer.Update();
                if (SkipPuzzleTimer.Finished) {
                    SkipPuzzleTimer = null;
                    GoSkipButton.SetActiveRecursively(true);
                }
            }
        }

        // The cheat runs before the puzzle logic so a completed layout is seen by LogicFinished in
        // the same frame.
        LogicCheats();
        LogicMinigame();

        LogicFinished();
	}

    void OnDrawGizmos() {
    }
	
    #endregion
	
	#region Logic
	
	public void LogicCheats() {
		// Typed characters from this frame are added to cheatString, which persists across frames.
		string theInput = Input.inputString; 

        char theCharacter;

		for (int i = 0; i < theInput.Length; i ++) {
			theCharacter = theInput[i];
			cheatString = cheatString + theCharacter;
		}
		
		// Typing "pirate" in any letter case, even across several frames, solves the puzzle at
		// once.
		if (cheatString.ToLower().Contains("pirate")) {
			cheatString = string.Empty;
            CompleteMinigame();
		}
		// Keeps the buffer short: at 20 characters the first 10 are dropped, leaving the last 10,
		// so a partly typed word survives the trim.
		if (cheatString.Length >= 20) {
			cheatString = cheatString.Substring(10);	
		}
	}
	
    /// <summary>
    /// Stops any running slide by removing its iTween component and clearing movingObject. Each
    /// point's state is then set to its target, and each piece is moved to the point whose
    /// CorrectID names it.
    /// </summary>
    private void CompleteMinigame() {
        if (movingObject != null) {
            Destroy(movingObject.GetComponent("iTween"));
            movingObject = null;
        }
        foreach (Minigame9Point MP in listPoints) {
            MP.CurrentPieceID = MP.CorrectID;
            if (MP.CorrectID != 0) {
                Minigame9Piece P = GetPiece(MP.CorrectID);
                // Point coordinates use a 600-high layout with Y measured from the top, so Y is
                // flipped before the screen-to-world conversion.
                Vector3 pos = Globals.GetScreenToWorldPoint(MP.X, 600 - MP.Y, 3f, 0f, 0.78f, true);
                P.gameObject.transform.position = pos;
            } else {
                MP.CurrentPieceID = 0;
            }
        }
    }
    
    string cheatString = "";
	void LogicMinigame() {
        // Input is ignored while the game menu is open or once the puzzle is solved.
        if (Admin.IsShowingMenu) {
            return;
        }

        if (finishedTimer != null) {
            return;
        }

        // A slide is over when iTween has removed its component from the piece. Only then does the
        // start point's piece ID move to the end point, and the start point become the empty one.
        if (movingObject != null) {
            iTween iT = (iTween)movingObject.GetComponent("iTween");
            if (iT == null) {
                PackedSprite PS = (PackedSprite)movingObject.GetComponent("PackedSprite");
                PS.StopAnim();
                movingObject = null;
                moveEndPoint.CurrentPieceID = moveStartPoint.CurrentPieceID;
                moveStartPoint.CurrentPieceID = 0;
                moveEndPoint = null;
            }
        }
    
        // Hover is recomputed each frame, and no point counts as hovered while a piece is sliding.
        mouseOverObject = null;
        foreach(Minigame9Point MP in listPoints) {
            if (MP.IsMouseOver() && movingObject == null) {

                // remove glow effect
                if (mouseOverObjectGlow != null) {
                    Minigame9Piece ThePiece = GetPiece(mouseOverObjectGlow.CurrentPieceID);
                    if (ThePiece != null && ThePiece.gameObjectMO != null) {
                        ThePiece.gameObjectMO.active = false;
                    }
                    mouseOverObjectGlow = null;
                }

                mouseOverObject = MP;

                // A click on an empty point does nothing, because CurrentPieceID 0 matches no
                // piece. A click on a piece with no free neighbor also does nothing.
                if (Input.GetMouseButtonDown(0) && movingObject == null && mouseOverObject.CurrentPieceID != 0) {
                    Minigame9Point newP = null;
                    newP = GetFreeNeighborPoint(mouseOverObject);
                    if (newP != null) {
                        moveEndPoint = newP;
                        moveStartPoint = mouseOverObject;
                        
                        Minigame9Piece PieceStart = GetPiece(moveStartPoint.CurrentPieceID);
                        Vector3 theStart = new Vector3(PieceStart.gameObject.transform.position.x, PieceStart.gameObject.transform.position.y, 0f);
                        // The tween starts from the piece's current X and Y with Z 0 and ends at
                        // the empty point's world position.
                        Vector3 theEnd = Globals.GetScreenToWorldPoint(moveEndPoint.X, 600 - moveEndPoint.Y, 3f, 0f, 0.78f, true);

                        PieceStart.gameObjectMO.active = false;

                        mouseOverObject = null;
                        // Clearing mouseOverObject first means the glow block after the loop
                        // removes the highlight instead of turning it back on.
                        MoveAnimation(moveStartPoint.ID, moveEndPoint.ID, PieceStart.gameObject, theStart, theEnd);
                        PackedSprite PS = (PackedSprite)PieceStart.gameObject.GetComponent("PackedSprite");
                        PS.PlayAnim(0);
                        Admin.SoundCore.PlaySound(Admin.SoundCore.SoundRotateWheel);
                    }
                }
            }
        }

        // GetPiece returns null for an empty point, so hovering it shows no glow.
        if (mouseOverObject != null) {
            if (mouseOverObjectGlow == null) {
                mouseOverObjectGlow = mouseOverObject;
                Minigame9Piece ThePiece = GetPiece(mouseOverObjectGlow.CurrentPieceID);
                if (ThePiece != null) {
                    if (ThePiece.gameObjectMO != null) {
                        ThePiece.gameObjectMO.active = false;
                    }

                    ThePiece.gameObjectMO.active = true;
                    PackedSprite PS = (PackedSprite)ThePiece.gameObjectMO.GetComponent("PackedSprite");
                    PS.SetColor(new Color(1f, 1f, 1f, 1f));
                }
            }
        } else {
            // With nothing hovered, the highlight on the last hovered piece is turned off.
            if (mouseOverObjectGlow != null) {
                Minigame9Piece ThePiece = GetPiece(mouseOverObjectGlow.CurrentPieceID);
                if (ThePiece != null && ThePiece.gameObjectMO != null) {
                    ThePiece.gameObjectMO.active = false;
                }
                mouseOverObjectGlow = null;
            }
        }
	}
	
	void LogicFinished() {
        // Runs after the post-victory fade. It clears the dialog, ends all EZAnimator animations
        // and moves the story on, then loads ScreenGame only if no level load has already been
        // started.
        if (FadeToExit != null) {
            FadeToExit.Update();
            if (FadeToExit.Finished) {
                FadeToExit = null;
                Admin.CurrentGameDialog = null;

                // go to next story screen
                EZAnimator.instance.EndAll();
                Admin.NextStoryScreen(false);
                if (!Application.isLoadingLevel) {
                    Globals.LoadGotoScreen("ScreenGame");
                }

            }
        }

        // if not finished
        if (finishedTimer == null) {
            // Empty points are skipped, so the puzzle is solved when every occupied point holds
            // its CorrectID. Point 6 has CorrectID 0, so any piece resting there blocks the win.
            // An empty list counts as not solved, so nothing is checked before CreateLevel has
            // run.
            bool finished = true;

            if (listPoints.Count == 0) {
                finished = false;
            } else {
                foreach (Minigame9Point p in listPoints) {
                    if (p.CurrentPieceID != 0) {
                        if (p.CurrentPieceID != p.CorrectID) {
                            finished = false;
                            break;
                        }
                    }
                }
            }
            
            if (finished) {

                // Creating finishedTimer also stops LogicMinigame and keeps this branch from
                // firing again.
                finishedTimer = new Timer(6f); // start the timer
                finishedTimer.Start();

                // turn off the hud
                UIButton B = (UIButton)GameObject.Find("ButtonMenu").GetComponent("UIButton");
                B.controlIsEnabled = false;
                GameObject tempskip = GameObject.Find("ButtonSkip");
                if (tempskip != null) {
                    B = (UIButton)tempskip.GetComponent("UIButton");
                    B.controlIsEnabled = false;
                }

                // Screen point 400, 300 is the centre of the 800 by 600 layout used for point
                // coordinates.
                Vector3 newpos = Globals.GetScreenToWorldPoint(400f, 300f, 2.65f, 0, 0.78f, true);
                victoryParticle = (GameObject)GameObject.Instantiate(PrefabParticleMinigameFinished, newpos, Quaternion.identity);
                victoryParticle.layer = Layers.MinigameMenu;

                Admin.SoundCore.PlaySound(Admin.SoundCore.SoundPuzzleDone);

                GameObject PanelVictory = GameObject.Find("PanelVictory");
                Globals.SetGameObjectAndChildrenLayer(PanelVictory.transform, Layers.MinigameMenu);
                UIPanelManager theManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
                theManager.BringIn("PanelVictory");
                Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f, 0, 0.6f, Layers.Default, 1f, 0f);

                // start simple timer to start panel
                victoryTimer = new Timer(3f); // start the timer
                victoryTimer.Start();

            }
        } else {
            finishedTimer.Update();
            // The FadeToExit null check keeps the fade and sound stops from being started again on
            // later frames while the 1-long exit timer runs.
            if (finishedTimer.Finished) {
                if (FadeToExit == null) {
                    FadeToExit = new Timer(1f);
                    FadeToExit.Start();
                    Globals.StartBlackBehindFade("BlackFadeObjectStart", true, false, -8.5f, 0, 1, Layers.MinigameMenu, 1f, 0f);
                    Admin.SoundCore.StopMusic (true, 0.75f);
                    Admin.SoundCore.StopEnvironment (true, 0.75f);
                    Admin.SoundCore.StopSweetener (true, 0.75f);
                }
            }
        }

        if (victoryTimer != null) {
            victoryTimer.Update();
            if (victoryTimer.Finished) {

                UIPanelManager theManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
                theManager.Dismiss();
                Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f, 0.6f, 0, Layers.Default, 1f, 0f);
                // The particle object is kept; emission is switched off so existing particles can
                // finish instead of vanishing.
                ParticleEmitter PEMT = (ParticleEmitter)victoryParticle.GetComponent("ParticleEmitter");
                PEMT.emit = false;

                victoryTimer = null;
            }
        }
    }
	
    #endregion

	#region Level
	
    private void CreateLevel() {

        // create pieces
        listPieces.Clear();
        // Pieces 1 to 8 are bound to scene objects named "M9-01" to "M9-08" (the number padded to
        // two digits). Each needs a child "TileMO", used as the hover glow and hidden here.
        for (int i = 1; i <= 8; i++) {
            Minigame9Piece P = new Minigame9Piece();
            P.ID = i;
            P.gameObject = GameObject.Find("M9-" + i.ToString().PadLeft(2, '0'));
            P.gameObjectMO = P.gameObject.transform.FindChild("TileMO").gameObject;
            P.gameObjectMO.active = false;
            listPieces.Add(P);
        }


        Minigame9Point MP = null;
        int curID = 1;

        // Each point gets a layout position, the piece it starts with (CurrentPieceID), the piece
        // that belongs there (CorrectID) and neighbor IDs as strings. The starting pieces
        // 5,1,8,4,6,0,2,7,3 use each of 1 to 8 once, leaving point 6 empty.
        MP = new Minigame9Point();
        MP.ID = curID;
        MP.CorrectID = 3;
        MP.X = 298;
        MP.Y = 141;
        MP.CurrentPieceID = 5;
        MP.NeighborPoints.Clear();
        MP.NeighborPoints.Add("2");
        MP.NeighborPoints.Add("3");
        MP.NeighborPoints.Add("4");
        listPoints.Add(MP);
        curID++;

        MP = new Minigame9Point();
        MP.ID = curID;
        MP.CorrectID = 4;
        MP.X = 509;
        MP.Y = 141;
        MP.CurrentPieceID = 1;
        MP.NeighborPoints.Clear();
        MP.NeighborPoints.Add("1");
        MP.NeighborPoints.Add("3");
        MP.NeighborPoints.Add("5");
        listPoints.Add(MP);
        curID++;

        MP = new Minigame9Point();
        MP.ID = curID;
        MP.CorrectID = 7;
        MP.X = 403;
        MP.Y = 225;
        MP.CurrentPieceID = 8;
        MP.NeighborPoints.Clear();
        MP.NeighborPoints.Add("1");
        MP.NeighborPoints.Add("2");
        MP.NeighborPoints.Add("4");
        MP.NeighborPoints.Add("5");
        MP.NeighborPoints.Add("6");
        listPoints.Add(MP);
        curID++;

        MP = new Minigame9Point();
        MP.ID = curID;
        MP.CorrectID = 6;
        MP.X = 215;
        MP.Y = 274;
        MP.CurrentPieceID = 4;
        MP.NeighborPoints.Clear();
        MP.NeighborPoints.Add("1");
        MP.NeighborPoints.Add("3");
        MP.NeighborPoints.Add("7");
        listPoints.Add(MP);
        curID++;

        MP = new Minigame9Point();
        MP.ID = curID;
        MP.CorrectID = 8;
        MP.X = 593;
        MP.Y = 274;
        MP.CurrentPieceID = 6;
        MP.NeighborPoints.Clear();
        MP.NeighborPoints.Add("2");
        MP.NeighborPoints.Add("3");
        MP.NeighborPoints.Add("8");
        listPoints.Add(MP);
        curID++;

        MP = new Minigame9Point();
        MP.ID = curID;
        // Point 6 is the only point with CorrectID 0, so in the solved layout it is the empty one.
        MP.CorrectID = 0;
        MP.X = 403;
        MP.Y = 357;
        MP.CurrentPieceID = 0;
        MP.NeighborPoints.Clear();
        MP.NeighborPoints.Add("3");
        MP.NeighborPoints.Add("7");
        MP.NeighborPoints.Add("8");
        MP.NeighborPoints.Add("9");
        listPoints.Add(MP);
        curID++;

        MP = new Minigame9Point();
        MP.ID = curID;
        MP.CorrectID = 1;
        MP.X = 258;
        MP.Y = 425;
        MP.CurrentPieceID = 2;
        MP.NeighborPoints.Clear();
        MP.NeighborPoints.Add("4");
        MP.NeighborPoints.Add("6");
        MP.NeighborPoints.Add("9");
        listPoints.Add(MP);
        curID++;

        MP = new Minigame9Point();
        MP.ID = curID;
        MP.CorrectID = 5;
        MP.X = 550;
        MP.Y = 425;
        MP.CurrentPieceID = 7;
        MP.NeighborPoints.Clear();
        MP.NeighborPoints.Add("5");
        MP.NeighborPoints.Add("6");
        MP.NeighborPoints.Add("9");
        listPoints.Add(MP);
        curID++;

        MP = new Minigame9Point();
        MP.ID = curID;
        MP.CorrectID = 2;
        MP.X = 403;
        MP.Y = 493;
        MP.CurrentPieceID = 3;
        MP.NeighborPoints.Clear();
        MP.NeighborPoints.Add("6");
        MP.NeighborPoints.Add("7");
        MP.NeighborPoints.Add("8");
        listPoints.Add(MP);
        curID++;



        // Places each starting piece on its point; the empty point places nothing.
        foreach (Minigame9Point p in listPoints) {
            if (p.CurrentPieceID != 0) {
                Minigame9Piece P = GetPiece(p.CurrentPieceID);
                Vector3 newpos = Globals.GetScreenToWorldPoint(p.X, 600 - p.Y, 3f, 0f, 0.78f, true);
                P.gameObject.transform.position = newpos;
            }
        }

        // Shows the intro dialog; pressing its OK starts the skip countdown in Update.
        Admin.ShowDialog("m09-s", false, false, "", 0.0f);
    }

    /// <summary>
    /// Tries every edge of the graph, and only the entry matching the two point IDs, in either
    /// direction, starts the tween. Each neighbor pair listed in CreateLevel has exactly one entry
    /// here. A pair with no entry would leave movingObject null, so the slide would never complete.
    /// </summary>
    private void MoveAnimation(int fromID, int toID, GameObject go, Vector3 fromPos, Vector3 toPos) {
        MoveAnimationFunction(1, 2, pointBetween12, fromID, toID, go, fromPos, toPos);
        MoveAnimationFunction(1, 3, pointBetween13, fromID, toID, go, fromPos, toPos);
        MoveAnimationFunction(1, 4, pointBetween14, fromID, toID, go, fromPos, toPos);
        MoveAnimationFunction(2, 3, pointBetween23, fromID, toID, go, fromPos, toPos);
        MoveAnimationFunction(2, 5, pointBetween25, fromID, toID, go, fromPos, toPos);
        MoveAnimationFunction(3, 4, pointBetween34, fromID, toID, go, fromPos, toPos);
        MoveAnimationFunction(3, 5, pointBetween35, fromID, toID, go, fromPos, toPos);
        MoveAnimationFunction(3, 6, pointBetween36, fromID, toID, go, fromPos, toPos);
        MoveAnimationFunction(4, 7, pointBetween47, fromID, toID, go, fromPos, toPos);
        MoveAnimationFunction(5, 8, pointBetween58, fromID, toID, go, fromPos, toPos);
        MoveAnimationFunction(6, 7, pointBetween67, fromID, toID, go, fromPos, toPos);
        MoveAnimationFunction(6, 8, pointBetween68, fromID, toID, go, fromPos, toPos);
        MoveAnimationFunction(6, 9, pointBetween69, fromID, toID, go, fromPos, toPos);
        MoveAnimationFunction(7, 9, pointBetween79, fromID, toID, go, fromPos, toPos);
        MoveAnimationFunction(8, 9, pointBetween89, fromID, toID, go, fromPos, toPos);
    }

    private void MoveAnimationFunction(int checkFromID, int checkToID, 
                                       GameObject pointBetween, 
                                       int fromID, int toID, GameObject go, 
                                       Vector3 fromPos, Vector3 toPos) {
        // For example, a slide from point 5 to point 2 matches the 2,5 entry through its reversed
        // check and curves through pointBetween25.
        if ((fromID == checkFromID && toID == checkToID) ||
            (fromID == checkToID && toID == checkFromID)) {
            iTween.MoveTo(go, iTween.Hash(
                "easetype", iTween.EaseType.easeInOutSine,
                "path", new Vector3[] { 
                    pointBetween.transform.position,
                    toPos
                },
                "time", (.75f / Time.timeScale)
                ));
            // LogicMinigame polls this object's iTween component to know when the slide is over.
            movingObject = go;
        }
    }

    /// <summary>
    /// Returns the first neighbor, in NeighborPoints order, that holds no piece. With eight pieces
    /// on nine points there is one empty point, so this is either that point or null.
    /// </summary>
    private Minigame9Point GetFreeNeighborPoint(Minigame9Point CheckPoint) {
        if (CheckPoint == null) {
            return null;
        }

        Minigame9Point MP = null;
        foreach (string s in CheckPoint.NeighborPoints) {
            MP = GetPoint(int.Parse(s));
            if (MP != null && MP.CurrentPieceID == 0) {
                return MP;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns null for any ID not in the list, including 0, which callers use to mean "no piece".
    /// </summary>
    private Minigame9Piece GetPiece(int theID) {
        foreach (Minigame9Piece P in listPieces) {
            if (P.ID == theID) {
                return P;
            }
        }
        return null;
    }

    private Minigame9Point GetPoint(int theID) {
        foreach (Minigame9Point MP in listPoints) {
            if (MP.ID == theID) {
                return MP;
            }
        }
        return null;
    }

    #endregion
    
    #region Buttons

    /// <summary>
    /// Ignored while an unsolved puzzle has a panel up, and while any dialog is open. Otherwise it
    /// solves the puzzle at once.
    /// </summary>
    private void ButtonSkip() {
        UIPanelManager theManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
        if (finishedTimer == null && theManager.CurrentPanel != null) {
            return;
        }

        if (Admin.CurrentGameDialog != null) {
            return;
        }

        CompleteMinigame();
    }

    /// <summary>
    /// Uses the same guards as ButtonSkip, then opens the game menu. Setting Admin.IsShowingMenu
    /// makes LogicMinigame ignore input until it is cleared.
    /// </summary>
    private void ButtonMenu() {
        UIPanelManager theManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
        if (finishedTimer == null && theManager.CurrentPanel != null) {
            return;
        }

        if (Admin.CurrentGameDialog != null) {
            return;
        }

        UIButton B = (UIButton)GameObject.Find("ButtonMenu").GetComponent("UIButton");
        B.controlIsEnabled = false;

        theManager.BringIn("PanelGameMenu");
        Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f, 0f, 0.6f, Layers.Default, 1f, 0f);
        Admin.IsShowingMenu = true;
        
        GameObject PanelGameMenu = GameObject.Find("PanelGameMenu");
        Globals.SetGameObjectAndChildrenLayer(PanelGameMenu.transform, Layers.MinigameMenu);
    }

    #endregion
}

/// <summary>
/// A piece's ID matches the CurrentPieceID and CorrectID values on points. gameObjectMO is its
/// hover glow child.
/// </summary>
public class Minigame9Piece {
    public int ID;
    public GameObject gameObject;
    public GameObject gameObjectMO;
}

/// <summary>
/// One spot in the graph. X and Y are the centre in the 800 by 600 layout with Y from the top, and
/// CurrentPieceID 0 means the spot is empty.
/// </summary>
public class Minigame9Point {
    public const float WIDTH = 50;
    public const float HEIGHT = 50;
    public int ID;
    public int CorrectID;
    public float X;
    public float Y;
    public int CurrentPieceID;
    /// <summary>
    /// Neighbor point IDs are stored as strings and parsed by GetFreeNeighborPoint.
    /// </summary>
    public ArrayList NeighborPoints = new ArrayList();

    public bool IsMouseOver() {
        // Hit box is a 50 by 50 square centred on X and Y, scaled to the screen by
        // Globals.SCALE_DOWN.
        Rect ObjectRect = new Rect((this.X - (WIDTH / 2)) * Globals.SCALE_DOWN, (this.Y - (HEIGHT / 2)) * Globals.SCALE_DOWN, WIDTH * Globals.SCALE_DOWN, HEIGHT * Globals.SCALE_DOWN);
        // Unity gives mouse Y from the bottom, so it is flipped to match the top-down rectangle.
        Vector3 theMousePos = new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
        if (ObjectRect.Contains(theMousePos)) {
            return true;
        }
        return false;
    }
}
