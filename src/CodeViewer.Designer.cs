namespace GTOMP
{
    partial class CodeViewer
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            Sgry.Azuki.FontInfo fontInfo1 = new Sgry.Azuki.FontInfo();
            Sgry.Azuki.FontInfo fontInfo2 = new Sgry.Azuki.FontInfo();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CodeViewer));
            this.panelBottom = new System.Windows.Forms.Panel();
            this.buttonStartPMacro = new System.Windows.Forms.Button();
            this.buttonWritePMacro = new System.Windows.Forms.Button();
            this.buttonUpdatePort = new System.Windows.Forms.Button();
            this.comboBox2 = new System.Windows.Forms.ComboBox();
            this.checkBoxOption = new System.Windows.Forms.CheckBox();
            this.button1 = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.buttonSaveBin = new System.Windows.Forms.Button();
            this.buttonOpenMnemonic = new System.Windows.Forms.Button();
            this.buttonSaveMnemonic = new System.Windows.Forms.Button();
            this.buttonASM = new System.Windows.Forms.Button();
            this.btnLoadBin = new System.Windows.Forms.Button();
            this.buttonViewMnemonic = new System.Windows.Forms.Button();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.azukiControl1 = new Sgry.Azuki.WinForms.AzukiControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelBinAddress = new System.Windows.Forms.Label();
            this.labelBinCode = new System.Windows.Forms.Label();
            this.splitter2 = new System.Windows.Forms.Splitter();
            this.panelCenter = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panelMnemonic = new System.Windows.Forms.Panel();
            this.azukiControl2 = new Sgry.Azuki.WinForms.AzukiControl();
            this.splitterError = new System.Windows.Forms.Splitter();
            this.panelError = new System.Windows.Forms.Panel();
            this.textBoxError = new System.Windows.Forms.TextBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.labelTag = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.labelMnemonic = new System.Windows.Forms.Label();
            this.panelBottom.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panelCenter.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panelMnemonic.SuspendLayout();
            this.panelError.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.buttonStartPMacro);
            this.panelBottom.Controls.Add(this.buttonWritePMacro);
            this.panelBottom.Controls.Add(this.buttonUpdatePort);
            this.panelBottom.Controls.Add(this.comboBox2);
            this.panelBottom.Controls.Add(this.checkBoxOption);
            this.panelBottom.Controls.Add(this.button1);
            this.panelBottom.Controls.Add(this.progressBar1);
            this.panelBottom.Controls.Add(this.buttonSaveBin);
            this.panelBottom.Controls.Add(this.buttonOpenMnemonic);
            this.panelBottom.Controls.Add(this.buttonSaveMnemonic);
            this.panelBottom.Controls.Add(this.buttonASM);
            this.panelBottom.Controls.Add(this.btnLoadBin);
            this.panelBottom.Controls.Add(this.buttonViewMnemonic);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 472);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(670, 75);
            this.panelBottom.TabIndex = 0;
            // 
            // buttonStartPMacro
            // 
            this.buttonStartPMacro.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
            this.buttonStartPMacro.Location = new System.Drawing.Point(158, 30);
            this.buttonStartPMacro.Name = "buttonStartPMacro";
            this.buttonStartPMacro.Size = new System.Drawing.Size(172, 21);
            this.buttonStartPMacro.TabIndex = 5;
            this.buttonStartPMacro.Text = "Start P Macro";
            this.buttonStartPMacro.UseVisualStyleBackColor = false;
            this.buttonStartPMacro.Click += new System.EventHandler(this.buttonStartPMacro_Click);
            // 
            // buttonWritePMacro
            // 
            this.buttonWritePMacro.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
            this.buttonWritePMacro.Location = new System.Drawing.Point(158, 7);
            this.buttonWritePMacro.Name = "buttonWritePMacro";
            this.buttonWritePMacro.Size = new System.Drawing.Size(110, 21);
            this.buttonWritePMacro.TabIndex = 2;
            this.buttonWritePMacro.Text = "Write PMacro";
            this.buttonWritePMacro.UseVisualStyleBackColor = false;
            this.buttonWritePMacro.Click += new System.EventHandler(this.buttonWritePMacro_Click);
            // 
            // buttonUpdatePort
            // 
            this.buttonUpdatePort.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.buttonUpdatePort.Location = new System.Drawing.Point(602, 51);
            this.buttonUpdatePort.Name = "buttonUpdatePort";
            this.buttonUpdatePort.Size = new System.Drawing.Size(26, 21);
            this.buttonUpdatePort.TabIndex = 8;
            this.buttonUpdatePort.Text = "V";
            this.buttonUpdatePort.UseVisualStyleBackColor = false;
            this.buttonUpdatePort.Visible = false;
            this.buttonUpdatePort.Click += new System.EventHandler(this.buttonUpdatePort_Click);
            // 
            // comboBox2
            // 
            this.comboBox2.FormattingEnabled = true;
            this.comboBox2.Location = new System.Drawing.Point(210, 54);
            this.comboBox2.Name = "comboBox2";
            this.comboBox2.Size = new System.Drawing.Size(386, 20);
            this.comboBox2.TabIndex = 7;
            this.comboBox2.DropDown += new System.EventHandler(this.comboBox2_DropDown);
            // 
            // checkBoxOption
            // 
            this.checkBoxOption.AutoSize = true;
            this.checkBoxOption.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
            this.checkBoxOption.Location = new System.Drawing.Point(269, 10);
            this.checkBoxOption.Name = "checkBoxOption";
            this.checkBoxOption.Size = new System.Drawing.Size(57, 16);
            this.checkBoxOption.TabIndex = 9;
            this.checkBoxOption.Text = "Option";
            this.checkBoxOption.UseVisualStyleBackColor = false;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(616, 7);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(42, 46);
            this.button1.TabIndex = 6;
            this.button1.Text = "秘密のボタン";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(13, 56);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(191, 18);
            this.progressBar1.TabIndex = 4;
            // 
            // buttonSaveBin
            // 
            this.buttonSaveBin.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
            this.buttonSaveBin.Location = new System.Drawing.Point(335, 30);
            this.buttonSaveBin.Name = "buttonSaveBin";
            this.buttonSaveBin.Size = new System.Drawing.Size(141, 21);
            this.buttonSaveBin.TabIndex = 3;
            this.buttonSaveBin.Text = "Save Binary";
            this.buttonSaveBin.UseVisualStyleBackColor = false;
            this.buttonSaveBin.Click += new System.EventHandler(this.buttonSaveBin_Click);
            // 
            // buttonOpenMnemonic
            // 
            this.buttonOpenMnemonic.Location = new System.Drawing.Point(480, 30);
            this.buttonOpenMnemonic.Name = "buttonOpenMnemonic";
            this.buttonOpenMnemonic.Size = new System.Drawing.Size(132, 21);
            this.buttonOpenMnemonic.TabIndex = 3;
            this.buttonOpenMnemonic.Text = "Open Mnemonic";
            this.buttonOpenMnemonic.UseVisualStyleBackColor = true;
            this.buttonOpenMnemonic.Click += new System.EventHandler(this.buttonOpenMnemonic_Click);
            // 
            // buttonSaveMnemonic
            // 
            this.buttonSaveMnemonic.Location = new System.Drawing.Point(480, 6);
            this.buttonSaveMnemonic.Name = "buttonSaveMnemonic";
            this.buttonSaveMnemonic.Size = new System.Drawing.Size(132, 21);
            this.buttonSaveMnemonic.TabIndex = 3;
            this.buttonSaveMnemonic.Text = "Save Mnemonic";
            this.buttonSaveMnemonic.UseVisualStyleBackColor = true;
            this.buttonSaveMnemonic.Click += new System.EventHandler(this.buttonSaveMnemonic_Click);
            // 
            // buttonASM
            // 
            this.buttonASM.Location = new System.Drawing.Point(335, 6);
            this.buttonASM.Name = "buttonASM";
            this.buttonASM.Size = new System.Drawing.Size(141, 21);
            this.buttonASM.TabIndex = 3;
            this.buttonASM.Text = "ASM";
            this.buttonASM.UseVisualStyleBackColor = true;
            this.buttonASM.Click += new System.EventHandler(this.buttonASM_Click);
            // 
            // btnLoadBin
            // 
            this.btnLoadBin.Location = new System.Drawing.Point(8, 29);
            this.btnLoadBin.Name = "btnLoadBin";
            this.btnLoadBin.Size = new System.Drawing.Size(142, 21);
            this.btnLoadBin.TabIndex = 1;
            this.btnLoadBin.Text = "Load Binary Code";
            this.btnLoadBin.UseVisualStyleBackColor = true;
            this.btnLoadBin.Click += new System.EventHandler(this.btnLoadBin_Click);
            // 
            // buttonViewMnemonic
            // 
            this.buttonViewMnemonic.Location = new System.Drawing.Point(8, 6);
            this.buttonViewMnemonic.Name = "buttonViewMnemonic";
            this.buttonViewMnemonic.Size = new System.Drawing.Size(143, 21);
            this.buttonViewMnemonic.TabIndex = 0;
            this.buttonViewMnemonic.Text = "View Mnemonic Code";
            this.buttonViewMnemonic.UseVisualStyleBackColor = true;
            this.buttonViewMnemonic.Click += new System.EventHandler(this.buttonViewMnemonic_Click);
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter1.Location = new System.Drawing.Point(0, 469);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(670, 3);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            // 
            // panelLeft
            // 
            this.panelLeft.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelLeft.Controls.Add(this.panel2);
            this.panelLeft.Controls.Add(this.panel1);
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(400, 469);
            this.panelLeft.TabIndex = 2;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.azukiControl1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 25);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(396, 440);
            this.panel2.TabIndex = 1;
            // 
            // azukiControl1
            // 
            this.azukiControl1.BackColor = System.Drawing.Color.FromArgb(192, 255, 255);
            this.azukiControl1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.azukiControl1.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.azukiControl1.DrawingOption = ((Sgry.Azuki.DrawingOption)(830));
            this.azukiControl1.FirstVisibleLine = 0;
            this.azukiControl1.Font = new System.Drawing.Font("Consolas", 9F);
            fontInfo1.Name = "Consolas";
            fontInfo1.Size = 9;
            fontInfo1.Style = System.Drawing.FontStyle.Regular;
            this.azukiControl1.FontInfo = fontInfo1;
            this.azukiControl1.ForeColor = System.Drawing.Color.Black;
            this.azukiControl1.Location = new System.Drawing.Point(20, 42);
            this.azukiControl1.Name = "azukiControl1";
            this.azukiControl1.ScrollPos = new System.Drawing.Point(0, 0);
            this.azukiControl1.Size = new System.Drawing.Size(194, 354);
            this.azukiControl1.TabIndex = 0;
            this.azukiControl1.Text = "azukiControl1";
            this.azukiControl1.ViewWidth = 4136;
            this.azukiControl1.CaretMoved += new System.EventHandler(this.azukiControl1_CaretMoved);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.labelBinAddress);
            this.panel1.Controls.Add(this.labelBinCode);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(396, 25);
            this.panel1.TabIndex = 0;
            // 
            // labelBinAddress
            // 
            this.labelBinAddress.AutoSize = true;
            this.labelBinAddress.Location = new System.Drawing.Point(179, 6);
            this.labelBinAddress.Name = "labelBinAddress";
            this.labelBinAddress.Size = new System.Drawing.Size(47, 12);
            this.labelBinAddress.TabIndex = 1;
            this.labelBinAddress.Text = "address:";
            // 
            // labelBinCode
            // 
            this.labelBinCode.AutoSize = true;
            this.labelBinCode.Location = new System.Drawing.Point(17, 8);
            this.labelBinCode.Name = "labelBinCode";
            this.labelBinCode.Size = new System.Drawing.Size(68, 12);
            this.labelBinCode.TabIndex = 0;
            this.labelBinCode.Text = "Binary Code";
            // 
            // splitter2
            // 
            this.splitter2.Location = new System.Drawing.Point(400, 0);
            this.splitter2.Name = "splitter2";
            this.splitter2.Size = new System.Drawing.Size(3, 469);
            this.splitter2.TabIndex = 3;
            this.splitter2.TabStop = false;
            // 
            // panelCenter
            // 
            this.panelCenter.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelCenter.Controls.Add(this.panel4);
            this.panelCenter.Controls.Add(this.panel3);
            this.panelCenter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCenter.Location = new System.Drawing.Point(403, 0);
            this.panelCenter.Name = "panelCenter";
            this.panelCenter.Size = new System.Drawing.Size(267, 469);
            this.panelCenter.TabIndex = 4;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.panelMnemonic);
            this.panel4.Controls.Add(this.splitterError);
            this.panel4.Controls.Add(this.panelError);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(0, 36);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(263, 429);
            this.panel4.TabIndex = 1;
            // 
            // panelMnemonic
            // 
            this.panelMnemonic.Controls.Add(this.azukiControl2);
            this.panelMnemonic.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMnemonic.Location = new System.Drawing.Point(0, 0);
            this.panelMnemonic.Name = "panelMnemonic";
            this.panelMnemonic.Size = new System.Drawing.Size(263, 328);
            this.panelMnemonic.TabIndex = 3;
            // 
            // azukiControl2
            // 
            this.azukiControl2.BackColor = System.Drawing.Color.FromArgb(255, 250, 240);
            this.azukiControl2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.azukiControl2.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.azukiControl2.DrawingOption = ((Sgry.Azuki.DrawingOption)(830));
            this.azukiControl2.FirstVisibleLine = 0;
            this.azukiControl2.Font = new System.Drawing.Font("Consolas", 9F);
            fontInfo2.Name = "Consolas";
            fontInfo2.Size = 9;
            fontInfo2.Style = System.Drawing.FontStyle.Regular;
            this.azukiControl2.FontInfo = fontInfo2;
            this.azukiControl2.ForeColor = System.Drawing.Color.Black;
            this.azukiControl2.Location = new System.Drawing.Point(32, 60);
            this.azukiControl2.Name = "azukiControl2";
            this.azukiControl2.ScrollPos = new System.Drawing.Point(0, 0);
            this.azukiControl2.Size = new System.Drawing.Size(159, 221);
            this.azukiControl2.TabIndex = 0;
            this.azukiControl2.Text = "azukiControl2";
            this.azukiControl2.ViewWidth = 4136;
            this.azukiControl2.CaretMoved += new System.EventHandler(this.azukiControl2_CaretMoved);
            this.azukiControl2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.azukiControl2_KeyDown);
            this.azukiControl2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.azukiControl2_KeyPress);
            // 
            // splitterError
            // 
            this.splitterError.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitterError.Location = new System.Drawing.Point(0, 328);
            this.splitterError.Name = "splitterError";
            this.splitterError.Size = new System.Drawing.Size(263, 9);
            this.splitterError.TabIndex = 2;
            this.splitterError.TabStop = false;
            // 
            // panelError
            // 
            this.panelError.Controls.Add(this.textBoxError);
            this.panelError.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelError.Location = new System.Drawing.Point(0, 337);
            this.panelError.Name = "panelError";
            this.panelError.Size = new System.Drawing.Size(263, 92);
            this.panelError.TabIndex = 1;
            // 
            // textBoxError
            // 
            this.textBoxError.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxError.Location = new System.Drawing.Point(0, 0);
            this.textBoxError.Multiline = true;
            this.textBoxError.Name = "textBoxError";
            this.textBoxError.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxError.Size = new System.Drawing.Size(263, 92);
            this.textBoxError.TabIndex = 0;
            this.textBoxError.Click += new System.EventHandler(this.textBoxError_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.labelTag);
            this.panel3.Controls.Add(this.textBox1);
            this.panel3.Controls.Add(this.labelMnemonic);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(263, 36);
            this.panel3.TabIndex = 0;
            // 
            // labelTag
            // 
            this.labelTag.AutoSize = true;
            this.labelTag.Location = new System.Drawing.Point(10, 20);
            this.labelTag.Name = "labelTag";
            this.labelTag.Size = new System.Drawing.Size(17, 12);
            this.labelTag.TabIndex = 2;
            this.labelTag.Text = "[ ]";
            // 
            // textBox1
            // 
            this.textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox1.Location = new System.Drawing.Point(86, 0);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(177, 19);
            this.textBox1.TabIndex = 1;
            this.textBox1.Visible = false;
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            this.textBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox1_KeyPress);
            // 
            // labelMnemonic
            // 
            this.labelMnemonic.AutoSize = true;
            this.labelMnemonic.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelMnemonic.Location = new System.Drawing.Point(0, 0);
            this.labelMnemonic.Name = "labelMnemonic";
            this.labelMnemonic.Size = new System.Drawing.Size(86, 12);
            this.labelMnemonic.TabIndex = 0;
            this.labelMnemonic.Text = "Mnemonic Code";
            // 
            // CodeViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(670, 547);
            this.Controls.Add(this.panelCenter);
            this.Controls.Add(this.splitter2);
            this.Controls.Add(this.panelLeft);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panelBottom);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "CodeViewer";
            this.Text = "CodeViewer";
            this.Activated += new System.EventHandler(this.CodeViewer_Activated);
            this.Load += new System.EventHandler(this.CodeViewer_Load);
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.panelLeft.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panelCenter.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panelMnemonic.ResumeLayout(false);
            this.panelError.ResumeLayout(false);
            this.panelError.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.Splitter splitter2;
        private System.Windows.Forms.Panel panelCenter;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelBinCode;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label labelMnemonic;
        private System.Windows.Forms.Button buttonViewMnemonic;
        private System.Windows.Forms.Button btnLoadBin;
        private System.Windows.Forms.Button buttonWritePMacro;
        private System.Windows.Forms.Button buttonASM;
        public Sgry.Azuki.WinForms.AzukiControl azukiControl1;
        public Sgry.Azuki.WinForms.AzukiControl azukiControl2;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Button buttonStartPMacro;
        private System.Windows.Forms.Panel panelMnemonic;
        private System.Windows.Forms.Splitter splitterError;
        private System.Windows.Forms.Panel panelError;
        private System.Windows.Forms.TextBox textBoxError;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button buttonSaveBin;
        private System.Windows.Forms.Button buttonOpenMnemonic;
        private System.Windows.Forms.Button buttonSaveMnemonic;
        private System.Windows.Forms.Button buttonUpdatePort;
        public System.Windows.Forms.ComboBox comboBox2;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.CheckBox checkBoxOption;
        private System.Windows.Forms.Label labelBinAddress;
        private System.Windows.Forms.Label labelTag;
    }
}
