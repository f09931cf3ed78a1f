/*
 * xUnit tests that drive a shown CodeViewer by invoking its private button handlers through
 * reflection. Click runs a handler while a timer closes any modal form it opens; Run only invokes
 * it. Results are read from pmacroCode and objectSize, the hex text in azukiControl1, the listing
 * in azukiControl2 and the error box. File loads and module writes are checked through
 * FormPackDriver.Answer and a module's call log.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace GTOMP.Tests
{
    public class CodeViewerTests
    {
        const string Sample = "start:\r\n    print# { clr, \"Hello\", cr, lf }\r\n    wait\r\n    jump start\r\n";
        /// <summary>
        /// The 18 bytes that Sample is expected to assemble to.
        /// </summary>
        static readonly byte[] SampleCode = { 0x50, 0x23, 0x08, 0x00, 0x0C, 0x48, 0x65, 0x6C, 0x6C, 0x6F, 0x0D, 0x0A, 0x57, 0x54, 0x4A, 0x50, 0xEE, 0xFF };

        static CodeViewer Open()
        {
            // English is chosen so messages can be compared with English text; the GTModule is
            // built from this model string and firmware 0.
            var cv = new CodeViewer { LNG = new LanguageTranslate(), GT = new JaltaNex.GTModule("GT800X480A-C903PA", 0), CurrentLanguage = "English" };
            cv.Show();
            return cv;
        }

        // runs a button's handler as a click does, closing every message box and dialog it opens
        static void Click(CodeViewer cv, string handler)
        {
            var t = new Timer { Interval = 50 };
            // The timer ticks inside a modal dialog's message loop; the list is copied with
            // ToArray because closing a form changes Application.OpenForms.
            t.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != cv && f.Modal).ToArray()) f.Close(); };
            t.Start();
            try { Run(cv, handler); }
            finally { t.Stop(); t.Dispose(); }
        }

        /// <summary>
        /// Handlers get a null sender and EventArgs.Empty; any exception they throw reaches the
        /// test wrapped in a TargetInvocationException.
        /// </summary>
        static void Run(CodeViewer cv, string handler) => typeof(CodeViewer).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(cv, new object[] { null, EventArgs.Empty });

        /// <summary>
        /// Only the first objectSize bytes of pmacroCode are compared.
        /// </summary>
        static byte[] Code(CodeViewer cv) => cv.pmacroCode.Take(cv.objectSize).ToArray();

        [Fact]
        public void AsmAssemblesTheEditorText()
        {
            using (var cv = Open())
            {
                cv.azukiControl2.Text = Sample;
                Click(cv, "buttonASM_Click");
                Assert.Equal(18, cv.objectSize);
                Assert.Equal(SampleCode, Code(cv));
                Assert.StartsWith("50 23 08 00 0C 48", cv.azukiControl1.Text);

                // Defining the same name twice must leave the output unchanged.
                cv.azukiControl2.Text = "#define L start\r\n#define L start\r\n" + Sample.Replace("jump start", "jump L");
                Click(cv, "buttonASM_Click");
                Assert.Equal(SampleCode, Code(cv));
            }
        }

        [Fact]
        public void AsmErrorIsListedWithItsLine()
        {
            using (var cv = Open())
            {
                cv.azukiControl2.Text = "start:\r\n    jmp start\r\n";
                Click(cv, "buttonASM_Click");
                // The error box is found by name among nested controls.
                var error = (TextBox)cv.Controls.Find("textBoxError", true)[0];
                Assert.Contains("Line 2: Unknown Code.", error.Text);

                // the error after two substitutions, each 43 characters longer than L
                string label = "verylonglabelname_abcdefghijklmnopqrstuvwxyz";
                // The reported line is the source line, not a position shifted by the longer
                // substituted text.
                cv.azukiControl2.Text = "#define L " + label + "\r\n" + label + ":\r\n    jump L\r\n    jmp L\r\n";
                Click(cv, "buttonASM_Click");
                Assert.Contains("Line 4: Unknown Code.", error.Text);

                // two substitutions on one line before the error
                cv.azukiControl2.Text = "#define LONGCOUNTNAME 5\r\n#define L verylonglabelname_abcdefghij\r\nverylonglabelname_abcdefghij:\r\nlet# A = LONGCOUNTNAME\r\ncjmp# A < LONGCOUNTNAME L\r\nxyzzy\r\njump L";
                Click(cv, "buttonASM_Click");
                Assert.Contains("Line 6: Unknown Code.", error.Text);
            }
        }

        [Fact]
        public void DisassembledListingAssemblesToTheSameBytes()
        {
            byte[] known = { 0x4C, 0x23, 0x41, 0x3D, 0x10, 0x00, 0x43, 0x23, 0x41, 0x28, 0x20, 0x00, 0x04, 0x00, 0x4A, 0x50, 0xEE, 0xFF, 0x52, 0x54 };
            using (var cv = Open())
            {
                cv.azukiControl1.Text = string.Join(" ", known.Select(b => b.ToString("X2")));
                Click(cv, "buttonViewMnemonic_Click");
                string listing = cv.azukiControl2.Text;
                // Exactly one line of the listing defines Label_0.
                Assert.Single(listing.Split('\n'), l => l.Contains("Label_0:"));
                Click(cv, "buttonASM_Click");
                // The listing must assemble back to the bytes it came from.
                Assert.Equal(known, Code(cv));

                cv.azukiControl1.Text = "50 23 08 00 0C 48";   // cut inside the PRINT's 8 bytes
                Click(cv, "buttonViewMnemonic_Click");
                Assert.Contains("PRINT# 8", cv.azukiControl2.Text);
            }
        }

        [Fact]
        public void OpenBinaryTakesTheMacroAfterItsHeader()
        {
            byte[] header = { 0x1F, 0x28, 0x65, 0x12, 0x01, 18, 0, 0, 0 };
            string file = Path.GetTempFileName();
            try
            {
                using (var cv = Open())
                {
                    File.WriteAllBytes(file, header.Concat(SampleCode).ToArray());
                    // Loading has to work while another handle holds the file open for reading.
                    using (File.Open(file, FileMode.Open, FileAccess.Read, FileShare.Read))   // held open by another reader
                        Assert.Empty(FormPackDriver.Answer(() => Run(cv, "btnLoadBin_Click"), file + "|Open"));
                    Assert.Equal(SampleCode, Code(cv));
                    Assert.StartsWith("50 23 08 00 0C 48", cv.azukiControl1.Text);

                    header[5] = 19;   // one byte past the file's end
                    File.WriteAllBytes(file, header.Concat(SampleCode).ToArray());
                    Assert.Equal(new[] { "File formatt error, or No Macrocode is found." }, FormPackDriver.Answer(() => Run(cv, "btnLoadBin_Click"), file + "|Open", "OK"));
                    // A failed load leaves no code.
                    Assert.Null(cv.pmacroCode);

                    // A file shorter than the nine-byte header yields no code, and no message
                    // either.
                    File.WriteAllBytes(file, new byte[] { 0x00, 0x00, 0x1F });
                    Assert.Empty(FormPackDriver.Answer(() => Run(cv, "btnLoadBin_Click"), file + "|Open"));
                    Assert.Null(cv.pmacroCode);

                    File.WriteAllText(file, Sample);
                    using (File.Open(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                        Assert.Equal(new[] { "Are you sure to open new code?" }, FormPackDriver.Answer(() => Run(cv, "buttonOpenMnemonic_Click"), "OK", file + "|Open"));
                    // The opened text must come back unchanged, line endings included.
                    Assert.Equal(Sample, cv.azukiControl2.Text);
                }
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void WritePMacroDefinesItInTheModule()
        {
            using (var module = new StandInModule())
            using (var cv = Open())
            {
                cv.azukiControl2.Text = Sample;
                Click(cv, "buttonASM_Click");
                // The viewer writes to the port named in comboBox2.
                cv.comboBox2.Text = module.PortName;
                Click(cv, "buttonWritePMacro_Click");
                // Waits until the closing userSetupModeOut is logged; the test fails if it never
                // is.
                Assert.True(module.WaitForLog("userSetupModeOut"));
                string[] log = module.Log;
                int define = Array.FindIndex(log, l => l.StartsWith("FromMacroDifineHeader"));
                // The macro definition carries data=18, the objectSize of Sample, and sits between
                // a setting of memory switch 19 to 0 and userSetupModeOut.
                Assert.Equal("FromMacroDifineHeader macro=1 t1=0 t2=0 data=18", log[define]);
                Assert.StartsWith("memorySwSetting sw=19 val=0", log[define - 1]);
                Assert.StartsWith("userSetupModeOut", log[define + 1]);
            }
        }
    }
}
