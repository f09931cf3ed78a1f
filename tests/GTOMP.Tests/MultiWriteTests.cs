using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using JaltaNex;
using Xunit;

namespace GTOMP.Tests
{
    [Collection("Forms")] // one window thread at a time: under Mono, dialogs shown on parallel test threads hang the run
    public class MultiWriteTests : IClassFixture<StandInModule>
    {
        readonly StandInModule module;

        public MultiWriteTests(StandInModule module)
        {
            this.module = module;
        }

        [Fact]
        public void WritesTheFileToEveryTickedPortAndReportsEach()
        {
            // 250000 bytes of GP memory data (three 100 KiB blocks), then a cursor move
            var gt = new GTModule("GT800X480A-C903PA", 0);
            var data = gt.GPMemStoreHeader(250000, GTModule.GPMemType.GPRam, 0, out int n)
                .Concat(Enumerable.Range(0, 250000).Select(i => (byte)i)).Concat(gt.cursorSet(12, 34, out n)).ToArray();
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, data);

            var mw = new MultiWrite();
            mw.checkedListBox1.Items.Clear();
            mw.checkedListBox1.Items.Add("Quaretia Display");
            mw.checkedListBox1.Items.Add(module.PortName);
            mw.checkedListBox1.Items.Add("/dev/ttyUSB_none");
            mw.bps = 38400;
            mw.tempFileName = path;
            string result = null;
            mw.Shown += (s, e) =>
            {
                mw.checkedListBox1.SetItemChecked(1, true);
                mw.checkedListBox1.SetItemChecked(2, true);
                ((Button)mw.Controls.Find("buttonWrite", true)[0]).PerformClick();
                result = mw.Controls.Find("textBoxResult", true)[0].Text;
                mw.Close();
            };
            try
            {
                mw.ShowDialog();
                Assert.True(module.WaitForLog("cursorSet x=12 y=34"));
                Assert.Contains(module.Log, l => l.StartsWith("GPMemStoreHeader") && l.EndsWith("data=250000"));
                Assert.DoesNotContain(module.Log, l => l.StartsWith("unknown"));
                Assert.Equal(module.PortName + " : OK\r\n/dev/ttyUSB_none : Fail to open comport.\r\n", result);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
