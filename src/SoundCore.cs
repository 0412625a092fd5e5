/*
 * Plays and coordinates all game audio and persists across scene loads: music (one track or a
 * shuffled-start playlist), environment ambience, random "sweetener" clips picked from the current
 * environment's child objects, and one-shot effects. Update drives everything each frame. It
 * pauses and resumes audio and movies by checking the foreground window on the Windows player,
 * runs Admin.LogicRegistration, and advances the sweetener, playlist and fade timers. Play and
 * Stop methods only set state such as the current source, a fade timer and a fade target. Update
 * then lowers the volume, and when the timer finishes it stops the old source and starts the
 * target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using System;
using System.Runtime.InteropServices;


public class SoundCore : MonoBehaviour 
{

	/// <summary>
	/// Bounds of the random delay between one sweetener ending and the next starting, drawn fresh
	/// by StartSweetenerTimer each time.
	/// </summary>
	private const float SWEETENER_MIN_WAIT = 2.5f;
	private const float SWEETENER_MAX_WAIT = 5f;
	
	/// <summary>
	/// Default gap between the end of one playlist song and the start of the next.
	/// </summary>
	public const float MUSICLIST_WAIT		= 10;
	public const float MUSICLIST_NOTGAME_WAIT	= 1;
	
	/// <summary>
	/// Set from PlayMusicList's waitLength and read by StartMusicListTimer, so each playlist can
	/// use its own gap.
	/// </summary>
	private float MusicListWait = MUSICLIST_WAIT;
	
	//Files on the hard drive?
	private bool LoadSoundsFromHarddrive = false;
	
	/// <summary>
	/// Set by the pause and focus callbacks. On the Windows player, Update forces it back to true
	/// at the end of every frame, so there HasPaused is the real pause signal.
	/// </summary>
	public bool isGameInFocus = true;
	
	//Audio
	public AudioSource CurrentAudioMusic			= null;
	public AudioSource CurrentAudioEnvironment		= null;
	public AudioSource CurrentAudioSweetener		= null;
	
	/// <summary>
	/// Index into MusicList of the song playing or last played; -1 whenever no playlist is active.
	/// </summary>
	public int MusicListIndex = -1;
	public bool didPauseMusic = false;
	public bool didPauseEnvironment = false;
	public bool didPauseSweetener = false;
	public List<string> MusicList = null;
	/// <summary>
	/// Non-null only while waiting between playlist songs.
	/// </summary>
	public Timer MusicListTimer = null;
	
	/// <summary>
	/// Counts down to the next sweetener. It is null while a sweetener plays or when sweeteners are
	/// stopped.
	/// </summary>
	public Timer SweetenerTimer = null;
	/// <summary>
	/// Environment source whose child objects hold the sweetener clips; StartRandomSweetener picks
	/// among them.
	/// </summary>
	public AudioSource SweetenerParent = null;	
	
	//Fade effects!
	private Timer FadeMusicTimer			= null;
	/// <summary>
	/// Source started when the music fade ends; null makes the fade a plain stop.
	/// </summary>
	private AudioSource FadeToMusic			= null;
	/// <summary>
	/// Volume at the start of a fade, scaled each frame by the timer's factor: with 0.8 here and a
	/// factor of 0.5, the volume becomes 0.4.
	/// </summary>
	private float FadeMusicOriginalVolume 	= 1;
	
	private Timer FadeEnvironmentTimer			= null;
	private AudioSource FadeToEnvironment		= null;
	private float FadeEnvironmentOriginalVolume	= 1;
	
	/// <summary>
	/// Sweetener fades have no target and only end in a stop.
	/// </summary>
	private Timer FadeSweetenerTimer		= null;
	private float FadeSweetenerOriginalVolume = 1;

	//Movie Paused Crap
	public ArrayList PausedList = new ArrayList();
	/// <summary>
	/// Movies paused by PauseEverything, restarted and cleared by ContinueEverything, in step with
	/// PausedList.
	/// </summary>
	public ArrayList PausedMovieList = new ArrayList();
	
	//Music
	public AudioSource MusicMainMenu		= null;
	
	/// <summary>
	/// Music sources are assigned on the component and reached by name only through GetMusic.
	/// </summary>
	public AudioSource MusicAdventureForest				= null;
	public AudioSource MusicAdventureOutsideCave		= null;
	public AudioSource MusicAdventureOutsideTower		= null;
	public AudioSource MusicAdventureSecretRoom			= null;
	
	public AudioSource MusicCreepyInsideHouse			= null;
	public AudioSource MusicCreepyInsideShip			= null;
	public AudioSource MusicCreepyKitchen				= null;
	public AudioSource MusicCreepyLibrary				= null;
	public AudioSource MusicCreepyWitchHouse			= null;
	
	public AudioSource MusicMysteryCave					= null;
	public AudioSource MusicMysteryMask					= null;
	public AudioSource MusicMysteryMuseum				= null;
	public AudioSource MusicMysteryMysticalRoom			= null;
	public AudioSource MusicMysteryTemple				= null;
	
	public AudioSource MusicPeacefulBeach				= null;
	public AudioSource MusicPeacefulCaptainsCabin		= null;
	public AudioSource MusicPeacefulDocks				= null;
	public AudioSource MusicPeacefulLivingRoom			= null;
	public AudioSource MusicPeacefulRiver				= null;
	public AudioSource MusicPeacefulShipDeck			= null;
	
	public AudioSource MusicPleasantFountain			= null;
	public AudioSource MusicPleasantGate				= null;
	public AudioSource MusicPleasantMarket				= null;
	public AudioSource MusicPleasantPirateBar			= null;
	
	public AudioSource MusicReallyScaryBoathouse		= null;
	public AudioSource MusicReallyScaryGhostship		= null;
	public AudioSource MusicReallyScaryHiddenLoft		= null;
	public AudioSource MusicReallyScaryHiddenRoom		= null;
	public AudioSource MusicReallyScaryPrison			= null;
	
	//Environment 
	public AudioSource EnvironmentBeach					= null;
	/// <summary>
	/// Environment sources are reached through GetEnvironmentMusic; whichever one PlayEnvironment
	/// receives also supplies the sweetener pool.
	/// </summary>
	public AudioSource EnvironmentInsideBoat			= null;
	public AudioSource EnvironmentInsideRoom			= null;
	public AudioSource EnvironmentInsideScaryRoom		= null;
	public AudioSource EnvironmentInsideStrangeRoom		= null;
	public AudioSource EnvironmentLivingRoom			= null;
	public AudioSource EnvironmentMarketCity			= null;
	public AudioSource EnvironmentNatureForest			= null;
	public AudioSource EnvironmentNatureJungle			= null;
	public AudioSource EnvironmentOnBoat				= null;
	public AudioSource EnvironmentPub					= null;
	
	//Sound FX
	public AudioSource SoundButtonClick					= null;
	/// <summary>
	/// One-shot effects, played through PlaySound.
	/// </summary>
	public AudioSource SoundFoundObject					= null;
	public AudioSource SoundNoMoreClicks					= null;
	public AudioSource SoundOpenDialog					= null;
	public AudioSource SoundPieceLand					= null;
	public AudioSource SoundPiecePickUp					= null;
	public AudioSource SoundPuzzleDone					= null;
	public AudioSource SoundRotatePiece					= null;
	public AudioSource SoundRotateWheel					= null;
	public AudioSource SoundScreenDone					= null;
	public AudioSource SoundWindowLand					= null;
	public AudioSource SoundHint							= null;
	public AudioSource SoundThump							= null;
	public AudioSource SoundTorchStart							= null;
	public AudioSource SoundTorchFound							= null;
	public AudioSource SoundEarthquakeDeep						= null;
	public AudioSource SoundJugBubble4							= null;
	public AudioSource SoundFilledFull							= null;
	public AudioSource SoundReset								= null;
	public AudioSource SoundRiddleCorrect						= null;
	public AudioSource SoundRiddleWrong							= null;
	public AudioSource SoundChapter								= null;
	public AudioSource SoundIntro								= null;
	
	/// <summary>
	/// Windows-player pause state from the foreground-window check; it keeps PauseEverything and
	/// ContinueEverything from running more than once per change.
	/// </summary>
	public bool HasPaused = false;
	
	[DllImport("user32.dll",CharSet=CharSet.Auto,ExactSpelling=true)] 
	public static extern IntPtr GetFocus();
	
	[DllImport("user32.dll",CharSet=CharSet.Auto,ExactSpelling=true)] 
	public static extern IntPtr GetForegroundWindow();//用户窗口处理 
	
	[DllImport("kernel32.dll",CharSet=CharSet.Auto,ExactSpelling=true)] 
	public static extern IntPtr GetCurrentProcess(); //获得本进程的句柄
	
    /// <summary>
    /// Update compares the handle returned for the class and title given there with
    /// GetForegroundWindow's handle.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "FindWindow")]
    public static extern IntPtr FindWindow(string sClassName, string sAppName); 
	
	void Awake()
	{
		// Keeps this object, and so its timers and current sources, alive when a new scene loads.
		DontDestroyOnLoad(gameObject);
		
		if(LoadSoundsFromHarddrive)
		{
			// With LoadSoundsFromHarddrive set, the hint clip is replaced by a file read from the
			// data folder instead of the one assigned on the component.
			SoundHint.clip = Globals.LoadSound("file:///" + Application.dataPath + "/Sound/SFX/hint.ogg");
		}
		// Registers this instance so other code can reach it through Admin.
		Admin.SoundCore = this;
	}
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	/// <summary>
	/// Both this callback and OnApplicationFocus only flip isGameInFocus; nothing is paused here,
	/// and Update and PlayMusic act on the flag later.
	/// </summary>
	private void OnApplicationPause(bool pause)
	{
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
	}
	
	private void OnApplicationFocus(bool focus)
	{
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
	}
	
	private void LostFocus()
	{
		if(isGameInFocus)
		{
			isGameInFocus = false;
		}
	}
	
	private void GotFocus()
	{
		if(!isGameInFocus)
		{
			isGameInFocus = true;
		}
	}

	// Update is called once per frame
	void Update () 
	{
		// The title passed to FindWindow must match the player window exactly, or the two handles
		// never match and the game stays paused.
		if(Application.platform == RuntimePlatform.WindowsPlayer)
		{
			IntPtr window;
			window= FindWindow("UnityWndClass","Pirate Mysteries"); 
			
			IntPtr active=GetForegroundWindow();
			if(window!=active)
			{
				if(!HasPaused)
				{
					// Pauses only on the first frame the window is in the background; HasPaused
					// blocks repeats until focus returns.
					PauseEverything();
					HasPaused=true;
				}
			}
			else
			{
				if(HasPaused)
				{
					HasPaused = false;
					ContinueEverything();
				}
			}
		}

		if(Application.platform == RuntimePlatform.WindowsPlayer)
		{
			//把logic留在在windows player中.
			//任务小人会乱而且无法控制, 经常乱跑一通.
			if(!HasPaused)
			{
				Admin.LogicRegistration();
			}
		}
		else
		{
			Admin.LogicRegistration();
		}

		// All timers below are frozen while paused: on Windows that is decided by HasPaused,
		// elsewhere by isGameInFocus.
		if((Application.platform == RuntimePlatform.WindowsPlayer && !HasPaused) || (Application.platform != RuntimePlatform.WindowsPlayer && isGameInFocus))
		{
			if(Config.SoundOn)
			{
				// Sweetener cycle: the timer expires, a random child clip plays, and when that
				// clip stops playing a new timer starts. The result is an endless loop of gaps and
				// clips.
				if(SweetenerTimer != null)
				{
						SweetenerTimer.Update();
						if(SweetenerTimer.Finished)
						{
							SweetenerTimer = null;
							StartRandomSweetener();
						}
				}
				if(CurrentAudioSweetener != null && !CurrentAudioSweetener.isPlaying)
				{
					CurrentAudioSweetener = null;
					StartSweetenerTimer();
				}
			}
			
			// When the current song ends with no timer running, the wait timer starts. When it
			// finishes, the next song plays only if nothing else started meanwhile.
			if(MusicList != null && isGameInFocus && Config.MusicOn)
			{
				//Check and see if the playing music has stopped...
				if(MusicListTimer == null && CurrentAudioMusic != null && !CurrentAudioMusic.isPlaying)
				{
					StartMusicListTimer();
				}

				//Music list timer
				if(MusicListTimer != null)
				{
					MusicListTimer.Update();
					if(MusicListTimer.Finished)
					{
						MusicListTimer = null;
					
						if(CurrentAudioMusic == null || (CurrentAudioMusic != null && !CurrentAudioMusic.isPlaying))
						{
							// Wraps around the list: with 3 songs, index 2 moves to 3, which
							// resets to 0.
							MusicListIndex++;
							if(MusicListIndex >= MusicList.Count)
							{
								MusicListIndex = 0;
							}
							Globals.WriteLog("MusicList: Playing next song.");
							
							// A name GetMusic does not know gives null, and the resulting
							// exception is swallowed. With no song playing, the next frame starts
							// another wait and then moves on to the following entry.
							try
							{
								if(MusicList.Count != 0)
								{
									AudioSource theMusic = GetMusic(MusicList[MusicListIndex]);
									// Non-looping, so the song ends and the list can advance.
									theMusic.loop = false;
									PlayMusicFile(theMusic);
								}
							}
							catch (Exception ex)
							{
							}							
						}
					}
				}
			}
			
			if(FadeMusicTimer != null)
			{
				FadeMusicTimer.Update();
				if(CurrentAudioMusic != null)
				{
					// The volume follows the timer each frame, starting from the volume saved when
					// the fade began.
					CurrentAudioMusic.volume = FadeMusicTimer.GetPercentageInv() * FadeMusicOriginalVolume;
				}
				
				if(FadeMusicTimer.Finished)
				{
					FadeMusicTimer = null;
					if(CurrentAudioMusic != null)
					{
						CurrentAudioMusic.Stop();
					}
					CurrentAudioMusic = null;
					
					// With a null target this does nothing, so the fade ends in silence.
					PlayMusicFile(FadeToMusic);
				}
			}
	
			if(FadeEnvironmentTimer != null)
			{
				FadeEnvironmentTimer.Update();
				if(CurrentAudioEnvironment != null)
				{
					CurrentAudioEnvironment.volume = FadeEnvironmentTimer.GetPercentageInv() * FadeEnvironmentOriginalVolume;
				}
				
				if(FadeEnvironmentTimer.Finished)
				{
					FadeEnvironmentTimer = null;
					if(CurrentAudioEnvironment != null)
					{
						CurrentAudioEnvironment.Stop();
					}
					CurrentAudioEnvironment = null;
					
					// Does nothing when the target is null, as after StopEnvironment with a fade.
					PlayEnvironmentFile(FadeToEnvironment);
				}
			}
	
			if(FadeSweetenerTimer != null)
			{
				FadeSweetenerTimer.Update();
				if(CurrentAudioSweetener != null)
				{
					CurrentAudioSweetener.volume = FadeSweetenerTimer.GetPercentageInv() * FadeSweetenerOriginalVolume;
				}
				
				if(FadeSweetenerTimer.Finished)
				{
					FadeSweetenerTimer = null;
					if(CurrentAudioSweetener != null)
					{
						CurrentAudioSweetener.Stop();
					}
					CurrentAudioSweetener = null;
					// Clearing the parent and timer as well keeps the sweetener cycle from
					// restarting after the fade.
					SweetenerParent = null;
					SweetenerTimer = null;
				}
			}
		}
		if(Application.platform == RuntimePlatform.WindowsPlayer)
		{
			// Makes focus changes reported by the callbacks last only until the end of the next
			// frame on Windows.
			isGameInFocus = true;
		}
	}
	
	public void StopMusic(bool fadeOut, float fadeOutLength)
	{
		// Clearing the list first stops Update from starting the next playlist song after this one
		// stops.
		MusicList = null;
		MusicListIndex = -1;
		
		
		if(CurrentAudioMusic != null)
		{
			if(fadeOut)
			{
				// Uses the caller's length and a null target, so Update only fades out and stops.
				// Without fadeOut the music stops at once.
				FadeMusicTimer = new Timer(fadeOutLength);
				FadeMusicTimer.Start();
				FadeToMusic = null;
				FadeMusicOriginalVolume = CurrentAudioMusic.volume;
			}
			else
			{
				CurrentAudioMusic.Stop();
				CurrentAudioMusic = null;
			}
		}
	}
	
	public void StopEnvironment(bool fadeOut, float fadeOutLength)
	{
		// SweetenerParent and SweetenerTimer are left alone here; StopSweetener ends the
		// sweeteners.
		if(CurrentAudioEnvironment != null)
		{
			if(fadeOut)
			{
				FadeEnvironmentTimer = new Timer(fadeOutLength);
				FadeEnvironmentTimer.Start();
				FadeToEnvironment = null;
				FadeEnvironmentOriginalVolume = CurrentAudioEnvironment.volume;
			}
			else
			{
				CurrentAudioEnvironment.Stop();
				CurrentAudioEnvironment = null;
			}
		}
	}
	
	public void StopSweetener(bool fadeOut, float fadeOutLength)
	{
		// Cleared before anything else so no new sweetener can be picked. In the fade path,
		// CurrentAudioSweetener stays set until Update finishes the fade.
		SweetenerParent = null;
		SweetenerTimer = null;
		
		if(CurrentAudioSweetener != null)
		{
			if(fadeOut)
			{
				FadeSweetenerTimer = new Timer(fadeOutLength);
				FadeSweetenerTimer.Start();
				FadeSweetenerOriginalVolume = CurrentAudioSweetener.volume;
			}
			else
			{
				CurrentAudioSweetener.Stop();
				CurrentAudioSweetener = null;
			}
		}
	}
	
	public void PlayMusic(AudioSource theMusic, bool fadeOut, bool restartIfSameSong, bool loop)
	{
		if(!isGameInFocus)
		{
			// The request is dropped, not queued, while the game is out of focus.
			return;
		}
		
		if(MusicList != null)
		{
		    // Clear empties the same List instance that was passed to PlayMusicList.
		    MusicList.Clear();
		}
		MusicList = null;
		MusicListIndex = -1;
		
		//If this is the same song and we don't want to restart it, break out
		if(CurrentAudioMusic != null && CurrentAudioMusic == theMusic && CurrentAudioMusic.isPlaying && !restartIfSameSong)
		{
			return;
		}
		
		if(theMusic != null)
		{
			theMusic.loop = loop;
		}
		
		//Fade goes here if fadeOut and currently playing
		if(fadeOut && CurrentAudioMusic != null)
		{
			// The fade length here is fixed at 1, unlike StopMusic's caller-given length. With
			// music off, the track switches without a fade.
			if(Config.MusicOn)
			{
				FadeMusicTimer = new Timer(1F);
				FadeMusicTimer.Start();
				FadeToMusic = theMusic;
				FadeMusicOriginalVolume = CurrentAudioMusic.volume;
			}
			else
			{	
				PlayMusicFile(theMusic);
			}
		}
		else
		{
			PlayMusicFile(theMusic);
		}
		
		// With music off the track still becomes CurrentAudioMusic and is then stopped at once, so
		// the requested track stays recorded.
		if(!Config.MusicOn)
		{
			if(CurrentAudioMusic != null)
			{
				CurrentAudioMusic.Stop();
			}
		}
	}
	
	public void PlayMusicList(List<string> theMusicList, bool restartIfSameList, float waitLength)
	{
		//If this is the same list and we don't want to restart it, break out
		if(this.MusicList == theMusicList && !restartIfSameList)
		{
			return;
		}
		
		MusicList = null;
		MusicListIndex = -1;
		MusicListTimer = null;
		// The wait is stored even if the method returns below.
		MusicListWait = waitLength;
		
		//If no list, stop the current song
		if(theMusicList == null || (theMusicList != null && theMusicList.Count == 0))
		{
			return;
		}
		
		this.MusicList = theMusicList;
		// The integer Range excludes its upper bound: with 4 songs the start is 0 to 3, and Update
		// then advances in order.
		MusicListIndex = UnityEngine.Random.Range(0,this.MusicList.Count);
		
		// Every name must be one GetMusic knows; unlike in Update, nothing here catches the
		// failure.
		AudioSource theMusic = GetMusic(MusicList[MusicListIndex]);
		theMusic.loop = false;
		Globals.WriteLog("MusicList: Starting first song.");
		PlayMusicFile(theMusic);
		
		if(!Config.MusicOn)
		{
			if(CurrentAudioMusic != null)
			{
				CurrentAudioMusic.Stop();
			}
		}
	}
	
	public void PlayEnvironment(AudioSource theEnvironment, bool fadeOut, bool restartIfSameSong, bool loop)
	{
		//If this is the same song and we don't want to restart it, break out
		if(CurrentAudioEnvironment != null && CurrentAudioEnvironment == theEnvironment && CurrentAudioEnvironment.isPlaying && !restartIfSameSong)
		{
			return;
		}
		
		// The sweetener pool switches to the new environment and its timer restarts before any
		// fade, so the first sweetener can play during the fade.
		SweetenerParent = theEnvironment;
		StartSweetenerTimer();
		
		if(theEnvironment != null)
		{
			theEnvironment.loop = loop;
		}
		
		//Fade goes here if fadeOut and currently playing
		if(fadeOut && CurrentAudioEnvironment != null)
		{
			// Environment audio follows the music setting, not the sound setting.
			if(Config.MusicOn)
			{
				FadeEnvironmentTimer = new Timer(1F);
				FadeEnvironmentTimer.Start();
				FadeToEnvironment = theEnvironment;
				FadeEnvironmentOriginalVolume = CurrentAudioEnvironment.volume;
			}
			else
			{
				PlayEnvironmentFile(theEnvironment);
			}
		}
		else
		{
			PlayEnvironmentFile(theEnvironment);
		}

		if(!Config.MusicOn)
		{
			if(CurrentAudioEnvironment != null)
			{
				CurrentAudioEnvironment.Stop();
			}
		}
	}
	
	private void PlayMusicFile(AudioSource theMusic)
	{
		if(theMusic != null)
		{
			// The song before ends here, and a fade-out still running ends with it
			FadeMusicTimer = null;
			if(CurrentAudioMusic != null)
			{
				CurrentAudioMusic.Stop();
			}
			CurrentAudioMusic = theMusic;
			// Resetting to the configured volume also undoes any fade-lowered volume left on this
			// source.
			CurrentAudioMusic.volume = Config.MusicVolume;
			CurrentAudioMusic.Play();	
		}
	}
	
	private void PlayEnvironmentFile(AudioSource theEnvironment)
	{
		if(theEnvironment != null)
		{
			// Unlike PlayMusicFile, the previous environment source is not stopped here; in
			// PlayEnvironment's fade path, Update stops it before calling this.
			CurrentAudioEnvironment = theEnvironment;
			CurrentAudioEnvironment.volume = Config.MusicVolume;
			CurrentAudioEnvironment.Play();	
		}		
	}
	
	private void PlaySweetenerFile(AudioSource theSweetener)
	{
		if(theSweetener != null)
		{
			CurrentAudioSweetener = theSweetener;
			// Sweeteners use the sound-effect volume, while environments use the music volume.
			CurrentAudioSweetener.volume = Config.SoundVolume;
			CurrentAudioSweetener.Play();	
		}		
	}
	
	public void PlaySound(AudioSource theSound)
	{
		// Effects requested while sound is off are dropped, not queued.
		if(!Config.SoundOn)
		{
			return;
		}
		
		if(theSound != null)
		{
			theSound.volume = Config.SoundVolume;
			theSound.Play();
		}		
	}
	
	private void StartRandomSweetener()
	{
		// Update has already nulled the timer, so returning here stops the sweetener cycle until
		// PlayEnvironment restarts it.
		if(!Config.SoundOn)
		{
			return;
		}
		
		if(SweetenerParent != null)
		{
			// The parent needs at least one child. With 3 children the integer Range picks 0, 1 or
			// 2.
			int children = SweetenerParent.gameObject.transform.GetChildCount();
			AudioSource sweetener = (AudioSource)SweetenerParent.gameObject.transform.GetChild(UnityEngine.Random.Range(0,children)).gameObject.GetComponent("AudioSource");
			// If the chosen child has no AudioSource, nothing plays and no new timer starts, so
			// the cycle stops.
			PlaySweetenerFile(sweetener);
		}
	}
	
	private void StartSweetenerTimer()
	{
		// The float Range includes both ends, so delays fall between 2.5 and 5.
		SweetenerTimer = new Timer(UnityEngine.Random.Range(SWEETENER_MIN_WAIT,SWEETENER_MAX_WAIT));
		SweetenerTimer.Start();
	}
	
	private void StartMusicListTimer()
	{
		// Reads MusicListWait at start time, so a later PlayMusicList with another wait affects
		// only future gaps.
		MusicListTimer = new Timer(MusicListWait);
		MusicListTimer.Start();		
	}
	
	public void StopEverything()
	{
		// Nulling every list and timer leaves Update nothing to advance; the loop below then stops
		// every playing source in the scene, including effects.
		MusicList = null;
		MusicListIndex = -1;
		FadeMusicTimer = null;
		MusicListTimer = null;
		SweetenerParent = null;
		SweetenerTimer = null;
		FadeEnvironmentTimer = null;
		CurrentAudioEnvironment = null;
		CurrentAudioMusic = null;
		CurrentAudioSweetener = null;
		
		foreach(AudioSource a in GameObject.FindObjectsOfType(typeof(AudioSource)))
		{
			if(a.isPlaying)
			{
				Globals.WriteLog("STOPPING: " + a.name);
				a.Stop();
			}
		}
	}
	
	public void PauseEverything()
	{
		// Cleared first so a second pause does not keep entries from an earlier one.
		PausedList.Clear();
		PausedMovieList.Clear();
		foreach(AudioSource a in GameObject.FindObjectsOfType(typeof(AudioSource)))
		{
			// Only sources playing right now are recorded, so resuming never starts one that was
			// already stopped.
			if(a.isPlaying)
			{
				Globals.WriteLog("PAUSING: " + a.name);
				a.Pause();	
				PausedList.Add(a);
			}	
		}
		
		//Pause Movies..
		foreach(GUITexture g in GameObject.FindObjectsOfType(typeof(GUITexture)))
		{
			// Only GUITextures whose texture is exactly a MovieTexture are paused.
			if (g.texture!=null&&g.texture.GetType()==typeof(MovieTexture))
			{	
				MovieTexture m =(MovieTexture)g.texture;
					
				if(m.isPlaying)
				{
					Globals.WriteLog("PAUSING MOVIE: " + m.name);
					m.Pause();	
					PausedMovieList.Add(m);
				}
			}
		}
			
	}
	
	public void ContinueEverything()
	{
		foreach(AudioSource a in PausedList)
		{
			Globals.WriteLog("CONTINUE: " + a.name);
			a.Play();	
		}
		
		foreach(MovieTexture m in PausedMovieList)
		{
			Globals.WriteLog("CONTINUE MOVIE: " + m.name);
			m.Play();	
		}		
		
		// Cleared after resuming so the next pause builds a fresh list.
		PausedList.Clear();
		PausedMovieList.Clear();
	}
	
	public AudioSource GetEnvironmentMusic(string theEnvironment)
	{
		AudioSource r=null;
		// Matches case-insensitively: "NatureForest" becomes "natureforest" and returns
		// EnvironmentNatureForest. An unknown name returns null, and a null argument throws on
		// ToLower.
		switch(theEnvironment.ToLower())
		{
			case "beach":
				r=EnvironmentBeach;
				break;
			case "insideboat":
				r=EnvironmentInsideBoat;
				break;
			case "insideroom":
				r=EnvironmentInsideRoom;
				break;
			case "insidescaryroom":
				r=EnvironmentInsideScaryRoom;
				break;
			case "insidestrangeroom":
				r=EnvironmentInsideStrangeRoom;
				break;
			case "livingroom":
				r=EnvironmentLivingRoom;
				break;
			case "marketcity":
				r=EnvironmentMarketCity;
				break;
			case "natureforest":
				r=EnvironmentNatureForest;
				break;
			case "naturejungle":
				r=EnvironmentNatureJungle;
				break;
			case "onboat":
				r=EnvironmentOnBoat;
				break;
			case "pub":
				r=EnvironmentPub;
				break;
		}
		return r;
	}
	
	public AudioSource GetMusic(string theMusic)
	{
		AudioSource r=null;
		// Same rules as GetEnvironmentMusic: "Peaceful_Beach" returns MusicPeacefulBeach, an
		// unknown name gives null.
		switch(theMusic.ToLower())
		{
			case "adventure_forest":
				r=MusicAdventureForest;
				break;
			case "adventure_outside_cave":
				r=MusicAdventureOutsideCave;
				break;
			case "adventure_outside_tower":
				r=MusicAdventureOutsideTower;
				break;
			case "adventure_secret_room":
				r=MusicAdventureSecretRoom;
				break;
			
			case "creepy_inside_house":
				r=MusicCreepyInsideHouse;
				break;
			case "creepy_inside_ship":
				r=MusicCreepyInsideShip;
				break;
			case "creepy_kitchen":
				r=MusicCreepyKitchen;
				break;
			case "creepy_library":
				r=MusicCreepyLibrary;
				break;
			case "creepy_witch_house":
				r=MusicCreepyWitchHouse;
				break;
			
			case "mainmenu":
				r=MusicMainMenu;
				break;
			
			case "mystery_cave":
				r=MusicMysteryCave;
				break;
			case "mystery_mask":
				r=MusicMysteryMask;
				break;
			case "mystery_museum":
				r=MusicMysteryMuseum;
				break;
			case "mystery_mystical_room":
				r=MusicMysteryMysticalRoom;
				break;
			case "mystery_temple":
				r=MusicMysteryTemple;
				break;
			
			case "peaceful_beach":
				r=MusicPeacefulBeach;
				break;
			case "peaceful_captains_cabin":
				r=MusicPeacefulCaptainsCabin;
				break;
			case "peaceful_docks":
				r=MusicPeacefulDocks;
				break;
			case "peaceful_living_room":
				r=MusicPeacefulLivingRoom;
				break;
			case "peaceful_river":
				r=MusicPeacefulRiver;
				break;
			case "peaceful_ship_deck":
				r=MusicPeacefulShipDeck;
				break;
			
			case "pleasant_fountain":
				r=MusicPleasantFountain;
				break;
			case "pleasant_gate":
				r=MusicPleasantGate;
				break;
			case "pleasant_market":
				r=MusicPleasantMarket;
				break;
			case "pleasant_pirate_bar":
				r=MusicPleasantPirateBar;
				break;
			
			case "really_scary_boathouse":
				r=MusicReallyScaryBoathouse;
				break;
			case "really_scary_ghostship":
				r=MusicReallyScaryGhostship;
				break;
			case "really_scary_hidden_loft":
				r=MusicReallyScaryHiddenLoft;
				break;
			case "really_scary_hidden_room":
				r=MusicReallyScaryHiddenRoom;
				break;
			case "really_scary_prison":
				r=MusicReallyScaryPrison;
				break;
		}
		return r;
	}
}
