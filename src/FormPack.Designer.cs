namespace GTOMP
{
    partial class FormPack
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPack));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveTreeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.importMapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.addFilesToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createTestPatternToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.slidshowByMapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.japaneseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.englishToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.romEraseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.vCOMMapClearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.touchSettingPackageDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.storeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripMenuItem();
            this.no2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.no3ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.no4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.changeMemoeySwitchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.packageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.package1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.package2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.package3ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setPackage4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.touchSettingPackageSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripMenuItem();
            this.no1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.no2ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.no3ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.no4ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.copyFilesToWorkFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.memorySwitchesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelDisplayStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addFilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBoxAspectRatio = new System.Windows.Forms.GroupBox();
            this.comboBoxCompensate = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonAspectAdj = new System.Windows.Forms.Button();
            this.textBoxPitchY = new System.Windows.Forms.TextBox();
            this.textBoxPitchX = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.comboBoxBPS = new System.Windows.Forms.ComboBox();
            this.groupBoxMemory = new System.Windows.Forms.GroupBox();
            this.checkBoxMacroMem = new System.Windows.Forms.CheckBox();
            this.labelStartAddress = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxAddressGPROM = new System.Windows.Forms.TextBox();
            this.textBoxAddressGPRAM = new System.Windows.Forms.TextBox();
            this.textBoxAddressFROM2 = new System.Windows.Forms.TextBox();
            this.textBoxAddressImageRam = new System.Windows.Forms.TextBox();
            this.checkBoxGPROM = new System.Windows.Forms.CheckBox();
            this.checkBoxGPRAM = new System.Windows.Forms.CheckBox();
            this.checkBoxFROM2 = new System.Windows.Forms.CheckBox();
            this.checkBoxImageRam = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBoxExpFile = new System.Windows.Forms.GroupBox();
            this.buttonMap = new System.Windows.Forms.Button();
            this.buttonFile2Disp = new System.Windows.Forms.Button();
            this.radioButtonHex = new System.Windows.Forms.RadioButton();
            this.radioButtonBin = new System.Windows.Forms.RadioButton();
            this.buttonWriteDisplay = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttonAbort = new System.Windows.Forms.Button();
            this.checkBoxOnModule = new System.Windows.Forms.CheckBox();
            this.textBoxImageInfo = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxPreview = new System.Windows.Forms.TextBox();
            this.pictureBoxPreview = new System.Windows.Forms.PictureBox();
            this.groupBoxColorDepth = new System.Windows.Forms.GroupBox();
            this.panelOrientation = new System.Windows.Forms.Panel();
            this.checkBoxR270 = new System.Windows.Forms.CheckBox();
            this.checkBoxR180 = new System.Windows.Forms.CheckBox();
            this.checkBoxR90 = new System.Windows.Forms.CheckBox();
            this.checkBoxR00 = new System.Windows.Forms.CheckBox();
            this.checkBoxDither = new System.Windows.Forms.CheckBox();
            this.textBoxResolution = new System.Windows.Forms.TextBox();
            this.LabelImageResolution = new System.Windows.Forms.Label();
            this.textBoxFolderStartAdd = new System.Windows.Forms.TextBox();
            this.labelStartAdd = new System.Windows.Forms.Label();
            this.ColorNativeFormat = new System.Windows.Forms.Label();
            this.radioButtonFormatNative = new System.Windows.Forms.RadioButton();
            this.radioButton24b = new System.Windows.Forms.RadioButton();
            this.radioButton16bf = new System.Windows.Forms.RadioButton();
            this.radioButton16b = new System.Windows.Forms.RadioButton();
            this.radioButton12b = new System.Windows.Forms.RadioButton();
            this.radioButton6b = new System.Windows.Forms.RadioButton();
            this.radioButtonBmp = new System.Windows.Forms.RadioButton();
            this.radioButton24pkg = new System.Windows.Forms.RadioButton();
            this.radioButton12pkg = new System.Windows.Forms.RadioButton();
            this.radioButton6pk = new System.Windows.Forms.RadioButton();
            this.radioButton1Package = new System.Windows.Forms.RadioButton();
            this.radioButton1b = new System.Windows.Forms.RadioButton();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.comboBoxModel = new System.Windows.Forms.ComboBox();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel12 = new System.Windows.Forms.Panel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel10 = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.textBoxDebug = new System.Windows.Forms.TextBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.textBoxCursorY = new System.Windows.Forms.TextBox();
            this.buttonClearScreen = new System.Windows.Forms.Button();
            this.textBoxCursorX = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.buttonMoveCursor = new System.Windows.Forms.Button();
            this.buttonOpenMapFile = new System.Windows.Forms.Button();
            this.splitter3 = new System.Windows.Forms.Splitter();
            this.panel8 = new System.Windows.Forms.Panel();
            this.panel9 = new System.Windows.Forms.Panel();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.panel7 = new System.Windows.Forms.Panel();
            this.txtCmd = new GTOMP.TextBoxEx();
            this.panel6 = new System.Windows.Forms.Panel();
            this.btnCmdSend = new System.Windows.Forms.Button();
            this.btnCmdClear = new System.Windows.Forms.Button();
            this.splitter4 = new System.Windows.Forms.Splitter();
            this.groupBoxReadOut = new System.Windows.Forms.GroupBox();
            this.buttonReadClear = new System.Windows.Forms.Button();
            this.textBoxReadOut = new System.Windows.Forms.TextBox();
            this.splitter5 = new System.Windows.Forms.Splitter();
            this.panel11 = new System.Windows.Forms.Panel();
            this.timerSlidshow = new System.Windows.Forms.Timer(this.components);
            this.timerReadout = new System.Windows.Forms.Timer(this.components);
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBoxAspectRatio.SuspendLayout();
            this.groupBoxMemory.SuspendLayout();
            this.groupBoxExpFile.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPreview)).BeginInit();
            this.groupBoxColorDepth.SuspendLayout();
            this.panelOrientation.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel12.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel10.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel8.SuspendLayout();
            this.panel9.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel6.SuspendLayout();
            this.groupBoxReadOut.SuspendLayout();
            this.panel11.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.ToolToolStripMenuItem,
            this.helpToolStripMenuItem});
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Name = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.openToolStripMenuItem,
            this.saveTreeToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.closeToolStripMenuItem,
            this.toolStripSeparator3,
            this.importMapToolStripMenuItem,
            this.toolStripMenuItem7,
            this.addFilesToolStripMenuItem1,
            this.toolStripSeparator1,
            this.toolStripMenuItem2});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            resources.ApplyResources(this.newToolStripMenuItem, "newToolStripMenuItem");
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            resources.ApplyResources(this.openToolStripMenuItem, "openToolStripMenuItem");
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // saveTreeToolStripMenuItem
            // 
            this.saveTreeToolStripMenuItem.Name = "saveTreeToolStripMenuItem";
            resources.ApplyResources(this.saveTreeToolStripMenuItem, "saveTreeToolStripMenuItem");
            this.saveTreeToolStripMenuItem.Click += new System.EventHandler(this.saveTreeToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            resources.ApplyResources(this.saveToolStripMenuItem, "saveToolStripMenuItem");
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            resources.ApplyResources(this.closeToolStripMenuItem, "closeToolStripMenuItem");
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // importMapToolStripMenuItem
            // 
            this.importMapToolStripMenuItem.Name = "importMapToolStripMenuItem";
            resources.ApplyResources(this.importMapToolStripMenuItem, "importMapToolStripMenuItem");
            this.importMapToolStripMenuItem.Click += new System.EventHandler(this.importMapToolStripMenuItem_Click);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            resources.ApplyResources(this.toolStripMenuItem7, "toolStripMenuItem7");
            // 
            // addFilesToolStripMenuItem1
            // 
            this.addFilesToolStripMenuItem1.Name = "addFilesToolStripMenuItem1";
            resources.ApplyResources(this.addFilesToolStripMenuItem1, "addFilesToolStripMenuItem1");
            this.addFilesToolStripMenuItem1.Click += new System.EventHandler(this.addFilesToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            this.toolStripMenuItem2.Click += new System.EventHandler(this.toolStripMenuItem2_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteToolStripMenuItem});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            resources.ApplyResources(this.editToolStripMenuItem, "editToolStripMenuItem");
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteNodeToolStripMenuItem_Click);
            // 
            // ToolToolStripMenuItem
            // 
            this.ToolToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createTestPatternToolStripMenuItem,
            this.slidshowByMapToolStripMenuItem,
            this.toolStripMenuItem3,
            this.japaneseToolStripMenuItem,
            this.englishToolStripMenuItem,
            this.toolStripMenuItem4,
            this.romEraseToolStripMenuItem,
            this.vCOMMapClearToolStripMenuItem,
            this.toolStripMenuItem8,
            this.toolStripMenuItem5,
            this.touchSettingPackageDataToolStripMenuItem,
            this.toolStripMenuItem6,
            this.copyFilesToWorkFolderToolStripMenuItem,
            this.toolStripSeparator2,
            this.memorySwitchesToolStripMenuItem});
            this.ToolToolStripMenuItem.Name = "ToolToolStripMenuItem";
            resources.ApplyResources(this.ToolToolStripMenuItem, "ToolToolStripMenuItem");
            // 
            // createTestPatternToolStripMenuItem
            // 
            this.createTestPatternToolStripMenuItem.Name = "createTestPatternToolStripMenuItem";
            resources.ApplyResources(this.createTestPatternToolStripMenuItem, "createTestPatternToolStripMenuItem");
            this.createTestPatternToolStripMenuItem.Click += new System.EventHandler(this.createTestPatternToolStripMenuItem_Click);
            // 
            // slidshowByMapToolStripMenuItem
            // 
            this.slidshowByMapToolStripMenuItem.Name = "slidshowByMapToolStripMenuItem";
            resources.ApplyResources(this.slidshowByMapToolStripMenuItem, "slidshowByMapToolStripMenuItem");
            this.slidshowByMapToolStripMenuItem.Click += new System.EventHandler(this.slidshowByMapToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            // 
            // japaneseToolStripMenuItem
            // 
            this.japaneseToolStripMenuItem.CheckOnClick = true;
            this.japaneseToolStripMenuItem.Name = "japaneseToolStripMenuItem";
            resources.ApplyResources(this.japaneseToolStripMenuItem, "japaneseToolStripMenuItem");
            this.japaneseToolStripMenuItem.CheckedChanged += new System.EventHandler(this.japaneseToolStripMenuItem_CheckedChanged);
            // 
            // englishToolStripMenuItem
            // 
            this.englishToolStripMenuItem.Checked = true;
            this.englishToolStripMenuItem.CheckOnClick = true;
            this.englishToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.englishToolStripMenuItem.Name = "englishToolStripMenuItem";
            resources.ApplyResources(this.englishToolStripMenuItem, "englishToolStripMenuItem");
            this.englishToolStripMenuItem.CheckedChanged += new System.EventHandler(this.englishToolStripMenuItem_CheckedChanged);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            resources.ApplyResources(this.toolStripMenuItem4, "toolStripMenuItem4");
            // 
            // romEraseToolStripMenuItem
            // 
            this.romEraseToolStripMenuItem.Name = "romEraseToolStripMenuItem";
            resources.ApplyResources(this.romEraseToolStripMenuItem, "romEraseToolStripMenuItem");
            this.romEraseToolStripMenuItem.Click += new System.EventHandler(this.romEraseToolStripMenuItem_Click);
            // 
            // vCOMMapClearToolStripMenuItem
            // 
            this.vCOMMapClearToolStripMenuItem.Name = "vCOMMapClearToolStripMenuItem";
            resources.ApplyResources(this.vCOMMapClearToolStripMenuItem, "vCOMMapClearToolStripMenuItem");
            this.vCOMMapClearToolStripMenuItem.Click += new System.EventHandler(this.resetVCOMUSBMappingToolStripMenuItem_Click);
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            resources.ApplyResources(this.toolStripMenuItem8, "toolStripMenuItem8");
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            resources.ApplyResources(this.toolStripMenuItem5, "toolStripMenuItem5");
            this.toolStripMenuItem5.Click += new System.EventHandler(this.toolStripMenuItem5_Click);
            // 
            // touchSettingPackageDataToolStripMenuItem
            // 
            this.touchSettingPackageDataToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.storeToolStripMenuItem,
            this.changeMemoeySwitchToolStripMenuItem,
            this.touchSettingPackageSelectionToolStripMenuItem});
            this.touchSettingPackageDataToolStripMenuItem.Name = "touchSettingPackageDataToolStripMenuItem";
            resources.ApplyResources(this.touchSettingPackageDataToolStripMenuItem, "touchSettingPackageDataToolStripMenuItem");
            // 
            // storeToolStripMenuItem
            // 
            this.storeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem10,
            this.no2ToolStripMenuItem,
            this.no3ToolStripMenuItem,
            this.no4ToolStripMenuItem});
            this.storeToolStripMenuItem.Name = "storeToolStripMenuItem";
            resources.ApplyResources(this.storeToolStripMenuItem, "storeToolStripMenuItem");
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            resources.ApplyResources(this.toolStripMenuItem10, "toolStripMenuItem10");
            this.toolStripMenuItem10.Click += new System.EventHandler(this.toolStripMenuItem10_Click);
            // 
            // no2ToolStripMenuItem
            // 
            this.no2ToolStripMenuItem.Name = "no2ToolStripMenuItem";
            resources.ApplyResources(this.no2ToolStripMenuItem, "no2ToolStripMenuItem");
            this.no2ToolStripMenuItem.Click += new System.EventHandler(this.no2ToolStripMenuItem_Click);
            // 
            // no3ToolStripMenuItem
            // 
            this.no3ToolStripMenuItem.Name = "no3ToolStripMenuItem";
            resources.ApplyResources(this.no3ToolStripMenuItem, "no3ToolStripMenuItem");
            this.no3ToolStripMenuItem.Click += new System.EventHandler(this.no3ToolStripMenuItem_Click);
            // 
            // no4ToolStripMenuItem
            // 
            this.no4ToolStripMenuItem.Name = "no4ToolStripMenuItem";
            resources.ApplyResources(this.no4ToolStripMenuItem, "no4ToolStripMenuItem");
            this.no4ToolStripMenuItem.Click += new System.EventHandler(this.no4ToolStripMenuItem_Click);
            // 
            // changeMemoeySwitchToolStripMenuItem
            // 
            this.changeMemoeySwitchToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.packageToolStripMenuItem,
            this.package1ToolStripMenuItem,
            this.package2ToolStripMenuItem,
            this.package3ToolStripMenuItem,
            this.setPackage4ToolStripMenuItem});
            this.changeMemoeySwitchToolStripMenuItem.Name = "changeMemoeySwitchToolStripMenuItem";
            resources.ApplyResources(this.changeMemoeySwitchToolStripMenuItem, "changeMemoeySwitchToolStripMenuItem");
            // 
            // packageToolStripMenuItem
            // 
            this.packageToolStripMenuItem.Name = "packageToolStripMenuItem";
            resources.ApplyResources(this.packageToolStripMenuItem, "packageToolStripMenuItem");
            this.packageToolStripMenuItem.Click += new System.EventHandler(this.packageToolStripMenuItem_Click);
            // 
            // package1ToolStripMenuItem
            // 
            this.package1ToolStripMenuItem.Name = "package1ToolStripMenuItem";
            resources.ApplyResources(this.package1ToolStripMenuItem, "package1ToolStripMenuItem");
            this.package1ToolStripMenuItem.Click += new System.EventHandler(this.package1ToolStripMenuItem_Click);
            // 
            // package2ToolStripMenuItem
            // 
            this.package2ToolStripMenuItem.Name = "package2ToolStripMenuItem";
            resources.ApplyResources(this.package2ToolStripMenuItem, "package2ToolStripMenuItem");
            this.package2ToolStripMenuItem.Click += new System.EventHandler(this.package2ToolStripMenuItem_Click);
            // 
            // package3ToolStripMenuItem
            // 
            this.package3ToolStripMenuItem.Name = "package3ToolStripMenuItem";
            resources.ApplyResources(this.package3ToolStripMenuItem, "package3ToolStripMenuItem");
            this.package3ToolStripMenuItem.Click += new System.EventHandler(this.package3ToolStripMenuItem_Click);
            // 
            // setPackage4ToolStripMenuItem
            // 
            this.setPackage4ToolStripMenuItem.Name = "setPackage4ToolStripMenuItem";
            resources.ApplyResources(this.setPackage4ToolStripMenuItem, "setPackage4ToolStripMenuItem");
            this.setPackage4ToolStripMenuItem.Click += new System.EventHandler(this.setPackage4ToolStripMenuItem_Click);
            // 
            // touchSettingPackageSelectionToolStripMenuItem
            // 
            this.touchSettingPackageSelectionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem9,
            this.no1ToolStripMenuItem,
            this.no2ToolStripMenuItem1,
            this.no3ToolStripMenuItem1,
            this.no4ToolStripMenuItem1});
            this.touchSettingPackageSelectionToolStripMenuItem.Name = "touchSettingPackageSelectionToolStripMenuItem";
            resources.ApplyResources(this.touchSettingPackageSelectionToolStripMenuItem, "touchSettingPackageSelectionToolStripMenuItem");
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            resources.ApplyResources(this.toolStripMenuItem9, "toolStripMenuItem9");
            this.toolStripMenuItem9.Click += new System.EventHandler(this.toolStripMenuItem9_Click);
            // 
            // no1ToolStripMenuItem
            // 
            this.no1ToolStripMenuItem.Name = "no1ToolStripMenuItem";
            resources.ApplyResources(this.no1ToolStripMenuItem, "no1ToolStripMenuItem");
            this.no1ToolStripMenuItem.Click += new System.EventHandler(this.no1ToolStripMenuItem_Click);
            // 
            // no2ToolStripMenuItem1
            // 
            this.no2ToolStripMenuItem1.Name = "no2ToolStripMenuItem1";
            resources.ApplyResources(this.no2ToolStripMenuItem1, "no2ToolStripMenuItem1");
            this.no2ToolStripMenuItem1.Click += new System.EventHandler(this.no2ToolStripMenuItem1_Click);
            // 
            // no3ToolStripMenuItem1
            // 
            this.no3ToolStripMenuItem1.Name = "no3ToolStripMenuItem1";
            resources.ApplyResources(this.no3ToolStripMenuItem1, "no3ToolStripMenuItem1");
            this.no3ToolStripMenuItem1.Click += new System.EventHandler(this.no3ToolStripMenuItem1_Click);
            // 
            // no4ToolStripMenuItem1
            // 
            this.no4ToolStripMenuItem1.Name = "no4ToolStripMenuItem1";
            resources.ApplyResources(this.no4ToolStripMenuItem1, "no4ToolStripMenuItem1");
            this.no4ToolStripMenuItem1.Click += new System.EventHandler(this.no4ToolStripMenuItem1_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            resources.ApplyResources(this.toolStripMenuItem6, "toolStripMenuItem6");
            // 
            // copyFilesToWorkFolderToolStripMenuItem
            // 
            this.copyFilesToWorkFolderToolStripMenuItem.Name = "copyFilesToWorkFolderToolStripMenuItem";
            resources.ApplyResources(this.copyFilesToWorkFolderToolStripMenuItem, "copyFilesToWorkFolderToolStripMenuItem");
            this.copyFilesToWorkFolderToolStripMenuItem.Click += new System.EventHandler(this.copyFilesToWorkFolderToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // memorySwitchesToolStripMenuItem
            // 
            this.memorySwitchesToolStripMenuItem.Name = "memorySwitchesToolStripMenuItem";
            resources.ApplyResources(this.memorySwitchesToolStripMenuItem, "memorySwitchesToolStripMenuItem");
            this.memorySwitchesToolStripMenuItem.Click += new System.EventHandler(this.memorySwitchesToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripProgressBar1,
            this.toolStripStatusLabel1,
            this.toolStripStatusLabelDisplayStatus});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            resources.ApplyResources(this.toolStripProgressBar1, "toolStripProgressBar1");
            this.toolStripProgressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            resources.ApplyResources(this.toolStripStatusLabel1, "toolStripStatusLabel1");
            // 
            // toolStripStatusLabelDisplayStatus
            // 
            this.toolStripStatusLabelDisplayStatus.Name = "toolStripStatusLabelDisplayStatus";
            resources.ApplyResources(this.toolStripStatusLabelDisplayStatus, "toolStripStatusLabelDisplayStatus");
            // 
            // treeView1
            // 
            this.treeView1.AllowDrop = true;
            this.treeView1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeView1.ContextMenuStrip = this.contextMenuStrip1;
            resources.ApplyResources(this.treeView1, "treeView1");
            this.treeView1.LabelEdit = true;
            this.treeView1.Name = "treeView1";
            this.treeView1.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView1_AfterLabelEdit);
            this.treeView1.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeView1_ItemDrag);
            this.treeView1.Click += new System.EventHandler(this.treeView1_Click_1);
            this.treeView1.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeView1_DragDrop);
            this.treeView1.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeView1_DragEnter);
            this.treeView1.DragOver += new System.Windows.Forms.DragEventHandler(this.treeView1_DragOver);
            this.treeView1.DoubleClick += new System.EventHandler(this.treeView1_DoubleClick);
            this.treeView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeView1_KeyDown);
            this.treeView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseDown);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addFolderToolStripMenuItem,
            this.addFilesToolStripMenuItem,
            this.toolStripMenuItem1,
            this.deleteToolStripMenuItem1});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // addFolderToolStripMenuItem
            // 
            this.addFolderToolStripMenuItem.Name = "addFolderToolStripMenuItem";
            resources.ApplyResources(this.addFolderToolStripMenuItem, "addFolderToolStripMenuItem");
            this.addFolderToolStripMenuItem.Click += new System.EventHandler(this.addFolderToolStripMenuItem_Click);
            // 
            // addFilesToolStripMenuItem
            // 
            this.addFilesToolStripMenuItem.Name = "addFilesToolStripMenuItem";
            resources.ApplyResources(this.addFilesToolStripMenuItem, "addFilesToolStripMenuItem");
            this.addFilesToolStripMenuItem.Click += new System.EventHandler(this.addFilesToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // deleteToolStripMenuItem1
            // 
            this.deleteToolStripMenuItem1.Name = "deleteToolStripMenuItem1";
            resources.ApplyResources(this.deleteToolStripMenuItem1, "deleteToolStripMenuItem1");
            this.deleteToolStripMenuItem1.Click += new System.EventHandler(this.deleteNodeToolStripMenuItem_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupBoxAspectRatio);
            this.panel1.Controls.Add(this.button1);
            this.panel1.Controls.Add(this.label9);
            this.panel1.Controls.Add(this.comboBoxBPS);
            this.panel1.Controls.Add(this.groupBoxMemory);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.groupBoxExpFile);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.groupBoxColorDepth);
            this.panel1.Controls.Add(this.comboBox1);
            this.panel1.Controls.Add(this.comboBoxModel);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // groupBoxAspectRatio
            // 
            this.groupBoxAspectRatio.Controls.Add(this.comboBoxCompensate);
            this.groupBoxAspectRatio.Controls.Add(this.label3);
            this.groupBoxAspectRatio.Controls.Add(this.label2);
            this.groupBoxAspectRatio.Controls.Add(this.buttonAspectAdj);
            this.groupBoxAspectRatio.Controls.Add(this.textBoxPitchY);
            this.groupBoxAspectRatio.Controls.Add(this.textBoxPitchX);
            resources.ApplyResources(this.groupBoxAspectRatio, "groupBoxAspectRatio");
            this.groupBoxAspectRatio.Name = "groupBoxAspectRatio";
            this.groupBoxAspectRatio.TabStop = false;
            // 
            // comboBoxCompensate
            // 
            this.comboBoxCompensate.FormattingEnabled = true;
            this.comboBoxCompensate.Items.AddRange(new object[] {
            resources.GetString("comboBoxCompensate.Items"),
            resources.GetString("comboBoxCompensate.Items1"),
            resources.GetString("comboBoxCompensate.Items2")});
            resources.ApplyResources(this.comboBoxCompensate, "comboBoxCompensate");
            this.comboBoxCompensate.Name = "comboBoxCompensate";
            this.comboBoxCompensate.SelectedIndexChanged += new System.EventHandler(this.comboBoxCompensate_SelectedIndexChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // buttonAspectAdj
            // 
            resources.ApplyResources(this.buttonAspectAdj, "buttonAspectAdj");
            this.buttonAspectAdj.Name = "buttonAspectAdj";
            this.buttonAspectAdj.UseVisualStyleBackColor = true;
            this.buttonAspectAdj.Click += new System.EventHandler(this.buttonAspectAdj_Click);
            // 
            // textBoxPitchY
            // 
            resources.ApplyResources(this.textBoxPitchY, "textBoxPitchY");
            this.textBoxPitchY.Name = "textBoxPitchY";
            this.textBoxPitchY.Leave += new System.EventHandler(this.textBoxPitchY_Leave);
            // 
            // textBoxPitchX
            // 
            resources.ApplyResources(this.textBoxPitchX, "textBoxPitchX");
            this.textBoxPitchX.Name = "textBoxPitchX";
            this.textBoxPitchX.Leave += new System.EventHandler(this.textBoxPitchX_Leave);
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new System.EventHandler(this.button1_Click_1);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // comboBoxBPS
            // 
            this.comboBoxBPS.FormattingEnabled = true;
            this.comboBoxBPS.Items.AddRange(new object[] {
            resources.GetString("comboBoxBPS.Items"),
            resources.GetString("comboBoxBPS.Items1"),
            resources.GetString("comboBoxBPS.Items2"),
            resources.GetString("comboBoxBPS.Items3"),
            resources.GetString("comboBoxBPS.Items4"),
            resources.GetString("comboBoxBPS.Items5")});
            resources.ApplyResources(this.comboBoxBPS, "comboBoxBPS");
            this.comboBoxBPS.Name = "comboBoxBPS";
            // 
            // groupBoxMemory
            // 
            resources.ApplyResources(this.groupBoxMemory, "groupBoxMemory");
            this.groupBoxMemory.Controls.Add(this.checkBoxMacroMem);
            this.groupBoxMemory.Controls.Add(this.labelStartAddress);
            this.groupBoxMemory.Controls.Add(this.label5);
            this.groupBoxMemory.Controls.Add(this.label1);
            this.groupBoxMemory.Controls.Add(this.textBoxAddressGPROM);
            this.groupBoxMemory.Controls.Add(this.textBoxAddressGPRAM);
            this.groupBoxMemory.Controls.Add(this.textBoxAddressFROM2);
            this.groupBoxMemory.Controls.Add(this.textBoxAddressImageRam);
            this.groupBoxMemory.Controls.Add(this.checkBoxGPROM);
            this.groupBoxMemory.Controls.Add(this.checkBoxGPRAM);
            this.groupBoxMemory.Controls.Add(this.checkBoxFROM2);
            this.groupBoxMemory.Controls.Add(this.checkBoxImageRam);
            this.groupBoxMemory.Name = "groupBoxMemory";
            this.groupBoxMemory.TabStop = false;
            // 
            // checkBoxMacroMem
            // 
            resources.ApplyResources(this.checkBoxMacroMem, "checkBoxMacroMem");
            this.checkBoxMacroMem.Checked = true;
            this.checkBoxMacroMem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxMacroMem.Name = "checkBoxMacroMem";
            this.checkBoxMacroMem.UseVisualStyleBackColor = true;
            // 
            // labelStartAddress
            // 
            resources.ApplyResources(this.labelStartAddress, "labelStartAddress");
            this.labelStartAddress.Name = "labelStartAddress";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // textBoxAddressGPROM
            // 
            resources.ApplyResources(this.textBoxAddressGPROM, "textBoxAddressGPROM");
            this.textBoxAddressGPROM.Name = "textBoxAddressGPROM";
            this.textBoxAddressGPROM.TextChanged += new System.EventHandler(this.textBoxAddressGPROM_TextChanged);
            // 
            // textBoxAddressGPRAM
            // 
            resources.ApplyResources(this.textBoxAddressGPRAM, "textBoxAddressGPRAM");
            this.textBoxAddressGPRAM.Name = "textBoxAddressGPRAM";
            this.textBoxAddressGPRAM.TextChanged += new System.EventHandler(this.textBoxAddressGPRAM_TextChanged);
            // 
            // textBoxAddressFROM2
            // 
            resources.ApplyResources(this.textBoxAddressFROM2, "textBoxAddressFROM2");
            this.textBoxAddressFROM2.Name = "textBoxAddressFROM2";
            this.textBoxAddressFROM2.TextChanged += new System.EventHandler(this.textBoxAddressFROM2_TextChanged);
            // 
            // textBoxAddressImageRam
            // 
            resources.ApplyResources(this.textBoxAddressImageRam, "textBoxAddressImageRam");
            this.textBoxAddressImageRam.Name = "textBoxAddressImageRam";
            this.textBoxAddressImageRam.TextChanged += new System.EventHandler(this.textBoxAddressImageRam_TextChanged);
            // 
            // checkBoxGPROM
            // 
            resources.ApplyResources(this.checkBoxGPROM, "checkBoxGPROM");
            this.checkBoxGPROM.Checked = true;
            this.checkBoxGPROM.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxGPROM.Name = "checkBoxGPROM";
            this.checkBoxGPROM.UseVisualStyleBackColor = true;
            // 
            // checkBoxGPRAM
            // 
            resources.ApplyResources(this.checkBoxGPRAM, "checkBoxGPRAM");
            this.checkBoxGPRAM.Checked = true;
            this.checkBoxGPRAM.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxGPRAM.Name = "checkBoxGPRAM";
            this.checkBoxGPRAM.UseVisualStyleBackColor = true;
            // 
            // checkBoxFROM2
            // 
            resources.ApplyResources(this.checkBoxFROM2, "checkBoxFROM2");
            this.checkBoxFROM2.Checked = true;
            this.checkBoxFROM2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxFROM2.Name = "checkBoxFROM2";
            this.checkBoxFROM2.UseVisualStyleBackColor = true;
            // 
            // checkBoxImageRam
            // 
            resources.ApplyResources(this.checkBoxImageRam, "checkBoxImageRam");
            this.checkBoxImageRam.Checked = true;
            this.checkBoxImageRam.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxImageRam.Name = "checkBoxImageRam";
            this.checkBoxImageRam.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // groupBoxExpFile
            // 
            resources.ApplyResources(this.groupBoxExpFile, "groupBoxExpFile");
            this.groupBoxExpFile.Controls.Add(this.buttonMap);
            this.groupBoxExpFile.Controls.Add(this.buttonFile2Disp);
            this.groupBoxExpFile.Controls.Add(this.radioButtonHex);
            this.groupBoxExpFile.Controls.Add(this.radioButtonBin);
            this.groupBoxExpFile.Controls.Add(this.buttonWriteDisplay);
            this.groupBoxExpFile.Name = "groupBoxExpFile";
            this.groupBoxExpFile.TabStop = false;
            // 
            // buttonMap
            // 
            resources.ApplyResources(this.buttonMap, "buttonMap");
            this.buttonMap.Name = "buttonMap";
            this.buttonMap.UseVisualStyleBackColor = true;
            this.buttonMap.Click += new System.EventHandler(this.buttonMap_Click);
            // 
            // buttonFile2Disp
            // 
            resources.ApplyResources(this.buttonFile2Disp, "buttonFile2Disp");
            this.buttonFile2Disp.Name = "buttonFile2Disp";
            this.buttonFile2Disp.UseVisualStyleBackColor = true;
            this.buttonFile2Disp.Click += new System.EventHandler(this.buttonFile2Disp_Click);
            // 
            // radioButtonHex
            // 
            resources.ApplyResources(this.radioButtonHex, "radioButtonHex");
            this.radioButtonHex.Name = "radioButtonHex";
            this.radioButtonHex.UseVisualStyleBackColor = true;
            // 
            // radioButtonBin
            // 
            resources.ApplyResources(this.radioButtonBin, "radioButtonBin");
            this.radioButtonBin.Checked = true;
            this.radioButtonBin.Name = "radioButtonBin";
            this.radioButtonBin.TabStop = true;
            this.radioButtonBin.UseVisualStyleBackColor = true;
            // 
            // buttonWriteDisplay
            // 
            resources.ApplyResources(this.buttonWriteDisplay, "buttonWriteDisplay");
            this.buttonWriteDisplay.Name = "buttonWriteDisplay";
            this.buttonWriteDisplay.UseVisualStyleBackColor = true;
            this.buttonWriteDisplay.Click += new System.EventHandler(this.buttonWriteDisplay_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.buttonAbort);
            this.groupBox1.Controls.Add(this.checkBoxOnModule);
            this.groupBox1.Controls.Add(this.textBoxImageInfo);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.textBoxPreview);
            this.groupBox1.Controls.Add(this.pictureBoxPreview);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // buttonAbort
            // 
            resources.ApplyResources(this.buttonAbort, "buttonAbort");
            this.buttonAbort.Name = "buttonAbort";
            this.buttonAbort.UseVisualStyleBackColor = true;
            this.buttonAbort.Click += new System.EventHandler(this.buttonAbort_Click);
            // 
            // checkBoxOnModule
            // 
            resources.ApplyResources(this.checkBoxOnModule, "checkBoxOnModule");
            this.checkBoxOnModule.Name = "checkBoxOnModule";
            this.checkBoxOnModule.UseVisualStyleBackColor = true;
            this.checkBoxOnModule.CheckedChanged += new System.EventHandler(this.checkBoxOnModule_CheckedChanged);
            // 
            // textBoxImageInfo
            // 
            this.textBoxImageInfo.BackColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(this.textBoxImageInfo, "textBoxImageInfo");
            this.textBoxImageInfo.Name = "textBoxImageInfo";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // textBoxPreview
            // 
            resources.ApplyResources(this.textBoxPreview, "textBoxPreview");
            this.textBoxPreview.Name = "textBoxPreview";
            // 
            // pictureBoxPreview
            // 
            resources.ApplyResources(this.pictureBoxPreview, "pictureBoxPreview");
            this.pictureBoxPreview.Name = "pictureBoxPreview";
            this.pictureBoxPreview.TabStop = false;
            // 
            // groupBoxColorDepth
            // 
            this.groupBoxColorDepth.Controls.Add(this.panelOrientation);
            this.groupBoxColorDepth.Controls.Add(this.checkBoxDither);
            this.groupBoxColorDepth.Controls.Add(this.textBoxResolution);
            this.groupBoxColorDepth.Controls.Add(this.LabelImageResolution);
            this.groupBoxColorDepth.Controls.Add(this.textBoxFolderStartAdd);
            this.groupBoxColorDepth.Controls.Add(this.labelStartAdd);
            this.groupBoxColorDepth.Controls.Add(this.ColorNativeFormat);
            this.groupBoxColorDepth.Controls.Add(this.radioButtonFormatNative);
            this.groupBoxColorDepth.Controls.Add(this.radioButton24b);
            this.groupBoxColorDepth.Controls.Add(this.radioButton16bf);
            this.groupBoxColorDepth.Controls.Add(this.radioButton16b);
            this.groupBoxColorDepth.Controls.Add(this.radioButton12b);
            this.groupBoxColorDepth.Controls.Add(this.radioButton6b);
            this.groupBoxColorDepth.Controls.Add(this.radioButtonBmp);
            this.groupBoxColorDepth.Controls.Add(this.radioButton24pkg);
            this.groupBoxColorDepth.Controls.Add(this.radioButton12pkg);
            this.groupBoxColorDepth.Controls.Add(this.radioButton6pk);
            this.groupBoxColorDepth.Controls.Add(this.radioButton1Package);
            this.groupBoxColorDepth.Controls.Add(this.radioButton1b);
            resources.ApplyResources(this.groupBoxColorDepth, "groupBoxColorDepth");
            this.groupBoxColorDepth.Name = "groupBoxColorDepth";
            this.groupBoxColorDepth.TabStop = false;
            // 
            // panelOrientation
            // 
            this.panelOrientation.Controls.Add(this.checkBoxR270);
            this.panelOrientation.Controls.Add(this.checkBoxR180);
            this.panelOrientation.Controls.Add(this.checkBoxR90);
            this.panelOrientation.Controls.Add(this.checkBoxR00);
            resources.ApplyResources(this.panelOrientation, "panelOrientation");
            this.panelOrientation.Name = "panelOrientation";
            // 
            // checkBoxR270
            // 
            resources.ApplyResources(this.checkBoxR270, "checkBoxR270");
            this.checkBoxR270.Name = "checkBoxR270";
            this.checkBoxR270.UseVisualStyleBackColor = true;
            // 
            // checkBoxR180
            // 
            resources.ApplyResources(this.checkBoxR180, "checkBoxR180");
            this.checkBoxR180.Name = "checkBoxR180";
            this.checkBoxR180.UseVisualStyleBackColor = true;
            // 
            // checkBoxR90
            // 
            resources.ApplyResources(this.checkBoxR90, "checkBoxR90");
            this.checkBoxR90.Name = "checkBoxR90";
            this.checkBoxR90.UseVisualStyleBackColor = true;
            // 
            // checkBoxR00
            // 
            resources.ApplyResources(this.checkBoxR00, "checkBoxR00");
            this.checkBoxR00.Checked = true;
            this.checkBoxR00.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxR00.Name = "checkBoxR00";
            this.checkBoxR00.UseVisualStyleBackColor = true;
            // 
            // checkBoxDither
            // 
            resources.ApplyResources(this.checkBoxDither, "checkBoxDither");
            this.checkBoxDither.Name = "checkBoxDither";
            this.checkBoxDither.UseVisualStyleBackColor = true;
            this.checkBoxDither.CheckedChanged += new System.EventHandler(this.checkBoxDither_CheckedChanged);
            // 
            // textBoxResolution
            // 
            resources.ApplyResources(this.textBoxResolution, "textBoxResolution");
            this.textBoxResolution.Name = "textBoxResolution";
            this.textBoxResolution.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxResolution_KeyPress);
            this.textBoxResolution.Leave += new System.EventHandler(this.textBoxResolution_Leave);
            // 
            // LabelImageResolution
            // 
            resources.ApplyResources(this.LabelImageResolution, "LabelImageResolution");
            this.LabelImageResolution.Name = "LabelImageResolution";
            // 
            // textBoxFolderStartAdd
            // 
            resources.ApplyResources(this.textBoxFolderStartAdd, "textBoxFolderStartAdd");
            this.textBoxFolderStartAdd.Name = "textBoxFolderStartAdd";
            this.textBoxFolderStartAdd.TextChanged += new System.EventHandler(this.textBoxFolderStartAdd_TextChanged);
            this.textBoxFolderStartAdd.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxFolderStartAdd_KeyPress);
            this.textBoxFolderStartAdd.Leave += new System.EventHandler(this.textBoxFolderStartAdd_Leave);
            // 
            // labelStartAdd
            // 
            resources.ApplyResources(this.labelStartAdd, "labelStartAdd");
            this.labelStartAdd.Name = "labelStartAdd";
            // 
            // ColorNativeFormat
            // 
            resources.ApplyResources(this.ColorNativeFormat, "ColorNativeFormat");
            this.ColorNativeFormat.Name = "ColorNativeFormat";
            // 
            // radioButtonFormatNative
            // 
            resources.ApplyResources(this.radioButtonFormatNative, "radioButtonFormatNative");
            this.radioButtonFormatNative.Checked = true;
            this.radioButtonFormatNative.Name = "radioButtonFormatNative";
            this.radioButtonFormatNative.TabStop = true;
            this.radioButtonFormatNative.UseVisualStyleBackColor = true;
            this.radioButtonFormatNative.CheckedChanged += new System.EventHandler(this.radioButtonFormatNative_CheckedChanged);
            // 
            // radioButton24b
            // 
            resources.ApplyResources(this.radioButton24b, "radioButton24b");
            this.radioButton24b.Name = "radioButton24b";
            this.radioButton24b.UseVisualStyleBackColor = true;
            this.radioButton24b.CheckedChanged += new System.EventHandler(this.radioButton24b_CheckedChanged);
            // 
            // radioButton16bf
            // 
            resources.ApplyResources(this.radioButton16bf, "radioButton16bf");
            this.radioButton16bf.Name = "radioButton16bf";
            this.radioButton16bf.UseVisualStyleBackColor = true;
            this.radioButton16bf.CheckedChanged += new System.EventHandler(this.radioButton16bf_CheckedChanged);
            // 
            // radioButton16b
            // 
            resources.ApplyResources(this.radioButton16b, "radioButton16b");
            this.radioButton16b.Name = "radioButton16b";
            this.radioButton16b.UseVisualStyleBackColor = true;
            this.radioButton16b.CheckedChanged += new System.EventHandler(this.radioButton16b_CheckedChanged);
            // 
            // radioButton12b
            // 
            resources.ApplyResources(this.radioButton12b, "radioButton12b");
            this.radioButton12b.Name = "radioButton12b";
            this.radioButton12b.UseVisualStyleBackColor = true;
            this.radioButton12b.CheckedChanged += new System.EventHandler(this.radioButton12b_CheckedChanged);
            // 
            // radioButton6b
            // 
            resources.ApplyResources(this.radioButton6b, "radioButton6b");
            this.radioButton6b.Name = "radioButton6b";
            this.radioButton6b.UseVisualStyleBackColor = true;
            this.radioButton6b.CheckedChanged += new System.EventHandler(this.radioButton6b_CheckedChanged);
            // 
            // radioButtonBmp
            // 
            resources.ApplyResources(this.radioButtonBmp, "radioButtonBmp");
            this.radioButtonBmp.Name = "radioButtonBmp";
            this.radioButtonBmp.UseVisualStyleBackColor = true;
            this.radioButtonBmp.CheckedChanged += new System.EventHandler(this.radioButtonBmp_CheckedChanged);
            // 
            // radioButton24pkg
            // 
            resources.ApplyResources(this.radioButton24pkg, "radioButton24pkg");
            this.radioButton24pkg.Name = "radioButton24pkg";
            this.radioButton24pkg.UseVisualStyleBackColor = true;
            this.radioButton24pkg.CheckedChanged += new System.EventHandler(this.radioButton24pkg_CheckedChanged);
            // 
            // radioButton12pkg
            // 
            resources.ApplyResources(this.radioButton12pkg, "radioButton12pkg");
            this.radioButton12pkg.Name = "radioButton12pkg";
            this.radioButton12pkg.UseVisualStyleBackColor = true;
            this.radioButton12pkg.CheckedChanged += new System.EventHandler(this.radioButton12pkg_CheckedChanged);
            // 
            // radioButton6pk
            // 
            resources.ApplyResources(this.radioButton6pk, "radioButton6pk");
            this.radioButton6pk.Name = "radioButton6pk";
            this.radioButton6pk.UseVisualStyleBackColor = true;
            this.radioButton6pk.CheckedChanged += new System.EventHandler(this.radioButton6pk_CheckedChanged);
            // 
            // radioButton1Package
            // 
            resources.ApplyResources(this.radioButton1Package, "radioButton1Package");
            this.radioButton1Package.Name = "radioButton1Package";
            this.radioButton1Package.UseVisualStyleBackColor = true;
            this.radioButton1Package.CheckedChanged += new System.EventHandler(this.radioButton1Package_CheckedChanged);
            // 
            // radioButton1b
            // 
            resources.ApplyResources(this.radioButton1b, "radioButton1b");
            this.radioButton1b.Name = "radioButton1b";
            this.radioButton1b.UseVisualStyleBackColor = true;
            this.radioButton1b.CheckedChanged += new System.EventHandler(this.radioButton1b_CheckedChanged);
            // 
            // comboBox1
            // 
            this.comboBox1.FormattingEnabled = true;
            resources.ApplyResources(this.comboBox1, "comboBox1");
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.DropDown += new System.EventHandler(this.comboBox1_DropDown);
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // comboBoxModel
            // 
            this.comboBoxModel.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxModel, "comboBoxModel");
            this.comboBoxModel.Name = "comboBoxModel";
            this.comboBoxModel.SelectedIndexChanged += new System.EventHandler(this.comboBoxModel_SelectedIndexChanged);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "RAR.png");
            this.imageList1.Images.SetKeyName(1, "sozai_cman_jp_20170524123951.png");
            this.imageList1.Images.SetKeyName(2, "Picture.png");
            this.imageList1.Images.SetKeyName(3, "doc.png");
            this.imageList1.Images.SetKeyName(4, "font.png");
            this.imageList1.Images.SetKeyName(5, "memory.png");
            this.imageList1.Images.SetKeyName(6, "macroMem2.png");
            this.imageList1.Images.SetKeyName(7, "finger.png");
            this.imageList1.Images.SetKeyName(8, "finger!.png");
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.panel12);
            this.panel3.Controls.Add(this.splitter5);
            this.panel3.Controls.Add(this.panel11);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // panel12
            // 
            this.panel12.Controls.Add(this.splitter1);
            this.panel12.Controls.Add(this.panel4);
            this.panel12.Controls.Add(this.panel1);
            resources.ApplyResources(this.panel12, "panel12");
            this.panel12.Name = "panel12";
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.panel5);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.panel10);
            this.panel5.Controls.Add(this.splitter3);
            this.panel5.Controls.Add(this.panel8);
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // panel10
            // 
            this.panel10.Controls.Add(this.groupBox2);
            resources.ApplyResources(this.panel10, "panel10");
            this.panel10.Name = "panel10";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.textBoxDebug);
            this.groupBox2.Controls.Add(this.panel2);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // textBoxDebug
            // 
            resources.ApplyResources(this.textBoxDebug, "textBoxDebug");
            this.textBoxDebug.Name = "textBoxDebug";
            this.textBoxDebug.ReadOnly = true;
            this.textBoxDebug.TabStop = false;
            this.textBoxDebug.DoubleClick += new System.EventHandler(this.textBoxDebug_DoubleClick);
            this.textBoxDebug.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxDebug_KeyDown);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.textBoxCursorY);
            this.panel2.Controls.Add(this.buttonClearScreen);
            this.panel2.Controls.Add(this.textBoxCursorX);
            this.panel2.Controls.Add(this.label8);
            this.panel2.Controls.Add(this.buttonMoveCursor);
            this.panel2.Controls.Add(this.buttonOpenMapFile);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // textBoxCursorY
            // 
            resources.ApplyResources(this.textBoxCursorY, "textBoxCursorY");
            this.textBoxCursorY.Name = "textBoxCursorY";
            // 
            // buttonClearScreen
            // 
            resources.ApplyResources(this.buttonClearScreen, "buttonClearScreen");
            this.buttonClearScreen.Name = "buttonClearScreen";
            this.buttonClearScreen.UseVisualStyleBackColor = true;
            this.buttonClearScreen.Click += new System.EventHandler(this.buttonClearScreen_Click);
            // 
            // textBoxCursorX
            // 
            resources.ApplyResources(this.textBoxCursorX, "textBoxCursorX");
            this.textBoxCursorX.Name = "textBoxCursorX";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // buttonMoveCursor
            // 
            resources.ApplyResources(this.buttonMoveCursor, "buttonMoveCursor");
            this.buttonMoveCursor.Name = "buttonMoveCursor";
            this.buttonMoveCursor.UseVisualStyleBackColor = true;
            this.buttonMoveCursor.Click += new System.EventHandler(this.buttonMoveCursor_Click);
            // 
            // buttonOpenMapFile
            // 
            resources.ApplyResources(this.buttonOpenMapFile, "buttonOpenMapFile");
            this.buttonOpenMapFile.Name = "buttonOpenMapFile";
            this.buttonOpenMapFile.UseVisualStyleBackColor = true;
            this.buttonOpenMapFile.Click += new System.EventHandler(this.buttonOpenMapFile_Click);
            // 
            // splitter3
            // 
            this.splitter3.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.splitter3, "splitter3");
            this.splitter3.Name = "splitter3";
            this.splitter3.TabStop = false;
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.panel9);
            this.panel8.Controls.Add(this.splitter4);
            this.panel8.Controls.Add(this.groupBoxReadOut);
            resources.ApplyResources(this.panel8, "panel8");
            this.panel8.Name = "panel8";
            // 
            // panel9
            // 
            this.panel9.Controls.Add(this.groupBox3);
            resources.ApplyResources(this.panel9, "panel9");
            this.panel9.Name = "panel9";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.panel7);
            this.groupBox3.Controls.Add(this.panel6);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.txtCmd);
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.Name = "panel7";
            // 
            // txtCmd
            // 
            resources.ApplyResources(this.txtCmd, "txtCmd");
            this.txtCmd.Name = "txtCmd";
            this.txtCmd.Placeholder = "";
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.btnCmdSend);
            this.panel6.Controls.Add(this.btnCmdClear);
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Name = "panel6";
            // 
            // btnCmdSend
            // 
            resources.ApplyResources(this.btnCmdSend, "btnCmdSend");
            this.btnCmdSend.Name = "btnCmdSend";
            this.btnCmdSend.UseVisualStyleBackColor = true;
            this.btnCmdSend.Click += new System.EventHandler(this.btnCmdSend_Click);
            // 
            // btnCmdClear
            // 
            resources.ApplyResources(this.btnCmdClear, "btnCmdClear");
            this.btnCmdClear.Name = "btnCmdClear";
            this.btnCmdClear.UseVisualStyleBackColor = true;
            this.btnCmdClear.Click += new System.EventHandler(this.btnCmdClear_Click);
            // 
            // splitter4
            // 
            this.splitter4.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.splitter4, "splitter4");
            this.splitter4.Name = "splitter4";
            this.splitter4.TabStop = false;
            // 
            // groupBoxReadOut
            // 
            this.groupBoxReadOut.Controls.Add(this.buttonReadClear);
            this.groupBoxReadOut.Controls.Add(this.textBoxReadOut);
            resources.ApplyResources(this.groupBoxReadOut, "groupBoxReadOut");
            this.groupBoxReadOut.Name = "groupBoxReadOut";
            this.groupBoxReadOut.TabStop = false;
            // 
            // buttonReadClear
            // 
            resources.ApplyResources(this.buttonReadClear, "buttonReadClear");
            this.buttonReadClear.Name = "buttonReadClear";
            this.buttonReadClear.UseVisualStyleBackColor = true;
            this.buttonReadClear.Click += new System.EventHandler(this.button1_Click);
            // 
            // textBoxReadOut
            // 
            this.textBoxReadOut.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.textBoxReadOut, "textBoxReadOut");
            this.textBoxReadOut.Name = "textBoxReadOut";
            // 
            // splitter5
            // 
            resources.ApplyResources(this.splitter5, "splitter5");
            this.splitter5.Name = "splitter5";
            this.splitter5.TabStop = false;
            // 
            // panel11
            // 
            this.panel11.Controls.Add(this.treeView1);
            resources.ApplyResources(this.panel11, "panel11");
            this.panel11.Name = "panel11";
            // 
            // timerSlidshow
            // 
            this.timerSlidshow.Tick += new System.EventHandler(this.timerSlidshow_Tick);
            // 
            // timerReadout
            // 
            this.timerReadout.Interval = 200;
            this.timerReadout.Tick += new System.EventHandler(this.timerReadout_Tick);
            // 
            // FormPack
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "FormPack";
            this.Activated += new System.EventHandler(this.FormPack_Activated);
            this.Deactivate += new System.EventHandler(this.FormPacker_Deactivate);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBoxAspectRatio.ResumeLayout(false);
            this.groupBoxAspectRatio.PerformLayout();
            this.groupBoxMemory.ResumeLayout(false);
            this.groupBoxMemory.PerformLayout();
            this.groupBoxExpFile.ResumeLayout(false);
            this.groupBoxExpFile.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPreview)).EndInit();
            this.groupBoxColorDepth.ResumeLayout(false);
            this.groupBoxColorDepth.PerformLayout();
            this.panelOrientation.ResumeLayout(false);
            this.panelOrientation.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel12.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel10.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel8.ResumeLayout(false);
            this.panel9.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.groupBoxReadOut.ResumeLayout(false);
            this.groupBoxReadOut.PerformLayout();
            this.panel11.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
