using System;
using System.Collections.Generic;
using System.Linq;
using RalreTix;
using Xunit;

namespace GTOMP.Tests
{
    public class PMacroAsmTests
    {
        static byte[] Asm(PMacroAsm asm, string src)
        {
            int len = asm.ASM(src);
            return asm.ObjectCode.Take(len).ToArray();
        }

        [Fact]
        public void LabelsForwardAndBackward()
        {
            var asm = new PMacroAsm();
            byte[] code = Asm(asm, "top:\r\n let# A = 0x10\r\n cjmp# A <= &h20, next\r\n jump top\r\nnext:\r\n rets\r\n");
            Assert.Equal(new byte[] { 0x4C, 0x23, 0x41, 0x3D, 0x10, 0x00, 0x43, 0x23, 0x41, 0x28, 0x20, 0x00, 0x04, 0x00, 0x4A, 0x50, 0xEE, 0xFF, 0x52, 0x54 }, code);
            Assert.Empty(asm.ErrorComment);
        }

        [Fact]
        public void DefineLineIsSkippedAndErrorsMapBackThroughDefineOffset()
        {
            // editor text "#define MSG \"Hi\"\r\nprint# { MSG }\r\njmp x\r\n", expanded as CodeViewer does
            string src = "#define MSG \"Hi\"\r\nprint# { \"Hi\" }\r\njmp x\r\n";
            var asm = new PMacroAsm();
            asm.defineOffset = new List<int[]> { new[] { src.IndexOf("\"Hi\" }"), 4 - 3 } };
            byte[] code = Asm(asm, src);
            Assert.Equal(new byte[] { 0x50, 0x23, 0x02, 0x00, 0x48, 0x69 }, code);
            Assert.Equal(new[] { "Unknown Code." }, asm.ErrorComment);
            int jmpInEditor = src.IndexOf("jmp") - 1;
            Assert.Equal(jmpInEditor, asm.ErrorRange[0].X);
        }

        [Fact]
        public void ColonInsideAStringIsNotALabel()
        {
            var asm = new PMacroAsm();
            byte[] code = Asm(asm, "print# { esc, \"a:b\" }\r\nwait\r\n");
            Assert.Equal(new byte[] { 0x50, 0x23, 0x04, 0x00, 0x1B, 0x61, 0x3A, 0x62, 0x57, 0x54 }, code);
            Assert.Empty(asm.ErrorComment);
        }

        [Fact]
        public void UndefinedLabelIsListedAsMissing()
        {
            var asm = new PMacroAsm();
            Asm(asm, "jump nowhere\r\n");
            Assert.Equal("\r\nnowhere", asm.missingLabels);
        }
    }
}
