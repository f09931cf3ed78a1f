/*
 * Text box that draws its placeholder in gray on top of the normal paint while it is empty,
 * unfocused and the placeholder is non-empty. Text, focus and placeholder changes invalidate the
 * control, so the hint appears or disappears at once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GTOMP
{
	/// <summary>
	/// 空でフォーカスがないときにPlaceholderを表示するTextBox
	/// </summary>
	public class TextBoxEx : TextBox
	{
		private string placeholder = "";

		public string Placeholder
		{
			get { return placeholder; }
			// Null is stored as "", so the length checks in WndProc never meet null.
			set { placeholder = value ?? ""; Invalidate(); }
		}

		protected override void WndProc(ref Message m)
		{
			// The base control paints first, so the hint drawn after it is not painted over.
			base.WndProc(ref m);
			if (m.Msg == 0x000F /*WM_PAINT*/ && Text.Length == 0 && !Focused && placeholder.Length > 0)
			{
				using (Graphics g = Graphics.FromHwnd(Handle))
				{
					TextRenderer.DrawText(g, placeholder, Font, ClientRectangle, SystemColors.GrayText, BackColor,
						TextFormatFlags.Left | TextFormatFlags.Top | TextFormatFlags.WordBreak);
				}
			}
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			Invalidate();
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			Invalidate();
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			Invalidate();
		}
	}
}
