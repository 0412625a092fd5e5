/*
 * Loads a dialog layout from a UTF-16 text file and builds a message box panel under the UI panel
 * manager. The panel gets one sprite text object per text line and one prefab copy per image, and
 * fades in. When OK is pressed, it fades out or is removed, and the code decides what story step
 * comes next. Show sets the dialog name and either builds at once or starts DelayTimer, so Update
 * must be called every frame to drive that timer and the exit fade timer. CreateDialog calls
 * SetupDialog first, which fills TextList and ImageList before CreateTextObjects and
 * CreateImageObjects read them. Hide removes the panel and hands control back to Admin according
 * to the loaded level, arcade mode and the Admin story flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// GameDialog
/// </summary>
public class GameDialog
{
  private int DialogType;
  /// <summary>
  /// Non-null only while a delayed Show is waiting; Update builds the dialog and drops the timer
  /// once it reports finished.
  /// </summary>
  private Timer DelayTimer;
  private float X;
  private float Y;
  public string SaveDialogName = string.Empty;
  public string DialogName = string.Empty;
  private GameObject PanelMessageBox;
  public ArrayList TextList = new ArrayList();
  public ArrayList ImageList = new ArrayList();
  private UIButton TheButtonOK = null;
  /// <summary>
  /// Becomes true only when the [DIALOG] fade value is exactly "true". SetupDialog only ever sets
  /// it and never clears it, so it stays true for this instance afterwards.
  /// </summary>
  bool FadeToBlack = false;
  /// <summary>
  /// Passed to both StartBlackBehindFade calls, so the fade-out in ButtonOK names the same black
  /// object as the fade-in started in CreateDialog.
  /// </summary>
  private const string blackObjectName = "BlackFadeObject";
  /// <summary>
  /// Makes ButtonOK act once per Show, so repeated clicks during the exit fade do nothing; Show
  /// resets it.
  /// </summary>
  public bool HasPressedOK;
  /// <summary>
  /// Non-null only during the one second exit fade started by ButtonOK; Update calls Hide when it
  /// finishes.
  /// </summary>
  private Timer FadingToExit = null;
  /// <summary>
  /// When not empty, Hide in story mode on the game screens opens this minigame instead of any
  /// other follow-up.
  /// </summary>
  public string OpenMinigameAfterwards = string.Empty;

  #region Init and Main Loop

  /// <summary>
  /// Called with every frame.
  /// </summary> 
  public void Update()
  {
    if (DelayTimer != null)
    {
      DelayTimer.Update();

      if (DelayTimer.Finished)
      {
        // Cleared before CreateDialog so the dialog is built only once per delay.
        DelayTimer = null;
        CreateDialog();
      }        
    }
    
    if (FadingToExit != null)
    {
      FadingToExit.Update();

      if (FadingToExit.Finished)
      {
        // Cleared before Hide so the exit path runs only once.
        FadingToExit = null;
        Hide();
      }
    }
  }

  #endregion            
  
  #region User Input

  /// <summary>
  /// With FadeToBlack set, this starts a one second timer, fades text, sprites and buttons from
  /// alpha 1 to 0 over 0.5 seconds and fades the black backdrop out, leaving Hide to Update.
  /// Otherwise it hides at once.
  /// </summary>
  public void ButtonOK()
  {
    if (!HasPressedOK)
    {
      HasPressedOK = true;    
    
      if (FadeToBlack && FadingToExit == null)
      {
        // The timer runs longer than the 0.5 second alpha fades, so the panel is already invisible
        // when Hide destroys it.
        FadingToExit = new Timer(1f);
        FadingToExit.Start();
        
        Globals.FadeTextAlphaOnAll(PanelMessageBox, 1f, 0f, 0.5f, 0f, new EZAnimation.Interpolator(EZAnimation.linear));
        Globals.FadeSpriteAlphaOnAll(PanelMessageBox, 1f, 0f, 0.5f, 0f, new EZAnimation.Interpolator(EZAnimation.linear));
        Globals.FadeButtonAlphaOnAll(PanelMessageBox, 1f, 0f, 0.5f, 0f, new EZAnimation.Interpolator(EZAnimation.linear));
        
        Globals.StartBlackBehindFade(blackObjectName, false, true, 1f, 0f, 0.6f, Layers.Default, 1f, 0f);
      }
      else
      {
        Hide();
      }
    }
  }

  #endregion
  
  #region Public Methods

  /// <summary>
  /// Show the dialog.
  /// </summary>
  public void Show(string dialog, string openMinigame, float delayTime)
  {       
    // Reset so ButtonOK responds again for this showing.
    HasPressedOK = false;    
    OpenMinigameAfterwards = openMinigame;
    DialogName = dialog;
    
    // Only a delay of exactly 0 builds immediately; any other value goes through DelayTimer and
    // Update.
    if (delayTime == 0)
    {
      CreateDialog();
    }
    else
    {
      DelayTimer = new Timer(delayTime);
      DelayTimer.Start();
    }
  }

  /// <summary>
  /// Creates the dialog objects and sets text.
  /// </summary>
  public void CreateDialog()
  {
    // Must run first: it removes any previous panel and fills TextList and ImageList, which the
    // creation calls below read.
    SetupDialog();
    
    GameObject guiTree = GameObject.Find("UIPanelManager");
    UIPanelManager uiManager = (UIPanelManager)guiTree.GetComponent("UIPanelManager");       
            
    // Admin.PanelMessageBox is the prefab assigned in GameStart.Awake; each showing gets a new
    // copy parented under the panel manager.
    PanelMessageBox = (GameObject)GameObject.Instantiate(Admin.PanelMessageBox);
    // The fixed name matters, because SetGameObjectText below finds the OK button by the path
    // PanelMessageBox/ButtonOK.
    PanelMessageBox.name = "PanelMessageBox";
    PanelMessageBox.transform.parent = uiManager.transform;    
    
    MessageBoxUI dialogBoxUI = (MessageBoxUI)PanelMessageBox.transform.FindChild("MessageBoxUI").gameObject.GetComponent("MessageBoxUI");
    // Gives the MessageBoxUI child a back reference to this dialog instance.
    dialogBoxUI.gameDialog = this;
      
    // Kept so Clear can disable and delete the button before destroying the panel.
    TheButtonOK = (UIButton)PanelMessageBox.transform.FindChild("ButtonOK").gameObject.GetComponent("UIButton");      
    
    CreateTextObjects(PanelMessageBox);
    CreateImageObjects(PanelMessageBox);

    // Fades alpha from 0 to 1 over one second. This runs after the text and image objects exist,
    // so they are included in the fade.
    Globals.FadeTextAlphaOnAll(PanelMessageBox, 0f, 1f, 1f, 0, new EZAnimation.Interpolator(EZAnimation.linear));
    Globals.FadeSpriteAlphaOnAll(PanelMessageBox, 0f, 1f, 1f, 0, new EZAnimation.Interpolator(EZAnimation.linear));
    Globals.FadeButtonAlphaOnAll(PanelMessageBox, 0f, 1f, 1f, 0, new EZAnimation.Interpolator(EZAnimation.linear));
    
    // Play a sound
    Admin.SoundCore.PlaySound(Admin.SoundCore.SoundOpenDialog);                      

    Globals.StartBlackBehindFade(blackObjectName, true, true, 1f, 0f, 0.6f, Layers.Default, 1f, 0f);

    Globals.SetGameObjectText(Admin.GameTextCore.GetText("OK"), "PanelMessageBox", "ButtonOK", "uibutton");    

    // Done last so the text and image copies created above also move to the MinigameMenu layer.
    Globals.SetGameObjectAndChildrenLayer(PanelMessageBox.transform, Layers.MinigameMenu);
  }
        
  #endregion

  #region Internal Methods     
  
  /// <summary>
  /// Clears everything
  /// </summary>
  private void Clear()
  {
    // Does nothing when no panel exists, so SetupDialog and Hide can call it at any time.
    if (PanelMessageBox != null)
    {                  
      PanelMessageBox.SetActiveRecursively(false);      
      TheButtonOK.controlIsEnabled = false;
      TheButtonOK.Delete();
      TheButtonOK = null;
      
      GameObject guiTree = GameObject.Find("UIPanelManager");
      UIPanelManager panelManager = (UIPanelManager)guiTree.GetComponent("UIPanelManager");
      // The panel is detached from the panel manager before Destroy, and the field is nulled so a
      // later Clear skips it.
      panelManager.RemoveChild(PanelMessageBox);
  
      UnityEngine.Object.Destroy(PanelMessageBox);            
      PanelMessageBox = null;        
    }                        
  }

  /// <summary>
  /// Hide
  /// </summary>
  private void Hide()
  {
    Clear();
    
    // Outside the ScreenGame and ScreenGameArcade levels, the only follow-up is releasing
    // Admin.CurrentGameDialog.
    if (Application.loadedLevelName != "ScreenGame" && Application.loadedLevelName != "ScreenGameArcade")
    {      
      Admin.CurrentGameDialog = null;
    }
    else if (!Admin.IsArcadeMode)
    {
      // Story mode picks one follow-up in this order: the requested minigame, else a
      // finished-scenes check when no all-completed item is showing, else the screen's
      // all-completed chat, else its all-completed minigame, else the next scene fade. For
      // example, once the all-completed chat is marked as showing and a minigame name is set, the
      // next hide opens that minigame.
      if (OpenMinigameAfterwards != string.Empty)
      {
        Admin.ShowMinigame(OpenMinigameAfterwards);
      }
      else if (!Admin.ShowingAllCompletedDialog && !Admin.ShowingAllCompletedChat && !Admin.ShowingAllCompletedMinigame)
      {
        Admin.CheckAllFinishedScenes(null);
      }
      else if (!Admin.ShowingAllCompletedChat && Admin.CurrentStoryScreen.AllCompletedChat != string.Empty)
      {
        // The flag is set before ShowChat so a later hide skips this branch and moves on to the
        // minigame or the next scene.
        Admin.ShowingAllCompletedChat = true;
        Admin.ShowChat(Admin.CurrentStoryScreen.AllCompletedChat, true);
      }
      else if (!Admin.ShowingAllCompletedMinigame && Admin.CurrentStoryScreen.AllCompletedMinigame != string.Empty)
      {
        Admin.ShowingAllCompletedMinigame = true;
        Admin.ShowMinigame(Admin.CurrentStoryScreen.AllCompletedMinigame);
      }
      else
      {          
        Admin.StartNextSceneFade();
      }                
      
      // This chain runs whatever branch was taken above. After the start dialog, it shows the
      // story screen's start chat, else the hidden object scene's start chat, else its start
      // minigame, once each per scene via the hasShown flags.
      if (Admin.CurrentScene.hasShownStartDialog && !Admin.CurrentScene.hasShownStartChat && Admin.CurrentStoryScreen.StartChat != string.Empty)
      {
        Admin.ShowChat(Admin.CurrentStoryScreen.StartChat, true);          
        Admin.CurrentScene.hasShownStartChat = true;
      }
      else if (Admin.CurrentScene.hasShownStartDialog && !Admin.CurrentScene.hasShownStartChat && Admin.CurrentHoScene != string.Empty && Admin.GetStoryHiddenObjectScene(Admin.CurrentHoScene).StartChat != string.Empty)
      {
        Admin.ShowChat(Admin.GetStoryHiddenObjectScene(Admin.CurrentHoScene).StartChat, true);          
        Admin.CurrentScene.hasShownStartChat = true;
      }
      else if (Admin.CurrentScene.hasShownStartDialog && !Admin.CurrentScene.hasShownStartMinigame && Admin.CurrentHoScene != string.Empty && Admin.GetStoryHiddenObjectScene(Admin.CurrentHoScene).StartMinigame != string.Empty)
      {
        Admin.ShowMinigame(Admin.GetStoryHiddenObjectScene(Admin.CurrentHoScene).StartMinigame);          
        Admin.CurrentScene.hasShownStartMinigame = true;
      }              

      // GUI buttons are re-enabled only when Admin.CurrentGameChat is null.
      if (Admin.CurrentScene != null && Admin.CurrentGameChat == null)
      {
        Admin.CurrentScene.EnableGuiButtons();
      }

      Admin.CurrentGameDialog = null;
    }
    else
    {
      // In arcade mode on the game screens, the arcade screen's back handler runs and the arcade
      // scene's dialog reference is cleared instead of Admin.CurrentGameDialog.
      ScreenGameArcade screenGameArcade = (ScreenGameArcade)GameObject.Find("ScreenGameArcade").GetComponent("ScreenGameArcade");
      screenGameArcade.ButtonBack();
      Admin.ArcadeHoScene.currentGameDialog = null;
    }
  }
	        
  /// <summary>
  /// SetupDialog
  /// </summary>
  public void SetupDialog()
  {
    // Clearing the lists keeps texts and images from a previous dialog from being rebuilt.
    Clear();
    TextList.Clear();
    ImageList.Clear();
        
    string[] filestrings = null;    
    string line = string.Empty;

    // The path is dataPath/Data/dialogs/, then the language folder, then DialogName and ".txt".
    // The file is read with Encoding.Unicode, which is UTF-16 little-endian.
    using (StreamReader reader = new StreamReader(Application.dataPath + "/Data/dialogs/" + Globals.GetLanguageFolder() + this.DialogName + ".txt", System.Text.Encoding.Unicode))
    {
      string text = reader.ReadToEnd();
      // Lines are split on CRLF only, so a file with bare LF endings arrives as a single element.
      filestrings = text.Split(new string[] { "\r\n" }, StringSplitOptions.None);              
    }    
        
    // Get lines from the file
    int c = 0;    
    line = filestrings[c];
   
    // Each case consumes its own lines through c, then the shared step at the bottom advances one
    // more. Lines matching no header, such as blanks or '#' lines, are skipped by that step.
    while (c < filestrings.GetUpperBound(0))
    {
      switch (line)
      {
        // Seven key=value lines follow in fixed order: X, Y, fade, type, OK, yes, no. Keys are not
        // checked; the value is the text after the first '='. For example, "X=512" gives 512.
        case "[DIALOG]":           
          c++; line = filestrings[c];
          X = float.Parse(line.Split(new char[] { '=' })[1]);
          
          c++; line = filestrings[c];
          Y = float.Parse(line.Split(new char[] { '=' })[1]);
          
          c++; line = filestrings[c];
          string fadeToBlack = line.Split(new char[] { '=' })[1];
          if (fadeToBlack == "true")
          {
            FadeToBlack = true;
          }
          
          c++; line = filestrings[c];
          DialogType = int.Parse(line.Split(new char[] { '=' })[1]);
          
          c++; line = filestrings[c];
          string okButton = line.Split(new char[] { '=' })[1];
          
          c++; line = filestrings[c];
          string yesButton = line.Split(new char[] { '=' })[1];
          
          c++; line = filestrings[c];
          string noButton = line.Split(new char[] { '=' })[1];
          
          CreateDialogMenu(okButton == "true", yesButton == "true", noButton == "true");
          break;
        // Five key=value lines follow (X, Y, font, anchor number, alignment number). The body then
        // runs until a line starting with '[' or '#', or the end of the file.
        case "[TEXT]":
          GameDialogText gameDialogText = new GameDialogText();
          
          c++; line = filestrings[c];
          gameDialogText.X = float.Parse(line.Split(new char[] { '=' })[1]);
          
          c++; line = filestrings[c];
          gameDialogText.Y = float.Parse(line.Split(new char[] { '=' })[1]);
          
          c++; line = filestrings[c];
          gameDialogText.Font = int.Parse(line.Split(new char[] { '=' })[1]);
          
          c++; line = filestrings[c];
          gameDialogText.Anchor = (SpriteText.Anchor_Pos)int.Parse(line.Split(new char[] { '=' })[1]);
          
          c++; line = filestrings[c];
          gameDialogText.Alignment = (SpriteText.Alignment_Type)int.Parse(line.Split(new char[] { '=' })[1]);
          
          c++; line = filestrings[c];
          while (!line.StartsWith("[") && !line.StartsWith("#"))
          {
            // Body lines are joined with CRLF, which CreateTextObjects splits on again to make one
            // object per line.
            if (gameDialogText.Text != string.Empty)
            {
              gameDialogText.Text += "\r\n";
            }
            
            gameDialogText.Text += line;
            c++;

            if (c > filestrings.GetUpperBound(0))
            {
              line = string.Empty;
              break;
            }
            
            line = filestrings[c];
          }
          
          // Trailing CR and LF characters are trimmed so no empty last line becomes a text object.
          while (gameDialogText.Text.EndsWith("\r") || gameDialogText.Text.EndsWith("\n"))
          {
            gameDialogText.Text = gameDialogText.Text.Remove(gameDialogText.Text.Length - 1);            
          }
          
          // The file writes square brackets as braces, and they are restored here; a literal '['
          // at the start of a body line would end the block.
          gameDialogText.Text = gameDialogText.Text.Replace("{", "[").Replace("}", "]");          
                    
          // Steps back one so the shared c++ lands on the line that ended the body. For example, a
          // header at index 10 gives c 10, then 9 here, then 10 again, so the switch sees it.
          c--;
          TextList.Add(gameDialogText);
          break;  
        // Three lines follow: X, Y and an image name that CreateImageObjects matches.
        case "[IMAGE]":
          GameDialogImage gameDialogImage = new GameDialogImage();
          
          c++; line = filestrings[c];
          gameDialogImage.X = float.Parse(line.Split(new char[] { '=' })[1]);
          
          c++; line = filestrings[c];
          gameDialogImage.Y = float.Parse(line.Split(new char[] { '=' })[1]);

          c++; line = filestrings[c];
          gameDialogImage.Filename = line.Split(new char[] { '=' })[1];
          
          ImageList.Add(gameDialogImage);
          break;
      }
      
      c++;
      
      // Past the last index, line becomes empty, which matches no case.
      if (c > filestrings.GetUpperBound(0))
      {
        line = string.Empty;
      }
      else
      {
        line = filestrings[c];
      }
    }    
  }
  
  private void CreateDialogMenu(bool okButton, bool yesButton, bool noButton)
  {
  }
  
  /// <summary>
  /// CreateTextObjects
  /// </summary>
  private void CreateTextObjects(GameObject parentObject)
  {           
    // Only font 0 maps to a prefab; a text with any other font value creates no objects.
    GameObject textParent = parentObject.transform.FindChild("TextLabels").gameObject;           
    
    foreach (GameDialogText text in TextList)
    {        
      GameObject textObject = null;
      
      switch (text.Font)
      {
        case 0:
          textObject = Admin.PrefabTextBookAntiqua22;
          break;
      }

      string[] lines = text.Text.Split(new string[] { "\r\n" }, StringSplitOptions.None);
      
      if (textObject != null)
      {
        int i = 0;
        bool vertCenter = false;
        bool vertBottom = false;
        
        // Lower anchors raise the first line by (lines - 1) spacings and middle anchors by half
        // the total height; each line i then drops by i spacings. With three lines and spacing 20,
        // middle gives +30, +10, -10, and lower gives +40, +20, 0, so the last line sits on the
        // given point.
        if (text.Anchor == SpriteText.Anchor_Pos.Lower_Center || text.Anchor == SpriteText.Anchor_Pos.Lower_Left || text.Anchor == SpriteText.Anchor_Pos.Lower_Right)
        {
          vertBottom = true;        
        }
        
        if (text.Anchor == SpriteText.Anchor_Pos.Middle_Left || text.Anchor == SpriteText.Anchor_Pos.Middle_Center || text.Anchor == SpriteText.Anchor_Pos.Middle_Right)
        {
          vertCenter = true;
        }        
        
        foreach (string linetext in lines)
        {
          GameObject textObjectCopy = (GameObject)(GameObject.Instantiate(textObject));
          textObjectCopy.transform.parent = textParent.transform;
          textObjectCopy.layer = Layers.MinigameMenu;
          SpriteText textScript = (SpriteText)textObjectCopy.GetComponent("SpriteText");
          textScript.Text = linetext;
          textScript.alignment = text.Alignment;
          textScript.anchor = text.Anchor;
          textScript.CalcSize();
          // X and Y are screen coordinates converted to a world point at z -1 before the vertical
          // offset is added.
          textObjectCopy.transform.position = Globals.GetScreenToWorldPoint(text.X, text.Y, -1f, 0, 0, true);
          
          float diffY = 0;
            
          if (vertBottom)
          {
            diffY = lines.GetUpperBound(0) * textScript.lineSpaceSize;
          }
          
          if (vertCenter)
          {
            diffY = ((lines.GetUpperBound(0) + 1) * textScript.lineSpaceSize) / 2;
          }
          
          diffY += (-(i * textScript.lineSpaceSize));
          
          textObjectCopy.transform.position = new Vector3(textObjectCopy.transform.position.x, textObjectCopy.transform.position.y + diffY, textObjectCopy.transform.position.z);
            
          Globals.CutFloatDecimals(textObjectCopy, 0.2f);          
          
          // Each created copy is recorded on its GameDialogText.
          text.TextGameObjects.Add(textObjectCopy);
                        
          i++;
        }
      }            
    }
  }

  private void CreateImageObjects(GameObject parentObject)
  {           
    GameObject imageParent = parentObject.transform.FindChild("Images").gameObject;
    
    foreach (GameDialogImage image in ImageList)
    {              
      // The name is lowercased and matched against fixed names, each mapped to an Admin prefab
      // assigned in GameStart.Awake.
      switch (image.Filename.ToLower())
      {
        case "charactermary":
          image.ImageGameObject = (GameObject)(GameObject.Instantiate(Admin.PrefabImageCharacterMary));
          break;
        case "charactermarysmall":
          image.ImageGameObject = (GameObject)(GameObject.Instantiate(Admin.PrefabImageCharacterMarySmall));
          break;
        case "characteroldman":
          image.ImageGameObject = (GameObject)(GameObject.Instantiate(Admin.PrefabImageCharacterOldMan));
          break;
        case "charactercaptain":
          image.ImageGameObject = (GameObject)(GameObject.Instantiate(Admin.PrefabImageCharacterCaptain));
          break;
        case "charactercowboy":
          image.ImageGameObject = (GameObject)(GameObject.Instantiate(Admin.PrefabImageCharacterCowboy));
          break;
        case "characterghost":
          image.ImageGameObject = (GameObject)(GameObject.Instantiate(Admin.PrefabImageCharacterGhost));
          break;
        case "characterwizard":
          image.ImageGameObject = (GameObject)(GameObject.Instantiate(Admin.PrefabImageCharacterWizard));
          break;
        case "characterfather":
          image.ImageGameObject = (GameObject)(GameObject.Instantiate(Admin.PrefabImageCharacterFather));
          break;
        case "characterfathermask":
          image.ImageGameObject = (GameObject)(GameObject.Instantiate(Admin.PrefabImageCharacterFatherMask));
          break;
        case "dialogglobe":
          image.ImageGameObject = (GameObject)(GameObject.Instantiate(Admin.PrefabDialogImageGlobe));
          break;
      }
      
      image.ImageGameObject.transform.parent = imageParent.transform;
      image.ImageGameObject.layer = Layers.MinigameMenu;
      image.ImageGameObject.transform.position = Globals.GetScreenToWorldPoint(image.X, image.Y, -1f, 0, 0, true);      
      // The casts truncate x and y to whole units, and then 0.2 is added to each. For example, x
      // 103.7 becomes 103 and then 103.2.
      image.ImageGameObject.transform.position = new Vector3((int)image.ImageGameObject.transform.position.x, (int)image.ImageGameObject.transform.position.y, image.ImageGameObject.transform.position.z);
      image.ImageGameObject.transform.position = new Vector3(image.ImageGameObject.transform.position.x + 0.2f, image.ImageGameObject.transform.position.y + 0.2f, image.ImageGameObject.transform.position.z);
    }
  }
  
  #endregion
}

/// <summary>
/// GameDialogText
/// </summary>
public class GameDialogText
{
  public float X;
  public float Y;
  public int Font;
  /// <summary>
  /// Holds the body lines joined with CRLF, braces already turned into square brackets.
  /// </summary>
  public string Text = string.Empty;
  /// <summary>
  /// Filled by CreateTextObjects with one SpriteText copy per body line.
  /// </summary>
  public ArrayList TextGameObjects = new ArrayList();
  /// <summary>
  /// These defaults are overwritten by SetupDialog from the file's anchor and alignment numbers.
  /// </summary>
  public SpriteText.Anchor_Pos Anchor = SpriteText.Anchor_Pos.Middle_Center;
  public SpriteText.Alignment_Type Alignment = SpriteText.Alignment_Type.Center;
}

/// <summary>
/// GameDialogImage
/// </summary>
public class GameDialogImage
{
  public float X;
  public float Y;
  /// <summary>
  /// Null until CreateImageObjects instantiates the prefab matching Filename.
  /// </summary>
  public GameObject ImageGameObject;
  /// <summary>
  /// Holds the value after '=' on the third [IMAGE] line; it is compared lowercased.
  /// </summary>
  public string Filename = string.Empty;
}
