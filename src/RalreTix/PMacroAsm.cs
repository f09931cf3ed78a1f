/*
 * Assembles the macro source held in Source into bytes in ObjectCode and returns the next free
 * write position. A first pass reads every line for #ram/#cnt variable addresses and #from2
 * values, storing them in the paired lists defTableString and defTableInt, and for #img data,
 * stored in a table local to the call. A second pass records each label's address and turns each
 * statement into bytes, mostly a two-character tag followed by operands. Two-byte jump fields
 * whose target is a label go on the labelByName/labelByAdrs/labelOffset lists. A closing loop
 * fills each listed field with a 16-bit displacement and collects unknown names in missingLabels.
 * Errors never stop assembly: each adds a start/end Point to ErrorRange and a message to
 * ErrorComment at the same index.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RalreTix
{
    internal partial class PMacroAsm
    {
        /// <summary>
        /// Runs the whole assembly in one call: preprocessing, the declaration pass, the code pass
        /// and the label fixup loop, in that order. State left from one instruction carries into
        /// later ones: regWidth, set by md_0/md_1 or valwidth16/valwidth32, decides how wide the
        /// let# and cjmp# immediates are. The result is address after the last byte written, so a
        /// caller can use it as the length of the output when address started at zero.
        /// </summary>
        public int ASM()
        {
            // ErrorComment gets a fresh list and ErrorRange is emptied, so both start this run at
            // zero entries. Every error site below adds exactly one item to each, which keeps a
            // message and its source span at the same index.
            ErrorComment = new List<string>();
            ErrorRange.Clear();
            // Both calls run before either pass, so the passes only ever see Source in the form
            // these two calls leave it.
            preprocessor();
            Clean();
            string CodeLine;
            // Becomes true once any line begins with "0000 ". After that, lines lose their first
            // four characters before they are parsed, so the rest can be read as ordinary source.
            bool addressPrefixed = false;
            int i;
            int se;
            long j;
            // pointer is the read position in Source; getLine returns the next line and moves
            // pointer past it, and each pass loops until pointer reaches Source.Length.
            pointer = 0;
            // Space, comma, tab and carriage return all split tokens, so "#ram a 100" and "#ram
            // a,100" both give a name token and at least one more.
            char[] delimS = { ' ', ',', '\t', '\r' };
            string[] words;
            // Next RAM address handed out to a #ram/#cnt variable that has no explicit address. It
            // starts at 0 and moves forward by the size of each declaration, 8 unless a length is
            // given.
            int memoryOffset = 0;
            // Maps an #img name to the raw text after it. It is filled in pass 1 and read by
            // #paint in pass 2, and it lives only for this call.
            var imgTable = new Dictionary<string, string>();
            // Declaration pass: only #ram, #cnt, #from2 and #img lines do anything here, and
            // everything else is left to the code pass.
            while (pointer < Source.Length)
            {
                CodeLine = getLine(ref Source, ref pointer);
                // |= makes the flag sticky: one prefixed line turns it on for that line and for
                // every later line in this pass.
                addressPrefixed |= CodeLine.StartsWith("0000 ");    //アドレス表示の記述があるソースかどうか判定
                // "0000 " is five characters; dropping four leaves a leading space that the
                // TrimStart on the next line removes.
                if (addressPrefixed && CodeLine.Length >= 4) CodeLine = CodeLine.Substring(4);
                CodeLine = CodeLine.TrimStart();
                // #ram and #cnt share one branch, and both keywords are four characters long,
                // which is why Substring(4) fits either.
                if (CodeLine.ToLower().StartsWith("#ram") || CodeLine.ToLower().StartsWith("#cnt"))
                {
                    CodeLine = CodeLine.Substring(4).TrimStart();
                    words = CodeLine.Split(delimS);
                    // Needs the name plus at least one more token, or the line is skipped with no
                    // error and memoryOffset is unchanged. "#ram a" alone therefore declares
                    // nothing.
                    if (words.Length >= 2 && words[0].Length > 0)
                    {
                        // The name goes into defTableString here, and each path below adds one
                        // matching value to defTableInt, so a name and its address share an index.
                        defTableString.Add(words[0]);
                        CodeLine = CodeLine.Substring(words[0].Length).TrimStart();
                        // A colon right after the name means no address was given: the variable
                        // takes the current memoryOffset and the number after the colon sets how
                        // far the offset moves.
                        if (CodeLine.StartsWith(":"))     //配列宣言
                        {
                            // Trace: with memoryOffset at 108, "#ram buf : 16" gives buf the
                            // address 108 and moves memoryOffset to 124.
                            defTableInt.Add(memoryOffset);
                            CodeLine = CodeLine.Substring(1).TrimStart();
                            // A length that makes getNum throw is caught and handled like a
                            // missing length, moving memoryOffset by 8.
                            try
                            {
                                int x = (int)getNum(ref CodeLine);
                                // A length of zero also falls back to 8, so every declaration
                                // takes at least some room.
                                if (x == 0) x = 8;
                                memoryOffset += x;    //取得したアドレスから、配列長分だけ移動
                            }
                            catch { memoryOffset += 8; }
                        }
                        else //通常の#ram変数宣言
                        {
                            // An explicit address is assigned to the variable and also becomes the
                            // new memoryOffset, so later implicit variables follow it. Trace:
                            // "#ram a 100" gives a = 100 and memoryOffset = 108; a following "#ram
                            // b : 4" then gives b = 108 and memoryOffset = 112.
                            defTableInt.Add(memoryOffset = (int)getNum(ref CodeLine));
                            CodeLine = CodeLine.TrimStart();
                            // An explicit address can still be followed by ": length", with the
                            // same fallback to 8 for zero or a failed parse; without a colon the
                            // offset moves by the default 8.
                            if (CodeLine.StartsWith(":"))     //配列宣言
                            {
                                CodeLine = CodeLine.Substring(1).TrimStart();
                                try
                                {
                                    int x = (int)getNum(ref CodeLine);
                                    if (x == 0) x = 8;
                                    memoryOffset += x;    //取得したアドレスから、配列長分だけ移動
                                }
                                catch { memoryOffset += 8; }
                            }
                            else memoryOffset += 8;    //デフォルトアドレスから8移動
                        }
                    }
                }
                else if (CodeLine.ToLower().StartsWith("#from2"))
                {
                    // #from2 binds a name to a number in the same paired lists, but it reserves no
                    // memory and does not touch memoryOffset. "#from2" is six characters, hence
                    // Substring(6).
                    CodeLine = CodeLine.Substring(6).TrimStart();
                    words = CodeLine.Split(delimS);
                    if (words.Length >= 2 && words[0].Length > 0)
                    {
                        defTableString.Add(words[0]);
                        CodeLine = CodeLine.Substring(words[0].Length).TrimStart();
                        defTableInt.Add((int)getNum(ref CodeLine));
                    }
                }
                else if (CodeLine.ToLower().StartsWith("#img"))
                {
                    // #img only records text in this pass; the bytes are parsed only when a #paint
                    // line uses the name.
                    CodeLine = CodeLine.Substring(4).TrimStart();
                    words = CodeLine.Split(delimS);
                    if (words.Length >= 2 && words[0].Length > 0)
                    {
                        CodeLine = CodeLine.Substring(words[0].Length).TrimStart();
                        // One optional comma between the name and its data is dropped, and the
                        // data is trimmed at both ends.
                        if (CodeLine.StartsWith(",")) CodeLine = CodeLine.Substring(1).Trim();
                        // Dictionary.Add throws ArgumentException on a name it already holds, and
                        // nothing in this method catches that exception.
                        imgTable.Add(words[0], CodeLine);
                    }
                }
            }

            // Code pass: it reads Source again from the start. address is not reset here, so
            // output continues from wherever address already stands.
            pointer = 0;
            while (pointer < Source.Length)
            {
                CodeLine = getLine(ref Source, ref pointer);
                // The flag keeps its final value from pass 1, so in this pass every line loses
                // four characters whenever any line in the source carried the prefix.
                if (addressPrefixed && CodeLine.Length >= 4) CodeLine = CodeLine.Substring(4);
                CodeLine = CodeLine.TrimStart();
                // Lines starting with // or an apostrophe become empty and are then skipped by the
                // length check.
                if (CodeLine.StartsWith("//") || CodeLine.StartsWith("'")) CodeLine = ""; //コメントアウトは処理しない
                if (CodeLine.Length > 0)
                {
                    // A colon anywhere after the first character marks a label. The text before
                    // it, trimmed, is the label name, and the current address is its value. A
                    // colon in the first position does not count as a label.
                    if ((i = CodeLine.IndexOf(":")) > 0)     //ラベルの場合
                    {
                        // A repeated name is reported and the first definition is kept; the rest
                        // of the line is still assembled.
                        if (label.ContainsKey(CodeLine.Substring(0, i).Trim()))
                        {
                            // The span runs back from the read position by the remaining line
                            // length. Both ends are shifted by defineOffsetValue, so the positions
                            // refer to the text before preprocessing changed its length.
                            ErrorRange.Add(new Point(pointer - defineOffsetValue - CodeLine.Length, pointer - defineOffsetValue));
                            ErrorComment.Add("Duplicate Label.");
                        }
                        else label.Add(CodeLine.Substring(0, i).Trim(),address);
                        // Whatever follows the colon is assembled as an ordinary statement, so a
                        // label and an instruction can share one line.
                        CodeLine = CodeLine.Substring(i + 1).TrimStart();
                        // A label followed only by a comment, #rem or #define leaves nothing to
                        // assemble.
                        if (CodeLine.StartsWith("//") || CodeLine.StartsWith("'") || CodeLine.ToLower().StartsWith("#rem") || CodeLine.ToLower().StartsWith("#define")) CodeLine = "";
                    }
                    // Statements shorter than four characters are skipped with no error, because
                    // the dispatch below needs a four-character key.
                    if (CodeLine.Length >= 4)
                    {
                        // Dispatch uses the first four characters in lower case; most cases then
                        // check the full keyword themselves and report "Unknown Code." when it
                        // does not match.
                        switch (CodeLine.Substring(0, 4).ToLower())
                        {
                            // Declaration and comment directives emit nothing in this pass; #ram,
                            // #cnt and #img were handled in pass 1.
                            case "#ram": break;     //アセンブリ実装時スキップする処理
                            case "#cnt": break;     //アセンブリ実装時スキップする処理
                            case "#img": break;     //アセンブリ実装時スキップする処理
                            case "#asm": break;     //アセンブリ実装時スキップする処理
                            case "#var": break;     //アセンブリ実装時スキップする処理
                            case "#rem": break;     //アセンブリ実装時スキップする処理
                            // Only "#nop2b" produces output; any other word beginning with "#nop"
                            // matches this case and falls through silently with no bytes and no
                            // error.
                            case "#nop":    //NOP
                                if (CodeLine.ToLower().StartsWith("#nop2b"))    //2Byte NOP
                                {
                                    CodeLine = CodeLine.Substring(6).TrimStart();
                                    // #nop2b writes two zero bytes as padding.
                                    ObjectCode[address++] = 0x00;
                                    ObjectCode[address++] = 0x00;
                                    break;
                                }
                                break;
                            case "#pai":    //paintブロック生成
                                // #paint NAME emits the bytes of the #img with that name as one
                                // print block: 'P', '#', a 16-bit little-endian count, then the
                                // data bytes.
                                if (CodeLine.ToLower().StartsWith("#paint"))
                                {
                                    CodeLine = CodeLine.Substring(6).TrimStart();
                                    words = CodeLine.Split(delimS);
                                    if (words.Length >= 1 && words[0].Length > 0)
                                    {
                                        string imgName = words[0];
                                        CodeLine = CodeLine.Substring(imgName.Length).TrimStart();
                                        if (CodeLine.StartsWith(",")) CodeLine = CodeLine.Substring(1).TrimStart();
                                        var ary = new List<byte>();
                                        if (words.Length >= 1 && words[0].Length > 0)
                                        {
                                            try
                                            {
                                                // The table lookup throws KeyNotFoundException for
                                                // an unknown name, which jumps to the catch below
                                                // before any byte is written, so a bad name leaves
                                                // no partial output.
                                                string s = imgTable[imgName];
                                                while (s.Length > 0)
                                                {
                                                    // getNum consumes the number it reads from s, and
                                                    // the loop runs until s is empty. Each value is cut
                                                    // to its low eight bits by the byte cast.
                                                    ary.Add((byte)getNum(ref s));
                                                }
                                                // The header is written only after every value has
                                                // parsed, because the count must be known first.
                                                ObjectCode[address++] = (byte)'P';
                                                ObjectCode[address++] = (byte)'#';
                                                // The count goes low byte first: 300 bytes gives
                                                // 0x2C then 0x01.
                                                ObjectCode[address++] = (byte)(ary.Count & 0xFF);
                                                ObjectCode[address++] = (byte)(ary.Count >> 8 & 0xFF);
                                                foreach (byte b1 in ary)
                                                {
                                                    ObjectCode[address++] = b1;
                                                }
                                            }
                                            catch (KeyNotFoundException)
                                            {
                                                // The span starts two characters before the image
                                                // name so that it covers the name and the separator
                                                // in front of it.
                                                ErrorRange.Add(new Point(pointer - defineOffsetValue - imgName.Length - 2, pointer - defineOffsetValue));
                                                ErrorComment.Add("Unknown Image.");
                                            };
                                        }
                                    }
                                }
                                break;
                            case "md_0":    //magic 0
                                // md_0 writes the three characters M, D, 0 and switches immediates
                                // to two bytes for every following let# and cjmp#.
                                ObjectCode[address++] = (byte)'M';
                                ObjectCode[address++] = (byte)'D';
                                ObjectCode[address++] = (byte)'0';
                                regWidth = ByteLeng.W2Byte;
                                CodeLine = CodeLine.Substring(4).TrimStart();
                                break;
                            case "md_1":    //magic 1
                                // md_1 writes M, D, 1 and switches immediates to four bytes; it is
                                // the same output as valwidth32.
                                ObjectCode[address++] = (byte)'M';
                                ObjectCode[address++] = (byte)'D';
                                ObjectCode[address++] = (byte)'1';
                                regWidth = ByteLeng.W4Byte;
                                CodeLine = CodeLine.Substring(4).TrimStart();
                                break;
                            case "prin":
                                // print# writes 'P', '#' and then either a braced block of numbers
                                // or a count followed by that many bytes. Both forms put a 16-bit
                                // little-endian length in front of the data.
                                if (CodeLine.ToLower().StartsWith("print#"))
                                {
                                    CodeLine = CodeLine.Substring(6).TrimStart();
                                    ObjectCode[address++] = (byte)'P';
                                    ObjectCode[address++] = (byte)'#';
                                    // Block form: the numbers between { and } can run across
                                    // several lines, and comment lines inside the block are
                                    // ignored.
                                    if (CodeLine.StartsWith("{"))  //ブロック転送
                                    {
                                        CodeLine = CodeLine.Substring(1).TrimStart();
                                        // When findClose reports no closing brace, the statement
                                        // keeps only its P# tag, an error is logged, and assembly
                                        // moves on to the next line.
                                        if (!findClose(CodeLine))
                                        {
                                            ErrorRange.Add(new Point(pointer - defineOffsetValue - CodeLine.Length, pointer - defineOffsetValue));
                                            ErrorComment.Add("\"}\" is expected.");
                                            CodeLine = "";
                                            continue;
                                        }
                                        var byteArray = new List<byte>();
                                        // Keeps reading while text remains on the current line or
                                        // pointer is still below sourceBackup.Length; in practice
                                        // a line starting with } ends the loop first.
                                        while (pointer < sourceBackup.Length || CodeLine.Trim().Length > 0)
                                        {
                                            // New lines are fetched only when the current one is
                                            // used up, so numbers that follow the opening brace on
                                            // the same line are read first.
                                            if (CodeLine.Trim().Length == 0)
                                            {
                                                CodeLine = getLine(ref Source, ref pointer);
                                                if (addressPrefixed && CodeLine.Length >= 4) CodeLine = CodeLine.Substring(4);
                                            }
                                            CodeLine = CodeLine.TrimStart();
                                            // Comment lines, #rem lines and #define lines inside
                                            // the block are emptied here so that no number is read
                                            // from them.
                                            if (CodeLine.StartsWith("//")) CodeLine = ""; //コメントアウトは処理しない
                                            if (CodeLine.StartsWith("'")) CodeLine = ""; //コメントアウトは処理しない
                                            if (CodeLine.ToLower().StartsWith("#rem")) CodeLine = ""; //コメントアウトは処理しない
                                            if (CodeLine.StartsWith("#define")) CodeLine = "";
                                            // A leading comma is dropped, so a line may begin with
                                            // the separator that follows the previous line's last
                                            // value.
                                            if (CodeLine.StartsWith(",")) CodeLine = CodeLine.Substring(1).TrimStart();  //,スキップ
                                            // The closing brace ends the block; any text after it
                                            // on that line is kept in CodeLine but not assembled.
                                            if (CodeLine.StartsWith("}"))
                                            {
                                                CodeLine = CodeLine.Substring(1).TrimStart();
                                                break;
                                            }
                                            // getNums returns the bytes it reads and removes their
                                            // text from CodeLine, which moves the loop forward.
                                            byteArray.AddRange(getNums(ref CodeLine));
                                        }
                                        // The length is written only after the whole block has
                                        // been collected: 5 bytes gives 05 00, then the five data
                                        // bytes.
                                        ObjectCode[address++] = (byte)(byteArray.Count() & 0xFF);
                                        ObjectCode[address++] = (byte)(byteArray.Count() >> 8 & 0xFF);
                                        foreach (byte data in byteArray)
                                        {
                                            ObjectCode[address++] = data;
                                        }
                                        continue;
                                    }
                                    else
                                    {
                                        // Counted form: the count is written first, as a 16-bit
                                        // little-endian value, and se keeps it to control the
                                        // loop.
                                        ObjectCode[address++] = (byte)((se = (int)getNum(ref CodeLine)) & 0xFF);
                                        ObjectCode[address++] = (byte)(se >> 8 & 0xFF);
                                        // A count of zero or less ends the statement after the
                                        // count bytes, with no data bytes.
                                        if (se <= 0) continue;
                                        i = 0;
                                        // Bytes are counted as getNums returns them, one line at a
                                        // time, so the loop ends once at least se bytes have been
                                        // written.
                                        while (i < se)
                                        {
                                            // Skips empty and comment lines to find the next one
                                            // with data, and gives up when pointer reaches the end
                                            // of Source.
                                            while (CodeLine.Length == 0)
                                            {
                                                CodeLine = getLine(ref Source, ref pointer);
                                                if (addressPrefixed && CodeLine.Length >= 4) CodeLine = CodeLine.Substring(4);
                                                CodeLine = CodeLine.TrimStart();
                                                if (CodeLine.StartsWith("//")) CodeLine = ""; //コメントアウトは処理しない
                                                if (CodeLine.StartsWith("'")) CodeLine = ""; //コメントアウトは処理しない
                                                if (CodeLine.ToLower().StartsWith("#rem")) CodeLine = ""; //コメントアウトは処理しない
                                                if (CodeLine.StartsWith("#define")) CodeLine = "";
                                                if (pointer >= Source.Length) break;
                                            }
                                            byte[] nums = getNums(ref CodeLine);
                                            // If no bytes were found and the source is exhausted,
                                            // the payload stops early instead of looping forever.
                                            if (nums.Length == 0 && pointer >= Source.Length) break;    //ソースの終わり
                                            foreach (byte data in nums)
                                            {
                                                ObjectCode[address++] = data;
                                            }
                                            i += nums.Length;
                                        }
                                        continue;
                                    }
                                }
                                // printr has the same two forms as print#, with the tag 'P','R',
                                // but each item is a register read by getReg rather than a number.
                                if (CodeLine.ToLower().StartsWith("printr"))  //ブロック転送
                                {
                                    CodeLine = CodeLine.Substring(6).TrimStart();
                                    ObjectCode[address++] = (byte)'P';
                                    ObjectCode[address++] = (byte)'R';
                                    if (CodeLine.StartsWith("{"))  //ブロック転送
                                    {
                                        CodeLine = CodeLine.Substring(1).TrimStart();
                                        if (!findClose(CodeLine))
                                        {
                                            ErrorRange.Add(new Point(pointer - defineOffsetValue - CodeLine.Length, pointer - defineOffsetValue));
                                            ErrorComment.Add("\"}\" is expected.");
                                            CodeLine = "";
                                            continue;
                                        }
                                        var byteArray = new List<byte>();
                                        // The braced register list ends at a line starting with };
                                        // each getReg call adds one byte.
                                        while (pointer < sourceBackup.Length || CodeLine.Trim().Length > 0)
                                        {
                                            if (CodeLine.Trim().Length == 0)
                                            {
                                                CodeLine = getLine(ref Source, ref pointer);
                                                if (addressPrefixed && CodeLine.Length >= 4) CodeLine = CodeLine.Substring(4);
                                            }
                                            // Both ends are trimmed so that a brace or register
                                            // name is found at the start of the text.
                                            CodeLine = CodeLine.Trim();
                                            if (CodeLine.StartsWith("}")) break;
                                            byteArray.Add((byte)getReg(ref CodeLine));
                                        }
                                        ObjectCode[address++] = (byte)(byteArray.Count() & 0xFF);
                                        ObjectCode[address++] = (byte)(byteArray.Count() >> 8 & 0xFF);
                                        foreach (byte data in byteArray)
                                        {
                                            ObjectCode[address++] = data;
                                        }
                                        continue;
                                    }
                                    else
                                    {
                                        // A count of zero or less again writes only the two count
                                        // bytes.
                                        ObjectCode[address++] = (byte)((se = (int)getNum(ref CodeLine)) & 0xFF);
                                        ObjectCode[address++] = (byte)(se >> 8 & 0xFF);
                                        if (se <= 0) continue;
                                        // Exactly se registers are read, one per pass, and a new
                                        // line is fetched whenever the current one is used up.
                                        for (i = 0; i < se; i++)
                                        {
                                            if (CodeLine.Length == 0)
                                            {
                                                CodeLine = getLine(ref Source, ref pointer);
                                                if (addressPrefixed && CodeLine.Length >= 4) CodeLine = CodeLine.Substring(4);
                                                CodeLine = CodeLine.TrimStart();
                                            }
                                            CodeLine = CodeLine.TrimStart();
                                            // A comma between register names is skipped before the
                                            // next getReg call.
                                            if (CodeLine.StartsWith(",")) CodeLine = CodeLine.Substring(1).TrimStart();  //,スキップ
                                            ObjectCode[address++] = (byte)getReg(ref CodeLine);
                                        }
                                        continue;
                                    }
                                }
                                // Reached for words that start with "prin" but are neither print#
                                // nor printr.
                                ErrorRange.Add(new Point(pointer - defineOffsetValue - CodeLine.Length, pointer - defineOffsetValue));
                                ErrorComment.Add("Unknown Code.");
                                break;
                            case "let#":    //Letレジスタ 定数
                                // let# is written as 'L', '#', a register byte, an operation code
                                // from getOpecode, then an operand whose size depends on that code
                                // and on regWidth.
                                CodeLine = CodeLine.Substring(4).TrimStart();
                                ObjectCode[address++] = (byte)'L';
                                ObjectCode[address++] = (byte)'#';
                                ObjectCode[address++] = (byte)getReg(ref CodeLine);
                                // opecode is declared in this case but the whole switch body is
                                // one scope in C#, so the letr case below reuses the same variable
                                // after assigning it.
                                var opecode = getOpecode(ref CodeLine);
                                // Codes 105 and 100 take no operand, so the statement ends right
                                // after the code byte.
                                if (opecode == 105 || opecode == 100)
                                {
                                    ObjectCode[address++] = (byte)opecode;
                                    continue;
                                }
                                else if (opecode == 60 || opecode == 62)
                                {
                                    // Codes 60 and 62 take a single operand byte; the byte cast
                                    // keeps only the low eight bits of the number.
                                    ObjectCode[address++] = (byte)opecode;
                                    ObjectCode[address++] = (byte)getNum(ref CodeLine);
                                    continue;
                                }
                                else if (opecode == 0)
                                {
                                    // Code 0 means getOpecode did not recognise the operator. 0xFF
                                    // takes the code byte's place, the error span is widened by
                                    // four characters, and no operand is written.
                                    ObjectCode[address++] = 0xFF;
                                    ErrorRange.Add(new Point(pointer - defineOffsetValue - CodeLine.Length-4, pointer - defineOffsetValue));
                                    ErrorComment.Add("Unknown Code.");
                                    continue;
                                }
                                else
                                {
                                    ObjectCode[address++] = (byte)opecode;
                                }
                                    // Any other code takes a full immediate, written low byte
                                    // first. For 0x12345 the bytes are 45 23, then 01 00 when
                                    // regWidth is four bytes.
                                    long l = getNum(ref CodeLine);
                                    ObjectCode[address++] = (byte)(l & 0xFF);
                                    ObjectCode[address++] = (byte)(l >> 8 & 0xFF);
                                    // With two-byte width the upper half of the value is dropped,
                                    // so 0x12345 keeps only 0x2345.
                                    if (regWidth != ByteLeng.W4Byte) { continue; }
                                    ObjectCode[address++] = (byte)(l >> 16 & 0xFF);
                                    ObjectCode[address++] = (byte)(l >> 24 & 0xFF);
                                continue;
                            case "letr":    //Letレジスタ
                                // letr writes 'L', 'R', a destination register, an operation code
                                // and a source register, so both operands are register bytes.
                                CodeLine = CodeLine.Substring(4).TrimStart();
                                ObjectCode[address++] = (byte)'L';
                                ObjectCode[address++] = (byte)'R';
                                ObjectCode[address++] = (byte)getReg(ref CodeLine);
                                opecode = getOpecode(ref CodeLine);
                                // An unknown operator gives the same 0xFF placeholder and error as
                                // let#, and the second register is not read.
                                if (opecode == 0)
                                {
                                    ObjectCode[address++] = 0xFF;
                                    ErrorRange.Add(new Point(pointer - defineOffsetValue - CodeLine.Length-4, pointer - defineOffsetValue));
                                    ErrorComment.Add("Unknown Code.");
                                    continue;
                                }
                                else ObjectCode[address++] = (byte)opecode;
                                ObjectCode[address++] = (byte)getReg(ref CodeLine);
                                continue;
                            case "push":
                                CodeLine = CodeLine.Substring(4).TrimStart();
                                // push and pull are each three bytes: a two-letter tag and one
                                // register byte from getReg.
                                ObjectCode[address++] = (byte)'P';
                                ObjectCode[address++] = (byte)'S';

                                ObjectCode[address++] = (byte)getReg(ref CodeLine);
                                continue;
                            case "pull":
                                CodeLine = CodeLine.Substring(4).TrimStart();
                                // pull is tagged 'P','L'; its register byte comes from getReg in
                                // the same way as push.
                                ObjectCode[address++] = (byte)'P';
                                ObjectCode[address++] = (byte)'L';
                                ObjectCode[address++] = (byte)getReg(ref CodeLine);
                                continue;
                            case "cjmp":
                                // cjmp# compares a register with an immediate: 'C', '#', register,
                                // comparison byte from getComp, the immediate, then a 16-bit jump
                                // target.
                                if (CodeLine.ToLower().StartsWith("cjmp#"))
                                {
                                    CodeLine = CodeLine.Substring(5).TrimStart();
                                    ObjectCode[address++] = (byte)'C';
                                    ObjectCode[address++] = (byte)'#';
                                    ObjectCode[address++] = (byte)getReg(ref CodeLine);
                                    ObjectCode[address++] = (byte)getComp(ref CodeLine);
                                    // j keeps the full 64-bit number; two or four of its low bytes
                                    // are written depending on regWidth, in the same way as let#.
                                    ObjectCode[address++] = (byte)((j = getNum(ref CodeLine)) & 0xFF);
                                    ObjectCode[address++] = (byte)(j >> 8 & 0xFF);
                                    if (regWidth == ByteLeng.W4Byte)
                                    {
                                        ObjectCode[address++] = (byte)(j >> 16 & 0xFF);
                                        ObjectCode[address++] = (byte)(j >> 24 & 0xFF);
                                    }
                                    // getAdrs receives the three fixup lists and the constant 8;
                                    // the value it returns, minus 8, fills the two target bytes
                                    // low byte first.
                                    i = getAdrs(ref CodeLine, labelByName, labelByAdrs, labelOffset, 8) - 8;
                                    ObjectCode[address++] = (byte)(i & 0xFF);
                                    ObjectCode[address++] = (byte)(i >> 8 & 0xFF);
                                    continue;
                                }
                                else if (CodeLine.ToLower().StartsWith("cjmpr"))
                                {
                                    // cjmpr compares two registers: 'C', 'R', register,
                                    // comparison, register, then the 16-bit target.
                                    CodeLine = CodeLine.Substring(5).TrimStart();
                                    ObjectCode[address++] = (byte)'C';
                                    ObjectCode[address++] = (byte)'R';
                                    ObjectCode[address++] = (byte)getReg(ref CodeLine);
                                    ObjectCode[address++] = (byte)getComp(ref CodeLine);
                                    ObjectCode[address++] = (byte)getReg(ref CodeLine);
                                    // 7 equals this instruction's size: C, R, register,
                                    // comparison, register and the two target bytes.
                                    i = getAdrs(ref CodeLine, labelByName, labelByAdrs, labelOffset, 7) - 7;
                                    ObjectCode[address++] = (byte)(i & 0xFF);
                                    ObjectCode[address++] = (byte)(i >> 8 & 0xFF);
                                    continue;
                                }
                                ErrorRange.Add(new Point(pointer - defineOffsetValue - CodeLine.Length, pointer - defineOffsetValue));
                                ErrorComment.Add("Unknown Code.");
                                break;
                            case "jump":
                                // jump and call are each four bytes: a tag ('J','P' or 'J','S')
                                // and a 16-bit target. The constant 4 given to getAdrs and then
                                // subtracted matches that size.
                                CodeLine = CodeLine.Substring(4).TrimStart();
                                ObjectCode[address++] = (byte)'J';
                                ObjectCode[address++] = (byte)'P';
                                i = getAdrs(ref CodeLine, labelByName, labelByAdrs, labelOffset, 4) - 4;
                                ObjectCode[address++] = (byte)(i & 0xFF);
                                ObjectCode[address++] = (byte)(i >> 8 & 0xFF);
                                continue;
                            case "call":
                                CodeLine = CodeLine.Substring(4).TrimStart();
                                // call is tagged 'J','S'; its target is read through getAdrs with
                                // the same constant 4 as jump.
                                ObjectCode[address++] = (byte)'J';
                                ObjectCode[address++] = (byte)'S';
                                i = getAdrs(ref CodeLine, labelByName, labelByAdrs, labelOffset, 4) - 4;
                                ObjectCode[address++] = (byte)(i & 0xFF);
                                ObjectCode[address++] = (byte)(i >> 8 & 0xFF);
                                continue;
                            case "rets":    //復帰（戻れ
                                // rets is the bare tag 'R','T' with no operand.
                                CodeLine = CodeLine.Substring(4).TrimStart();
                                ObjectCode[address++] = (byte)'R';
                                ObjectCode[address++] = (byte)'T';
                                continue;
                            case "even":
                                // The first four characters "even" are shared by eventenable
                                // ('E','E') and eventdisable ('E','D'); neither takes an operand.
                                if (CodeLine.ToLower().StartsWith("eventenable"))
                                {
                                    CodeLine = CodeLine.Substring(11).TrimStart();
                                    ObjectCode[address++] = (byte)'E';
                                    ObjectCode[address++] = (byte)'E';
                                    continue;
                                }
                                else if (CodeLine.ToLower().StartsWith("eventdisable"))
                                {
                                    CodeLine = CodeLine.Substring(12).TrimStart();
                                    ObjectCode[address++] = (byte)'E';
                                    ObjectCode[address++] = (byte)'D';
                                    continue;
                                }
                                ErrorRange.Add(new Point(pointer - defineOffsetValue - CodeLine.Length, pointer - defineOffsetValue));
                                ErrorComment.Add("Unknown Code.");
                                break;
                            case "time":
                                // timerevent always takes five bytes: 'E', 'T', a mode byte and a
                                // 16-bit target, which is zero unless the mode is 1.
                                if (CodeLine.ToLower().StartsWith("timerevent"))
                                {
                                    CodeLine = CodeLine.Substring(10).TrimStart();
                                    if (CodeLine.StartsWith(",")) CodeLine = CodeLine.Substring(1).TrimStart();
                                    ObjectCode[address++] = (byte)'E';
                                    ObjectCode[address++] = (byte)'T';
                                    // The word enable stands for mode 1 and disable for mode 0;
                                    // any other text is read as a number by getNum.
                                    if (CodeLine.ToLower().StartsWith("enable"))
                                    {
                                        ObjectCode[address++] = 1;
                                        CodeLine = CodeLine.Substring(6).TrimStart();
                                        if (CodeLine.StartsWith(",")) CodeLine = CodeLine.Substring(1).TrimStart();
                                        se=1;
                                    }
                                    else if (CodeLine.ToLower().StartsWith("disable"))
                                    {
                                        ObjectCode[address++] = 0;
                                        CodeLine = CodeLine.Substring(6).TrimStart();
                                        if (CodeLine.StartsWith(",")) CodeLine = CodeLine.Substring(1).TrimStart();
                                       se=0;
                                    }
                                    else
                                    {
                                        // se keeps the whole number, while only its low byte is
                                        // written as the mode.
                                        ObjectCode[address++] = (byte)(se = (int)getNum(ref CodeLine));
                                    }
                                    // Mode 1 needs a target: either a '*' expression resolved
                                    // through getAdrs, or a plain label name that is added to the
                                    // fixup lists.
                                    if (se == 1)   //セット
                                    {
                                        if (CodeLine.StartsWith("*"))
                                        {
                                            // Here getAdrs gets offset 0 and nothing is
                                            // subtracted, so its return value goes into the field
                                            // unchanged.
                                            i = getAdrs(ref CodeLine, labelByName, labelByAdrs, labelOffset, 0);
                                            ObjectCode[address++] = (byte)(i & 0xFF);
                                            ObjectCode[address++] = (byte)(i >> 8 & 0xFF);
                                            continue;
                                        }
                                        else
                                        {
                                            // The label name is added to the fixup lists with the
                                            // position of the two placeholder bytes written next;
                                            // the closing loop later stores the displacement from
                                            // the end of this field to the label.
                                            labelByName.Add(getWord(ref CodeLine));
                                            labelByAdrs.Add(address);
                                            labelOffset.Add(0);
                                            ObjectCode[address++] = 0;
                                            ObjectCode[address++] = 0;
                                            continue;
                                        }
                                    }
                                    // Modes other than 1 still write two zero bytes, so every
                                    // timerevent takes the same five bytes.
                                    ObjectCode[address++] = 0;
                                    ObjectCode[address++] = 0;
                                    continue;
                                }
                                ErrorRange.Add(new Point(pointer - defineOffsetValue - CodeLine.Length, pointer - defineOffsetValue));
                                ErrorComment.Add("Unknown Code.");
                                break;
                            case "port":    //物理PortOn出力
                                // portevent takes eleven bytes in both forms: 'E', 'P', a mode
                                // byte, then eight bytes of operands that are all zero unless the
                                // mode is 1.
                                if (CodeLine.ToLower().StartsWith("portevent"))
                                {
                                    CodeLine = CodeLine.Substring(9).TrimStart();
                                    ObjectCode[address++] = (byte)'E';
                                    ObjectCode[address++] = (byte)'P';
                                    ObjectCode[address++] = (byte)(se = (int)getNum(ref CodeLine));
                                    // Mode 1 operands in order: one number byte, one getIO byte,
                                    // two 16-bit numbers, then a 16-bit target from a label name
                                    // handled by the fixup loop.
                                    if (se == 1)   //セット
                                    {
                                        ObjectCode[address++] = (byte)getNum(ref CodeLine);
                                        ObjectCode[address++] = (byte)getIO(ref CodeLine);
                                        se = (int)getNum(ref CodeLine);
                                        ObjectCode[address++] = (byte)(se & 0xFF);
                                        ObjectCode[address++] = (byte)(se >> 8 & 0xFF);

                                        se = (int)getNum(ref CodeLine);
                                        ObjectCode[address++] = (byte)(se & 0xFF);
                                        ObjectCode[address++] = (byte)(se >> 8 & 0xFF);
                                        labelByName.Add(getWord(ref CodeLine));
                                        labelByAdrs.Add(address);
                                        labelOffset.Add(0);
                                        ObjectCode[address++] = 0;
                                        ObjectCode[address++] = 0;
                                        continue;
                                    }
                                    // Eight zero bytes fill the same space the mode-1 operands
                                    // would take.
                                    ObjectCode[address++] = 0;
                                    ObjectCode[address++] = 0;
                                    ObjectCode[address++] = 0;
                                    ObjectCode[address++] = 0;
                                    ObjectCode[address++] = 0;
                                    ObjectCode[address++] = 0;
                                    ObjectCode[address++] = 0;
                                    ObjectCode[address++] = 0;
                                    continue;
                                }
                                ErrorRange.Add(new Point(pointer - defineOffsetValue - CodeLine.Length, pointer - defineOffsetValue));
                                ErrorComment.Add("Unknown Code.");
                                break;
                            case "rete":
                                // rete and wait are bare two-letter tags, 'R','E' and 'W','T',
                                // with no operands.
                                CodeLine = CodeLine.Substring(4).TrimStart();
                                ObjectCode[address++] = (byte)'R';
                                ObjectCode[address++] = (byte)'E';
                                continue;
                            case "wait":
                                CodeLine = CodeLine.Substring(4).TrimStart();
                                ObjectCode[address++] = (byte)'W';
                                ObjectCode[address++] = (byte)'T';
                                continue;
                            case "valw":
                                // valwidth16 and valwidth32 emit the same bytes and set the same
                                // regWidth as md_0 and md_1.
                                if (CodeLine.ToLower().StartsWith("valwidth16"))
                                {
                                    CodeLine = CodeLine.Substring(10).TrimStart();
                                    ObjectCode[address++] = (byte)'M';
                                    ObjectCode[address++] = (byte)'D';
                                    ObjectCode[address++] = (byte)'0';
                                    regWidth = ByteLeng.W2Byte;
                                    continue;
                                }
                                else if (CodeLine.ToLower().StartsWith("valwidth32"))
                                {
                                    CodeLine = CodeLine.Substring(10).TrimStart();
                                    ObjectCode[address++] = (byte)'M';
                                    ObjectCode[address++] = (byte)'D';
                                    ObjectCode[address++] = (byte)'1';
                                    regWidth = ByteLeng.W4Byte;
                                    continue;
                                }
                                ErrorRange.Add(new Point(pointer - defineOffsetValue - CodeLine.Length, pointer - defineOffsetValue));
                                ErrorComment.Add("Unknown Code.");
                                break;
                            case "memw":    //指令数低減のため先行分離 
                                // memwidth1byte, memwidth2byte and memwidth4byte emit 'W' followed
                                // by the characters '1', '2' or '4'; all three keywords are 13
                                // characters long.
                                if (CodeLine.ToLower().StartsWith("memwidth1byte"))
                                {
                                    CodeLine = CodeLine.Substring(13).TrimStart();
                                    ObjectCode[address++] = (byte)'W';
                                    ObjectCode[address++] = (byte)'1';
                                    continue;
                                }
                                else if (CodeLine.ToLower().StartsWith("memwidth2byte"))
                                {
                                    CodeLine = CodeLine.Substring(13).TrimStart();
                                    ObjectCode[address++] = (byte)'W';
                                    ObjectCode[address++] = (byte)'2';
                                    continue;
                                }
                                else if (CodeLine.ToLower().StartsWith("memwidth4byte"))
                                {
                                    CodeLine = CodeLine.Substring(13).TrimStart();
                                    ObjectCode[address++] = (byte)'W';
                                    ObjectCode[address++] = (byte)'4';
                                    continue;
                                }
                                ErrorRange.Add(new Point(pointer - defineOffsetValue - CodeLine.Length, pointer - defineOffsetValue));
                                ErrorComment.Add("Unknown Code.");
                                break;
                            case "mems":    //指令数低減のため先行分離 
                                // memsegment writes 'S','G' and one byte from getMemSeg.
                                if (CodeLine.ToLower().StartsWith("memsegment"))
                                {
                                    CodeLine = CodeLine.Substring(10).TrimStart();
                                    ObjectCode[address++] = (byte)'S';
                                    ObjectCode[address++] = (byte)'G';
                                    ObjectCode[address++] = (byte)getMemSeg(ref CodeLine);
                                    continue;
                                }
                                ErrorRange.Add(new Point(pointer - defineOffsetValue - CodeLine.Length, pointer - defineOffsetValue));
                                ErrorComment.Add("Unknown Code.");
                                break;
                            case "vram":
                                // vramwrite# writes a register and the low byte of an immediate;
                                // vramwriter writes two registers.
                                if (CodeLine.ToLower().StartsWith("vramwrite#"))
                                {
                                    CodeLine = CodeLine.Substring(10).TrimStart();
                                    ObjectCode[address++] = (byte)'V';
                                    ObjectCode[address++] = (byte)'#';
                                    ObjectCode[address++] = (byte)getReg(ref CodeLine);
                                    ObjectCode[address++] = (byte)(getNum(ref CodeLine) & 0xFF);
                                    continue;
                                }
                                else if (CodeLine.ToLower().StartsWith("vramwriter"))
                                {
                                    CodeLine = CodeLine.Substring(10).TrimStart();
                                    ObjectCode[address++] = (byte)'V';
                                    ObjectCode[address++] = (byte)'R';
                                    ObjectCode[address++] = (byte)getReg(ref CodeLine);
                                    ObjectCode[address++] = (byte)getReg(ref CodeLine);
                                    continue;
                                }
                                else if (CodeLine.ToLower().StartsWith("vramreadr"))
                                {
                                    CodeLine = CodeLine.Substring(9).TrimStart();
                                    // vramreadr is told apart from vramwriter only by a lowercase
                                    // 'v' in its tag; both are followed by two register bytes.
                                    ObjectCode[address++] = (byte)'v';
                                    ObjectCode[address++] = (byte)'R';
                                    ObjectCode[address++] = (byte)getReg(ref CodeLine);
                                    ObjectCode[address++] = (byte)getReg(ref CodeLine);
                                    continue;
                                }
                                // This error span starts two characters earlier than most other
                                // "Unknown Code." spans.
                                ErrorRange.Add(new Point(pointer - defineOffsetValue - CodeLine.Length-2, pointer - defineOffsetValue));
                                ErrorComment.Add("Unknown Code.");
                                break;
                            case "brea":
                                // break is tagged 'B','K' with no operand.
                                if (CodeLine.ToLower().StartsWith("break"))
                                {
                                    CodeLine = CodeLine.Substring(5).TrimStart();
                                    ObjectCode[address++] = (byte)'B';
                                    ObjectCode[address++] = (byte)'K';
                                    continue;
                                }
                                ErrorRange.Add(new Point(pointer - defineOffsetValue - CodeLine.Length, pointer - defineOffsetValue));
                                ErrorComment.Add("Unknown Code.");
                                break;
                            case "#mot":
                                // #motion NAME TYPE STEP builds two print blocks and two jumps
                                // from fixed byte sequences and the values GT.X and GT.Y. It adds
                                // fixups to "draw-" + NAME and to NAME itself.
                                if (CodeLine.ToLower().StartsWith("#motion"))
                                {
                                    CodeLine = CodeLine.Substring(7).TrimStart();
                                    // The length of the arguments is saved before getWord consumes
                                    // them, so an unknown type can still be marked across its
                                    // whole argument text.
                                    int errLeng = CodeLine.Length;
                                    // The first word names the jump targets and the second picks
                                    // the motion type; the step is read later, in the second
                                    // block.
                                    string variable = getWord(ref CodeLine);
                                    string motionType = getWord(ref CodeLine);
                                    int motionLabel = 0;
                                    int offset;
                                    switch (motionType.ToLower())
                                    {
                                        case "slideup":
                                            // Both print blocks use the same pattern: 'P','#', two
                                            // placeholder bytes at motionLabel, the body, and then
                                            // the placeholder is overwritten with the body length.
                                            ObjectCode[address++] = (byte)'P';
                                            ObjectCode[address++] = (byte)'#';
                                            // motionLabel marks the two placeholder bytes, and
                                            // address skips over them because the body length is
                                            // not yet known.
                                            motionLabel = address;
                                            address += 2;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = (byte)'w';
                                            ObjectCode[address++] = 0x02;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                            // GT.Y and GT.X go out as 16-bit little-endian values;
                                            // in the slideup and slidedown blocks, GT.Y sits in
                                            // the second position and again at the end.
                                            ObjectCode[address++] = (byte)(GT.Y & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.Y >> 8 & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X >> 8 & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.Y & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.Y >> 8 & 0xFF);

                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = (byte)'w';
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x00;

                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = (byte)'w';
                                            ObjectCode[address++] = 0x10;

                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = (byte)'$';
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = (byte)(GT.Y & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.Y >> 8 & 0xFF);

                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = (byte)'f';
                                            ObjectCode[address++] = 0x10;
                                            ObjectCode[address++] = 0x02;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                            // Twice GT.X, also in two bytes: if GT.X were 400, the
                                            // doubled 800 would give 0x20 then 0x03.
                                            ObjectCode[address++] = (byte)(GT.X << 1 & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X << 1 >> 8 & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X >> 8 & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.Y & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.Y >> 8 & 0xFF);
                                            // Only the low eight bits of GT.NativeColorFormat
                                            // survive the byte cast.
                                            ObjectCode[address++] = (byte)GT.NativeColorFormat;

                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = (byte)'w';
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x0B;
                                            // The length excludes the two placeholder bytes
                                            // themselves: with the placeholder at 0x200 and
                                            // address at 0x23A, 0x38 is written as 38 00.
                                            ObjectCode[motionLabel] = (byte)(address - motionLabel - 2 & 0xFF);
                                            ObjectCode[motionLabel + 1] = (byte)(address - motionLabel - 2 >> 8 & 0xFF);

                                            // The first block is followed by a call whose target
                                            // is the label "draw-" + NAME. Its two target bytes
                                            // are left for the fixup loop to fill.
                                            ObjectCode[address++] = (byte)'J';
                                            ObjectCode[address++] = (byte)'S';

                                            // The fixup entry records where the target field
                                            // starts. address then skips those two bytes, which
                                            // stay unwritten until the closing loop fills them.
                                            labelByName.Add("draw-" + variable);
                                            labelByAdrs.Add(address);
                                            labelOffset.Add(0);
                                            address += 2;
                                            // The second print block holds the motion steps, built
                                            // from the STEP argument.
                                            ObjectCode[address++] = (byte)'P';
                                            ObjectCode[address++] = (byte)'#';
                                            motionLabel = address;
                                            address += 2;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = (byte)'w';
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x0B;

                                            // STEP is read here; a value of zero or less becomes
                                            // 1, so the divisions below always have a non-zero
                                            // divisor.
                                            se=(int)getNum(ref CodeLine);
                                            if(se <= 0)
                                                se = 1;// 簡易ゼロ除算回避

                                            // i is how many full steps of size se fit in GT.Y. One
                                            // entry writes the step size and that count.
                                            i = GT.Y / se;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = 0x61;
                                            ObjectCode[address++] = 0xa0;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = (byte)((se) & 0xFF);
                                            ObjectCode[address++] = (byte)((se) >> 8 & 0xFF);
                                            ObjectCode[address++] = (byte)((i) & 0xFF);
                                            ObjectCode[address++] = (byte)((i) >> 8 & 0xFF);
                                            ObjectCode[address++] = 0x01;
                                            //図形残差が"0"以下ではない場合1ドット追加
                                            if (GT.Y - se * i != 0)
                                            {
                                                // A remainder gives one extra entry with the
                                                // leftover size and a count of 1. If GT.Y were 100
                                                // and STEP 30, the result is 30 x 3 followed by 10 x
                                                // 1, which together cover 100.
                                                se = GT.Y - se * i;
                                                i = 0x01;
                                                ObjectCode[address++] = 0x1F;
                                                ObjectCode[address++] = 0x28;
                                                ObjectCode[address++] = 0x61;
                                                ObjectCode[address++] = 0xa0;
                                                ObjectCode[address++] = 0x00;
                                                ObjectCode[address++] = 0x00;
                                                ObjectCode[address++] = (byte)((se) & 0xFF);
                                                ObjectCode[address++] = (byte)((se) >> 8 & 0xFF);
                                                ObjectCode[address++] = (byte)((i) & 0xFF);
                                                ObjectCode[address++] = (byte)((i) >> 8 & 0xFF);
                                                ObjectCode[address++] = 0x01;
                                            }

                                            // Backpatches the second block's length in the same
                                            // way as the first.
                                            ObjectCode[motionLabel] = (byte)(address - motionLabel - 2 & 0xFF);
                                            ObjectCode[motionLabel + 1] = (byte)(address - motionLabel - 2 >> 8 & 0xFF);

                                            // The jump after the second block targets NAME itself
                                            // and is filled by the fixup loop.
                                            ObjectCode[address++] = (byte)'J';
                                            ObjectCode[address++] = (byte)'P';

                                            labelByName.Add(variable);
                                            labelByAdrs.Add(address);
                                            labelOffset.Add(0);
                                            address += 2;
                                            break;
                                        case "slidedown":
                                            // slidedown has the same first block and call as
                                            // slideup; only the step values in the second block
                                            // differ.
                                            ObjectCode[address++] = (byte)'P';
                                            ObjectCode[address++] = (byte)'#';
                                            motionLabel = address;
                                            address += 2;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = (byte)'w';
                                            ObjectCode[address++] = 0x02;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = (byte)(GT.Y & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.Y >> 8 & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X >> 8 & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.Y & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.Y >> 8 & 0xFF);

                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = (byte)'w';
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x00;

                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = (byte)'w';
                                            ObjectCode[address++] = 0x10;

                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = (byte)'$';
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = (byte)(GT.Y & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.Y >> 8 & 0xFF);

                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = (byte)'f';
                                            ObjectCode[address++] = 0x10;
                                            ObjectCode[address++] = 0x02;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = (byte)(GT.X << 1 & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X << 1 >> 8 & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X >> 8 & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.Y & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.Y >> 8 & 0xFF);
                                            ObjectCode[address++] = (byte)GT.NativeColorFormat;

                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = (byte)'w';
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x0B;
                                            ObjectCode[motionLabel] = (byte)(address - motionLabel - 2 & 0xFF);
                                            ObjectCode[motionLabel + 1] = (byte)(address - motionLabel - 2 >> 8 & 0xFF);

                                            ObjectCode[address++] = (byte)'J';
                                            ObjectCode[address++] = (byte)'S';

                                            labelByName.Add("draw-" + variable);
                                            labelByAdrs.Add(address);
                                            labelOffset.Add(0);
                                            address += 2;
                                            ObjectCode[address++] = (byte)'P';
                                            ObjectCode[address++] = (byte)'#';
                                            motionLabel = address;
                                            address += 2;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = (byte)'w';
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x0B;

                                            se = (int)getNum(ref CodeLine);
                                            if (se <= 0) se = 1;// 簡易ゼロ除算回避

                                            i = GT.Y / se;
                                            // Each entry carries GT.Y * 2 - se instead of se: with
                                            // GT.Y 100 and STEP 30 that is 170 for three steps.
                                            offset = GT.Y * 2 - se;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = 0x61;
                                            ObjectCode[address++] = 0xa0;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = (byte)((offset) & 0xFF);
                                            ObjectCode[address++] = (byte)((offset) >> 8 & 0xFF);
                                            ObjectCode[address++] = (byte)((i) & 0xFF);
                                            ObjectCode[address++] = (byte)((i) >> 8 & 0xFF);
                                            ObjectCode[address++] = 0x01;
                                            //図形残差が"0"以下ではない場合1ドット追加
                                            if (GT.Y - se * i != 0)
                                            {
                                                se = GT.Y - se * i;
                                                i = 0x01;
                                                // The remainder entry follows the same rule: a
                                                // remainder of 10 gives 190 with a count of 1.
                                                offset = GT.Y * 2 - se;
                                                ObjectCode[address++] = 0x1F;
                                                ObjectCode[address++] = 0x28;
                                                ObjectCode[address++] = 0x61;
                                                ObjectCode[address++] = 0xa0;
                                                ObjectCode[address++] = 0x00;
                                                ObjectCode[address++] = 0x00;
                                                ObjectCode[address++] = (byte)((offset) & 0xFF);
                                                ObjectCode[address++] = (byte)((offset) >> 8 & 0xFF);
                                                ObjectCode[address++] = (byte)((i) & 0xFF);
                                                ObjectCode[address++] = (byte)((i) >> 8 & 0xFF);
                                                ObjectCode[address++] = 0x01;
                                            }

                                            ObjectCode[motionLabel] = (byte)(address - motionLabel - 2 & 0xFF);
                                            ObjectCode[motionLabel + 1] = (byte)(address - motionLabel - 2 >> 8 & 0xFF);

                                            ObjectCode[address++] = (byte)'J';
                                            ObjectCode[address++] = (byte)'P';

                                            labelByName.Add(variable);
                                            labelByAdrs.Add(address);
                                            labelOffset.Add(0);
                                            address += 2;
                                            break;
                                        case "slideright":
                                            // The horizontal motions (slideright, slideleft,
                                            // random, fadein) build their first block with GT.X in
                                            // the first position, where slideup and slidedown use
                                            // GT.Y in the second.
                                            ObjectCode[address++] = (byte)'P';
                                            ObjectCode[address++] = (byte)'#';
                                            motionLabel = address;
                                            address += 2;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = (byte)'w';
                                            ObjectCode[address++] = 0x02;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = (byte)(GT.X & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X >> 8 & 0xFF);
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = (byte)(GT.X & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X >> 8 & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.Y & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.Y >> 8 & 0xFF);

                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = (byte)'w';
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x00;

                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = (byte)'w';
                                            ObjectCode[address++] = 0x10;

                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = (byte)'$';
                                            ObjectCode[address++] = (byte)(GT.X & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X >> 8 & 0xFF);
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;

                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = (byte)'f';
                                            ObjectCode[address++] = 0x10;
                                            ObjectCode[address++] = 0x02;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = (byte)(GT.X << 1 & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X << 1 >> 8 & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X >> 8 & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.Y & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.Y >> 8 & 0xFF);
                                            ObjectCode[address++] = (byte)GT.NativeColorFormat;

                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = (byte)'w';
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x0B;
                                            ObjectCode[motionLabel] = (byte)(address - motionLabel - 2 & 0xFF);
                                            ObjectCode[motionLabel + 1] = (byte)(address - motionLabel - 2 >> 8 & 0xFF);

                                            ObjectCode[address++] = (byte)'J';
                                            ObjectCode[address++] = (byte)'S';

                                            labelByName.Add("draw-" + variable);
                                            labelByAdrs.Add(address);
                                            labelOffset.Add(0);
                                            address += 2;

                                            ObjectCode[address++] = (byte)'P';
                                            ObjectCode[address++] = (byte)'#';
                                            motionLabel = address;
                                            address += 2;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = (byte)'w';
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x0B;

                                            se = (int)getNum(ref CodeLine);
                                            if (se <= 0) se = 1;// 簡易ゼロ除算回避

                                            // Steps are measured along GT.X instead of GT.Y, with
                                            // the same fallback of 1 for a non-positive step.
                                            i = GT.X / se;
                                            offset = GT.X * 2 - se;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = 0x61;
                                            ObjectCode[address++] = 0xa0;
                                            // The value goes in the first 16-bit position and the
                                            // second is zero, the reverse of the vertical slides.
                                            ObjectCode[address++] = (byte)((offset) & 0xFF);
                                            ObjectCode[address++] = (byte)((offset) >> 8 & 0xFF);
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = (byte)((i) & 0xFF);
                                            ObjectCode[address++] = (byte)((i) >> 8 & 0xFF);
                                            ObjectCode[address++] = 0x01;
                                            //図形残差が"0"以下ではない場合1ドット追加
                                            if (GT.X - se * i != 0)
                                            {
                                                // The leftover width gets an extra entry with count
                                                // 1: GT.X 100 with STEP 30 gives offsets 170 x 3,
                                                // then 190 x 1.
                                                se = GT.X - se * i;
                                                i = 0x01;
                                                offset = GT.X * 2 - se;
                                                ObjectCode[address++] = 0x1F;
                                                ObjectCode[address++] = 0x28;
                                                ObjectCode[address++] = 0x61;
                                                ObjectCode[address++] = 0xa0;
                                                ObjectCode[address++] = (byte)((offset) & 0xFF);
                                                ObjectCode[address++] = (byte)((offset) >> 8 & 0xFF);
                                                ObjectCode[address++] = 0x00;
                                                ObjectCode[address++] = 0x00;
                                                ObjectCode[address++] = (byte)((i) & 0xFF);
                                                ObjectCode[address++] = (byte)((i) >> 8 & 0xFF);
                                                ObjectCode[address++] = 0x01;
                                            }
                                            ObjectCode[motionLabel] = (byte)(address - motionLabel - 2 & 0xFF);
                                            ObjectCode[motionLabel + 1] = (byte)(address - motionLabel - 2 >> 8 & 0xFF);

                                            ObjectCode[address++] = (byte)'J';
                                            ObjectCode[address++] = (byte)'P';

                                            labelByName.Add(variable);
                                            labelByAdrs.Add(address);
                                            labelOffset.Add(0);
                                            address += 2;
                                            break;
                                        case "slideleft":
                                            // slideleft matches slideright except that each entry
                                            // carries the step size itself instead of GT.X * 2 -
                                            // se.
                                            ObjectCode[address++] = (byte)'P';
                                            ObjectCode[address++] = (byte)'#';
                                            motionLabel = address;
                                            address += 2;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = (byte)'w';
                                            ObjectCode[address++] = 0x02;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = (byte)(GT.X & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X >> 8 & 0xFF);
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = (byte)(GT.X & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X >> 8 & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.Y & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.Y >> 8 & 0xFF);

                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = (byte)'w';
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x00;

                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = (byte)'w';
                                            ObjectCode[address++] = 0x10;

                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = (byte)'$';
                                            ObjectCode[address++] = (byte)(GT.X & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X >> 8 & 0xFF);
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;

                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = (byte)'f';
                                            ObjectCode[address++] = 0x10;
                                            ObjectCode[address++] = 0x02;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = (byte)(GT.X << 1 & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X << 1 >> 8 & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X >> 8 & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.Y & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.Y >> 8 & 0xFF);
                                            ObjectCode[address++] = (byte)GT.NativeColorFormat;

                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = (byte)'w';
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x0B;
                                            ObjectCode[motionLabel] = (byte)(address - motionLabel - 2 & 0xFF);
                                            ObjectCode[motionLabel + 1] = (byte)(address - motionLabel - 2 >> 8 & 0xFF);

                                            ObjectCode[address++] = (byte)'J';
                                            ObjectCode[address++] = (byte)'S';

                                            labelByName.Add("draw-" + variable);
                                            labelByAdrs.Add(address);
                                            labelOffset.Add(0);
                                            address += 2;

                                            ObjectCode[address++] = (byte)'P';
                                            ObjectCode[address++] = (byte)'#';
                                            motionLabel = address;
                                            address += 2;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = (byte)'w';
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x0B;

                                            se = (int)getNum(ref CodeLine);
                                            if (se <= 0) se = 1;// 簡易ゼロ除算回避

                                            i = GT.X / se;
                                            // With GT.X 100 and STEP 30 the entries are 30 x 3 and
                                            // then 10 x 1.
                                            offset = se;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = 0x61;
                                            ObjectCode[address++] = 0xa0;
                                            ObjectCode[address++] = (byte)((offset) & 0xFF);
                                            ObjectCode[address++] = (byte)((offset) >> 8 & 0xFF);
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = (byte)((i) & 0xFF);
                                            ObjectCode[address++] = (byte)((i) >> 8 & 0xFF);
                                            ObjectCode[address++] = 0x01;
                                            //図形残差が"0"以下ではない場合1ドット追加
                                            if (GT.X - se * i != 0)
                                            {
                                                se = GT.X - se * i;
                                                i = 0x01;
                                                offset = se;
                                                ObjectCode[address++] = 0x1F;
                                                ObjectCode[address++] = 0x28;
                                                ObjectCode[address++] = 0x61;
                                                ObjectCode[address++] = 0xa0;
                                                ObjectCode[address++] = (byte)((offset) & 0xFF);
                                                ObjectCode[address++] = (byte)((offset) >> 8 & 0xFF);
                                                ObjectCode[address++] = 0x00;
                                                ObjectCode[address++] = 0x00;
                                                ObjectCode[address++] = (byte)((i) & 0xFF);
                                                ObjectCode[address++] = (byte)((i) >> 8 & 0xFF);
                                                ObjectCode[address++] = 0x01;
                                            }
                                            ObjectCode[motionLabel] = (byte)(address - motionLabel - 2 & 0xFF);
                                            ObjectCode[motionLabel + 1] = (byte)(address - motionLabel - 2 >> 8 & 0xFF);

                                            ObjectCode[address++] = (byte)'J';
                                            ObjectCode[address++] = (byte)'P';

                                            labelByName.Add(variable);
                                            labelByAdrs.Add(address);
                                            labelOffset.Add(0);
                                            address += 2;
                                            break;
                                        case "random":
                                            // random shares the horizontal first block; its second
                                            // block has one fixed entry instead of a set of steps.
                                            ObjectCode[address++] = (byte)'P';
                                            ObjectCode[address++] = (byte)'#';
                                            motionLabel = address;
                                            address += 2;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = (byte)'w';
                                            ObjectCode[address++] = 0x02;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = (byte)(GT.X & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X >> 8 & 0xFF);
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = (byte)(GT.X & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X >> 8 & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.Y & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.Y >> 8 & 0xFF);

                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = (byte)'w';
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x00;

                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = (byte)'w';
                                            ObjectCode[address++] = 0x10;

                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = (byte)'$';
                                            ObjectCode[address++] = (byte)(GT.X & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X >> 8 & 0xFF);
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;

                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = (byte)'f';
                                            ObjectCode[address++] = 0x10;
                                            ObjectCode[address++] = 0x02;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = (byte)(GT.X << 1 & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X << 1 >> 8 & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X >> 8 & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.Y & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.Y >> 8 & 0xFF);
                                            ObjectCode[address++] = (byte)GT.NativeColorFormat;

                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = (byte)'w';
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x0B;
                                            ObjectCode[motionLabel] = (byte)(address - motionLabel - 2 & 0xFF);
                                            ObjectCode[motionLabel + 1] = (byte)(address - motionLabel - 2 >> 8 & 0xFF);

                                            ObjectCode[address++] = (byte)'J';
                                            ObjectCode[address++] = (byte)'S';

                                            labelByName.Add("draw-" + variable);
                                            labelByAdrs.Add(address);
                                            labelOffset.Add(0);
                                            address += 2;

                                            ObjectCode[address++] = (byte)'P';
                                            ObjectCode[address++] = (byte)'#';
                                            motionLabel = address;
                                            address += 2;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = (byte)'w';
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x0B;

                                            se = (int)getNum(ref CodeLine);
                                            if (se <= 0) se = 1;// 簡易ゼロ除算回避

                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = 0x61;
                                            ObjectCode[address++] = 0xa4;
                                            ObjectCode[address++] = 0x00;
                                            // STEP is written as a single byte, so values above
                                            // 255 keep only their low eight bits: 300 becomes
                                            // 0x2C.
                                            ObjectCode[address++] = (byte)se;
                                            ObjectCode[address++] = (byte)(GT.X & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X >> 8 & 0xFF);
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;

                                            ObjectCode[motionLabel] = (byte)(address - motionLabel - 2 & 0xFF);
                                            ObjectCode[motionLabel + 1] = (byte)(address - motionLabel - 2 >> 8 & 0xFF);

                                            ObjectCode[address++] = (byte)'J';
                                            ObjectCode[address++] = (byte)'P';

                                            labelByName.Add(variable);
                                            labelByAdrs.Add(address);
                                            labelOffset.Add(0);
                                            address += 2;
                                            break;
                                        case "fadein":
                                            // fadein differs from random only in the second block,
                                            // where it uses a shorter entry with a different
                                            // leading byte.
                                            ObjectCode[address++] = (byte)'P';
                                            ObjectCode[address++] = (byte)'#';
                                            motionLabel = address;
                                            address += 2;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = (byte)'w';
                                            ObjectCode[address++] = 0x02;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = (byte)(GT.X & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X >> 8 & 0xFF);
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = (byte)(GT.X & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X >> 8 & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.Y & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.Y >> 8 & 0xFF);

                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = (byte)'w';
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x00;

                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = (byte)'w';
                                            ObjectCode[address++] = 0x10;

                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = (byte)'$';
                                            ObjectCode[address++] = (byte)(GT.X & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X >> 8 & 0xFF);
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;

                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = (byte)'f';
                                            ObjectCode[address++] = 0x10;
                                            ObjectCode[address++] = 0x02;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = (byte)(GT.X << 1 & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X << 1 >> 8 & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X >> 8 & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.Y & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.Y >> 8 & 0xFF);
                                            ObjectCode[address++] = (byte)GT.NativeColorFormat;

                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = (byte)'w';
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x0B;
                                            ObjectCode[motionLabel] = (byte)(address - motionLabel - 2 & 0xFF);
                                            ObjectCode[motionLabel + 1] = (byte)(address - motionLabel - 2 >> 8 & 0xFF);

                                            ObjectCode[address++] = (byte)'J';
                                            ObjectCode[address++] = (byte)'S';

                                            labelByName.Add("draw-" + variable);
                                            labelByAdrs.Add(address);
                                            labelOffset.Add(0);
                                            address += 2;
                                            ObjectCode[address++] = (byte)'P';
                                            ObjectCode[address++] = (byte)'#';
                                            motionLabel = address;
                                            address += 2;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = (byte)'w';
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x0B;

                                            se = (int)getNum(ref CodeLine);
                                            if (se <= 0) se = 1;// 簡易ゼロ除算回避

                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = 0x61;
                                            ObjectCode[address++] = 0xa5;
                                            // The step byte comes straight after 0xa5, without the
                                            // zero byte that random places before it, so the entry
                                            // is one byte shorter.
                                            ObjectCode[address++] = (byte)se;
                                            ObjectCode[address++] = (byte)(GT.X & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X >> 8 & 0xFF);
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[motionLabel] = (byte)(address - motionLabel - 2 & 0xFF);
                                            ObjectCode[motionLabel + 1] = (byte)(address - motionLabel - 2 >> 8 & 0xFF);

                                            ObjectCode[address++] = (byte)'J';
                                            ObjectCode[address++] = (byte)'P';

                                            labelByName.Add(variable);
                                            labelByAdrs.Add(address);
                                            labelOffset.Add(0);
                                            address += 2;
                                            break;
                                        default:
                                            // An unknown motion type writes nothing. The error
                                            // span covers the whole argument text, using the
                                            // length saved before parsing.
                                            ErrorRange.Add(new Point(pointer - defineOffsetValue - errLeng, pointer - defineOffsetValue));
                                            ErrorComment.Add("Unknown Code.");
                                            break;
                                    }
                                    // All motion types end the statement here, including the
                                    // unknown one.
                                    continue;
                                }
                                // Reached for statements that start with "#mot" but are not
                                // "#motion".
                                ErrorRange.Add(new Point(pointer - defineOffsetValue - CodeLine.Length, pointer - defineOffsetValue));
                                ErrorComment.Add("Unknown Code.");
                                break;
                            default:
                                // #from2 (done in pass 1) and #enum fall into this default case
                                // but are not errors; any other unmatched four-character key is
                                // reported.
                                if ((!CodeLine.ToLower().StartsWith("#from2")) && (!CodeLine.ToLower().StartsWith("#enum")))
                                {
                                    ErrorRange.Add(new Point(pointer - defineOffsetValue - CodeLine.Length, pointer - defineOffsetValue));
                                    ErrorComment.Add("Unknown Code.");
                                }
                                break;
                        }
                    }
                }
            }
            // Cleared on each run; every unresolved fixup name is added after a CRLF, so a
            // non-empty value means at least one label was not found.
            missingLabels = "";
            //アドレス空間の再構築(呼び出し基点ルックアップ)
            for (i = 0; i < labelByName.Count; i++)
            {
                // j1 is the position of a two-byte field that was left for this loop to fill.
                int j1 = labelByAdrs[i];
                try
                {
                    // A name missing from label makes the indexer throw; the catch uses target 0
                    // and records the name, so output is still produced.
                    se = label[labelByName[i]];
                }
                catch
                {
                    se = 0;
                    missingLabels += "\r\n" + labelByName[i];
                }
                // The displacement is measured from the byte after the field, plus the entry's
                // stored offset. Field at 0x0100 and label at 0x0040: 0x40 - 0x102 = -194, written
                // as 3E FF.
                se -= j1 + 2;
                se += labelOffset[i];
                // The low 16 bits go low byte first, so negative distances appear in two's
                // complement and distances beyond 16 bits lose their upper bits.
                ObjectCode[j1] = (byte)(se & 0xFF);
                ObjectCode[j1 + 1] = (byte)(se >> 8 & 0xFF);
            }
            // address now points just past the last byte written by the code pass.
            return address;
        }
    }
}
