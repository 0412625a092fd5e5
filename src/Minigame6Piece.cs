using UnityEngine;
using System;

/// <summary>
/// Class for each pipe piece of the minigame.
/// </summary>
public class Minigame6Piece {
	// Constants.
	public const int PIECE_START = 1;		// Flag diamond, big stone, tribal mask (blue and pink item).
	public const int PIECE_EXIT = 2;		// Open treasure, Baba Yagas mouth (door).
	public const int PIECE_SOLDIER = 3;		// Spider sprite, Toucan (blue and pink).
	public const int PIECE_PATH1 = 4;		// Straight Path.
	public const int PIECE_PATH2 = 5;		// Curved path.
	public const int PIECE_PATH3 = 6;		// T path 1.
	public const int PIECE_PATH4 = 7;		// X path - cross.
	public const int PIECE_PATH5 = 8;		// T path 2.
	public const float WIDTH = 56.0f;		// Total width of a piece.
	public const float HEIGHT = 56.0f;		// Total height of a piece.
	// Display objects.
	public GameObject gameObject;			// The game object.
	public GameObject gameObjectMO;			// Mouse over game object.
	public GameObject gameObjectOn;			// Lit game object (background).
	public GameObject gameObjectOnMO;		// On mouse over object (background).
	// Animations.
	public AnimateRotation animateRotation;	// The rotation animation.
	// Meta data.
	public float X;							// X position on the screen.
	public float Y;							// Y position on the screen.
	public int ArrayX;						// Position in the game array.
	public int ArrayY;						// Position in the game array.
	public int PieceID;						// The Piece ID.
	public bool PieceOn;					// Whether the piece is lit up, and a constant path.
	public int Rotation;					// The rotation of the object.

	/// <summary>
	/// Retrieve whether a certain piece has a path out or not.
	/// </summary>
	/// <returns>
	/// A boolean array of whether a path is open or not (0 up, 1 right, 2 down, 3 left).
	/// </returns>
	public bool[] GetOpenPaths() {
		// Starts all false, so an unknown PieceID or a Rotation other than 0, 90, 180 or 270
		// reports every side closed.
		bool[] toRet = new bool[4];
		switch (PieceID) {
		// The start piece is open on all four sides, so it can feed any neighbour whatever its
		// rotation.
		case PIECE_START:
			toRet[0] = true;
			toRet[1] = true;
			toRet[2] = true;
			toRet[3] = true;
			break;
		// Exit and soldier pieces report no open side, so CheckCanLightUp never succeeds with one
		// of them on either side.
		case PIECE_EXIT:
			toRet[0] = false;
			toRet[1] = false;
			toRet[2] = false;
			toRet[3] = false;
			break;
		case PIECE_SOLDIER:
			toRet[0] = false;
			toRet[1] = false;
			toRet[2] = false;
			toRet[3] = false;
			break;
		// Each quarter turn moves the open sides one step clockwise (index i becomes (i + 1) % 4).
		// At 0 this piece opens two adjacent sides, up and right.
		case PIECE_PATH1:
			switch (Rotation) {
			case 0:
				toRet[0] = true;
				toRet[1] = true;
				toRet[2] = false;
				toRet[3] = false;
				break;
			case 90:
				toRet[0] = false;
				toRet[1] = true;
				toRet[2] = true;
				toRet[3] = false;
				break;
			case 180:
				toRet[0] = false;
				toRet[1] = false;
				toRet[2] = true;
				toRet[3] = true;
				break;
			case 270:
				toRet[0] = true;
				toRet[1] = false;
				toRet[2] = false;
				toRet[3] = true;
				break;
			}
			break;
		// Opens two opposite sides, so 180 gives the same result as 0, and 270 the same as 90.
		case PIECE_PATH2:
			switch (Rotation) {
			case 0:
				toRet[0] = true;
				toRet[1] = false;
				toRet[2] = true;
				toRet[3] = false;
				break;
			case 90:
				toRet[0] = false;
				toRet[1] = true;
				toRet[2] = false;
				toRet[3] = true;
				break;
			case 180:
				toRet[0] = true;
				toRet[1] = false;
				toRet[2] = true;
				toRet[3] = false;
				break;
			case 270:
				toRet[0] = false;
				toRet[1] = true;
				toRet[2] = false;
				toRet[3] = true;
				break;
			}
			break;
		// At 0 the open sides are down and left, and they step clockwise with each quarter turn
		// like the other pieces.
		case PIECE_PATH3:
			switch (Rotation) {
			case 0:
				toRet[0] = false;
				toRet[1] = false;
				toRet[2] = true;
				toRet[3] = true;
				break;
			case 90:
				toRet[0] = true;
				toRet[1] = false;
				toRet[2] = false;
				toRet[3] = true;
				break;
			case 180:
				toRet[0] = true;
				toRet[1] = true;
				toRet[2] = false;
				toRet[3] = false;
				break;
			case 270:
				toRet[0] = false;
				toRet[1] = true;
				toRet[2] = true;
				toRet[3] = false;
				break;
			}
			break;
		// Open on every side at any rotation, so rotating it never changes connectivity.
		case PIECE_PATH4:
			switch (Rotation) {
			case 0:
				toRet[0] = true;
				toRet[1] = true;
				toRet[2] = true;
				toRet[3] = true;
				break;
			case 90:
				toRet[0] = true;
				toRet[1] = true;
				toRet[2] = true;
				toRet[3] = true;
				break;
			case 180:
				toRet[0] = true;
				toRet[1] = true;
				toRet[2] = true;
				toRet[3] = true;
				break;
			case 270:
				toRet[0] = true;
				toRet[1] = true;
				toRet[2] = true;
				toRet[3] = true;
				break;
			}
			break;
		// Three sides are open. The single closed side is up at 0 and moves clockwise: right at
		// 90, down at 180, left at 270.
		case PIECE_PATH5:
			switch (Rotation) {
			case 0:
				toRet[0] = false;
				toRet[1] = true;
				toRet[2] = true;
				toRet[3] = true;
				break;
			case 90:
				toRet[0] = true;
				toRet[1] = false;
				toRet[2] = true;
				toRet[3] = true;
				break;
			case 180:
				toRet[0] = true;
				toRet[1] = true;
				toRet[2] = false;
				toRet[3] = true;
				break;
			case 270:
				toRet[0] = true;
				toRet[1] = true;
				toRet[2] = true;
				toRet[3] = false;
				break;
			}
			break;
		}
		return toRet;
	}

	/// <summary>
	/// Check whether a piece can be lit up due to the path to the piece.
	/// </summary>
	/// <returns>
	/// A boolean: whether it can be lit up from that direction or not.
	/// </returns>
	/// <param name="direction">Direction.</param>
	/// <param name="checkPiece">Check piece.</param>
	public bool CheckCanLightUp(int direction, Minigame6Piece checkPiece) {
		// If there is no checkpiece, we can't light up this spot.
		if (checkPiece == null) {
			// A null neighbour (off the board or an empty cell) can never connect.
			return false;
		}
		// Get possible paths.
		bool[] paths = GetOpenPaths();
		bool[] checkPaths = checkPiece.GetOpenPaths();
		// direction is where checkPiece lies relative to this piece. Both must be open toward each
		// other, so the neighbour's side checked is (direction + 2) % 4. Any other direction value
		// falls through to false.
		switch (direction) {
		case 0: // Up.
			// Check whether we can light up this spot or not.
			if (paths[0] && checkPaths[2]) {
				return true;
			}
			break;
		case 1: // Right.
			// Check whether we can light up this spot or not.
			if (paths[1] && checkPaths[3]) {
				return true;
			}
			break;
		case 2: // Down.
			// Check whether we can light up this spot or not.
			if (paths[2] && checkPaths[0]) {
				return true;
			}
			break;
		case 3: // Left.
			// Check whether we can light up this spot or not.
			if (paths[3] && checkPaths[1]) {
				return true;
			}
			break;
		}
		// Sorry, no go on this route.
		return false;
	}

	/// <summary>
	/// Set completely random rotation.
	/// </summary>
	public void SetRandomRotation() {
		// The int overload of Random.Range excludes its maximum, so this yields 0 to 2 and never
		// leaves Rotation at 0.
		switch (UnityEngine.Random.Range(0, 3)) {
		case 0: // 90.
			Rotation = 90;
			break;
		case 1: // 180.
			Rotation = 180;
			break;
		case 2: // 270.
			Rotation = 270;
			break;
		}
	}

	/// <summary>
	/// Next rotation.
	/// </summary>
	public void NextRotation() {
		// A Rotation outside the four quarter values is left unchanged here, but the sprites below
		// still turn.
		switch (Rotation) {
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
		// Animate rotation.
		animateRotation = AnimateRotation.Do(gameObject, EZAnimation.ANIM_MODE.By, new Vector3(0, 0, -90.0f), EZAnimation.linear, 0.25f, 0f, null, null);
		AnimateRotation.Do(gameObjectOn, EZAnimation.ANIM_MODE.By, new Vector3(0, 0, -90.0f), EZAnimation.linear, 0.25f, 0f, null, null);
	}

	/// <summary>
	/// Set the rotation on the objects.
	/// </summary>
	public void SetRotationOnObjects() {
		// Set the rotation on game objects.
		Vector3 rotationVector = new Vector3(0, 0, -Rotation);
		if (gameObject != null) {
			this.gameObject.transform.eulerAngles = rotationVector;
		}
		if (gameObjectMO != null) {
			this.gameObjectMO.transform.eulerAngles = rotationVector;
		}
		if (gameObjectOn != null) {
			this.gameObjectOn.transform.eulerAngles = rotationVector;
		}
		if (gameObjectOnMO != null) {
			this.gameObjectOnMO.transform.eulerAngles = rotationVector;
		}
	}

	/// <summary>
	/// Determines if being moused over this piece.
	/// </summary>
	/// <returns>
	/// A boolean: whether the mouse is over this piece or not.
	/// </returns>
	public bool IsMouseOver() {
		// X and Y are the piece centre in unscaled units. SCALE_DOWN brings the rect into
		// Input.mousePosition pixels. Example: X=100, Y=200, SCALE_DOWN=0.5 gives a rect at (36,
		// 86) sized 28x28.
		Rect pieceScreenRect = new Rect((this.X - WIDTH/2) * Globals.SCALE_DOWN, (this.Y - HEIGHT/2) * Globals.SCALE_DOWN, WIDTH * Globals.SCALE_DOWN, HEIGHT * Globals.SCALE_DOWN);
		Vector3 mousePosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y);
		if (pieceScreenRect.Contains(mousePosition)) {
			return true;
		}
		return false;
	}
}
