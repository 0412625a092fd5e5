// Stand-in for the EZ GUI controls: UIButton, UIBtnChangePanel, UIRadioBtn, UIStateToggleBtn, UISlider, UITextField.
// They keep the state the game sets and reads. Text changes print `text OBJECT: TEXT` (Engine.Print). Click() is what
// a click on the control does in EZ GUI (radio set, toggle flipped, then scriptWithMethodToInvoke.Invoke(methodToInvoke,
// delay) when enabled); it is a hook for the host, as the mouse is not routed to controls (the scenes' layout is not
// there). A button's controlState follows the mouse over its rectangle. Typing into a UITextField: see UIManager.
using UnityEngine;

public class AutoSpriteControlBase : SpriteRoot
{
	public bool controlIsEnabled = true;
	public MonoBehaviour scriptWithMethodToInvoke { get; set; }
	public string methodToInvoke = string.Empty;
	public float delay;
	string text = string.Empty;

	public string Text
	{
		get { return text; }
		set { text = SpriteText.PrintChange(this, text, value); }
	}

	public void Click()
	{
		if (controlIsEnabled)
		{
			Clicked();
			if (scriptWithMethodToInvoke != null && methodToInvoke != string.Empty)
			{
				scriptWithMethodToInvoke.Invoke(methodToInvoke, delay);
			}
		}
	}

	protected virtual void Clicked()
	{
	}
}

public class UIButton : AutoSpriteControlBase
{
	public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }

	public AudioSource soundOnClick { get; set; }

	// OVER while the mouse is over the button's rectangle, ACTIVE while the left button is held there.
	public CONTROL_STATE controlState
	{
		get
		{
			if (!controlIsEnabled)
			{
				return CONTROL_STATE.DISABLED;
			}
			Vector3 p = transform.position;
			Vector3 a = Camera.main.WorldToScreenPoint(new Vector3(p.x - width * 0.5f, p.y - height * 0.5f, p.z));
			Vector3 b = Camera.main.WorldToScreenPoint(new Vector3(p.x + width * 0.5f, p.y + height * 0.5f, p.z));
			Vector3 m = Input.mousePosition;
			if (m.x < a.x || m.x > b.x || m.y < a.y || m.y > b.y)
			{
				return CONTROL_STATE.NORMAL;
			}
			return Input.GetMouseButton(0) ? CONTROL_STATE.ACTIVE : CONTROL_STATE.OVER;
		}
	}

	protected override void Clicked()
	{
		if (soundOnClick != null)
		{
			soundOnClick.Play();
		}
	}

	// EZ GUI frees the control here; the stand-in stops it taking clicks.
	public void Delete()
	{
		controlIsEnabled = false;
	}
}

public class UIBtnChangePanel : UIButton
{
}

// One checked radio per group; the group is the radios with the same parent.
public class UIRadioBtn : AutoSpriteControlBase
{
	static System.Collections.Generic.List<UIRadioBtn> all = new System.Collections.Generic.List<UIRadioBtn>();
	bool value;

	void Awake()
	{
		all.Add(this);
	}

	public bool Value
	{
		get { return value; }
		set
		{
			this.value = value;
			if (!all.Contains(this))
			{
				// one not yet awoken (its object inactive) joins its group when set
				all.Add(this);
			}
			all.RemoveAll(r => r == null);
			foreach (UIRadioBtn r in all)
			{
				if (value && r != this && r.transform.parent == transform.parent)
				{
					r.value = false;
				}
			}
		}
	}

	protected override void Clicked()
	{
		Value = true;
	}
}

// A button cycling through named states; a click moves to the next state before invoking.
public class UIStateToggleBtn : AutoSpriteControlBase
{
	public string[] states = { "Unchecked", "Checked" };
	int state;

	public string StateName
	{
		get { return states[state]; }
	}

	public void SetToggleState(string stateName)
	{
		state = System.Array.IndexOf(states, stateName);
	}

	protected override void Clicked()
	{
		state = (state + 1) % states.Length;
	}
}

public class UISlider : AutoSpriteControlBase
{
	float value;

	public float Value
	{
		get { return value; }
		set { this.value = Mathf.Clamp01(value); }
	}
}

public class UITextField : AutoSpriteControlBase
{
	// Sets the text; insert is the caret, put at its end. Returns the text set.
	public string SetInputText(string inputText, ref int insert)
	{
		Text = inputText;
		insert = inputText.Length;
		return inputText;
	}
}
