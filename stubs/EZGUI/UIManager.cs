// Stand-in for EZ GUI's UIManager: only the keyboard focus. It is made on demand (UIManager.instance) on an object
// kept across levels; each frame its Update puts the typed text (Input.inputString) at the end of the focused
// UITextField ('\b' deletes the last character, Return and line feeds are left out). The caret is always at the end
// (the host types no arrow keys), so `insert`, which the game sets, is read by nothing. Pointer input, raycasts and
// cameras of the real UIManager are not modelled.
using UnityEngine;

public class UIManager : MonoBehaviour
{
	static UIManager theInstance;
	public int insert;

	public static UIManager instance
	{
		get { return Engine.Own(ref theInstance); }
	}

	public AutoSpriteControlBase FocusObject { get; set; }

	void Update()
	{
		UITextField field = FocusObject as UITextField;
		if (field == null || !field.gameObject.active || Input.inputString == string.Empty)
		{
			return;
		}
		string text = field.Text;
		foreach (char c in Input.inputString)
		{
			if (c == '\b')
			{
				text = (text.Length > 0) ? text.Substring(0, text.Length - 1) : text;
			}
			else if (c != '\n' && c != '\r')
			{
				text += c;
			}
		}
		field.Text = text;
	}
}
