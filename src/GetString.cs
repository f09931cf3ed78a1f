/*
 * A small text-entry dialog whose text box can get a right-click menu of named items, each
 * inserting a dotted reference at the caret.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;



namespace GTOMP
{
	public partial class GetString : Form
	{
		ContextMenuStrip cms;
		private string stringTableName;

		public GetString()
		{
			InitializeComponent();
		}

		public void setContextMenuStrip(string _name, Dictionary<string, int> _items)
		{
			stringTableName = _name;
				cms = new ContextMenuStrip();

			ToolStripMenuItem top = new ToolStripMenuItem();
				top.Text = _name;
				cms.Items.Add(top);
				textBox1.ContextMenuStrip = cms;
				textBox1.ContextMenu = null; //Mono shows the TextBox's own menu before a ContextMenuStrip

				foreach (var i in _items)
				{
					ToolStripMenuItem subitem= new ToolStripMenuItem();
						// Item text drops commas, trims, then turns spaces into underscores, so
						// "Max speed, km" becomes "Max_speed_km".
						subitem.Text = i.Key.Replace(",", "").Trim().Replace(" ", "_");
						subitem.Click += new EventHandler(tmi_Click);
					top.DropDownItems.Add(subitem);
				}
		}

		void tmi_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem tmic = (ToolStripMenuItem)sender;
			
			// Replaces the selection with, for example, ", Table.Max_speed_km ", using the name
			// stored by setContextMenuStrip.
			textBox1.SelectedText =( ", " + stringTableName + "." + tmic.Text + " ");
		}

		private void button1_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void GetString_Activated(object sender, EventArgs e)
		{
			textBox1.Focus();

		}

		private void textBox1_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Gray text marks a placeholder: the first key press clears it and turns the text
			// black before the typed character lands.
			if (textBox1.ForeColor == Color.Gray)
				 { textBox1.ForeColor = Color.Black; textBox1.Text = "";}
		}

	}
}
