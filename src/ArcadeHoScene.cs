/*
 * Sets up a hidden-object scene for arcade play. Init copies Admin's current scene, story screen
 * and used-HO file list into the Old fields, clears that list, then builds and loads a HoScene
 * named by the ArcadeScene and installs it in Admin with a fresh hidden-object StoryScreen. Each
 * frame, Update runs any dialog, the debug keys and the scene's Logic, and OnGUI draws the scene.
 * StoryScreen is the plain holder for a screen's settings and its list of scenes.
 */
using System.IO;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StoryScreen
{
	public string Name = string.Empty;
	public string ScreenType = string.Empty;
	public string StartChat = string.Empty;
	public string StartDialog = string.Empty;
	public string EndDialog = string.Empty;
	
	public string CurrentScene = string.Empty;
	public string StartScene = string.Empty;
	public List<StoryHiddenObjectScene> SceneList = new List<StoryHiddenObjectScene>(); // list of scene : literally actually list of "scene"
	
	public List<string> Music = new List<string>();
	public string Minigame = string.Empty;
	
	public string Map = string.Empty;
	
	public string Background = string.Empty;
	
	public string AllCompletedChat = string.Empty;
	public string AllCompletedDialog = string.Empty;
	public string AllCompletedMinigame = string.Empty;
	
	public string Comicstrip = string.Empty;
}
// EFFECTS: ArcadeHoScene is the Scene object for storing ArcadeScenes within the ArcadeScreens
public class ArcadeHoScene : Scene
{
	public ArcadeHoScene()
	{
	}
	
    // EFFECTS: Initialize the ArcadeHoScene object
    // REQUIRES:	theScene is not null
	public void Init(ArcadeScene theScene)
	{
		OldCurrentScene = Admin.CurrentScene;
		OldCurrentStoryScreen = Admin.CurrentStoryScreen;
		
		arcadeScene = theScene;
		
        // First clear any HOs in UsedHoFiles
        OldUsedHoFiles = new ArrayList(Admin.UsedHoFiles);
        // OldUsedHoFiles is copied first, so clearing the shared list here keeps the earlier
        // entries.
        Admin.UsedHoFiles.Clear();
		
		currentScene = new HoScene();
		currentScene.name  = arcadeScene.scene;
		currentScene.Create();
		(currentScene as HoScene).LoadScene("scenes/" + currentScene.name, false);
		(currentScene as HoScene).PreloadData();

		// Game objects are created and hidden before ShowScene, which gets an empty
		// StoryHiddenObjectScene since an arcade scene has no story data.
		currentScene.CreateSceneGameObjects();
		currentScene.Hide();
		(currentScene as HoScene).ShowScene(new StoryHiddenObjectScene());
		Admin.CurrentScene = currentScene;
		Admin.CurrentStoryScreen = new StoryScreen();
		Admin.CurrentStoryScreen.ScreenType = "hiddenobjectscene";

		// startTime marks when play began, as a Time.time value in seconds.
		startTime = Time.time;
	}
	
	public void ShowDialog(string dialog)
	{
		if (currentScene != null)
		{
			currentScene.DisableGuiButtons();
		}
		
		currentGameDialog = new GameDialog();
		currentGameDialog.Show(dialog, string.Empty, 0.0f);		
	}
	
	public void Update()
	{
		if (currentGameDialog != null)
		{
			currentGameDialog.Update();
		}
		
		// Check to see if ignore clicks
		if (currentGameDialog != null || Admin.IsShowingMenu)
		{
			// Clicks are ignored while a dialog or the menu is open, so scene Logic does not act
			// on them.
			Admin.IgnoreMouseClick = true;
		}
		else
		{
			Admin.IgnoreMouseClick = false;
		}
		
		LogicDebug();
		
		if (currentScene != null)
		{
			currentScene.Logic();
		}
		
		// Reset after Logic, so the flag covers only this frame's scene logic.
		Admin.IgnoreMouseClick = false;
	}
	
	public void LogicDebug()
	{
		if (Input.GetKey(KeyCode.LeftControl) == true && Input.GetKey(KeyCode.LeftShift) == true)
		{
			if (Input.GetKeyDown(KeyCode.F6) == true)
			{
                // Ctrl+Shift+F6 toggles speed: 1.0 becomes 0.25, and any other scale returns to
                // 1.0.
                if (Time.timeScale == 1.0f)
                {
                    Time.timeScale = 0.25f;
                }
                else
                {
                    Time.timeScale = 1.0f;
                }
			}
		}
		
		if (Input.GetKey(KeyCode.LeftControl) == true && Input.GetKey(KeyCode.LeftShift) == true)
		{
			if (Input.GetKeyDown(KeyCode.F5) == true)
			{
                // Ctrl+Shift+F5 shows the open dialog again by its name, and does nothing when
                // none is open.
                if (currentGameDialog != null)
                {
				    currentGameDialog.Show(currentGameDialog.DialogName, string.Empty, 0.0f);
                }
			}
		}
	}
	
	public void OnGUI()
	{
		if (currentScene != null)
		{
			currentScene.DrawGUI();
		}
	}

	public Scene currentScene = null;
	public GameDialog currentGameDialog = null;
	
	public ArcadeScene arcadeScene = null;
	
	public float startTime = 0.0f;
	
	public Timer FadeTimer = null;
	
	public bool IgnoreMouseClick = false;
	
	public Scene OldCurrentScene = null;
	public StoryScreen OldCurrentStoryScreen = null;
	public ArrayList OldUsedHoFiles = null;
}
