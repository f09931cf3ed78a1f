namespace GTOMP
{
    using JaltaNex;
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Globalization;
    using System.IO;
    using System.Management;
    using System.Runtime.InteropServices;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    internal partial class FormPack : Form
    {
        private void addNode(TreeNode tree, string[] drags, bool ok2DesignFolder)
        {
            // Design_Folder accepts drops only when the caller allows it. Recursive calls pass
            // false.
            if ((tree.Text == "Design_Folder") && (!ok2DesignFolder))
            {
                //browsin, not download, so return
                return;
            }
            // Direct children of Design_Folder never receive items.
            if ((tree.Level >= 1) && (tree.Parent.Text == "Design_Folder"))
            {
                //taking files from design bench, so return
                return;
            }
            foreach (string path in drags)
            {
                // One bad path rejects the whole drop before anything is added or treeChanged is
                // set. The TP labels built below wrap their settings in square brackets after the
                // file name.
                if (path.Contains(",") || (path.Contains("[") && path.Contains("]")))
                {
                    if (this.japaneseToolStripMenuItem.Checked)
                    {
                        MessageBox.Show("ファイル名にカンマを含めることはできません", "Comma detected", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        MessageBox.Show("Comma or square brackets are not allowed in the file name", "Forbidden character detected", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    return;
                }
            }
            this.treeChanged = true;
            TreeNode node = tree;
            foreach (string str in drags)
            {
                if (File.Exists(str))
                {
                    TreeNode root;
                    string fullname = str;
                    string extension="";
                    try
                    {
                        // With no dot, LastIndexOf gives -1, so the whole lower-cased path becomes
                        // the extension and matches none of the cases below.
                        extension = str.Substring(str.LastIndexOf(".") + 1).ToLower();
                    }
                    catch
                    {
                        string file = str.Substring(str.LastIndexOf("\\") + 1);
                        MessageBox.Show("Fail to fined file extention:" + file);
                    }
                    bool loaded = false;
                    if (extension == "bin")
                    {
                        if (tree.Text == "MACRO")
                        {
                            FileInfo fi = new FileInfo(fullname);
                            if (fi.Length == 1024)
                            {
                                byte[] tpFile = File.ReadAllBytes(fullname);
                                string tpSettings;
                                if (isTPSetting(tpFile, out tpSettings))
                                {
                                    int num;
                                    bool[] taken = new bool[4];
                                    foreach (TreeNode child in tree.Nodes)
                                    {
                                        // A slot counts as taken only for an image-7 child whose
                                        // text starts with a digit 1 to 4, as in the
                                        // "n:name[settings]" labels built below.
                                        if ((child.ImageIndex == 7) && (child.Text.Length > 0) && int.TryParse(child.Text.Substring(0, 1), out num) && ((num >= 1) && (num <= 4)))
                                        {
                                            taken[num - 1] = true;
                                        }
                                    }
                                    // Picks the lowest free slot, 1-based. Each check advances
                                    // only while the current slot is taken, so with slots 1 and 2
                                    // taken num ends at 2 and the label starts "3:". With all four
                                    // taken it reaches 5 and the node gets image 8.
                                    num = 0;
                                    if (taken[num])
                                    {
                                        num++;
                                    }
                                    if (taken[num])
                                    {
                                        num++;
                                    }
                                    if (taken[num])
                                    {
                                        num++;
                                    }
                                    if (taken[num])
                                    {
                                        num++;
                                    }
                                    num++;
                                    TreeNode newNode = new TreeNode(str);
                                    newNode.Name = fullname;
                                    newNode.Text = num.ToString() + ":" + Path.GetFileName(str) + "[" + tpSettings + "]";
                                    newNode.Tag = new Folder();
                                    if ((num >= 1) & (num <= 4))
                                    {
                                        newNode.ImageIndex = 7;
                                    }
                                    else
                                    {
                                        newNode.ImageIndex = 8;
                                    }
                                    tree.Nodes.Add(newNode);
                                    loaded = true;
                                }
                            }
                            else if (fi.Length == 1152)
                            {
                                byte[] tpFile = File.ReadAllBytes(fullname);
                                byte[] tpData = new byte[0x400];
                                Array.Copy(tpFile, 128, tpData, 0, 0x400);
                                string tpSettings;
                                if (tpFile[0] == 0x54 && tpFile[1] == 0x53 && isTPSetting(tpData, out tpSettings))
                                {
                                    int num;
                                    bool[] taken = new bool[4];
                                    foreach (TreeNode child in tree.Nodes)
                                    {
                                        if ((child.ImageIndex == 7) && (child.Text.Length > 0) && int.TryParse(child.Text.Substring(0, 1), out num) && ((num >= 1) && (num <= 4)))
                                        {
                                            taken[num - 1] = true;
                                        }
                                    }
                                    num = 0;
                                    if (taken[num])
                                    {
                                        num++;
                                    }
                                    if (taken[num])
                                    {
                                        num++;
                                    }
                                    if (taken[num])
                                    {
                                        num++;
                                    }
                                    if (taken[num])
                                    {
                                        num++;
                                    }
                                    num++;
                                    TreeNode newNode = new TreeNode(str);
                                    newNode.Name = fullname;
                                    newNode.Text = num.ToString() + ":" + Path.GetFileName(str) + "[" + tpSettings + "]";
                                    newNode.Tag = new Folder();
                                    if ((num >= 1) && (num <= 4))
                                    {
                                        newNode.ImageIndex = 7;
                                    }
                                    else
                                    {
                                        newNode.ImageIndex = 8;
                                    }
                                    tree.Nodes.Add(newNode);
                                    loaded = true;
                                }
                            }
                        }
                        // A .bin that is not a recognised setting file, or is dropped outside
                        // MACRO, becomes a plain file node with image 3.
                        if (!loaded)
                        {
                            TreeNode newNode = new TreeNode(str);
                            newNode.Name = fullname;
                            newNode.Text = Path.GetFileName(str);
                            newNode.Tag = new Folder();
                            newNode.ImageIndex = 3;
                            tree.Nodes.Add(newNode);
                            continue;
                        }
                        continue;
                    }
                    if ((extension == "hex") | (extension == "mot"))
                    {
                        TreeNode newNode = new TreeNode(str);
                        newNode.Name = fullname;
                        newNode.Text = Path.GetFileName(str);
                        newNode.Tag = new Folder();
                        newNode.ImageIndex = 3;
                        tree.Nodes.Add(newNode);
                        continue;
                    }
                    if (extension == "txt")
                    {
                        // Text files go only under nodes with image 5 or 1. Folders added by this
                        // method use 1.
                        if ((tree.ImageIndex == 5) || (tree.ImageIndex == 1))
                        {
                            TreeNode newNode = new TreeNode(str);
                            newNode.Name = fullname;
                            newNode.Text = Path.GetFileName(str);
                            newNode.Tag = new Folder();
                            newNode.ImageIndex = 3;
                            tree.Nodes.Add(newNode);
                        }
                        else
                        {
                            string file = str.Substring(str.LastIndexOf("\\") + 1);
                            MessageBox.Show("\".txt\" file can be added to Memory only:" + file);
                        }
                        continue;
                    }
                    if (((extension == "dat") || (extension == "c"))||(extension == "cpp"))
                    {
                        // .dat, .c and .cpp files are accepted only under a node with image 6.
                        if (tree.ImageIndex == 6)
                        {
                            TreeNode newNode = new TreeNode(str);
                            newNode.Name = fullname;
                            newNode.Text = Path.GetFileName(str);
                            newNode.Tag = new Folder();
                            newNode.ImageIndex = 3;
                            tree.Nodes.Add(newNode);
                        }
                        else
                        {
                            string file = str.Substring(str.LastIndexOf("\\") + 1);
                            MessageBox.Show("\".dat\" file can be added to Macro memory only:" + file);
                        }
                        continue;
                    }
                    if ((extension == "otf") || (extension == "fon")|| (extension == "ttf"))
                    {
                        // Walks up to the top-level node, so fonts are accepted anywhere inside
                        // the FROM2 tree.
                        root = tree;
                        while (root.Level > 0)
                        {
                            root = root.Parent;
                        }
                        if (root.Text == "FROM2")
                        {
                            TreeNode newNode = new TreeNode(str);
                            newNode.Name = fullname;
                            newNode.Text = Path.GetFileName(str);
                            newNode.Tag = new Folder();
                            newNode.ImageIndex = 4;
                            tree.Nodes.Add(newNode);
                        }
                        else
                        {
                            string file = str.Substring(str.LastIndexOf("\\") + 1);
                            MessageBox.Show("Font file can be added to FROM2 only:" + file);
                        }
                        continue;
                    }
                    // Any other extension is tried as an image, but only under image 5 or 1 nodes.
                    // Elsewhere it is skipped without a message.
                    if (extension == "msd")
                    {
                        MessageBox.Show(LNG.words.msdNeed2BeCompiled, "Memory Tool", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    else if ((tree.ImageIndex == 5) || (tree.ImageIndex == 1))
                    {
                        try
                        {
                            // The image is loaded only to prove it decodes. Disposing it releases
                            // the file lock that Image.FromFile holds.
                            Image image = Image.FromFile(str);
                            int bitsPerPixel = Image.GetPixelFormatSize(image.PixelFormat);
                            image.Dispose();
                            TreeNode newNode = new TreeNode(str);
                            newNode.Name = fullname;
                            newNode.Text = Path.GetFileName(str);
                            newNode.Tag = new Folder();
                            newNode.ImageIndex = 2;
                            tree.Nodes.Add(newNode);
                            continue;
                        }
                        catch
                        {
                            string file = str.Substring(str.LastIndexOf("\\") + 1);
                            MessageBox.Show("Not an Image File:" + file);
                            continue;
                        }
                    }
                }
                else if (Directory.Exists(str))
                {
                    // A dropped folder inherits the parent's image format, so tree.Tag must be a
                    // Folder. Its start address is -1, the value addressValidate gives for a blank
                    // address.
                    TreeNode newNode = new TreeNode(str);
                    newNode.Name = str;
                    newNode.Text = Path.GetFileName(str);
                    newNode.Tag =new Folder();
                    ((Folder)newNode.Tag).imageFormat = ((Folder)tree.Tag).imageFormat;
                    ((Folder)newNode.Tag).startAddress = -1;
                    newNode.ImageIndex = 1;
                    tree.Nodes.Add(newNode);
                    // Subfolders are added before files, each group sorted, and recursion passes
                    // false so nothing nested lands in Design_Folder.
                    string[] directories = Directory.GetDirectories(str);
                    Array.Sort<string>(directories);
                    this.addNode(newNode, directories, false);
                    string[] files = Directory.GetFiles(str);
                    Array.Sort<string>(files);
                    this.addNode(newNode, files, false);
                }
                else
                {
                    MessageBox.Show("File/Folder not found:" + str);
                }
            }
            tree = node;
        }
        private void treeView1_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(TreeNode)))
            {
                // Bit 8 of KeyState is Ctrl: copy with Ctrl held, otherwise move.
                if (((e.KeyState & 8) == 8) && ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy))
                {
                    e.Effect = DragDropEffects.Copy;
                }
                else if ((e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
                {
                    e.Effect = DragDropEffects.Move;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            if (e.Effect != DragDropEffects.None)
            {
                TreeView treeV = (TreeView)sender;
                TreeNode dropNode = treeV.GetNodeAt(treeV.PointToClient(new Point(e.X, e.Y)));
                if (dropNode != null)
                {
                    // Level 1 or deeper guarantees Parent exists. Nodes in Design_Folder are not
                    // auto-selected while hovering.
                    if ((dropNode.Level >= 1) && ((dropNode.Text == "Design_Folder") || (dropNode.Parent.Text == "Design_Folder")))
                    {

                    }
                    else
                    {
                        if (!dropNode.IsSelected)
                        {
                            treeV.SelectedNode = dropNode;
                        }
                    }

                }
            }
        }

        private void treeView1_ItemDrag(object sender, ItemDragEventArgs e)
        {
            TreeView treeV = (TreeView)sender;
            treeV.SelectedNode = (TreeNode)e.Item;
            treeV.Focus();

            // Files inside Design_Folder's bench folders cannot be dragged, though they are still
            // selected.
            if ((treeV.SelectedNode.Level == 2) && (treeV.SelectedNode.Parent.Text == "Design_Folder"))
            {
                //do not allow drag any file on bench folders
            }
            else
            {
                treeV.DoDragDrop(e.Item, DragDropEffects.All);
            }

        }
        private void comboBox1_DropDown(object sender, EventArgs e)
        {
            // The preview is stopped and the command port closed before the port list is rebuilt.
            // Buttons stay disabled during the rescan.
            this.enableCommandButtons(false);
            this.breakPreviewAsync();
            this.closeCommandCom();
            this.button1.Enabled = false;
            this.updateCommPort();
            this.enableCommandButtons(true);
        }
        internal string[] GetDeviceNames()
        {
            ArrayList list = new ArrayList();
            // Matches COM1 to COM999; the first digit cannot be 0.
            Regex regex = new Regex(@"(COM[1-9][0-9]?[0-9]?)");
            Regex regex2 = new Regex(@"^GT800|^GT480|^WinUsb Device");
            ManagementObjectCollection instances = new ManagementClass("Win32_PnPEntity").GetInstances();
            // QuaretiaDisplayID is always the first entry.
            list.Add(QuaretiaDisplayID);
            foreach (ManagementObject device in instances)
            {
                object propertyValue = device.GetPropertyValue("Name");
                if (propertyValue != null)
                {
                    string str = propertyValue.ToString();
                    if (regex.IsMatch(str))
                    {
                        list.Add(str);
                    }
                    else if (regex2.IsMatch(str))
                    {
                        string deviceId = device.GetPropertyValue("DeviceID").ToString();
                        // The DeviceID text from index 0x15 (21) onward is appended. A shorter ID
                        // throws.
                        list.Add(str + deviceId.Substring(0x15));
                    }
                }
            }
            if (list.Count > 0)
            {
                return (string[])list.ToArray(typeof(string));
            }
            return null;
        }
        /// <summary>
        /// Depth-first pre-order: each node's Name, one per CRLF-ended line.
        /// </summary>
        private string expANode(TreeNode treeNode, string nodes)
        {
            nodes = nodes + treeNode.Name + "\r\n";
            foreach (TreeNode node in treeNode.Nodes)
            {
                nodes = expANode(node, nodes);
            }
            return nodes;
        }

        /// <summary>
        /// Blank input is valid and means no address (-1). Accepted forms are "0x100", "&amp;h100",
        /// "100h" and "256", all giving 256. Hex with the top bit set goes negative, so
        /// "0xFFFFFFFF" gives -1.
        /// </summary>
        private bool addressValidate(string adrs, out int address)
        {
            if (adrs.Trim() == "")
            {
                address = -1;
                return true;
            }

            address = 0;
            CultureInfo ci = new CultureInfo("en-US");
            adrs = adrs.Trim().ToLower();
            if (adrs.Length == 0)
            {
                return false;
            }
            // | binds tighter than &&, so the length check guards both prefixes. "0x" alone falls
            // through and fails the decimal parse.
            if ((adrs.Length >= 3) && (adrs.Substring(0, 2) == "0x") | (adrs.Substring(0, 2) == "&h"))
            {
                if (int.TryParse(adrs.Substring(2), NumberStyles.AllowHexSpecifier, ci, out address) == true)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            if (adrs.Substring(adrs.Length - 1) == "h")
            {
                if (int.TryParse(adrs.Substring(0, adrs.Length - 1), NumberStyles.AllowHexSpecifier, ci, out address) == true)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            // NumberStyles.None allows digits only: no sign, no separators.
            if (int.TryParse(adrs, NumberStyles.None, ci, out address) == true)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Only checks that all four boxes parse. The values are discarded.
        /// </summary>
        private bool AddressesValid()
        {
            int adrsH;
            if (!this.addressValidate(this.textBoxAddressImageRam.Text, out adrsH))
            {
                return false;
            }
            if (!this.addressValidate(this.textBoxAddressFROM2.Text, out adrsH))
            {
                return false;
            }
            if (!this.addressValidate(this.textBoxAddressGPRAM.Text, out adrsH))
            {
                return false;
            }
            if (!this.addressValidate(this.textBoxAddressGPROM.Text, out adrsH))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Keeps the top 2 bits of each channel: R in bits 1-0, G in 3-2, B in 5-4. Alpha is
        /// dropped. Red 0xFFFF0000 gives 3.
        /// </summary>
        private int get6bitColor(int argb)
        {
            return (((argb & 0xc00000) >> 22) | ((argb & 0xc000) >> 12)) | ((argb & 0xc0) >> 2);
        }
        /// <summary>
        /// Keeps the top nibble of each channel: R in bits 3-0, G in 7-4, B in 11-8. Blue
        /// 0xFF0000FF gives 0xF00.
        /// </summary>
        private int get12bitColor(int argb)
        {
            return (((argb & 0xf00000) >> 20) | ((argb & 0xf000) >> 8)) | ((argb & 0xf0) << 4);
        }
        /// <summary>
        /// Swaps R and B and drops alpha: 0x112233 becomes 0x332211.
        /// </summary>
        private int get24bitColor(int argb)
        {
            return (((argb & 0xff0000) >> 16) | (argb & 0xff00)) | ((argb & 0xff) << 16);
        }

        private int getSizeOfImage(string path, JaltaNex.GTModule.imageFormat format, out int XX, out int YY, int width, int height)
        {
            int size = 0;
            // A path with one leading backslash, not a UNC path, is taken relative to the project
            // file's folder. Save "C:\p\a.gtp" and "\img\x.png" give "C:\p\img\x.png".
            if (!path.StartsWith(@"\\"))
            {
                if (path.StartsWith(@"\"))
                {
                    path = Path.GetDirectoryName(this.saveFileName) + path.Replace('\\', Path.DirectorySeparatorChar);
                }
            }
            if (!File.Exists(path))
            {
                MessageBox.Show("File not found :" + path, "GTPacker", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                size = 0;
                XX = 0;
                YY = 0;
            }
            else
            {
                try
                {
                    int XX2, YY2;
                    Bitmap bitmap = new Bitmap(path);
                    float pitch;
                    RotateFlipType rotation = RotateFlipType.RotateNoneFlipNone;
                    foreach (PropertyItem item in bitmap.PropertyItems)
                    {
                        // 0x112 is the EXIF orientation tag. Only 3, 6 and 8 are applied; mirrored
                        // orientations are left as they are.
                        if (item.Id == 0x112)
                        {
                            switch (item.Value[0])
                            {
                                case 3:
                                    rotation = RotateFlipType.Rotate180FlipNone;
                                    continue;

                                case 6:
                                    rotation = RotateFlipType.Rotate90FlipNone;
                                    continue;

                                case 8:
                                    rotation = RotateFlipType.Rotate270FlipNone;
                                    continue;
                            }
                        }
                    }
                    bitmap.RotateFlip(rotation);
                    // Redrawing into 32bpp ARGB keeps the resolution so DrawImage does not rescale
                    // by DPI.
                    if (bitmap.PixelFormat != PixelFormat.Format32bppArgb)
                    {
                        Bitmap dstImage = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format32bppArgb);
                        if (bitmap.HorizontalResolution > 0 && bitmap.VerticalResolution > 0) dstImage.SetResolution(bitmap.HorizontalResolution, bitmap.VerticalResolution);
                        System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(dstImage);
                        graphics.DrawImage(bitmap, 0f, 0f);
                        graphics.Dispose();
                        bitmap.Dispose();
                        bitmap = dstImage;
                    }
                    // The pitch ratio flips with orientation. With pitch X 0.2 and Y 0.25, a
                    // landscape image gets 1.25, and mode 0 widens 100 px to 125 px, rounded up.
                    if (bitmap.Height > bitmap.Width)
                    {
                        // Bad or zero pitch text throws into the catch below, so the size comes
                        // back as 0.
                        pitch = float.Parse(this.textBoxPitchX.Text) / float.Parse(this.textBoxPitchY.Text);
                    }
                    else
                    {
                        pitch = float.Parse(this.textBoxPitchY.Text) / float.Parse(this.textBoxPitchX.Text);
                    }
                    switch (this.comboBoxCompensate.SelectedIndex)
                    {
                        case 0:
                            XX2 = (int)Math.Ceiling(bitmap.Width * pitch);
                            YY2 = bitmap.Height;
                            break;

                        case 1:
                            XX2 = bitmap.Width;
                            YY2 = (int)Math.Ceiling(bitmap.Height / pitch);
                            break;

                        default:
                            XX2 = bitmap.Width;
                            YY2 = bitmap.Height;
                            break;
                    }
                    XX = XX2;
                    YY = YY2;
                    // An explicit width and height override the compensated size.
                    if ((width > 0) && (height > 0))
                    {
                        Bitmap sized = new Bitmap(bitmap, width, height);
                        bitmap.Dispose();
                        bitmap = sized;
                        XX = width;
                        YY = height;
                    }
                    // NativeFormat is resolved to the module's format before conversion.
                    if (format == GTModule.imageFormat.NativeFormat)
                    {
                        format = this.GT.NativeColorFormat;
                    }
                    Bitmap oImage = new Bitmap(bitmap);
                    bitmap.Dispose();
                    // The final bitmap is the default 32bpp ARGB at XX by YY, so colourConv always
                    // gets a 4-byte-per-pixel buffer and its stride.
                    bitmap = new Bitmap(XX, YY);
                    Graphics g = Graphics.FromImage(bitmap);

                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

                    g.DrawImage(oImage, 0, 0, XX, YY);
                    oImage.Dispose();

                    g.Dispose();
                    BitmapData bitmapdata = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, bitmap.PixelFormat);
                    byte[] source = new byte[bitmapdata.Stride * bitmap.Height];
                    Marshal.Copy(bitmapdata.Scan0, source, 0, source.Length);
                    size = colourConv(format, ref bitmap, XX, YY, bitmapdata.Stride, ref source, path);
                    bitmap.UnlockBits(bitmapdata);
                    bitmap.Dispose();
                }
                catch
                {
                    MessageBox.Show("Error found during :" + path, "GTPacker", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    size = 0;
                    XX = 0;
                    YY = 0;
                }
            }
            return size;
        }


    }
}
