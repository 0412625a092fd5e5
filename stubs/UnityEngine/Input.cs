// Stand-in for Unity's Input, Screen and Time. Input is set by the host through Engine (MouseMove, MouseButton, Key,
// Type); the one-frame edges (button down, key down and up, inputString) are cleared after each frame. The mouse
// position has its origin at the bottom left of an 800x600 screen. No axes, no touch, no button-up edge (the game
// reads none). Time advances 1/60 s (x timeScale) each Engine.Frame().
using System.Collections.Generic;

namespace UnityEngine
{
	// Only the keys the game reads.
	public enum KeyCode
	{
		Return,
		Escape,
		LeftControl,
		LeftShift,
		F1,
		F5,
		F6,
		F10,
		F12,
		O,
		W,
		Z
	}

	public static class Input
	{
		internal static Vector3 mouse;
		internal static bool[] held = new bool[3];
		internal static bool[] down = new bool[3];
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		internal static string typed = string.Empty;

		public static Vector3 mousePosition
		{
			get { return mouse; }
		}

		public static string inputString
		{
			get { return typed; }
		}

		public static bool GetMouseButton(int button)
		{
			return held[button];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return down[button];
		}

		public static bool GetKey(KeyCode key)
		{
			return keys.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return keysUp.Contains(key);
		}

		// The presses of this frame are no longer seen for the rest of it.
		public static void ResetInputAxes()
		{
			System.Array.Clear(down, 0, down.Length);
			keysDown.Clear();
			keysUp.Clear();
		}

		internal static void EndOfFrame()
		{
			ResetInputAxes();
			typed = string.Empty;
		}
	}

	public static class Screen
	{
		public static bool showCursor = true;
		public static bool fullScreen;

		public static int width
		{
			get { return 800; }
		}

		public static int height
		{
			get { return 600; }
		}
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime = 1f / 60f;
		public static float timeScale = 1f;
	}
}
