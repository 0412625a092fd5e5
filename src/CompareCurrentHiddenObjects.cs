/*
 * Sorts HiddenObject items for non-generic sorts such as ArrayList.Sort. It compares their
 * Description with every "# " removed, uses Name when the descriptions tie, and flips the sign of
 * the whole result in descending mode.
 */
using System;
using System.Collections;

/// <summary>
/// CompareCurrentHiddenObjects
/// </summary>
public class CompareCurrentHiddenObjects: IComparer
{
    #region Variables (Private)

        /// <summary>
        /// Holds 1 for ascending or -1 for descending, and every Compare result is multiplied by
        /// it.
        /// </summary>
        private int sortOrderModifier = 1;

    #endregion Variables (Private)

    #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="Descending"></param>
        public CompareCurrentHiddenObjects (bool Descending)
        {
            if (Descending)
            {
                sortOrderModifier = -1;
            }
            else
            {
                sortOrderModifier = 1;
            }
        }

    #endregion Constructor

    #region Methods (Public)

        /// <summary>
        /// Compare
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public int Compare(
            Object x,
            Object y)
        {
            int compareResult = 0;

            // Removing "# " from both sides makes "# Lamp" and "Lamp" compare equal, so that pair
            // falls to the Name tiebreak. Both arguments must be HiddenObject, or the cast throws
            // InvalidCastException.
            compareResult = ((HiddenObject)x).Description.Replace("# ",string.Empty).CompareTo(((HiddenObject)y).Description.Replace("# ",string.Empty));

            if (compareResult == 0) // same description? Name order instead
            {
                compareResult = ((HiddenObject)x).Name.CompareTo(((HiddenObject)y).Name);
            }

            // In descending mode a result of 5 becomes -5, which reverses the order of both the
            // description key and the name key.
            return (compareResult * sortOrderModifier);
        }

    #endregion Methods (Public)
}
