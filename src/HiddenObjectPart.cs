/*
 * Describes one piece of a hidden object. It holds a layer used for sorting, a name, dialog and
 * scene-link text, a position, and two sets of integer rectangle data labelled Full and Mask.
 * Public fields hold the runtime state: the owning HiddenObject, the scene objects, the found
 * flags and the split-screen and icon-mode values. ToString writes the stored fields as a <part>
 * element, which HiddenObject.ToString nests inside <parts>.
 */
using UnityEngine;
using System;

/// <summary>
/// HiddenObjectPart
/// </summary>
public class HiddenObjectPart
{
    #region Variables (Private)

        /// <summary>
        /// CompareHiddenObjectPart uses this as its primary sort key.
        /// </summary>
        private int m_Layer                             = 0;
        private bool m_HasPartialMask                   = false;

        private string m_Name                           = string.Empty;
        private string m_ShowDialog                     = string.Empty;
        private string m_IfFoundOpenScene               = string.Empty;

        /// <summary>
        /// The position starts at -1, but Clear sets it to 0, so a cleared part does not match a
        /// new one.
        /// </summary>
        private int m_X                                 = -1;
        private int m_Y                                 = -1;

        /// <summary>
        /// The six Full values and the six Mask values all start at -1, Clear leaves them
        /// unchanged, and ToString always writes them.
        /// </summary>
        private int m_FullSX                            = -1;
        private int m_FullSY                            = -1;
        private int m_FullWidth                         = -1;
        private int m_FullHeight                        = -1;
        private int m_FullOffsetX                       = -1;
        private int m_FullOffsetY                       = -1;

        private int m_MaskSX                            = -1;
        private int m_MaskSY                            = -1;
        private int m_MaskWidth                         = -1;
        private int m_MaskHeight                        = -1;
        private int m_MaskOffsetX                       = -1;
        private int m_MaskOffsetY                       = -1;

    #endregion Variables (Private)

    #region Variables (Public)

        /// <summary>
        /// Points back to the HiddenObject that owns this part, and Clear sets it to null.
        /// </summary>
        public HiddenObject parentObject                = null;
        /// <summary>
        /// These hold the scene object and icon object for the part; HoSceneUI's menu button turns
        /// off the icon of the part being placed.
        /// </summary>
        public GameObject goHop                         = null;
        public GameObject goHopIcon                     = null;
        /// <summary>
        /// HiddenObject.GetNotFoundObjectCount counts parts where this is false.
        /// </summary>
        public bool foundObject                         = false;
        /// <summary>
        /// HiddenObject.GetNotFoundObjectAndNotFoundParticleCount counts a part only when this flag
        /// and foundObject are both false.
        /// </summary>
        public bool foundParticleEffectInUse            = false;
        public int splitScreen                          = 0;
        /// <summary>
        /// These icon-mode values are not touched by Clear and are not written by ToString.
        /// </summary>
        public bool iconModeFindable                    = false;
        public Vector3 iconModePosition                 = Vector3.zero;

    #endregion Variables (Public)

    #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public HiddenObjectPart ()
        {
        }

    #endregion Constructor

    #region Methods (Public)

        /// <summary>
        /// Clear
        /// </summary>
        public void Clear()
        {
            // Resets only identity, position and found state. The scene-object references,
            // splitScreen, icon-mode values and every Full and Mask value keep their contents.
            parentObject = null;
            Name = string.Empty;
            ShowDialog = string.Empty;
            IfFoundOpenScene = string.Empty;
            Layer = 0;
            HasPartialMask = false;
            X = 0;
            Y = 0;
            foundObject = false;
            foundParticleEffectInUse = false;
        }

    #endregion Methods (Public)

    #region Methods (Overrides)

        /// <summary>
        /// ToString
        /// </summary>
        public override string ToString()
        {
            // The output has one child tag for each stored property, in a fixed order, and leaves
            // out the public runtime fields.
            string text = string.Empty;

            text += "<part>";
            text += "<name>" + Name + "</name>";
            text += "<showdialog>" + ShowDialog + "</showdialog>";
            text += "<iffoundopenscene>" + IfFoundOpenScene + "</iffoundopenscene>";
            text += "<layer>" + Layer.ToString() + "</layer>";
            // Lower-cased so the flag is written as "true" or "false".
            text += "<haspartialmask>" + HasPartialMask.ToString().ToLower() + "</haspartialmask>";
            text += "<x>" + X.ToString() + "</x>";
            text += "<y>" + Y.ToString() + "</y>";
            text += "<fullsx>" + FullSX.ToString() + "</fullsx>";
            text += "<fullsy>" + FullSY.ToString() + "</fullsy>";
            text += "<fullwidth>" + FullWidth.ToString() + "</fullwidth>";
            text += "<fullheight>" + FullHeight.ToString() + "</fullheight>";
            text += "<fulloffsetx>" + FullOffsetX.ToString() + "</fulloffsetx>";
            text += "<fulloffsety>" + FullOffsetY.ToString() + "</fulloffsety>";
            text += "<masksx>" + MaskSX.ToString() + "</masksx>";
            text += "<masksy>" + MaskSY.ToString() + "</masksy>";
            text += "<maskwidth>" + MaskWidth.ToString() + "</maskwidth>";
            text += "<maskheight>" + MaskHeight.ToString() + "</maskheight>";
            text += "<maskoffsetx>" + MaskOffsetX.ToString() + "</maskoffsetx>";
            text += "<maskoffsety>" + MaskOffsetY.ToString() + "</maskoffsety>";
            text += "</part>";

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
        /// ShowDialog
        /// </summary>
        public string ShowDialog
        {
            get { return m_ShowDialog; }
            set { m_ShowDialog = value; }
        }

        /// <summary>
        /// IfFoundOpenScene
        /// </summary>
        public string IfFoundOpenScene
        {
            get { return m_IfFoundOpenScene; }
            set { m_IfFoundOpenScene = value; }
        }

        /// <summary>
        /// Layer
        /// </summary>
        public int Layer
        {
            get { return m_Layer; }
            set { m_Layer = value; }
        }

        /// <summary>
        /// HasPartialMask
        /// </summary>
        public bool HasPartialMask
        {
            get { return m_HasPartialMask; }
            set { m_HasPartialMask = value; }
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

        /// <summary>
        /// FullSX
        /// </summary>
        public int FullSX
        {
            get { return m_FullSX; }
            set { m_FullSX = value; }
        }

        /// <summary>
        /// FullSY
        /// </summary>
        public int FullSY
        {
            get { return m_FullSY; }
            set { m_FullSY = value; }
        }

        /// <summary>
        /// FullWidth
        /// </summary>
        public int FullWidth
        {
            get { return m_FullWidth; }
            set { m_FullWidth = value; }
        }

        /// <summary>
        /// FullHeight
        /// </summary>
        public int FullHeight
        {
            get { return m_FullHeight; }
            set { m_FullHeight = value; }
        }

        /// <summary>
        /// FullOffsetX
        /// </summary>
        public int FullOffsetX
        {
            get { return m_FullOffsetX; }
            set { m_FullOffsetX = value; }
        }

        /// <summary>
        /// FullOffsetY
        /// </summary>
        public int FullOffsetY
        {
            get { return m_FullOffsetY; }
            set { m_FullOffsetY = value; }
        }

        /// <summary>
        /// MaskSX
        /// </summary>
        public int MaskSX
        {
            get { return m_MaskSX; }
            set { m_MaskSX = value; }
        }

        /// <summary>
        /// MaskSY
        /// </summary>
        public int MaskSY
        {
            get { return m_MaskSY; }
            set { m_MaskSY = value; }
        }

        /// <summary>
        /// MaskWidth
        /// </summary>
        public int MaskWidth
        {
            get { return m_MaskWidth; }
            set { m_MaskWidth = value; }
        }

        /// <summary>
        /// MaskHeight
        /// </summary>
        public int MaskHeight
        {
            get { return m_MaskHeight; }
            set { m_MaskHeight = value; }
        }

        /// <summary>
        /// MaskOffsetX
        /// </summary>
        public int MaskOffsetX
        {
            get { return m_MaskOffsetX; }
            set { m_MaskOffsetX = value; }
        }

        /// <summary>
        /// MaskOffsetY
        /// </summary>
        public int MaskOffsetY
        {
            get { return m_MaskOffsetY; }
            set { m_MaskOffsetY = value; }
        }

    #endregion Properties (Public)
}
