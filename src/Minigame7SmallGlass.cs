using UnityEngine;

/// <summary>
/// Small glass for the puzzle 7.
/// </summary>
public class Minigame7SmallGlass {
    // Constants.
    public const float WIDTH = 60.0f;
    public const float HEIGHT = 93.0f;
    // Variables.
    public Vector3 OriginalPosition;
    public float X;
    public float Y;
    public int ID;
    public bool HasBeenUsed;
    public float Volume;
    public float GlassPercentage;
    public GameObject gameObject;

    /// <summary>
    /// Determines if being moused over this glass.
    /// </summary>
    /// <returns><c>true</c> if is mouse over; otherwise, <c>false</c>.</returns>
    public bool IsMouseOver() {
        // X and Y are the glass centre in unscaled units, scaled down to mouse pixels. Example:
        // X=200, Y=300, SCALE_DOWN=1 gives a rect at (170, 253.5) sized 60x93.
        Rect glassScreenRect = new Rect((this.X - Minigame7SmallGlass.WIDTH / 2) * Globals.SCALE_DOWN, (this.Y - Minigame7SmallGlass.HEIGHT / 2) * Globals.SCALE_DOWN, Minigame7SmallGlass.WIDTH * Globals.SCALE_DOWN, Minigame7SmallGlass.HEIGHT * Globals.SCALE_DOWN);
        Vector3 mousePosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y);
        if (glassScreenRect.Contains(mousePosition)) {
            return true;
        }
        return false;
    }
}
