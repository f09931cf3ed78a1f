/*
 * Serializable screen item of type ImageFROM. Each of the three constructors sets that type, turns
 * full screen off, zeroes both offsets and clears packaged. Position always comes from a start
 * point, and size from either a Size or an end point minus the start.
 */
using System;
using System.Drawing;

namespace GTOMP
{
	[Serializable]
	class ImageFROM : ScreenItemClass
	{
		internal ImageFROM()
		{
			itemType = typeOfItems.ImageFROM;

			fullScreen = false;
			offsetX = 0;
			offsetY = 0;
			packaged = false;
		}

		internal ImageFROM(Point start, Size size)
		{
			this.X = start.X;
			this.Y = start.Y;
			this.W = size.Width;
			this.H = size.Height;

			itemType = typeOfItems.ImageFROM;
			fullScreen = false;
			offsetX = 0;
			offsetY = 0;
			packaged = false;
		}

		internal ImageFROM(Point start, Point end)
		{
			this.X = start.X;
			this.Y = start.Y;
			this.W = end.X - this.X;
			this.H = end.Y -this.Y;

			itemType = typeOfItems.ImageFROM;
			fullScreen = false;
			offsetX = 0;
			offsetY = 0;
			packaged = false;
		}
		internal string fullpath;
		internal byte[] commandSet;
		/// <summary>
		/// The address and number fields below packaged are not set by any constructor, so they
		/// stay at their default value of 0 until assigned.
		/// </summary>
		internal bool packaged;
		internal int packageStartAddress;
		internal int packagedImageNumber;
		internal int ImageStartAddress;
	}


}
