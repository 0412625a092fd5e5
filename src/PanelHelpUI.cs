using UnityEngine;

/// <summary>
/// MonoBehaviour PanelHelpUI
/// </summary>
public class PanelHelpUI : MonoBehaviour
{
    #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public PanelHelpUI ()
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

        /// <summary>
        /// ButtonOK
        /// </summary>
        void ButtonOK()
        {
            // OK returns to the game menu panel; the lookup throws if no UIPanelManager object
            // exists.
            UIPanelManager uiPanelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
            uiPanelManager.BringIn("PanelGameMenu");
        }

    #endregion Methods (Unity)
}
