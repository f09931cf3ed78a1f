/*
 * A serializable screen item of line type that stores its start point plus a signed width and
 * height offset to its end point.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace GTOMP {
	[Serializable]
	class LineItem : ScreenItemClass{
		public bool FullScreen;

		//constructors
		public LineItem() {
			this.itemType = typeOfItems.Line;
			this.fullScreen = false;
		}
		public LineItem(Point start, Point end) {
			this.X = start.X;
			this.Y = start.Y;
			// Width and height are signed offsets, so start (10,5) and end (4,9) give W = -6 and H
			// = 4.
			this.W = end.X - start.X;
			this.H = end.Y - start.Y;
			this.itemType = typeOfItems.Line;
			this.fullScreen = false;
		}

	}
}
