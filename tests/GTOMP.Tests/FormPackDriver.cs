/*
 * Lets the window tests reach FormPack's private fields and handlers by reflection, and run its
 * modal dialogs without a user. Open builds the window the way the program does, shows it and
 * pumps pending messages once. Get, Set and Call look members up by name with instance non-public
 * binding; a name that matches nothing yields null, and the call then throws
 * NullReferenceException. Answer wraps an action that blocks in modal dialogs and answers them
 * from a timer on the UI thread, returning the message-box texts in the order they were seen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace GTOMP.Tests
{
    // FormPack as Program.Main opens it, and its private fields and handlers, for the window's tests
    static class FormPackDriver
    {
        internal static FormPack Open()
        {
            var f = new FormPack("English", "GT800X480A-C903PA", 0);
            f.Show();
            Application.DoEvents();
            return f;
        }

        internal static T Get<T>(FormPack f, string name)
        {
            return (T)typeof(FormPack).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
        }

        internal static void Set(FormPack f, string name, object value)
        {
            typeof(FormPack).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(f, value);
        }

        internal static object Call(FormPack f, string name, params object[] args)
        {
            return typeof(FormPack).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, args);
        }

        internal static void Click(FormPack f, string handler)
        {
            // Passes a null sender and EventArgs.Empty, the two parameters a click handler takes.
            Call(f, handler, null, EventArgs.Empty);
        }

        /// <summary>
        /// Depth-first, yielding each control before its children, so buttons nested inside panels
        /// are reached.
        /// </summary>
        internal static IEnumerable<Control> All(Control c)
        {
            foreach (Control x in c.Controls)
            {
                yield return x;
                foreach (Control y in All(x)) yield return y;
            }
        }

        // Runs act and answers each dialog it opens in turn: with a button's text ("OK", "Cancel"), or
        // with "path|button" for a file or folder dialog. Returns the texts of the message boxes shown.
        internal static List<string> Answer(Action act, params string[] answers)
        {
            var shown = new List<string>();
            // A dialog stays open and visible across ticks until its click is processed; done
            // makes sure each one is answered only once.
            var done = new HashSet<Form>();
            int next = 0;
            var t = new Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                foreach (Form d in Application.OpenForms.Cast<Form>().Where(x => x.Modal && x.Visible && !done.Contains(x)).ToArray())
                {
                    done.Add(d);
                    var text = d.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    // Forms without a msgbox_text field, such as file dialogs, add no text.
                    if (text != null) shown.Add((string)text.GetValue(d));
                    // When the answers run out, "Cancel" is used. The last "|" part is the button
                    // text, and a part before it is a path.
                    string[] a = (next < answers.Length ? answers[next++] : "Cancel").Split('|');
                    if (a.Length > 1)
                    {
                        var owner = d.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(d);
                        // A file dialog gets the path typed into its private file-name box; any
                        // other owner is treated as a folder dialog and gets SelectedPath.
                        if (owner is FileDialog)
                            ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner)).Text = a[0];
                        else
                            ((FolderBrowserDialog)owner).SelectedPath = a[0];
                    }
                    // "&" mnemonic markers are removed before comparing, so "&Open" matches
                    // "Open"; First throws when no button has that text.
                    All(d).OfType<Button>().First(b => b.Text.Replace("&", "") == a[a.Length - 1]).PerformClick();
                }
            };
            t.Start();
            try { act(); }
            finally { t.Stop(); t.Dispose(); }
            return shown;
        }
    }
}
