/*
 * Each test starts one of the program's modal dialogs through a Program entry point, acts as the
 * user from a timer tick, then checks what the entry point returned or wrote. Answer is the shared
 * harness: a Windows Forms timer ticks on the UI thread through the message loop that ShowDialog
 * runs, so the answer executes while the start call is still blocked inside it. The image tests
 * clear Form1's static image and packaged lists before and after, because the dialog appends to
 * them and a leftover entry would shift the expected indexes.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace GTOMP.Tests
{
    // The starts of the dialogs the screen designer opened (Program: StringTableEdit, GetString, FormAddRomImage).
    // Each start blocks in ShowDialog; a timer answers the dialog once it shows.
    public class DialogStartTests
    {
        static R Answer<T, R>(Func<R> start, Action<T> answer) where T : Form
        {
            // A 50 ms poll; the timer is disposed in finally, so it is gone once start returns,
            // whether start returns normally or throws.
            var t = new Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                T f = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible);
                // A tick before the dialog is visible does nothing, and polling continues.
                if (f == null) return;
                // The timer stops before answer runs, so a second modal loop opened by the answer
                // cannot start another answer for the same form.
                t.Stop();
                answer(f);
            };
            t.Start();
            try { return start(); }
            finally { t.Dispose(); }
        }

        /// <summary>
        /// Finds the button by Name anywhere in the form's control tree and clicks the first match;
        /// with no match, indexing the empty array throws.
        /// </summary>
        static void Press(Form f, string button) => ((Button)f.Controls.Find(button, true)[0]).PerformClick();

        [Fact]
        public void StringTableEditWritesTheEditedTableBack()
        {
            string file = Path.GetTempFileName();
            try
            {
                // Two items, each with one quoted string per language, and an #ENUM entry naming
                // the two languages; after the read back, these give the columns Item, English and
                // Japanese.
                File.WriteAllText(file, "//String Table\r\nTableName = colors\r\nred = \r\n    \"Red\", \r\n    \"Aka\"\r\n"
                    + "green = \r\n    \"Green\", \r\n    \"Midori\"\r\n\r\n#ENUM  = \r\n      English, Japanese\r\n\r\n");
                Answer<StringTableEdit, bool>(() => { Program.EditStringTable(file); return true; }, f =>
                {
                    // Row 1, cell 2 is green's second-language value; row 0, cell 1 gets text
                    // holding quotes and a comma, which must survive the write and the read back
                    // unchanged.
                    f.dataGridViewList.Rows[1].Cells[2].Value = "Ryoku";
                    f.dataGridViewList.Rows[0].Cells[1].Value = "\"Red\", \"Rot\"";
                    Press(f, "buttonOK");
                });

                var back = new StringTableEdit();
                Assert.True(back.fillTable(File.ReadAllText(file)));
                Assert.Equal("colors", back.textBoxTableName.Text);
                Assert.Equal(new[] { "Item", "English", "Japanese" }, back.dataGridViewList.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
                var rows = back.dataGridViewList.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow);
                // Each row is joined with spaces: item name, then one value per language; the
                // cells that were plain quoted strings come back without their quotes.
                Assert.Equal(new[] { "red \"Red\", \"Rot\" Aka", "green Green Ryoku" }, rows.Select(r => string.Join(" ", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))));
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void GetStringReturnsTheChosenItems()
        {
            string text = Answer<GetString, string>(() => Program.EnterString("colors", new[] { "red", "light green", "blue" }), f =>
            {
                // The first context-menu entry holds one dropdown item per string given; clicking
                // items 1 and 2 appends them in click order.
                var items = ((ToolStripMenuItem)f.textBox1.ContextMenuStrip.Items[0]).DropDownItems;
                items[1].PerformClick();
                items[2].PerformClick();
                Press(f, "button1");
            });
            // Each chosen entry comes back as ", " plus table name, dot and item, with the space
            // in "light green" turned into "_" and a trailing space.
            Assert.Equal(", colors.light_green , colors.blue ", text);
        }

        [Fact]
        public void FormAddRomImageReturnsTheSecondImage()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string[] files = { Path.Combine(dir, "a.png"), Path.Combine(dir, "b.png"), Path.Combine(dir, "c.png") };
            // Widths 10, 11 and 12 give each image its own resolution, so the label shows which
            // file the dialog loaded.
            for (int i = 0; i < files.Length; i++)
                using (var bmp = new Bitmap(10 + i, 20)) bmp.Save(files[i], ImageFormat.Png);
            Form1.fromImageBmp.Clear();
            Form1.packaged.Clear();
            try
            {
                string shown = null;
                // The trailing "*" on the second path marks it as packaged: the dialog shows
                // "Packaged Image", Form1.packaged becomes false, true, false, and the result is
                // the index, a space and the path without the "*".
                string chosen = Answer<FormAddRomImage, string>(() => Program.ChooseRomImage(new[] { files[0], files[1] + "*", files[2] }), f =>
                {
                    f.comboBox1.SelectedIndex = 1;
                    shown = f.Controls.Find("labelResolution", true)[0].Text + ", " + f.Controls.Find("labelPackaged", true)[0].Text;
                    Press(f, "buttonOK");
                });
                Assert.Equal("1 " + files[1], chosen);
                Assert.Equal("11 x 20, Packaged Image", shown);
                Assert.Equal(new[] { false, true, false }, Form1.packaged);
            }
            finally
            {
                // Clearing the static list would not release the bitmaps, so each is disposed
                // before the list is cleared.
                foreach (Bitmap b in Form1.fromImageBmp) b.Dispose();
                Form1.fromImageBmp.Clear();
                Form1.packaged.Clear();
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void FormAddRomImageOkWithNoChoiceStaysAndCancelChoosesNothing()
        {
            string file = Path.GetTempFileName();
            using (var bmp = new Bitmap(4, 2)) bmp.Save(file, ImageFormat.Png);
            Form1.fromImageBmp.Clear();
            Form1.packaged.Clear();
            bool stayed = false;
            try
            {
                string chosen = Answer<FormAddRomImage, string>(() => Program.ChooseRomImage(new[] { file }), f =>
                {
                    // While OK's handler shows its message box, this inner timer closes every
                    // other visible form. Press returns only after the box is closed, and stayed
                    // then records that the dialog did not close when nothing was chosen; Cancel
                    // makes the start return null.
                    var close = new Timer { Interval = 50 };   // the message box
                    close.Tick += (s, e) => { foreach (Form box in Application.OpenForms.Cast<Form>().Where(x => x != f && x.Visible).ToArray()) box.Close(); };
                    close.Start();
                    Press(f, "buttonOK");
                    close.Dispose();
                    stayed = f.Visible;
                    Press(f, "buttonCancel");
                });
                Assert.True(stayed);
                Assert.Null(chosen);
            }
            finally
            {
                foreach (Bitmap b in Form1.fromImageBmp) b.Dispose();
                Form1.fromImageBmp.Clear();
                Form1.packaged.Clear();
                File.Delete(file);
            }
        }
    }
}
