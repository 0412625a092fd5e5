/*
 * Shows a comic-strip chat screen for the current story screen. Start builds a GameChat only to
 * read its background name, which picks the background object to show, the pool of music tracks
 * and a start delay. That first chat is then cleared and dropped. When StartTimer ends, Update
 * creates and shows the chat again and updates it every frame. CloseScreen starts a two-second
 * fade, and when it ends Update advances the story and loads ScreenGame.
 */
using UnityEngine;

public class ScreenChat : MonoBehaviour
{
	/// <summary>
	/// Null from the end of Start until StartTimer finishes; during that time LogicDebug and the
	/// per-frame update skip it.
	/// </summary>
	private GameChat TheGameChat = null;
	
	// Background images
	public GameObject BackgroundEnding = null;
	public GameObject BackgroundBeach = null;
	public GameObject BackgroundCave = null;
	public GameObject BackgroundPub = null;
	public GameObject BackgroundTower = null;
	public GameObject BackgroundGhostShip = null;
	
	// Timers
	private Timer StartTimer = null;
	private Timer FadeToExit = null;
	
	private void OnApplicationQuit()
	{
		Globals.Save(false);
		Globals.OnApplicationQuitCheck();
	}

	private void Awake()
	{
		Admin.CheckGameStart(Application.loadedLevelName);
	}
	
	private void Start() 
	{
		// Check start
		if (Admin.GameStartLoaded == true)
		{
			// Check
			if (Admin.CurrentStoryScreen != null)
			{
				// Music list
				System.Collections.Generic.List<string> musicList = new System.Collections.Generic.List<string>();
				musicList.Clear();
				
				// Create chat window, first load, second show (for foreground and background)
				TheGameChat = new GameChat();
				TheGameChat.Show(Admin.CurrentStoryScreen.Comicstrip);

				// The background name is lower-cased. Any name that matches no case, including an
				// empty one, takes the default branch: no background object is activated and all
				// 29 tracks go into the pool.
				switch (TheGameChat.ChatBackground.ToLower())
				{
					default:
						musicList.Add("adventure_forest");
						musicList.Add("adventure_outside_cave");
						musicList.Add("adventure_outside_tower");
						musicList.Add("adventure_secret_room");
						musicList.Add("creepy_inside_house");
						musicList.Add("creepy_inside_ship");
						musicList.Add("creepy_kitchen");
						musicList.Add("creepy_library");
						musicList.Add("creepy_witch_house");
						musicList.Add("mystery_cave");
						musicList.Add("mystery_mask");
						musicList.Add("mystery_museum");
						musicList.Add("mystery_mystical_room");
						musicList.Add("mystery_temple");
						musicList.Add("peaceful_beach");
						musicList.Add("peaceful_captains_cabin");
						musicList.Add("peaceful_docks");
						musicList.Add("peaceful_living_room");
						musicList.Add("peaceful_river");
						musicList.Add("peaceful_ship_deck");
						musicList.Add("pleasant_fountain");
						musicList.Add("pleasant_gate");
						musicList.Add("pleasant_market");
						musicList.Add("pleasant_pirate_bar");
						musicList.Add("really_scary_boathouse");
						musicList.Add("really_scary_ghostship");
						musicList.Add("really_scary_hidden_loft");
						musicList.Add("really_scary_hidden_room");
						musicList.Add("really_scary_prison");
						
						StartTimer = new Timer(1.0f);
						StartTimer.Start();
						break;
					
					case "ending":
						BackgroundEnding.active = true;
						
						musicList.Add("peaceful_beach");
						musicList.Add("peaceful_living_room");
						musicList.Add("peaceful_river");
						musicList.Add("pleasant_fountain");
						musicList.Add("pleasant_market");
						
						// The ending screen waits 4 seconds before the chat appears, the beach
						// waits 0.5 seconds, and every other background waits 1 second.
						StartTimer = new Timer(4.0f);
						StartTimer.Start();
						break;
						
					case "beach":
						BackgroundBeach.active = true;
						
						musicList.Add("peaceful_beach");
						musicList.Add("peaceful_living_room");
						musicList.Add("peaceful_river");
						musicList.Add("peaceful_ship_deck");
						musicList.Add("pleasant_fountain");
						musicList.Add("pleasant_gate");
						
						StartTimer = new Timer(0.5f);
						StartTimer.Start();
						break;
						
					case "cave":
						BackgroundCave.active = true;
						
						musicList.Add("adventure_outside_cave");
						musicList.Add("mystery_cave");
						musicList.Add("mystery_mask");
						musicList.Add("mystery_museum");
						
						StartTimer = new Timer(1.0f);
						StartTimer.Start();
						break;
						
					case "pub":
						BackgroundPub.active = true;
						
						musicList.Add("pleasant_market");
						musicList.Add("pleasant_pirate_bar");
						
						StartTimer = new Timer(1.0f);
						StartTimer.Start();
						break;
						
					case "tower":
						BackgroundTower.active = true;
						
						musicList.Add("peaceful_beach");
						musicList.Add("peaceful_captains_cabin");
						musicList.Add("peaceful_living_room");
						musicList.Add("peaceful_river");
						musicList.Add("peaceful_ship_deck");
						musicList.Add("pleasant_fountain");
						musicList.Add("pleasant_gate");
						
						StartTimer = new Timer(1.0f);
						StartTimer.Start();
						break;
						
					case "ghostship":
						BackgroundGhostShip.active = true;
						
						musicList.Add("peaceful_beach");
						musicList.Add("peaceful_captains_cabin");
						musicList.Add("peaceful_living_room");
						musicList.Add("peaceful_river");
						musicList.Add("peaceful_ship_deck");
						musicList.Add("pleasant_fountain");
						musicList.Add("pleasant_gate");
						
						StartTimer = new Timer(1.0f);
						StartTimer.Start();
						break;
				}
				
				// Sound
				Admin.SoundCore.StopEverything();
				// All previous audio is stopped first, so only the chosen pool plays on this
				// screen.
				Admin.SoundCore.PlayMusicList(musicList, false, SoundCore.MUSICLIST_NOTGAME_WAIT);
				
				// Clear
				TheGameChat.Clear();
				// The first chat was needed only for ChatBackground; the chat the player sees is
				// created once StartTimer finishes.
				TheGameChat = null;
				
				// Mouse
				Globals.CreateMouseCursor(Layers.Default);
				Globals.StartBlackBehindFade("BlackFadeObjectStart", false, false, -8.5f, 0.0f, 1.0f, Layers.Default, 1.0f, 0.0f);

				// Only the "chat-ending1" strip plays the deep earthquake sound, and loop is set
				// before the sound plays.
				if (Admin.CurrentStoryScreen.Comicstrip == "chat-ending1")
				{
					Admin.SoundCore.SoundEarthquakeDeep.loop = true;
					Admin.SoundCore.PlaySound(Admin.SoundCore.SoundEarthquakeDeep);
				}
			}
			
			// Setup all buttons
			Globals.SetAllButtonsClickSound();
		}
	}
	
	private void Update()
	{
		// Debug
		LogicDebug();
		
		// Checked before StartTimer, so once the exit has begun the story advances as soon as the
		// two-second timer finishes.
		if (this.FadeToExit != null)
		{
			this.FadeToExit.Update();
			
			if (this.FadeToExit.Finished == true)
			{
				this.FadeToExit = null;
				
				Admin.NextStoryScreen(false);
				
				// Make sure game is not loading already
				if (Application.isLoadingLevel == false)
	            {
					Globals.LoadGotoScreen("ScreenGame");
				}
			}
		}
		
		if (this.StartTimer != null)
		{
			this.StartTimer.Update();
			
			if (this.StartTimer.Finished == true)
			{
				// Nulled first so the chat is created only once. The second Show call uses the
				// same Comicstrip as the call in Start.
				this.StartTimer = null;

				TheGameChat = new GameChat();
				TheGameChat.Show(Admin.CurrentStoryScreen.Comicstrip);
				
				// Setup all buttons
				Globals.SetAllButtonsClickSound();
			}
		}
		
		if (TheGameChat != null)
		{
			TheGameChat.Update();
		}
	}
	
	/// <summary>
	/// Holding left Ctrl and left Shift and pressing F5 calls Show again with the current chat's
	/// own name, which reloads it in place. Nothing happens before the chat exists.
	/// </summary>
	public void LogicDebug()
	{
		if ((Input.GetKey(KeyCode.LeftControl) == true)&&
			(Input.GetKey(KeyCode.LeftShift) == true)&&
			(Input.GetKeyDown(KeyCode.F5) == true))
		{
			if (TheGameChat != null)
			{
				TheGameChat.Show(TheGameChat.ChatName);
			}
		}
	}
	
	/// <summary>
	/// Music, environment and sweetener audio are stopped with 1.75 passed to each call, which is
	/// shorter than the 2-second timer that triggers the scene load.
	/// </summary>
	public void CloseScreen()
	{
		this.FadeToExit = new Timer(2.0f);
		this.FadeToExit.Start();
		
		// Fade out
		Globals.StartBlackBehindFade("BlackFadeObjectStart", true, false, -8.5f, 0.0f, 1.0f, Layers.Default, 1.0f, 1.0f);
		
		// Sound
		Admin.SoundCore.StopMusic(true, 1.75f);
		Admin.SoundCore.StopEnvironment(true, 1.75f);
		Admin.SoundCore.StopSweetener(true, 1.75f); 
	}
}
