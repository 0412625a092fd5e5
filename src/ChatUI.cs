using UnityEngine;

public class ChatUI : MonoBehaviour
{
	public GameChat gameChat = null;
	
	// EFFECTS: Use this for initialization
	private void Start()
	{
	}
	
	// EFFECTS: Update is called once per frame
	private void Update()
	{
		// Return acts like the Next button.
		if (Input.GetKeyDown(KeyCode.Return))
		{
			ButtonNext();
		}
	}
	
	private void ButtonNext()
	{
		// The button handlers do nothing until gameChat is assigned.
		if (gameChat != null)
		{
			gameChat.ButtonNext();
		}
	}

	private void ButtonPrevious()
	{
		if (gameChat != null)
		{
			gameChat.ButtonPrevious();
		}
	}
	
	private void ButtonSkip()
	{
		if (gameChat != null)
		{
			// Skip closes the chat instead of advancing through it.
			gameChat.CloseButton();
		}
	}
}
