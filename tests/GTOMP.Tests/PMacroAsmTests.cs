/*
 * Checks the PMacroAsm assembler on small sources by comparing the object code it emits with fixed
 * bytes and by reading its error list, error ranges and missing-label text. Asm uses the overload
 * that takes the source; AsmInTime runs either that overload or the listing one on a worker thread
 * with a ten second limit. The cases cover labels in both directions, mapping errors back to
 * editor text through defineOffset, strings in block prints, prints cut off by the end of the
 * source, address-prefixed lines, and labels with a space before the colon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RalreTix;
using Xunit;

namespace GTOMP.Tests
{
    public class PMacroAsmTests
    {
        static byte[] Asm(PMacroAsm asm, string src)
        {
            int len = asm.ASM(src);
            // ObjectCode can be longer than this run's output; only the first len bytes, the count
            // ASM returns, belong to it.
            return asm.ObjectCode.Take(len).ToArray();
        }

        // ASM() is the listing assembler (no source argument); both run on a worker so that an endless loop fails instead of hanging
        static byte[] AsmInTime(PMacroAsm asm, string src, bool listing = false)
        {
            // The listing path reads its text from Source, so Source is set just before the call
            // with no argument.
            var run = Task.Run(() => { if (!listing) return asm.ASM(src); asm.Source = src; return asm.ASM(); });
            // On timeout the assertion fails while the task keeps running in the background;
            // Result is read only after a finished wait.
            Assert.True(run.Wait(TimeSpan.FromSeconds(10)), "the assembler did not finish");
            return asm.ObjectCode.Take(run.Result).ToArray();
        }

        [Fact]
        public void LabelsForwardAndBackward()
        {
            var asm = new PMacroAsm();
            // top comes before the code and next after it, so one jump refers backward and one
            // forward; 0x10 and &h20 are two spellings of hex.
            byte[] code = Asm(asm, "top:\r\n let# A = 0x10\r\n cjmp# A <= &h20, next\r\n jump top\r\nnext:\r\n rets\r\n");
            Assert.Equal(new byte[] { 0x4C, 0x23, 0x41, 0x3D, 0x10, 0x00, 0x43, 0x23, 0x41, 0x28, 0x20, 0x00, 0x04, 0x00, 0x4A, 0x50, 0xEE, 0xFF, 0x52, 0x54 }, code);
            // An empty error list shows the bytes came from a run without errors.
            Assert.Empty(asm.ErrorComment);
        }

        [Fact]
        public void DefineLineIsSkippedAndErrorsMapBackThroughDefineOffset()
        {
            // editor text "#define MSG \"Hi\"\r\nprint# { MSG }\r\njmp x\r\n", expanded as CodeViewer does
            string src = "#define MSG \"Hi\"\r\nprint# { \"Hi\" }\r\njmp x\r\n";
            var asm = new PMacroAsm();
            // Each entry holds the index in the expanded text where an expansion starts and how
            // much it grew there: "Hi" has 4 characters where MSG had 3, so 1.
            asm.defineOffset = new List<int[]> { new[] { src.IndexOf("\"Hi\" }"), 4 - 3 } };
            byte[] code = Asm(asm, src);
            // The define line yields no bytes, the print is emitted, and the unknown jmp adds
            // nothing after it.
            Assert.Equal(new byte[] { 0x50, 0x23, 0x02, 0x00, 0x48, 0x69 }, code);
            Assert.Equal(new[] { "Unknown Code." }, asm.ErrorComment);
            // jmp lies after the expansion, so its position in the editor text is one character
            // earlier than in src.
            int jmpInEditor = src.IndexOf("jmp") - 1;
            Assert.Equal(jmpInEditor, asm.ErrorRange[0].X);
        }

        [Fact]
        public void ErrorBeforeADefineIsNotShiftedByIt()
        {
            // The duplicate #ram name and the unknown jmp both come before the define, so their
            // positions must stay as they are in src.
            string src = "#ram A 0\r\n#ram A 8\r\njmp x\r\n#define MSG \"Hi\"\r\nprint# { \"Hi\" }\r\nwait\r\n";
            var asm = new PMacroAsm();
            asm.defineOffset = new List<int[]> { new[] { src.IndexOf("\"Hi\" }"), 4 - 3 } };
            Asm(asm, src);
            Assert.Equal(new[] { "Duplicate name", "Unknown Code." }, asm.ErrorComment);
            // The first error's range ends, and the second's begins, at jmp's own index, with no
            // shift of 1.
            Assert.Equal(src.IndexOf("jmp"), asm.ErrorRange[0].Y);
            Assert.Equal(src.IndexOf("jmp"), asm.ErrorRange[1].X);
        }

        [Fact]
        public void ColonInsideAStringIsNotALabel()
        {
            var asm = new PMacroAsm();
            // The colon inside "a:b" stays among the string's bytes instead of making a label.
            byte[] code = Asm(asm, "print# { esc, \"a:b\" }\r\nwait\r\n");
            Assert.Equal(new byte[] { 0x50, 0x23, 0x04, 0x00, 0x1B, 0x61, 0x3A, 0x62, 0x57, 0x54 }, code);
            Assert.Empty(asm.ErrorComment);
        }

        [Fact]
        public void StringsInABlockPrint()
        {
            var asm = new PMacroAsm();
            // The empty string adds no bytes, so only 1 and 2 follow the print header.
            byte[] code = AsmInTime(asm, "print# { 1, \"\", 2 }\r\nwait\r\n");
            Assert.Equal(new byte[] { 0x50, 0x23, 0x02, 0x00, 0x01, 0x02, 0x57, 0x54 }, code);
            Assert.Empty(asm.ErrorComment);
            // A brace inside a string does not close the block; with no real brace before the end
            // an error is reported, and the time limit shows the scan ends.
            AsmInTime(asm, "print# {\r\n\"a}b\"\r\nwait\r\n");
            Assert.Contains("\"}\" is expected.", asm.ErrorComment);
        }

        [Fact]
        public void PrintsEndAtTheEndOfTheSource()
        {
            var asm = new PMacroAsm();
            // No line break after the closing brace: the print must still be closed at the end of
            // the text.
            Assert.Equal(new byte[] { 0x50, 0x23, 0x02, 0x00, 0x01, 0x02 }, AsmInTime(asm, "print# {\r\n1, 2 }"));
            Assert.Empty(asm.ErrorComment);
            foreach (bool listing in new[] { false, true })
            {
                // Even with print# 4, the data stops where the source ends, so only 1 and 2 follow
                // the header in both assemblers.
                Assert.Equal(new byte[] { 0x50, 0x23, 0x04, 0x00, 0x01, 0x02 }, AsmInTime(new PMacroAsm(), "print# 4\r\n1, 2\r\n", listing));
                // The same instance is reused here, so each run's bytes and empty error list must
                // not be affected by the runs before it.
                Assert.Equal(new byte[] { 0x57, 0x54, 0x50, 0x23, 0x02, 0x00, 0x01, 0x02 }, AsmInTime(asm, "wait\r\nprint# { 1, 2 }\r\n", listing));
                Assert.Empty(asm.ErrorComment);
            }
        }

        [Fact]
        public void AddressPrefixedBlockPrints()
        {
            // Each line starts with a four-digit hex address, as in a listing; both assemblers
            // must emit the same bytes from it.
            string src = "0000 print# {\r\n0002 1, 2 }\r\n0006 printr {\r\n0008 A, B }\r\n000C wait\r\n";
            foreach (bool listing in new[] { false, true })
                Assert.Equal(new byte[] { 0x50, 0x23, 0x02, 0x00, 0x01, 0x02, 0x50, 0x52, 0x02, 0x00, 0x41, 0x42, 0x57, 0x54 }, AsmInTime(new PMacroAsm(), src, listing));
        }

        [Fact]
        public void PopIsPull()
        {
            var asm = new PMacroAsm();
            // pop is accepted as another spelling of pull and emits the same bytes.
            Assert.Equal(new byte[] { 0x50, 0x4C, 0x41, 0x50, 0x4C, 0x42 }, Asm(asm, "pop A\r\npull B\r\n"));
            Assert.Empty(asm.ErrorComment);
        }

        [Fact]
        public void LabelWithASpaceBeforeItsColon()
        {
            foreach (bool listing in new[] { false, true })
            {
                var asm = new PMacroAsm();
                // The space between top and its colon still defines the label, so the backward
                // jump resolves.
                Assert.Equal(new byte[] { 0x4A, 0x50, 0xFC, 0xFF }, AsmInTime(asm, "top :\r\njump top\r\n", listing));
                // An empty missingLabels means every jump target was found.
                Assert.Equal("", asm.missingLabels);
            }
        }

        [Fact]
        public void UndefinedLabelIsListedAsMissing()
        {
            var asm = new PMacroAsm();
            Asm(asm, "jump nowhere\r\n");
            // Each unresolved name is added after a CR LF.
            Assert.Equal("\r\nnowhere", asm.missingLabels);
        }
    }
}
