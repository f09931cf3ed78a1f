/*
 * Assembles the macro source in Source into bytes in ObjectCode, starting at the field address and
 * returning the address after the last byte written. It makes three passes over the text. The
 * first records #cnt constants, the second records #ram, #from2 and #img entries, and the third
 * translates each statement, records labels and queues 16-bit jump fields in labelByName,
 * labelByAdrs and labelOffset. A final loop fills every queued field with a displacement to its
 * label, and the name/value table is written to addressMap.txt. Problems are collected as paired
 * ErrorRange/ErrorComment entries and do not stop assembly.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using System.Security.Cryptography;

namespace RalreTix
{
    partial class PMacroAsm
    {
        /// <summary>
        /// Call order matters here. preprocessor and Clean run at the start of every call.
        /// regWidth, objSelStart, objSelEnd, label, defTableString, defTableInt and the three queue
        /// lists are fields that this method reads or appends to without resetting them, so their
        /// state on entry shapes the result. The return value is the next free address in
        /// ObjectCode.
        /// </summary>
        internal int ASM1100()
        {
            // ErrorComment is replaced and ErrorRange emptied so both start this run empty. Every
            // error below adds one Point and one message together, which keeps the two lists
            // index-aligned.
            ErrorComment = new List<string>();
            ErrorRange.Clear();
            // Both calls run before any pass reads Source, so all three passes scan the text as
            // these calls leave it.
            preprocessor();
            Clean();
            string buffer;
            // Set by the first line that starts with "0000 " in the first two passes, and never
            // cleared afterwards. Once set, the first four characters of a line are dropped; in
            // the third pass that applies to every line from the top.
            bool addressPrefixed = false;

            int i;
            // rp, size and cmp are scratch values reused by many cases for displacements, counts,
            // opcodes, flags and queue positions, so their meaning depends on the branch that last
            // assigned them.
            int rp;
            int size;
            int cmp;
            int adrs;

            // Holds getNum's 64-bit result before it is split into little-endian bytes.
            long val;

            string[] words;

            // Separators for splitting directive arguments into words; ':' is included so "#ram
            // NAME:16" still yields NAME as its first word.
            char[] delimS = new char[] { ' ', ',', '\t', '\r', ':' };

            // Next free #ram address. It stays 0 through the constant pass and is advanced only by
            // #ram lines in the second pass.
            int memoryOffset = 0;
            // Maps an #img name to the raw text that followed it; #paint in the third pass parses
            // that text into bytes.
            Dictionary<string, string> imgTable = new Dictionary<string, string>();
            // defineOffset pairs a Source position (element 0) with an adjustment (element 1).
            // defineOffsetValue is the sum of the adjustments of every pair already passed and is
            // subtracted from pointer whenever an error position is recorded, so each pass
            // restarts the scan at the first pair.
            defineOffsetPointer = 0;
            defineOffsetValue = 0;

            // Cleared when indexing defineOffset throws, for instance once defineOffsetPointer
            // runs past the last pair. After that the catch-up loop is not tried again for the
            // rest of the pass.
            bool defOffsetValid = true;

            // pointer is the read position in Source that getLine advances past each line it
            // returns; every pass starts it at 0.
            pointer = 0;
            // Prepare Symbol Table
            while (pointer < Source.Length)
            {
                try
                {
                    // Catch-up loop: with pairs {10, 3} and {40, -2}, defineOffsetValue is 3 while
                    // pointer is between 11 and 40, and 1 once pointer exceeds 40.
                    while (defOffsetValid && pointer > defineOffset[defineOffsetPointer][0])
                    {
                        defineOffsetValue += defineOffset[defineOffsetPointer][1];
                        defineOffsetPointer++;
                    }
                }
                catch { defOffsetValid = false; }
                buffer = getLine(ref Source, ref pointer);
                // The |= updates the flag and tests it in one step. Substring(4) leaves the
                // separating space, which TrimStart then removes, so "0000 push r1" becomes "push
                // r1".
                if (addressPrefixed |= buffer.StartsWith("0000 "))
                    if (buffer.Length >= 4)
                        buffer = buffer.Substring(4);
                buffer = buffer.TrimStart();
                
                // "#cnt NAME value" or "#cnt NAME : ..." defines a named constant. An optional ":
                // number" after the value is parsed and thrown away. Requiring two words means a
                // bare "#cnt NAME" is ignored.
                if (buffer.ToLower().StartsWith("#cnt"))
                {
                    buffer = buffer.Substring(4).TrimStart();
                    words = buffer.Split(delimS, StringSplitOptions.RemoveEmptyEntries);
                    if (words.Length >= 2)
                    {
                        if (words[0].Length > 0)
                        {
                            // defTableString and defTableInt are paired by index; the address map
                            // prints them side by side.
                            defTableString.Add(words[0]);
                            buffer = buffer.Substring(words[0].Length).TrimStart();
                            // With ':' right after the name, the constant takes memoryOffset,
                            // which is still 0 in this pass, so "#cnt A : 5" records A = 0. The
                            // number after ':' is parsed only to consume it, and a parse exception
                            // is ignored.
                            if (buffer.StartsWith(":"))
                            {
                                defTableInt.Add(memoryOffset);
                                buffer = buffer.Substring(1).TrimStart();
                                try { getNum(ref buffer); }
                                catch { }
                            }
                            else
                            {
                                // The value after the name becomes the constant. The int cast
                                // keeps the low 32 bits of getNum's long result.
                                defTableInt.Add((int)getNum(ref buffer));
                                buffer = buffer.TrimStart();
                                if (buffer.StartsWith(":"))
                                {
                                    buffer = buffer.Substring(1).TrimStart();
                                    try { getNum(ref buffer); }
                                    catch { }
                                }
                            }
                        }
                    }
                }
            }

            // The scan state is reset so that defineOffsetValue again tracks pointer from the top.
            // memoryOffset is not reset and is still 0 from the first pass.
            pointer = 0;
            defineOffsetPointer = 0;
            defineOffsetValue = 0;
            defOffsetValid = true;

            // Prepare Ram Table
            while (pointer < Source.Length)
            {
                try
                {
                    while (defOffsetValid && pointer > defineOffset[defineOffsetPointer][0])
                    {
                        defineOffsetValue += defineOffset[defineOffsetPointer][1];
                        defineOffsetPointer++;
                    }
                }
                catch { defOffsetValid = false; }
                buffer = getLine(ref Source, ref pointer);
                {
                    if (addressPrefixed |= buffer.StartsWith("0000 "))
                        if (buffer.Length >= 4)
                            buffer = buffer.Substring(4);
                    buffer = buffer.TrimStart();

                    // #ram allocates an address to a name. A name already in defTableString,
                    // whether a #cnt constant or an earlier #ram, is reported as "Duplicate name"
                    // but still added, so both entries appear in the map.
                    if (buffer.ToLower().StartsWith("#ram"))
                    {
                        buffer = buffer.Substring(4).TrimStart();
                        words = buffer.Split(delimS, StringSplitOptions.RemoveEmptyEntries);
                        if (words.Length >= 2)
                        {
                            if (words[0].Length > 0)
                            {
                                if (defTableString.Contains(words[0]))
                                {
                                    // pointer is already past the line, so pointer minus the
                                    // remaining buffer length marks where that text starts.
                                    // Subtracting defineOffsetValue shifts both ends by the
                                    // accumulated adjustment.
                                    ErrorRange.Add(new Point(pointer - defineOffsetValue - buffer.Length, pointer - defineOffsetValue));
                                    ErrorComment.Add("Duplicate name");
                                }
                                defTableString.Add(words[0]);
                                buffer = buffer.Substring(words[0].Length).TrimStart();
                                // The ':' form places the name at the running memoryOffset and
                                // advances it by the size after ':', or by 8 when that number
                                // cannot be parsed. Example: with memoryOffset 0x100, "#ram B : 4"
                                // gives B = 0x100 and memoryOffset 0x104. In this form a size of 0
                                // adds nothing. patchString is used only for the test; the cut is
                                // made on buffer.
                                if (patchString(buffer).StartsWith(":"))
                                {
                                    defTableInt.Add(memoryOffset);
                                    buffer = buffer.Substring(1).TrimStart();
                                    try {
                                        memoryOffset += (int)getNum(ref buffer);
                                    }
                                    catch { memoryOffset += 8; }
                                }
                                else
                                {
                                    // An explicit address becomes the name's value and also resets
                                    // memoryOffset. memoryOffset then advances by the size after
                                    // ':'; a size of 0, a size that fails to parse, or no ':' at
                                    // all counts as 8. Example: "#ram A 200 : 0" gives A = 200 and
                                    // memoryOffset 208, so a following "#ram B :2" gets 208.
                                    defTableInt.Add(memoryOffset = (int)getNum(ref buffer));
                                    buffer = buffer.TrimStart();
                                    if (buffer.StartsWith(":"))
                                    {
                                        buffer = buffer.Substring(1).TrimStart();
                                        try
                                        {
                                            int tt = (int)getNum(ref buffer);
                                            if (tt == 0)
                                                tt = 8;
                                            memoryOffset += tt;
                                        }
                                        catch { memoryOffset += 8; }
                                    }
                                    else
                                        memoryOffset += 8;
                                }
                            }
                        }
                    }
                    else if (buffer.ToLower().StartsWith("#from2"))
                    {
                        // "#from2 NAME value" adds an entry to the same table without the
                        // duplicate check that #ram does. This Split keeps empty entries, so any
                        // separator after the name is enough to give two words.
                        buffer = buffer.Substring(6).TrimStart();
                        words = buffer.Split(delimS);
                        if (words.Length >= 2)
                        {
                            if (words[0].Length > 0)
                            {
                                defTableString.Add(words[0]);
                                buffer = buffer.Substring(words[0].Length).TrimStart();
                                defTableInt.Add((int)getNum(ref buffer));
                            }
                        }
                    }
                    else if (buffer.ToLower().StartsWith("#img"))
                    {
                        // "#img NAME, data" stores the raw text after the name and an optional
                        // comma. A second #img with the same name makes Dictionary.Add throw an
                        // ArgumentException, which this method does not catch.
                        buffer = buffer.Substring(4).TrimStart();
                        words = buffer.Split(delimS);
                        if (words.Length >= 2)
                        {
                            if (words[0].Length > 0)
                            {
                                buffer = buffer.Substring(words[0].Length).TrimStart();
                                if (buffer.StartsWith(","))
                                    buffer = buffer.Substring(1).Trim();
                                imgTable.Add(words[0], buffer);
                            }
                        }
                    }
                }
            }

            // Start Preparing ObjectCode.
            pointer = 0;

            // address is the next byte to write in ObjectCode. adrs holds the address at which the
            // previous line's output began. Both start at the caller's address.
            adrs = address;
            defineOffsetPointer = 0;
            defineOffsetValue = 0;
            defOffsetValid = true;

            while (pointer < Source.Length)
            {
                try
                {
                    while (defOffsetValid && pointer > defineOffset[defineOffsetPointer][0])
                    {
                        defineOffsetValue += defineOffset[defineOffsetPointer][1];
                        defineOffsetPointer++;
                    }
                }
                catch { defOffsetValid = false; }
                // objSelStart and objSelEnd turn the source positions sourceSelStart and
                // sourceSelEnd into object-code addresses, and each is set only while still
                // negative. objSelStart takes the start address of the line just finished.
                // objSelEnd takes the last byte written so far, which is address - 1.
                if (objSelStart < 0 && pointer > sourceSelStart)
                    objSelStart = adrs;
                if (objSelEnd < 0 && pointer >= sourceSelEnd)
                    objSelEnd = address - 1;
                adrs = address;
                buffer = getLine(ref Source, ref pointer);
                // addressPrefixed is final after the first two passes, so when it is set every
                // line loses its first four characters here, whether or not it starts with "0000
                // ".
                if (addressPrefixed && buffer.Length >= 4)
                    buffer = buffer.Substring(4);
                buffer = buffer.TrimStart();

                // Comment lines and #cnt, #rem and #define lines produce no code; an empty buffer
                // skips the rest of the iteration.
                if (buffer.StartsWith("//") || buffer.StartsWith("'") || buffer.ToLower().StartsWith("#rem") || buffer.ToLower().StartsWith("#cnt") || buffer.StartsWith("#define"))
                    buffer = "";
                if (buffer.Length > 0)
                {
                    // A label is the text before the first ':' on a line that does not start with
                    // '#'. cmp > 0 rejects a line that begins with ':'. The index comes from
                    // patchString's result but is applied to buffer. The label takes the current
                    // address, which is where the first byte of the rest of the line will go.
                    if ((cmp = patchString(buffer).IndexOf(":")) > 0 && (!buffer.StartsWith("#")))
                    {
                        // A repeated label is reported and keeps its first address. label is a
                        // field that this method never clears.
                        if (label.ContainsKey(buffer.Substring(0, cmp).Trim()))
                        {
                            ErrorRange.Add(new Point(pointer - defineOffsetValue - buffer.Length, pointer - defineOffsetValue));
                            ErrorComment.Add("Duplicate Label");
                        }
                        else
                        {
                            try { label.Add(buffer.Substring(0, cmp).Trim(), address); }
                            catch { ErrorRange.Add(new Point(pointer - defineOffsetValue - buffer.Length, pointer - defineOffsetValue)); ErrorComment.Add("Unknown Label Error"); }
                        }
                        // Whatever follows the label on the same line is assembled as a statement;
                        // a trailing comment leaves nothing to assemble.
                        buffer = buffer.Substring(cmp + 1).TrimStart();
                        if (buffer.StartsWith("//") || buffer.StartsWith("'") || buffer.ToLower().StartsWith("#rem") || buffer.ToLower().StartsWith("#cnt") || buffer.StartsWith("#define"))
                            buffer = "";
                    }
                    // Dispatch uses the first four characters, lowercased. A statement shorter
                    // than four characters emits nothing and raises no error. Longer mnemonics
                    // that share a key are told apart with StartsWith inside the case.
                    if (buffer.Length >= 4)
                        switch (buffer.Substring(0, 4).ToLower())
                        {
                            // Directives handled in the earlier passes, and the others listed
                            // here, emit nothing; continue goes straight to the next line.
                            case "#ram":
                                continue;
                            case "#cnt":
                                continue;
                            case "#img":
                                continue;
                            case "#loa":
                                continue;
                            case "#asm":
                                continue;
                            case "#var":
                                continue;
                            case "#rem":
                                continue;
                            case "#define":
                                continue;
                            case "#nop":
                                // Only #nop2b writes anything, two zero bytes. Any other "#nop"
                                // line is skipped without an error.
                                if (!buffer.ToLower().StartsWith("#nop2b"))
                                    continue;
                                buffer = buffer.Substring(6).TrimStart();
                                ObjectCode[address++] = 0;
                                ObjectCode[address++] = 0;
                                break;
                            case "#pai":
                                // "#paint NAME" writes the bytes of a named #img using the same
                                // 0x50 0x23 count-prefixed layout that print# uses.
                                if (!buffer.ToLower().StartsWith("#paint"))
                                    continue;
                                buffer = buffer.Substring(6).TrimStart();
                                words = buffer.Split(delimS);
                                if (words.Length >= 1)
                                {
                                    if (words[0].Length > 0)
                                    {
                                        string imgName = words[0];
                                        buffer = buffer.Substring(imgName.Length).TrimStart();
                                        if (buffer.StartsWith(","))
                                            buffer = buffer.Substring(1).TrimStart();
                                        
                                        List<byte> list  = new List<byte>();

                                        if (words.Length >= 1)
                                        {
                                            if (words[0].Length > 0)
                                            {
                                                try
                                                {
                                                    // Each getNum call consumes one number from the
                                                    // stored text, and the byte cast keeps its low 8
                                                    // bits, so 300 is stored as 44. An unknown name
                                                    // raises KeyNotFoundException before any byte is
                                                    // written, so nothing is emitted for it.
                                                    string data = imgTable[imgName];

                                                    while (data.Length > 0)
                                                    {
                                                        list.Add((byte)getNum(ref data));
                                                    }
                                                    ObjectCode[address++] = 0x50;
                                                    ObjectCode[address++] = 0x23;
                                                    // The count is 16-bit little-endian: 300 data bytes
                                                    // give 0x2C and then 0x01.
                                                    ObjectCode[address++] = (byte)(list.Count & 0xFF);
                                                    ObjectCode[address++] = (byte)((list.Count >> 8) & 0xFF);
                                                    foreach (byte imgData in list)
                                                        ObjectCode[address++] = imgData;
                                                }
                                                catch (KeyNotFoundException)
                                                {
                                                    // The marked range runs from two characters before
                                                    // the name's length, counted back from the end of
                                                    // the line, to the end of the line.
                                                    ErrorRange.Add(new Point(pointer - defineOffsetValue - imgName.Length - 2, pointer - defineOffsetValue));
                                                    ErrorComment.Add("Unknown Image.");
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            case "md_0":
                                // md_0 and md_1 write a three-byte instruction and set regWidth.
                                // regWidth decides whether later let# and cjmp# immediates take
                                // two or four bytes. The setting follows source order, not
                                // run-time control flow, and carries over from the previous call
                                // until it is set again.
                                ObjectCode[address++] = 0x4D;
                                ObjectCode[address++] = 0x44;
                                ObjectCode[address++] = 0x30;
                                regWidth = ByteLeng.W2Byte;
                                buffer = buffer.Substring(4).TrimStart();
                                break;
                            case "md_1":
                                ObjectCode[address++] = 0x4D;
                                ObjectCode[address++] = 0x44;
                                ObjectCode[address++] = 0x31;
                                regWidth = ByteLeng.W4Byte;
                                buffer = buffer.Substring(4).TrimStart();
                                break;
                            case "prin":
                                // printr writes 0x50 0x52, a 16-bit little-endian count and one
                                // register byte per item. The items are either listed inside
                                // braces or follow an explicit count.
                                if (buffer.ToLower().StartsWith("printr"))
                                {
                                    buffer = buffer.Substring(6).TrimStart();
                                    ObjectCode[address++] = 0x50;
                                    ObjectCode[address++] = 0x52;
                                    if (buffer.StartsWith("{"))
                                    {
                                        buffer = buffer.Substring(1).TrimStart();

                                        // findClose is checked on the rest of the first line
                                        // before anything is collected. On failure the two opcode
                                        // bytes are already written, and only the error is added.
                                        if (!findClose(buffer))
                                        {
                                            ErrorRange.Add(new Point(pointer - defineOffsetValue - buffer.Length, pointer - defineOffsetValue));
                                            ErrorComment.Add("\"}\" is expected.");
                                            buffer = "";
                                            break;
                                        }

                                        List<byte> byteArray = new List<byte>();

                                        // The brace form reads further lines until one starts with
                                        // '}' and counts whatever getReg returns. Text after the
                                        // '}' on that line is not assembled.
                                        while (pointer < sourceBackup.Length || buffer.Trim().Length > 0)
                                        {
                                            if (buffer.Trim().Length == 0)
                                            {
                                                buffer = getLine(ref Source, ref pointer);
                                                if (addressPrefixed && buffer.Length >= 4)
                                                    buffer = buffer.Substring(4);
                                            }
                                            buffer = buffer.Trim();
                                            if (buffer.StartsWith("}"))
                                                break;
                                            byteArray.Add((byte)getReg(ref buffer));
                                        }
                                        // Shifting binds tighter than &, so "Count() >> 8 & 0xFF"
                                        // is the high byte of the count.
                                        ObjectCode[address++] = (byte)(byteArray.Count() & 0xFF);
                                        ObjectCode[address++] = (byte)(byteArray.Count() >> 8 & 0xFF);
                                        foreach (byte data in byteArray)
                                            ObjectCode[address++] = data;
                                        break;
                                    }
                                    else
                                    {
                                        // The count form writes the declared size, then reads
                                        // exactly that many registers. It pulls further lines
                                        // whenever the current one is used up and skips a comma
                                        // before each item. Example: "printr 2, r1" followed by a
                                        // line "r2" writes 02 00 and two register bytes. A size of
                                        // 0 or less ends the instruction after the count.
                                        ObjectCode[address++] = (byte)((size = (int)getNum(ref buffer)) & 0xFF);
                                        ObjectCode[address++] = (byte)(size >> 8 & 0xFF);
                                        if (size <= 0)
                                            break;
                                        for (i = 0; i < size; i++)
                                        {
                                            if (buffer.Length == 0)
                                            {
                                                buffer = getLine(ref Source, ref pointer);
                                                if (addressPrefixed && buffer.Length >= 4)
                                                    buffer = buffer.Substring(4);
                                                buffer = buffer.TrimStart();
                                            }
                                            buffer = buffer.TrimStart();
                                            if (buffer.StartsWith(","))
                                                buffer = buffer.Substring(1).TrimStart();
                                            ObjectCode[address++] = (byte)getReg(ref buffer);
                                        }
                                        break;
                                    }
                                }
                                // Any "prin" statement other than printr and print# is reported as
                                // unknown.
                                if (!buffer.ToLower().StartsWith("print#"))
                                {
                                    ErrorRange.Add(new Point(pointer - defineOffsetValue - buffer.Length, pointer - defineOffsetValue));
                                    ErrorComment.Add("Unknown Code.");
                                    break;
                                }
                                buffer = buffer.Substring(6).TrimStart();
                                // print# writes 0x50 0x23, a 16-bit little-endian byte count and
                                // the data bytes, given either in braces or after an explicit
                                // count. getNums can return several bytes per call, so the count
                                // is taken from the bytes returned, not from the items parsed.
                                ObjectCode[address++] = 0x50;
                                ObjectCode[address++] = 0x23;

                                if (buffer.StartsWith("{"))
                                {
                                    buffer = buffer.Substring(1).TrimStart();

                                    if (!findClose(buffer))
                                    {
                                        ErrorRange.Add(new Point(pointer - defineOffsetValue - buffer.Length, pointer - defineOffsetValue));
                                        ErrorComment.Add("\"}\" is expected.");
                                        buffer = "";
                                        break;
                                    }

                                    List<byte> byteArray = new List<byte>();

                                    // Lines are pulled whenever the buffer is empty. Comment, #rem
                                    // and #define lines are dropped, commas between items are
                                    // skipped, and the loop ends at '}'. The count is known only
                                    // after collection, so the header is written afterwards.
                                    while (pointer < sourceBackup.Length || buffer.Trim().Length > 0)
                                    {
                                        if (buffer.Trim().Length == 0)
                                        {
                                            buffer = getLine(ref Source, ref pointer);
                                            if (addressPrefixed && buffer.Length >= 4)
                                                buffer = buffer.Substring(4);
                                        }
                                        buffer = buffer.TrimStart();
                                        if (buffer.StartsWith("//"))
                                            buffer = "";
                                        if (buffer.StartsWith("'"))
                                            buffer = "";
                                        if (buffer.ToLower().StartsWith("#rem"))
                                            buffer = "";
                                        if (buffer.StartsWith("#define"))
                                            buffer = "";
                                        if (buffer.StartsWith(","))
                                            buffer = buffer.Substring(1).TrimStart();
                                        if (buffer.StartsWith("}"))
                                        {
                                            buffer = buffer.Substring(1).TrimStart();
                                            break;
                                        }
                                        byteArray.AddRange(getNums(ref buffer));
                                    }
                                    ObjectCode[address++] = (byte)(byteArray.Count() & 0xFF);
                                    ObjectCode[address++] = (byte)(byteArray.Count() >> 8 & 0xFF);
                                    foreach (byte data in byteArray)
                                        ObjectCode[address++] = data;

                                    break;
                                }

                                // Here the header comes from the declared size. Lines are read
                                // until a non-empty one appears, with comment lines skipped. The
                                // inner loop also stops at the end of Source, and an empty result
                                // there ends the outer loop so it cannot spin once the source is
                                // used up.
                                ObjectCode[address++] = (byte)((size = (int)getNum(ref buffer)) & 0xFF);
                                ObjectCode[address++] = (byte)(size >> 8 & 0xFF);
                                if (size <= 0)
                                    break;
                                i = 0;
                                while (i < size)
                                {
                                    while (buffer.Length == 0)
                                    {
                                        buffer = getLine(ref Source, ref pointer);
                                        if (addressPrefixed && buffer.Length >= 4)
                                            buffer = buffer.Substring(4);
                                        buffer = buffer.TrimStart();
                                        if (buffer.StartsWith("//"))
                                            buffer = "";
                                        if (buffer.StartsWith("'"))
                                            buffer = "";
                                        if (buffer.ToLower().StartsWith("#rem"))
                                            buffer = "";
                                        if (buffer.StartsWith("#define"))
                                            buffer = "";
                                        if (pointer >= Source.Length)
                                            break;
                                    }
                                    byte[] nums = getNums(ref buffer);
                                    if (nums.Length == 0 && pointer >= Source.Length)
                                        break;
                                    foreach (byte num in nums)
                                        ObjectCode[address++] = num;
                                    i += nums.Length;
                                }
                                break;
                            case "let#":
                                // "let# REG op value" writes 0x4C 0x23, the register byte and the
                                // operation code from getOpecode. Codes 0x69 and 0x64 take no
                                // operand, and codes 0x3C and 0x3E take a single byte. A code of 0
                                // is reported as undefined, with 0xFF written in its place.
                                buffer = buffer.Substring(4).TrimStart();
                                ObjectCode[address++] = 0x4c;
                                ObjectCode[address++] = 0x23;
                                ObjectCode[address++] = (byte)(getReg(ref buffer));
                                if ((cmp = getOpecode(ref buffer)) == 0x69 || cmp == 0x64)
                                {
                                    ObjectCode[address++] = (byte)cmp;
                                    break;
                                }
                                if (cmp == 0x3c || cmp == 0x3e)
                                {
                                    ObjectCode[address++] = (byte)cmp;
                                    ObjectCode[address++] = (byte)getNum(ref buffer);
                                    break;
                                }

                                if (cmp == 0)
                                {
                                    ObjectCode[address++] = 0xFF;
                                    ErrorRange.Add(new Point(pointer - defineOffsetValue - buffer.Length - 4, pointer - defineOffsetValue));
                                    ErrorComment.Add("Undefined Code.");
                                    break;
                                }
                                ObjectCode[address++] = (byte)cmp;
                                // Any other code takes the value little-endian, as two bytes in
                                // W2Byte mode or four in W4Byte mode. Example: 0x12345678 gives 78
                                // 56 in 16-bit mode and 78 56 34 12 in 32-bit mode, and -1 gives
                                // FF FF or FF FF FF FF.
                                val = getNum(ref buffer);
                                ObjectCode[address++] = (byte)(val & 0xFF);
                                ObjectCode[address++] = (byte)(val >> 8 & 0xFF);
                                if (regWidth != ByteLeng.W4Byte)
                                    break;
                                ObjectCode[address++] = (byte)(val >> 16 & 0xFF);
                                ObjectCode[address++] = (byte)(val >> 24 & 0xFF);
                                break;
                            case "letr":
                                // "letr REG op REG" takes registers on both sides, so it is always
                                // five bytes. When the operation is undefined it is four bytes,
                                // with 0xFF in place of the code. Text left after the second
                                // register is reported unless it starts with '/' or '}'.
                                buffer = buffer.Substring(4).TrimStart();
                                ObjectCode[address++] = 0x4c;
                                ObjectCode[address++] = 0x52;
                                ObjectCode[address++] = (byte)getReg(ref buffer);
                                if ((cmp = getOpecode(ref buffer)) == 0)
                                {
                                    ObjectCode[address++] = 0xFF;
                                    ErrorRange.Add(new Point(pointer - defineOffsetValue - buffer.Length - 4, pointer - defineOffsetValue));
                                    ErrorComment.Add("Undefined Code.");
                                    break;
                                }
                                ObjectCode[address++] = (byte)cmp;
                                ObjectCode[address++] = (byte)getReg(ref buffer);
                                if (buffer.Trim() != "" && !buffer.Trim().StartsWith("/") && !buffer.Trim().StartsWith("}"))
                                {
                                    ErrorRange.Add(new Point(pointer - defineOffsetValue - buffer.Length - 4, pointer - defineOffsetValue));
                                    ErrorComment.Add("Register Name is Expected.");
                                }
                                break;
                            case "push":
                                // push and pull/pop each write three bytes and differ only in the
                                // second opcode byte.
                                buffer = buffer.Substring(4).TrimStart();
                                ObjectCode[address++] = 0x50;
                                ObjectCode[address++] = 0x53;
                                ObjectCode[address++] = (byte)getReg(ref buffer);
                                break;
                            case "pull":
                            // The "pop " and "pop\t" keys include the separator because the switch
                            // key is four characters long. Substring(4) then drops the separator
                            // with the mnemonic, and a bare "pop" is too short to reach the
                            // switch.
                            case "pop ":
                            case "pop\t":
                                buffer = buffer.Substring(4).TrimStart();
                                ObjectCode[address++] = 0x50;
                                ObjectCode[address++] = 0x4C;
                                ObjectCode[address++] = (byte)getReg(ref buffer);
                                break;
                            case "cjmp":
                                // "cjmp# REG cmp value target" writes a register, a comparison
                                // byte from getComp, an immediate of two or four bytes depending
                                // on regWidth, and a 16-bit field from getAdrs. The 8 passed to
                                // getAdrs and subtracted from its result equals the length of this
                                // form when the immediate is two bytes: 2 opcode bytes, register,
                                // comparison, 2 immediate and 2 target.
                                if (buffer.ToLower().StartsWith("cjmp#"))
                                {
                                    buffer = buffer.Substring(5).TrimStart();
                                    ObjectCode[address++] = 0x43;
                                    ObjectCode[address++] = 0x23;
                                    ObjectCode[address++] = (byte)getReg(ref buffer);
                                    ObjectCode[address++] = (byte)getComp(ref buffer);
                                    ObjectCode[address++] = (byte)((val = getNum(ref buffer)) & 0xFF);
                                    ObjectCode[address++] = (byte)(val >> 8 & 0xFF);
                                    if (regWidth == ByteLeng.W4Byte)
                                    {
                                        ObjectCode[address++] = (byte)(val >> 16 & 0xFF);
                                        ObjectCode[address++] = (byte)(val >> 24 & 0xFF);
                                    }
                                    rp = getAdrs(ref buffer, labelByName, labelByAdrs, labelOffset, 8) - 8;
                                    ObjectCode[address++] = (byte)(rp & 0xFF);
                                    ObjectCode[address++] = (byte)(rp >> 8 & 0xFF);
                                    break;
                                }

                                else if (buffer.ToLower().StartsWith("cjmpr"))
                                {
                                    // The 7 equals this form's length: two opcode bytes, a
                                    // register, the comparison, a register and the 16-bit field.
                                    buffer = buffer.Substring(5).TrimStart();
                                    ObjectCode[address++] = 0x43;
                                    ObjectCode[address++] = 0x52;
                                    ObjectCode[address++] = (byte)getReg(ref buffer);
                                    ObjectCode[address++] = (byte)getComp(ref buffer);
                                    ObjectCode[address++] = (byte)getReg(ref buffer);
                                    rp = getAdrs(ref buffer, labelByName, labelByAdrs, labelOffset, 7) - 7;
                                    ObjectCode[address++] = (byte)(rp & 0xFF);
                                    ObjectCode[address++] = (byte)(rp >> 8 & 0xFF);
                                    break;
                                }

                                else
                                {
                                    // A "cjmp" without '#' or 'r' writes nothing and is reported.
                                    ErrorRange.Add(new Point(pointer - defineOffsetValue - buffer.Length, pointer - defineOffsetValue));
                                    ErrorComment.Add("Undefined Code.");
                                    break;
                                }
                            case "jump":
                                // jump and call are four bytes each, two opcode bytes plus a
                                // 16-bit field, which is why 4 is passed and subtracted. They
                                // differ only in the second byte. The same two byte pairs close
                                // the #motion blocks below.
                                buffer = buffer.Substring(4).TrimStart();
                                ObjectCode[address++] = 0x4A;
                                ObjectCode[address++] = 0x50;
                                rp = getAdrs(ref buffer, labelByName, labelByAdrs, labelOffset, 4) - 4;
                                ObjectCode[address++] = (byte)(rp & 0xFF);
                                ObjectCode[address++] = (byte)(rp >> 8 & 0xFF);
                                break;
                            case "call":
                                buffer = buffer.Substring(4).TrimStart();
                                ObjectCode[address++] = 0x4A;
                                ObjectCode[address++] = 0x53;
                                rp = getAdrs(ref buffer, labelByName, labelByAdrs, labelOffset, 4) - 4;
                                ObjectCode[address++] = (byte)(rp & 0xFF);
                                ObjectCode[address++] = (byte)(rp >> 8 & 0xFF);
                                break;
                            case "rets":
                                // rets and rete are two-byte instructions with no operand; the
                                // text after them is not checked.
                                buffer = buffer.Substring(4).TrimStart();
                                ObjectCode[address++] = 0x52;
                                ObjectCode[address++] = 0x54;
                                break;
                            case "even":
                                // eventenable and eventdisable share the key "even", so the full
                                // word picks the second byte. Anything else is reported and writes
                                // nothing.
                                if (buffer.ToLower().StartsWith("eventenable"))
                                {
                                    buffer = buffer.Substring(11).TrimStart();
                                    ObjectCode[address++] = 0x45;
                                    ObjectCode[address++] = 0x45;
                                }
                                else if (buffer.ToLower().StartsWith("eventdisable"))
                                {
                                    buffer = buffer.Substring(12).TrimStart();
                                    ObjectCode[address++] = 0x45;
                                    ObjectCode[address++] = 0x44;
                                }
                                else
                                {
                                    ErrorRange.Add(new Point(pointer - defineOffsetValue - buffer.Length, pointer - defineOffsetValue));
                                    ErrorComment.Add("Undefined Code.");
                                    break;
                                }
                                break;
                            case "time":
                                // "timerevent flag, handler" always writes five bytes: 0x45 0x54,
                                // a flag byte and a 16-bit handler field. "enable" gives 1 and
                                // "disable" gives 0; any other flag is parsed as a number and cut
                                // to a byte. Only a flag of exactly 1 fills the handler field, so
                                // "timerevent 2, h" writes flag 2 and 00 00.
                                if (buffer.ToLower().StartsWith("timerevent"))
                                {
                                    buffer = buffer.Substring(10).TrimStart();
                                    if (buffer.StartsWith(","))
                                        buffer = buffer.Substring(1).TrimStart();
                                    ObjectCode[address++] = 0x45;
                                    ObjectCode[address++] = 0x54;
                                    if (buffer.ToLower().StartsWith("enable"))
                                    {
                                        ObjectCode[address++] = 0x01;
                                        buffer = buffer.Substring(6).TrimStart();
                                        if (buffer.StartsWith(","))
                                            buffer = buffer.Substring(1).TrimStart();
                                        rp = 1;
                                    }
                                    else if (buffer.ToLower().StartsWith("disable"))
                                    {
                                        ObjectCode[address++] = 0x00;
                                        buffer = buffer.Substring(6).TrimStart();
                                        if (buffer.StartsWith(","))
                                            buffer = buffer.Substring(1).TrimStart();
                                        rp = 0;
                                    }
                                    else
                                        ObjectCode[address++] = (byte)(rp = (int)getNum(ref buffer));
                                    if (rp == 1)
                                    {
                                        // A handler starting with '*' goes to getAdrs with offset
                                        // 0, and the result is written unadjusted. Otherwise the
                                        // handler name is queued with the field's own address and
                                        // offset 0, and the two zero bytes are overwritten by the
                                        // patch loop after assembly.
                                        if (buffer.StartsWith("*"))
                                        {
                                            rp = getAdrs(ref buffer, labelByName, labelByAdrs, labelOffset, 0);
                                            ObjectCode[address++] = (byte)(rp & 0xFF);
                                            ObjectCode[address++] = (byte)(rp >> 8 & 0xFF);
                                        }
                                        else
                                        {
                                            labelByName.Add(getWord(ref buffer));
                                            labelByAdrs.Add(address);
                                            labelOffset.Add(0);
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                        }
                                    }
                                    else
                                    {
                                        ObjectCode[address++] = 0x00;
                                        ObjectCode[address++] = 0x00;
                                    }
                                    break;
                                }
                                else
                                {
                                    ErrorRange.Add(new Point(pointer - defineOffsetValue - buffer.Length, pointer - defineOffsetValue));
                                    ErrorComment.Add("Undefined Code.");
                                    break;
                                }
                            case "port":
                                // portevent writes 0x45 0x50 and a flag byte. Flag 1 adds a byte
                                // from getNum, a byte from getIO, two 16-bit values and a handler
                                // field queued for patching. Any other flag adds eight zero bytes
                                // instead, so both forms are 11 bytes long.
                                if (buffer.ToLower().StartsWith("portevent"))
                                {
                                    buffer = buffer.Substring(9).TrimStart();
                                    ObjectCode[address++] = 0x45;
                                    ObjectCode[address++] = 0x50;
                                    ObjectCode[address++] = (byte)(rp = (int)getNum(ref buffer));
                                    if (rp == 1)
                                    {
                                        ObjectCode[address++] = (byte)(val = getNum(ref buffer));
                                        ObjectCode[address++] = (byte)getIO(ref buffer);
                                        cmp = (int)getNum(ref buffer);
                                        ObjectCode[address++] = (byte)(cmp & 0xFF);
                                        ObjectCode[address++] = (byte)(cmp >> 8 & 0xFF);
                                        cmp = (int)getNum(ref buffer);
                                        ObjectCode[address++] = (byte)(cmp & 0xFF);
                                        ObjectCode[address++] = (byte)(cmp >> 8 & 0xFF);
                                        labelByName.Add(getWord(ref buffer));
                                        labelByAdrs.Add(address);
                                        labelOffset.Add(0);
                                        ObjectCode[address++] = 0x00;
                                        ObjectCode[address++] = 0x00;
                                    }
                                    else
                                    {
                                        ObjectCode[address++] = 0x00;
                                        ObjectCode[address++] = 0x00;
                                        ObjectCode[address++] = 0x00;
                                        ObjectCode[address++] = 0x00;
                                        ObjectCode[address++] = 0x00;
                                        ObjectCode[address++] = 0x00;
                                        ObjectCode[address++] = 0x00;
                                        ObjectCode[address++] = 0x00;
                                    }
                                    break;
                                }
                                else
                                {
                                    ErrorRange.Add(new Point(pointer - defineOffsetValue - buffer.Length, pointer - defineOffsetValue));
                                    ErrorComment.Add("Unknown Code.");
                                    break;
                                }
                            case "rete":
                                buffer = buffer.Substring(4).TrimStart();
                                ObjectCode[address++] = 0x52;
                                ObjectCode[address++] = 0x45;
                                break;
                            case "wait":
                                buffer = buffer.Substring(4).TrimStart();
                                ObjectCode[address++] = 0x57;
                                ObjectCode[address++] = 0x54;
                                break;
                            case "valw":
                                // valwidth16 and valwidth32 write the same bytes as md_0 and md_1
                                // and set regWidth the same way.
                                if (buffer.ToLower().StartsWith("valwidth16"))
                                {
                                    buffer = buffer.Substring(10).TrimStart();
                                    ObjectCode[address++] = 0x4D;       // "MD"
                                    ObjectCode[address++] = 0x44;
                                    ObjectCode[address++] = 0x30;       // "0"
                                    regWidth = ByteLeng.W2Byte;
                                    break;
                                }
                                else if (buffer.ToLower().StartsWith("valwidth32"))
                                {
                                    buffer = buffer.Substring(10).TrimStart();
                                    ObjectCode[address++] = 0x4D;
                                    ObjectCode[address++] = 0x44;
                                    ObjectCode[address++] = 0x31;
                                    regWidth = ByteLeng.W4Byte;
                                    break;
                                }
                                ErrorRange.Add(new Point(pointer - defineOffsetValue - buffer.Length, pointer - defineOffsetValue));
                                ErrorComment.Add("Unknown Code.");
                                break;
                            case "memw":
                                // memwidth1byte, memwidth2byte and memwidth4byte are two-byte
                                // instructions that differ only in the second byte. Unlike
                                // valwidth they leave regWidth unchanged, so let# and cjmp#
                                // immediates keep their size.
                                if (buffer.ToLower().StartsWith("memwidth1byte"))
                                {
                                    buffer = buffer.Substring(13).TrimStart();
                                    ObjectCode[address++] = 0x57;
                                    ObjectCode[address++] = 0x31;
                                    break;
                                }
                                else if (buffer.ToLower().StartsWith("memwidth2byte"))
                                {
                                    buffer = buffer.Substring(13).TrimStart();
                                    ObjectCode[address++] = 0x57;
                                    ObjectCode[address++] = 0x32;
                                    break;
                                }
                                else if (buffer.ToLower().StartsWith("memwidth4byte"))
                                {
                                    buffer = buffer.Substring(13).TrimStart();
                                    ObjectCode[address++] = 0x57;
                                    ObjectCode[address++] = 0x34;
                                    break;
                                }
                                ErrorRange.Add(new Point(pointer - defineOffsetValue - buffer.Length, pointer - defineOffsetValue));
                                ErrorComment.Add("Unknown Code.");
                                break;
                            case "mems":
                                // memsegment writes 0x53 0x47 and one byte from getMemSeg.
                                if (buffer.ToLower().StartsWith("memsegment"))
                                {
                                    buffer = buffer.Substring(10).TrimStart();
                                    ObjectCode[address++] = 0x53;
                                    ObjectCode[address++] = 0x47;
                                    ObjectCode[address++] = (byte)getMemSeg(ref buffer);
                                    break;
                                }
                                ErrorRange.Add(new Point(pointer - defineOffsetValue - buffer.Length, pointer - defineOffsetValue));
                                ErrorComment.Add("Unknown Code.");
                                break;
                            case "vram":
                                // Every vram form is four bytes. vramwrite# takes a register and
                                // an immediate byte, while vramwriter and vramreadr take two
                                // registers. vramreadr's first byte is 0x76, where both write
                                // forms use 0x56.
                                if (buffer.ToLower().StartsWith("vramwrite#"))
                                {
                                    buffer = buffer.Substring(10).TrimStart();
                                    ObjectCode[address++] = 0x56;
                                    ObjectCode[address++] = 0x23;
                                    ObjectCode[address++] = (byte)getReg(ref buffer);
                                    ObjectCode[address++] = (byte)(getNum(ref buffer));
                                    break;
                                }
                                else if (buffer.ToLower().StartsWith("vramwriter"))
                                {
                                    buffer = buffer.Substring(10).TrimStart();
                                    ObjectCode[address++] = 0x56;
                                    ObjectCode[address++] = 0x52;
                                    ObjectCode[address++] = (byte)getReg(ref buffer);
                                    ObjectCode[address++] = (byte)getReg(ref buffer);
                                    break;
                                }
                                else if (buffer.ToLower().StartsWith("vramreadr"))
                                {
                                    buffer = buffer.Substring(9).TrimStart();
                                    ObjectCode[address++] = 0x76;
                                    ObjectCode[address++] = 0x52;
                                    ObjectCode[address++] = (byte)getReg(ref buffer);
                                    ObjectCode[address++] = (byte)getReg(ref buffer);
                                    break;
                                }
                                ErrorRange.Add(new Point(pointer - defineOffsetValue - buffer.Length - 2, pointer - defineOffsetValue));
                                ErrorComment.Add("Unknown Code.");
                                break;
                            case "brea":
                                // break is a two-byte instruction; the full word is checked
                                // because the key is only "brea".
                                if (buffer.ToLower().StartsWith("break"))
                                {
                                    buffer = buffer.Substring(5).TrimStart();
                                    ObjectCode[address++] = 0x42;
                                    ObjectCode[address++] = 0x4B;
                                    break;
                                }
                                ErrorRange.Add(new Point(pointer - defineOffsetValue - buffer.Length, pointer - defineOffsetValue));
                                ErrorComment.Add("Unknown Code.");
                                break;
                            case "#mot":
                                // "#motion LABEL TYPE step" emits two print# blocks. The first is
                                // followed by a call to the label "draw-" plus LABEL, and the
                                // second by a jump to LABEL. Both targets are queued by name and
                                // resolved from label after assembly, so the source must define
                                // both labels or they end up in missingLabels.
                                if (buffer.ToLower().StartsWith("#motion"))
                                {
                                    buffer = buffer.Substring(7).TrimStart();
                                    // errLeng keeps the argument length before getWord consumes
                                    // anything, so an unknown type is marked over the whole
                                    // argument text.
                                    int errLeng = buffer.Length;
                                    string label1 = getWord(ref buffer);
                                    string type = getWord(ref buffer);
                                    int drawIn;

                                    switch (type.ToLower())
                                    {
                                        #region slideUp
                                        case "slideup":
                                            ObjectCode[address++] = 0x50;
                                            ObjectCode[address++] = 0x23;
                                            // drawIn records where this print# block's 16-bit byte
                                            // count goes. Two bytes are skipped now and filled in
                                            // once the block's end is known.
                                            drawIn = address;
                                            address += 2;
                                            // The fixed sequence mixes constant bytes with GT.X,
                                            // GT.Y and GT.NativeColorFormat. Each 16-bit value is
                                            // written low byte first, and GT.X << 1 writes twice
                                            // GT.X.
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = 0x77;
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
                                            ObjectCode[address++] = 0x77;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x77;
                                            ObjectCode[address++] = 0x10;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x24;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = (byte)(GT.Y & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.Y >> 8 & 0xFF);
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = 0x66;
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
                                            ObjectCode[address++] = 0x77;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x0B;
                                            // The count covers everything after the two count
                                            // bytes. This block is always 49 bytes, so the field
                                            // becomes 31 00.
                                            ObjectCode[drawIn] = (byte)((address - drawIn - 2) & 0xFF);
                                            ObjectCode[drawIn + 1] = (byte)(((address - drawIn - 2) >> 8) & 0xFF);
                                            // A call follows the block. Its 16-bit field is queued
                                            // under "draw-" plus the motion label with offset 0,
                                            // and address skips the two bytes, which stay
                                            // unwritten until the patch loop fills them.
                                            ObjectCode[address++] = 0x4A;
                                            ObjectCode[address++] = 0x53;
                                            labelByName.Add("draw-" + label1);
                                            labelByAdrs.Add(address);
                                            labelOffset.Add(0);
                                            address += 2;

                                            ObjectCode[address++] = 0x50;
                                            ObjectCode[address++] = 0x23;
                                            drawIn = address;
                                            address += 2;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = 0x77;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x0B;
                                            // The step is the last argument. A step of 0 or less
                                            // becomes 1, which keeps the divisions below defined.
                                            size = (int)getNum(ref buffer);
                                            if (size <= 0)
                                                size = 1;
                                            // cmp counts the whole steps in GT.Y. The command
                                            // carries 00 00, the step and cmp, and a remainder
                                            // adds a second command that covers it once. Example:
                                            // GT.Y = 100 and step 30 give one command with 30 and
                                            // count 3, then one with 10 and count 1, so the block
                                            // is 28 bytes instead of 17.
                                            cmp = GT.Y / size;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = 0x61;
                                            ObjectCode[address++] = 0xA0;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = (byte)(size & 0xFF);
                                            ObjectCode[address++] = (byte)(size >> 8 & 0xFF);
                                            ObjectCode[address++] = (byte)(cmp & 0xFF);
                                            ObjectCode[address++] = (byte)(cmp >> 8 & 0xFF);
                                            ObjectCode[address++] = 0x01;
                                            if (GT.Y - (size * cmp) != 0)
                                            {
                                                size = GT.Y - (size * cmp);
                                                cmp = 0x01;
                                                ObjectCode[address++] = 0x1F;
                                                ObjectCode[address++] = 0x28;
                                                ObjectCode[address++] = 0x61;
                                                ObjectCode[address++] = 0xA0;
                                                ObjectCode[address++] = 0x00;
                                                ObjectCode[address++] = 0x00;
                                                ObjectCode[address++] = (byte)(size & 0xFF);
                                                ObjectCode[address++] = (byte)(size >> 8 & 0xFF);
                                                ObjectCode[address++] = (byte)(cmp & 0xFF);
                                                ObjectCode[address++] = (byte)(cmp >> 8 & 0xFF);
                                                ObjectCode[address++] = 0x01;
                                            }
                                            ObjectCode[drawIn] = (byte)((address - drawIn - 2) & 0xFF);
                                            ObjectCode[drawIn + 1] = (byte)(((address - drawIn - 2) >> 8) & 0xFF);
                                            ObjectCode[address++] = 0x4A;
                                            ObjectCode[address++] = 0x50;
                                            // The jump after the second block is queued under the
                                            // motion label itself.
                                            labelByName.Add(label1);
                                            labelByAdrs.Add(address);
                                            labelOffset.Add(0);
                                            address += 2;
                                            break;
                                        #endregion
                                        #region slideDown
                                        case "slidedown":
                                            // slideDown's first block is byte-for-byte the same as
                                            // slideUp's.
                                            ObjectCode[address++] = 0x50;
                                            ObjectCode[address++] = 0x23;
                                            drawIn = address;
                                            address += 2;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = 0x77;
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
                                            ObjectCode[address++] = 0x77;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x77;
                                            ObjectCode[address++] = 0x10;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x24;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = (byte)(GT.Y & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.Y >> 8 & 0xFF);
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = 0x66;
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
                                            ObjectCode[address++] = 0x77;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x0B;
                                            ObjectCode[drawIn] = (byte)((address - drawIn - 2) & 0xFF);
                                            ObjectCode[drawIn + 1] = (byte)(((address - drawIn - 2) >> 8) & 0xFF);
                                            ObjectCode[address++] = 0x4A;
                                            ObjectCode[address++] = 0x53;
                                            labelByName.Add("draw-" + label1);
                                            labelByAdrs.Add(address);
                                            labelOffset.Add(0);
                                            address += 2;

                                            ObjectCode[address++] = 0x50;
                                            ObjectCode[address++] = 0x23;
                                            drawIn = address;
                                            address += 2;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = 0x77;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x0B;
                                            size = (int)getNum(ref buffer);
                                            if (size <= 0)
                                                size = 1;
                                            // The layout matches slideUp's second block, but the
                                            // 16-bit field before the count is 2 * GT.Y - step
                                            // instead of the step. Example: GT.Y = 100 and step 30
                                            // give rp = 170 with count 3, and the remainder 10
                                            // gives rp = 190 with count 1.
                                            cmp = GT.Y / size;
                                            rp = GT.Y * 2 - size;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = 0x61;
                                            ObjectCode[address++] = 0xA0;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = (byte)(rp & 0xFF);
                                            ObjectCode[address++] = (byte)(rp >> 8 & 0xFF);
                                            ObjectCode[address++] = (byte)(cmp & 0xFF);
                                            ObjectCode[address++] = (byte)(cmp >> 8 & 0xFF);
                                            ObjectCode[address++] = 0x01;
                                            if (GT.Y - (size * cmp) != 0)
                                            {
                                                size = GT.Y - (size * cmp);
                                                cmp = 0x01;
                                                rp = GT.Y * 2 - size;
                                                ObjectCode[address++] = 0x1F;
                                                ObjectCode[address++] = 0x28;
                                                ObjectCode[address++] = 0x61;
                                                ObjectCode[address++] = 0xA0;
                                                ObjectCode[address++] = 0x00;
                                                ObjectCode[address++] = 0x00;
                                                ObjectCode[address++] = (byte)(rp & 0xFF);
                                                ObjectCode[address++] = (byte)(rp >> 8 & 0xFF);
                                                ObjectCode[address++] = (byte)(cmp & 0xFF);
                                                ObjectCode[address++] = (byte)(cmp >> 8 & 0xFF);
                                                ObjectCode[address++] = 0x01;
                                            }
                                            ObjectCode[drawIn] = (byte)((address - drawIn - 2) & 0xFF);
                                            ObjectCode[drawIn + 1] = (byte)(((address - drawIn - 2) >> 8) & 0xFF);
                                            ObjectCode[address++] = 0x4A;
                                            ObjectCode[address++] = 0x50;
                                            labelByName.Add(label1);
                                            labelByAdrs.Add(address);
                                            labelOffset.Add(0);
                                            address += 2;
                                            break;
                                        #endregion
                                        #region slideRight
                                        case "slideright":
                                            // The first block matches slideUp's except that the
                                            // pair (0, GT.Y) is replaced by (GT.X, 0) in both
                                            // places it appears.
                                            ObjectCode[address++] = 0x50;
                                            ObjectCode[address++] = 0x23;
                                            drawIn = address;
                                            address += 2;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = 0x77;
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
                                            ObjectCode[address++] = 0x77;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x77;
                                            ObjectCode[address++] = 0x10;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x24;
                                            ObjectCode[address++] = (byte)(GT.X & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X >> 8 & 0xFF);
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = 0x66;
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
                                            ObjectCode[address++] = 0x77;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x0B;
                                            ObjectCode[drawIn] = (byte)((address - drawIn - 2) & 0xFF);
                                            ObjectCode[drawIn + 1] = (byte)(((address - drawIn - 2) >> 8) & 0xFF);
                                            ObjectCode[address++] = 0x4A;
                                            ObjectCode[address++] = 0x53;
                                            labelByName.Add("draw-" + label1);
                                            labelByAdrs.Add(address);
                                            labelOffset.Add(0);
                                            address += 2;

                                            ObjectCode[address++] = 0x50;
                                            ObjectCode[address++] = 0x23;
                                            drawIn = address;
                                            address += 2;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = 0x77;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x0B;
                                            size = (int)getNum(ref buffer);
                                            if (size <= 0)
                                                size = 1;
                                            // Steps divide GT.X here. The first field after 0xA0
                                            // is 2 * GT.X - step and the second is 0, the opposite
                                            // order from slideDown. Example: GT.X = 256 and step
                                            // 100 give cmp = 2 and rp = 412, and the remainder 56
                                            // gives rp = 456 with count 1.
                                            cmp = GT.X / size;
                                            rp = GT.X * 2 - size;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = 0x61;
                                            ObjectCode[address++] = 0xA0;
                                            ObjectCode[address++] = (byte)(rp & 0xFF);
                                            ObjectCode[address++] = (byte)(rp >> 8 & 0xFF);
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = (byte)(cmp & 0xFF);
                                            ObjectCode[address++] = (byte)(cmp >> 8 & 0xFF);
                                            ObjectCode[address++] = 0x01;
                                            if (GT.X - (size * cmp) != 0)
                                            {
                                                size = GT.X - (size * cmp);
                                                cmp = 0x01;
                                                rp = GT.X * 2 - size;
                                                ObjectCode[address++] = 0x1F;
                                                ObjectCode[address++] = 0x28;
                                                ObjectCode[address++] = 0x61;
                                                ObjectCode[address++] = 0xA0;
                                                ObjectCode[address++] = (byte)(rp & 0xFF);
                                                ObjectCode[address++] = (byte)(rp >> 8 & 0xFF);
                                                ObjectCode[address++] = 0x00;
                                                ObjectCode[address++] = 0x00;
                                                ObjectCode[address++] = (byte)(cmp & 0xFF);
                                                ObjectCode[address++] = (byte)(cmp >> 8 & 0xFF);
                                                ObjectCode[address++] = 0x01;
                                            }
                                            ObjectCode[drawIn] = (byte)((address - drawIn - 2) & 0xFF);
                                            ObjectCode[drawIn + 1] = (byte)(((address - drawIn - 2) >> 8) & 0xFF);
                                            ObjectCode[address++] = 0x4A;
                                            ObjectCode[address++] = 0x50;
                                            labelByName.Add(label1);
                                            labelByAdrs.Add(address);
                                            labelOffset.Add(0);
                                            address += 2;
                                            break;
                                        #endregion
                                        #region slideLeft
                                        case "slideleft":
                                            // slideLeft's first block is identical to
                                            // slideRight's; only the second block differs.
                                            ObjectCode[address++] = 0x50;
                                            ObjectCode[address++] = 0x23;
                                            drawIn = address;
                                            address += 2;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = 0x77;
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
                                            ObjectCode[address++] = 0x77;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x77;
                                            ObjectCode[address++] = 0x10;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x24;
                                            ObjectCode[address++] = (byte)(GT.X & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X >> 8 & 0xFF);
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = 0x66;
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
                                            ObjectCode[address++] = 0x77;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x0B;
                                            ObjectCode[drawIn] = (byte)((address - drawIn - 2) & 0xFF);
                                            ObjectCode[drawIn + 1] = (byte)(((address - drawIn - 2) >> 8) & 0xFF);
                                            ObjectCode[address++] = 0x4A;
                                            ObjectCode[address++] = 0x53;
                                            labelByName.Add("draw-" + label1);
                                            labelByAdrs.Add(address);
                                            labelOffset.Add(0);
                                            address += 2;

                                            ObjectCode[address++] = 0x50;
                                            ObjectCode[address++] = 0x23;
                                            drawIn = address;
                                            address += 2;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = 0x77;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x0B;
                                            size = (int)getNum(ref buffer);
                                            if (size <= 0)
                                                size = 1;
                                            // The first field after 0xA0 is the step itself.
                                            // Example: GT.X = 256 and step 100 give 100 with count
                                            // 2, then 56 with count 1.
                                            cmp = GT.X / size;
                                            rp = size;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = 0x61;
                                            ObjectCode[address++] = 0xA0;
                                            ObjectCode[address++] = (byte)(rp & 0xFF);
                                            ObjectCode[address++] = (byte)(rp >> 8 & 0xFF);
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = (byte)(cmp & 0xFF);
                                            ObjectCode[address++] = (byte)(cmp >> 8 & 0xFF);
                                            ObjectCode[address++] = 0x01;
                                            if (GT.X - (size * cmp) != 0)
                                            {
                                                size = GT.X - (size * cmp);
                                                cmp = 0x01;
                                                rp = size;
                                                ObjectCode[address++] = 0x1F;
                                                ObjectCode[address++] = 0x28;
                                                ObjectCode[address++] = 0x61;
                                                ObjectCode[address++] = 0xA0;
                                                ObjectCode[address++] = (byte)(rp & 0xFF);
                                                ObjectCode[address++] = (byte)(rp >> 8 & 0xFF);
                                                ObjectCode[address++] = 0x00;
                                                ObjectCode[address++] = 0x00;
                                                ObjectCode[address++] = (byte)(cmp & 0xFF);
                                                ObjectCode[address++] = (byte)(cmp >> 8 & 0xFF);
                                                ObjectCode[address++] = 0x01;
                                            }
                                            ObjectCode[drawIn] = (byte)((address - drawIn - 2) & 0xFF);
                                            ObjectCode[drawIn + 1] = (byte)(((address - drawIn - 2) >> 8) & 0xFF);
                                            ObjectCode[address++] = 0x4A;
                                            ObjectCode[address++] = 0x50;
                                            labelByName.Add(label1);
                                            labelByAdrs.Add(address);
                                            labelOffset.Add(0);
                                            address += 2;
                                            break;
                                        #endregion
                                        #region random
                                        case "random":
                                            // The first block is identical to slideRight's.
                                            ObjectCode[address++] = 0x50;
                                            ObjectCode[address++] = 0x23;
                                            drawIn = address;
                                            address += 2;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = 0x77;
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
                                            ObjectCode[address++] = 0x77;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x77;
                                            ObjectCode[address++] = 0x10;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x24;
                                            ObjectCode[address++] = (byte)(GT.X & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X >> 8 & 0xFF);
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = 0x66;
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
                                            ObjectCode[address++] = 0x77;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x0B;
                                            ObjectCode[drawIn] = (byte)((address - drawIn - 2) & 0xFF);
                                            ObjectCode[drawIn + 1] = (byte)(((address - drawIn - 2) >> 8) & 0xFF);
                                            ObjectCode[address++] = 0x4A;
                                            ObjectCode[address++] = 0x53;
                                            labelByName.Add("draw-" + label1);
                                            labelByAdrs.Add(address);
                                            labelOffset.Add(0);
                                            address += 2;

                                            ObjectCode[address++] = 0x50;
                                            ObjectCode[address++] = 0x23;
                                            drawIn = address;
                                            address += 2;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = 0x77;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x0B;
                                            size = (int)getNum(ref buffer);
                                            if (size <= 0)
                                                size = 1;
                                            // This command has no remainder handling. It is 0xA4,
                                            // a zero byte, the step as a single byte (so 300
                                            // becomes 44), GT.X and two zero bytes. That is 10
                                            // bytes, so with the 6 leading bytes the count field
                                            // is 16.
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = 0x61;
                                            ObjectCode[address++] = 0xA4;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = (byte)size;
                                            ObjectCode[address++] = (byte)(GT.X & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X >> 8 & 0xFF);
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[drawIn] = (byte)((address - drawIn - 2) & 0xFF);
                                            ObjectCode[drawIn + 1] = (byte)(((address - drawIn - 2) >> 8) & 0xFF);
                                            ObjectCode[address++] = 0x4A;
                                            ObjectCode[address++] = 0x50;
                                            labelByName.Add(label1);
                                            labelByAdrs.Add(address);
                                            labelOffset.Add(0);
                                            address += 2;
                                            break;
                                        #endregion
                                        #region fadeIn
                                        case "fadein":
                                            // The first block is identical to slideRight's.
                                            ObjectCode[address++] = 0x50;
                                            ObjectCode[address++] = 0x23;
                                            drawIn = address;
                                            address += 2;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = 0x77;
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
                                            ObjectCode[address++] = 0x77;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x77;
                                            ObjectCode[address++] = 0x10;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x24;
                                            ObjectCode[address++] = (byte)(GT.X & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X >> 8 & 0xFF);
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = 0x66;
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
                                            ObjectCode[address++] = 0x77;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x0B;
                                            ObjectCode[drawIn] = (byte)((address - drawIn - 2) & 0xFF);
                                            ObjectCode[drawIn + 1] = (byte)(((address - drawIn - 2) >> 8) & 0xFF);
                                            ObjectCode[address++] = 0x4A;
                                            ObjectCode[address++] = 0x53;
                                            labelByName.Add("draw-" + label1);
                                            labelByAdrs.Add(address);
                                            labelOffset.Add(0);
                                            address += 2;

                                            ObjectCode[address++] = 0x50;
                                            ObjectCode[address++] = 0x23;
                                            drawIn = address;
                                            address += 2;
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = 0x77;
                                            ObjectCode[address++] = 0x01;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x0B;
                                            size = (int)getNum(ref buffer);
                                            if (size <= 0)
                                                size = 1;
                                            // This matches the random command except that it uses
                                            // 0xA5 and has no zero byte before the step, making 9
                                            // bytes and a count field of 15.
                                            ObjectCode[address++] = 0x1F;
                                            ObjectCode[address++] = 0x28;
                                            ObjectCode[address++] = 0x61;
                                            ObjectCode[address++] = 0xA5;
                                            ObjectCode[address++] = (byte)size;
                                            ObjectCode[address++] = (byte)(GT.X & 0xFF);
                                            ObjectCode[address++] = (byte)(GT.X >> 8 & 0xFF);
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[address++] = 0x00;
                                            ObjectCode[drawIn] = (byte)((address - drawIn - 2) & 0xFF);
                                            ObjectCode[drawIn + 1] = (byte)(((address - drawIn - 2) >> 8) & 0xFF);
                                            ObjectCode[address++] = 0x4A;
                                            ObjectCode[address++] = 0x50;
                                            labelByName.Add(label1);
                                            labelByAdrs.Add(address);
                                            labelOffset.Add(0);
                                            address += 2;
                                            break;
                                        #endregion
                                        default:
                                            // An unknown type writes nothing; only the error is
                                            // recorded.
                                            ErrorRange.Add(new Point(pointer - defineOffsetValue - errLeng, pointer - defineOffsetValue));
                                            ErrorComment.Add("Unknown Motion.");
                                            break;
                                    }
                                }
                                else
                                {
                                    ErrorRange.Add(new Point(pointer - buffer.Length - defineOffsetValue, pointer - defineOffsetValue));
                                    ErrorComment.Add("Unknown Code.");
                                    break;
                                }
                                break;
                            default:
                                // #from2 lines, handled in the second pass, and #enum lines are
                                // accepted without output. Any other unmatched key is reported.
                                if (!(buffer.ToLower().StartsWith("#from2") || buffer.ToLower().StartsWith("#enum")))
                                {
                                    ErrorRange.Add(new Point(pointer - buffer.Length - defineOffsetValue, pointer - defineOffsetValue));
                                    ErrorComment.Add("Unknown Code.");
                                }
                                break;

                        }
                }
            }
            // missingLabels collects, each on a new line, the queued names that label does not
            // contain. Those fields are computed as if the target were 0.
            missingLabels = "";
            for (i = 0; i < labelByName.Count; i++)
            {
                rp = labelByAdrs[i];
                try { size = label[labelByName[i]]; }
                catch { size = 0; missingLabels += "\r\n" + labelByName[i]; }
                // The stored value is the target relative to the byte after the 16-bit field, plus
                // the queued offset. Example: a field at 0x0110 and a label at 0x0100 give 0x100 -
                // 0x112 = -18, written EE FF. A missing label with its field at 0x0040 gives
                // -0x42, written BE FF.
                size = size - (rp + 2) + labelOffset[i];
                ObjectCode[rp] = (byte)(size & 0xFF);
                ObjectCode[rp + 1] = (byte)(size >> 8 & 0xFF);
            }

            // make addressMap.txt

            StringBuilder adrString = new StringBuilder();
            adrString.Append("// Assembler Address Map  GTOMP1.1.0.5-\r\n");
            // One line per table pair, with the value as at least four hex digits and at least
            // eight decimal digits, so 26 named X prints "// 001Ah, 00000026: X". Entries from
            // this call follow whatever the tables held on entry: #cnt first, then #ram and #from2
            // in source order.
            for (i = 0; i < defTableInt.Count; i++)
                adrString.Append("// ").Append(defTableInt[i].ToString("X4")).Append("h, ").Append(defTableInt[i].ToString("D8")).Append(": ").Append(defTableString[i]).Append("\r\n");
            adrString.Append("// End of Address Table\r\n");

            // The file goes beside the entry assembly: the path is cut after its last directory
            // separator and "addressMap.txt" is appended.
            buffer = Assembly.GetEntryAssembly().Location;
            buffer = buffer.Substring(0, buffer.LastIndexOf(Path.DirectorySeparatorChar) + 1) + "addressMap.txt";
            // Any existing map is deleted and rewritten on every call, even when errors were
            // recorded.
            if (File.Exists(buffer))
                File.Delete(buffer);
            StreamWriter sw = new StreamWriter(buffer);
            sw.Write(adrString.ToString());
            sw.Close();
            sw.Dispose();

            // address now points past the last byte written, so address minus the starting address
            // is the code size, including the placeholder bytes filled by the patch loop.
            return address;
        }
    }
}
