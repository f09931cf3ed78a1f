/*
 * Serializable screen item of type Label that is never full screen; with two corner points,
 * (10,20) to (110,70) gives W 100 and H 50.
 */
using System;
using System.Drawing;

namespace GTOMP
{
	[Serializable]
	class Label : ScreenItemClass
	{
		internal object linkedTouchProperty = null;
		internal Label()
		{
			itemType = typeOfItems.Label;
			fullScreen = false;
		}

		internal Label(Point start, Point end)
		{
			this.X = start.X;
			this.Y = start.Y;
			this.W = end.X - start.X;
			this.H = end.Y - start.Y;

			itemType = typeOfItems.Label;

			fullScreen = false;
		}
		internal bool isOnImage = true;
	}
}
