/*
 * Serializable record of one screen item: its type, position, size, full-screen flag, text,
 * offsets and a few other values.
 */
using System;

namespace GTOMP
{
	[Serializable]
	class ScreenItemClass
	{
		internal typeOfItems itemType;
		internal int X;
		internal int Y;
		internal int W;
		internal int H;
		internal bool fullScreen;
		internal int switchTransFactor;
		internal string Text;
		internal int GPRAM;
		internal int offsetX;
		internal int offsetY;
	}
}
