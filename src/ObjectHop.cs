using UnityEngine;

/// <summary>
/// MonoBehaviour ObjectHop
/// </summary>
public class ObjectHop : MonoBehaviour
{
    #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public ObjectHop ()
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
}
