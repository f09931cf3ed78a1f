using System;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using JaltaNex;
using QuaretiaUSBCOM;
using Xunit;

namespace GTOMP.Tests
{
    public class MemSwTests : IClassFixture<StandInModule>
    {
        readonly StandInModule module;
        /// <summary>
        /// Builds expected command bytes for the same model string the dialog gets; each encoder
        /// also reports a length through an out parameter, which these tests ignore.
        /// </summary>
        readonly GTModule gt = new GTModule("GT800X480A-C903PA", 0);

        public MemSwTests(StandInModule module)
        {
            this.module = module;
        }

        /// <summary>
        /// Searches nested containers too; if no control has the name, indexing the empty result
        /// throws and fails the test at once.
        /// </summary>
        static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        void setOnModule(int sw, int val)
        {
            // The port is disposed at the end of the using block, so it is released before the
            // test goes on to open the dialog.
            using (var com = new CommunicationPort(module.PortName, 38400, Parity.None))
            {
                com.Open();
                // All three commands go in one write: enter setup mode, set the switch, leave
                // setup mode, the same wrapping the write test expects from the dialog.
                var data = gt.userSetupModeIn(out int n).Concat(gt.memorySwSetting(sw, val, out n)).Concat(gt.userSetupModeOut(out n)).ToArray();
                com.Write(data, 0, data.Length);
            }
            Assert.True(module.WaitForLog("memorySwSetting sw=" + sw + " val=" + val));
        }

        [Fact]
        public void WriteSendsOnlyTheChangedSwitchesInUserSetupMode()
        {
            // Switch 9 now holds 11h on the module, so writing 11h into row 9 below is no change
            // and must not be sent.
            setOnModule(9, 0x11);
            var dlg = new memSw(false, "GT800X480A-C903PA", module.PortName, 38400, true, 0);
            int before = 0;
            dlg.Shown += (s, e) =>
            {
                var grid = Find<DataGridView>(dlg, "dataGridViewSw");
                grid.Rows[9].Cells[1].Value = "11h";
                // A lowercase value without the h suffix is still read as hex: 7f shows up as 127
                // in the log.
                grid.Rows[12].Cells[1].Value = "7f";
                // Taken after the edits and just before Write, so only what Write sends is
                // compared.
                before = module.Log.Length;
                Find<Button>(dlg, "buttonWrite").PerformClick();
                // Closing from inside Shown ends the modal loop right after the click; the log is
                // then awaited, not read at once.
                dlg.Close();
            };
            dlg.ShowDialog(false);
            Assert.True(module.WaitForLog("userSetupModeOut"));
            Assert.True(module.WaitForLog("memorySwSetting sw=12 val=127"));
            // Exact match: setup mode in, switch 12 alone, setup mode out, with no entry for row
            // 9.
            var written = module.Log.Skip(before).ToArray();
            Assert.Equal(new[] { "userSetupModeIn data=0", "memorySwSetting sw=12 val=127 data=0", "userSetupModeOut data=0" }, written);
        }

        [Fact]
        public void SaveFileWritesTheSettingsToABinAndAsksForRetry()
        {
            string path = Path.Combine(Path.GetTempPath(), "memsw_" + Guid.NewGuid().ToString("N") + ".bin");
            var dlg = new memSw(true, "GT800X480A-C903PA", "", 38400, false, 0);
            // A WinForms timer ticks on the UI thread, so it keeps firing while the Save As dialog
            // runs its own modal loop.
            var answer = new Timer { Interval = 300 };
            answer.Tick += (s, e) =>
            {
                // the Save As dialog: type the name, press Save
                var fd = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Save As");
                if (fd == null) return;
                // Stopped before answering so a later tick cannot fill in the same dialog again.
                answer.Stop();
                // The file name goes into the only combo box that is not limited to its list.
                fd.Controls.OfType<ComboBox>().First(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = path;
                fd.Controls.OfType<Button>().First(b => b.Text == "Save").PerformClick();
            };
            dlg.Shown += (s, e) =>
            {
                var grid = Find<DataGridView>(dlg, "dataGridViewSw");
                // 01h is 1 and FF is 255; these are the values the expected bytes below carry for
                // switches 2 and 40.
                grid.Rows[2].Cells[1].Value = "01h";
                grid.Rows[40].Cells[1].Value = "FF";
                answer.Start();
                Find<Button>(dlg, "buttonSave").PerformClick();
            };
            try
            {
                // The dialog ends with Retry after the save and exposes the chosen name to the
                // caller.
                Assert.Equal(DialogResult.Retry, dlg.ShowDialog(true));
                Assert.Equal(path, dlg.saveFileName);
                // The file holds what a port write would carry: setup mode in, one setting per
                // edited row in row order, setup mode out.
                var expected = gt.userSetupModeIn(out int n).Concat(gt.memorySwSetting(2, 1, out n))
                    .Concat(gt.memorySwSetting(40, 0xFF, out n)).Concat(gt.userSetupModeOut(out n));
                Assert.Equal(expected, File.ReadAllBytes(path));
            }
            finally
            {
                // Deleting a path that was never created raises no error, so cleanup works even if
                // the save did not happen.
                answer.Dispose();
                File.Delete(path);
            }
        }

        [Fact]
        public void SaveFileThatCannotBeWrittenNamesNoFileToTheCaller()
        {
            string path = Path.Combine(Path.GetTempPath(), "memsw_" + Guid.NewGuid().ToString("N") + ".bin");
            var dlg = new memSw(true, "GT800X480A-C903PA", "", 38400, false, 0);
            // Remembers the Save As form already filled, since it can still be open and visible on
            // later ticks while the replace question is up.
            Form saveAs = null;
            var answer = new Timer { Interval = 300 };
            answer.Tick += (s, e) =>
            {
                // the Save As dialog: type the name, press Save; asked whether to replace the file: OK
                var forms = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToArray();
                // The replace question is checked first; pressing OK on it makes the dialog try to
                // write the locked file.
                var ask = forms.FirstOrDefault(f => f.Text == "Save");
                if (ask != null) { answer.Stop(); ask.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick(); return; }
                var fd = forms.FirstOrDefault(f => f.Text == "Save As");
                if (fd == null || fd == saveAs) return;
                saveAs = fd;
                fd.Controls.OfType<ComboBox>().First(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = path;
                fd.BeginInvoke((Action)fd.Controls.OfType<Button>().First(b => b.Text == "Save").PerformClick);   // the question comes on the next tick
            };
            dlg.Shown += (s, e) =>
            {
                Find<DataGridView>(dlg, "dataGridViewSw").Rows[2].Cells[1].Value = "01h";
                answer.Start();
                Find<Button>(dlg, "buttonSave").PerformClick();
            };
            // Created, so it already exists, before the dialog opens; FileShare.None makes every
            // other open fail until it is disposed, which brings up the replace question and makes
            // the save fail.
            var locked = new FileStream(path, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
            try
            {
                // Retry comes back even on failure, so the returned name is what tells the caller
                // whether anything was saved.
                Assert.Equal(DialogResult.Retry, dlg.ShowDialog(true));
                // the caller adds the file it names to the tree, else says the save failed
                Assert.False(File.Exists(dlg.saveFileName));
            }
            finally
            {
                answer.Dispose();
                // The lock is released before the file is deleted.
                locked.Dispose();
                File.Delete(path);
            }
        }
    }
}
