using UnityEngine;

// One riddle object of minigame 3: its text, its object and the glow shown over it
public class Minigame3Riddle
{
	public const float WIDTH = 80;
	public const float HEIGHT = 80;

	public string Text = string.Empty;

	// Centre of the object in 800x600 screen coordinates
	public float X = 0;
	public float Y = 0;

	public GameObject gameObject = null;
	public GameObject glowGameObject = null;
	public FadeSprite fadingGlowObject = null;

	// Returns true if the mouse is over this object
	public bool IsMouseOver()
	{
		Rect rect = new Rect((X - (WIDTH * 0.5f)) * Globals.SCALE_DOWN, (Y - (HEIGHT * 0.5f)) * Globals.SCALE_DOWN, WIDTH * Globals.SCALE_DOWN, HEIGHT * Globals.SCALE_DOWN);

		return rect.Contains(new Vector3(Input.mousePosition.x, Input.mousePosition.y));
	}
}
