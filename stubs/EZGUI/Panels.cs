// Stand-in for EZ GUI's UIPanelManager, UIPanelBase and UIPanel. The manager's panels are its child objects, found
// by name when brought in (also ones parented at run time; an object of that name elsewhere is taken in as a child).
// Bringing a panel in dismisses the current one. A panel brought in is activated with its children and prints
// `panel NAME in`; a dismissed one is deactivated (GameObject.Find still sees into it, as it is only off screen in
// EZ GUI) and prints `panel NAME out` (Engine.Print). The slide transitions are not animated: they take effect at once.
using UnityEngine;

public class UIPanelManager : MonoBehaviour
{
	public enum MENU_DIRECTION { Auto, Forwards, Backwards }
	public enum SHOW_MODE { BringInForward, DismissForward }

	public UIPanelBase CurrentPanel { get; private set; }

	public void BringIn(string panelName)
	{
		Transform found = null;
		foreach (Transform child in transform)
		{
			if (child.name == panelName)
			{
				found = child;
			}
		}
		if (found == null)
		{
			found = GameObject.Find(panelName).transform;
			found.parent = transform;
		}
		UIPanelBase panel = (UIPanelBase)found.gameObject.GetComponent("UIPanel");
		if (panel != CurrentPanel)
		{
			Dismiss();
			CurrentPanel = panel;
			panel.StartTransition(SHOW_MODE.BringInForward);
		}
	}

	public void Dismiss()
	{
		if (CurrentPanel != null)
		{
			CurrentPanel.StartTransition(SHOW_MODE.DismissForward);
			CurrentPanel = null;
		}
	}

	/// <summary>
	/// The direction is ignored in this stub. In EZ GUI it picks whether the forward or backward
	/// dismiss transition plays.
	/// </summary>
	public void Dismiss(MENU_DIRECTION direction)
	{
		Dismiss();
	}

	// Takes a panel object out of the manager (the caller destroys it).
	public void RemoveChild(GameObject child)
	{
		if (CurrentPanel != null && CurrentPanel.gameObject == child)
		{
			CurrentPanel = null;
		}
		if (child.transform.parent == transform)
		{
			child.transform.parent = null;
		}
	}
}

public class UIPanelBase : MonoBehaviour
{
	public void StartTransition(UIPanelManager.SHOW_MODE mode)
	{
		bool bringIn = (mode == UIPanelManager.SHOW_MODE.BringInForward);
		gameObject.SetActiveRecursively(bringIn);
		gameObject.hidden = !bringIn;
		Engine.Print("panel " + name + (bringIn ? " in" : " out"));
	}
}

public class UIPanel : UIPanelBase
{
}
