/*
 * Defines the kinds of screen item and two serializable ScreenItemClass subclasses, a touch switch
 * and a user window, each built either with defaults or from two corner points. The point
 * constructors set X and Y from the start point and W and H as end minus start, so a start of
 * (10,20) and an end of (110,70) give a width of 100 and a height of 50.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace GTOMP
{
    internal enum typeOfItems
    {
        ImageBox,
        Box,
        Line,
        Touch,
        Slider,
        UserWindow,
        ImageFROM,
        TimerEvent,
        Label,
        /// <summary>
        /// ImageBox through Label take the values 0 to 8, while none is set apart at 20.
        /// </summary>
        none = 20
    }

    [Serializable()]
    internal class TPSwitchClass : ScreenItemClass
    {
        public enum MultiTouch
        {
            Single, Multi1, Multi2, Multi3, Multi4, Multi5, Multi6, Multi7, Multi8, Multi9, Multi10
        }
        /// <summary>
        /// Here none is simply last in the list, so it takes the value 3.
        /// </summary>
        public enum switchMode { Coordinate, SwitchMatrix, CustomSwitch, none}
        public switchMode tpSwitchMode;     //type of touch switch as Switch matrix or Coordinate or Switch
        public int switchMargine;   //what distance from border of switch counts as pressing
        public int channel;   //which touch panel I/O
        public string MultiTouchMode = "Single";  //how many finger allowed to push on TP
        /// <summary>
        /// Each instance allocates fixed 16 by 16 grids whose elements start out null until
        /// assigned.
        /// </summary>
        public ImageBox[,] onImageItem = new ImageBox[16, 16];   // showing what will be enabled when is pushed
        public ImageBox[,] offImageItem = new ImageBox[16, 16];
        
        /// <summary>
        /// Sets the same touch defaults as the point constructor but leaves position, size and
        /// fullScreen to the base class.
        /// </summary>
        public TPSwitchClass()
        {
            switchTransFactor = 128;
            tpSwitchMode = switchMode.CustomSwitch;
            switchMargine = 16;
            itemType = typeOfItems.Touch;
            channel = 0;

        }
        public TPSwitchClass(System.Drawing.Point start, System.Drawing.Point end)
        {

            X = start.X;
            Y = start.Y;
            W = end.X - start.X;
            H = end.Y - start.Y;
            // Only the point constructor clears fullScreen; the parameterless one leaves it at the
            // base class value.
            fullScreen = false;
            switchTransFactor = 128;
            tpSwitchMode = switchMode.CustomSwitch;
            switchMargine = 16;
            itemType = typeOfItems.Touch;
            channel = 0;
        }
    }
    [Serializable()]
    internal class UWin : ScreenItemClass
    {
        public byte number = 1;
        public int fontSize = 50;
        public bool BackThru;
        public String fontName;

        public UWin()
        {
            itemType = typeOfItems.UserWindow;
            fullScreen = false;
            Text = "";
            GPRAM = 6;

        }
        public UWin(System.Drawing.Point start, System.Drawing.Point end)
        {
            X = start.X;
            Y = start.Y;
            W = end.X - start.X;
            H = end.Y - start.Y;
            itemType = typeOfItems.UserWindow;
            fullScreen = false;
            Text = "";
            GPRAM = 6;
        }

    }

}
