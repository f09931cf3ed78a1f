using System.Linq;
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
                // Memory roots use icon 5, and MACRO alone uses icon 6.
                Assert.Equal(new[] { "Image RAM", "FROM2", "GPRAM", "GPFROM", "MACRO" }, roots.Select(n => n.Text));
                Assert.Equal(new[] { 5, 5, 5, 5, 6 }, roots.Select(n => n.ImageIndex));
                Assert.Equal("GTOMP/Memory Tool", f.Text);
            }
        }
    }
}
