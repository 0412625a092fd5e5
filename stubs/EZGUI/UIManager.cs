// Stand-in for EZ GUI's UIManager: only the keyboard focus. It is made on demand (UIManager.instance) on an object
// kept across levels; each frame its Update puts the typed text (Input.inputString) into the focused UITextField at
// the caret `insert` ('\b' deletes the character before it, Return and line feeds are left out). Pointer input,
// raycasts and cameras of the real UIManager are not modelled.
using UnityEngine;

public class UIManager : MonoBehaviour
{
	static UIManager theInstance;
	AutoSpriteControlBase focus;
	public int insert;

	public static UIManager instance
	{
		get
		{
			if (theInstance == null)
			{
				GameObject go = new GameObject("UIManager");
				DontDestroyOnLoad(go);
				theInstance = (UIManager)go.AddComponent(typeof(UIManager));
			}
			return theInstance;
		}
	}

	// Focusing a control puts the caret at the end of its text.
	public AutoSpriteControlBase FocusObject
	{
		get { return focus; }
		set
		{
			focus = value;
			insert = (value == null) ? 0 : value.Text.Length;
		}
	}

	void Update()
	{
		UITextField field = focus as UITextField;
		if (field == null || !field.gameObject.active || Input.inputString == string.Empty)
		{
			return;
		}
		string text = field.Text;
		insert = Mathf.Clamp(insert, 0, text.Length);
		foreach (char c in Input.inputString)
		{
			if (c == '\b')
			{
				if (insert > 0)
				{
					text = text.Remove(--insert, 1);
				}
			}
			else if (c != '\n' && c != '\r')
			{
				text = text.Insert(insert++, c.ToString());
			}
		}
		field.Text = text;
	}
}
