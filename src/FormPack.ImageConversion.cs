/*
 * Scales a bitmap and lowers a requested color format to what the connected module can show, then
 * passes the locked pixel bytes of the scaled copy to colourConv. The format radio-button handlers
 * store the chosen format on the Folder object in the selected tree node's Tag, and the tree menu
 * handlers add and delete nodes. A packed file can be sent to the display over a serial port in
 * chunks, and its map text is then loaded into textBoxDebug. Command bytes can be sent through the
 * shared previewCom port, either as bracketed hex from the map text or parsed from a small script
 * in txtCmd. State shared across these methods includes GT, saveFileName, the updating flag,
 * treeChanged and previewCom.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

using JaltaNex;
using QuaretiaUSBCOM;

namespace GTOMP
{
    internal partial class FormPack : Form
    {
        #region 画像変換
        /// <summary>
        /// Builds a scaled copy of bmp from ratio and compensateMode and clamps the requested
        /// format against GT.NativeColorFormat. colourConv then rewrites the copy's raw bytes, and
        /// the copy replaces bmp. Unlike bmpConvert, there is no case for a native
        /// MonochromeDither, so on such a device the format is not changed by the clamp.
        /// </summary>
        void bmpConvertFast(ref Bitmap bmp, float ratio, int compensateMode, GTModule.imageFormat format, out int XX, out int YY)
        {
            int newX, newY;

            // Example for a 100x50 image with ratio 1.5: mode 0 gives 150x50, mode 1 keeps width
            // 100 and gives height ceil(50 / 1.5 = 33.33) = 34, and any other mode keeps 100x50.
            // Math.Ceiling means a fractional size is rounded up.
            switch (compensateMode)
            {
                case 0://水平合わせ
                    newX = (int)Math.Ceiling(bmp.Width * ratio);
                    newY = bmp.Height;
                    break;
                case 1://垂直合わせ逆比
                    newX = bmp.Width;
                    newY = (int)Math.Ceiling(bmp.Height / ratio);
                    break;
                default://調整なし
                    newX = bmp.Width;
                    newY = bmp.Height;
                    break;
            }
            // XX and YY report the computed canvas size back to the caller and always equal newX
            // and newY.
            XX = newX;
            YY = newY;
            // The Bitmap(Image, int, int) constructor draws the source scaled to the new size, so
            // retval holds the stretched image while bmp is untouched until the last assignment.
            Bitmap retval = new Bitmap(bmp, newX, newY);

            // NativeFormat means "use the device's own format", so it is resolved first and the
            // clamp below always sees a concrete value.
            if (format == GTModule.imageFormat.NativeFormat) format = this.GT.NativeColorFormat;

            // The switch is on the device's native format, not on the request: a monochrome device
            // forces Monochrome whatever was asked, and a color device lowers any deeper request
            // to its own depth. Requests not listed pass through, so native Color12bitPacked turns
            // Color24 into Color12Bit but leaves a Color6bit request as Color6bit.
            switch (GT.NativeColorFormat)
            {
                case GTModule.imageFormat.Monochrome:
                case GTModule.imageFormat.MonochromePacked:
                    format = GTModule.imageFormat.Monochrome;
                    break;

                case GTModule.imageFormat.Color6bit:
                case GTModule.imageFormat.Color6bitPacked:
                    if ((format == GTModule.imageFormat.Color12Bit) | (format == GTModule.imageFormat.Color12bitPacked) | (format == GTModule.imageFormat.Color16) | (format == GTModule.imageFormat.Color16HS) | (format == GTModule.imageFormat.Color24) | (format == GTModule.imageFormat.Color24Packed) | (format == GTModule.imageFormat.BMPFileFormat))
                    {
                        format = GTModule.imageFormat.Color6bit;
                    }
                    break;

                case GTModule.imageFormat.Color12Bit:
                case GTModule.imageFormat.Color12bitPacked:
                    if ((format == GTModule.imageFormat.Color16) | (format == GTModule.imageFormat.Color16HS) | (format == GTModule.imageFormat.Color24) | (format == GTModule.imageFormat.Color24Packed) | (format == GTModule.imageFormat.BMPFileFormat))
                    {
                        format = GTModule.imageFormat.Color12Bit;
                    }
                    break;

                case GTModule.imageFormat.Color16:
                case GTModule.imageFormat.Color16HS:
                    if ((format == GTModule.imageFormat.Color24) | (format == GTModule.imageFormat.Color24Packed) | (format == GTModule.imageFormat.BMPFileFormat))
                    {
                        format = GTModule.imageFormat.Color16;
                    }
                    break;
            }

            // The whole canvas is locked in its own pixel format so its raw bytes can be copied to
            // a managed array and written back unchanged in layout.
            System.Drawing.Imaging.BitmapData bmpData = retval.LockBits(new System.Drawing.Rectangle(0, 0, retval.Width, retval.Height),
                                                          System.Drawing.Imaging.ImageLockMode.ReadWrite, retval.PixelFormat);

            // Stride is the byte length of one row including any padding, so stride times height
            // covers every row in full, and the same length is copied in both directions.
            int length = bmpData.Stride * retval.Height;
            byte[] argbValues = new byte[length];

            System.Runtime.InteropServices.Marshal.Copy(bmpData.Scan0, argbValues, 0, length);

            // colourConv receives the resolved format, the original bmp, the new size, the canvas
            // stride and the byte buffer; whatever it leaves in argbValues becomes the canvas
            // content.
            colourConv(format, ref bmp, newX, newY, bmpData.Stride, ref argbValues, "");
            // The copy back has to happen before UnlockBits, because after unlocking Scan0 no
            // longer refers to the canvas pixels.
            System.Runtime.InteropServices.Marshal.Copy(argbValues, 0, bmpData.Scan0, length);
            retval.UnlockBits(bmpData);
            // The caller's reference now points at the converted canvas of size XX by YY.
            bmp = retval;
        }

        /// <summary>
        /// 画像変換（抜行など）
        /// </summary>
        /// <param name="bmp"></param>
        /// <param name="ratio"></param>
        /// <param name="compensateMode"></param>
        /// <param name="format"></param>
        /// <param name="XX"></param>
        /// <param name="YY"></param>
        void bmpConvert(ref Bitmap bmp, float ratio, int compensateMode, GTModule.imageFormat format, out int XX, out int YY)
        {
            // Runs the same size, clamp and conversion steps as bmpConvertFast. It adds one clamp
            // case: a device whose native format is a dithered monochrome forces MonochromeDither.
            int newX, newY;

            // 補正モード
            switch (compensateMode)
            {
                case 0://水平合わせ
                    newX = (int)Math.Ceiling(bmp.Width * ratio);
                    newY = bmp.Height;
                    break;
                case 1://垂直合わせ逆比
                    newX = bmp.Width;
                    // Dividing by ratio means a ratio above 1 shortens the image. For example,
                    // ratio 2 on height 75 gives ceil(37.5) = 38.
                    newY = (int)Math.Ceiling(bmp.Height / ratio);
                    break;
                default://調整なし
                    newX = bmp.Width;
                    newY = bmp.Height;
                    break;
            }
            XX = newX;
            YY = newY;
            // 変換先キャンバス
            Bitmap retval = new Bitmap(bmp, newX, newY);

            if (format == GTModule.imageFormat.NativeFormat) format = this.GT.NativeColorFormat;

            switch (GT.NativeColorFormat)
            {
                case GTModule.imageFormat.Monochrome:
                case GTModule.imageFormat.MonochromePacked:
                    format = GTModule.imageFormat.Monochrome;
                    break;

                // Both the plain and the packed dithered monochrome natives map to
                // MonochromeDither whatever the request, the same way the non-dithered pair maps
                // to Monochrome.
                case GTModule.imageFormat.MonochromeDither:
                case GTModule.imageFormat.MonochromePackedDither:
                    format = GTModule.imageFormat.MonochromeDither;
                    break;

                case GTModule.imageFormat.Color6bit:
                case GTModule.imageFormat.Color6bitPacked:
                    // Example: on a Color6bitPacked device a BMPFileFormat request also becomes
                    // Color6bit, so no request deeper than 6-bit color gets through.
                    if ((format == GTModule.imageFormat.Color12Bit) | (format == GTModule.imageFormat.Color12bitPacked) | (format == GTModule.imageFormat.Color16) | (format == GTModule.imageFormat.Color16HS) | (format == GTModule.imageFormat.Color24) | (format == GTModule.imageFormat.Color24Packed) | (format == GTModule.imageFormat.BMPFileFormat))
                    {
                        format = GTModule.imageFormat.Color6bit;
                    }
                    break;

                case GTModule.imageFormat.Color12Bit:
                case GTModule.imageFormat.Color12bitPacked:
                    if ((format == GTModule.imageFormat.Color16) | (format == GTModule.imageFormat.Color16HS) | (format == GTModule.imageFormat.Color24) | (format == GTModule.imageFormat.Color24Packed) | (format == GTModule.imageFormat.BMPFileFormat))
                    {
                        format = GTModule.imageFormat.Color12Bit;
                    }
                    break;

                case GTModule.imageFormat.Color16:
                case GTModule.imageFormat.Color16HS:
                    if ((format == GTModule.imageFormat.Color24) | (format == GTModule.imageFormat.Color24Packed) | (format == GTModule.imageFormat.BMPFileFormat))
                    {
                        format = GTModule.imageFormat.Color16;
                    }
                    break;
            }

            //ロック
            System.Drawing.Imaging.BitmapData bmpData = retval.LockBits(new System.Drawing.Rectangle(0, 0, retval.Width, retval.Height),
                                                          System.Drawing.Imaging.ImageLockMode.ReadWrite, retval.PixelFormat);

            int length = bmpData.Stride * retval.Height;
            byte[] argbValues = new byte[length];

            // BitmapDataからバイト配列にデータをコピーする
            System.Runtime.InteropServices.Marshal.Copy(bmpData.Scan0, argbValues, 0, length);

            // colourConv must run while the canvas is locked, since its output is copied straight
            // into Scan0 afterwards.
            colourConv(format, ref bmp, newX, newY, bmpData.Stride, ref argbValues, "");

            //バイト配列から BitmapData にデータをコピーする
            System.Runtime.InteropServices.Marshal.Copy(argbValues, 0, bmpData.Scan0, length);

            // キャンバスをUNlock
            retval.UnlockBits(bmpData);

            // 返却先ビットマップに転送
            bmp = retval;
        }

        /// <summary>
        /// 画像変換（抜行など）
        /// </summary>
        /// <param name="bmp"></param>
        /// <param name="ratio"></param>
        /// <param name="compensateMode"></param>
        /// <param name="format"></param>
        /// <param name="XX"></param>
        /// <param name="YY"></param>
        void bmpConvert_archive(ref Bitmap bmp, float ratio, int compensateMode, GTModule.imageFormat format, out int XX, out int YY)
        {
            // Performs the same steps as bmpConvert. Here XX and YY are passed to colourConv, but
            // they carry the same values as newX and newY, so the result is the same.
            int newX, newY;

            // 補正モード
            switch (compensateMode)
            {
                case 0://水平合わせ
                    newX = (int)Math.Ceiling(bmp.Width * ratio);
                    newY = bmp.Height;
                    break;
                case 1://垂直合わせ逆比
                    newX = bmp.Width;
                    newY = (int)Math.Ceiling(bmp.Height / ratio);
                    break;
                default://調整なし
                    newX = bmp.Width;
                    newY = bmp.Height;
                    break;
            }
            XX = newX;
            YY = newY;

            // 変換先キャンバス
            Bitmap retval = new Bitmap(bmp, newX, newY);

            if (format == GTModule.imageFormat.NativeFormat) format = this.GT.NativeColorFormat;

            switch (GT.NativeColorFormat)
            {
                case GTModule.imageFormat.Monochrome:
                case GTModule.imageFormat.MonochromePacked:
                    format = GTModule.imageFormat.Monochrome;
                    break;

                case GTModule.imageFormat.MonochromeDither:
                case GTModule.imageFormat.MonochromePackedDither:
                    format = GTModule.imageFormat.MonochromeDither;
                    break;

                case GTModule.imageFormat.Color6bit:
                case GTModule.imageFormat.Color6bitPacked:
                    if ((format == GTModule.imageFormat.Color12Bit) | (format == GTModule.imageFormat.Color12bitPacked) | (format == GTModule.imageFormat.Color16) | (format == GTModule.imageFormat.Color16HS) | (format == GTModule.imageFormat.Color24) | (format == GTModule.imageFormat.Color24Packed) | (format == GTModule.imageFormat.BMPFileFormat))
                    {
                        format = GTModule.imageFormat.Color6bit;
                    }
                    break;

                case GTModule.imageFormat.Color12Bit:
                case GTModule.imageFormat.Color12bitPacked:
                    if ((format == GTModule.imageFormat.Color16) | (format == GTModule.imageFormat.Color16HS) | (format == GTModule.imageFormat.Color24) | (format == GTModule.imageFormat.Color24Packed) | (format == GTModule.imageFormat.BMPFileFormat))
                    {
                        format = GTModule.imageFormat.Color12Bit;
                    }
                    break;

                case GTModule.imageFormat.Color16:
                case GTModule.imageFormat.Color16HS:
                    if ((format == GTModule.imageFormat.Color24) | (format == GTModule.imageFormat.Color24Packed) | (format == GTModule.imageFormat.BMPFileFormat))
                    {
                        format = GTModule.imageFormat.Color16;
                    }
                    break;
            }

            System.Drawing.Imaging.BitmapData bmpData = retval.LockBits(new System.Drawing.Rectangle(0, 0, retval.Width, retval.Height),
                                                          System.Drawing.Imaging.ImageLockMode.ReadWrite, retval.PixelFormat);

            int length = bmpData.Stride * retval.Height;
            byte[] argbValues = new byte[length];

            System.Runtime.InteropServices.Marshal.Copy(bmpData.Scan0, argbValues, 0, length);

            colourConv(format, ref bmp, XX, YY, bmpData.Stride, ref argbValues, "");
            System.Runtime.InteropServices.Marshal.Copy(argbValues, 0, bmpData.Scan0, length);
            retval.UnlockBits(bmpData);
            bmp = retval;
        }
        #endregion

        #region フォーマット指定系
        /// <summary>
        /// Each format handler returns while updating is true, so control changes made with that
        /// flag set do not write into a Folder. CheckedChanged fires for the button being unchecked
        /// as well as the one being checked. Only the checked one stores a format, in the Folder
        /// held in the selected node's Tag.
        /// </summary>
        private void radioButton1b_CheckedChanged(object sender, EventArgs e)
        {
            if (updating) return;
            checkBoxDither.Enabled = true;
            if ((radioButton1b.Checked) & (treeView1.SelectedNode != null))
            {
                // For monochrome, the dither checkbox chooses between two named values instead of
                // adding Dither as the color handlers do.
                if (checkBoxDither.Checked)
                    ((Folder)((treeView1.SelectedNode).Tag)).imageFormat = GTModule.imageFormat.MonochromeDither;
                else
                    ((Folder)((treeView1.SelectedNode).Tag)).imageFormat = GTModule.imageFormat.Monochrome;
            }
        }
        private void radioButton6b_CheckedChanged(object sender, EventArgs e)
        {
            if (updating) return;
            checkBoxDither.Enabled = true;
            // The stored value is the base format plus the Dither value when the box is ticked.
            // This relies on each dithered variant sitting exactly Dither above its base in the
            // enum.
            if ((radioButton6b.Checked) & (treeView1.SelectedNode != null))
            {
                ((Folder)((treeView1.SelectedNode).Tag)).imageFormat =
                    (GTModule.imageFormat)((int)GTModule.imageFormat.Color6bit + (checkBoxDither.Checked ? (int)GTModule.imageFormat.Dither : 0));
            }
        }
        private void radioButton12b_CheckedChanged(object sender, EventArgs e)
        {
            if (updating) return;
            checkBoxDither.Enabled = true;
            if ((radioButton12b.Checked) & (treeView1.SelectedNode != null))
            {
                ((Folder)((treeView1.SelectedNode).Tag)).imageFormat =
                    (GTModule.imageFormat)((int)GTModule.imageFormat.Color12Bit + (checkBoxDither.Checked ? (int)GTModule.imageFormat.Dither : 0));
            }
        }
        /// <summary>
        /// 24-bit has no dithered variant here: the checkbox is disabled and Color24 is stored
        /// whatever its state.
        /// </summary>
        private void radioButton24b_CheckedChanged(object sender, EventArgs e)
        {
            if (updating) return;
            checkBoxDither.Enabled = false;
            if ((radioButton24b.Checked) && (treeView1.SelectedNode != null))
            {
                ((Folder)((treeView1.SelectedNode).Tag)).imageFormat = GTModule.imageFormat.Color24;
            }
        }
        private void radioButtonBmp_CheckedChanged(object sender, EventArgs e)
        {
            // Returns early like the others, so lockTmp below always captures false.
            if (updating) return;

            bool lockTmp = updating;
            // Raising updating for the whole body makes every handler here that tests the flag
            // return at once while this one changes the checkbox; the saved value is restored at
            // the end.
            updating = true;
            if (radioButtonBmp.Checked && (treeView1.SelectedNode != null))
            {
                // The box is cleared before the format is computed, so the Dither term adds 0 and
                // the Folder gets BMPFileFormat.
                checkBoxDither.Checked = false;
                checkBoxDither.Enabled = false;
                ((Folder)((treeView1.SelectedNode).Tag)).imageFormat =
                    (GTModule.imageFormat)((int)GTModule.imageFormat.BMPFileFormat + (checkBoxDither.Checked ? (int)GTModule.imageFormat.Dither : 0));
            }

            // When BMP is the button being unchecked, the checkbox is re-enabled only if one of
            // the listed ditherable format buttons is now checked; the 24-bit buttons leave it
            // disabled.
            if (!radioButtonBmp.Checked)
            {
                checkBoxDither.Enabled = radioButton1b.Checked || radioButton6b.Checked || radioButton12b.Checked || radioButton16b.Checked || radioButton16bf.Checked ||
                                         radioButton1Package.Checked || radioButton6pk.Checked || radioButton12pkg.Checked;
            }
            updating = lockTmp;
        }
        private void radioButton6pk_CheckedChanged(object sender, EventArgs e)
        {
            if (updating) return;
            checkBoxDither.Enabled = true;
            // Packed 6-bit follows the same base-plus-Dither rule as the unpacked handlers.
            if ((radioButton6pk.Checked) & (treeView1.SelectedNode != null))
            {
                ((Folder)((treeView1.SelectedNode).Tag)).imageFormat =
                    (GTModule.imageFormat)((int)GTModule.imageFormat.Color6bitPacked + (checkBoxDither.Checked ? (int)GTModule.imageFormat.Dither : 0));
            }
        }

        private void radioButton12pkg_CheckedChanged(object sender, EventArgs e)
        {
            if (updating) return;
            checkBoxDither.Enabled = true;
            // Packed 12-bit uses the same base-plus-Dither rule.
            if ((radioButton12pkg.Checked) & (treeView1.SelectedNode != null))
            {
                ((Folder)((treeView1.SelectedNode).Tag)).imageFormat =
                    (GTModule.imageFormat)((int)GTModule.imageFormat.Color12bitPacked + (checkBoxDither.Checked ? (int)GTModule.imageFormat.Dither : 0));
            }
        }
        private void radioButton24pkg_CheckedChanged(object sender, EventArgs e)
        {
            if (updating) return;
            // Packed 24-bit, like plain 24-bit, disables dithering and stores Color24Packed
            // unconditionally.
            checkBoxDither.Enabled = false;
            if ((radioButton24pkg.Checked) & (treeView1.SelectedNode != null))
            {
                ((Folder)((treeView1.SelectedNode).Tag)).imageFormat = GTModule.imageFormat.Color24Packed;
            }
        }

        private void radioButton1Package_CheckedChanged(object sender, EventArgs e)
        {
            if (updating) return;
            checkBoxDither.Enabled = true;
            if ((radioButton1Package.Checked) & (treeView1.SelectedNode != null))
            {
                // Packed monochrome chooses between MonochromePacked and MonochromePackedDither by
                // the checkbox.
                if (checkBoxDither.Checked)
                {
                    ((Folder)((treeView1.SelectedNode).Tag)).imageFormat = GTModule.imageFormat.MonochromePackedDither;
                }
                else
                {
                    ((Folder)((treeView1.SelectedNode).Tag)).imageFormat = GTModule.imageFormat.MonochromePacked;
                }
            }
        }
        #endregion
        private void comboBoxModel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Replaces GT with a module built from the combo's model name and firmVersion. Every
            // later conversion reads GT.NativeColorFormat, so a model change affects all
            // conversions that follow.
            this.GT = new GTModule(this.comboBoxModel.Text, this.firmVersion);
            showModelSpecValues();
        }

        private void buttonAspectAdj_Click(object sender, EventArgs e)
        {
            // Copies the model's pixel pitches into the pitch boxes and sets the compensate combo
            // to index 2. It then marks the preview stale and the tree changed, and rebuilds the
            // tree under a wait cursor.
            this.textBoxPitchX.Text = GT.pixPitchX.ToString();
            this.textBoxPitchY.Text = GT.pixPitchY.ToString();
            this.comboBoxCompensate.SelectedIndex = 2;

            Cursor.Current = Cursors.WaitCursor;
            isPicBoxPreviewUpToDate = false;
            treeChanged = true;
            treeViewUpdate();
            Cursor.Current = Cursors.Default;
        }

        private void treeView1_KeyDown(object sender, KeyEventArgs e)
        {
            // The Delete key takes the same path as the context-menu item, including its
            // confirmation.
            if (e.KeyCode == Keys.Delete)
            {
                this.deleteNode();
            }
        }

        internal void deleteNode()
        {
            // Removes the selected node after OK on a confirmation box. Nothing happens when there
            // is no selection, or for the root (Level 0), a node named Design_Folder, or a child
            // or grandchild of one. Only these three levels are checked.
            TreeNode targetNode = treeView1.SelectedNode;
            if (targetNode == null) return;

            if (targetNode.Text == "Design_Folder") return;

            // The Level tests make sure Parent and Parent.Parent exist before their Text is read:
            // Level 1 has a parent, and Level 2 has a grandparent.
            if ((targetNode.Level >= 1) && (targetNode.Parent.Text == "Design_Folder")) return;

            if ((targetNode.Level >= 2) && (targetNode.Parent.Parent.Text == "Design_Folder")) return;

            if ((treeView1.SelectedNode != null) && (treeView1.SelectedNode.Level > 0))
            {
                if (System.Windows.Forms.MessageBox.Show("Deleting " + treeView1.SelectedNode.Text + ". Are you sure?",
                    toolCaption,
                    System.Windows.Forms.MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.OK)
                {
                    // After removal, treeChanged is set and the form and preview are refreshed.
                    treeView1.SelectedNode.Remove();
                    treeChanged = true;
                    this.Refresh();
                    this.updatePreview();
                }
            }

        }
        private void deleteNodeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.deleteNode();
        }

        /// <summary>
        /// マイコン内データの転送
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonFile2Disp_Click(object sender, EventArgs e)
        {
            // Sends a chosen file to the display. When the port combo holds QuaretiaDisplayID, the
            // MultiWrite dialog does the sending. Otherwise the file goes out over the serial port
            // in 102400-byte chunks with progress, and the same-named .txt map file is then shown
            // in textBoxDebug.
            closeCommandCom();

            bool abort = false;
            int countSend;
            Byte[] dataSend = new Byte[102400];

            // commander is used only for comPortNumber, which turns the combo text into the port
            // name for the serial branch.
            CommunicationPort commander = new QuaretiaUSBCOM.CommunicationPort(this.comboBox1.Text, 38400, System.IO.Ports.Parity.None);

            if (!comportTest())
            {
                System.Windows.Forms.MessageBox.Show("Please select port.", toolCaption, System.Windows.Forms.MessageBoxButtons.OK);
                return;
            }
            System.Windows.Forms.OpenFileDialog opendlg = new OpenFileDialog();
            if (saveFileName != "")
            {
                // Only the part after the last backslash is offered as the default file name.
                opendlg.FileName = saveFileName.Substring(saveFileName.LastIndexOf("\\") + 1);
            }

            if (opendlg.ShowDialog() != DialogResult.OK) return;

            saveFileName = opendlg.FileName;
            // Tools stay disabled during the transfer and are re-enabled after either branch
            // finishes.
            updateToolsEnable(false);
            if (this.comboBox1.Text == QuaretiaDisplayID)
            {//LAN

                updateCommPort();

                // MultiWrite gets every entry of comboBox1, the baud rate (38400 when comboBoxBPS
                // is not a number) and the file name, and runs modally.
                MultiWrite mw = new MultiWrite();

                mw.checkedListBox1.Items.Clear();
                foreach (object oj in comboBox1.Items)
                {
                    mw.checkedListBox1.Items.Add(oj.ToString());
                }
                int bp;
                if (!int.TryParse(comboBoxBPS.Text, out bp))
                {
                    bp = 38400;
                }

                mw.Cursor = Cursors.Default;
                int bps;
                if (!int.TryParse(comboBoxBPS.Text, out bps))
                {
                    bps = 38400;
                }
                mw.bps = bps;
                mw.tempFileName = saveFileName;
                mw.ShowDialog();
            }
            else
            {
                string comPort = commander.comPortNumber(this.comboBox1.Text);
                int bps;
                if (!int.TryParse(comboBoxBPS.Text, out bps))
                {
                    bps = 38400;
                }
                // A separate port object at the parsed baud rate does the transfer. It is opened
                // here and closed and disposed after the loop.
                CommunicationPort com = new CommunicationPort(comPort, bps, System.IO.Ports.Parity.None);

                com.Open();
                Stream src = File.OpenRead(saveFileName);

                toolStripProgressBar1.Value = 0;
                Refresh();

                // Example: a 250000-byte file goes out as 102400, 102400 and 45200 bytes, because
                // countSend is the remainder capped at the buffer size.
                for (Int64 progCount = 0; progCount < src.Length; progCount += 102400)
                {
                    countSend = (int)(src.Length - progCount);
                    if (countSend > 102400)
                    {
                        countSend = 102400;
                    }
                    src.Read(dataSend, 0, countSend);

                    // A failed Write ends the loop and sets abort, which skips the completion
                    // message. It still falls through to closing the file and the port.
                    if (!com.Write(dataSend, 0, countSend))
                    {
                        abort = true;
                        MessageBox.Show("Communication Error!", "GTOMP:Packer", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        break;
                    }

                    // Progress is the percentage sent before this chunk, clamped to the bar's
                    // range, and is skipped for the first chunk. With 307200 bytes, src.Length /
                    // 100 is 3072, so the second chunk shows 102400 / 3072 = 33 and the third
                    // shows 66.
                    if ((progCount != 0) && (toolStripProgressBar1.Value != (int)(progCount / (src.Length / 100))))
                    {
                        int progress = (int)(progCount / (src.Length / 100));
                        if (progress < toolStripProgressBar1.Minimum) progress = toolStripProgressBar1.Minimum;
                        if (progress > toolStripProgressBar1.Maximum) progress = toolStripProgressBar1.Maximum;
                        toolStripProgressBar1.Value = progress;

                        Refresh();
                    }
                }
                src.Close();
                src.Dispose();
                com.Close();
                com.Dispose();

                toolStripProgressBar1.Value = 0;
                Refresh();
                // マップファイル表示
                try
                {
                    // The map file name is the sent file's name with its extension replaced by
                    // txt, read as UTF-8. Whether or not it reads, saveFileName ends with a bin
                    // extension, so picking pack.dat leaves pack.bin.
                    saveFileName = saveFileName.Substring(0, saveFileName.LastIndexOf(".") + 1) + "txt";
                    StreamReader sr = new StreamReader(saveFileName, System.Text.Encoding.UTF8);
                    this.textBoxDebug.Text = "";
                    this.textBoxDebug.Text = sr.ReadToEnd();
                    sr.Close();
                    saveFileName = saveFileName.Substring(0, saveFileName.LastIndexOf(".") + 1) + "bin";
                }
                catch { saveFileName = saveFileName.Substring(0, saveFileName.LastIndexOf(".") + 1) + "bin"; }
                // The completion message appears only when no chunk failed to write.
                if (!abort) messageComplete("", "");
            }
            updateToolsEnable(true);
        }
        void messageComplete(string addMessJ, string addMessE)
        {
            // Chooses Japanese or English text by the Japanese menu check and appends the matching
            // extra text; the callers shown pass empty strings.
            if (japaneseToolStripMenuItem.Checked)
            {
                MessageBox.Show("完了" + addMessJ);
            }
            else
            {
                MessageBox.Show("Completed." + addMessE);
            }
        }
        private void addFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Adds a child named Folder under the selection. A selected node whose ImageIndex is
            // not 1, 5 or 6 is replaced by its parent, and a target with ImageIndex 6 gets
            // nothing.
            if (treeView1.SelectedNode != null)
            {
                TreeNode targetNode = treeView1.SelectedNode;
                if ((targetNode.ImageIndex != 1) & (targetNode.ImageIndex != 5) & (targetNode.ImageIndex != 6))
                {
                    targetNode = targetNode.Parent;
                }

                if (targetNode.ImageIndex == 6) return;

                TreeNode addNode = new TreeNode("Folder");
                addNode.Name = "Folder";
                addNode.Text = "Folder";
                // The new Folder starts with the target Folder's imageFormat, so it inherits the
                // parent's format. The cast requires the target's Tag to be a Folder.
                addNode.Tag = new Folder(((Folder)(targetNode.Tag)).imageFormat);

                addNode.ImageIndex = 1;
                targetNode.Nodes.Add(addNode);
                treeChanged = true;
            }
        }

        /* 
         * デバッグウィンドウに記述された１文を実行する。
         * ダブルクリック動作。
         */
        private void textBoxDebug_DoubleClick(object sender, EventArgs e)
        {
            // A double-click sends the bracketed bytes on the line holding the caret.
            sendCommandCodeFromMap();
        }
        private void sendCommandCodeFromMap()
        {
            // Sends the hex bytes between [ and ] on the caret's line of textBoxDebug through
            // previewCom, then selects the span that was scanned. breakPreviewAsync and
            // closeCommandCom run before the port is opened here.
            int idxStart, idxEnd;
            CommunicationPort commander = new CommunicationPort(this.comboBox1.Text, 38400, System.IO.Ports.Parity.None);

            breakPreviewAsync();
            closeCommandCom();

            int cursorPos = this.textBoxDebug.SelectionStart;
            string tempBuf = this.textBoxDebug.Text;
            Byte[] bytes = new Byte[1];

            if (!comportTest())
            {
                System.Windows.Forms.MessageBox.Show("Please select port.", toolCaption, System.Windows.Forms.MessageBoxButtons.OK);
                return;
            }
            // The line start is the last newline before the caret. On the first line there is
            // none, idxTop is -1, and nothing is sent.
            int idxTop = tempBuf.Substring(0, cursorPos).LastIndexOf("\n");

            if (idxTop >= 0)
            {
                // previewCom is reused unless it is null, disposed or disposing; otherwise a new
                // port is built at the parsed baud rate.
                if ((previewCom == null) || previewCom.disposed || previewCom.disposing)
                {
                    string comPort = commander.comPortNumber(this.comboBox1.Text);
                    int bps;
                    if (!int.TryParse(comboBoxBPS.Text, out bps))
                    {
                        bps = 38400;
                    }
                    previewCom = new CommunicationPort(comPort, bps, System.IO.Ports.Parity.None);
                }
                previewCom.Open();
                if (!previewCom.IsOpen)
                {
                    this.comboBox1.Text = "";
                    System.Windows.Forms.MessageBox.Show("Fail to open communication port.");
                    this.toolStripStatusLabelDisplayStatus.Text = "Display connection fail.";
                    previewCom.Dispose();
                    return;
                }

                // IndexOf works on the substring, so idxTop is added back. When no [ follows,
                // IndexOf gives -1 and idxPos becomes idxTop - 1, which the test below catches.
                // The search runs to the end of the text, not just this line.
                int idxPos = tempBuf.Substring(idxTop).IndexOf("[") + idxTop;

                idxStart = idxPos;
                if (idxPos < idxTop)
                {
                    previewCom.Close();
                    previewCom.Dispose();
                    return;
                }
                idxPos++;

                // Each byte is read as two hex digits, and the next pair is read four characters
                // later. The loop stops when a pair position holds ], at the end of the text, or
                // at a pair that does not parse, which shows a message.
                while (idxPos < tempBuf.Length && tempBuf.Substring(idxPos, 1) != "]")
                {
                    try
                    {
                        bytes[0] = (Byte)int.Parse(tempBuf.Substring(idxPos, 2), System.Globalization.NumberStyles.HexNumber);
                        previewCom.Write(bytes, 0, 1);
                        idxPos += 4;
                    }
                    catch
                    {
                        System.Windows.Forms.MessageBox.Show("Not a Hex code.");
                        break;
                    }
                }
                // Here the port is closed and disposed after every send, so the next call builds a
                // new one.
                previewCom.Close();
                previewCom.Dispose();
                idxEnd = idxPos;

                textBoxDebug.SelectionStart = idxStart;
                // The selection runs from the [ to where scanning stopped, showing what was sent.
                textBoxDebug.SelectionLength = idxEnd - idxStart + 1;
            }
        }

        private void sendCommandCodeFromCommander()
        {
            // Parses txtCmd as a small script and writes the bytes to previewCom, opening it only
            // when needed and leaving it open afterwards. Example: ESC "A" 0x0D 10 sends 0x1B,
            // 0x41, 0x0D and 0x0A.
            int idxPos;

            if (!txtCmd.Text.EndsWith("\r\n"))
            {
                // Ending the text with CRLF lets the loop stop two characters before the end
                // without cutting off the last token.
                txtCmd.Text = txtCmd.Text + "\r\n";
            }
            string tempBuf = txtCmd.Text;
            Byte[] bytes = new Byte[1];

            CommunicationPort commander = new CommunicationPort(this.comboBox1.Text, 38400, System.IO.Ports.Parity.None);

            if (!comportTest())
            {
                System.Windows.Forms.MessageBox.Show("Please select port.", toolCaption, System.Windows.Forms.MessageBoxButtons.OK);
                return;
            }

            idxPos = 0;
            if (tempBuf.Length > 0)
            {
                if ((previewCom == null) || previewCom.disposed || previewCom.disposing)
                {
                    string comPort = commander.comPortNumber(this.comboBox1.Text);
                    int bps;
                    if (!int.TryParse(comboBoxBPS.Text, out bps))
                    {
                        bps = 38400;
                    }
                    previewCom = new CommunicationPort(comPort, bps, System.IO.Ports.Parity.None);
                }

                // The port is opened only when it is not already open, so consecutive sends share
                // one open port.
                if (!previewCom.IsOpen)
                {
                    previewCom.Open();
                    if (!previewCom.IsOpen)
                    {
                        this.comboBox1.Text = "";
                        System.Windows.Forms.MessageBox.Show("Fail to open communication port.");
                        this.toolStripStatusLabelDisplayStatus.Text = "Display connection fail.";
                        previewCom.Dispose();
                        return;
                    }
                }

                try
                {
                    while (idxPos < tempBuf.Length - 2)
                    {
                        // A leading print keyword is skipped, so print "x" and "x" send the same
                        // bytes.
                        if (tempBuf.Substring(idxPos).ToLower().StartsWith("print"))
                        {
                            idxPos += 5;
                        }
                        // Quoted text runs up to the closing quote or the line end and is sent as
                        // UTF-8. For example, é becomes two bytes. The closing quote is then
                        // stepped over.
                        if (tempBuf.Substring(idxPos, 1) == "\"")
                        {
                            idxPos += 1;
                            string code = "";
                            while ((idxPos < tempBuf.Length) && (tempBuf.Substring(idxPos, 1) != "\"") && (tempBuf.Substring(idxPos, 1) != "\r") && (tempBuf.Substring(idxPos, 1) != "\n"))
                            {
                                {
                                    code = code + tempBuf.Substring(idxPos, 1);
                                }
                                idxPos++;
                            }
                            idxPos++;
                            byte[] buf = System.Text.Encoding.UTF8.GetBytes(code);
                            previewCom.Write(buf, 0, buf.Length);
                        }
                        else
                        {
                            // An apostrophe, // or * starts a comment that is skipped up to and
                            // including the next newline.
                            if ((tempBuf.Substring(idxPos, 1) == "'") || (tempBuf.Substring(idxPos, 2) == "//") || ((tempBuf.Substring(idxPos, 1)) == "*"))//行コメント
                            {
                                while ((tempBuf.Substring(idxPos, 1) != "\n") && (idxPos < tempBuf.Length - 2))
                                {
                                    idxPos++;
                                }
                                idxPos += 1;
                            }
                            else
                            {
                                // Mnemonics are matched case-insensitively in this order, each
                                // sending one control byte: bs 08, ht 09, lf 0A, hom 0B, cr 0D,
                                // clr 0C, can 18, rclr 19, esc 1B, fs 1C, us 1F.
                                if (tempBuf.Substring(idxPos).ToLower().StartsWith("bs"))
                                {
                                    idxPos += 2;
                                    bytes[0] = 0x08;
                                    previewCom.Write(bytes, 0, 1);
                                }
                                else if (tempBuf.Substring(idxPos).ToLower().StartsWith("ht"))
                                {
                                    idxPos += 2;
                                    bytes[0] = 0x09;
                                    previewCom.Write(bytes, 0, 1);
                                }
                                else if (tempBuf.Substring(idxPos).ToLower().StartsWith("lf"))
                                {
                                    idxPos += 2;
                                    bytes[0] = 0x0A;
                                    previewCom.Write(bytes, 0, 1);
                                }
                                else if (tempBuf.Substring(idxPos).ToLower().StartsWith("hom"))
                                {
                                    idxPos += 3;
                                    bytes[0] = 0x0B;
                                    previewCom.Write(bytes, 0, 1);
                                }
                                else if (tempBuf.Substring(idxPos).ToLower().StartsWith("cr"))
                                {
                                    idxPos += 2;
                                    bytes[0] = 0x0D;
                                    previewCom.Write(bytes, 0, 1);
                                }
                                else if (tempBuf.Substring(idxPos).ToLower().StartsWith("clr"))
                                {
                                    idxPos += 3;
                                    bytes[0] = 0x0C;
                                    previewCom.Write(bytes, 0, 1);
                                }
                                else if (tempBuf.Substring(idxPos).ToLower().StartsWith("can"))
                                {
                                    idxPos += 3;
                                    bytes[0] = 0x18;
                                    previewCom.Write(bytes, 0, 1);
                                }
                                else if (tempBuf.Substring(idxPos).ToLower().StartsWith("rclr"))
                                {
                                    idxPos += 4;
                                    bytes[0] = 0x19;
                                    previewCom.Write(bytes, 0, 1);
                                }
                                else if (tempBuf.Substring(idxPos).ToLower().StartsWith("esc"))
                                {
                                    idxPos += 3;
                                    bytes[0] = 0x1B;
                                    previewCom.Write(bytes, 0, 1);
                                }
                                else if (tempBuf.Substring(idxPos).ToLower().StartsWith("fs"))
                                {
                                    idxPos += 2;
                                    bytes[0] = 0x1C;
                                    previewCom.Write(bytes, 0, 1);
                                }
                                else if (tempBuf.Substring(idxPos).ToLower().StartsWith("us"))
                                {
                                    idxPos += 2;
                                    bytes[0] = 0x1F;
                                    previewCom.Write(bytes, 0, 1);
                                }
                                else if ((tempBuf.Substring(idxPos, 1) == " ") || (tempBuf.Substring(idxPos, 1) == "\t") || (tempBuf.Substring(idxPos, 1) == ";") || (tempBuf.Substring(idxPos, 1) == "(") || (tempBuf.Substring(idxPos, 1) == ")") || (tempBuf.Substring(idxPos, 1) == "{") || (tempBuf.Substring(idxPos, 1) == "}") || (tempBuf.Substring(idxPos, 1) == "[") || (tempBuf.Substring(idxPos, 1) == "]") || (tempBuf.Substring(idxPos, 1) == ","))
                                {
                                    // Spaces, tabs, semicolons, commas and brackets are only
                                    // separators, so 1,2 and (1 2) both send 0x01 0x02.
                                    idxPos += 1;
                                }
                                else if ((tempBuf.Substring(idxPos, 1) == "\r") || (tempBuf.Substring(idxPos, 1) == "\n"))
                                {
                                    idxPos += 1;
                                }
                                else
                                {
                                    // After a 0x or &h prefix, exactly two hex digits are read;
                                    // 0x1B sends 27.
                                    if ((tempBuf.Substring(idxPos).StartsWith("0x")) || (tempBuf.Substring(idxPos).StartsWith("0X")) || (tempBuf.Substring(idxPos).StartsWith("&h")) || (tempBuf.Substring(idxPos).StartsWith("&H")))
                                    {
                                        //16進数
                                        idxPos += 2;
                                        bytes[0] = (Byte)int.Parse(tempBuf.Substring(idxPos, 2), System.Globalization.NumberStyles.HexNumber);
                                        idxPos += 2;
                                    }
                                    else
                                    {
                                        // Two characters followed by h, as in 1Bh, are also read
                                        // as hex. The idxPos + 3 < Length test keeps that h inside
                                        // the text; anything else is read as a decimal.
                                        if (((idxPos + 3) < tempBuf.Length) && (tempBuf.Substring(idxPos + 2).ToLower().StartsWith("h")))
                                        {
                                            //一部の抜けた16進数
                                            bytes[0] = (Byte)int.Parse(tempBuf.Substring(idxPos, 2), System.Globalization.NumberStyles.HexNumber);
                                            idxPos += 3;
                                        }
                                        else
                                        {
                                            //10進数
                                            bytes[0] = (Byte)int.Parse(getDecString(tempBuf, ref idxPos));
                                        }
                                    }
                                    // A decimal value is cast to byte unchecked, so 300 sends 300
                                    // - 256 = 44, while a digit run too long for int throws into
                                    // the catch.
                                    previewCom.Write(bytes, 0, 1);
                                }
                            }
                        }
                    }
                }
                catch
                {
                    // Any parse or range failure ends the whole send. Bytes already written stay
                    // sent, and the character where parsing stopped is selected.
                    if ((idxPos >= 0) && (idxPos < tempBuf.Length - 1))
                    {
                        txtCmd.SelectionStart = idxPos;
                        txtCmd.SelectionLength = 1;
                    }
                    System.Windows.Forms.MessageBox.Show("Error found.");
                }
            }
        }

        string getDecString(string str, ref int pointer)
        {
            // Collects the digit run starting at pointer and leaves pointer just after it. With no
            // digit it returns "0" and advances one character, so an unknown character such as x
            // sends 0x00 and the caller's loop still moves on.
            string retVal = "";
            while ((pointer < str.Length) && (Char.IsDigit(str[pointer])))
            {
                retVal += str[pointer++];
            }
            if (retVal == "")
            {
                retVal = "0";
                pointer = pointer + 1;
            }
            return retVal;
        }
        private void buttonOpenMapFile_Click(object sender, EventArgs e)
        {
            // Loads a map text file into textBoxDebug, suggesting the current name with a txt
            // extension. Afterwards saveFileName gets a bin extension, so the transfer dialog then
            // defaults to the matching bin file.
            System.Windows.Forms.OpenFileDialog opendlg = new OpenFileDialog();
            if (saveFileName != "")
            {
                opendlg.FileName = saveFileName.Substring(0, saveFileName.LastIndexOf(".") + 1) + "txt";
            }

            if (opendlg.ShowDialog() != DialogResult.OK) return;

            saveFileName = opendlg.FileName;

            StreamReader sr = new StreamReader(saveFileName, System.Text.Encoding.UTF8);
            this.textBoxDebug.Text = "";
            this.textBoxDebug.Text = sr.ReadToEnd();
            sr.Close();
            saveFileName = saveFileName.Substring(0, saveFileName.LastIndexOf(".") + 1) + "bin";
        }
    }
}
