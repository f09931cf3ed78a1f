/*
 * Dialog that writes one file to each serial port checked in the list, one port after another, and
 * adds one result line per port. writePort opens the port at bps with no parity. It then sends the
 * file named by tempFileName in 100 KB chunks and moves the progress bar after each chunk.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using QuaretiaUSBCOM;

namespace GTOMP
{
	/// <summary>
	/// "Quaretia Display" 選択時の書き込みダイアログ（チェックしたポートすべてに書き込む）
	/// </summary>
	public class MultiWrite : Form
	{
		public int bps = 38400;

		public string tempFileName = "";

		private System.ComponentModel.IContainer components;

		public CheckedListBox checkedListBox1;

		private TextBox textBoxResult;

		private ProgressBar progressBar1;

		private Panel panel1;

		private Button buttonWrite;

		private Button buttonClose;

		public MultiWrite()
		{
			InitializeComponent();
		}

		/// <summary>
		/// 1ポートに100KBずつ書き込む
		/// </summary>
		private string writePort(string portName)
		{
			CommunicationPort com = new CommunicationPort(portName, bps, Parity.None);
			try
			{
				com.Open();
			}
			catch
			{
				com.Dispose();
				return "Fail to open comport.";
			}
			string result = "OK";
			FileStream fl = File.OpenRead(tempFileName);
			progressBar1.Value = 0;
			byte[] data = new byte[100 * 1024];
			for (long i = 0; i < fl.Length; i += 100 * 1024)
			{
				int size;
				// Chunk size is the remaining byte count capped at 100 KB; a 250 KB file goes out
				// as 100, 100 and 50 KB.
				if ((size = (int)(fl.Length - i)) > 100 * 1024) size = 100 * 1024;
				fl.Read(data, 0, size);
				// The first failed write stops this port, so the text shows the error rather than
				// "OK".
				if (!com.Write(data, 0, size))
				{
					result = "Communication Error.";
					break;
				}
				// Percent of bytes sent; after the second chunk of a 250 KB file this is 200 * 100
				// / 250 = 80.
				progressBar1.Value = (int)((i + size) * 100 / fl.Length);
				// The loop runs on the UI thread, so without this forced repaint the bar would not
				// update until all ports were done.
				progressBar1.Refresh();
			}
			fl.Close();
			fl.Dispose();
			com.Close();
			com.Dispose();
			return result;
		}

		private void buttonWrite_Click(object sender, EventArgs e)
		{
			if (checkedListBox1.CheckedItems.Count == 0)
			{
				MessageBox.Show("Please select port.");
				return;
			}
			buttonWrite.Enabled = false;
			Cursor.Current = Cursors.WaitCursor;
			textBoxResult.Text = "";
			foreach (object item in checkedListBox1.CheckedItems)
			{
				textBoxResult.AppendText(item.ToString() + " : ");
				// Repaints now so the port name shows before writePort blocks the UI thread.
				textBoxResult.Refresh();
				textBoxResult.AppendText(writePort(item.ToString()) + "\r\n");
			}
			progressBar1.Value = 0;
			Cursor.Current = Cursors.Default;
			buttonWrite.Enabled = true;
		}

		private void buttonClose_Click(object sender, EventArgs e)
		{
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
			components = new System.ComponentModel.Container();
			checkedListBox1 = new System.Windows.Forms.CheckedListBox();
			textBoxResult = new System.Windows.Forms.TextBox();
			progressBar1 = new System.Windows.Forms.ProgressBar();
			panel1 = new System.Windows.Forms.Panel();
			buttonWrite = new System.Windows.Forms.Button();
			buttonClose = new System.Windows.Forms.Button();
			panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// checkedListBox1
			// 
			checkedListBox1.CheckOnClick = true;
			checkedListBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			checkedListBox1.FormattingEnabled = true;
			checkedListBox1.Location = new System.Drawing.Point(0, 0);
			checkedListBox1.Name = "checkedListBox1";
			checkedListBox1.Size = new System.Drawing.Size(344, 150);
			checkedListBox1.TabIndex = 0;
			// 
			// textBoxResult
			// 
			textBoxResult.Dock = System.Windows.Forms.DockStyle.Bottom;
			textBoxResult.Location = new System.Drawing.Point(0, 150);
			textBoxResult.Multiline = true;
			textBoxResult.Name = "textBoxResult";
			textBoxResult.ReadOnly = true;
			textBoxResult.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			textBoxResult.Size = new System.Drawing.Size(344, 90);
			textBoxResult.TabIndex = 1;
			// 
			// progressBar1
			// 
			progressBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
			progressBar1.Location = new System.Drawing.Point(0, 240);
			progressBar1.Name = "progressBar1";
			progressBar1.Size = new System.Drawing.Size(344, 16);
			progressBar1.TabIndex = 2;
			// 
			// panel1
			// 
			panel1.Controls.Add(buttonWrite);
			panel1.Controls.Add(buttonClose);
			panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			panel1.Location = new System.Drawing.Point(0, 256);
			panel1.Name = "panel1";
			panel1.Size = new System.Drawing.Size(344, 35);
			panel1.TabIndex = 3;
			// 
			// buttonWrite
			// 
			buttonWrite.Location = new System.Drawing.Point(128, 6);
			buttonWrite.Name = "buttonWrite";
			buttonWrite.Size = new System.Drawing.Size(104, 23);
			buttonWrite.TabIndex = 0;
			buttonWrite.Text = "Write";
			buttonWrite.UseVisualStyleBackColor = true;
			buttonWrite.Click += new System.EventHandler(buttonWrite_Click);
			// 
			// buttonClose
			// 
			buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			buttonClose.Location = new System.Drawing.Point(236, 6);
			buttonClose.Name = "buttonClose";
			buttonClose.Size = new System.Drawing.Size(104, 23);
			buttonClose.TabIndex = 1;
			buttonClose.Text = "Close";
			buttonClose.UseVisualStyleBackColor = true;
			buttonClose.Click += new System.EventHandler(buttonClose_Click);
			// 
			// MultiWrite
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			CancelButton = buttonClose;
			ClientSize = new System.Drawing.Size(344, 291);
			this.Controls.Add(checkedListBox1);
			this.Controls.Add(textBoxResult);
			this.Controls.Add(progressBar1);
			this.Controls.Add(panel1);
			MaximizeBox = false;
			MinimizeBox = false;
			this.Name = "MultiWrite";
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Write to Displays";
			panel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
