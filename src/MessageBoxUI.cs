/*
 * Sends a confirmation from a message box to its GameDialog. Pressing Return and the ButtonOK
 * handler both call gameDialog.ButtonOK.
 */
using UnityEngine;

/// <summary>
/// MonoBehaviour MessageBoxUI
/// </summary>
public class MessageBoxUI : MonoBehaviour
{
    #region Variables (Public)

        public GameDialog gameDialog                = null;

    #endregion Variables (Public)

    #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public MessageBoxUI ()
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
            // GetKeyDown is true only in the frame the key goes down, so holding Return confirms
            // once.
            if(Input.GetKeyDown(KeyCode.Return))
            {
                ButtonOK();
            }
        }

        /// <summary>
        /// ButtonOK
        /// </summary>
        void ButtonOK()
        {
            // With no dialog assigned, both the key and the button do nothing.
            if(gameDialog != null)
            {
                gameDialog.ButtonOK();
            }
        }

    #endregion Methods (Unity)
}
