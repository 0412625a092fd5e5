using UnityEngine;

/// <summary>
/// MonoBehaviour PanelCreditsUI
/// </summary>
public class PanelCreditsUI : MonoBehaviour
{
    #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public PanelCreditsUI ()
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
            // OK returns to the options panel, not the game menu.
            UIPanelManager uiPanelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
            uiPanelManager.BringIn("PanelOptions");
        }

    #endregion Methods (Unity)
}
