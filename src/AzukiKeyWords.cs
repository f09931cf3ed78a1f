/*
 * Builds three sorted word lists in its constructor. The first holds instruction and directive
 * keywords together with comparison and assignment operators. The second holds macro and
 * memory-area names. The third holds control-code names, percent, dollar and if/else in three
 * casings. One scratch list is filled, sorted and copied into each public array in turn, so all
 * three are ready once construction ends and nothing in this class changes them afterwards.
 */
using System;

namespace GTOMP
{
    class AzukiKeyWords
    {
        /// <summary>
        /// Holds the first group, sorted. All three arrays are public and writable, so any holder
        /// of the object can replace or edit them.
        /// </summary>
        public string[] keywords;
        public string[] macrocodes;
        public string[] keywords2;
        public AzukiKeyWords()
        {
            // One list is reused for all three groups. ToArray copies its contents, so the Clear
            // calls that follow do not empty arrays already stored.
            System.Collections.Generic.List<string> word = new System.Collections.Generic.List<string>();

            word.Add("PRINT#");
            word.Add("PRINTR");
            word.Add("LET#");
            word.Add("LETR");
            word.Add("PUSH");
            word.Add("PULL");
            word.Add("CJMP#");
            word.Add("CJMPR");
            word.Add("JUMP");
            word.Add("CALL");
            word.Add("RETE");
            word.Add("EventEnable");
            word.Add("EventDisable");
            word.Add("TimerEvent");
            word.Add("TouchEvent");
            word.Add("PortEvent");
            word.Add("WAIT");
            word.Add("MD_0");
            word.Add("MD_1");
            word.Add("MemWidth1byte");
            word.Add("MemWidth2byte");
            word.Add("MemWidth4byte");
            word.Add("MemSegment");
            word.Add("VRamWrite#");
            word.Add("VRamWriteR");
            word.Add("VRamReadR");
            word.Add("BREAK");
            word.Add("RETS");
            word.Add("#RAM");
            word.Add("#PAINT");
            word.Add("#IMG");
            word.Add("#VAR");
            word.Add("#CNT");
            word.Add("#NOP2B");
            word.Add("#Motion");
            word.Add("#FROM2");
            word.Add("#ENUM");
            word.Add("#load");
            // Operators share the array with the instruction words; two-character forms such as <=
            // are separate entries from their one-character prefixes.
            word.Add("<=");
            word.Add(">=");
            word.Add("<");
            word.Add(">");
            word.Add("=");
            word.Add("!=");
            word.Add("+=");
            word.Add("-=");
            word.Add("*=");
            word.Add("/=");
            word.Add("%=");
            word.Add("|=");
            word.Add("&=");
            word.Add("^=");
            word.Add("++");
            word.Add("--");

            // Sort uses the default culture-aware string comparer, so any search over these arrays
            // that depends on their order must use the same comparison.
            word.Sort();
            this.keywords = word.ToArray();

            word.Clear();
            word.Add("#ASM");
            word.Add("CURSOR");
            word.Add("CURSOR_Head");
            word.Add("SHOW_FROM2");
            word.Add("SHOW_FROM2_Head");
            word.Add("SHOW_VRAM");
            word.Add("TOUCH_CTRL_MODE");
            word.Add("CUSTOMSW");
            word.Add("TOUCH_CHANNEL");
            word.Add("TOUCH_MODE");
            word.Add("COORDINATE");
            word.Add("MATRIXSW");
            word.Add("SlideUp");
            word.Add("SlideDown");
            word.Add("SlideLeft");
            word.Add("SlideRight");
            word.Add("FadeIn");
            word.Add("Random");
            word.Add("Select_CurrentWindow");
            word.Add("CharacterColor");
            word.Add("BackgroundColor");
            word.Add("OutlinefontSize");
            word.Add("BackgroundColor_ON");
            word.Add("BackgroundColor_OFF");
            word.Add("ReversDisplay");
            word.Add("WritemixtureMode");
            word.Add("ShadowBoarderingColor");
            // Both SelectCurrentWindow and Select_CurrentWindow appear in this group as separate
            // entries.
            word.Add("SelectCurrentWindow");
            word.Add("defineUserWindow");
            word.Add("MACRO");
            word.Add("VRAM");
            word.Add("GPRAM");
            word.Add("GPFROM");
            word.Add("FROM2");
            word.Add("GPFROM2");
            word.Add("IMAGERAM");
            word.Add("IMAGEFROM");
            word.Add("MEMSW");

            word.Sort();
            this.macrocodes = word.ToArray();

            word.Clear();
            word.Add("CLR");
            word.Add("BS");
            word.Add("HT");
            word.Add("LF");
            word.Add("HOM");
            word.Add("CR");
            word.Add("CAN");
            word.Add("RCLR");
            word.Add("ESC");
            word.Add("FS");
            word.Add("US");
            word.Add("%");
            word.Add("$");
            // Each casing of if and else is a separate entry, since the strings differ and nothing
            // here folds case.
            word.Add("if");
            word.Add("else");
            word.Add("IF");
            word.Add("ELSE");
            word.Add("If");
            word.Add("Else");
            word.Sort();
            this.keywords2 = word.ToArray();
        }
    }
}
