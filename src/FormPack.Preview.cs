/*
 * Runs the preview pane of the packing form. When a tree node is selected, treeViewUpdate uses the
 * node's image index to show folder settings, a text or hex dump, or a picture. Pictures go
 * through previewPictureAsync, which loads the file, fits it into the preview box and awaits
 * previewPicture2. That method rotates and converts the image, darkens anything beyond the GT.X ×
 * GT.Y screen, and, when module output is ticked, streams it over a serial port in vertical
 * strips. Overlapping previews share a ticket counter and a break flag guarded by thisLock,
 * checked after each short await, while isTPSetting and isNewTPSetting validate 1024-byte setting
 * blocks and extract a 19-character name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Management;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using JaltaNex;
using QuaretiaUSBCOM;
using System.Data;

namespace GTOMP
{
    partial class FormPack : Form
    {
        /// <summary>
        /// Accepts only a 1152-byte buffer whose first two bytes match the header markers, then
        /// validates the 1024 bytes after the 128-byte header with isTPSetting; nameRev stays empty
        /// on any failure.
        /// </summary>
        private bool isNewTPSetting(byte[] bb, out string nameRev)
        {
            nameRev = "";
            if (bb.Length != (128 + 1024)) { return false; }

            if (bb[0] != 0x54 || bb[1] != 0x53) { return false; }

            byte[] bbx = new byte[1024];
            // The payload is a copy, so whatever decript does to it inside isTPSetting does not
            // reach the caller's buffer.
            Array.Copy(bb, 128, bbx, 0, 1024);

            if (!isTPSetting(bbx, out nameRev)) { return false; }

            return true;
        }
        /// <summary>
        /// Decrypts the block, requires the 16-bit CRC over all 1024 bytes to end at zero and the
        /// fixed characters at offsets 0, 1 and 22, then builds nameRev from offsets 2–16 and
        /// 18–21.
        /// </summary>
        private bool isTPSetting(byte[] bb, out string nameRev)

        {
            nameRev = "";

            if (bb.Length != 1024) { return false; }
            // Every check after this runs on the decrypted bytes, so the CRC and markers apply to
            // the decoded content.
            decript(ref bb);

            UInt16 crc_tp=0;
            for (int i = 0; i < 1024; i++)
            {
                crc_tp = update_crc_16(crc_tp, bb[i]);
            }
            if(crc_tp !=0) { return false; }

            if (bb[0] != 'T' || bb[1] != 'P' || bb[22] != 'A') { return false; }

            // The name is 19 bytes: 15 from offsets 2–16 followed by 4 from offsets 18–21,
            // skipping offset 17.
            byte[] bbx = new byte[19];
            Array.Copy(bb, 2, bbx, 0, 15);
            Array.Copy(bb, 18, bbx, 15, 4);
            nameRev= System.Text.Encoding.ASCII.GetString(bbx);
            return true;
        }

        /// <summary>
        /// Stops the readout timer, hides its panel and disposes previewCom, then blocks the
        /// calling thread until the port's disposed flag is set; the spin also runs when the port
        /// was already disposing, so a dispose started elsewhere is waited for.
        /// </summary>
        private void closeCommandCom()
        {
            timerReadout.Enabled = false;
            groupBoxReadOut.Visible = false; splitter4.Visible = false;

            if (previewCom != null && !previewCom.disposed && !previewCom.disposing)
            {
                previewCom.Dispose();
            }
            if (previewCom != null)
            {
                do
                {
                    //処理なし
                } while (!previewCom.disposed);
            }
        }
        /// <summary>
        /// Refreshes the panel for the selected node by its ImageIndex: 1 and 5 show folder
        /// settings, 2 starts a picture preview, 3 shows text or a hex dump, and 4 and any other
        /// index clear the panel. updating is raised at entry and cleared at exit.
        /// </summary>
        private void treeViewUpdate()
        {
            updating = true;

            Cursor.Current = Cursors.Default;

            // With module output on, the open port and readout are shut down first, so the next
            // preview opens a fresh previewCom.
            if (checkBoxOnModule.Checked)
            {
                closeCommandCom();
            }

            if (treeView1.SelectedNode != null)
            {
                switch (treeView1.SelectedNode.ImageIndex)
                {
                    case 1:
                    case 5:
                        {
                            //フォルダの場合
                            if (treeView1.SelectedNode.Text == "Design_Folder")
                            {
                                // The Design_Folder node disables the format options but keeps the
                                // start address editable; imageFormatEnable(false) blanks that
                                // field first and the try below refills it.
                                imageFormatEnable(false);
                                textBoxFolderStartAdd.Enabled = true;
                                labelStartAdd.Enabled = true;
                            }
                            else { imageFormatEnable(true); }
                            textBoxImageInfo.Text = "";
                            try
                            {
                                // Selects the radio button mapped to the folder's format; a format
                                // missing from imageFormatDic throws into the catch, which blanks
                                // the start address.
                                imageFormatDic[((Folder)treeView1.SelectedNode.Tag).imageFormat].Checked = true;
                                // The Dither checkbox mirrors the Dither bit of the format;
                                // updating is false from here until the end of the method.
                                updating = true; checkBoxDither.Checked = (((Folder)treeView1.SelectedNode.Tag).imageFormat & GTModule.imageFormat.Dither) == GTModule.imageFormat.Dither; updating = false;
                                // A negative start address shows an empty field; otherwise it is
                                // shown as uppercase hex with an h suffix, e.g. 4096 becomes
                                // "1000h".
                                if (((Folder)treeView1.SelectedNode.Tag).startAddress >= 0)
                                {
                                    textBoxFolderStartAdd.Text = ((Folder)treeView1.SelectedNode.Tag).startAddress.ToString("X") + "h";
                                }
                                else { textBoxFolderStartAdd.Text = ""; }
                            }
                            catch { textBoxFolderStartAdd.Text = ""; }
                            pictureBoxPreview.Visible = false; textBoxPreview.Visible = false;
                            textBoxResolution.Text = ((Folder)treeView1.SelectedNode.Tag).width.ToString() + " x " + ((Folder)treeView1.SelectedNode.Tag).height.ToString();
                            // A folder has no picture to build, so the preview is flagged current.
                            isPicBoxPreviewUpToDate = true;
                        }
                        break;
                    case 2:
                        {
                            //picファイルの場合
                            if (memoryImage.Length < GT.Capacity_FROM2)
                            { memoryImage = new byte[GT.Capacity_FROM2]; }
                            // memoryImage is grown to at least GT.Capacity_FROM2 bytes but never
                            // shrunk, and memoryAddress restarts at zero before each picture
                            // preview.
                            memoryAddress = 0;
                            // Format options are disabled before setResolution runs, because
                            // disabling clears textBoxResolution and would erase the resolution it
                            // writes.
                            imageFormatEnable(false);
                            setResolution();

                            // previewPictureAsync is async void, so this returns at its first
                            // await and updating is cleared while the preview is still running.
                            previewPictureAsync();
                        }
                        break;
                    case 3:
                        {
                            //テキストファイルの場合
                            textBoxImageInfo.Text = "";
                            imageFormatEnable(false);
                            // Checking and then unchecking the native option clears the other
                            // buttons in its group, so no format stays selected for a non-picture
                            // node.
                            radioButtonFormatNative.Checked = true;

                            radioButtonFormatNative.Checked = false;
                            textBoxPreview.Text = "";
                            // These are plain suffix checks on the trimmed, lowercased node name;
                            // matching files are read as Shift_JIS text.
                            if (treeView1.SelectedNode.Name.Trim().ToLower().EndsWith("dat") ||
                                treeView1.SelectedNode.Name.Trim().ToLower().EndsWith("txt") ||
                                treeView1.SelectedNode.Name.Trim().ToLower().EndsWith("hex") ||
                                treeView1.SelectedNode.Name.Trim().ToLower().EndsWith("c") ||
                                treeView1.SelectedNode.Name.Trim().ToLower().EndsWith("cpp")
                                )
                            {
                                StreamReader sr;
                                string file;
                                // A name starting with a single backslash is relative to the
                                // project file's folder, e.g. saveFileName C:\p\a.x with name
                                // \img\t.txt gives C:\p\img\t.txt; UNC names (\\) and all other
                                // names are used as they are.
                                if (!treeView1.SelectedNode.Name.StartsWith(@"\\") && treeView1.SelectedNode.Name.StartsWith(@"\")) { file = Path.GetDirectoryName(saveFileName) + treeView1.SelectedNode.Name.Replace('\\', Path.DirectorySeparatorChar); }
                                else { file = treeView1.SelectedNode.Name; }
                                if (File.Exists(file))
                                {
                                    // A missing text file leaves the preview empty without a
                                    // message, unlike the .bin branch below.
                                    sr = new StreamReader(file, System.Text.Encoding.GetEncoding("Shift_JIS"));
                                    textBoxPreview.Text = sr.ReadToEnd();
                                    sr.Close();
                                }
                            }
                            else if (treeView1.SelectedNode.Name.Trim().ToLower().EndsWith("bin"))
                            {
                                string file;
                                if (!treeView1.SelectedNode.Name.StartsWith(@"\\") && treeView1.SelectedNode.Name.StartsWith(@"\")) { file = Path.GetDirectoryName(saveFileName) + treeView1.SelectedNode.Name.Replace('\\', Path.DirectorySeparatorChar); }
                                else { file = treeView1.SelectedNode.Name; }
                                if (File.Exists(file))
                                {
                                    // The whole file is loaded and dumped as "XXh " tokens,
                                    // sixteen per line: i % 16 == 15 breaks after bytes 15, 31 and
                                    // so on, so 17 bytes give one full line and a second line
                                    // holding only the last byte.
                                    byte[] bb = File.ReadAllBytes(file);
                                    StringBuilder sb = new StringBuilder();
                                    for (int i = 0; i < bb.Length; i++)
                                    {
                                        sb.Append(bb[i].ToString("X2")).Append("h ");
                                        if (i % 0x10 == 0x0f)
                                        {
                                            sb.Append("\r\n");
                                        }
                                    }
                                    // SelectionStart 0 keeps the view at the top of the dump.
                                    textBoxPreview.Text = sb.ToString(); textBoxPreview.SelectionStart = 0;
                                }
                                else { MessageBox.Show(treeView1.SelectedNode.Name + " does not exist."); }
                            }
                            pictureBoxPreview.Visible = false;
                            textBoxPreview.Visible = true;
                            isPicBoxPreviewUpToDate = true;
                        }
                        break;

                    case 4:
                        {
                            //imファイルの場合
                            textBoxImageInfo.Text = "";
                            imageFormatEnable(false);
                            radioButtonFormatNative.Checked = true;

                            radioButtonFormatNative.Checked = false;

                            pictureBoxPreview.Visible = false; textBoxPreview.Visible = false;
                            isPicBoxPreviewUpToDate = true;
                        }
                        break;

                    default:
                        {
                            textBoxImageInfo.Text = "";
                            imageFormatEnable(false);
                            radioButtonFormatNative.Checked = true;

                            radioButtonFormatNative.Checked = false;

                            pictureBoxPreview.Visible = false; textBoxPreview.Visible = false;
                            isPicBoxPreviewUpToDate = true;
                        }
                        break;

                }
            }
            updating = false;
        }

        /// <summary>
        /// Writes the target size into textBoxResolution and imageSize. Under Design_Folder, as
        /// parent or grandparent, the picture node's own Tag holds the Folder settings; elsewhere
        /// the parent's Tag does. It expects a selected node with a parent and a Folder in the Tag
        /// it reads, or the access or cast throws.
        /// </summary>
        private void setResolution()
        {
            TreeNode parent = treeView1.SelectedNode.Parent;
            if (parent.Text == "Design_Folder" || (parent.Level >= 2 && parent.Parent.Text == "Design_Folder"))
            {
                Folder pf = (Folder)treeView1.SelectedNode.Tag;
                textBoxResolution.Text = pf.width.ToString() + " x " + pf.height.ToString();
                imageSize.Width = pf.width;
                imageSize.Height = pf.height;
            }
            else
            {
                Folder pp = (Folder)parent.Tag;
                textBoxResolution.Text = pp.width.ToString() + " x " + pp.height.ToString();
                imageSize.Width = pp.width;
                imageSize.Height = pp.height;
            }
        }

        /// <summary>
        /// Enables or disables the command controls together and shows the wait cursor while they
        /// are disabled.
        /// </summary>
        private void enableCommandButtons(bool enable)
        {
            buttonClearScreen.Enabled = enable;
            buttonMoveCursor.Enabled = enable;
            textBoxDebug.Enabled = enable;
            btnCmdSend.Enabled = enable;
            button1.Enabled = enable;
            if (enable) { this.Cursor = Cursors.Default; }
            else { this.Cursor = Cursors.WaitCursor; }
        }

        // 表示プレビューBreak
        private async void breakPreviewAsync()
        {
            // Does nothing without an open, live preview port, so a break only reaches a run that
            // is transmitting.
            if (previewCom == null || previewCom.disposed || !previewCom.IsOpen || previewCom.disposing) { return; }
            //メモリー表示中は中断しない
            if (groupBoxReadOut.Visible) { return; }

            lock (thisLock)
            {
                // Set synchronously before the first await, so the flag is already raised when
                // this call returns to its caller.
                this.previewBreakRequest = true;
            }
            // Polls every 10 ms on a thread-pool thread until previewCom is disposed or disposing;
            // being async void, no caller waits for this.
            await Task.Run(() =>
            {
                while (previewCom != null && !previewCom.disposed && !previewCom.disposing)
                {
                    System.Threading.Thread.Sleep(10);
                }
                return 0;
            });
        }

        // 非同期処理 プレビューを作成する
        private async void previewPictureAsync()
        {
            // Runs one picture preview: it picks the format, loads the source, shows a provisional
            // image, takes a ticket and awaits previewPicture3, then shows the result only if no
            // newer preview or break happened. textBoxImageInfo stays disabled for the whole run.
            textBoxImageInfo.Enabled = false;
            String sCom = comboBox1.Text;
            TreeNode nd = treeView1.SelectedNode;
            GTModule.imageFormat format;
            // The Design_Folder node and nodes one or two levels below it carry their own Folder
            // tag with the format; other pictures take it from their parent folder.
            if (nd.Text == "Design_Folder" ||
                (nd.Level >= 1 && nd.Parent.Text == "Design_Folder") ||
                (nd.Level >= 2 && nd.Parent.Parent.Text == "Design_Folder"))
            {
                format = ((Folder)treeView1.SelectedNode.Tag).imageFormat;
            }
            else { format = ((Folder)treeView1.SelectedNode.Parent.Tag).imageFormat; }
            if (format == GTModule.imageFormat.None) { format = GTModule.imageFormat.NativeFormat; }

            imageFormatDic[format].Checked = true; checkBoxDither.Checked = (format & GTModule.imageFormat.Dither) == GTModule.imageFormat.Dither;
            // A blank 480 × 272 bitmap replaces the old image before a new conversion, so the
            // stale picture is not shown while loading.
            if (!isPicBoxPreviewUpToDate) { pictureBoxPreview.Image = new Bitmap(480, 272); }// 画面クリアー処理

            Bitmap bmp;
            try
            {
                // Same path rule as in treeViewUpdate: a single leading backslash means relative
                // to the project file's folder.
                if (!treeView1.SelectedNode.Name.StartsWith(@"\\") && treeView1.SelectedNode.Name.StartsWith(@"\"))
                {
                    string srcFileName = Path.GetDirectoryName(saveFileName) + treeView1.SelectedNode.Name.Replace('\\', Path.DirectorySeparatorChar);
                    bmp = new Bitmap(srcFileName);
                }
                else { bmp = new Bitmap(treeView1.SelectedNode.Name); }
            }
            catch
            {
                // Any load failure gives a GT.X × GT.Y placeholder showing the not-found picture
                // in the menu's language, and the preview carries on with it.
                bmp = new Bitmap(GT.X, GT.Y);
                Graphics graph = Graphics.FromImage(bmp);
                if (japaneseToolStripMenuItem.Checked) { graph.DrawImage(GTOMP.Properties.Resources.FileNotFound_j, 0, 0, GT.X, GT.Y); }
                else { graph.DrawImage(GTOMP.Properties.Resources.FileNotFound, 0, 0, GT.X, GT.Y); }
                graph.Dispose();
            }
            Size OriginalSize = new Size(bmp.Width, bmp.Height);

            pictureBoxPreview.Visible = true;
            textBoxPreview.Visible = false;

            if (!isPicBoxPreviewUpToDate)
            {
                // Fits the image into the previewW × previewH box keeping its aspect, with integer
                // maths: in a 480 × 272 box, 1000 × 1000 gives 1000·272/480 = 566 < 1000, so
                // height 272 and width 272; 1920 × 1080 gives 1088 ≥ 1080, so width 480 and height
                // 270.
                if (bmp.Width * this.previewH / this.previewW < bmp.Height)
                {
                    pictureBoxPreview.Height = this.previewH;
                    pictureBoxPreview.Width = this.previewH * bmp.Width / bmp.Height;
                }
                else
                {
                    pictureBoxPreview.Width = this.previewW;
                    pictureBoxPreview.Height = this.previewW * bmp.Height / bmp.Width;
                }

                // When setResolution supplied a positive size, the source is resampled to it
                // before conversion.
                if (imageSize.Width > 0 && imageSize.Height > 0) { bmp = new Bitmap(bmp, imageSize); }
            }

            int MyTicket;
            // Each run takes the next ticket under thisLock; an older run compares its ticket with
            // previewTicketNumber at every checkpoint and gives up once a newer one exists.
            lock (thisLock) { MyTicket = ++previewTicketNumber; }

            // When already current, the displayed image is re-sent instead of the file; otherwise
            // a copy of the source scaled to the box is shown at once.
            if (isPicBoxPreviewUpToDate) { bmp = new Bitmap(pictureBoxPreview.Image); }
            else { pictureBoxPreview.Image = new Bitmap(bmp, pictureBoxPreview.Image.Size); }
            // breakPreviewAsync raises the break flag before its first await and the next line
            // clears it again, so this run does not see its own break.
            this.breakPreviewAsync();
            lock (thisLock) { previewBreakRequest = false; }// 前のプレビューはチケットで止まる

            // Paints the provisional image before the long conversion starts.
            this.Refresh();

            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

            // Failures in conversion or transmission, including unparsable pitch text, end in a
            // message box with the port disposed and the abort button hidden.
            try { bmp = await previewPicture3(MyTicket, bmp, format, comboBox1.Text); }
            catch (Exception ex) { bmp = null; buttonAbort.Visible = false; previewCom?.Dispose(); MessageBox.Show(ex.Message, toolCaption, MessageBoxButtons.OK, MessageBoxIcon.Error); }
            this.Cursor = System.Windows.Forms.Cursors.Default;
            pictureBoxPreview.Cursor = System.Windows.Forms.Cursors.Default;

            // Only the newest, unbroken run shows its result and resizes the box for the converted
            // image.
            if (bmp != null && MyTicket == previewTicketNumber && !previewBreakRequest)
            {
                if (bmp.Width * this.previewH / this.previewW < bmp.Height)
                {
                    pictureBoxPreview.Height = this.previewH;
                    pictureBoxPreview.Width = this.previewH * bmp.Width / bmp.Height;
                }
                else
                {
                    pictureBoxPreview.Width = this.previewW;
                    pictureBoxPreview.Height = this.previewW * bmp.Height / bmp.Width;
                }
                pictureBoxPreview.Image = bmp;

                string temptxt = "";
                temptxt = "Original Image Size\r\n" + OriginalSize.Width + " x " + OriginalSize.Height + "\r\n";
                if (japaneseToolStripMenuItem.Checked) { temptxt += "　　↓\r\n"; }
                else { temptxt += "      v\r\n      v\r\n"; }
                // The info text is replaced only after a fresh conversion; a re-send keeps the
                // existing description.
                if (!isPicBoxPreviewUpToDate)
                { textBoxImageInfo.Text = (temptxt + previewText); }
            }
            textBoxImageInfo.Enabled = true;
            // Only the newest run marks the preview current, so a superseded run cannot flag a
            // half-finished picture as up to date.
            if (MyTicket == previewTicketNumber)
            {
                isPicBoxPreviewUpToDate = true;
            }
        }

        /// <summary>
        /// Passes straight through to previewPicture2 and returns its bitmap.
        /// </summary>
        private async Task<Bitmap> previewPicture3(int MyTicket, Bitmap bmp, GTModule.imageFormat format, string comboBox1_Text)
        {
            return await previewPicture2(MyTicket, bmp, format, comboBox1_Text);
        }

        /// <summary>
        /// Converts bmp for format and, if asked, streams it to the module, yielding with
        /// Task.Delay(1) between stages. After each yield it returns the bitmap as it stands when
        /// MyTicket is stale or a break is pending, clearing that break. The size text is left in
        /// previewText for the caller.
        /// </summary>
        private async Task<Bitmap> previewPicture2(int MyTicket, Bitmap bmp, GTModule.imageFormat format, string comboBox1_Text)
        {
            string temptxt = "";
            int a, b;
            if (!isPicBoxPreviewUpToDate)
            {
                System.Drawing.RotateFlipType rft = RotateFlipType.RotateNoneFlipNone;
                // EXIF property 0x112 is the orientation; values 3, 6 and 8 map to clockwise turns
                // of 180°, 90° and 270°, and any other value leaves the image as is.
                foreach (var pt in bmp.PropertyItems)
                {
                    if (pt.Id == 0x112)
                    {
                        if (pt.Value[0] == 8) { rft = RotateFlipType.Rotate270FlipNone; }
                        if (pt.Value[0] == 3) { rft = RotateFlipType.Rotate180FlipNone; }
                        if (pt.Value[0] == 6) { rft = RotateFlipType.Rotate90FlipNone; }
                    }
                }
                bmp.RotateFlip(rft);
                // The pitch ratio Y/X goes to bmpConvert, e.g. pitches X 0.1 and Y 0.2 give 2.0;
                // float.Parse throws on empty or invalid text, which the caller's catch reports.
                // The outputs a and b are not used here.
                bmpConvert(ref bmp, float.Parse(textBoxPitchY.Text) / float.Parse(textBoxPitchX.Text), comboBoxCompensate.SelectedIndex, format, out a, out b);
            }
            // Yields to the UI thread so a new selection or abort can bump the ticket or raise the
            // break before the next stage.
            await System.Threading.Tasks.Task.Delay(1); // 非同期処理
            if (MyTicket != previewTicketNumber) { return bmp; }
            else if (previewBreakRequest)
            {
                lock (this) { previewBreakRequest = false; }
                return bmp;
            }

            if (!isPicBoxPreviewUpToDate)
            {
                temptxt = "Compensated Size\r\n" + bmp.Width + " x " + bmp.Height;
                // previewText holds only the compensated size here; its final value is set at the
                // end.
                previewText = temptxt;
            }
            await System.Threading.Tasks.Task.Delay(1); // 非同期処理
            if (MyTicket != previewTicketNumber) { return bmp; }
            else if (previewBreakRequest)
            {
                lock (this) { previewBreakRequest = false; }
                return bmp;
            }


            // bmp2 is copied before trimming, so the module receives the converted image without
            // the darkened margin and black padding that bmpTrimFrame adds to the returned bitmap.
            Bitmap bmp2 = new Bitmap(bmp);
            if (!isPicBoxPreviewUpToDate)
            { bmpTrimFrame(ref bmp); }
            await System.Threading.Tasks.Task.Delay(1); // 非同期処理
            if (MyTicket != previewTicketNumber) { return bmp; }
            else if (previewBreakRequest)
            {
                lock (this) { previewBreakRequest = false; }
                return bmp;
            }

            // Module output needs the checkbox and comportTest returning true; an empty port name
            // returns the trimmed bitmap without sending.
            if (checkBoxOnModule.Checked && comportTest())
            {
                if (comboBox1_Text.Trim() == "") { return bmp; }
                // This temporary port object is used only to turn the combo text into a port name
                // through comPortNumber.
                CommunicationPort com = new CommunicationPort(comboBox1_Text, 38400, Parity.None);
                string strCom = com.comPortNumber(comboBox1_Text);
                int b2;
                // A live previewCom from an earlier run is reused; a new one takes the rate from
                // comboBoxBPS, or 38400 when that text is not an integer.
                if (previewCom == null || previewCom.disposed || previewCom.disposing)
                {
                    int baudrate;
                    if (!int.TryParse(comboBoxBPS.Text, out baudrate)) { baudrate = 38400; }
                    previewCom = new CommunicationPort(strCom, baudrate, Parity.None);
                }
                if (!previewCom.IsOpen) { previewCom.Open(); }
                if (previewCom.IsOpen)
                {
                    if (checkBoxOnModule.Checked) { buttonAbort.Visible = true; this.Refresh(); }
                    // Only the part inside the GT.X × GT.Y screen is sent.
                    int previewX = Math.Min(bmp2.Width, GT.X);
                    int previewY = Math.Min(bmp2.Height, GT.Y);
                    // Strip width is a multiple of 8 that grows with screen width: GT.X 480 gives
                    // (480/200/8 + 1)·8 = 8, and GT.X 1600 gives (1 + 1)·8 = 16.
                    int stepX = (GT.X / 0xc8 / 8 + 1) * 8;
                    // The screen is cleared once, then each strip goes out as a cursor move to
                    // (Xloc, 0), an image header for frameW × previewY pixels and the pixel bytes
                    // row by row.
                    previewCom.Write(GT.ClearScreen(out b2), 0, b2);
                    // After a newer ticket or a break the loop still runs but sends nothing, so a
                    // stale run skips its remaining strips.
                    for (int Xloc = 0; Xloc < previewX; Xloc = Xloc + stepX)
                    {
                        if (checkBoxOnModule.Checked)
                        {
                            await System.Threading.Tasks.Task.Delay(1); // 非同期処理
                            if (MyTicket == previewTicketNumber && !previewBreakRequest)
                            {
                                // The last strip is narrower when previewX is not a multiple of
                                // stepX, e.g. 8-wide strips over 100 columns end with a 4-wide
                                // one.
                                int frameW = Math.Min(stepX, previewX - Xloc);
                                previewCom.Write(GT.cursorSet(Xloc, 0, out b2), 0, b2);
                                previewCom.Write(GT.RealtimeBitImageDsiplay(frameW, previewY, out b2), 0, b2);
                                switch (GT.colorDepth)
                                {
                                    case 16:
                                        {
                                            byte[] data = new byte[frameW * previewY * 2 + 1];
                                            data[0] = 0x91;
                                            int dloop = 0;
                                            for (int y = 0; y < previewY; y++)
                                            {
                                                for (int x = Xloc; x < Xloc + frameW; x++)
                                                {
                                                    // Two bytes per pixel: the first puts B bits 7–3 in
                                                    // bits 6–2 and G bits 7–6 in bits 1–0, with bit 7
                                                    // set when the low three bits of R, G and B sum to
                                                    // 12 or more; the second puts G bits 5–3 in bits 7–5
                                                    // and R bits 7–3 in bits 4–0. White (255,255,255)
                                                    // becomes FFh FFh.
                                                    data[dloop++] = (byte)((bmp2.GetPixel(x, y).B & 0xf8) >> 1 | (bmp2.GetPixel(x, y).G & 0xc0) >> 6 | ((((bmp2.GetPixel(x, y).R & 0x07) + (bmp2.GetPixel(x, y).G & 0x07) + (bmp2.GetPixel(x, y).B & 0x07)) >= 12) ? 0x80 : 0x00));
                                                    data[dloop++] = (byte)((bmp2.GetPixel(x, y).G & 0x38) << 2 | (bmp2.GetPixel(x, y).R & 0xf8) >> 3);
                                                }
                                            }
                                            previewCom.Write(data, 0, dloop);
                                        }
                                        break;

                                    case 24:
                                    default:
                                        {
                                            byte[] data = new byte[frameW * previewY * 3 + 1];
                                            data[0] = 0x98;
                                            int dloop = 0;
                                            for (int y = 0; y < previewY; y++)
                                            {
                                                for (int x = Xloc; x < Xloc + frameW; x++)
                                                {
                                                    // Three bytes per pixel in B, G, R order.
                                                    data[dloop++] = bmp2.GetPixel(x, y).B;
                                                    data[dloop++] = bmp2.GetPixel(x, y).G;
                                                    data[dloop++] = bmp2.GetPixel(x, y).R;
                                                }
                                            }
                                            previewCom.Write(data, 0, dloop);
                                        }
                                        break;
                                }
                            }
                        }
                    }
                    // The cursor returns to the origin after the strips, even when they were
                    // skipped.
                    previewCom.Write(GT.cursorSet(0, 0, out b2), 0, b2);
                }
                // Only the current run closes the shared port; a superseded run leaves it to the
                // newer run, which may be using it.
                if (MyTicket == previewTicketNumber) { previewCom.Close(); previewCom.Dispose(); }

                buttonAbort.Visible = false;
            }
            await System.Threading.Tasks.Task.Delay(1); // 非同期処理
            // A stale or broken run prefixes previewText with an abort notice before returning.
            if (MyTicket != previewTicketNumber || previewBreakRequest)
            {
                previewText = "Abort Preview\r\n" + temptxt;
                return bmp;
            }
            previewText = temptxt;
            return bmp;
        }

        /// <summary>
        /// Synchronous form of previewPicture2 without tickets or yields: it always rotates,
        /// converts with bmpConvertFast and trims, then streams the trimmed bitmap, padding
        /// included, over a newly opened port in strips of GT.X / 50 columns. It builds the whole
        /// size text itself and returns null when module output is on but no port is named.
        /// </summary>
        private Bitmap previewPicture2_SameSl(Bitmap bmp, GTModule.imageFormat format, string comboBox1_Text)
        {
            int a, b;
            string temptxt = "";
            System.Drawing.RotateFlipType rft = RotateFlipType.RotateNoneFlipNone;
            foreach (var pt in bmp.PropertyItems)
            {
                if (pt.Id == 0x112)
                {
                    if (pt.Value[0] == 8) { rft = RotateFlipType.Rotate270FlipNone; }
                    if (pt.Value[0] == 3) { rft = RotateFlipType.Rotate180FlipNone; }
                    if (pt.Value[0] == 6) { rft = RotateFlipType.Rotate90FlipNone; }
                }
            }
            bmp.RotateFlip(rft);

            // The original size is read after rotation, so a rotated photo reports its dimensions
            // swapped.
            temptxt = temptxt + "Original Image Size\r\n" + bmp.Width + " x " + bmp.Height + "\r\n\r\n";

            bmpConvertFast(ref bmp, float.Parse(textBoxPitchY.Text) / float.Parse(textBoxPitchX.Text), comboBoxCompensate.SelectedIndex, format, out a, out b);
            if (japaneseToolStripMenuItem.Checked) { temptxt = temptxt + "　　↓\r\n"; }

            temptxt = temptxt + "Compensated Size\r\n" + bmp.Width + " x " + bmp.Height;

            bmpTrimFrame(ref bmp);

            if (checkBoxOnModule.Checked)
            {
                if (comboBox1_Text.Trim() == "") { return null; }
                CommunicationPort com = new CommunicationPort(comboBox1_Text, 38400, Parity.None);
                string strCom = com.comPortNumber(comboBox1_Text);
                int b2;
                int baudrate;
                if (!int.TryParse(comboBoxBPS.Text, out baudrate)) { baudrate = 38400; }
                previewCom = new CommunicationPort(strCom, baudrate, Parity.None);
                previewCom.Open();
                if (previewCom.IsOpen)
                {
                    // Strip width is GT.X / 50 columns, e.g. 9 for a 480-wide screen.
                    int memoryIncriment = GT.X / 50;
                    int previewX = Math.Min(bmp.Width, GT.X);
                    int previewY = Math.Min(bmp.Height, GT.Y);
                    int Examine = 0;
                    int frameLength;
                    while (Examine < previewX)
                    {
                        frameLength = Math.Min(memoryIncriment, previewX - Examine);
                        previewCom.Write(GT.cursorSet(Examine, 0, out b2), 0, b2);
                        previewCom.Write(GT.RealtimeBitImageDsiplay(frameLength, previewY, out b2), 0, b2);
                        switch (GT.colorDepth)
                        {
                            case 16:
                                {
                                    byte[] data = new byte[frameLength * previewY * 2 + 1];
                                    data[0] = 0x91;
                                    int dloop = 0;
                                    for (int y = 0; y < previewY; y++)
                                    {
                                        for (int x = Examine; x < Examine + frameLength; x++)
                                        {
                                            data[dloop++] = (byte)((bmp.GetPixel(x, y).B & 0xf8) >> 1 | (bmp.GetPixel(x, y).G & 0xc0) >> 6 | ((((bmp.GetPixel(x, y).R & 0x07) + (bmp.GetPixel(x, y).G & 0x07) + (bmp.GetPixel(x, y).B & 0x07)) >= 12) ? 0x80 : 0x00));
                                            data[dloop++] = (byte)((bmp.GetPixel(x, y).G & 0x38) << 2 | (bmp.GetPixel(x, y).R & 0xf8) >> 3);
                                        }
                                    }
                                    previewCom.Write(data, 0, dloop);
                                }
                                break;

                            case 24:
                            default:
                                {
                                    byte[] data = new byte[frameLength * previewY * 3 + 1];
                                    data[0] = 0x98;
                                    int dloop = 0;
                                    for (int y = 0; y < previewY; y++)
                                    {
                                        for (int x = Examine; x < Examine + frameLength; x++)
                                        {
                                            data[dloop++] = bmp.GetPixel(x, y).B;
                                            data[dloop++] = bmp.GetPixel(x, y).G;
                                            data[dloop++] = bmp.GetPixel(x, y).R;
                                        }
                                    }
                                    previewCom.Write(data, 0, dloop);
                                }
                                break;
                        }
                        Examine = Examine + memoryIncriment;
                    }
                }
                // previewCom is a new port on every call and is closed and disposed here.
                previewCom.Close();
                previewCom.Dispose();
            }
            previewText = temptxt;
            return bmp;
        }

        /// <summary>
        /// Darkens everything outside the GT.X × GT.Y screen, then pads the image with black to at
        /// least screen size and replaces bmp with the padded copy.
        /// </summary>
        private void bmpTrimFrame(ref Bitmap bmp)
        {
            if (bmp.Width > GT.X || bmp.Height > GT.Y)
            {
                int ww = Math.Min(bmp.Width, GT.X);
                int hh = Math.Min(bmp.Height, GT.Y);
                Graphics gs = Graphics.FromImage(bmp);
                // The fifth matrix row adds an offset to each channel; −70/255 subtracts about 70
                // from R, G and B, clamped at zero, e.g. (200, 100, 50) becomes (130, 30, 0).
                float amount = -70 / 255.0f;
                System.Drawing.Imaging.ColorMatrix pattern = new System.Drawing.Imaging.ColorMatrix(new float[][]
                {
                    new float[]{1, 0, 0, 0, 0},
                    new float[]{0, 1, 0, 0, 0},
                    new float[]{0, 0, 1, 0, 0},
                    new float[]{0, 0, 0, 1, 0},
                    new float[]{amount, amount, amount, 0, 1}
                });
                System.Drawing.Imaging.ImageAttributes att = new System.Drawing.Imaging.ImageAttributes();
                att.SetColorMatrix(pattern);
                // With a 480 × 272 screen and a 600 × 300 image, columns 480–599 are darkened over
                // the full height, then rows 272–299 over only the first 480 columns, so the
                // corner is not darkened twice.
                if (bmp.Width > GT.X)
                {
                    gs.DrawImage(bmp, new Rectangle(GT.X, 0, bmp.Width - GT.X, bmp.Height), GT.X, 0, bmp.Width - GT.X, bmp.Height, GraphicsUnit.Pixel, att);
                }
                if (bmp.Height > GT.Y)
                {
                    gs.DrawImage(bmp, new Rectangle(0, GT.Y, ww, bmp.Height - GT.Y), 0, GT.Y, ww, bmp.Height - GT.Y, GraphicsUnit.Pixel, att);
                }
                gs.Dispose();
            }
            // The canvas takes the larger of image and screen in each dimension, e.g. 320 × 240 on
            // a 480 × 272 screen becomes 480 × 272 with the image top left and black elsewhere;
            // the source DPI is kept when valid.
            Bitmap bmp2 = new Bitmap(Math.Max(bmp.Width, GT.X), Math.Max(bmp.Height, GT.Y));
            if (bmp.HorizontalResolution > 0 && bmp.VerticalResolution > 0) bmp2.SetResolution(bmp.HorizontalResolution, bmp.VerticalResolution);
            Graphics gs2 = Graphics.FromImage(bmp2);
            gs2.FillRectangle(Brushes.Black, 0, 0, bmp2.Width - 1, bmp2.Height - 1);
            gs2.DrawImage(bmp, 0, 0);
            gs2.Dispose();
            bmp = bmp2;
        }

        /// <summary>
        /// Enables or disables all format controls at once with updating raised, restoring the
        /// caller's value at the end so it can run inside another update. Dither is enabled only
        /// when logic is true and one of the radio buttons listed for it is checked.
        /// </summary>
        private void imageFormatEnable(bool logic)
        {
            bool b = updating; updating = true;
            this.radioButtonFormatNative.Enabled = logic;
            this.radioButton1b.Enabled = logic;
            this.radioButton6b.Enabled = logic;
            this.radioButton12b.Enabled = logic;
            this.radioButton16b.Enabled = logic;
            this.radioButton16bf.Enabled = logic;
            this.radioButton24b.Enabled = logic;
            this.radioButtonBmp.Enabled = logic;
            this.radioButton1Package.Enabled = logic;
            this.radioButton6pk.Enabled = logic;
            this.radioButton12pkg.Enabled = logic;
            this.radioButton24pkg.Enabled = logic;
            this.ColorNativeFormat.Enabled = logic;
            this.textBoxFolderStartAdd.Enabled = logic;
            this.labelStartAdd.Enabled = logic;
            this.LabelImageResolution.Enabled = logic;
            this.textBoxResolution.Enabled = logic;
            // Disabling also blanks the start address and resolution, so callers must fill those
            // fields after calling this.
            if (!logic) { textBoxFolderStartAdd.Text = ""; textBoxResolution.Text = ""; }

            // \bmp変換オプション
            this.checkBoxDither.Enabled = logic && (this.radioButton1b.Checked || this.radioButton6b.Checked || this.radioButton12b.Checked || this.radioButton16b.Checked || this.radioButton16bf.Checked || this.radioButton1Package.Checked || this.radioButton6pk.Checked || this.radioButton12pkg.Checked);
            updating = b;
        }
    }
}
