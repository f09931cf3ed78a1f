/*
 * Borderless, topmost window centered on the screen that shows the constructor's message in a
 * centered label.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GTOMP
{
	/// <summary>
	/// 処理中に表示する枠なしの小さなウィンドウ
	/// </summary>
	public class waitWhile : Form
	{
		private System.Windows.Forms.Label labelMessage;

		public waitWhile(String message)
		{
			InitializeComponent();
			labelMessage.Text = message;
		}

		private void InitializeComponent()
		{
			labelMessage = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// labelMessage
			// 
			labelMessage.Dock = System.Windows.Forms.DockStyle.Fill;
			labelMessage.Location = new System.Drawing.Point(0, 0);
			labelMessage.Name = "labelMessage";
			labelMessage.Size = new System.Drawing.Size(300, 80);
			labelMessage.TabIndex = 0;
			labelMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// waitWhile
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Info;
			ClientSize = new System.Drawing.Size(300, 80);
			this.Controls.Add(labelMessage);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "waitWhile";
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			TopMost = true;
			this.Text = "waitWhile";
			this.ResumeLayout(false);
		}
	}
}
