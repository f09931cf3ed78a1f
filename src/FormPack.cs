/*
 * Builds the memory-map editing form, whose core is a tree with five fixed root nodes for memory
 * regions; users rearrange the nodes by dragging them or add nodes by dropping files. The
 * constructor wires up the controls, fills a table that maps image formats to radio buttons, shows
 * the model's pixel pitch and native colour format, and then calls newTree to build the roots.
 * newTree can be called again to reset the tree, and it carries over a Design_Folder node under
 * FROM2 when one exists. treeView1_DragDrop handles two kinds of drop: it clones dragged tree
 * nodes into a valid target under placement rules, and it hands dropped file paths to addNode
 * under the nearest folder node. Each change to the tree sets treeChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Management;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using GTOMP;

namespace GTOMP
{
    internal partial class FormPack : Form
    {
        string saveFileName = "";
        string ToolCannotBeFound = "Tool not found.";
        string macroDataFileNotFound = "Macro Data File Not Found.";
        string toolCaption;

        bool updating;

        /// <summary>
        /// Set to true by newTree and by every successful drop in treeView1_DragDrop.
        /// </summary>
        bool treeChanged;

        /// <summary>
        /// Static, so one value is shared by all FormPack instances rather than held per form.
        /// </summary>
        static bool isPicBoxPreviewUpToDate;

        uint firmVersion;
        int previewTicketNumber;
        string previewText;
        /// <summary>
        /// Static and shared across instances, and the constructor sets it to null, so creating any
        /// new FormPack clears the value for every open form.
        /// </summary>
        static QuaretiaUSBCOM.CommunicationPort previewCom;
        System.Text.StringBuilder Map;
        byte[] memoryImage;
        int memoryAddress;
        int numberOfNodes;
        int countNode;
        JaltaNex.GTModule.memoryType rootMemory;

        internal JaltaNex.GTModule GT;
        internal const string QuaretiaDisplayID = "Quaretia Display";
        int previewW, previewH;

        /// <summary>
        /// Filled once in the constructor. Each dither format maps to the same button as its plain
        /// format, so one button can stand for two keys and looking up a format by its button gives
        /// no single answer.
        /// </summary>
        private Dictionary<JaltaNex.GTModule.imageFormat, RadioButton> imageFormatDic =
            new Dictionary<JaltaNex.GTModule.imageFormat, RadioButton>();

        Slidshow formshow;
        int slideshowPointer = 0;
        ArrayList usedMemList;

        bool previewBreakRequest = false;

        internal string from2StartAddress;
        internal string StartLanguage;
        internal string TempSaveFileName;

        LanguageTranslate LNG = new LanguageTranslate();

        Size imageSize;
        internal waitWhile ww;
        int oldComboBoxCompensateSelectedIndex;
        bool crc_tab16_init;
        ushort[] crc_tab16;
        /// <summary>
        /// 0xA001 is 0x8005 with its 16 bits reversed, the form a right-shifting (LSB-first) CRC-16
        /// table uses.
        /// </summary>
        const ushort CRC_POLY_16 = 0xA001;
        int readoutDigit;
        string readoutString;

        /// <summary>
        /// A private object used only as a lock target, so code outside the class cannot take the
        /// same lock.
        /// </summary>
        private object thisLock = new object();
        private string finished = "";
        private byte[] touch_params_key = new byte[] { /* TOUCH_PARAMS_KEY */ 0x00 };

        private IContainer components;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem newToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripMenuItem closeToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem2;
        private ToolStripMenuItem editToolStripMenuItem;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private StatusStrip statusStrip1;
        private TreeView treeView1;
        private Panel panel1;
        private ImageList imageList1;
        private Button buttonMap;
        private GroupBox groupBoxMemory;
        private CheckBox checkBoxGPROM;
        private CheckBox checkBoxGPRAM;
        private CheckBox checkBoxFROM2;
        private CheckBox checkBoxImageRam;
        private GroupBox groupBoxColorDepth;
        private RadioButton radioButton24b;
        private RadioButton radioButton16bf;
        private RadioButton radioButton16b;
        private RadioButton radioButton12b;
        private RadioButton radioButton6b;
        private RadioButton radioButton24pkg;
        private RadioButton radioButton12pkg;
        private RadioButton radioButton6pk;
        private RadioButton radioButton1b;
        private RadioButton radioButtonBmp;
        private PictureBox pictureBoxPreview;
        private TextBox textBoxPreview;
        private TextBox textBoxAddressGPROM;
        private TextBox textBoxAddressGPRAM;
        private TextBox textBoxAddressFROM2;
        private TextBox textBoxAddressImageRam;
        private System.Windows.Forms.Label label1;
        private RadioButton radioButton1Package;
        private GroupBox groupBoxAspectRatio;
        private Button buttonAspectAdj;
        private GroupBox groupBox1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private TextBox textBoxPitchY;
        private TextBox textBoxPitchX;
        private System.Windows.Forms.Label ColorNativeFormat;
        private RadioButton radioButtonFormatNative;
        private TextBox textBoxImageInfo;
        private System.Windows.Forms.Label label4;
        private GroupBox groupBoxExpFile;
        private RadioButton radioButtonHex;
        private RadioButton radioButtonBin;
        private CheckBox checkBoxOnModule;
        private Button buttonWriteDisplay;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private Button buttonFile2Disp;
        private ToolStripProgressBar toolStripProgressBar1;
        private Panel panel3;
        private ToolStripMenuItem ToolToolStripMenuItem;
        private ToolStripMenuItem createTestPatternToolStripMenuItem;
        private ToolStripMenuItem slidshowByMapToolStripMenuItem;
        private Timer timerSlidshow;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem englishToolStripMenuItem;
        private ToolStripMenuItem saveToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem romEraseToolStripMenuItem;
        private System.Windows.Forms.Label labelStartAddress;
        private ToolStripMenuItem vCOMMapClearToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem5;
        private CheckBox checkBoxMacroMem;
        private ComboBox comboBoxCompensate;
        private System.Windows.Forms.Label labelStartAdd;
        private TextBox textBoxFolderStartAdd;
        private ToolStripSeparator toolStripMenuItem6;
        private ToolStripMenuItem copyFilesToWorkFolderToolStripMenuItem;
        private ToolStripMenuItem saveTreeToolStripMenuItem;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem addFolderToolStripMenuItem;
        private ToolStripMenuItem addFilesToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem deleteToolStripMenuItem1;
        private ToolStripSeparator toolStripMenuItem7;
        private ToolStripMenuItem addFilesToolStripMenuItem1;
        private System.Windows.Forms.Label label9;
        private ComboBox comboBoxBPS;
        private GroupBox groupBox2;
        private TextBox textBoxDebug;
        private Panel panel2;
        private TextBox textBoxCursorY;
        private Button buttonClearScreen;
        private TextBox textBoxCursorX;
        private System.Windows.Forms.Label label8;
        private Button buttonMoveCursor;
        private Button buttonOpenMapFile;
        private GroupBox groupBox3;
        private Panel panel6;
        private Button btnCmdSend;
        private Button btnCmdClear;
        private TextBoxEx txtCmd;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStripStatusLabel toolStripStatusLabelDisplayStatus;
        private ToolStripSeparator toolStripMenuItem8;
        private ToolStripMenuItem touchSettingPackageDataToolStripMenuItem;
        private ToolStripMenuItem storeToolStripMenuItem;
        private ToolStripMenuItem changeMemoeySwitchToolStripMenuItem;
        private ToolStripMenuItem touchSettingPackageSelectionToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem10;
        private ToolStripMenuItem no2ToolStripMenuItem;
        private ToolStripMenuItem no3ToolStripMenuItem;
        private ToolStripMenuItem no4ToolStripMenuItem;
        private ToolStripMenuItem no1ToolStripMenuItem;
        private ToolStripMenuItem no2ToolStripMenuItem1;
        private ToolStripMenuItem no3ToolStripMenuItem1;
        private ToolStripMenuItem no4ToolStripMenuItem1;
        private ToolStripMenuItem toolStripMenuItem9;
        private GroupBox groupBoxReadOut;
        private TextBox textBoxReadOut;
        private Button buttonReadClear;
        private Timer timerReadout;
        private Button button1;
        private Panel panel7;
        private Panel panel4;
        private Panel panel5;
        private Splitter splitter3;
        private Panel panel8;
        private Splitter splitter4;
        private Panel panel9;
        private Panel panel10;
        private ToolStripMenuItem packageToolStripMenuItem;
        private ToolStripMenuItem package1ToolStripMenuItem;
        private ToolStripMenuItem package2ToolStripMenuItem;
        private ToolStripMenuItem package3ToolStripMenuItem;
        private ToolStripMenuItem setPackage4ToolStripMenuItem;
        private Button buttonAbort;
        private TextBox textBoxResolution;
        private System.Windows.Forms.Label LabelImageResolution;
        private ToolStripMenuItem japaneseToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem memorySwitchesToolStripMenuItem;
        protected internal ComboBox comboBoxModel;
        protected internal ComboBox comboBox1;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem importMapToolStripMenuItem;
        private Splitter splitter5;
        private Panel panel11;
        private CheckBox checkBoxDither;
        private Panel panel12;
        private Splitter splitter1;
        private Panel panelOrientation;
        private CheckBox checkBoxR270;
        private CheckBox checkBoxR180;
        private CheckBox checkBoxR90;
        private CheckBox checkBoxR00;

        /// <summary>
        /// Order matters: InitializeComponent must run first because every later step reads or
        /// writes designer controls, and the module object must exist before showModelSpecValues
        /// reads its properties.
        /// </summary>
        internal FormPack(string menuLanguage, string _model, uint _firmwareVersion)
        {
            InitializeComponent();
            firmVersion = _firmwareVersion;
            comboBoxModel.Text = _model;
            StartLanguage = menuLanguage;
            slideshowPointer = 0;
            // A single slideshow form is created up front, and its close event is routed to
            // formshow_FormClosed.
            formshow = new Slidshow();
            formshow.FormClosed += new FormClosedEventHandler(formshow_FormClosed);
            // Records the picture box's size as the designer laid it out, before any later code
            // resizes or hides it.
            previewW = pictureBoxPreview.Width;
            previewH = pictureBoxPreview.Height;

            // Dictionary.Add throws on a repeated key, so each format may appear only once, even
            // though several formats share one button.
            imageFormatDic.Add(JaltaNex.GTModule.imageFormat.Monochrome, radioButton1b);
            imageFormatDic.Add(JaltaNex.GTModule.imageFormat.MonochromePacked, radioButton1Package);
            imageFormatDic.Add(JaltaNex.GTModule.imageFormat.Color6bit, radioButton6b);
            imageFormatDic.Add(JaltaNex.GTModule.imageFormat.Color6bitPacked, radioButton6pk);
            imageFormatDic.Add(JaltaNex.GTModule.imageFormat.Color12Bit, radioButton12b);
            imageFormatDic.Add(JaltaNex.GTModule.imageFormat.Color12bitPacked, radioButton12pkg);
            imageFormatDic.Add(JaltaNex.GTModule.imageFormat.Color16, radioButton16b);
            imageFormatDic.Add(JaltaNex.GTModule.imageFormat.Color16HS, radioButton16bf);
            imageFormatDic.Add(JaltaNex.GTModule.imageFormat.Color24, radioButton24b);
            imageFormatDic.Add(JaltaNex.GTModule.imageFormat.Color24Packed, radioButton24pkg);
            imageFormatDic.Add(JaltaNex.GTModule.imageFormat.BMPFileFormat, radioButtonBmp);
            imageFormatDic.Add(JaltaNex.GTModule.imageFormat.NativeFormat, radioButtonFormatNative);
            imageFormatDic.Add(JaltaNex.GTModule.imageFormat.MonochromeDither, radioButton1b);
            imageFormatDic.Add(JaltaNex.GTModule.imageFormat.MonochromePackedDither, radioButton1Package);
            imageFormatDic.Add(JaltaNex.GTModule.imageFormat.Color6bitDither, radioButton6b);
            imageFormatDic.Add(JaltaNex.GTModule.imageFormat.Color6bitPackedDither, radioButton6pk);
            imageFormatDic.Add(JaltaNex.GTModule.imageFormat.Color12BitDither, radioButton12b);
            imageFormatDic.Add(JaltaNex.GTModule.imageFormat.Color12bitPackedDither, radioButton12pkg);
            imageFormatDic.Add(JaltaNex.GTModule.imageFormat.Color16Dither, radioButton16b);
            imageFormatDic.Add(JaltaNex.GTModule.imageFormat.Color16HSDither, radioButton16bf);

            // showModelSpecValues on the next line reads pitch and native format from the object
            // assigned here.
            GT = new JaltaNex.GTModule(_model, _firmwareVersion);
            showModelSpecValues();
            Map = new System.Text.StringBuilder();
            // The image list must be attached for the ImageIndex values that newTree assigns to
            // show icons.
            treeView1.ImageList = imageList1;
            newTree();
            previewTicketNumber = 0;
            previewCom = null;
            previewText = "";
            usedMemList = new ArrayList();
            usedMemList.Clear();
            previewBreakRequest = false;
            // This needs at least three items in the combo box, or setting the index throws
            // ArgumentOutOfRangeException; the stored previous index is then set to match the
            // initial choice.
            comboBoxCompensate.SelectedIndex = 2;
            oldComboBoxCompensateSelectedIndex = 2;
            toolCaption = "GTOMP/Memory Tool";
        }

        /// <summary>
        /// Clears the tree and rebuilds the five roots, keeping a clone of FROM2's direct child
        /// named Design_Folder, if there is one. On the first call the tree is empty, so Find
        /// returns an empty array, indexing [0] throws, the empty catch swallows the error, and no
        /// folder is kept.
        /// </summary>
        private void newTree()
        {
            TreeNode existingDesignFolder = null;
            try
            {
                foreach (TreeNode n in treeView1.Nodes.Find("tnFROM2", true)[0].Nodes)
                {
                    //ExDesignFolder ルートを保存
                    if (n.Text == "Design_Folder") { existingDesignFolder = (TreeNode)n.Clone(); break; }
                }
            }
            catch { }

            treeView1.Nodes.Clear();
            TreeNode IRAM = new TreeNode("tnImageRAM");
            TreeNode FROM2 = new TreeNode("tnFROM2");
            TreeNode GPRAM = new TreeNode("tnGPRAM");
            TreeNode GPFROM = new TreeNode("tnGPFROM");
            TreeNode MACRO = new TreeNode("tnMACRO");

            //ExDesignFolder ルートを使用
            if (existingDesignFolder != null) FROM2.Nodes.Add(existingDesignFolder);

            // Names are what TreeNodeCollection.Find matches, so they must stay "tnFROM2" and so
            // on for the lookups here and in treeView1_DragDrop. Text is only the label the user
            // sees.
            IRAM.Name = "tnImageRAM";
            FROM2.Name = "tnFROM2";
            GPRAM.Name = "tnGPRAM";
            GPFROM.Name = "tnGPFROM";
            MACRO.Name = "tnMACRO";

            IRAM.Text = "Image RAM";
            FROM2.Text = "FROM2";
            GPRAM.Text = "GPRAM";
            GPFROM.Text = "GPFROM";
            MACRO.Text = "MACRO";

            //MAPファイル内の MemoryAddress格納用アドレス情報
            IRAM.Tag = new Folder(0);
            FROM2.Tag = new Folder(0);
            GPRAM.Tag = new Folder(0);
            GPFROM.Tag = new Folder(0);
            MACRO.Tag = new Folder(0);

            treeView1.Nodes.Add(IRAM);
            treeView1.Nodes.Add(FROM2);
            treeView1.Nodes.Add(GPRAM);
            treeView1.Nodes.Add(GPFROM);
            treeView1.Nodes.Add(MACRO);

            // ImageIndex doubles as a node kind: treeView1_DragDrop treats indices 1, 5 and 6 as
            // folders that take children, so every root counts as a folder.
            IRAM.ImageIndex = 5;
            FROM2.ImageIndex = 5;
            GPRAM.ImageIndex = 5;
            GPFROM.ImageIndex = 5;
            MACRO.ImageIndex = 6;

            // A fresh tree has no selection, so the preview areas and image info are cleared.
            pictureBoxPreview.Visible = false;
            textBoxPreview.Visible = false;
            textBoxImageInfo.Text = "";
            treeChanged = true;
        }

        /// <summary>
        /// Copies the model's pixel pitch and native colour format into the form; it needs the
        /// module object to exist already.
        /// </summary>
        void showModelSpecValues()
        {
            textBoxPitchX.Text = GT.pixPitchX.ToString();
            textBoxPitchY.Text = GT.pixPitchY.ToString();
            ColorNativeFormat.Text = "(" + GT.NativeColorFormat.ToString() + ")";
        }

        /// <summary>
        /// Walks up the parent chain, so it returns true for any ancestor, not only a direct
        /// parent. Example: with A &gt; B &gt; C, IsChildNode(A, C) sees that C.Parent is B, not A,
        /// then recurses to (A, B), where B.Parent is A, so it returns true. For the same node
        /// passed twice it returns false, which is why treeView1_DragDrop checks identity
        /// separately. A null childNode throws.
        /// </summary>
        static bool IsChildNode(TreeNode parentNode, TreeNode childNode)
        {
            //childNodeがparentNodeの子ノードかどうかを調べる
            if (childNode.Parent == parentNode)
            {
                return true;
            }
            else if (childNode.Parent == null)
            {
                return false;
            }
            else
            {
                return IsChildNode(parentNode, childNode.Parent);
            }
        }
        private void treeView1_DragDrop(object sender, DragEventArgs e)
        {
            //TreeNodeDataFormatのデータが存在するか調べる
            if (e.Data.GetDataPresent(typeof(TreeNode)))
            {
                //ドロップ先のTreeViewを取得する
                TreeView tv = (TreeView)sender;
                //ドラッグされたデータ（TreeViewNode）を取得
                TreeNode dragNode = (TreeNode)e.Data.GetData(typeof(TreeNode));

                // Root nodes (Level 0) cannot be moved; dragging one only sets the effect to None.
                if (dragNode.Level > 0)
                {
                    //ドロップ先のTreeNodeを取得する
                    TreeNode targetNode = tv.GetNodeAt(tv.PointToClient(new Point(e.X, e.Y)));

                    //ドラッグされたデータ（TreeNode）をドロップ先のノードの子ノードにコピーする
                    //ただし、コピー先がnullでなく、自分自身でなく、
                    //コピー先がコピー元の子ノードでもなく、親ノードでもない時
                    if (targetNode != null && targetNode != dragNode &&
                        !IsChildNode(dragNode, targetNode) && targetNode.Text != "Design_Folder" &&
                        (targetNode.Level != 2 || targetNode.Parent.Text != "Design_Folder"))
                    {
                        treeChanged = true;
                        //ドラッグされたデータ（ノード）をコピー
                        TreeNode cloneNode = (TreeNode)dragNode.Clone();

                        //ドロップ先がフォルダの場合は、最後の子ノードに加える
                        //そうでない場合は、対象と同じ階層のノードに挿入する
                        //ただし、フォルダ。イメージ、MACROフォルダのみの親フォルダと仕様する
                        if (targetNode.ImageIndex == 1 || targetNode.ImageIndex == 5 || targetNode.ImageIndex == 6)
                            targetNode.Nodes.Add(cloneNode);
                        else
                            targetNode.Parent.Nodes.Insert(targetNode.Index, cloneNode);

                        targetNode.Expand();

                        //追加されたノードを選択
                        //新たにノードが展開されると、選択状態が外れることがあるので
                        tv.SelectedNode = cloneNode;

                        //元になったノードを削除（ドラッグアンドドロップで移動させたい時）
                        if ((e.Effect & DragDropEffects.Move) == DragDropEffects.Move)
                        {
                            dragNode.Remove();
                            treeChanged = true;
                        }
                    }
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            else if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                Cursor.Current = Cursors.WaitCursor;
                string[] FileList = (string[])e.Data.GetData(DataFormats.FileDrop);
                // Array.Sort on strings uses the default culture-aware comparer, so files are
                // added in the order that comparer gives.
                Array.Sort(FileList);   //ここで アルファベット順にソート
                TreeNode target = ((TreeView)sender).SelectedNode;
                // Climbs from the selection to the nearest folder-icon node or to a root. Example:
                // with an image node selected at level 2 whose parent has icon 1, the loop stops
                // at that parent.
                while (target != null
                       && target.ImageIndex != 1
                       && target.ImageIndex != 5
                       && target.ImageIndex != 6 && target.Level != 0)
                {
                    target = target.Parent;
                }
                // With nothing selected, the files go to the FROM2 root. Passing false searches
                // only the top-level nodes, where FROM2 always sits after newTree.
                if (target == null)
                    target = treeView1.Nodes.Find("tnFROM2", false)[0];
                addNode(target, FileList, false);
                Cursor.Current = Cursors.Default;
            }
            // Runs on every path, so the effect is always None once the handler returns.
            e.Effect = DragDropEffects.None;
        }

        private void treeView1_DragEnter(object sender, DragEventArgs e)
        {
            //コントロール内にドラッグされたとき実行される
            //ファイルのドラッグアンドドロップの場合は DataFormats.FileDrop
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // The file branch of treeView1_DragDrop never reads this effect; Move only lets
                // the drop go through.
                e.Effect = DragDropEffects.Move;
            }
            else
                //ファイルでない時は、ドロップされないようにする
                e.Effect = DragDropEffects.None;
        }
    }
}
