/*
 * Compiles the selected memory regions of the project tree into one binary package and a text map,
 * and when the target differs from temp.bin, copies both to the chosen destination. It checks the
 * pitch boxes, picks the target name, recreates temp.bin in the current directory and clears Map.
 * It then handles Image RAM, FROM2, GP RAM, GP FROM and macro files in that order, each appending
 * its blocks to temp.bin. The four memory regions share memoryImage, usedMemList, rootMemory and
 * memoryAddress, which are reset before the packSizeSum0827 call that precedes reading them.
 * Afterwards Map is saved as temp.txt.
 */
using System;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.IO.Compression;
using JaltaNex;
namespace GTOMP
{
    /// <summary>
    /// WindowsアプリケーションのForm
    /// </summary>
    partial class FormPack : System.Windows.Forms.Form
    {

        /// <summary>
        /// Returns true when packing finishes, and false when the pitch check, the save dialog, a
        /// file deletion, the memory selection or address validation stops it. save2tempFile skips
        /// the dialog and leaves the result in temp.bin. showSummary enables the summary pop-up and
        /// some file messages. forceFROM2 packs FROM2 even when its box is unchecked, provided the
        /// selection check below passes.
        /// </summary>
        private bool compile(bool save2tempFile, bool showSummary, bool forceFROM2)
        {
            TreeNode treeDataNode;
            // startAddress is reused: first as a region's start offset, then as each range's
            // start, and later as a parse target and loop counter while reading macro files.
            int startAddress, size, outSize;
            // sumMsg collects the pop-up summary text across all regions; fileName holds the
            // current macro file path and, at the end, the path of the copied map.
            String sumMsg = "", fileName = "";
            // memRange takes packSizeSum0827's return, which each region compares against its
            // capacity before writing anything.
            long memRange;
            // pitch only receives the parsed values for the two checks below.
            float pitch;
            // Set to true to dump each region's memoryImage as hex into textBoxDebug; a successful
            // run later replaces that text with the map.
            bool debug = false;
            // test memory array if "debug" enable.
            String msg;

            // Both pitch fields must parse as float under the current culture before any file is
            // touched; a failure returns false.
            if (!float.TryParse(textBoxPitchX.Text, out pitch))
            {
                MessageBox.Show("Display setting, X pitch ERROR!","GTPacker",MessageBoxButtons.OK,MessageBoxIcon.Error);
                return false;
            }
            if (!float.TryParse(textBoxPitchY.Text, out pitch))
            {
                MessageBox.Show("Display setting, Y pitch ERROR!", "GTPacker", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // packFileName is fixed here, before any dialog runs, so the working files stay at
            // temp.bin (and later temp.txt) in the directory that was current when the call
            // started.
            String packFileName = System.IO.Directory.GetCurrentDirectory() + System.IO.Path.DirectorySeparatorChar + "temp.bin";
            System.IO.FileStream packStream;
            // In temp mode the target equals packFileName, which later makes the final copy step
            // skip itself.
            if (save2tempFile)
            {
                //packiing to temporary file.
                TempSaveFileName = System.IO.Directory.GetCurrentDirectory() + System.IO.Path.DirectorySeparatorChar + "temp.bin";
            }
            else
            {
                // ext follows the Bin/Hex radio buttons and is forced onto whatever name the user
                // picks.
                System.Windows.Forms.SaveFileDialog saveDialog = new SaveFileDialog();
                String ext;
                if(radioButtonBin.Checked){
                    ext="bin";
                }else{
                    ext="hex";
                }
                // A newly created dialog has an empty FileName, so the name offered becomes
                // "*.bin" or "*.hex" through the empty-name branch below.
                TempSaveFileName = saveDialog.FileName;
                if (TempSaveFileName.LastIndexOf(".") >= 0)
                {
                    TempSaveFileName = TempSaveFileName.Substring(0, packFileName.LastIndexOf(".") + 1) + ext;
                }
                else
                {
                    if (TempSaveFileName.Length == 0)
                    {
                        TempSaveFileName = "*."+ext;
                    }
                    else
                    {
                        TempSaveFileName = TempSaveFileName + "." + ext;
                    }
                }

                // OverwritePrompt asks before replacing an existing file; with RestoreDirectory
                // false the dialog may leave the browsed folder as the current directory, which
                // does not move packFileName.
                saveDialog.FileName = TempSaveFileName;
                saveDialog.RestoreDirectory = false;
                saveDialog.OverwritePrompt = true;
                // Cancelling re-enables buttonMap and returns false before temp.bin is touched.
                if (saveDialog.ShowDialog() != DialogResult.OK)
                {
                    //Save operation aborted, Retry again!
                    buttonMap.Enabled = true;
                    return false;
                }
                // The chosen name gets ext in place of its last extension, e.g. "pack.dat" becomes
                // "pack.bin" and "pack" becomes "pack.bin" when Bin is selected.
                TempSaveFileName = saveDialog.FileName;
                if (TempSaveFileName.LastIndexOf(".") >= 0)
                {
                    TempSaveFileName = TempSaveFileName.Substring(0, TempSaveFileName.LastIndexOf(".") + 1) + ext;
                }
                else
                {
                        TempSaveFileName = TempSaveFileName + "." + ext;
                }
            }

            // Pack to temp file
            if (System.IO.File.Exists(packFileName))
            {
                // temp.bin is deleted and recreated empty so every later block goes into a fresh
                // file; if the old file cannot be deleted the call stops with false before the
                // wait cursor is set.
                try
                {
                    System.IO.File.Delete(packFileName);
                }
                catch
                {
                    MessageBox.Show("Fail to access file(ERR1443):" + packFileName, toolCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            // Create followed by Dispose leaves a zero-length file; each region reopens it in
            // Append mode to add its blocks.
            packStream = System.IO.File.Create(packFileName);
            packStream.Dispose();
            // Map is cleared so the map text describes only this run.
            Map.Clear();
            // compile. open temp file and append stream.
            Cursor.Current = Cursors.WaitCursor;

            // count number of Node
            numberOfNodes = 1;
            // GetNodeCount(true) counts all descendants but not the root itself, so two roots with
            // 3 and 4 descendants give numberOfNodes 8, counting the starting 1.
            foreach (TreeNode n in treeView1.Nodes)
            {
                numberOfNodes += n.GetNodeCount(true);
            }
            // Node Count null clear.
            countNode = 0;
            // Progress bar null clear.
            toolStripProgressBar1.Value = 0;
            // Refresh repaints the zeroed progress bar before the packing work runs on the UI
            // thread.
            this.Refresh();

            // The | operators evaluate every box; at least one memory checkbox must be ticked,
            // otherwise the final else shows an error and returns false. forceFROM2 is not part of
            // this test.
            if (checkBoxImageRam.Checked | checkBoxFROM2.Checked | checkBoxGPRAM.Checked | checkBoxGPROM.Checked| checkBoxMacroMem.Checked)
            {
                // AddressesValid must accept the start addresses before any region is packed; a
                // rejection shows "Invalid start address." and returns false, leaving temp.bin
                // empty.
                if (AddressesValid())
                {
                    if (checkBoxImageRam.Checked)
                    {
                        // rootMemory, a cleared usedMemList and a fresh zero-filled memoryImage
                        // sized to GT.Capacity_ImageRam must be in place before packSizeSum0827,
                        // because the blocks written below are read from memoryImage at the ranges
                        // listed in usedMemList.
                        rootMemory = GTModule.memoryType.ImageRam;
                        usedMemList.Clear();
                        memoryImage = new byte[GT.Capacity_ImageRam];
                        // Find with searchAllChildren false looks only among the root nodes, and
                        // [0] takes the first node with that key.
                        treeDataNode = treeView1.Nodes.Find("tnImageRAM", false)[0];
                        // A negative start address in the folder's tag is treated as 0.
                        if (((Folder)treeDataNode.Tag).startAddress >= 0)
                        {
                            startAddress = ((Folder)treeDataNode.Tag).startAddress;
                        }
                        else
                        {
                            startAddress = 0;
                        }
                        memoryAddress = startAddress;

                        Map.Append("//ImageRAM\r\n");
                        // packSizeSum0827 is given the region's root node and start address; its
                        // return is the value checked against the capacity below.
                        memRange = packSizeSum0827(treeDataNode, 0, startAddress);
                        sumMsg = sumMsg + "Data Area (Image RAM) : \r\n";
                        // An overlap reported by checkUsedMemList only adds a warning, in Japanese
                        // or English according to the menu choice, to both sumMsg and Map; packing
                        // still continues.
                        if (!checkUsedMemList(ref usedMemList))
                        {
                            if (japaneseToolStripMenuItem.Checked)
                            {
                                sumMsg = sumMsg + "** WARNING!!**  データの重複が検出されました。 画像サイズ、解像度、メモリアドレスを確認してください。\r\n";
                                Map.Append("** WARNING!!**  データの重複が検出されました。 画像サイズ、解像度、メモリアドレスを確認してください。\r\n");
                            }
                            else
                            {
                                sumMsg = sumMsg + "** WARNING!!**  Data overlap is detected. Please check image sizes, resolutions, and memory addresses.\r\n";
                                Map.Append("** WARNING!!**  Data overlap is detected. Please check image sizes, resolutions, and memory addresses.\r\n");
                            }
                        }
                        // When memRange reaches the capacity, nothing of this region is written;
                        // only a marker line goes into Map.
                        if (memRange >= GT.Capacity_ImageRam)
                        {
                            Map.Append("--------    Memory out of range    --------\r\n");
                        }
                        else
                        {
                            // usedMemList holds pairs of inclusive start and end addresses, so n
                            // steps by 2 and each size is end - start + 1; for example, 0x100 to
                            // 0x1FF is 256 bytes.
                            if (usedMemList.Count > 0)
                            {
                                for (int n = 0; n < usedMemList.Count; n+=2)
                                {
                                    // Map pads the byte count through toString(..., "D10"), while
                                    // sumMsg uses plain ToString.
                                    Map.Append("//  from " + ((int)usedMemList[n+0]).ToString("X") + "h to " + ((int)usedMemList[n + 1]).ToString("X") + "h    " + toString((int)usedMemList[n + 1] - (int)usedMemList[n + 0] + 1, "D10") + "bytes\r\n");
                                    sumMsg = sumMsg + "  from " + ((int)usedMemList[n + 0]).ToString("X") + "h to " + ((int)usedMemList[n + 1]).ToString("X") + "h    " + ((int)usedMemList[n + 1] - (int)usedMemList[n + 0] + 1).ToString() + "bytes\r\n";
                                }
                                {
                                    // Each range is written as the bytes returned by
                                    // GT.RAMBitImageDefinitionHeader, of which outSize are used,
                                    // followed by the range's bytes copied from memoryImage at the
                                    // same offset.
                                    packStream = System.IO.File.Open(packFileName, System.IO.FileMode.Append);
                                    for (int n = 0; n < usedMemList.Count; n += 2)
                                    {
                                        startAddress = (int)usedMemList[n + 0];
                                        size = (int)usedMemList[n+1] - startAddress + 1;

                                        packStream.Write(GT.RAMBitImageDefinitionHeader(startAddress, size, out outSize), 0, outSize);
                                        packStream.Write(memoryImage, startAddress, size);
                                    }
                                    packStream.Close();
                                    packStream.Dispose();
                                }
                            }
                        }
                        // Debug dump of 16 bytes per line in hex; the empty catch ends it quietly
                        // if an index runs past memoryImage.
                        if (debug)
                        {
                            // dump string memory image. 16Byte per line.
                            System.Text.StringBuilder s = new System.Text.StringBuilder();
                            s.Clear();
                            try
                            {
                                for (int n = 0; n < GT.Capacity_ImageRam; n += 16)
                                {
                                    s.AppendLine(
                                        memoryImage[n + 0].ToString("X2") + " "
                                        + memoryImage[n + 1].ToString("X2") + " "
                                        + memoryImage[n + 2].ToString("X2") + " "
                                        + memoryImage[n + 3].ToString("X2") + " "
                                        + memoryImage[n + 4].ToString("X2") + " "
                                        + memoryImage[n + 5].ToString("X2") + " "
                                        + memoryImage[n + 6].ToString("X2") + " "
                                        + memoryImage[n + 7].ToString("X2") + " "
                                        + memoryImage[n + 8].ToString("X2") + " "
                                        + memoryImage[n + 9].ToString("X2") + " "
                                        + memoryImage[n + 10].ToString("X2") + " "
                                        + memoryImage[n + 11].ToString("X2") + " "
                                        + memoryImage[n + 12].ToString("X2") + " "
                                        + memoryImage[n + 13].ToString("X2") + " "
                                        + memoryImage[n + 14].ToString("X2") + " "
                                        + memoryImage[n + 15].ToString("X2"));
                                }
                            }
                            catch { }
                            textBoxDebug.Text = s.ToString();
                        }
                    }

                    //--------------------------- --FROM2----------------------------------------------
                    if (checkBoxFROM2.Checked | forceFROM2)
                    {
                        // Same preparation as for Image RAM, now with the FROM2 capacity and the
                        // tnFROM2 node.
                        usedMemList.Clear();
                        rootMemory = GTModule.memoryType.FROM2;
                        memoryImage = new byte[GT.Capacity_FROM2];
                        treeDataNode = treeView1.Nodes.Find("tnFROM2", false)[0];
                        if (((Folder)treeDataNode.Tag).startAddress >= 0)
                        {
                            startAddress = ((Folder)treeDataNode.Tag).startAddress;
                        }
                        else
                        {
                            startAddress = 0;
                        }
                        memoryAddress = startAddress;
                        Map.Append("// FROM2\r\n");
                        sumMsg = sumMsg + "Data Area (FROM2) : \r\n";
                        memRange = packSizeSum0827(treeDataNode, 0, startAddress);
                        if (!checkUsedMemList(ref usedMemList))
                        {
                            if (japaneseToolStripMenuItem.Checked)
                            {
                                sumMsg = sumMsg + "** WARNING!!**  データの重複が検出されました。 画像サイズ、解像度、メモリアドレスを確認してください。\r\n";
                                Map.Append("** WARNING!!**  データの重複が検出されました。 画像サイズ、解像度、メモリアドレスを確認してください。\r\n");
                            }
                            else
                            {
                                sumMsg = sumMsg + "** WARNING!!**  Data overlap is detected. Please check image sizes, resolutions, and memory addresses.\r\n";
                                Map.Append("** WARNING!!**  Data overlap is detected. Please check image sizes, resolutions, and memory addresses.\r\n");
                            }
                        }
                        // Unlike Image RAM, the ranges go into sumMsg before the capacity check,
                        // so they are listed even when the region is out of range.
                        if (usedMemList.Count > 0)
                        {
                            for (int n = 0; n < usedMemList.Count; n+=2)
                            {
                                sumMsg = sumMsg + "  from " + ((int)usedMemList[n + 0]).ToString("X") + "h to " + ((int)usedMemList[n + 1]).ToString("X") + "h    " + toString((int)usedMemList[n + 1] - (int)usedMemList[n + 0] + 1, "D10") + "bytes\r\n";
                            }
                        }
                        // total adds up the inclusive range sizes for the subtotal line.
                        int total = 0;
                        if (memRange >= GT.Capacity_FROM2)
                        {
                            // The out-of-range summary shows memRange in hex, and nothing of FROM2
                            // is written.
                            sumMsg = sumMsg + "Memory out of range. \r\n upto " + memRange.ToString("X") + "h is used.\r\n";
                            Map.Append("--------    Memory out of range    --------\r\n");
                        }
                        else
                        {
                            if (usedMemList.Count > 0)
                            {
                                for (int n = 0; n < usedMemList.Count; n+=2)
                                {
                                    total += (int)usedMemList[n + 1] - (int)usedMemList[n + 0]+1;
                                    Map.Append("//  from "
                                        + ((int)usedMemList[n + 0]).ToString("X") 
                                        + "h to " 
                                        + ((int)usedMemList[n + 1]).ToString("X") 
                                        + "h "
                                        + toString((int)usedMemList[n + 1] - (int)usedMemList[n + 0] + 1,"D10")
                                        + "bytes\r\n");
                                }
                                // The percentage uses integer division by GT.FROM2Capacity, so it
                                // rounds down; for example, 2500 of 10000 bytes shows 25%.
                                Map.Append("//  subtotal                  "+toString(total,"D10")+"bytes  ( "+(total * 100 / GT.FROM2Capacity).ToString()+"% used)\r\n");
                            }
                            if (usedMemList.Count > 0)
                            {
                                packStream = System.IO.File.Open(packFileName, System.IO.FileMode.Append);
                                for (int n = 0; n < usedMemList.Count; n+=2)
                                {
                                    startAddress = (int)usedMemList[n + 0];
                                    size = (int)usedMemList[n+1] - startAddress+1;

                                    // Each range is split at FROM2_PageSize boundaries so that no
                                    // block crosses a page. With a page size of 0x1000, the range
                                    // 0x0F00 to 0x10FF gives firstPage 0 and lastPage 1: a
                                    // 0x100-byte block at 0x0F00, then st moves to 0x1000 for
                                    // another 0x100 bytes.
                                    int firstPage = startAddress / GT.FROM2_PageSize;
                                    int lastPage = (startAddress + size-1)/GT.FROM2_PageSize;

                                    int st = startAddress;
                                    for (int k = firstPage; k <= lastPage; k++)
                                    {
                                        // calculate size.
                                        int len = Math.Min((k + 1) * GT.FROM2_PageSize, startAddress + size) - st;

                                        // Each page block gets its own GPMemStoreHeader, built
                                        // from its length, GPFrom2 and its start offset, and
                                        // outSize bytes of it are written before the block's data.
                                        packStream.Write(GT.GPMemStoreHeader(len,
                                            GTModule.GPMemType.GPFrom2, st, out outSize), 0, outSize);
                                        packStream.Write(memoryImage, st, len);
                                        st = (k + 1) * GT.FROM2_PageSize;
                                    }
                                }
                                packStream.Close();
                                packStream.Dispose();
                            }
                        }
                        if (debug)
                        {
                            // dump string memory image. 16Byte per line.
                            System.Text.StringBuilder s = new System.Text.StringBuilder();
                            s.Clear();
                            try
                            {
                                for (int n = 0; n < GT.Capacity_ImageRam; n += 16)
                                {
                                    s.AppendLine(
                                        memoryImage[n + 0].ToString("X2") + " "
                                        + memoryImage[n + 1].ToString("X2") + " "
                                        + memoryImage[n + 2].ToString("X2") + " "
                                        + memoryImage[n + 3].ToString("X2") + " "
                                        + memoryImage[n + 4].ToString("X2") + " "
                                        + memoryImage[n + 5].ToString("X2") + " "
                                        + memoryImage[n + 6].ToString("X2") + " "
                                        + memoryImage[n + 7].ToString("X2") + " "
                                        + memoryImage[n + 8].ToString("X2") + " "
                                        + memoryImage[n + 9].ToString("X2") + " "
                                        + memoryImage[n + 10].ToString("X2") + " "
                                        + memoryImage[n + 11].ToString("X2") + " "
                                        + memoryImage[n + 12].ToString("X2") + " "
                                        + memoryImage[n + 13].ToString("X2") + " "
                                        + memoryImage[n + 14].ToString("X2") + " "
                                        + memoryImage[n + 15].ToString("X2"));
                                }
                            }
                            catch { }
                            textBoxDebug.Text = s.ToString();
                        }
                    }

                    //------------------ GP RAM--------------------------------------
                    if (checkBoxGPRAM.Checked)
                    {
                        // Same preparation as the regions above, using the GP RAM capacity and the
                        // tnGPRAM node.
                        usedMemList.Clear();
                        memoryImage = new byte[GT.Capacity_GPRAM];
                        rootMemory = GTModule.memoryType.GPRAM;
                        treeDataNode = treeView1.Nodes.Find("tnGPRAM", false)[0];
                        if (((Folder)treeDataNode.Tag).startAddress >= 0)
                        {
                            startAddress = ((Folder)treeDataNode.Tag).startAddress;
                        }
                        else
                        {
                            startAddress = 0;
                        }
                        memoryAddress = startAddress;
                        Map.Append("// GPRAM\r\n");
                        sumMsg = sumMsg + "Data Area (GPRAM) : \r\n";
                        memRange = packSizeSum0827(treeDataNode, 0, startAddress);
                        if (!checkUsedMemList(ref usedMemList))
                        {
                            if (japaneseToolStripMenuItem.Checked)
                            {
                                sumMsg = sumMsg + "** WARNING!!**  データの重複が検出されました。 画像サイズ、解像度、メモリアドレスを確認してください。\r\n";
                                Map.Append("** WARNING!!**  データの重複が検出されました。 画像サイズ、解像度、メモリアドレスを確認してください。\r\n");
                            }
                            else
                            {
                                sumMsg = sumMsg + "** WARNING!!**  Data overlap is detected. Please check image sizes, resolutions, and memory addresses.\r\n";
                                Map.Append("** WARNING!!**  Data overlap is detected. Please check image sizes, resolutions, and memory addresses.\r\n");
                            }
                        }
                        if (usedMemList.Count > 0)
                        {
                            for (int n = 0; n < usedMemList.Count; n+=2)
                            {
                                Map.Append("//  from " + ((int)usedMemList[n + 0]).ToString("X") + "h to " + ((int)usedMemList[n + 1]).ToString("X") + "h " + toString((int)usedMemList[n + 1] - (int)usedMemList[n + 0] + 1, "D10") + "bytes\r\n");
                                sumMsg = sumMsg + "  from " + ((int)usedMemList[n + 0]).ToString("X") + "h to " + ((int)usedMemList[n + 1]).ToString("X") + "h    " + ((int)usedMemList[n + 1] - (int)usedMemList[n + 0] + 1).ToString() + "bytes\r\n";
                            }
                        }
                        // When memRange reaches the capacity, the summary reports it in hex and no
                        // GP RAM data is written.
                        if (memRange >= GT.Capacity_GPRAM)
                        {
                            sumMsg = sumMsg + "GP RAM out of range. \r\n upto " + memRange.ToString("X") + " is used.\r\n";
                            Map.Append("--------    Memory out of range    --------\r\n");
                        }
                        else
                        {
                            if (usedMemList.Count > 0)
                            {
                                packStream = System.IO.File.Open(packFileName, System.IO.FileMode.Append);
                                for (int n = 0; n < usedMemList.Count; n+=2)
                                {
                                    startAddress = (int)usedMemList[n + 0];
                                    size = (int)usedMemList[n + 1] - startAddress + 1;

                                    // GP RAM ranges are not split into pages: each range gets one
                                    // GPMemStoreHeader with GPRam, followed by the whole range.
                                    packStream.Write(GT.GPMemStoreHeader(size,
                                        GTModule.GPMemType.GPRam, startAddress, out outSize), 0, outSize);
                                    packStream.Write(memoryImage, startAddress, size);
                                }
                                packStream.Close();
                                packStream.Dispose();
                            }
                        }
                        if (debug)
                        {
                            // dump string memory image. 16Byte per line.
                            System.Text.StringBuilder s = new System.Text.StringBuilder();
                            s.Clear();
                            try
                            {
                                for (int n = 0; n < GT.Capacity_GPRAM; n += 16)
                                {
                                    s.AppendLine(
                                        memoryImage[n + 0].ToString("X2") + " "
                                        + memoryImage[n + 1].ToString("X2") + " "
                                        + memoryImage[n + 2].ToString("X2") + " "
                                        + memoryImage[n + 3].ToString("X2") + " "
                                        + memoryImage[n + 4].ToString("X2") + " "
                                        + memoryImage[n + 5].ToString("X2") + " "
                                        + memoryImage[n + 6].ToString("X2") + " "
                                        + memoryImage[n + 7].ToString("X2") + " "
                                        + memoryImage[n + 8].ToString("X2") + " "
                                        + memoryImage[n + 9].ToString("X2") + " "
                                        + memoryImage[n + 10].ToString("X2") + " "
                                        + memoryImage[n + 11].ToString("X2") + " "
                                        + memoryImage[n + 12].ToString("X2") + " "
                                        + memoryImage[n + 13].ToString("X2") + " "
                                        + memoryImage[n + 14].ToString("X2") + " "
                                        + memoryImage[n + 15].ToString("X2"));
                                }
                            }
                            catch { }
                            textBoxDebug.Text = s.ToString();
                        }
                    }

                    //------------------ GP FROM--------------------------------------
                    if (checkBoxGPROM.Checked)
                    {
                        // Same preparation as the regions above, using the GP FROM capacity and
                        // the tnGPFROM node.
                        usedMemList.Clear();
                        memoryImage = new byte[GT.Capacity_GPROM];
                        rootMemory = GTModule.memoryType.GPROM;
                        treeDataNode = treeView1.Nodes.Find("tnGPFROM", false)[0];
                        if (((Folder)treeDataNode.Tag).startAddress >= 0)
                        {
                            startAddress = ((Folder)treeDataNode.Tag).startAddress;
                        }
                        else
                        {
                            startAddress = 0;
                        }
                        memoryAddress = startAddress;
                        Map.Append("// GP FROM\r\n");
                        sumMsg = sumMsg + "Data Area (GPROM) : \r\n";
                        memRange = packSizeSum0827(treeDataNode, 0, startAddress);
                        if (!checkUsedMemList(ref usedMemList))
                        {
                            if (japaneseToolStripMenuItem.Checked)
                            {
                                sumMsg = sumMsg + "** WARNING!!**  データの重複が検出されました。 画像サイズ、解像度、メモリアドレスを確認してください。\r\n";
                                Map.Append("** WARNING!!**  データの重複が検出されました。 画像サイズ、解像度、メモリアドレスを確認してください。\r\n");
                            }
                            else
                            {
                                sumMsg = sumMsg + "** WARNING!!**  Data overlap is detected. Please check image sizes, resolutions, and memory addresses.\r\n";
                                Map.Append("** WARNING!!**  Data overlap is detected. Please check image sizes, resolutions, and memory addresses.\r\n");
                            }
                        }
                        if (usedMemList.Count > 0)
                        {
                            for (int n = 0; n < usedMemList.Count; n+=2)
                            {
                                Map.Append("//  from " + ((int)usedMemList[n + 0]).ToString("X") + "h to " + ((int)usedMemList[n + 1]).ToString("X") + "h" + 
                                    toString((int)usedMemList[n + 1] - (int)usedMemList[n + 0] + 1, "D10") + 
                                    "h\r\n");
                                sumMsg = sumMsg + "  from " + ((int)usedMemList[n + 0]).ToString("X") + "h to " + ((int)usedMemList[n + 1]).ToString("X") + "h    " + ((int)usedMemList[n + 1] - (int)usedMemList[n + 0] + 1).ToString() + "bytes\r\n";
                            }
                        }
                        if (memRange >= GT.Capacity_GPROM)
                        {
                            sumMsg = sumMsg + "Memory out of range. \r\n upto " + memRange.ToString() + "h is used.";
                            Map.Append("--------    Memory out of range    --------\r\n");
                        }
                        else
                        {
                            // startAddress still holds the folder's start here, because the range
                            // loop below has not yet overwritten it, so this line spans the folder
                            // start to memRange.
                            Map.Append("//  from " + startAddress.ToString("X") + "h to " + memRange.ToString("X") + "h\r\n");
                            if (usedMemList.Count > 0)
                            {
                                packStream = System.IO.File.Open(packFileName, System.IO.FileMode.Append);
                                for (int n = 0; n < usedMemList.Count; n+=2)
                                {
                                    startAddress = (int)usedMemList[n + 0];
                                    size = (int)usedMemList[n + 1] - startAddress + 1;

                                    // Same page split as FROM2, but with GPFROM_PageSize and
                                    // GPFrom in each header.
                                    int firstPage = startAddress / GT.GPFROM_PageSize;
                                    int lastPage = (startAddress + size - 1) / GT.GPFROM_PageSize;

                                    int st = startAddress;
                                    for (int k = firstPage; k <= lastPage; k++)
                                    {
                                        // calculate size.
                                        int len = Math.Min((k + 1) * GT.GPFROM_PageSize, startAddress + size) - st;

                                        packStream.Write(GT.GPMemStoreHeader(len,
                                            GTModule.GPMemType.GPFrom, st, out outSize), 0, outSize);
                                        packStream.Write(memoryImage, st, len);
                                        st = (k + 1) * GT.GPFROM_PageSize;
                                    }
                                }
                                packStream.Close();
                                packStream.Dispose();
                            }
                        }
                        if (debug)
                        {
                            // dump string memory image. 16Byte per line.
                            System.Text.StringBuilder s = new System.Text.StringBuilder();
                            s.Clear();
                            try
                            {
                                for (int n = 0; n < GT.Capacity_GPROM; n += 16)
                                {
                                    s.AppendLine(
                                        memoryImage[n + 0].ToString("X2") + " "
                                        + memoryImage[n + 1].ToString("X2") + " "
                                        + memoryImage[n + 2].ToString("X2") + " "
                                        + memoryImage[n + 3].ToString("X2") + " "
                                        + memoryImage[n + 4].ToString("X2") + " "
                                        + memoryImage[n + 5].ToString("X2") + " "
                                        + memoryImage[n + 6].ToString("X2") + " "
                                        + memoryImage[n + 7].ToString("X2") + " "
                                        + memoryImage[n + 8].ToString("X2") + " "
                                        + memoryImage[n + 9].ToString("X2") + " "
                                        + memoryImage[n + 10].ToString("X2") + " "
                                        + memoryImage[n + 11].ToString("X2") + " "
                                        + memoryImage[n + 12].ToString("X2") + " "
                                        + memoryImage[n + 13].ToString("X2") + " "
                                        + memoryImage[n + 14].ToString("X2") + " "
                                        + memoryImage[n + 15].ToString("X2"));
                                }
                            }
                            catch { }
                            textBoxDebug.Text = s.ToString();
                        }
                    }
                    //-------------------- Macro memory stored ---------------------------------------
                    if (checkBoxMacroMem.Checked)
                    {
                        // datList is rebuilt for each file; totalsize counts every byte this
                        // section writes, including headers and padding.
                        List<byte> datList;
                        int totalsize = 0;
                        Map.Append("// Macro & Binary code\r\n");
                        sumMsg = sumMsg + "Data Area (MACRO) : \r\n";
                        // Each child of tnMACRO is one file, and its path is taken from the node's
                        // Name.
                        treeDataNode = treeView1.Nodes.Find("tnMACRO", false)[0];
                        foreach (TreeNode n in treeDataNode.Nodes)
                        {
                            datList = new List<byte>();
                            fileName = n.Name;
                            // fill path--------------------------------------
                            if (!fileName.StartsWith("\\\\") && fileName.StartsWith("\\"))
                            {
                                // A path starting with a single backslash (not a UNC "\\" path) is
                                // taken relative to the temp.bin folder; for example,
                                // "\data\m.dat" with temp.bin in C:\work becomes
                                // C:\work\data\m.dat.
                                fileName = System.IO.Path.GetDirectoryName(packFileName) + fileName.Replace('\\', System.IO.Path.DirectorySeparatorChar);
                            }
                            // With showSummary, a missing file only shows macroDataFileNotFound;
                            // without it, the else branch runs and its own existence check shows
                            // "File is not found." instead.
                            if (!System.IO.File.Exists(fileName) & showSummary)
                            {
                                MessageBox.Show(macroDataFileNotFound);
                            }
                            else
                            {
                                string t;
                                // Separators between the numbers on a prt line: space, comma, tab
                                // and colon.
                                List<string> delimit = new List<string>();
                                delimit.Add(" ");
                                delimit.Add(",");
                                delimit.Add("\t");
                                delimit.Add(":");
                                if (System.IO.File.Exists(fileName))
                                {
                                    // The format is chosen by the text after the last dot,
                                    // compared in lower case.
                                    if (fileName.Substring(fileName.LastIndexOf(".") + 1).ToLower() == "dat")
                                    {
                                        Map.Append("// MACRO Data    ").Append(fileName.Substring(fileName.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1));
                                        if (!System.IO.File.Exists(fileName))
                                        {
                                            Map.Append("\r\n** File not found. **\r\n");
                                        }
                                        else
                                        {
                                            // .dat lines are read as ASCII, trimmed and
                                            // lowercased; only lines longer than 3 characters that
                                            // begin with prt contribute bytes.
                                            System.IO.StreamReader f = new System.IO.StreamReader(fileName, System.Text.Encoding.ASCII);

                                            while (!f.EndOfStream)
                                            {
                                                t = f.ReadLine().Trim().ToLower();
                                                if (t.Length > 3)
                                                {
                                                    if (t.Substring(0, 3) == "prt")
                                                    {
                                                        t = t.Substring(3);
                                                        // Each word returned by getWords becomes one byte: a
                                                        // trailing h or a 0x or &h prefix means hex,
                                                        // otherwise it is read as decimal, and anything
                                                        // unparsable becomes 0. For example, "1fh" gives
                                                        // 0x1F, "0x20" gives 0x20, "65" gives 65 and "abc"
                                                        // gives 0.
                                                        foreach (string ch in getWords(t,delimit).ToArray())
                                                        {
                                                            if (ch.Substring(ch.Length - 1) == "h")
                                                            {
                                                                // Casting to byte keeps only the low 8 bits, so
                                                                // "1ffh" parses to 511 and stores 0xFF.
                                                                datList.Add((byte)Convert.ToInt16(ch.Substring(0, ch.Length - 1), 16));
                                                            }
                                                            else if (ch.StartsWith("0x") || ch.StartsWith("&h"))
                                                            {
                                                                datList.Add((byte)Convert.ToInt16(ch.Substring(2), 16));
                                                            }
                                                            else
                                                            {
                                                                // startAddress is borrowed as the TryParse target
                                                                // here.
                                                                if (int.TryParse(ch, out startAddress))
                                                                {
                                                                    // Decimal values are truncated the same way, so 300
                                                                    // stores 44.
                                                                    datList.Add((byte)startAddress);
                                                                }
                                                                else
                                                                {
                                                                    datList.Add((byte)0);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            f.Close();
                                            f.Dispose();
                                        }
                                        // The .dat bytes are appended raw, with no header, to the
                                        // reopened temp.bin.
                                        Map.Append("\r\n//   ").Append(datList.Count).Append("bytes loaded.\r\n");
                                        packStream = System.IO.File.Open(packFileName, System.IO.FileMode.Append);
                                        packStream.Write(datList.ToArray(), 0, datList.Count);
                                        totalsize += datList.Count;
                                    }
                                    else if (fileName.Substring(fileName.LastIndexOf(".") + 1).ToLower() == "bin")
                                    {
                                        // datArray and checkArray are separate reads of the same
                                        // file, so datArray can be replaced below while checkArray
                                        // keeps the original bytes.
                                        byte[] datArray = System.IO.File.ReadAllBytes(fileName);
                                        byte[] checkArray = System.IO.File.ReadAllBytes(fileName);
                                        // A 1152-byte file that isNewTPSetting accepts is packed
                                        // as a touch setting package: a header, then only bytes
                                        // 128 to 1151.
                                        if (datArray.Length == 1152 && isNewTPSetting(checkArray,out msg))
                                        {
                                            int tpnumber=5;
                                            // The package number comes from the first character of
                                            // the node's Text. A failed TryParse sets tpnumber to
                                            // 0, which, like any value outside 1 to 4, skips the
                                            // file and writes an "Invalid number" line to the map.
                                            int.TryParse(n.Text.Substring(0, 1), out tpnumber);
                                            if (tpnumber <= 4 && tpnumber>=1)
                                            {
                                                packStream = System.IO.File.Open(packFileName, System.IO.FileMode.Append);
                                                // size receives the header length from
                                                // TouchSettingPackageDataStoreHeader and is added to
                                                // totalsize.
                                                packStream.Write(GT.TouchSettingPackageDataStoreHeader(tpnumber, out size), 0, size);
                                                totalsize += size;
                                                // shift first 128 bytes
                                                datArray = new byte[1024];// 1152-128;
                                                // The first 128 of the 1152 bytes are dropped,
                                                // leaving 1024.
                                                Array.Copy(checkArray, 128, datArray,0, 1024);

                                                packStream.Write(datArray, 0, datArray.Length);
                                                totalsize += datArray.Length;
                                                Map.Append("// Touch Package ").Append( tpnumber.ToString()).Append(":").Append(fileName.Substring(fileName.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1)).Append("[").Append(msg).Append("]");
                                            }
                                            else
                                            {
                                                Map.Append("// Touch Package ").Append(" Invalid number").Append(fileName.Substring(fileName.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1)).Append("[").Append(msg).Append("]");
                                            }
                                        }
                                        else if (datArray.Length == 1024 && isTPSetting(checkArray,out msg))
                                        {
                                            int tpnumber = 5;
                                            int.TryParse(n.Text.Substring(0, 1), out tpnumber);
                                            if (tpnumber <= 4 && tpnumber >= 1)
                                            {
                                                packStream = System.IO.File.Open(packFileName, System.IO.FileMode.Append);
                                                packStream.Write(GT.TouchSettingPackageDataStoreHeader(tpnumber, out size), 0, size);
                                                totalsize +=size;

                                                packStream.Write(datArray, 0, datArray.Length);
                                                totalsize += datArray.Length;
                                                Map.Append("// Touch Package ").Append(tpnumber.ToString()).Append(":").Append(fileName.Substring(fileName.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1)).Append("[").Append(msg).Append("]");
                                            }
                                            else
                                            {
                                                Map.Append("// Touch Package ").Append(" Invalid number").Append(fileName.Substring(fileName.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1)).Append("[").Append(msg).Append("]");
                                            }
                                        }
                                        else
                                        {
                                            // Any other .bin is appended unchanged with no header;
                                            // datList stays empty, so the tail check below never
                                            // applies to .bin files.
                                            packStream = System.IO.File.Open(packFileName, System.IO.FileMode.Append);
                                            packStream.Write(datArray, 0, datArray.Length);
                                            totalsize += datArray.Length;
                                            Map.Append("// Binary Data   ").Append(fileName.Substring(fileName.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1));
                                        }
                                    }
                                    else if (fileName.Substring(fileName.LastIndexOf(".") + 1).ToLower() == "hex")
                                    {
                                        Map.Append("// Hex Data      ").Append(fileName.Substring(fileName.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1));
                                        byte data;
                                        int checkSum;
                                        bool hasError = false;
                                        // .hex is read as Intel HEX. Each line starting with ":"
                                        // holds a byte count, two address bytes, a record type and
                                        // data as hex pairs. Only type 00 data records add bytes,
                                        // in file order, without regard to their address.
                                        System.IO.StreamReader f = new System.IO.StreamReader(fileName, System.Text.Encoding.ASCII);

                                        try
                                        {
                                            while (!f.EndOfStream)
                                            {
                                                t = f.ReadLine().Trim().ToLower();
                                                if (t.Length > 3)
                                                {
                                                    if (t.StartsWith(":"))
                                                    {
                                                        size = int.Parse(t.Substring(1, 2), System.Globalization.NumberStyles.HexNumber);
                                                        checkSum = size;
                                                        if (int.Parse(t.Substring(7, 2), System.Globalization.NumberStyles.HexNumber) == 0)
                                                        {
                                                            for (startAddress = 0; startAddress < size; startAddress++)
                                                            {
                                                                data = (byte)int.Parse(t.Substring((startAddress * 2) + 9, 2), System.Globalization.NumberStyles.HexNumber);
                                                                checkSum += data;
                                                                datList.Add(data);
                                                            }
                                                            // The checksum adds the count, the address bytes,
                                                            // the data bytes and the trailing checksum byte; a
                                                            // record is good when the low byte of the sum is 0.
                                                            // For ":0300300002337A1E", 03+00+30+02+33+7A+1E is
                                                            // 0x100, so it passes.
                                                            checkSum += int.Parse(t.Substring(3, 2), System.Globalization.NumberStyles.HexNumber);
                                                            checkSum += int.Parse(t.Substring(5, 2), System.Globalization.NumberStyles.HexNumber);
                                                            // After the data loop, startAddress equals size, so
                                                            // this offset points at the checksum byte that
                                                            // follows the data.
                                                            checkSum += int.Parse(t.Substring((startAddress * 2) + 9, 2), System.Globalization.NumberStyles.HexNumber);
                                                            if ((checkSum & 0xff) != 0)
                                                            {
                                                                hasError = true;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        catch
                                        {
                                            // A parse or substring error, like a bad checksum,
                                            // marks the whole file as failed, and none of its
                                            // bytes are written.
                                            hasError = true;
                                        }
                                        f.Close();
                                        f.Dispose();
                                        if (hasError)
                                        {
                                            Map.Append("//  File load error.");
                                        }
                                        else
                                        {

                                            Map.Append("\r\n//   ").Append(datList.Count).Append("bytes loaded.\r\n");
                                            packStream = System.IO.File.Open(packFileName, System.IO.FileMode.Append);
                                            packStream.Write(datList.ToArray(), 0, datList.Count);
                                            totalsize += datList.Count;
                                        }
                                    }
                                    else if (fileName.Substring(fileName.LastIndexOf(".") + 1).ToLower() == "c"
                                    || fileName.Substring(fileName.LastIndexOf(".") + 1).ToLower() == "cpp")
                                    {
                                        // .c and .cpp files are scanned for 0x literals, and each
                                        // literal becomes one byte.
                                        Map.Append("// 0x00 Data     ").Append(fileName.Substring(fileName.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1));
                                        byte data;
                                        bool hasError = false;

                                        System.IO.StreamReader f = new StreamReader(fileName, Encoding.ASCII);
                                        try
                                        {
                                            while (!f.EndOfStream)
                                            {
                                                t = f.ReadLine().Trim().ToLower();
                                                int cs;
                                                // Each 0x found cuts the line after it and parses up
                                                // to the next comma, or the rest of the line if
                                                // there is none. "0x1F, 0x20," yields 0x1F and 0x20,
                                                // but a literal followed by anything other than a
                                                // comma, as in "0x1F};", fails to parse and rejects
                                                // the whole file.
                                                while ((cs = t.IndexOf("0x")) >= 0)
                                                {
                                                    t = t.Substring(cs + 2);
                                                    if ((cs = t.IndexOf(",")) >= 0)
                                                    {
                                                        data = (byte)int.Parse(t.Substring(0, cs).Trim(), System.Globalization.NumberStyles.HexNumber);
                                                    }
                                                    else
                                                    {
                                                        data = (byte)int.Parse(t.Trim(), System.Globalization.NumberStyles.HexNumber);
                                                    }
                                                    datList.Add(data);
                                                }
                                            }
                                        }
                                        catch
                                        {
                                            hasError = true;
                                        }
                                        f.Close();
                                        f.Dispose();
                                        if (hasError)
                                        {
                                            Map.Append("//  File load error.");
                                        }
                                        else
                                        {

                                            Map.Append("\r\n//   ").Append(datList.Count).Append("bytes loaded.\r\n");
                                            packStream = System.IO.File.Open(packFileName, System.IO.FileMode.Append);
                                            packStream.Write(datList.ToArray(), 0, datList.Count);
                                            totalsize += datList.Count;
                                        }
                                    }
                                    else
                                    {
                                        // Other extensions clear the status text, show an
                                        // unsupported-format message when showSummary is set, and
                                        // only note the file in Map.
                                        toolStripStatusLabel1.Text = "                    ";
                                        if (showSummary)
                                        {
                                            MessageBox.Show("\"" + fileName.Substring(fileName.LastIndexOf(".") + 1).ToLower() + "\" format is not supported.");
                                        }
                                        Map.Append("// Data          ").Append(fileName.Substring(fileName.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1));
                                        Map.Append("//    No support");
                                    }
                                }
                                else
                                {
                                    MessageBox.Show("File is not found.\r\n" + fileName);
                                }
                                Map.Append("\r\n");

                                // packStream.CanWrite is false once the stream was closed at the
                                // end of the previous file, so this step only runs when this
                                // file's data was just written; the tail check also needs at least
                                // 7 loaded bytes.
                                if (datList.Count >= 7 && packStream.CanWrite)
                                {
                                    // Patch modify,append 2kB (not effect to 0x20 instructions.)2007/10/30
                                    // set debug mode and enable to Patcher.
                                    byte[] checkPatch;
                                    checkPatch = datList.ToArray();
                                    startAddress = datList.Count;
                                    // The last seven loaded bytes are compared with a fixed
                                    // sequence; on a match, 2048 zero bytes (a new byte array's
                                    // default) are appended and counted in totalsize.
                                    if (datList[startAddress - 7] == 0x1f
                                    && datList[startAddress - 6] == 0x28
                                    && datList[startAddress - 5] == 0x65
                                    && datList[startAddress - 4] == 0x02
                                    && datList[startAddress - 3] == 0x4f
                                    && datList[startAddress - 2] == 0x55
                                    && datList[startAddress - 1] == 0x54)
                                    {
                                        checkPatch = new byte[2048];
                                        Map.Append("//   User mode out patch is added.\r\n");
                                        packStream.Write(checkPatch, 0, checkPatch.Length);
                                        totalsize += checkPatch.Length;
                                    }
                                    // End of Patch process.
                                }
                            }
                            // Each file's stream is closed here, inside the loop; closing one that
                            // is already closed has no effect.
                            packStream.Close();
                            packStream.Dispose();
                        }
                        // totalsize covers the headers, data and padding written for all macro
                        // files.
                        sumMsg = sumMsg + "  " + totalsize.ToString() + "bytes (including control codes.)";
                    }
                    // Closes the last stream opened by any region; if it is already closed, this
                    // has no effect.
                    packStream.Close();
                    packStream.Dispose();
                    // save temp map file. fail ==> ignore
                    try
                    {
                        // The map is written to temp.txt beside temp.bin as UTF-8; a failure here
                        // is swallowed and the compile goes on.
                        packFileName = packFileName.Substring(0, packFileName.LastIndexOf(".") + 1) + "txt";
                        if (System.IO.File.Exists(packFileName))
                        {
                            System.IO.File.Delete(packFileName);
                        }
                        packStream = System.IO.File.OpenWrite(packFileName);
                        packStream.Write(Encoding.UTF8.GetBytes(Map.ToString()), 0, Encoding.UTF8.GetByteCount(Map.ToString()));
                        packStream.Close();
                        packStream.Dispose();
                    }
                    catch
                    {
                        if (packStream.CanWrite)
                        {
                            packStream.Close();
                            packStream.Dispose();
                        }
                    }

                    // copy to saved file.
                    packFileName = packFileName.Substring(0, packFileName.LastIndexOf(".") + 1) + "bin";
                    // In temp mode the names match and nothing is copied. Otherwise an existing
                    // target is deleted first, and a target that cannot be deleted returns false.
                    if (packFileName != TempSaveFileName)
                    {
                        if (System.IO.File.Exists(TempSaveFileName))
                        {
                            try
                            {
                                System.IO.File.Delete(TempSaveFileName);
                            }
                            catch
                            {
                                MessageBox.Show("Fail to save.\r\nWork file is used by other program.");
                                return false;
                            }
                        }
                        if (!System.IO.File.Exists(TempSaveFileName))
                        {
                            // temp.bin is copied to the target and temp.txt to a .txt with the
                            // same base name, e.g. C:\out\pack.bin gets C:\out\pack.txt; an older
                            // map at that path is deleted first.
                            System.IO.File.Copy(packFileName, TempSaveFileName);
                            msg = packFileName.Substring(0, packFileName.LastIndexOf(".") + 1) + "txt";
                            fileName = TempSaveFileName.Substring(0, TempSaveFileName.LastIndexOf(".") + 1) + "txt";
                            if (System.IO.File.Exists(fileName))
                            {
                                System.IO.File.Delete(fileName);
                            }
                            System.IO.File.Copy(msg, fileName);    //copy map informations.
                        }
                    }
                }
                else
                {
                    MessageBox.Show("Invalid start address.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                // The progress bar is filled and the summary shown only after every region and the
                // copy step have finished.
                toolStripProgressBar1.Value = toolStripProgressBar1.Maximum;
                this.Refresh();
                if (showSummary)
                {
                    MessageBox.Show(sumMsg, toolCaption, MessageBoxButtons.OK);
                }
            }
            else
            {
                MessageBox.Show("Please check memory to export.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // The END marker is added after temp.txt was written, so it appears only in
            // textBoxDebug, which now shows the map instead of any debug dump.
            Map.Append("// END\r\n");
            textBoxDebug.Text = Map.ToString();
            Cursor.Current = Cursors.Default;
            toolStripProgressBar1.Value = 0;
            this.Refresh();
            // treeChanged is cleared only when the FROM2 box is ticked; any other successful run
            // sets it to true.
            if (checkBoxFROM2.Checked) {
                treeChanged = false;
            }
            else {
                treeChanged = true;
            }
            return true;
        }
    }
}
