// Stand-in for the EZ GUI controls: UIButton, UIBtnChangePanel, UIRadioBtn, UIStateToggleBtn, UISlider, UITextField.
// They keep the state the game sets and reads. Text changes print `text OBJECT: TEXT` (Engine.Print). The mouse is
// not routed to the controls (the scenes' layout is not there): the host's `press` calls the game's handler, and
// Click() on a radio button or a toggle is what a click on it does in EZ GUI (radio set, toggle flipped). A button's
// controlState follows the mouse over its rectangle. Nothing invokes scriptWithMethodToInvoke and nothing plays
// soundOnClick. Typing into a UITextField: see UIManager.
using UnityEngine;

public class AutoSpriteControlBase : SpriteRoot
{
	public bool controlIsEnabled = true;
	public MonoBehaviour scriptWithMethodToInvoke { get; set; }
	string text = string.Empty;

	public string Text
	{
		get { return text; }
		set { text = Engine.SetText(this, text, value); }
	}
}

public class UIButton : AutoSpriteControlBase
{
	public enum CONTROL_STATE { NORMAL, OVER, ACTIVE }

	public AudioSource soundOnClick { get; set; }

	// OVER while the mouse is over the enabled button's rectangle, ACTIVE while the left button is held there.
	public CONTROL_STATE controlState
	{
		get
		{
			Vector3 p = transform.position;
			Vector3 a = Camera.main.WorldToScreenPoint(new Vector3(p.x - width * 0.5f, p.y - height * 0.5f, p.z));
			Vector3 b = Camera.main.WorldToScreenPoint(new Vector3(p.x + width * 0.5f, p.y + height * 0.5f, p.z));
			Vector3 m = Input.mousePosition;
			if (!controlIsEnabled || m.x < a.x || m.x > b.x || m.y < a.y || m.y > b.y)
			{
				return CONTROL_STATE.NORMAL;
			}
			return Input.GetMouseButton(0) ? CONTROL_STATE.ACTIVE : CONTROL_STATE.OVER;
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

// One checked radio among the radios with the same parent.
public class UIRadioBtn : AutoSpriteControlBase
{
	bool value;

	public bool Value
	{
		get { return value; }
		set
		{
			this.value = value;
			if (value && transform.parent != null)
			{
				foreach (Transform sibling in transform.parent)
				{
					UIRadioBtn r = (UIRadioBtn)sibling.gameObject.GetComponent(typeof(UIRadioBtn));
					if (r != null && r != this)
					{
						r.value = false;
					}
				}
			}
		}
	}

	public void Click()
	{
		Value = true;
	}
}

// A check box: the states "Unchecked" and "Checked".
public class UIStateToggleBtn : AutoSpriteControlBase
{
	string state = "Unchecked";

	public string StateName
	{
		get { return state; }
	}

	public void SetToggleState(string stateName)
	{
		state = stateName;
	}

	public void Click()
	{
		state = (state == "Checked") ? "Unchecked" : "Checked";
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
