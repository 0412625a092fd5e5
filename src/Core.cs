using UnityEngine;

public class Core : MonoBehaviour
{
	public Core()
	{
	}
	
	private void Awake()
	{
        // Survives scene loads, so the FPS display and its debug key keep working everywhere.
        DontDestroyOnLoad(this.gameObject);
	}
	
    private void Start()
    {
    }

    private void Update()
    {
        LogicFps();
		
		LogicDebug();
    }
    
	private void OnGUI()
	{
		if (ShowingFps == true)
		{
			GUI.Label(new Rect(0, 0, 30, 20), Fps.ToString());
		}
	}
	
	private void LogicFps()
	{
		// Update the FPS while it is shown
		if (ShowingFps == true)
		{
			// Sampled at most twice a second from one frame's deltaTime, with no averaging. For
			// example, a deltaTime of 0.02 shows 50.
			if (Time.time > FpsLastTime + 0.5f)
			{
				Fps = (int)(1.0f / Time.deltaTime);
				FpsLastTime = Time.time;
			}
		}
	}
	
	private void LogicDebug()
	{
		// FPS On-Off
		if (Input.GetKey(KeyCode.LeftControl) == true && Input.GetKey(KeyCode.LeftShift) == true)
		{
			// Ctrl+Shift+F1 toggles the FPS label.
			if (Input.GetKeyDown(KeyCode.F1) == true)
			{
				if (ShowingFps == true)
				{
					ShowingFps = false;
				}
				else
				{
					ShowingFps = true;
				}
			}
		}
	}

	// EFFECTS: shows the FPS if true and hides it if false.
	public bool ShowingFps = false;
	
	// EFFECTS: used to display the FPS in the top left corner
	public int Fps = 0;
	
	// EFFECTS: used to keep track of the last time the FPS was updated at.
	public float FpsLastTime = 0.0f;
}
