/*
 * A dialog that turns a string-table source text into a grid of items by language, lets the user
 * edit the cells, and writes the grid back out as text. fillTable strips comments and collapses
 * separators. It then reads the TableName value, takes the language columns from the #ENUM list,
 * and reads each row from the text before #ENUM. updateString writes the grid back into
 * Form1.stringTable and Form1.stringTableName. Text typed into textBox1 reaches the selected cell
 * through timer1 after a short pause.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace GTOMP
{
	public class StringTableEdit : Form
	{
		/// <summary>
		/// fillTable appends parse messages here; nothing in this class clears it, so messages from
		/// earlier calls remain.
		/// </summary>
		private StringBuilder sbError = new StringBuilder();

		/// <summary>
		/// Set by CellValueChanged and reset on Load.
		/// </summary>
		public bool cellChanged;

		/// <summary>
		/// Filled by updateString with the column-0 names in row order, holding an empty string for
		/// each row whose name cell is null.
		/// </summary>
		public String[] items;

		/// <summary>
		/// Ticks left before textBox1's text is copied into tickerCell.
		/// </summary>
		private int ticker;

		/// <summary>
		/// Captured when typing starts, so the delayed write lands on that cell.
		/// </summary>
		private DataGridViewCell tickerCell;

		private System.ComponentModel.IContainer components;

		private Panel panel1;

		private Panel panel4;

		private Splitter splitter1;

		private Panel panel2;

		private Panel panel3;

		private Button buttonOK;

		private Button buttonCancel;

		private Button buttonApply;

		private TextBox textBox1;

		public TextBox textBoxTableName;

		public ComboBox comboBox1;

		private Timer timer1;

		public DataGridView dataGridViewList;

		public System.Windows.Forms.Label labelTableName;

		public System.Windows.Forms.Label labelLanguage;

		/// <summary>
		/// Always combo entry 0; picking it opens the add-language dialog.
		/// </summary>
		public String addLangText = "Add Language";

		public StringTableEdit()
		{
			InitializeComponent();
		}

		private void StringTableEdit_Load(object sender, EventArgs e)
		{
			dataGridViewList.Visible = false;
			// Only a blank table gets the default single Item column; otherwise the grid keeps any
			// columns already set, for example by fillTable.
			if (Form1.stringTable.Trim() == "")
			{
				textBoxTableName.Text = "keywords";
				comboBox1.Items.Clear();
				comboBox1.Items.Add(addLangText);
				dataGridViewList.ColumnCount = 1;
				dataGridViewList.Columns[0].HeaderText = "Item";
				dataGridViewList.Columns[0].Frozen = true;
			}
			dataGridViewList.Visible = true;
			cellChanged = false;
		}

		/// <summary>
		/// Returns false when the table-name value is missing, a row is malformed, #ENUM is absent
		/// or any step throws; the grid and combo are left as far as they were filled.
		/// </summary>
		public bool fillTable( String _code )
		{
			String code = _code.Trim();
			StringBuilder sb = new StringBuilder();
			// The buffer starts with a space that matches preChar, so separators at the start are
			// dropped.
			char preChar = ' ';
			sb.Append(preChar);
			bool QuotationMode = false;
			bool LCommentMode = false;
			foreach (char c in code)
			{
				// Inside quotes every character is kept; a doubled quote closes and reopens, so
				// both quotes are still copied.
				if (QuotationMode)
				{
					if (c == '\"')
						QuotationMode = false;

					sb.Append(c);
					preChar = c;
				}
				else if (LCommentMode)
				{
					// The newline that ends a comment is not copied; preChar becomes a space, so
					// the next separator is skipped too.
					if (c == '\n')
					{
						LCommentMode = false;
						preChar = ' ';
					}
					else
					{
						preChar = c;
					}
				}
				else
				{
					switch (c)
					{
						case '\'':
							LCommentMode = true;
							preChar = c;
							break;
						case '/':
							if (preChar == '/')
							{
								LCommentMode = true;
								sb.Length--; // the first slash of the comment
							}
							else
								sb.Append(c);
							preChar = c;
							break;

						// Only the first of a run of separators is kept: "x ,  y" becomes "x y",
						// while "x, y" becomes "x,y".
						case ',':
						case ' ':
						case '\t':
						case '\r':
						case '\n':
							if (preChar != ' ')
								sb.Append(c);
							preChar = ' ';
							break;

						case '\"':
							sb.Append(c);
							QuotationMode = true;
							preChar = c;
							break;

						default:
							sb.Append(c);
							preChar = c;
							break;
					}
				}
			}

			code = sb.ToString();

			if (code.ToUpper().Contains("TABLENAME"))
			{
				// 9 is the length of "TABLENAME"; the name is matched without regard to case.
				code = code.Substring(code.ToUpper().IndexOf("TABLENAME") + 9).TrimStart();
				if(!code.StartsWith("="))
				{
					sbError.Append(" \"=\" is not found for Table Name.\r\n");
					textBoxTableName.Text = "KeywordTable";
				}
				else
				{
					code = code.Substring(1).TrimStart();
					char[] Separator = new char[] { ' ', ',', '\r', '\n', '\t' };
					String[] parts = code.Split(Separator);
					if (parts.Length >= 1)
					{
						// The first token is the table name, and parsing resumes after it.
						textBoxTableName.Text = parts[0].Trim();
						code = code.Substring(parts[0].Length).TrimStart();
					}
					else
					{
						sbError.Append("Table name is not found.\r\n");
						return false;
					}	
				}
			}
			else
			{
				sbError.Append("Table Name is not found.\r\n");
				textBoxTableName.Text = "KeywordTable";
			}

			try
			{
				// If #ENUM is absent, IndexOf gives -1, and at the latest the Substring(0, -1)
				// below throws, so the catch returns false.
				String workCode = code.Substring(code.ToUpper().IndexOf("#ENUM")+5).TrimStart();
				if (! workCode.StartsWith("="))
					return false;

				workCode = workCode.Substring(1).TrimStart();
				char[] enumSeparator = new char[] { ',' };
				// Spaces are removed and the names follow addLangText in the combo, so combo index
				// n matches grid column n.
				String[] items = workCode.Replace(" ", "").Split(enumSeparator);

				comboBox1.Items.Clear();
				comboBox1.Items.Add(addLangText);
				comboBox1.Items.AddRange(items);


				dataGridViewList.ColumnCount = items.Length + 1;
				dataGridViewList.Columns[0].HeaderText = "Item";
				dataGridViewList.Columns[0].Frozen = true;

				for (int i = 0; i < items.Length; ++i)
				{
					dataGridViewList.Columns[1 + i].HeaderText = items[i].Trim();
				}

				String workString = code.Substring(0, code.ToUpper().IndexOf("#ENUM")).Trim();
				char[] Separator2 = new char[] { '=', ',' };
				int RowCount = 0;
				while (workString.Length > 0)
				{
					// The split only tests that a separator remains; its first part is the row
					// name.
					String[] workStrings = workString.Split(Separator2);
					if (workStrings.Length > 1)
					{
						dataGridViewList.Rows.Add();

						dataGridViewList.Rows[RowCount].Cells[0].Value = workStrings[0].Trim();
						workString = workString.Substring(workStrings[0].Length).Trim();

						if (!workString.StartsWith("="))
						{
							sbError.Append("Data retreive. '=' is expected. Row = ").Append(RowCount.ToString()).Append("\r\n");
							return false;
						}
							
						workString = workString.Substring(1).TrimStart();
						// A value that does not start with a quote ends the row early, leaving the
						// remaining cells empty.
						for (int i = 0; i < items.Length; ++i)
						{
							if (!workString.StartsWith("\""))
								break;

							workString = workString.Substring(1);
							int closing = workString.IndexOf("\"");
							// Example: after the opening quote, a""b", gives a first quote at 1;
							// the doubled pair moves closing to 4, so the cell gets a"b.
							while (closing >= 0 && workString.IndexOf("\"\"", closing) == closing) // a doubled quote is a quote in the text
								closing = workString.IndexOf("\"", closing + 2);
							if (closing < 0)
							{
								sbError.Append("Data retreive. Closing \" is expected. Row:").Append(RowCount.ToString()).Append(" Column:").Append((i + 1).ToString()).Append("\r\n");
								return false;
							}

							dataGridViewList.Rows[RowCount].Cells[i + 1].Value = workString.Substring(0, closing).Replace("\"\"", "\"");
							workString = workString.Substring(closing + 1).Trim();
							// The comma between values is optional.
							if (workString.StartsWith(","))
								workString = workString.Substring(1).TrimStart();
						}

						++RowCount;
					}
					else
					{
						workString = "";
					}
				}
			}
			catch
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Builds text in the layout fillTable reads and publishes it; OK calls it before closing.
		/// </summary>
		public void updateString()
		{
			StringBuilder editString = new StringBuilder();

			editString.Append("//String Table\r\n")
						.Append("TableName = ").Append(textBoxTableName.Text).Append("\r\n");

			var itemNames = new System.Collections.Generic.List<string>();

			// The last grid row is the blank row for new entries and is skipped.
			for (int row = 0; row < dataGridViewList.Rows.Count - 1; ++row )
			{
				try
				{
					// A null name throws here, and the catch writes EMPTY instead.
					editString.Append(dataGridViewList.Rows[row].Cells[0].Value.ToString()).Append(" = \r\n");
					itemNames.Add( dataGridViewList.Rows[row].Cells[0].Value.ToString() );
				}
				catch
				{
					editString.Append("EMPTY = \r\n");
					itemNames.Add("");
				}

				for (int col = 1; col < dataGridViewList.Columns.Count; ++col)
				{
					try
					{
						// Quotes are doubled so that fillTable's reader restores them.
						editString.Append("    \"").Append(dataGridViewList.Rows[row].Cells[col].Value.ToString().Replace("\"", "\"\""));
					}
					catch
					{
						editString.Append("");
					}

					if (col < dataGridViewList.Columns.Count - 1)
					{
						editString.Append("\", \r\n");
					}
					else
					{
						editString.Append("\"\r\n");
					}
				}
			}

			// Lists the current header texts in column order, so added languages are included.
			editString.Append( "\r\n#ENUM ").Append(" = \r\n      ");
			for (int i = 1; i < dataGridViewList.Columns.Count; ++i)
			{
				editString.Append(dataGridViewList.Columns[i].HeaderText);
				if (i < dataGridViewList.Columns.Count - 1)
					editString.Append(", ");
			}

			editString.Append("\r\n\r\n");

			Form1.stringTable = editString.ToString();
			Form1.stringTableName = textBoxTableName.Text.Trim();
			items = itemNames.ToArray();
		}

		private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (comboBox1.SelectedIndex == 0)
			{
				addItem a = new addItem();
				a.Text = addLangText;
				if (a.ShowDialog() == System.Windows.Forms.DialogResult.OK && !( a.textBox1.Text.Trim() == ""))
				{
					bool isExist = false;
					String newLang = a.textBox1.Text.Trim();
					foreach (object o in comboBox1.Items)
					{
						if ((String)o == newLang)
							isExist = true;
					}

					if (isExist)
					{
						comboBox1.Text = a.textBox1.Text;
						dataGridViewList.Columns[comboBox1.SelectedIndex].Visible = true;
					}
					else
					{
						// The new language becomes both a combo item and the last grid column,
						// keeping combo index equal to column index.
						comboBox1.Items.Add(newLang);
						dataGridViewList.Columns.Add(newLang, newLang);
						comboBox1.Text = newLang;
					}
				}
				else
					comboBox1.SelectedIndex = -1;
				a.Dispose();
			}
			else
			{
				try
				{
					dataGridViewList.Columns[comboBox1.SelectedIndex].Visible = true;
					dataGridViewList.FirstDisplayedScrollingColumnIndex = comboBox1.SelectedIndex;
				}
				catch {/*Do Nothing*/}
			}
		}

		private void dataGridViewList_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			// A null cell is given an empty string before it is shown in the editor box.
			if (dataGridViewList.SelectedCells[0].Value == null)
				dataGridViewList.SelectedCells[0].Value = "";

			textBox1.Text = Convert.ToString(dataGridViewList.SelectedCells[0].Value); //under Mono the new row's cell reads null whatever is set
		}

		private void textBox1_TextChanged(object sender, EventArgs e)
		{
			// Focused excludes the programmatic Text set in CellBeginEdit, so only typing starts
			// the countdown.
			if( dataGridViewList.SelectedCells.Count > 0 && textBox1.Focused )
			{
				tickerCell = dataGridViewList.SelectedCells[0];
				// Each keystroke restarts the count; with the default 100 ms interval, the cell is
				// written about 0.5 s after typing stops.
				ticker = 5;
				timer1.Enabled = true;
			}
		}

		private void timer1_Tick(object sender, EventArgs e)
		{
			if (ticker <= 0)
			{
				timer1.Enabled = false;
			}
			else
			{
				if (--ticker <= 0 && dataGridViewList.SelectedCells.Count > 0)
				{
					// Writes to the cell captured when typing started, not the current selection.
					tickerCell.Value = textBox1.Text;
					timer1.Enabled = false;
				}
			}
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// Runs before DialogResult is set, so Form1's fields are updated by the time
			// ShowDialog returns OK.
			updateString();
			DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		private void dataGridViewList_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			Form1.treeChanged = true;
			cellChanged = true;
		}

		protected override void Dispose(bool disposing)
		{
			// components owns timer1.
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out the form: the header and grid at the top, a splitter, the text box filling the
		/// middle and the buttons at the bottom. Apply is hidden, and Cancel is the form's
		/// CancelButton.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StringTableEdit));
			panel1 = new System.Windows.Forms.Panel();
			dataGridViewList = new System.Windows.Forms.DataGridView();
			panel4 = new System.Windows.Forms.Panel();
			textBoxTableName = new System.Windows.Forms.TextBox();
			comboBox1 = new System.Windows.Forms.ComboBox();
			labelTableName = new System.Windows.Forms.Label();
			labelLanguage = new System.Windows.Forms.Label();
			splitter1 = new System.Windows.Forms.Splitter();
			panel2 = new System.Windows.Forms.Panel();
			buttonOK = new System.Windows.Forms.Button();
			buttonCancel = new System.Windows.Forms.Button();
			buttonApply = new System.Windows.Forms.Button();
			panel3 = new System.Windows.Forms.Panel();
			textBox1 = new System.Windows.Forms.TextBox();
			timer1 = new System.Windows.Forms.Timer(components);
			panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(dataGridViewList)).BeginInit();
			panel4.SuspendLayout();
			panel2.SuspendLayout();
			panel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			panel1.Controls.Add(dataGridViewList);
			panel1.Controls.Add(panel4);
			panel1.Dock = System.Windows.Forms.DockStyle.Top;
			panel1.Location = new System.Drawing.Point(0, 0);
			panel1.Name = "panel1";
			panel1.Size = new System.Drawing.Size(518, 254);
			panel1.TabIndex = 0;
			// 
			// dataGridViewList
			// 
			dataGridViewList.AllowUserToOrderColumns = true;
			dataGridViewList.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.None; //DisplayedCells throws under Mono when a column is added (the new row lacks its cell)
			dataGridViewList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dataGridViewList.Dock = System.Windows.Forms.DockStyle.Fill;
			dataGridViewList.Location = new System.Drawing.Point(0, 42);
			dataGridViewList.MultiSelect = false;
			dataGridViewList.Name = "dataGridViewList";
			dataGridViewList.Size = new System.Drawing.Size(518, 212);
			dataGridViewList.TabIndex = 4;
			dataGridViewList.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(dataGridViewList_CellBeginEdit);
			dataGridViewList.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(dataGridViewList_CellValueChanged);
			// 
			// panel4
			// 
			panel4.Controls.Add(textBoxTableName);
			panel4.Controls.Add(comboBox1);
			panel4.Controls.Add(labelTableName);
			panel4.Controls.Add(labelLanguage);
			panel4.Dock = System.Windows.Forms.DockStyle.Top;
			panel4.Location = new System.Drawing.Point(0, 0);
			panel4.Name = "panel4";
			panel4.Size = new System.Drawing.Size(518, 42);
			panel4.TabIndex = 3;
			// 
			// textBoxTableName
			// 
			textBoxTableName.Location = new System.Drawing.Point(92, 12);
			textBoxTableName.Name = "textBoxTableName";
			textBoxTableName.Size = new System.Drawing.Size(113, 20);
			textBoxTableName.TabIndex = 1;
			// 
			// comboBox1
			// 
			comboBox1.FormattingEnabled = true;
			comboBox1.Location = new System.Drawing.Point(314, 11);
			comboBox1.Name = "comboBox1";
			comboBox1.Size = new System.Drawing.Size(168, 21);
			comboBox1.TabIndex = 2;
			comboBox1.SelectedIndexChanged += new System.EventHandler(comboBox1_SelectedIndexChanged);
			// 
			// labelTableName
			// 
			labelTableName.AutoSize = true;
			labelTableName.Location = new System.Drawing.Point(17, 15);
			labelTableName.Name = "labelTableName";
			labelTableName.Size = new System.Drawing.Size(65, 13);
			labelTableName.TabIndex = 0;
			labelTableName.Text = "Table Name";
			// 
			// labelLanguage
			// 
			labelLanguage.AutoSize = true;
			labelLanguage.Location = new System.Drawing.Point(243, 16);
			labelLanguage.Name = "labelLanguage";
			labelLanguage.Size = new System.Drawing.Size(55, 13);
			labelLanguage.TabIndex = 0;
			labelLanguage.Text = "Language";
			// 
			// splitter1
			// 
			splitter1.Dock = System.Windows.Forms.DockStyle.Top;
			splitter1.Location = new System.Drawing.Point(0, 254);
			splitter1.Name = "splitter1";
			splitter1.Size = new System.Drawing.Size(518, 10);
			splitter1.TabIndex = 1;
			splitter1.TabStop = false;
			// 
			// panel2
			// 
			panel2.Controls.Add(buttonOK);
			panel2.Controls.Add(buttonCancel);
			panel2.Controls.Add(buttonApply);
			panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
			panel2.Location = new System.Drawing.Point(0, 383);
			panel2.Name = "panel2";
			panel2.Size = new System.Drawing.Size(518, 31);
			panel2.TabIndex = 2;
			// 
			// buttonOK
			// 
			buttonOK.Location = new System.Drawing.Point(410, 6);
			buttonOK.Name = "buttonOK";
			buttonOK.Size = new System.Drawing.Size(104, 23);
			buttonOK.TabIndex = 0;
			buttonOK.Text = "OK";
			buttonOK.UseVisualStyleBackColor = true;
			buttonOK.Click += new System.EventHandler(buttonOK_Click);
			// 
			// buttonCancel
			// 
			buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			buttonCancel.Location = new System.Drawing.Point(302, 6);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new System.Drawing.Size(104, 23);
			buttonCancel.TabIndex = 0;
			buttonCancel.Text = "Cancel";
			buttonCancel.UseVisualStyleBackColor = true;
			// 
			// buttonApply
			// 
			buttonApply.Location = new System.Drawing.Point(194, 6);
			buttonApply.Name = "buttonApply";
			buttonApply.Size = new System.Drawing.Size(104, 23);
			buttonApply.TabIndex = 0;
			buttonApply.Text = "Apply";
			buttonApply.UseVisualStyleBackColor = true;
			buttonApply.Visible = false;
			// 
			// panel3
			// 
			panel3.Controls.Add(textBox1);
			panel3.Dock = System.Windows.Forms.DockStyle.Fill;
			panel3.Location = new System.Drawing.Point(0, 264);
			panel3.Name = "panel3";
			panel3.Size = new System.Drawing.Size(518, 119);
			panel3.TabIndex = 3;
			// 
			// textBox1
			// 
			textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			textBox1.Location = new System.Drawing.Point(0, 0);
			textBox1.Name = "textBox1";
			textBox1.Size = new System.Drawing.Size(518, 20);
			textBox1.TabIndex = 0;
			textBox1.TextChanged += new System.EventHandler(textBox1_TextChanged);
			// 
			// timer1
			// 
			timer1.Tick += new System.EventHandler(timer1_Tick);
			// 
			// StringTableEdit
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			CancelButton = buttonCancel;
			ClientSize = new System.Drawing.Size(518, 414);
			this.Controls.Add(panel3);
			this.Controls.Add(panel2);
			this.Controls.Add(splitter1);
			this.Controls.Add(panel1);
			Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "StringTableEdit";
			this.Text = "StringTableEdit";
			Load += new System.EventHandler(StringTableEdit_Load);
			panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(dataGridViewList)).EndInit();
			panel4.ResumeLayout(false);
			panel4.PerformLayout();
			panel2.ResumeLayout(false);
			panel3.ResumeLayout(false);
			panel3.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
