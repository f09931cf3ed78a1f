/*
 * Serializable touch-switch item holding four bitmaps with their file paths and a value range that
 * defaults to Min 0, Max 100 and Step 1. Both constructors select custom-switch mode and set three
 * of the paths to empty strings.
 */
using System;
using System.Drawing;

namespace GTOMP
{
	[Serializable]
	class Slider : TPSwitchClass
	{

		internal Bitmap bmpAperture;
		internal Bitmap bmpSlip;
		internal Bitmap bmpNob;
		internal Bitmap bmpBezel;

		internal Slider()
		{
			itemType = typeOfItems.Slider;
			fullScreen = false;
			tpSwitchMode = switchMode.CustomSwitch;
			fullpathAperture = "";
			fullpathSlip = "";
			fullpathNob = "";
		}
		internal Slider(Point start, Point end)
		{
			this.X = start.X;
			this.Y = start.Y;
			this.W = end.X - start.X;
			this.H = end.Y - start.Y;

			itemType = typeOfItems.Slider;
			fullScreen = false;
			tpSwitchMode = switchMode.CustomSwitch;
			fullpathAperture = "";
			fullpathSlip = "";
			fullpathNob = "";
		}
		internal string fullpathBezel;
		internal string fullpathAperture;
		internal string fullpathSlip;
		internal string fullpathNob;

		internal int Min;
		internal int Max = 100;
		internal int Step = 1;

		/// <summary>
		/// Orientation follows the longer side. A square (W equal to H, e.g. 40 by 40) counts as
		/// horizontal, so exactly one of the two methods returns true.
		/// </summary>
		internal bool isVertical(){ return H > W;}
		internal bool isHorizontal() { return H <= W; }


	}
}
