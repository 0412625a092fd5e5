/*
 * Shows one timed subtitle line that fades in, stays and fades out on a text object shared with
 * other subtitles. Repeated Update calls drive it and return true once it has finished.
 */
using UnityEngine;

public class SubtitleText
{
	// General
	public string Text = string.Empty;
	public float Delay = 0.0f;
	public float Time = 0.0f;
	public Vector3 Position = Vector3.zero;
	
	private GameObject goText = null;
	private SpriteText spriteText = null;
	private Timer TheTimer = null;
	private bool startedFadeIn;
	private bool startedFadeOut;
	
	public SubtitleText(string theText, float theDelay, float theTime, GameObject theGoText, SpriteText theSpriteText, Vector3 thePosition)
	{
		Text = theText;
		Delay = theDelay;
		Time = theTime;
		Position = thePosition;
		
		goText = theGoText;
		spriteText = theSpriteText;
	}

	/// <summary>
	/// The first call builds the timer from Delay, a 0.5 s fade-in, a hold of Time minus 1 s and a
	/// 0.5 s fade-out, so the text is visible for Time seconds. For example, a Time of 3.5 gives a
	/// 2.5 s hold.
	/// </summary>
	public bool Update()
	{
		// Check timer
		if (this.TheTimer == null)
		{
			// Create timer
			this.TheTimer = new Timer(Delay);
			this.TheTimer.AddPhase(0.5f);
			this.TheTimer.AddPhase(Time - 1.0f);
			this.TheTimer.AddPhase(0.5f);
			this.TheTimer.Start();
			
			// Activate object
			goText.transform.position = Position;
			goText.SetActiveRecursively(true);
			
			// Place text
			spriteText.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.0f));
			spriteText.Text = Text;
		}
		
		// Check timer
		if (this.TheTimer != null)
		{
			this.TheTimer.Update();
			
			// Text fade in/out
			switch (this.TheTimer.CurrentPhase)
			{
				case 0:
					break;

				case 1:
					// Start fade
					if (startedFadeIn == false)
					{
						startedFadeIn = true;
						
						Globals.FadeTextAlphaOnAll(goText, 0.0f, 1.0f, this.TheTimer.GetCurrentPhaseLength(), 0.0f, EZAnimation.linear);
					}
					break;

				case 2:
					break;
				
				case 3:
					// Start fade
					if (startedFadeOut == false)
					{
						startedFadeOut = true;
						
						Globals.FadeTextAlphaOnAll(goText, 1.0f, 0.0f, this.TheTimer.GetCurrentPhaseLength(), 0.0f, EZAnimation.linear);
					}
					break;
			}
			
			// Check finished
			if (this.TheTimer.Finished == true)
			{
				// Finish
				return true;
			}
		}
		
		// Not finished
		return false;
	}
}
