using UnityEngine;

/// <summary>
/// Loading screen that fades in its text and starts an async load of Admin.LoadGotoScreen.
/// </summary>
public class ScreenLoad : MonoBehaviour
{
    public AsyncOperation loadingLevelAsync = null;

    //======================
    // ON INIT OR AWAKE
    //======================

    // initialization, on levels start
    void Awake()
    {
        // centered loading text
        GameObject goText = GameObject.Find("TextLoading");
        SpriteText loadingText = (SpriteText)goText.GetComponent("SpriteText");
        // The text starts fully transparent so the fade runs from alpha 0 to 1.
        loadingText.SetColor(new Color(1, 1, 1, 0));
        Globals.FadeTextAlphaOnAll(goText, 0, 1, -1, 1, EZAnimation.linear);

        Screen.showCursor = false;
    }

    //--------------------------------------

    // initialization, button clicks etc. will have an effect from Start on
    void Start()
    {
        // load next level if needed
        if (Admin.LoadGotoScreen != string.Empty)
        {
            // If the target is empty, no load starts and this screen stays.
            loadingLevelAsync = Application.LoadLevelAsync(Admin.LoadGotoScreen);
        }
    }

    //======================
    // ON UPDATE
    //======================

    // game logic, 60 times per second if possible
    void Update()
    {
        
    }
}
