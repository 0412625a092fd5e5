using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// HoSceneObject
/// </summary>
public class HoSceneObject
{
    #region Enums

        /// <summary>
        /// SCENE_TYPE
        /// </summary>
        public enum SCENE_TYPE
        {
            /// <summary>
            /// Declaration order fixes the underlying values, normal = 0 up to riddle = 5;
            /// reordering changes any stored or compared number.
            /// </summary>
            normal,             // normal                   outdoor scene
            /// <summary>
            /// HoSceneUI.ButtonHint gives split scenes a hint particle on every press while objects
            /// remain, and never toggles hint mode for them.
            /// </summary>
            split,              // split                    outdoor split screen scene (do not use split particles)
            /// <summary>
            /// HoSceneUI.ButtonHint ignores hint presses in this type until the scene reports its
            /// torches lit.
            /// </summary>
            darktreasurecave,   // darktreasurecave         indoor dark scene with torches
            shadow,             // shadow                   indoor scene with shadows
            place,              // place                    indoor shelves going behind (has 5 normal layers)
            riddle              // riddle                   indoor scene with riddle
        }

        /// <summary>
        /// SKY_DIRECTION
        /// </summary>
        public enum SKY_DIRECTION
        {
            /// <summary>
            /// left is 0 and the default for SkyDirection.
            /// </summary>
            left,
            right
        }

    #endregion Enums

    #region Variables (Private)

        private string m_Name                   = string.Empty;
        private SCENE_TYPE m_SceneType          = SCENE_TYPE.normal;
        private string m_EnvironmentMusic       = string.Empty;
        private string m_Sky                    = string.Empty;
        private SKY_DIRECTION m_SkyDirection    = SKY_DIRECTION.left;
        private int m_SkySpeed                  = 0;
        /// <summary>
        /// Starts empty rather than null; the public setter can replace it.
        /// </summary>
        private List<HoSceneParticle> m_Particles   = new List<HoSceneParticle> ();

    #endregion Variables (Private)

    #region Properties (Public)

        /// <summary>
        /// Name
        /// </summary>
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// SceneType
        /// </summary>
        public SCENE_TYPE SceneType
        {
            get { return m_SceneType; }
            set { m_SceneType = value; }
        }

        /// <summary>
        /// EnvironmentMusic
        /// </summary>
        public string EnvironmentMusic
        {
            get { return m_EnvironmentMusic; }
            set { m_EnvironmentMusic = value; }
        }

        /// <summary>
        /// Sky
        /// </summary>
        public string Sky
        {
            get { return m_Sky; }
            set { m_Sky = value; }
        }

        /// <summary>
        /// SkyDirection
        /// </summary>
        public SKY_DIRECTION SkyDirection
        {
            get { return m_SkyDirection; }
            set { m_SkyDirection = value; }
        }

        /// <summary>
        /// SkySpeed
        /// </summary>
        public int SkySpeed
        {
            get { return m_SkySpeed; }
            set { m_SkySpeed = value; }
        }

    #endregion Properties (Public)

    #region Lists

        /// <summary>
        /// Particles
        /// </summary>
        public List<HoSceneParticle> Particles
        {
            get { return m_Particles; }
            set { m_Particles = value; }
        }

    #endregion Lists

    #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public HoSceneObject ()
        {
        }

    #endregion Constructor
}
