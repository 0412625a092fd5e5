/*
 * Links one HiddenObjectPart to a particle object, the animation and fade components acting on it,
 * and an integer phase. The class only holds these references.
 */
using UnityEngine;

/// <summary>
/// HiddenObjectPartParticle
/// </summary>
public class HiddenObjectPartParticle
{
    #region Variables (Public)

        public HiddenObjectPart hiddenObjectPart        = null;
        public GameObject particle                      = null;
        public AnimatePosition animatePosition          = null;
        public AnimateRotation animateRotation          = null;
        public AnimateScale animateScale                = null;
        public FadeSprite fadeSprite                    = null;
        /// <summary>
        /// Starts at 0, and no code in this class changes it.
        /// </summary>
        public int animationPhase                       = 0;

    #endregion Variables (Public)

    #region Constructor

        public HiddenObjectPartParticle()
        {
        }

    #endregion Constructor
}
