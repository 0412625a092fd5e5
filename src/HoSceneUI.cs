/*
 * Handles the buttons of a hidden-object scene. Each handler casts Admin.CurrentScene to HoScene
 * and reads its completion and object counts. ButtonHint either points a hint at a random object
 * that still has parts left or toggles hint mode. The menu, globe and direction handlers share one
 * guard and then open the game menu, fade to the map or fade to a neighbouring scene. No handler
 * acts while the scene's victory particle timer or Admin.FadeTimer is running.
 */
using UnityEngine;
using System;

/// <summary>
/// MonoBehaviour HoSceneUI
/// </summary>
public class HoSceneUI : MonoBehaviour
{
    #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public HoSceneUI ()
        {
        }

    #endregion Constructor

    #region Methods (Unity)

        /// <summary>
        /// Start
        /// </summary>
        void Start ()
        {
        }

        /// <summary>
        /// Update
        /// </summary>
        void Update ()
        {
        }

    #endregion Methods (Unity)

    #region Buttons

        /// <summary>
        /// ButtonHint
        /// </summary>
        void ButtonHint()
        {
            // The cast throws InvalidCastException if the current scene is not an HoScene.
            HoScene currentScene = (HoScene)Admin.CurrentScene;

            if(!currentScene.completedScene)
            {
                // In a dark treasure cave the hint is ignored until the scene is lit.
                if(currentScene.hoSceneObject.SceneType == HoSceneObject.SCENE_TYPE.darktreasurecave && !currentScene.typeDarkTreasureCaveIsLit)
                {
                    return;
                }

                // The whole hint action is skipped while Admin.HintResetTimer is set.
                if(Admin.HintResetTimer == null)
                {
                    // Split scenes give a hint whenever any object is left. Other scene types give
                    // a direct hint only when exactly one object is left.
                    if(currentScene.hoSceneObject.SceneType == HoSceneObject.SCENE_TYPE.split)
                    {
                        if(currentScene.GetHowManyObjectsLeftAndNotInFoundParticle() != 0)
                        {
                            // Turns the hint mask and arrow to -360 degrees on z with linear
                            // easing, using the same arguments for both so they stay in step.
                            currentScene.animateRotationHintMask = AnimateRotation.Do(currentScene.goHintMask, EZAnimation.ANIM_MODE.To, new Vector3(0,0,-360), EZAnimation.linear, 60f, 0f, null, null);
                            currentScene.animateRotationHintArrow = AnimateRotation.Do(currentScene.goHintArrow, EZAnimation.ANIM_MODE.To, new Vector3(0,0,-360), EZAnimation.linear, 60f, 0f, null, null);

                            HiddenObject hoTemp = null;

                            // Draws with replacement until it picks an object with at least one
                            // part that is neither found nor showing its found particle, so the
                            // same object can be drawn more than once.
                            while(hoTemp == null) // find a random one
                            {
                                // Random.Range with int bounds excludes the maximum, so with 4
                                // objects the index is 0 to 3.
                                hoTemp = (HiddenObject)currentScene.currentObjects[UnityEngine.Random.Range(0, currentScene.currentObjects.Count)];

                                if(hoTemp.GetNotFoundObjectAndNotFoundParticleCount() == 0)
                                {
                                    hoTemp = null;
                                }
                            }

                            currentScene.CreateHintParticle(hoTemp, null);
                        }
                    }
                    else
                    {
                        // With exactly one object left, the hint points straight at it instead of
                        // switching hint mode.
                        if(currentScene.GetHowManyObjectsLeftAndNotInFoundParticle() == 1) // open it up for 1 object left
                        {
                            currentScene.animateRotationHintMask = AnimateRotation.Do(currentScene.goHintMask, EZAnimation.ANIM_MODE.To, new Vector3(0,0,-360), EZAnimation.linear, 60f, 0f, null, null);
                            currentScene.animateRotationHintArrow = AnimateRotation.Do(currentScene.goHintArrow, EZAnimation.ANIM_MODE.To, new Vector3(0,0,-360), EZAnimation.linear, 60f, 0f, null, null);

                            HiddenObject hoTemp = null;

                            while(hoTemp == null) // find a random one
                            {
                                hoTemp = (HiddenObject)currentScene.currentObjects[UnityEngine.Random.Range(0, currentScene.currentObjects.Count)];

                                if(hoTemp.GetNotFoundObjectAndNotFoundParticleCount() == 0)
                                {
                                    hoTemp = null;
                                }
                            }

                            currentScene.CreateHintParticle(hoTemp, null);
                        }
                        else if(currentScene.isHintMode)
                        {
                            currentScene.isHintMode = false;
                        }
                        else
                        {
                            currentScene.isHintMode = true;
                        }
                    }

                    // Runs after every branch inside the timer check, so the hint button always
                    // refreshes after a press is handled.
                    currentScene.ReloadHintButton();
                }
            }
        }

        /// <summary>
        /// ButtonMenu
        /// </summary>
        void ButtonMenu()
        {
            HoScene currentScene = (HoScene)Admin.CurrentScene;

            // An unfinished scene with nothing left to find takes the press and does nothing.
            // Otherwise the menu opens only when neither the victory particle timer nor the fade
            // timer is running.
            if(!currentScene.completedScene && currentScene.GetHowManyObjectsLeftAndNotInFoundParticle() == 0)
            {
            }
            else if(currentScene.victoryParticleTimer == null && Admin.FadeTimer == null)
            {
                if(currentScene.placingHop != null)
                {
                    // Hides the icon of the part that is currently being placed before the menu
                    // opens.
                    currentScene.placingHop.goHopIcon.active = false;
                }

                if (Admin.CurrentScene != null)
                {
                    Admin.CurrentScene.DisableGuiButtons();
                }

                // Finds the panel manager by object name and component name each time instead of
                // keeping a reference to it.
                UIPanelManager uiPanelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
                uiPanelManager.BringIn("PanelGameMenu");

                Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.1f, 0f, 0.6f, Layers.Default, 1f, 0f);

                // PanelGameMenuUI clears this flag again on resume and on exit.
                Admin.IsShowingMenu = true;
            }
        }

        /// <summary>
        /// ButtonNavGlobe
        /// </summary>
        void ButtonNavGlobe()
        {
            // Uses the same guard as ButtonMenu.
            HoScene currentScene = (HoScene)Admin.CurrentScene;

            if(!currentScene.completedScene && currentScene.GetHowManyObjectsLeftAndNotInFoundParticle() == 0)
            {
            }
            else if(currentScene.victoryParticleTimer == null && Admin.FadeTimer == null)
            {
                // Saves the hint values before EndAll stops every EZ animation, including the hint
                // rotations started by ButtonHint.
                Admin.StoreHintValues();
                EZAnimator.instance.EndAll();

                // Sets the stopped arrow and mask back to the stored angles, but only for
                // hidden-object scenes with stored hint values.
                if(Admin.HintStored && Admin.CurrentScene != null && Admin.CurrentScene.sceneType == Scene.SCENE_TYPE.HIDDENOBJECT)
                {
                    currentScene.goHintArrow.transform.localEulerAngles = new Vector3(0,0,Admin.HintArrowRotation);
                    currentScene.goHintMask.transform.localEulerAngles = new Vector3(0,0,Admin.HintMaskRotation);
                }

                // Takes the map to load from the current story screen, then starts the fade to it.
                Admin.CurrentMapFile = Admin.CurrentStoryScreen.Map;
                Admin.StartMapFade();
            }
        }

        /// <summary>
        /// ButtonNavUp
        /// </summary>
        void ButtonNavUp()
        {
            HoScene currentScene = (HoScene)Admin.CurrentScene;

            if(!currentScene.completedScene && currentScene.GetHowManyObjectsLeftAndNotInFoundParticle() == 0)
            {
            }
            else if(currentScene.victoryParticleTimer == null && Admin.FadeTimer == null)
            {
                // Uses the same guard, then fades to the scene the story data links in this
                // direction. The three buttons below differ only in the link they read.
                Admin.StartNextHoSceneFade(currentScene.StoryScene.NavigationUp);
            }
        }

        /// <summary>
        /// ButtonNavDown
        /// </summary>
        void ButtonNavDown()
        {
            HoScene currentScene = (HoScene)Admin.CurrentScene;

            if(!currentScene.completedScene && currentScene.GetHowManyObjectsLeftAndNotInFoundParticle() == 0)
            {
            }
            else if(currentScene.victoryParticleTimer == null && Admin.FadeTimer == null)
            {
                Admin.StartNextHoSceneFade(currentScene.StoryScene.NavigationDown);
            }
        }

        /// <summary>
        /// ButtonNavLeft
        /// </summary>
        void ButtonNavLeft()
        {
            HoScene currentScene = (HoScene)Admin.CurrentScene;

            if(!currentScene.completedScene && currentScene.GetHowManyObjectsLeftAndNotInFoundParticle() == 0)
            {
            }
            else if(currentScene.victoryParticleTimer == null && Admin.FadeTimer == null)
            {
                Admin.StartNextHoSceneFade(currentScene.StoryScene.NavigationLeft);
            }
        }

        /// <summary>
        /// ButtonNavRight
        /// </summary>
        void ButtonNavRight()
        {
            HoScene currentScene = (HoScene)Admin.CurrentScene;

            if(!currentScene.completedScene && currentScene.GetHowManyObjectsLeftAndNotInFoundParticle() == 0)
            {
            }
            else if(currentScene.victoryParticleTimer == null && Admin.FadeTimer == null)
            {
                Admin.StartNextHoSceneFade(currentScene.StoryScene.NavigationRight);
            }
        }

    #endregion Buttons
}
