/*
 * Runs one hidden object scene: it reads the scene's XML into objects and their parts, picks the
 * objects the player must find, builds the scene and hud objects, and each frame advances timers
 * and handles clicks. LoadScene, or Load, which calls it, has to run before PreloadData, and
 * PreloadData before CreateSceneGameObjects, since list positions (textX, textY) are set there and
 * read by the hud, icons and the click test. A correct click goes through LogicMouse, GetPartAt
 * and FoundPart, which starts a flight; when its timer ends, LogicFoundParticles marks the part,
 * and CheckHowManyObjectsLeft may start the victory timer, whose end calls CompleteScene. Each
 * part's flags foundObject, foundParticleEffectInUse and iconModeFindable are shared by the hit
 * test, hud texts, counts, hints and Save/Load. The hint recharge timer lives in Admin, so it
 * keeps running when another scene is shown.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// name, completedScene, hasCreatedGameObjects, cheatString, sceneType and the hasShownStart flags
/// used here come from Scene.
/// </summary>
public class HoScene : Scene
{
	/// <summary>
	/// Caps only the random picks: required objects are added without this check, so with more than
	/// 12 required objects all of them stay and no random object is added.
	/// </summary>
	private const int MAX_CURRENT_OBJECTS			= 12;
	/// <summary>
	/// Seconds of hint recharge, and also the duration of the hint button's arrow and mask turn, so
	/// the turn ends when the button works again.
	/// </summary>
	private const float HINT_RESET_TIME				= 60.0f;
	private const float HINT_PARTICLE_TIME			= 3.0f;
	/// <summary>
	/// A found part flies this long to its list entry; outside place scenes it fades out during the
	/// second half.
	/// </summary>
	private const float FOUND_FLY_TIME				= 1.0f;
	private const float VICTORY_TIME				= 3.0f;
	/// <summary>
	/// Six wrong clicks within 3 seconds block clicks for 5 seconds.
	/// </summary>
	private const int TOO_MANY_CLICKS				= 6;
	private const float TOO_MANY_CLICKS_TIME		= 3.0f;
	private const float TOO_MANY_CLICKS_BLOCK		= 5.0f;
	/// <summary>
	/// A y in 800x600 space from the top; clicks at or below it that hit no list entry are ignored.
	/// </summary>
	private const float HUD_TOP						= 500.0f;

	public HoSceneObject hoSceneObject				= new HoSceneObject();
	/// <summary>
	/// Holds HiddenObject entries, cast on read; after PreloadData sorts it, an object's index
	/// fixes its place in the list.
	/// </summary>
	public ArrayList currentObjects					= new ArrayList();
	/// <summary>
	/// Set when the last torch is lit, or by the cheat; it is saved, and without it a loaded cave
	/// stays dark.
	/// </summary>
	public bool typeDarkTreasureCaveIsLit			= false;

	/// <summary>
	/// Set by ShowScene; UpdateNavigationButtons and CompleteScene read its navigation names and
	/// end dialog and minigame, so they need ShowScene to have run.
	/// </summary>
	public StoryHiddenObjectScene StoryScene		= null;

	/// <summary>
	/// While true, a click on a list entry gives a hint for that object instead of picking up an
	/// icon; this class only clears it.
	/// </summary>
	public bool isHintMode							= false;
	/// <summary>
	/// Arrow and mask are found by name in CreateSceneGameObjects, turned during the recharge and
	/// set back to no rotation when it ends.
	/// </summary>
	public GameObject goHintArrow					= null;
	public GameObject goHintMask					= null;
	public AnimateRotation animateRotationHintMask	= null;
	public AnimateRotation animateRotationHintArrow	= null;

	/// <summary>
	/// Not null while the victory particle runs: clicks are ignored, and CheckHowManyObjectsLeft
	/// does not start a second victory.
	/// </summary>
	public Timer victoryParticleTimer				= null;
	public GameObject goBottomMessage				= null;

	/// <summary>
	/// The part whose icon follows the mouse in a place scene; while set, the next click in the
	/// scene is a placing attempt.
	/// </summary>
	public HiddenObjectPart placingHop				= null;

	/// <summary>
	/// Every object of the scene file, chosen or not; Load finds saved objects here by name.
	/// </summary>
	private List<HiddenObject> hiddenObjects		= new List<HiddenObject>();
	/// <summary>
	/// In file order: Save and Load match torches by index, so the file's torch order must not
	/// change between a save and its load.
	/// </summary>
	private List<DarkTorch> darkTorches				= new List<DarkTorch>();
	private GameObject goScene						= null;
	private GameObject goTopMessage					= null;
	private GameObject goSky						= null;
	private GameObject goDarkness					= null;
	private GameObject goCrosshair					= null;
	private GameObject goHintParticle				= null;
	private GameObject goVictoryParticle			= null;
	private Timer hintParticleTimer					= null;
	private Timer tooManyClicksTimer				= null;
	/// <summary>
	/// Times of recent wrong clicks, oldest first.
	/// </summary>
	private List<float> wrongClickTimes				= new List<float>();
	/// <summary>
	/// Kept parallel to foundParticleTimers: the same index is one flight and its timer, so both
	/// are added and removed together.
	/// </summary>
	private List<HiddenObjectPartParticle> foundParticles	= new List<HiddenObjectPartParticle>();
	private List<Timer> foundParticleTimers			= new List<Timer>();

	// Initialize instance variables
	public override void Create()
	{
		sceneType = SCENE_TYPE.HIDDENOBJECT;
	}

	// Read the scene file (Resources/scenes/<name>.xml); a new scene chooses its objects, a loaded game takes them from the save
	public void LoadScene(string resourcePath, bool isLoadingSave)
	{
		TextAsset theFile = (TextAsset)Resources.Load(resourcePath);
		XmlCore theXml = new XmlCore(resourcePath, theFile.text);
		theXml.Open();

		// Without a name element the scene keeps the name it already has.
		hoSceneObject.Name				= (string)theXml.GetXmlValue("name", name);
		// Enum.Parse is case sensitive here, so the file's value must match a member name exactly,
		// such as "normal"; other text throws.
		hoSceneObject.SceneType			= (HoSceneObject.SCENE_TYPE)Enum.Parse(typeof(HoSceneObject.SCENE_TYPE), (string)theXml.GetXmlValue("scenetype", "normal"));
		hoSceneObject.EnvironmentMusic	= (string)theXml.GetXmlValue("environmentmusic", string.Empty);
		hoSceneObject.Sky				= (string)theXml.GetXmlValue("sky", string.Empty);
		hoSceneObject.SkyDirection		= (HoSceneObject.SKY_DIRECTION)Enum.Parse(typeof(HoSceneObject.SKY_DIRECTION), (string)theXml.GetXmlValue("skydirection", "left"));
		hoSceneObject.SkySpeed			= (int)theXml.GetXmlValue("skyspeed", 0);

		// Ambient particles
		foreach(string element in (ArrayList)theXml.GetXmlValue("particles", new ArrayList()))
		{
			// Each list entry is an XML fragment, opened as a document of its own.
			XmlCore theXml2 = OpenXmlElement(resourcePath, element);
			HoSceneParticle newParticle = new HoSceneParticle();

			newParticle.Name	= (string)theXml2.GetXmlValue("name", string.Empty);
			newParticle.X		= (int)theXml2.GetXmlValue("x", 0);
			newParticle.Y		= (int)theXml2.GetXmlValue("y", 0);
			hoSceneObject.Particles.Add(newParticle);
		}

		// Torches of a dark treasure cave
		foreach(string element in (ArrayList)theXml.GetXmlValue("torches", new ArrayList()))
		{
			XmlCore theXml2 = OpenXmlElement(resourcePath, element);
			DarkTorch newTorch = new DarkTorch();

			newTorch.X			= (int)theXml2.GetXmlValue("x", 0);
			newTorch.Y			= (int)theXml2.GetXmlValue("y", 0);
			newTorch.X2			= (int)theXml2.GetXmlValue("x2", 0);
			newTorch.Y2			= (int)theXml2.GetXmlValue("y2", 0);
			newTorch.ParticleX	= (int)theXml2.GetXmlValue("particlex", 0);
			newTorch.ParticleY	= (int)theXml2.GetXmlValue("particley", 0);
			darkTorches.Add(newTorch);
		}

		// Hidden objects and their parts
		foreach(string element in (ArrayList)theXml.GetXmlValue("objects", new ArrayList()))
		{
			XmlCore theXml2 = OpenXmlElement(resourcePath, element);
			HiddenObject newObject = new HiddenObject();

			newObject.Name				= (string)theXml2.GetXmlValue("name", string.Empty);
			newObject.GroupID			= (string)theXml2.GetXmlValue("groupid", string.Empty);
			newObject.Description		= (string)theXml2.GetXmlValue("description", string.Empty);
			newObject.OneItemLeftText	= (string)theXml2.GetXmlValue("oneitemlefttext", string.Empty);
			newObject.IsRequired		= (bool)theXml2.GetXmlValue("isrequired", false);
			newObject.Riddle			= (string)theXml2.GetXmlValue("riddle", string.Empty);

			foreach(string partElement in (ArrayList)theXml2.GetXmlValue("parts", new ArrayList()))
			{
				XmlCore theXml3 = OpenXmlElement(resourcePath, partElement);
				HiddenObjectPart newPart = new HiddenObjectPart();

				newPart.Name				= (string)theXml3.GetXmlValue("name", string.Empty);
				newPart.ShowDialog			= (string)theXml3.GetXmlValue("showdialog", string.Empty);
				newPart.IfFoundOpenScene	= (string)theXml3.GetXmlValue("iffoundopenscene", string.Empty);
				// Each default is the field's value on a new part, so a missing element leaves the
				// class default in place.
				newPart.Layer				= (int)theXml3.GetXmlValue("layer", newPart.Layer);
				newPart.HasPartialMask		= (bool)theXml3.GetXmlValue("haspartialmask", false);
				newPart.X					= (int)theXml3.GetXmlValue("x", newPart.X);
				newPart.Y					= (int)theXml3.GetXmlValue("y", newPart.Y);
				newPart.FullSX				= (int)theXml3.GetXmlValue("fullsx", newPart.FullSX);
				newPart.FullSY				= (int)theXml3.GetXmlValue("fullsy", newPart.FullSY);
				newPart.FullWidth			= (int)theXml3.GetXmlValue("fullwidth", newPart.FullWidth);
				newPart.FullHeight			= (int)theXml3.GetXmlValue("fullheight", newPart.FullHeight);
				newPart.FullOffsetX			= (int)theXml3.GetXmlValue("fulloffsetx", newPart.FullOffsetX);
				newPart.FullOffsetY			= (int)theXml3.GetXmlValue("fulloffsety", newPart.FullOffsetY);
				newPart.MaskSX				= (int)theXml3.GetXmlValue("masksx", newPart.MaskSX);
				newPart.MaskSY				= (int)theXml3.GetXmlValue("masksy", newPart.MaskSY);
				newPart.MaskWidth			= (int)theXml3.GetXmlValue("maskwidth", newPart.MaskWidth);
				newPart.MaskHeight			= (int)theXml3.GetXmlValue("maskheight", newPart.MaskHeight);
				newPart.MaskOffsetX			= (int)theXml3.GetXmlValue("maskoffsetx", newPart.MaskOffsetX);
				newPart.MaskOffsetY			= (int)theXml3.GetXmlValue("maskoffsety", newPart.MaskOffsetY);
				// The back link lets icons, hints and flights reach the object's list position.
				newPart.parentObject		= newObject;

				// Which half of a split scene the part is drawn in
				newPart.splitScreen = (newPart.X + newPart.FullOffsetX + newPart.FullWidth / 2 >= 400) ? 1 : 0;

				newObject.Parts.Add(newPart);
			}

			hiddenObjects.Add(newObject);
		}

		// Load fills currentObjects from the save after this returns, so no choice is made then.
		if (!isLoadingSave)
		{
			ChooseCurrentObjects();
		}
	}

	private XmlCore OpenXmlElement(string resourcePath, string element)
	{
		// Prepends an XML declaration so the fragment parses as a whole document.
		XmlCore theXml = new XmlCore(resourcePath, "<?xml version=\"1.0\" encoding=\"utf-16\"?>" + element);
		theXml.Open();
		return theXml;
	}

	// Every required object, then others at random: at most one of each group, none asked for in an earlier scene (Admin.UsedHoFiles)
	private void ChooseCurrentObjects()
	{
		ArrayList usedGroups = new ArrayList();
		List<HiddenObject> candidates = new List<HiddenObject>();

		// Required objects go in even if an earlier scene used them or they share a group.
		foreach(HiddenObject auxObject in hiddenObjects)
		{
			if (auxObject.IsRequired)
			{
				AddCurrentObject(auxObject, usedGroups);
			}
			else if (!Admin.UsedHoFiles.Contains(auxObject.Name))
			{
				candidates.Add(auxObject);
			}
		}

		while (candidates.Count > 0 && currentObjects.Count < MAX_CURRENT_OBJECTS)
		{
			// The int Random.Range excludes its upper bound, so any index of the list can come up.
			HiddenObject auxObject = candidates[UnityEngine.Random.Range(0, candidates.Count)];
			candidates.Remove(auxObject);

			// An object whose group is already taken is dropped for good, not put back.
			if (auxObject.GroupID == string.Empty || !usedGroups.Contains(auxObject.GroupID))
			{
				AddCurrentObject(auxObject, usedGroups);
			}
		}
	}

	private void AddCurrentObject(HiddenObject auxObject, ArrayList usedGroups)
	{
		currentObjects.Add(auxObject);

		if (auxObject.GroupID != string.Empty)
		{
			usedGroups.Add(auxObject.GroupID);
		}

		// Recorded so the choice in later scenes skips this object.
		if (!Admin.UsedHoFiles.Contains(auxObject.Name))
		{
			Admin.UsedHoFiles.Add(auxObject.Name);
		}
	}

	// Texts of the objects (objects.txt), the list order and the place of each list entry
	public void PreloadData()
	{
		foreach(HiddenObject auxObject in hiddenObjects)
		{
			// The key is replaced by its text, so after this the fields hold text, not keys.
			auxObject.Description = Admin.GameObjectTextCore.GetText(auxObject.Description);
			auxObject.OneItemLeftText = Admin.GameObjectTextCore.GetText(auxObject.OneItemLeftText);
		}

		// Sorted before the positions are set, so the sort order is the list order on screen.
		currentObjects.Sort(new CompareCurrentHiddenObjects(false));

		for (int i = 0; i < currentObjects.Count; i++)
		{
			HiddenObject auxObject = (HiddenObject)currentObjects[i];
			// Three columns at x 200, 400 and 600, rows 20 apart from y 520: index 4 gives x 400,
			// y 540, and index 11, the twelfth, gives x 600, y 580.
			auxObject.textX = 200.0f + (i % 3) * 200.0f;
			auxObject.textY = 520.0f + (i / 3) * 20.0f;
		}
	}

	// Caled once when the scene is loaded (and again after a level load): the scene's objects from its data
	public override void CreateSceneGameObjects()
	{
		// Carried icons and flights belonged to the old objects, so they are dropped along with
		// them.
		hasCreatedGameObjects = true;
		placingHop = null;
		foundParticles.Clear();
		foundParticleTimers.Clear();

		// Everything made below goes under this root, so one Destroy in UnloadGraphics removes all
		// of it.
		goScene = new GameObject("HoScene-" + name);

		// Sky and ambient particles
		GameObject skyPrefab = GetSkyPrefab(hoSceneObject.Sky);
		if (skyPrefab != null)
		{
			// Depths used here: sky 9, parts 5 minus Layer times 0.1, ambient particles 4, hud 3,
			// messages 2, icons and torches 1.5, crosshairs and effect particles 1.
			goSky = CreateSceneObject(skyPrefab, "Sky", 400.0f, 300.0f, 9.0f);
		}

		foreach(HoSceneParticle auxParticle in hoSceneObject.Particles)
		{
			GameObject particlePrefab = GetParticlePrefab(auxParticle.Name);
			if (particlePrefab != null)
			{
				auxParticle.Particle = CreateSceneObject(particlePrefab, "Particle-" + auxParticle.Name, auxParticle.X, auxParticle.Y, 4.0f);
			}
		}

		// Hud: the list of objects, the messages, the hint button's arrow and mask
		CreateSceneObject(Admin.PrefabGameHudGame, "GameHudGame", 400.0f, 550.0f, 3.0f);
		goTopMessage = CreateSceneObject(Admin.PrefabTopMessage, "TopMessage", 400.0f, 20.0f, 2.0f);
		goBottomMessage = CreateSceneObject(Admin.PrefabBottomMessage, "BottomMessage", 400.0f, 490.0f, 2.0f);
		goHintArrow = GameObject.Find("HintArrow");
		goHintMask = GameObject.Find("HintMask");

		foreach(HiddenObject auxObject in currentObjects)
		{
			// Placed at the slot set by PreloadData.
			auxObject.goText = CreateSceneObject(Admin.FontHudObjects, "HudObject-" + auxObject.Name, auxObject.textX, auxObject.textY, 2.0f);

			foreach(HiddenObjectPart auxPart in auxObject.Parts)
			{
				auxPart.foundParticleEffectInUse = false;
				auxPart.goHop = new GameObject("Part-" + auxObject.Name + "-" + auxPart.Name);
				auxPart.goHop.AddComponent(typeof(ObjectHop));
				auxPart.goHop.transform.parent = goScene.transform;

				// In a place scene a part already put in place sits on its spot, not where it was
				// hidden.
				if (auxPart.foundObject && hoSceneObject.SceneType == HoSceneObject.SCENE_TYPE.place)
				{
					auxPart.goHop.transform.position = GetSpotWorldPoint(auxPart, 5.0f - auxPart.Layer * 0.1f);
				}
				else
				{
					auxPart.goHop.transform.position = GetPartWorldPoint(auxPart);
				}

				// A part found but not yet placed gets its icon back at its list entry.
				if (auxPart.iconModeFindable)
				{
					CreateHopIcon(auxPart);
				}
			}
		}

		// Dark treasure cave: darkness and a light around the cursor until every torch is lit
		if (hoSceneObject.SceneType == HoSceneObject.SCENE_TYPE.darktreasurecave)
		{
			goDarkness = new GameObject("Darkness");
			goDarkness.transform.parent = goScene.transform;
			goCrosshair = CreateSceneObject(Admin.PrefabGameDarkTreasureCrosshair, "DarkTreasureCrosshair", 400.0f, 300.0f, 1.0f);

			// Torches lit before a load get their flames again.
			foreach(DarkTorch auxTorch in darkTorches)
			{
				if (auxTorch.IsLit)
				{
					CreateTorchParticle(auxTorch);
				}
			}
		}

		// Split scene: the cursor mirrored into the other half
		if (hoSceneObject.SceneType == HoSceneObject.SCENE_TYPE.split)
		{
			goCrosshair = CreateSceneObject(Admin.PrefabGameSplitCrosshair, "SplitCrosshair", 400.0f, 300.0f, 1.0f);
		}
	}

	private GameObject CreateSceneObject(GameObject prefab, string objectName, float x, float y, float z)
	{
		GameObject go = (GameObject)GameObject.Instantiate(prefab, GetWorldPoint(x, y, z), Quaternion.identity);
		go.name = objectName;
		go.transform.parent = goScene.transform;
		return go;
	}

	// x, y in 800x600 space from the top left
	private Vector3 GetWorldPoint(float x, float y, float z)
	{
		// Flips y to the screen's bottom left origin before scaling: y 20 becomes 580, near the
		// top.
		return Globals.GetScreenToWorldPoint(x, 600.0f - y, z, 0.0f, 0.0f, true);
	}

	private Vector3 GetPartWorldPoint(HiddenObjectPart part)
	{
		// Centre of the part's full rectangle, with integer halves; a higher Layer gives a smaller
		// z.
		return GetWorldPoint(part.X + part.FullOffsetX + part.FullWidth / 2, part.Y + part.FullOffsetY + part.FullHeight / 2, 5.0f - part.Layer * 0.1f);
	}

	// A part's spot is its mask rectangle: where a place scene's part is put, and the piece of scene in front of a part
	private Rect GetSpotRect(HiddenObjectPart part)
	{
		return new Rect(part.X + part.MaskOffsetX, part.Y + part.MaskOffsetY, part.MaskWidth, part.MaskHeight);
	}

	private Vector3 GetSpotWorldPoint(HiddenObjectPart part, float z)
	{
		// Centre of the mask rectangle, where a placed part or a hint for an icon goes.
		return GetWorldPoint(part.X + part.MaskOffsetX + part.MaskWidth / 2, part.Y + part.MaskOffsetY + part.MaskHeight / 2, z);
	}

	private GameObject GetSkyPrefab(string sky)
	{
		// Matched in lower case; any other name gives null and the scene has no sky, as an unknown
		// particle name gives no particle.
		switch(sky.ToLower())
		{
			case "sky1":
				return Admin.Sky1;
			case "sky2":
				return Admin.Sky2;
			case "sky3":
				return Admin.Sky3;
			case "sky4":
				return Admin.Sky4;
		}

		return null;
	}

	private GameObject GetParticlePrefab(string particleName)
	{
		switch(particleName.ToLower())
		{
			case "torch":
				return Admin.AnimParticleTorch;
			case "candle":
				return Admin.AnimParticleCandle;
			case "fireplace":
				return Admin.AnimParticleFireplace;
			case "flare":
				return Admin.AnimParticleFlare;
			case "waterfountain":
				return Admin.AnimParticleWaterFountain;
		}

		return null;
	}

	private void CreateTorchParticle(DarkTorch torch)
	{
		torch.Particle = CreateSceneObject(Admin.AnimParticleFoundTorch, "TorchParticle", torch.ParticleX, torch.ParticleY, 1.5f);
	}

	private void CreateHopIcon(HiddenObjectPart part)
	{
		// The icon's home is its object's list entry; DropHop sends a carried icon back there.
		part.iconModePosition = GetWorldPoint(part.parentObject.textX, part.parentObject.textY, 1.5f);
		part.goHopIcon = new GameObject("HopIcon-" + part.parentObject.Name + "-" + part.Name);
		part.goHopIcon.transform.parent = goScene.transform;
		part.goHopIcon.transform.position = part.iconModePosition;
	}

	// Unload graphics: the scene's objects go (a next story screen may be made in the same level)
	public override void UnloadGraphics()
	{
		if (goScene != null)
		{
			GameObject.Destroy(goScene);
		}

		// Field references such as goSky still point at the destroyed objects until
		// CreateSceneGameObjects runs again.
		hasCreatedGameObjects = false;
	}

	// Called when the current scene, show scene objects
	public override void Show()
	{
		if (goScene != null)
		{
			// SetActiveRecursively also turns on parts that should stay hidden, so
			// RefreshSceneObjects must follow it.
			goScene.SetActiveRecursively(true);
			RefreshSceneObjects();
		}
	}

	// Called when a new scene, hide scene objects
	public override void Hide()
	{
		if (goScene != null)
		{
			goScene.SetActiveRecursively(false);
		}
	}

	// Make this the scene on screen
	public void ShowScene(StoryHiddenObjectScene theStoryScene)
	{
		// Set first: UpdateNavigationButtons reads it.
		StoryScene = theStoryScene;

		Show();
		UpdateNavigationButtons();

		// Hint recharge kept across scene changes
		Admin.SetHintValues();
		ReloadHintButton();

		Admin.SoundCore.PlayEnvironment(Admin.SoundCore.GetEnvironmentMusic(hoSceneObject.EnvironmentMusic), true, false, true);

		// Story music is only played outside arcade mode; the environment sound plays in both.
		if (!Admin.IsArcadeMode && Admin.CurrentStoryScreen != null)
		{
			Admin.SoundCore.PlayMusicList(Admin.CurrentStoryScreen.Music, false, SoundCore.MUSICLIST_WAIT);
		}
	}

	// This scene is no longer the one on screen (its objects may be gone already)
	public void HideScene()
	{
		isHintMode = false;

		// A carried icon goes back to its list entry, so it is not still carried when the scene
		// returns.
		if (placingHop != null)
		{
			DropHop();
		}

		Hide();
	}

	// Objects, list texts and messages from the state of the scene
	private void RefreshSceneObjects()
	{
		foreach(HiddenObject auxObject in currentObjects)
		{
			foreach(HiddenObjectPart auxPart in auxObject.Parts)
			{
				if (hoSceneObject.SceneType == HoSceneObject.SCENE_TYPE.place)
				{
					// In a place scene a part's object shows unless it waits as an icon; found and
					// placed parts stay visible on their spots.
					auxPart.goHop.active = !auxPart.iconModeFindable;
				}
				else
				{
					// In other scenes found parts are hidden.
					auxPart.goHop.active = !auxPart.foundObject;
				}

				if (auxPart.goHopIcon != null)
				{
					auxPart.goHopIcon.active = auxPart.iconModeFindable;
				}
			}

			SpriteText text = (SpriteText)auxObject.goText.GetComponent("SpriteText");
			text.Text = GetHudText(auxObject);
		}

		bool isDark = hoSceneObject.SceneType == HoSceneObject.SCENE_TYPE.darktreasurecave && !typeDarkTreasureCaveIsLit;

		// goDarkness exists only in a cave, so the split crosshair is left as it is here.
		if (goDarkness != null)
		{
			goDarkness.active = isDark;
			goCrosshair.active = isDark;
		}

		// Keys into the game texts; darkness wins over the scene type.
		string topMessage = "HO - FIND";

		if (isDark)
		{
			topMessage = "HO - DARK";
		}
		else if (hoSceneObject.SceneType == HoSceneObject.SCENE_TYPE.place)
		{
			topMessage = "HO - PLACE";
		}
		else if (hoSceneObject.SceneType == HoSceneObject.SCENE_TYPE.riddle)
		{
			topMessage = "HO - RIDDLE";
		}
		else if (hoSceneObject.SceneType == HoSceneObject.SCENE_TYPE.split)
		{
			topMessage = "HO - SPLIT";
		}

		SetMessage(goTopMessage, Admin.GameTextCore.GetText(topMessage));
	}

	private void SetMessage(GameObject goMessage, string message)
	{
		if (goMessage != null)
		{
			SpriteText text = (SpriteText)goMessage.GetComponent("SpriteText");
			text.Text = message;
		}
	}

	// The list entry of an object: its riddle, "# Coins" with the count left, or the one item left text
	private string GetHudText(HiddenObject hiddenObject)
	{
		int left = hiddenObject.GetNotFoundObjectCount();

		// An object with nothing left shows an empty entry.
		if (left == 0)
		{
			return string.Empty;
		}

		if (hoSceneObject.SceneType == HoSceneObject.SCENE_TYPE.riddle && hiddenObject.Riddle != string.Empty)
		{
			return Admin.GameRiddleTextCore.GetText(hiddenObject.Riddle);
		}

		// The one item left text is only for objects of more than one part.
		if (left == 1 && hiddenObject.Parts.Count > 1 && hiddenObject.OneItemLeftText != string.Empty)
		{
			return hiddenObject.OneItemLeftText;
		}

		// "# Coins" with 3 left becomes "3 Coins".
		return hiddenObject.Description.Replace("#", left.ToString());
	}

	// Show an arrow only towards a scene that is open
	public void UpdateNavigationButtons()
	{
		string arrows = SetNavigationButton(Admin.navButtonUp, StoryScene.NavigationUp, " up")
			+ SetNavigationButton(Admin.navButtonDown, StoryScene.NavigationDown, " down")
			+ SetNavigationButton(Admin.navButtonLeft, StoryScene.NavigationLeft, " left")
			+ SetNavigationButton(Admin.navButtonRight, StoryScene.NavigationRight, " right");

		Globals.WriteLog("Navigation " + name + ":" + arrows);
	}

	private string SetNavigationButton(GameObject goButton, string sceneName, string direction)
	{
		// An empty name means no neighbour; a neighbour not yet open hides its button.
		bool isOpen = (sceneName != string.Empty && Admin.GetStoryHiddenObjectScene(sceneName).Open);

		if (goButton != null)
		{
			goButton.active = isOpen;
		}

		if (isOpen)
		{
			// Only the text for the log is built here.
			return direction + " " + sceneName;
		}

		return string.Empty;
	}

	// Disable scene's gui buttons
	public override void DisableGuiButtons()
	{
		SetGuiButtons(false);
	}

	// Enable scene's gui buttons
	public override void EnableGuiButtons()
	{
		SetGuiButtons(true);

		if (placingHop != null)
		{
			// Shows the carried icon's object again after the buttons come back.
			placingHop.goHopIcon.active = true;
		}

		// Called after SetGuiButtons, so during a recharge the hint button ends up disabled again.
		ReloadHintButton();
	}

	private void SetGuiButtons(bool enable)
	{
		// GameObject.Find gives null for objects that are not there or inactive; those are
		// skipped.
		foreach(GameObject goButton in new GameObject[] { GameObject.Find("ButtonHint"), GameObject.Find("ButtonMenu"), Admin.navButtonGlobe, Admin.navButtonUp, Admin.navButtonDown, Admin.navButtonLeft, Admin.navButtonRight })
		{
			if (goButton != null)
			{
				UIButton button = (UIButton)goButton.GetComponent("UIButton");
				button.controlIsEnabled = enable;
			}
		}
	}

	// The hint button works again once the recharge is over; the bottom message tells about hint mode
	public void ReloadHintButton()
	{
		UIButton buttonHint = (UIButton)GameObject.Find("ButtonHint").GetComponent("UIButton");
		// Usable only while no recharge runs.
		buttonHint.controlIsEnabled = (Admin.HintResetTimer == null);

		if (isHintMode)
		{
			SetMessage(goBottomMessage, Admin.GameTextCore.GetText("HO - HINT MODE"));
		}
		else
		{
			SetMessage(goBottomMessage, string.Empty);
		}
	}

	// Show where an object is (a part of it not found yet) and start the recharge
	public void CreateHintParticle(HiddenObject hiddenObject, HiddenObjectPart part)
	{
		// With no part given, the first part neither found nor in flight is used; the caller in
		// this class first checks that such a part exists.
		if (part == null)
		{
			foreach(HiddenObjectPart auxPart in hiddenObject.Parts)
			{
				if (!auxPart.foundObject && !auxPart.foundParticleEffectInUse)
				{
					part = auxPart;
					break;
				}
			}
		}

		// Only one hint particle is shown at a time.
		if (goHintParticle != null)
		{
			GameObject.Destroy(goHintParticle);
		}

		Vector3 position = GetPartWorldPoint(part);

		if (part.iconModeFindable)
		{
			// A part waiting as an icon is hinted at its spot, where it has to be put.
			position = GetSpotWorldPoint(part, 1.0f);
		}

		goHintParticle = (GameObject)GameObject.Instantiate(Admin.AnimParticleHint, position, Quaternion.identity);
		goHintParticle.name = "HintParticle";
		goHintParticle.transform.parent = goScene.transform;

		hintParticleTimer = new Timer(HINT_PARTICLE_TIME);
		hintParticleTimer.Start();

		Admin.SoundCore.PlaySound(Admin.SoundCore.SoundHint);

		// In Admin, so the recharge goes on in other scenes and ShowScene can carry it over.
		Admin.HintResetTimer = new Timer(HINT_RESET_TIME);
		Admin.HintResetTimer.Start();

		// Hint mode lasts for one hint.
		isHintMode = false;
		ReloadHintButton();
	}

	public void FadeoutTopMessage()
	{
		if (goTopMessage != null)
		{
			// The text is faded from opaque white, whatever colour it had.
			FadeText.Do((SpriteText)goTopMessage.GetComponent("SpriteText"), EZAnimation.ANIM_MODE.FromTo, new Color(1.0f, 1.0f, 1.0f, 1.0f), new Color(1.0f, 1.0f, 1.0f, 0.0f), EZAnimation.linear, 1.0f, 0.0f, null, null);
		}
	}

	// Parts left to find
	public int GetHowManyObjectsLeft()
	{
		int count = 0;

		foreach(HiddenObject auxObject in currentObjects)
		{
			foreach(HiddenObjectPart auxPart in auxObject.Parts)
			{
				// Parts in flight still count; icons waiting to be placed do not.
				if (!auxPart.foundObject && !auxPart.iconModeFindable)
				{
					count++;
				}
			}
		}

		return count;
	}

	// Parts left to find or, in a place scene, to put in place
	public int GetAllObjectsHowManyLeft()
	{
		int count = 0;

		foreach(HiddenObject auxObject in currentObjects)
		{
			count += auxObject.GetNotFoundObjectCount();
		}

		return count;
	}

	// Parts left that are not flying to the list (a hint can point at one of them)
	public int GetHowManyObjectsLeftAndNotInFoundParticle()
	{
		int count = 0;

		foreach(HiddenObject auxObject in currentObjects)
		{
			count += auxObject.GetNotFoundObjectAndNotFoundParticleCount();
		}

		return count;
	}

	// Nothing left: the scene is done (also when a game was saved before the end of the last find)
	public void CheckHowManyObjectsLeft()
	{
		// The guards keep a second victory from starting while one runs or after the scene is
		// done.
		if (GetAllObjectsHowManyLeft() == 0 && !completedScene && victoryParticleTimer == null)
		{
			StartVictory();
		}
	}

	// Perform Update()
	public override void Logic()
	{
		// The mouse is handled last, after the timers, so state changed this frame is seen by the
		// click test.
		LogicCheats();
		LogicHint();
		LogicFoundParticles();
		LogicVictory();
		LogicSceneObjects();
		LogicMouse();
	}

	private void LogicCheats()
	{
		if (Admin.IgnoreMouseClick)
		{
			return;
		}

		// Typed characters pile up in cheatString until trimmed below.
		foreach(char c in Input.inputString)
		{
			cheatString = cheatString + c;
		}

		// pirate: everything found
		if (cheatString.ToLower().Contains("pirate"))
		{
			cheatString = string.Empty;

			foreach(DarkTorch auxTorch in darkTorches)
			{
				auxTorch.IsLit = true;
			}

			typeDarkTreasureCaveIsLit = true;

			if (placingHop != null)
			{
				DropHop();
			}

			foreach(HiddenObject auxObject in currentObjects)
			{
				foreach(HiddenObjectPart auxPart in auxObject.Parts)
				{
					// Outside arcade mode the cheat opens the scenes the parts would have opened.
					if (auxPart.IfFoundOpenScene != string.Empty && !Admin.IsArcadeMode)
					{
						Admin.GetStoryHiddenObjectScene(auxPart.IfFoundOpenScene).Open = true;
					}

					// Every part counts as found at once; place scene parts skip placing.
					auxPart.foundObject = true;
					auxPart.iconModeFindable = false;
				}
			}

			UpdateNavigationButtons();
			RefreshSceneObjects();
			CheckHowManyObjectsLeft();
		}

		if (cheatString.Length >= 20)
		{
			// From 20 characters on, the first 10 go, so the check always sees the latest typing.
			cheatString = cheatString.Substring(10);
		}
	}

	private void LogicHint()
	{
		if (hintParticleTimer != null)
		{
			hintParticleTimer.Update();

			// The hint particle goes after 3 seconds; the recharge below runs on its own.
			if (hintParticleTimer.Finished)
			{
				hintParticleTimer = null;
				GameObject.Destroy(goHintParticle);
				goHintParticle = null;
			}
		}

		if (Admin.HintResetTimer != null)
		{
			Admin.HintResetTimer.Update();

			if (Admin.HintResetTimer.Finished)
			{
				// Recharge over: the turning animations are let go, arrow and mask go back to no
				// rotation and the button works again.
				Admin.HintResetTimer = null;
				animateRotationHintMask = null;
				animateRotationHintArrow = null;
				goHintArrow.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
				goHintMask.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
				ReloadHintButton();
			}
		}
	}

	// A found part flies to its list entry; there it is found (or, in a place scene, becomes an icon to carry)
	private void LogicFoundParticles()
	{
		// Runs backwards so RemoveAt does not skip the next flight.
		for (int i = foundParticles.Count - 1; i >= 0; i--)
		{
			foundParticleTimers[i].Update();

			if (foundParticleTimers[i].Finished)
			{
				HiddenObjectPartParticle foundParticle = foundParticles[i];
				HiddenObjectPart part = foundParticle.hiddenObjectPart;

				foundParticles.RemoveAt(i);
				foundParticleTimers.RemoveAt(i);

				GameObject.Destroy(foundParticle.particle);
				// Cleared so the part counts for hints and hit tests as its new state says.
				part.foundParticleEffectInUse = false;

				if (hoSceneObject.SceneType == HoSceneObject.SCENE_TYPE.place)
				{
					// The part waits as an icon and foundObject stays false until it is placed.
					part.iconModeFindable = true;
					CreateHopIcon(part);
				}
				else
				{
					part.foundObject = true;
				}

				RefreshSceneObjects();
				CheckHowManyObjectsLeft();
			}
		}
	}

	private void LogicVictory()
	{
		// The victory timer does not advance while Admin.IgnoreMouseClick is set.
		if (victoryParticleTimer != null && !Admin.IgnoreMouseClick)
		{
			victoryParticleTimer.Update();

			if (victoryParticleTimer.Finished)
			{
				victoryParticleTimer = null;
				GameObject.Destroy(goVictoryParticle);
				goVictoryParticle = null;

				UIPanelManager uiPanelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
				// Takes away the victory panel brought in by StartVictory.
				uiPanelManager.Dismiss();

				CompleteScene();
			}
		}
	}

	private void StartVictory()
	{
		isHintMode = false;
		ReloadHintButton();

		victoryParticleTimer = new Timer(VICTORY_TIME);
		victoryParticleTimer.Start();

		Admin.SoundCore.PlaySound(Admin.SoundCore.SoundScreenDone);

		goVictoryParticle = CreateSceneObject(Admin.ParticleRoundDone, "RoundDone", 400.0f, 300.0f, 1.0f);

		UIPanelManager uiPanelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
		uiPanelManager.BringIn("PanelVictory");
	}

	// The scene is done: arcade time, or the story's open rules, end dialog, end minigame or next scenes
	private void CompleteScene()
	{
		completedScene = true;

		if (Admin.IsArcadeMode)
		{
			ArcadeScene arcadeScene = Admin.ArcadeHoScene.arcadeScene;
			// Whole seconds since the arcade scene's start.
			int completedTime = (int)(Time.time - Admin.ArcadeHoScene.startTime);

			// Keeps the best time: an earlier 95 and now 80 stores 80, now 120 keeps 95; a first
			// completion always stores.
			if (!arcadeScene.completed || completedTime < arcadeScene.completedTime)
			{
				arcadeScene.completedTime = completedTime;
			}

			arcadeScene.completed = true;
			Admin.ArcadeHoScene.ShowDialog("arcade-e");
			return;
		}

		Admin.CheckHoOpenRules();

		// An open dialog or minigame goes on with the story when it closes
		if (Admin.CurrentGameDialog != null || Admin.FadeToScreen != null)
		{
			return;
		}

		if (StoryScene.EndDialog != string.Empty)
		{
			// The end minigame is handed to the dialog call.
			Admin.ShowDialog(StoryScene.EndDialog, true, true, StoryScene.EndMinigame, 0.0f);
		}
		else if (StoryScene.EndMinigame != string.Empty)
		{
			Admin.ShowMinigame(StoryScene.EndMinigame);
		}
		else
		{
			Admin.CheckAllFinishedScenes(this);
		}
	}

	// Sky, crosshairs, the carried icon, the too many clicks block
	private void LogicSceneObjects()
	{
		if (goSky != null)
		{
			Vector3 position = goSky.transform.position;

			if (hoSceneObject.SkyDirection == HoSceneObject.SKY_DIRECTION.left)
			{
				// SkySpeed is in world units per second.
				position.x -= hoSceneObject.SkySpeed * Time.deltaTime;
			}
			else
			{
				position.x += hoSceneObject.SkySpeed * Time.deltaTime;
			}

			// Wraps by 800 to stay within -400 and 400: -405 becomes 395.
			if (position.x < -400.0f)
			{
				position.x += 800.0f;
			}
			else if (position.x > 400.0f)
			{
				position.x -= 800.0f;
			}

			goSky.transform.position = position;
		}

		float mouseX = Input.mousePosition.x;

		if (hoSceneObject.SceneType == HoSceneObject.SCENE_TYPE.split)
		{
			// Mirrors into the other half: with a screen height of 1200, SCALE_DOWN is 2 and a
			// mouse x of 300 pixels is 150 in 800x600, left of 400, so the crosshair goes to 300 +
			// 800 = 1100 pixels.
			if (mouseX * Globals.SCALE_UP < 400.0f)
			{
				mouseX += 400.0f * Globals.SCALE_DOWN;
			}
			else
			{
				mouseX -= 400.0f * Globals.SCALE_DOWN;
			}
		}

		if (goCrosshair != null)
		{
			goCrosshair.transform.position = Globals.GetScreenToWorldPoint(mouseX, Input.mousePosition.y, 1.0f, 0.0f, 0.0f, false);
		}

		if (placingHop != null)
		{
			// The carried icon follows the real mouse, not the mirrored one.
			placingHop.goHopIcon.transform.position = Globals.GetScreenToWorldPoint(Input.mousePosition.x, Input.mousePosition.y, 1.0f, 0.0f, 0.0f, false);
		}

		if (tooManyClicksTimer != null)
		{
			tooManyClicksTimer.Update();

			if (tooManyClicksTimer.Finished)
			{
				// The block ends and its message goes.
				tooManyClicksTimer = null;
				GameObject.Destroy(Admin.TheTooManyClicks);
				Admin.TheTooManyClicks = null;
			}
		}
	}

	private void LogicMouse()
	{
		// Only a fresh left press counts, and none while input is ignored, a fade runs, the scene
		// is done, victory runs or clicks are blocked.
		if (!Input.GetMouseButtonDown(0) || Admin.IgnoreMouseClick || Admin.FadeTimer != null || completedScene || victoryParticleTimer != null || tooManyClicksTimer != null)
		{
			return;
		}

		// 800x600 from the top left
		float x = Input.mousePosition.x * Globals.SCALE_UP;
		// With a screen height of 600 the scale is 1, so a mouse y of 100 from the bottom gives
		// 500, which is HUD_TOP.
		float y = 600.0f - Input.mousePosition.y * Globals.SCALE_UP;

		// In an unlit cave only torches answer clicks.
		if (hoSceneObject.SceneType == HoSceneObject.SCENE_TYPE.darktreasurecave && !typeDarkTreasureCaveIsLit)
		{
			ClickTorch(x, y);
			return;
		}

		// While carrying, every click is a placing attempt, wherever it is.
		if (placingHop != null)
		{
			PlaceHop(x, y);
			return;
		}

		// List entries are checked before the hud cut off, so they stay clickable.
		HiddenObject hudObject = GetHudObject(x, y);

		if (hudObject != null)
		{
			ClickHudObject(hudObject);
			return;
		}

		// Other clicks on the hud neither find nor count as wrong.
		if (y >= HUD_TOP)
		{
			return;
		}

		HiddenObjectPart part = GetPartAt(x, y);

		if (part != null)
		{
			FoundPart(part);
		}
		else
		{
			WrongClick();
		}
	}

	private HiddenObject GetHudObject(float x, float y)
	{
		foreach(HiddenObject auxObject in currentObjects)
		{
			// A 180 by 20 box round the entry: textX 400, textY 540 covers x 310 to 490, y 530 to
			// 550; entries with nothing left do not respond.
			if (auxObject.GetNotFoundObjectCount() > 0 && new Rect(auxObject.textX - 90.0f, auxObject.textY - 10.0f, 180.0f, 20.0f).Contains(new Vector2(x, y)))
			{
				return auxObject;
			}
		}

		return null;
	}

	// Hint mode: the hint for that object; place scene: pick up its icon
	private void ClickHudObject(HiddenObject hudObject)
	{
		if (isHintMode)
		{
			// Only an object with a part neither found nor in flight gets a hint; otherwise the
			// click does nothing and hint mode stays.
			if (hudObject.GetNotFoundObjectAndNotFoundParticleCount() > 0)
			{
				animateRotationHintMask = AnimateRotation.Do(goHintMask, EZAnimation.ANIM_MODE.To, new Vector3(0, 0, -360), EZAnimation.linear, HINT_RESET_TIME, 0f, null, null);
				animateRotationHintArrow = AnimateRotation.Do(goHintArrow, EZAnimation.ANIM_MODE.To, new Vector3(0, 0, -360), EZAnimation.linear, HINT_RESET_TIME, 0f, null, null);

				CreateHintParticle(hudObject, null);
			}
			return;
		}

		foreach(HiddenObjectPart auxPart in hudObject.Parts)
		{
			// Picks up the object's first part that waits as an icon.
			if (auxPart.iconModeFindable)
			{
				placingHop = auxPart;
				Admin.SoundCore.PlaySound(Admin.SoundCore.SoundPiecePickUp);
				return;
			}
		}
	}

	// The top-most part under the click (a click in either half of a split scene counts for the part's half)
	private HiddenObjectPart GetPartAt(float x, float y)
	{
		ArrayList parts = new ArrayList();

		foreach(HiddenObject auxObject in currentObjects)
		{
			foreach(HiddenObjectPart auxPart in auxObject.Parts)
			{
				// Found parts, parts in flight and icons waiting to be placed cannot be clicked.
				if (!auxPart.foundObject && !auxPart.foundParticleEffectInUse && !auxPart.iconModeFindable)
				{
					parts.Add(auxPart);
				}
			}
		}

		// The first match in this order is returned, so the sort decides which of overlapping
		// parts is taken.
		parts.Sort(new CompareHiddenObjectPart(true));

		foreach(HiddenObjectPart auxPart in parts)
		{
			float partX = x;

			if (hoSceneObject.SceneType == HoSceneObject.SCENE_TYPE.split)
			{
				if (auxPart.splitScreen == 1 && x < 400.0f)
				{
					// A part in the right half, hit in the left: a click at x 150 is tested at
					// 550.
					partX = x + 400.0f;
				}
				else if (auxPart.splitScreen == 0 && x >= 400.0f)
				{
					partX = x - 400.0f;
				}
			}

			if (IsOnPart(auxPart, partX, y))
			{
				return auxPart;
			}
		}

		return null;
	}

	// On the part's rectangle and not on its mask (the piece of scene in front of it)
	private bool IsOnPart(HiddenObjectPart part, float x, float y)
	{
		Vector2 point = new Vector2(x, y);

		if (!new Rect(part.X + part.FullOffsetX, part.Y + part.FullOffsetY, part.FullWidth, part.FullHeight).Contains(point))
		{
			return false;
		}

		// A point in the mask rectangle misses only when the part has a partial mask.
		return !(part.HasPartialMask && GetSpotRect(part).Contains(point));
	}

	private void FoundPart(HiddenObjectPart part)
	{
		// Flagged at once, so the part cannot be clicked again or hinted while it flies.
		part.foundParticleEffectInUse = true;

		Admin.SoundCore.PlaySound(Admin.SoundCore.SoundFoundObject);

		HiddenObjectPartParticle foundParticle = new HiddenObjectPartParticle();
		Vector3 destination = GetWorldPoint(part.parentObject.textX, part.parentObject.textY, 1.0f);

		foundParticle.hiddenObjectPart = part;
		foundParticle.particle = CreateSceneObject(Admin.ParticleFoundObject, "FoundParticle", part.X + part.FullOffsetX + part.FullWidth / 2, part.Y + part.FullOffsetY + part.FullHeight / 2, 1.0f);
		// The part's own object flies to its list entry, turning once round.
		foundParticle.animatePosition = AnimatePosition.Do(part.goHop, EZAnimation.ANIM_MODE.FromTo, part.goHop.transform.position, destination, EZAnimation.linear, FOUND_FLY_TIME, 0.0f, null, null);
		foundParticle.animateRotation = AnimateRotation.Do(part.goHop, EZAnimation.ANIM_MODE.By, new Vector3(0.0f, 0.0f, 360.0f), EZAnimation.linear, FOUND_FLY_TIME, 0.0f, null, null);

		if (hoSceneObject.SceneType != HoSceneObject.SCENE_TYPE.place)
		{
			// Place scenes skip the fade, so the part stays opaque on its way to becoming an icon.
			foundParticle.fadeSprite = FadeSprite.Do((PackedSprite)part.goHop.GetComponent("PackedSprite"), EZAnimation.ANIM_MODE.FromTo, new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), EZAnimation.linear, FOUND_FLY_TIME / 2.0f, FOUND_FLY_TIME / 2.0f, null, null);
		}

		// Its end, in LogicFoundParticles, finishes the find.
		Timer flyTimer = new Timer(FOUND_FLY_TIME);
		flyTimer.Start();

		foundParticles.Add(foundParticle);
		foundParticleTimers.Add(flyTimer);

		// Story effects happen on the click, not when the flight ends.
		if (!Admin.IsArcadeMode)
		{
			if (part.IfFoundOpenScene != string.Empty)
			{
				Admin.GetStoryHiddenObjectScene(part.IfFoundOpenScene).Open = true;
				UpdateNavigationButtons();
			}

			if (part.ShowDialog != string.Empty)
			{
				Admin.ShowDialog(part.ShowDialog, true, true, string.Empty, 0.0f);
			}
		}
	}

	// Too many wrong clicks in a short time block clicks for a while
	private void WrongClick()
	{
		wrongClickTimes.Add(Time.time);

		// Drops clicks more than 3 seconds old; the click just added is never dropped, so the list
		// is not empty here.
		while (Time.time - wrongClickTimes[0] > TOO_MANY_CLICKS_TIME)
		{
			wrongClickTimes.RemoveAt(0);
		}

		// Clicks at 10.0, 10.5, 11.0, 11.5, 12.0 and 12.4 seconds are six within 3 seconds, which
		// starts the block.
		if (wrongClickTimes.Count >= TOO_MANY_CLICKS)
		{
			// Cleared so counting starts over after the block.
			wrongClickTimes.Clear();

			Admin.TheTooManyClicks = CreateSceneObject(Admin.PrefabGameTooManyClicks, "TooManyClicks", 400.0f, 300.0f, 1.0f);
			SetMessage(Admin.TheTooManyClicks, Admin.GameTextCore.GetText("HO - TOO MANY CLICKS"));
			Admin.SoundCore.PlaySound(Admin.SoundCore.SoundNoMoreClicks);

			tooManyClicksTimer = new Timer(TOO_MANY_CLICKS_BLOCK);
			tooManyClicksTimer.Start();
		}
	}

	// Dark treasure cave: light a torch; the scene is lit with the last one
	private void ClickTorch(float x, float y)
	{
		foreach(DarkTorch auxTorch in darkTorches)
		{
			// Inclusive rectangle from X, Y to X2, Y2 in 800x600 space from the top; lit torches
			// are passed over and only the first match is lit.
			if (!auxTorch.IsLit && x >= auxTorch.X && x <= auxTorch.X2 && y >= auxTorch.Y && y <= auxTorch.Y2)
			{
				auxTorch.IsLit = true;
				CreateTorchParticle(auxTorch);
				Admin.SoundCore.PlaySound(Admin.SoundCore.SoundTorchStart);

				// The scene is lit only once every torch is.
				if (darkTorches.TrueForAll(delegate(DarkTorch t) { return t.IsLit; }))
				{
					typeDarkTreasureCaveIsLit = true;
					Admin.SoundCore.PlaySound(Admin.SoundCore.SoundTorchFound);
					RefreshSceneObjects();
				}

				return;
			}
		}
	}

	// Place scene: the carried icon is put on its spot (the part's mask rectangle), else it goes back to the list
	private void PlaceHop(float x, float y)
	{
		HiddenObjectPart part = placingHop;

		// The click must fall in the spot rectangle in 800x600 space, not mirrored.
		if (GetSpotRect(part).Contains(new Vector2(x, y)))
		{
			placingHop = null;
			part.iconModeFindable = false;
			part.foundObject = true;
			GameObject.Destroy(part.goHopIcon);
			part.goHopIcon = null;
			// The part moves to its spot; RefreshSceneObjects then shows it, as it is no longer an
			// icon.
			part.goHop.transform.position = GetSpotWorldPoint(part, 5.0f - part.Layer * 0.1f);

			Admin.SoundCore.PlaySound(Admin.SoundCore.SoundPieceLand);

			RefreshSceneObjects();
			CheckHowManyObjectsLeft();
		}
		else
		{
			DropHop();
		}
	}

	private void DropHop()
	{
		// The icon may already be gone, as after UnloadGraphics.
		if (placingHop.goHopIcon != null)
		{
			placingHop.goHopIcon.transform.position = placingHop.iconModePosition;
		}

		placingHop = null;
	}

	// Save information
	public override void Save(StringWriter sw)
	{
		// One value per line, in the exact order Load reads them.
		sw.WriteLine(name);
		sw.WriteLine(completedScene);
		sw.WriteLine(hasShownStartDialog);
		sw.WriteLine(hasShownStartChat);
		sw.WriteLine(hasShownStartMinigame);
		sw.WriteLine(typeDarkTreasureCaveIsLit);

		// Torches by index, so a load needs the same scene file order.
		sw.WriteLine(darkTorches.Count);

		foreach(DarkTorch auxTorch in darkTorches)
		{
			sw.WriteLine(auxTorch.IsLit);
		}

		sw.WriteLine(currentObjects.Count);

		foreach(HiddenObject auxObject in currentObjects)
		{
			sw.WriteLine(auxObject.Name);
			sw.WriteLine(auxObject.Parts.Count);

			foreach(HiddenObjectPart auxPart in auxObject.Parts)
			{
				// Two flags per part, in part order.
				sw.WriteLine(auxPart.foundObject);
				sw.WriteLine(auxPart.iconModeFindable);
			}
		}
	}

	// Load information: the scene file again, then the objects asked for and what was found
	public override void Load(StringReader sr)
	{
		int count = 0;

		name = sr.ReadLine();
		// Rebuilds objects and torches from the scene file without choosing objects.
		LoadScene("scenes/" + name, true);

		completedScene = bool.Parse(sr.ReadLine());
		hasShownStartDialog = bool.Parse(sr.ReadLine());
		hasShownStartChat = bool.Parse(sr.ReadLine());
		hasShownStartMinigame = bool.Parse(sr.ReadLine());
		typeDarkTreasureCaveIsLit = bool.Parse(sr.ReadLine());

		count = int.Parse(sr.ReadLine());

		for (int i = 0; i < count; i++)
		{
			// The scene file must still have at least the saved number of torches.
			darkTorches[i].IsLit = bool.Parse(sr.ReadLine());
		}

		count = int.Parse(sr.ReadLine());

		for (int i = 0; i < count; i++)
		{
			string objectName = sr.ReadLine();
			// Found by name among the scene file's objects; its parts are matched by index.
			HiddenObject auxObject = hiddenObjects.Find(delegate(HiddenObject o) { return o.Name == objectName; });
			int partCount = int.Parse(sr.ReadLine());

			for (int j = 0; j < partCount; j++)
			{
				auxObject.Parts[j].foundObject = bool.Parse(sr.ReadLine());
				auxObject.Parts[j].iconModeFindable = bool.Parse(sr.ReadLine());
			}

			// The saved order is kept here; PreloadData sorts again after.
			currentObjects.Add(auxObject);
		}
	}
}
