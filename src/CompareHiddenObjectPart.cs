/*
 * Orders HiddenObjectPart items for non-generic sorts: first by integer Layer, then by Name when
 * the layers are equal. A constructor flag flips the sign of the result for descending order.
 */
using System;
using System.Collections;

/// <summary>
/// CompareHiddenObjectPart
/// </summary>
public class CompareHiddenObjectPart: IComparer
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
        public CompareHiddenObjectPart (bool Descending)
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

            // Layers compare numerically, so layer 2 sorts before layer 10, which a text
            // comparison would not do.
            compareResult = ((HiddenObjectPart)x).Layer.CompareTo(((HiddenObjectPart)y).Layer);

            if (compareResult == 0) //same layer? name order instead
            {
                compareResult = ((HiddenObjectPart)x).Name.CompareTo(((HiddenObjectPart)y).Name);
            }

            // Parts with Layer 1 and 3 give -1 here, and -1 times -1 gives 1 in descending mode,
            // so the layer-3 part comes first.
            return (compareResult * sortOrderModifier);
        }

    #endregion Methods (Public)
}
