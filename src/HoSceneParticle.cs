/*
 * Holds a named scene particle with integer X and Y and a GameObject slot. Its ToString writes
 * only the name and the coordinates as tags.
 */
using UnityEngine;

/// <summary>
/// HoSceneParticle
/// </summary>
public class HoSceneParticle
{
    #region Variables (Private)

        /// <summary>
        /// Unlike the string fields of the other data classes, this starts as null. String
        /// concatenation treats null as empty, so ToString still writes
        /// "&lt;name&gt;&lt;/name&gt;".
        /// </summary>
        private string m_Name       = null;
        private int m_X             = 0;
        private int m_Y             = 0;

    #endregion Variables (Private)

    #region Variables (Public)

        /// <summary>
        /// The object reference is a runtime value and is not part of ToString output.
        /// </summary>
        public GameObject Particle  = null;

    #endregion Variables (Public)

    #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public HoSceneParticle ()
        {
        }

    #endregion Constructor

    #region Methods (Overrides)

        /// <summary>
        /// ToString
        /// </summary>
        public override string ToString()
        {
            // The output has no enclosing element, unlike the <part> wrapper of HiddenObjectPart.
            string text = string.Empty;

            text += "<name>" + Name + "</name>";
            text += "<x>" + X.ToString() + "</x>";
            text += "<y>" + Y.ToString() + "</y>";

            return text;
        }

    #endregion Methods (Overrides)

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
        /// X
        /// </summary>
        public int X
        {
            get { return m_X; }
            set { m_X = value; }
        }

        /// <summary>
        /// Y
        /// </summary>
        public int Y
        {
            get { return m_Y; }
            set { m_Y = value; }
        }

    #endregion Properties (Public)
}
