using System.IO;
using UnityEngine;
/// <summary>
/// Base for all scenes. Every hook is an empty virtual, so a subclass overrides only the ones it
/// needs.
/// </summary>
public class Scene
{
    public enum SCENE_TYPE
    {
        HIDDENOBJECT,
        BACKGROUND,
        COMICSTRIP,
        MAP,
        MINIGAME1,
        MINIGAME2,
        MINIGAME3,
        MINIGAME4,
        MINIGAME5,
        MINIGAME6,
        MINIGAME7,
        MINIGAME8,
        MINIGAME9,
        MINIGAME10,
    } ;
    public string name = string.Empty;
    public SCENE_TYPE sceneType = SCENE_TYPE.BACKGROUND;
    public string cheatString = string.Empty;
    /// <summary>
    /// These progress flags start false and track the state of this scene instance.
    /// </summary>
    public bool completedScene = false;
    public bool hasCreatedGameObjects = false;
    public bool hasShownStartDialog = false;
    public bool hasShownStartChat = false;
    public bool hasShownStartMinigame = false;
    // Initialize instance variables and whatever
    public virtual void Create()
    {
    }
    // Caled once when the scene is loaded
    public virtual void CreateSceneGameObjects()
    {
    }
    // Disable scene's gui buttons
    public virtual void DisableGuiButtons()
    {
    }
    // Enable scene's gui buttons
    public virtual void EnableGuiButtons()
    {
    }
    // Draw anything
    public virtual void DrawGUI()
    {
    }
    // Perform Update()
    public virtual void Logic()
    {
    }
    // Load sound and graphics
    public virtual void LoadGraphics()
    {
    }
    // Unload graphics
    public virtual void UnloadGraphics()
    {
    }
    // Save information
    public virtual void Save(StringWriter sw)
    {
    }
    // Load information
    public virtual void Load(StringReader sr)
    {
    }
    // Called when the current scene, show scene objects
    public virtual void Show()
    {
    }
    // Called when a new scene, hide scene objects
    public virtual void Hide()
    {
    }
}
