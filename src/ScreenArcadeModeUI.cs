/*
 * Drives the arcade picker's buttons and page changes. Next and Previous cross-fade between four
 * PanelScreen pages, and they are gated by ScreenArcadeMode's showingNewScreens timer, which they
 * restart. Picking a hovered slot or pressing Back starts a black fade and a one second timer.
 * When that timer finishes, Update loads the chosen screen. currentScreen is shared with
 * ScreenArcadeMode, which hover-tests only that page's slots.
 */
using System;
using UnityEngine;
public class ScreenArcadeModeUI : MonoBehaviour
{
    /// <summary>
    /// Non-null once a screen change has begun. It blocks a second pick or Back, and when it
    /// finishes Update loads fadeToScreen.
    /// </summary>
    private Timer fadeTimer;
    private string fadeToScreen = string.Empty;
    /// <summary>
    /// Visible page from 1 to 4; ScreenArcadeMode hover-tests only slots whose page equals this
    /// value.
    /// </summary>
    public int currentScreen = 1;
    private void Start()
    {
    }
    private void Update()
    {
        // Fade timer
        if (fadeTimer != null)
        {
            fadeTimer.Update();
            if (fadeTimer.Finished)
            {
                // The timer is cleared before loading so that the load is requested once.
                fadeTimer = null;
                Globals.LoadGotoScreen(fadeToScreen);
            }
        }
    }
    /// <summary>
    /// Does nothing unless a slot is hovered. The slot name becomes a list index: "Screen07" is
    /// lowercased to "screen07", and removing "screen" leaves "07", which parses to 7, so
    /// ArcadeScenes[6] is chosen.
    /// </summary>
    private void ButtonOverScreen()
    {
        ScreenArcadeMode screenArcadeMode = (ScreenArcadeMode)GameObject.Find("ScreenArcadeMode").GetComponent("ScreenArcadeMode");
        if (screenArcadeMode.mouseOverScreen != string.Empty)
        {
            if (fadeTimer == null)
            {
                int sceneNumber = int.Parse(screenArcadeMode.mouseOverScreen.ToLower().Replace("screen", string.Empty).Trim());
                // Reset
                Admin.HintResetTimer = null;
                Admin.HintStored = false;
                Admin.HintTimeElapsed = 0f;
                Admin.HintTimeTotal = 0f;
                Admin.HintArrowRotation = 0f;
                Admin.HintMaskRotation = 0f;
                // Set some stuff
                Admin.IsArcadeMode = true;
                Admin.CurrentArcadeScene = (ArcadeScene)Admin.ArcadeScenes[sceneNumber - 1];
                fadeToScreen = "ScreenGameArcade";
                fadeTimer = new Timer(1.0f);
                fadeTimer.Start();
                Globals.StartBlackBehindFade("BlackFadeObject", true, false, -8.5f, 0.0f, 1.0f, Layers.Default, 1.0f, 0.0f);
                // Music, environment and sweetener are all stopped while the black fade runs.
                Admin.SoundCore.StopMusic(true, 0.75f);
                Admin.SoundCore.StopEnvironment(true, 0.75f);
                Admin.SoundCore.StopSweetener(true, 0.75f);
            }
        }
    }
    private void ButtonBack()
    {
        // Back is ignored while a dialog is open, so the start dialog has to be dismissed first.
        if (Admin.CurrentGameDialog != null)
        {
            return;
        }
        if (fadeTimer == null)
        {
            fadeToScreen = "ScreenTitle";
            fadeTimer = new Timer(1.0f);
            fadeTimer.Start();
            Globals.StartBlackBehindFade("BlackFadeObject", true, false, -8.5f, 0.0f, 1.0f, Layers.Default, 1.0f, 0.0f);
            Admin.SoundCore.StopMusic(true, 0.75f);
            Admin.SoundCore.StopEnvironment(true, 0.75f);
            Admin.SoundCore.StopSweetener(true, 0.75f);
        }
    }
    /// <summary>
    /// Fades in the current page without fading any other page out, and restarts the shared timer
    /// so hover tests wait for the fade. It is called after the start dialog's OK or after the one
    /// second delay in ScreenArcadeMode.
    /// </summary>
    public void SlideFirst()
    {
        GameObject panelScreen = GameObject.Find("PanelScreen" + currentScreen.ToString());
        Globals.FadeSpriteAlphaOnAll(panelScreen, 0.0f, 1.0f, 1.0f, 0.5f, new EZAnimation.Interpolator(EZAnimation.linear));
        Globals.FadeTextAlphaOnAll(panelScreen, 0.0f, 1.0f, 1.0f, 0.5f, new EZAnimation.Interpolator(EZAnimation.linear));
        Globals.FadeButtonAlphaOnAll(panelScreen, 0.0f, 1.0f, 1.0f, 0.5f, new EZAnimation.Interpolator(EZAnimation.linear));
        ScreenArcadeMode screenArcadeMode = (ScreenArcadeMode)GameObject.Find("ScreenArcadeMode").GetComponent("ScreenArcadeMode");
        screenArcadeMode.showingNewScreens = new Timer(1.5f);
        screenArcadeMode.showingNewScreens.Start();
    }
    private void ButtonNext()
    {
        ScreenArcadeMode screenArcadeMode = (ScreenArcadeMode)GameObject.Find("ScreenArcadeMode").GetComponent("ScreenArcadeMode");
        // Paging is refused while a fade runs; ScreenArcadeMode clears the timer once it finishes.
        if (screenArcadeMode.showingNewScreens == null)
        {
            screenArcadeMode.showingNewScreens = new Timer(1.5f);
            screenArcadeMode.showingNewScreens.Start();
            currentScreen++;
            // Page 4 is the last, so Next is disabled there; every step forward makes Previous
            // usable again.
            if (currentScreen >= 4)
            {
                currentScreen = 4;
                UIBtnChangePanel nextButton = (UIBtnChangePanel)GameObject.Find("ButtonNext").GetComponent("UIBtnChangePanel");
                nextButton.controlIsEnabled = false;
            }
            UIBtnChangePanel previousButton = (UIBtnChangePanel)GameObject.Find("ButtonPrevious").GetComponent("UIBtnChangePanel");
            previousButton.controlIsEnabled = true;
            GameObject panelScreen;
            panelScreen = GameObject.Find("PanelScreen" + currentScreen.ToString());
            Globals.FadeSpriteAlphaOnAll(panelScreen, 0.0f, 1.0f, 1.0f, 0.5f, new EZAnimation.Interpolator(EZAnimation.linear));
            Globals.FadeTextAlphaOnAll(panelScreen, 0.0f, 1.0f, 1.0f, 0.5f, new EZAnimation.Interpolator(EZAnimation.linear));
            Globals.FadeButtonAlphaOnAll(panelScreen, 0.0f, 1.0f, 1.0f, 0.5f, new EZAnimation.Interpolator(EZAnimation.linear));
            // The page just left is faded out; moving from page 2 to 3 fades PanelScreen3 in and
            // PanelScreen2 out.
            panelScreen = GameObject.Find("PanelScreen" + (currentScreen - 1).ToString());
            Globals.FadeSpriteAlphaOnAll(panelScreen, 1.0f, 0.0f, 0.5f, 0.0f, new EZAnimation.Interpolator(EZAnimation.linear));
            Globals.FadeTextAlphaOnAll(panelScreen, 1.0f, 0.0f, 0.5f, 0.0f, new EZAnimation.Interpolator(EZAnimation.linear));
            Globals.FadeButtonAlphaOnAll(panelScreen, 1.0f, 0.0f, 0.5f, 0.0f, new EZAnimation.Interpolator(EZAnimation.linear));
        }
    }
    private void ButtonPrevious()
    {
        ScreenArcadeMode screenArcadeMode = (ScreenArcadeMode)GameObject.Find("ScreenArcadeMode").GetComponent("ScreenArcadeMode");
        if (screenArcadeMode.showingNewScreens == null)
        {
            screenArcadeMode.showingNewScreens = new Timer(1.5f);
            screenArcadeMode.showingNewScreens.Start();
            currentScreen--;
            // Page 1 is the first, so Previous is disabled there; every step back makes Next
            // usable again.
            if (currentScreen <= 1)
            {
                currentScreen = 1;
                UIBtnChangePanel previousButton = (UIBtnChangePanel)GameObject.Find("ButtonPrevious").GetComponent("UIBtnChangePanel");
                previousButton.controlIsEnabled = false;
            }
            UIBtnChangePanel nextButton = (UIBtnChangePanel)GameObject.Find("ButtonNext").GetComponent("UIBtnChangePanel");
            nextButton.controlIsEnabled = true;
            GameObject panelScreen;
            panelScreen = GameObject.Find("PanelScreen" + currentScreen.ToString());
            Globals.FadeSpriteAlphaOnAll(panelScreen, 0.0f, 1.0f, 1.0f, 0.5f, new EZAnimation.Interpolator(EZAnimation.linear));
            Globals.FadeTextAlphaOnAll(panelScreen, 0.0f, 1.0f, 1.0f, 0.5f, new EZAnimation.Interpolator(EZAnimation.linear));
            Globals.FadeButtonAlphaOnAll(panelScreen, 0.0f, 1.0f, 1.0f, 0.5f, new EZAnimation.Interpolator(EZAnimation.linear));
            // Moving back from page 3 to 2 fades PanelScreen3 out here.
            panelScreen = GameObject.Find("PanelScreen" + (currentScreen + 1).ToString());
            Globals.FadeSpriteAlphaOnAll(panelScreen, 1.0f, 0.0f, 0.5f, 0.0f, new EZAnimation.Interpolator(EZAnimation.linear));
            Globals.FadeTextAlphaOnAll(panelScreen, 1.0f, 0.0f, 0.5f, 0.0f, new EZAnimation.Interpolator(EZAnimation.linear));
            Globals.FadeButtonAlphaOnAll(panelScreen, 1.0f, 0.0f, 0.5f, 0.0f, new EZAnimation.Interpolator(EZAnimation.linear));
        }
    }
}
