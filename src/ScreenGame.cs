/*
 * Hosts the main game scene and passes each frame update and GUI draw on to Admin. Awake builds
 * the menu panels and HUD from prefabs, records the navigation buttons, starts the story if it has
 * no index yet, then creates and hides every open scene and shows the current one. Start then
 * shows any dialog or chat restored from a save. Focus and pause events store hint values when
 * focus is lost and reload them 0.5 s after it returns.
 */
using UnityEngine;

public class ScreenGame : MonoBehaviour
{	
	/// <summary>
	/// True from a focus regain until ReloadHint runs. While it is set, both LostFocus and GotFocus
	/// ignore events.
	/// </summary>
	public bool hintWaitingForReload = false;
	/// <summary>
	/// Lets a change that arrives through both the pause callback and the focus callback act only
	/// once.
	/// </summary>
	public bool isGameInFocus = true;

	private void OnApplicationQuit()
	{
		// Save values for hint
		Admin.StoreHintValues();
		
		Globals.Save(false);
		Globals.OnApplicationQuitCheck();
	}
	
	private void Awake()
	{
		Transform parent = GameObject.Find("UIPanelManager").transform;
		GameObject go = null;

		go = (GameObject)Instantiate(Admin.PrefabPanelCredits);
		go.transform.parent = parent;
		// Removing the "(Clone)" suffix that Unity adds keeps each instance named the same as its
		// prefab.
		go.name = go.name.Replace("(Clone)", string.Empty);
		
		go = (GameObject)Instantiate(Admin.PrefabPanelOptions);
		go.transform.parent = parent;
		go.name = go.name.Replace("(Clone)", string.Empty);

		go = (GameObject)Instantiate(Admin.PrefabPanelHelp);
		go.transform.parent = parent;
		go.name = go.name.Replace("(Clone)", string.Empty);
		
		go = (GameObject)Instantiate(Admin.PrefabPanelGameMenu);
		go.transform.parent = parent;
		go.name = go.name.Replace("(Clone)", string.Empty);
		
		go = (GameObject)Instantiate(Admin.PrefabGameHudButtons);
		// The HUD buttons are placed at the scene root rather than under the panel manager.
		go.transform.parent = null;
		go.name = go.name.Replace("(Clone)", string.Empty);

		go = (GameObject)Instantiate(Admin.PrefabPanelVictory);
		go.transform.parent = parent;
		go.name = go.name.Replace("(Clone)", string.Empty);

		// Looked up after the prefabs are instantiated, so objects created from them can be found
		// by name.
		Admin.navButtonGlobe = GameObject.Find("ButtonNavGlobe");
		Admin.navButtonUp = GameObject.Find("ButtonNavUp");
		Admin.navButtonDown = GameObject.Find("ButtonNavDown");
		Admin.navButtonLeft = GameObject.Find("ButtonNavLeft");
		Admin.navButtonRight = GameObject.Find("ButtonNavRight");

		// Stop all sound
		Admin.SoundCore.StopEverything();
		
		// Check scenes
		if (Admin.CurrentStoryIndex == -1)
		{
			// While the story index is still -1, the story is advanced with true before any scenes
			// are set up.
			Admin.NextStoryScreen(true);
		}

		// Make sure they are all created
		foreach (Scene currentScene in Admin.OpenScenes)
        {
			// Each open scene gets its objects at most once. Every scene is then hidden, so only
			// the one shown below is visible.
			if (currentScene.hasCreatedGameObjects == false)
			{
				currentScene.CreateSceneGameObjects();
			}
			
			currentScene.Hide();
		}
		
		// Start fade in
		Admin.StartJustFadeIn();
		
		// Show the current scene
		Admin.ShowCurrentScene();

		Globals.SetLocalizationTextGame();
	}
	
	void Start()
	{
		Admin.Start();
		Globals.CreateMouseCursor(Layers.MinigameMenu);
		
		// Check loaded game data
		if (Admin.LoadCurrentGameDialog != string.Empty)
		{
			Admin.ShowDialog(Admin.LoadCurrentGameDialog, true, true, string.Empty, 0.0f);
			// Cleared after use so that a restored dialog or chat opens only once.
			Admin.LoadCurrentGameDialog = string.Empty;
		}
		if (Admin.LoadCurrentGameChat != string.Empty)
		{
			Admin.ShowChat(Admin.LoadCurrentGameChat, true);
			Admin.LoadCurrentGameChat = string.Empty;
		}
		
		// Active objects
		if (Admin.CurrentScene != null)
		{
			if (Admin.CurrentScene.sceneType == Scene.SCENE_TYPE.HIDDENOBJECT)
			{
				HoScene hoScene = (HoScene)Admin.CurrentScene;
				if (hoScene.completedScene == false)
				{
					hoScene.CheckHowManyObjectsLeft();
				}
			}
		}
		
		// Setup all buttons
		Globals.SetAllButtonsClickSound();
	}
	
	void Update()
	{
		Admin.Update();
	}
	
	// Every frame update the GUI.
	void OnGUI() 
	{
		Admin.OnGUI();
	}
	
	// Pause
	void OnApplicationPause(bool pause)
	{
		if (pause == true)
		{
			LostFocus();
		}
		else
		{
			GotFocus();
		}
	}
	
	// Pause (pc)
	void OnApplicationFocus(bool focus)
	{
		if (focus == true)
		{
			GotFocus();
		}
		else
		{
			LostFocus();
		}
	}
	
	// Pause movement and raycast
	private void LostFocus()
	{
		if ((isGameInFocus == true)&&
			(this.hintWaitingForReload == false))
		{
			isGameInFocus = false;
			
			// Save values for hint
			Admin.StoreHintValues();
		}
	}
	
	// Continue movement raycast
	private void GotFocus()
	{
		if ((isGameInFocus == false)&&
			(this.hintWaitingForReload == false))
		{
			isGameInFocus = true;
			
			// Should reload hint (0.5 delay)
			this.Invoke("ReloadHint", 0.5f);
			this.hintWaitingForReload = true;
		}
	}
	
	// Reload hint
	private void ReloadHint()
	{
		// The as-cast gives null for scenes that are not a HoScene; for those scenes this method
		// only clears the flag.
		HoScene theScene = Admin.CurrentScene as HoScene;
		
		if (theScene != null)
		{
			// Kill objects animation
			EZAnimator.instance.End(theScene.goHintArrow);
			EZAnimator.instance.End(theScene.goHintMask);
			
			Admin.SetHintValues();
		}
		
		// Should reload hint done
		this.hintWaitingForReload = false;
	}
}
