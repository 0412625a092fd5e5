/*
 * Runs a paged character dialog: it reads a dialog file for the current language into a list of
 * pages, each with a speaker name, text, a portrait and a position, then shows them one at a time
 * in an instantiated chat panel. Show must come first; it parses the file through SetupChat,
 * builds the panel and one portrait per page, fades them in and displays page 0. The next and
 * previous buttons move ChatIndex through TextList and cross-fade portraits when the speaker image
 * changes. Closing starts a timer that Update has to tick; when it expires, Hide destroys the
 * panel and hands control back through Admin.
 */
using System;
using System.Text;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameChat {
	/// <summary>
	/// Set from the second line of a [DIALOG] section.
	/// </summary>
	int ChatType;
	public string ChatName = string.Empty;
	public string SaveChatName = string.Empty;
	public string ChatBackground = string.Empty;
	/// <summary>
	/// Index into TextList of the page on screen; -1 before the first page, so the first
	/// NextChatText call lands on 0.
	/// </summary>
	int ChatIndex = -1;
	GameChatText ChatText;
	/// <summary>
	/// Holds GameChatText pages in file order.
	/// </summary>
	ArrayList TextList = new ArrayList();
	
	GameObject PanelChat;
	UIButton nextButton;
	UIButton previousButton;
	UIButton skipButton;
	
	/// <summary>
	/// Non-null only while the closing fade runs, which also stops CloseButton from starting a
	/// second close.
	/// </summary>
	Timer FadingToExit;
	/// <summary>
	/// Defaults to 0.7 and is replaced by the first value of a [DIALOG] section before Show passes
	/// it to the black background fade.
	/// </summary>
	float FadeToBlack = 0.7f;
	SpriteText goName;
	SpriteText goText;
	/// <summary>
	/// Both positions hold the same coordinates, so "left" and "right" put a portrait at the same
	/// point.
	/// </summary>
	Vector3 CHARACTER1_POSITION = new Vector3( -164.9f, 18.1f, 0.0f );
	Vector3 CHARACTER2_POSITION = new Vector3( -164.9f, 18.1f, 0.0f );
	/// <summary>
	/// Duration in seconds of each portrait fade passed to FadeSprite.Do.
	/// </summary>
	private const float IMAGE_FADE_LENGTH = 0.25f;

	/// <summary>
	/// Needs to be called every frame while the chat is open. The timer is cleared before Hide
	/// runs, so Hide is reached once per close.
	/// </summary>
	public void Update() {
		if(FadingToExit != null) {
			FadingToExit.Update();
			if(FadingToExit.Finished) {
				Globals.WriteLog("Finished");
				FadingToExit = null;
				Hide();
			}
		}
	}

	/// <summary>
	/// On page 0 the call does nothing, so ChatIndex never drops below 0 here.
	/// </summary>
	public void ButtonPrevious() {
		if(ChatIndex != 0) {
			PreviousChatText();
		}
	}

	/// <summary>
	/// On the last page Next closes instead of advancing; with 3 pages, index 2 equals 3 - 1 and
	/// closes.
	/// </summary>
	public void ButtonNext() {
		bool isLastPage = (ChatIndex == (this.TextList.Count - 1));
		if(isLastPage) {
			CloseButton();
		}
		else
		{
			NextChatText();
		}
	}

	/// <summary>
	/// Every portrait except the current page's is deactivated, so only the visible one fades out
	/// with the panel. The 1.25 s timer outlasts the 0.5 s panel fades before Hide tears things
	/// down.
	/// </summary>
	public void CloseButton() {
		if(FadingToExit == null) {
			foreach(GameChatText text in this.TextList) {
				if(this.ChatText != text) {
					text.ImageGameObject.active = false;	
				}
			}
			
			FadingToExit = new Timer(1.25f);
			FadingToExit.Start();
			Globals.FadeTextAlphaOnAll( PanelChat, 1.0f, 0.0f, 0.5f, 0.0f, new EZAnimation.Interpolator( EZAnimation.linear ) );
			Globals.FadeSpriteAlphaOnAll( PanelChat, 1.0f, 0.0f, 0.5f, 0.0f, new EZAnimation.Interpolator( EZAnimation.linear ) );
			Globals.FadeButtonAlphaOnAll( PanelChat, 1.0f, 0.0f, 0.5f, 0.0f, new EZAnimation.Interpolator( EZAnimation.linear ) );
			Globals.StartBlackBehindFade( "BlackFadeObject", false, true,
				1.0f, 0.0f, 0.7f,
				Layers.Default, 1.0f, 0.0f );
		}
	}
	
	/// <summary>
	/// SetupChat runs first because CreateChatObjects iterates TextList, and the buttons are looked
	/// up before NextChatText because it toggles previousButton. SetupChat also calls Clear, which
	/// destroys any panel already open.
	/// </summary>
	public void Show(string chat) {
		this.ChatName = chat;
		SetupChat();
		
		GameObject screen = GameObject.Find ("UIPanelManager");
		UIPanelManager manager = (UIPanelManager) screen.GetComponent("UIPanelManager");
		PanelChat = (GameObject) GameObject.Instantiate( Admin.PanelChat );
		PanelChat.name = "PanelChat";
		PanelChat.transform.parent = manager.transform;
		ChatUI chatUI = (ChatUI)PanelChat.transform.FindChild("ChatUI").gameObject.GetComponent("ChatUI");
		chatUI.gameChat = this;
		goName = (SpriteText) PanelChat.transform.FindChild("NameLabel").gameObject.GetComponent("SpriteText");
		goText = (SpriteText) PanelChat.transform.FindChild("TextMessage").gameObject.GetComponent("SpriteText");
		previousButton = (UIButton)PanelChat.transform.FindChild("ButtonPrevious").gameObject.GetComponent("UIButton");
		nextButton = (UIButton)PanelChat.transform.FindChild("ButtonNext").gameObject.GetComponent("UIButton");
		skipButton = (UIButton)PanelChat.transform.FindChild("ButtonSkip").gameObject.GetComponent("UIButton");

		Globals.SetGameObjectText( Admin.GameTextCore.GetText( "CHAT PREVIOUS" ), "PanelChat", "ButtonPrevious", "uibutton" );
		Globals.SetGameObjectText( Admin.GameTextCore.GetText( "CHAT NEXT" ), "PanelChat", "ButtonNext", "uibutton" );
		Globals.SetGameObjectText( Admin.GameTextCore.GetText( "SKIP" ), "PanelChat", "ButtonSkip", "uibutton" );
		// Portraits are created at alpha 0; sprite alpha is not faded in below, so each one stays
		// invisible until NextChatText fades it in.
		CreateChatObjects(PanelChat);

		Globals.FadeTextAlphaOnAll( PanelChat, 0.0f, 1.0f, 1f, 0f, new EZAnimation.Interpolator( EZAnimation.linear ) );
		Globals.FadeButtonAlphaOnAll( PanelChat, 0.0f, 1.0f, 1f, 0f, new EZAnimation.Interpolator( EZAnimation.linear ) );
		Globals.StartBlackBehindFade( "BlackFadeObject", true, true,
			1.0f, 0.0f, FadeToBlack,
			Layers.Default, 1.0f, 0.0f );

		// Moves ChatIndex from -1 to 0 and shows the first page.
		NextChatText();
	}
	
	/// <summary>
	/// Does nothing when no panel exists. Buttons are disabled and deleted before the panel is
	/// detached from the UIPanelManager and destroyed.
	/// </summary>
	public void Clear() {
		if(PanelChat != null) {
			PanelChat.SetActiveRecursively(false);
			nextButton.controlIsEnabled = false;
			previousButton.controlIsEnabled = false;
			skipButton.controlIsEnabled = false;
			nextButton.Delete();
			previousButton.Delete();
			skipButton.Delete();
			nextButton = null;
			previousButton = null;
			skipButton = null;

			UIPanelManager manager = (UIPanelManager)GameObject.Find( "UIPanelManager" ).GetComponent( "UIPanelManager" );
			manager.RemoveChild( PanelChat );
			GameObject.Destroy( PanelChat );
			PanelChat = null;
		}
	}
	
	/// <summary>
	/// After Clear, picks what follows from the loaded scene name: in game scenes it continues the
	/// story flow through Admin and re-enables the scene's buttons, and in the chat screen it
	/// closes that screen.
	/// </summary>
	public void Hide() {
		Clear();
		if(Application.loadedLevelName == "ScreenGame" || Application.loadedLevelName == "ScreenGameArcade")
		{
			if(!Admin.ShowingAllCompletedChat)
			{
				// Until Admin reports the all-completed chat as shown, Admin is asked to check
				// finished scenes; otherwise a pending all-completed minigame is shown once, and
				// failing that the next scene fade starts.
				Admin.CheckAllFinishedScenes(null);
			}
			else if(!Admin.ShowingAllCompletedMinigame && Admin.CurrentStoryScreen.AllCompletedMinigame != string.Empty)
			{
				Admin.ShowingAllCompletedMinigame = true;
				Admin.ShowMinigame(Admin.CurrentStoryScreen.AllCompletedMinigame);
			}
			else
			{
				Admin.StartNextSceneFade();
			}
			
			// The start minigame of the current hidden-object scene is shown once, after its start
			// chat, and flagged so it is not shown again.
			if(Admin.CurrentScene.hasShownStartChat && !Admin.CurrentScene.hasShownStartMinigame && Admin.CurrentHoScene != string.Empty && Admin.GetStoryHiddenObjectScene(Admin.CurrentHoScene).StartMinigame != string.Empty)
			{
				Admin.ShowMinigame(Admin.GetStoryHiddenObjectScene(Admin.CurrentHoScene).StartMinigame);
				Admin.CurrentScene.hasShownStartMinigame = true;
			}
			
			if(Admin.CurrentScene != null)
			{
				Admin.CurrentScene.EnableGuiButtons();
			}
		}
		else if(Application.loadedLevelName == "ScreenChat")
		{
			ScreenChat screenChat = (ScreenChat)GameObject.Find("ScreenChat").GetComponent("ScreenChat");
			screenChat.CloseScreen();
		}
		// Drops Admin's reference to this chat once it is torn down.
		Admin.CurrentGameChat = null;
	}
	
	/// <summary>
	/// Instantiates one portrait per page, even when consecutive pages share a Filename, so every
	/// page owns its own image object. Filename is matched case-insensitively against fixed
	/// character names; a Position other than "left" or "right" keeps the prefab's position.
	/// </summary>
	void CreateChatObjects(GameObject parentObject) {
		GameObject images = parentObject.transform.FindChild("Images").gameObject;
		foreach (GameChatText chatText in this.TextList) {
			switch (chatText.Filename.ToLower()) {
				case "charactermary":
					chatText.ImageGameObject = (GameObject)GameObject.Instantiate(Admin.PrefabImageCharacterMary);
					break;
				case "characteroldman":
					chatText.ImageGameObject = (GameObject)GameObject.Instantiate(Admin.PrefabImageCharacterOldMan);
					break;
				case "charactercaptain":
					chatText.ImageGameObject = (GameObject)GameObject.Instantiate(Admin.PrefabImageCharacterCaptain);
					break;
				case "charactercowboy":
					chatText.ImageGameObject = (GameObject)GameObject.Instantiate(Admin.PrefabImageCharacterCowboy);
					break;
				case "characterghost":
					chatText.ImageGameObject = (GameObject)GameObject.Instantiate(Admin.PrefabImageCharacterGhost);
					break;
				case "characterwizard":
					chatText.ImageGameObject = (GameObject)GameObject.Instantiate(Admin.PrefabImageCharacterWizard);
					break;
				case "characterfather":
					chatText.ImageGameObject = (GameObject)GameObject.Instantiate(Admin.PrefabImageCharacterFather);
					break;
				case "characterfathermask":
					chatText.ImageGameObject = (GameObject)GameObject.Instantiate(Admin.PrefabImageCharacterFatherMask);
					break;
			}
			
			chatText.ImageGameObject.transform.parent = images.transform;
			chatText.ImageGameObject.layer = Layers.MinigameMenu;
			switch (chatText.Position.ToLower()) {
				case "left":
					chatText.ImageGameObject.transform.position = CHARACTER1_POSITION;
					break;
				case "right":
					chatText.ImageGameObject.transform.position = CHARACTER2_POSITION;
					break;
			}
			PackedSprite sprite = (PackedSprite)chatText.ImageGameObject.GetComponent("PackedSprite");
			// Alpha 0 hides every portrait until a page change fades it in.
			sprite.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.0f));
		}
	}

	/// <summary>
	/// Reads Data/dialogs/ plus the language folder plus ChatName plus ".txt" as UTF-16 and splits
	/// it on CRLF only. A [DIALOG] section takes its next three lines as fade, type and background,
	/// each the text after the first '='. A [CHAT] section takes entries until a line starting with
	/// "[" or "#". An empty file gives one empty line, the loop never runs, and TextList stays
	/// empty.
	/// </summary>
	public void SetupChat() {
		this.Clear();
		this.TextList.Clear();
		string[] text = null;
		string line = string.Empty;
		using (System.IO.StreamReader reader = new System.IO.StreamReader(Application.dataPath + "/Data/dialogs/" + Globals.GetLanguageFolder() + this.ChatName + ".txt", System.Text.Encoding.Unicode)) {
			string s = reader.ReadToEnd();
			text = s.Split(new string[] { "\r\n" }, StringSplitOptions.None);
		}
		int i = 0;
		line = text[i];
		// Stops before the last line, so a section header on the final line is never handled.
		while (i < text.GetUpperBound(0)) {
			switch (line) {
				case "[DIALOG]":
					i++;
					line = text[i];
					FadeToBlack = float.Parse(line.Split('=')[1]);
					i++;
					line = text[i];
					ChatType = System.Int32.Parse(line.Split('=')[1]);
					i++;
					line = text[i];
					ChatBackground = line.Split('=')[1];
					CreateChatMenu();
					break;
				case "[CHAT]":
					i++;
					line = text[i];
					// Blank lines between entries produce no page.
					while(!line.StartsWith("[") && !line.StartsWith("#")) {
					
						GameChatText gameText = new GameChatText();
						if(line != string.Empty) {
							// An entry header has the form key=file,position,name, split on commas
							// into the three page fields.
							string s = line.Split('=')[1];
							string[] data = s.Split(',');
							
							gameText.Filename = data[0];
							gameText.Position = data[1];
							gameText.Name = data[2];
							
							i++;
							line = text[i];
							// Text continues until a line starting with "[", "#" or "-"; a "-"
							// line ends this page and is then read again as the next entry's
							// header.
							while(!line.StartsWith("[") && !line.StartsWith("#") && !line.StartsWith("-")) {
								if(gameText.Text != string.Empty) {
									gameText.Text += "\r\n";
								}
								
								gameText.Text += line;
								i++;
								if (i > text.GetUpperBound(0)) {
									line = string.Empty;
									break;
								}
								line = text[i];
							}
							// Strips trailing CR and LF, so a page that ends in blank lines shows
							// none.
							while(gameText.Text.EndsWith("\r") || gameText.Text.EndsWith("\n")) {
								gameText.Text = gameText.Text.Remove(gameText.Text.Length - 1);
							}
							// Text lines cannot start with "[" without ending the section, so
							// braces in the file become square brackets here.
							gameText.Text = gameText.Text.Replace("{", "[").Replace("}", "]");
							this.TextList.Add(gameText);
							// Steps back onto the last text line so the i++ below returns to the
							// line that ended the text and the loop tests it again.
							i--;
						}
						
						i++;
						if (i > text.GetUpperBound(0)) {
							line = string.Empty;
							break;
						}
						line = text[i];
					} 
					i--; // the line that ended the chat is read again below
					break;	
			}
			// Advances past the line just handled; past the end, line becomes empty and the while
			// condition ends the loop.
			i++;
			if (i > text.GetUpperBound(0)) {
				line = string.Empty;
			} else {
				line = text[i];
			}
		}
		// Resets ChatIndex so the next NextChatText shows page 0.
		ChatIndex = -1;	
	}
	
	/// <summary>
	/// Always returns -1. Going past the last page closes the chat instead of showing a page.
	/// </summary>
	int NextChatText() {
		ChatIndex++;
		if(ChatIndex == 0) {
			previousButton.controlIsEnabled = false;
		} else {
			previousButton.controlIsEnabled = true;
		}
		// On the last page the Next label becomes the close text, matching ButtonNext closing
		// there.
		if(ChatIndex >= this.TextList.Count - 1) {
			Globals.SetGameObjectText( Admin.GameTextCore.GetText( "CHAT CLOSE" ), "PanelChat", "ButtonNext", "uibutton" );
		}
		if(ChatIndex >= this.TextList.Count) {
			CloseButton();
			return -1;
		}
		GameChatText prevChatText = this.ChatText;
		this.ChatText = (GameChatText)this.TextList[ChatIndex];

		// A new speaker image, or the first page, fades the old portrait out and the new one in
		// over 0.25 s; any running fade on either is ended first so two animations never drive one
		// sprite.
		if (prevChatText == null || (prevChatText != null && prevChatText.Filename != this.ChatText.Filename)) {
			// Fade out previous.
			if (prevChatText != null && prevChatText.ImageGameObject != null) {
				PackedSprite sprite = (PackedSprite)prevChatText.ImageGameObject.GetComponent("PackedSprite");
				if (prevChatText.FadeSpriteAnim != null) {
					prevChatText.FadeSpriteAnim.End();
					prevChatText.FadeSpriteAnim = null;
				}

				sprite.SetColor(new Color(1.0f, 1.0f, 1.0f, 1.0f));
				prevChatText.FadeSpriteAnim = FadeSprite.Do(sprite, EZAnimation.ANIM_MODE.On, new Color(1.0f, 1.0f, 1.0f, 0.0f), new EZAnimation.Interpolator(EZAnimation.linear), IMAGE_FADE_LENGTH, 0.0f, null, null);
			}
		
			// Fade in next.
			if (this.ChatText != null && this.ChatText.ImageGameObject != null) {
				PackedSprite sprite = (PackedSprite)this.ChatText.ImageGameObject.GetComponent("PackedSprite");
				if (this.ChatText.FadeSpriteAnim != null) {
					this.ChatText.FadeSpriteAnim.End();
					this.ChatText.FadeSpriteAnim = null;
				}
				
				sprite.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.0f));
				this.ChatText.FadeSpriteAnim = FadeSprite.Do(sprite, EZAnimation.ANIM_MODE.On, new Color(1.0f, 1.0f, 1.0f, 1.0f), new EZAnimation.Interpolator(EZAnimation.linear), IMAGE_FADE_LENGTH, 0.0f, null, null);
			}
		} else if (prevChatText != null) {
			// Set prev to 0 and current to 1.
			PackedSprite sprite = (PackedSprite)prevChatText.ImageGameObject.GetComponent("PackedSprite");
			if (prevChatText.FadeSpriteAnim != null) {
				prevChatText.FadeSpriteAnim.End();
				prevChatText.FadeSpriteAnim = null;
			}
			sprite.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.0f));
			if(this.ChatText != null) {
				if (this.ChatText.FadeSpriteAnim != null) {
					this.ChatText.FadeSpriteAnim.End();
					this.ChatText.FadeSpriteAnim = null;
				}
				sprite = (PackedSprite)this.ChatText.ImageGameObject.GetComponent("PackedSprite");
				sprite.SetColor(new Color(1.0f, 1.0f, 1.0f, 1.0f));
			}			
		}

		goName.Text = this.ChatText.Name;
		goText.Text = this.ChatText.Text;
		return -1;
	}

	/// <summary>
	/// Mirrors NextChatText one page back. ButtonPrevious calls it only when ChatIndex is not 0, so
	/// the index stays at 0 or above.
	/// </summary>
	void PreviousChatText() {
		ChatIndex--;
		if(ChatIndex == 0) {
			previousButton.controlIsEnabled = false;
		}
		// Leaving the last page restores the Next label that NextChatText had replaced with the
		// close text.
		Globals.SetGameObjectText( Admin.GameTextCore.GetText( "CHAT NEXT" ), "PanelChat", "ButtonNext", "uibutton" );
		GameChatText prevChatText = this.ChatText;
		this.ChatText = (GameChatText)this.TextList[ChatIndex];

		if (prevChatText == null || (prevChatText != null && prevChatText.Filename != this.ChatText.Filename)) {
			// Fade out previous.
			if (prevChatText != null && prevChatText.ImageGameObject != null) {
				PackedSprite sprite = (PackedSprite)prevChatText.ImageGameObject.GetComponent("PackedSprite");
				if (prevChatText.FadeSpriteAnim != null) {
					prevChatText.FadeSpriteAnim.End();
					prevChatText.FadeSpriteAnim = null;
				}

				sprite.SetColor(new Color(1.0f, 1.0f, 1.0f, 1.0f));
				prevChatText.FadeSpriteAnim = FadeSprite.Do(sprite, EZAnimation.ANIM_MODE.On, new Color(1.0f, 1.0f, 1.0f, 0.0f), new EZAnimation.Interpolator(EZAnimation.linear), IMAGE_FADE_LENGTH, 0.0f, null, null);
			}
		
			// Fade in next.
			if (this.ChatText != null && this.ChatText.ImageGameObject != null) {
				PackedSprite sprite = (PackedSprite)this.ChatText.ImageGameObject.GetComponent("PackedSprite");
				if (this.ChatText.FadeSpriteAnim != null) {
					this.ChatText.FadeSpriteAnim.End();
					this.ChatText.FadeSpriteAnim = null;
				}
				
				sprite.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.0f));
				this.ChatText.FadeSpriteAnim = FadeSprite.Do(sprite, EZAnimation.ANIM_MODE.On, new Color(1.0f, 1.0f, 1.0f, 1.0f), new EZAnimation.Interpolator(EZAnimation.linear), IMAGE_FADE_LENGTH, 0.0f, null, null);
			}
		} else if (prevChatText != null) {
			// Set prev to 0 and current to 1.
			PackedSprite sprite = (PackedSprite)prevChatText.ImageGameObject.GetComponent("PackedSprite");
			if (prevChatText.FadeSpriteAnim != null) {
				prevChatText.FadeSpriteAnim.End();
				prevChatText.FadeSpriteAnim = null;
			}
			sprite.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.0f));
			if(this.ChatText != null) {
				if (this.ChatText.FadeSpriteAnim != null) {
					this.ChatText.FadeSpriteAnim.End();
					this.ChatText.FadeSpriteAnim = null;
				}
				sprite = (PackedSprite)this.ChatText.ImageGameObject.GetComponent("PackedSprite");
				sprite.SetColor(new Color(1.0f, 1.0f, 1.0f, 1.0f));
			}			
		}

		goName.Text = this.ChatText.Name;
		goText.Text = this.ChatText.Text;
	}
	
	/// <summary>
	/// Called after each [DIALOG] section is read; the body is empty.
	/// </summary>
	void CreateChatMenu() {
	}
}

/// <summary>
/// One dialog page: speaker name, text, portrait position, the image name that picks the prefab,
/// the instantiated portrait and the portrait fade in progress, kept so it can be ended before
/// another fade starts.
/// </summary>
public class GameChatText {
	public GameObject ImageGameObject;
	public FadeSprite FadeSpriteAnim;
	public string Position = string.Empty;
	public string Name = string.Empty;
	public string Text = string.Empty;
	public string Filename = string.Empty;	
}
