using System;
using System.Collections.Generic;

/// <summary>
/// Data for one hidden-object scene: its map position, neighbouring scenes, dialogs, minigames and
/// the scenes in its open rules.
/// </summary>
public class StoryHiddenObjectScene
{
	public StoryHiddenObjectScene()
	{
	}
	
	/// <summary>
	/// Values are inserted without escaping, so text containing '&lt;' or '&amp;' goes into the
	/// markup unchanged. A null string field is written as empty, because string concatenation
	/// treats null as empty.
	/// </summary>
	public override string ToString()
	{
		string output = "<scene>";
		output += "<name>" + Name + "</name>";
		output += "<mapname>" + MapName + "</mapname>";
		// Lower-cased so the output reads "true" or "false" rather than "True" or "False".
		output += "<open>" + Open.ToString().ToLower() + "</open>";
		output += "<navigation-up>" + NavigationUp + "</navigation-up>";
		output += "<navigation-down>" + NavigationDown + "</navigation-down>";
		output += "<navigation-left>" + NavigationLeft + "</navigation-left>";
		output += "<navigation-right>" + NavigationRight + "</navigation-right>";
		output += "<startchat>" + StartChat + "</startchat>";
		output += "<startdialog>" + StartDialog + "</startdialog>";
		output += "<enddialog>" + EndDialog + "</enddialog>";
		output += "<opendialog>" + OpenDialog + "</opendialog>";
		output += "<openminigame>" + OpenMinigame + "</openminigame>";
		output += "<startminigame>" + StartMinigame + "</startminigame>";
        output += "<endminigame>" + EndMinigame + "</endminigame>";
		output += "<mapx>" + MapX + "</mapx>";
		output += "<mapy>" + MapY + "</mapy>";
        output += "<openrules>";
        // Each rule becomes a nested scene element. An empty list gives an empty openrules
        // element, while a null list throws here.
        foreach (string ruleSceneName in OpenRules)
        {
            output += "<scene>" + ruleSceneName + "</scene>";
        }
        output += "</openrules>";
		output += "</scene>";
		return output;
	}
	
	// EFFECTS: Gets and sets the field m_Name.
	public string Name
	{
		get
		{
			return m_Name;
		}
		set
		{
			m_Name = value;
		}
	}
	
	// EFFECTS: Gets and sets the field m_MapName.
	public string MapName
	{
		get
		{
			return m_MapName;
		}
		set
		{
			m_MapName = value;
		}
	}
	
	// EFFECTS: Gets and sets the field m_Open.
	public bool Open
	{
		get
		{
			return m_Open;
		}
		set
		{
			m_Open = value;
		}
	}
	
	// EFFECTS: Gets and sets the field m_NavigationUp.
	public string NavigationUp
	{
		get
		{
			return m_NavigationUp;
		}
		set
		{
			m_NavigationUp = value;
		}
	}
	
	// EFFECTS: Gets and sets the field m_NavigationDown.
	public string NavigationDown
	{
		get
		{
			return m_NavigationDown;
		}
		set
		{
			m_NavigationDown = value;
		}
	}
	
	// EFFECTS: Gets and sets the field m_NavigationLeft.
	public string NavigationLeft
	{
		get
		{
			return m_NavigationLeft;
		}
		set
		{
			m_NavigationLeft = value;
		}
	}
	
	// EFFECTS: Gets and sets the field m_NavigationRight.
	public string NavigationRight
	{
		get
		{
			return m_NavigationRight;
		}
		set
		{
			m_NavigationRight = value;
		}
	}
	
	// EFFECTS: Gets and sets the field m_StartChat.
	public string StartChat
	{
		get
		{
			return m_StartChat;
		}
		set
		{
			m_StartChat = value;
		}
	}

	// EFFECTS: Gets and sets the field m_StartDialog.
	public string StartDialog
	{
		get
		{
			return m_StartDialog;
		}
		set
		{
			m_StartDialog = value;
		}
	}
	
	// EFFECTS: Gets and sets the field m_EndDialog.
	public string EndDialog
	{
		get
		{
			return m_EndDialog;
		}
		set
		{
			m_EndDialog = value;
		}
	}
	
	// EFFECTS: Gets and sets the field m_OpenDialog.
	public string OpenDialog
	{
		get
		{
			return m_OpenDialog;
		}
		set
		{
			m_OpenDialog = value;
		}
	}
	
	// EFFECTS: Gets and sets the field m_OpenMinigame.
	public string OpenMinigame
	{
		get
		{
			return m_OpenMinigame;
		}
		set
		{
			m_OpenMinigame = value;
		}
	}
	
	// EFFECTS: Gets and sets the field m_StartMinigame.
	public string StartMinigame
	{
        get
        {
			return m_StartMinigame;
        }
        set
        {
            m_StartMinigame = value;
        }
	}
	
	// EFFECTS: Gets and sets the field m_EndMinigame.
	public string EndMinigame
	{
        get
        {
			return m_EndMinigame;
        }
        set
        {
            m_EndMinigame = value;
        }
	}
	
	// EFFECTS: Gets and sets the field m_MapX.
	public int MapX
	{
		get
		{
			return m_MapX;
		}
		set
		{
			m_MapX = value;
		}
	}
	
	// EFFECTS: Gets and sets the field m_MapY.
	public int MapY
	{
		get
		{
			return m_MapY;
		}
		set
		{
			m_MapY = value;
		}
	}
    
    // EFFECTS: Gets and sets the field m_OpenRules.
    public List<string> OpenRules
    {
        get
        {
			return m_OpenRules;
        }
        // Stores the given list itself, not a copy, and accepts null, which makes ToString throw.
        set
        {
            m_OpenRules = value;
        }
    }
	
    /// <summary>
    /// The defaults are closed, map position 0,0, empty strings and an empty rule list.
    /// </summary>
    private bool m_Open;
    
    private int m_MapX;
    
    private int m_MapY;
    
	private string m_Name = string.Empty;
	
	private string m_MapName = string.Empty;
	
	private string m_NavigationUp = string.Empty;
	
	private string m_NavigationDown = string.Empty;
	
	private string m_NavigationLeft = string.Empty;
	
	private string m_NavigationRight = string.Empty;
	
	private string m_StartChat = string.Empty;
	
	private string m_StartDialog = string.Empty;
	
	private string m_EndDialog = string.Empty;
	
	private string m_OpenDialog = string.Empty;
	
	private string m_OpenMinigame = string.Empty;
    
	private string m_StartMinigame = string.Empty;
    
	private string m_EndMinigame = string.Empty;

    private List<string> m_OpenRules = new List<string>();
}
