// Stand-in for Unity's immediate-mode GUI, called once a frame from OnGUI. Nothing is drawn; Button and TextField
// work on the input state: a button is pressed when the mouse went down inside its rectangle this frame (GUI
// rectangles have their origin at the top left), the focused text field takes the typed text (backspace deletes).
// A label prints `label TEXT` when it appears.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyle
	{
	}

	public static class GUI
	{
		static string nextName;
		static string focused;
		static int labelFrame;
		static List<string> shown = new List<string>();
		static List<string> drawn = new List<string>();

		public static Color color = Color.white;

		// Prints `label TEXT` when a label shows that was not there the frame before.
		public static void Label(Rect position, string text)
		{
			if (labelFrame != Engine.frameCount)
			{
				shown = labelFrame == Engine.frameCount - 1 ? drawn : new List<string>();
				drawn = new List<string>();
				labelFrame = Engine.frameCount;
			}
			if (!shown.Contains(text) && !drawn.Contains(text))
			{
				Engine.Print("label " + text.Replace("\r\n", "\n").Replace("\n", "\\n"));
			}
			drawn.Add(text);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
		}

		public static bool Button(Rect position, string text)
		{
			nextName = null;
			return Input.GetMouseButtonDown(0) && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}

		public static string TextField(Rect position, string text, int maxLength)
		{
			bool hasFocus = nextName != null && nextName == focused;
			nextName = null;
			if (hasFocus)
			{
				foreach (char c in Input.inputString)
				{
					if (c == '\b')
					{
						text = text.Length > 0 ? text.Substring(0, text.Length - 1) : text;
					}
					else if (c != '\n' && c != '\r' && text.Length < maxLength)
					{
						text += c;
					}
				}
			}
			return text;
		}

		public static void SetNextControlName(string name)
		{
			nextName = name;
		}

		public static void FocusControl(string name)
		{
			focused = name;
		}
	}
}
