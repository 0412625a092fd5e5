/*
 * Drives the title screen's menu buttons and its player-profile panels. Main-menu buttons start a
 * one-second fade tracked by fadeTimer. Once that fade finishes, Update quits, continues play or
 * loads the screen named in fadeToScreen. The players panel shows up to six profiles as radio
 * buttons, and CheckMarkedPlayer copies the marked one into chosenUserProfile for the new, rename,
 * delete and OK handlers. Message-box handlers depend on the return panel and action fields set by
 * whichever handler opened the box, and most handlers act only when their own panel, or none, is
 * current.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class ScreenTitleUI : MonoBehaviour {
	/// <summary>
	/// Action that ButtonMessageBoxYes carries out. Deleting a player is the only case.
	/// </summary>
	private enum MESSAGE_BOX_YES_NO_ACTION {
		DELETE_PLAYER				
	};
	/// <summary>
	/// Tells ButtonNameOK whether the typed name creates a profile or renames chosenUserProfile.
	/// </summary>
	private enum MESSAGE_BOX_NAME_ACTION {
		NEW_PLAYER,
		RENAME_PLAYER
	};
	
	/// <summary>
	/// Radio-button slots indexed like UserProfileManager.Players. The loops touch indices 0 to 5,
	/// so at least six entries are needed.
	/// </summary>
	public GameObject[] Players;
	
	public GameObject PanelMessageBoxYesNoLabel;
	public GameObject PanelMessageBoxOKLabel;
	public GameObject PanelMessageBoxNameLabel;
	
	/// <summary>
	/// Non-null only while a fade is running. The menu buttons test it so a second fade cannot
	/// start.
	/// </summary>
	Timer fadeTimer = null;	
	/// <summary>
	/// Either "Exit", "ScreenGame" or a screen name passed to Globals.LoadGotoScreen.
	/// </summary>
	string fadeToScreen = string.Empty;
	
	/// <summary>
	/// Set by CheckMarkedPlayer and nulled again by the message-box handlers.
	/// </summary>
	UserProfile chosenUserProfile = null;
	
	/// <summary>
	/// Panel brought back when the No or OK box button is pressed. The handler that opens the box
	/// sets it.
	/// </summary>
	string MessageBoxYesNoReturnPanel = string.Empty;
	string MessageBoxOKReturnPanel = string.Empty;
	MESSAGE_BOX_YES_NO_ACTION MessageBoxYesNoAction;
	MESSAGE_BOX_NAME_ACTION MessageBoxNameAction;
		
	void Awake() {		
		
	}
	void Start() {
		
	}	
	/// <summary>
	/// Ticks the pending fade and acts once, on the frame it finishes, then drops the timer so the
	/// check does not repeat.
	/// </summary>
	void Update() {
		if (fadeTimer != null) {			
			fadeTimer.Update();
			if (fadeTimer.Finished == true) {
				fadeTimer = null;
				// Exit goes through the quit check instead of loading a screen.
				if (fadeToScreen == "Exit") {	
					Globals.OnApplicationQuitCheck();					
				} else {
					EZAnimator.instance.EndAll();
					Globals.StartBlackBehindFade("BlackFadeObjectBlack", true, false, -8.5f, 0, 1f, Layers.MinigameMenu, 0, 0);
					// The game screen resumes through ContinuePlay rather than being loaded by
					// name.
					if (fadeToScreen == "ScreenGame") {
						Globals.ContinuePlay();
					} else {
						Globals.LoadGotoScreen(fadeToScreen);
					}
				}
			}			
		} 
		// Return works as Play. ButtonPlay's own guards ignore it while a dialog, a fade or
		// another panel is active.
		if (Input.GetKeyDown(KeyCode.Return) == true) {
			ButtonPlay();	
		}
	}
	
	void ButtonPlay() {
		if (Admin.CurrentGameDialog != null) return;	
		
		UIPanelManager panelManager = ((UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager"));
		if (fadeTimer == null) {
			// Acts only on the main panel, or when no panel is current.
			if (panelManager.CurrentPanel == null || (panelManager.CurrentPanel != null && panelManager.CurrentPanel.name == "PanelMain")) {
				// Entering normal play clears arcade mode and marks the open scenes as not created
				// before the fade.
				Admin.IsArcadeMode = false;
				Admin.SetAllOpenScenesAsNotCreated();
				fadeToScreen = "ScreenGame";
				fadeTimer = new Timer(1);
				fadeTimer.Start();
				Globals.StartBlackBehindFade("BlackFadeObject", true, false, -8.5f, 0, 1f, Layers.MinigameMenu, 1, 0);
				// Music, environment and sweetener sounds fade over 0.75 s, inside the one-second
				// screen fade.
				Admin.SoundCore.StopMusic(true, 0.75f);
				Admin.SoundCore.StopEnvironment(true, 0.75f);
				Admin.SoundCore.StopSweetener(true, 0.75f);
			}
		}
	}
	/// <summary>
	/// Same flow as ButtonPlay but targets the arcade screen, and leaves the arcade flag and scene
	/// state untouched.
	/// </summary>
	void ButtonArcadeMode() {
		if (Admin.CurrentGameDialog != null) return;	
		UIPanelManager panelManager = ((UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager"));
		if (fadeTimer == null) {
			if (panelManager.CurrentPanel == null || (panelManager.CurrentPanel != null && panelManager.CurrentPanel.name == "PanelMain")) {
				fadeToScreen = "ScreenArcadeMode";
				fadeTimer = new Timer(1);
				fadeTimer.Start();
				Globals.StartBlackBehindFade("BlackFadeObject", true, false, -8.5f, 0, 1f, Layers.MinigameMenu, 1, 0);
				Admin.SoundCore.StopMusic(true, 0.75f);
				Admin.SoundCore.StopEnvironment(true, 0.75f);
				Admin.SoundCore.StopSweetener(true, 0.75f);
			}
		}
	}
	/// <summary>
	/// Opens the options panel over a partial fade. No timer is started, so the screen does not
	/// change.
	/// </summary>
	void ButtonOptions() {
		if (Admin.CurrentGameDialog != null) return;	
		UIPanelManager panelManager = ((UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager"));
		if (fadeTimer == null) {
			if (panelManager.CurrentPanel == null || (panelManager.CurrentPanel != null && panelManager.CurrentPanel.name == "PanelMain")) {
				Globals.StartBlackBehindFade("BlackFadeObject", true, true, -1f, 0f, 0.6f, Layers.MinigameMenu, 1.5f, 0f);
				Globals.SetupOptionsPanel();
				panelManager.BringIn("PanelOptions");				
			}
		}
	}
	/// <summary>
	/// The exit fade leaves the sounds playing.
	/// </summary>
	void ButtonExit() {
		if (Admin.CurrentGameDialog != null) return;	
		
		UIPanelManager panelManager = ((UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager"));
		if (fadeTimer == null) {
			if (panelManager.CurrentPanel == null || (panelManager.CurrentPanel != null && panelManager.CurrentPanel.name == "PanelMain")) {
				fadeToScreen = "Exit";
				fadeTimer = new Timer(1);
				fadeTimer.Start();
				Globals.StartBlackBehindFade("BlackFadeObject", true, false, -8.5f, 0, 1f, Layers.MinigameMenu, 1, 0);
			}
		}
	}	
	
	/// <summary>
	/// Rebuilds the players panel. Slots with a profile are shown and named, and the rest are
	/// hidden. The current player's slot is marked, or the only slot when there is one profile.
	/// </summary>
	void ButtonChangePlayer() {
		if (Admin.CurrentGameDialog != null) return;
		Globals.StartBlackBehindFade("BlackFadeObject", true, true, -1f, 0f, 0.6f, Layers.MinigameMenu, 1.5f, 0f);
		for(int i = 0; i < 6; i++) {
			if (UserProfileManager.Players.Count > i) {
				UserProfile p = (UserProfile)UserProfileManager.Players[i];
				GameObject o = Players[i];
				o.SetActiveRecursively(true);
				UIRadioBtn radio = (UIRadioBtn)o.GetComponent("UIRadioBtn");
				radio.Text = p.PlayerName;
				if (UserProfileManager.CurrentPlayer == p || UserProfileManager.Players.Count == 1) {
					radio.Value = true;
				}
			} else {
				GameObject o = Players[i];
				o.SetActiveRecursively(false);
			}
		}
		UIPanelManager panelManager = ((UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager"));
		panelManager.BringIn("PanelPlayers");			
	}
	void ButtonPlayersNew() {
		
		// Six matches the number of slots the panel can show.
		if (UserProfileManager.Players.Count >= 6) {			
			ShowMessageBox(Admin.GameTextCore.GetText("Player Message Error Max"));
			MessageBoxOKReturnPanel = "PanelPlayers";
			return;
		}		
		// Clears the name field so a new profile starts blank.
		UITextField textField = (UITextField)GameObject.Find("NameTextField").GetComponent("UITextField");
		textField.Text = string.Empty;
		MessageBoxNameAction = MESSAGE_BOX_NAME_ACTION.NEW_PLAYER;
		SpriteText spriteLabel = (SpriteText)PanelMessageBoxNameLabel.GetComponent("SpriteText");
		spriteLabel.Text = Admin.GameTextCore.GetText("Player New Message");
		UIPanelManager panelManager = ((UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager"));
		panelManager.BringIn("PanelName");		
		
		// Gives the name field keyboard focus.
		UITextField tf = (UITextField)GameObject.Find("PanelName").transform.FindChild("NameTextField").gameObject.GetComponent("UITextField");
		UIManager.instance.FocusObject = tf;
	}
	
	/// <summary>
	/// Deleting needs a marked player and at least two profiles. Otherwise an OK box explains why
	/// and returns to the players panel.
	/// </summary>
	void ButtonPlayersDelete() {
		CheckMarkedPlayer();
		
		if (chosenUserProfile != null) {
			if (UserProfileManager.Players.Count >= 2) {
				SpriteText spriteLabel = (SpriteText)PanelMessageBoxYesNoLabel.GetComponent("SpriteText");
				// "###" in the text is replaced by the marked player's name.
				spriteLabel.Text = Admin.GameTextCore.GetText("Player Delete Message").Replace("###", chosenUserProfile.PlayerName);
				UIPanelManager panelManager = ((UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager"));
				panelManager.BringIn("PanelMessageBoxYesNo");
				MessageBoxYesNoReturnPanel = "PanelPlayers";
				MessageBoxYesNoAction = MESSAGE_BOX_YES_NO_ACTION.DELETE_PLAYER;
			} else {
				ShowMessageBox(Admin.GameTextCore.GetText("Player Message Error One Left"));
				MessageBoxOKReturnPanel = "PanelPlayers";
			}
		} else {
			ShowMessageBox(Admin.GameTextCore.GetText("Player Message Error Choose"));
			MessageBoxOKReturnPanel = "PanelPlayers";
		}
	}
	/// <summary>
	/// Pre-fills the name field with the current name. insert starts at the name's length so the
	/// cursor sits at its end. SetInputText may change it by ref, so the result is copied to
	/// UIManager.
	/// </summary>
	void ButtonPlayersRename() {
		CheckMarkedPlayer();

		if (chosenUserProfile != null) {
			MessageBoxNameAction = MESSAGE_BOX_NAME_ACTION.RENAME_PLAYER;
			SpriteText spriteLabel = (SpriteText)PanelMessageBoxNameLabel.GetComponent("SpriteText");
			spriteLabel.Text = Admin.GameTextCore.GetText("Player Rename Message");
			UIPanelManager panelManager = ((UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager"));
			panelManager.BringIn("PanelName");				

			UITextField tf = (UITextField)GameObject.Find("PanelName").transform.FindChild("NameTextField").gameObject.GetComponent("UITextField");

			tf.Text = chosenUserProfile.PlayerName;

			UIManager.instance.FocusObject = tf;
			int insert = chosenUserProfile.PlayerName.Length;
			tf.SetInputText(chosenUserProfile.PlayerName, ref insert);
			
			UIManager.instance.insert = insert;
		} else {
			ShowMessageBox(Admin.GameTextCore.GetText("Player Message Error Choose"));
			MessageBoxOKReturnPanel = "PanelPlayers";
		}
		
	}
	/// <summary>
	/// Order matters here: the marked profile becomes current, the welcome text updates, the
	/// profile loads, then the arcade state refreshes from it.
	/// </summary>
	void ButtonPlayersOK() {
		Globals.StartBlackBehindFade("BlackFadeObject", false, true, -1, 0, 0.6f, Layers.MinigameMenu, 1.5f, 0f);
		CheckMarkedPlayer();
		UserProfileManager.SetCurrentPlayer(chosenUserProfile);
    	ScreenTitle screenTitle = ((ScreenTitle)GameObject.Find("ScreenTitle").GetComponent("ScreenTitle"));
		screenTitle.SetWelcomeText();		
		if (chosenUserProfile != null) {
			chosenUserProfile.Load(true);
		}
		screenTitle.UpdateArcadeMode();		
		UIPanelManager panelManager = ((UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager"));
		panelManager.BringIn("PanelMain");
		screenTitle.WaitTooltips();
	}
	
	void ButtonNameOK() {
		UIPanelManager panelManager = ((UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager"));
		// Acts only while the name panel, or no panel, is current.
		if (panelManager.CurrentPanel == null || (panelManager.CurrentPanel != null && panelManager.CurrentPanel.name == "PanelName")) {
			switch (MessageBoxNameAction) {
				case MESSAGE_BOX_NAME_ACTION.NEW_PLAYER : 
					UITextField nameInputField = (UITextField)GameObject.Find("NameTextField").GetComponent("UITextField");
					// A name made only of spaces counts as empty.
					if (nameInputField.Text.Trim() == string.Empty) {						
						ShowMessageBox(Admin.GameTextCore.GetText("PLAYER MESSAGE ERROR EMPTY NAME"));
						MessageBoxOKReturnPanel = "PanelPlayers";
					} else {
						// The new ID is one more than the last profile's ID, e.g. IDs 1, 2, 3 give
						// 4. Deletion renumbers IDs to stay consecutive from 1.
						int playerID = ((UserProfile)UserProfileManager.Players[UserProfileManager.Players.Count - 1]).PlayerID + 1;
						UserProfile newProfile = UserProfileManager.AddPlayer(playerID, nameInputField.Text);
						// Global game and arcade state is cleared before the new profile is saved
						// and the current player reloads.
						Admin.Clear();
						Admin.ArcadeScenes.Clear();
						newProfile.Save(false);
						UserProfileManager.CurrentPlayer.Load(true);
						// Slot index is ID minus one, so ID 4 marks slot 3.
						UIRadioBtn radio = (UIRadioBtn)Players[playerID - 1].GetComponent("UIRadioBtn");
						
						radio.Value = true;
						ButtonChangePlayer();
					}					
					break;					
				case MESSAGE_BOX_NAME_ACTION.RENAME_PLAYER :
					if (chosenUserProfile != null) {
						UITextField nameInputFieldR = (UITextField)GameObject.Find("NameTextField").GetComponent("UITextField");
						if (nameInputFieldR.Text.Trim() == string.Empty) {
							ShowMessageBox(Admin.GameTextCore.GetText("PLAYER MESSAGE ERROR EMPTY NAME"));
							MessageBoxOKReturnPanel = "PanelPlayers";
						} else {						
							// Loads the profile first so the save keeps its other data along with
							// the new name.
							chosenUserProfile.Load(true);
							chosenUserProfile.PlayerName = nameInputFieldR.Text;
							chosenUserProfile.Save(false);
							UserProfileManager.CurrentPlayer.Load(true);
							ButtonChangePlayer();
						}
					}
					break;					
			}			
		}	
	}
	
	/// <summary>
	/// Cancel returns by rebuilding the players panel.
	/// </summary>
	void ButtonNameCancel() {
		UIPanelManager panelManager = ((UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager"));
		if (panelManager.CurrentPanel == null || (panelManager.CurrentPanel != null && panelManager.CurrentPanel.name == "PanelName")) {
			ButtonChangePlayer();
		}
	}

	/// <summary>
	/// If several slots are marked, the last one wins. With none marked, chosenUserProfile keeps
	/// its earlier value.
	/// </summary>
	void CheckMarkedPlayer() {
		for (int i = 0; i <  6; i++) {
			if (UserProfileManager.Players.Count > i) {				
				GameObject o = Players[i];
				UIRadioBtn r = (UIRadioBtn)o.GetComponent("UIRadioBtn");
				if (r.Value == true) {
					chosenUserProfile = (UserProfile)UserProfileManager.Players[i];
				}
			}
		}
	}
	/// <summary>
	/// Shows the OK box with the given text. Callers set MessageBoxOKReturnPanel afterwards.
	/// </summary>
	void ShowMessageBox(string message) {
        SpriteText spriteLabel = (SpriteText)PanelMessageBoxOKLabel.GetComponent("SpriteText");
        spriteLabel.Text = message;
        UIPanelManager panelManager = ((UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager"));
        panelManager.BringIn("PanelMessageBoxOK");	
	}	
	void ButtonMessageBoxYes() {
		UIPanelManager panelManager = ((UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager"));
		if (panelManager.CurrentPanel == null || (panelManager.CurrentPanel != null && panelManager.CurrentPanel.name == "PanelMessageBoxYesNo")) {
			switch (MessageBoxYesNoAction) {
				case MESSAGE_BOX_YES_NO_ACTION.DELETE_PLAYER :
					if (chosenUserProfile != null) {
						// Removes the profile's file and its list entry before the rest are
						// renumbered.
						File.Delete(chosenUserProfile.FileName);						
						UserProfileManager.Players.Remove(chosenUserProfile);
						
					    // Rename profiles
						int id = 1;		
					    string path = Config.GetConfigFolder();				
					    // Renumbers profiles from 1 and moves files to match. Deleting ID 2 of 1,
					    // 2, 3 moves profile 3 to player2.dat with ID 2.
					    foreach (UserProfile profile in UserProfileManager.Players) {
					        if (profile.PlayerID != id) {
					            string newFilename = path + @"player" + id.ToString() + ".dat";
					            File.Move(profile.FileName, newFilename);
					            profile.FileName = newFilename;
					            profile.PlayerID = id;
					        }						
					        id++;
					    }
						
						// When one profile is left, or the deleted one was current, the first
						// profile becomes current and is loaded.
						if (UserProfileManager.Players.Count == 1 || UserProfileManager.CurrentPlayer == chosenUserProfile) {
							chosenUserProfile = (UserProfile)UserProfileManager.Players[0];
							UserProfileManager.SetCurrentPlayer(chosenUserProfile);
							chosenUserProfile.Load(true);
						}
					}				
					break;
			}	
            // Clears the choice and rebuilds the players panel so the slots show the reduced list.
            chosenUserProfile = null;
            ButtonChangePlayer();			
		}	
	}
	/// <summary>
	/// Declining drops the choice and returns to the panel recorded when the box opened.
	/// </summary>
	void ButtonMessageBoxNo() {
		UIPanelManager panelManager = ((UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager"));
		if (panelManager.CurrentPanel == null || (panelManager.CurrentPanel != null && panelManager.CurrentPanel.name == "PanelMessageBoxYesNo")) {
            chosenUserProfile = null;
			panelManager = ((UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager"));
	        panelManager.BringIn(MessageBoxYesNoReturnPanel);		
		}
	}
	/// <summary>
	/// Closes the OK box, drops the choice and returns to the recorded panel.
	/// </summary>
	void ButtonMessageBoxOK() {
		UIPanelManager panelManager = ((UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager"));
		if (panelManager.CurrentPanel == null || (panelManager.CurrentPanel != null && panelManager.CurrentPanel.name == "PanelMessageBoxOK")) {
            chosenUserProfile = null;
        	panelManager = ((UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager"));
        	panelManager.BringIn(MessageBoxOKReturnPanel);			
		}
	}
}
