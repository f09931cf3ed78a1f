/*
 * Serializable screen item of type ImageBox that is never full screen; the second constructor
 * takes position and size from two corner points, so an end point left of or above the start gives
 * a negative width or height.
 */
using System;
using System.Drawing;

namespace GTOMP
{
	[Serializable]
	class ImageBox : ScreenItemClass
	{
		internal object linkedTouchProperty = null;
		internal ImageBox()
		{
			itemType = typeOfItems.ImageBox;
			fullScreen = false;
		}

		internal ImageBox(Point start, Point end)
		{
			this.X = start.X;
			this.Y = start.Y;
			this.W = end.X - start.X;
			this.H = end.Y - start.Y;

			itemType = typeOfItems.ImageBox;

			fullScreen = false;
		}
		internal bool isOnImage = true;
	}
}
