/*
 * Dialog that reads, writes and saves a GT module's memory switches, with one grid row per entry
 * of GT.memSw, which holds the last values read or written. Each read or write opens its own port,
 * then closes and disposes it. Grid text is parsed into values, with blank rows as -1, and
 * setupCommands turns them into one command block. Writing sends only changed values, while saving
 * stores every non-blank value in a file and closes the dialog with Retry.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using JaltaNex;
using QuaretiaUSBCOM;

namespace GTOMP
{
	/// <summary>
	/// Memory Switches ダイアログ（メモリスイッチの読み出し・書き込み・ファイル保存）
	/// </summary>
	public class memSw : Form
	{
		/// <summary>
		/// Path of the saved file, or empty when saving failed; the caller reads it after a Retry
		/// result.
		/// </summary>
		public string saveFileName = "";

		private GTModule GT;
		private string portName;
		private int bps;
		private bool readOnShow;
		private bool japanese;

		private System.ComponentModel.IContainer components;

		private DataGridView dataGridViewSw;

		private Panel panel1;

		private Button buttonRead;

		private Button buttonWrite;

		private Button buttonSave;

		private Button buttonClose;

		private System.Windows.Forms.Label labelStatus;

		public memSw(bool _japanese, string model, string port, int _bps, bool _readOnShow, uint firmwareVersion)
		{
			InitializeComponent();
			japanese = _japanese;
			GT = new GTModule(model, firmwareVersion);
			portName = port;
			bps = _bps;
			readOnShow = _readOnShow;
			// The row count follows the switch count of the model and firmware; the value column
			// stays blank until a read.
			for (int i = 0; i < GT.memSw.Length; ++i)
			{
				dataGridViewSw.Rows.Add(i.ToString(), "");
			}
		}

		public DialogResult ShowDialog(bool _japanese)
		{
			japanese = _japanese;
			if (japanese)
			{
				this.Text = "メモリスイッチ";
				dataGridViewSw.Columns[0].HeaderText = "スイッチ";
				dataGridViewSw.Columns[1].HeaderText = "値 (16進)";
				buttonRead.Text = "読み出し";
				buttonWrite.Text = "書き込み";
				buttonSave.Text = "ファイル保存";
				buttonClose.Text = "閉じる";
			}
			else
			{
				this.Text = "Memory Switches";
				dataGridViewSw.Columns[0].HeaderText = "Switch";
				dataGridViewSw.Columns[1].HeaderText = "Value (Hex)";
				buttonRead.Text = "Read";
				buttonWrite.Text = "Write";
				buttonSave.Text = "Save File";
				buttonClose.Text = "Close";
			}
			labelStatus.Text = "";
			return ShowDialog();
		}

		private void memSw_Shown(object sender, EventArgs e)
		{
			if (readOnShow)
			{
				// Cleared first, so the automatic read happens only on the first Shown, and
				// without message boxes.
				readOnShow = false;
				readSwitches(false);
			}
		}

		private CommunicationPort openPort(bool prompt)
		{
			// Open errors are swallowed here and detected through IsOpen instead.
			CommunicationPort com = new CommunicationPort(portName, bps, Parity.None);
			try
			{
				com.Open();
			}
			catch
			{
			}
			if (!com.IsOpen)
			{
				com.Dispose();
				labelStatus.Text = japanese ? "COMポートを開けません。" : "Fail to open comport.";
				if (prompt) MessageBox.Show(labelStatus.Text);
				return null;
			}
			return com;
		}

		/// <summary>
		/// モジュールからメモリスイッチを読み出す（返信は3バイトのヘッダの後に値）
		/// </summary>
		private void readSwitches(bool prompt)
		{
			CommunicationPort com = openPort(prompt);
			if (com == null) return;
			Cursor.Current = Cursors.WaitCursor;
			int length;
			int sw = 0;
			try
			{
				// Stale input is discarded so an earlier reply is not taken as an answer; each
				// byte may then take up to 2000 ms.
				com.flashReceivBuffer();
				com.ReadTimeout = 2000;
				for (sw = 0; sw < GT.memSw.Length; ++sw)
				{
					com.Write(GT.memorySwDataSend(sw, out length), 0, length);
					// The reply's first three bytes are skipped and the fourth is the value; a
					// value of 10 shows as "0Ah".
					com.ReadByte();
					com.ReadByte();
					com.ReadByte();
					GT.memSw[sw] = com.ReadByte();
					dataGridViewSw.Rows[sw].Cells[1].Value = GT.memSw[sw].ToString("X2") + "h";
				}
				labelStatus.Text = japanese ? "読み出し完了。" : "Read.";
			}
			catch
			{
				// Rows read before the failure keep their new values.
				labelStatus.Text = japanese ? "モジュールが応答しません。" : "GT module is not responding.";
				if (prompt) MessageBox.Show(labelStatus.Text);
			}
			com.Close();
			com.Dispose();
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// 表の値（未入力は-1）
		/// </summary>
		private bool gridValues(out int[] values)
		{
			values = new int[GT.memSw.Length];
			for (int sw = 0; sw < values.Length; ++sw)
			{
				// A null cell becomes empty, and one trailing h or H is dropped: "1Ah" parses as
				// 26, "" becomes -1, and "1FF" (511) is rejected; hex parsing accepts no sign and
				// no 0x prefix.
				string text = Convert.ToString(dataGridViewSw.Rows[sw].Cells[1].Value).Trim();
				if (text.ToLower().EndsWith("h"))
					text = text.Substring(0, text.Length - 1);
				if (text == "")
				{
					values[sw] = -1;
				}
				else if (!int.TryParse(text, System.Globalization.NumberStyles.HexNumber, null, out values[sw]) || values[sw] > 0xFF)
				{
					MessageBox.Show((japanese ? "値が不正です。スイッチ " : "Invalid value. Switch ") + sw.ToString());
					// values is then only partly filled, and every caller returns without using
					// it.
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// ユーザーセットアップモードで囲んだメモリスイッチ設定コマンド
		/// </summary>
		private byte[] setupCommands(int[] values, bool changedOnly)
		{
			MemoryStream ms = new MemoryStream();
			int length;
			ms.Write(GT.userSetupModeIn(out length), 0, length);
			for (int sw = 0; sw < values.Length; ++sw)
			{
				// Blank rows are always skipped; with changedOnly, so are values equal to
				// GT.memSw. When nothing is left to set, only the enter and leave commands remain.
				if (values[sw] >= 0 && (!changedOnly || values[sw] != GT.memSw[sw]))
					ms.Write(GT.memorySwSetting(sw, values[sw], out length), 0, length);
			}
			ms.Write(GT.userSetupModeOut(out length), 0, length);
			return ms.ToArray();
		}

		private void buttonRead_Click(object sender, EventArgs e)
		{
			readSwitches(true);
		}

		private void buttonWrite_Click(object sender, EventArgs e)
		{
			int[] values;
			if (!gridValues(out values)) return;
			CommunicationPort com = openPort(true);
			if (com == null) return;
			byte[] data = setupCommands(values, true);
			if (com.Write(data, 0, data.Length))
			{
				// GT.memSw is updated only after a successful write, so the next changed-only
				// comparison uses what was sent; no reply is read to confirm it.
				for (int sw = 0; sw < values.Length; ++sw)
				{
					if (values[sw] >= 0) GT.memSw[sw] = values[sw];
				}
				labelStatus.Text = japanese ? "書き込み完了。" : "Written.";
			}
			else
			{
				labelStatus.Text = "Communication Error.";
				MessageBox.Show(labelStatus.Text);
			}
			com.Close();
			com.Dispose();
		}

		private void buttonSave_Click(object sender, EventArgs e)
		{
			int[] values;
			if (!gridValues(out values)) return;
			SaveFileDialog sfd = new SaveFileDialog();
			sfd.Filter = "Binary file(*.bin)|*.bin|All file(*.*)|*.*";
			sfd.FileName = "memsw.bin";
			if (sfd.ShowDialog() == DialogResult.OK)
			{
				saveFileName = sfd.FileName;
				// The file gets every non-blank value, changed or not.
				byte[] data = setupCommands(values, false);
				try
				{
					File.WriteAllBytes(saveFileName, data);
				}
				catch
				{
					saveFileName = ""; // 保存できなかった（呼び出し側が知らせる）
				}
				// Retry is returned whether or not the file was written; saveFileName tells the
				// two cases apart.
				DialogResult = DialogResult.Retry;
				Close();
			}
			sfd.Dispose();
		}

		private void buttonClose_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			DataGridViewTextBoxColumn columnSw = new DataGridViewTextBoxColumn();
			DataGridViewTextBoxColumn columnValue = new DataGridViewTextBoxColumn();
			components = new System.ComponentModel.Container();
			dataGridViewSw = new System.Windows.Forms.DataGridView();
			panel1 = new System.Windows.Forms.Panel();
			buttonRead = new System.Windows.Forms.Button();
			buttonWrite = new System.Windows.Forms.Button();
			buttonSave = new System.Windows.Forms.Button();
			buttonClose = new System.Windows.Forms.Button();
			labelStatus = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(dataGridViewSw)).BeginInit();
			panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// dataGridViewSw
			// 
			columnSw.HeaderText = "Switch";
			columnSw.Name = "columnSw";
			columnSw.ReadOnly = true;
			columnSw.Width = 80;
			columnValue.HeaderText = "Value (Hex)";
			columnValue.Name = "columnValue";
			columnValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			dataGridViewSw.AllowUserToAddRows = false;
			dataGridViewSw.AllowUserToDeleteRows = false;
			dataGridViewSw.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dataGridViewSw.Columns.AddRange(new DataGridViewColumn[] { columnSw, columnValue });
			dataGridViewSw.Dock = System.Windows.Forms.DockStyle.Fill;
			dataGridViewSw.Location = new System.Drawing.Point(0, 0);
			dataGridViewSw.MultiSelect = false;
			dataGridViewSw.Name = "dataGridViewSw";
			dataGridViewSw.RowHeadersVisible = false;
			dataGridViewSw.Size = new System.Drawing.Size(344, 330);
			dataGridViewSw.TabIndex = 0;
			// 
			// panel1
			// 
			panel1.Controls.Add(labelStatus);
			panel1.Controls.Add(buttonRead);
			panel1.Controls.Add(buttonWrite);
			panel1.Controls.Add(buttonSave);
			panel1.Controls.Add(buttonClose);
			panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			panel1.Location = new System.Drawing.Point(0, 330);
			panel1.Name = "panel1";
			panel1.Size = new System.Drawing.Size(344, 62);
			panel1.TabIndex = 1;
			// 
			// buttonRead
			// 
			buttonRead.Location = new System.Drawing.Point(4, 6);
			buttonRead.Name = "buttonRead";
			buttonRead.Size = new System.Drawing.Size(80, 23);
			buttonRead.TabIndex = 0;
			buttonRead.Text = "Read";
			buttonRead.UseVisualStyleBackColor = true;
			buttonRead.Click += new System.EventHandler(buttonRead_Click);
			// 
			// buttonWrite
			// 
			buttonWrite.Location = new System.Drawing.Point(88, 6);
			buttonWrite.Name = "buttonWrite";
			buttonWrite.Size = new System.Drawing.Size(80, 23);
			buttonWrite.TabIndex = 1;
			buttonWrite.Text = "Write";
			buttonWrite.UseVisualStyleBackColor = true;
			buttonWrite.Click += new System.EventHandler(buttonWrite_Click);
			// 
			// buttonSave
			// 
			buttonSave.Location = new System.Drawing.Point(172, 6);
			buttonSave.Name = "buttonSave";
			buttonSave.Size = new System.Drawing.Size(80, 23);
			buttonSave.TabIndex = 2;
			buttonSave.Text = "Save File";
			buttonSave.UseVisualStyleBackColor = true;
			buttonSave.Click += new System.EventHandler(buttonSave_Click);
			// 
			// buttonClose
			// 
			buttonClose.Location = new System.Drawing.Point(256, 6);
			buttonClose.Name = "buttonClose";
			buttonClose.Size = new System.Drawing.Size(80, 23);
			buttonClose.TabIndex = 3;
			buttonClose.Text = "Close";
			buttonClose.UseVisualStyleBackColor = true;
			buttonClose.Click += new System.EventHandler(buttonClose_Click);
			// 
			// labelStatus
			// 
			labelStatus.AutoSize = true;
			labelStatus.Location = new System.Drawing.Point(6, 38);
			labelStatus.Name = "labelStatus";
			labelStatus.Size = new System.Drawing.Size(0, 13);
			labelStatus.TabIndex = 4;
			// 
			// memSw
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			CancelButton = buttonClose;
			ClientSize = new System.Drawing.Size(344, 392);
			this.Controls.Add(dataGridViewSw);
			this.Controls.Add(panel1);
			MaximizeBox = false;
			MinimizeBox = false;
			this.Name = "memSw";
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Memory Switches";
			Shown += new System.EventHandler(memSw_Shown);
			((System.ComponentModel.ISupportInitialize)(dataGridViewSw)).EndInit();
			panel1.ResumeLayout(false);
			panel1.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
