// Stand-in for the Azuki text editor control (Sgry.Azuki), which no package registry serves.
// Written from its callers (src/CodeViewer.cs, src/CodeViewer.Designer.cs) with only the
// members they use: font/drawing settings that are only kept, the marking registry and the
// decorations a mark is drawn with, and the Document (selection, Mark/Unmark) of an AzukiControl.
// The editing itself is done by a RichTextBox (see AzukiControl.cs).
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Sgry.Azuki.WinForms;

namespace Sgry.Azuki
{
    public class FontInfo
    {
        public string Name { get; set; }
        public int Size { get; set; }
        public FontStyle Style { get; set; }
    }

    // only kept: the designer casts a number to it
    public enum DrawingOption
    {
    }

    public enum CharClass
    {
        Normal, Keyword, Keyword2, Macro, String, Comment
    }

    public enum LineStyle
    {
        Solid, Waved
    }

    public class TextDecoration
    {
        internal Color color;
        internal bool background;
    }

    public class UnderlineTextDecoration : TextDecoration
    {
        public UnderlineTextDecoration(LineStyle lineStyle, Color lineColor)
        {
            color = lineColor;
        }
    }

    public class BgColorTextDecoration : TextDecoration
    {
        public BgColorTextDecoration(Color backColor)
        {
            color = backColor;
            background = true;
        }
    }

    public class MarkingInfo
    {
        public int ID;
        public string Name;
        public MarkingInfo(int id, string name)
        {
            ID = id;
            Name = name;
        }
    }

    public static class Marking
    {
        static Dictionary<int, MarkingInfo> infos = new Dictionary<int, MarkingInfo>();

        // CodeViewer registers the same ids on every ASM, so a second registration just replaces the first
        public static void Register(MarkingInfo info)
        {
            infos[info.ID] = info;
        }
    }

    public class ColorScheme
    {
        internal Dictionary<int, TextDecoration> decorations = new Dictionary<int, TextDecoration>();

        public void SetMarkingDecoration(int markingID, TextDecoration decoration)
        {
            decorations[markingID] = decoration;
        }
    }

    public class Document
    {
        AzukiControl view;

        internal Document(AzukiControl view)
        {
            this.view = view;
        }

        public int AnchorIndex
        {
            get
            {
                int begin, end;
                view.GetSelection(out begin, out end);
                return begin;
            }
        }

        public void SetSelection(int anchor, int caret)
        {
            view.SetSelection(anchor, caret);
        }

        // a mark is shown with its decoration: text colour and bold/underline (Mono's RichTextBox
        // draws no background colour), and the background colour where the RichTextBox draws it
        public void Mark(int begin, int end, int markingID)
        {
            TextDecoration d;
            if (view.ColorScheme.decorations.TryGetValue(markingID, out d))
            {
                view.Decorate(begin, end, d.background ? d.color : view.BackColor, d.background ? ControlPaint.Dark(d.color) : d.color, d.background ? FontStyle.Bold : FontStyle.Underline);
            }
        }

        /// <summary>
        /// Unmark ignores markingID and resets the range to plain text, so any other mark on it is
        /// lost too; Azuki removes only the named marking.
        /// </summary>
        public void Unmark(int begin, int end, int markingID)
        {
            view.Decorate(begin, end, view.BackColor, view.ForeColor, FontStyle.Regular);
        }
    }
}

namespace Sgry.Azuki.Highlighter
{
    // keywords are only kept: the stand-in does not colour them
    public class KeywordHighlighter
    {
        public void AddKeywordSet(string[] keywords, CharClass klass, bool ignoresCase)
        {
        }

        public void AddEnclosure(string openingPair, string closingPair, CharClass klass)
        {
        }

        public void AddLineHighlight(string openingPair, CharClass klass)
        {
        }
    }
}
