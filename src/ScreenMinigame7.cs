using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Puzzle 7: Glass filling game.
/// </summary>
public class ScreenMinigame7 : MonoBehaviour {
    // Prefabs.
    public GameObject PrefabPanelGameMenu;
    public GameObject PrefabParticleMinigameFinished;
    public GameObject PrefabAnimParticleMagicGlass;
    public GameObject GoSkipButton;
    // Variables.
    private Minigame7SmallGlass draggingSmallGlass = null;
    private ArrayList listBigGlasses = new ArrayList();
    private ArrayList listSmallGlasses = new ArrayList();
	// The other variables.
	private Minigame7BigGlass bigGlassIncreasingGlass;
	private float bigGlassIncreaseValue;
	private Timer bigGlassIncreaseTimer;
	private Timer finishedTimer;
	private Timer FadeToExit;
	private Timer SkipPuzzleTimer;
	private Timer victoryTimer;
	private GameObject victoryParticle;
	private string cheatString = string.Empty;
	// Other.
	private bool shownResetMessageBox = false;

	/// <summary>
	/// Raises the quit event.
	/// </summary>
	private void OnApplicationQuit() {
        // Saves before the global quit check runs.
        Globals.Save(false);
        Globals.OnApplicationQuitCheck();
	}

	/// <summary>
	/// Raises the awake event.
	/// </summary>
	void Awake () {
		// Check whether we need to load the game start or not.
		Admin.CheckGameStart(Application.loadedLevelName);
		if (Admin.GameStartLoaded) {
            // Load the global prefabs.
            Transform PanelManagerObject = GameObject.Find("UIPanelManager").transform;
            GameObject tempObject;
            // Load the credits panel, set it in the manager.
            tempObject = (GameObject) Instantiate(Admin.PrefabPanelCredits);
            tempObject.transform.parent = PanelManagerObject;
            // The suffix is stripped so that later GameObject.Find("PanelVictory") or
            // "PanelGameMenu" lookups find these panels by their prefab name.
            tempObject.name = tempObject.name.Replace("(Clone)", string.Empty);
            // Load in the options panel and set it in the manager.
            tempObject = (GameObject) Instantiate(Admin.PrefabPanelOptions);
            tempObject.transform.parent = PanelManagerObject;
            tempObject.name = tempObject.name.Replace("(Clone)", string.Empty);
            // Load in the help panel and set it in the manager.
            tempObject = (GameObject) Instantiate(Admin.PrefabPanelHelp);
            tempObject.transform.parent = PanelManagerObject;
            tempObject.name = tempObject.name.Replace("(Clone)", string.Empty);
            // Load in the game menu panel and set it in the manager.
            tempObject = (GameObject) Instantiate(Admin.PrefabPanelGameMenu);
			tempObject.transform.parent = PanelManagerObject;
			tempObject.name = tempObject.name.Replace("(Clone)", string.Empty);
			// Load in the victory panel and set it in the manager.
			tempObject = (GameObject) Instantiate(Admin.PrefabPanelVictory);
			tempObject.transform.parent = PanelManagerObject;
			tempObject.name = tempObject.name.Replace("(Clone)", string.Empty);
			Globals.CreateMouseCursor(Layers.MinigameMenu);
			Globals.StartBlackBehindFade("BlackFadeObjectStart", false, false, -8.5f, 0.0f, 1.0f, Layers.MinigameMenu, 1.0f, 0.0f);
			
			// Play the music.
			Admin.SoundCore.StopEverything();
			List<string> musicList = new List<string>();
			musicList.Clear();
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
			Admin.SoundCore.PlayMusicList(musicList, false, SoundCore.MUSICLIST_NOTGAME_WAIT);

			// Hidden until SkipPuzzleTimer in Update finishes.
			GoSkipButton.SetActiveRecursively(false);
			Globals.SetLocalizationTextMinigame();
		}
	}

	/// <summary>
	/// Raises the start event.
	/// </summary>
	void Start() {
		if (Admin.GameStartLoaded) {
			// Create the level.
			this.CreateLevel();
			// Set all button's click sounds.
			Globals.SetAllButtonsClickSound();
		}
	}

	/// <summary>
	/// Raises the update event.
	/// </summary>
	void Update() {
		Admin.LogicDebug();
		// Skip checks if there is a dialog and show it if there is any.
		if (Admin.CurrentGameDialog != null) {
			Admin.CurrentGameDialog.Update();
			// The null guard starts the skip countdown only once per press. Because the timer is
			// cleared when it finishes, a later dialog's OK arms it again.
			if (Admin.CurrentGameDialog != null && Admin.CurrentGameDialog.HasPressedOK && SkipPuzzleTimer == null) {
				SkipPuzzleTimer = new Timer(60);
				SkipPuzzleTimer.Start();
			}
			return;
		}
		// Show the skip button.
		if (SkipPuzzleTimer != null) {
			SkipPuzzleTimer.Update();
			if (SkipPuzzleTimer.Finished) {
				SkipPuzzleTimer = null;
				GoSkipButton.SetActiveRecursively(true);
			}
		}
		// Cheats.
		this.LogicCheats();
		// Check the minigame.
		this.LogicMinigame();
		// Check finished state.
		this.LogicFinished();
	}

	/// <summary>
	/// Logics for any cheat keys.
	/// </summary>
	public void LogicCheats() {
		string inputString = Input.inputString;
		char inputChar;
		for (int i = 0; i < inputString.Length; i++) {
			inputChar = inputString[i];
			cheatString += inputChar;
		}
		// Typing the word anywhere in the buffer completes the puzzle, in any letter case.
		if (cheatString.ToLower().Contains("pirate")) {
			cheatString = string.Empty;
			// Complete the puzzle.
			this.CompleteMinigame();
		}
		// Once the buffer reaches 20 chars the first 10 are dropped, keeping at least 10. That is
		// more than the 6 letters of the word, so a word typed across a trim still matches.
		if (cheatString.Length >= 20) {
			cheatString = cheatString.Substring(10);
		}
	}

	/// <summary>
    /// Completes the minigame.
    /// </summary>
    private void CompleteMinigame() {
        // Only the big glasses are filled. LogicFinished sees them all correct on its next check
        // and starts the victory sequence. Small glasses stay as they were.
        foreach (Minigame7BigGlass bigGlass in this.listBigGlasses) {
            bigGlass.filledVolume = bigGlass.correctVolume;
            this.SetBigGlassLevel(bigGlass, bigGlass.filledVolume);
        }
    }
	
	/// <summary>
	/// Logics for the minigame.
	/// </summary>
	private void LogicMinigame() {
		// Check whether we are actually finished or not.
		if (Admin.IsShowingMenu || this.finishedTimer != null) {
			return;
		}
		// Move the dragging glass.
		if (this.draggingSmallGlass != null) {
            Vector3 newPosition = Globals.GetScreenToWorldPoint(Input.mousePosition.x, Input.mousePosition.y, 3.75f, 0.0f, 0.0f, false);
            this.draggingSmallGlass.gameObject.transform.position = newPosition;
		}
		// Check the small glasses.
		bool hasFoundNewGlass = false;
		bool hasDonePressedGlass = false;
        if (Input.GetMouseButtonDown(0)) {
            foreach (Minigame7SmallGlass smallGlass in this.listSmallGlasses) {
				// Pop back any glass in the air (might've exited before).
				if (smallGlass.gameObject.transform.position.z == 4.25f && smallGlass.gameObject.GetComponent("iTween") == null) {
					smallGlass.gameObject.transform.position = new Vector3(smallGlass.gameObject.transform.position.x, smallGlass.gameObject.transform.position.y, 5.0f);
				}
                // Check if this one is being moused over.
                if (smallGlass.IsMouseOver() && !smallGlass.HasBeenUsed && this.draggingSmallGlass != smallGlass) {
					// Go ahead and check whether we should release other glasses if we release this one.
					if (this.draggingSmallGlass != null) {
						// If previous glass, reset.
						Vector3 currentPosition = new Vector3(this.draggingSmallGlass.gameObject.transform.position.x, this.draggingSmallGlass.gameObject.transform.position.y, 4.25f);
						Vector3 origPosition = new Vector3(this.draggingSmallGlass.OriginalPosition.x, this.draggingSmallGlass.OriginalPosition.y, 4.25f);
						this.draggingSmallGlass.gameObject.transform.position = currentPosition;
						iTween.MoveTo(this.draggingSmallGlass.gameObject, iTween.Hash("position", origPosition, "time", 0.75f, "oncomplete", "OnCompleteMovingBackSmallGlass", "oncompletetarget", this.gameObject));
						this.draggingSmallGlass = null;
					}
                    this.draggingSmallGlass = smallGlass;
                    hasFoundNewGlass = true;
                }
            }
        }
		// Check the big glasses.
		foreach (Minigame7BigGlass bigGlass in this.listBigGlasses) {
			// Pours need a click while holding a glass, no pour already animating, and a target
			// not yet at its correct volume.
			if (this.draggingSmallGlass != null && bigGlass.IsMouseOver() && Input.GetMouseButtonDown(0) && this.bigGlassIncreaseTimer == null && !Mathf.Approximately(bigGlass.filledVolume, bigGlass.correctVolume)) {
				// Check whether we can increase this glass or not.
				if (bigGlass.filledVolume + this.draggingSmallGlass.Volume <= 0.81f) {
                    // Move the small glass.
					this.bigGlassIncreaseTimer = new Timer(0.5f);
					this.bigGlassIncreaseTimer.Start();
					this.bigGlassIncreaseValue = this.draggingSmallGlass.Volume;
					this.bigGlassIncreasingGlass = bigGlass;
                    // The small glass is consumed at once and hidden. Its volume is only committed
                    // to filledVolume when the 0.5 timer finishes.
                    bigGlass.SmallGlasses.Add(this.draggingSmallGlass);
                    this.draggingSmallGlass.gameObject.SetActiveRecursively(false);
                    this.draggingSmallGlass.HasBeenUsed = true;
                    this.draggingSmallGlass = null;
                    hasDonePressedGlass = true;
					Admin.SoundCore.PlaySound(Admin.SoundCore.SoundJugBubble4);
				} else {
					Admin.SoundCore.PlaySound(Admin.SoundCore.SoundFilledFull);
				}
			}
		}
		// If we clicked elsewhere, we need to put back the glass.
		if (this.draggingSmallGlass != null && !hasFoundNewGlass && !hasDonePressedGlass && Input.GetMouseButtonDown(0)) {
			// If previous glass, reset.
			Vector3 currentPosition = new Vector3(this.draggingSmallGlass.gameObject.transform.position.x, this.draggingSmallGlass.gameObject.transform.position.y, 4.25f);
			Vector3 origPosition = new Vector3(this.draggingSmallGlass.OriginalPosition.x, this.draggingSmallGlass.OriginalPosition.y, 4.25f);
			this.draggingSmallGlass.gameObject.transform.position = currentPosition;
			iTween.MoveTo(this.draggingSmallGlass.gameObject, iTween.Hash("position", origPosition, "time", 0.75f));
			this.draggingSmallGlass = null;
		}
		// Check the glass timer.
		if (this.bigGlassIncreaseTimer != null) {
			this.bigGlassIncreaseTimer.Update();
			// Draws the level rising from the committed volume toward the new one without changing
			// filledVolume yet.
			this.SetBigGlassLevel(this.bigGlassIncreasingGlass, this.bigGlassIncreasingGlass.filledVolume + (this.bigGlassIncreaseValue * this.bigGlassIncreaseTimer.GetPercentage()));
			if (this.bigGlassIncreaseTimer.Finished) {
				this.bigGlassIncreaseTimer = null;
				this.bigGlassIncreasingGlass.filledVolume += this.bigGlassIncreaseValue;
				this.SetBigGlassLevel(this.bigGlassIncreasingGlass, this.bigGlassIncreasingGlass.filledVolume);
				this.bigGlassIncreasingGlass = null;
				this.bigGlassIncreaseValue = 0.0f;
				// Check whether all small glasses are used up without solving the puzzle.
				bool hasFoundAllSmallGlasses = true;
				bool hasFinishedGlasses = true;
				if (this.listBigGlasses.Count == 0) {
					hasFinishedGlasses = false;
				} else {
					foreach (Minigame7BigGlass bigGlass in this.listBigGlasses) {
						if (!Mathf.Approximately(bigGlass.filledVolume, bigGlass.correctVolume)) {
							hasFinishedGlasses = false;
						}
					}
				}
				if (!hasFinishedGlasses) {
					if (this.listSmallGlasses.Count == 0) {
						hasFoundAllSmallGlasses = false;
					} else {
						foreach (Minigame7SmallGlass smallGlass in this.listSmallGlasses) {
							if (!smallGlass.HasBeenUsed) {
								hasFoundAllSmallGlasses = false;
							}
						}
					}
					if (hasFoundAllSmallGlasses && !this.shownResetMessageBox) {
						this.shownResetMessageBox = true;
						Admin.ShowDialog("m07-reset", false, false, string.Empty, 0f);
					}
				}

			}
		}
	}

	/// <summary>
	/// Check and see whether we've exited.
	/// </summary>
	private void LogicFinished() {
		// First check whether we need to go to the next screen.
		if (this.FadeToExit != null) {
			FadeToExit.Update();
			if (FadeToExit.Finished) {
				FadeToExit = null;
				Admin.CurrentGameDialog = null;
				EZAnimator.instance.EndAll();
				Admin.NextStoryScreen(false);
				// Avoids requesting a second load if NextStoryScreen already started one.
				if (!Application.isLoadingLevel) {
					Globals.LoadGotoScreen("ScreenGame");
				}
			}
		}
		// Then check whether we are finished with the game.
		if (this.finishedTimer == null) {
			bool hasFinishedGlasses = true;
			// With no big glasses the puzzle never counts as finished.
			if (this.listBigGlasses.Count == 0) {
				hasFinishedGlasses = false;
			} else {
				foreach (Minigame7BigGlass bigGlass in this.listBigGlasses) {
					if (!Mathf.Approximately(bigGlass.filledVolume, bigGlass.correctVolume)) {
						hasFinishedGlasses = false;
						break;
					}
				}
			}
			// If we've finished the part, run the particles and set off the timers.
			if (hasFinishedGlasses) {
				this.finishedTimer = new Timer(6.0f);
				this.finishedTimer.Start();
				UIButton theButton;
				theButton = (UIButton) GameObject.Find("ButtonMenu").GetComponent("UIButton");
				theButton.controlIsEnabled = false;
				theButton = (UIButton) GameObject.Find("ButtonReset").GetComponent("UIButton");
				theButton.controlIsEnabled = false;
				GameObject skipButton;
				// GameObject.Find returns only active objects, so the skip button is null while it
				// is still hidden.
				skipButton = GameObject.Find("ButtonSkip");
				if (skipButton != null) {
					theButton = (UIButton) skipButton.GetComponent("UIButton");
					theButton.controlIsEnabled = false;
				}
				Vector3 worldPosition = Globals.GetScreenToWorldPoint(400, 300, 2.65f, 0.0f, 0.78f, true);
				// Put the confetti on.
				this.victoryParticle = (GameObject) Instantiate(this.PrefabParticleMinigameFinished, worldPosition, Quaternion.identity);
				this.victoryParticle.layer = Layers.MinigameMenu;
				// The sound.
				Admin.SoundCore.PlaySound(Admin.SoundCore.SoundPuzzleDone);
				// Show the victory panel.
				GameObject victoryPanel = GameObject.Find("PanelVictory");
                Globals.SetGameObjectAndChildrenLayer(victoryPanel.transform, Layers.MinigameMenu);
                UIPanelManager panelManager = (UIPanelManager) GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
				panelManager.BringIn("PanelVictory");
				// Fade out the middle menu.
				Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f, 0.0f, 0.6f, Layers.Default, 1.0f, 0.0f);
				// At 3 the victory panel and confetti end. At 6 finishedTimer starts the 1.0 fade
				// to exit, and the audio fades over 0.75.
				this.victoryTimer = new Timer(3);
				this.victoryTimer.Start();
			}
		} else {
			this.finishedTimer.Update();
			if (this.finishedTimer.Finished && this.FadeToExit == null) {
				this.FadeToExit = new Timer(1.0f);
				FadeToExit.Start();
				Globals.StartBlackBehindFade("BlackFadeObjectStart", true, false, -8.5f, 0.0f, 1.0f, Layers.MinigameMenu, 1.0f, 0.0f);
				Admin.SoundCore.StopMusic(true, 0.75f);
				Admin.SoundCore.StopEnvironment(true, 0.75f);
				Admin.SoundCore.StopSweetener(true, 0.75f);
			}
		}
		// The Victory timer.
		if (this.victoryTimer != null) {
			this.victoryTimer.Update();
			if (this.victoryTimer.Finished) {
				// Pop out the victory panel.
				UIPanelManager panelManager = (UIPanelManager) GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
				panelManager.Dismiss(UIPanelManager.MENU_DIRECTION.Forwards);
				Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f, 0.6f, 0.0f, Layers.Default, 1.0f, 0.0f);
				// Stop the confetti.
				ParticleEmitter theEmitter = (ParticleEmitter) this.victoryParticle.GetComponent("ParticleEmitter");
				theEmitter.emit = false;
				this.victoryTimer = null;
			}
		}
	}

	/// <summary>
	/// Creates the entire level.
	/// </summary>
	private void CreateLevel() {
		// Create the big glasses.
		this.AddBigGlass(1, 0.4f);
		// Targets total 0.4 + 0.8 + 0.6 = 1.8, which equals the sum of all ten small volumes. A
		// solution therefore uses every glass. Example: 0.3+0.1, 0.3+0.25+0.25, and
		// 0.2+0.2+0.1+0.05+0.05.
		this.AddBigGlass(2, 0.8f);
		this.AddBigGlass(3, 0.6f);
		// Create all the small glasses.
		this.AddSmallGlass(1, 0.3f, 0.6f);
		this.AddSmallGlass(2, 0.25f, 0.5f);
		this.AddSmallGlass(3, 0.1f, 0.25f);
		this.AddSmallGlass(4, 0.05f, 0.2f);
		this.AddSmallGlass(5, 0.2f, 0.4f);
		this.AddSmallGlass(6, 0.1f, 0.2f);
		this.AddSmallGlass(7, 0.3f, 0.6f);
		this.AddSmallGlass(8, 0.05f, 0.2f);
		this.AddSmallGlass(9, 0.2f, 0.4f);
		this.AddSmallGlass(10, 0.25f, 0.5f);
		Admin.ShowDialog("m07-s", false, false, string.Empty, 0f);
	}

	/// <summary>
	/// Adds the big glass.
	/// </summary>
	/// <param name="theID">The glasses ID.</param>
	/// <param name="theCorrectVolume">The correct volume.</param>
	private void AddBigGlass(int theID, float theCorrectVolume) {
		Minigame7BigGlass newGlass = new Minigame7BigGlass();
		newGlass.ID = theID;
		// Needs scene objects "Big1" to "Big3", each with children NotCorrect, Correct and Empty,
		// where Empty has a Text child.
		newGlass.gameObject = GameObject.Find("Big" + theID.ToString());
		newGlass.notCorrectGameObject = newGlass.gameObject.transform.FindChild("NotCorrect").gameObject;
		newGlass.correctGameObject = newGlass.gameObject.transform.FindChild("Correct").gameObject;
		newGlass.emptyGameObject = newGlass.gameObject.transform.FindChild("Empty").gameObject;
		newGlass.textVolume = (TextMesh) newGlass.emptyGameObject.transform.FindChild("Text").gameObject.GetComponent("TextMesh");
		newGlass.correctVolume = theCorrectVolume;
		Vector3 screenPosition = Camera.mainCamera.WorldToScreenPoint(newGlass.gameObject.transform.position);
		// Stored unscaled so that IsMouseOver's SCALE_DOWN brings it back to pixels.
		newGlass.X = screenPosition.x * Globals.SCALE_UP;
		newGlass.Y = screenPosition.y * Globals.SCALE_UP;
		this.listBigGlasses.Add(newGlass);
		this.SetBigGlassLevel(newGlass, 0.0f);
	}

	/// <summary>
	/// Adds the small glasses.
	/// </summary>
	/// <param name="theID">The glasses ID.</param>
	/// <param name="theVolume">How much volume it contains.</param>
	/// <param name="theGlassPercentage">How much glass is shown.</param>
	private void AddSmallGlass(int theID, float theVolume, float theGlassPercentage) {
		Minigame7SmallGlass newGlass = new Minigame7SmallGlass();
		newGlass.ID = theID;
		newGlass.Volume = theVolume;
		newGlass.GlassPercentage = theGlassPercentage;
		newGlass.gameObject = GameObject.Find("Small" + newGlass.ID.ToString());
		Vector3 screenPosition = Camera.mainCamera.WorldToScreenPoint(newGlass.gameObject.transform.position);
		newGlass.X = screenPosition.x * Globals.SCALE_UP;
		newGlass.Y = screenPosition.y * Globals.SCALE_UP;
		// World position used both by the drag put-back tweens and by ButtonReset.
		newGlass.OriginalPosition = newGlass.gameObject.transform.position;
		// Add it first.
		this.listSmallGlasses.Add(newGlass);
		this.SetSmallGlassLevel(newGlass, newGlass.GlassPercentage);
	}

	/// <summary>
	/// Sets the level of the small glass.
	/// </summary>
	/// <param name="theGlass">The glass to set.</param>
	/// <param name="percentage">The percentage to set.</param>
	private void SetSmallGlassLevel(Minigame7SmallGlass theGlass, float percentage) {
		PackedSprite packedSprite = (PackedSprite) theGlass.gameObject.GetComponent("PackedSprite");
		packedSprite.TruncateTop(percentage);
	}

	/// <summary>
	/// Sets the level of the big glass
	/// </summary>
	/// <param name="bigGlass">The big glass.</param>
	/// <param name="percentage">How much to fill the glass.</param>
	private void SetBigGlassLevel(Minigame7BigGlass bigGlass, float percentage) {
		PackedSprite thePackedSprite = null;
		// The volume text is always blank. The fill fraction is passed straight to TruncateTop, so
		// volume 0.4 shows 40% of the sprite.
		bigGlass.textVolume.text = string.Empty;
		if (Mathf.Approximately(percentage, bigGlass.correctVolume)) {
			bigGlass.correctGameObject.active = true;
			bigGlass.notCorrectGameObject.active = false;
			// The particle is created only once per glass and is destroyed whenever the level
			// leaves the correct value. The correct sound plays on every call that lands on the
			// target.
			if (bigGlass.particleObject == null) {
				bigGlass.particleObject = (GameObject) Instantiate(this.PrefabAnimParticleMagicGlass);
				bigGlass.particleObject.transform.parent = bigGlass.gameObject.transform;
				bigGlass.particleObject.transform.position = new Vector3(bigGlass.gameObject.transform.position.x, bigGlass.gameObject.transform.position.y - 110.0f, 5.75f);
				PackedSprite opacitySprite = (PackedSprite) bigGlass.particleObject.GetComponent("PackedSprite");
				FadeSprite.Do(opacitySprite, EZAnimation.ANIM_MODE.FromTo, new Color(1, 1, 1, 0.0f), new Color(1, 1, 1, 1.0f), EZAnimation.linear, 0.5f, 0f, null, null);
			}
			thePackedSprite = (PackedSprite) bigGlass.correctGameObject.GetComponent("PackedSprite");
			Admin.SoundCore.PlaySound(Admin.SoundCore.SoundRiddleCorrect);
		} else {
			if (bigGlass.particleObject != null) {
				UnityEngine.Object.Destroy(bigGlass.particleObject);
				bigGlass.particleObject = null;
			}
			bigGlass.correctGameObject.active = false;
			bigGlass.notCorrectGameObject.active = true;
			thePackedSprite = (PackedSprite) bigGlass.notCorrectGameObject.GetComponent("PackedSprite");
		}
		thePackedSprite.TruncateTop(percentage);
	}

	/// <summary>
	/// Event triggered on pressing the skip button
	/// </summary>
	private void ButtonSkip() {
		// Check if the level is still running.
		UIPanelManager panelManager = (UIPanelManager) GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
		// Buttons are blocked while a panel is up during play or while a dialog is open. After
		// finishing, the panel check is skipped.
		if (this.finishedTimer == null && panelManager.CurrentPanel != null) {
			return;
		}
		if (Admin.CurrentGameDialog != null) {
			return;
		}
		// Complete the puzzle.
		this.CompleteMinigame();
	}

	/// <summary>
	/// Event triggered on pressing the menu buttons.
	/// </summary>
	private void ButtonMenu() {
		// Check if the level is still running.
		UIPanelManager panelManager = (UIPanelManager) GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
		if (this.finishedTimer == null && panelManager.CurrentPanel != null) {
			return;
		}
		if (Admin.CurrentGameDialog != null) {
			return;
		}
		// Buttons go off.
		UIButton theButton;
		theButton = (UIButton) GameObject.Find("ButtonMenu").GetComponent("UIButton");
		theButton.controlIsEnabled = false;
		theButton = (UIButton) GameObject.Find("ButtonReset").GetComponent("UIButton");
		theButton.controlIsEnabled = false;
		// Show the panel.
		panelManager.BringIn("PanelGameMenu");
		Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f, 0.0f, 0.6f, Layers.Default, 1.0f, 0.0f);
		// Pauses LogicMinigame until the menu clears this flag.
		Admin.IsShowingMenu = true;
		GameObject panelGameMenu = GameObject.Find("PanelGameMenu");
		Globals.SetGameObjectAndChildrenLayer(panelGameMenu.transform, Layers.MinigameMenu);
	}

	/// <summary>
	/// Event triggered on pressing the reset button.
	/// </summary>
	private void ButtonReset() {
		// Check if the level is still running.
		UIPanelManager panelManager = (UIPanelManager) GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
		if (this.finishedTimer == null && panelManager.CurrentPanel != null) {
			return;
		}
		if (Admin.CurrentGameDialog != null) {
			return;
		}
		// Empty the glasses.
		foreach (Minigame7BigGlass bigGlass in this.listBigGlasses) {
			bigGlass.filledVolume = 0.0f;
			bigGlass.SmallGlasses.Clear();
            this.SetBigGlassLevel(bigGlass, 0.0f);
		}
		// Cancels a pour mid-animation. Its glass is already hidden and used, and the loop below
		// restores it. bigGlassIncreasingGlass is left set but is unused without the timer.
		this.bigGlassIncreaseTimer = null;
		// Move all the small glasses back to position.
		foreach (Minigame7SmallGlass smallGlass in this.listSmallGlasses) {
			smallGlass.HasBeenUsed = false;
			smallGlass.gameObject.transform.position = smallGlass.OriginalPosition;
			smallGlass.gameObject.SetActiveRecursively(true);
		}
		this.draggingSmallGlass = null;
		// Put the sound on.
		Admin.SoundCore.PlaySound(Admin.SoundCore.SoundReset);
	}

	/// <summary>
	/// Event triggered on pressing the instructions button.
	/// </summary>
	private void ButtonInstructions() {
		// Check if the level is still running.
		UIPanelManager panelManager = (UIPanelManager) GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
		if (this.finishedTimer == null && panelManager.CurrentPanel != null) {
			return;
		}
		if (Admin.CurrentGameDialog != null) {
			return;
		}
		// Show the dialog.
		Admin.ShowDialog("m07-h", false, false, string.Empty, 0f);
	}
}
