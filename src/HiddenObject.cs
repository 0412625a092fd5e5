/*
 * Models one findable object in a scene as a list of HiddenObjectPart pieces plus text fields. The
 * two counting methods report how many parts are still unfound, and the scene UI uses one of them
 * to choose hint targets. Clear resets the object and each of its parts before it empties the
 * list. ToString writes the fields and every part's own ToString as a tag-style text fragment.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// HiddenObject
/// </summary>
public class HiddenObject
{
    #region Variables (Private)

        private bool m_IsRequired                       = false;

        private string m_Name                           = string.Empty;
        private string m_GroupID                        = string.Empty;
        private string m_Description                    = string.Empty;
        private string m_OneItemLeftText                = string.Empty;
        private string m_Riddle                         = string.Empty;

        /// <summary>
        /// Parts are reference objects, so a part held here may also be held by other lists; the
        /// Parts setter can replace this whole list.
        /// </summary>
        private List<HiddenObjectPart> m_Parts          = new List<HiddenObjectPart>();

    #endregion Variables (Private)

    #region Variables (Public)

        /// <summary>
        /// These public fields are runtime display data, and Clear and ToString leave them out.
        /// </summary>
        public float textX = 0f;
        public float textY = 0f;
        public GameObject goText = null;
        public int splitScreen = 0;

    #endregion Variables (Public)

    #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public HiddenObject ()
        {
        }

    #endregion Constructor

    #region Methods (Public)

        /// <summary>
        /// Clear
        /// </summary>
        public void Clear()
        {
            Name = string.Empty;
            GroupID = string.Empty;
            Description = string.Empty;
            OneItemLeftText = string.Empty;
            IsRequired = false;
            Riddle = string.Empty;

            // Each part is reset before the list is emptied, so any other reference to those part
            // objects also sees them reset.
            foreach(HiddenObjectPart hiddenObjectPart in Parts)
            {
                hiddenObjectPart.Clear();
            }

            Parts.Clear();
        }

        /// <summary>
        /// GetNotFoundObjectCount
        /// </summary>
        public int GetNotFoundObjectCount()
        {
            // Counts parts whose foundObject is false. With an empty Parts list it returns 0, and
            // three parts with one found give 2.
            int notFoundObjectCount = 0;

            foreach(HiddenObjectPart hiddenObjectPart in Parts)
            {
                if(!hiddenObjectPart.foundObject)
                {
                    notFoundObjectCount++;
                }
            }

            return notFoundObjectCount;
        }

        /// <summary>
        /// GetNotFoundObjectAndNotFoundParticleCount
        /// </summary>
        public int GetNotFoundObjectAndNotFoundParticleCount()
        {
            // Counts a part only when it is neither found nor busy with its found particle effect.
            // With part A unfound but with its effect in use and part B unfound, it returns 1.
            // HoSceneUI rejects an object as a hint target when this gives 0.
            int notFoundObjectAndNotFoundParticleCount = 0;

            foreach(HiddenObjectPart hiddenObjectPart in Parts)
            {
                if(!hiddenObjectPart.foundObject && !hiddenObjectPart.foundParticleEffectInUse)
                {
                    notFoundObjectAndNotFoundParticleCount++;
                }
            }

            return notFoundObjectAndNotFoundParticleCount;
        }

    #endregion Methods (Public)

    #region Methods (Overrides)

        /// <summary>
        /// ToString
        /// </summary>
        public override string ToString()
        {
            // Builds the fragment by plain string concatenation and inserts field values without
            // changes.
            string text = string.Empty;

            text += "<name>" + Name + "</name>";
            text += "<groupid>" + GroupID + "</groupid>";
            text += "<description>" + Description + "</description>";
            text += "<oneitemlefttext>" + OneItemLeftText + "</oneitemlefttext>";
            // Lower-casing gives "true" or "false" rather than the "True" or "False" that
            // bool.ToString returns.
            text += "<isrequired>" + IsRequired.ToString().ToLower() + "</isrequired>";
            text += "<riddle>" + Riddle + "</riddle>";

            // Every part adds its own <part> element, so a Parts list with two parts gives two
            // <part> blocks inside <parts>.
            text += "<parts>";

            foreach(HiddenObjectPart hiddenObjectPart in Parts)
            {
                text += hiddenObjectPart.ToString();
            }

            text += "</parts>";

            return text;
        }

    #endregion Methods (OVerrides)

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
        /// GroupID
        /// </summary>
        public string GroupID
        {
            get { return m_GroupID; }
            set { m_GroupID = value; }
        }

        /// <summary>
        /// Description
        /// </summary>
        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        /// <summary>
        /// OneItemLeftText
        /// </summary>
        public string OneItemLeftText
        {
            get { return m_OneItemLeftText; }
            set { m_OneItemLeftText = value; }
        }

        /// <summary>
        /// IsRequired
        /// </summary>
        public bool IsRequired
        {
            get { return m_IsRequired; }
            set { m_IsRequired = value; }
        }

        /// <summary>
        /// Riddle
        /// </summary>
        public string Riddle
        {
            get { return m_Riddle; }
            set { m_Riddle = value; }
        }

    #endregion Properties (Public)

    #region Lists (Public)

        /// <summary>
        /// Parts
        /// </summary>
        public List<HiddenObjectPart> Parts
        {
            get { return m_Parts; }
            set { m_Parts = value; }
        }

    #endregion Lists (Public)
}
