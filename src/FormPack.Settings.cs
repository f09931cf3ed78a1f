/*
 * Switches the form's captions between English and Japanese and handles the remaining menu,
 * text-box and serial-port events of the image packing form. Most handlers share form state: the
 * `updating` flag that mutes event handlers, `previewCom` for the serial link to the module,
 * `saveFileName` for the tree file, and the Folder objects stored in each tree node's Tag.
 * Display-setting edits mark the preview stale, set `treeChanged` and call treeViewUpdate to
 * rebuild. The port probe in checkCommport writes its result into the status label, and
 * btnCmdSend_Click later reads that label's length to decide whether a connection exists. File
 * collection copies the images of every tree node into a chosen folder, rewrites each node's Name
 * to a relative path, and then saves the tree there.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using QuaretiaUSBCOM;
using JaltaNex;
using static JaltaNex.GTModule;   
namespace GTOMP {
    partial class FormPack : Form {

         
        /// <summary>
        /// Sets every visible caption to English. It also sets the message fields
        /// `ToolCannotBeFound` and `finished`, which other handlers show later, so those messages
        /// follow the selected language too.
        /// </summary>
        private void changeLang_ENG() {
            fileToolStripMenuItem.Text = "&File";
            newToolStripMenuItem.Text = "New";
            openToolStripMenuItem.Text = "Open Tree";
            saveToolStripMenuItem.Text = "Save Tree &as";
            toolStripMenuItem2.Text = "E&xit Memory Tool"; // 終了
            editToolStripMenuItem.Text = "&Edit";
            deleteToolStripMenuItem.Text = "Delete";
            ToolToolStripMenuItem.Text = "Tool";
            createTestPatternToolStripMenuItem.Text = "Create Test Images";
            slidshowByMapToolStripMenuItem.Text = "Slideshow by Map File";
            englishToolStripMenuItem.Text = "English";
            romEraseToolStripMenuItem.Text = "Rom Erase";
            helpToolStripMenuItem.Text = "&Help";
             

            aboutToolStripMenuItem.Text = "About";

            label6.Text = "Model";
            label7.Text = "Port";

            groupBoxAspectRatio.Text = "Display Setting: Pixel Pitch/ Size, Mode";
            // Clearing Items discards the current selection, so the index is saved first and
            // restored after the three entries are re-added in the same order.
            int cmpIndex = comboBoxCompensate.SelectedIndex;
            comboBoxCompensate.Items.Clear();
            comboBoxCompensate.Items.Add("X Compensate");
            comboBoxCompensate.Items.Add("Y Compensate");
            comboBoxCompensate.Items.Add("No Compensate");
            comboBoxCompensate.SelectedIndex = cmpIndex;
            buttonAspectAdj.Text = "Call Default";

            groupBoxColorDepth.Text = "Folder Setting: Color Depth/Image Format";
            radioButton1b.Text = "1bit mono";
            radioButton6b.Text = "6bit color";
            radioButton12b.Text = "12bit color";
            radioButton16b.Text = "16bit color";
            radioButton16bf.Text = "16bit color HS";
            radioButton24b.Text = "24bit color";
            radioButtonBmp.Text = "BMP";
            radioButton1Package.Text = "1bit package";
            radioButton6pk.Text = "6bit package";
            radioButton12pkg.Text = "12bit package";
            radioButton24pkg.Text = "24bit package";
            radioButtonFormatNative.Text = "Native";

            groupBox1.Text = "Preview"; // プレビュー
            checkBoxOnModule.Text = "on GT";

            groupBoxMemory.Text = "Memory Selection";
            checkBoxImageRam.Text = "ImageRAM";
            label5.Text = "Top2Mega of FROM2";

            groupBoxExpFile.Text = "Convert";
            radioButtonBin.Text = "Binary";
            buttonMap.Text = "Export File";
            buttonWriteDisplay.Text = "Write Display";
            buttonFile2Disp.Text = "File >> Disp";

            buttonOpenMapFile.Text = "Open Map file";
            buttonMoveCursor.Text = "Move Cursor";
            buttonClearScreen.Text = "CLS(Clear Screen)";
            labelStartAddress.Text = "Start Address";
            labelStartAdd.Text = "Start Address";
            // This text is shown by resetVCOMUSBMappingToolStripMenuItem_Click when neither helper
            // program exists.
            ToolCannotBeFound = "Tool not found.";
            vCOMMapClearToolStripMenuItem.Text = "Reset VCOM USB Mapping";

            toolStripMenuItem5.Text = "Change Touch Threshold";
            groupBox2.Text = "Map (Enter or Mouse double click)";
            copyFilesToWorkFolderToolStripMenuItem.Text = "Collect Files";
            saveTreeToolStripMenuItem.Text = "&Save Tree";
            // Only items 0, 1 and 3 of the context menu get captions; item 2 is left as it is.
            contextMenuStrip1.Items[0].Text = "Add Folder";
            contextMenuStrip1.Items[1].Text = "Add File(s)";
            contextMenuStrip1.Items[3].Text = "Delete";

            addFilesToolStripMenuItem1.Text = "Add File(s)";
            btnCmdClear.Text = "Clear";
            buttonReadClear.Text = "Clear";
            groupBoxReadOut.Text = "Read out";
            btnCmdSend.Text = "Send Command";
            groupBox3.Text = "Commander";

            toolStripMenuItem5.Text = "Change Touch Threshold";
            touchSettingPackageDataToolStripMenuItem.Text = "Touch Setting Package Data";
            storeToolStripMenuItem.Text = "Store";
            changeMemoeySwitchToolStripMenuItem.Text = "Change Memory Switch";

            packageToolStripMenuItem.Text = "Set Factory Default";
            package1ToolStripMenuItem.Text = "Set Package1";
            package2ToolStripMenuItem.Text = "Set Package2";
            package3ToolStripMenuItem.Text = "Set Package3";
            setPackage4ToolStripMenuItem.Text = "Set Package4";

            touchSettingPackageSelectionToolStripMenuItem.Text = "Select A Package";
            toolStripMenuItem9.Text = "Factory Default";
            no1ToolStripMenuItem.Text = "Package 1";
            no2ToolStripMenuItem1.Text = "Package 2";
            no3ToolStripMenuItem1.Text = "Package 3";
            no4ToolStripMenuItem1.Text = "Package 4";

            buttonAbort.Text = "Abort";
            LabelImageResolution.Text = "Resolution (XxY)";

            memorySwitchesToolStripMenuItem.Text = "Memory Switches";
            finished = "Finished.";
        }

        /// <summary>
        /// Runs on every check-state change, including the one
        /// englishToolStripMenuItem_CheckedChanged causes when it unchecks this item. `updating`
        /// suppresses it during programmatic updates.
        /// </summary>
        private void japaneseToolStripMenuItem_CheckedChanged(object sender, EventArgs e) {
            if (updating) return;

            // LNG.Language always follows the Japanese item, whichever item raised the event.
            if (japaneseToolStripMenuItem.Checked) LNG.Language = "Japanese"; else LNG.Language = "English";

            if (japaneseToolStripMenuItem.Checked) {
                StartLanguage = "Japanese";
                // Unchecking the English item raises its CheckedChanged handler. There its Checked
                // is false, so it only re-sets LNG.Language and does not reapply English captions.
                englishToolStripMenuItem.Checked = false;
                chengeLang_JPN();
            }

        }

        /// <summary>
        /// Mirror of the Japanese handler: when English becomes checked it records the start
        /// language, unchecks Japanese and applies the English captions.
        /// </summary>
        private void englishToolStripMenuItem_CheckedChanged(object sender, EventArgs e) {
            if (updating) return;

            if (japaneseToolStripMenuItem.Checked) LNG.Language = "Japanese"; else LNG.Language = "English";

            if (englishToolStripMenuItem.Checked) {
                StartLanguage = "English";
                japaneseToolStripMenuItem.Checked = false;
                changeLang_ENG();
            }
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e) {
            // Reads the file version resource of the running assembly's file on disk and shows it
            // in the dialog.
            FileVersionInfo ver = FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
            MessageBox.Show("Version:" + ver.FileVersion + "\r\n\r\n   QUARETIA GALRIVAN CORP.", "About GTOP", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// For each page in the normal-use ranges of FROM2 and GPFROM, writes one 0xFF byte at the
        /// page's start offset over a port opened just for this task, not previewCom.
        /// </summary>
        private void romEraseToolStripMenuItem_Click(object sender, EventArgs e) {
            // comportTest must pass before anything is sent; otherwise the user is asked to pick a
            // port.
            if (!comportTest()) {
                MessageBox.Show("Please select port.", toolCaption, MessageBoxButtons.OK);
                return;
            }
            String msgEraseQ;
            String msgFinished;
            #region Message
            if (japaneseToolStripMenuItem.Checked) {
                msgEraseQ = "FROM2, GPFROM を消してよろしいですか？";
                msgFinished = "FROM2, GPFROMの消去を完了しました。";
            } else {
                msgEraseQ = "Erasing FROM2 & GPROM. Are you sure?";
                msgFinished = "FROM2 and GPROM are Erased.";
            }
            #endregion
            if (MessageBox.Show(msgEraseQ, toolCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.OK) {
                int bps;
                // A temporary port object is built only to turn the combo-box text into a port
                // name through comPortNumber; the real connection is opened below with the chosen
                // speed.
                string comPort = new QuaretiaUSBCOM.CommunicationPort(comboBox1.Text, 38400, System.IO.Ports.Parity.None).comPortNumber(comboBox1.Text);
                int length;
                // A speed text that does not parse as an integer falls back to 38400.
                if (Int32.TryParse(comboBoxBPS.Text, out bps) == false) bps = 38400;
                CommunicationPort eraseCom = new CommunicationPort(comPort, bps, System.IO.Ports.Parity.None);
                eraseCom.Open();
                int done = 0;
                // The progress bar spans both memories, so the percentage uses the combined page
                // count, and the second loop offsets its index by the FROM2 page count.
                int totalTasks = GT.FROM2_NumberOfPageForNormalUse + GT.GPFROM_NumberOfPageForNormalUse;
                int from2Tasks = GT.FROM2_NumberOfPageForNormalUse;

                byte[] OneByte = new byte[1] { 0xFF };

                // Each iteration sends a store header for one byte at `i * FROM2_PageSize`,
                // followed by that single byte.
                for (int i = 0; i < GT.FROM2_NumberOfPageForNormalUse; i++) {
                    eraseCom.Write(GT.GPMemStoreHeader(1, JaltaNex.GTModule.GPMemType.GPFrom2,
                                    i * GT.FROM2_PageSize, out length), 0, length);
                    eraseCom.Write(OneByte, 0, 1);


                    // The bar and form are updated only when the integer percentage changes. For
                    // example, with 100 FROM2 and 100 GPFROM pages, i = 50 gives 50 * 100 / 200 =
                    // 25.
                    if (done != i * 100 / totalTasks) {
                        done = i * 100 / totalTasks;
                        // The value is clamped to the bar's Minimum and Maximum, because assigning
                        // an out-of-range Value to a ToolStripProgressBar throws.
                        toolStripProgressBar1.Value = (done < toolStripProgressBar1.Minimum) ? toolStripProgressBar1.Minimum :
                          (done > toolStripProgressBar1.Maximum) ? toolStripProgressBar1.Maximum :
                          done;
                        this.Refresh();
                    }
                }

                for (int i = 0; i < GT.GPFROM_NumberOfPageForNormalUse; i++) {
                    eraseCom.Write(GT.GPMemStoreHeader(1, JaltaNex.GTModule.GPMemType.GPFrom,
                                    i * GT.GPFROM_PageSize, out length), 0, length);
                    eraseCom.Write(OneByte, 0, 1);

                    // Continuing that example, the first GPFROM page gives (0 + 100) * 100 / 200 =
                    // 50, so the second half of the bar covers this memory.
                    if (done != (i + from2Tasks) * 100 / totalTasks) {
                        done = (i + from2Tasks) * 100 / totalTasks;
                        toolStripProgressBar1.Value = (done < toolStripProgressBar1.Minimum) ? toolStripProgressBar1.Minimum :
                          (done > toolStripProgressBar1.Maximum) ? toolStripProgressBar1.Maximum :
                          done;
                    }
                }
                MessageBox.Show(msgFinished, toolCaption, MessageBoxButtons.OK);
                // The bar is reset after the completion message, and the port is closed and
                // disposed, so every run opens a fresh connection.
                toolStripProgressBar1.Value = 0;
                eraseCom.Close();
                eraseCom.Dispose();
            }
        }

        private void treeView1_DoubleClick(object sender, EventArgs e) {
        }



        /// <summary>
        /// Leaving a pitch field marks the cached preview as stale and forces a tree rebuild; the
        /// wait cursor covers the time treeViewUpdate takes.
        /// </summary>
        private void textBoxPitchX_Leave(object sender, EventArgs e) {
            Cursor.Current = Cursors.WaitCursor;
            isPicBoxPreviewUpToDate = false;
            treeChanged = true; treeViewUpdate();
            Cursor.Current = Cursors.Default;
        }

        private void textBoxPitchY_Leave(object sender, EventArgs e) {
            Cursor.Current = Cursors.WaitCursor;
            isPicBoxPreviewUpToDate = false;
            treeChanged = true; treeViewUpdate();
            Cursor.Current = Cursors.Default;
        }

        private void checkBoxKeepWidth_Leave(object sender, EventArgs e) {
            Cursor.Current = Cursors.WaitCursor;
            isPicBoxPreviewUpToDate = false;
            treeChanged = true; treeViewUpdate();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Only turning the option on rebuilds the tree; turning it off does nothing here.
        /// </summary>
        private void checkBoxOnModule_CheckedChanged(object sender, EventArgs e) {
            if (updating) return;
            if (checkBoxOnModule.Checked) {
                Cursor.Current = Cursors.WaitCursor;
                treeViewUpdate();
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Stops the readout timer first, then closes and disposes previewCom. The null checks let
        /// this run when no port was ever created.
        /// </summary>
        void TurnOffReadout() {
            timerReadout.Enabled = false;
            if (previewCom != null && previewCom.IsOpen) previewCom.Close();
            if (previewCom != null) previewCom.Dispose();
        }

        /// <summary>
        /// Native format turns off dithering and greys out its check box, then stores the format on
        /// the selected node's Folder.
        /// </summary>
        private void radioButtonFormatNative_CheckedChanged(object sender, EventArgs e) {
            if (updating) return;
            if (radioButtonFormatNative.Checked) {
                checkBoxDither.Enabled = false;
                checkBoxDither.Checked = false;
            }

            // Requires a selected node whose Tag is a Folder; the cast throws for any other Tag.
            if (radioButtonFormatNative.Checked && treeView1.SelectedNode !=null) {
                ((Folder)treeView1.SelectedNode.Tag).imageFormat =
                    JaltaNex.GTModule.imageFormat.NativeFormat;
            }
        }

        /// <summary>
        /// Runs one of two helper programs, depending on whether a "Program Files (x86)" folder
        /// exists. The process is started without waiting for it to finish.
        /// </summary>
        private void resetVCOMUSBMappingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Directory.Exists("C:\\Program Files (x86)\\"))
            {
                string fileName = "C:\\Program Files (x86)\\Quaretia Galrivan\\USB_VCOM_drivers\\reset_vcom_usb_mapping.bat";
                if (File.Exists(fileName))
                { 
                    Process cmd = new Process();
                    cmd .StartInfo.RedirectStandardOutput = true;
                    // UseShellExecute must be false for RedirectStandardOutput to be allowed by
                    // Process.Start.
                    cmd.StartInfo.UseShellExecute = false;
                    cmd.StartInfo.FileName = fileName;
                    cmd.StartInfo.Arguments = "";
                    cmd.Start(); 
                }
                else
                    MessageBox.Show(ToolCannotBeFound);
                // Returns so the 32-bit branch never runs on a system that has the x86 folder.
                return;
            }
            else
            {
                string fileName = "C:\\Program Files\\Quaretia Galrivan\\USB_VCOM_drivers\\install_vcom_port_32bit.exe";
                if (File.Exists(fileName))
                {
                    Process cmd = new Process();
                    cmd.StartInfo.RedirectStandardOutput = true;
                    cmd.StartInfo.UseShellExecute = false;
                    cmd.StartInfo.FileName = fileName;
                    cmd.StartInfo.Arguments = "";
                    cmd.Start();
                }
                else
                    MessageBox.Show(ToolCannotBeFound);
            }
        }


        /// <summary>
        /// Acts only when the index really changes, comparing against
        /// `oldComboBoxCompensateSelectedIndex`, which is updated only after the rebuild.
        /// </summary>
        private void comboBoxCompensate_SelectedIndexChanged(object sender, EventArgs e) {
            int newIndex = comboBoxCompensate.SelectedIndex;
            if (newIndex != oldComboBoxCompensateSelectedIndex) {
                Cursor.Current = Cursors.WaitCursor;
                isPicBoxPreviewUpToDate = false;
                treeChanged = true; treeViewUpdate();
                Cursor.Current = Cursors.Default;
                oldComboBoxCompensateSelectedIndex = newIndex;
            }
        }

        private void textBoxFolderStartAdd_TextChanged(object sender, EventArgs e) {
        }

        /// <summary>
        /// start address text box update (by touch, under which select node)
        /// </summary>
        private void checkStartAddress() {

            // Copies the typed start address into the model for the selected node, chosen by its
            // ImageIndex. Nothing happens without a selection or when addressValidate rejects the
            // text.
            if (treeView1.SelectedNode == null) return;
            int add;
            if (addressValidate(textBoxFolderStartAdd.Text, out add)) {
                switch (treeView1.SelectedNode.ImageIndex) {
                    case 1: // Non root folder
                        ((Folder)treeView1.SelectedNode.Tag).startAddress = add;
                        // Only a folder whose text is "Design_Folder" has its box rewritten in hex
                        // with an "h" suffix; for example, add = 4096 becomes "1000h".
                        if (treeView1.SelectedNode.Text == "Design_Folder")
                            textBoxFolderStartAdd.Text = add.ToString("X") + "h"; // modify start address
                        break;
                    case 5: // ROOT node or Root folder
                        // Root addresses are clamped so a negative value is stored as 0.
                        if (add <= 0) add = 0;
                        switch (treeView1.SelectedNode.Name) {
                            // Setting a root's own address box raises its TextChanged handler,
                            // which writes the Folder's startAddress, so the model is updated
                            // through that handler rather than here.
                            case "tnImageRAM": textBoxAddressImageRam.Text = add.ToString("X") + "h"; break;
                            case "tnFROM2": textBoxAddressFROM2.Text = add.ToString("X") + "h"; break;
                            case "tnGPRAM": textBoxAddressGPRAM.Text = add.ToString("X") + "h"; break;
                            case "tnGPFROM": textBoxAddressGPROM.Text = add.ToString("X") + "h"; break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Parses the ImageRAM address box, stores it on the ImageRAM root Folder, and echoes it
        /// into the shared start-address box when that root is selected.
        /// </summary>
        private void textBoxAddressImageRam_TextChanged(object sender, EventArgs e) {
            int address;
            if (addressValidate(textBoxAddressImageRam.Text, out address)) {
                ((Folder)(treeView1.Nodes.Find("tnImageRAM", false)[0].Tag)).startAddress = address;
                // The echoed text raises textBoxFolderStartAdd_TextChanged, which is empty, so the
                // two boxes do not feed each other in a loop.
                if (treeView1.SelectedNode != null) {
                    if (treeView1.SelectedNode.Name == "tnImageRAM")
                        textBoxFolderStartAdd.Text = address.ToString("X") + "h"; // modify start address
                }
            }
        }

        /// <summary>
        /// Same pattern as the ImageRAM box, for the FROM2 root node.
        /// </summary>
        private void textBoxAddressFROM2_TextChanged(object sender, EventArgs e) {
            int address;
            if (addressValidate(textBoxAddressFROM2.Text, out address)) {
                ((Folder)(treeView1.Nodes.Find("tnFROM2", false)[0].Tag)).startAddress = address;
                if (treeView1.SelectedNode != null) {
                    if (treeView1.SelectedNode.Name == "tnFROM2")
                        textBoxFolderStartAdd.Text = address.ToString("X") + "h"; // modify start address
                }
            }
        }

        /// <summary>
        /// Same pattern as the ImageRAM box, for the GPRAM root node.
        /// </summary>
        private void textBoxAddressGPRAM_TextChanged(object sender, EventArgs e) {
            int address;
            if (addressValidate(textBoxAddressGPRAM.Text, out address)) {
                ((Folder)(treeView1.Nodes.Find("tnGPRAM", false)[0].Tag)).startAddress = address;
                if (treeView1.SelectedNode != null) {
                    if (treeView1.SelectedNode.Name == "tnGPRAM")
                        textBoxFolderStartAdd.Text = address.ToString("X") + "h"; // modify start address
                }
            }
        }

        /// <summary>
        /// Same pattern as the ImageRAM box; the node name is "tnGPFROM" while the box is named for
        /// GPROM.
        /// </summary>
        private void textBoxAddressGPROM_TextChanged(object sender, EventArgs e) {
            int address;
            if (addressValidate(textBoxAddressGPROM.Text, out address)) {
                ((Folder)(treeView1.Nodes.Find("tnGPFROM", false)[0].Tag)).startAddress = address;
                if (treeView1.SelectedNode != null) {
                    if (treeView1.SelectedNode.Name == "tnGPFROM")
                        textBoxFolderStartAdd.Text = address.ToString("X") + "h"; // modify start address
                }
            }
        }
         
        /// <summary>
        /// Copies every file in the tree into a chosen folder, mirroring the tree's folder
        /// structure, and then saves the tree file into that folder.
        /// </summary>
        private void copyFilesToWorkFolderToolStripMenuItem_Click(object sender, EventArgs e) {
            FolderBrowserDialog folderbrowserdialog = new FolderBrowserDialog();

            folderbrowserdialog.Description = "Select Folder";
            folderbrowserdialog.RootFolder = Environment.SpecialFolder.Desktop;
            // The dialog starts in the folder of the current tree file whenever `saveFileName`
            // holds a backslash past its second character.
            if (saveFileName.IndexOf('\\') > 1) folderbrowserdialog.SelectedPath = saveFileName.Substring(0, saveFileName.LastIndexOf('\\'));
            folderbrowserdialog.ShowNewFolderButton = true;

            if (folderbrowserdialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK) {     // OKボタンがクリックされたとき
                string targetSaveFilePathName;
                // An existing tree file keeps its name in the new folder; otherwise the tree is
                // saved as "tree.nor".
                if (File.Exists(saveFileName)) {
                    targetSaveFilePathName = folderbrowserdialog.SelectedPath +
                                             saveFileName.Substring(saveFileName.LastIndexOf(Path.DirectorySeparatorChar));
                } else {
                    targetSaveFilePathName = folderbrowserdialog.SelectedPath + Path.DirectorySeparatorChar + "tree.nor";
                }



                // Copying must happen before `saveFileName` changes, because copyFileTool resolves
                // relative node names against the folder of the current `saveFileName`.
                foreach (TreeNode tn in treeView1.Nodes) copyFileTool(tn, folderbrowserdialog.SelectedPath);

                // Saving comes after the copy, so the written tree file records the relative names
                // that copyFileTool has just stored in each node's Name.
                saveFileName = targetSaveFilePathName;
                saveTree2File();  // treeファイルを保存する
            }
        }

        /// <summary>
        /// Recursive function for copying files to a target folder
        /// </summary>
        /// <param name="tn">tree node</param>
        /// <param name="targetFolder">path to workfolder</param>
        private void copyFileTool(TreeNode tn, string targetFolder) {
            // FullPath joins node texts with the tree's path separator, so the copy's path under
            // targetFolder follows the tree, starting with the root node's text.
            String fullPath = tn.FullPath.Replace('\\', Path.DirectorySeparatorChar);
            // ImageIndex 1, 5 and 6 mark folder-like nodes. They become directories, and their
            // children are handled recursively.
            if (tn.ImageIndex == 1 || tn.ImageIndex == 5 || tn.ImageIndex == 6) {   // 親フォルダ
                if (!Directory.Exists(targetFolder + Path.DirectorySeparatorChar + fullPath))
                    Directory.CreateDirectory(targetFolder + Path.DirectorySeparatorChar + fullPath);
                foreach (TreeNode t in tn.Nodes) copyFileTool(t, targetFolder);
            } else {
                String ext = "";
                // When no dot appears anywhere in the node path, the extension is taken from Name.
                // For example, text "logo" with Name "C:\img\logo.png" gives ext ".png", so the
                // copy keeps its type.
                if (tn.FullPath.IndexOf(".") == -1)   // 拡張子がない
                    if (tn.Name.LastIndexOf(".") > 0) ext = tn.Name.Substring(tn.Name.LastIndexOf("."));

                // A Name that is a UNC path (two leading backslashes) or does not start with a
                // backslash is treated as an absolute source path; a single leading backslash
                // means a path relative to the tree file.
                if (tn.Name.StartsWith(@"\\") || !tn.Name.StartsWith("\\")) { // このツールで新しく追加されたファイル
                    if (File.Exists(tn.Name)) {
                        try {
                            String sourceFile = tn.Name;
                            if (File.Exists(sourceFile)) {
                                // Skips the copy when source and target are the same file.
                                // Otherwise any existing target is deleted first, because
                                // File.Copy without overwrite throws when the target exists.
                                if (sourceFile != targetFolder + Path.DirectorySeparatorChar + fullPath + ext) {
                                    if (File.Exists(targetFolder + Path.DirectorySeparatorChar + fullPath + ext))  // targetファイルがすでに存在する場合は削除する
                                        File.Delete(targetFolder + Path.DirectorySeparatorChar + fullPath + ext);
                                    File.Copy(sourceFile, targetFolder + Path.DirectorySeparatorChar + fullPath + ext);
                                }
                            } else MessageBox.Show("Missing file: \r\n" + sourceFile);
                            // After copying, Name becomes "\" plus the tree path plus extension,
                            // which is the relative form the next save writes and the else branch
                            // below resolves.
                            tn.Name = "\\" + tn.FullPath + ext;
                        } catch { MessageBox.Show("Fail to copy: \r\n" + tn.Name); }
                    }
                } else { // \folder1\aaa.GIF という風にパスだけのものが保存されている
                    // Resolves the relative name against the tree file's folder. For example,
                    // "D:\work\tree.nor" with Name "\FROM2\a.gif" gives "D:\work\FROM2\a.gif".
                    String sourceFile = saveFileName.Substring(0, saveFileName.LastIndexOf(Path.DirectorySeparatorChar)) + tn.Name.Replace('\\', Path.DirectorySeparatorChar);
                    if (File.Exists(sourceFile)) {
                        if (File.Exists(sourceFile)) {
                            if (sourceFile != targetFolder + Path.DirectorySeparatorChar + fullPath + ext) {
                                if (File.Exists(targetFolder + Path.DirectorySeparatorChar + fullPath + ext))  // targetファイルがすでに存在する場合は削除する
                                    File.Delete(targetFolder + Path.DirectorySeparatorChar + fullPath + ext);
                                File.Copy(sourceFile, targetFolder + Path.DirectorySeparatorChar + fullPath + ext);
                            }
                        } else MessageBox.Show("Missing file: \r\n" + sourceFile);
                        tn.Name = "\\" + tn.FullPath + ext;
                    }
                }
            }
        }

        /// <summary>
        /// Writes a header line, then one comma-separated line per top-level node: level, image
        /// index, image format, start address, text, name, width, height, and a trailing comma.
        /// Nodes with children are then passed with the same writer to saveTree.
        /// </summary>
        private void saveTree2File() {
            // Makes the tree file's folder the process's current directory; saveFileName must
            // contain a directory part for GetDirectoryName to yield a usable path.
            System.IO.Directory.SetCurrentDirectory(System.IO.Path.GetDirectoryName(saveFileName));
            // Overwrites the file as UTF-8 without a byte-order mark.
            System.IO.StreamWriter sw = new System.IO.StreamWriter(saveFileName, false, new System.Text.UTF8Encoding(false));
            sw.Write("Ver0876\r\n");
            foreach (TreeNode tn in treeView1.Nodes) {
                // Fields are not quoted, so a comma in a node's text or name would add fields to
                // the line; the add-files handler refuses file names containing a comma.
                sw.WriteLine(tn.Level.ToString() + "," +
                             tn.ImageIndex.ToString() + "," +
                             ((Folder)tn.Tag).imageFormat.ToString() + "," +
                             ((Folder)tn.Tag).startAddress.ToString() + "," +
                             tn.Text + "," +
                             tn.Name + "," +
                             ((Folder)tn.Tag).width.ToString() + "," +
                             ((Folder)tn.Tag).height.ToString() + ",");
                if (tn.GetNodeCount(false) > 0) saveTree(tn, sw);
            }
            sw.Close();
            sw.Dispose();
        }

        /// <summary>
        /// Saves in place when the tree file already exists; otherwise the save-as handler lets the
        /// user choose a file name first.
        /// </summary>
        private void saveTreeToolStripMenuItem_Click(object sender, EventArgs e) {
            if (File.Exists(saveFileName) == true)
                saveTree2File(); // treeファイルを保存する
            else
                saveToolStripMenuItem_Click(sender, e); // dialogでfilenameを決めてから保存する。
        }

        private void toolStripMenuItem2_Click(object sender, EventArgs e) {
            Close();
        }

        private void toolStripMenuItem5_Click(object sender, EventArgs e) {
            // Opens the threshold dialog modally with the current model pre-filled, and disposes
            // it after it closes.
            JaltaNex.thresholdRecommend tr = new JaltaNex.thresholdRecommend();
            tr.comboBoxModel.Text = comboBoxModel.Text;
            tr.ShowDialog(this);
            tr.Dispose();
        }

        /// <summary>
        /// Probes the newly selected port with error prompts, then refreshes the command box's
        /// context menu.
        /// </summary>
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e) {
            checkCommport(true);
            addContextMenu2txtCmd();
        }

        /// <summary>
        /// Opens or reuses previewCom for the selected port and queries the module. The result goes
        /// into the status label: a long text on success, or "Display connection fail." (24
        /// characters) on failure. When `prompt` is true, errors are also shown in message boxes.
        /// </summary>
        private void checkCommport(bool prompt) {
            // A temporary object is used only to map the combo-box text to a port name.
            CommunicationPort com = new CommunicationPort(comboBox1.Text, 38400, System.IO.Ports.Parity.None);
            string comPort = com.comPortNumber(comboBox1.Text);
            int bps; bool newPort = false;
            if (Int32.TryParse(comboBoxBPS.Text, out bps) == false) bps = 38400;
            // previewCom is reused when it is alive and already on this port; otherwise a new one
            // is made, and `newPort` records that this call owns it and must dispose it.
            if (previewCom == null || previewCom.disposed || comPort != previewCom.PortName) {
                newPort = true;
                previewCom = new CommunicationPort(comPort, bps, System.IO.Ports.Parity.None);
            }
            // Clears the firmware version and hides the readout panel before probing, so nothing
            // from an earlier connection remains if the probe fails.
            firmVersion = 0;
            timerReadout.Enabled = false;
            groupBoxReadOut.Visible = false;
            splitter4.Visible = false;
            try {
                if(!previewCom.IsOpen )previewCom.Open();
            } catch {
                toolStripStatusLabelDisplayStatus.Text = "Display connection fail.";
                if (prompt) MessageBox.Show("Fail to open comport.");
                enableConversionButtons(true);
                if (previewCom != null && !previewCom.disposed) if (newPort) previewCom.Dispose();
                return;
            }
            // If Open returned without opening, the port selection is cleared as well as reported.
            if (!previewCom.IsOpen) {
                enableConversionButtons(true);
                if (newPort) previewCom.Dispose();
                comboBox1.Text = "";
                toolStripStatusLabelDisplayStatus.Text = "Display connection fail.";
                if (newPort) previewCom.Dispose(); return;
            }

            // A 10 ms timeout is used while touch data transmission is switched off and the
            // receive buffer is flushed, so pending touch bytes do not mix into the status replies
            // below.
            previewCom.ReadTimeout = 10;

            int length;
            previewCom.Write(GT.TouchPanelDataTransmitOnOff(JaltaNex.GTModule.touchPanelDataTransmit.off, out length), 0, length);
            previewCom.flashReceivBuffer();

            // Each status reply is read with up to 2000 ms per byte; any exception in the exchange
            // lands in the catch below.
            previewCom.ReadTimeout = 2000;
            try {
                toolStripStatusLabelDisplayStatus.Text = "Display Status: B";

                // Every status query sends DisplayStatusSend with a code, skips the first three
                // reply bytes, and appends the remaining bytes to the label as characters.
                previewCom.Write(GT.DisplayStatusSend(1, out length), 0, length);
                char ch;
                ch = (char)previewCom.ReadByte();
                ch = (char)previewCom.ReadByte();
                ch = (char)previewCom.ReadByte();
                toolStripStatusLabelDisplayStatus.Text += (char)previewCom.ReadByte();
                toolStripStatusLabelDisplayStatus.Text += (char)previewCom.ReadByte();
                toolStripStatusLabelDisplayStatus.Text += (char)previewCom.ReadByte();
                toolStripStatusLabelDisplayStatus.Text += (char)previewCom.ReadByte();

                toolStripStatusLabelDisplayStatus.Text += " F";
                previewCom.Write(GT.DisplayStatusSend(2, out length), 0, length);
                previewCom.ReadByte();
                previewCom.ReadByte();
                previewCom.ReadByte();
                // The four firmware characters are packed big-endian into `firmVersion`. For
                // example, '0', '1', '2', '3' (0x30, 0x31, 0x32, 0x33) give 0x30313233.
                ch = (char)previewCom.ReadByte(); toolStripStatusLabelDisplayStatus.Text += ch;
                firmVersion |= ch;

                ch = (char)previewCom.ReadByte(); toolStripStatusLabelDisplayStatus.Text += ch;
                firmVersion = (uint)(firmVersion << 8) | ch;

                ch = (char)previewCom.ReadByte(); toolStripStatusLabelDisplayStatus.Text += ch;
                firmVersion = (uint)(firmVersion << 8) | ch;

                ch = (char)previewCom.ReadByte(); toolStripStatusLabelDisplayStatus.Text += ch;
                firmVersion = (uint)(firmVersion << 8) | ch;

                toolStripStatusLabelDisplayStatus.Text += " Type=";
                previewCom.Write(GT.DisplayStatusSend(48, out length), 0, length);
                previewCom.ReadByte();
                previewCom.ReadByte();
                previewCom.ReadByte();
                // The type reply is 15 characters, and each resolution reply below is 3
                // characters.
                for (int n = 0; n < 15; n++) toolStripStatusLabelDisplayStatus.Text += (char)previewCom.ReadByte();

                toolStripStatusLabelDisplayStatus.Text += " Resolution=";
                previewCom.Write(GT.DisplayStatusSend(64, out length), 0, length);
                previewCom.ReadByte();
                previewCom.ReadByte();
                previewCom.ReadByte();
                for (int n = 0; n < 3; n++) toolStripStatusLabelDisplayStatus.Text += (char)previewCom.ReadByte();

                toolStripStatusLabelDisplayStatus.Text += " x ";
                previewCom.Write(GT.DisplayStatusSend(65, out length), 0, length);
                previewCom.ReadByte();
                previewCom.ReadByte();
                previewCom.ReadByte();
                for (int n = 0; n < 3; n++) toolStripStatusLabelDisplayStatus.Text += (char)previewCom.ReadByte();
                toolStripStatusLabelDisplayStatus.Text += "  Connected";
            } catch {
                if (prompt) MessageBox.Show("GT module is not responding.\r\nPlease try again.");
                toolStripStatusLabelDisplayStatus.Text = "Display connection fail.";
                if (previewCom != null && !previewCom.disposed) previewCom.Dispose();
            }
            // A port opened only for this probe is closed and disposed again; a reused previewCom
            // stays as it was.
            if (newPort) { previewCom.Close(); previewCom.Dispose(); }
        }

        /// <summary>
        /// Adds the chosen files under the selected node. The node is first walked up to the
        /// nearest folder-like node (ImageIndex 1, 5 or 6) or a top-level node, so files always
        /// land inside a folder.
        /// </summary>
        private void addFilesToolStripMenuItem_Click(object sender, EventArgs e) {
            if (treeView1.SelectedNode != null) {
                TreeNode tn = treeView1.SelectedNode;
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Multiselect = true;
                if (dlg.ShowDialog() == DialogResult.OK) {   // Open in Dialog
                    // Names containing a comma are refused, since the tree file separates its
                    // fields with commas; Contains is applied to dlg.FileName.
                    if(dlg.FileName.Contains(','))
                    {

                        if(japaneseToolStripMenuItem.Checked)
                            MessageBox.Show("ファイル名にカンマを含めることはできません", "Comma detected",
                                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        else  MessageBox.Show("Comma or square brackets are not allowed in the file name", "Forbidden character detected",
                                            MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    }
                    else
                    {
                        while (tn.ImageIndex != 1 && tn.ImageIndex != 5 && tn.ImageIndex != 6 && tn.Level != 0) tn = tn.Parent;
                        addNode(tn, dlg.FileNames, false);
                    }

                } dlg.Dispose();
            } else {
                if (japaneseToolStripMenuItem.Checked) MessageBox.Show("ツリーのノードを選んでください。");
                else MessageBox.Show("Please select a tree node.");
            }
        }

        /// <summary>
        /// Resets the command box to empty text and restores its hint text.
        /// </summary>
        private void btnCmdClear_Click(object sender, EventArgs e) {
            txtCmd.Placeholder =
                "' Enter Hex codes or Right click here.\r\n";
            txtCmd.Text = "";
        }

        /// <summary>
        /// Disables the command buttons, stops the async preview and closes the command port before
        /// probing, so these do not use the link during the probe. The buttons are re-enabled at
        /// the end whatever the outcome.
        /// </summary>
        private void btnCmdSend_Click(object sender, EventArgs e) {
            enableCommandButtons(false);
            breakPreviewAsync();
            closeCommandCom();
            // A label shorter than 25 characters, such as the 24-character failure text, means no
            // connection, so the port is probed again with prompts.
            if (toolStripStatusLabelDisplayStatus.Text.Length < 25) checkCommport(true);
            // Only a successful probe leaves a label longer than 25 characters, so readout starts
            // and the command is sent only then; a length of exactly 25 takes neither branch.
            if (toolStripStatusLabelDisplayStatus.Text.Length > 25) {
                startGTReadOut();
                sendCommandCodeFromCommander();
            }
            enableCommandButtons(true);
        }
    }
}
