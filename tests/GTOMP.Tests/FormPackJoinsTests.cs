/*
 * Checks state carried from one FormPack to the next. The first window is changed and closed,
 * which writes config.txt and tree.bin beside the program assembly. A second window built with the
 * same arguments must then show the same language, command text, save file name, added folder and
 * FROM2 start address. Any existing copies of the two files are moved aside first and put back
 * afterwards, so no earlier state is read and none is lost. A last test checks that the window
 * takes its model from its constructor argument.
 */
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
    // FormPack jobs joined at start and close: settings and tree kept over close and start, the model the
    // window is started with, Collect Files and the relative node paths it writes.
    public class FormPackJoinsTests
    {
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
                Get<TextBox>(f, "textBoxAddressFROM2").Text = "100h";
                // Gives the close a save target; any dialog the close opens is answered OK, and
                // none of them may be a message box.
                Set(f, "saveFileName", work);
                Assert.Empty(Answer(() => f.Close(), "OK"));
                // Read after the close so the file it names, and its ".txt" companion, can be
                // deleted in finally.
                pack = Get<string>(f, "TempSaveFileName");
                Assert.True(File.Exists(Path.Combine(folder, "config.txt")));
                Assert.True(File.Exists(Path.Combine(folder, "tree.bin")));

                using (var g = new FormPack("English", "GT800X480A-C903PA", 0))
                {
                    g.Show();
                    Application.DoEvents();
                    // The asserts below run only after this call, which is where the test expects
                    // the saved settings to be applied.
                    Call(g, "FormPack_Activated", null, EventArgs.Empty);   // as a window manager activates it
                    Assert.True(Get<ToolStripMenuItem>(g, "japaneseToolStripMenuItem").Checked);
                    Assert.Equal("ファイル(&F)", Get<ToolStripMenuItem>(g, "fileToolStripMenuItem").Text);
                    // TrimEnd lets the restored text carry trailing whitespace.
                    Assert.Equal("[1fh 28h 65h 01h]", Get<TextBoxEx>(g, "txtCmd").Text.TrimEnd());
                    Assert.Equal(work, Get<string>(g, "saveFileName"));
                    TreeNode ram = Get<TreeView>(g, "treeView1").Nodes.Find("tnImageRAM", false)[0];
                    Assert.Equal(new[] { "Folder" }, ram.Nodes.Cast<TreeNode>().Select(n => n.Text));
                    Assert.Equal(1, ram.Nodes[0].ImageIndex);
                    Assert.Equal("100h", Get<TextBox>(g, "textBoxAddressFROM2").Text);
                    // The "100h" typed earlier comes back both as text and as 0x100 in the FROM2
                    // root's Folder tag.
                    Assert.Equal(0x100, ((Folder)Get<TreeView>(g, "treeView1").Nodes.Find("tnFROM2", false)[0].Tag).startAddress);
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
                    // The companion's name replaces everything after the last dot with "txt"; for
                    // example "a.tmp" becomes "a.txt", since the +1 keeps the dot.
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
                // X and Y follow the model passed in, not a default.
                Assert.Equal(480, f.GT.X);
                Assert.Equal(272, f.GT.Y);
            }
        }
    }
}
