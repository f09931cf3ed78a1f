/*
 * Edits P-macro code in two views: the left editor holds object code as hex text and the right
 * editor holds mnemonic source. Assembling runs the right text through preprocessor (#define
 * substitution, logged in defineOffset) and PMacroAsm, then fills the hex view, pmacroCode and
 * objectSize; loading a binary file fills the same two fields, and buttonViewMnemonic_Click turns
 * the hex text back into mnemonics with generated labels, expanding PRINT# payloads through
 * parseCommand. The write, start and save handlers send pmacroCode, limited to objectSize bytes,
 * with framing commands to a serial port or a file, share the block choice from the PM_Option
 * dialog, and open a Terminal afterwards. The owner has to set CurrentLanguage before the form
 * loads and LNG before the port buttons are used. The remaining handlers provide find, auto-indent
 * and caret-position readouts in the two editors.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Sgry.Azuki;
using Sgry.Azuki.Highlighter;
using Sgry.Azuki.WinForms;
using RalreTix;
using QuaretiaUSBCOM;
using System.IO.Ports;

namespace GTOMP
{
    public partial class CodeViewer : Form
    {
        /// <summary>
        /// Object code currently held by the form. btnLoadBin_Click fills it with the macro body
        /// found in a file, and buttonASM_Click with a copy of the assembler output;
        /// buttonWritePMacro_Click and buttonSaveBin_Click send only its first objectSize bytes. It
        /// stays null until one of those two handlers succeeds, and both the write and the save
        /// handler refuse to run while it is null.
        /// </summary>
        internal byte[] pmacroCode = null;
        /// <summary>
        /// Number of bytes of pmacroCode that are sent or saved. It is set from the copied length
        /// when a file is loaded and from the assembler's return value after ASM; a value of zero
        /// makes the write and save handlers stop with a message.
        /// </summary>
        internal int objectSize = 0;
        /// <summary>
        /// Compared with "Japanese" only in CodeViewer_Load, so it has to be assigned before the
        /// form is first shown; any other value, null included, selects the English texts, and
        /// later changes do not relabel the buttons.
        /// </summary>
        internal string CurrentLanguage;
        /// <summary>
        /// Caption of labelMnemonic saved at load time after localisation; startFind and the search
        /// handlers overwrite that caption, and pressing Escape in the editor restores it from
        /// here.
        /// </summary>
        private string mnemonicLabel;
        /// <summary>
        /// Message texts assigned only in CodeViewer_Load, in the chosen language, and null before
        /// it runs. buttonWritePMacro_Click shows them; PMacroTooLarge is used as a prefix to which
        /// the size and the limit are appended.
        /// </summary>
        private string binaryIsNotAvilable;
        private string PMacroTooLarge;
        private string PMacroHasBeenWritten;
        /// <summary>
        /// Source of the port error texts pleaseSelectCommPort and failToOpenCommport shown by the
        /// write and start handlers. The form never creates it, so it has to be assigned from
        /// outside before those buttons are pressed.
        /// </summary>
        internal LanguageTranslate LNG;
        internal JaltaNex.GTModule GT;
        /// <summary>
        /// Option dialog created on first use by the write, start or save handler and then kept, so
        /// the radio button chosen for the block stays selected between those actions.
        /// </summary>
        private PM_Option pmo;
        /// <summary>
        /// Terminal window reused by openTerminal across writes and starts; a new one is built only
        /// when this is null or the window has been disposed.
        /// </summary>
        private Terminal term = null;
        /// <summary>
        /// Selection in the mnemonic editor captured at the start of buttonASM_Click. preprocessor
        /// moves each end by the length change of every substitution made before it, so the
        /// assembler receives positions in the expanded text rather than in the editor text.
        /// </summary>
        private int sourceSelStart;
        private int sourceSelEnd;
        /// <summary>
        /// One entry per #define substitution made by preprocessor: element 0 is the position in
        /// the expanded text where the replacement starts, element 1 is the replacement length
        /// minus the name length. buttonASM_Click makes a new list before each run, hands the same
        /// list to the assembler, and later uses it to map error ranges back onto the editor text.
        /// </summary>
        private List<int[]> defineOffset;
        /// <summary>
        /// Text searched for in the mnemonic editor. textBox1_TextChanged keeps it in step with the
        /// find box, and startFind seeds it from the editor selection when there is one.
        /// </summary>
        private string findCode = "";

        /// <summary>
        /// Width of the immediate values of LET# and CJMP# while disassembling: mem16 reads two
        /// bytes and mem32 four. Only an 'MD' instruction met during decoding switches it, and
        /// every disassembly run starts at mem16.
        /// </summary>
        private enum dataLengthMode
        {
            mem16 = 0,
            mem32 = 1,
        }

        private enum memAccessLen
        {
            byte1 = 0,
            byte2 = 1,
            byte4 = 2,
        }

        /// <summary>
        /// Internal, so only code in the same assembly creates the form. The editors are docked to
        /// Fill after InitializeComponent so they take the whole of their panels instead of the
        /// fixed size and location given to them there.
        /// </summary>
        internal CodeViewer()
        {
            InitializeComponent();
            azukiControl1.Dock = DockStyle.Fill;
            azukiControl2.Dock = DockStyle.Fill;
        }
        /// <summary>
        /// Appends a readable listing of a display command byte stream, the payload of a PRINT#
        /// instruction, to sb, every output item prefixed with intend spaces. It walks the bytes
        /// once with s as the cursor: ESC, 0x1C and US start commands whose parameter bytes are
        /// consumed as they are printed, and any other byte is listed as text. Multi-byte numbers
        /// are little-endian, so bytes 10 00 20 00 read as 16 and 32. Reading past the end throws
        /// IndexOutOfRangeException, which is swallowed, so a truncated command ends the listing
        /// with whatever was already appended.
        /// </summary>
        private void parseCommand(ref StringBuilder sb,byte[] SourceCode,int intend)
        {
            int s, x, y;
            int i;
            int cnt;
            // Every loop pass starts by appending this padding, including the pass for each byte
            // shown in text mode, so consecutive text bytes appear on one line separated by the
            // indent.
            string paddinStr = new string(' ', intend);
            // True while consecutive non-command bytes are being listed on one "text:" line. A
            // command byte first closes that line with a break and resets the flag, and no line
            // break is added after a text byte.
            bool textMode = false;

            try
            {
                s = 0;
                while (s < SourceCode.Length)
                {
                    sb.Append(paddinStr);
                    // The first byte picks the family: 0x1B, 0x1C and 0x1F introduce commands and
                    // move s past themselves before reading the selector; every other value falls
                    // to the default branch and is treated as text or a control character.
                    switch (SourceCode[s])
                    {
                        // ESC commands: after the introducer, the next byte selects the command,
                        // and each case steps s over that command's fixed number of parameter
                        // bytes without printing their values.
                        case 0x1b:     //ESC
                            s++;
                            if (textMode)
                            {
                                sb.Append ("\r\n" + paddinStr);
                                textMode = false;
                            }

                            switch (SourceCode[s++])
                            {
                                case 0x25:  // ESC %	Set Download Character Code	
                                    s++;
                                    sb.Append("ダウンロードキャラクタ指定, ");
                                    break;
                                case 0x26:  // ESC & 	Define Downloaded Character	
                                    // Only three parameter bytes are stepped over here; whatever
                                    // follows them is read as the next command or text byte.
                                    s += 3;
                                    sb.Append("ダウンロートキャラクタ定義　データ計算未完成, ");
                                    break;
                                case 0x3F:  // ESC ?
                                    s += 2;
                                    sb.Append("ダウンロードキャラクタ抹消, ");
                                    break;
                                case 0x40:  // ESC @	
                                    sb.Append("イニシャライズ, ");
                                    break;
                                case 0x52:  // ESC R
                                    sb.Append("国際文字セット, ");
                                    s++;
                                    break;
                                case 0x74:  // ESC t
                                    sb.Append("キャラクタコード指定, ");
                                    s++;
                                    break;
                                default:
                                    sb.Append("unknown code.");
                                    break;
                            }
                            break;

                        // The bytes after 0x1C are compared one by one with the fixed sequence
                        // given in the inline comments, and text is written only when every byte
                        // matches. Each comparison consumes its byte with s++, so on a mismatch
                        // the bytes up to and including the first different one are consumed
                        // silently and parsing resumes after it.
                        case 0x1c:  // IPSR
                            s++;
                            if (textMode)
                            {
                                sb.Append("\r\n" + paddinStr);
                                textMode = false;
                            }
                            if (SourceCode[s++] == 0x7c)  // |
                            {
                                if (SourceCode[s++] == 0x4D)   // M
                                {
                                    if (SourceCode[s++] == 0xD0)    // Đ
                                    {
                                        if (SourceCode[s++] == 0x4D)       // MEMODEIN
                                        {
                                            if (SourceCode[s++] == 0x45)
                                            {
                                                if (SourceCode[s++] == 0x4D)
                                                {
                                                    if (SourceCode[s++] == 0x4F)
                                                    {
                                                        if (SourceCode[s++] == 0x44)
                                                        {
                                                            if (SourceCode[s++] == 0x45)
                                                            {
                                                                if (SourceCode[s++] == 0x49)
                                                                {
                                                                    if (SourceCode[s++] == 0x4E)
                                                                    {
                                                                        sb.Append("メモリ書き換えモード, ");
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            break;

                        // US commands: the byte after 0x1F selects the command. Besides the
                        // control codes listed first, this switch also holds the '(' group (0x28)
                        // and the single-byte selectors 0x3A to 0x77 further down, all of which
                        // read their parameters directly after the selector byte.
                        case 0x1f:     //US
                            s++;
                            if (textMode)
                            {
                                sb.Append("\r\n" + paddinStr);
                                textMode = false;
                            }
                            switch (SourceCode[s++])
                            {
                                case 0x01: // US SOH		Set Overwrite mode
                                    sb.Append("オーバーライトモード指定, ");
                                    break;
                                case 0x02: // US STX		Set Vertical scroll mode
                                    sb.Append("縦スクロールモード指定, ");
                                    break;
                                case 0x03: // US ETX		Set Horizonatal scroll mode
                                    sb.Append("横スクロールモード指定, ");
                                    break;
                                case 0x05: // US ENQ		Set Vertical scroll mode and scroll on
                                    sb.Append("縦スクロールモード/スクロールＯＮ指定, ");
                                    break;
                                case 0x24: // US $			Move Coursor to XY
                                    // Two little-endian 16-bit values. C# evaluates operands left
                                    // to right, so in each pair the low byte is read first and
                                    // then the high byte; bytes 40 01 08 00 print as "#ASM CURSOR
                                    // 320, 8".
                                    sb.Append("#ASM CURSOR ").Append((SourceCode[s++] + (SourceCode[s++] << 8))).Append(", ").Append((SourceCode[s++] + (SourceCode[s++] << 8))).Append("");
                                    break;
                                // The '(' group: the next byte is a group letter (97, 80, 100,
                                // 101, 102, 103, 105, 112 or 119 below) and the byte after it
                                // selects the function within that group, so every function here
                                // has at least two selector bytes before its parameters.
                                case 0x28: // US (			
                                    cnt = SourceCode[s++];
                                    switch (cnt)
                                    {
                                        case 97: // 'a'		Command for timer control, blinking.
                                            cnt = SourceCode[s++];
                                            switch (cnt)
                                            {
                                                case 1: // 1			Waiting Time, 0.47s/Unit
                                                    // The parameter is printed as the raw unit count
                                                    // followed by the unit, so a value of 10 is shown as
                                                    // "10 x 0.47 Sec." and is not converted into
                                                    // seconds.
                                                    sb.Append("#ASM WAIT ").Append(SourceCode[s++]).Append(" x 0.47 Sec.");
                                                    break;
                                                case 2: // 2			Waiting Time, 16mS/Unit
                                                    sb.Append("#ASM WAIT ").Append(SourceCode[s++]).Append(" x 16mS");
                                                    break;
                                                case 17: // &h11		Blink data t1, t2 and action 
                                                    sb.Append("Blink ");
                                                    cnt = SourceCode[s++];
                                                    switch (cnt)
                                                    {
                                                        case 0: // Normal Pattern
                                                            sb.Append("Normal_Pattern, ");
                                                            break;
                                                        case 1: // Inverse Pattern
                                                            sb.Append("Inverse_Pattern, ");
                                                            break;
                                                        case 2: // reserved
                                                            sb.Append("Reserved, ");
                                                            break;
                                                        default:
                                                            sb.Append("undefined Pattern, ");
                                                            break;
                                                    }
                                                    // After the pattern byte come three single-byte
                                                    // values printed in order as t1, t2 and the repeat
                                                    // count, so this function takes four parameter bytes
                                                    // in all.
                                                    sb.Append("t1 = ").Append(SourceCode[s++]).Append(", t2 = ").Append(SourceCode[s++]).Append(", Repeat = ").Append(SourceCode[s++]);
                                                    break;
                                                case 64: // &h40	// display ON/OFF
                                                    cnt = SourceCode[s++];
                                                    switch (cnt)
                                                    {
                                                        case 0: //off
                                                            sb.Append("Display Power turn off ");
                                                            break;
                                                        case 1: // on
                                                            sb.Append("Display Power turn on ");
                                                            break;
                                                        default:
                                                            sb.Append("Display Power control not defined code ");
                                                            break;
                                                    }
                                                    break;

                                                case 160: //&hA0	// Scroll
                                                    // Three little-endian 16-bit values, printed as the
                                                    // two size values and the repeat count, followed by
                                                    // a one-byte speed: seven parameter bytes after the
                                                    // function byte.
                                                    sb.Append("Scroll_Action size = (").Append( SourceCode[s++]+(SourceCode[s++]<<8) ).Append(", ").Append (SourceCode[s++] + (SourceCode[s++] << 8)).Append(", Repeat = ").Append(SourceCode[s++] + (SourceCode[s++] << 8)).Append (", Speed = ").Append (SourceCode[s++]);
                                                    break;
                                                case 162: //&hA2	// Curtain
                                                    sb.Append("Curtain_Action Direction =");
                                                    cnt = SourceCode[s++];
                                                    switch (cnt)
                                                    {
                                                        case 0: // &h00 =left to right
                                                            sb.Append("Left to Rght, Speed = ");
                                                            break;
                                                        case 1: // &h01 -righ to left
                                                            sb.Append("Right to Left, Speed = ");
                                                            break;
                                                        case 2: // &h02 - center to L & R
                                                            sb.Append("Center to L&R, Speed = ");
                                                            break;
                                                        case 3: // &h03 - L & R to centre
                                                            sb.Append("L&R to Center, Speed = ");
                                                            break;
                                                        default:
                                                            sb.Append("Undefined, Speed = ");
                                                            break;
                                                    }
                                                    // The speed byte is followed by three colour bytes
                                                    // printed in decimal, so the curtain function takes
                                                    // five parameter bytes after the direction byte.
                                                    sb.Append(SourceCode[s++]).Append("Colour = (").Append(SourceCode[s++]).Append(", ").Append(SourceCode[s++]).Append(", ").Append(SourceCode[s++]).Append(") ");
                                                    break;
                                                case 163: //&hA3	// 湧き出し
                                                    sb.Append("湧き出し_Action Direction =");
                                                    cnt = SourceCode[s++];
                                                    switch (cnt)
                                                    {
                                                        case 0: // &h00 =left to right
                                                            sb.Append("Left to Rght, Speed = ");
                                                            break;
                                                        case 1: // &h01 -righ to left
                                                            sb.Append("Right to Left, Speed = ");
                                                            break;
                                                        case 2: // &h02 - center to L & R
                                                            sb.Append("Center to L&R, Speed = ");
                                                            break;
                                                        case 3: // &h03 - L & R to centre
                                                            sb.Append("L&R to Center, Speed = ");
                                                            break;
                                                        default:
                                                            sb.Append("Undefined, Speed = ");
                                                            break;
                                                    }
                                                    // A speed byte followed by two little-endian 16-bit
                                                    // address values: five bytes after the direction
                                                    // byte.
                                                    sb.Append(SourceCode[s++]).Append("Address = (").Append(SourceCode[s++] + (SourceCode[s++] << 8)).Append(", ").Append(SourceCode[s++] + (SourceCode[s++] << 8)).Append(") ");
                                                    break;
                                                case 164: //&hA4	// ランダム
                                                    sb.Append("ランダム_Action Pattern =");
                                                    cnt = SourceCode[s++];
                                                    switch (cnt)
                                                    {
                                                        case 0: // &h00 
                                                            sb.Append("0, Speed = ");
                                                            break;
                                                        case 1: // &h01 
                                                            sb.Append("1, Speed = ");
                                                            break;
                                                        case 2: // &h02 
                                                            sb.Append("2, Speed = ");
                                                            break;
                                                        default:
                                                            sb.Append("Undefined, Speed = ");
                                                            break;
                                                    }
                                                    sb.Append(SourceCode[s++]).Append("Address = (").Append(SourceCode[s++] + (SourceCode[s++] << 8)).Append(", ").Append(SourceCode[s++] + (SourceCode[s++] << 8)).Append(") ");
                                                    break;
                                                case 165: //&hA5	// フェードイン
                                                    // One speed byte and two little-endian 16-bit
                                                    // address values, five parameter bytes; fade-out
                                                    // below takes only the speed byte.
                                                    sb.Append("フェードイン_Action Speed =").Append(SourceCode[s++]).Append("Address = (").Append(SourceCode[s++] + (SourceCode[s++] << 8)).Append(", ").Append(SourceCode[s++] + (SourceCode[s++] << 8)).Append(") ");
                                                    break;
                                                case 166: //&hA6	// フェードアウト
                                                    sb.Append("フェードアウト_Action Speed =");
                                                    sb.Append(SourceCode[s++]);
                                                    break;

                                                default:
                                                    sb.Append("未定義アクション");
                                                    break;
                                            }
                                            break;

                                        // Touch group: the function byte picks the mode setting
                                        // (1), the control mode (16), transmission on/off (32) or
                                        // the channel (33); each reads its own parameters below.
                                        case 80:    // 'P' タッチ
                                            cnt = SourceCode[s++];
                                            switch (cnt)
                                            {
                                                // The mode byte is mapped to Single or Multi_1 to
                                                // Multi_10; any other value prints "unknown" and no
                                                // further byte is read.
                                                case 1: // モード切替
                                                    sb.Append("タッチモード設定　");
                                                    cnt = SourceCode[s++];
                                                    switch (cnt)
                                                    {
                                                        case 0:
                                                            sb.Append("Single ");
                                                            break;
                                                        case 1:
                                                            sb.Append("Multi_1  ");
                                                            break;
                                                        case 2:
                                                            sb.Append("Multi_2  ");
                                                            break;
                                                        case 3:
                                                            sb.Append("Multi_3  ");
                                                            break;
                                                        case 4:
                                                            sb.Append("Multi_4  ");
                                                            break;
                                                        case 5:
                                                            sb.Append("Multi_5  ");
                                                            break;
                                                        case 6:
                                                            sb.Append("Multi_6  ");
                                                            break;
                                                        case 7:
                                                            sb.Append("Multi_7  ");
                                                            break;
                                                        case 8:
                                                            sb.Append("Multi_8  ");
                                                            break;
                                                        case 9:
                                                            sb.Append("Multi_9  ");
                                                            break;
                                                        case 10:
                                                            sb.Append("Multi_10 ");
                                                            break;
                                                        default:
                                                            sb.Append("unknown ");
                                                            break;
                                                    }
                                                    break;
                                                case 16:
                                                    // Reads one byte printed right after the name, then
                                                    // a type byte: 0 takes nothing more, 1 takes four
                                                    // single bytes, and 2 takes a count followed by that
                                                    // many groups of four little-endian 16-bit values,
                                                    // each group printed on its own indented line.
                                                    sb.Append (" TOUCH_CTRL_MODE ").Append (SourceCode[s++]);
                                                    cnt = SourceCode[s++];
                                                    switch (cnt)
                                                    {
                                                        case 0:
                                                            sb.Append(" COORDINATE");
                                                            break;
                                                        case 1:
                                                            sb.Append(" MATRIXSW,").Append(SourceCode[s++]).Append(",").Append(SourceCode[s++]).Append(",").Append(SourceCode[s++]).Append(",").Append(SourceCode[s++]);
                                                            break;
                                                        case 2:
                                                            sb.Append(" CUSTOMSW "). Append(cnt = SourceCode[s++]).Append(",\r\n");
                                                            for (int m = 0; m < cnt; m ++)
                                                            {
                                                                sb.Append("        ").Append(SourceCode[s++] + (SourceCode[s++] << 8)).Append(",").Append(SourceCode[s++] + (SourceCode[s++] << 8)).Append(",").Append(SourceCode[s++] + (SourceCode[s++] << 8)).Append(",").Append(SourceCode[s++] + (SourceCode[s++] << 8)).Append("\r\n");
                                                            }
                                                            // After the printed groups, the byte now under s is
                                                            // taken as a further count of 8-byte groups that are
                                                            // stepped over unprinted, and s++ then passes that
                                                            // count byte itself; a value of 2 moves s forward by
                                                            // 17 bytes.
                                                            s += (SourceCode[s]*8);
                                                            s++;
                                                            break;
                                                        default:
                                                            sb.Append("Undefined Code");
                                                            break;
                                                    }
                                                    break;
                                                case 32:
                                                    sb.Append(" Touch Panel Data Transmit ON/OFF = ").Append(SourceCode[s++]);
                                                    break;
                                                case 33:
                                                    sb.Append(" Touch Panel Channel Select = ").Append(SourceCode[s++]);
                                                    break;
                                                default:
                                                    sb.Append("未定義アクション");
                                                    break;
                                            }
                                            break;
                                        case 100: // 'd'
                                            cnt = SourceCode[s++];
                                            switch (cnt)
                                            {
                                                case 16:
                                                    // The pen byte is printed in hex, then X and Y as
                                                    // little-endian 16-bit values, five parameter bytes
                                                    // in all.
                                                    sb.Append("Set_Pixcel pen = ").Append((SourceCode[s++]).ToString("X2")).Append(", X = ").Append(SourceCode[s++] + (SourceCode[s++] << 8)).Append(", Y = ").Append(SourceCode[s++] + (SourceCode[s++] << 8));
                                                    break;
                                                case 17:
                                                    // A mode byte, a pen byte and then two corner points
                                                    // as four little-endian 16-bit values, ten parameter
                                                    // bytes after the function byte.
                                                    sb.Append("Draw_LineBox ");
                                                    cnt = SourceCode[s++];
                                                    switch (cnt)
                                                    {
                                                        case 0:
                                                            sb.Append("mode = Line, ");
                                                            break;
                                                        case 1:
                                                            sb.Append("mode = Box, ");
                                                            break;
                                                        case 2:
                                                            sb.Append("mode = Box(Fill), ");
                                                            break;
                                                        default:
                                                            sb.Append("mode = unknown, ");
                                                            break;
                                                    }
                                                    cnt = SourceCode[s++];
                                                    switch (cnt)
                                                    {
                                                        case 0:
                                                            sb.Append("pen = BackgroundColor, ");
                                                            break;
                                                        case 1:
                                                            sb.Append("pen = CharacterColour, ");
                                                            break;
                                                        default:
                                                            sb.Append("pen = unknown, ");
                                                            break;
                                                    }
                                                    sb.Append("X1 = ").Append(SourceCode[s++] + (SourceCode[s++] << 8)).Append(", Y1 = ").Append(SourceCode[s++] + (SourceCode[s++] << 8)).Append(", X2 = ").Append(SourceCode[s++] + (SourceCode[s++] << 8)).Append(", Y2 = ").Append(SourceCode[s++] + (SourceCode[s++] << 8));
                                                    break;
                                                default:
                                                    sb.Append("unknown code.");
                                                    break;
                                            }
                                            break;
                                        case 101: // 'e'
                                            // User-setting functions. The codes in the first case
                                            // list are accepted but print nothing and read no
                                            // parameter bytes here, so anything following them is
                                            // read as the next item.
                                            cnt = SourceCode[s++];
                                            {
                                                switch (cnt)
                                                {
                                                    case 0x13:
                                                    case 0x15:
                                                    case 0x18:
                                                    case 0x19:
                                                    case 0x1C:
                                                    case 0x21:
                                                    case 0x28:
                                                    case 0x40:
                                                        break;
                                                    case 0x01:	/* Enter User Mode */
                                                        // Entering and leaving user mode are recognised only
                                                        // when the exact letters compared below follow; a
                                                        // different byte prints "Undefined Code." after
                                                        // consuming the compared bytes up to and including
                                                        // that byte.
                                                        if (SourceCode[s++] == 0x49)// 'I'
                                                        {
                                                            if (SourceCode[s++] == 0x4E)	// 'N'
                                                            {
                                                                sb.Append("User Setting Mode IN ");
                                                            }
                                                            else
                                                            {
                                                                sb.Append("Undefined Code.");
                                                            }
                                                        }
                                                        else
                                                        {
                                                            sb.Append("Undefined Code.");
                                                        }
                                                        break;
                                                    case 0x02:	/* Exit User Mode */
                                                        if (SourceCode[s++] == 0x4F)// 'O'
                                                        {
                                                            if (SourceCode[s++] == 0x55)	// 'U'
                                                            {
                                                                if (SourceCode[s++] == 0x54)	// 'T'
                                                                {
                                                                    sb.Append("User Setting Mode OUT ");
                                                                }
                                                                else
                                                                {
                                                                    sb.Append("Undefined Code.");
                                                                }
                                                            }
                                                            else
                                                            {
                                                                sb.Append("Undefined Code.");
                                                            }
                                                        }
                                                        else
                                                        {
                                                            sb.Append("Undefined Code.");
                                                        }

                                                        break;
                                                    case 0x03:	/* Set Memory Switch all-MSB */
                                                        // A first byte of 0 to 63 is a single switch number
                                                        // followed by its value; 0xFF is followed by a count
                                                        // and then that many number/value pairs, so FF 02 05
                                                        // 01 06 00 prints SW5 = &h01 and SW6 = &h00. The
                                                        // pre-increments leave s on the last byte read, and
                                                        // the s++ after the branches steps past it; any
                                                        // other first byte is consumed with no output.
                                                        if ((SourceCode[s]) <= 63)
                                                        {
                                                            sb.Append("set Memory SW(").Append (SourceCode[s]) .Append( ") = ").Append (SourceCode[++s] ).Append( "");
                                                        }
                                                        else if (SourceCode[s] == 0xff)
                                                        {
                                                            cnt = SourceCode[++s];
                                                            sb.Append("set Memory SW ");
                                                            for (i = 0; i < cnt; i++)
                                                            {
                                                                sb.Append("SW").Append(SourceCode[++s]).Append(" = &h").Append (SourceCode[++s].ToString("X2")).Append(", ");

                                                            }
                                                            sb.Append("}");
                                                        }
                                                        s++;
                                                        break;

                                                    case 0x04:	/* Memory Switch Send */
                                                        // The first byte chooses the form: up to 63 is
                                                        // followed by one switch number; 255 is followed by
                                                        // a length and a start number, printed as the range
                                                        // from start to start + length - 1, so length 4 from
                                                        // 10 prints SW10 to SW13; other values print a
                                                        // message and read nothing more.
                                                        cnt = SourceCode[s++];
                                                        if (cnt <= 63)
                                                        {
                                                            sb.Append("Memory Switch Send: Memory SW").Append (SourceCode[s++]).Append(" ");
                                                        }
                                                        else if (cnt==255)
                                                        {
                                                            // i is reused here for the length, it is not a loop
                                                            // counter in this branch.
                                                            i=SourceCode [s++]; //length
                                                            int x1 = SourceCode[s++];	// start address
                                                            sb.Append("Memory Switch Send: Memory SW").Append (x1).Append(" to SW").Append (x1+i-1).Append( " ");
                                                        }
                                                        else
                                                        {
                                                            sb.Append("Memory Switch Send. unknown parameter. ");
                                                        }
                                                        break;
                                                    case 0x10:	/* Set FROM image data */
                                                        // Two little-endian 24-bit values, address and then
                                                        // size. The size is then used to move s over the
                                                        // image data unprinted, so size bytes 00 10 00 skip
                                                        // 4096 bytes.
                                                        x = SourceCode[s++] + (SourceCode[s++] << 8) + (SourceCode[s++] << 16);
                                                        y = SourceCode[s++] + (SourceCode[s++] << 8) + (SourceCode[s++] << 16);

                                                        sb.Append("FROM Image Definition address = &h").Append(x.ToString("X6")).Append(" Size = &h").Append(y.ToString("X6"));
                                                        s += y;
                                                        break;
                                                    case 0x11:	/* Save Downloaded character font table */
                                                        sb.Append("Save Downloded Character Font Table = ").Append(SourceCode[s++]);
                                                        break;
                                                    case 0x12:	/* Begin Macro Loader */ 
                                                        // Macro number, 16-bit length and two timing bytes
                                                        // are printed, and the macro body of that length is
                                                        // then stepped over instead of being decoded.
                                                        cnt = SourceCode[s++];
                                                        y = SourceCode[s++] + (SourceCode[s++] << 8);
                                                        sb.Append("FROM Macro Definition Number = ").Append(cnt).Append(", Length = ").Append(y).Append(", t1 = ").Append(SourceCode[s++]).Append(", t2 = ").Append(SourceCode[s++]);
                                                        s += y;
                                                        break;
                                                    default:
                                                        sb.Append("Undefined Code ");
                                                        break;

                                                }
                                            }
                                            break;
                                        case 102: // 'f'
                                            {
                                                cnt = SourceCode[s++];
                                                // Image group. The codes in the first case list
                                                // print nothing and read no parameters here; 0x10
                                                // shows a stored image and 17 a bitmap sent inline.
                                                switch (cnt)
                                                {
                                                    case 0x01:
                                                    case 0x20:
                                                    case 0x21:
                                                        break;
                                                    case 0x10:  /* Dispaly FRAM Bit Image */
                                                        sb.Append("#ASM SHOW_");
                                                        int memtype;

                                                        // Memory selector: 0, 1 and 2 set memtype to -1 so
                                                        // the address is printed alone in four hex digits;
                                                        // 16 to 31 put (selector - 16) into the top byte of
                                                        // a 32-bit address, so selector 17 with address
                                                        // 0x001234 prints 01001234; an unknown selector is
                                                        // added to the address as it is.
                                                        cnt = SourceCode[s++];
                                                        switch (cnt)
                                                        {
                                                            case 0: sb.Append("IMAGERAM "); memtype = -1; break;
                                                            case 1: memtype = -1; sb.Append("FROM1     "); break;
                                                            case 2: memtype = -1; sb.Append("VRAM "); break;
                                                            case 16: memtype = 0; sb.Append("FROM2 "); break;
                                                            case 17: memtype = 0x01000000; sb.Append("FROM2 "); break;
                                                            case 18: memtype = 0x02000000; sb.Append("FROM2 "); break;
                                                            case 19: memtype = 0x03000000; sb.Append("FROM2 "); break;
                                                            case 20: memtype = 0x04000000; sb.Append("FROM2 "); break;
                                                            case 21: memtype = 0x05000000; sb.Append("FROM2 "); break;
                                                            case 22: memtype = 0x06000000; sb.Append("FROM2 "); break;
                                                            case 23: memtype = 0x07000000; sb.Append("FROM2 "); break;
                                                            case 24: memtype = 0x08000000; sb.Append("FROM2 "); break;
                                                            case 25: memtype = 0x09000000; sb.Append("FROM2 "); break;
                                                            case 26: memtype = 0x0A000000; sb.Append("FROM2 "); break;
                                                            case 27: memtype = 0x0B000000; sb.Append("FROM2 "); break;
                                                            case 28: memtype = 0x0C000000; sb.Append("FROM2 "); break;
                                                            case 29: memtype = 0x0D000000; sb.Append("FROM2 "); break;
                                                            case 30: memtype = 0x0E000000; sb.Append("FROM2 "); break;
                                                            case 31: memtype = 0x0F000000; sb.Append("FROM2 "); break;
                                                            default:
                                                                memtype = cnt;
                                                                sb.Append("unknown code.");
                                                                break;
                                                        }

                                                        // A 24-bit little-endian address and a 16-bit size;
                                                        // after them come two 16-bit values printed in
                                                        // decimal and a final byte printed in hex, fourteen
                                                        // bytes after the selector byte counting the
                                                        // selector.
                                                        x = SourceCode[s++] + (SourceCode[s++] << 8) + (SourceCode[s++] << 16);
                                                        y = SourceCode[s++] + (SourceCode[s++] << 8);

                                                        if (memtype >= 0)
                                                        {
                                                            sb.Append((memtype+x).ToString("X8"));
                                                        }
                                                        else
                                                        {
                                                            sb.Append(x.ToString("X4"));
                                                        }

                                                        sb.Append("h,").Append(y.ToString("X4")).Append("h,").Append( SourceCode[s++] + (SourceCode[s++] << 8)).Append(", ").Append(SourceCode[s++] + (SourceCode[s++] << 8)).Append(", ").Append(SourceCode[s++].ToString("X2")).Append("h");
                                                        break;
                                                    case 17:	/* Realtime Bit Image Display */
                                                        // Width and height as 16-bit values and a format
                                                        // byte. For the known colour formats s jumps over
                                                        // the pixel data, width x height times the bytes per
                                                        // pixel used here for each format (1, 1, 2, 2, 3),
                                                        // so format 0x90 with 10 x 4 skips 80 bytes; 0xF0
                                                        // and unknown formats skip nothing.
                                                        sb.Append("Realtime Bitimage Display Size = (").Append(x = (SourceCode[s++] + (SourceCode[s++] << 8))).Append(", ").Append (y=(SourceCode[s++] + (SourceCode[s++] << 8))).Append( ") Format = ").Append( (cnt = SourceCode[s++]).ToString("X2"));

                                                        switch (cnt)
                                                        {
                                                            case 0x81:
                                                                sb.Append (": mono colour ");
                                                                s += (y*x);
                                                                break;
                                                            case 0x86:
                                                                sb.Append (": 6 bit colour ");
                                                                s += (y*x);
                                                                break;
                                                            case 0x8c:
                                                                sb.Append (": 12 bit colour ");
                                                                s += (y*x*2);
                                                                break;
                                                            case 0x90:
                                                                s += (y*x*2);
                                                                sb.Append (": 16 bit colour ");
                                                                break;
                                                            case 0x98:
                                                                s += (y*x*3);
                                                                sb.Append (": 24 bit colour ");
                                                                break;
                                                            case 0xF0:
                                                                sb.Append ("BMP format is not ready for this tool.");
                                                                break;
                                                            default:
                                                                sb.Append ("unknown code.");
                                                                break;
                                                        }
                                                        break;
                                                    default:
                                                        sb.Append("Undefined code");
                                                        break;
                                                }
                                            }
                                            break;
                                        case 103: // 'g'
                                            // Font group. Most functions take one byte parameter;
                                            // 0x06 takes four 16-bit values, 0x07 two
                                            // little-endian 32-bit values printed in hex, the
                                            // colour functions three bytes and 0x40 two; the codes
                                            // in the first list print nothing and read nothing.
                                            cnt = SourceCode[s++];
                                            switch (cnt)
                                            {
                                                case 0x10:
                                                case 0x11:
                                                case 0x14:
                                                case 0x15:
                                                    break;
                                                case 0x01:	/* Font Size*/
                                                    sb.Append("フォントサイズ選択").Append(SourceCode[s++]);
                                                    break;
                                                case 0x02:  /* Double Byte Mode */
                                                    sb.Append("2バイトキャラクターモード指定、解除").Append(SourceCode[s++]);
                                                    break;
                                                case 0x03:
                                                    sb.Append("2バイトキャラクタタイプ選択").Append(SourceCode[s++]);
                                                    break;
                                                case 0x04:	/* Double Byte Size */
                                                    sb.Append("2バイトキャラク幅選択").Append(SourceCode[s++]);
                                                    break;
                                                case 0x05:
                                                    sb.Append("FROM拡張フォント選択").Append(SourceCode[s++]);
                                                    break;

                                                case 0x06:	/* Set Outline Font Size */
                                                    sb.Append("アウトラインフォントサイズ指定 = ").Append(SourceCode[s++] + (SourceCode[s++] << 8)).Append(", ").Append(SourceCode[s++] + (SourceCode[s++] << 8)).Append(", ").Append(SourceCode[s++] + (SourceCode[s++] << 8)).Append(", ").Append(SourceCode[s++] + (SourceCode[s++] << 8));
                                                    break;
                                                case 0x07:	/* Add Font Data */
                                                    // Each 32-bit value is built from four bytes, lowest
                                                    // first. The result is an int, so a top byte of 0x80
                                                    // or more makes it negative, and ToString("X") then
                                                    // prints its two's-complement form, still eight hex
                                                    // digits.
                                                    sb.Append("ユーザーフォントファイルアドレスとサイズ指定　add = ").Append((SourceCode[s++] + (SourceCode[s++] << 8) + (SourceCode[s++] << 16) + (SourceCode[s++] << 24)).ToString("X")).Append(", size = ").Append((SourceCode[s++] + (SourceCode[s++] << 8) + (SourceCode[s++] << 16) + (SourceCode[s++] << 24)).ToString("X"));
                                                    break;
                                                case 0x08:	
                                                    sb.Append("アウトラインフォントタイプ選択　&h").Append(SourceCode[s++].ToString ("X2"));
                                                    break;
                                                case 0x40:	/* expand char */
                                                    sb.Append("キャラクタ拡大表示指定　X,Y = ").Append(SourceCode[s++].ToString ("X2")).Append(", ").Append(SourceCode[s++].ToString ("X2"));
                                                    break;
                                                case 0x41:	/* font bold */
                                                    sb.Append("キャラクタボールド表示指定　").Append(SourceCode[s++].ToString ("X2"));
                                                    break;
                                                case 0x50:	/* Font Colour */
                                                    sb.Append("文字色指定　R,G,B = ").Append(SourceCode[s++].ToString ("X2")).Append(", ").Append(SourceCode[s++].ToString ("X2")).Append(", ").Append(SourceCode[s++].ToString ("X2"));
                                                    break;
                                                case 0x51:	/* Back Colour */
                                                    sb.Append("背景色指定　R,G,B = ").Append(SourceCode[s++].ToString ("X2")).Append(", ").Append(SourceCode[s++].ToString ("X2")).Append(", ").Append(SourceCode[s++].ToString ("X2"));
                                                    break;
                                                case 0x52:	/* Edge Colour */
                                                    sb.Append("影&アウトライン色指定　R,G,B = &h").Append(SourceCode[s++].ToString ("X2")).Append(", &h").Append(SourceCode[s++].ToString ("X2")).Append(", &h").Append(SourceCode[s++].ToString ("X2"));
                                                    break;
                                                case 0x58:	/* Reverse */
                                                    sb.Append("背景表示ＯＮ／ＯＦＦ　&h").Append(SourceCode[s++].ToString("X2"));
                                                    break;
                                                case 0x0f:
                                                    sb.Append("2Byteキャラクタタイプ選択　&h").Append(SourceCode[s++].ToString("X2"));
                                                    break;
                                                default:
                                                    sb.Append("unknown code.");
                                                    break;

                                            }
                                            break;
                                        case 105: // 'i'	/* input commands */
                                            // Input commands take no parameters here; only a
                                            // separator is written after the selector byte.
                                            sb.Append(", ");
                                            break;
                                        // 'po' Port out command
                                        case 112:
                                            // Port group: functions 1 and 16 read two bytes
                                            // printed in hex, 32 reads one; any other function
                                            // prints a message and reads nothing more.
                                            cnt = SourceCode[s++];
                                            switch (cnt)
                                            {
                                                case 1:     // I/O Port access
                                                    sb.Append ("Port I/O &h").Append (SourceCode[s++].ToString ("X2")).Append (", &h").Append(SourceCode[s++].ToString ("X2"));
                                                    break;
                                                case 16:     // Port OUT
                                                    sb.Append ("Port OUT &h").Append (SourceCode[s++].ToString ("X2")).Append (", &h").Append(SourceCode[s++].ToString ("X2"));
                                                    break;
                                                case 32:     // Port IN
                                                    sb.Append ("Port IN &h").Append (SourceCode[s++].ToString ("X2"));
                                                    break;
                                                default:
                                                    sb.Append("unknown code.");
                                                    break;

                                            }

                                            break;
                                        // 'w' screen control code
                                        case 119:
                                            // Window group: select (1) reads a window number;
                                            // define (2) reads a window number and a flag where 0
                                            // cancels and 1 is followed by position and size as
                                            // four little-endian 16-bit values; write mode (16)
                                            // reads one byte.
                                            cnt = SourceCode[s++];
                                            switch (cnt)
                                            {
                                                case 1: // current window select
                                                    sb.Append("カレントウインドウ選択　").Append(SourceCode[s++]);
                                                    break;
                                                case 2: // current window define
                                                    sb.Append("カレントウインドウ定義　Window No.= ").Append(SourceCode[s++]);
                                                    if ((cnt = SourceCode[s++]) == 0)
                                                    {
                                                        sb.Append("　解除");
                                                    }
                                                    else if (cnt == 1)
                                                    {
                                                        sb.Append(" 設定　P(x,y) = ").Append(SourceCode[s++] + (SourceCode[s++] << 8)).Append(", ").Append(SourceCode[s++] + (SourceCode[s++] << 8)).Append(") S(x,y) = ").Append( SourceCode[s++] + (SourceCode[s++] << 8)).Append(", ").Append( SourceCode[s++] + (SourceCode[s++] << 8)).Append(") ");
                                                    }
                                                    else
                                                    {
                                                        sb.Append(" unknown parameter.");
                                                    }
                                                    break;
                                                case 16: /* write mode */
                                                    sb.Append ("画面 書き込みモード　= ").Append (SourceCode[s++]);
                                                    break;
                                                default:
                                                    sb.Append ("unknown code.");
                                                    break;
                                            }
                                            break;

                                        default:
                                            sb.Append("unknown code.");
                                            break;
                                }
                                break;
                        // From here on the cases belong to the switch on the byte right after
                        // 0x1F, not to the '(' group, which ended with the break above.
                        case 0x3a:
                            sb.Append("RAM MACRO Under construction.");    
                            break;
                        case 0x4b:
                            // 0x4B must be followed by 0x70; otherwise that byte is consumed and
                            // "Unknown code." is written. After 0x70 a function byte selects a
                            // touch setting that takes zero, one or two parameter bytes.
                            if (SourceCode[s++] == 0x70)
                            {
                                switch (SourceCode[s++])
                                {
                                    case 0x00:      // sensitivity
                                        sb.Append("Touch Threshold = ").Append(SourceCode[s++]);
                                        break;
                                    case 0x04:      // touch gain
                                        sb.Append("Touch Gain = ").Append(SourceCode[s++]);
                                        break;
                                    case 0x06:      // matrix sw std ref.
                                        sb.Append("Touch Std. Reference Noise = ").Append(SourceCode[s++]).Append(", Times = ").Append(SourceCode[s++]);
                                        break;
                                    case 0x07:      // custom sw std ref.
                                        sb.Append("Touch , Use std reference = ").Append(SourceCode[s++]);
                                        break;
                                    case 0x08:      // read std ref.
                                        sb.Append("Touch , Read ststus of Std. Reference. ");
                                        break;
                                    case 0x10:      // package data
                                        sb.Append("Touch Setting Package = &h").Append(SourceCode[s++].ToString("X2"));
                                        break;
                                    default:
                                        sb.Append("unknown code.");
                                        break;
                                }
                                sb.Append("");
                            }
                            else

                            sb.Append("Unknown code.");

                            break;
                        case 0x50:
                            // The same touch functions as the 'P' group, written as #ASM lines.
                            // For custom switches each group of four 16-bit values goes on an
                            // indented line and no further bytes are skipped afterwards; a control
                            // type other than 0 to 2 writes nothing more.
                            switch (SourceCode[s++])
                            {
                                case 1:
                                    sb.Append("  #ASM TOUCH_MODE ").Append(SourceCode[s++]);
                                    break;
                                case 16:
                                    sb.Append("  #ASM TOUCH_CTRL_MODE ");
                                    sb.Append(SourceCode[s++]).Append(",");
                                    switch (cnt = SourceCode[s++])
                                    {
                                        case 0:
                                            sb.Append("COORDINATE ");
                                            break;
                                        case 1:
                                            sb.Append("MATRIXSW,\r\n        ").Append(SourceCode[s++]).Append(",").Append(SourceCode[s++]).Append(",").Append(SourceCode[s++]).Append(",").Append(SourceCode[s++]);
                                            break;
                                        case 2:
                                            sb.Append("CUSTOMSW,"). Append (cnt = SourceCode[s++]).Append (",") ;
                                            for (i = 0; i < cnt; i++)
                                            {
                                                sb.Append("\r\n      ").Append((SourceCode[s++] + (SourceCode[s++] << 8))).Append(",").Append((SourceCode[s++] + (SourceCode[s++] << 8))).Append(",").Append((SourceCode[s++] + (SourceCode[s++] << 8))).Append(",").Append((SourceCode[s++] + (SourceCode[s++] << 8))).Append(",");
                                            }
                                            break;
                                    }
                                    break;
                                case 32:
                                    sb.Append("  #ASM TOUCH_TRANSMIT ").Append(SourceCode[s++]);
                                    break;
                                case 33:
                                    sb.Append("  #ASM TOUCH_CHANNEL ").Append(SourceCode[s++]);
                                    break;
                                default:
                                    sb.Append("unknown code.");
                                    break;

                            }
                            break;
                        case 0x58:
                            sb.Append ("  #ASM BACKLIGHT ").Append (SourceCode[s++]);
                            break;
                        case 0x5e:
                            // The macro number is printed in hex, followed by two bytes in
                            // decimal; three parameter bytes in all.
                            sb.Append ("  #ASM MACRO_EXECUTE ").Append (SourceCode[s++].ToString("X2")).Append (", ").Append (SourceCode[s++]).Append (", ").Append (SourceCode[s++]);
                            break;
                        case 0x72:      // command for GT-PMacro
                            sb.Append("リバース指定＆解除 = ").Append(SourceCode[s++]);
                            break;
                        case 0x73:      // command for GT-PMacro
                            sb.Append("横スクロール速度指定 = ").Append(SourceCode[s++]);
                            break;
                        case 0x77:      // command for GT-PMacro
                            sb.Append("表示書き込み合成モード指定 = ");
                            // The single parameter byte is mapped to a composition mode name;
                            // values 0 to 3 and 16 to 17 are known, anything else prints "unknown
                            // code.".
                            switch (cnt = SourceCode[s++])
                            {
                                case 0:
                                    sb.Append("上書き");
                                    break;
                                case 1:
                                    sb.Append("OR");
                                    break;
                                case 2:
                                    sb.Append("AND");
                                    break;
                                case 3:
                                    sb.Append("上");
                                    break;
                                case 16:
                                    sb.Append("背景上書き有効");
                                    break;
                                case 17:
                                    sb.Append("背景上書き無効");
                                    break;
                                default:
                                    sb.Append("unknown code.");
                                    break;
                            }
                            break;

                        default:
                            sb.Append("unknown code.");
                            break;
                            }
                        break;
                        // Any other byte is data. The first one opens a "text:" line; the control
                        // codes listed below get a short name and start the next pass; printable
                        // ASCII 0x21 to 0x7E is shown as hex plus the character, and everything
                        // else, space 0x20 included, as hex only. Bytes 41 42 0D therefore give
                        // "text: [41] A", "[42] B" and "CR, " on one line with the indent between
                        // them.
                        default:
                            if (!textMode)
                            { 
                                sb.Append("text: ");
                                textMode = true;
                            }
                            switch(SourceCode[s])
                            {
                                case 0x08:
                                    s++;
                                    sb.Append("BS, ");
                                    continue;
                                case 0x09:  // TAB
                                    s++;
                                    sb.Append("HT, ");
                                    continue;
                                case 0x0A:  // LF
                                    s++;
                                    sb.Append("LF, ");
                                    continue;
                                case 0x0B:  // Home Position
                                    s++;
                                    sb.Append("HOM,");
                                    continue;
                                case 0x0C:  // Clear
                                    s++;
                                    sb.Append("CLR,");
                                    continue;
                                case 0x0D:    // CR
                                    s++;
                                    sb.Append("CR, ");
                                    continue;
                                case 0x18:    // clear from start to end of line
                                    s++;
                                    sb.Append("ClearLine,");
                                    continue;
                                case 0x19:    // clear from current to end of line
                                    s++;
                                    sb.Append("Clear2End,");
                                    continue;
                            }
                            if (0x20<SourceCode[s] && SourceCode[s]<=0x7e)
                            {
                                // The byte is printed in hex inside brackets and then cast to
                                // char, so the character shown is the ASCII character of that
                                // code.
                                sb.Append("[").Append (SourceCode[s].ToString("X2")).Append ("] ").Append( (char)(SourceCode[s++]));
                            }
                            else
                            {
                                sb.Append ("[").Append (SourceCode[s++].ToString ("X2")).Append ("]  ");
                            }
                            break;

                    }

                    // Command lines end here with a break; text lines stay open until the next
                    // command byte or the end of the stream.
                    if (!textMode)
                        sb.Append("\r\n");
                }
            }
            catch (IndexOutOfRangeException)
            {
                ;
            }

        }
        /// <summary>
        /// Disassembles the hex text in the left editor into the right editor in three passes over
        /// one StringBuilder. Decoding writes one line per instruction prefixed with its offset as
        /// four hex digits and collects branch targets in Labels; the second pass replaces relative
        /// branch operands that hit a collected target with Label_N; the third inserts a "XXXX
        /// Label_N:" line before the instruction at each target and appends targets that start no
        /// line. PRINT# payloads become indented lines from parseCommand, which the later passes
        /// skip because they begin with a space.
        /// </summary>
        private void buttonViewMnemonic_Click(object sender, EventArgs e)
        {
            string data = azukiControl1.Text;
            StringBuilder message= new StringBuilder ("");
            int ptr = 0;
            progressBar1.Value = 0;
            azukiControl2.Text = "";
            Cursor.Current = Cursors.WaitCursor;
            this.Refresh ();
            int i, n, k;
            // Branch target addresses collected while decoding, each stored once. The list is
            // sorted before the second pass, so a target's index in it is the N of its Label_N.
            List<int> Labels = new List<int>();
            // Starts at 16-bit for every run and is changed only by an 'MD' instruction met during
            // decoding, so value widths follow the order in which bytes are walked, not the
            // program's branches.
            dataLengthMode datalen = dataLengthMode.mem16;
            byte[] binArray;

            // string2byte returns true in every case, so decoding always runs; text without any
            // hex pairs gives an empty array and an empty listing.
            if (string2byte(data, out binArray))
            {
                try
                {
                    // The progress bar is updated whenever ptr passes k, which then grows by one
                    // twentieth of the length, 5% per step; with fewer than 20 bytes the step is 0
                    // and the bar stays at 0.
                    k = binArray.Length / 20;
                    ptr = 0;
                    // Stops one byte short of the end because every opcode is read as two bytes; a
                    // lone final byte is never decoded.
                    while (ptr < binArray.Length - 1)
                    {
                        if (ptr > k)
                        {
                            k += (binArray.Length / 20);
                            if (k > binArray.Length)
                            {
                                k = binArray.Length;
                            }
                            progressBar1.Value = (k * 100 / binArray.Length);
                            this.Refresh();
                        }
                        // Zero bytes between instructions are skipped one at a time and produce no
                        // line and no offset.
                        if (binArray[ptr] == 0x00)
                        {
                            ptr++;
                        }
                        else
                        {
                            // The opcode takes the first byte as its high half, so bytes 4A 50
                            // give 0x4A50, JUMP. Each recognised case writes the offset of the
                            // opcode's first byte, consumes its operands and continues the loop;
                            // an unknown pair falls to the default, which advances by one byte and
                            // writes nothing, so decoding can pick up again on the next byte.
                            switch ((binArray[ptr] << 8) + binArray[ptr + 1])
                            {
                                case 0x1F24:		/* Set Curosor Position */
                                    message.Append(ptr.ToString("X4")).Append (" ");
                                    ptr += 2;
                                    // Two little-endian 16-bit coordinates, read low byte first
                                    // because operands are evaluated left to right.
                                    message.Append("  #ASM CURSOR ").Append((binArray[ptr++] + (binArray[ptr++] << 8))).Append(",").Append((binArray[ptr++] + (binArray[ptr++] << 8)));
                                    message.Append("\r\n");
                                    continue;
                                case 0x1f28:
                                    // Display commands embedded in the code. Only the patterns
                                    // tested below are recognised; if none matches, ptr stays
                                    // right after 1F 28, a line holding only the offset is
                                    // written, and the following bytes are decoded as
                                    // instructions.
                                    message.Append(ptr.ToString("X4")).Append (" ");
                                    ptr += 2;
                                    if (binArray[ptr] == 0x65 && binArray[ptr + 1] == 0x01 && binArray[ptr + 2] == 0x49 && binArray[ptr + 3] == 0x4E)
                                    {
                                        ptr += 4;
                                        message.Append("  #ASM USER_SET_MODE_IN");
                                    }
                                    else if (binArray[ptr] == 0x65 && binArray[ptr + 1] == 0x12)
                                    {
                                        // Steps over 65 12 and the five header bytes after them,
                                        // so the macro body that follows the header is decoded as
                                        // ordinary instructions rather than skipped.
                                        ptr += 7;
                                        message.Append("  #ASM DEFINE_MACRO");
                                    }
                                    else if (binArray[ptr] == 0x65 && binArray[ptr + 1] == 0x02 && binArray[ptr + 2] == 0x4F && binArray[ptr + 3] == 0x55 && binArray[ptr + 4] == 0x54)
                                    {
                                        ptr += 5;
                                        message.Append("  #ASM USER_SET_MODE_OUT");
                                    }
                                    else if (binArray[ptr] == 0x67 && binArray[ptr+1] == 0x01 )
                                    {
                                        // Steps over 67 01 and then maps the size byte that
                                        // follows to a font name; values above 4 print
                                        // FONT_UNDEFINED.
                                        ptr += 2;
                                        message.Append("#ASM FONT_SIZE ");
                                        switch (binArray[ptr++])
                                        {
                                            case 0:
                                                message.Append ("OUTLINE_FONT");
                                                break;
                                            case 1:
                                                message.Append ("FONT_6X8");
                                                break;
                                            case 2:
                                                message.Append ("FONT_8x16");
                                                break;
                                            case 3:
                                                message.Append ("FONT_12X24");
                                                break;
                                            case 4:
                                                message.Append ("FONT_16X32");
                                                break;
                                            default:
                                                message.Append ("FONT_UNDEFINED");
                                                break;
                                        }
                                    }
                                    else if (binArray[ptr]==0x66 && binArray[ptr+1]==0x10)
                                    {
                                        // show image 
                                        ptr +=2;
                                        // The operands follow in this order: memory selector,
                                        // 24-bit address, 16-bit size, 16-bit X, 16-bit Y and a
                                        // format byte, each printed in hex with an h suffix and
                                        // separated by commas.
                                        message.Append ("  #ASM SHOW_");
                                        // The selector decides the top byte of the printed
                                        // address: for 0x10 to 0x1F only the low nibble is kept,
                                        // 0, 1 and 2 become 0, and any other value is kept whole.
                                        // Selector 0x13 with address bytes 00 10 00 gives
                                        // 0x03001000, which X6 prints as 3001000 because X6 only
                                        // sets a minimum width.
                                        long mem_type = binArray[ptr++];
                                        switch(mem_type)
                                        {
                                            case 0x00:
                                                message.Append("IMAGERAM ");
                                                mem_type = 0x00;
                                                break;
                                            case 0x01:
                                                mem_type = 0x00;
                                                message.Append("FROM1 ");
                                                break;
                                            case 0x02:
                                                mem_type = 0x00;
                                                message.Append("VRAM ");
                                                break;
                                            case 0x10: 
                                            case 0x11:
                                            case 0x12:
                                            case 0x13:
                                            case 0x14:
                                            case 0x15:
                                            case 0x16:
                                            case 0x17:
                                            case 0x18:
                                            case 0x19:
                                            case 0x1a:
                                            case 0x1b:
                                            case 0x1c:
                                            case 0x1d:
                                            case 0x1e:
                                            case 0x1f:
                                                mem_type &= 0x0f;
                                                message.Append("FROM2 ");
                                                break;
                                            default:
                                                message.Append("UndefinedMem ");
                                                break;
                                        }

                                        // address
                                        message.Append( ((binArray[ptr++] + (binArray[ptr++]<<8) + (binArray[ptr++]<<16)+ (mem_type <<24)).ToString("X6"))) .Append("h").Append (",");
                                        // size
                                        message.Append (((binArray[ptr++]+ (binArray[ptr++]<<8)).ToString ("X4"))).Append("h").Append (",");
                                        // Xcoord
                                        message.Append (((binArray[ptr++]+ (binArray[ptr++]<<8)).ToString ("X4"))).Append("h").Append (",");
                                        // Ycoord
                                        message.Append (((binArray[ptr++]+ (binArray[ptr++]<<8)).ToString ("X4"))).Append("h").Append (",");
                                        // format
                                        message.Append ((binArray[ptr++].ToString("X2"))).Append ("h");

                                    }
                                    // Ends the 1F 28 line whichever branch above ran, including
                                    // the case where no pattern matched.
                                    message.Append("\r\n");
                                    continue;
                                case 0x5023:		/* PRINT Statement */
                                    // PRINT#: a 16-bit little-endian length, then that many
                                    // command bytes copied out and listed by parseCommand with an
                                    // 8-space indent. If the length runs past the end, Array.Copy
                                    // throws ArgumentException, which ends decoding for the whole
                                    // listing while keeping what was written.
                                    message.Append(ptr.ToString("X4")).Append (" ");
                                    ptr += 2;
                                    message.Append("PRINT# ");
                                    // The high byte comes second, so length bytes 05 00 give 5 and
                                    // 00 01 give 256.
                                    n = (binArray[ptr + 1] << 8) + binArray[ptr];
                                    message.Append(n.ToString()).Append(", \r\n");
                                    ptr += 2;
                                    byte[] ba = new byte[n];
                                    Array.Copy(binArray, ptr, ba, 0, n);
                                    message.Append("\r\n");
                                    parseCommand (ref message, ba, 8);
                                    ptr += n;
                                    message.Append("\r\n");
                                    continue;
                                case 0x5052:		/* PRINTR Statement */
                                    // PRINTR: the count is followed by that many register bytes; a
                                    // byte with bit 7 set is shown with a leading underscore and
                                    // its low seven bits as the character, so 0xC1 prints as _A.
                                    message.Append(ptr.ToString("X4")).Append (" ");
                                    ptr += 2;
                                    message.Append("PRINTR reg(");
                                    n = (binArray[ptr + 1] << 8) + binArray[ptr];
                                    message.Append(n.ToString()).Append(") ");
                                    ptr += 2;
                                    for (i = 0; i < n; i++)
                                    {
                                        if ((binArray[ptr] & 0x80) == 0)
                                        {
                                            message.Append(", ").Append((char)binArray[ptr++]);
                                        }
                                        else
                                        {
                                            message.Append(", _").Append((char)(binArray[ptr++] & 0x7f));
                                        }
                                    }
                                    message.Append("\r\n");
                                    continue;
                                // LET <REG> <REG> is;
                                case 0x4c23:
                                    // LET#: the byte after the register, the operator, picks the
                                    // layout: 0x3D and the default read a value of two or four
                                    // bytes according to datalen, 0x3C and 0x3E one byte, and 0x69
                                    // and 0x64 nothing more, printed as ++ and --.
                                    message.Append(ptr.ToString("X4")).Append (" ");
                                    ptr += 2;
                                    switch (binArray[ptr + 1])
                                    {
                                        case 0x3d: // '=';
                                            // Example in 16-bit mode: bytes 4C 23 41 3D 34 12
                                            // print "LET# A = &h1234", the value read low byte
                                            // first.
                                            message.Append("LET# ").Append((char)binArray[ptr++]).Append(" ").Append((char)binArray[ptr++]).Append(" &h");
                                            if (datalen == dataLengthMode.mem16)
                                            {
                                                message.Append((binArray[ptr] + (binArray[ptr + 1] << 8)).ToString("X4"));
                                                ptr += 2;
                                            }
                                            else
                                            {
                                                // Casting to long before shifting keeps a top byte
                                                // of 0x80 or more from turning the 32-bit value
                                                // negative, so X8 always prints the unsigned value.
                                                message.Append((binArray[ptr] + ((long)binArray[ptr + 1] << 8) + ((long)binArray[ptr + 2] << 16) + ((long)binArray[ptr + 3] << 24)).ToString("X8"));
                                                ptr += 4;
                                            }
                                            break;
                                        case 0x3c: // '<';
                                        case 0x3e: // '>';
                                            message.Append("LET# ").Append((char)binArray[ptr++]).Append(" ").Append((char)binArray[ptr++]).Append(" &h").Append((binArray[ptr++]).ToString("X2"));

                                            break;
                                        case 0x69: // '+';
                                            // The ptr++ after the append steps over the operator
                                            // byte, so these forms take exactly two operand bytes.
                                            message.Append("LET# ").Append((char)binArray[ptr++]).Append(" ").Append("++ ");
                                            ptr++;
                                            break;
                                        case 0x64: // '-';
                                            message.Append("LET# ").Append((char)binArray[ptr++]).Append(" ").Append("-- ");
                                            ptr++;
                                            break;
                                        default:
                                            message.Append("LET# ").Append((char)binArray[ptr++]).Append(" ").Append((char)binArray[ptr++]).Append ("= &h");
                                            if (datalen == dataLengthMode.mem16)
                                            {
                                                message.Append ((binArray[ptr]+ (binArray[ptr+1]<<8)).ToString ("X4"));
                                                ptr += 2; 
                                            }
                                            else
                                            {
                                                message.Append ( (binArray[ptr]+ ((long)binArray[ptr+1]<<8) + ((long)binArray[ptr+2]<<16) + ((long)binArray[ptr+3] <<24)).ToString("X8"));
                                                ptr += 4;
                                            }
                                            break;
                                            
                                    }
                                    message.Append("\r\n");
                                    continue;
                                // LETR
                                case 0x4c52:
                                    message.Append(ptr.ToString("X4")).Append (" ");
                                    ptr += 2;
                                    // LETR takes three register bytes; when the middle one is '='
                                    // all three are printed with spaces, otherwise the middle byte
                                    // is printed and "= " is inserted before the third.
                                    if (binArray[ptr + 1] == 0x3d)	// "="
                                    {
                                        message.Append("LETR ").Append((char)binArray[ptr++]).Append(" ").Append((char)binArray[ptr++]).Append(" ").Append((char)binArray[ptr++]);
                                    }
                                    else
                                    {
                                        message.Append("LETR ").Append((char)binArray[ptr++]).Append(" ").Append((char)binArray[ptr++]).Append("= ").Append((char)binArray[ptr++]);
                                    }
                                    message.Append("\r\n");
                                    continue;

                                // PUSH
                                case 0x5053:
                                    message.Append(ptr.ToString("X4")).Append (" ");
                                    ptr += 2;
                                    // PUSH and PULL below each take one register byte, printed as
                                    // its character.
                                    message.Append("PUSH ").Append((char)binArray[ptr++]);
                                    message.Append("\r\n");
                                    continue;
                                // PULL
                                case 0x504c:
                                    message.Append(ptr.ToString("X4")).Append (" ");
                                    ptr += 2;
                                    message.Append("PULL  ").Append((char)binArray[ptr++]);
                                    message.Append("\r\n");
                                    continue;
                                case 0x4323:		/* CJMP#(Counter Jump) */
                                    // CJMP#: register, comparison byte (0x28 and 0x29 shown as <=
                                    // and >=, anything else as its character), a value of datalen
                                    // width, then a 16-bit relative branch offset. With 16-bit
                                    // values the instruction is 8 bytes long, the length the label
                                    // pass adds.
                                    message.Append(ptr.ToString("X4")).Append (" ");
                                    ptr += 2;
                                    message.Append("CJMP# ").Append((char)binArray[ptr++]).Append(" ");
                                    
                                    if (binArray[ptr]==0x28) // <=
                                    {
                                        message.Append ("<= &h");
                                        ptr++;
                                    }
                                    else if (binArray[ptr] ==0x29) // >=
                                    {
                                        message.Append (">= &h");
                                        ptr++;
                                    }
                                    else
                                    {
                                        message.Append((char)binArray[ptr++]).Append(" &h");
                                    }

                                    if (datalen == dataLengthMode.mem16)
                                    {
                                        message.Append ((binArray[ptr]+ (binArray[ptr+1]<<8)).ToString ("X4"));
                                        ptr += 2; 
                                    }
                                    else
                                    {
                                        message.Append ( (binArray[ptr]+ ((long)binArray[ptr+1]<<8) + ((long)binArray[ptr+2]<<16) + ((long)binArray[ptr+3] <<24)).ToString("X8"));
                                        ptr += 4;
                                    }

                                    // An offset of 0xFFF8 is printed as * and gets no label: with
                                    // 16-bit values the target would be the opcode address + 8 +
                                    // 0xFFF8, which wraps to the instruction itself.
                                    if ((binArray[ptr] + (binArray[ptr + 1] << 8)) == 0xfff8)
                                    {
                                        message.Append (", *");
                                    }
                                    else
                                    {
                                        message.Append (", &h").Append ((binArray[ptr] + (binArray[ptr + 1] << 8)).ToString ("X4"));
                                        // The target is the offset plus the address just after the
                                        // offset field, wrapped to 16 bits, so offset 0x0010 read
                                        // at 0x0020 gives 0x0032. IndexOf keeps each address in
                                        // the list once.
                                        if (Labels.IndexOf((binArray[ptr] + (binArray[ptr + 1] << 8) + ptr + 2) & 0xffff) < 0)
                                        {
                                            Labels.Add((binArray[ptr] + (binArray[ptr + 1] << 8) + ptr + 2) & 0xffff);
                                        }
                                    }
                                    ptr += 2;
                                    message.Append("\r\n");
                                    continue;

                                case 0x4352:		/* CJMPR# */
                                    // CJMPR: register, comparison byte, second register (bit 7
                                    // shown as an underscore prefix, as in PRINTR) and a 16-bit
                                    // offset, seven bytes in all. There is no * form here, so
                                    // every offset adds a label.
                                    message.Append(ptr.ToString("X4")).Append (" ");
                                    ptr += 2;
                                    message.Append("CJMPR ").Append((char)binArray[ptr++]).Append(" ");
                                    if (binArray[ptr] == 0x28) // <=
                                    {
                                        message.Append("<= ");
                                    }
                                    else if (binArray[ptr] == 0x29) // >=
                                    {
                                        message.Append(">= ");
                                    }
                                    else
                                    {
                                        message.Append((char)binArray[ptr]).Append(" ");
                                    }
                                    ptr++;
                                    if ((binArray[ptr] & 0x80) == 0)
                                    {
                                        message.Append((char)binArray[ptr++]);
                                    }
                                    else
                                    {
                                        message.Append("_").Append((char)(binArray[ptr++] & 0x7f));
                                    }
                                    
                                    // The offset is printed in hex and its target, computed the
                                    // same way as for CJMP#, is recorded for the label passes.
                                    message.Append (", &h").Append ((binArray[ptr] + (binArray[ptr + 1] << 8)).ToString ("X4"));
                                    if (Labels.IndexOf((binArray[ptr] + (binArray[ptr + 1] << 8) + ptr + 2) & 0xffff) < 0)
                                    {
                                        Labels.Add((binArray[ptr] + (binArray[ptr + 1] << 8) + ptr + 2) & 0xffff);
                                    }
                                    ptr += 2;
                                    message.Append("\r\n");
                                    continue;

                                case 0x4a50:		/* JUMP */
                                    message.Append(ptr.ToString("X4")).Append (" ");
                                    ptr += 2;
                                    message.Append("JUMP ");
                                    // An offset of 0xFFFC points back at the JUMP opcode itself
                                    // (address + 4 + 0xFFFC wraps to the address), and is printed
                                    // as * with no label.
                                    if ((binArray[ptr]|binArray[ptr+1]<<8) == 0xfffc)
                                    {
                                        message.Append("*");
                                    }
                                    else
                                    {
                                        message.Append("&h");
                                        message.Append ((binArray[ptr]|binArray[ptr+1]<<8).ToString ("X4"));
                                        // Example: a JUMP at 0x0010 with offset 0x0006 reads the
                                        // offset at 0x0012, so the target is 0x0006 + 0x0012 + 2 =
                                        // 0x001A; offset 0xFFF0 read at 0x0022 gives 0x10014,
                                        // which wraps to 0x0014.
                                        if (Labels.IndexOf((binArray[ptr] + (binArray[ptr + 1] << 8) + ptr + 2) & 0xffff) < 0)
                                        {
                                            Labels.Add((binArray[ptr] + (binArray[ptr + 1] << 8) + ptr + 2) & 0xffff);
                                        }
                                    }

                                    ptr += 2;
                                    message.Append("\r\n");
                                    continue;

                                case 0x4a53:		/* CALL */
                                    // CALL uses the same target rule as JUMP but has no * form, so
                                    // every CALL records its target.
                                    message.Append(ptr.ToString("X4")).Append (" ");
                                    ptr += 2;
                                    message.Append("CALL ").Append("&h");
                                    message.Append((binArray[ptr] + (binArray[ptr + 1] << 8)).ToString("X4"));
                                    if (Labels.IndexOf((binArray[ptr] + (binArray[ptr + 1] << 8) + ptr + 2) & 0xffff) < 0)
                                    {
                                        Labels.Add((binArray[ptr] + (binArray[ptr + 1] << 8) + ptr + 2) & 0xffff);
                                    }

                                    ptr += 2;
                                    message.Append("\r\n");
                                    continue;
                                case 0x5254:		/* Return From Subroutine */
                                    message.Append(ptr.ToString("X4")).Append (" ");
                                    ptr += 2;
                                    message.Append("RETS ");
                                    message.Append("\r\n");
                                    continue;
                                case 0x4545:		/* enable event */
                                    message.Append(ptr.ToString("X4")).Append (" ");
                                    ptr += 2;
                                    message.Append("EventEnable");       // 'EE'
                                    message.Append("\r\n");
                                    continue;
                                case 0x4544:		/* disable event */
                                    message.Append(ptr.ToString("X4")).Append (" ");
                                    ptr += 2;
                                    message.Append("EventDisable");           // 'ED'
                                    message.Append("\r\n");
                                    continue;
                                case 0x4554:		/*set event timer*/
                                    // TimerEvent: an enable byte and then a 16-bit offset. Only
                                    // enable (1) records a label target, but the offset is printed
                                    // in every case; the instruction is five bytes, the length the
                                    // label pass adds.
                                    message.Append(ptr.ToString("X4")).Append (" ");
                                    ptr += 2;
                                    message.Append("TimerEvent ");
                                    switch(binArray[ptr++])
                                    {
                                        case 0: // disable
                                            message.Append(" disable, ");
                                            break;
                                        case 1: // enable
                                            message.Append(" enable, ");
                                            if (Labels.IndexOf((binArray[ptr] + (binArray[ptr + 1] << 8) + ptr + 2) & 0xffff) < 0)
                                            {
                                                Labels.Add((binArray[ptr] + (binArray[ptr + 1] << 8) + ptr + 2) & 0xffff);
                                            }
                                            break;
                                        default :
                                            message.Append(" Unknown code, ");
                                            break;
                                    }
                                    message.Append ("&h");
                                    message.Append((binArray[ptr] + (binArray[ptr + 1] << 8)).ToString("X4"));
                                    ptr += 2;
                                    message.Append("\r\n");
                                    continue;
                                case 0x4550:		/*set event port*/
                                    // SetEventPort: enable byte, match byte, one port character,
                                    // then pattern, mask and handler offset as 16-bit values,
                                    // eleven bytes in all; the handler target is recorded only
                                    // when enable is 1.
                                    message.Append(ptr.ToString("X4")).Append (" ");
                                    ptr += 2;
                                    message.Append("SetEventPort");
                                    bool enable = false;
                                    switch (binArray[ptr++])
                                    {
                                        case 0: // disable
                                            message.Append(" disable, ");
                                            break;
                                        case 1: // enable
                                            message.Append(" enable, ");
                                            enable = true;
                                            break;
                                        default :
                                            message.Append(" Unknown code, ");
                                            break;
                                    }
                                    switch (binArray[ptr++])
                                    {
                                        case 0:
                                            message.Append(" match, ");
                                            break;
                                        case 1:
                                            message.Append(" not match, ");
                                            break;
                                        default: 
                                            message.Append(" Unknown code, ");
                                            break;
                                    }
                                    // The port character is appended directly before "pattern", so
                                    // it reads as part of that word in the listing.
                                    message.Append((char)binArray[ptr++]);
                                    message.Append ("pattern = ").Append ("&h");
                                    message.Append((binArray[ptr] + (binArray[ptr + 1] << 8)).ToString("X4"));
                                    ptr += 2;
                                    message.Append (", mask = ").Append ("&h");
                                    message.Append((binArray[ptr] + (binArray[ptr + 1] << 8)).ToString("X4"));
                                    ptr += 2;
                                    message.Append (", &h");
                                    message.Append((binArray[ptr] + (binArray[ptr + 1] << 8)).ToString("X4"));
                                    if (enable && Labels.IndexOf((binArray[ptr] + (binArray[ptr + 1] << 8) + ptr + 2) & 0xffff) < 0)
                                    {
                                        Labels.Add((binArray[ptr] + (binArray[ptr + 1] << 8) + ptr + 2) & 0xffff);
                                    }
                                    ptr += 2;
                                    message.Append("\r\n");
                                    continue;

                                case 0x4553:		/*set event switch*/
                                    // SetEventSwitch: an enable byte and a 16-bit offset, five
                                    // bytes; as with the timer, only enable (1) records the
                                    // target.
                                    message.Append(ptr.ToString("X4")).Append (" ");
                                    ptr += 2;
                                    message.Append("SetEventSwitch");
                                    switch (binArray[ptr++])
                                    {
                                        case 0: // disable
                                            message.Append(" disable, ");
                                            break;
                                        case 1: // enable
                                            message.Append(" enable, ");
                                            if (Labels.IndexOf((binArray[ptr] + (binArray[ptr + 1] << 8) + ptr + 2) & 0xffff) < 0)
                                            {
                                                Labels.Add((binArray[ptr] + (binArray[ptr + 1] << 8) + ptr + 2) & 0xffff);
                                            }
                                            break;
                                        default :
                                            message.Append(" Unknown code, ");
                                            break;
                                    }
                                    message.Append ("&h");
                                    message.Append((binArray[ptr] + (binArray[ptr + 1] << 8)).ToString("X4"));
                                    ptr += 2;
                                    message.Append("\r\n");
                                    continue;
                                case 0x5245:		/* End of routine */
                                    // RETE and WAIT take no operands, so offset and mnemonic are
                                    // written in one line and ptr moves by the opcode only.
                                    message.Append(ptr.ToString("X4")).Append(" RETE\r\n");       // 'RE'
                                    ptr += 2;
                                    continue;
                                case 0x5754:		/* wait (routine wait) */
                                    message.Append(ptr.ToString("X4")).Append(" WAIT\r\n");       // 'WT'
                                    ptr += 2;
                                    continue;
                                case 0x4d44:		/* data length mode */
                                    // Changes datalen for every LET# and CJMP# decoded after this
                                    // point; an unknown parameter byte leaves the current width
                                    // unchanged.
                                    message.Append(ptr.ToString("X4")).Append (" ");
                                    ptr +=2;
                                    message.Append("Mode of Data Length");
                                    switch (binArray[ptr++])
                                    {
                                        case 0x30: // 16bit
                                            datalen = dataLengthMode.mem16;
                                            message.Append (" 16bit");
                                            break;
                                        case 0x31: // 32bit
                                            datalen = dataLengthMode.mem32;
                                            message.Append (" 32bit");
                                            break;
                                        default:
                                            message.Append ("  Undefiened Parameter.");
                                            break;
                                    }
                                    message.Append("\r\n");
                                    continue;

                                case 0x5731:        /* 'W1' */
                                    // The W1, W2 and W4 instructions take no operands and only
                                    // print their access width; they do not change how later
                                    // operands are read.
                                    message.Append(ptr.ToString("X4")).Append (" ");
                                    ptr += 2;
                                    message.Append("MemAccess 1byte");
                                    message.Append("\r\n");
                                    continue;

                                case 0x5732:        /* 'W2' */
                                    message.Append(ptr.ToString("X4")).Append (" ");
                                    ptr += 2;
                                    message.Append("MemAccess 2byte");
                                    message.Append("\r\n");
                                    continue;

                                case 0x5734:        /* 'W4' */
                                    message.Append(ptr.ToString("X4")).Append (" ");
                                    ptr += 2;
                                    message.Append("MemAccess 4byte");
                                    message.Append("\r\n");
                                    continue;

                                case 0x5347:        /* Memory Segment 'SG' */
                                    // One segment byte follows, mapped to a memory name; values
                                    // not listed print "unknown".
                                    message.Append(ptr.ToString("X4")).Append (" ");
                                    ptr += 2;
                                    message.Append("SelectMemorySegment ");
                                    switch (binArray[ptr++] )
                                    {
                                        case 0x00:
                                            message.Append ("MacroMem");
                                            break;
                                        case 0x20:
                                            message.Append ("VRAM");
                                            break;
                                        case 0x30:
                                            message.Append ("GPRAM");
                                            break;
                                        case 0x31:
                                            message.Append ("GPFROM");
                                            break;
                                        case 0x32:
                                            message.Append ("FROM2");
                                            break;
                                        case 0x40:
                                            message.Append ("ImageRAM");
                                            break;
                                        case 0x41:
                                            message.Append ("ImageFROM");
                                            break;
                                        case 0x51:
                                            message.Append ("MemSW");
                                            break;
                                        default:
                                            message.Append ("unknown");
                                            break;
                                    }
                                    message.Append("\r\n");
                                    continue;
                                case 0x5623:		/*VPOKE*/
                                    // VPOKE: one register byte shown in parentheses and one value
                                    // byte in hex; VPOKER and VPEEK below take two register bytes.
                                    message.Append(ptr.ToString("X4")).Append (" ");
                                    ptr += 2;
                                    message.Append("VPoke  (").Append((char)binArray[ptr++]).Append("), &h").Append(binArray[ptr++].ToString("X2"));
                                    message.Append("\r\n");
                                    continue;
                                case 0x5652:		/*VPOKER*/
                                    message.Append(ptr.ToString("X4")).Append (" ");
                                    ptr += 2;
                                    message.Append("VPoke (").Append((char)binArray[ptr++]).Append("), ").Append((char)binArray[ptr++]);
                                    message.Append("\r\n");
                                    continue;
                                case 0x7652:		/*VPEEK*/
                                    message.Append(ptr.ToString("X4")).Append (" ");
                                    ptr += 2;
                                    message.Append("VPeek").Append((char)binArray[ptr++]).Append("), ").Append((char)binArray[ptr++]);
                                    message.Append("\r\n");
                                    continue;
                                case 0x424b:		/*BK*/
                                    message.Append(ptr.ToString("X4")).Append (" ");
                                    ptr += 2;
                                    message.Append("Break");
                                    message.Append("\r\n");
                                    continue;
                                default:
                                    // An unknown pair moves ptr by one byte only, so the second
                                    // byte of the pair is tried as the start of the next opcode.
                                    ptr += 1;
                                    break;
                            }
                        }
                    }
                }
                catch (IndexOutOfRangeException)
                {
                }
                catch (ArgumentException)
                {
                }
                // Second pass. The listing is split on '\n', so every line keeps its trailing
                // '\r'. Labels is sorted first so that Label_N numbers follow ascending target
                // address, and IndexOf on the sorted list yields N.
                char[] sep = { '\n' };
                string[] lines = message.ToString().Split(sep);
                message.Clear();
                Labels.Sort();
                foreach (string l in lines)
                {
                    // Only instruction lines are candidates: they start with the four-digit offset
                    // and a space, while parseCommand output starts with its indent. Characters 5
                    // to 8 hold the first four letters of the mnemonic, which the switch below
                    // uses.
                    if (l.Length >= 9 && !l.StartsWith (" "))
                    {
                        try
                        {

                            // A line whose first four characters are not hex gets offset 0, and
                            // its operand is then resolved relative to 0.
                            n = Convert.ToInt32 (l.Substring(0, 4), 16);
                        }
                        catch 
                        {
                            n = 0;
                        }

                        switch (l.Substring (5,4))
                        {
                            case "CALL":
                                try
                                {
                                    // l.Length - 5 skips the trailing '\r' to reach the four hex
                                    // digits of the offset; Convert.ToInt16 reads them as signed,
                                    // so FFF0 gives -16. Adding the instruction length 4 and
                                    // masking yields the same target as the first pass, e.g.
                                    // 0x0020 + (-16) + 4 = 0x0014.
                                    n += Convert.ToInt16 (l.Substring (l.Length - 5, 4), 16);
                                    n = (n + 4) & 0xffff;
                                    if (Labels.IndexOf(n) >= 0)
                                    {
                                        // Cuts the last seven characters, "&hXXXX" and the '\r',
                                        // writes Label_N and ends the line with a fresh "\r\n".
                                        // Lines without a matching label are copied unchanged,
                                        // their own '\r' plus '\n'.
                                        message.Append(l.Substring(0, l.Length - 7)).Append("Label_").Append(Labels.IndexOf(n)).Append("\r\n");
                                    }
                                    else
                                    {
                                        message.Append (l).Append ("\n");
                                    }
                                }
                                catch
                                {
                                    message.Append (l).Append ("\n");
                                }
                            break;
                                case "CJMP":
                                {
                                    try
                                    {
                                        n += Convert.ToInt16(l.Substring(l.Length - 5, 4), 16);
                                        // The amount added is the instruction length, because the
                                        // offset is relative to the end of the instruction: 8 for
                                        // CJMP# with a 16-bit value, 7 for CJMPR, which also
                                        // starts with CJMP.
                                        if (l.Substring(5).StartsWith("CJMP#"))
                                            n = (n + 8) & 0xffff;
                                        else
                                            n = (n + 7) & 0xffff;
                                        if (Labels.IndexOf(n) >= 0)
                                        {
                                            message.Append(l.Substring(0, l.Length - 7)).Append("Label_").Append(Labels.IndexOf(n)).Append("\r\n");
                                        }
                                        else
                                        {
                                            message.Append(l).Append("\n");
                                        }
                                    }
                                    catch
                                    {
                                        message.Append(l).Append("\n");
                                    }
                                    break;
                                }
                            case "JUMP":
                                 try
                                {
                                    // A JUMP printed as * fails the hex parse of its last
                                    // characters and is copied unchanged through the catch.
                                    n += Convert.ToInt16 (l.Substring (l.Length - 5, 4), 16);
                                    n = (n + 4) & 0xffff;
                                    if (Labels.IndexOf(n) >= 0)
                                    {
                                        message.Append(l.Substring(0, l.Length - 7)).Append("Label_").Append(Labels.IndexOf(n)).Append("\r\n");
                                    }
                                    else
                                    {
                                        message.Append (l).Append ("\n");
                                    }
                               }
                                 catch
                                {
                                    message.Append (l).Append ("\n");
                                }
                            break;
                            case "SetE":
                            // Only lines containing "enable" are relabelled; SetEventPort adds its
                            // length 11 and SetEventSwitch its length 5.
                            if (l.Contains("enable"))
                            {
                                try
                                {
                                    n += Convert.ToInt16(l.Substring(l.Length - 5, 4), 16);
                                    if (l.Substring(5).StartsWith("SetEventPort"))
                                        n = (n + 11) & 0xffff;
                                    else
                                        n = (n + 5) & 0xffff;
                                    if (Labels.IndexOf(n) >= 0)
                                    {
                                        message.Append(l.Substring(0, l.Length - 7)).Append("Label_").Append(Labels.IndexOf(n)).Append("\r\n");
                                    }
                                    else
                                    {
                                        message.Append(l).Append("\n");
                                    }
                                }
                                catch
                                {
                                    message.Append(l).Append("\n");
                                }
                            }
                            else
                            {
                                message.Append(l).Append("\n");
                            }
                            break;
                            case "Time":            // "TimerEvent"
                                if (l.Contains("enable"))
                                {
                                    try
                                    {
                                        // TimerEvent adds its length 5; both branches of the test
                                        // add the same amount.
                                        n += Convert.ToInt16(l.Substring(l.Length - 5, 4), 16);
                                        if (l.Substring(5).StartsWith("TimerEvent"))
                                            n = (n + 5) & 0xffff;
                                        else
                                            n = (n + 5) & 0xffff;
                                        if (Labels.IndexOf(n) >= 0)
                                        {
                                            message.Append(l.Substring(0, l.Length - 7)).Append("Label_").Append(Labels.IndexOf(n)).Append("\r\n");
                                        }
                                        else
                                        {
                                            message.Append(l).Append("\n");
                                        }
                                    }
                                    catch
                                    {
                                        message.Append(l).Append("\n");
                                    }
                                }
                                else
                                {
                                    message.Append(l).Append("\n");
                                }
                                break;
                            default:
                                message.Append (l).Append ("\n");
                                break;

                        }
                    }
                    else 
                    {
                        message.Append (l).Append ("\n");
                    }
                }

                // Third pass: before every instruction line whose offset is a branch target, a
                // "XXXX Label_N:" line is inserted. Lines whose first four characters are not hex,
                // such as the empty piece after the last '\n', fail the parse and get no label
                // line.
                char[] sep2 = { '\n' };
                string[] lines2 = message.ToString().Split(sep2);
                message.Clear();
                foreach (string l in lines2 )
                {
                    if (!l.StartsWith(" "))
                    {
                        try
                        {
                            ptr = Labels.IndexOf(Convert.ToInt32(l.Substring(0, 4), 16) );
                        }
                        catch 
                        {
                            ptr = -1;
                        }
                        if (ptr >= 0)
                        {
                            message.Append(Labels[ptr].ToString("X4")).Append(" Label_").Append(ptr).Append(":\r\n");
                        }
                    }
                    message.Append (l + "\n");
                }
                // Targets that begin no listed line, for example the middle of an instruction, a
                // skipped zero byte or a place past the end of the code, are appended at the
                // bottom so every Label_N used above is still defined. The Contains test rebuilds
                // the whole text for each label.
                ptr = 0;
                while (ptr < Labels.Count)
                {
                    if (!message.ToString().Contains(" Label_" + ptr + ":"))
                        message.Append(Labels[ptr].ToString("X4")).Append(" Label_").Append(ptr).Append(":\r\n");
                    ptr++;
                }
                azukiControl2.Text=message.ToString ();
                this.Refresh ();
            }
            Cursor.Current = Cursors.Default;
            progressBar1.Value = 0;
        }

        /// <summary>
        /// Another disassembler using the same three-pass label scheme with different output: every
        /// decode step writes an offset line, zero bytes included, unknown pairs print * and
        /// advance two bytes, the 1F 28 and image lines use longer wording, and the third pass adds
        /// no trailing label lines.
        /// </summary>
        private void buttonViewMnemonic_Click_old(object sender, EventArgs e)
        {
            string data = azukiControl1.Text;
            StringBuilder message= new StringBuilder ("");
            int ptr = 0;
            progressBar1.Value = 0;
            azukiControl2.Text = "";
            Cursor.Current = Cursors.WaitCursor;
            this.Refresh();
            int i,n,k;
            List<int> Labels = new List<int>();
            dataLengthMode datalen = dataLengthMode.mem16;
            byte[] byteData;
            // The try covers the decoding loop only; an exception there still leaves the partial
            // text for the two label passes below.
            try
            {
                
                if (string2byte(data, out byteData))
                {

                    k = byteData.Length / 20;
                    while (ptr < byteData.Length - 1)
                    {
                        if (ptr > k)
                        {
                            k += (byteData.Length / 20);
                            if (k > byteData.Length)
                            {
                                k = byteData.Length;
                            }
                            progressBar1.Value = (k * 100 / byteData.Length);
                            this.Refresh();
                        }
                        // The offset is written before the switch for every pair, so zero bytes
                        // and unknown pairs also get a line of their own.
                        message.Append(ptr.ToString("X4")).Append (" ");
                        switch ((byteData[ptr] << 8) + byteData[ptr + 1])
                        {
                            case 0x1F24:		/* Set Curosor Position */
                                ptr += 2;
                                message.Append("Command : Set Cursor X = ").Append((byteData[ptr++] + (byteData[ptr++] << 8))).Append(" Y = ").Append((byteData[ptr++] + (byteData[ptr++] << 8)));
                                break;
                            case 0x1f28:
                                ptr += 2;
                                if (byteData[ptr] == 0x65 && byteData[ptr + 1] == 0x01 && byteData[ptr + 2] == 0x49 && byteData[ptr + 3] == 0x4E)
                                {
                                    ptr += 4;
                                    message.Append("Command : Enter User Set Mode");
                                }
                                else if (byteData[ptr] == 0x65 && byteData[ptr + 1] == 0x12)
                                {
                                    ptr += 7;
                                    message.Append("Command : Define Macro");
                                }
                                else if (byteData[ptr] == 0x65 && byteData[ptr + 1] == 0x02 && byteData[ptr + 2] == 0x4F && byteData[ptr + 3] == 0x55 && byteData[ptr + 4] == 0x54)
                                {
                                    ptr += 5;
                                    message.Append("Command : Exit User Setting Mode");
                                }
                                else if (byteData[ptr] == 0x67 && byteData[ptr+1] == 0x01 )
                                {
                                    // Here the font size byte is stepped over without being
                                    // printed.
                                    ptr += 3;
                                    message.Append("Command : Set Font Size");
                                }
                                else if (byteData[ptr]==0x66 && byteData[ptr+1]==0x10)
                                {
                                    // show image 
                                    ptr +=2;
                                    message.Append("Command : Defirned Bit Image Display ");
                                    message.Append (" mem = &h").Append ((byteData[ptr++].ToString("X2"))).Append (" Add = &h");
                                    message.Append (((byteData[ptr++]+ (byteData[ptr++]<<8) + (byteData[ptr++]<<16)).ToString ("X6"))) .Append (" Size = &h").Append (((byteData[ptr++]+ (byteData[ptr++]<<8)).ToString ("X4"))).Append (" X = &h").Append (((byteData[ptr++]+ (byteData[ptr++]<<8)).ToString ("X4"))).Append (" Y = &h").Append (((byteData[ptr++]+ (byteData[ptr++]<<8)).ToString ("X4"))).Append (" fmt = &h").Append (byteData[ptr++].ToString("X2"));

                                }
                                break;
                            case 0x5023:		/* PRINT Statement */
                                ptr += 2;
                                message.Append("PRINT data(");
                                n = (byteData[ptr + 1] << 8) + byteData[ptr];
                                message.Append(n.ToString()).Append(") ");
                                ptr += 2;
                                byte[] ba = new byte[n];
                                Array.Copy(byteData, ptr, ba, 0, n);
                                message.Append("\r\n");
                                parseCommand (ref message, ba, 8);
                                ptr += n;
                                break;
                            case 0x5052:		/* PRINTR Statement */
                                ptr += 2;
                                message.Append("PRINTR reg(");
                                n = (byteData[ptr + 1] << 8) + byteData[ptr];
                                message.Append(n.ToString()).Append(") ");
                                ptr += 2;
                                for (i = 0; i < n; i++)
                                {
                                    if ((byteData[ptr] & 0x80) == 0)
                                    {
                                        message.Append(", ").Append((char)byteData[ptr++]);
                                    }
                                    else
                                    {
                                        message.Append(", _").Append((char)(byteData[ptr++] & 0x7f));
                                    }
                                }
                                break;
                            // LET <REG> <REG> is;
                            case 0x4c23:
                                ptr += 2;
                                switch (byteData[ptr + 1])
                                {
                                    case 0x3d: // '=';
                                        message.Append("LET# ").Append((char)byteData[ptr++]).Append(" ").Append((char)byteData[ptr++]).Append(" &h");
                                        if (datalen == dataLengthMode.mem16)
                                        {
                                            message.Append((byteData[ptr] + (byteData[ptr + 1] << 8)).ToString("X4"));
                                            ptr += 2;
                                        }
                                        else
                                        {
                                            message.Append((byteData[ptr] + ((long)byteData[ptr + 1] << 8) + ((long)byteData[ptr + 2] << 16) + ((long)byteData[ptr + 3] << 24)).ToString("X8"));
                                            ptr += 4;
                                        }
                                        break;
                                    case 0x3c: // '<';
                                    case 0x3e: // '>';
                                        message.Append("LET# ").Append((char)byteData[ptr++]).Append(" ").Append((char)byteData[ptr++]).Append(" &h").Append(byteData[ptr++].ToString("X2"));

                                        break;
                                    case 0x69: // '+';
                                        message.Append("LET# ").Append((char)byteData[ptr++]).Append(" ").Append("++ ");
                                        ptr++;
                                        break;
                                    case 0x64: // '-';
                                        message.Append("LET# ").Append((char)byteData[ptr++]).Append(" ").Append("-- ");
                                        ptr++;
                                        break;
                                    default:
                                        message.Append("LET# ").Append((char)byteData[ptr++]).Append(" ").Append((char)byteData[ptr++]).Append ("= &h");
                                        if (datalen == dataLengthMode.mem16)
                                        {
                                            message.Append ((byteData[ptr]+ (byteData[ptr+1]<<8)).ToString ("X4"));
                                            ptr += 2; 
                                        }
                                        else
                                        {
                                            message.Append ( (byteData[ptr]+ ((long)byteData[ptr+1]<<8) + ((long)byteData[ptr+2]<<16) + ((long)byteData[ptr+3] <<24)).ToString("X8"));
                                            ptr += 4;
                                        }
                                        break;
                                }
                                break;
                            // LETR
                            case 0x4c52:
                                ptr += 2;
                                if (byteData[ptr + 1] == 0x3d)	// "="
                                {
                                    message.Append("LETR ").Append((char)byteData[ptr++]).Append(" ").Append((char)byteData[ptr++]).Append(" ").Append((char)byteData[ptr++]);
                                }
                                else
                                {
                                    message.Append("LETR ").Append((char)byteData[ptr++]).Append(" ").Append((char)byteData[ptr++]).Append("= ").Append((char)byteData[ptr++]);
                                }
                                break;

                            // PUSH
                            case 0x5053:
                                ptr += 2;
                                message.Append("PUSH ").Append((char)byteData[ptr++]);
                                break;
                            // PULL
                            case 0x504c:
                                ptr += 2;
                                message.Append("PULL  ").Append((char)byteData[ptr++]);
                                break;
                            case 0x4323:		/* CJMP#(Counter Jump) */
                                ptr += 2;
                                message.Append("CJMP# ").Append((char)byteData[ptr++]).Append(" ");
                                
                                if (byteData[ptr]==0x28) // <=
                                {
                                    message.Append ("<= &h");
                                    ptr++;
                                }
                                else if (byteData[ptr] ==0x29) // >=
                                {
                                    message.Append (">= &h");
                                    ptr++;
                                }
                                else
                                {
                                    message.Append((char)byteData[ptr++]).Append(" &h");
                                }

                                if (datalen == dataLengthMode.mem16)
                                {
                                    message.Append ((byteData[ptr]+ (byteData[ptr+1]<<8)).ToString ("X4"));
                                    ptr += 2; 
                                }
                                else
                                {
                                    message.Append ( (byteData[ptr]+ ((long)byteData[ptr+1]<<8) + ((long)byteData[ptr+2]<<16) + ((long)byteData[ptr+3] <<24)).ToString("X8"));
                                    ptr += 4;
                                }

                                message.Append (", &h").Append((byteData[ptr] + (byteData[ptr + 1] << 8)).ToString("X4"));
                                // & binds more loosely than +, so the whole sum is masked to 16
                                // bits, the same value the parenthesised form produces.
                                if (Labels.IndexOf(byteData[ptr] + (byteData[ptr + 1] << 8) + ptr + 2 & 0xffff ) < 0)
                                {
                                    Labels.Add(byteData[ptr] + (byteData[ptr + 1] << 8) + ptr + 2 & 0xffff);
                                }

                                ptr += 2;
                                break;
                            case 0x4352:		/* CJMPR# */
                                ptr += 2;
                                message.Append("CJMPR ").Append((char)byteData[ptr++]).Append(" ");
                                if (byteData[ptr] == 0x28) // <=
                                {
                                    message.Append("<= ");
                                }
                                else if (byteData[ptr] == 0x29) // >=
                                {
                                    message.Append(">= ");
                                }
                                else
                                {
                                    message.Append((char)byteData[ptr]).Append(" ");
                                }
                                ptr++;
                                message.Append((char)byteData[ptr++]);
                                message.Append (", &h").Append ((byteData[ptr] + (byteData[ptr + 1] << 8)).ToString ("X4"));
                                if (Labels.IndexOf(byteData[ptr] + (byteData[ptr + 1] << 8) + ptr + 2 & 0xffff ) < 0)
                                {
                                    Labels.Add(byteData[ptr] + (byteData[ptr + 1] << 8) + ptr + 2 & 0xffff);
                                }

                                ptr += 2;
                                break;
                            case 0x4a50:		/* JUMP */
                                ptr += 2;
                                message.Append("JUMP ").Append("&h");
                                message.Append ((byteData[ptr]|byteData[ptr+1]<<8).ToString ("X4"));
                                if (Labels.IndexOf(byteData[ptr] + (byteData[ptr + 1] << 8) + ptr + 2 & 0xffff ) < 0)
                                {
                                    Labels.Add(byteData[ptr] + (byteData[ptr + 1] << 8) + ptr + 2 & 0xffff);
                                }

                                ptr += 2;
                                break;
                            case 0x4a53:		/* CALL */
                                ptr += 2;
                                message.Append("CALL ").Append("&h");
                                message.Append((byteData[ptr] + (byteData[ptr + 1] << 8)).ToString("X4"));
                                if (Labels.IndexOf(byteData[ptr] + (byteData[ptr + 1] << 8) + ptr + 2 & 0xffff ) < 0)
                                {
                                    Labels.Add(byteData[ptr] + (byteData[ptr + 1] << 8) + ptr + 2 & 0xffff);
                                }

                                ptr += 2;
                                break;
                            case 0x5254:		/* Return From Subroutine */
                                ptr += 2;
                                message.Append("RETS ");
                                break;
                            case 0x4545:		/* enable event */
                                ptr += 2;
                                message.Append("EventEnable");       // 'EE'
                                break;
                            case 0x4544:		/* disable event */
                                ptr += 2;
                                message.Append("EventDisable");           // 'ED'
                                break;
                            case 0x4554:		/*set event timer*/
                                ptr += 2;
                                // This mnemonic also starts with "SetE", so the second pass
                                // handles it in the SetE case, adding 5 like SetEventSwitch.
                                message.Append("SetEventTimer:");
                                switch(byteData[ptr++])
                                {
                                    case 0: // disable
                                        message.Append(" disable, ");
                                        break;
                                    case 1: // enable
                                        message.Append(" enable, ");
                                        if (Labels.IndexOf(byteData[ptr] + (byteData[ptr + 1] << 8) + ptr + 2 & 0xffff ) < 0)
                                        {
                                            Labels.Add(byteData[ptr] + (byteData[ptr + 1] << 8) + ptr + 2 & 0xffff);
                                        }
                                        break;
                                    default :
                                        message.Append(" Unknown code, ");
                                        break;
                                }
                                message.Append ("&h");
                                message.Append((byteData[ptr] + (byteData[ptr + 1] << 8)).ToString("X4"));
                                ptr += 2;
                                break;
                            case 0x4550:		/*set event port*/
                                ptr += 2;
                                message.Append("SetEventPort");
                                bool enable = false;
                                switch (byteData[ptr++])
                                {
                                    case 0: // disable
                                        message.Append(" disable, ");
                                        break;
                                    case 1: // enable
                                        message.Append(" enable, ");
                                        enable = true;
                                        break;
                                    default :
                                        message.Append(" Unknown code, ");
                                        break;
                                }
                                switch (byteData[ptr++])
                                {
                                    case 0:
                                        message.Append(" match, ");
                                        break;
                                    case 1:
                                        message.Append(" not match, ");
                                        break;
                                    default: 
                                        message.Append(" Unknown code, ");
                                        break;
                                }
                                message.Append((char)byteData[ptr++]);
                                message.Append ("pattern = ").Append ("&h");
                                message.Append((byteData[ptr] + (byteData[ptr + 1] << 8)).ToString("X4"));
                                ptr += 2;
                                message.Append (", mask = ").Append ("&h");
                                message.Append((byteData[ptr] + (byteData[ptr + 1] << 8)).ToString("X4"));
                                ptr += 2;
                                message.Append (", &h");
                                message.Append((byteData[ptr] + (byteData[ptr + 1] << 8)).ToString("X4"));
                                if (enable && Labels.IndexOf(byteData[ptr] + (byteData[ptr + 1] << 8) + ptr + 2 & 0xffff ) < 0)
                                {
                                    Labels.Add(byteData[ptr] + (byteData[ptr + 1] << 8) + ptr + 2 & 0xffff);
                                }
                                ptr += 2;
                                break;
                            case 0x4553:		/*set event switch*/
                                ptr += 2;
                                message.Append("SetEventSwitch");
                                switch (byteData[ptr++])
                                {
                                    case 0: // disable
                                        message.Append(" disable, ");
                                        break;
                                    case 1: // enable
                                        message.Append(" enable, ");
                                        if (Labels.IndexOf(byteData[ptr] + (byteData[ptr + 1] << 8) + ptr + 2 & 0xffff ) < 0)
                                        {
                                            Labels.Add(byteData[ptr] + (byteData[ptr + 1] << 8) + ptr + 2 & 0xffff);
                                        }
                                        break;
                                    default :
                                        message.Append(" Unknown code, ");
                                        break;
                                }
                                message.Append ("&h");
                                message.Append((byteData[ptr] + (byteData[ptr + 1] << 8)).ToString("X4"));
                                ptr += 2;
                                break;
                            case 0x5245:		/* End of routine */
                                ptr += 2;
                                message.Append("RETE");       // 'RE'
                                break;
                            case 0x5754:		/* wait (routine wait) */
                                ptr += 2;
                                message.Append("WAIT");       // 'WT'
                                break;
                            case 0x4d44:		/* data length mode */
                                ptr +=2;
                                message.Append("Mode of Data Length");
                                switch (byteData[ptr++])
                                {
                                    case 0x30: // 16bit
                                        datalen = dataLengthMode.mem16;
                                        message.Append (" 16bit");
                                        break;
                                    case 0x31: // 32bit
                                        datalen = dataLengthMode.mem32;
                                        message.Append (" 32bit");
                                        break;
                                    default:
                                        message.Append ("  Undefiened Parameter.");
                                        break;
                                }

                                break;
                            case 0x5731:        /* 'W1' */
                                ptr += 2;
                                message.Append("MemAccess 1byte");
                                break;
                            case 0x5732:        /* 'W2' */
                                ptr += 2;
                                message.Append("MemAccess 2byte");
                                break;
                            case 0x5734:        /* 'W4' */
                                ptr += 2;
                                message.Append("MemAccess 4byte");
                                break;
                            case 0x5347:        /* Memory Segment 'SG' */
                                ptr += 2;
                                message.Append("SelectMemorySegment ");
                                switch (byteData[ptr++] )
                                {
                                    case 0x00:
                                        message.Append ("MacroMem");
                                        break;
                                    case 0x20:
                                        message.Append ("VRAM");
                                        break;
                                    case 0x30:
                                        message.Append ("GPRAM");
                                        break;
                                    case 0x31:
                                        message.Append ("GPFROM");
                                        break;
                                    case 0x32:
                                        message.Append ("FROM2");
                                        break;
                                    case 0x40:
                                        message.Append ("ImageRAM");
                                        break;
                                    case 0x41:
                                        message.Append ("ImageFROM");
                                        break;
                                    case 0x51:
                                        message.Append ("MemSW");
                                        break;
                                    default:
                                        message.Append ("unknown");
                                        break;
                                }
                                break;
                            case 0x5623:		/*VPOKE*/
                                ptr += 2;
                                message.Append("VPoke  (").Append((char)byteData[ptr++]).Append("), &h").Append(byteData[ptr++].ToString("X2"));
                                break;
                            case 0x5652:		/*VPOKER*/
                                ptr += 2;
                                message.Append("VPoke (").Append((char)byteData[ptr++]).Append("), ").Append((char)byteData[ptr++]);
                                break;
                            case 0x7652:		/*VPEEK*/
                                ptr += 2;
                                message.Append("VPeek").Append((char)byteData[ptr++]).Append("), ").Append((char)byteData[ptr++]);
                                break;
                            case 0x424b:		/*BK*/
                                ptr += 2;
                                message.Append("Break");
                                break;
                            default:
                                // Unknown pairs are printed as * and advance two bytes, so
                                // decoding stays on even steps from the last recognised
                                // instruction.
                                ptr += 2;
                                message.Append("*");
                                break;
                        }
                        message.Append("\r\n");
                    }
                }
            }
            catch (IndexOutOfRangeException)
            {
            }
            catch (ArgumentException)
            {
            }
            char[] sep = { '\n' };
            string[] lines = message.ToString().Split(sep);
            message.Clear();
            foreach (string l in lines)
            {
                // Only lines of nine characters or more are examined and copied here; shorter
                // lines, including the empty piece after the final '\n', are left out of the
                // rebuilt text.
                if (l.Length >= 9)
                {
                    try
                    {

                        n = Convert.ToInt32 (l.Substring(0, 4), 16);
                    }
                    catch 
                    {
                        n = 0;
                    }

                    switch (l.Substring (5,4))
                    {
                        case "CALL":
                            try
                            {
                                n += Convert.ToInt16 (l.Substring (l.Length - 5, 4), 16);
                                n = (n + 4) & 0xffff;
                                if (Labels.IndexOf(n) >= 0)
                                {
                                    message.Append(l.Substring(0, l.Length - 7)).Append("Label_").Append(Labels.IndexOf(n)).Append("\r\n");
                                }
                                else
                                {
                                    message.Append (l).Append ("\n");
                                }
                            }
                            catch
                            {
                                message.Append (l).Append ("\n");
                            }
                            break;
                        case "CJMP":
                            try
                            {
                                n += Convert.ToInt16(l.Substring (l.Length-5,4),16);
                                if (l.Substring (5).StartsWith ( "CJMP#"))
                                    n = (n + 8) & 0xffff;
                                else
                                    n = (n + 7) & 0xffff;
                                if (Labels.IndexOf(n) >= 0)
                                {
                                    message.Append(l.Substring(0, l.Length - 7)).Append("Label_").Append(Labels.IndexOf(n)).Append("\r\n");
                                }
                                else
                                {
                                    message.Append (l).Append ("\n");
                                }
                            }
                            catch
                            {
                                message.Append (l).Append ("\n");
                            }
                        break;
                        case "JUMP":
                             try
                            {
                                n += Convert.ToInt16 (l.Substring (l.Length - 5, 4), 16);
                                n = (n + 4) & 0xffff;
                                if (Labels.IndexOf(n) >= 0)
                                {
                                    message.Append(l.Substring(0, l.Length - 7)).Append("Label_").Append(Labels.IndexOf(n)).Append("\r\n");
                                }
                                else
                                {
                                    message.Append (l).Append ("\n");
                                }
                           }
                             catch
                            {
                                message.Append (l).Append ("\n");
                            }
                        break;
                        case "SetE":
                        if (l.IndexOf ("enable") > 0)
                        {
                            try
                            {
                                n += Convert.ToInt16(l.Substring(l.Length - 5, 4), 16);
                                if (l.Substring(5).StartsWith("SetEventPort"))
                                    n = (n + 11) & 0xffff;
                                else
                                    n = (n + 5) & 0xffff;
                                if (Labels.IndexOf(n) >= 0)
                                {
                                    message.Append(l.Substring(0, l.Length - 7)).Append("Label_").Append(Labels.IndexOf(n)).Append("\r\n");
                                }
                                else
                                {
                                    message.Append(l).Append("\n");
                                }
                            }
                            catch
                            {
                                message.Append(l).Append("\n");
                            }
                        }
                        else
                        {
                            message.Append(l).Append("\n");
                        }
                        break;
                        default:
                            message.Append (l).Append ("\n");
                            break;

                    }
                }
            }

            char[] sep2 = { '\n' };
            string[] lines2 = message.ToString().Split(sep2);
            message.Clear();
            // Every line is tried, indented payload lines included; their first four characters
            // are spaces, the parse fails and no label line is added.
            foreach (string l in lines2 )
            {
                try
                {
                    ptr =  Labels.IndexOf(Convert.ToInt32(l.Substring(0, 4), 16) );
                }
                catch 
                {
                    ptr = -1;
                }
                if (ptr >=0)
                {
                    message.Append(Labels[ptr].ToString("X4")).Append(" Label_").Append(ptr).Append(":\r\n");
                }
                message.Append (l + "\n");
            }

            azukiControl2.Text = message.ToString ();
            this.Refresh();
            Cursor.Current = Cursors.Default;
            progressBar1.Value = 0;
        }

        /// <summary>
        /// Converts hex text into bytes two characters at a time. Leading white space is removed
        /// first and after every pair, line breaks are dropped, "00" gives 0, any other pair is
        /// parsed as hex and silently left out if it is not hex, and a single character left at the
        /// end is ignored. It always returns true; "1F 24\r\n0A" gives 1F, 24, 0A.
        /// </summary>
        private bool string2byte(string stringCode, out byte[] byteCode )
        {
            List<byte> byteArray = new List<byte>();
            int n;
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo ("en-us");
            // An empty separator array makes TrimStart remove white space characters.
            stringCode = stringCode.TrimStart (new char[] { });
            while (stringCode.Length > 1)
            {
                if (stringCode[0] == '\r')
                {
                    stringCode = stringCode.Substring(1).Trim ();
                }
                else if (stringCode[0] == '\n')
                {
                    stringCode = stringCode.Substring(1).Trim ();
                }
                else if (stringCode.Length >= 2)
                {
                    if (stringCode[0] == '0' && stringCode[1] == '0')
                    {
                        byteArray.Add((byte)0);
                    }
                    else if (Int32.TryParse(stringCode.Substring(0, 2), System.Globalization.NumberStyles.HexNumber , ci, out n))
                    {
                        byteArray.Add ((byte)n);
                    }
                    stringCode = stringCode.Substring(2).Trim();
                }
                else
                {
                    stringCode = "";
                }
            }
            byteCode =  byteArray.ToArray();
            return true;
        }

        /// <summary>
        /// Loads a binary file and extracts the first macro definition with macro number 1: it
        /// looks for the bytes 1F 28 65 12 01, reads the body length from the next two bytes low
        /// first, starts the body nine bytes after the match and copies it into pmacroCode and
        /// objectSize, then shows it as a hex dump.
        /// </summary>
        private void btnLoadBin_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (System.IO.File.Exists(dialog.FileName))
                {
                    byte[] byteArray;
                    int i;
                    StringBuilder str = new StringBuilder("");
                    System.IO.FileStream fs = new System.IO.FileStream(dialog.FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    System.IO.BinaryReader br = new System.IO.BinaryReader(fs);
                    byteArray = new byte[fs.Length];
                    br.Read(byteArray, 0, (int)fs.Length);
                    i = 0;

                    // The bound i + 6 < Length keeps both length bytes inside the array for every
                    // candidate position.
                    for (i = 0; i + 6 < byteArray.Length; i++)
                    {
                        if (byteArray[i] == 0x1f && byteArray[i + 1] == 0x28 && byteArray[i + 2] == 0x65 && byteArray[i + 3] == 0x12 && byteArray[i + 4] == 0x01)
                        {
                            int codeLength;
                            codeLength = byteArray[i + 6] * 256 + byteArray[i + 5];
                            // Length bytes 00 80 give 32768, which is still accepted; 01 80 gives
                            // 32769, which stops the search with a message and leaves pmacroCode
                            // as it was.
                            if (codeLength > 32768)
                            {
                                MessageBox.Show ("Error: Macro is larger than 32KB.");
                                break;
                            }
                            i += 9;
                            // When the declared body runs past the end of the file, pmacroCode is
                            // cleared so the hex view is left unchanged.
                            if ((i + codeLength) <= byteArray.Length)
                            {
                                pmacroCode = new byte[codeLength];
                                Array.Copy(byteArray, i, pmacroCode, 0, codeLength); 
                                objectSize = codeLength;
                                break;
                            }
                            else
                            {
                                MessageBox.Show("File formatt error, or No Macrocode is found.");
                                pmacroCode = null;
                                break;
                            }
                        }

                    }
                    br.Dispose ();
                    fs.Dispose();
                    // When no header is found, pmacroCode and objectSize keep what they held
                    // before this click, and that code is displayed again.
                    if (pmacroCode != null)
                    {
                        for (i = 0; i < pmacroCode.Length; i++)
                        {
                            str.Append (pmacroCode[i].ToString ("X2")).Append (" ");
                            if (i % 16 == 15)
                                str.Append ("\r\n");
                        }
                        this.azukiControl1.Text = str.ToString ();
                    }
                }
            }
        }

        /// <summary>
        /// Builds the find context menu for the mnemonic editor, applies the language texts and
        /// sets up keyword highlighting. CurrentLanguage is read only here, so it has to be set
        /// before the form loads; later changes do not relabel anything.
        /// </summary>
        private void CodeViewer_Load(object sender, EventArgs e)
        {
            azukiControl2.ContextMenuStrip = new ContextMenuStrip();
            azukiControl2.ContextMenuStrip.Items.Clear();
            ToolStripMenuItem mnu = new ToolStripMenuItem();
            mnu.Text = "Find  (Ctrl-F)";
            mnu.Click += new System.EventHandler(this.mnu1_Click);
            mnu.Tag = 1;
            azukiControl2.ContextMenuStrip.Items.Add(mnu);
            if (CurrentLanguage == "Japanese")
            {
                buttonViewMnemonic.Text = "バイナリ→ニーモニック";
                buttonWritePMacro.Text = "Pマクロ書込";
                buttonASM.Text = "ニーモニック→バイナリ";
                buttonSaveMnemonic.Text = "ニーモニックファイル保存";
                btnLoadBin.Text = "バイナリファイルを開く";
                buttonStartPMacro.Text = "Pマクロ実行開始";
                buttonSaveBin.Text = "バイナリを保存";
                buttonOpenMnemonic.Text = "ニーモニックファイルを開く";
                labelBinCode.Text = "バイナリコード";
                labelMnemonic.Text = "ニーモニックコード";
                binaryIsNotAvilable = "バイナリコードがありません。";
                PMacroTooLarge = "Pマクロコードが大きすぎます。\r\nサイズ = ";
                PMacroHasBeenWritten = "Pマクロ書き込み完了しました。\r\n \"Yes\"をクリックするとPマクロを実行します。";
            }
            else
            {
                buttonViewMnemonic.Text = "Binary -> Mnemonic";
                buttonWritePMacro.Text = "Write PMacro";
                buttonASM.Text = "Mnemonic -> Binary";
                buttonSaveMnemonic.Text = "Save Mnemonic";
                btnLoadBin.Text = "Open Binary";
                buttonStartPMacro.Text = "Start PMacro";
                buttonSaveBin.Text = "Save Binary";
                buttonOpenMnemonic.Text = "Open Mnemonic";
                labelBinCode.Text = "Binary Code";
                labelMnemonic.Text = "Mnemonic Code";
                binaryIsNotAvilable = "Bianry Code is not avilable.";
                PMacroTooLarge = "P Macro code is too large.\r\nCurrent size = ";
                PMacroHasBeenWritten = "PMacro is written.\r\nClick \"Yes\" to start the PMacro.";
            }
            // Saved after localisation so that closing the find box restores the localised
            // caption.
            mnemonicLabel = labelMnemonic.Text;

            // Keyword sets come from AzukiKeyWords. Text between double quotes is highlighted as a
            // string and the rest of a line after #REM, // or ' as a comment, the same comment
            // forms preprocessor copies unchanged.
            KeywordHighlighter keywordHighlighter = new KeywordHighlighter();

            AzukiKeyWords keywords = new AzukiKeyWords();

            keywordHighlighter.AddKeywordSet (keywords.keywords, CharClass.Keyword, false);
            keywordHighlighter.AddKeywordSet (keywords.keywords2, CharClass.Keyword2, false);
            keywordHighlighter.AddKeywordSet (keywords.macrocodes, CharClass.Macro, false);

            keywordHighlighter.AddEnclosure ("\"", "\"", CharClass.String);
            keywordHighlighter.AddLineHighlight ("#REM", CharClass.Comment);
            keywordHighlighter.AddLineHighlight ("//", CharClass.Comment);
            keywordHighlighter.AddLineHighlight ("'", CharClass.Comment);
            azukiControl2.Highlighter = keywordHighlighter;
            // The error panel and its splitter are shown only after an assembly reports errors or
            // missing labels.
            panelError.Visible = false;
            splitterError.Visible = false;
            textBoxError.Text = "";
        }
        /// <summary>
        /// Switches the eight action buttons together while a port or file operation runs; the port
        /// list, option check box and find controls stay usable.
        /// </summary>
        private void enableButtons(bool enable)
        {
            buttonViewMnemonic.Enabled = enable;
            buttonWritePMacro.Enabled = enable;
            buttonASM.Enabled = enable;
            btnLoadBin.Enabled = enable;
            buttonStartPMacro.Enabled = enable;
            buttonSaveBin.Enabled = enable;
            buttonSaveMnemonic.Enabled = enable;
            buttonOpenMnemonic.Enabled = enable;
        }
        /// <summary>
        /// Sends the current object code to the device through the selected serial port at 38400
        /// baud, no parity: size checks, optional block choice, a fixed sequence of writes with
        /// waits, an optional start of the macro, then the terminal window on the same port. The
        /// buttons stay disabled from the port lookup until the terminal closes.
        /// </summary>
        private void buttonWritePMacro_Click(object sender, EventArgs e)
        {
            if (pmacroCode == null || objectSize == 0)
            {
                MessageBox.Show (binaryIsNotAvilable);
                return;
            }
            // 32768 bytes is the bound for any block; the block-dependent limit is checked after
            // the options dialog.
            if (objectSize > 32768)
            {
                MessageBox.Show (PMacroTooLarge+pmacroCode.Length.ToString() + " byte. (32KB Max.)");
                return;

            }

            if (pmo == null)
            {
                pmo = new PM_Option();
            }
            // With Option unchecked the dialog is not shown and block 1 is used; with it checked,
            // closing the dialog with anything but OK ends the handler without writing.
            if (checkBoxOption.Checked == false || pmo.ShowDialog() == DialogResult.OK)
            {
                // If several radio buttons were checked, the last test would win; with none
                // checked the value stays 1.
                int blocknum = 1;
                if (checkBoxOption.Checked == true)
                {
                    if (pmo.radioButton1.Checked)
                        blocknum = 1;
                    if (pmo.radioButton2.Checked)
                        blocknum = 2;
                    if (pmo.radioButton3.Checked)
                        blocknum = 3;
                    if (pmo.radioButton4.Checked)
                        blocknum = 4;
                }
                // The code may occupy the chosen block and those after it out of four 8192-byte
                // blocks: block 1 allows 32768 bytes, block 2 24576, block 3 16384 and block 4
                // 8192.
                if (objectSize > (5 - blocknum) * 8192)
                {
                    MessageBox.Show(PMacroTooLarge + objectSize.ToString() + " byte. (" + ((5 - blocknum) * 8192).ToString() + "Byte Max.)");
                    return;
                }
                // Blocks used are the size rounded up to 8192, so 10000 bytes gives (10000 + 8191)
                // / 8192 = 2; the user can still cancel here.
                if (objectSize >= 8192)
                {
                    if (MessageBox.Show("Use " + (((objectSize + 8191) / 8192).ToString() + " Block(s)."), "P Macro", MessageBoxButtons.OKCancel) != DialogResult.OK)
                        return;
                }
                enableButtons (false);
                progressBar1.Value = 0;
                Cursor.Current = Cursors.WaitCursor;
                
                // A temporary CommunicationPort is built only to call comPortNumber on the combo
                // box text; an empty result is treated as no port selected.
                string com = new CommunicationPort(comboBox2.Text, 38400, Parity.None).comPortNumber (comboBox2.Text);
                if (com == "")
                {
                    MessageBox.Show (LNG.words.pleaseSelectCommPort);
                    enableButtons (true);
                    return;
                }
                
                CommunicationPort cp;
                try
                {
                    cp = new CommunicationPort(com, 38400, Parity.None);
                }
                catch
                {
                    MessageBox.Show (LNG.words.pleaseSelectCommPort);
                    enableButtons (true);
                    return;
                }

                try
                {
                    // Open failures dispose the port object and re-enable the buttons before
                    // returning.
                    cp.Open ();
                }
                catch
                {
                    cp.Dispose();
                    MessageBox.Show (LNG.words.failToOpenCommport);
                    enableButtons (true);
                    return;
                }


                int len;
                // deep initialize
                cp.Write (GT.DeepInitialize(out len), 0, len);
                // Waits three seconds after the GT.DeepInitialize bytes, then reads with a 1 ms
                // timeout until a read throws, discarding whatever arrived meanwhile; the empty
                // catch is what ends that loop.
                System.Threading.Thread.Sleep (3000);
                cp.ReadTimeout = 1;
                try
                {
                    while (true)
                    {
                        cp.ReadByte ();
                    }
                }
                catch {;}
                // Back to a 100 ms timeout for the rest of the session.
                cp.ReadTimeout = 100;

                // User Setting In 
                cp.Write (GT.userSetupModeIn(out len), 0, len);
                
                // Display Supend
                cp.Write (GT.memorySwSetting(19,0,out len), 0, len);

                // Write Macro
                cp.Write (GT.FromMacroDifineHeader (blocknum, objectSize, 0, 0, out len), 0, len);
                // The writes after the drain go in this order: GT.userSetupModeIn,
                // GT.memorySwSetting(19, 0), the header from GT.FromMacroDifineHeader for the
                // chosen block and objectSize, then exactly objectSize bytes of pmacroCode,
                // matching the size the header was built with.
                cp.Write(pmacroCode, 0 , objectSize);

                cp.Write (GT.userSetupModeOut(out len), 0, len);
                // Another three seconds after the GT.userSetupModeOut bytes before the user is
                // asked whether to start the macro.
                System.Threading.Thread.Sleep (3000);
                if (MessageBox.Show ( PMacroHasBeenWritten,"GTOMP-PMacro Tool", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    JaltaNex.GTModule.macroCode mn;
                    // Block 1, and any value outside 2 to 4, selects pmacroFrom1.
                    switch (blocknum)
                    {
                        default:
                            mn = JaltaNex.GTModule.macroCode.pmacroFrom1;
                            break;
                        case 2:
                            mn = JaltaNex.GTModule.macroCode.pmacroFrom2;
                            break;
                        case 3:
                            mn = JaltaNex.GTModule.macroCode.pmacroFrom3;
                            break;
                        case 4:
                            mn = JaltaNex.GTModule.macroCode.pmacroFrom4;
                            break;
                    }


                    cp.Write (GT.MacroExecution (mn,0,0,out len),0,len);
                }

                cp.Close ();
                cp.Dispose ();
                // openTerminal shows the terminal modally, so this handler returns and re-enables
                // the buttons only after that window closes.
                openTerminal (com); 

                enableButtons (true);
            }
            Cursor.Current = Cursors.Default;

        }
        /// <summary>
        /// A new Terminal is built, with a line break appended to both of its text boxes, only when
        /// none exists or the previous one was disposed; otherwise the existing window, made with
        /// the port name it received then, is shown again.
        /// </summary>
        private void openTerminal(string comName)
        {
            if (term == null || term.IsDisposed)
            {
                term = new Terminal(comName); 
                term.txtCMD.Text += "\r\n";
                term.textBoxRead.Text += "\r\n";
            }
            term.ShowDialog();
        }

        /// <summary>
        /// Expands #define substitutions. A first pass collects NAME VALUE pairs, a later
        /// definition of the same name replacing an earlier one; the second walks the source with
        /// cnt, copying comments, #define lines, separators and quoted strings unchanged and
        /// replacing each word that is a defined name. Each replacement is logged in defineOffset
        /// and shifts the saved selection, so defineOffset must already be a list. With "#define N
        /// 1000", "LET# A = N" becomes "LET# A = 1000" and logs the output position of 1000 with
        /// delta 3.
        /// </summary>
        private string preprocessor(string source)
        {
            progressBar1.Enabled = true;
            progressBar1.Visible = true;
            StringBuilder ret = new StringBuilder();
            Dictionary<string, string> Define = new Dictionary<string, string>();

            string[] dlm = { "\r\n" };
            String[] line = source.Split(dlm, StringSplitOptions.RemoveEmptyEntries);
            string[] sepchr = {" ", "\t" };
            foreach (var l in line)
            {
                // Only lines whose first non-blank text is "#define " count; the name and value
                // are the second and third tokens split on spaces and tabs, and anything after the
                // third token is ignored.
                if (l.TrimStart (new char[]{}).StartsWith("#define ")) 
                {
                    string[] def = l.Split (sepchr, StringSplitOptions.RemoveEmptyEntries);
                    if (def.Length >= 3 && def[0] == "#define")
                    {
                        Define[def[1]] = def[2];
                    }
                }
            }

            int percentage = 0;
            int total = source.Length;
            int cnt = 0;


            while (cnt < total)
            {
                // The percentage rises in steps of 5 while it trails 90% of the position, so
                // during the scan it never goes above 90; it is cleared at the end.
                if (percentage < (cnt * 90 / total ))
                {
                    percentage += 5;
                    if (percentage > 100)
                        percentage = 100;
                    progressBar1.Value = percentage;
                }

                // s is the rest of the current line from cnt, including its '\n', so a comment
                // start met at any token boundary copies the rest of the line unchanged.
                string s = source.Substring(cnt);
                if (s.Contains("\n")) 
                    s = s.Substring(0, s.IndexOf("\n") + 1);  // その行だけにする。

                if (s.StartsWith("//") || s.StartsWith("'") || s.StartsWith("#REM") || s.StartsWith("#define"))
                {
                    ret.Append(s);
                    cnt += s.Length;
                    continue;
                }
                else if (s.StartsWith(" ") || s.StartsWith(",") || s.StartsWith("\r") || s.StartsWith("\n") || s.StartsWith("\t") || s.StartsWith("(") || s.StartsWith(")") || s.StartsWith("{") || s.StartsWith("}") || s.StartsWith("[") || s.StartsWith("]") || s.StartsWith("=") || s.StartsWith("!") || s.StartsWith("/") || s.StartsWith("*") || s.StartsWith("^") || s.StartsWith("<") || s.StartsWith(">") || s.StartsWith("^") || s.StartsWith("%") || s.StartsWith(":"))
                {
                    // Separators are copied one character per pass. '+', '-', '&' and '|' are not
                    // in these lists, so text such as N+1 is looked up as the single word "N+1"
                    // and is not replaced.
                    ret.Append(source.Substring(cnt++, 1));
                }
                else if (source.Substring(cnt).StartsWith("\"")) // strings in quatarion
                {
                    // The string, both quotes included, is copied in one step, so names inside
                    // quotes are never replaced.
                    s = source.Substring(cnt + 1);
                    if (s.Contains ("\"")) s = "\"" + s.Substring(0, s.IndexOf("\"")+1);
                    ret.Append(s);
                    cnt += s.Length;
                    continue;
                }
                else
                {
                    string[] op = { " ", ",", "\r", "\n", "\t", "(", ")", "{", "}", "[", "]", "=", "!", "/", "*", "^", "<", ">", "^", "%", ":" };
                    // The first word is taken from at most the next 100 characters. The current
                    // character is not a separator, so w[0] is never empty and cnt always
                    // advances.
                    string[] w = source.Substring (cnt, Math.Min(100, source.Length-cnt)).Split(op, StringSplitOptions.None);
                    if (Define.Keys.Contains(w[0]))
                    {
                        // Element 0 is the output length before the replacement, element 1 the
                        // length change, e.g. 3 when N is replaced by 1000.
                        int[] off = { ret.Length, (Define[w[0]].Length - w[0].Length) };
                        defineOffset.Add(off);
                        ret.Append(Define[w[0]]);

                        // Selection ends lying after this word move by the same delta so they
                        // still mark the same text in the expanded source.
                        if (sourceSelStart > cnt)
                            sourceSelStart += (Define[w[0]].Length - w[0].Length);
                        if (sourceSelEnd > cnt)
                            sourceSelEnd += (Define[w[0]].Length - w[0].Length);
                    }
                    else
                    {
                        ret.Append(w[0]);
                    }
                    cnt += w[0].Length;
                    continue;
                }
            }
            progressBar1.Value = 0;
            progressBar1.Enabled = false;
            return ret.ToString ();
        }

        /// <summary>
        /// Assembles the mnemonic editor: captures the selection, expands defines, writes the
        /// result to source.txt beside the executable and reads it back as UTF-8, runs PMacroAsm,
        /// shows the object code as a hex dump with the bytes of the selected source highlighted,
        /// stores the code in pmacroCode, and lists any errors under the editor with wavy
        /// underlines at their source positions.
        /// </summary>
        private void buttonASM_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            // Has to run before preprocessor, which moves these positions to the expanded text.
            azukiControl2.GetSelection(out sourceSelStart, out sourceSelEnd);

            int selectStart;
            int selectEnd;

            // Marking ID 1 is the red wave for errors in the mnemonic editor and ID 2 the
            // background for the selected object bytes in the hex editor; the Mark and Unmark
            // calls below use these IDs.
            UnderlineTextDecoration utd = new UnderlineTextDecoration(LineStyle.Waved, Color.Red);
            Marking.Register(new MarkingInfo(1, "error"));
            azukiControl2.ColorScheme.SetMarkingDecoration(1, utd);

            BgColorTextDecoration bg = new BgColorTextDecoration(Color.YellowGreen);
            Marking.Register(new MarkingInfo(2, "selected"));
            azukiControl1.ColorScheme.SetMarkingDecoration(2, bg);

            string s = Application.ExecutablePath;
            s = System.IO.Path.GetDirectoryName(s);
            string f = System.IO.Path.Combine(s, "source.txt");
            if (System.IO.File.Exists(f))
            {
                System.IO.File.Delete(f);
            }
            // StreamWriter's default encoding is UTF-8, the same encoding the reader below uses.
            System.IO.StreamWriter st = new System.IO.StreamWriter(f);
            // A fresh list for this run, created before preprocessor appends to it and then shared
            // with the assembler.
            defineOffset = new List<int[]>();
            st.Write(preprocessor(azukiControl2.Text));
            st.Dispose();

            azukiControl1.Text = "";
            this.Refresh();
            System.IO.StreamReader sr = new System.IO.StreamReader(f, Encoding.UTF8);

            string code = sr.ReadToEnd();
            PMacroAsm asm = new PMacroAsm();

            asm.GT = GT;
            asm.defineOffset = defineOffset;
            asm.sourceSelStart = sourceSelStart;
            asm.sourceSelEnd = sourceSelEnd;
            // The returned length becomes objectSize, and the write and save handlers send only
            // that many bytes.
            int len = asm.ASM(code);
            objectSize = len;
            selectStart = asm.objSelStart;
            selectEnd = asm.objSelEnd;
            int selStart =0;
            int selEnd =0;

            if (asm.ErrorList != "")
            {
                MessageBox.Show ("ERROR:\r\n\r\n" + asm.ErrorList);
            }
            // The size is shown against the 32768-byte limit, so 4096 bytes gives 12%. Missing
            // labels are counted as the '\r' characters in missingLabels, and that count is shown
            // only when it contains a line break.
            MessageBox.Show("Code Size = " + len.ToString() + " byte. [" + (len * 100 / 32768).ToString() + "%]\r\nNumber of Error(s) = " + asm.ErrorRange.Count.ToString() + ((asm.missingLabels.Contains ("\n")) ? "\r\nMissing Lable(s) = " +(asm.missingLabels.Length - asm.missingLabels.Replace ("\r","").Length ).ToString () : ""));
            StringBuilder str = new StringBuilder();
            // Builds the 50-character-per-line hex dump and records where the selected bytes fall
            // in it: selStart is where byte selectStart begins and selEnd two characters past
            // where byte selectEnd begins, after its two hex digits. Byte 16 starts at 16 x 3 + 2
            // = 50.
            for (int i = 0; i < len; i++)
            {
                if (i == selectStart)
                    selStart = str.ToString().Length;
                if (i == selectEnd)
                    selEnd = str.ToString().Length + 2;
                str.Append(asm.ObjectCode[i].ToString("X2")).Append(" ");
                if ((i & 15) == 15)
                    str.Append("\r\n");
            }
            // A final line break is added when the length is not a multiple of 16, or is 0, so the
            // text always ends with one.
            if (!str.ToString ().EndsWith ("\r\n"))
                str.Append ("\r\n"); 
            azukiControl1.Text = str.ToString();
            azukiControl1.Document.Unmark(0, azukiControl1.Text.Length, 2);
            // Highlights only when the selection maps to at least one byte and selectEnd lies
            // within the text; earlier highlights are removed first in any case.
            if (selectStart < selectEnd && azukiControl1.Text.Length > selectEnd)
            {
                azukiControl1.Document.Mark(selStart, selEnd, 2);
            }
            azukiControl1.SetSelection(selStart, selStart);
            azukiControl1.ScrollToCaret();
            // A copy of the whole ObjectCode array; objectSize limits what is later sent or saved
            // from it.
            pmacroCode = (byte[])asm.ObjectCode.Clone();
            azukiControl2.Document.Unmark(0, azukiControl2.Text.Length, 1);
            // With no errors and no missing labels the error panel is hidden and cleared.
            if (asm.ErrorRange.Count == 0 && asm.missingLabels.Contains ("\n") == false)
            {
                panelError.Visible = false;
                splitterError.Visible = false;
                textBoxError.Text = "";
            }
            else
            {
                str.Clear();
                str.Append("Error list\r\n");
                int j = 1;
                string source = azukiControl2.Text;
                int errorIndex = -1;
                // ErrorRange and ErrorComment are parallel lists: errorIndex picks the message
                // that belongs to each range.
                foreach (var r in asm.ErrorRange)
                {
                    errorIndex++;
                    int errorStart=r.X;
                    int errorEnd=r.Y;
                    int grown = 0;  // the assembler has taken off the substitutions before the line; those in it lengthen its end
                    foreach (var off in defineOffset)
                    {
                        // Example: a range from 18 to 30 and a substitution at expanded position
                        // 20 that grew by 3 gives an end of 27, with nothing grown before it.
                        if (errorStart <= off[0] - grown && off[0] - grown < errorEnd)
                           errorEnd -= off[1];
                        grown += off[1];
                    }
                    azukiControl2.Document.Mark (errorStart, errorEnd,1);
                    str.Append("No.").Append(j++).Append(":  Line ").Append((source.Substring (0,errorStart).Length - source.Substring (0,errorStart).Replace ("\n","").Length+1).ToString () ).Append(": ").Append(asm.ErrorComment[errorIndex]).Append("\r\n");
                }
                if (asm.missingLabels.Contains ("\n"))
                {
                    str.Append ("\r\nMissing Labels\r\n").Append(asm.missingLabels);
                }
                panelError.Visible = true;
                splitterError.Visible = true;
                textBoxError.Text = str.ToString();
                
            }
            azukiControl2.Refresh();
            sr.Dispose();
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Starts a macro already stored on the device without writing code: initialise, wait,
        /// GT.memorySwSetting(19, 0), then the execution command for the chosen block, then the
        /// terminal. It does not check pmacroCode.
        /// </summary>
        private void buttonStartPMacro_Click(object sender, EventArgs e)
        {
            if (pmo == null)
            {
                pmo = new PM_Option();
            }
            // The buttons are disabled before the option dialog and re-enabled at the end
            // whichever way the dialog closes.
            enableButtons (false);
            if (checkBoxOption.Checked == false || pmo.ShowDialog() == DialogResult.OK)
            {
                int blocknum = 1;
                if (checkBoxOption.Checked == true)
                {
                    if (pmo.radioButton1.Checked)
                        blocknum = 1;
                    if (pmo.radioButton2.Checked)
                        blocknum = 2;
                    if (pmo.radioButton3.Checked)
                        blocknum = 3;
                    if (pmo.radioButton4.Checked)
                        blocknum = 4;
                }
                    
                string com = new CommunicationPort(comboBox2.Text, 38400, Parity.None).comPortNumber (comboBox2.Text);
                if (com == "")
                {
                    MessageBox.Show (LNG.words.pleaseSelectCommPort);
                    enableButtons (true);
                    return;
                }
                
                CommunicationPort cp;
                try
                {
                    cp = new CommunicationPort(com, 38400, Parity.None);
                }
                catch
                {
                    MessageBox.Show (LNG.words.pleaseSelectCommPort);
                    enableButtons (true);
                    return;
                }

                try
                {
                    cp.Open ();
                }
                catch
                {
                    cp.Dispose ();
                    MessageBox.Show (LNG.words.failToOpenCommport);
                    enableButtons (true);
                    return;
                }

                int len;

                // deep initialize
                cp.Write (GT.DeepInitialize(out len), 0, len);
                // Unlike the write handler, bytes received during the wait are not drained here.
                System.Threading.Thread.Sleep (3000);
                cp.ReadTimeout = 100;
                
                // Display Supend
                cp.Write (GT.memorySwSetting (19, 0, out len), 0, len);
                JaltaNex.GTModule.macroCode mn;
                switch (blocknum)
                {
                    default:
                        mn = JaltaNex.GTModule.macroCode.pmacroFrom1;
                        break;
                    case 2:
                        mn = JaltaNex.GTModule.macroCode.pmacroFrom2;
                        break;
                    case 3:
                        mn = JaltaNex.GTModule.macroCode.pmacroFrom3;
                        break;
                    case 4:
                        mn = JaltaNex.GTModule.macroCode.pmacroFrom4;
                        break;
                }

                cp.Write (GT.MacroExecution (mn, 0, 0, out len), 0, len);
                cp.Close ();
                cp.Dispose ();
                openTerminal (com);
            }
            enableButtons (true);
            Cursor.Current = Cursors.Default;
            return;
        }

        private void textBoxError_Click(object sender, EventArgs e)
        {
            int p = ((TextBox)sender).SelectionStart;
            string[] s = ((TextBox)sender).Text.Substring(0, p).Split(new char[]{'\r'});
            string t = ((TextBox)sender).Lines[s.Length - 1];
            if (t.Contains("Line"))
            {
                int trLine = -1;
                t = t.Substring(t.IndexOf("Line") + 4);
                if (t.Contains(":"))
                    t = t.Substring(0, t.IndexOf(":"));
                if (Int32.TryParse (t, out trLine ))
                {
                    try
                    {
                        azukiControl2.SetSelection (azukiControl2.GetLineHeadIndex (trLine-1), azukiControl2.GetLineHeadIndex (trLine-1));
                        azukiControl2.Focus ();
                        azukiControl2.ScrollToCaret ();
                    }
                    catch
                    {
                        ;
                    }
                }
            }
        }
        /// <summary>
        /// Converts the mnemonic editor text with toPostfix and shows the result in the hex editor.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            string s = azukiControl2.Text;
            azukiControl1.Text = toPostfix (ref s).ToString ();
        }

        /// <summary>
        /// Converts an infix expression over the single-letter registers A to P into postfix,
        /// consuming line as it goes. An incoming operator goes on the local stack when it has
        /// higher priority than the top, otherwise the top one is output first; at ")" or the end
        /// the rest are output from the top down, and "(" recurses with the inner call consuming
        /// its ")". "A+B*C" gives "A B C * + " and "A*B+C" gives "A B * C + ".
        /// </summary>
        private StringBuilder toPostfix(ref string line)
        {
            StringBuilder buffer = new StringBuilder("");
            string[] stack = new string[100];
            int p = 0;
            while (line.Length > 0)
            {
                line = line.TrimStart();
                string tm;
                if (line.StartsWith("("))
                {
                    line = line.Substring(1);
                    buffer.Append(toPostfix(ref line));
                }
                else if (getTerm(ref line, out tm))
                {
                    buffer.Append(tm).Append(" ");
                }

                string op;

                if (getOperator(ref line, out op))
                {
                    // Only one operator is popped per incoming operator, and equal priority also
                    // pops, so "A-B+C" gives "A B - C + ".
                    if (p == 0 || priority (stack[p - 1]) < priority (op))
                    {
                        stack[p++] = op;
                    }
                    else
                    {
                        buffer.Append(stack[--p]).Append(" ");
                        stack[p++] = op;
                    }
                }
                else  //  ")" or nothing
                {
                    for (int i = p; i > 0; i--)
                    {
                        buffer.Append(stack[i - 1]).Append(" ");
                    }
                    return buffer;
                }
            }
            return buffer;
        }
        /// <summary>
        /// Accepts one character from A to P as a term and removes it; anything else, digits
        /// included, gives false and leaves the line as it was apart from leading spaces.
        /// </summary>
        private bool getTerm(ref string line, out string term)
        {
            line = line.TrimStart();
            if (line.Trim () == "")
            {
                term = "";
                return false;
            }
            string c = line.Substring (0, 1);
            switch (c)
            {
                case "A":
                case "B":
                case "C":
                case "D":
                case "E":
                case "F":
                case "G":
                case "H":
                case "I":
                case "J":
                case "K":
                case "L":
                case "M":
                case "N":
                case "O":
                case "P":
                    term = line.Substring (0, 1);
                    line = line.Substring(1).TrimStart();
                    return true;
                default:
                    term = "";
                    return false;

            }
        }
        /// <summary>
        /// * and / bind tighter than + and -, which bind tighter than &amp;, | and ^; any other
        /// string gets 0.
        /// </summary>
        private int priority(string ope)
        {
            switch (ope)
            {
                case "+":
                    return 10;
                case "-":
                    return 10;
                case "*":
                    return 20;
                case "/":
                    return 20;
                case "&":
                    return 5;
                case "|":
                    return 5;
                case "^":
                    return 5;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Returns true for one of the seven operator characters and removes it. A ")" is removed
        /// but returns false, which makes toPostfix close the current level; any other character
        /// returns false without being consumed.
        /// </summary>
        private bool getOperator(ref string line, out string ope)
        {
            line = line.TrimStart();
            if (line.Trim() == "")
            {
                ope = "";
                return false;
            }
            switch (line.Substring(0, 1))
            {
                case ")":
                    ope = "";
                    line = line.Substring(1);
                    return false;
                case "+":
                case "-":
                case "*":
                case "/":
                case "&":
                case "|":
                case "^":
                    ope = line.Substring (0,1);
                    line = line.Substring (1).TrimStart ();
                    return true;
                default:
                    ope = "";
                    return false;
            }
        }

        /// <summary>
        /// Writes the byte stream the port writer sends after its initialise step, without the
        /// GT.memorySwSetting write, to a file: GT.userSetupModeIn, the macro header for the chosen
        /// block, objectSize code bytes, GT.userSetupModeOut, then 2048 zero bytes. Size checks and
        /// block choice work as in buttonWritePMacro_Click.
        /// </summary>
        private void buttonSaveBin_Click(object sender, EventArgs e)
        {
            if (pmacroCode == null || objectSize == 0)
            {
                MessageBox.Show ("Binary code is not available.");
                return;
            }
            if (pmacroCode.Length > 32768)
            {
                MessageBox.Show ("P Macro code is too large.\r\nCurrent size = " + pmacroCode.Length.ToString () + " byte. (32KB Max.)");

                return;
            }

            if (pmo == null)
            {
                pmo = new PM_Option();
            }
            if (checkBoxOption.Checked == false || pmo.ShowDialog() == DialogResult.OK)
            {
                int blocknum = 1;
                if (checkBoxOption.Checked == true)
                {
                    if (pmo.radioButton1.Checked)
                        blocknum = 1;
                    if (pmo.radioButton2.Checked)
                        blocknum = 2;
                    if (pmo.radioButton3.Checked)
                        blocknum = 3;
                    if (pmo.radioButton4.Checked)
                        blocknum = 4;
                }
                if (objectSize > (5 - blocknum) * 8192)
                {
                    MessageBox.Show(PMacroTooLarge + objectSize.ToString() + " byte. (" + ((5 - blocknum) * 8192).ToString() + "Byte Max.)");
                    return;
                }
                // The confirmation appears only for 8192 bytes or more; cancelling it returns
                // before the buttons are disabled.
                if (objectSize >= 8192 && MessageBox.Show("Use " + (((objectSize + 8191) / 8192).ToString() + " Block(s)."), "P Macro", MessageBoxButtons.OKCancel) != DialogResult.OK)
                    return;
                
                enableButtons (false);
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "Binary File(*.bin)|*.bin|All files(*.*)|*.*";
                if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    progressBar1.Value = 0;
                    Cursor.Current = Cursors.WaitCursor;
                    // The existing file is deleted first, so opening in Append mode starts from an
                    // empty file.
                    if (System.IO.File.Exists(sfd.FileName))
                    {
                        System.IO.File.Delete(sfd.FileName);
                    }
                    System.IO.FileStream myfs = new System.IO.FileStream(sfd.FileName, System.IO.FileMode.Append);
                    int len;
                    // User Setting In 
                    myfs.Write (GT.userSetupModeIn(out len), 0, len);

                    myfs.Write (GT.FromMacroDifineHeader (blocknum, objectSize, 0, 0, out len),0 ,len);
                    myfs.Write(pmacroCode, 0, objectSize);

                    myfs.Write (GT.userSetupModeOut(out len), 0, len);

                    // padding
                    byte[] pad = new byte[2048];
                    myfs.Write (pad, 0, 2048);

                    myfs.Close();
                    myfs.Dispose();
                    MessageBox.Show("PMacro is saved.");
                    Cursor.Current = Cursors.Default;
                }
                sfd.Dispose();
                enableButtons (true);
            }
        }

        /// <summary>
        /// Saves the mnemonic editor text. WriteLine adds a line break after the text, and the
        /// StreamWriter uses its default UTF-8 encoding; OverwritePrompt asks before the old file
        /// is deleted.
        /// </summary>
        private void buttonSaveMnemonic_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "Text File(*.txt)|*.txt|All files(*.*)|*.*";
            sfd.OverwritePrompt = true;
                if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (System.IO.File.Exists(sfd.FileName))
                    {
                        System.IO.File.Delete(sfd.FileName);
                    }
                    System.IO.FileStream myfs = new System.IO.FileStream(sfd.FileName, System.IO.FileMode.Create);
                    System.IO.StreamWriter sw = new System.IO.StreamWriter(myfs);
                    sw.WriteLine(azukiControl2.Text);
                    sw.Close();
                    myfs.Close();
                    MessageBox.Show("Mnemonic code is saved.");
                }
                sfd.Dispose ();

        }

        /// <summary>
        /// Asks for confirmation only when the editor already has text, then replaces the editor
        /// content with the file, read by StreamReader with its default UTF-8 and byte order mark
        /// detection.
        /// </summary>
        private void buttonOpenMnemonic_Click(object sender, EventArgs e)
        {
            DialogResult result;
            if (azukiControl2.Text != "")
            {
                result = MessageBox.Show("Are you sure to open new code?", "GTOMP", MessageBoxButtons.OKCancel);
            }
            else
            {
                result = DialogResult.OK;
            }

            if (result == System.Windows.Forms.DialogResult.OK)
            {
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Filter = "Text File(*.txt)|*.txt|All files(*.*)|*.*";
                ofd.CheckFileExists = true;
                if (ofd.ShowDialog () == DialogResult.OK)
                {
                    System.IO.FileStream myfs = new System.IO.FileStream(ofd.FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    System.IO.StreamReader sr = new System.IO.StreamReader(myfs);
                    azukiControl2.Text = sr.ReadToEnd();
                    sr.Close();
                    myfs.Close();
                }
            }
        }

        private void buttonUpdatePort_Click(object sender, EventArgs e)
        {
            updateCommPort();
        }
        /// <summary>
        /// Replaces the combo box list with the names returned by GetDeviceNames;
        /// comboBox2_DropDown calls it, so the list is rebuilt each time it opens.
        /// </summary>
        private void updateCommPort()
        {
            CommunicationPort comi = new CommunicationPort ("COM0", 38400,System.IO.Ports.Parity.None);
            comboBox2.Items.Clear ();
            string[] names = comi.GetDeviceNames ();
            comboBox2.Items.AddRange (names);
        }

        private void CodeViewer_Activated(object sender, EventArgs e)
        {
        }

        private void mnu1_Click(object sender, EventArgs e)
        {
            startFind();
        }
        /// <summary>
        /// A non-empty selection becomes the search text; otherwise the previous findCode is
        /// offered. Showing textBox1 is what enables the arrow-key search in azukiControl2_KeyDown.
        /// </summary>
        private void startFind()
        {
            if (azukiControl2.GetSelectedText() != "")
            {
                findCode = azukiControl2.GetSelectedText();
            }
            labelMnemonic.Text = "Find(UP/DOWN KEY)";
            textBox1.Text = findCode;
            textBox1.Visible = true;

        }

        /// <summary>
        /// Ctrl-F arrives as character 0x06 and opens the find box; Escape closes it only while it
        /// is visible. Enter is handled here instead of by the editor so the new line gets the
        /// indentation of the current one.
        /// </summary>
        private void azukiControl2_KeyPress(object sender, KeyPressEventArgs e)
        {
            AzukiControl a = (AzukiControl)sender;
            if (e.KeyChar == 0x06)      // CTRL-F
            {
                startFind();
                e.Handled = true;
            }
            else if (textBox1.Visible == true && e.KeyChar == 0x1b)     // ESCAPE
            {
                labelMnemonic.Text = mnemonicLabel;
                textBox1.Visible = false;
                e.Handled = true;
            }
            // change indent as previous line.
            else if (e.KeyChar == 0x0d)
            {
                // The line break is inserted at the anchor of the selection, while the indentation
                // is measured on the line holding the caret.
                int a1 = a.Document.AnchorIndex;
                int p2 = 0;

                string lin = a.Text.Substring (0, a.CaretIndex);
                if (lin.Contains ("\r"))
                {
                    // p2 skips the "\r\n" after the last '\r' to the start of the caret's line,
                    // clamped to the text length; on the first line it stays 0.
                    p2  = Math.Min (lin.LastIndexOf ('\r') + 2, lin.Length);
                }

                string lin2 = lin.Substring (p2);
                // Counts all leading white space, tabs included, and inserts that many spaces.
                // With the caret at the end of "    CALL &h0010" the count is 4, so "\r\n" plus
                // four spaces is inserted and the caret lands six characters after the anchor.
                int space = lin2.Length - lin2.TrimStart ().Length;
                // Assigning Text replaces the whole document, so the caret is set again explicitly
                // and scrolled into view afterwards.
                a.Text = a.Text.Insert(a1, "\r\n" + new string(' ',space));
                a1 = a1 + 2 + space;
                a.Document.SetSelection (a1, a1);
                a.ScrollToCaret ();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Arrow keys become search steps while the find box is visible and not empty: Up and Left
        /// search backward from the selection start, Down and Right forward from the selection end,
        /// so repeated presses walk through the matches. SuppressKeyPress keeps the caret from also
        /// moving.
        /// </summary>
        private void azukiControl2_KeyDown(object sender, KeyEventArgs e)
        {
            if (textBox1.Visible == true && textBox1.Text.Length > 0 )
            {
                Keys code = e.KeyCode ;
                int s;
                int l;
                switch (code)
                {
                    case Keys.Up:
                    case Keys.Left:
                        e.SuppressKeyPress = true;
                        azukiControl2.GetSelection (out s, out l);
                        int p = azukiControl2.Text.Substring (0, s).LastIndexOf (findCode);
                        if (p >= 0)
                        {
                            azukiControl2.SetSelection (p, p + findCode.Length);
                            azukiControl2.ScrollToCaret ();
                            labelMnemonic.Text = "Find";
                        }
                        else
                        {
                            labelMnemonic.Text = "Not Found";
                        }
                        break;
                    case Keys.Down:
                    case Keys.Right:
                        e.SuppressKeyPress = true;
                        azukiControl2.GetSelection (out s, out l);
                        // The match index is relative to the selection end l, so l + p is its
                        // position in the whole text.
                        p = azukiControl2.Text.Substring (l).IndexOf (findCode);
                        if (p >= 0)
                        {
                            azukiControl2.SetSelection (l + p, l + p + findCode.Length);
                            azukiControl2.ScrollToCaret ();
                            labelMnemonic.Text = "Find";
                        }
                        else
                        {
                            labelMnemonic.Text = "Not Found";
                        }
                        break;
                }
            }
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            findCode = textBox1.Text;
        }

        /// <summary>
        /// Enter keeps the character out of the box, moves focus to the editor and selects the
        /// first match from the top of the text; later steps use the arrow keys there.
        /// </summary>
        private void textBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 13)
            {
                e.Handled = true;
                azukiControl2.Select ();
                int p= azukiControl2.Text.IndexOf (findCode);
                if (p >= 0)
                {
                    azukiControl2.SetSelection (p, p + findCode.Length);
                    azukiControl2.ScrollToCaret ();
                    labelMnemonic.Text = "Find";
                }
                else
                {
                    labelMnemonic.Text = "Not Found";
                }
            }
        }

        private void azukiControl1_CaretMoved(object sender, EventArgs e)
        {
            int index = azukiControl1.CaretIndex;
            int l1 = index % 50;
            int l2 = index / 50;
            int addr = Math.Min (0x0f, l1 / 3) + l2 * 16;

            labelBinAddress.Text = "Address : " + addr.ToString("X") + "h";
        }

        /// <summary>
        /// Updates labelTag with the last //[...] tag before the caret and appends the nearest
        /// label line above the caret.
        /// </summary>
        private void azukiControl2_CaretMoved(object sender, EventArgs e)
        {
            int index = azukiControl2.CaretIndex;
            string str = azukiControl2.Text.Substring(0, index);
            if (str.Contains ("//["))
            {
                int p = str.LastIndexOf ("//[");
                // The tag runs from '[' to the first ']' after it, which may lie beyond the caret,
                // so "//[init]" shows "[init]"; without a ']' the rest of the document is shown.
                str = azukiControl2.Text.Substring (p + 2);
                if (str.Contains ("]"))
                    str = str.Substring (0, str.IndexOf ("]") + 1);
                labelTag.Text = str;
            }
            else
            {
                labelTag.Text = "[ ]";
            }
            str = azukiControl2.Text.Substring (0, index);
            // Finds the label: t is the text of the line holding the last ':' before the caret,
            // from its start up to that ':'. Lines starting with LTP, cLb, # or // are passed over
            // by cutting str back to the previous ':'. A ':' on the first line gives an empty t
            // because no "\r\n" precedes it. After a line "Main:" with no later colon, the label
            // shows "Main:".
            if (str.Contains (":"))
            {
                str = str.Substring (0, str.LastIndexOf (":") + 1);
                string t;
                do
                {
                    if (str.Contains ("\r\n"))
                    {
                        t = str.Substring( str.LastIndexOf ("\r\n") +2).TrimStart (new char[] { });
                    }
                    else
                    {
                        t = "";
                    }
                    if (str.Length > 0)
                    {
                        // Dropping two characters removes the ':' just found, and the character
                        // before it, so the next LastIndexOf finds an earlier colon.
                        str = str.Substring (0, str.Length-2);
                        if (str.Contains (":"))
                        {
                            str = str.Substring (0, str.LastIndexOf (":") + 1);
                        }
                    }
                } while (t.StartsWith ("LTP") || t.StartsWith ("cLb") || t.StartsWith ("#") || t.StartsWith ("//"));
                labelTag.Text += "   Label = " + t;
            }
        }

        private void comboBox2_DropDown(object sender, EventArgs e)
        {
            updateCommPort();
        }
    }
}
