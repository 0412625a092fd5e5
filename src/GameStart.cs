/*
 * Copies the shaders, materials, panel and HUD prefabs, character images, particle effects, fonts
 * and GUI styles assigned in the Unity inspector into static Admin fields, then calls
 * Admin.GameStart. Other classes read those Admin fields; GameDialog, for example, uses
 * PanelMessageBox, PrefabTextBookAntiqua22 and the image prefabs. Because of that, this Awake has
 * to run before they build anything. For one build type on OS X, Globals.ValidateReceipt runs
 * first.
 */
using UnityEngine;

/// <summary>
/// Scene for start of the game. (Call GameStart.Awake)
/// </summary>
public class GameStart : MonoBehaviour
{
  /// <summary>
  /// These public fields are inspector slots; the class has no logic beyond copying them into
  /// Admin.
  /// </summary>
  public Shader TransparentShader;
  public Shader TextShader;
  public Material BlackMaterial;
  public Material HintMaterial;  
  public GameObject PanelMessageBox;
  public GameObject PanelChat;
  public GameObject Sky1;
  public GameObject Sky2;
  public GameObject Sky3;
  public GameObject Sky4;
  public GameObject BlackFadeObject;
    
  public GameObject PrefabPanelCredits;
  public GameObject PrefabPanelOptions;
  public GameObject PrefabPanelGameMenu;
  public GameObject PrefabPanelHelp;
  public GameObject PrefabPanelVictory;
  public GameObject PrefabGameHudButtons;
  public GameObject PrefabGameHudGame;
  public GameObject PrefabGameDarkTreasureCrosshair;
  public GameObject PrefabGameSplitCrosshair;
  public GameObject PrefabGameTooManyClicks;  
  public GameObject PrefabTextBookAntiqua22;
  
  public GameObject PrefabImageCharacterMary;
  public GameObject PrefabImageCharacterMarySmall;
  public GameObject PrefabImageCharacterOldMan;
  public GameObject PrefabImageCharacterCaptain;
  public GameObject PrefabImageCharacterGhost;
  public GameObject PrefabImageCharacterCowboy;
  public GameObject PrefabImageCharacterWizard;
  public GameObject PrefabImageCharacterFather;
  public GameObject PrefabImageCharacterFatherMask;
  public GameObject PrefabDialogImageGlobe;
  
  public GameObject PrefabMouseCursor;
  public GameObject PrefabTopMessage;
  public GameObject PrefabBottomMessage;
  
  public GameObject AnimParticleHint;
  public GameObject AnimParticleTorch;
  public GameObject AnimParticleCandle;
  public GameObject AnimParticleFireplace;
  public GameObject AnimParticleFlare;
  public GameObject AnimParticleFoundTorch;
  public GameObject AnimParticleWaterFountain;
  public GameObject ParticleFoundObject;
  public GameObject ParticleMinigameFinished;
  public GameObject ParticleRoundDone;
  
  public GameObject FontHudObjects;
  public GameObject FontHudObjectsBold;
  public GUIStyle GameDialogStyle;
  public GUIStyle GameHudObjectsStyle;
  
  #region Init and Main Loop

  /// <summary>
  /// Unity calls Awake before any Start in the scene, so Admin is filled before other scripts'
  /// Start methods run.
  /// </summary>
  private void Awake()
  {
    // Receipt validation runs only for this build type, only on the OS X player or editor, and
    // before any Admin field is set.
    if (Globals.GAME_BUILD == Globals.GAME_BUILD_TYPE.BUILD_NORVITIA_MACAPPSTORE)
    {
        if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
        {        
          Globals.ValidateReceipt();          
        }       
    }
    
    // References are assigned one by one; a slot left empty in the inspector leaves the matching
    // Admin field unassigned.
    Admin.TransparentShader = TransparentShader;
  	Admin.TextShader = TextShader;
  	Admin.BlackMaterial = BlackMaterial;
    Admin.HintMaterial = HintMaterial;                                                                           
    // This is the prefab GameDialog.CreateDialog instantiates for each dialog it shows.
    Admin.PanelMessageBox = PanelMessageBox;
    Admin.PanelChat = PanelChat;
    Admin.Sky1 = Sky1;
    Admin.Sky2 = Sky2;
    Admin.Sky3 = Sky3;
    Admin.Sky4 = Sky4;
    Admin.BlackFadeObject = BlackFadeObject;
    
    Admin.PrefabPanelCredits = PrefabPanelCredits;
    Admin.PrefabPanelOptions = PrefabPanelOptions;
    Admin.PrefabPanelGameMenu = PrefabPanelGameMenu;
    Admin.PrefabPanelHelp = PrefabPanelHelp;
    Admin.PrefabPanelVictory = PrefabPanelVictory;        
    Admin.PrefabGameHudButtons = PrefabGameHudButtons;
    Admin.PrefabGameHudGame = PrefabGameHudGame;    
    Admin.PrefabGameDarkTreasureCrosshair = PrefabGameDarkTreasureCrosshair;    
    Admin.PrefabGameSplitCrosshair = PrefabGameSplitCrosshair;
    Admin.PrefabGameTooManyClicks = PrefabGameTooManyClicks;     
    // GameDialog.CreateTextObjects uses this prefab for texts whose font value is 0.
    Admin.PrefabTextBookAntiqua22 = PrefabTextBookAntiqua22;        
    
    // These ten image prefabs back the names matched in GameDialog.CreateImageObjects.
    Admin.PrefabImageCharacterMary = PrefabImageCharacterMary;
    Admin.PrefabImageCharacterMarySmall = PrefabImageCharacterMarySmall;
    Admin.PrefabImageCharacterOldMan = PrefabImageCharacterOldMan;
    Admin.PrefabImageCharacterCaptain = PrefabImageCharacterCaptain;
    Admin.PrefabImageCharacterCowboy = PrefabImageCharacterCowboy;
    Admin.PrefabImageCharacterGhost = PrefabImageCharacterGhost;
    Admin.PrefabImageCharacterWizard = PrefabImageCharacterWizard;
    Admin.PrefabImageCharacterFather = PrefabImageCharacterFather;
    Admin.PrefabImageCharacterFatherMask = PrefabImageCharacterFatherMask;
    Admin.PrefabDialogImageGlobe = PrefabDialogImageGlobe;        
    
    Admin.PrefabMouseCursor = PrefabMouseCursor;  
    Admin.PrefabTopMessage = PrefabTopMessage;
    Admin.PrefabBottomMessage = PrefabBottomMessage;
    
    Admin.AnimParticleHint = AnimParticleHint;
    Admin.AnimParticleTorch = AnimParticleTorch;
    Admin.AnimParticleCandle = AnimParticleCandle;
    Admin.AnimParticleFireplace = AnimParticleFireplace;
    Admin.AnimParticleFlare = AnimParticleFlare;     
    Admin.AnimParticleFoundTorch = AnimParticleFoundTorch;
    Admin.AnimParticleWaterFountain = AnimParticleWaterFountain;
    Admin.ParticleFoundObject = ParticleFoundObject;  
    Admin.ParticleMinigameFinished = ParticleMinigameFinished;
    Admin.ParticleRoundDone = ParticleRoundDone;        

    Admin.FontHudObjects = FontHudObjects;
    Admin.FontHudObjectsBold = FontHudObjectsBold;
    Admin.GameDialogStyle = GameDialogStyle;
    Admin.GameHudObjectsStyle = GameHudObjectsStyle;
    
    // Called after every assignment, so anything Admin.GameStart reads from these fields is
    // already set.
    Admin.GameStart();
  }
  	
  private void Start()
  {              
  }

  /// <summary>
  /// Called with every frame.
  /// </summary> 
  private void Update()
  {
  }

  #endregion

}
