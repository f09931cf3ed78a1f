/*
 * Dialog with one text box and OK and Cancel buttons; Enter and Escape close it with the matching
 * DialogResult.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GTOMP
{
	/// <summary>
	/// 項目（言語）名の入力ダイアログ
	/// </summary>
	public class addItem : Form
	{
		public TextBox textBox1;

		private Button buttonOK;

		private Button buttonCancel;

		public addItem()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			textBox1 = new System.Windows.Forms.TextBox();
			buttonOK = new System.Windows.Forms.Button();
			buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// textBox1
			// 
			textBox1.Location = new System.Drawing.Point(12, 12);
			textBox1.Name = "textBox1";
			textBox1.Size = new System.Drawing.Size(236, 20);
			textBox1.TabIndex = 0;
			// 
			// buttonOK
			// 
			buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			buttonOK.Location = new System.Drawing.Point(64, 42);
			buttonOK.Name = "buttonOK";
			buttonOK.Size = new System.Drawing.Size(90, 23);
			buttonOK.TabIndex = 1;
			buttonOK.Text = "OK";
			buttonOK.UseVisualStyleBackColor = true;
			// 
			// buttonCancel
			// 
			buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			buttonCancel.Location = new System.Drawing.Point(158, 42);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new System.Drawing.Size(90, 23);
			buttonCancel.TabIndex = 2;
			buttonCancel.Text = "Cancel";
			buttonCancel.UseVisualStyleBackColor = true;
			// 
			// addItem
			// 
			AcceptButton = buttonOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			CancelButton = buttonCancel;
			ClientSize = new System.Drawing.Size(260, 77);
			this.Controls.Add(textBox1);
			this.Controls.Add(buttonOK);
			this.Controls.Add(buttonCancel);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			this.Name = "addItem";
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "addItem";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
