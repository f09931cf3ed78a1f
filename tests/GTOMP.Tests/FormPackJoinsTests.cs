using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using static GTOMP.Tests.FormPackDriver;

namespace GTOMP.Tests
{
    // FormPack jobs that issue 9 joins: settings and tree kept over close and start, the model the
    // window is started with, Collect Files and the relative node paths it writes.
    public class FormPackJoinsTests
    {
        // runs job while a timer answers any message box it shows; returns the message boxes' captions
        static List<string> AnsweringMessageBoxes(Action job)
        {
            var shown = new List<string>();
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(o => o.GetType().Name.Contains("MessageBox")).ToList())
                    {
                        shown.Add(box.Text);
                        box.Close();
                    }
                };
                timer.Start();
                job();
            }
            return shown;
        }

        [Fact]
        public void SettingsAndTreeWrittenOnCloseComeBackAtStart()
        {
            string folder = Path.GetDirectoryName(typeof(FormPack).Assembly.Location);
            string[] kept = { "config.txt", "tree.bin" };
            foreach (string k in kept)
                if (File.Exists(Path.Combine(folder, k))) File.Move(Path.Combine(folder, k), Path.Combine(folder, k + ".i9"));
            string work = Path.GetTempFileName();
            string pack = null;
            try
            {
                var f = new FormPack("English", "GT800X480A-C903PA", 0);
                f.Show();
                Application.DoEvents();
                var tree = Get<TreeView>(f, "treeView1");
                tree.SelectedNode = tree.Nodes.Find("tnImageRAM", false)[0];
                Call(f, "addFolderToolStripMenuItem_Click", null, EventArgs.Empty);
                Get<ToolStripMenuItem>(f, "japaneseToolStripMenuItem").Checked = true;
                Get<ToolStripMenuItem>(f, "englishToolStripMenuItem").Checked = false;
                Get<TextBoxEx>(f, "txtCmd").Text = "[1fh 28h 65h 01h]";
                Set(f, "saveFileName", work);
                Call(f, "buttonAspectAdj_Click", null, EventArgs.Empty);   // the pitch the package made on close needs
                Assert.Empty(AnsweringMessageBoxes(() => f.Close()));
                pack = Get<string>(f, "TempSaveFileName");
                Assert.True(File.Exists(Path.Combine(folder, "config.txt")));
                Assert.True(File.Exists(Path.Combine(folder, "tree.bin")));

                using (var g = new FormPack("English", "GT800X480A-C903PA", 0))
                {
                    g.Show();
                    Application.DoEvents();
                    Assert.True(Get<ToolStripMenuItem>(g, "japaneseToolStripMenuItem").Checked);
                    Assert.Equal("ファイル(&F)", Get<ToolStripMenuItem>(g, "fileToolStripMenuItem").Text);
                    Assert.Equal("[1fh 28h 65h 01h]", Get<TextBoxEx>(g, "txtCmd").Text.TrimEnd());
                    Assert.Equal(work, Get<string>(g, "saveFileName"));
                    TreeNode ram = Get<TreeView>(g, "treeView1").Nodes.Find("tnImageRAM", false)[0];
                    Assert.Equal(new[] { "Folder" }, ram.Nodes.Cast<TreeNode>().Select(n => n.Text));
                    Assert.Equal(1, ram.Nodes[0].ImageIndex);
                }
            }
            finally
            {
                foreach (string k in kept)
                {
                    File.Delete(Path.Combine(folder, k));
                    if (File.Exists(Path.Combine(folder, k + ".i9"))) File.Move(Path.Combine(folder, k + ".i9"), Path.Combine(folder, k));
                }
                File.Delete(work);
                if (pack != null)
                {
                    File.Delete(pack);
                    File.Delete(pack.Substring(0, pack.LastIndexOf(".") + 1) + "txt");
                }
            }
        }

        [Fact]
        public void WindowWorksWithTheModelItIsStartedWith()
        {
            using (var f = new FormPack("English", "GT480X272C-C900", 0))
            {
                Assert.Equal("GT480X272C-C900", Get<ComboBox>(f, "comboBoxModel").Text);
                Assert.Equal(480, f.GT.X);
                Assert.Equal(272, f.GT.Y);
            }
        }

        [Fact]
        public void CollectedFilesAreFoundByCompileThroughTheirRelativeNodePaths()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string source = Path.Combine(dir, "source"), work = Path.Combine(dir, "work");
            Directory.CreateDirectory(source);
            Directory.CreateDirectory(work);
            string png = Path.Combine(source, "a.png"), dat = Path.Combine(source, "m.dat");
            using (var bmp = new Bitmap(4, 2)) bmp.Save(png, ImageFormat.Png);
            File.WriteAllText(dat, "prt 41h 0x42\r\n");
            string cwd = Directory.GetCurrentDirectory();
            try
            {
                using (var f = new FormPack("English", "GT800X480A-C903PA", 0))
                {
                    f.Show();
                    Application.DoEvents();
                    var tree = Get<TreeView>(f, "treeView1");
                    tree.SelectedNode = tree.Nodes.Find("tnImageRAM", false)[0];
                    Call(f, "addFolderToolStripMenuItem_Click", null, EventArgs.Empty);
                    TreeNode folder = tree.SelectedNode.Nodes[0];
                    tree.SelectedNode = folder;
                    Get<RadioButton>(f, "radioButton24b").Checked = true;
                    Call(f, "addNode", folder, new[] { png }, false);
                    TreeNode macro = tree.Nodes.Find("tnMACRO", false)[0];
                    Call(f, "addNode", macro, new[] { dat }, false);
                    Call(f, "buttonAspectAdj_Click", null, EventArgs.Empty);

                    // Tool > Collect Files with the work folder chosen in its folder dialog
                    foreach (TreeNode tn in tree.Nodes) Call(f, "copyFileTool", tn, work);
                    Set(f, "saveFileName", Path.Combine(work, "tree.nor"));
                    Call(f, "saveTree2File");
                    Directory.Delete(source, true);

                    Assert.Equal("\\Image RAM\\Folder\\a.png", folder.Nodes[0].Name);
                    Assert.Equal("\\MACRO\\m.dat", macro.Nodes[0].Name);
                    Assert.True(File.Exists(Path.Combine(work, "Image RAM", "Folder", "a.png")));
                    Assert.Contains("1,3,UseDefalt,-1,m.dat,\\MACRO\\m.dat,0,0,", File.ReadAllLines(Path.Combine(work, "tree.nor")));

                    bool compiled = false;
                    Assert.Empty(AnsweringMessageBoxes(() => compiled = (bool)Call(f, "compile", true, false, false)));
                    Assert.True(compiled);
                    string map = Get<TextBox>(f, "textBoxDebug").Text;
                    Assert.Contains("00000000h        Image:    a.png X=4 Y=2 format=Color24(98h)", map);
                    Assert.Contains("// MACRO Data    m.dat\r\n", map);
                    Assert.Contains("//   2bytes loaded.", map);
                    byte[] bytes = File.ReadAllBytes(Get<string>(f, "TempSaveFileName"));
                    Assert.Equal(new byte[] { 0x1F, 0x28, 0x66, 0x01, 0, 0, 0, 24, 0, 0 }, bytes.Take(10).ToArray());
                    Assert.Equal(new byte[] { 0x41, 0x42 }, bytes.Skip(bytes.Length - 2).ToArray());
                }
            }
            finally
            {
                Directory.SetCurrentDirectory(cwd);
                Directory.Delete(dir, true);
            }
        }
    }
}
