using UnityEngine;

// Game-wide settings and the helpers every screen shares
public class Globals
{
	public enum FADE_TYPE
	{
		SCENE,
		HOSCENE,
		MAP
	}

	public enum GAME_BUILD_TYPE
	{
		STANDARD,
		BUILD_NORVITIA_MACAPPSTORE,
		BUILD_PORTAL_ELMELIA,
		BUILD_PORTAL_PELLANO,
		BUILD_PORTAL_OUTOFGAMES_LORVOZA,
		BUILD_PORTAL_SURVEYBUILD_LORVOZA
	}

	public enum GAME_LANGUAGE_TYPE
	{
		ENGLISH
	}

	// The Norvitia build: trial with nag screen
	public const GAME_BUILD_TYPE GAME_BUILD = GAME_BUILD_TYPE.STANDARD;
	public const GAME_LANGUAGE_TYPE GAME_LANGUAGE = GAME_LANGUAGE_TYPE.ENGLISH;

	private const string STORE_URL = "https://www.norvitiagames.com/pirate-mysteries/";

	private static bool isQuitting = false;

	// The screen is laid out for 800x600: SCALE_DOWN turns those coordinates into screen pixels, SCALE_UP back
	public static float SCALE_DOWN
	{
		get { return Screen.height / 600.0f; }
	}

	public static float SCALE_UP
	{
		get { return 600.0f / Screen.height; }
	}

	#region Screens

	// Goes through the loading screen, which then loads the level
	public static void LoadGotoScreen(string level)
	{
		Admin.LoadGotoScreen = level;
		Application.LoadLevel("ScreenLoad");
	}

	// Goes to the saved story screen, or to the first one when none is played yet
	public static void ContinuePlay()
	{
		// A finished story starts again
		if (Admin.CurrentStoryIndex >= Admin.StoryList.Count)
		{
			Admin.Clear();
			Admin.OpenStory();
		}

		// Other screens than hidden object ones are loaded by the story itself
		if (Admin.CurrentStoryIndex == -1)
		{
			Admin.NextStoryScreen(false);
		}
		else if (Admin.CurrentStoryScreen.ScreenType != "hiddenobjectscene")
		{
			Admin.SetStoryScreen(false);
		}

		// The screen's all completed minigame was being played: the story goes on from it
		if (Admin.CurrentStoryScreen.ScreenType == "hiddenobjectscene" && Admin.ShowingAllCompletedMinigame)
		{
			LoadGotoScreen("ScreenMinigame" + int.Parse(Admin.CurrentStoryScreen.AllCompletedMinigame.Substring(1)));
		}
		else if (Admin.CurrentStoryScreen.ScreenType == "hiddenobjectscene")
		{
			LoadGotoScreen("ScreenGame");
		}
	}

	public static void Save()
	{
		Save(false);
	}

	public static void Save(bool isAutosave)
	{
		Config.Save();
		UserProfileManager.CurrentPlayer.Save(isAutosave);
	}

	public static void Load()
	{
		Config.Load();

		UserProfileManager.Players.Clear();
		UserProfileManager.CurrentPlayer = null;
		UserProfileManager.Load();
	}

	public static void UnloadUnusedAssets()
	{
		Resources.UnloadUnusedAssets();
	}

	#endregion

	#region Registration and quitting

	public static bool IsRegistered()
	{
		return CheckRegistrationKey(Config.RegistrationKey);
	}

	// The seller's key check is not part of this game's files, and no key scheme is made up for it: no key is accepted
	public static bool CheckRegistrationKey(string key)
	{
		return false;
	}

	// Only the Mac App Store build checks its receipt; the check is not part of this game's files
	public static void ValidateReceipt()
	{
	}

	public static void BuyNow()
	{
		ExitGame();
	}

	// Opens the store page once, then quits
	public static void ExitGame()
	{
		if (Admin.OpenedExitUrl == false)
		{
			Admin.OpenedExitUrl = true;
			Application.OpenURL(STORE_URL);
		}

		Quit();
	}

	// The trial shows the nag screen once more before the game quits
	public static void OnApplicationQuitCheck()
	{
		if (GAME_BUILD == GAME_BUILD_TYPE.STANDARD && IsRegistered() == false && Admin.DemoReturnScreen != "Exit")
		{
			Admin.DemoReturnScreen = "Exit";
			LoadGotoScreen("ScreenNag");
		}
		else
		{
			Quit();
		}
	}

	// Quitting sends OnApplicationQuit to the screens, which call back in here
	private static void Quit()
	{
		if (isQuitting == false)
		{
			isQuitting = true;
			Config.SaveOutputLog();
			Application.Quit();
		}
	}

	#endregion

	#region Settings

	public static void CreateMouseCursor(int layer)
	{
		Admin.TheMouseCursor = (GameObject)Object.Instantiate(Admin.PrefabMouseCursor);
		SetGameObjectAndChildrenLayer(Admin.TheMouseCursor.transform, layer);
		SetupCustomCursor();
	}

	public static void SetupCustomCursor()
	{
		Screen.showCursor = !Config.CustomCursor;

		if (Admin.TheMouseCursor != null)
		{
			Admin.TheMouseCursor.active = Config.CustomCursor;
		}
	}

	public static void SetupFullscreen()
	{
		Screen.fullScreen = Config.Fullscreen;
	}

	// Shows the settings on the options panel
	public static void SetupOptionsPanel()
	{
		SetToggle("CheckBoxMusic", Config.MusicOn);
		SetToggle("CheckBoxSound", Config.SoundOn);
		SetToggle("CheckBoxFullscreen", Config.Fullscreen);
		SetToggle("CheckBoxCustomCursor", Config.CustomCursor);

		((UISlider)GameObject.Find("SliderMusic").GetComponent("UISlider")).Value = Config.MusicVolume;
		((UISlider)GameObject.Find("SliderSound").GetComponent("UISlider")).Value = Config.SoundVolume;
	}

	private static void SetToggle(string objName, bool isChecked)
	{
		UIStateToggleBtn checkBox = (UIStateToggleBtn)GameObject.Find(objName).GetComponent("UIStateToggleBtn");

		if (isChecked)
		{
			checkBox.SetToggleState("Checked");
		}
		else
		{
			checkBox.SetToggleState("Unchecked");
		}
	}

	// Every button clicks, unless sound is off
	public static void SetAllButtonsClickSound()
	{
		AudioSource clickSound = null;

		if (Config.SoundOn)
		{
			clickSound = Admin.SoundCore.SoundButtonClick;
		}

		foreach (UIButton button in Object.FindObjectsOfType(typeof(UIButton)))
		{
			button.soundOnClick = clickSound;
		}
	}

	// The language's folder under Data/text/ and Data/dialogs/
	public static string GetLanguageFolder()
	{
		return "en/";
	}

	public static AudioClip LoadSound(string url)
	{
		WWW www = new WWW(url);
		return www.audioClip;
	}

	public static void WriteLog(string text)
	{
		Debug.Log(text);
	}

	public static void WriteLogForce(string text)
	{
		Debug.Log(text);
	}

	#endregion

	#region Texts

	public static void SetGameObjectText(string text, string parentName, string objName, string type)
	{
		GameObject theObject = null;

		if (parentName == string.Empty)
		{
			theObject = GameObject.Find(objName);
		}
		else
		{
			theObject = GameObject.Find(parentName).transform.FindChild(objName).gameObject;
		}

		switch (type)
		{
			case "uibutton":
				((UIButton)theObject.GetComponent("UIButton")).Text = text;
				break;

			case "spritetext":
				((SpriteText)theObject.GetComponent("SpriteText")).Text = text;
				break;
		}
	}

	public static void SetLocalizationTextOptionsPanel()
	{
		SetGameObjectText(Admin.GameTextCore.GetText("OPTIONS"), "PanelOptions", "Caption", "spritetext");
		SetGameObjectText(Admin.GameTextCore.GetText("MUSIC"), "PanelOptions", "TextMusic", "spritetext");
		SetGameObjectText(Admin.GameTextCore.GetText("SOUND"), "PanelOptions", "TextSound", "spritetext");
		SetGameObjectText(Admin.GameTextCore.GetText("FULLSCREEN"), "PanelOptions", "TextFullscreen", "spritetext");
		SetGameObjectText(Admin.GameTextCore.GetText("CUSTOM CURSOR"), "PanelOptions", "TextCustomCursor", "spritetext");
		SetGameObjectText(Admin.GameTextCore.GetText("CREDITS"), "PanelOptions", "ButtonCredits", "uibutton");
		SetGameObjectText(Admin.GameTextCore.GetText("OK"), "PanelOptions", "ButtonOK", "uibutton");

		SetGameObjectText(Admin.GameTextCore.GetText("OK"), "PanelCredits", "ButtonOK", "uibutton");
	}

	// The hidden object screens: menu panels and the buttons of the hud
	public static void SetLocalizationTextGame()
	{
		SetLocalizationTextMenuPanels();

		SetGameObjectText(Admin.GameTextCore.GetText("MENU"), string.Empty, "ButtonMenu", "uibutton");
		SetGameObjectText(Admin.GameTextCore.GetText("HINT"), string.Empty, "ButtonHint", "uibutton");
	}

	public static void SetLocalizationTextMinigame()
	{
		SetLocalizationTextMenuPanels();

		SetGameObjectText(Admin.GameTextCore.GetText("MENU"), string.Empty, "ButtonMenu", "uibutton");
		SetGameObjectText(Admin.GameTextCore.GetText("PUZZLE SOLVED"), "PanelVictory", "Caption", "spritetext");
	}

	private static void SetLocalizationTextMenuPanels()
	{
		SetLocalizationTextOptionsPanel();

		SetGameObjectText(Admin.GameTextCore.GetText("RESUME"), "PanelGameMenu", "ButtonResume", "uibutton");
		SetGameObjectText(Admin.GameTextCore.GetText("OPTIONS"), "PanelGameMenu", "ButtonOptions", "uibutton");
		SetGameObjectText(Admin.GameTextCore.GetText("HELP"), "PanelGameMenu", "ButtonHelp", "uibutton");
		SetGameObjectText(Admin.GameTextCore.GetText("EXIT"), "PanelGameMenu", "ButtonExit", "uibutton");

		SetGameObjectText(Admin.GameTextCore.GetText("OK"), "PanelHelp", "ButtonOK", "uibutton");
	}

	#endregion

	#region Objects and fades

	// Fades the black plane objName (made from Admin.BlackFadeObject when the screen has none) from alphaA to alphaB,
	// or back from alphaB to alphaA. behindPanel is true for a dim behind a panel, false for a full screen fade: both are
	// the same black plane, at depth z.
	public static void StartBlackBehindFade(string objName, bool forward, bool behindPanel, float z, float alphaA, float alphaB, int layer, float duration, float delay)
	{
		GameObject black = GameObject.Find(objName);

		if (black == null)
		{
			black = (GameObject)Object.Instantiate(Admin.BlackFadeObject);
			black.name = objName;
		}

		black.transform.position = GetScreenToWorldPoint(400.0f, 300.0f, z, 0.0f, 0.0f, true);
		SetGameObjectAndChildrenLayer(black.transform, layer);

		float fromAlpha = alphaA;
		float toAlpha = alphaB;

		if (forward == false)
		{
			fromAlpha = alphaB;
			toAlpha = alphaA;
		}

		PackedSprite sprite = (PackedSprite)black.GetComponent("PackedSprite");

		if (duration == 0.0f)
		{
			sprite.SetColor(new Color(0.0f, 0.0f, 0.0f, toAlpha));
		}
		else
		{
			sprite.SetColor(new Color(0.0f, 0.0f, 0.0f, fromAlpha));
			FadeSprite.Do(sprite, EZAnimation.ANIM_MODE.FromTo, new Color(0.0f, 0.0f, 0.0f, fromAlpha), new Color(0.0f, 0.0f, 0.0f, toAlpha), EZAnimation.linear, duration, delay, null, null);
		}
	}

	public static void FadeTextAlphaOnAll(GameObject root, float fromAlpha, float toAlpha, float duration, float delay, EZAnimation.Interpolator interpolator)
	{
		foreach (SpriteText text in root.GetComponentsInChildren(typeof(SpriteText)))
		{
			FadeText.Do(text, EZAnimation.ANIM_MODE.FromTo, WithAlpha(text.color, fromAlpha), WithAlpha(text.color, toAlpha), interpolator, duration, delay, null, null);
		}
	}

	public static void FadeSpriteAlphaOnAll(GameObject root, float fromAlpha, float toAlpha, float duration, float delay, EZAnimation.Interpolator interpolator)
	{
		foreach (PackedSprite sprite in root.GetComponentsInChildren(typeof(PackedSprite)))
		{
			FadeSprite.Do(sprite, EZAnimation.ANIM_MODE.FromTo, WithAlpha(sprite.color, fromAlpha), WithAlpha(sprite.color, toAlpha), interpolator, duration, delay, null, null);
		}

		foreach (Sprite sprite in root.GetComponentsInChildren(typeof(Sprite)))
		{
			FadeSprite.Do(sprite, EZAnimation.ANIM_MODE.FromTo, WithAlpha(sprite.color, fromAlpha), WithAlpha(sprite.color, toAlpha), interpolator, duration, delay, null, null);
		}
	}

	public static void FadeButtonAlphaOnAll(GameObject root, float fromAlpha, float toAlpha, float duration, float delay, EZAnimation.Interpolator interpolator)
	{
		foreach (UIButton button in root.GetComponentsInChildren(typeof(UIButton)))
		{
			FadeSprite.Do(button, EZAnimation.ANIM_MODE.FromTo, WithAlpha(button.color, fromAlpha), WithAlpha(button.color, toAlpha), interpolator, duration, delay, null, null);
		}
	}

	private static Color WithAlpha(Color color, float alpha)
	{
		return new Color(color.r, color.g, color.b, alpha);
	}

	public static void SetGameObjectAndChildrenLayer(Transform theTransform, int layer)
	{
		theTransform.gameObject.layer = layer;

		foreach (Transform child in theTransform)
		{
			SetGameObjectAndChildrenLayer(child, layer);
		}
	}

	// Snaps the object to whole units plus offset, so that it is drawn pixel exact
	public static void CutFloatDecimals(GameObject theObject, float offset)
	{
		Vector3 position = theObject.transform.position;

		theObject.transform.position = new Vector3((int)position.x + offset, (int)position.y + offset, position.z);
	}

	#endregion

	#region Coordinates

	public static Vector3 GetScreenToWorldPoint(float x, float y)
	{
		return GetScreenToWorldPoint(x, y, 0.0f, 0.0f, 0.0f, false);
	}

	// x, y are screen pixels, or 800x600 coordinates when fromScreen800x600; the result lies at depth z
	public static Vector3 GetScreenToWorldPoint(float x, float y, float z, float offsetX, float offsetY, bool fromScreen800x600)
	{
		if (fromScreen800x600)
		{
			x *= SCALE_DOWN;
			y *= SCALE_DOWN;
		}

		Vector3 worldPoint = Camera.main.ScreenToWorldPoint(new Vector3(x, y, 0.0f));

		return new Vector3(worldPoint.x + offsetX, worldPoint.y + offsetY, z);
	}

	// The screen rectangle, in mouse coordinates, of a sprite centred on position, grown by border pixels
	public static Rect GetSpriteRect(Sprite sprite, Vector3 position, int border)
	{
		Vector3 lowerLeft = Camera.main.WorldToScreenPoint(new Vector3(position.x - (sprite.width * 0.5f), position.y - (sprite.height * 0.5f), position.z));
		Vector3 upperRight = Camera.main.WorldToScreenPoint(new Vector3(position.x + (sprite.width * 0.5f), position.y + (sprite.height * 0.5f), position.z));

		return new Rect(lowerLeft.x - border, lowerLeft.y - border, (upperRight.x - lowerLeft.x) + (2 * border), (upperRight.y - lowerLeft.y) + (2 * border));
	}

	public static Rect IntersectRects(Rect a, Rect b)
	{
		float xMin = Mathf.Max(a.xMin, b.xMin);
		float yMin = Mathf.Max(a.yMin, b.yMin);
		float xMax = Mathf.Min(a.xMax, b.xMax);
		float yMax = Mathf.Min(a.yMax, b.yMax);

		if (xMax < xMin || yMax < yMin)
		{
			return new Rect(0, 0, 0, 0);
		}

		return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
	}

	// True if any texel of the sprite under area (a part of spriteRect, both in screen pixels) is not transparent
	public static bool CheckPositionTexturePixel(Rect area, Sprite sprite, Rect spriteRect, Texture2D texture)
	{
		Rect uv = sprite.GetUVs();

		for (float x = area.xMin; x < area.xMax; x++)
		{
			for (float y = area.yMin; y < area.yMax; y++)
			{
				float u = uv.x + (((x - spriteRect.x) / spriteRect.width) * uv.width);
				float v = uv.y + (((y - spriteRect.y) / spriteRect.height) * uv.height);

				if (texture.GetPixel((int)(u * texture.width), (int)(v * texture.height)).a > 0.0f)
				{
					return true;
				}
			}
		}

		return false;
	}

	#endregion
}
