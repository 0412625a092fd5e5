/*
 * Runs a 4x4 puzzle in which clicking an arrow shifts one column or row of box objects cyclically.
 * The puzzle counts as solved once every column holds only pieces whose type equals that column's
 * index. Awake builds the UI panels and starts the music, and Start loads the level text into
 * listPieces and shows the intro dialog. Each Update then runs, in order, the dialog, the skip
 * countdown, the typed cheat, arrow input and the end sequence. Each piece's ArrayX and ArrayY are
 * kept equal to its grid indices, so SetPiecePositions can place every object from the piece
 * alone. Solving starts timers that show a victory panel, bring in the column panels, then fade
 * out and load the next screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ScreenMinigame10 : MonoBehaviour
{
    public GameObject PrefabParticleMinigameFinished;
    public GameObject GoSkipButton;
    /// <summary>
    /// Panels that get a bring-in transition once the victory panel is dismissed.
    /// </summary>
    public GameObject GoColumn1;
    public GameObject GoColumn2;
    public GameObject GoColumn3;
    public GameObject GoColumn4;

    /// <summary>
    /// Screen position of the top-left cell. Column x grows by NEXT_COLUMN_X and row offset by
    /// TILE_HEIGHT, e.g. cell (2,1) gets x 175+2*150-1 = 474 and row offset 245+80 = 325.
    /// </summary>
    private const float START_X = 175f;
    private const float START_Y = 245f;
    private const float NEXT_COLUMN_X = 150f; // 100 width + 50 between tiles
    private const float TILE_WIDTH = 100f; // 400pix /4
    private const float TILE_HEIGHT = 80f; // 300pix /4
    /// <summary>
    /// CreateLevel picks a file from m10-01 up to this count, so with 1 it always loads m10-01.
    /// </summary>
    private const int NUM_LEVELS = 1;
    private const int NUM_HORIZONTAL = 4;
    private const int NUM_VERTICAL = 4;
    /// <summary>
    /// Filled in CreateLevel with sixteen arrows, four per index 1 to 4 (Up, Down, Left, Right);
    /// each one is both a hover highlight and a click target.
    /// </summary>
    private ArrayList listArrows = new ArrayList();

    /// <summary>
    /// Indexed [column, row]. Each piece's ArrayX and ArrayY must equal its indices; MovePieces
    /// keeps this, and CompleteMinigame and SetPiecePositions rely on it.
    /// </summary>
    private Minigame10Piece[,] listPieces;

    /// <summary>
    /// Non-null from the moment the board is solved. It stops arrow input and the solved check, and
    /// when it runs out the exit fade begins.
    /// </summary>
    private Timer finishedTimer;
    private Timer FadeToExit;
    /// <summary>
    /// Started when the intro dialog's OK is pressed; when it runs out the skip button appears.
    /// </summary>
    private Timer SkipPuzzleTimer;
    private Timer victoryTimer;
    private GameObject victoryParticle;

    /// <summary>
    /// Rolling buffer of typed characters that LogicCheats searches for the cheat word.
    /// </summary>
    private string cheatString = string.Empty;
    

    private void OnApplicationQuit()
    {
        Globals.Save(false);
        Globals.OnApplicationQuitCheck();
    }

    private void Awake()
    {
        // Everything below runs only when the game start data is loaded. Start checks the same
        // flag, so without it the screen builds nothing.
        Admin.CheckGameStart(Application.loadedLevelName);
        if (Admin.GameStartLoaded == true)
        {
            Transform panelManager = GameObject.Find("UIPanelManager").transform;
            GameObject go = null; 

            //Create penels
            go = (GameObject) Instantiate(Admin.PrefabPanelCredits);
            go.transform.parent = panelManager;
            // Unity adds a "(Clone)" suffix to instance names; stripping it lets later
            // GameObject.Find calls such as "PanelVictory" and "PanelGameMenu" use the prefab's
            // own name.
            go.name = go.name.Replace("(Clone)", string.Empty);
            go = (GameObject) Instantiate(Admin.PrefabPanelOptions);
            go.transform.parent = panelManager;
            go.name = go.name.Replace("(Clone)", string.Empty);
            go = (GameObject) Instantiate(Admin.PrefabPanelHelp);
            go.transform.parent = panelManager;
            go.name = go.name.Replace("(Clone)", string.Empty);
            go = (GameObject) Instantiate(Admin.PrefabPanelGameMenu);
            go.transform.parent = panelManager;
            go.name = go.name.Replace("(Clone)", string.Empty);
            go = (GameObject) Instantiate(Admin.PrefabPanelVictory);
            go.transform.parent = panelManager;
            go.name = go.name.Replace("(Clone)", string.Empty);

            Globals.CreateMouseCursor(Layers.MinigameMenu);
            Globals.StartBlackBehindFade("BlackFadeObjectStart", false, false, -8.5f,0,1, Layers.MinigameMenu, 1, 0);

            Admin.SoundCore.StopEverything();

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

            // Stays hidden until SkipPuzzleTimer runs out in Update.
            GoSkipButton.SetActiveRecursively(false);

            Globals.SetLocalizationTextMinigame();
        }
    }

    // Use this for initialization
    private void Start()
    {
        if (Admin.GameStartLoaded == true)
        {
            // Runs after Awake, so the panels exist before CreateLevel shows the intro dialog.
            CreateLevel();
            Globals.SetAllButtonsClickSound();
        }
    }

    // Update is called once per frame
    private void Update()
    {
        Admin.LogicDebug();
        // While a dialog is open only the dialog updates; the return keeps arrows, cheats and the
        // solved check idle.
        if (Admin.CurrentGameDialog != null)
        {
            Admin.CurrentGameDialog.Update();
            // Null is checked again because the dialog's own Update may have cleared it. The
            // SkipPuzzleTimer test starts the countdown only once per OK.
            if (Admin.CurrentGameDialog != null && Admin.CurrentGameDialog.HasPressedOK == true && SkipPuzzleTimer == null)
            {
                SkipPuzzleTimer = new Timer(60f);
                SkipPuzzleTimer.Start();
            }
            return;
        }

        if (SkipPuzzleTimer != null)
        {
            SkipPuzzleTimer.Update();
            // Clearing the timer stops further updates, so the button is shown once.
            if (SkipPuzzleTimer.Finished == true)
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
        // Get the input string and loop over it.
        foreach (char c in Input.inputString)
        {
            cheatString += c;
        }

        // Matched case-insensitively anywhere in the buffer, so "PiRaTe" typed among other keys
        // also solves the board. Emptying the buffer makes it fire once.
        if (cheatString.ToLower().Contains("pirate") == true)
        {
            cheatString = string.Empty;
            CompleteMinigame();
        }

        // Once 20 characters pile up, the oldest 10 are dropped, keeping the last 10 so a partly
        // typed word survives.
        if (cheatString.Length >= 20)
        {
            cheatString = cheatString.Substring(10);
        }
    }

    private void CompleteMinigame()
    {
        // Sets type i and ID j in every cell and re-points each cell to the matching Box object,
        // which is the layout LogicFinished treats as solved. ArrayX and ArrayY are left alone
        // because they already equal i and j.
        for (int j = 0; j < NUM_VERTICAL; j++)
        {
            for (int i = 0; i < NUM_HORIZONTAL; i++)
            {
                listPieces[i, j].PieceType = i;
                listPieces[i, j].PieceID = j;
                listPieces[i, j].gameObject = GameObject.Find("Box" + listPieces[i, j].PieceType + listPieces[
                    i, j].PieceID);
            }
        }
        SetPiecePositions();
    }

    #region LOGIC

    private void LogicMinigame()
    {
        // Arrows are ignored while the game menu is open or once the board is solved.
        if (Admin.IsShowingMenu == true || finishedTimer != null)
        {
            return;
        }
        //lock logic
        foreach (GameObject go in listArrows)
        {
            // An arrow is visible only while the mouse is over it, which serves as its highlight.
            if (IsMouseOver(go) == true)
            {
                if (go.active == false)
                {
                    go.active = true;
                }
                if (Input.GetMouseButtonDown(0))
                {
                    string dir = string.Empty;
                    int number = 0;

                    // The checks run in sequence and a later match replaces an earlier one; the
                    // names ArrowUp, ArrowDown, ArrowLeft and ArrowRight each contain only one of
                    // the words.
                    if (go.name.ToLower().Contains("up") == true)
                    {
                        dir = "up";
                    }
                    if (go.name.ToLower().Contains("down") == true)
                    {
                        dir = "down";
                    }
                    if (go.name.ToLower().Contains("left") == true)
                    {
                        dir = "left";
                    }
                    if (go.name.ToLower().Contains("right") == true)
                    {
                        dir = "right";
                    }

                    // The name's last character is the 1-based column or row, e.g. ArrowRight3
                    // shifts row index 2. A name not ending in a digit makes int.Parse throw.
                    number = int.Parse(go.name.Substring(go.name.Length - 1));

                    MovePieces(dir, number - 1);
                    // Moves every piece object to match the new grid.
                    SetPiecePositions();

                    Admin.SoundCore.PlaySound(Admin.SoundCore.SoundRotatePiece);
                }
            }
            else
            {
                if (go.active == true)
                {
                    go.active = false;
                }
            }
        }
    }

    private void LogicFinished()
    {
        // Checked before the solved test, so a FadeToExit created further down is first updated on
        // the next frame.
        if (FadeToExit != null)
        {
            FadeToExit.Update();
            if (FadeToExit.Finished == true)
            {
                FadeToExit = null;
                Admin.CurrentGameDialog = null;
                EZAnimator.instance.EndAll();
                Admin.NextStoryScreen(false);

                // Skips LoadGotoScreen when a level load is already in progress.
                if(Application.isLoadingLevel == false)
                {
                    Globals.LoadGotoScreen("ScreenGame");
                }
            }
        }

        if (finishedTimer == null)
        {
            // Solved means every column i holds only pieces with PieceType i; PieceID is not
            // compared. The break leaves only the inner loop, but finished stays false.
            bool finished = true;
            if (listPieces == null)
            {
                finished = false;
            }
            else
            {
                for (int i = 0; i < NUM_HORIZONTAL; i++)
                {
                    for (int j = 0; j < NUM_VERTICAL; j++)
                    {
                        if (listPieces[i, j].PieceType != i)
                        {
                            finished = false;
                            break;
                        }
                    }
                }
            }

            if (finished == true)
            {
                // Starts the end sequence: after 3 units the victory panel goes, after 13 the exit
                // fade starts, and after its 1 more unit the next screen loads.
                finishedTimer = new Timer(13);
                finishedTimer.Start();

                // Both buttons are disabled so neither can interrupt the ending. The skip button
                // may not be found, hence the null check.
                UIButton btn = (UIButton) GameObject.Find("ButtonMenu").GetComponent("UIButton");
                btn.controlIsEnabled = false;
                GameObject go = GameObject.Find("ButtonSkip");
                if (go != null)
                {
                    btn = (UIButton) go.GetComponent("UIButton");
                    btn.controlIsEnabled = false;
                }

                Vector3 v = Globals.GetScreenToWorldPoint(400,300,2.65f,0,0.78f,true);
                // Spawns the victory particles at screen point (400, 300) on the minigame menu
                // layer.
                victoryParticle = (GameObject) Instantiate(PrefabParticleMinigameFinished, v, Quaternion.identity);
                victoryParticle.layer = Layers.MinigameMenu;

                HideArrows();

                Admin.SoundCore.PlaySound(Admin.SoundCore.SoundPuzzleDone);

                //start victory panel
                GameObject panelVictory = GameObject.Find("PanelVictory");
                Globals.SetGameObjectAndChildrenLayer(panelVictory.transform, Layers.MinigameMenu);
                GameObject panelBackground = panelVictory.transform.FindChild("Background").gameObject;
                GameObject panelText = panelVictory.transform.FindChild("Text").gameObject;
                panelBackground.transform.position = new Vector3(panelBackground.transform.position.x,
                                                                 panelBackground.transform.position.y, -4);
                panelText.transform.position = new Vector3(panelText.transform.position.x,
                                                           panelText.transform.position.y, -5);
                UIPanelManager manager = (UIPanelManager) GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
                manager.BringIn("PanelVictory");
                // Darkens the scene behind the victory panel from 0 to 0.6; the victoryTimer
                // branch reverses this from 0.6 to 0.
                Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f,0,0.6f, Layers.Default, 1f, 0);
                
                victoryTimer = new Timer(3);
                victoryTimer.Start();
            }
        }
        else
        {
            // Advances only after solving. FadeToExit's null test makes the fade and the music
            // stops start only once.
            finishedTimer.Update();

            if (finishedTimer.Finished == true && FadeToExit == null)
            {
                FadeToExit = new Timer(1);
                FadeToExit.Start();

                Globals.StartBlackBehindFade("BlackFadeObjectStart", true, false, -8.5f,0,1, Layers.MinigameMenu, 1, 0);
                Admin.SoundCore.StopMusic(true, 0.75f);
                Admin.SoundCore.StopEnvironment(true, 0.75f);
                Admin.SoundCore.StopSweetener(true, 0.75f);
            }
        }

        // When the victory panel's 3 units end, the panel is dismissed, particles stop emitting,
        // an earthquake sound loops and the four columns and the background play their bring-in
        // transition.
        if (victoryTimer != null)
        {
            victoryTimer.Update();
            if (victoryTimer.Finished == true)
            {
                UIPanelManager manager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
                manager.Dismiss(UIPanelManager.MENU_DIRECTION.Forwards);
                Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f, 0.6f, 0, Layers.Default, 1f, 0);
                ParticleEmitter emitter = (ParticleEmitter) victoryParticle.GetComponent("ParticleEmitter");
                emitter.emit = false;
                victoryTimer = null;

                Admin.SoundCore.SoundEarthquakeDeep.loop = true;
                Admin.SoundCore.PlaySound(Admin.SoundCore.SoundEarthquakeDeep);

                UIPanel panel = (UIPanel) GoColumn1.GetComponent("UIPanel");
                panel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
                panel = (UIPanel)GoColumn2.GetComponent("UIPanel");
                panel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
                panel = (UIPanel)GoColumn3.GetComponent("UIPanel");
                panel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
                panel = (UIPanel)GoColumn4.GetComponent("UIPanel");
                panel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
                panel = (UIPanel)GameObject.Find("PanelBackground").GetComponent("UIPanel");
                panel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
            }
        }
    }

    private bool IsMouseOver(GameObject gameObject)
    {
        // Builds a square around the arrow's screen position in the scaled-up space, converts it
        // back with SCALE_DOWN and tests the mouse; both that position and Input.mousePosition
        // count pixels from the bottom-left.
        Vector3 point = Camera.mainCamera.WorldToScreenPoint(gameObject.transform.position);

        float x1 = (point.x * Globals.SCALE_UP);
        float y1 = (point.y * Globals.SCALE_UP);

        // Integer division gives a half width of 28, so the square is 56 units wide before
        // scaling.
        const float hw = 56 / 2;
        Rect rect = new Rect((x1 - hw) * Globals.SCALE_DOWN, (y1 - hw) * Globals.SCALE_DOWN, (hw + hw) * Globals.SCALE_DOWN, (hw + hw) * Globals.SCALE_DOWN);

        Vector3 v2 = new Vector3(Input.mousePosition.x, Input.mousePosition.y);
        if(rect.Contains(v2) == true)
        {
            return true;
        }
        return false;
    }

    #endregion

    #region OTHER FUNCTIONS

    private void HideArrows()
    {
        foreach (GameObject go in listArrows)
        {
            go.active = false;
        }
    }

    private void CreateLevel()
    {
        //create arrows
        GameObject go = null;
        // Collects ArrowUp1 to ArrowRight4; LogicMinigame reads the direction and index back from
        // these names.
        for (int i = 1; i <= NUM_HORIZONTAL; i++)
        {
            go = GameObject.Find("ArrowUp" + i);
            listArrows.Add(go);
            go = GameObject.Find("ArrowDown" + i);
            listArrows.Add(go);
            go = GameObject.Find("ArrowLeft" + i);
            listArrows.Add(go);
            go = GameObject.Find("ArrowRight" + i);
            listArrows.Add(go);
        }

        HideArrows();

        //choose level
        string level = "m10-" + UnityEngine.Random.Range(1, NUM_LEVELS + 1).ToString().PadLeft(2, '0');

        OpenLevel(level);

        SetPiecePositions();

        // Shows the intro dialog whose OK starts the skip countdown in Update.
        Admin.ShowDialog("m10-s", false, false, string.Empty, 0);
    }

    private void MovePieces(string direction, int number)
    {
        // hw picks a column (0) or a row (1), and updown -1 shifts toward index 0 while 1 shifts
        // toward index 3. An unknown direction leaves updown 0, so nothing moves.
        int hw = 0;
        int updown = 0;

        switch (direction)
        {
            case "up":
                hw = 0;
                updown = -1;
                break;
            case "down":
                hw = 0;
                updown = 1;
                break;
            case "left":
                hw = 1;
                updown = -1;
                break;
            case "right":
                hw = 1;
                updown = 1;
                break;
            default:
                break;
        }

        Minigame10Piece holder = null;

        if (hw == 0)
        {
            if (updown == -1)
            {
                // Up rotates column number: rows 1 to 3 move up one and row 0 wraps to row 3, e.g.
                // types A,B,C,D from top to bottom become B,C,D,A. Each moved piece gets its new
                // ArrayY.
                holder = listPieces[number, 0];
                listPieces[number, 0] = listPieces[number, 1];
                listPieces[number, 0].ArrayY = 0;
                listPieces[number, 1] = listPieces[number, 2];
                listPieces[number, 1].ArrayY = 1;
                listPieces[number, 2] = listPieces[number, 3];
                listPieces[number, 2].ArrayY = 2;
                listPieces[number, 3] = holder;
                listPieces[number, 3].ArrayY = 3;
            }
            else if (updown == 1)
            {
                // Down is the reverse: rows move toward 3 and row 3 wraps to row 0.
                holder = listPieces[number, 3];
                listPieces[number, 3] = listPieces[number, 2];
                listPieces[number, 3].ArrayY = 3;
                listPieces[number, 2] = listPieces[number, 1];
                listPieces[number, 2].ArrayY = 2;
                listPieces[number, 1] = listPieces[number, 0];
                listPieces[number, 1].ArrayY = 1;
                listPieces[number, 0] = holder;
                listPieces[number, 0].ArrayY = 0;
            }
        }
        else
        {
            if (updown == -1)
            {
                // Left rotates row number along x with the leftmost piece wrapping to column 3;
                // right is the reverse. ArrayX is rewritten for each moved piece.
                holder = listPieces[0, number];
                listPieces[0, number] = listPieces[1, number];
                listPieces[0, number].ArrayX = 0;
                listPieces[1, number] = listPieces[2, number];
                listPieces[1, number].ArrayX = 1;
                listPieces[2, number] = listPieces[3, number];
                listPieces[2, number].ArrayX = 2;
                listPieces[3, number] = holder;
                listPieces[3, number].ArrayX = 3;
            }
            else if (updown == 1)
            {
                holder = listPieces[3, number];
                listPieces[3, number] = listPieces[2, number];
                listPieces[3, number].ArrayX = 3;
                listPieces[2, number] = listPieces[1, number];
                listPieces[2, number].ArrayX = 2;
                listPieces[1, number] = listPieces[0, number];
                listPieces[1, number].ArrayX = 1;
                listPieces[0, number] = holder;
                listPieces[0, number].ArrayX = 0;
            }
        }
    }

    private void SetPiecePositions()
    {
        // Each position comes from the piece's ArrayX and ArrayY: x = 175 + 150*ArrayX - 1 and y =
        // 600 - (245 + 80*ArrayY), so row 0 gives y 355 and row 3 gives y 115.
        for (int j = 0; j < NUM_VERTICAL; j++)
        {
            for (int i = 0; i < NUM_HORIZONTAL; i++)
            {
                //backPiece should be in 3.6 but because it not fit into cave, it get puted at 3.5
                Vector3 v = Globals.GetScreenToWorldPoint(START_X + (listPieces[i,j].ArrayX * NEXT_COLUMN_X) - 1, 600 - (START_Y + (listPieces[i,j].ArrayY * TILE_HEIGHT)), 3.5f,
                                                          .1f, .5f, true);
                listPieces[i, j].gameObject.transform.position = v;
            }
        }
    }

    private void OpenLevel(string filename)
    {
        // Allocates a fresh grid, replacing any earlier one.
        listPieces = new Minigame10Piece[NUM_HORIZONTAL, NUM_VERTICAL];
        
        TextAsset txt = (TextAsset)Resources.Load("levels/" + filename);
        using (StreamReader reader = new StreamReader(new MemoryStream(txt.bytes)))
        {
            // Each cell is two digit characters, read row by row: the type plus one, then the ID
            // plus one. E.g. "32" gives PieceType 2, PieceID 1 and the object Box21.
            char[] buffer = new char[2];
            int pieceType = 0;
            int pieceID = 0;
            int count = 0;
            for (int j = 0; j < NUM_VERTICAL; j++)
            {
                for (int i = 0; i < NUM_HORIZONTAL; i++)
                {
                    listPieces[i, j] = new Minigame10Piece();

                    reader.Read(buffer, 0, 2);
                    pieceType = int.Parse(buffer[0].ToString());
                    pieceID = int.Parse(buffer[1].ToString());

                    // A cell with a 0 digit keeps the default zero fields and gets no game object.
                    if (pieceType != 0 && pieceID != 0)
                    {
                        listPieces[i, j].PieceType = pieceType - 1; //0 is backpiece, so -1
                        listPieces[i, j].PieceID = pieceID - 1; //0 is backpiece, so -1

                        listPieces[i, j].ArrayX = i;
                        listPieces[i, j].ArrayY = j;

                        listPieces[i, j].gameObject = GameObject.Find("Box" + listPieces[i, j].PieceType + listPieces[
                            i, j].PieceID);
                    }
                    count++;
                }
                // Discards two characters after each row of four cells, so each line holds eight
                // cell characters followed by two more before the next row.
                reader.Read(buffer, 0, 2);
            }
        }
    }

    #endregion

    #region BUTTONS

    private void ButtonSkip()
    {
        UIPanelManager panelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
        // Before solving, a press is ignored while any panel is up; a press is always ignored
        // while a dialog shows.
        if (finishedTimer == null && panelManager.CurrentPanel != null)
        {
            return;
        }

        if (Admin.CurrentGameDialog != null)
        {
            return;
        }

        // Solves the board; LogicFinished notices on the next Update and runs the normal ending.
        CompleteMinigame();
    }

    private void ButtonMenu()
    {
        UIPanelManager panelManager = (UIPanelManager) GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
        if (finishedTimer == null && panelManager.CurrentPanel != null)
        {
            return;
        }

        if (Admin.CurrentGameDialog != null)
        {
            return;
        }

        UIButton btn = (UIButton) GameObject.Find("ButtonMenu").GetComponent("UIButton");
        // IsShowingMenu, set below, pauses LogicMinigame while the menu is up.
        btn.controlIsEnabled = false;
        panelManager.BringIn("PanelGameMenu");
        Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f,0,0.6f, Layers.Default, 1f, 0);
        Admin.IsShowingMenu = true;

        GameObject panel = GameObject.Find("PanelGameMenu");
        // Puts the menu on the minigame menu layer, the same layer the cursor and the start fade
        // use.
        Globals.SetGameObjectAndChildrenLayer(panel.transform, Layers.MinigameMenu);
    }

    #endregion
}

/// <summary>
/// Plain data for one cell. PieceType is the column the piece belongs in when solved, PieceID
/// together with it names the Box object, and ArrayX and ArrayY mirror the piece's grid indices for
/// positioning.
/// </summary>
public class Minigame10Piece
{
    public GameObject gameObject;
    public int PieceType;
    public int PieceID;
    public int ArrayX; //this is for logic
    public int ArrayY; //this is for logic
}
