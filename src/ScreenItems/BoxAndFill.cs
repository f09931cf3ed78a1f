/*
 * Defines a box screen item whose position and size come from two corner points.
 */
using System;

namespace GTOMP
{
    [Serializable]
    class BoxAndFill : ScreenItemClass
    {
        internal bool FullScreen;
        internal BoxAndFill() { itemType = typeOfItems.Box; fullScreen = false; }
        /// <summary>
        /// W and H are end minus start, so (10,20) to (50,60) gives 40 by 40; reversed corners give
        /// negatives.
        /// </summary>
        internal BoxAndFill(System.Drawing.Point start, System.Drawing.Point end)
        {
            X = start.X; Y = start.Y;
            W = end.X - start.X; H = end.Y - start.Y;
            itemType = typeOfItems.Box;
            fullScreen = false;
        }
    }
}
