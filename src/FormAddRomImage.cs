/*
 * Modal picker that previews the image chosen in comboBox1 and closes with OK only when the typed
 * text matches the selected item. Bitmaps and packaged flags are read from Form1.fromImageBmp and
 * Form1.packaged at the selected index, so the combo's item order must match those lists. The
 * preview keeps the image's aspect ratio inside the designer-sized picture box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GTOMP
{
	public class FormAddRomImage : Form
	{
		private IContainer components;

		private Button buttonOK;

		private Button buttonCancel;

		public ComboBox comboBox1;

		private PictureBox pictureBox1;

		private System.Windows.Forms.Label labelResolution;

		private System.Windows.Forms.Label labelPackaged;

		private int imgW;

		private int imgH;

		public FormAddRomImage()
		{
			this.InitializeComponent();
			// Designer size of the preview box (128x78), kept as the fixed bounds every fitted
			// preview must stay within.
			this.imgW = this.pictureBox1.Width;
			this.imgH = this.pictureBox1.Height;
			base.DialogResult = DialogResult.Cancel;
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			if (this.comboBox1.SelectedIndex >= 0 && this.comboBox1.Text == this.comboBox1.Items[this.comboBox1.SelectedIndex].ToString())
			{
				base.DialogResult = DialogResult.OK;
				base.Close();
				return;
			}
			MessageBox.Show("");
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.Cancel;
			base.Close();
		}

		private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			// A copy is shown, and the previous preview image is disposed so it is released.
			Bitmap bitmap = new Bitmap((Image)Form1.fromImageBmp[this.comboBox1.SelectedIndex]);
			if (this.pictureBox1.Image != null)
			{
				this.pictureBox1.Image.Dispose();
			}
			this.pictureBox1.Image = bitmap;
			this.labelResolution.Text = bitmap.Width.ToString() + " x " + bitmap.Height.ToString();
			// Ratios are compared as integer percentages. A 128x78 box gives 164 and a 320x240
			// image gives 133, so height stays 78 and width becomes 320*78/240 = 104.
			if (checked(this.imgW * 100 / this.imgH) > checked(bitmap.Width * 100 / bitmap.Height))
			{
				this.pictureBox1.Height = this.imgH;
				checked
				{
					this.pictureBox1.Width = bitmap.Width * this.imgH / bitmap.Height;
				}
			}
			else
			{
				this.pictureBox1.Width = this.imgW;
				checked
				{
					this.pictureBox1.Height = bitmap.Height * this.imgW / bitmap.Width;
				}
			}
			if (Form1.packaged[this.comboBox1.SelectedIndex])
			{
				this.labelPackaged.Text = "Packaged Image";
				return;
			}
			this.labelPackaged.Text = "";
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FormAddRomImage));
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			this.comboBox1 = new ComboBox();
			this.pictureBox1 = new PictureBox();
			this.labelResolution = new System.Windows.Forms.Label();
			this.labelPackaged = new System.Windows.Forms.Label();
			((ISupportInitialize)this.pictureBox1).BeginInit();
			base.SuspendLayout();
			this.buttonOK.Location = new Point(155, 128);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new Size(108, 23);
			this.buttonOK.TabIndex = 0;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point(298, 128);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size(108, 23);
			this.buttonCancel.TabIndex = 0;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
			this.comboBox1.FormattingEnabled = true;
			this.comboBox1.Location = new Point(16, 50);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new Size(390, 21);
			this.comboBox1.TabIndex = 1;
			this.comboBox1.SelectedIndexChanged += new EventHandler(this.comboBox1_SelectedIndexChanged);
			this.pictureBox1.Location = new Point(17, 90);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new Size(128, 78);
			this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 2;
			this.pictureBox1.TabStop = false;
			this.labelResolution.AutoSize = true;
			this.labelResolution.Location = new Point(161, 91);
			this.labelResolution.Name = "labelResolution";
			this.labelResolution.Size = new Size(42, 13);
			this.labelResolution.TabIndex = 3;
			this.labelResolution.Text = "__ x __";
			this.labelPackaged.AutoSize = true;
			this.labelPackaged.Location = new Point(322, 87);
			this.labelPackaged.Name = "labelPackaged";
			this.labelPackaged.Size = new Size(13, 13);
			this.labelPackaged.TabIndex = 4;
			this.labelPackaged.Text = "--";
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.CancelButton = this.buttonCancel;
			base.ClientSize = new Size(432, 179);
			base.Controls.Add(this.labelPackaged);
			base.Controls.Add(this.labelResolution);
			base.Controls.Add(this.pictureBox1);
			base.Controls.Add(this.comboBox1);
			base.Controls.Add(this.buttonCancel);
			base.Controls.Add(this.buttonOK);
			base.Icon = (Icon)resources.GetObject("$this.Icon");
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "FormAddRomImage";
			this.Text = "FormAddRomImage";
			((ISupportInitialize)this.pictureBox1).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
