using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using JaltaNex;
using QuaretiaUSBCOM;
using Xunit;
using static GTOMP.Tests.FormPackDriver;

namespace GTOMP.Tests
{
    // The main window's package and module jobs: Export File, Write Display, File >> Disp,
    // MultiWrite, the map, Slideshow, Commander, Create Test Images, touch packages, Memory Switches,
    // ROM Erase - each run through its handler on FormPack as Program.Main opens it, against the stand-in.
    public class PackageAndModuleJobsTests : IClassFixture<StandInModule>
    {
        /// <summary>
        /// Shared by every test in the class; its log keeps growing across them.
        /// </summary>
        readonly StandInModule module;

        public PackageAndModuleJobsTests(StandInModule module)
        {
            this.module = module;
        }

        // the window connected to the stand-in, as choosing its port does
        FormPack Connected()
        {
            var f = Open();
            Get<ComboBox>(f, "comboBox1").Text = module.PortName;
            Call(f, "checkCommport", false);
            return f;
        }

        // runs job while a timer answers what it shows: file dialogs get path (then Save/Open),
        // other forms go to other (true: handled), message boxes are pressed with their first
        // button (OK) and their texts returned
        static List<string> Answering(Action job, string path = null, Func<Form, bool> other = null)
        {
            var shown = new List<string>();
            // A WinForms timer ticks only while the UI thread pumps messages, which the modal
            // dialogs opened by job do; the using block stops and disposes it once job returns.
            using (var timer = new Timer { Interval = 100 })
            {
                // Each form is acted on once, because a form being closed can still be listed and
                // visible on a later tick.
                var handled = new HashSet<Form>();
                timer.Tick += (s, e) =>
                {
                    // Copied to a list, because pressing buttons closes forms and changes
                    // OpenForms during the loop.
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (handled.Contains(form) || !form.Visible) continue;
                        // Message boxes are recognised by a private msgbox_text instance field
                        // rather than by their title, and that field also supplies their text.
                        FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                        if (text != null)
                        {
                            handled.Add(form);
                            shown.Add((string)text.GetValue(form));
                            // Ordering by Left picks the leftmost button.
                            form.Controls.OfType<Button>().OrderBy(b => b.Left).First().PerformClick();
                        }
                        else if (form.Text == "Save As" || form.Text == "Open")
                        {
                            handled.Add(form);
                            // With no path given the file name field is set to null before Save or
                            // Open is pressed.
                            form.Controls.OfType<ComboBox>().First(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = path;
                            form.Controls.OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
                        }
                        else if (other != null && other(form))
                        {
                            handled.Add(form);
                        }
                    }
                };
                timer.Start();
                job();
            }
            // Texts are in the order the boxes were found.
            return shown;
        }

        static string TempDir()
        {
            // A random name, so repeated runs do not share a folder; callers delete it
            // recursively.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        static string Png(string dir, string name, int w, int h)
        {
            string path = Path.Combine(dir, name);
            // A blank w by h bitmap, disposed right away so the file is not held open.
            using (var bmp = new Bitmap(w, h)) bmp.Save(path, ImageFormat.Png);
            return path;
        }

        // a folder added under a memory root, its format radio checked (none: left as added), with files
        static TreeNode AddFolder(FormPack f, string root, string radio, params string[] files)
        {
            var tree = Get<TreeView>(f, "treeView1");
            // Roots are found by key at the top level only; [0] throws if the root does not exist.
            tree.SelectedNode = tree.Nodes.Find(root, false)[0];
            Click(f, "addFolderToolStripMenuItem_Click");
            // The new folder is taken to be the root's last child, and it is selected so that the
            // radio button and addNode act on it.
            TreeNode folder = tree.SelectedNode.Nodes[tree.SelectedNode.Nodes.Count - 1];
            tree.SelectedNode = folder;
            // When radio is null nothing is checked, so the folder keeps the format it got when
            // added.
            if (radio != null) Get<RadioButton>(f, radio).Checked = true;
            Call(f, "addNode", folder, files, false);
            return folder;
        }

        string[] LogSince(int before)
        {
            // Skipping the count noted before a job leaves the entries the job caused.
            return module.Log.Skip(before).ToArray();
        }

        [Fact]
        public void ExportFileWritesThePackageAndItsMapWhereTheUserSaysWithTheNativeFormatForAFolderLeftAsAdded()
        {
            string dir = TempDir();
            string dat = Path.Combine(dir, "m.dat");
            File.WriteAllText(dat, "prt 1fh 24h 0x10 0 32 00h\r\n");
            try
            {
                using (var f = Open())
                {
                    // Two blank images under Image RAM with no radio button set, so the packer
                    // uses the model's own format.
                    AddFolder(f, "tnImageRAM", null, Png(dir, "a.png", 4, 2), Png(dir, "b.png", 3, 2));
                    Call(f, "addNode", Get<TreeView>(f, "treeView1").Nodes.Find("tnMACRO", false)[0], new[] { dat }, false);

                    string pack = Path.Combine(dir, "out.bin");
                    // buttonMap is the Export File button; its Save As dialog gets out.bin, and
                    // any message box texts come back in shown.
                    var shown = Answering(() => Click(f, "buttonMap_Click"), pack);

                    // the model's native format, 16 bit HS: 4*2*2 + 3*2*2 = 28 bytes of Image RAM, then the MACRO's 6 bytes
                    byte[] bytes = File.ReadAllBytes(pack);
                    // The first 10 bytes are the header; Skip(10 + 28) then leaves exactly the
                    // macro's 6 bytes, so nothing follows them.
                    Assert.Equal(new byte[] { 0x1F, 0x28, 0x66, 0x01, 0, 0, 0, 28, 0, 0 }, bytes.Take(10).ToArray());
                    Assert.Equal(new byte[] { 0x1F, 0x24, 0x10, 0, 0x20, 0 }, bytes.Skip(10 + 28).ToArray());
                    // The map is written next to the package, with the same base name and a .txt
                    // extension.
                    string map = File.ReadAllText(Path.Combine(dir, "out.txt"));
                    // b.png starts at 10h, right after a.png's 4*2*2 = 16 bytes.
                    Assert.Contains("00000010h        Image:    b.png X=3 Y=2 format=Color16HS(91h)", map);
                    Assert.Contains("// MACRO Data    m.dat\r\n//   6bytes loaded.", map);
                    // Single: exactly one message box, giving the range 0h to 1Bh, since 27 is the
                    // last index of 28 bytes.
                    Assert.StartsWith("Data Area (Image RAM) : \r\n  from 0h to 1Bh    28bytes\r\n", shown.Single());
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ExportFilePacksAStringTableWithEveryLanguageButTheLastFollowedByACommaInTheMap()
        {
            string dir = TempDir();
            string table = Path.Combine(dir, "t.txt");
            // One name with three strings, and an #ENUM line naming three languages.
            File.WriteAllText(table, "//String Table\r\nTableName = colors\r\nred = \r\n    \"Red\", \r\n    \"Aka\", \r\n    \"Rouge\"\r\n"
                + "\r\n#ENUM  = \r\n      English, Japanese, French\r\n\r\n");
            try
            {
                using (var f = Open())
                {
                    // The string table goes straight under the GPFROM root.
                    Call(f, "addNode", Get<TreeView>(f, "treeView1").Nodes.Find("tnGPFROM", false)[0], new[] { table }, false);
                    string pack = Path.Combine(dir, "out.bin");
                    Answering(() => Click(f, "buttonMap_Click"), pack);

                    // three string pointers, then the strings
                    byte[] bytes = File.ReadAllBytes(pack);
                    // Each string ends with a NUL: 4 + 4 + 6 = 14 bytes, the last ones in the
                    // package.
                    Assert.Equal("Red\0Aka\0Rouge\0", System.Text.Encoding.ASCII.GetString(bytes, bytes.Length - 14, 14));
                    string map = File.ReadAllText(Path.Combine(dir, "out.txt"));
                    // Every language but French, the last, is followed by a comma.
                    Assert.Contains("    English,\r\n", map);
                    Assert.Contains("    Japanese,\r\n", map);
                    Assert.Contains("    French\r\n", map);
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ExportFileWithABadPixelPitchSaysSoAndAsksForNoFile()
        {
            using (var f = Open())
            {
                // X uses a decimal comma and a trailing letter while Y is valid, so only the X
                // check fails.
                Get<TextBox>(f, "textBoxPitchX").Text = "0,19x";
                Get<TextBox>(f, "textBoxPitchY").Text = "0.19";
                var shown = Answering(() => Click(f, "buttonMap_Click"), "/nonexistent/never.bin");
                // Exactly one message: the X pitch error.
                Assert.Equal(new[] { "Display setting, X pitch ERROR!" }, shown);
                // The button is enabled again after the failed export.
                Assert.True(Get<Button>(f, "buttonMap").Enabled);
            }
        }

        [Fact]
        public void OlderPackingRoutinePutsADocumentAFontAndAnImageOneAfterAnotherWithTheFontsOwnSize()
        {
            string dir = TempDir();
            string doc = Path.Combine(dir, "doc.txt"), font = Path.Combine(dir, "font.ttf");
            File.WriteAllText(doc, "Hello\r\n");
            File.WriteAllBytes(font, Enumerable.Repeat((byte)0xAA, 16).ToArray());
            try
            {
                using (var f = Open())
                {
                    // A folder under FROM2 with radioButton16b checked, holding a 7-byte document,
                    // a 16-byte font and a 3 by 2 image.
                    TreeNode folder = AddFolder(f, "tnFROM2", "radioButton16b", doc, font, Png(dir, "b.png", 3, 2));
                    // packSizeSum is called directly, so the state an export would set first is
                    // set by hand: a 4 KiB buffer, address 0, FROM2 as root, an empty map and the
                    // node counters.
                    Set(f, "memoryImage", new byte[0x1000]);
                    Set(f, "memoryAddress", 0);
                    Set(f, "rootMemory", GTModule.memoryType.FROM2);
                    Set(f, "Map", new System.Text.StringBuilder());
                    Set(f, "numberOfNodes", 4);
                    Set(f, "countNode", 0);
                    // Walks the folder's files in order, copying each into memoryImage at
                    // memoryAddress and moving the address past it.
                    Call(f, "packSizeSum", folder, 0, 0);

                    // 7 bytes of document at 0, 16 of font at 7, the image at 17h
                    byte[] memory = Get<byte[]>(f, "memoryImage");
                    Assert.Equal("Hello\r\n", System.Text.Encoding.ASCII.GetString(memory, 0, 7));
                    Assert.Equal(Enumerable.Repeat((byte)0xAA, 16), memory.Skip(7).Take(16));
                    // 7 + 16 + 12 = 35: the image is 3*2*2 = 12 bytes, placed at 7 + 16 = 23,
                    // which is 17h.
                    Assert.Equal(7 + 16 + 12, Get<int>(f, "memoryAddress"));
                    string map = Get<System.Text.StringBuilder>(f, "Map").ToString();
                    Assert.Contains("00000007h    Font:     font.ttf size =00000010h", map);
                    Assert.Contains("{1Fh 28h 67h 07h 07h 00h 00h 00h 10h 00h 00h 00h }", map);   // address 7, size 16
                    Assert.Contains("00000017h    Image:    b.png", map);
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void WriteDisplaySendsTheCompiledPackageInBlocksTheModuleReadsRecordByRecord()
        {
            string dir = TempDir();
            try
            {
                using (var f = Connected())
                {
                    // 400*300*2 bytes of FROM2: two 128 KiB page records, sent as three 100 KiB blocks
                    AddFolder(f, "tnFROM2", "radioButton16bf", Png(dir, "big.png", 400, 300), Png(dir, "c.png", 2, 2));
                    int before = module.Log.Length;

                    // No path is passed, because only message boxes appear in this job.
                    var shown = Answering(() => Click(f, "buttonWriteDisplay_Click"));

                    Assert.Equal("Finished.", shown.Last());
                    // The second record holds what is left after the first 131072 bytes: 240008 -
                    // 131072 = 108936, at 20000h, which is 131072.
                    Assert.True(module.WaitForLog("address=20000 data=" + (400 * 300 * 2 + 8 - 131072)));
                    Assert.Equal(new[] { "GPMemStoreHeader mem=10 address=0 data=131072", "GPMemStoreHeader mem=10 address=20000 data=108936" },
                        LogSince(before));
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void FileToDisplaySendsThePackageFileChosenAndShowsItsMap()
        {
            var gt = new GTModule("GT800X480A-C903PA", 0);
            string pack = Path.GetTempFileName();
            File.WriteAllBytes(pack, gt.cursorSet(7, 8, out int n).Concat(new byte[] { 0x0C }).ToArray());
            // The part after the last dot is replaced by txt, so the map sits next to the package
            // under the same base name.
            string map = pack.Substring(0, pack.LastIndexOf(".") + 1) + "txt";
            File.WriteAllText(map, "// the map\r\n");
            try
            {
                using (var f = Connected())
                {
                    int before = module.Log.Length;
                    // The Open dialog receives pack.
                    var shown = Answering(() => Click(f, "buttonFile2Disp_Click"), pack);

                    Assert.Equal(new[] { "Completed." }, shown);
                    Assert.True(module.WaitForLog("ClearScreen"));
                    // The two commands are sent in file order and nothing else is sent.
                    Assert.Equal(new[] { "cursorSet x=7 y=8 data=0", "ClearScreen data=0" }, LogSince(before));
                    // The map file's text is loaded into the debug box.
                    Assert.Equal("// the map\r\n", Get<TextBox>(f, "textBoxDebug").Text);
                }
            }
            finally
            {
                File.Delete(pack);
                File.Delete(map);
            }
        }

        [Fact]
        public void QuaretiaDisplayAsThePortWritesThroughMultiWriteToTheTickedPorts()
        {
            string dir = TempDir();
            try
            {
                using (var f = Connected())
                {
                    // 8*4*2 = 64 plus 6*4*2 = 48 gives the 112 bytes expected below.
                    AddFolder(f, "tnGPRAM", "radioButton16b", Png(dir, "e.png", 8, 4), Png(dir, "f.png", 6, 4));
                    // With this entry chosen instead of a port, Write Display opens MultiWrite.
                    Get<ComboBox>(f, "comboBox1").Text = "Quaretia Display";
                    int before = module.Log.Length;
                    string result = null;

                    Answering(() => Click(f, "buttonWriteDisplay_Click"), null, form =>
                    {
                        var mw = form as MultiWrite;
                        if (mw == null) return false;
                        mw.checkedListBox1.SetItemChecked(mw.checkedListBox1.Items.IndexOf(module.PortName), true);
                        mw.checkedListBox1.Items.Add("/dev/ttyUSB_none", true);
                        ((Button)mw.Controls.Find("buttonWrite", true)[0]).PerformClick();
                        result = mw.Controls.Find("textBoxResult", true)[0].Text;
                        mw.Close();
                        return true;
                    });

                    // One line per ticked port in list order; the made-up port fails to open.
                    Assert.Equal(module.PortName + " : OK\r\n/dev/ttyUSB_none : Fail to open comport.\r\n", result);
                    Assert.True(module.WaitForLog("GPMemStoreHeader mem=30 address=0 data=112"));
                    Assert.Single(LogSince(before));
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void MapFileLineSentByEnterAsTheCommandInItsBrackets()
        {
            string map = Path.GetTempFileName();
            File.WriteAllText(map, "//ImageRAM\r\n00000000h    Image:    a.png\r\n         [1Fh 24h 03h 00h 04h 00h ]\r\n// END\r\n");
            try
            {
                using (var f = Connected())
                {
                    // Opening the map fills textBoxDebug with its text.
                    Answering(() => Click(f, "buttonOpenMapFile_Click"), map);
                    var box = Get<TextBox>(f, "textBoxDebug");
                    // The caret is placed inside the bracket, three characters past where it
                    // opens.
                    box.SelectionStart = box.Text.IndexOf("[1Fh") + 3;
                    int before = module.Log.Length;

                    // The KeyDown handler is called directly, with the box as sender and Return as
                    // the key.
                    Call(f, "textBoxDebug_KeyDown", box, new KeyEventArgs(Keys.Return));

                    Assert.True(module.WaitForLog("cursorSet x=3 y=4"));
                    // Only the bracketed command is sent; the other map lines send nothing.
                    Assert.Equal(new[] { "cursorSet x=3 y=4 data=0" }, LogSince(before));
                    // Afterwards the whole bracket, brackets included, is selected.
                    Assert.Equal("[1Fh 24h 03h 00h 04h 00h ]", box.SelectedText);
                }
            }
            finally
            {
                File.Delete(map);
            }
        }

        [Fact]
        public void SlideshowSendsTheMapsCommandsUntilAbortClosesIt()
        {
            using (var f = Connected())
            {
                // Two map entries, each with its command in brackets on the line after its name.
                Get<TextBox>(f, "textBoxDebug").Text = "a\r\n   [0Ch ]\r\nb\r\n   [1Fh 24h 01h 00h 02h 00h ]\r\n";
                int before = module.Log.Length;

                // The callback presses button1 only once ClearScreen has been logged since before,
                // so the slideshow has got that far before it is stopped.
                Answering(() => Click(f, "slidshowByMapToolStripMenuItem_Click"), null, form =>
                {
                    if (!(form is Slidshow) || !module.Log.Skip(before).Any(l => l.StartsWith("ClearScreen"))) return false;
                    ((Slidshow)form).button1.PerformClick();
                    return true;
                });

                // The slideshow timer is off once the form has been closed.
                Assert.False(Get<Timer>(f, "timerSlidshow").Enabled);
                Assert.Equal(new[] { "cursorSet x=0 y=0 data=0", "ClearScreen data=0" }, LogSince(before));

                // a bracket left open at the end: what stands before the end is sent
                Get<TextBox>(f, "textBoxDebug").Text = "c\r\n   [0Bh 0Ch ";
                // The read position is reset so the tick starts again from the top of the text.
                Set(f, "slideshowPointer", 0);
                before = module.Log.Length;
                // The tick handler is called directly instead of waiting for the timer.
                Click(f, "timerSlidshow_Tick");
                // Entries reach the log some time after the tick returns, so this waits up to 5
                // seconds for two of them.
                Assert.True(System.Threading.SpinWait.SpinUntil(() => LogSince(before).Length >= 2, 5000));
                Assert.Equal(new[] { "CursorHome data=0", "ClearScreen data=0" }, LogSince(before));
            }
        }

        [Fact]
        public void CommanderSendsHexTextAndTemplateLinesPastACommentAndReadsOutTheAnswer()
        {
            using (var f = Connected())
            {
                var cmd = Get<TextBoxEx>(f, "txtCmd");
                // Lines end in \n alone; the middle line starts with ' and must send nothing.
                cmd.Text = "[1fh 24h 05h 00h 06h 00h]\n' then a text, lines ending as Mono's box ends them\n\"Hi\"\n";
                // The caret goes to the end, where the menu item below puts its template.
                cmd.SelectionStart = cmd.Text.Length;
                // context menu: Display Status Send > Product type
                cmd.ContextMenu.MenuItems.Cast<MenuItem>().First(m => m.Text == "Display Status Send")
                    .MenuItems.Cast<MenuItem>().First(m => m.Text == "Product type").PerformClick();
                int before = module.Log.Length;

                Click(f, "btnCmdSend_Click");
                // Wait for the last command, then poll up to 100 times at 20 ms, pumping messages
                // so the answer can reach the read-out box.
                Assert.True(module.WaitForLog("DisplayStatusSend channel=30"));
                var readOut = Get<TextBox>(f, "textBoxReadOut");
                for (int i = 0; i < 100 && !readOut.Text.Contains("TEXT: 03"); i++)
                {
                    System.Threading.Thread.Sleep(20);
                    Application.DoEvents();
                }

                // The hex line, the quoted text as two bytes and the template command, in that
                // order, with nothing for the comment line.
                Assert.Equal(new[] { "cursorSet x=5 y=6 data=0", "unknown 2: 48 69", "DisplayStatusSend channel=30 data=0" },
                    LogSince(before));
                // The first HEX line shows 16 bytes, and the TEXT line under it shows the same
                // bytes as characters.
                Assert.Contains("HEX: 28 65 40 47 54 38 30 30 58 34 38 30 41 2D 43 39 \r\nTEXT: (e@GT800X480A-C9", readOut.Text);
                // After both clear buttons the command box and the read-out box are both empty.
                Click(f, "btnCmdClear_Click");
                Click(f, "button1_Click");
                Assert.Equal("", cmd.Text);
                Assert.Equal("", readOut.Text);
            }
        }

        [Fact]
        public void CreateTestImagesSavesFourGradientsOnTheDesktopThatExportPacks()
        {
            string desktop = TempDir();
            string old = Environment.GetEnvironmentVariable("XDG_DESKTOP_DIR");
            // The desktop is pointed at a fresh folder so the images land there; the old value is
            // put back in finally.
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desktop);
            try
            {
                using (var f = Open())
                {
                    var shown = Answering(() => Click(f, "createTestPatternToolStripMenuItem_Click"));

                    Assert.Equal(new[] { "Sample image files are ready for you on your desktop." }, shown);
                    // Exactly four files, compared in ordinal order.
                    Assert.Equal(new[] { "testGB.bmp", "testRB.bmp", "testRG.bmp", "testRGB.bmp" },
                        Directory.GetFiles(desktop).Select(Path.GetFileName).OrderBy(s => s, StringComparer.Ordinal));
                    using (var rg = new Bitmap(Path.Combine(desktop, "testRG.bmp")))
                    {
                        Assert.Equal(new Size(256, 256), rg.Size);
                        // At x=200, y=100 the pixel is (200, 100, 0).
                        Assert.Equal(Color.FromArgb(255, 200, 100, 0), rg.GetPixel(200, 100));
                    }

                    // Two of the generated images are packed under FROM2 with no radio button set.
                    AddFolder(f, "tnFROM2", null, Path.Combine(desktop, "testRG.bmp"), Path.Combine(desktop, "testGB.bmp"));
                    Answering(() => Click(f, "buttonMap_Click"), Path.Combine(desktop, "out.bin"));
                    string map = File.ReadAllText(Path.Combine(desktop, "out.txt"));
                    Assert.Contains("00000000h        Image:    testRG.bmp X=256 Y=256 format=Color16HS(91h)", map);
                    // testGB starts at 256*256*2 = 131072 = 20000h, right after testRG.
                    Assert.Contains("00020000h        Image:    testGB.bmp X=256 Y=256 format=Color16HS(91h)", map);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", old);
                Directory.Delete(desktop, true);
            }
        }

        [Fact]
        public void SelectTouchPackageSendsItsNumber()
        {
            using (var f = Connected())
            {
                int before = module.Log.Length;
                Click(f, "no3ToolStripMenuItem1_Click");
                Assert.True(module.WaitForLog("TouchSettingPackageSelection package=3"));
                // The package number is the last thing sent.
                Assert.Equal("TouchSettingPackageSelection package=3 data=0", LogSince(before).Last());
            }
        }

        [Fact]
        public void ChangeMemorySwitchPackageSetsSwitch63InUserSetupMode()
        {
            using (var f = Connected())
            {
                int before = module.Log.Length;
                Click(f, "package2ToolStripMenuItem_Click");
                Assert.True(module.WaitForLog("userSetupModeOut"));
                // The first six new entries are not checked; the last three set switch 63 to 2
                // inside user setup mode.
                Assert.Equal(new[] { "userSetupModeIn data=0", "memorySwSetting sw=63 val=2 data=0", "userSetupModeOut data=0" },
                    LogSince(before).Skip(6));
            }
        }

        [Fact]
        public void StoreTouchPackageStopsAtTheWithheldKeyCheck()
        {
            string bin = Path.Combine(TempDir(), "tp.bin");
            // A 1 KiB file of zero bytes.
            File.WriteAllBytes(bin, new byte[1024]);
            try
            {
                using (var f = Connected())
                {
                    int before = module.Log.Length;
                    var shown = Answering(() => Click(f, "toolStripMenuItem10_Click"), bin);
                    // The job stops with this message and sends no store header.
                    Assert.Equal(new[] { "File Open Error;" }, shown);
                    Assert.DoesNotContain(LogSince(before), l => l.StartsWith("TouchSettingPackageDataStoreHeader"));
                }
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(bin), true);
            }
        }

        [Fact]
        public void MemorySwitchesMenuOpensTheDialogOnTheWindowsPort()
        {
            using (var f = Connected())
            {
                // switch 5 set on the module beforehand: the dialog must read it back
                var gt = new GTModule("GT800X480A-C903PA", 0);
                using (var com = new CommunicationPort(module.PortName, 38400, Parity.None))
                {
                    com.Open();
                    // Switch 5 is set to 3Ah (58) over a separate connection, which is closed
                    // before the menu opens the dialog.
                    var data = gt.userSetupModeIn(out int n).Concat(gt.memorySwSetting(5, 0x3A, out n)).Concat(gt.userSetupModeOut(out n)).ToArray();
                    com.Write(data, 0, data.Length);
                }
                Assert.True(module.WaitForLog("memorySwSetting sw=5 val=58"));
                // The static reference is cleared before, so the menu finds no dialog left from
                // elsewhere, and cleared again after, so this one does not carry over.
                Form1.memorySwitchDialog = null;
                int before = module.Log.Length;
                string sw0 = null, sw5 = null;
                Answering(() => Click(f, "memorySwitchesToolStripMenuItem_Click"), null, form =>
                {
                    // The grid is read only after the read of switch 63 is logged, the last of the
                    // 64 reads asserted below.
                    if (!(form is memSw) || !module.Log.Skip(before).Any(l => l.StartsWith("memorySwDataSend sw=63"))) return false;
                    var grid = (DataGridView)form.Controls.Find("dataGridViewSw", true)[0];
                    sw0 = (string)grid.Rows[0].Cells[1].Value;
                    sw5 = (string)grid.Rows[5].Cells[1].Value;
                    form.Close();
                    return true;
                });
                Form1.memorySwitchDialog = null;

                Assert.Equal("00h", sw0);
                Assert.Equal("3Ah", sw5);
                // Switches 0 to 63 are read in order, one request each, and nothing else is sent.
                Assert.Equal(Enumerable.Range(0, 64).Select(i => "memorySwDataSend sw=" + i + " data=0"), LogSince(before));
            }
        }

        [Fact]
        public void RomEraseAsksThenWritesOneByteToEveryFrom2AndGpfromPage()
        {
            var gt = new GTModule("GT800X480A-C903PA", 0);
            using (var f = Connected())
            {
                int before = module.Log.Length;
                // The confirmation is answered with its leftmost button.
                var shown = Answering(() => Click(f, "romEraseToolStripMenuItem_Click"));

                Assert.Equal(new[] { "Erasing FROM2 & GPROM. Are you sure?", "FROM2 and GPROM are Erased." }, shown);
                // Waits for the write to the last GPFROM page, whose address is (pages - 1) * page
                // size in hex.
                Assert.True(module.WaitForLog("mem=31 address=" + ((gt.GPFROM_NumberOfPageForNormalUse - 1) * gt.GPFROM_PageSize).ToString("X") + " data=1"));
                string[] log = LogSince(before);
                // One log entry per page of both memories.
                Assert.Equal(gt.FROM2_NumberOfPageForNormalUse + gt.GPFROM_NumberOfPageForNormalUse, log.Length);
                Assert.All(log, l => Assert.StartsWith("GPMemStoreHeader", l));
                // The second entry is the second FROM2 page, at 20000h, written with one byte.
                Assert.Equal("GPMemStoreHeader mem=10 address=20000 data=1", log[1]);
            }
        }
    }
}
