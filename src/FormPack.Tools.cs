/*
 * Handles the touch-setting, memory-switch, COM-port and tree-view actions of the packing form.
 * Each device command follows the same sequence: close the command port, check that a port is
 * usable, read the baud rate from the form, build a CommunicationPort, check the firmware version,
 * then open the port, write the GT command bytes and close it. Touch-setting files are checked
 * against the display type shown in the status bar and are sent either raw or with a 128-byte
 * header removed. Tree clicks and edits keep the format radio buttons, the dither box and each
 * Folder's format and resolution in step.
 */
namespace GTOMP
{
    partial class FormPack : System.Windows.Forms.Form
    {
        #region CRC16 CCITT functions
        /// <summary>
        /// Feeds one byte into a running CRC using a 256-entry table. The low byte of crc is XORed
        /// with the data byte to form the table index, and the table entry is XORed with crc
        /// shifted right by 8. For example, crc 0 and byte 0x01 give index 1, and the result is
        /// crc_tab16[1], which is 0xC0C1.
        /// </summary>
        private ushort update_crc_16(ushort crc, byte c)
        {

            int tmp;
            ushort short_c;

            short_c = (ushort)(0xff & c);

            // Builds the shared table on first use, so the first call costs 256 x 8 steps and
            // later calls read the table only.
            if (!crc_tab16_init)
            {
                init_crc16_tab();
            }

            tmp = crc ^ short_c;
            // Only the low 8 bits of tmp index the table, so the index always falls within 0..255.
            crc = (ushort)((crc >> 8) ^ crc_tab16[tmp & 0xff]);

            return crc;

        }

        /// <summary>
        /// Fills crc_tab16 for a reflected CRC-16 with polynomial 0xA001, processing each index bit
        /// by bit from its lowest bit. For i = 1 the first step gives 0xA001 and the next seven
        /// steps shift and XOR it to 0xC0C1. Index 0 stays 0 because no bit is ever set.
        /// </summary>
        private void init_crc16_tab()
        {

            ushort i, j;
            ushort crc;
            ushort c;

            for (i = 0; i < 256; i++)
            {

                crc = 0;
                c = i;

                for (j = 0; j < 8; j++)
                {

                    // When the low bit of crc and the low bit of the remaining input differ, crc
                    // is shifted and XORed with the polynomial. Otherwise it is only shifted.
                    if (((crc ^ c) & 0x0001) != 0)
                    {
                        crc = (ushort)((crc >> 1) ^ 0xA001);
                    }
                    else
                    {
                        crc = (ushort)(crc >> 1);
                    }

                    c = (ushort)(c >> 1);
                }

                crc_tab16[i] = crc;
            }

            // Set after all 256 entries are written, so update_crc_16 never reads a partly built
            // table.
            crc_tab16_init = true;

        }
        #endregion

        /// <summary>
        /// XORs a 1024-byte block in place with touch_params_key, starting at an offset taken from
        /// the block's last two bytes. A buffer of any other length is returned unchanged without
        /// any notice.
        /// </summary>
        private void decript(ref byte[] data_buffer)
        {
            if (data_buffer.Length != 1024)
            {
                /*
                 * Error.
                 */
                return;
            }
            // The last two bytes are read little-endian, shifted right by 5 and masked to 0..1023.
            // For example, bytes 0x40, 0x01 give 0x0140 = 320, which becomes key offset 10, while
            // 0xFF, 0xFF give 65535 >> 5 = 2047, which masks to 1023.
            ushort key_ofset = (ushort)((((data_buffer[1022]) + ((data_buffer[1023]) << 8)) >> 5) & 0x3ff);
            // Stops two bytes short of the end, so the two offset bytes are left unchanged and can
            // be read again to recompute the same offset.
            for (int i = 0; i < data_buffer.Length - 2; i += 1)
            {
                data_buffer[i] ^= touch_params_key[key_ofset++];
                // Wraps the key index after 1023 back to 0. Starting at 1023, the second byte uses
                // key[0], so the key must hold at least 1024 bytes.
                key_ofset &= 1023;
            }
        }

        /// <summary>
        /// Writes a touch-setting package into slot num on the device. It accepts either a
        /// 1152-byte file (a 128-byte header followed by 1024 bytes) or a bare 1024-byte file. The
        /// 1024-byte body must have a .bin extension and pass isTPSetting before a store header and
        /// the body are written. Any exception thrown inside the file-handling block is reported as
        /// a file open error.
        /// </summary>
        private void storeTouchPackage(int num)
        {

            closeCommandCom();

            // Stops before any port object is created when no port is chosen or the status check
            // fails.
            if (comportTest() == false)
            {
                System.Windows.Forms.MessageBox.Show("Please select port.", toolCaption, 
                    System.Windows.Forms.MessageBoxButtons.OK);
                return;
            }

            int baudRate;
            // Falls back to 38400 when the baud combo text is not a whole number.
            if (!int.TryParse(this.comboBoxBPS.Text, out baudRate))
            {
                baudRate = 38400;
            }

            QuaretiaUSBCOM.CommunicationPort gtCom 
                = new QuaretiaUSBCOM.CommunicationPort(this.comboBox1.Text, baudRate, System.IO.Ports.Parity.None);           
            // Runs after the port object is built and before firmVersion is compared below.
            checkCommport(true);

            // When firmVersion is below this threshold, a firmware-1.20 message is shown in the
            // selected language and nothing is sent.
            if (firmVersion < 0x312E3230)
            {
                if (japaneseToolStripMenuItem.Checked)
                {
                    System.Windows.Forms.MessageBox.Show("ファームバージョン\u30001.20以降が必要です。");
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Firmware version 1.20 or later is required.");
                }

                return;

            }

            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();

            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try 
                {
                    System.IO.FileStream fs = new System.IO.FileStream(
                        openFileDialog.FileName, System.IO.FileMode.Open);

                    // Files of 128 bytes or fewer are closed with no message.
                    if (fs.Length > 128)
                    {
                        byte[] header_array = new byte[128];
                        fs.Read(header_array, 0, 128);

                        /*
                         * 1152 = 128 + 1024
                         */
                        if (fs.Length == 1152 && header_array[0] == 0x54 && header_array[1] == 0x53)
                        {
                            /*
                             * "TS" file
                             */
                            fs.Dispose();

                            // The header fields sit back to back: ID at 0x02 (4 bytes), author at
                            // 0x06 (16), display type at 0x16 (32), one byte at 0x36, 9 bytes at
                            // 0x37, and a UTF-8 note at 0x40 (64), which ends at 0x80 = 128. Every
                            // field is read from the bytes already loaded, after the stream is
                            // closed.
                            string ID = System.Text.Encoding.ASCII.GetString(header_array, 0x2, 4);
                            string author = System.Text.Encoding.ASCII.GetString(header_array, 0x6, 16);
                            string displayType = System.Text.Encoding.ASCII.GetString(header_array, 0x16, 32);
                            string encription = System.Text.Encoding.ASCII.GetString(header_array, 0x36, 1);
                            string reserved = System.Text.Encoding.ASCII.GetString(header_array, 0x37, 9);
                            string note = System.Text.Encoding.UTF8.GetString(header_array, 0x40, 64);

                            string dt = toolStripStatusLabelDisplayStatus.Text;
                            int di;
                            // The status text must contain "Type=" after its first character.
                            // Otherwise the whole check-and-send block is skipped silently and
                            // nothing is sent.
                            if ((di = dt.IndexOf("Type=")) > 0)
                            {
                                // Takes the 15 characters after "Type=". If fewer remain,
                                // Substring throws and the catch below shows the file open error.
                                dt = dt.Substring(di + 5).Substring(0, 15);
                                bool isIncompatible = false;
                                for (int j = 0; j < 15; j++)
                                {
                                    // A '*' in the header's display type matches any character at
                                    // that position. Any other character must match the status
                                    // text exactly, so only the first 15 of the 32 header bytes
                                    // are compared.
                                    if (displayType[j] != '*' && displayType[j] != dt[j])
                                    {
                                        isIncompatible = true;
                                        break;
                                    }
                                }

                                if (isIncompatible)
                                {
                                    System.Windows.Forms.MessageBox.Show("Display Type is Not Compatible.");
                                    goto safeExit;
                                }

                                /*
                                 * Confirmation Dialog
                                 */
                                if (System.Windows.Forms.MessageBox.Show(
                                    "ID:     " + ID + "\r\n" +
                                    "Auther: " + author + "\r\n" +
                                    "Note:\r\n      " + note.Replace("\r\n", "\r\n      "),
                                    "Click OK to proceed.", 
                                    System.Windows.Forms.MessageBoxButtons.OKCancel) != 
                                    System.Windows.Forms.DialogResult.OK)
                                {
                                    goto safeExit;
                                }
                                string fileName = openFileDialog.FileName;
                                // Compares the text after the last '.' case-insensitively with
                                // "bin", so "pack.BIN" passes. A name with no dot is compared as a
                                // whole.
                                if (fileName.Substring(fileName.LastIndexOf(".") + 1).ToLower() != "bin")
                                {
                                    /*
                                     * Wrong File Extension.
                                     * Not a package Touch parameter file.
                                     */
                                    System.Windows.Forms.MessageBox.Show("Wrong file extension.");
                                    goto safeExit;
                                } 

                                // The file is read again from disk, and the first 128 bytes are
                                // dropped to leave the 1024-byte body.
                                byte[] packedTouch = System.IO.File.ReadAllBytes(fileName);
                                byte[] tempPackedTouch = new byte[packedTouch.Length - 128];
                                byte[] decriptBuffer = new byte[packedTouch.Length - 128];

                                System.Array.Copy(packedTouch, 128, tempPackedTouch, 0, packedTouch.Length - 128);
                                // isTPSetting gets its own copy of the body, so the bytes written
                                // to the port are the file's own bytes whatever the check does to
                                // its argument.
                                System.Array.Copy(packedTouch, 128, decriptBuffer, 0, packedTouch.Length - 128);

                                string tm;
                                if (((tempPackedTouch.Length == 1024) &&
                                     (isTPSetting(decriptBuffer, out tm)) == true))
                                {
                                    /*
                                     * Touch Param
                                     */
                                    if (gtCom != null)
                                    {
                                        int length;

                                        // The store header for slot num must be written before the
                                        // 1024 body bytes, on the same open port, and the port is
                                        // closed and disposed after both writes.
                                        gtCom.Open();
                                        gtCom.Write(GT.TouchSettingPackageDataStoreHeader(num, out length), 0, length);
                                        gtCom.Write(tempPackedTouch, 0, tempPackedTouch.Length);
                                        gtCom.Close();
                                        gtCom.Dispose();
                                        System.Windows.Forms.MessageBox.Show("Touch Setting Package is stored into #" + num.ToString());
                                    }
                                    else
                                    {
                                        System.Windows.Forms.MessageBox.Show("Comport open error.");
                                    }
                                }
                                else
                                {
                                    System.Windows.Forms.MessageBox.Show("Wrong file or broken.");
                                }
                            }
                            // Reached after a successful send or a failed body check, and also
                            // when the status text lacks "Type=".
                            fs.Dispose();
                        }
                        else if (fs.Length != 1024)
                        {
                            /*
                             * Wrong FIle Size
                             */
                            fs.Dispose();
                            System.Windows.Forms.MessageBox.Show("Wrong file size.");
                        }
                        else
                        {
                            // Covers files of exactly 1024 bytes. A 1152-byte file without the
                            // leading header bytes falls into the size error above instead.
                            fs.Dispose();
                            string fileName = openFileDialog.FileName;
                            if (fileName.Substring(fileName.LastIndexOf(".") + 1).ToLower() != "bin")
                            {
                                /*
                                 * Wrong File Extension.
                                 * Not a package Touch parameter file.
                                 */
                                System.Windows.Forms.MessageBox.Show("Wrong file extension.");
                                goto safeExit;
                            } 

                            byte[] buffer = System.IO.File.ReadAllBytes(fileName);
                            // The file is read twice: buffer is sent unchanged and tempBuffer is
                            // passed to isTPSetting.
                            byte[] tempBuffer = System.IO.File.ReadAllBytes(fileName);   
         
                            string tp_s;
                            if ((buffer.Length == 1024 && (isTPSetting(tempBuffer, out tp_s)) == true))
                            {
                                /*
                                 * Touch Param
                                 */
                                if (gtCom != null)
                                {
                                    int length;

                                    gtCom.Open();
                                    gtCom.Write(GT.TouchSettingPackageDataStoreHeader(num, out length), 0, length);
                                    // Sends the same store header before the body as the headered
                                    // path does, but shows no success message afterwards.
                                    gtCom.Write(buffer, 0, buffer.Length);
                                    gtCom.Close();
                                    gtCom.Dispose();
                                }
                                else
                                {
                                    System.Windows.Forms.MessageBox.Show("Comport open error.");
                                }
                            }
                            else
                            {
                                System.Windows.Forms.MessageBox.Show("Wrong file or broken.");
                            }

                        }
                    }
                    else
                    {
                        fs.Dispose();
                    }

                }
                catch
                {
                    // Catches every exception from the whole try block, including port writes and
                    // the display-type substring, and reports all of them as a file open error.
                    System.Windows.Forms.MessageBox.Show("File Open Error;");

                }

            // Reached after every outcome once the dialog returned OK, including each goto, so the
            // dialog is disposed on all of those paths.
            safeExit:
                openFileDialog.Dispose();
            }
        }

        /// <summary>
        /// Checks a finished label edit and then sets the icon of package-folder nodes. A label is
        /// rejected when it is blank or contains '[', ',' or ']', and the node is put back into
        /// edit mode. A package folder gets image 7 when its text starts with a digit from 1 to 4,
        /// and image 8 otherwise.
        /// </summary>
        private void treeView1_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
        {

            System.Windows.Forms.TreeNode node = e.Node;

            // WinForms passes a null Label when the edit was cancelled, so validation is skipped
            // in that case.
            if (e.Label != null)
            {
                if (e.Label.Length > 0)
                {
                    // The characters '[', ',' and ']' are refused in labels.
                    if (e.Label.IndexOfAny(new char[] { '[', ',', ']' }) == -1)
                    {
                        // Stop editing without canceling the label change.
                        e.Node.EndEdit(false);
                    }
                    else
                    {
                        /* Cancel the label edit action, inform the user, and 
                           place the node in edit mode again. */
                        e.CancelEdit = true;
                        System.Windows.Forms.MessageBox.Show("Invalid tree node label.\nThe invalid characters are: ','[', ']'",
                           "Node Label Edit", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                        e.Node.BeginEdit();
                    }
                }
                else
                {
                    /* Cancel the label edit action, inform the user, and 
                       place the node in edit mode again. */
                    e.CancelEdit = true;
                    System.Windows.Forms.MessageBox.Show("Invalid tree node label.\nThe label cannot be blank",
                       "Node Label Edit", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    e.Node.BeginEdit();
                }
            }

            if (node.ImageIndex == 7 || node.ImageIndex == 8)
            {
                /*
                 * Package Folder
                 */
                int package_no;
                string str_check_start;
                // Uses the existing node text when no new label was supplied, and otherwise the
                // label text.
                if (e.Label == null)
                {
                    str_check_start = node.Text;
                }
                else
                {
                    str_check_start = e.Label;
                }

                if (str_check_start.Length > 0)
                {
                    // Only the first character is parsed. For example, "3 pkg" gives 3 and image
                    // 7, "5 pkg" gives image 8, and "pkg" fails to parse and also gives image 8.
                    if (int.TryParse(str_check_start.Substring(0, 1), out package_no))
                    {
                        if (package_no >= 1 && package_no <= 4)
                        {
                            node.ImageIndex = 7;
                            return;
                        }
                    }
                }

                node.ImageIndex = 8;

            }
        }

        /// <summary>
        /// Selects the node under the pointer on any mouse button, so a right-click context menu
        /// acts on that node.
        /// </summary>
        private void treeView1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            treeView1.SelectedNode = treeView1.GetNodeAt(e.X, e.Y);

            if (treeView1.SelectedNode == null)
            {
                // A click on empty space disables the context menu and hides both preview controls
                // and the image-format controls.
                treeView1.ContextMenuStrip.Enabled = false;
                textBoxPreview.Visible = false;
                pictureBoxPreview.Visible = false;
                imageFormatEnable(false);
            }
            else
            {
                treeView1.ContextMenuStrip.Enabled = true;
            }
        }

        /// <summary>
        /// Each of these four handlers stores a touch package into the slot number written in its
        /// call, from 1 to 4.
        /// </summary>
        private void toolStripMenuItem10_Click(object sender, System.EventArgs e)
        {
            this.storeTouchPackage(1);
        }

        private void no2ToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.storeTouchPackage(2);
        }

        private void no3ToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.storeTouchPackage(3);
        }

        private void no4ToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.storeTouchPackage(4);
        }

        /// <summary>
        /// Each of these handlers makes the device switch to the touch package with the number
        /// written in its call.
        /// </summary>
        private void no1ToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            selectTouchPackage(1);
        }

        private void no2ToolStripMenuItem1_Click(object sender, System.EventArgs e)
        {
            selectTouchPackage(2);
        }

        private void no3ToolStripMenuItem1_Click(object sender, System.EventArgs e)
        {
            selectTouchPackage(3);
        }

        private void no4ToolStripMenuItem1_Click(object sender, System.EventArgs e)
        {
            selectTouchPackage(4);
        }

        private void toolStripMenuItem9_Click(object sender, System.EventArgs e)
        {
            // Sends selection number 0, the only value outside 1..4 used in these handlers.
            selectTouchPackage(0);
        }

        /// <summary>
        /// Tells the device which touch package to use, with num taken from the menu handlers (0 to
        /// 4). It uses the same port and firmware checks as storeTouchPackage, then writes a single
        /// selection command on a newly opened port and closes it.
        /// </summary>
        private void selectTouchPackage(int num)
        {
            closeCommandCom();

            if (comportTest() == false)
            {
                System.Windows.Forms.MessageBox.Show("Please select port.", toolCaption,
                    System.Windows.Forms.MessageBoxButtons.OK);
                return;
            }

            int baudRate;
            if (!int.TryParse(this.comboBoxBPS.Text, out baudRate))
            {
                baudRate = 38400;
            }

            QuaretiaUSBCOM.CommunicationPort gtCom
                    = new QuaretiaUSBCOM.CommunicationPort(this.comboBox1.Text, baudRate, System.IO.Ports.Parity.None);
            checkCommport(true);

            if (firmVersion < 0x312E3230)
            {
                if (japaneseToolStripMenuItem.Checked)
                {
                    System.Windows.Forms.MessageBox.Show("ファームバージョン\u3000F1.20以降が必要です。");
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Firmware version F1.20 or later is required.");
                }

                // The port has not been opened at this point, so this is the only cleanup done
                // before returning.
                if (gtCom.IsOpen == true)
                {
                    gtCom.Close();
                }

                return;

            }

            if (gtCom != null)
            {
                int length;

                gtCom.Open();
                // The selection command is built with its length returned through length, and
                // exactly that many bytes are written.
                gtCom.Write(GT.TouchSettingPackageSelection(num, out length), 0, length);
                gtCom.Close();
                gtCom.Dispose();
            }
            else
            {
                if (japaneseToolStripMenuItem.Checked)
                {
                    System.Windows.Forms.MessageBox.Show("表示器との通信に失敗しました。");
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Fail to communicate with GT display.");
                }
            }
        }

        /// <summary>
        /// Clears the readout box and resets the 16-byte line counter, so the next byte starts a
        /// new hex line.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            textBoxReadOut.Text = "";
            readoutDigit = 0;
        }

        /// <summary>
        /// Returns true only when a port name is chosen and the status label text is at least 25
        /// characters long. An empty port name disposes the preview port if it is still alive.
        /// </summary>
        private bool comportTest()
        {
            if (this.comboBox1.Text == "")
            {
                if (previewCom != null && previewCom.disposed == false)
                {
                    previewCom.Dispose();
                }
                return false;
            }

            /*
             * Update COM port status
             */
            if (toolStripStatusLabelDisplayStatus.Text.Length < 25)
            {
                // A short status text triggers one refresh, and the length is tested again after
                // it.
                checkCommport(false);
                if (toolStripStatusLabelDisplayStatus.Text.Length < 25)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Refreshes the port list. Command buttons are disabled, the preview is stopped and the
        /// command port is closed before the list is rebuilt and the combo is dropped down. button1
        /// stays disabled after the handler ends.
        /// </summary>
        private void button1_Click_1(object sender, System.EventArgs e)
        {
            this.enableCommandButtons(false);
            breakPreviewAsync();
            closeCommandCom();
            this.button1.Enabled = false;
            updateCommPort();
            this.comboBox1.DroppedDown = true;
            this.enableCommandButtons(true);
        }

        /// <summary>
        /// Rebuilds the port combo from GetDeviceNames, using a throwaway port object named COM0
        /// that is never opened. The refresh is skipped while updating is set.
        /// </summary>
        private void updateCommPort()
        {
            QuaretiaUSBCOM.CommunicationPort com = new QuaretiaUSBCOM.CommunicationPort(
                "COM0", 38400, System.IO.Ports.Parity.None);
            if (updating == false)
            {

                // The loop body runs exactly once.
                do
                {
                    comboBox1.Items.Clear();
                    comPorts = com.GetDeviceNames();
                    comboBox1.Items.AddRange(comPorts);
                } while (false);
                com.Dispose();
            }
        }

        private void buttonReadStart_Click(object sender, System.EventArgs e)
        {
            startGTReadOut();
        }

        /// <summary>
        /// Starts the readout timer and shows the readout panel, so received bytes begin to appear
        /// on the next tick.
        /// </summary>
        private void startGTReadOut() 
        {
                     
            timerReadout.Enabled = true;

            splitter4.Visible = true;
            groupBoxReadOut.Visible = true;
            groupBoxReadOut.Enabled = true;


        }

        /// <summary>
        /// Drains the preview port on each tick and writes a hex dump with a text column into
        /// textBoxReadOut. Both readoutDigit and readoutString carry over between ticks, so a line
        /// may span several ticks until a flush.
        /// </summary>
        private void timerReadout_Tick(object sender, System.EventArgs e)
        {

            // readoutString is null before the first tick and is set to an empty string here.
            if (readoutString == null)
            {
                readoutString = "";
            }

            bool isUpdate = false;

            // The timer stops itself when the preview port is missing, closed or disposed, so
            // startGTReadOut must be called again once a port is back.
            if (previewCom == null
                || previewCom.IsOpen == false
                || previewCom.disposed == true)
            {
                timerReadout.Enabled = false;
                return;
            }

            // A very short timeout makes ReadByte throw soon after the buffer is empty.
            previewCom.ReadTimeout = 2;

            try 
            {
            // The loop has no break. It ends only when ReadByte throws, and the empty catch then
            // continues with the flush below.
            while (true)
            {

                byte r = previewCom.ReadByte();

                // 0x10 and 0x28 each start a new block: pending text is flushed, a new HEX line
                // starts and the column counter restarts, before the byte itself is printed.
                if (r == 0x10 || r == 0x28)
                {
                    /*
                     * SUI -> DLE
                     * or
                     * STX -> CAN
                     */
                    this.textBoxReadOut.AppendText(readoutString);
                    this.textBoxReadOut.AppendText("\r\nHEX: ");
                    readoutDigit = 0;
                    readoutString = "\r\nTEXT: ";
                }


                this.textBoxReadOut.AppendText(r.ToString("X2") + " ");

                // Control bytes show as '*' and space as '.'. For example, 0x41 then 0x0D give "41
                // 0D " and "A*". Bytes of 0x80 or more become '?' through the ASCII decoder.
                if (r < 0x20)
                {
                    readoutString += "*";
                }
                else if (r == 0x20)
                {
                    readoutString += ".";
                }
                else
                {
                    readoutString += System.Text.Encoding.ASCII.GetString(new byte[] { r });
                }

                // After every 16 bytes the text column is written below the hex line and a new hex
                // line begins.
                if (++readoutDigit >= 16)
                {
                    this.readoutDigit = 0;

                    this.textBoxReadOut.AppendText(readoutString);
                    this.textBoxReadOut.AppendText("\r\n\r\nHEX: ");
                    readoutString = "\r\nTEXT: ";
                }

                isUpdate = true;

            }
            }

            catch { }

            // Flushes any partial line once a tick has read at least one byte, so each tick's
            // output ends with its text column.
            if (isUpdate)
            {
                this.readoutDigit = 0;

                this.textBoxReadOut.AppendText(readoutString);
                readoutString = "";
                this.textBoxReadOut.AppendText("\r\n\r\n");

            }

        }

        /// <summary>
        /// Closes the command port when the form loses focus. It checks the start address if the
        /// selected node is the image-1 Design_Folder, and saves the FROM2 address text, which
        /// FormPack_Activated writes back.
        /// </summary>
        private void FormPacker_Deactivate(object sender, System.EventArgs e)
        {
            closeCommandCom();

            if (treeView1.SelectedNode != null
                && treeView1.SelectedNode.ImageIndex == 1
                && treeView1.SelectedNode.Text == "Design_Folder")
            {
                checkStartAddress();
            }

            from2StartAddress = textBoxAddressFROM2.Text; 
        }

        /// <summary>
        /// These five handlers set memory switch 63 to the value written in each call, from 0 to 4.
        /// </summary>
        private void packageToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            setMemorySw(63, 0);
        }

        private void package1ToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            setMemorySw(63, 1);
        }

        private void package2ToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            setMemorySw(63, 2);
        }

        private void package3ToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            setMemorySw(63, 3);
        }

        private void setPackage4ToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            setMemorySw(63, 4);
        }

        /// <summary>
        /// Sets memory switch sw to data on the device. After the port and firmware checks, it
        /// writes three commands on a single open port: enter user setup mode, set the switch,
        /// leave user setup mode. This order is the only sequence the method uses.
        /// </summary>
        private void setMemorySw(int sw, int data)
        {
            closeCommandCom();

            if (comportTest() == false)
            {
                System.Windows.Forms.MessageBox.Show("Please select port.", toolCaption,
                    System.Windows.Forms.MessageBoxButtons.OK);
                return;
            }

            int baudRate;
            if (!int.TryParse(this.comboBoxBPS.Text, out baudRate))
            {
                baudRate = 38400;
            }

            // Unlike the other device methods, checkCommport runs here before the port object is
            // built.
            checkCommport(true);
            QuaretiaUSBCOM.CommunicationPort gtCom
                    = new QuaretiaUSBCOM.CommunicationPort(this.comboBox1.Text, 
                         baudRate, System.IO.Ports.Parity.None);

            if (firmVersion < 0x312E3230)
            {
                if (japaneseToolStripMenuItem.Checked)
                {
                    System.Windows.Forms.MessageBox.Show("ファームバージョン\u3000F1.20以降が必要です。");
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Firmware version F1.20 or later is required.");
                }
                
                // The port has not been opened yet. It is disposed before returning.
                if (gtCom.IsOpen == true)
                {
                    gtCom.Close();
                }

                gtCom.Dispose();

                return;

            }

            gtCom.Open();

            int data_length = 0;

            // data_length is overwritten by each builder call, so each Write uses the length of
            // the command just built.
            gtCom.Write(GT.userSetupModeIn(out data_length), 0, data_length);

            gtCom.Write(GT.memorySwSetting(sw, data, out data_length), 0, data_length);
            gtCom.Write(GT.userSetupModeOut(out data_length), 0, data_length);

            if (gtCom.IsOpen == true)
            {
                gtCom.Close();
            }
            gtCom.Dispose();
        }

        private void buttonAbort_Click(object sender, System.EventArgs e)
        {
            // The abort has an effect only when checkBoxOnModule is checked. The button is then
            // hidden and the preview is stopped.
            if (this.checkBoxOnModule.Checked)
            {
                this.buttonAbort.Visible = false;
                breakPreviewAsync();
            }

        }

        private void treeView1_Click_1(object sender, System.EventArgs e)
        {
            // Repainting is suspended while updatePreview changes the tree and its controls, and
            // resumed afterwards.
            treeView1.BeginUpdate();

            updatePreview();

            treeView1.EndUpdate();
        }

        /// <summary>
        /// Sets the controls for the selected node and then forces a preview and size update
        /// through treeViewUpdate. Design_Folder and the two levels below it are read-only: the
        /// context menu, label editing and color-depth group are off, and the radio buttons only
        /// show the Folder's stored format. Other nodes allow label editing below the root level,
        /// and image 1 or 5 enables the color-depth group.
        /// </summary>
        private void updatePreview()
        {
            System.Windows.Forms.TreeNode tn = treeView1.SelectedNode;

            if (tn != null)
            {
                // The Level tests run before the Parent reads, so Parent and Parent.Parent are
                // only read when those nodes exist.
                if (tn.Text == "Design_Folder" || (tn.Level >= 1 && tn.Parent.Text == "Design_Folder")
                    || (tn.Level >= 2 && tn.Parent.Parent.Text == "Design_Folder"))
                {
                    /*
                     * File contains folder.
                     */
                    treeView1.ContextMenuStrip.Enabled = false;
                    treeView1.LabelEdit = false;
                    groupBoxColorDepth.Enabled = false;
                    // Each dithered format checks its base radio button and the dither box.
                    // Formats with no case here, such as the packed ones, leave the controls as
                    // they were.
                    switch (((Folder)tn.Tag).imageFormat)
                    {
                        case JaltaNex.GTModule.imageFormat.NativeFormat:
                            radioButtonFormatNative.Checked = true;
                            checkBoxDither.Checked = false;
                            break;
                        case JaltaNex.GTModule.imageFormat.Monochrome:
                            radioButton1b.Checked = true;
                            checkBoxDither.Checked = false;
                            break;

                        case JaltaNex.GTModule.imageFormat.MonochromeDither:
                            radioButton1b.Checked = true;
                            checkBoxDither.Checked = true;
                            break;

                        case JaltaNex.GTModule.imageFormat.Color6bit:
                            radioButton6b.Checked = true;
                            checkBoxDither.Checked = false;
                            break;

                        case JaltaNex.GTModule.imageFormat.Color12Bit:
                            radioButton12b.Checked = true;
                            checkBoxDither.Checked = false;
                            break;

                        case JaltaNex.GTModule.imageFormat.Color16:
                            radioButton16b.Checked = true;
                            checkBoxDither.Checked = false;
                            break;

                        case JaltaNex.GTModule.imageFormat.Color16HS:
                            radioButton16bf.Checked = true;
                            checkBoxDither.Checked = false;
                            break;

                        case JaltaNex.GTModule.imageFormat.Color24:
                            radioButton24b.Checked = true;
                            checkBoxDither.Checked = false;
                            break;

                        case JaltaNex.GTModule.imageFormat.BMPFileFormat:
                            radioButtonBmp.Checked = true;
                            checkBoxDither.Checked = false;
                            break;


                        case JaltaNex.GTModule.imageFormat.Color6bitDither:
                            radioButton6b.Checked = true;
                            checkBoxDither.Checked = true;
                            break;

                        case JaltaNex.GTModule.imageFormat.Color12BitDither:
                            radioButton12b.Checked = true;
                            checkBoxDither.Checked = true;
                            break;

                        case JaltaNex.GTModule.imageFormat.Color16Dither:
                            radioButton16b.Checked = true;
                            checkBoxDither.Checked = true;
                            break;

                        case JaltaNex.GTModule.imageFormat.Color16HSDither:
                            radioButton16bf.Checked = true;
                            checkBoxDither.Checked = true;
                            break;
                    }

                }
                else
                {
                    treeView1.ContextMenuStrip.Enabled = true;
                    if (tn.Level == 0)
                    {
                        treeView1.LabelEdit = false;
                    }
                    else
                    {
                        treeView1.LabelEdit = true;
                    }

                    if (tn.ImageIndex == 1 || tn.ImageIndex == 5)
                    {
                        groupBoxColorDepth.Enabled = true;
                    }
                    else
                    {
                        groupBoxColorDepth.Enabled = false;
                    }

                }

                // A wait cursor is shown while treeViewUpdate runs and reset to the default
                // afterwards.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                isPicBoxPreviewUpToDate = false; // Force update picture box image.
                treeChanged = true; // Force update FROM size

                treeViewUpdate();

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            else
            {
                treeView1.ContextMenuStrip.Enabled = false;
                textBoxPreview.Visible = false;
                pictureBoxPreview.Visible = false;
            }
        }

        private void textBoxResolution_TextChanged(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Parses the resolution box for an image-1 or image-5 node in the form "W x H", stores the
        /// result in the node's Folder and writes it back in normal form. For example, "640X480"
        /// becomes "640 x 480", and "-5x10" becomes "0 x 0".
        /// </summary>
        private void updateResolution()
        {
            System.Windows.Forms.TreeNode tn = treeView1.SelectedNode;

            if (tn != null)
            {

                if (tn.ImageIndex == 1 || tn.ImageIndex == 5)
                {
                    // The text is lowercased, so an upper-case 'X' is also accepted as the
                    // separator.
                    string str_check = textBoxResolution.Text.ToLower();
                    int result;
                    // The 'x' must come after the first character, so "x100" and text with no 'x'
                    // both reset the value to 0 x 0.
                    if ((result = str_check.IndexOf("x")) > 0)
                    {
                        int width; 
                        int height; 
                        if (int.TryParse(str_check.Substring(0, result).Trim(), out width) 
                            && int.TryParse(str_check.Substring(result + 1).Trim(), out height))
                         {
                             /*
                              * no minus size!!!!!!!!!
                              */

                             if (width <= 0 || height <= 0)
                             {
                                 // A width or height of zero or less sets both to zero.
                                 width = 0;
                                 height = 0;
                             }

                             ((Folder)tn.Tag).width = width;
                             ((Folder)tn.Tag).height = height;

                             this.textBoxResolution.Text = width.ToString() + " x " + height.ToString();
                             // If either side fails to parse even though an 'x' was found, the
                             // method reaches its end with the text box and Folder both unchanged.
                             return;
                         }
                    }
                    else
                    {
                      this.textBoxResolution.Text = "0 x 0";
                      ((Folder)tn.Tag).width = 0;
                      ((Folder)tn.Tag).height = 0;


                    }

                }

            }
        }

        /// <summary>
        /// Enter applies the resolution without waiting for the box to lose focus.
        /// </summary>
        private void textBoxResolution_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                updateResolution();
            }
        }

        private void textBoxResolution_Leave(object sender, System.EventArgs e)
        {
            updateResolution();
        }

        /// <summary>
        /// Enter or leaving the box checks the folder start address through checkStartAddress.
        /// </summary>
        private void textBoxFolderStartAdd_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                checkStartAddress();
            }
        }

        private void textBoxFolderStartAdd_Leave(object sender, System.EventArgs e)
        {
            checkStartAddress();
        }

        /// <summary>
        /// Shows the memory-switch dialog and adds every file it saves to the macro folder in the
        /// tree. The dialog is created once in Form1.memorySwitchDialog with the current model,
        /// port, baud rate and firmware version. Later calls reuse it and pass only the language.
        /// </summary>
        private void memorySwitchesToolStripMenuItem_Click(object sender, System.EventArgs e)
        {

            int baudRate;
            if (!int.TryParse(comboBoxBPS.Text, out baudRate))
            {
                baudRate = 38400;
            }

            if (Form1.memorySwitchDialog == null)
            {
                Form1.memorySwitchDialog = new memSw(this.japaneseToolStripMenuItem.Checked, this.comboBoxModel.Text.Trim(), this.comboBox1.Text, baudRate, true, this.firmVersion);
            }

            // The Retry result repeats the loop, and each Retry is handled as a request to add
            // saveFileName to the tree.
            while (Form1.memorySwitchDialog.ShowDialog(this.japaneseToolStripMenuItem.Checked) == System.Windows.Forms.DialogResult.Retry)
            {
                string memSwFile = Form1.memorySwitchDialog.saveFileName;

                if (System.IO.File.Exists(memSwFile))
                {
                    // Searches only the top-level nodes for the key "tnMACRO" and uses the first
                    // match.
                    System.Windows.Forms.TreeNode macroFolder = this.treeView1.Nodes.Find("tnMACRO", false)[0];
                    addNode(macroFolder, new string[] { memSwFile }, false);
                }
                else
                {
                    if (japaneseToolStripMenuItem.Checked)
                    {
                        System.Windows.Forms.MessageBox.Show("ファイルの保存に失敗しました。");
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("Fail to same the file.");
                    }
                }
            }
        }

        /// <summary>
        /// Stores the chosen file in saveFileName and then opens a folder browser. The browser
        /// starts in that file's directory, for example "C:\maps" for "C:\maps\a.bin".
        /// </summary>
        private void importMapToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();

            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {

                this.saveFileName = openFileDialog.FileName;

                System.Windows.Forms.FolderBrowserDialog fb = new System.Windows.Forms.FolderBrowserDialog();

                fb.Description = "Select Folder";
                fb.RootFolder = System.Environment.SpecialFolder.Desktop;

                // Only paths with a backslash after the first character set the starting folder.
                if (saveFileName.IndexOf("\\") > 1)
                {
                    fb.SelectedPath = saveFileName.Substring(0, saveFileName.LastIndexOf("\\"));

                }

                fb.ShowNewFolderButton = true;
                fb.ShowDialog(this);

            }
        }

        private void treeView1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        /// <summary>
        /// Saves the selected radio button and dither choice into the Folder of an image-1 or
        /// image-5 node, skipping this while updating is set. The first checked button in the chain
        /// wins. The 24-bit, 24-bit packed and BMP choices ignore the dither box. The preview and
        /// FROM size flags are raised before the node checks, so they are set even when no node is
        /// selected.
        /// </summary>
        private void checkBoxDither_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!updating)
            {
                isPicBoxPreviewUpToDate = false; // Force update picture box image.
                treeChanged = true; // Force update FROM size

                if (treeView1.SelectedNode != null)
                {
                    if (treeView1.SelectedNode.ImageIndex == 1 || treeView1.SelectedNode.ImageIndex == 5)
                    {
                        // Each format radio button gives two formats, chosen by the dither box:
                        // for example, 6-bit gives Color6bitDither or Color6bit.
                        if (radioButton1b.Checked)
                        {
                            if (checkBoxDither.Checked)
                            {
                                ((Folder)treeView1.SelectedNode.Tag).imageFormat = JaltaNex.GTModule.imageFormat.MonochromeDither;
                            }
                            else
                            {
                                ((Folder)treeView1.SelectedNode.Tag).imageFormat = JaltaNex.GTModule.imageFormat.Monochrome;
                            }

                        }
                        else if (radioButton1Package.Checked)
                        {
                            if (checkBoxDither.Checked)
                            {
                                ((Folder)treeView1.SelectedNode.Tag).imageFormat = JaltaNex.GTModule.imageFormat.MonochromePackedDither;
                            }
                            else
                            {
                                ((Folder)treeView1.SelectedNode.Tag).imageFormat = JaltaNex.GTModule.imageFormat.MonochromePacked;
                            }
                        }
                        else if (radioButton6b.Checked)
                        {
                            if (checkBoxDither.Checked)
                            {
                                ((Folder)treeView1.SelectedNode.Tag).imageFormat = JaltaNex.GTModule.imageFormat.Color6bitDither;
                            }
                            else
                            {
                                ((Folder)treeView1.SelectedNode.Tag).imageFormat = JaltaNex.GTModule.imageFormat.Color6bit;
                            }

                        }
                        else if (radioButton12b.Checked)
                        {
                            if (checkBoxDither.Checked)
                            {
                                ((Folder)treeView1.SelectedNode.Tag).imageFormat = JaltaNex.GTModule.imageFormat.Color12BitDither;
                            }
                            else
                            {
                                ((Folder)treeView1.SelectedNode.Tag).imageFormat = JaltaNex.GTModule.imageFormat.Color12Bit;
                            }

                        }
                        else if (radioButton16b.Checked)
                        {
                            if (checkBoxDither.Checked)
                            {
                                ((Folder)treeView1.SelectedNode.Tag).imageFormat = JaltaNex.GTModule.imageFormat.Color16Dither;
                            }
                            else
                            {
                                ((Folder)treeView1.SelectedNode.Tag).imageFormat = JaltaNex.GTModule.imageFormat.Color16;
                            }
                        }
                        else if (radioButton16bf.Checked)
                        {
                            if (checkBoxDither.Checked)
                            {
                                ((Folder)treeView1.SelectedNode.Tag).imageFormat = JaltaNex.GTModule.imageFormat.Color16HSDither;
                            }
                            else
                            {
                                ((Folder)treeView1.SelectedNode.Tag).imageFormat = JaltaNex.GTModule.imageFormat.Color16HS;
                            }

                        }
                        else if (radioButton24b.Checked)
                        {
                            ((Folder)treeView1.SelectedNode.Tag).imageFormat = JaltaNex.GTModule.imageFormat.Color24;
                        }
                        else if (radioButtonBmp.Checked)
                        {
                            ((Folder)treeView1.SelectedNode.Tag).imageFormat = JaltaNex.GTModule.imageFormat.BMPFileFormat;
                        }
                        else if (radioButton24pkg.Checked)
                        {
                            ((Folder)treeView1.SelectedNode.Tag).imageFormat = JaltaNex.GTModule.imageFormat.Color24Packed;
                        }
                        else if (radioButton6pk.Checked)
                        {
                            if (checkBoxDither.Checked)
                            {
                                ((Folder)treeView1.SelectedNode.Tag).imageFormat = JaltaNex.GTModule.imageFormat.Color6bitPackedDither;
                            }
                            else
                            {
                                ((Folder)treeView1.SelectedNode.Tag).imageFormat = JaltaNex.GTModule.imageFormat.Color6bitPacked;
                            }
                        }
                        else if (radioButton12pkg.Checked)
                        {
                            if (checkBoxDither.Checked)
                            {
                                ((Folder)treeView1.SelectedNode.Tag).imageFormat = JaltaNex.GTModule.imageFormat.Color12bitPackedDither;
                            }
                            else
                            {
                                ((Folder)treeView1.SelectedNode.Tag).imageFormat = JaltaNex.GTModule.imageFormat.Color12bitPacked;
                            }

                        }
                    }
                }
            }

        }

        /// <summary>
        /// Applies the start language to the menu checks and control texts, then writes back the
        /// FROM2 address saved in FormPacker_Deactivate. This runs on every activation, so a
        /// language picked from the menu is replaced by StartLanguage unless StartLanguage changes
        /// too.
        /// </summary>
        private void FormPack_Activated(object sender, System.EventArgs e)
        {
            if (StartLanguage == "Japanese")
            {
                japaneseToolStripMenuItem.Checked = true;
                englishToolStripMenuItem.Checked = false;
                chengeLang_JPN();
            }
            else // English is default
            {
                japaneseToolStripMenuItem.Checked = false;
                englishToolStripMenuItem.Checked = true;
                changeLang_ENG();
            }

            textBoxAddressFROM2.Text = from2StartAddress;

        }
        /// <summary>
        /// Disposes the designer components when disposing is true, then hands the rest to the base
        /// Form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
