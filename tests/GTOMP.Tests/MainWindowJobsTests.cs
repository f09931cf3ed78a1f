/*
 * Runs the main window's jobs end to end through its private handlers, reached with
 * FormPackDriver, and uses a module object on a serial port where a job talks to hardware. xUnit
 * builds a new instance for each test, so every test gets its own temp folder; Dispose deletes it
 * and restores the working directory. The helpers at the end supply the shared pieces: gradient
 * PNG images, an Image RAM folder node holding them, a text dump of every node for comparing
 * trees, a label edit driven through the tree's private edit box, and message pumps that let
 * background preview work finish on this thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using JaltaNex;
using QuaretiaUSBCOM;
using Xunit;
using static GTOMP.Tests.FormPackDriver;

namespace GTOMP.Tests
{
    // The jobs of the main window (FormPack) as Program.Main opens it, each run through its handlers;
    // the dialogs they open are answered as a user would.
    public class MainWindowJobsTests : IDisposable
    {
        /// <summary>
        /// A random name per instance keeps tests from sharing files.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly string cwd = Directory.GetCurrentDirectory();

        public MainWindowJobsTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(cwd);   // Open and Save move it to the tree's folder
            Directory.Delete(dir, true);
        }

        [Fact]
        public void PortListShowsTheModuleWhichConnectsAndASilentPortDoesNot()
        {
            // Takes the first /dev/ttyACM50 to 99 path that does not exist as the link name, so
            // the link cannot clash with a real device.
            string silent = Enumerable.Range(50, 50).Select(n => "/dev/ttyACM" + n).First(p => !File.Exists(p));
            using (var module = new StandInModule("GT480X272C-C900"))
            using (var socat = Process.Start(new ProcessStartInfo("socat", $"pty,link={silent},raw,echo=0 pty,raw,echo=0") { UseShellExecute = false }))
            using (var f = Open())
            {
                try
                {
                    while (!File.Exists(silent)) System.Threading.Thread.Sleep(20);
                    var port = Get<ComboBox>(f, "comboBox1");
                    var status = Get<ToolStripStatusLabel>(f, "toolStripStatusLabelDisplayStatus");
                    // The DropDown handler refills the list; the module's port and the silent link
                    // must both be in it.
                    Call(f, "comboBox1_DropDown", null, EventArgs.Empty);
                    Assert.Contains(module.PortName, port.Items.Cast<string>());
                    Assert.Contains(silent, port.Items.Cast<string>());

                    // Selecting the item is what connects; no message box may appear, and the
                    // status line then shows what the module reported.
                    Assert.Empty(Answer(() => port.SelectedItem = module.PortName));
                    Assert.Equal("Display Status: B1.00 F2.00 Type=GT480X272C-C900 Resolution=480 x 272  Connected", status.Text);

                    // The silent port gets the not-responding box, answered OK, and the status
                    // line reports the failure.
                    Assert.Equal(new[] { "GT module is not responding.\r\nPlease try again." }, Answer(() => port.SelectedItem = silent, "OK"));
                    Assert.Equal("Display connection fail.", status.Text);
                }
                finally { socat.Kill(); File.Delete(silent); }   // killed, socat leaves its link behind
            }
        }

        [Fact]
        public void TreeTakesFoldersAndFilesDeletesAndRenames()
        {
            // Files of four kinds; the asserts below show their icons: 1 for a folder, 2 for an
            // image, 3 for a text or macro file, 4 for a font.
            string a = Image("a.png", 4, 2), b = Image("b.png", 3, 2);
            string doc = Path.Combine(dir, "doc.txt"), font = Path.Combine(dir, "font.ttf"), macro = Path.Combine(dir, "macro.bin");
            File.WriteAllText(doc, "Hello\r\n");
            File.WriteAllBytes(font, new byte[16]);
            File.WriteAllBytes(macro, new byte[] { 0x1F, 0x28, 0x70, 0x01, 0x00 });
            using (var f = Open())
            {
                var tree = Get<TreeView>(f, "treeView1");
                TreeNode folder = Folder(f);
                Assert.Equal(new object[] { "Folder", 1 }, new object[] { folder.Text, folder.ImageIndex });

                Assert.Empty(Answer(() => Click(f, "addFilesToolStripMenuItem_Click"), a + "|Open"));
                // With a file node selected, Add Files adds to that file's folder, so doc.txt goes
                // next to a.png.
                tree.SelectedNode = folder.Nodes[0];   // adds to the folder of a selected file
                Assert.Empty(Answer(() => Click(f, "addFilesToolStripMenuItem_Click"), doc + "|Open"));
                // addNode takes the parent node and the paths directly, with no file dialog.
                Call(f, "addNode", folder, new[] { b }, false);
                TreeNode from2 = tree.Nodes.Find("tnFROM2", false)[0], macros = tree.Nodes.Find("tnMACRO", false)[0];
                Call(f, "addNode", from2, new[] { font }, false);
                Call(f, "addNode", macros, new[] { macro }, false);
                Assert.Equal(new[] { "a.png:2", "doc.txt:3", "b.png:2" }, folder.Nodes.Cast<TreeNode>().Select(n => n.Text + ":" + n.ImageIndex));
                // Name holds the full path and Text only the file name.
                Assert.Equal(new[] { a, doc, b }, folder.Nodes.Cast<TreeNode>().Select(n => n.Name));
                Assert.Equal("font.ttf:4", from2.LastNode.Text + ":" + from2.LastNode.ImageIndex);
                Assert.Equal("macro.bin:3", macros.LastNode.Text + ":" + macros.LastNode.ImageIndex);

                // a folder dropped on FROM2 keeps its fonts
                string fonts = Directory.CreateDirectory(Path.Combine(dir, "fonts")).FullName;
                File.Copy(font, Path.Combine(fonts, "f.ttf"));
                // The dropped folder asks one question, answered OK, and becomes a node under
                // FROM2 whose first child is the font.
                Assert.Empty(Answer(() => Call(f, "addNode", from2, new[] { fonts }, false), "OK"));
                Assert.Equal("fonts/f.ttf", from2.LastNode.Text + "/" + from2.LastNode.FirstNode?.Text);

                // a font outside FROM2 is refused
                Assert.Equal(new[] { "Font file can be added to FROM2 only:" + font }, Answer(() => Call(f, "addNode", folder, new[] { font }, false), "OK"));
                // The refused font adds nothing, so the folder still holds three nodes.
                Assert.Equal(3, folder.Nodes.Count);

                tree.SelectedNode = folder.Nodes[1];
                // Delete asks for confirmation, naming the node, before removing it.
                Assert.Equal(new[] { "Deleting doc.txt. Are you sure?" }, Answer(() => Click(f, "deleteNodeToolStripMenuItem_Click"), "OK"));
                Assert.Equal(new[] { "a.png", "b.png" }, folder.Nodes.Cast<TreeNode>().Select(n => n.Text));

                tree.SelectedNode = folder;
                Call(f, "updatePreview");
                Assert.Empty(Rename(tree, folder, "Screen1"));
                Assert.Equal("Screen1", folder.Text);
                foreach (string bad in new[] { "Screen,1", "Screen[1", "Screen]1" })
                {
                    // Each of ",", "[" and "]" gets the same message; EndEdit(true) then cancels
                    // the edit, and the label stays "Screen1".
                    Assert.Equal(new[] { "Invalid tree node label.\nThe invalid characters are: ','[', ']'" }, Rename(tree, folder, bad, "OK"));
                    folder.EndEdit(true);
                    Assert.Equal("Screen1", folder.Text);
                }
            }
        }

        [Fact]
        public void TreeSavedAsNorFileComesBackTheSameAfterNewAndOpen()
        {
            string a = Image("a.png", 4, 2), b = Image("b.png", 3, 2), doc = Path.Combine(dir, "doc.txt");
            File.WriteAllText(doc, "Hello\r\n");
            string nor = Path.Combine(dir, "work.nor");
            using (var f = Open())
            {
                var tree = Get<TreeView>(f, "treeView1");
                TreeNode folder = Folder(f, a, b);
                ((Folder)folder.Tag).startAddress = 0x100;
                // The start address 0x100 and the 12-bit format give the saved folder line values
                // other than the defaults: Color12Bit and 256.
                Get<RadioButton>(f, "radioButton12b").Checked = true;
                Call(f, "addNode", tree.Nodes.Find("tnFROM2", false)[0], new[] { doc }, false);
                // A snapshot of every node, compared after New and Open.
                string[] before = Describe(tree);

                Answer(() => Click(f, "saveToolStripMenuItem_Click"), nor + "|Save");
                string[] lines = File.ReadAllLines(nor);
                Assert.Equal("Ver0876", lines[0]);
                // Each node line has the same fields as Describe, in the same order, plus a
                // trailing comma. The image a.png keeps format UseDefalt and start -1.
                Assert.Contains("1,1,Color12Bit,256,Folder,Folder,0,0,", lines);
                Assert.Contains("2,2,UseDefalt,-1,a.png," + a + ",0,0,", lines);

                // New asks for confirmation and then leaves the Image RAM root empty.
                Assert.Equal(new[] { "Renewing your tree. Are you sure?" }, Answer(() => Click(f, "newToolStripMenuItem_Click"), "OK"));
                Assert.Empty(tree.Nodes.Find("tnImageRAM", false)[0].Nodes);

                Answer(() => Click(f, "openToolStripMenuItem_Click"), nor + "|Open");
                // Open rebuilds every node with the same level, icon, format, address, texts and
                // size.
                Assert.Equal(before, Describe(tree));

                File.WriteAllText(nor, "");
                // The file is emptied first, so matching lines prove that Save rewrote the opened
                // file without asking for a path.
                Click(f, "saveTreeToolStripMenuItem_Click");   // Save: to the file opened
                Assert.Equal(lines, File.ReadAllLines(nor));
            }
        }

        [Fact]
        public void TreeNodeMovesByDragAndDrop()
        {
            using (var f = Open())
            {
                var tree = Get<TreeView>(f, "treeView1");
                TreeNode one = Folder(f, Image("a.png", 4, 2), Image("b.png", 3, 2)), two = Folder(f);
                tree.ExpandAll();
                TreeNode a = one.Nodes[0];
                Rectangle r = two.Bounds;
                // DragEventArgs carries screen coordinates, so the centre of the target folder's
                // row is converted from tree coordinates.
                Point at = tree.PointToScreen(new Point(r.X + r.Width / 2, r.Y + r.Height / 2));
                // The data object wraps the dragged node itself, with Move as the effect.
                Call(f, "treeView1_DragDrop", tree, new DragEventArgs(new DataObject(a), 0, at.X, at.Y, DragDropEffects.All, DragDropEffects.Move));
                Assert.Equal(new[] { "b.png" }, one.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal(new[] { "a.png" }, two.Nodes.Cast<TreeNode>().Select(n => n.Text));
                // The moved node keeps its Name, the file path, and is not rebuilt from its text.
                Assert.Equal(a.Name, two.Nodes[0].Name);
            }
        }

        [Fact]
        public void CollectFilesCopiesTheTreeIntoAWorkFolderWherePreviewFindsThem()
        {
            string source = Path.Combine(dir, "source"), work = Path.Combine(dir, "work");
            Directory.CreateDirectory(source);
            Directory.CreateDirectory(work);
            // The images are in a source subfolder; b is 6 wide so the preview size shows that b
            // was found.
            string a = Image(Path.Combine("source", "a.png"), 4, 2), b = Image(Path.Combine("source", "b.png"), 6, 2);
            using (var f = Open())
            {
                var tree = Get<TreeView>(f, "treeView1");
                TreeNode folder = Folder(f, a, b);
                string dat = Path.Combine(source, "m.dat");
                File.WriteAllText(dat, "prt 41h 0x42\r\n");
                TreeNode macro = tree.Nodes.Find("tnMACRO", false)[0];
                Call(f, "addNode", macro, new[] { dat }, false);
                // Collect Files asks for a folder, answered with the work folder and OK.
                Answer(() => Click(f, "copyFilesToWorkFolderToolStripMenuItem_Click"), work + "|OK");
                // With the source gone, the preview and compile below can only use the copies.
                Directory.Delete(source, true);

                // The tree is saved as tree.nor in the work folder, and later saves go there.
                Assert.Equal(Path.Combine(work, "tree.nor"), Get<string>(f, "saveFileName"));
                // Copies are placed under the root's text and then the folder's text.
                Assert.True(File.Exists(Path.Combine(work, "Image RAM", "Folder", "a.png")));
                Assert.True(File.Exists(Path.Combine(work, "Image RAM", "Folder", "b.png")));
                // The saved path is relative to the work folder, with backslashes, so the
                // collected folder can be moved as a whole.
                Assert.Contains("2,2,UseDefalt,-1,b.png,\\Image RAM\\Folder\\b.png,0,0,", File.ReadAllLines(Path.Combine(work, "tree.nor")));

                tree.SelectedNode = folder.Nodes[1];
                Call(f, "updatePreview");
                // The preview is built in the background; pumping for 300 ms lets it finish before
                // the info box is read.
                Pump(300);
                Assert.StartsWith("Original Image Size\r\n6 x 2\r\n", Get<TextBox>(f, "textBoxImageInfo").Text);

                // and compile finds them through their relative node paths
                Assert.Equal("\\MACRO\\m.dat", macro.Nodes[0].Name);
                bool compiled = false;
                // compile must show no message box and return true; its map in textBoxDebug lists
                // the image's size and how many macro bytes were loaded.
                Assert.Empty(Answer(() => compiled = (bool)Call(f, "compile", true, false, false)));
                Assert.True(compiled);
                string map = Get<TextBox>(f, "textBoxDebug").Text;
                Assert.Contains("Image:    b.png X=6 Y=2", map);
                Assert.Contains("// MACRO Data    m.dat\r\n//   2bytes loaded.", map);
            }
        }

        [Fact]
        public void FolderSettingsSetFormatSizeAndStartAddressesRefusingABadOne()
        {
            using (var f = Open())
            {
                var tree = Get<TreeView>(f, "treeView1");
                TreeNode folder = Folder(f, Image("a.png", 4, 2));
                var format = (Folder)folder.Tag;
                Get<RadioButton>(f, "radioButton12b").Checked = true;
                // The format comes from the radio button together with the dither box: 12-bit with
                // dither gives Color12BitDither, and switching to 16bf keeps dither and gives
                // Color16HSDither.
                Assert.Equal(GTModule.imageFormat.Color12Bit, format.imageFormat);
                Get<CheckBox>(f, "checkBoxDither").Checked = true;
                Assert.Equal(GTModule.imageFormat.Color12BitDither, format.imageFormat);
                Get<RadioButton>(f, "radioButton16bf").Checked = true;
                Assert.Equal(GTModule.imageFormat.Color16HSDither, format.imageFormat);
                Assert.True(Get<Panel>(f, "panelOrientation").Enabled);   // R0 .. R270 with 16 bit HS only
                Get<RadioButton>(f, "radioButton24b").Checked = true;
                Assert.Equal(GTModule.imageFormat.Color24, format.imageFormat);
                // 24-bit disables both the orientation panel and the dither box.
                Assert.False(Get<Panel>(f, "panelOrientation").Enabled);
                Assert.False(Get<CheckBox>(f, "checkBoxDither").Enabled);

                var size = Get<TextBox>(f, "textBoxResolution");
                size.Text = "32x16";
                // The Leave handler parses "32x16" into width and height and writes it back as "32
                // x 16".
                Call(f, "textBoxResolution_Leave", null, EventArgs.Empty);
                Assert.Equal(new[] { 32, 16 }, new[] { format.width, format.height });
                Assert.Equal("32 x 16", size.Text);

                var start = Get<TextBox>(f, "textBoxFolderStartAdd");
                start.Text = "0x200";
                Call(f, "textBoxFolderStartAdd_Leave", null, EventArgs.Empty);
                Assert.Equal(0x200, format.startAddress);
                start.Text = "20G";
                // "20G" does not parse, so the address stays 0x200; no message box appears, or the
                // test would block here.
                Call(f, "textBoxFolderStartAdd_Leave", null, EventArgs.Empty);
                Assert.Equal(0x200, format.startAddress);

                // Each pair is the address-box name suffix and the root node it sets. The boxes
                // act on every text change, with no Leave: "1000h" gives 0x1000, and "10x0" leaves
                // that value.
                var roots = new[] { "ImageRam:tnImageRAM", "FROM2:tnFROM2", "GPRAM:tnGPRAM", "GPROM:tnGPFROM" };
                foreach (string root in roots)
                {
                    var box = Get<TextBox>(f, "textBoxAddress" + root.Split(':')[0]);
                    var rootFolder = (Folder)tree.Nodes.Find(root.Split(':')[1], false)[0].Tag;
                    box.Text = "1000h";
                    Assert.Equal(0x1000, rootFolder.startAddress);
                    box.Text = "10x0";
                    Assert.Equal(0x1000, rootFolder.startAddress);
                }

                var compensate = Get<ComboBox>(f, "comboBoxCompensate");
                compensate.SelectedIndex = 0;
                // Choosing an index records it as the previous selection.
                Assert.Equal(0, Get<int>(f, "oldComboBoxCompensateSelectedIndex"));
            }
        }

        [Fact]
        public void PreviewConvertsToTheFolderFormatAndSendsStripsToTheModuleUntilAbort()
        {
            using (var module = new StandInModule())
            using (var f = Open())
            {
                var tree = Get<TreeView>(f, "treeView1");
                // A small 20 x 10 image and one the size of the screen.
                TreeNode folder = Folder(f, Image("a.png", 20, 10), Image("big.png", 800, 480));
                Get<RadioButton>(f, "radioButton1b").Checked = true;
                Get<CheckBox>(f, "checkBoxDither").Checked = true;

                // on the PC: black and white only, framed to the module's 800 x 480
                tree.SelectedNode = folder.Nodes[0];
                // On the PC the preview is drawn at the module's 800 x 480, and the 20 x 10 corner
                // may hold only black and white after 1-bit dithering.
                Call(f, "updatePreview");
                Pump(300);
                var shown = (Bitmap)Get<PictureBox>(f, "pictureBoxPreview").Image;
                Assert.Equal(new Size(800, 480), shown.Size);
                var colours = Enumerable.Range(0, 20).SelectMany(x => Enumerable.Range(0, 10).Select(y => shown.GetPixel(x, y).ToArgb())).Distinct().ToArray();
                Assert.Subset(new HashSet<int> { Color.Black.ToArgb(), Color.White.ToArgb() }, new HashSet<int>(colours));
                Assert.Contains("Compensated Size\r\n20 x 10", Get<TextBox>(f, "textBoxImageInfo").Text);

                // on GT: 8-pixel strips of 16-bit pixels, then the cursor home
                Get<ComboBox>(f, "comboBox1").Text = module.PortName;
                Get<CheckBox>(f, "checkBoxOnModule").Checked = true;
                Call(f, "updatePreview");
                // Waits for the last, 4-wide strip, then pumps so the closing cursorSet arrives
                // too.
                Assert.True(Until(() => module.Log.Any(l => l.StartsWith("RealtimeBitImageDsiplay w=4"))));
                Pump(200);
                // 20 pixels wide is sent as strips of 8, 8 and 4 at x = 0, 8 and 16. At 2 bytes
                // per pixel these carry 8 × 10 × 2 = 160 and 4 × 10 × 2 = 80 bytes, and each strip
                // is preceded by a cursorSet.
                Assert.Equal(new[] { "ClearScreen data=0", "cursorSet x=0 y=0 data=0", "RealtimeBitImageDsiplay w=8 h=10 fmt=90 data=160",
                                     "cursorSet x=8 y=0 data=0", "RealtimeBitImageDsiplay w=8 h=10 fmt=90 data=160",
                                     "cursorSet x=16 y=0 data=0", "RealtimeBitImageDsiplay w=4 h=10 fmt=90 data=80", "cursorSet x=0 y=0 data=0" },
                             module.Log.SkipWhile(l => !l.StartsWith("ClearScreen")));

                // Abort while the big image goes out: the strips stop short of its 100
                tree.SelectedNode = folder.Nodes[1];
                // 800 wide gives 100 strips of 8 × 480 × 2 = 7680 bytes; waiting for three makes
                // the abort land mid-send.
                Call(f, "updatePreview");
                Until(() => module.Log.Count(l => l.Contains("w=8 h=480")) >= 3);
                Assert.True(Get<Button>(f, "buttonAbort").Visible);
                Click(f, "buttonAbort_Click");
                Assert.True(Until(() => !Get<Button>(f, "buttonAbort").Visible && module.Log.Last().StartsWith("cursorSet")));
                // Between 3 and 99 full strips went out, so the send stopped short of 100, and the
                // cursor was sent home.
                Assert.InRange(module.Log.Count(l => l.Contains("w=8 h=480 fmt=90 data=7680")), 3, 99);
                Assert.Equal("cursorSet x=0 y=0 data=0", module.Log.Last());

                // another picture chosen while the big one goes out is sent whole, and the port closed
                Call(f, "updatePreview");
                // While the big image is going out, choosing the small one must send it whole
                // after the log point taken, and the port must end up disposed.
                Until(() => module.Log.Count(l => l.Contains("w=8 h=480")) >= 3);
                int before = module.Log.Length;
                tree.SelectedNode = folder.Nodes[0];
                Call(f, "updatePreview");
                Assert.True(Until(() => module.Log.Skip(before).Any(l => l.StartsWith("RealtimeBitImageDsiplay w=4 h=10"))));
                Assert.True(Until(() => PreviewCom.disposed));

                // the fast conversion gives the preview's picture
                string c = Image("c.png", 6, 4);
                // The test reads each result from element 0 of its argument array, where Invoke
                // leaves a by-reference argument's new value, or the same bitmap changed in place.
                var slow = new object[] { new Bitmap(c), 1f, 2, GTModule.imageFormat.Monochrome, 0, 0 };
                var fast = new object[] { new Bitmap(c), 1f, 2, GTModule.imageFormat.Monochrome, 0, 0 };
                Call(f, "bmpConvert", slow);
                Call(f, "bmpConvertFast", fast);
                Assert.Equal(Pixels((Bitmap)slow[0]), Pixels((Bitmap)fast[0]));

                // a pitch that is no number is told, and no module preview is left waiting
                var pitchX = Get<TextBox>(f, "textBoxPitchX");
                // The pitch is restored afterwards so the window is left as it was.
                string pitch = pitchX.Text;
                pitchX.Text = "x";
                tree.SelectedNode = folder.Nodes[1];
                Assert.Equal(new[] { "Input string was not in a correct format." }, Answer(() => Call(f, "updatePreview"), "OK"));
                Assert.False(Get<Button>(f, "buttonAbort").Visible);
                pitchX.Text = pitch;
            }
        }

        [Fact]
        public void ClearScreenAndMoveCursorReachTheModuleAndAnXBeyondTheScreenIsRefused()
        {
            using (var module = new StandInModule())
            using (var f = Open())
            {
                Get<ComboBox>(f, "comboBox1").Text = module.PortName;
                Click(f, "buttonClearScreen_Click");
                Assert.True(module.WaitForLog("ClearScreen"));

                // a port that no longer opens is told, and the command buttons come back
                var gone = new StandInModule();
                Get<ComboBox>(f, "comboBox1").Text = gone.PortName;
                PreviewCom.Dispose();
                gone.Dispose();
                Assert.Equal(new[] { "Fail to open communication port." }, Answer(() => Click(f, "buttonClearScreen_Click"), "OK"));
                // After the failure the Clear Screen button is enabled again.
                Assert.True(Get<Button>(f, "buttonClearScreen").Enabled);
                Get<ComboBox>(f, "comboBox1").Text = module.PortName;

                // "0x10" is read as hex 16, and "20" as decimal.
                Get<TextBox>(f, "textBoxCursorX").Text = "0x10";
                Get<TextBox>(f, "textBoxCursorY").Text = "20";
                Assert.Empty(Answer(() => Click(f, "buttonMoveCursor_Click")));
                Assert.True(module.WaitForLog("cursorSet x=16 y=20"));

                Get<TextBox>(f, "textBoxCursorX").Text = "900";
                // 900 is beyond the 800-pixel width; after the message, the last log entry is
                // still the earlier cursorSet, so nothing was sent.
                Assert.Equal(new[] { "X is too large." }, Answer(() => Click(f, "buttonMoveCursor_Click"), "OK"));
                Pump(200);
                Assert.Equal("cursorSet x=16 y=20 data=0", module.Log.Last());
            }
        }

        [Fact]
        public void LanguageMenuSwitchesTheTextsBothWays()
        {
            using (var f = Open())
            {
                var japanese = Get<ToolStripMenuItem>(f, "japaneseToolStripMenuItem");
                var english = Get<ToolStripMenuItem>(f, "englishToolStripMenuItem");
                // Choosing Japanese unchecks English and swaps menu texts and message strings;
                // English below reverses all of them.
                japanese.PerformClick();
                Assert.False(english.Checked);
                Assert.Equal("ファイル(&F)", Get<ToolStripMenuItem>(f, "fileToolStripMenuItem").Text);
                Assert.Equal("メモリツールを終了", Get<ToolStripMenuItem>(f, "toolStripMenuItem2").Text);
                Assert.Equal("Tool が見つかりません。", Get<string>(f, "ToolCannotBeFound"));

                english.PerformClick();
                Assert.False(japanese.Checked);
                Assert.Equal("&File", Get<ToolStripMenuItem>(f, "fileToolStripMenuItem").Text);
                Assert.Equal("E&xit Memory Tool", Get<ToolStripMenuItem>(f, "toolStripMenuItem2").Text);
                Assert.Equal("Tool not found.", Get<string>(f, "ToolCannotBeFound"));
            }
        }

        [Fact]
        public void AboutShowsTheVersion()
        {
            using (var f = Open())
            {
                // The expected text is built from the assembly's file version, so it follows any
                // version bump.
                string version = FileVersionInfo.GetVersionInfo(typeof(FormPack).Assembly.Location).FileVersion;
                Assert.Equal(new[] { "Version:" + version + "\r\n\r\n   QUARETIA GALRIVAN CORP." }, Answer(() => Click(f, "aboutToolStripMenuItem_Click"), "OK"));
            }
        }

        [Fact]
        public void ResetVcomUsbMappingEndsInItsToolNotFoundMessage()
        {
            // The handler ends in the tool-not-found message box, answered OK.
            using (var f = Open())
                Assert.Equal(new[] { "Tool not found." }, Answer(() => Click(f, "resetVCOMUSBMappingToolStripMenuItem_Click"), "OK"));
        }

        // a label edit as the user types it: the tree's edit box gets the label, then Enter
        static List<string> Rename(TreeView tree, TreeNode node, string label, params string[] answers)
        {
            // BeginEdit creates the tree's private edit box. EndEdit(false) commits instead of
            // cancelling, so the window's label check runs and any message box it shows gets the
            // given answers.
            return Answer(() =>
            {
                node.BeginEdit();
                ((TextBox)typeof(TreeView).GetField("edit_text_box", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tree)).Text = label;
                node.EndEdit(false);
            }, answers);
        }

        // every node: level, icon, format, start address, text, file, size
        static string[] Describe(TreeView tree)
        {
            var all = new List<string>();
            // walk is declared null first so the lambda can call itself.
            Action<TreeNodeCollection> walk = null;
            walk = nodes =>
            {
                foreach (TreeNode n in nodes)
                {
                    var d = (Folder)n.Tag;
                    // Parents come before their children; every node's Tag must be a Folder, or
                    // the cast throws.
                    all.Add($"{n.Level},{n.ImageIndex},{d.imageFormat},{d.startAddress},{n.Text},{n.Name},{d.width},{d.height}");
                    walk(n.Nodes);
                }
            };
            walk(tree.Nodes);
            return all.ToArray();
        }

        /// <summary>
        /// The window keeps its preview port in a private static field, read here without an
        /// instance.
        /// </summary>
        static CommunicationPort PreviewCom => (CommunicationPort)typeof(FormPack).GetField("previewCom", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);

        static int[] Pixels(Bitmap b)
        {
            // Row-major order: index i gives x = i % width and y = i / width; with width 6, i = 7
            // is pixel (1, 1).
            return Enumerable.Range(0, b.Width * b.Height).Select(i => b.GetPixel(i % b.Width, i / b.Width).ToArgb()).ToArray();
        }

        static void Pump(int ms)
        {
            var sw = Stopwatch.StartNew();
            // DoEvents every 10 ms runs timers and work that background threads post to this
            // thread.
            while (sw.ElapsedMilliseconds < ms) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
        }

        // pumps the window's events until cond holds (at most 5 s)
        static bool Until(Func<bool> cond)
        {
            var sw = Stopwatch.StartNew();
            while (!cond())
            {
                // Returns false after 5 s instead of throwing; callers wrap it in Assert.True
                // where the wait must succeed.
                if (sw.ElapsedMilliseconds > 5000) return false;
                Pump(5);
            }
            return true;
        }

        string Image(string name, int w, int h)
        {
            string path = Path.Combine(dir, name);
            using (var bmp = new Bitmap(w, h))
            {
                for (int x = 0; x < w; x++)
                    for (int y = 0; y < h; y++) bmp.SetPixel(x, y, Color.FromArgb(255 * x / w, 80, 255 * y / h));
                bmp.Save(path, ImageFormat.Png);
            }
            return path;
        }

        // an Image RAM folder holding the images, selected
        static TreeNode Folder(FormPack f, params string[] files)
        {
            var tree = Get<TreeView>(f, "treeView1");
            tree.SelectedNode = tree.Nodes.Find("tnImageRAM", false)[0];
            Click(f, "addFolderToolStripMenuItem_Click");
            // Add Folder appends to the selected root and leaves it selected, so the new folder is
            // its last child.
            TreeNode folder = tree.SelectedNode.Nodes[tree.SelectedNode.Nodes.Count - 1];
            tree.SelectedNode = folder;
            Call(f, "updatePreview");
            if (files.Length > 0) Call(f, "addNode", folder, files, false);
            return folder;
        }
    }
}
