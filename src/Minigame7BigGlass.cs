using System;
using System.Collections;
using UnityEngine;

public class Minigame7BigGlass
{
	/// <summary>
	/// Size is in the same unscaled units as X and Y. IsMouseOver multiplies both by
	/// Globals.SCALE_DOWN before testing them against the mouse position in screen pixels.
	/// </summary>
	public const float WIDTH = 159;
	public const float HEIGHT = 264;

	/// <summary>
	/// X and Y mark the centre of the glass, because the hit box extends half the width and half
	/// the height on either side.
	/// </summary>
	public float X = 0;
	public float Y = 0;
	public int ID = 0;
	
	public GameObject gameObject = null;
	public GameObject notCorrectGameObject = null;
	public GameObject correctGameObject = null;
	public GameObject emptyGameObject = null;
	public TextMesh textVolume = null;
	public float filledVolume = 0;
	public float correctVolume = 0;
	
	public GameObject particleObject = null;
	public ArrayList SmallGlasses = new ArrayList();
	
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
}
