/*
 * Lays out a tree of folder, image, document and font nodes into the shared byte buffer
 * memoryImage and advances the shared cursor memoryAddress as it goes. It also writes a text map
 * into Map that lists each item's address with the command bytes the GT helpers return for showing
 * or registering it. The recursive walkers packSizeSum and packSizeSum0827 act on each child
 * node's ImageIndex, load file bytes through getSizeOfDocument, getSizeOfFont and getSizeOfImage,
 * and bump countNode to drive the progress bar against numberOfNodes. packSizeSum0827 also records
 * inclusive start/end address pairs in usedMemList, which checkUsedMemList merges and tests for
 * overlap. Small helpers convert escape sequences, read font names, format numbers and split
 * words, and buttonMap_Click locks the tools around a call to compile.
 */
using System;
using System.IO;
using JaltaNex;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Drawing.Text;
using System.Collections.Generic;
using System.Text;

namespace GTOMP
{
    /// <summary>
    /// FormPack class
    /// </summary>
    internal partial class FormPack : Form
    {
        /// <summary>
        /// Get data size of load file
        /// </summary>
        /// <param name="path"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        private int getSizeOfDocument( string path , GTModule.imageFormat format )
        {
            // 相対パスを絶対パスに変換する
            if( !path.StartsWith( "\\\\" ) && path.StartsWith( "\\" ) )
            {
                // A path that starts with one backslash, but not with the two of a network path,
                // is taken as relative to the folder of saveFileName, and its backslashes become
                // the platform separator. Example: saveFileName "C:\proj\a.pack" and path
                // "\img\x.bin" give "C:\proj" + "\img\x.bin".
                path = Path.GetDirectoryName( saveFileName ) + path.Replace( '\\' , Path.DirectorySeparatorChar );
            }
            // A missing file is reported and yields 0, so the caller reserves no bytes for it.
            if( !File.Exists( path ) )
            {
                MessageBox.Show( "File not found :" + path , "GTPacker" , MessageBoxButtons.OK , MessageBoxIcon.Error );
                return 0;
            }

            // The bytes are copied to memoryAddress, but the cursor is not moved here; the caller
            // adds the returned length to memoryAddress.
            string fileType;

            // get file type
            try
            {
                // The type is the text after the last dot, lower-cased. With no dot, LastIndexOf
                // gives -1, so the whole path becomes the type, no case matches, and length stays
                // 0.
                fileType = path.Substring( path.LastIndexOf( "." ) + 1 ).ToLower();
                int length = 0;

                // Only bin and txt files are copied. For hex and mot the method shows a message
                // and returns 0, and any other extension falls through with length 0.
                switch( fileType )
                {
                    case "bin":
                    case "txt":

                        try
                        {
                            // Opening throws FileNotFoundException, which is caught just below.
                            // Other open errors, such as a denied access, reach the outer catch.
                            var docStream = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                            length = (int)docStream.Length;
                            try
                            {
                                // If the file is longer than the room left in memoryImage after
                                // memoryAddress, Read throws. The message is then shown and the
                                // size is reported as 0.
                                docStream.Read(memoryImage, memoryAddress, length); // bin/txt file
                            }
                            catch
                            {
                                MessageBox.Show("Fail to read file. File maybe too large.\r\n" + path.Substring(path.LastIndexOf("\\") + 1));
                                length = 0;
                            }
                            docStream.Dispose();
                        }
                        catch (FileNotFoundException)
                        {
                            MessageBox.Show("Fail to open:" + path, toolCaption, MessageBoxButtons.OK, MessageBoxIcon.Error );                            
                            length = 0;
                        }
    

                        break;

                    case "hex":
                        MessageBox.Show("Under construction: " + path);
                        return 0;

                    case "mot":
                        MessageBox.Show("Under construction: " + path);
                        return 0;
                }

                // The caller advances memoryAddress by this count, so it must match the bytes
                // actually placed at memoryAddress.
                return length;

            }
            catch
            {
                // Any other failure, such as an error while extracting the extension or opening
                // the file, ends here, and the method returns 0.
                MessageBox.Show("ERROR to open file:" + path);
            }

            return 0;
        }

        /// <summary>
        /// Get data size of font file
        /// </summary>
        /// <param name="path"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        private int getSizeOfFont( string path , GTModule.imageFormat format )
        {
            // 相対パスを絶対パスに変換する           
            if( !path.StartsWith( "\\\\" ) && path.StartsWith( "\\" ) )
            {
                // This is the same relative-path rule as in getSizeOfDocument: a single leading
                // backslash means the path is relative to the folder of saveFileName.
                path = Path.GetDirectoryName( saveFileName ) + path.Replace( '\\' , Path.DirectorySeparatorChar );
            }
            // get file size
            try
            {
                // Fonts are copied raw with no extension check. Any readable file is loaded at
                // memoryAddress, and the cursor is left for the caller to advance.
                var docStream = new FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                int length = (int)docStream.Length;
                try
                {
                    // A file larger than the space left in memoryImage makes Read throw. The size
                    // then becomes 0, so the caller reserves nothing.
                    docStream.Read(memoryImage, memoryAddress, length); // bin/txt file
                }
                catch
                {
                    MessageBox.Show("Fail to read file. File maybe too large.\r\n" + path.Substring(path.LastIndexOf("\\") + 1));
                    length = 0;
                }
                docStream.Dispose();
                return length;
            }
            catch
            {
                // This catch covers open failures, including a missing file, and leads to the
                // return of 0.
                MessageBox.Show("Fail to open:" + path,toolCaption, MessageBoxButtons.OK , MessageBoxIcon.Error );                
            }
            return 0;
        }

        /// <summary>
        /// Calculate size of image data
        /// </summary>
        /// <param name="treenode"></param>
        /// <returns></returns>
        private int packSizeSum( TreeNode treenode , int nest , int startAddress )
        {
            // This is the running byte count since the start of this folder's block, including the
            // index table of a packed folder. For a packed folder it is also the offset written
            // for the current image. The method returns it as the folder's total size.
            int sizeMax = 0;

            // nest sets the map indentation at four spaces per level. Example: a top-level call
            // with nest 0 indents its children by 4 spaces, and their subfolders by 8.
            nest++;
            var nestCode = new string( ' ' ,  nest * 4 );

            // The folder settings live in the node's Tag as a Folder. NativeFormat is resolved to
            // the display's own format before any size or command is computed.
            GTModule.imageFormat format = ((Folder)treenode.Tag).imageFormat; //global imageFormat
            if( format == GTModule.imageFormat.NativeFormat )
            {
                format = GT.NativeColorFormat;
            }

            int width = ((Folder)treenode.Tag).width; //local width
            int height = ((Folder)treenode.Tag).height; //local height
            // A non-positive width or height turns both into 0 before they are passed to
            // getSizeOfImage.
            if( width <= 0 || height <= 0 )
            {
                width = height = 0;
            }

            bool package = false;   // image package flag

            int startPtr = memoryAddress;
            int imageNo = -1;

            // A packed format reserves an index table of 16 bytes per image child at the start of
            // the folder block. Example: three image children at 0x1000 give 48 zero bytes up to
            // 0x102F, and sizeMax becomes 0x30.
            if( ( format == GTModule.imageFormat.MonochromePacked )
                | ( format == GTModule.imageFormat.Color6bitPacked )
                | ( format == GTModule.imageFormat.Color12bitPacked )
                | ( format == GTModule.imageFormat.Color24Packed ) )
            {
                package = true;
                imageNo = 0;

                // set package addres index

                Map.Append( memoryAddress.ToString( "X8" ) + "h" + nestCode + "Pakaged image index table" );
                // Only direct children with ImageIndex 2 are counted. Images in subfolders get
                // their own tables when those folders are walked.
                foreach( TreeNode tn in treenode.Nodes )
                {
                    if( tn.ImageIndex == 2 )
                    {
                        imageNo++;
                    }
                }
                sizeMax = imageNo * 16;
                Map.Append( "  " + imageNo + " images.\r\n" );

                for( int i = 0 ; i < imageNo * 16 ; i++ )
                {
                    memoryImage[memoryAddress++] = 0x00;
                }

                // imageNo restarts at 0 so that it numbers the table entries in the order the
                // images are laid out.
                imageNo = 0;
            }


            foreach( TreeNode tn in treenode.Nodes )
            {

                //--タスクキル時の値を返す方法がなさそうなので、条件式をチェックして、値を修正する
                countNode++;

                // Progress is the share of visited nodes as a percentage. Example: countNode 5 of
                // numberOfNodes 20 gives 25. Clamping keeps the value inside the bar's range,
                // since setting Value outside Minimum..Maximum throws.
                int Value = countNode * 100 / numberOfNodes;

                if( Value < toolStripProgressBar1.Minimum ) { Value = toolStripProgressBar1.Minimum; }

                if( Value > toolStripProgressBar1.Maximum ) { Value = toolStripProgressBar1.Maximum; }

                toolStripProgressBar1.Value = Value;

                // Refresh repaints the form so the bar moves while this synchronous walk runs on
                // the UI thread.
                this.Refresh();

                // ImageIndex picks the node kind: 1 folder, 2 image, 3 document, 4 font. Any other
                // value is ignored.
                switch( tn.ImageIndex )
                {
                    // folder
                    case 1:                        
                        Map.Append(memoryAddress.ToString("X8") + "h" + nestCode + tn.Text + "\r\n");
                        // The subfolder shares memoryAddress, so its bytes follow directly after
                        // this folder's earlier children, and its total is added to sizeMax.
                        sizeMax += packSizeSum(tn, nest, startAddress );
                        break;

                    //image
                    case 2:

                        int imgSize, X, Y;

                        // This returns the image's byte count and its actual X and Y. The
                        // arithmetic below expects memoryAddress to already point past the image's
                        // bytes after this call.
                        imgSize = getSizeOfImage(tn.Name, format, out X, out Y, width,height);

                        if (package)
                        {
                            // memoryAddress - sizeMax - imgSize is the start of the folder's
                            // table, and imageNo * 16 selects the entry. Example: with the table
                            // at 0x1000, sizeMax 0x30 and a 0x200-byte image, the cursor is
                            // 0x1230, so the entry for image 0 is at 0x1000 and its offset is
                            // 0x30.
                            long idxPtr = memoryAddress - sizeMax - imgSize + imageNo * 16;

                            // offset address                            
                            memoryImage[idxPtr++] = (byte)((sizeMax >> 24) & 0xff);
                            memoryImage[idxPtr++] = (byte)((sizeMax >> 16) & 0xff);
                            memoryImage[idxPtr++] = (byte)((sizeMax >> 8) & 0xff);
                            memoryImage[idxPtr++] = (byte)(sizeMax & 0x000000ff);

                            // skip check biye
                            idxPtr += 2;

                            // X address
                            memoryImage[idxPtr++] = (byte)((X >> 8) & 0xff);
                            memoryImage[idxPtr++] = (byte)(X & 0x00ff);

                            // Y address
                            memoryImage[idxPtr++] = (byte)((Y >> 8) & 0xff);
                            memoryImage[idxPtr++] = (byte)(Y & 0x00ff);

                            //-- format
                            memoryImage[idxPtr++] = (byte)format;

                            if (imageNo >= 0)
                            {

                                //-- log
                                Map.Append("        " + nestCode + tn.Text
                                    + " index=" + imageNo.ToString()
                                    + " offset = " + sizeMax.ToString("X8") + "h X = " + X.ToString() + " Y = " + Y.ToString()
                                    + " fmt = " + format.ToString() + "(" + ((byte)format).ToString("X2") + "h)\r\n"
                                    );


                                byte[] code;
                                int size;
                                // The command is built only for ImageRam and FROM2 roots. It
                                // points at the table start and names the image by its index; for
                                // other memory types the map only gets the log line.
                                switch (rootMemory)
                                {
                                    case GTModule.memoryType.ImageRam:
                                        code = GT.packagedDownloadedBitImageDisplay(GTModule.memory.RAM, memoryAddress - sizeMax - imgSize, imageNo, GTModule.imageFormat.NativeFormat, out size);
                                        Map.Append("        " + nestCode + "[");
                                        for (int i = 0; i < size; i++)
                                        {
                                            Map.Append(code[i].ToString("X2") + "h ");
                                        }
                                        Map.Append("]\r\n");
                                        break;

                                    case GTModule.memoryType.FROM2:
                                        code = GT.packagedDownloadedBitImageDisplay(GTModule.memory.FROM2, memoryAddress - sizeMax - imgSize, imageNo, GTModule.imageFormat.NativeFormat, out size);
                                        Map.Append("        " + nestCode + "[");
                                        for (int i = 0; i < size; i++)
                                        {
                                            Map.Append(code[i].ToString("X2") + "h ");
                                        }
                                        Map.Append("]\r\n");
                                        break;
                                }
                            }


                            imageNo++;

                        }
                        else
                        {
                            // Unpacked images are listed at their own start address, which is the
                            // cursor minus the image size.
                            Map.Append((memoryAddress - imgSize).ToString("X8") + "h" + nestCode +
                                "Image:    " + tn.Text
                                 + " X=" + X.ToString() + " Y=" + Y.ToString() + " format=" + format.ToString() + "(" + ((byte)format).ToString("X2") + "h)\r\n");

                            int roundX = X;
                            if( ( format == GTModule.imageFormat.Monochrome ) | ( format == GTModule.imageFormat.MonochromePacked ) )
                            {
                                // Monochrome widths are rounded up to a multiple of 8. Example: X
                                // = 13 gives (13 + 7) & ...f8 = 16. The true X and Y, limited to
                                // GT.X and GT.Y, are passed separately as the displayed size.
                                roundX = (roundX + 7) & 0x7ffffff8;
                            }

                            byte[] code;
                            int size;
                            switch( rootMemory )
                            {
                                case GTModule.memoryType.ImageRam:

                                    code = GT.downloadedBitImageDisplay(GTModule.memory.RAM,
                                        memoryAddress - imgSize, roundX, Math.Min(X, GT.X), Math.Min(Y, GT.Y),
                                        format, out size);
                                    Map.Append("         " + nestCode + "[");
                                    for (int i = 0; i < size; i++)
                                    {
                                        Map.Append(code[i].ToString("X2") + "h ");
                                    }
                                    Map.Append("]\r\n");

                                    break;

                                case GTModule.memoryType.FROM2:
                                    code = GT.downloadedBitImageDisplay(GTModule.memory.FROM2,
                                        memoryAddress - imgSize, roundX, Math.Min(X, GT.X), Math.Min(Y, GT.Y),
                                        format, out size);
                                    Map.Append("         " + nestCode + "[");
                                    for (int i = 0; i < size; i++)
                                    {
                                        Map.Append(code[i].ToString("X2") + "h ");
                                    }
                                    Map.Append("]\r\n");
                                    break;
                            }
                        }

                        // Adding the image size here lets the next packed image's offset, and the
                        // next table-start calculation, line up with the cursor.
                        sizeMax += imgSize;

                        break;

                    //document
                    case 3:
                        // The document is copied at memoryAddress, and the cursor moves by the
                        // returned size. A failed load returns 0 and takes no room.
                        int bufSize = getSizeOfDocument( tn.Name , format );
                        Map.Append( memoryAddress.ToString( "X8" ) + "h" + nestCode + "Document: " + tn.Text + " size =" + bufSize.ToString( "X8" ) + "h\r\n" );
                        memoryAddress += bufSize;

                        sizeMax += bufSize;
                        break;

                    //font
                    case 4:
                        // Fonts are laid out only under a FROM2 root. Under any other root a note
                        // is written to the map and no bytes are reserved.
                        if (rootMemory == GTModule.memoryType.FROM2)
                        {
                            bufSize = getSizeOfFont(tn.Name, format);
                            // The cursor is advanced first, so memoryAddress - bufSize below is
                            // the font's start address.
                            memoryAddress += bufSize;
                            Map.Append((memoryAddress - bufSize).ToString("X8") + "h" + nestCode + "Font:     " + tn.Text + " size =" + bufSize.ToString("X8") + "h\r\n");

                            byte[] code;
                            int size;

                            // The map lists the command sequence that registers the font: UTF-8
                            // character table, user font address and size, user-supplied outline
                            // type, outline font size selection, then an outline size of all
                            // zeros.
                            code = GT.characterTableType(GTModule.characterTable.UTF8, out size);
                            Map.Append("        Character table type\r\n        " + nestCode + "{");
                            for (int i = 0; i < size; i++)
                            {
                                Map.Append(code[i].ToString("X2") + "h ");
                            }
                            Map.Append("}\r\n");

                            code = GT.UserFontAddAndSize(memoryAddress - bufSize, bufSize, out size);
                            Map.Append("//      User Font Address and Size Set\r\n        " + nestCode + "{");
                            for (int i = 0; i < size; i++)
                            {
                                Map.Append(code[i].ToString("X2") + "h ");
                            }
                            Map.Append("}\r\n");

                            code = GT.outlineFontTypeSelect(GTModule.outlineFontType.UserSuppliedFont, out size);
                            Map.Append("//      Outline Font Type Select\r\n        " + nestCode + "{");
                            for (int i = 0; i < size; i++)
                            {
                                Map.Append(code[i].ToString("X2") + "h ");
                            }
                            Map.Append("}\r\n");

                            code = GT.fontSizeSelect(GTModule.fontSize.OutlineFont, out size);
                            Map.Append("//      Font Size Selction\r\n        " + nestCode + "{");
                            for (int i = 0; i < size; i++)
                            {
                                Map.Append(code[i].ToString("X2") + "h ");
                            }
                            Map.Append("}\r\n");

                            code = GT.outlineFontSize(0, 0, 0, 0, out size);
                            Map.Append("//      Outline Font Size\r\n        " + nestCode + "{");
                            for (int i = 0; i < size; i++)
                            {
                                Map.Append(code[i].ToString("X2") + "h ");
                            }
                            Map.Append("}\r\n");

                            sizeMax += bufSize;
                        }
                        else
                        {
                            Map.Append("        " + tn.Text + ": Outline font can be stored in FROM2 only\r\n");
                        }
                        break;
                }
            }
            // Returns bytes used, not an address. packSizeSum0827 returns the last used address
            // instead.
            return sizeMax;
        }

        /// <summary>
        /// Calculate size of image data
        /// </summary>
        /// <param name="treenode"></param>
        /// <returns></returns>
        private int packSizeSum0827( TreeNode treenode , int nest , int startAddress )
        {
            // This is the highest byte address used by this folder and its subfolders, counted
            // inclusively. Because it starts at startAddress, an empty folder returns startAddress
            // itself.
            int maxAddress = startAddress;

            // This has the role sizeMax has in packSizeSum: bytes since the folder start, table
            // included, and the offset written for each packed image.
            int imageSize = 0;

            nest++;
            string nestCode = new string( ' ' ,  nest * 4 );

            GTModule.imageFormat format = ((Folder)treenode.Tag).imageFormat; //global imageFormat
            // Unlike packSizeSum, a format of None is also resolved to the display's native
            // format.
            if( format == GTModule.imageFormat.NativeFormat || format == GTModule.imageFormat.None )
            {
                format = GT.NativeColorFormat;
            }

            int width = ((Folder)treenode.Tag).width; //local width
            int height = ((Folder)treenode.Tag).height; //local height
            if( width <= 0 || height <= 0 )
            {
                width = height = 0;
            }

            bool package = false;   // image package flag

            int startPtr = memoryAddress;
            int imageNo = -1;

            // Besides the four packed formats, the three packed dither variants also get an index
            // table.
            if( ( format == GTModule.imageFormat.MonochromePacked )
                | ( format == GTModule.imageFormat.Color6bitPacked )
                | ( format == GTModule.imageFormat.Color12bitPacked )
                | ( format == GTModule.imageFormat.Color24Packed )
                | ( format == GTModule.imageFormat.MonochromePackedDither )
                | ( format == GTModule.imageFormat.Color6bitPackedDither )
                | ( format == GTModule.imageFormat.Color12bitPackedDither ) )
            {
                package = true;
                imageNo = 0;

                // set package addres index

                Map.Append( memoryAddress.ToString( "X8" ) + "h" + nestCode + "Pakaged image index table" );
                foreach( TreeNode tn in treenode.Nodes )
                {
                    if( tn.ImageIndex == 2 )
                    {
                        imageNo++;
                    }
                }
                imageSize = imageNo * 16;
                // Each used area is stored as two list entries, start and inclusive end. Example:
                // a 3-image table at 0x1000 adds 0x1000 and 0x102F.
                usedMemList.Add( memoryAddress );
                usedMemList.Add( memoryAddress + imageSize - 1 );

                Map.Append( "  " + imageNo + " images.\r\n" );

                for( int i = 0 ; i < imageNo * 16 ; i++ )
                {
                    memoryImage[memoryAddress++] = 0x00;
                }

                imageNo = 0;
            }


            foreach( TreeNode tn in treenode.Nodes )
            {                                

                //--タスクキル時の値を返す方法がなさそうなので、条件式をチェックして、値を修正する
                countNode++;

                int Value = countNode * 100 / numberOfNodes;

                if( Value < toolStripProgressBar1.Minimum ) { Value = toolStripProgressBar1.Minimum; }

                if( Value > toolStripProgressBar1.Maximum ) { Value = toolStripProgressBar1.Maximum; }

                toolStripProgressBar1.Value = Value;

                this.Refresh();

                switch( tn.ImageIndex )
                {
                    // folder
                    case 1:

                        // startAddress set 
                        int startPtr0 = memoryAddress;
                        // A subfolder with its own startAddress above 0 is laid out at that
                        // address. The cursor is restored afterward, but the startAddress
                        // parameter keeps the new value for later children of this folder.
                        bool resetStartAddress = false;
                        if (((Folder)(tn.Tag)).startAddress > 0)
                        {
                            memoryAddress = startAddress = ((Folder)(tn.Tag)).startAddress;
                            resetStartAddress = true;
                        }

                        Map.Append(memoryAddress.ToString("X8") + "h" + nestCode + tn.Text + "\r\n");
                        int endPtr0;
                        // The child returns its last used address, and the distance from
                        // startAddress is added to imageSize. Example: startAddress 0x1000 and a
                        // child ending at 0x17FF add 0x7FF.
                        imageSize += (endPtr0 = packSizeSum0827(tn, nest, startAddress)) - startAddress;
                        maxAddress = Math.Max(maxAddress, endPtr0);

                        // reset startAddress
                        if (resetStartAddress)
                        {
                            // Restoring the cursor makes later siblings continue where they would
                            // have been, so a relocated folder does not push them along.
                            memoryAddress = startPtr0;
                        }

                        break;

                    //image
                    case 2:

                        // add code start index
                        usedMemList.Add(memoryAddress);

                        // check local image pars
                        if ((tn.Parent.Text == "Design_Folder") || ((tn.Level > 2) && tn.Parent.Parent.Text == "Design_Folder"))
                        {
                           width = ((Folder)tn.Tag).width;
                           height = ((Folder)tn.Tag).height; 
                        }

                        // The same "Design_Folder" test replaces the format with the node's own.
                        // Here it also matches a node with that name itself, and a grandparent
                        // from level 2 on.
                        if((tn.Text== "Design_Folder") || ((tn.Level >= 1) && tn.Parent.Text == "Design_Folder") || ((tn.Level >= 2) && tn.Parent.Parent.Text=="Design_Folder"))
                        {
                            format = ((Folder)tn.Tag).imageFormat;                            
                        }

                        int imgSize, X, Y;

                        imgSize = getSizeOfImage(tn.Name, format, out X, out Y, width, height);
                        // A zero size is only logged, and layout goes on from whatever the cursor
                        // now shows.
                        if (imgSize == 0)
                        {
                            Map.Append("//  Fail to Open file.\r\n");
                        }

                        //--インデックス、コード境界チェック用
                        imgSize = memoryAddress - (int)usedMemList[usedMemList.Count - 1];
                        usedMemList.Add(memoryAddress - 1);
                        maxAddress = Math.Max(maxAddress, memoryAddress - 1);

                        if (package)
                        {
                            // The table entry is found the same way as in packSizeSum, with
                            // imageSize in place of sizeMax, so the table start is the cursor
                            // minus imageSize minus imgSize.
                            long idxPtr = memoryAddress - imageSize - imgSize + imageNo * 16;

                            // offset address                            
                            memoryImage[idxPtr++] = (byte)((imageSize >> 24) & 0xff);
                            memoryImage[idxPtr++] = (byte)((imageSize >> 16) & 0xff);
                            memoryImage[idxPtr++] = (byte)((imageSize >> 8) & 0xff);
                            memoryImage[idxPtr++] = (byte)(imageSize & 0x000000ff);

                            // skip check biye
                            idxPtr += 2;

                            // X address
                            memoryImage[idxPtr++] = (byte)((X >> 8) & 0xff);
                            memoryImage[idxPtr++] = (byte)(X & 0x00ff);

                            // Y address
                            memoryImage[idxPtr++] = (byte)((Y >> 8) & 0xff);
                            memoryImage[idxPtr++] = (byte)(Y & 0x00ff);

                            //-- format
                            memoryImage[idxPtr++] = (byte)format;

                            if (imageNo >= 0)
                            {
                                //-- log
                                Map.Append("        " + nestCode + tn.Text
                                    + " index=" + imageNo.ToString()
                                    + " offset = " + imageSize.ToString("X8") + "h X = " + X.ToString() + " Y = " + Y.ToString()
                                    + " fmt = " + format.ToString() + "(" + ((byte)format).ToString("X2") + "h)\r\n"
                                    );


                                byte[] code;
                                int size;
                                switch (rootMemory)
                                {
                                    case GTModule.memoryType.ImageRam:
                                        // The command takes the folder's own imageFormat from its
                                        // Tag, not the resolved format written into the table
                                        // entry.
                                        code = GT.packagedDownloadedBitImageDisplay(GTModule.memory.RAM, memoryAddress - imageSize - imgSize, imageNo, ((Folder)treenode.Tag).imageFormat, out size);
                                        Map.Append("        " + nestCode + "[");
                                        for (int i = 0; i < size; i++)
                                        {
                                            Map.Append(code[i].ToString("X2") + "h ");
                                        }
                                        Map.Append("]\r\n");
                                        break;

                                    case GTModule.memoryType.FROM2:
                                        code = GT.packagedDownloadedBitImageDisplay(GTModule.memory.FROM2, memoryAddress - imageSize - imgSize, imageNo, ((Folder)treenode.Tag).imageFormat, out size);
                                        Map.Append("        " + nestCode + "[");
                                        for (int i = 0; i < size; i++)
                                        {
                                            Map.Append(code[i].ToString("X2") + "h ");
                                        }
                                        Map.Append("]\r\n");
                                        break;
                                }
                            }


                            imageNo++;

                        }
                        else
                        {
                            Map.Append((memoryAddress - imgSize).ToString("X8") + "h" + nestCode +
                                "Image:    " + tn.Text
                                 + " X=" + X.ToString() + " Y=" + Y.ToString() + " format=" + format.ToString() + "(" + ((byte)format).ToString("X2") + "h)\r\n");

                            int roundX = X;
                            if( ( format == GTModule.imageFormat.Monochrome ) | ( format == GTModule.imageFormat.MonochromePacked ) )
                            {
                                roundX = (roundX + 7) & 0x7ffffff8;
                            }

                            byte[] code;
                            int size;
                            switch( rootMemory )
                            {
                                case GTModule.memoryType.ImageRam:

                                    code = GT.downloadedBitImageDisplay(GTModule.memory.RAM,
                                        memoryAddress - imgSize, roundX, Math.Min(X, GT.X), Math.Min(Y, GT.Y),
                                        format, out size);
                                    Map.Append("         " + nestCode + "[");
                                    for (int i = 0; i < size; i++)
                                    {
                                        Map.Append(code[i].ToString("X2") + "h ");
                                    }
                                    Map.Append("]\r\n");

                                    break;

                                case GTModule.memoryType.FROM2:
                                    // Under FROM2 the full X and Y are passed. The RAM branch
                                    // limits them to GT.X and GT.Y.
                                    code = GT.downloadedBitImageDisplay(GTModule.memory.FROM2,
                                        memoryAddress - imgSize, roundX, X, Y,
                                        format, out size);
                                    Map.Append("         " + nestCode + "[");
                                    for (int i = 0; i < size; i++)
                                    {
                                        Map.Append(code[i].ToString("X2") + "h ");
                                    }
                                    Map.Append("]\r\n");
                                    break;
                            }
                        }

                        imageSize += imgSize;

                        break;

                    //document
                    case 3:

                        int startPtr1;
                        startPtr1 = memoryAddress;

                        // string table is not a file, hence need to check sting table
                        if (!File.Exists(tn.Name))
                        {
                            break;
                        }

                        StreamReader sr = new StreamReader(tn.Name);
                        // The whole file is read as text, and leading white space is trimmed so it
                        // cannot hide the string-table header.
                        string buf = sr.ReadToEnd().TrimStart();
                        sr.Dispose();

                        // String Table reqrite

                        if (buf.StartsWith("//String Table\r\n"))
                        {
                            StringTableEdit stEd = new StringTableEdit();
                            if (stEd.fillTable(buf))
                            {
                                // The first grid column holds the row names and the rest are
                                // string columns. The last grid row is left out of the layout.
                                int cols = stEd.dataGridViewList.Rows[0].Cells.Count - 1;
                                int rows = stEd.dataGridViewList.Rows.Count - 1;

                                startPtr1 = memoryAddress;                                

                                Map.Append(memoryAddress.ToString("X8") + "h" + nestCode + "String_Table: " + tn.Text + "\r\n");

                                // read string pointer
                                memoryAddress += cols * rows * 4;
                                for (int rowNo = 0; rowNo < rows; rowNo++)
                                {
                                    // print String Table enum
                                    Map.Append((rowNo * cols * 4 + startPtr1).ToString("X8")).Append("h").Append(nestCode).Append(stEd.dataGridViewList.Rows[rowNo].Cells[0].Value.ToString()).Append("\r\n");

                                    // copt String pointer
                                    for (int colNo = 1; colNo <= cols; colNo++)
                                    {
                                        // The cell for row r and column c uses slot ((r * cols) +
                                        // (c - 1)) * 4 and holds the string's address low byte
                                        // first. The packed index offsets are written high byte
                                        // first. Example: with 3 columns, row 1 column 2 is at
                                        // byte 16.
                                        memoryImage[((rowNo * cols) + (colNo - 1)) * 4 + startPtr1] = (byte)(memoryAddress & 0xff);
                                        memoryImage[((rowNo * cols) + (colNo - 1)) * 4 + startPtr1 + 1] = (byte)((memoryAddress >> 8) & 0xff);
                                        memoryImage[((rowNo * cols) + (colNo - 1)) * 4 + startPtr1 + 2] = (byte)((memoryAddress >> 16) & 0xff);
                                        memoryImage[((rowNo * cols) + (colNo - 1)) * 4 + startPtr1 + 3] = (byte)((memoryAddress >> 24) & 0xff);

                                        // convert string
                                        var bufs = convCode2ascii(stEd.dataGridViewList.Rows[rowNo].Cells[colNo].Value.ToString() + "\0") ;
                                        var mem = Encoding.UTF8.GetBytes(bufs);

                                        // and write string
                                        Array.Copy( mem , 0 , memoryImage ,memoryAddress , mem.Length );
                                        memoryAddress += mem.Length;
                                        
                                    }
                                }
                                // The column headers are written to the map as an enum list, one
                                // per line, with commas between them.
                                Map.Append("         ").Append(nestCode).Append("#ENUM = \r\n");
                                for (int i = 1; i <= cols; i++)
                                {
                                    Map.Append("         ").Append("    ").Append(nestCode).Append(stEd.dataGridViewList.Columns[i].HeaderText);
                                    if (i == cols)
                                    {
                                        Map.Append("\r\n");
                                    }
                                    else
                                    {
                                        Map.Append(",\r\n");
                                    }
                                }
                                Map.Append("\r\n");                                
                            }

                            // add code start index
                            usedMemList.Add(startPtr1);
                            usedMemList.Add(memoryAddress - 1);

                            stEd.Dispose();
                            break;
                        }

                        // Any other existing file is copied as a plain document, using the same
                        // extension rules as getSizeOfDocument.
                        int bufSize = getSizeOfDocument(tn.Name, format);

                        Map.Append(memoryAddress.ToString("X8") + "h" + nestCode + "Document: " + tn.Text + " size =" + bufSize.ToString("X8") + "h\r\n");

                        imageSize += bufSize;

                        // add code start index
                        usedMemList.Add(memoryAddress);
                        // The end entry is inclusive. A failed load of size 0 records an end one
                        // byte before the start.
                        usedMemList.Add(memoryAddress+bufSize-1);

                        memoryAddress += bufSize;
                        if (memoryAddress - 1 > maxAddress ) { maxAddress = memoryAddress - 1 ; }

                        break;

                    //font
                    case 4:

                        if (rootMemory == GTModule.memoryType.FROM2)
                        {
                            // add code start index
                            usedMemList.Add(memoryAddress);

                            bufSize = getSizeOfFont(tn.Name, format);

                            // add code start index
                            usedMemList.Add(memoryAddress + bufSize - 1);

                            Map.Append(memoryAddress.ToString("X8")).Append("h").Append(nestCode).Append("Font:     ").Append(tn.Text).Append(" size =").Append(bufSize.ToString("X8")).Append("h\r\n");

                            Map.Append( "//       ").Append(nestCode).Append("Path:").Append(tn.Name).Append("\r\n");

                            // The font's family name is added to the map, or getFontName's failure
                            // text if the file cannot be read.
                            Map.Append("//       ").Append(nestCode).Append("Name:").Append(getFontName(tn.Name)).Append("\r\n");

                            byte[] code;
                            int size;

                            code = GT.characterTableType(GTModule.characterTable.UTF8, out size);

                            Map.Append("//      Character table type\r\n        ").Append(nestCode).Append("{");
                            for (int i = 0; i < size; i++)
                            {
                                Map.Append(code[i].ToString("X2") + "h ");
                            }
                            Map.Append("}\r\n");

                            // The cursor has not moved yet, so memoryAddress is the font's start
                            // address here.
                            code = GT.UserFontAddAndSize(memoryAddress, bufSize, out size);
                            Map.Append("//      User Font Address and Size Set\r\n        " +nestCode + "{");
                            for (int i = 0; i < size; i++)
                            {
                                Map.Append(code[i].ToString("X2") + "h ");
                            }
                            Map.Append("}\r\n");

                            code = GT.outlineFontTypeSelect(GTModule.outlineFontType.UserSuppliedFont, out size);
                            Map.Append("//      Outline Font Type Select\r\n        ").Append(nestCode).Append("{");
                            for (int i = 0; i < size; i++)
                            {
                                Map.Append(code[i].ToString("X2") + "h ");
                            }
                            Map.Append("}\r\n");

                            code = GT.fontSizeSelect(GTModule.fontSize.OutlineFont, out size);
                            Map.Append("//      Font Size Selction\r\n        ").Append(nestCode).Append("{");
                            for (int i = 0; i < size; i++)
                            {
                                Map.Append(code[i].ToString("X2") + "h ");
                            }
                            Map.Append("}\r\n");

                            code = GT.outlineFontSize(0, 0, 0, 0, out size);
                            Map.Append("//      Outline Font Size\r\n        ").Append(nestCode).Append("{");
                            for (int i = 0; i < size; i++)
                            {
                                Map.Append(code[i].ToString("X2") + "h ");
                            }
                            Map.Append("}\r\n\r\n");

                            Map.Append("\r\n");
                            imageSize += bufSize;
                            memoryAddress += bufSize;
                            maxAddress = Math.Max(maxAddress, memoryAddress-1);

                        }
                        else
                        {
                            Map.Append("        " + tn.Text + ": Outline font can be stored in FROM2 only\r\n");
                        }

                        break;
                    
                    default:
                        break;
                }

                // After every child the maximum is raised to the last byte used, which also covers
                // string tables and image kinds that do not set it themselves.
                maxAddress = Math.Max(maxAddress, memoryAddress - 1);
            }
            // Returns the last used address, inclusive. A caller gets a byte count only by
            // subtracting the start.
            return maxAddress;
        }

        /// <summary>
        /// 「\r」を「CR」に代替変換
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        private string convCode2ascii( string s )
        {
            // Each escape is replaced by the one-character string decoded from a single UTF-8
            // byte, which for these values below 0x80 is the same control character.
            Byte[] code = new Byte[1];
            string temp;


            // Only the two-character sequences backslash-r, backslash-n, backslash-b and
            // backslash-t are replaced, by CR, LF, backspace and tab. Example: the text a\nb
            // becomes a, LF, b. Any other backslash sequence stays as it is.
            code[0] = 0x0d;
            temp = Encoding.UTF8.GetString(code);
            s = s.Replace("\\r", temp);

            code[0] = 0x0a;
            temp = Encoding.UTF8.GetString(code);
            s = s.Replace("\\n", temp);

            code[0] = 0x08;
            temp = Encoding.UTF8.GetString(code);
            s = s.Replace("\\b", temp);

            code[0] = 0x09;
            temp = Encoding.UTF8.GetString(code);
            s = s.Replace("\\t", temp);

            return s;
        }

        /// <summary>
        /// Get true type font name
        /// </summary>
        /// <param name="fontFile"></param>
        /// <returns></returns>
        private string getFontName( string fontFile )
        {            
            string fontName = "";

            // The first family in the private collection gives the name. Failure texts are
            // returned in its place, so the map always has something to print.
            if( File.Exists( fontFile ) )
            {
                PrivateFontCollection pfc = new PrivateFontCollection();
                try
                {
                    pfc.AddFontFile( fontFile );
                    // A file that loads but yields no family throws at Families[0], and the
                    // failure text is returned instead.
                    fontName = pfc.Families[0].Name;
                }
                catch
                {
                    fontName = "Fail to Open Font File.";
                }
                pfc.Dispose();

            }
            else
            {
                fontName = "Font File Not Found.";
            }
            return fontName;
        }

        /// <summary>
        /// Formats i with the given format string, blanks leading zeros except the last digit, and
        /// puts a space before each group of three counted from the right. Example: 1234 with "D6"
        /// gives "001234", then "  1234", and finally "   1 234".
        /// </summary>
        private String toString( int i, string digits )
        {
            string code = i.ToString( digits );
            char[] c = code.ToCharArray();

            // The loop stops one short of the end, so a value of zero keeps its final "0".
            for( int j = 0 ; j < code.Length - 1 ; j++ )
            {
                if( c[j] != '0' ) break;
                c[j] = ' ';
            }

            string cod = "";
            for( int j = 0 ; j < code.Length ; j++ )
            {
                // A space goes in front of every position whose distance from the end is a
                // multiple of 3, including the first position when the length is such a multiple.
                if( ( ( code.Length - j ) % 3 ) == 0 ) cod += " ";
                cod += new string( c[j] , 1 );
            }

            return cod;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonMap_Click( object sender , System.EventArgs e )
        {
            // Buttons and tools stay disabled while compile runs and are enabled again after it
            // returns.
            enableConversionButtons( false );
            updateToolsEnable( false );

            // 「dataGridview」にフォーカスのある状態で「mapファイルの作成」を実行するとレイアウト不正で [ViewMaps.ViewMapFile]呼出し失敗となる。とりあえず回避策
            Form1.treeChanged = treeChanged;

            // The three flags are passed to compile unchanged, and the map output is produced
            // inside that call.
            compile(false, true , false );

            enableConversionButtons( true );
            updateToolsEnable( true );
        }

        /// <summary>
        /// スペース区切りの文字列を配列化
        /// </summary>
        /// <param name="st"></param>
        /// <returns></returns>
        private List<string> getWords( string st , List<string> sepalaters )
        {
            List<string> arr = new List<string>();

            // White space is trimmed and runs of spaces are collapsed to one. Then every separator
            // string becomes ';', and the text is split on ';'.
            st = st.Trim();
            while( st.IndexOf( "  " ) >= 0 ) st = st.Replace( "  " , " " );
            foreach( string sepalater in sepalaters )
            {
                // A ';' already in the input also splits words. Two separators in a row produce an
                // empty entry, but a trailing separator adds none. Example: "a  b,c" with
                // separators " " and "," gives a, b, c.
                st = st.Replace( sepalater , ";" );
            }

            while( st.Length > 0 )
            {
                if( st.IndexOf( ";" ) == -1 )
                {
                    arr.Add( st );
                    st = "";
                }
                else
                {
                    arr.Add( st.Substring( 0 , st.IndexOf( ";" ) ) );
                    try
                    {
                        st = st.Substring( st.IndexOf( ";" ) + 1 );
                    }
                    catch
                    {
                        st = "";
                    }
                }
            }
            return arr;
        }

        /// <summary>
        /// コード境界チェック
        /// </summary>
        /// <param name="usedMemL"></param>
        /// <returns></returns>
        private Boolean checkUsedMemList(ref ArrayList usedMemL)
        {
            // usedMemL must hold an even number of boxed ints as start/inclusive-end pairs. The
            // method returns false as soon as two kept ranges overlap.
            ArrayList tmpUsedMemList = new ArrayList();

            // Merge pass: when another range starts one past this range's end, this range takes
            // over that range's end and the other collapses to start equal end. Passes repeat
            // until nothing changes. Example: 0x10..0x1F and 0x20..0x2F become 0x10..0x2F and
            // 0x20..0x20.
            bool sortF = true;
            while (sortF)
            {
                sortF = false;
                for (int i = 0; i < usedMemL.Count; i += 2)
                {
                    int e = (int)usedMemL[i];
                    int ee = (int)usedMemL[i + 1] + 0x01;
                    for (int j = 0; j < usedMemL.Count; j += 2)
                    {
                        if ((int)usedMemL[j] == ee)
                        {
                            usedMemL[i + 1] = (int)usedMemL[j + 1];
                            usedMemL[j + 1] = usedMemL[j];
                            sortF = true;
                        }
                    }
                }
            }

            // Pairs with start equal to end are dropped. This removes the ranges merged away
            // above, and also any range of a single byte.
            for (int i = 0; i < usedMemL.Count; i += 2)
            {
                if ((int)usedMemL[i] != (int)usedMemL[i + 1])
                {
                    tmpUsedMemList.Add((int)usedMemL[i]);
                    tmpUsedMemList.Add((int)usedMemL[i + 1]);
                }
            }
            // The caller's list is replaced by the filtered one through the ref parameter.
            usedMemL = tmpUsedMemList;

            // Each pair is compared with every later pair. Ranges clash if they share a start or
            // if either start falls inside the other inclusive range. Example: 0x1000..0x10FF and
            // 0x10F0..0x1200 return false. An empty list returns true.
            for (int i = 0; i < (usedMemL.Count - 2); i += 2)
            {
                for (int j = i + 2; j < usedMemL.Count; j += 2)
                {
                    if ((int)usedMemL[i] < (int)usedMemL[j])
                    {
                        if ((int)usedMemL[i + 1] >= (int)usedMemL[j])
                        {
                            return false;
                        }
                    }
                    else if ((int)usedMemL[i] == (int)usedMemL[j])
                    {
                        return false;
                    }
                    else if ((int)usedMemL[i] > (int)usedMemL[j])
                    {
                        if ((int)usedMemL[j + 1] >= (int)usedMemL[i])
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

    }//class
}//namespace
