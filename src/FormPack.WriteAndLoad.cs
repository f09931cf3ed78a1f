/*
 * Sends clear-screen and cursor commands to a serial-connected display, streams a compiled memory
 * image to it, steps through hex command groups as a timed slideshow, reads and writes the node
 * tree as comma-separated text, and builds the form's starting state on load. The display handlers
 * share the field previewCom, creating it when it is null or disposed. Each first calls
 * breakPreviewAsync so nothing else is using the link. A status label longer than 25 characters is
 * taken as the sign of a connected display; a shorter one first triggers checkCommport(true). Tree
 * nodes carry a Folder in Tag, whose format, address and size saveTree writes and loadTree reads
 * back.
 */
using JaltaNex;
using QuaretiaUSBCOM;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

namespace GTOMP {
  internal partial class FormPack : Form {
    /// <summary>
    /// [Clear Screen]ボタン動作
    /// </summary>
    private void buttonClearScreen_Click(object sender, EventArgs e) {
      // Command buttons stay disabled for the whole exchange and are re-enabled on every exit path
      // below.
      enableCommandButtons(false);

      // autoPort is used only to turn the combo box text into a port number. The port actually
      // written to is previewCom, opened at the baud rate from comboBoxBPS, or 38400 when that
      // text is not a number.
      var autoPort = new CommunicationPort(comboBox1.Text, 38400, Parity.None);
      breakPreviewAsync();
      // If the label is still short after checkCommport, nothing is sent and the method just
      // re-enables the buttons.
      if (toolStripStatusLabelDisplayStatus.Text.Length < 25)
        checkCommport(true);
      if (toolStripStatusLabelDisplayStatus.Text.Length > 25) {
        if (previewCom == null || previewCom.disposed || previewCom.disposing)
          previewCom = new CommunicationPort(autoPort.comPortNumber(comboBox1.Text), int.TryParse(comboBoxBPS.Text, out var baudRate) ? baudRate : 38400, Parity.None);
        if (!previewCom.IsOpen) {
          // Open failures are swallowed and IsOpen is checked again right after. A port that is
          // still closed clears the port selection, marks the display as failed and disposes
          // previewCom, so the next handler creates a new one.
          try { previewCom.Open(); } catch { }
          if (!previewCom.IsOpen) {
            comboBox1.Text = "";
            MessageBox.Show("Fail to open communication port.");
            toolStripStatusLabelDisplayStatus.Text = "Display connection fail.";
            previewCom.Dispose();
            enableCommandButtons(true);
            return;
          }
        }
        // GT.ClearScreen returns the command buffer and reports through sendSize how many of its
        // bytes to send.
        previewCom.Write(GT.ClearScreen(out var sendSize), 0, sendSize);
      }
      enableCommandButtons(true);
    }

    /// <summary>
    /// カーソル移動
    /// </summary>
    private void buttonMoveCursor_Click(object sender, EventArgs e) {
      int sendSize;
      int x;
      int y;
      // X and Y are checked in turn, each first for parsing and then against the display size in
      // GT.X and GT.Y. A value equal to the limit is accepted; only a larger one is refused.
      if (!addressValidate(textBoxCursorX.Text, out x)) {
        MessageBox.Show("Invalid X location.", toolCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);/* 無効なXの位置です。*/
        enableCommandButtons(true);
        return;
      }
      if (x > GT.X) {
        MessageBox.Show("X is too large.", toolCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);/* Xが大きすぎます。*/
        enableCommandButtons(true);
        return;
      }
      if (!addressValidate(textBoxCursorY.Text, out y)) {
        MessageBox.Show("Invalid Y location.", toolCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);/* 無効なY位置です。*/
        enableCommandButtons(true);
        return;
      }
      if (y > GT.Y) {
        MessageBox.Show("Y is too large.", toolCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);/* Yが大きすぎます。*/
        enableCommandButtons(true);
        return;
      }
      // Buttons are disabled only after validation, so the early returns above leave them enabled.
      enableCommandButtons(false);
      breakPreviewAsync();
      if (toolStripStatusLabelDisplayStatus.Text.Length < 25)
        checkCommport(true);
      if (toolStripStatusLabelDisplayStatus.Text.Length > 25) {
        var autoPort = new CommunicationPort(comboBox1.Text, 38400, Parity.None);
        if (previewCom == null || previewCom.disposed || previewCom.disposing)
          previewCom = new CommunicationPort(autoPort.comPortNumber(comboBox1.Text), int.TryParse(comboBoxBPS.Text, out var baudRate) ? baudRate : 38400, Parity.None);
        if (!previewCom.IsOpen) {
          try { previewCom.Open(); } catch { }
          if (!previewCom.IsOpen) {
            comboBox1.Text = "";
            MessageBox.Show("Fail to open communication port.");
            toolStripStatusLabelDisplayStatus.Text = "Display connection fail.";
            previewCom.Dispose();
            enableCommandButtons(true);
            return;
          }
        }
        // cursorSet encodes the validated position into a command, and its first sendSize bytes
        // are sent using the same open-or-recreate logic as the clear-screen handler.
        previewCom.Write(GT.cursorSet(x, y, out sendSize), 0, sendSize);
      }
      enableCommandButtons(true);
    }

    /// <summary>
    /// Passing false suspends layout on the tool panels and disables the command-clear button for a
    /// long operation. Passing true resumes layout and enables the button again, so calls come in
    /// false/true pairs.
    /// </summary>
    private void updateToolsEnable(bool en) {
      if (en) {
        treeView1.ResumeLayout();
        groupBox2.ResumeLayout();
        panel1.ResumeLayout();
        groupBox3.ResumeLayout();
        groupBoxColorDepth.ResumeLayout();
        txtCmd.ResumeLayout();
        groupBoxAspectRatio.ResumeLayout();
        textBoxDebug.ResumeLayout();
      } else {
        treeView1.SuspendLayout();
        groupBox2.SuspendLayout();
        panel1.SuspendLayout();
        groupBox3.SuspendLayout();
        groupBoxColorDepth.SuspendLayout();
        txtCmd.SuspendLayout();
        groupBoxAspectRatio.SuspendLayout();
        textBoxDebug.SuspendLayout();
      }
      btnCmdClear.Enabled = en;
    }

    private void buttonWriteDisplay_Click(object sender, EventArgs e) {
      // Preview traffic is stopped and the command port closed before writing, so the transfer has
      // the serial link to itself.
      breakPreviewAsync();
      closeCommandCom();

      // saveFileName is captured here and restored on each exit path below. The user's tree file
      // name is therefore the same after a write, whatever compile or writing did to it.
      var tempSaveFileName = saveFileName;
      enableConversionButtons(false);
      if (!comportTest()) {
        MessageBox.Show("Please select port.", toolCaption, MessageBoxButtons.OK);/* COMポートを選択してください。*/
        enableConversionButtons(true);
        return;
      }
      Form1.treeChanged = treeChanged;
      /* 変換中 */
      toolStripStatusLabel1.Text = "Converting Data     ";
      updateToolsEnable(false);

      // compile must succeed before anything is sent; its output file, TempSaveFileName, is what
      // gets streamed to the display.
      if (!compile(true, true, false)) {
        toolStripStatusLabel1.Text = "                    ";
        MessageBox.Show("Fail to convert file to memory image.", toolCaption, MessageBoxButtons.OK,
            MessageBoxIcon.Error);/* 変換失敗。*/
        saveFileName = tempSaveFileName;
        updateToolsEnable(true);
        enableConversionButtons(true);
        return;
      }

      var written = true;
      // Choosing the QuaretiaDisplayID entry hands the transfer to a MultiWrite dialog, given
      // every port in the list, the baud rate and the temporary image file. written stays true, so
      // the finished message appears after that dialog closes.
      if (comboBox1.Text == QuaretiaDisplayID) {
        updateCommPort();

        var mw = new MultiWrite();
        mw.checkedListBox1.Items.Clear();
        foreach (var item in comboBox1.Items)
          mw.checkedListBox1.Items.Add(item.ToString());
        mw.Cursor = Cursors.Default;
        mw.bps = int.TryParse(comboBoxBPS.Text, out var baudRate) ? baudRate : 38400;
        mw.tempFileName = TempSaveFileName;
        mw.ShowDialog();
      } else {
        /* Write to Displayに変更 */
        toolStripStatusLabel1.Text = "Writing to Display     ";/* 送信中 */
        var autoPort = new CommunicationPort(comboBox1.Text, 38400, Parity.None);
        var bps = int.TryParse(comboBoxBPS.Text, out var baudRate) ? baudRate : 38400;
        var com = new CommunicationPort(autoPort.comPortNumber(comboBox1.Text), bps, Parity.None);
        try {
          com.Open();
        } catch {
          MessageBox.Show("Fail to open comport.");
          toolStripStatusLabel1.Text = "                    ";
          saveFileName = tempSaveFileName;
          updateToolsEnable(true);
          enableConversionButtons(true);
          return;
        }
        Cursor.Current = Cursors.WaitCursor;
        var fl = File.OpenRead(TempSaveFileName);
        toolStripProgressBar1.Value = 0;
        Refresh();
        // The image is sent in blocks of 102400 bytes. For a 250000-byte file the loop sends
        // 102400, then 102400, then 250000 - 204800 = 45200 bytes. A failed write stops the loop
        // and suppresses the finished message.
        var data = new byte[100 * 1024];
        for (var i = 0; i < fl.Length; i += 100 * 1024) {
          int size;
          if ((size = (int)fl.Length - i) > 100 * 1024) size = 100 * 1024;
          fl.Read(data, 0, size);
          if (!com.Write(data, 0, size)) {
            MessageBox.Show("Communication Error.", "GTOMP:Memory Tool", MessageBoxButtons.OK, MessageBoxIcon.Error);
            written = false;
            break;
          }

          // Progress is the start offset of the block just sent, as a percentage of the file size.
          // It is clamped to the bar's range and repainted only when it changes. It is skipped for
          // the first block, so the 250000-byte file shows 40 and then 81.
          if (i != 0) {
            int progv;
            if (toolStripProgressBar1.Value != (progv = (int)(i * 100 / fl.Length))) {
              if (progv < toolStripProgressBar1.Minimum) {
                progv = toolStripProgressBar1.Minimum;
              }
              if (progv > toolStripProgressBar1.Maximum) {
                progv = toolStripProgressBar1.Maximum;
              }
              toolStripProgressBar1.Value = progv;
              Refresh();
            }
          }
        }
        fl.Close();
        fl.Dispose();
        com.Close();
        com.Dispose();
        toolStripProgressBar1.Value = 0;
        updateToolsEnable(true);
      }

      // These closing steps run after both branches: tools and buttons are re-enabled and
      // saveFileName is restored.
      enableConversionButtons(true);
      updateToolsEnable(true);
      Cursor.Current = Cursors.Default;
      if (written)
        MessageBox.Show(finished);/*転送終了*/
      toolStripStatusLabel1.Text = "                            ";
      saveFileName = tempSaveFileName;
    }

    /// <summary>
    /// Turns the map, write, file-to-display and open-map buttons on or off together, so no second
    /// conversion or transfer starts while one runs.
    /// </summary>
    private void enableConversionButtons(bool enable) {
      buttonMap.Enabled = enable;

      buttonWriteDisplay.Enabled = enable;
      buttonFile2Disp.Enabled = enable;
      buttonOpenMapFile.Enabled = enable;
    }

    private void textBoxDebug_KeyDown(object sender, KeyEventArgs e) {
      // Pressing Enter in the debug box sends its command codes without needing a button.
      if (e.KeyCode == Keys.Return) {
        sendCommandCodeFromMap();
      }
    }

    private void createTestPatternToolStripMenuItem_Click(object sender, EventArgs e) {
      // One 256 by 256 bitmap is reused for four patterns, each saved to the desktop as a BMP
      // file. i is the x position and j the y position, so in testRG red rises left to right and
      // green rises top to bottom.
      var bmp = new Bitmap(256, 256);
      for (var i = 0; i < 256; i++)
        for (var j = 0; j < 256; j++)
          bmp.SetPixel(i, j, Color.FromArgb(255, i, j, 0));
      bmp.Save(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + Path.DirectorySeparatorChar + "testRG.bmp", ImageFormat.Bmp);
      for (var i = 0; i < 256; i++)
        for (var j = 0; j < 256; j++)
          bmp.SetPixel(i, j, Color.FromArgb(255, 0, i, j));
      bmp.Save(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + Path.DirectorySeparatorChar + "testGB.bmp", ImageFormat.Bmp);
      for (var i = 0; i < 256; i++)
        for (var j = 0; j < 256; j++)
          bmp.SetPixel(i, j, Color.FromArgb(255, i, 0, j));
      bmp.Save(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + Path.DirectorySeparatorChar + "testRB.bmp", ImageFormat.Bmp);

      // The last pattern mixes all three channels: red is twice the smaller coordinate capped at
      // 255, green is 2j - 256 and blue is 2i - 256, each floored at 0. At i = 200, j = 100 this
      // gives red 200, green 0 and blue 144.
      for (var i = 0; i < 256; i++)
        for (var j = 0; j < 256; j++)
          bmp.SetPixel(i, j, Color.FromArgb(255, Math.Min(255, Math.Min(i, j) * 2), Math.Max(0, j * 2 - 256), Math.Max(i * 2 - 256, 0)));
      bmp.Save(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + Path.DirectorySeparatorChar + "testRGB.bmp", ImageFormat.Bmp);
      bmp.Dispose();
      // The confirmation follows the language menu: English when that item is checked, Japanese
      // otherwise.
      if (englishToolStripMenuItem.Checked)
        MessageBox.Show("Sample image files are ready for you on your desktop.", toolCaption, MessageBoxButtons.OK);/*デスクトップにテスト画像を保存しました。*/
      else
        MessageBox.Show("サンプル画像をデスクトップに作成しました。", toolCaption, MessageBoxButtons.OK);
    }

    private void formshow_FormClosed(object sender, EventArgs e) {
      // Closing the slideshow window stops the timer, which ends the slideshow.
      timerSlidshow.Enabled = false;
    }

    private void slidshowByMapToolStripMenuItem_Click(object sender, EventArgs e) {
      // Before the slideshow starts, the display cursor is set to 0,0 over previewCom, which is
      // opened or recreated as in the other display handlers.
      breakPreviewAsync();
      if (!comportTest()) {
        MessageBox.Show("Please select port.", toolCaption, MessageBoxButtons.OK);/*COMポートを選択してください。*/
        return;
      }
      enableCommandButtons(false);
      if (toolStripStatusLabelDisplayStatus.Text.Length < 25)
        checkCommport(true);
      if (toolStripStatusLabelDisplayStatus.Text.Length > 25) {
        if (previewCom == null || previewCom.disposed || previewCom.disposing) {
          var autoPort = new CommunicationPort(comboBox1.Text, 38400, Parity.None);
          previewCom = new CommunicationPort(autoPort.comPortNumber(comboBox1.Text),
              int.TryParse(comboBoxBPS.Text, out var baudRate) ? baudRate : 38400, Parity.None);
        }
        if (!previewCom.IsOpen) {
          try { previewCom.Open(); } catch { }
          if (!previewCom.IsOpen) {
            comboBox1.Text = "";
            MessageBox.Show("Fail to open communication port.");
            toolStripStatusLabelDisplayStatus.Text = "Display connection fail.";
            previewCom.Dispose();
            enableCommandButtons(true);
            return;
          }
        }
        previewCom.Write(GT.cursorSet(0, 0, out var sendSize), 0, sendSize);
      }
      enableCommandButtons(true);
      // While the modal slideshow window is shown, the timer fires every 1500 ms; the window's
      // button text follows the language menu.
      timerSlidshow.Interval = 1500;
      timerSlidshow.Enabled = true;
      if (japaneseToolStripMenuItem.Checked)
        formshow.button1.Text = "終了";
      else
        formshow.button1.Text = "Abort";
      formshow.ShowDialog();
    }

    /// <summary>
    /// Each tick sends one bracketed group of hex bytes from textBoxDebug, starting at
    /// slideshowPointer, over a port opened just for that group and closed afterwards. Nothing is
    /// sent unless a port is chosen and the display status label is longer than 25 characters.
    /// </summary>
    private void timerSlidshow_Tick(object sender, EventArgs e) {
      string texts;
      int charP;
      var bint = new byte[1] { 0 };
      if (comboBox1.Text != "" && toolStripStatusLabelDisplayStatus.Text.Length > 25) {
        if (textBoxDebug.Text != "") {
          try {
            // A pointer past the end of the text makes Substring throw, and finding no further '['
            // means the last group was sent. Both cases reset the pointer to 0, so the next tick
            // starts over from the first group.
            texts = textBoxDebug.Text.Substring(slideshowPointer);
          } catch {
            slideshowPointer = 0;
            return;
          }
          if ((charP = texts.IndexOf("[")) < 0) {
            slideshowPointer = 0;
            return;
          }
          var autoPort = new CommunicationPort(comboBox1.Text, 38400, Parity.None);
          var com = new CommunicationPort(autoPort.comPortNumber(comboBox1.Text), int.TryParse(comboBoxBPS.Text, out var baudRate) ? baudRate : 38400, Parity.None);
          com.Open();
          // Inside the brackets each byte is read as two hex digits, and the next pair is expected
          // four characters further on. Reading stops at ']', at the end of the text, or at the
          // first pair that is not valid hex.
          charP++;
          while (charP < texts.Length && texts.Substring(charP, 1) != "]") {
            try {
              bint[0] = (byte)int.Parse(texts.Substring(charP, 2), NumberStyles.HexNumber);
              com.Write(bint, 0, 1);
              charP += 4;
            } catch {
              break;
            }
          }
          com.Close();
          com.Dispose();
          // charP is counted from slideshowPointer, so adding it moves the pointer to where
          // reading stopped, and the next tick searches onward from there.
          slideshowPointer += charP;
        }
      }
    }

    private void radioButton16b_CheckedChanged(object sender, EventArgs e) {
      // updating is true while the form sets these controls itself; the handler then leaves the
      // selected folder alone.
      if (updating) return;

      // 16-bit color always allows dithering. The selected node's Folder gets Color16, with the
      // Dither flag added when that box is checked.
      checkBoxDither.Enabled = true;
      if (radioButton16b.Checked) {
        if (treeView1.SelectedNode != null)
          ((Folder)treeView1.SelectedNode.Tag).imageFormat = GTModule.imageFormat.Color16 | (checkBoxDither.Checked ? GTModule.imageFormat.Dither : GTModule.imageFormat.None);
      }
    }

    private void radioButton16bf_CheckedChanged(object sender, EventArgs e) {
      if (updating) return;

      // Dithering and the orientation panel are enabled only while this option is checked.
      // Color16HS is stored with the Dither flag, as for plain 16-bit color.
      checkBoxDither.Enabled = radioButton16bf.Checked;
      panelOrientation.Enabled = radioButton16bf.Checked;
      if (radioButton16bf.Checked) {
        if (treeView1.SelectedNode != null)
          ((Folder)treeView1.SelectedNode.Tag).imageFormat = GTModule.imageFormat.Color16HS | (checkBoxDither.Checked ? GTModule.imageFormat.Dither : GTModule.imageFormat.None);
      }
    }

    private void newToolStripMenuItem_Click(object sender, EventArgs e) {
      // The tree is replaced only after the user confirms with OK.
      if (MessageBox.Show("Renewing your tree. Are you sure?", toolCaption, MessageBoxButtons.OKCancel) == DialogResult.OK)
        newTree();
    }

    /// <summary>
    /// Rebuilds treeView1 from a comma-separated file. A line starting with Ver sets the version.
    /// Every other line holds level, image index, image format, a start address unless the version
    /// is 0000, text, name, and width and height when the version number is 876 or more. Each field
    /// is read up to the next comma, so every field, the last included, must be followed by one.
    /// </summary>
    private void loadTree(string fileName) {
      string lineData;
      Folder myFolder;
      int oldLevel = 0;
      int level, index;
      string text;
      TreeNode node = null, parentNode = null;
      var version = "0000";
      int vernum = 0;
      TreeNode existingDesignFolder = null;
      // The current Design_Folder under tnFROM2 is cloned before the tree is cleared and is put
      // back after loading. Find(...)[0] throws if there is no tnFROM2 node, so the tree must
      // already have one.
      foreach (TreeNode item in treeView1.Nodes.Find("tnFROM2", true)[0].Nodes) {
        if (item.Text == "Design_Folder") {
          existingDesignFolder = (TreeNode)item.Clone();
          break;
        }
      }
      treeView1.Nodes.Clear();
      treeChanged = true;

      var isMacroEmbedded = false;

      var sr = new StreamReader(fileName, Encoding.UTF8, false);
      while (!sr.EndOfStream) {
        lineData = sr.ReadLine();
        // Substring(0, 3) throws on a line shorter than three characters. A version that is not a
        // number counts as 0, and the size fields are then not read.
        if (lineData.Substring(0, 3) == "Ver") {
          version = lineData.Substring(3, 4);
          if (!int.TryParse(version, out vernum))
            vernum = 0;
        } else {
          level = int.Parse(lineData.Substring(0, lineData.IndexOf(",")));
          lineData = lineData.Substring(lineData.IndexOf(",") + 1);
          index = int.Parse(lineData.Substring(0, lineData.IndexOf(",")));
          lineData = lineData.Substring(lineData.IndexOf(",") + 1);
          if (version == "0000") {
            // GT.getImageFormat turns the saved format text back into a format value.
            myFolder = new Folder(GT.getImageFormat(lineData.Substring(0, lineData.IndexOf(","))));
            lineData = lineData.Substring(lineData.IndexOf(",") + 1);
          } else {
            myFolder = new Folder(GT.getImageFormat(lineData.Substring(0, lineData.IndexOf(","))));
            lineData = lineData.Substring(lineData.IndexOf(",") + 1);
            myFolder.startAddress = int.Parse(lineData.Substring(0, lineData.IndexOf(",")));
            lineData = lineData.Substring(lineData.IndexOf(",") + 1);
          }
          text = lineData.Substring(0, lineData.IndexOf(","));
          lineData = lineData.Substring(lineData.IndexOf(",") + 1);
          var name = lineData.Substring(0, lineData.IndexOf(","));
          if (vernum >= 876) {
            //876以降は、サイズチェックやらの情報が含まれる
            lineData = lineData.Substring(lineData.IndexOf(",") + 1);
            myFolder.width = int.Parse(lineData.Substring(0, lineData.IndexOf(",")));
            lineData = lineData.Substring(lineData.IndexOf(",") + 1);
            myFolder.height = int.Parse(lineData.Substring(0, lineData.IndexOf(",")));
          }
          // Image index 6 marks the macro node; finding one means no default MACRO node is added
          // after reading.
          node = new TreeNode(text) { ImageIndex = index };
          if (index == 6)
            isMacroEmbedded = true;

          node.Tag = myFolder;
          node.Name = name;
          // parentNode holds the last node added. An equal level adds a sibling under that node's
          // parent, or at the root for level 0. A deeper level adds a child of the last node. A
          // shallower non-zero level first climbs oldLevel - level + 1 parents; going from a level
          // 3 node to a level 1 line climbs three times, to the level 0 ancestor.
          if (oldLevel == level) {
            if (level == 0) {
              treeView1.Nodes.Add(node);
              parentNode = node;
            } else {
              parentNode = parentNode.Parent;
              parentNode.Nodes.Add(node);
            }
          } else if (oldLevel < level)
            parentNode.Nodes.Add(node);
          else if (level != 0) {
            for (var inNumber = level - 1; inNumber < oldLevel; inNumber++)
              parentNode = parentNode.Parent;
            parentNode.Nodes.Add(node);
          } else
            treeView1.Nodes.Add(node);

          // The new node becomes the reference point for the next line's level.
          parentNode = node;
          oldLevel = level;
        }
      }
      sr.Close();
      sr.Dispose();
      // Files without a macro line still get a MACRO root node with native format and image index
      // 6.
      if (!isMacroEmbedded) {
        var otnMc = new TreeNode("tnMACRO") { Name = "tnMACRO", Text = "MACRO", Tag = new Folder(GTModule.imageFormat.NativeFormat) };
        treeView1.Nodes.Add(otnMc);
        otnMc.ImageIndex = 6;
      }

      //Address入力ボックスの初期化
      var tni = treeView1.Nodes.Find("tnImageRAM", false)[0];
      // The four memory-area start addresses come from root nodes found without searching
      // children, and are shown in hex with an h suffix, so 4096 becomes 1000h. Each of
      // tnImageRAM, tnFROM2, tnGPRAM and tnGPFROM must be a root node of the loaded file, or
      // Find(...)[0] throws.
      textBoxAddressImageRam.Text = ((Folder)tni.Tag).startAddress.ToString("X") + "h";
      tni = treeView1.Nodes.Find("tnFROM2", false)[0];
      textBoxAddressFROM2.Text = ((Folder)tni.Tag).startAddress.ToString("X") + "h";
      tni = treeView1.Nodes.Find("tnGPRAM", false)[0];
      textBoxAddressGPRAM.Text = ((Folder)tni.Tag).startAddress.ToString("X") + "h";
      tni = treeView1.Nodes.Find("tnGPFROM", false)[0];
      textBoxAddressGPROM.Text = ((Folder)tni.Tag).startAddress.ToString("X") + "h";

      //Design_Folderは、もうツリーとして記録することをやめているので。
      //ではなぜ記録を残すのか?それは、ツリーを読み出したとき、Design_Folder\に登録されたファイルがない場合は、
      //フォルダごと消えてしまうから。ダミーとしてファイルを残しておくことで、保護する。
      foreach (TreeNode item in treeView1.Nodes.Find("tnFROM2", false)[0].Nodes) {
        // Each of these three loops removes the first Design_Folder child of tnFROM2 and stops, so
        // up to three loaded copies are taken out before the saved clone goes back in.
        if (item.Text == "Design_Folder") {
          item.Remove();
          break;
        }
      }

      foreach (TreeNode item in treeView1.Nodes.Find("tnFROM2", false)[0].Nodes) {
        if (item.Text == "Design_Folder") {
          item.Remove();
          break;
        }
      }

      foreach (TreeNode item in treeView1.Nodes.Find("tnFROM2", false)[0].Nodes) {
        if (item.Text == "Design_Folder") {
          item.Remove();
          break;
        }
      }

      // The Design_Folder taken from the tree before loading goes back as the first child of
      // tnFROM2. If there was none beforehand, the folder is left out.
      if (existingDesignFolder != null)
        treeView1.Nodes.Find("tnFROM2", false)[0].Nodes.Insert(0, existingDesignFolder);
    }

    private void openToolStripMenuItem_Click(object sender, EventArgs e) {
      // After a file is chosen, the working directory moves to its folder, so relative paths used
      // afterwards resolve there; the tree is then loaded from that file.
      var ofd = new OpenFileDialog { Filter = "GT Packer file(*.nor)|*.nor|All file(*.*)|*.*" };
      if (ofd.ShowDialog() == DialogResult.OK) {
        saveFileName = ofd.FileName;
        Directory.SetCurrentDirectory(Path.GetDirectoryName(saveFileName));
        loadTree(ofd.FileName);
      }
    }

    /// <summary>
    /// Writes one line per node in depth-first order, parents before their children, in the field
    /// order loadTree reads for version 876 or more: level, image index, format, start address,
    /// text, name, width and height, each ending with a comma. For folder nodes (image index 1),
    /// the text is written in the name field too.
    /// </summary>
    private void saveTree(TreeNode treenode, StreamWriter sw) {
      foreach (TreeNode tn in treenode.Nodes) {
        if (tn.ImageIndex == 1)
          sw.WriteLine(tn.Level + "," + tn.ImageIndex + "," + ((Folder)tn.Tag).imageFormat + "," + ((Folder)tn.Tag).startAddress + "," + tn.Text
              + "," + tn.Text + "," + ((Folder)tn.Tag).width + "," + ((Folder)tn.Tag).height + ",");
        else
          sw.WriteLine(tn.Level + "," + tn.ImageIndex + "," + ((Folder)tn.Tag).imageFormat + "," + ((Folder)tn.Tag).startAddress + "," + tn.Text
              + "," + tn.Name + "," + ((Folder)tn.Tag).width + "," + ((Folder)tn.Tag).height + ",");

        if (tn.GetNodeCount(false) > 0) {
          saveTree(tn, sw);
        }
      }
    }

    private void saveToolStripMenuItem_Click(object sender, EventArgs e) {
      var sfd = new SaveFileDialog();
      // The dialog starts with the current file name when that file exists, and with a *.nor
      // pattern otherwise. It opens in the folder part of saveFileName; a name without a separator
      // gives an empty folder.
      if (File.Exists(saveFileName))
        sfd.FileName = saveFileName.Substring(saveFileName.LastIndexOf(Path.DirectorySeparatorChar) + 1);
      else
        sfd.FileName = "*.nor";
      sfd.InitialDirectory = saveFileName.Substring(0, saveFileName.LastIndexOf(Path.DirectorySeparatorChar) + 1);
      sfd.Filter = "GT Packer file(*.nor)|*.nor|All file(*.*)|*.*";
      sfd.FilterIndex = 1;
      if (sfd.ShowDialog() == DialogResult.OK) {
        saveFileName = sfd.FileName;
        // saveTree2File writes to the newly chosen saveFileName.
        saveTree2File();
      }
      sfd.Dispose();
    }

    private void Form1_Load(object sender, EventArgs e) {

      // updating stays true until the end of loading, so control changes made here do not alter
      // folder formats.
      treeView1.ResumeLayout();
      isPicBoxPreviewUpToDate = false;
      updating = true;
      memoryImage = new byte[10];


      // The 256-entry CRC table is allocated here and marked as not yet filled.
      crc_tab16 = new ushort[256];
      crc_tab16_init = false;

      txtCmd.Placeholder = "' Enter Hex codes or Right click here.\r\n";
      txtCmd.Text = "";

      #region 設定ファイル読み込み

      var assemblyfolder = Assembly.GetExecutingAssembly().Location;
      // config.txt, tree.nor and tree.bin are looked up in the folder of the running assembly, and
      // tree.nor there is the default saveFileName.
      assemblyfolder = assemblyfolder.Substring(0, assemblyfolder.LastIndexOf(Path.DirectorySeparatorChar) + 1); //アセンブリファイルのあるフォルダ名
      saveFileName = assemblyfolder + "tree.nor";
      var configPath = assemblyfolder + "config.txt";
      var cmd = "";

      if (File.Exists(configPath)) {
        var sr = new StreamReader(configPath);
        while (!sr.EndOfStream) {
          var aLine = sr.ReadLine();
          try {
            // The first ten characters, trimmed and lower-cased, form the key, and the rest of the
            // line is the value, so keys are padded to ten characters, as in 'japanese= true'.
            // Lines shorter than ten characters make Substring throw and are skipped by the catch.
            // Unknown keys match no case.
            switch (aLine.Substring(0, 10).Trim().ToLower()) {
            case "japanese=":
              if (aLine.Substring(10).Trim().ToLower() == "true") {
                japaneseToolStripMenuItem.Checked = true;
                englishToolStripMenuItem.Checked = false;
              } else {
                japaneseToolStripMenuItem.Checked = false;
                englishToolStripMenuItem.Checked = true;
              }
              break;

            // workdir is used only when it names an existing file, and then replaces the default
            // saveFileName.
            case "workdir=":
              if (File.Exists(aLine.Substring(10)))
                saveFileName = aLine.Substring(10);
              break;

            // Each command line is appended with a newline, and the collected text fills txtCmd.
            case "command=":
              cmd += aLine.Substring(10) + Environment.NewLine;
              break;
            }
          } catch {// Ignored.
          }
        }
        sr.Close();
        sr.Dispose();
      }

      txtCmd.Text = cmd;

      // tree.bin, when present, replaces the current tree through loadTree, which needs a tnFROM2
      // node to exist already.
      var confStr = "tree.bin";

      //現在の工具内部ツリー「設定ファイル」のフルパスを得る
      configPath = assemblyfolder + confStr;
      //現在の工具内部ツリー「設定ファイル」があれば、それを読む
      if (File.Exists(configPath))
        loadTree(configPath);

      #endregion

      //Quaretia Display指定のためにコンテキストメニューを設定
      addContextMenu2txtCmd();
      //メニューとかを言語対策しよう
      if (japaneseToolStripMenuItem.Checked)
        chengeLang_JPN();
      else
        changeLang_ENG();

      #region 独立アドレスのTreeNodeに、一つのフォルダから必要な情報を追加する
      // A new Design_Folder replaces any existing one under tnFROM2 and is filled from
      // Form1.imageTable. Entry 0 there is the start address, and each later entry is one package
      // item. Nothing is added unless there are at least two entries.
      var FROM2 = treeView1.Nodes.Find("tnFROM2", true)[0];
      if (FROM2 != null) {
        foreach (TreeNode item in FROM2.Nodes) {
          if (item.Text == "Design_Folder") {
            item.Remove();
            break;
          }
        }
        var dsh = new TreeNode();
        dsh.Text = "Design_Folder";
        dsh.ImageIndex = 1;/*Folder*/
        var fldr = new Folder();
        fldr.height = 0;
        fldr.width = 0;
        fldr.imageFormat = GTModule.imageFormat.NativeFormat;
        dsh.Tag = fldr;
        var count = Form1.imageTable.Count;

        if (count > 1) {
          var designFolder = dsh;
          fldr.startAddress = (int)Form1.imageTable[0];
          for (var i = 1; i < count; i++) {
            var itemp = (Form1.imagePackageTableItem)Form1.imageTable[i];

            // A subfolder is opened whenever the screen name changes, except for names ending in
            // .txt. Items with screen names A, A, B go into folder A twice and then into a new
            // folder B. Until the first subfolder exists, designFolder is Design_Folder itself.
            if (designFolder == dsh || designFolder.Text != itemp.screenName) {
              if (!itemp.screenName.ToLower().EndsWith(".txt")) {
                //スクリーン名が変わったので、新規にフォルダ作る
                var ntn = new TreeNode();
                ntn.Text = itemp.screenName;
                ntn.ImageIndex = 1;
                fldr = new Folder();
                fldr.height = 0;
                fldr.width = 0;
                fldr.imageFormat = (GTModule.imageFormat)(byte)itemp.fmt;
                ntn.Tag = fldr;
                dsh.Nodes.Add(ntn);
                designFolder = ntn;
              }
            }
            var filename = itemp.savedFileName;//MCFの場合の保存された場所と、元の名前は違うのでtempに突っ込んでおく
            if (File.Exists(filename)) {
              // Text files are added through addNode directly under Design_Folder, not under a
              // screen subfolder.
              if (filename.ToUpper().EndsWith(".TXT")) {
                addNode(dsh, new[] { filename }, true);
              } else {
                try {
                  // Loading the image only checks that it can be read. A file that fails is left
                  // out of the tree without any message.
                  var image = Image.FromFile(filename);
                  Image.GetPixelFormatSize(image.PixelFormat);
                  image.Dispose();

                  var ttn = new TreeNode(filename);
                  ttn.Name = itemp.savedFileName;
                  // The node text is the item name, followed by ':' and the stored file name when
                  // the two differ.
                  if (itemp.name == Path.GetFileName(filename))
                    ttn.Text = itemp.name;//csv変更
                  else
                    ttn.Text = itemp.name + ":" + Path.GetFileName(filename);
                  var fl = new Folder();
                  fl.width = itemp.X;
                  fl.height = itemp.Y;
                  fl.imageFormat = (GTModule.imageFormat)itemp.fmt;
                  ttn.Tag = fl;
                  ttn.ImageIndex = 2;//image
                  designFolder.Nodes.Add(ttn);
                } catch {
                }
              }
            } else {
              // A missing file still gets a node with its size, but the item's format is not set
              // on its Folder.
              var ttn = new TreeNode(filename);
              ttn.Name = itemp.savedFileName;
              if (itemp.name == Path.GetFileName(filename))
                ttn.Text = itemp.name;//csv変更
              else
                ttn.Text = itemp.name + ":" + Path.GetFileName(filename);
              var fl = new Folder();
              fl.width = itemp.X;
              fl.height = itemp.Y;
              ttn.Tag = fl;
              ttn.ImageIndex = 2;//image
              designFolder.Nodes.Add(ttn);
            }
          }
        }

        FROM2.Nodes.Insert(0, dsh);
      }
      #endregion
      pictureBoxPreview.Visible = false;
      textBoxPreview.Visible = false;
      textBoxImageInfo.Text = "";

      // treeChanged is taken from Form1's shared flag, which buttonWriteDisplay_Click sets before
      // compiling.
      treeChanged = Form1.treeChanged;

      // Format controls and dithering start disabled. updating is cleared only after
      // treeViewUpdate, so that update does not reach folder formats.
      imageFormatEnable(false);
      checkBoxDither.Enabled = false;
      treeViewUpdate();
      updating = false;

      if (japaneseToolStripMenuItem.Checked)
        LNG.Language = "Japanese";
      else
        LNG.Language = "English";
      // The language and the FROM2 address text at the end of loading are kept in StartLanguage
      // and from2StartAddress.
      StartLanguage = LNG.Language;
      from2StartAddress = textBoxAddressFROM2.Text;

    }
  }
}
