// Stand-in for Unity's immediate-mode GUI, called once a frame from OnGUI. Nothing is drawn; Button and TextField
// work on the input state: a button is pressed when the mouse went down inside its rectangle this frame (GUI
// rectangles have their origin at the top left), the focused text field takes the typed text (backspace deletes).
namespace UnityEngine
{
	public class GUIStyle
	{
	}

	public static class GUI
	{
		static string nextName;
		static string focused;

		public static Color color = Color.white;

		public static void Label(Rect position, string text)
		{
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
