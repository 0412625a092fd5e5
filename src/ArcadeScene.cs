using System.IO;
using UnityEngine;

// EFFECTS: ArcadeScene is Pellano speak for a "Scene". The ArcadeScreen is a specific "type" of screen and this object is for these specific screens.
public class ArcadeScene
{
	public ArcadeScene()
	{
	}
	
	/// <summary>
	/// Writes four lines in a fixed order: name, scene, completed, completedTime. Load reads the
	/// same order, so the two methods must change together.
	/// </summary>
	public void Save(StringWriter sw)
	{
		if (sw == null)
		{
			return;
		}
		
		sw.WriteLine(name);
		sw.WriteLine(scene);
		sw.WriteLine(completed.ToString());
		sw.WriteLine(completedTime.ToString());
	}
	
	public void Load(StringReader sr)
	{
		if (sr == null)
		{
			return;
		}
		
		name = sr.ReadLine();
		scene = sr.ReadLine();
		// Nothing is caught here. A missing line or a malformed value makes Parse throw to the
		// caller, after name and scene have already been overwritten.
		completed = bool.Parse(sr.ReadLine());
		completedTime = int.Parse(sr.ReadLine());
	}
	
	// EFFECTS: name of the scene (singular) the user is playing now.
	public string name = string.Empty;
	
	// EFFECTS: scene is the actual name of the scene.
	// scene may be the same value as name but it is not always the case, depending on what the content is providing.
	public string scene = string.Empty;
	
	// EFFECTS: true if the scene was completed and false if not.
	public bool completed = false;
	
	// EFFECTS: how long it took for the scene to be completed.
	public int completedTime = 0;
}
