/*
 * Small fixed dialog whose only button, Abort, closes it. Escape closes it too, because that
 * button is also the cancel button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GTOMP
{
	/// <summary>
	/// "Slideshow by map" の間表示するダイアログ（button1で閉じる）
	/// </summary>
	public class Slidshow : Form
	{
		public Button button1;

		public Slidshow()
		{
			InitializeComponent();
		}

		private void button1_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void InitializeComponent()
		{
			button1 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// button1
			// 
			button1.Location = new System.Drawing.Point(60, 20);
			button1.Name = "button1";
			button1.Size = new System.Drawing.Size(104, 23);
			button1.TabIndex = 0;
			button1.Text = "Abort";
			button1.UseVisualStyleBackColor = true;
			button1.Click += new System.EventHandler(button1_Click);
			// 
			// Slidshow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			CancelButton = button1;
			ClientSize = new System.Drawing.Size(224, 63);
			this.Controls.Add(button1);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			this.Name = "Slidshow";
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Slideshow";
			this.ResumeLayout(false);
		}
	}
}
