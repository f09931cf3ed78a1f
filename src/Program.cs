/*
 * Picks a mode from the first command-line argument. The modes are a code viewer, a string table
 * editor and a string-entry dialog that prints its text. There is also an image chooser that
 * prints the choice or sets exit code 1. Any other first argument is taken as the model name for
 * the main FormPack window. The helper methods fill the shared Form1 state before showing their
 * dialogs. They then read the result from that state or from the dialog's controls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace GTOMP
{
    static class Program
    {
        /// <summary>
        /// WinForms windows and common dialogs need a single-threaded COM apartment on the main
        /// thread.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            // Must run before any window is created, so it comes ahead of every mode.
            Application.SetCompatibleTextRenderingDefault(false);
            if (args.Length > 0 && args[0] == "CodeViewer")
            {
                CodeViewer cv = new CodeViewer();
                cv.LNG = new LanguageTranslate();
                // An optional second argument chooses the model; without it the same default model
                // as the main window is used.
                cv.GT = new JaltaNex.GTModule(args.Length > 1 ? args[1] : "GT800X480A-C903PA", 0);
                cv.CurrentLanguage = "English";
                Application.Run(cv);
                return;
            }
            if (args.Length > 0 && args[0] == "StringTableEdit")
            {
                EditStringTable(args[1]);
                return;
            }
            if (args.Length > 0 && args[0] == "GetString")
            {
                // args[1] is the table name and every later argument is one item; the resulting
                // text goes to standard output.
                Console.WriteLine(EnterString(args[1], args.Skip(2).ToArray()));
                return;
            }
            if (args.Length > 0 && args[0] == "FormAddRomImage")
            {
                string chosen = ChooseRomImage(args.Skip(1).ToArray());
                // A null result means the dialog was cancelled, and exit code 1 lets the calling
                // process tell that apart from a choice.
                if (chosen == null)
                    Environment.ExitCode = 1;
                else
                    Console.WriteLine(chosen);
                return;
            }
            // Reached with no arguments or an unmatched first argument, which is then used as the
            // model name.
            string model = args.Length > 0 ? args[0] : "GT800X480A-C903PA";
            Application.Run(new FormPack("English", model, 0));
        }

        // the string table document in file, edited and on OK written back (a new table when it is empty or absent)
        internal static void EditStringTable(string file)
        {
            // Form1.stringTable holds the text both before and after the dialog; on OK its content
            // at that moment is written to the file.
            Form1.stringTable = File.Exists(file) ? File.ReadAllText(file) : "";
            StringTableEdit stEd = new StringTableEdit();
            stEd.fillTable(Form1.stringTable);
            if (stEd.ShowDialog() == DialogResult.OK)
                File.WriteAllText(file, Form1.stringTable);
        }

        // the text built from the items of table name, each item's value its position
        internal static string EnterString(string name, string[] items)
        {
            Dictionary<string, int> d = new Dictionary<string, int>();
            for (int i = 0; i < items.Length; i++)
                d.Add(items[i], i);
            GetString gs = new GetString();
            gs.setContextMenuStrip(name, d);
            gs.ShowDialog();
            // Returns the text box content whatever way the dialog was closed.
            return gs.textBox1.Text;
        }

        // index and name of the image chosen from files (a trailing '*' marks a packaged one), null on Cancel
        internal static string ChooseRomImage(string[] files)
        {
            FormAddRomImage fa = new FormAddRomImage();
            foreach (string f in files)
            {
                // TrimEnd strips all trailing '*', so "logo.bmp*" becomes "logo.bmp" and is marked
                // packaged because the name changed.
                string name = f.TrimEnd('*');
                // The Bitmap constructor throws if the file is missing or not a readable image.
                Form1.fromImageBmp.Add(new Bitmap(name));
                Form1.packaged.Add(name != f);
                fa.comboBox1.Items.Add(name);
            }
            if (fa.ShowDialog() != DialogResult.OK)
                return null;
            // Returns the index and the name separated by a space, for example "2 logo.bmp".
            return fa.comboBox1.SelectedIndex + " " + fa.comboBox1.Text;
        }
    }
}
