/*
 * Static state shared between windows: the image table, a tree-changed flag, source bitmaps with
 * matching packaged flags, and the string table's text and name.
 */
using System.Collections;
using System.Collections.Generic;

namespace GTOMP
{
    /// <summary>
    /// 画面デザイナ（メインウィンドウ）とFormPack・ダイアログが共有する状態
    /// </summary>
    internal static class Form1
    {
        /// <summary>
        /// imageTableの要素（[0]は開始アドレス(int)）
        /// </summary>
        internal class imagePackageTableItem
        {
            public string screenName;
            public string savedFileName;
            public string name;
            public int fmt;
            public int X;
            public int Y;
        }

        internal static bool treeChanged;
        internal static ArrayList imageTable = new ArrayList();
        internal static memSw memorySwitchDialog;
        /// <summary>
        /// Filled together with packaged by ChooseRomImage, one entry per file each, so index i in
        /// both lists refers to the same image.
        /// </summary>
        internal static ArrayList fromImageBmp = new ArrayList();
        internal static List<bool> packaged = new List<bool>();
        /// <summary>
        /// EditStringTable loads the file into this field before the editor opens and writes it
        /// back from this field after OK.
        /// </summary>
        internal static string stringTable = "";
        internal static string stringTableName = "";
    }
}
