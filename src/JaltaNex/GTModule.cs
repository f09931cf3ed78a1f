/*
 * Describes one display module and builds the byte commands sent to it. The constructor and
 * setName both run setParameters. It takes width and height from the part-number string, may
 * replace them by a two-letter size code, then fills capacities, page sizes, pixel pitch and
 * native colour format from a table of exact part numbers. X and Y read and write through the
 * rotation field, so width and height trade places at 90 and 270 degrees. Every command builder
 * returns a new byte array and reports its length through an out parameter, with multi-byte
 * numbers written low byte first.
 */
using System;
using System.Drawing;

namespace JaltaNex {
    /// <summary>
    /// Formatters that honour this attribute store every field, including rotation, the raw _X/_Y
    /// pair and the memSw array, so a restored object keeps its current rotation mapping.
    /// </summary>
    [Serializable]
    internal class GTModule {

        /// <summary>
        /// Unrotated width and height. Reach them only through X and Y, which swap the two under
        /// R90 and R270. Direct use here would bypass that mapping.
        /// </summary>
        private int _X=0,_Y=0;
        /// <summary>
        /// Bits per pixel read by RealtimeBitImageDsiplay: 16 selects Color16, and any other value,
        /// including the initial 0, selects Color24. It is written by the part-number table and by
        /// setResolution.
        /// </summary>
        internal int colorDepth=0;
        internal int Capacity_ImageRam=0;
        /// <summary>
        /// In every table entry that sets it, this is 2097152, which is exactly 16 pages of
        /// FROM1_PageSize 131072.
        /// </summary>
        internal int Capacity_FROM1=0;
        internal int Capacity_FROM2=0;
        /// <summary>
        /// Each known part number assigns this first and then copies it into Capacity_FROM2, so the
        /// two are equal after a successful match. An unknown part number leaves both at their
        /// earlier values.
        /// </summary>
        internal int FROM2Capacity = 0;
        internal int Capacity_GPRAM=0;
        internal int Capacity_GPROM=0;
        internal int FROM1_PageSize = 0, FROM2_PageSize = 0;
        internal int GPFROM_PageSize = 0;
        /// <summary>
        /// Page count times page size gives the capacity in each table entry. For example, 1792 ×
        /// 131072 = 234881024 and 1004 × 131072 = 131596288, both equal to FROM2Capacity, and 16 ×
        /// 4096 = 65536 = Capacity_GPROM. Keep these products in step when adding a model.
        /// </summary>
        internal int FROM2_NumberOfPageForNormalUse = 0, GPFROM_NumberOfPageForNormalUse = 0;
        /// <summary>
        /// Replaced by the first two characters of the part number inside the parsing try block. If
        /// that Substring throws (a string shorter than two characters), the earlier value is kept.
        /// </summary>
        string _Series="GT";
        /// <summary>
        /// Holds the upper-cased part number for a table match, otherwise "Undefined_Part_number".
        /// Assigned on every setParameters call that reaches the table.
        /// </summary>
        string Name = null;

            /// <summary>
            /// Pixel pitch in each axis. Table entries overwrite both. An unknown part number keeps
            /// whatever pitch was current, which is this initial value on first construction.
            /// </summary>
            internal float pixPitchX = 0.135f, pixPitchY = 0.135f;//ピクセルの大きさ
            /// <summary>
            /// Starts as NativeFormat (1). Known part numbers replace it with Color24 or Color16HS.
            /// The default table branch leaves it alone.
            /// </summary>
            internal imageFormat NativeColorFormat=imageFormat.NativeFormat;
        /// <summary>
        /// Logical width. Under R90 or R270 it returns the stored height. For example, with _X =
        /// 800, _Y = 480 and rotation R90, X reads 480 and Y reads 800. R0, R180 and any other
        /// value return _X.
        /// </summary>
        internal int X{
            get{
                switch(rotation){
                    case rotationAngle.R90:
                    case rotationAngle.R270:
                        return _Y;
                    case rotationAngle.R0:
                    default:
                        return _X;
                }
            }
            // Writes into the field chosen by the current rotation, so a value written and read
            // back under the same rotation round-trips. Changing rotation between the write and
            // the read swaps which axis the value appears on.
            set{
                switch (rotation) {
                    case rotationAngle.R90:
                    case rotationAngle.R270:
                        _Y=value;
                        break;
                    case rotationAngle.R0:
                    default:
                        _X = value;
                        break;
                }
            }
        }
        /// <summary>
        /// Mirror of X: returns _X under R90/R270 and _Y otherwise. The setter uses the same
        /// mapping.
        /// </summary>
        internal int Y {
            get {
                switch (rotation) {
                    case rotationAngle.R90:
                    case rotationAngle.R270:
                        return _X;
                    case rotationAngle.R0:
                    default:
                        return _Y;
                }
            }
            set {
                switch (rotation) {
                    case rotationAngle.R90:
                    case rotationAngle.R270:
                        _X = value;
                        break;
                    case rotationAngle.R0:
                    default:
                        _Y = value;
                        break;
                }
            }
        }
        /// <summary>
        /// Only selects the mapping used by X and Y; changing it moves no data. R180 falls into the
        /// default branch, so it does not swap axes. setParameters writes through X/Y, so a
        /// rotation already set when setName runs decides which raw field each parsed value lands
        /// in.
        /// </summary>
        internal rotationAngle rotation=rotationAngle.R0;

            /// <summary>
            /// Set only in setParameters. It is true only when the part number has the tested
            /// prefix and the firmware value, compared as an unsigned integer, is at or above the
            /// threshold. Otherwise it is false.
            /// </summary>
            internal bool available_powerDownMode = false;
        internal uint firmwareVersion = 0;
        /// <summary>
        /// setParameters replaces this with a fresh 64-entry array, every entry -1, on each call
        /// that reaches that step. memorySwSetting does not write to it.
        /// </summary>
        internal int[] memSw;
        /// <summary>
        /// Quarter-turn steps numbered 0 to 3. Only R90 and R270 change the X/Y mapping.
        /// </summary>
        internal enum rotationAngle{
            R0=0,R90,R180,R270
        }

        /// <summary>
        /// All state comes from setParameters. A null series throws from its first StartsWith call,
        /// before the try block, so construction fails.
        /// </summary>
        internal GTModule(string series,uint firmware) {
            setParameters(series, firmware);
            }

        /// <summary>
        /// Re-runs all of setParameters on an existing object. Fields that the default table branch
        /// does not assign keep their earlier values, so moving to an unknown part number leaves
        /// the previous model's capacities, pitch and colour format in place. Rotation is also
        /// kept.
        /// </summary>
        internal void setName(string _name, uint _firmware) {
            setParameters(_name, _firmware);
        }
        /// <summary>
        /// Maps the exact, case-sensitive enum name string to its value. Names not listed, such as
        /// "Dither" or "None", and any misspelling fall to UseDefalt (0).
        /// </summary>
        internal imageFormat getImageFormat(string formatCode) {
            switch (formatCode) {
                case "UseDefalt":
                    return imageFormat.UseDefalt;
                case "NativeFormat":
                    return imageFormat.NativeFormat;
                case "Monochrome":
                    return imageFormat.Monochrome;
                case "Color6bit":
                    return imageFormat.Color6bit;
                case "Color12Bit":
                    return imageFormat.Color12Bit;
                case "Color16":
                    return imageFormat.Color16;
                case "Color16HS":
                    return imageFormat.Color16HS;
                case "Color24":
                    return imageFormat.Color24;
                case "BMPFileFormat":
                    return imageFormat.BMPFileFormat;
                case "Color6bitPacked":
                    return imageFormat.Color6bitPacked;
                case "Color12bitPacked":
                    return imageFormat.Color12bitPacked;
                case "Color24Packed":
                    return imageFormat.Color24Packed;
                case "MonochromePacked":
                    return imageFormat.MonochromePacked;
                case "MonochromeDither":
                    return imageFormat.MonochromeDither;
                case "MonochromePackedDither":
                    return imageFormat.MonochromePackedDither;
                case "Color6bitDither":
                    return imageFormat.Color6bitDither;
                case "Color12BitDither":
                    return imageFormat.Color12BitDither;
                case "Color16Dither":
                    return imageFormat.Color16Dither;
                case "Color16HSDither":
                    return imageFormat.Color16HSDither;
                case "Color6bitPackedDither":
                    return imageFormat.Color6bitPackedDither;
                case "Color12bitPackedDither":
                    return imageFormat.Color12bitPackedDither;
                default:
                    return imageFormat.UseDefalt;
            }
        }
        /// <summary>
        /// Runs in four steps: power-down flag from prefix and firmware, width/height parsed from
        /// the text around "X", override by the two-letter size code, then the exact part-number
        /// table. Later steps overwrite earlier ones, so the table wins when it sets X and Y.
        /// </summary>
        private void setParameters(string series, uint firmware) {
            firmwareVersion = firmware;
            if (series.StartsWith("GTWV050C") && firmware >= 0x312E3331) {
                available_powerDownMode = true;
            } else {
                available_powerDownMode = false;
            }
            try {
                // These defaults come first so that any exception later in the try block still
                // leaves 800 × 480.
                X = 800;
                Y = 480;
                _Series = series.Substring(0, 2);
                // For "GT800X480A-C903P", IndexOf("X") is 5 and Substring(2, 3) is "800". With no
                // upper-case "X", IndexOf returns -1 and the length becomes -3, which throws, so
                // the outer catch keeps 800 × 480.
                X = int.Parse(series.Substring(2, series.IndexOf("X") - 2));
                try {
                    // Tries four digits after the "X" first. For "GT800X480A-C903P" that slice is
                    // "480A", which fails to parse, so the inner catch retries with three digits:
                    // "480". If the string ends too soon for either slice, the outer catch handles
                    // it.
                    Y = int.Parse(series.Substring(series.IndexOf("X") + 1, 4));
                } catch {
                    Y = int.Parse(series.Substring(series.IndexOf("X") + 1, 3));
                }
            } catch {
                // Repairs only empty or zero values. X and Y were set to 800 and 480 before
                // anything could throw, so they are zero here only if a parsed value was 0.
                if (_Series == "") {
                    _Series = "GT";
                }
                if (X == 0) {
                    X = 800;
                }
                if (Y == 0) {
                    Y = 480;
                }
            }
            // Characters 2 and 3, upper-cased, act as a size code that overrides the parsed
            // numbers. In "GT800X480..." those characters are "80", which matches no case, so the
            // parsed 800 × 480 stays. The length check guards only this two-character slice.
            if (series.Length >= 4) {
                // Upper-casing here lets lower-case codes match, while the earlier numeric parse
                // needs an upper-case "X".
                switch (series.ToUpper().Substring(2, 2)) {
                    case "QQ":
                        // Only a third letter "V" sets 160 × 120. Any other "QQ" string keeps the
                        // parsed or default size.
                        if (series.ToUpper().Substring(2, 3) == "QQV") {
                            X = 160;
                            Y = 120;
                        }
                        break;
                    case "QC":
                        X = 176;
                        Y = 144;
                        break;
                    case "QV":
                        X = 320;
                        Y = 240;
                        break;
                    case "WQ":
                        // Three-way choice on the third letter: "H" gives 2560 × 1440, "X" gives
                        // 2560 × 1600, and anything else gives 480 × 272.
                        if (series.ToUpper().Substring(2, 3) == "WQH") {
                            X = 2560;
                            Y = 1440;
                        } else if (series.ToUpper().Substring(2, 3) == "WQX") {
                            X = 2560;
                            Y = 1600;
                        } else {
                            X = 480;
                            Y = 272;
                        }
                        break;
                    case "VG":
                        X = 640;
                        Y = 480;
                        break;
                    case "WV":
                        X = 800;
                        Y = 480;
                        break;
                    case "SV":
                        X = 800;
                        Y = 600;
                        break;
                    case "XG":
                        X = 1024;
                        Y = 768;
                        break;
                    case "HD":
                        if (series.ToUpper().Substring(2, 3) == "HDP") {
                            X = 1600;
                            Y = 900;
                        } else {
                            X = 1280;
                            Y = 720;
                        }
                        break;
                    case "WX":
                        if (series.ToUpper().Substring(2, 3) == "WXA") {
                            X = 1280;
                            Y = 768;
                        } else if (series.ToUpper().Substring(2, 3) == "WXP") {
                            X = 1440;
                            Y = 900;
                        } else {
                            X = 1280;
                            Y = 800;
                        }
                        break;
                    case "FW":
                        if (series.ToUpper().Substring(2, 3) == "FWX") {
                            X = 1366;
                            Y = 768;
                        } else {
                            X = 1280;
                            Y = 800;
                        }
                        break;
                    case "SX":
                        if (series.ToUpper().Substring(2, 3) == "SXP") {
                            X = 1400;
                            Y = 1050;
                        } else {
                            X = 1280;
                            Y = 1024;
                        }
                        break;
                    case "WS":
                        if (series.ToUpper().Substring(2, 3) == "WSP") {
                            X = 1680;
                            Y = 1050;
                        } else {
                            X = 1600;
                            Y = 1024;
                        }
                        break;
                    case "UX":
                        X = 1600;
                        Y = 1200;
                        break;
                    case "FH":
                        X = 1920;
                        Y = 1080;
                        break;
                    case "WU":
                        // As with "QQ", "UF" and "UH", only the exact three-letter form changes
                        // the size. Other strings with this prefix keep the earlier values.
                        if (series.ToUpper().Substring(2, 3) == "WUX") {
                            X = 1920;
                            Y = 1200;
                        }
                        break;
                    case "UF":
                        if (series.ToUpper().Substring(2, 3) == "UFH") {
                            X = 2560;
                            Y = 1080;
                        }
                        break;
                    case "UH":
                        if (series.ToUpper().Substring(2, 3) == "UHD") {
                            X = 3840;
                            Y = 2160;
                        }
                        break;
                }
            }

            // Recreated on every call, so switch values cached in an earlier array are discarded
            // when the part number is set again.
            memSw = new int[64];
            for (int i = 0; i < 64; i++) {
                memSw[i] = -1;
            }

            // Exact match on the upper-cased whole part number, so suffix or spacing differences
            // fall to the default branch.
            switch (series.ToUpper()) {
                // This entry sets X and Y itself, overriding both the parsed numbers and the
                // size-code step.
                case "GT480X272C-C900":
                    X = 480;
                    Y = 272;
                    colorDepth = 24;
                    FROM2Capacity = 131596288;

                    Capacity_ImageRam = 4096;
                    Capacity_FROM1 = 2097152;
                    Capacity_FROM2 = FROM2Capacity;
                    Capacity_GPRAM = 1024;
                    Capacity_GPROM = 65536;

                    GPFROM_NumberOfPageForNormalUse = 16;
                    // 1004 pages of 131072 bytes is exactly the 131596288 in FROM2Capacity above.
                    FROM2_NumberOfPageForNormalUse = 1004;
                    FROM1_PageSize = 131072;
                    FROM2_PageSize = 131072;
                    GPFROM_PageSize = 4096;
                    pixPitchX = 0.198f;
                    pixPitchY = 0.198f;
                    Name = series.ToUpper();
                    NativeColorFormat = imageFormat.Color24;
                    break;
                case "GT480X272A-C903PA":
                case "GTWQ043C3A00PA":
                    X = 480;
                    Y = 272;
                    colorDepth = 24;
                    FROM2Capacity = 234881024;

                    Capacity_ImageRam = 4096;
                    Capacity_FROM1 = 2097152;
                    Capacity_FROM2 = FROM2Capacity;
                    Capacity_GPRAM = 1024;
                    Capacity_GPROM = 65536;

                    GPFROM_NumberOfPageForNormalUse = 16;
                    FROM2_NumberOfPageForNormalUse = 1792;
                    FROM1_PageSize = 131072;
                    FROM2_PageSize = 131072;
                    GPFROM_PageSize = 4096;
                    pixPitchX = 0.198f;
                    pixPitchY = 0.198f;
                    Name = series.ToUpper();
                    NativeColorFormat = imageFormat.Color24;
                    break;

                // Sets no X or Y, so this model keeps the 800 × 480 parsed from its own part
                // number.
                case "GT800X480A-C903P":
                    colorDepth = 16;
                    FROM2Capacity = 234881024;

                    Capacity_ImageRam = 4096;
                    Capacity_FROM1 = 2097152;
                    Capacity_FROM2 = FROM2Capacity;
                    Capacity_GPRAM = 1024;
                    Capacity_GPROM = 65536;

                    GPFROM_NumberOfPageForNormalUse = 16;
                    FROM2_NumberOfPageForNormalUse = 1792;
                    FROM1_PageSize = 131072;
                    FROM2_PageSize = 131072;
                    GPFROM_PageSize = 4096;
                    pixPitchX = 0.19f;
                    pixPitchY = 0.19f;
                    Name = series.ToUpper();
                    NativeColorFormat = imageFormat.Color16HS;
                    break;
                // Three part numbers share one setting. Unlike the others, this pitch differs
                // between the horizontal and vertical axes.
                case "GT800X480A-C903PA":
                case "GTWV070C3A01PA":
                case "GTWV070C3A00PA":
                    colorDepth = 16;
                    FROM2Capacity = 234881024;
                    Capacity_ImageRam = 4096;
                    Capacity_FROM1 = 2097152;
                    Capacity_FROM2 = FROM2Capacity;
                    Capacity_GPRAM = 1024;
                    Capacity_GPROM = 65536;

                    GPFROM_NumberOfPageForNormalUse = 16;
                    FROM2_NumberOfPageForNormalUse = 1792;
                    FROM1_PageSize = 131072;
                    FROM2_PageSize = 131072;
                    GPFROM_PageSize = 4096;
                    pixPitchX = 0.1926f;
                    pixPitchY = 0.179f;
                    Name = series.ToUpper();
                    NativeColorFormat = imageFormat.Color16HS;
                    break;
                case "GTWV050C3A00PA":
                    colorDepth = 16;
                    FROM2Capacity = 234881024;
                    Capacity_ImageRam = 4096;
                    Capacity_FROM1 = 2097152;
                    Capacity_FROM2 = FROM2Capacity;
                    Capacity_GPRAM = 1024;
                    Capacity_GPROM = 65536;

                    GPFROM_NumberOfPageForNormalUse = 16;
                    FROM2_NumberOfPageForNormalUse = 1792;
                    FROM1_PageSize = 131072;
                    FROM2_PageSize = 131072;
                    GPFROM_PageSize = 4096;
                    pixPitchX = 0.135f;
                    pixPitchY = 0.135f;
                    Name = series.ToUpper();
                    NativeColorFormat = imageFormat.Color16HS;
                    // Sets X and Y explicitly. This matches the size-code result, so the entry no
                    // longer depends on that step.
                    X = 800;
                    Y = 480;
                    break;
                // Only Name changes. Colour depth, capacities, page sizes, pitch and native format
                // keep their current values (zero or defaults on first construction).
                default:
                    Name = "Undefined_Part_number";
                    break;

            }
        }
        /// <summary>
        /// Parses "WIDTHXHEIGHT" with an upper-case X, for example "1024X768" → X 1024, Y 768,
        /// written through the rotation mapping. Non-numeric parts make int.Parse throw. Only the
        /// exact text "800X480" gives colour depth 16; everything else, including text that was not
        /// parsed, gives 24.
        /// </summary>
        internal void setResolution(string Resol) {
            int x = Resol.IndexOf("X");
            // The X must have at least one character before it. "X480" and strings without an
            // upper-case X skip parsing, but the colour-depth choice below still runs.
            if (x > 0) {
                X = int.Parse(Resol.Substring(0, x));
                Y = int.Parse(Resol.Substring(x + 1));
            }
            if (Resol == "800X480") {
                colorDepth = 16;
            } else {
                colorDepth = 24;
            }
        }
        /// <summary>
        /// Builds "800X480"-style text from the logical X and Y, so under R90/R270 the two numbers
        /// appear swapped relative to the raw fields.
        /// </summary>
        internal string getResolution(string Resol) {
            return X.ToString() + "X" + Y.ToString();
        }

        /// <summary>
        /// The low byte is the base format, 0x100 marks packed and 0x200 marks dither. For example,
        /// Color12bitPackedDither 0x38C = 0x8C | 0x100 | 0x200. Builders that cast to byte keep
        /// only the low byte, so 0x38C is sent as 0x8C.
        /// </summary>
        internal enum imageFormat {
            UseDefalt=0,
            /// <summary>
            /// Shares value 0 with UseDefalt, so converting 0 to text gives either name.
            /// </summary>
            None=0,
            NativeFormat=1,

            Monochrome=0x81,
            MonochromeDither=0x281,
            Color6bit=0x86,
            Color12Bit=0x8C,
            Color16=0x90,
            Color16HS=0x91,
            Color24=0x98,
            BMPFileFormat=0xF0,

            MonochromePacked=0x181,
            MonochromePackedDither=0x381,

            Color6bitPacked=0x186,
            Color12bitPacked=0x18C,
            Color24Packed=0x198,


            Color6bitDither=0x286,
            Color12BitDither=0x28C,
            Color16Dither=0x290,
            Color16HSDither=0x291,

            Color6bitPackedDither=0x386,
            Color12bitPackedDither=0x38c,

            Dither=0x200
        }

        /// <summary>
        /// Zero selects the outline font and 1 to 4 the fixed sizes. fontSizeSelect sends the value
        /// as one byte.
        /// </summary>
        internal enum fontSize{
            OutlineFont=0,
            F6X8,
            F8X16,
            F12X24,
            F16X32
        }

        /// <summary>
        /// The second group repeats the first five codes with 0x80 added; for example, pmacroFrom2
        /// is 0x82. MacroExecution sends the value as one byte.
        /// </summary>
        internal enum macroCode{
            macroRam=0,
            macroFrom1,
            macroFrom2,
            macroFrom3,
            macroFrom4,
            pmacroRam=0x80,
            pmacroFrom1,
            pmacroFrom2,
            pmacroFrom3,
            pmacroFrom4,
            
        }
        /// <summary>
        /// FROM2 is 0x10, leaving the low bits free. downloadedBitImageDisplay adds address bits 24
        /// and up to the value, so RAM or FROM1 with a high address can produce the same byte as
        /// another type.
        /// </summary>
        internal enum memory{
            RAM=0,
            FROM1,
            DisplayMemory,
            FROM2=0x10,
        }
        internal enum memoryType {
            VRAM = 0,
            ImageRam,
            FROM1,
            FROM2,
            GPRAM,
            GPROM,
            PMacroRam,
            PMacroRom
        }
        internal enum powerSvingWakeUpMethod {
            touch = 0x01,
            GPIO15_LOW = 0x10,
            GPIO15_HIGH = 0x30,
            GPIO15_FALLING = 0x50,
            GPIO_RISING = 0x70
        }

        /// <summary>
        /// Fixed five-byte prefix followed by the mode truncated to one byte, so a mode of 256
        /// sends 0.
        /// </summary>
        internal byte[] powerSavingMode(int mode, out int byteCount) {
            byteCount = 6;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x28;
            data[i++] = 0x61;
            data[i++] = 0x48;
            data[i++] = 0x01;
            data[i++] = (byte)mode;

            return data;
        }
        /// <summary>
        /// Clamps the period to 5..254 before the byte cast, so 3 becomes 5 and 300 becomes 254,
        /// and the byte never wraps.
        /// </summary>
        internal byte[] touchScanPeriodSettingAtPowerSavingMode(int period, out int byteCount) {

            byteCount = 5;
            if (period < 5) period = 5;
            if (period > 254) period = 254;

            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x28;
            data[i++] = 0x61;
            data[i++] = 0x49;
            data[i++] = (byte)period;

            return data;
        }
        /// <summary>
        /// Fixed ten-byte sequence with no parameters, built fresh on each call.
        /// </summary>
        internal byte[] memoryReWriteModeStart(out int byteCount) {
            byteCount = 10;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1C;
            data[i++] = 0x7C;
            data[i++] = 0x4D;
            data[i++] = 0xD0;
            data[i++] = 0x4D;
            data[i++] = 0x4F;
            data[i++] = 0x44;
            data[i++] = 0x45;
            data[i++] = 0x49;
            data[i++] = 0x4E;

            return data;

        }
        /// <summary>
        /// t1 and t2 are truncated to their low bytes. pmacro values up to 0x84 fit in the macro
        /// byte unchanged.
        /// </summary>
        internal byte[] MacroExecution(macroCode macro, int t1, int t2, out int byteCount) {
            byteCount = 5;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x5e;
            data[i++] = (byte)macro;
            data[i++] = (byte)t1;
            data[i++] = (byte)t2;

            return data;
        }
        /// <summary>
        /// The length goes out as two bytes, low first. For example, 300 gives 0x2C, 0x01. Lengths
        /// above 65535 lose their upper bits.
        /// </summary>
        internal byte[] FromMacroDifineHeader(int PMNumber, int length,int t1, int t2, out int byteCount) {
            byteCount = 9;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x28;
            data[i++] = 0x65;
            data[i++] = 0x12;
            data[i++] = (byte)PMNumber;
            data[i++] = (byte)(length&0xff);
            data[i++] = (byte)((length>>8)&0xff);
            data[i++] = (byte)t1;
            data[i++] = (byte)t2;

            return data;
        }
        /// <summary>
        /// Identical bytes to the overload above called with PMNumber 1.
        /// </summary>
        internal byte[] FromMacroDifineHeader(int length, int t1,int t2, out int byteCount) {
            byteCount = 9;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x28;
            data[i++] = 0x65;
            data[i++] = 0x12;
            data[i++] = 0x01;
            data[i++] = (byte)(length & 0xff);
            data[i++] = (byte)((length>>8)&0xff);
            data[i++] = (byte)t1;
            data[i++] = (byte)t2;

            return data;
        }
        /// <summary>
        /// Package number truncated to one byte after a four-byte prefix.
        /// </summary>
        internal byte[] TouchSettingPackageDataStoreHeader(int package, out int byteCount) {
            byteCount = 5;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x28;
            data[i++] = 0x65;
            data[i++] = 0x1c;
            data[i++] = (byte)package;
            return data;

        }
        /// <summary>
        /// Same layout as the store header but with a different four-byte prefix.
        /// </summary>
        internal byte[] TouchSettingPackageSelection(int package, out int byteCount) {
            byteCount = 5;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x4b;
            data[i++] = 0x70;
            data[i++] = 0x10;
            data[i++] = (byte)package;
            return data;

        }
        /// <summary>
        /// Address and size each go out as four bytes, low first. For example, size 0x12345 gives
        /// 45 23 01 00.
        /// </summary>
        internal byte[] UserFontAddAndSize(int address, int size, out int byteCount) {
            byteCount = 12;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x28;
            data[i++] = 0x67;
            data[i++] = 0x07;
            data[i++] = (byte)address;
            data[i++] = (byte)(address>>8);
            data[i++] = (byte)(address>>16);
            data[i++] = (byte)(address>>24);
            data[i++] = (byte)size;
            data[i++] = (byte)(size>>8);
            data[i++] = (byte)(size>>16);
            data[i++] = (byte)(size>>24);
            return data;

        }
        /// <summary>
        /// Produces the same three bytes as writeMixtureDisplayModeSet: true sends thruWrite
        /// (0x11), false sends normalWrite (0x10).
        /// </summary>
        internal byte[] WriteMixtureMode(bool thru, out int byteCount)
        {
            byteCount = 3;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x77;
            if (thru) {
                data[i++] = (byte)writeMixtureDisplayMode.thruWrite;
            } else {
                data[i++] = (byte)writeMixtureDisplayMode.normalWrite;
            }
            return data;
        }
        /// <summary>
        /// The parameters X and Y hide the rotated properties, so this method uses only the values
        /// passed in. Address bits 0 to 23 go in three bytes, and bits 24 to 28 are folded into the
        /// memory byte.
        /// </summary>
        internal byte[] downloadedBitImageDisplay(memory mem,int address, int sX, int X, int Y, imageFormat fmt, out int byteCount) {
            byteCount = 15;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x28;
            data[i++] = 0x66;
            data[i++] = 0x10;
            // Adds address bits 24 to 28 to the memory value. For example, FROM2 (0x10) with
            // address 0x01020304 gives 0x11 here, followed by 04 03 02.
            data[i++] = (byte)((byte)mem + ((address >> 24) & 0x1f));
            data[i++] = (byte)(address & 0x00ff);
            data[i++] = (byte)((address >> 8) & 0x00ff);
            data[i++] = (byte)((address >> 16) & 0x00ff);
            data[i++] = (byte)(sX & 0x00ff);
            data[i++] = (byte)((sX >> 8) & 0x00ff);

            data[i++] = (byte)(X & 0x00ff);
            data[i++] = (byte)((X >> 8) & 0x00ff);
            data[i++] = (byte)(Y & 0x00ff);
            data[i++] = (byte)((Y >> 8) & 0x00ff);
            // The cast keeps only the low byte of the format, so 0x281 (MonochromeDither) goes out
            // as 0x81.
            data[i++] = (byte)fmt;

            return data;
        }

        /// <summary>
        /// The table address has bits 0 to 23 in three bytes, and only bits 24 to 26 are added to
        /// the memory byte. The index number goes out as two bytes, low first.
        /// </summary>
        internal byte[] packagedDownloadedBitImageDisplay(memory mem,int tableAddress,int indexNumber, imageFormat fmt, out int byteCount) {
            byteCount = 11;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x28;
            data[i++] = 0x66;
            data[i++] = 0x20;
            // For example, RAM (0) with table address 0x05000000 gives 0x05 here. Address bits
            // above 26 are dropped.
            data[i++] = (byte)((byte)mem + ((tableAddress>> 24) & 0x7));
            data[i++] = (byte)((tableAddress) & 0x00ff);
            data[i++] = (byte)((tableAddress >> 8) & 0x00ff);
            data[i++] = (byte)((tableAddress >> 16) & 0x00ff);
            data[i++] = (byte)((indexNumber) & 0x00ff);
            data[i++] = (byte)((indexNumber>> 8) & 0x00ff);
            data[i++] = (byte)fmt;

            return data;
        }


        internal enum lineBoxMode {
            Line = 0, Box, BoxFill
        }
        internal enum penMode { off = 0, on }

        //========================================================================================//
        //              Mixture function
        //========================================================================================//

        internal enum writeMixtureDisplayMode {
            /// <summary>
            /// normalWrite is 0x10 and thruWrite is 0x11. Both mixture builders send this value as
            /// their third byte.
            /// </summary>
            normalWrite = 0x10, thruWrite
        }

        internal byte[] writeMixtureDisplayModeSet(writeMixtureDisplayMode mode, out int byteCount) {
            byteCount = 3;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x77;
            data[i++] = (byte)mode;
            return data;
        }

        /// <summary>
        /// Single-byte command, identical to the one displayClear builds.
        /// </summary>
        internal byte[] ClearScreen(out int byteCount) {
            byteCount = 1;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x0c;
            return data;
        }
        /// <summary>
        /// Switch number truncated to one byte after a four-byte prefix.
        /// </summary>
        internal byte[] memorySwDataSend(int sw, out int byteCount) {
            byteCount = 5;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x28;
            data[i++] = 0x65;
            data[i++] = 0x04;
            data[i++] = (byte)sw;
            return data;
        }
        /// <summary>
        /// Switch number and value are each truncated to one byte. The local memSw array is not
        /// updated.
        /// </summary>
        internal byte[] memorySwSetting(int sw, int val, out int byteCount) {
            byteCount = 6;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x28;
            data[i++] = 0x65;
            data[i++] = 0x03;
            data[i++] = (byte)sw;
            data[i++] = (byte)val;
            return data;
        }
        /// <summary>
        /// These six bytes are also the first six of DeepInitialize.
        /// </summary>
        internal byte[] userSetupModeIn(out int byteCount) {
            byteCount = 6;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x28;
            data[i++] = 0x65;
            data[i++] = 0x01;
            data[i++] = 0x49;
            data[i++] = 0x4E;

            return data;
        }
        /// <summary>
        /// Eight bytes ending in 0. DeepInitialize reuses the first seven.
        /// </summary>
        internal byte[] userSetupModeOut(out int byteCount) {
            byteCount = 8;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x28;
            data[i++] = 0x65;
            data[i++] = 0x02;
            data[i++] = 0x4f;
            data[i++] = 0x55;
            data[i++] = 0x54;
            data[i++] = 0;
            return data;
        }
        /// <summary>
        /// Exactly userSetupModeIn's six bytes followed by userSetupModeOut's first seven, 13 in
        /// total. The trailing zero of userSetupModeOut is not included.
        /// </summary>
        internal byte[] DeepInitialize(out int byteCount) {
            byteCount = 13;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x28;
            data[i++] = 0x65;
            data[i++] = 0x01;
            data[i++] = 0x49;
            data[i++] = 0x4E;
            data[i++] = 0x1f;
            data[i++] = 0x28;
            data[i++] = 0x65;
            data[i++] = 0x02;
            data[i++] = 0x4f;
            data[i++] = 0x55;
            data[i++] = 0x54;

            return data;
        }
        internal byte[] InitializeDisplay(out int byteCount) {
            byteCount = 2;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x40;
            return data;
        }
        /// <summary>
        /// GPFrom2 is 0x10, so GPMemStoreHeader can add address bits to its low nibble. The other
        /// two types are sent unchanged.
        /// </summary>
        internal enum GPMemType {
            GPRam=0x30,
            GPFrom=0x31,
            GPFrom2=0x10,
        }
        /// <summary>
        /// Size goes out as three bytes, low first, so sizes above 0xFFFFFF lose their top bits.
        /// The address is also three bytes, with only GPFrom2 carrying bits 24 to 27 in the type
        /// byte.
        /// </summary>
        internal byte[] GPMemStoreHeader(int size, GPMemType memType, int address, out int byteCount) {
            byteCount = 11;
            byte[] data = new byte[byteCount];

            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x28;
            data[i++] = 0x65;
            data[i++] = 0x18;
            data[i++] = (byte)((size) & 0x00ff);
            data[i++] = (byte)((size>>8) & 0x00ff);
            data[i++] = (byte)((size >> 16) & 0x00ff);
            if (memType == GPMemType.GPFrom2) {
                // For example, address 0x03000010 gives 0x13 here, followed by 10 00 00.
                data[i++] = (byte)((int)memType + ((address >> 24)&0xf));
            } else {
                // For GPRam and GPFrom, address bits above 23 are not sent at all.
                data[i++] = (byte)(memType);
            }
            data[i++] = (byte)((address) & 0x00ff);
            data[i++] = (byte)((address >> 8) & 0x00ff);
            data[i++] = (byte)((address>>16) & 0x00ff);


            return data;

        }


        internal enum OnOff {
            off, on
        }
        /// <summary>
        /// Numbering restarts at 0x10 for the second group, so PC866 is 0x11, PC852 0x12 and PC858
        /// 0x13. UTF8 is 0xFE and UserTable 0xFF.
        /// </summary>
        internal enum characterTable {
            PC437, Katakana, PC850, PC860, PC863, PC865, WPC1252 = 0x10, PC866, PC852, PC858, UTF8 = 0xfe, UserTable
        }
        internal enum touchPanelDataTransmit {
            on=1, off=0
        }
        /// <summary>
        /// Sends 1 for enabled and 0 for disabled after a four-byte prefix.
        /// </summary>
        internal byte[] CharacterBackgroundColorEnable(bool enable, out int byteCount) {
            byteCount = 5;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x28;
            data[i++] = 0x67;
            data[i++] = 0x58;
            if (enable) {
                data[i++] = 0x01;
            } else {
                data[i++] = 0x00;
            }
            return data;
        }
        internal byte[] ReverseDisplay(bool rev, out int byteCount) {
            byteCount = 3;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x72;
            if (rev) {
                data[i++] = 0x01;
            } else {
                data[i++] = 0x00;
            }
            return data;
        }
        /// <summary>
        /// Uses a two-byte prefix unlike most builders here, then the table value as one byte.
        /// </summary>
        internal byte[] characterTableType(characterTable ct, out int byteCount) {
            byteCount = 3;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1b;
            data[i++] = 0x74;
            data[i++] = (byte)ct;

            return data;

        }
        internal byte[] fontSizeSelect(fontSize fs, out int byteCount) {
            byteCount = 5;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x28;
            data[i++] = 0x67;
            data[i++] = 0x01;
            data[i++] = (byte)fs;

            return data;
        }
        /// <summary>
        /// The languages take 0 to 3. none is 0x80 and UserSuppliedFont 0xFF, and all fit in the
        /// single byte sent by outlineFontTypeSelect.
        /// </summary>
        internal enum outlineFontType {
            Japanese = 0, Korean, SimplifiedChinese, TraditionalChinese, none = 0x80, UserSuppliedFont = 0xff
        }
        internal byte[] outlineFontTypeSelect(outlineFontType fontType, out int byteCount) {
            byteCount = 5;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x28;
            data[i++] = 0x67;
            data[i++] = 0x08;
            data[i++] = (byte)fontType;
            return data;
        }
        /// <summary>
        /// Sends 0 for off and 1 for on, from OnOff's implicit values.
        /// </summary>
        internal byte[] select2ByteFont(OnOff oo, out int byteCount) {
            byteCount = 5;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x28;
            data[i++] = 0x67;
            data[i++] = 0x02;
            data[i++] = (byte)oo;

            return data;
        }
        /// <summary>
        /// Four 16-bit fields in the order line space, height, width, base offset, each low byte
        /// first. For example, Ysize 32 gives 20 00. A negative value such as -1 gives FF FF
        /// because the shift keeps the sign.
        /// </summary>
        internal byte[] outlineFontSize(int Ylspace, int Ysize, int Xsize, int BaseOffset, out int byteCount) {
            byteCount = 12;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x28;
            data[i++] = 0x67;
            data[i++] = 0x06;

            data[i++] = (byte)(Ylspace & 0xff);
            data[i++] = (byte)(((Ylspace) >> 8));
            data[i++] = (byte)(Ysize & 0xff);
            data[i++] = (byte)(((Ysize) >> 8));

            data[i++] = (byte)(Xsize & 0xff);
            data[i++] = (byte)(((Xsize) >> 8));
            data[i++] = (byte)(BaseOffset & 0xff);
            data[i++] = (byte)(((BaseOffset) >> 8));

            return data;
        }
        internal enum userWindowDefineCancell { define = 1, cancel = 0 }
        /// <summary>
        /// Window number 0 returns an empty array with byteCount 0, so callers sending byteCount
        /// bytes send nothing. The X and Y parameters hide the rotated properties.
        /// </summary>
        internal byte[] defineUserWindow(byte number, userWindowDefineCancell sw, int X, int Y, int Width, int Height, out int byteCount) {
            byte[] data;
            if (number == 0) {
                byteCount = 0;
                data = new byte[byteCount];
            } else {
                byteCount = 14;
                data = new byte[byteCount];
                int i = 0;
                data[i++] = 0x1f;
                data[i++] = 0x28;
                data[i++] = 0x77;
                data[i++] = 0x02;
                data[i++] = number;
                data[i++] = (byte)sw;

                data[i++] = (byte)(X & 0xff);
                data[i++] = (byte)(((X) >> 8));
                data[i++] = (byte)(Y & 0xff);
                data[i++] = (byte)(((Y) >> 8));

                data[i++] = (byte)(Width & 0xff);
                data[i++] = (byte)(((Width) >> 8));
                data[i++] = (byte)(Height & 0xff);
                data[i++] = (byte)(((Height) >> 8));
            }
            return data;
        }
        internal byte[] CursorHome(out int byteCount) {
            byteCount = 1;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x0b;
            return data;
        }
        internal enum FontStyle { Normal = 0, Bold = 1, Shadow = 2, Border = 3 }
        /// <summary>
        /// The number is sent as given, including 0, which defineUserWindow refuses.
        /// </summary>
        internal byte[] selectUserWindow(byte number, out int byteCount) {
            byteCount = 5;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x28;
            data[i++] = 0x77;
            data[i++] = 0x01;
            data[i++] = number;
            return data;
        }
        /// <summary>
        /// Style value sent as one byte: 0 normal, 1 bold, 2 shadow, 3 border.
        /// </summary>
        internal byte[] CharacterStyle(FontStyle fs, out int byteCount) {
            byteCount = 5;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x28;
            data[i++] = 0x67;
            data[i++] = 0x41;
            data[i++] = (byte)fs;
            return data;
        }
        internal byte[] touchModeSelection(byte touchMode, out int byteCount) {
            byteCount = 4;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x50;
            data[i++] = 0x01;
            data[i++] = touchMode;
            return data;
        }

        /// <summary>
        /// Channel byte sent unchanged after a four-byte prefix.
        /// </summary>
        internal byte[] DisplayStatusSend(byte channel, out int byteCount) {

            byteCount = 5;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x28;
            data[i++] = 0x65;
            data[i++] = 0x40;
            data[i++] = channel;
            return data;

        }
        /// <summary>
        /// Masks the channel to two bits, so 5 is sent as 1.
        /// </summary>
        internal byte[] TouchPanelChannelSelect(byte channel, out int byteCount) {
            byteCount = 4;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x50;
            data[i++] = 0x21;
            data[i++] = (byte)(channel &0x3) ;
            return data;
        }
        /// <summary>
        /// Sends the enum value directly: on is 1 and off is 0.
        /// </summary>
        internal byte[] TouchPanelDataTransmitOnOff(touchPanelDataTransmit m, out int byteCount) {
            byteCount = 4;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x50;
            data[i++] = 0x20;
            data[i++] = (byte)(m) ;
            return data;
        }
        /// <summary>
        /// Each rectangle adds eight bytes (X, Y, width, height, each low byte first) to a six-byte
        /// head, so three switches give 30 bytes. A null array throws at the length read.
        /// </summary>
        internal byte[] TouchPanelCustomSwitch(byte channel, Rectangle[] switches, out int byteCount) {
            byteCount = 6 + switches.Length * 8;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x50;
            data[i++] = 0x10;
            data[i++] = channel;
            data[i++] = 0x02;
            // The count is one byte. More than 255 rectangles wrap this count, while the body
            // still holds every rectangle.
            data[i++] = (byte)switches.Length;
            for (int s = 0; s < switches.Length; s++) {
                data[i++] = (byte)(switches[s].X & 0xff);
                data[i++] = (byte)(switches[s].X>>8);
                data[i++] = (byte)(switches[s].Y & 0xff);
                data[i++] = (byte)(switches[s].Y >> 8);
                data[i++] = (byte)(switches[s].Width & 0xff);
                data[i++] = (byte)(switches[s].Width >> 8);
                data[i++] = (byte)(switches[s].Height & 0xff);
                data[i++] = (byte)(switches[s].Height >> 8);
            }
            return data;
        }
        /// <summary>
        /// Shares the prefix 1F 50 10 plus channel with the custom-switch and coordinate builders.
        /// The following byte picks the mode: 0 coordinate, 1 matrix, 2 custom.
        /// </summary>
        internal byte[] TouchPanelSwitchMatrixMode(byte channel, byte nx, byte cx, byte ny, byte cy, out int byteCount) {
            byteCount = 9;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x50;
            data[i++] = 0x10;
            data[i++] = channel;
            data[i++] = 0x01;
            data[i++] = nx;
            data[i++] = cx;
            data[i++] = ny;
            data[i++] = cy;
            return data;
        }
        /// <summary>
        /// Mode byte 0, with no further data.
        /// </summary>
        internal byte[] TouchPanelCoordinateMode(byte channel, out int byteCount) {
            byteCount = 5;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x50;
            data[i++] = 0x10;
            data[i++] = channel;
            data[i++] = 0x00;
            return data;
        }

        /// <summary>
        /// Same bytes as the Color overload below. Callers can use either form.
        /// </summary>
        internal byte[] backgroundColor(byte R, byte G, byte B, out int byteCount) {
            byteCount = 7;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x28;
            data[i++] = 0x67;
            data[i++] = 0x51;
            data[i++] = R;
            data[i++] = G;
            data[i++] = B;
            return data;
        }
        internal byte[] characterColor(byte R, byte G, byte B, out int byteCount) {
            byteCount = 7;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x28;
            data[i++] = 0x67;
            data[i++] = 0x50;
            data[i++] = R;
            data[i++] = G;
            data[i++] = B;
            return data;
        }

        /// <summary>
        /// Only R, G and B are sent, so alpha is ignored.
        /// </summary>
        internal byte[] shadowBorderColor(Color col, out int byteCount) {
            byteCount = 7;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x28;
            data[i++] = 0x67;
            data[i++] = 0x52;
            data[i++] = col.R;
            data[i++] = col.G;
            data[i++] = col.B;
            return data;
        }
        internal byte[] backgroundColor(Color col, out int byteCount) {
            byteCount = 7;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x28;
            data[i++] = 0x67;
            data[i++] = 0x51;
            data[i++] = col.R;
            data[i++] = col.G;
            data[i++] = col.B;
            return data;
        }
        /// <summary>
        /// Enabling sends 0x03 and disabling 0x00. No other value is produced.
        /// </summary>
        internal byte[] touchPanelDataTransmitEnable4HIDofGTVP(bool enable, out int byteCount) {
            byteCount = 4;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x50;
            data[i++] = 0x22;
            if (enable) {
                data[i++] = 0x03;
            } else {
                data[i++] = 0x00;
            }
            return data;
        }
        /// <summary>
        /// Same bytes as the byte-argument overload, with alpha ignored.
        /// </summary>
        internal byte[] characterColor(Color col, out int byteCount) {
            byteCount = 7;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x28;
            data[i++] = 0x67;
            data[i++] = 0x50;
            data[i++] = col.R;
            data[i++] = col.G;
            data[i++] = col.B;
            return data;
        }
        /// <summary>
        /// Mode and pen go out as single bytes, then x1, y1, x2, y2, each low byte first.
        /// </summary>
        internal byte[] lineBoxPatternDrawing(lineBoxMode mode, penMode pen, int x1, int y1, int x2, int y2, out int byteCount) {
            byteCount = 14;
            byte[] data = new byte[byteCount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x28;
            data[i++] = 0x64;
            data[i++] = 0x11;
            data[i++] = (byte)mode;
            data[i++] = (byte)pen;
            data[i++] = (byte)(x1 & 0xff);
            data[i++] = (byte)((x1 >> 8));
            data[i++] = (byte)(y1 & 0xff);
            data[i++] = (byte)((y1 >> 8));
            data[i++] = (byte)(x2 & 0xff);
            data[i++] = (byte)((x2 >> 8));
            data[i++] = (byte)(y2 & 0xff);
            data[i++] = (byte)((y2 >> 8));
            return data;
        }
        /// <summary>
        /// Each coordinate is masked to two bytes, low first. For example, x = 300 gives 2C 01.
        /// </summary>
        internal byte[] cursorSet(int x, int y, out int byteCount) {
            byteCount = 6;
            byte[] data = new byte[byteCount];

            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x24;
            data[i++] = (byte)(x & 0xff);
            data[i++] = (byte)((x >> 8) & 0xff);
            data[i++] = (byte)(y & 0xff);
            data[i++] = (byte)((y >> 8) & 0xff);

            return data;
        }
        /// <summary>
        /// Same single byte as ClearScreen.
        /// </summary>
        internal byte[] displayClear(out int bytecount) {
            bytecount = 1;
            byte[] data = new byte[] { 0x0c };
            return data;
        }
        /// <summary>
        /// Width and height go out as two bytes each, low first. The format byte comes from
        /// colorDepth, so set the part number or resolution before calling.
        /// </summary>
        internal byte[] RealtimeBitImageDsiplay(int width, int height, out int bytecount) {
            bytecount = 9;

            byte[] data = new byte[bytecount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x28;
            data[i++] = 0x66;
            data[i++] = 0x11;
            data[i++] = (byte)(width & 0xff);
            data[i++] = (byte)(((width)) >> 8);
            data[i++] = (byte)(height & 0xff);
            data[i++] = (byte)(((height)) >> 8);
            // Only 16 selects Color16 (0x90). 24, 0 and any other depth send Color24 (0x98).
            switch (colorDepth) {
                case 16:
                    data[i++] = (byte)imageFormat.Color16;
                    break;
                case 24:
                    data[i++] = (byte)imageFormat.Color24;
                    break;
                default:
                    data[i++] = (byte)imageFormat.Color24;
                    break;
            }
            return data;
        }

        //--------------------------RAM Bit Image --------------------------------------//
        internal byte[] RAMBitImageDefinitionHeader(int address, int size, out int bytecount) {
            // Address and size each go out as three bytes, low first, so values at or above
            // 0x1000000 lose their top bits.
            bytecount = 10;

            byte[] data = new byte[bytecount];
            int i = 0;
            data[i++] = 0x1f;
            data[i++] = 0x28;
            data[i++] = 0x66;
            data[i++] = 0x01;
            data[i++] = (byte)address;
            data[i++] = (byte)(address >> 8);
            data[i++] = (byte)(address >> 16);
            data[i++] = (byte)size;
            data[i++] = (byte)(size >> 8);
            data[i++] = (byte)(size >> 16);

            return data;
        }

    }
}
