using System;
using UnityEngine;

public class Minigame8Piece
{
	/// <summary>
	/// Matches the 50-unit grid step in ScreenMinigame8.CreateLevel, so neighbouring hit boxes meet
	/// edge to edge.
	/// </summary>
	public const float WIDTH = 50;
	public const float HEIGHT = 50;

	// @NOTE: Normally I would make the vector type in this case, but turning out to be optimized, a lot of classes are using X, Y, Z and Rotation.  Don't really like changing
	// this class to use Vector3 when every other global class uses X, Y and Z.
	public float X = 0;
	public float Y = 0;
	public float Rotation = 0;
	
	public GameObject gameObject = null;
	public GameObject gameObjectMO = null;
	public AnimateRotation animateRotation = null;
	
	/// <summary>
	/// Takes the gameObject and sets a random rotation of 90, 180 or 270 degrees.
	/// </summary>
	public void SetRandomRotation()
    {
		// The integer overload excludes the upper bound, so this yields 0 to 2. A piece never
		// starts at 0 degrees, which is the solved angle.
		switch (UnityEngine.Random.Range(0, 3))
		{
			case 0:
				Rotation = 90;
				break;
			case 1:
				Rotation = 180;
				break;
			case 2:
				Rotation = 270;
				break;
		}
		
		gameObject.transform.localEulerAngles = new Vector3(0f, 0f, Rotation);
	}
	
	/// <summary>
	/// Goes to the next rotation from the current.  (Most of the game actually uses relative rotations now - localEulerAngles.)
	/// </summary>
	public void NextRotation()
    {
		// Set the new proper rotation properly based on visual rotation set.
		switch((int)Rotation)	// NOTE: Most of the game works with relative rotations now so this is NOT the case - but easy to change.
		{
			// Any value other than these four leaves Rotation unchanged.
			case 0:
				Rotation = 90;
				break;
			case 90:
				Rotation = 180;
				break;
			case 180:
				Rotation = 270;
				break;
			case 270:
				Rotation = 0;
				break;
		}
		
		// NOTE: Regardless of any update to Rotation, it always rotates 90 degrees.  (Logic change for new ANIMATION settings.)
		animateRotation = AnimateRotation.Do(gameObject, EZAnimation.ANIM_MODE.By, new Vector3(0f, 0f, -90f), EZAnimation.linear, 0.25f, 0f, null, null);
		
		GameObject panelminigame = GameObject.Find("PanelMinigame");
		EZAnimation.CompletionDelegate d = new EZAnimation.CompletionDelegate(RotationFinished);
		// Start and end are the same point, so nothing moves. The tween only holds the tile at z
		// -2 for the 0.25-second spin and calls RotationFinished when it ends.
		AnimatePosition.Do (gameObject, EZAnimation.ANIM_MODE.FromTo, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y - panelminigame.transform.position.y, -2f), new Vector3(gameObject.transform.position.x, gameObject.transform.position.y - panelminigame.transform.position.y, -2f), EZAnimation.linear, 0.25f, 0f, null, d);
	}
	
    /// <summary>
    /// Returns true if the current mouse position is overlapping this object.
    /// </summary>
    /// <returns></returns>
    public bool IsMouseOver()
    {
		// Build a coordinate rectangle based on this object's position.
        Rect rect = new Rect((X - (WIDTH * 0.5f)) * Globals.SCALE_DOWN, (Y - (HEIGHT * 0.5f)) * Globals.SCALE_DOWN, WIDTH * Globals.SCALE_DOWN, HEIGHT * Globals.SCALE_DOWN);
				
		// Build a vector based on the current Input mouse position.
        Vector3 mouseVector = new Vector3(Input.mousePosition.x, Input.mousePosition.y);
				
		// Check if the mouse vector is inside the rectangle.
		if (rect.Contains(mouseVector))
		{
            return true;
		}
		
		// The mouse position is not inside this object.
		return false;
    }
	
	public void RotationFinished(EZAnimation anim)
	{
		// Puts the tile back at z 4 once the spin is over.
		gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 4);
	}
}
