// Stand-in for the Azuki text editor control (Sgry.Azuki.WinForms.AzukiControl), which no package
// registry serves. Written from its callers (src/CodeViewer.cs, src/CodeViewer.Designer.cs):
// a RichTextBox whose Text, indexes and selection are those of Azuki, with every line ending as
// "\r\n" whatever line endings the RichTextBox keeps ("\n" on .NET, either on Mono), plus the
// Document, ColorScheme, CaretMoved and the selection calls CodeViewer uses. No keyword colouring.
using System;
using System.Drawing;
using System.Windows.Forms;
using Sgry.Azuki.Highlighter;

namespace Sgry.Azuki.WinForms
{
    public class AzukiControl : RichTextBox
    {
        Document document;
        ColorScheme colorScheme = new ColorScheme();
        bool decorating;

        public event EventHandler CaretMoved;

        public AzukiControl()
        {
            document = new Document(this);
            WordWrap = false;
            DetectUrls = false;
            SelectionChanged += (s, e) => { if (CaretMoved != null && !decorating) CaretMoved(this, e); };
        }

        public new string Text
        {
            get { return base.Text.Replace("\r\n", "\n").Replace("\n", "\r\n"); }
            set { base.Text = value; }
        }

        public Document Document { get { return document; } }
        public ColorScheme ColorScheme { get { return colorScheme; } }
        public KeywordHighlighter Highlighter { get; set; }
        public FontInfo FontInfo { get; set; }
        public DrawingOption DrawingOption { get; set; }
        /// <summary>
        /// Setting FirstVisibleLine or ScrollPos only stores the value in this stub; in Azuki,
        /// setting either one scrolls the view.
        /// </summary>
        public int FirstVisibleLine { get; set; }
        public Point ScrollPos { get; set; }
        public int ViewWidth { get; set; }

        public int CaretIndex { get { return Math.Min(ToAzuki(SelectionStart + SelectionLength), Text.Length); } }

        public void GetSelection(out int begin, out int end)
        {
            begin = ToAzuki(SelectionStart);
            end = ToAzuki(SelectionStart + SelectionLength);
        }

        public void SetSelection(int anchor, int caret)
        {
            int b = ToBox(Math.Min(anchor, caret));
            Select(b, ToBox(Math.Max(anchor, caret)) - b);
        }

        public string GetSelectedText()
        {
            return SelectedText.Replace("\r\n", "\n").Replace("\n", "\r\n");
        }

        public int GetLineHeadIndex(int lineIndex)
        {
            string t = Text;
            int p = 0;
            for (int i = 0; i < lineIndex; i++)
            {
                p = t.IndexOf("\r\n", p);
                if (p < 0)
                    throw new ArgumentOutOfRangeException("lineIndex");
                p += 2;
            }
            return p;
        }

        internal void Decorate(int begin, int end, Color back, Color fore, FontStyle style)
        {
            int s = SelectionStart, l = SelectionLength;
            int b = ToBox(begin);
            decorating = true;
            Select(b, ToBox(end) - b);
            SelectionBackColor = back;
            SelectionColor = fore;
            SelectionFont = new Font(Font, style);
            Select(s, l);
            decorating = false;
        }

        // RichTextBox index <-> Azuki index (a "\n" alone counts one in the box, two in Azuki)
        int ToAzuki(int boxIndex)
        {
            string t = base.Text;
            int a = boxIndex;
            for (int i = 0; i < boxIndex && i < t.Length; i++)
                if (t[i] == '\n' && (i == 0 || t[i - 1] != '\r'))
                    a++;
            return a;
        }

        int ToBox(int azukiIndex)
        {
            string t = base.Text;
            int b = 0;
            for (int a = 0; a < azukiIndex && b < t.Length; b++)
                a += (t[b] == '\n' && (b == 0 || t[b - 1] != '\r')) ? 2 : 1;
            return b;
        }
    }
}
