/*
 * Builds the right-click menu of the command box txtCmd and holds the form's closing and
 * Japanese-labelling routines. Each menu item writes a fixed command snippet into txtCmd, at the
 * caret or over the selection: bracketed hex byte groups followed by a quote-led remark.
 * addContextMenu2txtCmd needs firmVersion to be set first, because that value picks the
 * touch-package labels and decides whether the rotation menu is added. displayStatusSend and
 * touchSettingPackage choose their snippet by matching the clicked item's Text, which ties menu
 * labels to switch cases. On closing, the form writes settings and command lines to config.txt and
 * the top tree level to tree.bin beside the executable, each through a temp file, and may
 * recompile images.
 */
using System;
using System.Windows.Forms;

namespace GTOMP
{
    internal partial class FormPack : Form
    {
        /// <summary>
        /// Creates one ContextMenu, fills it with submenus whose items are bound to this file's
        /// handlers, and attaches it to txtCmd. Calling it again replaces txtCmd's menu with a new
        /// one and does not add to the old one.
        /// </summary>
        private void addContextMenu2txtCmd()
        {
            // The menu object is handed to txtCmd partway through. Items added after that still
            // show, because txtCmd holds this same object and not a snapshot.
            ContextMenu contextMenu2Cmd = new ContextMenu();
            MenuItem newMenu;

            newMenu = new MenuItem("Start MACRO");
            contextMenu2Cmd.MenuItems.Add(newMenu);
            // Each Add(text, handler) call creates a submenu item and wires its Click. In this
            // group every handler ignores sender and inserts one fixed line, so the label text
            // only matters to the user.
            newMenu.MenuItems.Add("RAM", new EventHandler(StartRamMacro));
            newMenu.MenuItems.Add("FROM1", new EventHandler(StartMacro1));
            newMenu.MenuItems.Add("FROM2", new EventHandler(StartMacro2));
            newMenu.MenuItems.Add("FROM3", new EventHandler(StartMacro3));
            newMenu.MenuItems.Add("FROM4", new EventHandler(StartMacro4));

            newMenu = new MenuItem("Start PMACRO");
            contextMenu2Cmd.MenuItems.Add(newMenu);
            newMenu.MenuItems.Add("RAM", new EventHandler(StartRamPMacro));
            newMenu.MenuItems.Add("FROM1", new EventHandler(StartPMacro1));
            newMenu.MenuItems.Add("FROM2", new EventHandler(StartPMacro2));
            newMenu.MenuItems.Add("FROM3", new EventHandler(StartPMacro3));
            newMenu.MenuItems.Add("FROM4", new EventHandler(StartPMacro4));

            newMenu = new MenuItem("Set Autoexec");
            contextMenu2Cmd.MenuItems.Add(newMenu);
            newMenu.MenuItems.Add("OFF", new EventHandler(AutoOFF));
            newMenu.MenuItems.Add("FROM MACRO1", new EventHandler(AutoMacro1));
            newMenu.MenuItems.Add("FROM MACRO2", new EventHandler(AutoMacro2));
            newMenu.MenuItems.Add("FROM MACRO3", new EventHandler(AutoMacro3));
            newMenu.MenuItems.Add("FROM MACRO4", new EventHandler(AutoMacro4));
            newMenu.MenuItems.Add("FROM PMACRO1", new EventHandler(AutoPMacro1));
            newMenu.MenuItems.Add("FROM PMACRO2", new EventHandler(AutoPMacro2));
            newMenu.MenuItems.Add("FROM PMACRO3", new EventHandler(AutoPMacro3));
            newMenu.MenuItems.Add("FROM PMACRO4", new EventHandler(AutoPMacro4));

            // A MenuItem whose text is "-" shows as a separator line in WinForms menus.
            contextMenu2Cmd.MenuItems.Add(new MenuItem("-"));
            newMenu = new MenuItem("Touch Panel Data Transmit ON/OFF");
            contextMenu2Cmd.MenuItems.Add(newMenu);
            newMenu.MenuItems.Add("ON", new EventHandler(TouchpanelDataTransON));
            newMenu.MenuItems.Add("OFF", new EventHandler(TouchpanelDataTransOFF));

            newMenu = new MenuItem("Touch setting package selection");
            contextMenu2Cmd.MenuItems.Add(newMenu);
            // The compare is a plain unsigned integer test against firmVersion. Values below the
            // constant get the same five items with a "[F1.20 and later]" suffix.
            // touchSettingPackage has a case for both spellings, so either branch gives a working
            // click.
            if (firmVersion >= 0x312E3230u)
            {
                newMenu.MenuItems.Add("Factory setting", new EventHandler(touchSettingPackage));
                newMenu.MenuItems.Add("Package 1", new EventHandler(touchSettingPackage));
                newMenu.MenuItems.Add("Package 2", new EventHandler(touchSettingPackage));
                newMenu.MenuItems.Add("Package 3", new EventHandler(touchSettingPackage));
                newMenu.MenuItems.Add("Package 4", new EventHandler(touchSettingPackage));
            }
            else
            {
                // The inner spaces pad the labels so the suffixes line up. They are part of the
                // case strings in touchSettingPackage and must stay identical in both places.
                newMenu.MenuItems.Add("Factory setting [F1.20 and later]", new EventHandler(touchSettingPackage));
                newMenu.MenuItems.Add("Package 1       [F1.20 and later]", new EventHandler(touchSettingPackage));
                newMenu.MenuItems.Add("Package 2       [F1.20 and later]", new EventHandler(touchSettingPackage));
                newMenu.MenuItems.Add("Package 3       [F1.20 and later]", new EventHandler(touchSettingPackage));
                newMenu.MenuItems.Add("Package 4       [F1.20 and later]", new EventHandler(touchSettingPackage));
            }
            // Gives this submenu a lookup name. No code in this file reads it.
            newMenu.Name = "TouchSettingPackSelection";
            txtCmd.ContextMenu = contextMenu2Cmd;


            contextMenu2Cmd.MenuItems.Add(new MenuItem("-"));
            newMenu = new MenuItem("Display Status Send");
            contextMenu2Cmd.MenuItems.Add(newMenu);
            // Every item in this submenu goes to displayStatusSend, which chooses the request
            // bytes from the item's Text. A new item here needs a matching case there, or clicking
            // it inserts nothing.
            newMenu.MenuItems.Add("Boot version", new EventHandler(displayStatusSend));
            newMenu.MenuItems.Add("Firmware version", new EventHandler(displayStatusSend));
            newMenu.MenuItems.Add("2 byte character code", new EventHandler(displayStatusSend));
            newMenu.MenuItems.Add("Language type", new EventHandler(displayStatusSend));
            newMenu.MenuItems.Add("Memory checksum", new EventHandler(displayStatusSend));
            newMenu.MenuItems.Add("Product type", new EventHandler(displayStatusSend));
            newMenu.MenuItems.Add("X pixel", new EventHandler(displayStatusSend));
            newMenu.MenuItems.Add("Y pixel", new EventHandler(displayStatusSend));
            // The two spaces before the bracket in the package ID label are part of its case
            // string in displayStatusSend.
            newMenu.MenuItems.Add("Touch setting package name[F1.20 and later]", new EventHandler(displayStatusSend));
            newMenu.MenuItems.Add("Touch setting package ID  [F1.20 and later]", new EventHandler(displayStatusSend));
            newMenu.MenuItems.Add("Touch gain", new EventHandler(displayStatusSend));
            newMenu.MenuItems.Add("Touch threshold", new EventHandler(displayStatusSend));

            contextMenu2Cmd.MenuItems.Add(new MenuItem("-"));
            newMenu = new MenuItem("Setup Outline Font");
            contextMenu2Cmd.MenuItems.Add(newMenu);
            newMenu.MenuItems.Add("Built in Japanese Font", new EventHandler(setOutlineFontJ));

            contextMenu2Cmd.MenuItems.Add(new MenuItem("-"));
            // Added straight to the top level, with no submenu. viewHiddenDisplayMemory builds
            // part of its text from GT.X when it is clicked.
            contextMenu2Cmd.MenuItems.Add("View Hidden Display Memory", new EventHandler(viewHiddenDisplayMemory));
            // The rotation submenu is only created when firmVersion reaches this second threshold.
            // Below it, rotateDisp00..270 are not reachable from this menu.
            if (firmVersion >= 0x322E3030u)
            {
                contextMenu2Cmd.MenuItems.Add(new MenuItem("-"));
                newMenu = new MenuItem("Rotate Display");
                contextMenu2Cmd.MenuItems.Add(newMenu);
                newMenu.MenuItems.Add("R0", new EventHandler(rotateDisp00));
                newMenu.MenuItems.Add("R90", new EventHandler(rotateDisp90));
                newMenu.MenuItems.Add("R180", new EventHandler(rotateDisp180));
                newMenu.MenuItems.Add("R270", new EventHandler(rotateDisp270));
            }
        }

        /// <summary>
        /// Inserts a four-line snippet: a remark naming the angle, then three byte lines of which
        /// only the last byte of the middle line changes. R0 gives 00h, R90 01h, R180 02h and R270
        /// 03h. For example, rotateDisp180 calls rotateDisplay(180), which inserts "// Set R180"
        /// and a middle line ending "06h 02h". The trailing empty line keeps the next insertion
        /// apart.
        /// </summary>
        private void rotateDisplay(int ang)
        {
            switch(ang)
            {
                case 90:
                    txtCmd.SelectedText = "// Set R90\r\n" +
                                          "1fh 28h 65h 01h 49h 4eh\r\n" +
                                          "1fh 28h 65h 03h 06h 01h\r\n" +
                                          "1fh 28h 65h 02h 4fh 55h 54h\r\n" +
                                          "\r\n";
                    break;

                case 180:
                    txtCmd.SelectedText = "// Set R180\r\n" +
                                          "1fh 28h 65h 01h 49h 4eh\r\n" +
                                          "1fh 28h 65h 03h 06h 02h\r\n" +
                                          "1fh 28h 65h 02h 4fh 55h 54h\r\n" +
                                          "\r\n";
                    break;

                case 270:
                    txtCmd.SelectedText = "// Set R270\r\n" +
                                          "1fh 28h 65h 01h 49h 4eh\r\n" +
                                          "1fh 28h 65h 03h 06h 03h\r\n" +
                                          "1fh 28h 65h 02h 4fh 55h 54h\r\n" +
                                          "\r\n";
                    break;

                // Any angle other than 90, 180 or 270 falls into this branch. For example,
                // rotateDisplay(45) inserts the R0 snippet and raises no error.
                case 0:
                default:
                    txtCmd.SelectedText = "// Set R0\r\n" +
                                          "1fh 28h 65h 01h 49h 4eh\r\n" +
                                          "1fh 28h 65h 03h 06h 00h\r\n" +
                                          "1fh 28h 65h 02h 4fh 55h 54h\r\n" +
                                          "\r\n";
                    break;

            }
        }
        /// <summary>
        /// The four rotateDisp handlers only adapt the EventHandler signature to rotateDisplay's
        /// integer angle.
        /// </summary>
        private void rotateDisp00(Object sender, EventArgs e)
        {
            rotateDisplay(0);
        }

        private void rotateDisp90(Object sender, EventArgs e)
        {
            rotateDisplay(90);
        }

        private void rotateDisp180(Object sender, EventArgs e)
        {
            rotateDisplay(180);
        }
        
        private void rotateDisp270(Object sender, EventArgs e)
        {
            rotateDisplay(270);
        }

        /// <summary>
        /// Inserts a multi-line sample: a cursor command, outline-font setup commands in braces,
        /// each under its own "//" remark, and a quoted test string with Japanese characters to
        /// show the result.
        /// </summary>
        private void setOutlineFontJ(Object sender, EventArgs e)
        {
            txtCmd.SelectedText = "//      Cursor(0,0)\r\n" +
                                  "        {1fh 24h 00h 00h 00h 00h}\r\n" +
                                  "//      Outline Font Type Select\r\n" +
                                  "        {1Fh 28h 67h 08h 00h }\r\n" +
                                  "//      Font Size Selct\r\n" +
                                  "        {1Fh 28h 67h 01h 00h }\r\n" +
                                  "//      Character table type\r\n" +
                                  "        {1Bh 74h FEh }\r\n" +
                                  "//      Outline Font Size\r\n" +
                                  "        {1Fh 28h 67h 06h 00h 00h 00h 00h 00h 00h 00h 00h }\r\n" +
                                  "\r\n" +
                                  "\"ABCDEF 日本語\"\r\n";
        }

        /// <summary>
        /// Inserts one bracketed status request followed by an indented remark that repeats the
        /// label. The request differs only in its trailing byte, or bytes for the checksum case.
        /// </summary>
        private void displayStatusSend(Object sender, EventArgs e)
        {
            // The cast assumes this handler is only wired to MenuItem clicks. A sender of another
            // type throws InvalidCastException.
            String txt = ((MenuItem)sender).Text;

            // No default case. Text that matches no case, such as an edited label, leaves txtCmd
            // unchanged.
            switch (txt)
            {
                case "Boot version":
                    {
                        txtCmd.SelectedText = "[1fh 28h 65h 40h 01h] \r\n   ' " + txt + "\r\n";
                        break;
                    }


                case "Firmware version":
                    {
                        txtCmd.SelectedText = "[1fh 28h 65h 40h 02h] \r\n   ' " + txt + "\r\n";
                        break;
                    }

                case "2 byte character code":
                    {
                        txtCmd.SelectedText = "[1fh 28h 65h 40h 10h] \r\n   ' " + txt + "\r\n";
                        break;
                    }

                case "Language type":
                    {
                        txtCmd.SelectedText = "[1fh 28h 65h 40h 11h] \r\n   ' " + txt + "\r\n";
                        break;
                    }

                case "Memory checksum":
                    {
                        // This request is two bytes longer than the others in this switch.
                        txtCmd.SelectedText = "[1fh 28h 65h 40h 20h 00h 40h] \r\n   ' " + txt + "\r\n";
                        break;
                    }

                case "Product type":
                    {
                        txtCmd.SelectedText = "[1fh 28h 65h 40h 30h] \r\n   ' " + txt + "\r\n";
                        break;
                    }

                case "X pixel":
                    {
                        txtCmd.SelectedText = "[1fh 28h 65h 40h 40h] \r\n   ' " + txt + "\r\n";
                        break;
                    }

                case "Y pixel":
                    {
                        txtCmd.SelectedText = "[1fh 28h 65h 40h 41h] \r\n   ' " + txt + "\r\n";
                        break;
                    }

                case "Touch setting package name[F1.20 and later]":
                    {
                        // The last four cases add a third remark line on firmware requirements to
                        // the snippet.
                        txtCmd.SelectedText = "[1fh 28h 65h 40h 70h] \r\n   ' " + txt + "\r\n    ' F1.20 or Later\r\n";
                        break;
                    }

                case "Touch setting package ID  [F1.20 and later]":
                    {
                        txtCmd.SelectedText = "[1fh 28h 65h 40h 71h] \r\n   ' " + txt + "\r\n    ' F1.20 or Later\r\n";
                        break;
                    }

                case "Touch gain":
                    {
                        txtCmd.SelectedText = "[1fh 28h 65h 40h 72h] \r\n   ' " + txt + "\r\n    ' F1.20 or Later\r\n";
                        break;
                    }

                case "Touch threshold":
                    {
                        txtCmd.SelectedText = "[1fh 28h 65h 40h 73h] \r\n   ' " + txt + "\r\n    ' F1.20 or Later\r\n";
                        break;
                    }
            }
        }

        /// <summary>
        /// Picks one of five byte sequences by the clicked item's Text; only the final byte
        /// differs, 00h for the factory setting and 01h–04h for packages 1–4. The suffixed labels
        /// used below the firmware threshold give the same bytes plus an extra remark line. Unknown
        /// text inserts nothing.
        /// </summary>
        private void touchSettingPackage(Object sender, EventArgs e)
        {
            String s = ((MenuItem)sender).Text;
            switch(s)
            {
                case "Factory setting":
                    txtCmd.SelectedText = "[1fh 4bh 70h 10h 00h] \r\n ' Touch Setting Package = Factory Setting\r\n";
                    break;
                case "Package 1":
                    txtCmd.SelectedText = "[1fh 4bh 70h 10h 01h] \r\n ' Touch Setting Package = 1\r\n";
                    break;
                case "Package 2":
                    txtCmd.SelectedText = "[1fh 4bh 70h 10h 02h] \r\n ' Touch Setting Package = 2\r\n";
                    break;
                case "Package 3":
                    txtCmd.SelectedText = "[1fh 4bh 70h 10h 03h] \r\n ' Touch Setting Package = 3\r\n";
                    break;
                case "Package 4":
                    txtCmd.SelectedText = "[1fh 4bh 70h 10h 04h] \r\n ' Touch Setting Package = 4\r\n";
                    break;
                // These cases match the padded labels created in the lower-firmware branch of
                // addContextMenu2txtCmd character for character.
                case "Factory setting [F1.20 and later]":
                    txtCmd.SelectedText = "[1fh 4bh 70h 10h 00h] \r\n ' Touch Setting Package = Factory Setting\r\n ' F1.20 or Later is required.\r\n";
                    break;
                case "Package 1       [F1.20 and later]":
                    txtCmd.SelectedText = "[1fh 4bh 70h 10h 01h] \r\n ' Touch Setting Package = 1\r\n ' F1.20 or Later is required.\r\n";
                    break;
                case "Package 2       [F1.20 and later]":
                    txtCmd.SelectedText = "[1fh 4bh 70h 10h 02h] \r\n ' Touch Setting Package = 2\r\n ' F1.20 or Later is required.\r\n";
                    break;
                case "Package 3       [F1.20 and later]":
                    txtCmd.SelectedText = "[1fh 4bh 70h 10h 03h] \r\n ' Touch Setting Package = 3\r\n ' F1.20 or Later is required.\r\n";
                    break;
                case "Package 4       [F1.20 and later]":
                    txtCmd.SelectedText = "[1fh 4bh 70h 10h 04h] \r\n ' Touch Setting Package = 4\r\n ' F1.20 or Later is required.\r\n";
                    break;
            }

        }
        /// <summary>
        /// TouchPackage_0..4 each insert a fixed package-select line with a firmware remark. They
        /// use the same bytes as touchSettingPackage but lay out the remark differently.
        /// </summary>
        private void TouchPackage_0(Object sender, EventArgs e)
        {
            txtCmd.SelectedText = "[1fh 4bh 70h 10h 00h] \r\n' Touch Setting Package = Factory Setting \r\n 'F1.20 or Later\r\n";
        }
        private void TouchPackage_1(Object sender, EventArgs e)
        {
            txtCmd.SelectedText = "[1fh 4bh 70h 10h 01h] ' Touch Setting Package=1\r\n 'F1.20 or Later\r\n";
        }
        private void TouchPackage_2(Object sender, EventArgs e)
        {
            txtCmd.SelectedText = "[1fh 4bh 70h 10h 02h] ' Touch Setting Package=2\r\n 'F1.20 or Later\r\n";
        }

        private void TouchPackage_3(Object sender, EventArgs e)
        {
            txtCmd.SelectedText = "[1fh 4bh 70h 10h 03h] ' Touch Setting Package=3\r\n 'F1.20 or Later\r\n";
        }

        private void TouchPackage_4(Object sender, EventArgs e)
        {
            txtCmd.SelectedText = "[1fh 4bh 70h 10h 04h] ' Touch Setting Package=4\r\n 'F1.20 or Later\r\n";
        }
        /// <summary>
        /// StartRamMacro and StartMacro1..4 share one byte pattern and differ only in the third
        /// byte: 00h for RAM, 01h–04h for FROM1–4.
        /// </summary>
        private void StartRamMacro(Object sender, EventArgs e)
        {
            txtCmd.SelectedText = "[1fh 5eh 00h 00h 00h] ' Start RAM MACRO\r\n";
        }

        private void StartMacro1(Object sender, EventArgs e)
        {
            txtCmd.SelectedText = "[1fh 5eh 01h 00h 00h] ' Start FROM MACRO1\r\n";
        }

        private void StartMacro2(Object sender, EventArgs e)
        {
            txtCmd.SelectedText = "[1fh 5eh 02h 00h 00h] ' Start FROM MACRO2\r\n";
        }

        private void StartMacro3(Object sender, EventArgs e)
        {
            txtCmd.SelectedText = "[1fh 5eh 03h 00h 00h] ' Start FROM MACRO3\r\n";
        }

        private void StartMacro4(Object sender, EventArgs e)
        {
            txtCmd.SelectedText = "[1fh 5eh 04h 00h 00h] ' Start FROM MACRO4\r\n";
        }

        /// <summary>
        /// The PMACRO handlers use the same pattern with the third byte's high bit set: 80h for
        /// RAM, 81h–84h for FROM1–4.
        /// </summary>
        private void StartRamPMacro(Object sender, EventArgs e)
        {
            txtCmd.SelectedText = "[1fh 5eh 80h 00h 00h] ' Start RAM PMACRO\r\n";
        }

        private void StartPMacro1(Object sender, EventArgs e)
        {
            txtCmd.SelectedText = "[1fh 5eh 81h 00h 00h] ' Start FROM PMACRO1\r\n";
        }

        private void StartPMacro2(Object sender, EventArgs e)
        {
            txtCmd.SelectedText = "[1fh 5eh 82h 00h 00h] ' Start FROM PMACRO2\r\n";
        }

        private void StartPMacro3(Object sender, EventArgs e)
        {
            txtCmd.SelectedText = "[1fh 5eh 83h 00h 00h] ' Start FROM PMACRO3\r\n";
        }

        private void StartPMacro4(Object sender, EventArgs e)
        {
            txtCmd.SelectedText = "[1fh 5eh 84h 00h 00h] ' Start FROM PMACRO4\r\n";
        }

        /// <summary>
        /// Each Auto handler inserts the same three-line frame, as the inline remarks label it:
        /// setup mode in, memory switch set, setup mode out. Only the final byte of the middle line
        /// differs: 00h for OFF, 01h–04h for MACRO1–4, 81h–84h for PMACRO1–4.
        /// </summary>
        private void AutoOFF(Object sender, EventArgs e)
        {
            txtCmd.SelectedText = "[1fh 28h 65h 01h 49h 4eh]     ' User Setup mode IN\r\n"
                                + "[1fh 28h 65h 03h 13h 00h]     ' Memory SW Set\r\n"
                                + "[1fh 28h 65h 02h 4fh 55h 54h] ' User Setup mode OUT\r\n";
        }

        private void AutoMacro1(Object sender, EventArgs e)
        {
            txtCmd.SelectedText = "[1fh 28h 65h 01h 49h 4eh]     ' User Setup mode IN\r\n"
                                + "[1fh 28h 65h 03h 13h 01h]     ' Memory SW SetMACRO1\r\n"
                                + "[1fh 28h 65h 02h 4fh 55h 54h] ' User Setup mode OUT\r\n";
        }

        private void AutoMacro2(Object sender, EventArgs e)
        {
            txtCmd.SelectedText = "[1fh 28h 65h 01h 49h 4eh]     ' User Setup mode IN\r\n"
                                + "[1fh 28h 65h 03h 13h 02h]     ' Memory SW SetMACRO2\r\n"
                                + "[1fh 28h 65h 02h 4fh 55h 54h] ' User Setup mode OUT\r\n";
        }

        private void AutoMacro3(Object sender, EventArgs e)
        {
            txtCmd.SelectedText = "[1fh 28h 65h 01h 49h 4eh]     ' User Setup mode IN\r\n"
                                + "[1fh 28h 65h 03h 13h 03h]     ' Memory SW SetMACRO3\r\n"
                                + "[1fh 28h 65h 02h 4fh 55h 54h] ' User Setup mode OUT\r\n";
        }

        private void AutoMacro4(Object sender, EventArgs e)
        {
            txtCmd.SelectedText = "[1fh 28h 65h 01h 49h 4eh]     ' User Setup mode IN\r\n"
                                + "[1fh 28h 65h 03h 13h 04h]     ' Memory SW Set MACRO4\r\n"
                                + "[1fh 28h 65h 02h 4fh 55h 54h] ' User Setup mode OUT\r\n";
        }

        private void AutoPMacro1(Object sender, EventArgs e)
        {
            txtCmd.SelectedText = "[1fh 28h 65h 01h 49h 4eh]     ' User Setup mode IN\r\n"
                                + "[1fh 28h 65h 03h 13h 81h]     ' Memory SW Set PMACRO1\r\n"
                                + "[1fh 28h 65h 02h 4fh 55h 54h] ' User Setup mode OUT\r\n";
        }

        private void AutoPMacro2(Object sender, EventArgs e)
        {
            txtCmd.SelectedText = "[1fh 28h 65h 01h 49h 4eh]     ' User Setup mode IN\r\n"
                                + "[1fh 28h 65h 03h 13h 82h]     ' Memory SW Set PMACRO2\r\n"
                                + "[1fh 28h 65h 02h 4fh 55h 54h] ' User Setup mode OUT\r\n";
        }

        private void AutoPMacro3(Object sender, EventArgs e)
        {
            txtCmd.SelectedText = "[1fh 28h 65h 01h 49h 4eh]     ' User Setup mode IN\r\n"
                                + "[1fh 28h 65h 03h 13h 83h]     ' Memory SW Set PMACRO3\r\n"
                                + "[1fh 28h 65h 02h 4fh 55h 54h] ' User Setup mode OUT\r\n";
        }

        private void AutoPMacro4(Object sender, EventArgs e)
        {
            txtCmd.SelectedText = "[1fh 28h 65h 01h 49h 4eh]     ' User Setup mode IN\r\n"
                                + "[1fh 28h 65h 03h 13h 84h]     ' Memory SW Set PMACRO4\r\n"
                                + "[1fh 28h 65h 02h 4fh 55h 54h] ' User Setup mode OUT\r\n";
        }

        /// <summary>
        /// The ON and OFF handlers differ only in the last byte, 01h versus 00h. The spaces pad the
        /// bracket so the remark sits on its own line below.
        /// </summary>
        private void TouchpanelDataTransON(Object sender, EventArgs e)
        {
            txtCmd.SelectedText = "[1fh 50h 20h 01h]             \r\n ' Touch Panel Data Transmit ON\r\n";
        }

        private void TouchpanelDataTransOFF(Object sender, EventArgs e)
        {
            txtCmd.SelectedText = "[1fh 50h 20h 00h]             \r\n ' Touch Panel Data Transmit OFF\r\n";
        }

        /// <summary>
        /// Inserts a three-byte group, a remark line, and a command whose two bytes before the
        /// final 01h come from GT.X. The low byte is written first, then the high byte.
        /// </summary>
        private void viewHiddenDisplayMemory(Object sender, EventArgs e)
        {
            // Each byte is masked to 0–255 and written as two uppercase hex digits followed by
            // "h". For example, GT.X = 800 (0x320) gives "20h 03h". Only the low 16 bits of GT.X
            // reach the output.
            txtCmd.SelectedText = "[00h 00h 00h] \r\n"
                                + "' View Hidden Display Memory\r\n"
                                + "[1fh 28h 61h a0h 08h 00h 01h 00h " + (GT.X & 0xff).ToString("X2") + "h " + ((GT.X >> 8) & 0xff).ToString("X2") + "h 01h]\r\n";
        }

        /// <summary>
        /// Persists the form's state when it closes. Settings and command text go to config.txt,
        /// the top tree level to tree.bin, and both files replace their old copies only after the
        /// new content is fully written and closed. It may then recompile images and store the
        /// FROM2 address text.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Location is the full path of the running assembly. It is cut back to its folder
            // below so all files land next to the executable.
            String strAssemblyEXEPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
            treeView1.SuspendLayout();
            // Keeps everything up to and including the last separator, so plain file names can be
            // appended directly. For example, "C:\\app\\x.exe" becomes "C:\\app\\".
            strAssemblyEXEPath = strAssemblyEXEPath.Substring(0, strAssemblyEXEPath.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1);
            String tempFilePath = strAssemblyEXEPath + "configTemp.txt";

            // Passing false overwrites any leftover temp file. Encoding.UTF8 writes a byte-order
            // mark at the start of the file.
            System.IO.StreamWriter sw = new System.IO.StreamWriter(tempFilePath, false, System.Text.Encoding.UTF8);
                       
            sw.WriteLine("model=    " + comboBoxModel.Text);    // 型式
            sw.WriteLine("port=     " + comboBox1.Text);        // ポート
            sw.WriteLine("Japanese= " + japaneseToolStripMenuItem.Checked.ToString());  // 言語は日本語
            sw.WriteLine("WorkDir=  " + saveFileName);          // ワークフォルダーのパス
            // Each line of txtCmd becomes its own "command=" entry, so multi-line commands are
            // kept line by line. An empty box writes no command entries.
            String[] cmdlines = txtCmd.Lines;
            foreach (String cl in cmdlines)
            {
                sw.WriteLine("command=  " + cl);
            }
            // The writer must be closed before the Exists/Move below, so the data is flushed and
            // the file handle is released.
            sw.Close();

            if (System.IO.File.Exists(tempFilePath))
            {
                // File.Move fails if the target exists, so the old config.txt is deleted first.
                // Until this point a failure leaves the previous config.txt in place.
                if (System.IO.File.Exists(strAssemblyEXEPath + "config.txt"))
                    System.IO.File.Delete(strAssemblyEXEPath + "config.txt");
                System.IO.File.Move(tempFilePath, strAssemblyEXEPath + "config.txt");
            }
            // ツリーを保存
            tempFilePath = strAssemblyEXEPath + "treeTemp.bin";
            // The temp file is deleted beforehand so a stale copy cannot survive if the writer
            // fails to open.
            if (System.IO.File.Exists(tempFilePath))
                System.IO.File.Delete(tempFilePath);

            // Unlike config.txt, this file is written as UTF-8 without a byte-order mark, so the
            // header is the very first bytes.
            sw = new System.IO.StreamWriter(tempFilePath, false, new System.Text.UTF8Encoding(false));
            // Write with an explicit CRLF writes the header line without relying on the writer's
            // NewLine setting.
            sw.Write("Ver0876\r\n");
            foreach (TreeNode tn in treeView1.Nodes)
            {
                // Each top-level node becomes one line of eight comma-separated fields with a
                // trailing comma. In order they are level, image index, then the Folder tag's
                // imageFormat and startAddress, then text, name, width and height. Every node's
                // Tag must be a Folder, or the cast throws and closing stops before tree.bin is
                // replaced.
                sw.WriteLine(tn.Level.ToString() + ","
                            + tn.ImageIndex.ToString() + ","
                            + ((Folder)tn.Tag).imageFormat.ToString() + ","
                            + ((Folder)tn.Tag).startAddress.ToString() + ","
                            + tn.Text + ","
                            + tn.Name + ","
                            + ((Folder)tn.Tag).width.ToString() + ","
                            + ((Folder)tn.Tag).height.ToString() + ",");
                // Child nodes go through saveTree with the same writer, so their lines follow
                // their parent's line in the same file.
                if (tn.GetNodeCount(false) > 0)
                {
                    saveTree(tn, sw);
                }
            }
            sw.Close();
            sw.Dispose();
            // Same swap as for config.txt: tree.bin is only replaced once the temp file is
            // complete.
            if (System.IO.File.Exists(tempFilePath))
            {
                if (System.IO.File.Exists(strAssemblyEXEPath + "tree.bin"))
                    System.IO.File.Delete(strAssemblyEXEPath + "tree.bin");
                System.IO.File.Move(tempFilePath, strAssemblyEXEPath + "tree.bin");
            }
            // The wait window's message follows the Japanese menu check. It is only shown if
            // treeChanged is set.
            ww = new waitWhile(japaneseToolStripMenuItem.Checked ? "画像データ更新中。\r\nしばらくお待ちください。" : "Image data updating.\r\nPlease wait.");
            if (treeChanged)
            {
                ww.Show();
                // Refresh paints the wait window straight away, since compile runs on this thread
                // and blocks painting until it returns.
                ww.Refresh();
                // Called with fixed flags (true, false, true) to rebuild image data. The wait
                // window stays up until it returns.
                compile(true, false, true);
                Form1.treeChanged = true;

                ww.Hide();
            }
            // The FROM2 start-address text box value is copied into the field as the form finishes
            // closing.
            from2StartAddress = textBoxAddressFROM2.Text;
        }

        /// <summary>
        /// Switches the visible labels, menu texts and message strings to Japanese. The English
        /// text is kept in the trailing comments for reference.
        /// </summary>
        private void chengeLang_JPN()
        {
            fileToolStripMenuItem.Text = "ファイル(&F)";
            newToolStripMenuItem.Text = "新しいツリー";
            openToolStripMenuItem.Text = "ツリーを開く";
            saveToolStripMenuItem.Text = "名前をつけてツリーを保存(&a)";
            toolStripMenuItem2.Text = "メモリツールを終了";
            editToolStripMenuItem.Text = "編集";
            deleteToolStripMenuItem.Text = "削除";
            ToolToolStripMenuItem.Text = "ツール"; //  Tools
            createTestPatternToolStripMenuItem.Text = "テスト画像をデスクトップに作成";
            slidshowByMapToolStripMenuItem.Text = "Mapの画像を順次呼び出すスライドショー";
            englishToolStripMenuItem.Text = "English 英語";    // English
            romEraseToolStripMenuItem.Text = "ROM消去";                 //ROM Data Erase
            helpToolStripMenuItem.Text = "ヘルプ(&H)"; //Help
            aboutToolStripMenuItem.Text = "アプリについて";

            label6.Text = "型式";       // "Model";
            label7.Text = "ポート";     // "Port";
            groupBoxAspectRatio.Text = "画素ピッチと変換設定"; // "Pixel Pitch and Covert";
            // Clearing Items resets SelectedIndex to -1, so the old index is saved and restored
            // after the Japanese items are added. This only keeps the same choice if the three
            // items are added in the same order as the list they replace.
            int index = this.comboBoxCompensate.SelectedIndex;
            this.comboBoxCompensate.Items.Clear();
            this.comboBoxCompensate.Items.Add("X 補正");//    "X adjustment";
            this.comboBoxCompensate.Items.Add("Y 補正");//    "Y adjustment";
            this.comboBoxCompensate.Items.Add("無補正");// "None";           
            this.comboBoxCompensate.SelectedIndex = index;
            this.buttonAspectAdj.Text = "規定値使用"; // "Use Spec Value";

            groupBoxColorDepth.Text = "フォルダの色深度等設定（画像フォーマット）"; //"Set Folder Color Depth(Image Format)";
            radioButton1b.Text = "モノクロ";//"Monochrome";                                                 
            radioButton6b.Text = "6ビット色";//"6 bits color";                                                
            radioButton12b.Text = "12ビット色";//"12 bits color";                                              
            radioButton16b.Text = "16ビット色";//"16 bits color";       
            radioButton16bf.Text = "16ビット色高速";//"16 bits color Fast";       
            radioButton24b.Text = "24ビット色";//"24 bits color";                                              
            radioButtonBmp.Text = "BMPファイル";//"BMP file";                                                 
            radioButton1Package.Text = "モノクロ　パッケージ";//"Monochrome Package";                         
            radioButton6pk.Text = "6ビット色パッケージ";//"6 bits color Package";                             
            radioButton12pkg.Text = "12ビット色パッケージ";//"12 bits color Package";                          
            radioButton24pkg.Text = "24ビット色パッケージ";//"24 bits color Package";                          
            radioButtonFormatNative.Text = "内部形式(推奨)";//"Native(Recommended)";

            groupBox1.Text = "プレビュー"; //Preview
            checkBoxOnModule.Text = "GTに表示";//"Display on GT";
            groupBoxMemory.Text = "メモリ指定";//"Memory Setting";
            checkBoxImageRam.Text = "画像RAM";//"Image RAM";
            label5.Text = "FROM2の先頭2Mバイト";//"FROM2 first 2M bytes";
            groupBoxExpFile.Text = "変換操作";// "Conversion";
            radioButtonBin.Text = "バイナリ";//"Binary";
            buttonMap.Text = "ファイルに保存";//"Export";
            buttonWriteDisplay.Text = "GTに書込"; //"Download to GT";
            buttonFile2Disp.Text = "ファイル → GT";//"File → GT";
            buttonOpenMapFile.Text = "Mapを開く";//"Open Map File";
            buttonMoveCursor.Text = "カーソル移動";//"Move C";
            buttonClearScreen.Text = "CLS(画面消去)"; //"Clear Screen";
            labelStartAddress.Text = "スタートアドレス"; // "Start Address";
            labelStartAdd.Text = "スタートアドレス"; //"Start Address";

            // These are string fields, not controls. Messages shown later read them, so they
            // switch language along with the controls.
            ToolCannotBeFound = "Tool が見つかりません。";//"Tool cannot be found.";
            macroDataFileNotFound = "マクロデータファイルが見つかりません。"; //"Macro Data file is not found.";
            vCOMMapClearToolStripMenuItem.Text = "VCOM-USBマッピング消去"; //"Clear VCOM-USB mapping";
            toolStripMenuItem5.Text = "タッチ閾値変更";

            groupBox2.Text = "Map (Enter押下又はダブルクリック)";//"Map (Push Enter or Double-Click)";
            copyFilesToWorkFolderToolStripMenuItem.Text = "ファイルを集める。"; //Collect Files";
            saveTreeToolStripMenuItem.Text = "ツリーを保存(&S)";
            // Items are addressed by position in contextMenuStrip1, so reordering that menu
            // changes which item gets which text.
            contextMenuStrip1.Items[0].Text = "フォルダを追加";
            contextMenuStrip1.Items[1].Text = "ファイルを追加";
            contextMenuStrip1.Items[3].Text = "削除"; //"Delete";
            addFilesToolStripMenuItem1.Text = "ファイルを追加"; //"Add Files";
            btnCmdClear.Text = "クリア";//"Clear";
            buttonReadClear.Text = "クリア";//"Clear";
            groupBoxReadOut.Text = "読出";//"ReadOut";
            btnCmdSend.Text = "コマンド送信";//"Send";
            groupBox3.Text = "コマンド";//"Command";
            toolStripMenuItem5.Text = "タッチスレッショルド値変更";//"Chenge Touch threshold";
            touchSettingPackageDataToolStripMenuItem.Text = "タッチ設定パッケージ";//"Touch Setting Package Data";
            storeToolStripMenuItem.Text = "書込";//"Write";
            changeMemoeySwitchToolStripMenuItem.Text = "メモリスイッチ設定";//"Set Memory Switches";
            packageToolStripMenuItem.Text = "工場出荷時設定";//"Factory Setting";
            package1ToolStripMenuItem.Text = "パッケージ１";//"Package 1";
            package2ToolStripMenuItem.Text = "パッケージ２";//"Package 2";
            package3ToolStripMenuItem.Text = "パッケージ３";//"Package 3";
            setPackage4ToolStripMenuItem.Text = "パッケージ４";//"Package 4";
            touchSettingPackageSelectionToolStripMenuItem.Text = "使用パッケージ選択";//"Package Selection";
            toolStripMenuItem9.Text = "工場出荷時設定";//"Factory Setting";
            no1ToolStripMenuItem.Text = "パッケージ 1";//"Package 1";
            no2ToolStripMenuItem1.Text = "パッケージ 2";//"Package 2";
            no3ToolStripMenuItem1.Text = "パッケージ 3"; //"Package 3";
            no4ToolStripMenuItem1.Text = "パッケージ 4";//"Package 4";
            buttonAbort.Text = "中断";//"Abort";
            LabelImageResolution.Text = "画素数 (XxY)";
            memorySwitchesToolStripMenuItem.Text = "メモリスイッチ　読出・変更";//"Read Memory Switches";
            // Completion message string used elsewhere in the form, switched to Japanese here.
            finished = "完了しました。"; //"Finished.";
        }
    }
}
