/*
 * Makes this GameObject act as a software cursor when Config.CustomCursor is set. Start turns the
 * object on or off once. Each Update moves it to the mouse position in world space and then trims
 * its coordinates with a value that depends on the platform.
 */
using UnityEngine;

/// <summary>
/// MonoBehaviour MouseCursor
/// </summary>
public class MouseCursor : MonoBehaviour
{
    #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public MouseCursor ()
        {
        }

    #endregion Constructor

    #region Methods (Unity)

        /// <summary>
        /// Start
        /// </summary>
        void Start ()
        {
            // The setting is read once here. Unity does not call Update on an inactive object, so
            // turning CustomCursor on later does not bring the cursor back.
            if(Config.CustomCursor)
            {
                gameObject.active = true;
            }
            else
            {
                gameObject.active = false;
            }
        }

        /// <summary>
        /// Update
        /// </summary>
        void Update ()
        {
            if(Config.CustomCursor)
            {
                // Adds 2 × SCALE_DOWN to screen x and subtracts it from y; screen y grows upward,
                // so the cursor sits a little to the right of and below the mouse, at z -9.
                Vector3 worldPoint = Globals.GetScreenToWorldPoint(Input.mousePosition.x + (2f * Globals.SCALE_DOWN), Input.mousePosition.y - (2f * Globals.SCALE_DOWN), -9f, 0, 0, false);
                gameObject.transform.position = worldPoint;

                // Windows and every platform not listed use 0.5. Only macOS players and the macOS
                // editor use 0.
                if (Application.platform == RuntimePlatform.WindowsPlayer ||
                    Application.platform == RuntimePlatform.WindowsEditor)
                {
                    Globals.CutFloatDecimals(gameObject, 0.5f);
                }
                else if(Application.platform == RuntimePlatform.OSXPlayer ||
                        Application.platform == RuntimePlatform.OSXEditor )
                {
                    Globals.CutFloatDecimals(gameObject, 0);
                }
                else
                {
                    Globals.CutFloatDecimals(gameObject, 0.5f);
                }
            }
        }
    #endregion Methods (Unity)
}
