using System;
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
    // The main window (FormPack) as Program.Main opens it. Shown but never closed: closing writes
    // config.txt and tree.bin beside the program.
    public class FormPackTests
    {
        [Fact]
        public void MainWindowHoldsTheFiveMemoryRoots()
        {
            using (var f = Open())
            {
                var roots = Get<TreeView>(f, "treeView1").Nodes.Cast<TreeNode>();
                Assert.Equal(new[] { "Image RAM", "FROM2", "GPRAM", "GPFROM", "MACRO" }, roots.Select(n => n.Text));
                Assert.Equal(new[] { 5, 5, 5, 5, 6 }, roots.Select(n => n.ImageIndex));
                Assert.Equal("GTOMP/Memory Tool", f.Text);
            }
        }

        [Fact]
        public void SelectingThePortShowsTheModulesAnswers()
        {
            // another model than the window's, so the values can only come from the module
            using (var module = new StandInModule("GT480X272C-C900"))
            using (var f = Open())
            {
                Get<ComboBox>(f, "comboBox1").Text = module.PortName;
                Call(f, "checkCommport", false);
                Assert.Equal("Display Status: B1.00 F2.00 Type=GT480X272C-C900 Resolution=480 x 272  Connected",
                    Get<ToolStripStatusLabel>(f, "toolStripStatusLabelDisplayStatus").Text);
            }
        }

        [Fact]
        public void CompileOfTwoImagesInAnImageRamFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string a = Path.Combine(dir, "a.png"), b = Path.Combine(dir, "b.png");
            using (var bmp = new Bitmap(4, 2)) bmp.Save(a, ImageFormat.Png);
            using (var bmp = new Bitmap(3, 2)) bmp.Save(b, ImageFormat.Png);
            string pack = null;
            try
            {
                using (var f = Open())
                {
                    var tree = Get<TreeView>(f, "treeView1");
                    tree.SelectedNode = tree.Nodes.Find("tnImageRAM", false)[0];
                    Call(f, "addFolderToolStripMenuItem_Click", null, EventArgs.Empty);
                    TreeNode folder = tree.SelectedNode.Nodes[0];
                    tree.SelectedNode = folder;
                    Get<RadioButton>(f, "radioButton24b").Checked = true;
                    Call(f, "addNode", folder, new[] { a, b }, false);
                    Call(f, "buttonAspectAdj_Click", null, EventArgs.Empty);   // Call Default: the model's pixel pitch

                    Assert.True((bool)Call(f, "compile", true, false, false));
                    pack = Get<string>(f, "TempSaveFileName");
                    byte[] bytes = File.ReadAllBytes(pack);
                    string map = Get<TextBox>(f, "textBoxDebug").Text;

                    // one RAM bit image record: 1F 28 66 01, address 0, size 4*2*3 + 3*2*3 = 42 bytes, then the data
                    Assert.Equal(new byte[] { 0x1F, 0x28, 0x66, 0x01, 0, 0, 0, 42, 0, 0 }, bytes.Take(10).ToArray());
                    Assert.Equal(10 + 42, bytes.Length);
                    Assert.Contains("//  from 0h to 29h    ", map);
                    Assert.Contains("00000000h    Folder\r\n", map);
                    Assert.Contains("00000000h        Image:    a.png X=4 Y=2 format=Color24(98h)", map);
                    Assert.Contains("00000018h        Image:    b.png X=3 Y=2 format=Color24(98h)", map);
                }
            }
            finally
            {
                if (pack != null)
                {
                    File.Delete(pack);
                    File.Delete(pack.Substring(0, pack.LastIndexOf(".") + 1) + "txt");
                }
                Directory.Delete(dir, true);
            }
        }
    }
}
