using System;
namespace JaltaNex
{
    partial class thresholdRecommend
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(thresholdRecommend));
            this.comboBoxModel = new System.Windows.Forms.ComboBox();
            this.labelModel = new System.Windows.Forms.Label();
            this.labelPermittivity = new System.Windows.Forms.Label();
            this.groupBoxCover = new System.Windows.Forms.GroupBox();
            this.radioButtonAcrylic = new System.Windows.Forms.RadioButton();
            this.radioButtonGlass = new System.Windows.Forms.RadioButton();
            this.labelThickness = new System.Windows.Forms.Label();
            this.labelGap = new System.Windows.Forms.Label();
            this.groupBoxCondition = new System.Windows.Forms.GroupBox();
            this.radioButtonWet2 = new System.Windows.Forms.RadioButton();
            this.radioButtonWet1 = new System.Windows.Forms.RadioButton();
            this.radioButtonDry = new System.Windows.Forms.RadioButton();
            this.textBoxRPerm = new System.Windows.Forms.TextBox();
            this.textBoxThick = new System.Windows.Forms.TextBox();
            this.textBoxGap = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonCalc = new System.Windows.Forms.Button();
            this.buttonMem = new System.Windows.Forms.Button();
            this.buttonSet = new System.Windows.Forms.Button();
            this.textBoxThreshold = new System.Windows.Forms.TextBox();
            this.labelRecommend = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.groupBoxCover.SuspendLayout();
            this.groupBoxCondition.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBoxModel
            // 
            this.comboBoxModel.FormattingEnabled = true;
            this.comboBoxModel.Location = new System.Drawing.Point(89, 8);
            this.comboBoxModel.Name = "comboBoxModel";
            this.comboBoxModel.Size = new System.Drawing.Size(398, 20);
            this.comboBoxModel.TabIndex = 0;
            // 
            // labelModel
            // 
            this.labelModel.AutoSize = true;
            this.labelModel.Location = new System.Drawing.Point(31, 13);
            this.labelModel.Name = "labelModel";
            this.labelModel.Size = new System.Drawing.Size(35, 12);
            this.labelModel.TabIndex = 1;
            this.labelModel.Text = "Model";
            // 
            // labelPermittivity
            // 
            this.labelPermittivity.AutoSize = true;
            this.labelPermittivity.Location = new System.Drawing.Point(26, 98);
            this.labelPermittivity.Name = "labelPermittivity";
            this.labelPermittivity.Size = new System.Drawing.Size(110, 12);
            this.labelPermittivity.TabIndex = 1;
            this.labelPermittivity.Text = "Relative Permittivity";
            // 
            // groupBoxCover
            // 
            this.groupBoxCover.Controls.Add(this.radioButtonAcrylic);
            this.groupBoxCover.Controls.Add(this.radioButtonGlass);
            this.groupBoxCover.Location = new System.Drawing.Point(11, 54);
            this.groupBoxCover.Name = "groupBoxCover";
            this.groupBoxCover.Size = new System.Drawing.Size(453, 42);
            this.groupBoxCover.TabIndex = 2;
            this.groupBoxCover.TabStop = false;
            this.groupBoxCover.Text = "Cover Material";
            // 
            // radioButtonAcrylic
            // 
            this.radioButtonAcrylic.AutoSize = true;
            this.radioButtonAcrylic.Location = new System.Drawing.Point(209, 15);
            this.radioButtonAcrylic.Name = "radioButtonAcrylic";
            this.radioButtonAcrylic.Size = new System.Drawing.Size(59, 16);
            this.radioButtonAcrylic.TabIndex = 2;
            this.radioButtonAcrylic.Text = "Acrylic";
            this.radioButtonAcrylic.UseVisualStyleBackColor = true;
            this.radioButtonAcrylic.CheckedChanged += new System.EventHandler(this.radioButtonAcrylic_CheckedChanged);
            // 
            // radioButtonGlass
            // 
            this.radioButtonGlass.AutoSize = true;
            this.radioButtonGlass.Location = new System.Drawing.Point(103, 15);
            this.radioButtonGlass.Name = "radioButtonGlass";
            this.radioButtonGlass.Size = new System.Drawing.Size(83, 16);
            this.radioButtonGlass.TabIndex = 2;
            this.radioButtonGlass.Text = "Soda-Glass";
            this.radioButtonGlass.UseVisualStyleBackColor = true;
            this.radioButtonGlass.CheckedChanged += new System.EventHandler(this.radioButtonGlass_CheckedChanged);
            // 
            // labelThickness
            // 
            this.labelThickness.AutoSize = true;
            this.labelThickness.Location = new System.Drawing.Point(26, 120);
            this.labelThickness.Name = "labelThickness";
            this.labelThickness.Size = new System.Drawing.Size(87, 12);
            this.labelThickness.TabIndex = 1;
            this.labelThickness.Text = "Thickness (mm)";
            // 
            // labelGap
            // 
            this.labelGap.AutoSize = true;
            this.labelGap.Location = new System.Drawing.Point(30, 141);
            this.labelGap.Name = "labelGap";
            this.labelGap.Size = new System.Drawing.Size(74, 12);
            this.labelGap.TabIndex = 3;
            this.labelGap.Text = "Air Gap (mm)";
            // 
            // groupBoxCondition
            // 
            this.groupBoxCondition.Controls.Add(this.radioButtonWet2);
            this.groupBoxCondition.Controls.Add(this.radioButtonWet1);
            this.groupBoxCondition.Controls.Add(this.radioButtonDry);
            this.groupBoxCondition.Location = new System.Drawing.Point(11, 3);
            this.groupBoxCondition.Name = "groupBoxCondition";
            this.groupBoxCondition.Size = new System.Drawing.Size(453, 45);
            this.groupBoxCondition.TabIndex = 4;
            this.groupBoxCondition.TabStop = false;
            this.groupBoxCondition.Text = "Condition";
            // 
            // radioButtonWet2
            // 
            this.radioButtonWet2.AutoSize = true;
            this.radioButtonWet2.Enabled = false;
            this.radioButtonWet2.Location = new System.Drawing.Point(291, 18);
            this.radioButtonWet2.Name = "radioButtonWet2";
            this.radioButtonWet2.Size = new System.Drawing.Size(48, 16);
            this.radioButtonWet2.TabIndex = 2;
            this.radioButtonWet2.Text = "Wet2";
            this.radioButtonWet2.UseVisualStyleBackColor = true;
            this.radioButtonWet2.CheckedChanged += new System.EventHandler(this.radioButtonWet2_CheckedChanged);
            // 
            // radioButtonWet1
            // 
            this.radioButtonWet1.AutoSize = true;
            this.radioButtonWet1.Location = new System.Drawing.Point(181, 18);
            this.radioButtonWet1.Name = "radioButtonWet1";
            this.radioButtonWet1.Size = new System.Drawing.Size(89, 16);
            this.radioButtonWet1.TabIndex = 1;
            this.radioButtonWet1.Text = "Wet1 (Spray)";
            this.radioButtonWet1.UseVisualStyleBackColor = true;
            this.radioButtonWet1.CheckedChanged += new System.EventHandler(this.radioButtonWet1_CheckedChanged);
            // 
            // radioButtonDry
            // 
            this.radioButtonDry.AutoSize = true;
            this.radioButtonDry.Location = new System.Drawing.Point(103, 20);
            this.radioButtonDry.Name = "radioButtonDry";
            this.radioButtonDry.Size = new System.Drawing.Size(41, 16);
            this.radioButtonDry.TabIndex = 0;
            this.radioButtonDry.Text = "Dry";
            this.radioButtonDry.UseVisualStyleBackColor = true;
            this.radioButtonDry.CheckedChanged += new System.EventHandler(this.radioButtonDry_CheckedChanged);
            // 
            // textBoxRPerm
            // 
            this.textBoxRPerm.Location = new System.Drawing.Point(188, 98);
            this.textBoxRPerm.Name = "textBoxRPerm";
            this.textBoxRPerm.Size = new System.Drawing.Size(100, 19);
            this.textBoxRPerm.TabIndex = 5;
            this.textBoxRPerm.Text = "1";
            this.textBoxRPerm.TextChanged += new System.EventHandler(this.textBoxRPerm_TextChanged);
            // 
            // textBoxThick
            // 
            this.textBoxThick.Location = new System.Drawing.Point(188, 119);
            this.textBoxThick.Name = "textBoxThick";
            this.textBoxThick.Size = new System.Drawing.Size(100, 19);
            this.textBoxThick.TabIndex = 6;
            this.textBoxThick.Text = "3";
            this.textBoxThick.TextChanged += new System.EventHandler(this.textBoxThick_TextChanged);
            // 
            // textBoxGap
            // 
            this.textBoxGap.Location = new System.Drawing.Point(188, 140);
            this.textBoxGap.Name = "textBoxGap";
            this.textBoxGap.Size = new System.Drawing.Size(100, 19);
            this.textBoxGap.TabIndex = 6;
            this.textBoxGap.Text = "0.5";
            this.textBoxGap.TextChanged += new System.EventHandler(this.textBoxGap_TextChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonCalc);
            this.panel1.Controls.Add(this.buttonMem);
            this.panel1.Controls.Add(this.buttonSet);
            this.panel1.Controls.Add(this.textBoxThreshold);
            this.panel1.Controls.Add(this.labelRecommend);
            this.panel1.Location = new System.Drawing.Point(19, 268);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(473, 36);
            this.panel1.TabIndex = 7;
            // 
            // buttonCalc
            // 
            this.buttonCalc.Location = new System.Drawing.Point(188, 7);
            this.buttonCalc.Name = "buttonCalc";
            this.buttonCalc.Size = new System.Drawing.Size(60, 21);
            this.buttonCalc.TabIndex = 3;
            this.buttonCalc.Text = "Calc.";
            this.buttonCalc.UseVisualStyleBackColor = true;
            this.buttonCalc.Click += new System.EventHandler(this.buttonCalc_Click);
            // 
            // buttonMem
            // 
            this.buttonMem.Location = new System.Drawing.Point(356, 6);
            this.buttonMem.Name = "buttonMem";
            this.buttonMem.Size = new System.Drawing.Size(100, 21);
            this.buttonMem.TabIndex = 2;
            this.buttonMem.Text = "Save Threshold";
            this.buttonMem.UseVisualStyleBackColor = true;
            // 
            // buttonSet
            // 
            this.buttonSet.Location = new System.Drawing.Point(255, 7);
            this.buttonSet.Name = "buttonSet";
            this.buttonSet.Size = new System.Drawing.Size(95, 21);
            this.buttonSet.TabIndex = 2;
            this.buttonSet.Text = "Set Threshold";
            this.buttonSet.UseVisualStyleBackColor = true;
            // 
            // textBoxThreshold
            // 
            this.textBoxThreshold.Location = new System.Drawing.Point(123, 8);
            this.textBoxThreshold.Name = "textBoxThreshold";
            this.textBoxThreshold.Size = new System.Drawing.Size(58, 19);
            this.textBoxThreshold.TabIndex = 1;
            // 
            // labelRecommend
            // 
            this.labelRecommend.AutoSize = true;
            this.labelRecommend.Location = new System.Drawing.Point(6, 15);
            this.labelRecommend.Name = "labelRecommend";
            this.labelRecommend.Size = new System.Drawing.Size(113, 12);
            this.labelRecommend.TabIndex = 0;
            this.labelRecommend.Text = "Calculated Threshold";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.groupBoxCondition);
            this.panel2.Controls.Add(this.groupBoxCover);
            this.panel2.Controls.Add(this.textBoxGap);
            this.panel2.Controls.Add(this.labelPermittivity);
            this.panel2.Controls.Add(this.textBoxThick);
            this.panel2.Controls.Add(this.labelThickness);
            this.panel2.Controls.Add(this.textBoxRPerm);
            this.panel2.Controls.Add(this.labelGap);
            this.panel2.Location = new System.Drawing.Point(19, 97);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(474, 166);
            this.panel2.TabIndex = 8;
            // 
            // textBox1
            // 
            this.textBox1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.textBox1.Location = new System.Drawing.Point(20, 40);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(472, 51);
            this.textBox1.TabIndex = 9;
            this.textBox1.Text = resources.GetString("textBox1.Text");
            // 
            // thresholdRecommend
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(505, 313);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.labelModel);
            this.Controls.Add(this.comboBoxModel);
            this.MaximizeBox = false;
            this.Name = "thresholdRecommend";
            this.Text = "thresholdRecommend";
            this.Load += new System.EventHandler(this.thresholdRecommend_Load);
            this.groupBoxCover.ResumeLayout(false);
            this.groupBoxCover.PerformLayout();
            this.groupBoxCondition.ResumeLayout(false);
            this.groupBoxCondition.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelModel;
        private System.Windows.Forms.Label labelPermittivity;
        private System.Windows.Forms.GroupBox groupBoxCover;
        private System.Windows.Forms.RadioButton radioButtonAcrylic;
        private System.Windows.Forms.RadioButton radioButtonGlass;
        private System.Windows.Forms.Label labelThickness;
        internal System.Windows.Forms.ComboBox comboBoxModel;
        private System.Windows.Forms.Label labelGap;
        private System.Windows.Forms.GroupBox groupBoxCondition;
        private System.Windows.Forms.RadioButton radioButtonWet2;
        private System.Windows.Forms.RadioButton radioButtonWet1;
        private System.Windows.Forms.RadioButton radioButtonDry;
        private System.Windows.Forms.TextBox textBoxRPerm;
        private System.Windows.Forms.TextBox textBoxThick;
        private System.Windows.Forms.TextBox textBoxGap;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button buttonMem;
        private System.Windows.Forms.Button buttonSet;
        private System.Windows.Forms.TextBox textBoxThreshold;
        private System.Windows.Forms.Label labelRecommend;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button buttonCalc;
        internal System.Windows.Forms.TextBox textBox1;
    }
}
