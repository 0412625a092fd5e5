using UnityEngine;
using System.Collections;

public class ScreenMinigame2 : MonoBehaviour
{
    #region Constants

    private const int PIECE_WIDTH       = 67;       // Both images used create the pieces are 67x67.
    private const int PIECE_HEIGHT      = 67;
    private const int START_X           = 400;      // The first cell is located at: 400,132.
    private const int START_Y           = 132;
    private const int NUM_HORIZONTAL    = 6;        // Kind of redundant, but will stay for easier changability.
    private const int NUM_VERTICAL      = 6;
    private const int NUM_PIECE_TYPES   = 6;
    private const int NUM_LEVELS        = 1;
    private const float FLY_LENGTH      = 0.5f;

    #endregion

    #region Editor Variables

    public GameObject PrefabPiece1;
    public GameObject PrefabPiece2;
    public GameObject PrefabPiece3;
    public GameObject PrefabPiece4;
    public GameObject PrefabPiece5;
    public GameObject PrefabPiece6;
    public GameObject PrefabLockedCell;
    public GameObject PrefabParticleMinigameFinished;
    public GameObject GoSkipButton;

    #endregion
    
    #region Variables

    private AnimatePosition flyAnimation;               // The animation of when a piece gets dropped, but isn't place in a cell.
    private MiniGame2Piece flyingPiece;                 // The piece used for the animation above.
    private MiniGame2Piece draggingPiece;               // The piece that the player is dragging.
    private MiniGame2Piece mouseOverPiece;              // The piece that the player is hovering the mouse over, set and used in LogicMinigame.
    private MiniGame2Piece mouseOverPieceGlow;          // The piece whose mouse over object is currently shown.

    private ArrayList piecesList = new ArrayList();     // List of all the pieces.
    private ArrayList cellsList = new ArrayList();      // List of all the cells.
    
    private string levelName = string.Empty;            // The level name from the files in Resources/levels/
    private Timer finishedTimer;            // Timer used when the puzzle has been finished (1st)
    private Timer FadeToExit;               // Timer used when the puzzle has been finished (2nd)

    private GameObject victoryParticle;     // Particle effect played after winning.
    private Timer victoryTimer;             // Timer for the above particle effect.

    private string cheatString = string.Empty;
    private Timer SkipPuzzleTimer;          // Started once the intro dialog is closed, the skip button will only appear after this timer is done.

    #endregion
    
    #region Awake, Start, Update

    void OnApplicationQuit() { Globals.Save(false); Globals.OnApplicationQuitCheck(); }
    void Awake()
    {
        Admin.CheckGameStart(Application.loadedLevelName);
        // Everything in the scene is set up only when Admin reports the game start loaded. Start
        // follows the same rule.
        if (Admin.GameStartLoaded)
        {
            Transform parent = GameObject.Find("UIPanelManager").transform;
            GameObject go = null;
            
            // "(Clone)" is removed so later lookups by name, such as
            // GameObject.Find("PanelVictory") and BringIn("PanelGameMenu"), find these instances.
            go = (GameObject)Instantiate(Admin.PrefabPanelCredits); go.transform.parent = parent; go.name = go.name.Replace("(Clone)", string.Empty);
            go = (GameObject)Instantiate(Admin.PrefabPanelOptions); go.transform.parent = parent; go.name = go.name.Replace("(Clone)", string.Empty);
            go = (GameObject)Instantiate(Admin.PrefabPanelHelp); go.transform.parent = parent; go.name = go.name.Replace("(Clone)", string.Empty);            
            go = (GameObject)Instantiate(Admin.PrefabPanelGameMenu); go.transform.parent = parent; go.name = go.name.Replace("(Clone)", string.Empty);
            go = (GameObject)Instantiate(Admin.PrefabPanelVictory); go.transform.parent = parent; go.name = go.name.Replace("(Clone)", string.Empty);

            Globals.CreateMouseCursor(Layers.MinigameMenu);

            Globals.StartBlackBehindFade("BlackFadeObjectStart", false, false, -8.5f, 0f, 1f, Layers.MinigameMenu, 1f, 0f);
            
            Admin.SoundCore.StopEverything();

            System.Collections.Generic.List<string> TempList = new System.Collections.Generic.List<string>();
            TempList.Clear();

            // List of all music files (manually done for now)
            TempList.Add("adventure_forest");
            TempList.Add("adventure_outside_cave");
            TempList.Add("adventure_outside_tower");
            TempList.Add("adventure_secret_room");
            TempList.Add("creepy_inside_house");
            TempList.Add("creepy_inside_ship");
            TempList.Add("creepy_kitchen");
            TempList.Add("creepy_library");
            TempList.Add("creepy_witch_house");
            TempList.Add("mystery_cave");
            TempList.Add("mystery_mask");
            TempList.Add("mystery_museum");
            TempList.Add("mystery_mystical_room");
            TempList.Add("mystery_temple");
            TempList.Add("peaceful_beach");
            TempList.Add("peaceful_captains_cabin");
            TempList.Add("peaceful_docks");
            TempList.Add("peaceful_living_room");
            TempList.Add("peaceful_river");
            TempList.Add("peaceful_ship_deck");
            TempList.Add("pleasant_fountain");
            TempList.Add("pleasant_gate");
            TempList.Add("pleasant_market");
            TempList.Add("pleasant_pirate_bar");
            TempList.Add("really_scary_boathouse");
            TempList.Add("really_scary_ghostship");
            TempList.Add("really_scary_hidden_loft");
            TempList.Add("really_scary_hidden_room");
            TempList.Add("really_scary_prison");
            Admin.SoundCore.PlayMusicList(TempList, false, SoundCore.MUSICLIST_NOTGAME_WAIT);
            
            GoSkipButton.SetActiveRecursively(false);

            Globals.SetLocalizationTextMinigame();
        }
    }

    void Start()
    {
        if (Admin.GameStartLoaded)
        {
            CreateScene();
            Globals.SetAllButtonsClickSound();
        }
    }

    void Update()
    {
        Admin.LogicDebug();
        if (Admin.CurrentGameDialog != null)
        {
            Admin.CurrentGameDialog.Update();
            // CurrentGameDialog is checked again because its Update can close it. The skip timer
            // starts only once per wait, after the player confirms a dialog.
            if (Admin.CurrentGameDialog != null && Admin.CurrentGameDialog.HasPressedOK && SkipPuzzleTimer == null)
            {
                SkipPuzzleTimer = new Timer(60f);
                SkipPuzzleTimer.Start();
            }
            // While any dialog is open, the puzzle, skip timer and finish logic are all paused.
            return;
        }
        if (SkipPuzzleTimer != null)
        {
            SkipPuzzleTimer.Update();
            if (SkipPuzzleTimer.Finished)
            {
                SkipPuzzleTimer = null;
                // The skip button appears 60 s after the intro dialog is confirmed.
                GoSkipButton.SetActiveRecursively(true);
            }
        }
        LogicCheats();
        LogicMinigame();
        LogicFinished();
    }
    
    #endregion

    #region Methods

    // Logic everything to do with creating the scene and getting the pieces in order in the files in Resources/levels/
    private void CreateScene()
    {
        // Cells are added column by column. GetCell searches by ArrayX/ArrayY, so the list order
        // only matters for GetFirstCellWithImageID.
        for (int x = 0; x < NUM_HORIZONTAL; x++)
        {
            for (int y = 0; y < NUM_VERTICAL; y++)
            {
                MiniGame2Cell cell = new MiniGame2Cell();
                // Cell centres are 67 apart, e.g. x = 5 gives 400 + 5 * 67 = 735.
                cell.X = START_X + (x * PIECE_WIDTH);
                cell.Y = START_Y + (y * PIECE_HEIGHT);
                cell.ArrayX = x;
                cell.ArrayY = y;
                cellsList.Add(cell);
            }
        }

        // Random.Range with ints excludes the upper bound, so this picks 1..NUM_LEVELS. With
        // NUM_LEVELS = 1 the name is always "m2-01".
        levelName = "m2-" + Random.Range(1, NUM_LEVELS + 1).ToString().PadLeft(2, '0');
        OpenLevel(levelName);
        
        SetGlowing();

        Admin.ShowDialog("m02-s", false, false, string.Empty, 0f);
    }

    // Read images and position in Resources/levels/ file.
    private void OpenLevel(string filename)
    {
        // The level file is read as two characters per cell, row by row: an image digit followed
        // by a flag, where 'X' marks a piece that starts locked in its solution cell. Two more
        // characters are read after each row of six to skip the row terminator, so every row must
        // end with exactly two characters.
        TextAsset binAsset = (TextAsset)Resources.Load("levels/" + filename);
        using (System.IO.StreamReader sr = new System.IO.StreamReader(new System.IO.MemoryStream(binAsset.bytes)))
        {
            char[] charBuf = new char[2];
            float x = 60f;
            float y = 75f;
            int ID = 1;
            for (int i = 0; i < NUM_VERTICAL; i++)
            {
                for (int j = 0; j < NUM_HORIZONTAL; j++)
                {
                    MiniGame2Piece piece = new MiniGame2Piece();
                    // Row index i is the solution Y and column j the solution X, so the file
                    // layout matches the board layout.
                    piece.SolutionArrayX = j;
                    piece.SolutionArrayY = i;
                    sr.Read(charBuf, 0, 2);
                    if (charBuf[1] == 'X')
                    {
                        MiniGame2Cell cell = GetCell(j, i);
                        if (cell != null)
                        {
                            piece.ID = ID;
                            piece.StartX = cell.X;
                            piece.StartY = cell.Y;
                            piece.X = cell.X;
                            piece.Y = cell.Y;
                            // The digit must be 1 to 6. The switch below only covers those values,
                            // and SetGlowing indexes arrays of size NUM_PIECE_TYPES + 1 by
                            // ImageID.
                            piece.ImageID = int.Parse(charBuf[0].ToString());
                            piece.IsLocked = true;
                            cell.Piece = piece;
                            cell.PieceID = piece.ID;
                            piecesList.Add(piece);
                        }
                    }
                    else
                    {
                        // Loose pieces are stacked down a tray column starting at 60,75 in steps
                        // of 65. When y reaches 500 a new column starts 75 to the right, so each
                        // column holds 7 pieces (y = 75, 140, ..., 465).
                        piece.ID = ID;
                        piece.ImageID = int.Parse(charBuf[0].ToString());
                        piece.StartX = x;
                        piece.StartY = y;
                        piece.X = piece.StartX;
                        piece.Y = piece.StartY;
                        piecesList.Add(piece);
                        y = y + 65;
                        if (y >= 500f)
                        {
                            x = x + 75f;
                            y = 75;
                        }
                    }

                    switch (piece.ImageID)
                    {
                        case 1: piece.gameObject = (GameObject)Instantiate(PrefabPiece1); break;
                        case 2: piece.gameObject = (GameObject)Instantiate(PrefabPiece2); break;
                        case 3: piece.gameObject = (GameObject)Instantiate(PrefabPiece3); break;
                        case 4: piece.gameObject = (GameObject)Instantiate(PrefabPiece4); break;
                        case 5: piece.gameObject = (GameObject)Instantiate(PrefabPiece5); break;
                        case 6: piece.gameObject = (GameObject)Instantiate(PrefabPiece6); break;
                    }
                    piece.gameObject.transform.position = Globals.GetScreenToWorldPoint(piece.X, piece.Y, 4f, 0f, 0.78f, true);
                    if (piece.IsLocked)
                    {
                        // The lock overlay sits at depth 4.5 against the piece's 4 and is parented
                        // to the piece, so it follows the piece when CompleteMinigame moves it.
                        GameObject goTemp = (GameObject)Instantiate(PrefabLockedCell);
                        goTemp.transform.position = Globals.GetScreenToWorldPoint(piece.X, piece.Y, 4.5f, 0f, 0.78f, true);
                        goTemp.transform.parent = piece.gameObject.transform;
                    }
                    // Every piece prefab must have a child named "MO". It is used as the hover
                    // highlight.
                    piece.moGameObject = piece.gameObject.transform.FindChild("MO").gameObject;

                    // IDs advance for locked pieces too, so they run 1..36 in row-major order and
                    // never use 0, the empty marker of MiniGame2Cell.PieceID.
                    ID++;
                }
                sr.Read(charBuf, 0, 2);
            }
        }
    }

    // Pretty obvious.
    private void CompleteMinigame()
    {
        draggingPiece = null;
        // Any piece flying back is stopped first, or its end handler in LogicMinigame would move
        // it back to the tray afterwards.
        if (flyAnimation != null)
        {
            flyAnimation.End();
            flyAnimation = null;
            flyingPiece = null;
        }
        // Every piece is snapped to its solution cell. With 36 pieces for 36 cells, every cell's
        // previous reference is overwritten.
        foreach (MiniGame2Piece piece in piecesList)
        {
            MiniGame2Cell cell = GetCell(piece.SolutionArrayX, piece.SolutionArrayY);
            if (cell != null)
            {
                cell.Piece = piece;
                cell.PieceID = piece.ID;
                piece.X = cell.X;
                piece.Y = cell.Y;
                piece.gameObject.transform.position = Globals.GetScreenToWorldPoint(piece.X, piece.Y, 4f, 0f, 0.78f, true);
            }
        }
        SetGlowing();
    }

    // Logic the minigame, i.e. dragging, dropping and highlight.
    private void LogicMinigame()
    {
        if (Admin.IsShowingMenu)
            return;

        if (finishedTimer != null)
            return;

        // Update positions
        if (flyAnimation != null)
        {
            // When the flight ends, the logical position is reset to the tray and depth goes from
            // the drag depth 3 back to the resting depth 4.
            if (!flyAnimation.running)
            {
                flyingPiece.X = flyingPiece.StartX;
                flyingPiece.Y = flyingPiece.StartY;
                flyingPiece.gameObject.transform.position = new Vector3(flyingPiece.gameObject.transform.position.x, flyingPiece.gameObject.transform.position.y, 4f);
                flyingPiece = null;
                flyAnimation = null;
            }
        }

        // Logic what piece that is hovered over, dragged, dropped, etc.
        if (draggingPiece != null)
        {
            draggingPiece.gameObject.transform.position = Globals.GetScreenToWorldPoint(Input.mousePosition.x, Input.mousePosition.y, 3f, 0f, 0f, false);
        }

        mouseOverPiece = null;
        
        // A pick-up is handled only while nothing is dragged, and a drop only in the other branch.
        // The click that picks up a piece therefore cannot also drop it in the same frame.
        if(finishedTimer == null)
        {
            if (draggingPiece == null)
            {
                // The loop does not break, so mouseOverPiece ends up as the last hovered piece in
                // list order.
                foreach (MiniGame2Piece piece in piecesList)
                {
                    if (piece.IsMouseOver())
                    {
                        if (Input.GetMouseButtonDown(0) && !piece.IsLocked)
                        {
                            draggingPiece = piece;
                            // A piece taken from the board frees its cell. A piece taken from the
                            // tray has no cell, and the lookup returns null.
                            MiniGame2Cell cell = GetCellWithPiece(draggingPiece.ID);
                            if (cell != null)
                            {
                                cell.Piece = null;
                                cell.PieceID = 0;
                            }
                            SetGlowing();
                            Admin.SoundCore.PlaySound(Admin.SoundCore.SoundPiecePickUp);
                        }
                        mouseOverPiece = piece;
                    }
                }
            }
            else
            {
                foreach (MiniGame2Cell cell in cellsList)
                {
                    // Only an empty cell accepts the piece. Clicking an occupied cell counts as a
                    // miss below.
                    if (cell.Piece == null && cell.IsMouseOver() && Input.GetMouseButtonDown(0))
                    {
                        cell.Piece = draggingPiece;
                        cell.PieceID = draggingPiece.ID;
                        draggingPiece.X = cell.X;
                        draggingPiece.Y = cell.Y;
                        draggingPiece.gameObject.transform.position = Globals.GetScreenToWorldPoint(draggingPiece.X, draggingPiece.Y, 4f, 0f, 0.78f, true);
                        Admin.SoundCore.PlaySound(Admin.SoundCore.SoundPieceLand);
                        draggingPiece = null;
                        SetGlowing();
                        break;
                    }
                }

                // If not dropped in cell, start animating the piece back to start. It's fine to not have an else if - if we have dropped in a cell, we'll never get here.
                if (flyingPiece == null && draggingPiece != null)
                {
                    if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
                    {
                        // The piece flies back to its tray position (StartX/StartY), not to the
                        // cell it was taken from.
                        Vector3 temp = Globals.GetScreenToWorldPoint(draggingPiece.StartX, draggingPiece.StartY, 3f, 0f, 0.78f, true);
                        flyAnimation = AnimatePosition.Do(draggingPiece.gameObject, EZAnimation.ANIM_MODE.FromTo, draggingPiece.gameObject.transform.position, temp, EZAnimation.sinusInOut, FLY_LENGTH, 0, null, null);
                        flyingPiece = draggingPiece;
                        draggingPiece = null;
                        SetGlowing();
                    }
                }
            }
        }
        
        if (mouseOverPiece != null)
        {
            // Locked pieces never get the hover highlight, and only one piece shows it at a time.
            if (mouseOverPieceGlow == null && !mouseOverPiece.IsLocked)
            {
                mouseOverPieceGlow = mouseOverPiece;
                mouseOverPieceGlow.moGameObject.active = true;
            }
        }
        else if (mouseOverPieceGlow != null)
        {
            mouseOverPieceGlow.moGameObject.active = false;
            mouseOverPieceGlow = null;
        }
    }

    // Logic after completing the minigame.
    private void LogicFinished()
    {
        // Checked before finishedTimer so the exit happens the frame after FadeToExit ends.
        if (FadeToExit != null)
        {
            FadeToExit.Update();
            if (FadeToExit.Finished)
            {
                FadeToExit = null;
                Admin.CurrentGameDialog = null;
                EZAnimator.instance.EndAll();
                Admin.NextStoryScreen(false);
                // NextStoryScreen may already have started a level load, in which case a second
                // load is not requested.
                if (!Application.isLoadingLevel)    // No need to prompt for load another scene if we have entered another before this prompt.
                {
                    Globals.LoadGotoScreen("ScreenGame");
                }
            }
        }

        // The puzzle counts as finished when every cell holds a piece with at least one orthogonal
        // neighbour of the same image. Solution positions are not compared, so any grouping that
        // satisfies this wins, and a single empty cell blocks it.
        if (finishedTimer == null)
        {
            bool puzzleFinished = true;
            if (cellsList.Count == 0)
            {
                puzzleFinished = false;
            }
            else
            {
                foreach (MiniGame2Cell cell in cellsList)
                {
                    if (!CanPlacePieceInCell(cell.Piece, cell))
                    {
                        puzzleFinished = false;
                        break;
                    }
                }
            }
            if (draggingPiece != null)
            {
                puzzleFinished = false;
            }

            if (puzzleFinished)
            {
                // Finish timeline: the victory panel and particles show at 0 s, are dismissed when
                // victoryTimer ends at 3 s, the exit fade starts at 6 s and the next screen loads
                // at 7 s.
                finishedTimer = new Timer(6f);
                finishedTimer.Start();

                // Menu and skip input are turned off once finished. LogicMinigame also stops
                // handling pieces while finishedTimer is set.
                UIButton button = (UIButton)GameObject.Find("ButtonMenu").GetComponent("UIButton");
                button.controlIsEnabled = false;
                GameObject goButtonSkip = GameObject.Find("ButtonSkip");
                if (goButtonSkip != null)
                {
                    button = (UIButton)goButtonSkip.GetComponent("UIButton");
                    button.controlIsEnabled = false;
                }

                Vector3 particleSpawn = Globals.GetScreenToWorldPoint(400, 300, 2.65f, 0f, 0.78f, true);
                victoryParticle = (GameObject)Instantiate(PrefabParticleMinigameFinished, particleSpawn, Quaternion.identity);
                victoryParticle.layer = Layers.MinigameMenu;
                Admin.SoundCore.PlaySound(Admin.SoundCore.SoundPuzzleDone);

                GameObject panelVictory = GameObject.Find("PanelVictory");
                Globals.SetGameObjectAndChildrenLayer(panelVictory.transform, Layers.MinigameMenu);
                UIPanelManager pmVictory = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
                pmVictory.BringIn("PanelVictory");
                Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f, 0f, 0.6f, Layers.Default, 1f, 0f);

                victoryTimer = new Timer(3f);
                victoryTimer.Start();
            }
        }
        else
        {
            finishedTimer.Update();
            if (finishedTimer.Finished && FadeToExit == null)
            {
                FadeToExit = new Timer(1f);
                FadeToExit.Start();
                Globals.StartBlackBehindFade("BlackFadeObjectStart", true, false, -8.5f, 0f, 1f, Layers.MinigameMenu, 1f, 0f);

                Admin.SoundCore.StopMusic(true, 0.75f);
                Admin.SoundCore.StopEnvironment(true, 0.75f);
                Admin.SoundCore.StopSweetener(true, 0.75f);
            }
        }

        if (victoryTimer != null)
        {
            victoryTimer.Update();
            if (victoryTimer.Finished)
            {
                UIPanelManager pmVictory = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
                pmVictory.Dismiss(UIPanelManager.MENU_DIRECTION.Forwards);
                Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f, 0.6f, 0f, Layers.Default, 1f, 0f);
                ParticleEmitter emitter = (ParticleEmitter)victoryParticle.GetComponent("ParticleEmitter");
                emitter.emit = false;
                victoryTimer = null;
            }
        }
    }

    // Animate the pieces of every type whose pieces are all in one connected group on the board.
    private void SetGlowing()
    {
        bool[] groupConnected = new bool[NUM_PIECE_TYPES + 1];
        ArrayList[] originalList = new ArrayList[NUM_PIECE_TYPES + 1];
        ArrayList[] workingList = new ArrayList[NUM_PIECE_TYPES + 1];
        for (int i = 1; i < (NUM_PIECE_TYPES + 1); i++)
        {
            groupConnected[i] = true;
            originalList[i] = new ArrayList();
            workingList[i] = new ArrayList();
        }
        
        foreach (MiniGame2Piece piece in piecesList)
        {
            originalList[piece.ImageID].Add(piece);
        }

        for (int i = 1; i < (NUM_PIECE_TYPES + 1); i++)
        {
            ArrayList connections = new ArrayList();
            MiniGame2Cell cell = null;
            MiniGame2Cell connectedCell = null;
            int index = 0;

            // If no piece of this type is on the board, connections holds a single null, the walk
            // is skipped and the reached count stays 0. Such a type then glows only if it has no
            // pieces at all.
            connections.Add(GetFirstCellWithImageID(i));
            cell = (MiniGame2Cell)connections[index];
            while (cell != null)
            {
                // Each cell enters connections at most once because of the Contains checks, so the
                // walk ends after at most 36 cells.
                workingList[i].Add(cell);
                // Check cells up, right, down, left of this cell tho see if we find more pieces of the same kind.
                connectedCell = GetCell(cell.ArrayX, cell.ArrayY - 1);
                if (connectedCell != null && connectedCell.Piece != null && connectedCell.Piece.ImageID == i && !connections.Contains(connectedCell))
                {
                    connections.Add(connectedCell);
                }
                connectedCell = GetCell(cell.ArrayX, cell.ArrayY + 1);
                if (connectedCell != null && connectedCell.Piece != null && connectedCell.Piece.ImageID == i && !connections.Contains(connectedCell))
                {
                    connections.Add(connectedCell);
                }
                connectedCell = GetCell(cell.ArrayX - 1, cell.ArrayY);
                if (connectedCell != null && connectedCell.Piece != null && connectedCell.Piece.ImageID == i && !connections.Contains(connectedCell))
                {
                    connections.Add(connectedCell);
                }
                connectedCell = GetCell(cell.ArrayX + 1, cell.ArrayY);
                if (connectedCell != null && connectedCell.Piece != null && connectedCell.Piece.ImageID == i && !connections.Contains(connectedCell))
                {
                    connections.Add(connectedCell);
                }

                index++;
                if ((connections.Count - 1) >= index)
                {
                    cell = (MiniGame2Cell)connections[index];
                }
                else
                {
                    cell = null;
                }
            }
        }

        for (int i = 1; i < (NUM_PIECE_TYPES + 1); i++)
        {
            // Counts are compared rather than contents, which works because only cells holding
            // this type are ever added to workingList.
            if (originalList[i].Count == workingList[i].Count)
            {
                groupConnected[i] = true;
            }
            else
            {
                groupConnected[i] = false;
            }
        }

        foreach (MiniGame2Piece piece in piecesList)
        {
            // Clears every hover highlight, because SetGlowing runs after a pick-up, drop or
            // fly-back changes which piece is under the mouse.
            piece.moGameObject.active = false;
            if (groupConnected[piece.ImageID])
            {
                PackedSprite ps = (PackedSprite)piece.gameObject.GetComponent("PackedSprite");
                ps.PlayAnim(0);
            }
            else
            {
                PackedSprite ps = (PackedSprite)piece.gameObject.GetComponent("PackedSprite");
                ps.StopAnim();
            }
        }
    }

    // Find out if a specific piece can be placed in specific cell.
    private bool CanPlacePieceInCell(MiniGame2Piece piece, MiniGame2Cell cell)
    {
        MiniGame2Cell cT = null;    // Just a temporary variable to shorten the code.
        if (piece == null) return false;
        if (cell == null) return false;
        cT = GetCell(cell.ArrayX, cell.ArrayY - 1);
        if (cT != null && cT.Piece != null && cT.Piece.ImageID == piece.ImageID) return true;
        cT = GetCell(cell.ArrayX, cell.ArrayY + 1);
        if (cT != null && cT.Piece != null && cT.Piece.ImageID == piece.ImageID) return true;
        cT = GetCell(cell.ArrayX - 1, cell.ArrayY);
        if (cT != null && cT.Piece != null && cT.Piece.ImageID == piece.ImageID) return true;
        cT = GetCell(cell.ArrayX + 1, cell.ArrayY);
        if (cT != null && cT.Piece != null && cT.Piece.ImageID == piece.ImageID) return true;
        return false;
    }

    private MiniGame2Piece GetPiece(int thePieceID)
    {
        foreach (MiniGame2Piece piece in piecesList)
        {
            if (piece.ID == thePieceID) return piece;
        }
        return null;
    }

    private MiniGame2Cell GetCell(int X, int Y)
    {
        foreach (MiniGame2Cell cell in cellsList)
        {
            if (cell.ArrayX == X && cell.ArrayY == Y) return cell;
        }
        return null;
    }

    // Get the cell with a piece with a specific ID. None = null.
    private MiniGame2Cell GetCellWithPiece(int thePieceID)
    {
        foreach (MiniGame2Cell cell in cellsList)
        {
            if (cell.PieceID == thePieceID) return cell;
        }
        return null;
    }

    private MiniGame2Cell GetFirstCellWithImageID(int theImageID)
    {
        foreach (MiniGame2Cell cell in cellsList)
        {
            if (cell.Piece != null && cell.Piece.ImageID == theImageID) return cell;
        }
        return null;
    }

    public void LogicCheats()
    {
        foreach (char letter in Input.inputString) {
            // Add letter to any string you want, or process it right away
            cheatString += letter;
        }
        // Typed input is matched case-insensitively anywhere in the buffer.
        if (cheatString.ToLower().Contains("pirate"))
        {
			cheatString = string.Empty;
            // LogicCheats runs before LogicFinished in Update, so the completed board is detected
            // in the same frame.
            CompleteMinigame();
        }
        if (cheatString.Length >= 20)
        {
            // Once the buffer reaches 20 characters, the last ten are kept. That is enough to hold
            // a partly typed "pirate".
            cheatString = cheatString.Substring(10);    // No need to hold on to cheat string if it hasn't been correct yet, no need hold on to too many characters.
        }
    }

    #endregion
    #region Clicks

    private void ButtonSkip()
    {
        UIPanelManager pm = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
        // Clicks are ignored while a panel is up before the puzzle is finished, and while a dialog
        // is open.
        if (finishedTimer == null && pm.CurrentPanel != null)
            return;
        if (Admin.CurrentGameDialog != null)
            return;

        CompleteMinigame();
    }

    private void ButtonMenu()
    {
        UIPanelManager pm = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
        if (finishedTimer == null && pm.CurrentPanel != null)
            return;
        if (Admin.CurrentGameDialog != null)
            return;

        UIButton button = (UIButton)GameObject.Find("ButtonMenu").GetComponent("UIButton");
        button.controlIsEnabled = false;

        pm.BringIn("PanelGameMenu");
        Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f, 0f, 0.6f, Layers.Default, 1f, 0f);
        // Setting IsShowingMenu stops LogicMinigame from handling pieces while the menu is shown.
        Admin.IsShowingMenu = true;

        GameObject panelGameMenu = GameObject.Find("PanelGameMenu");
        Globals.SetGameObjectAndChildrenLayer(panelGameMenu.transform, Layers.MinigameMenu);
    }

    private void ButtonInstructions()
    {
        UIPanelManager pm = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
        if (finishedTimer == null && pm.CurrentPanel != null)
            return;
        if (Admin.CurrentGameDialog != null)
            return;

        Admin.ShowDialog("m02-h", false, false, string.Empty, 0f);
    }

    #endregion
}

#region MiniGame2Cell Class

public class MiniGame2Cell
{
    #region Constants

    private const float WIDTH = 39f;                // The width of the mouse over surface.
    private const float HEIGHT = 46f;               // The height of the mouse over surface.

    #endregion

    #region Variables

    /// <summary>
    /// Piece IDs start at 1, so 0 can mean empty. PieceID and Piece are always set and cleared
    /// together.
    /// </summary>
    public int PieceID;         // The piece placed in the cell. If 0, there is no piece.
    public MiniGame2Piece Piece;// Same as id, but a reference to the actual piece.
    public float X;             // Just general X position on the screen of the center.
    public float Y;             // Just general Y position on the screen of the center.
    /// <summary>
    /// ArrayX/ArrayY run from 0 to NUM_HORIZONTAL - 1 and 0 to NUM_VERTICAL - 1. Lookups outside
    /// that range return null.
    /// </summary>
    public int ArrayX;          // The position in the x-axis used in combination with cellList.
    public int ArrayY;          // The position in the y-axis used in combination with cellList.

    #endregion

    #region Bool Functions

    // Checks if the mouse is over the cell.
    public bool IsMouseOver()
    {
        Rect rect = new Rect((X - (WIDTH / 2f)) * Globals.SCALE_DOWN,
                                (Y - (HEIGHT / 2f)) * Globals.SCALE_DOWN,
                                WIDTH * Globals.SCALE_DOWN,
                                HEIGHT * Globals.SCALE_DOWN);
        Vector3 mouse = new Vector3(Input.mousePosition.x, Input.mousePosition.y);
        if (rect.Contains(mouse))
            return true;
        return false;
    }

    #endregion
}
#endregion
#region MiniGame2Piece Class

public class MiniGame2Piece
{
    #region Constants

    private const float WIDTH = 39f;                // The width of the mouse over surface.
    private const float HEIGHT = 46f;               // The height of the mouse over surface.

    #endregion

    #region Variables

    public int ID;                      // The ID of the piece.
    public GameObject gameObject;       // Reference to the actual in-game object.
    public GameObject moGameObject;     // Reference to the actual in-game object's mouse over object.
    public int ImageID;                 // The image type of the piece.
    public float X;                     // Just general X position on the screen of the center.
    public float Y;                     // Just general Y position on the screen of the center.
    public float StartX;                // The original X, used when dragging a piece back to its original spot.
    public float StartY;                // The original Y, used when dragging a piece back to its original spot.
    /// <summary>
    /// Locked pieces cannot be picked up and get no hover highlight.
    /// </summary>
    public bool IsLocked;               // Is the piece locked, i.e. it has been placed in the correct spot in the minigame.
    public int SolutionArrayX;          // The ArrayX of the Cell where the piece is supposed to go for the minigame to be completed.
    public int SolutionArrayY;          // The ArrayY of the Cell where the piece is supposed to go for the minigame to be completed.

    #endregion

    #region Bool Functions

    // Checks if the mouse is over the piece.
    public bool IsMouseOver()
    {
        Rect rect = new Rect((X - (WIDTH / 2f)) * Globals.SCALE_DOWN,
                                (Y - (HEIGHT / 2f)) * Globals.SCALE_DOWN,
                                WIDTH * Globals.SCALE_DOWN,
                                HEIGHT * Globals.SCALE_DOWN);
        Vector3 mouse = new Vector3(Input.mousePosition.x, Input.mousePosition.y);
        if (rect.Contains(mouse))
            return true;
        return false;
    }

    #endregion
}
#endregion
