/*
 * Holds the program's user-interface text in two sets, English and Japanese, and selects which one
 * is active. The constructor fills E with English text and J with the matching Japanese text, then
 * leaves words pointing at the English set. Setting Language afterwards switches words between the
 * two sets without rebuilding any text. The entries cover menu and button captions, item names,
 * message text and fragments that begin with // for commented text. A new entry therefore needs an
 * assignment for both E and J here, or one language will show nothing for it.
 */
using System;
using System.Windows.Forms;

namespace GTOMP
{
	/// <summary>
	/// Both text sets are built once, in the constructor; changing language only reselects one of
	/// them.
	/// </summary>
	class LanguageTranslate
	{
		/// <summary>
		/// Holds the name last given to Language. It is stored even when that name matches no case
		/// in the setter, so the getter can return a name that words does not reflect.
		/// </summary>
		string currLang;
		
		/// <summary>
		/// The active text set; it starts as E and is changed by the Language setter or by any code
		/// that assigns it directly.
		/// </summary>
		internal sentence words { get; set; }

		/// <summary>
		/// Japanese set, filled in the constructor.
		/// </summary>
		internal sentence J = new sentence();
		/// <summary>
		/// English set, filled in the constructor and selected by default.
		/// </summary>
		internal sentence E = new sentence();

		/// <summary>
		/// The getter returns the stored name; the setter is the place in this class that switches
		/// words after construction.
		/// </summary>
		internal string Language
		{get{return currLang; }
			set{
				currLang = value;
				// Each language is accepted under both its English name and its Japanese name, so
				// "Japanese" and "日本語" both select J. Any other value matches no case: words keeps
				// the previous set while currLang still records the new name.
				switch (currLang)
				{
					case "Japanese":
					case "日本語":
						words = J;
						break;
					case "English":
					case "英語":
						words = E;
						break;
				}// swich translate

			}// set
		} // property
		// default Set is English
		internal LanguageTranslate()
		{
			// Starts in English, so Language and words agree before any call to the setter;
			// reading Language first returns "English".
			this.currLang = "English";
			words = E;
			// In Windows Forms menu text, & marks the next character as the access key, shown
			// underlined and chosen with Alt. For example, "E&xit" makes X the key for Exit. The
			// deeper indentation of the following lines groups entries under the menu caption
			// above them: File, Edit with its Language submenu, Tool, and Help.
			E.File = "&File";
			E.New = "&New";
				E.Open = "&Open";
				E.Save = "&Save";
				E.SaveAs = "Save &As";
				E.Export = "&Export";
				E.Exit = "E&xit";
			E.Edit = "&Edit";
				E.Language = "&Language";
					E.English = "&English";
					E.Japanese = "&Japanese";
			E.Tool = "&Tool";
				E.ResetVcomUSBMapping = "Reset VCOM USB Mapping";
				E.ChangeTouchThreshold = "Change Touch Threshold(Memory Switch)";
				E.AddVCOMPort = "Add VCOM port";
				E.ViewImageInDROM2 = "View Image in FROM2";
				E.CleanUpGUTFT = "Clean up GU-TFT display";
				E.makeImageFiles = "Make Image Files";
			E.Help = "&Help";
				E.About = "&About";

			// Button captions; these carry no access keys.
			E.Add = "Add";
			E.Update = "Update";
			E.CopyScreen = "Copy Screen";
			E.PasteScreen = "Paste Screen";
			E.Preview = "Preview";
			E.ReadTouch = "Read Touch";
			E.WriteFROM2 = "Write FROM2";
			// ExportB ("Build") is separate from the Export menu caption, so the button and the
			// menu item can be worded differently.
			E.ExportB = "Build";

			E.Image = "Image File";
			E.Box = "Box";
			E.Line = "Line";
			E.Switch = "Switch";
			E.UserWindowItem = "User Window";
			E.iconScroll = "Slider";
			E.RomImage = "Image ROM";
			E.Label = "Label";

			E.itemType = "Item Type";
			E.Front = "Front";
			E.Back = "Back";
			E.width = "Width";
			E.height = "Height";
			E.LineW = "Line W";
			E.full = "Full";
			E.fillBox = "Fill Box";
			E.Reverse = "Reverse";
			E.FColor = "F Color";
			E.BColor = "B Color";
			E.SColor = "S Color";
			E.CColor = "Chara. Color";

			E.Cordinate = "Coordinate";
			E.SwitchMatrix = "Switch Matrix";
			E.CustomSW = "Custom SW";
			E.UserWindow = "User Window";
			E.BaseWindow = "Base";
			// Indexes 0 to 10 are written, so touchModeList must already hold at least 11 slots in
			// both sets, or these assignments throw IndexOutOfRangeException. Index 0 is single
			// touch and index n (1 to 10) reads "Multi n".
			E.touchModeList[0] = "Single";
			E.touchModeList[1] = "Multi 1";
			E.touchModeList[2] = "Multi 2";
			E.touchModeList[3] = "Multi 3";
			E.touchModeList[4] = "Multi 4";
			E.touchModeList[5] = "Multi 5";			
			E.touchModeList[6] = "Multi 6";
			E.touchModeList[7] = "Multi 7";
			E.touchModeList[8] = "Multi 8";
			E.touchModeList[9] = "Multi 9";
			E.touchModeList[10] = "Multi 10";

			E.TouchDensity = "Touch Density";
			E.Magnify = "Magnify";

			//日本語----------------------------
			J.File = "ファイル(&F)";
			// From here the Japanese set takes the same entries as the English set. Japanese menu
			// captions put the access key in parentheses after the text, as in "ファイル(&F)", so the
			// same Alt key still works.
			J.New = "新規(&N)";
				J.Open = "開く(&O)";
				J.Save = "保存(&S)";
				J.SaveAs = "別名で保存(&A)";
				J.Export = "エキスポート(&E)";
				J.Exit = "終了(&x)";
			J.Edit = "編集(&E)";
				// The Language submenu captions combine both scripts, so they stay readable
				// whichever set is active.
				J.Language = "&Language/言語"; 
					J.English = "&English /英語"; 
					J.Japanese = "&Japanese/日本語";
			J.Tool = "ツール(&T)";
				J.ResetVcomUSBMapping = "VCOM-USBマッピング消去";
				J.ChangeTouchThreshold = "タッチ閾値変更(メモリスイッチ書換)";
				J.AddVCOMPort = "VCOMポート追加";
				J.ViewImageInDROM2 = "FROM2内画像読出し";
				J.CleanUpGUTFT = "データ設定消去";
				J.makeImageFiles = "画像ファイルを保存";	
			J.Help = "ヘルプ(&H)";
				J.About = " バージョン情報(&A)";

			J.Add = "追加";
			J.Update = "更新";
			J.CopyScreen = "画面コピー";
			J.PasteScreen = "画面貼付";
			J.Preview = "プレビュー";
			J.ReadTouch = "タッチ動作";
			J.WriteFROM2 = "FROM2書込";
			J.ExportB = "ビルド";

			// The \n splits these Japanese captions over two lines wherever the control shows
			// multi-line text; their English counterparts stay on one line.
			J.Image = "画像\nファイル";
			J.Box = "矩形";
			J.Line = "線";
			J.Switch = "タッチパネル";
			J.UserWindowItem = "ユーザー\nウインド";
			J.iconScroll = "スライダ";
			J.RomImage = "画像\nROM";
			J.Label = "ラベル";

			J.itemType = "アイテム種類";
			J.Front = "最前面へ";
			J.Back = "最背面へ";
			J.width = "幅";
			J.height = "高さ";
			J.LineW = "線幅";
			J.full = "全面";
			J.fillBox = "中塗";
			J.Reverse = "反転";
			J.FColor = "前面色";
			J.BColor = "背景色";
			J.SColor = "修飾色";
			J.CColor = "文字色";

			J.Cordinate = "座標";
			J.SwitchMatrix = "スイッチ配列";
			J.CustomSW = "カスタムスイッチ";
			J.UserWindow = "ユーザーウインド";
			J.BaseWindow = "ベース";
			// Same index range as the English list (0 to 10); both arrays need at least 11 slots.
			J.touchModeList[0] = "シングル";
			J.touchModeList[1] = "マルチ 1";
			J.touchModeList[2] = "マルチ 2";
			J.touchModeList[3] = "マルチ 3";
			J.touchModeList[4] = "マルチ 4";
			J.touchModeList[5] = "マルチ 5";			
			J.touchModeList[6] = "マルチ 6";
			J.touchModeList[7] = "マルチ 7";
			J.touchModeList[8] = "マルチ 8";
			J.touchModeList[9] = "マルチ 9";
			J.touchModeList[10] = "マルチ 10";

		
			J.TouchDensity = "タッチ表示濃度";
			J.Magnify = "PC表示倍率";

			// Short item-type names. From here to the end, E and J are assigned side by side, pair
			// by pair.
			E.NameBoxFill = "Box/ Fill";
			E.NameImage = "Image";
			E.NameLine = "Line";
			E.NameTouch = "Touch";
			E.NameuserWindow = "User Window";
			E.NameNone = "";
			E.NameSlider = "Slider";
			E.NameFROMImage = "FROM Image";

			J.NameBoxFill = "矩形";
			J.NameImage = "画像";
			J.NameLine = "線";
			J.NameTouch = "タッチ";
			J.NameuserWindow = "ユーザウインド";
			J.NameNone = "";
			J.NameSlider = "スライダ";
			J.NameFROMImage = "FROM画像";

			E.XGap = "Gap X"; E.YGap = "Gap Y";
			J.XGap = "間隙 X"; J.YGap = "間隙 Y";
			E.CharacterHeight = "Character Height";
			J.CharacterHeight = "文字高";

			E.error = "ERROR";
			J.error = "エラー";
			// Message texts for errors and confirmations; each English entry is followed by its
			// Japanese counterpart.
			E.errorToAddScreen = "Error ro add a screen.";
			J.errorToAddScreen = "スクリーンが追加できませんでした。";
			E.ScreenisRevised= "Screen is revised. Do you want to save?";
			J.ScreenisRevised = "スクリーンが変更されています。保存しますか？";
			E.failToSaveFile = "Fail to save file.";
			J.failToSaveFile = "ファイルが保存できませんでした。";
			E.loading = "Loading ... ";
			J.loading = "読み込み中. ";

			E.failToOpenFile = "Fail to open file.";
			J.failToOpenFile = "ファイルが開けませんでした。";
			// \r\n starts a new line inside the message text; the Japanese version breaks into
			// more lines than the English one.
			E.designNotSaved = "Your design is not saved. Do you want to save now?\r\n Click Yes for Save, No for NOT save.";
			J.designNotSaved = "デザインが保存されていません。\r\n今保存しますか？\r\n保存するときはYesをしないときはNoをクリックしてください。";
			E.sameNameExist = "Same name is aleady exist.";
			J.sameNameExist = "同名のアイテムがあります。";
			// Uses the Windows Forms file dialog Filter format: description|patterns pairs joined
			// by |, with the patterns of one pair separated by ;. There are two pairs here, image
			// files and all files. Only the first description differs between E and J.
			E.imageFileFilter = "Image File(*.gif;*.jpg;*.bmp;*.png)|*.png;*.gif;*.jpg;*.bmp;*.png|All files(*.*)|*.*";
			J.imageFileFilter = "画像ファイル(*.gif;*.jpg;*.bmp;*.png)|*.png;*.gif;*.jpg;*.bmp;*.png|All files(*.*)|*.*";
			E.pleaseSelectCommPort = "Please select communication port.";
			J.pleaseSelectCommPort = "COMポートを指定してください。";
			E.failToOpenCommport = "Fail to open COM port.";
			J.failToOpenCommport = "COMポートが開けません。";
			E.multipleUseOfTouchChannel = "Multiple use of Touch channel. Some assignment are not used.";
			J.multipleUseOfTouchChannel = "チャンネルを重複して使用しています。一部のスイッチ設定が無視されます。";
			E.failToAddScreen = "Fail to add a screen";
			J.failToAddScreen = "スクリーンの追加に失敗しました。";
			E.ToolCannotBeFound = "Tool cannot be fount in your PC.";
			J.ToolCannotBeFound = " このPC内でツールが見つかりません。";
			E.imageSizeOver = "Total Image Size is over FROM2 capacity!";
			J.imageSizeOver = "画像データの合計がFROM2容量を超えています";
			E.ImageTableCopy2Clip = "Image table(Copy to clipboard)\r\n\r\n";
			J.ImageTableCopy2Clip = "画像テーブル(クリップボードにコピー)\r\n\r\n";
			E.unknownColorDepth = "Unknown color depth.";
			J.unknownColorDepth = "未知の色数です。";
			E.failToCreateSketch = "Fail to create a sketch.";
			J.failToCreateSketch = "sketchが作れませんでした。";
			// These entries begin with // (after any leading line breaks or spaces), so they read
			// as line comments wherever they are written. generatedDateTime ends with " : ", so
			// any text appended to it follows the colon.
			E.generatedDateTime = "//   Generated date and time : ";
			J.generatedDateTime = "//   作成日時                : ";
			E.screenFunctionsPrototype = "// Screen functions prototype \r\n";
			J.screenFunctionsPrototype = "// スクリーン関数プロトタイプ \r\n";
			E.addFunctions2readTouch = "  //        Add following functions to get touch data out from GU-TFT module";
			J.addFunctions2readTouch = "  //        タッチデータを出力させるためには次の関数を追加してください。";
			E.change2BaseWindow = "//  Change to Base window";
			J.change2BaseWindow = "//  ベースウインドウ指定";
			E.touchPanelCodeAddedLater = "//    Touch panel control code is added later.\r\n";
			J.touchPanelCodeAddedLater = "//    タッチ制御コードは後ろに書かれます。\r\n";
			E.touchControlCode = "\r\n\r\n//    Touchpanel control codes\r\n//\r\n";
			J.touchControlCode = "\r\n\r\n//    タッチパネル制御コード\r\n//\r\n";
			// These entries have identical text in E and J, so this text does not change with the
			// language. The four leading spaces in touchCoordinateMode are part of the value.
			E.touchCoordinateMode = "    TouchPanelCoordinateMode";
			J.touchCoordinateMode = "    TouchPanelCoordinateMode";
			E.touchpanelSwitchMatrixMode = "TouchPanelSwitchMatrixMode";
			J.touchpanelSwitchMatrixMode = "TouchPanelSwitchMatrixMode";
			E.touchpanelSensitivityUpdated = "Memory Switch (Touchpanel Sensitivity) settings are updated.";
			J.touchpanelSensitivityUpdated = "メモリスイッチ（タッチパネルの感度）が更新されました。";
			E.CommunicatioError = "Communication Error";
			J.CommunicatioError = "通信エラー発生。";
			E.VCOMInstallerNotFound = "VCOM installer is not found.";
			J.VCOMInstallerNotFound = "VCOM インストーラが見つかりません。";
			E.areYouSureToEraseCurrentDesign = "Are you sure to erase current design?";
			J.areYouSureToEraseCurrentDesign = "現在のデザインを消してもよろしいですか？";
			
			// cBoxThruWord is a single-word caption ("Thru" / "透過").
			E.cBoxThruWord = "Thru";
			J.cBoxThruWord = "透過";
			// Leading and trailing spaces in these fragments are part of the text and separate
			// them from whatever is joined to them. The padding widths differ between E and J, so
			// changing one does not require changing the other.
			E.coordinateMode = " Coordinate Mode ";
			J.coordinateMode = " 座標モード      ";
			E.isTouched = " is touched.       ";
			J.isTouched = " にタッチ。";
			E.isReleased = " is released.  ";
			J.isReleased = " から離れました。";
			E.SW_MatrixMode = " SW Matrix Mode    ";
			J.SW_MatrixMode = " SWマトリクスモード";
			E.SwitchNumber = "  Switch ";
			J.SwitchNumber = " スイッチ";

			// Entries prefixed ms1 and ms2 form two groups of short command captions without
			// access keys.
			E.ms1BringToTop = "Bring to Top";
			J.ms1BringToTop = "最前面に移動";
			E.ms1MoveUp = "Move Up";
			J.ms1MoveUp = "前面に移動";
			E.ms1MoveDown = "Move Down";
			J.ms1MoveDown = "背面に移動";
			E.ms1BringToBottom = "Bring to Bottom";
			J.ms1BringToBottom = "最背面に移動";
			E.ms1Cut = "Cut";
			J.ms1Cut = "切取り";
			E.ms1Copy = "Copy";
			J.ms1Copy = "コピー";
			E.ms1Paste = "Paste";
			J.ms1Paste = "貼付け";
			E.ms1Delete = "Delete";
			J.ms1Delete = "削除";
			E.ms2Add = "Add";
			J.ms2Add = "追加";
			E.ms2Delete = "Delete";
			J.ms2Delete = "削除";
			E.ms2Rename = "Rename";
			J.ms2Rename = "名前変更";
			E.areSureToDelete = "Are you sure to delete?";
			J.areSureToDelete = "本当に削除してよろしいですか？";
			E.itemIsNotSelected = "Item is not selected.";
			J.itemIsNotSelected = "アイテムが選択されていません。";
			E.DrawPage = "    //Draw a page function.";
			J.DrawPage = "    //描画関数";
			E.CallDrawPage = "    //Call Draw a page function.";
			J.CallDrawPage = "    //描画関数呼出";
			E.largeClearanceError = "Sence area of switch is not avilable, because of too large clearance.";
			J.largeClearanceError = "スイッチマトリクスのクリアランスが大きく感知エリアが設定できません。";
			// Ends with a colon (a full-width one in J), so a number placed after it reads as the
			// file count.
			E.numberOfSavedFiles  =  "Image files are saved. Number of files :";
			J.numberOfSavedFiles = "ファイルが保存されました。　保存数：";
			E.openMapFile = "Open Map File";
			J.openMapFile = "Mapファイルを開く";
			E.openBinOrTxtFile = "Please select text file.";
			J.openBinOrTxtFile = "テキストファイルを開いてください。";
			E.selectImage = "Select a Image";
			J.selectImage = "画像を選んでください。";
			E.SelectImageFormPullDown = "Select an image from pulldown menu.";
			J.SelectImageFormPullDown = "プルダウンで画像を選んでください。";
			E.WriteBinFileQ = "Write BIN File to FROM2?";
			J.WriteBinFileQ = "BIN ファイルも書き込みますか？";
			E.BinFileNotExist = "BIN file not found.";
			J.BinFileNotExist = "BIN ファイルがみつかりません。";
			E.FROM2WriteComplete = "FROM2 write finished.";
			J.FROM2WriteComplete = "FROM2 書き込み終了しました。";
			// This pair separates lines with \n alone, while most other messages use \r\n.
			E.FROM2OverWritten = "Image will be written on Image in BIN file.\nClick OK to proceed, or \nclock cancel and change start address.";
			J.FROM2OverWritten = "BINファイルの画像が上書きされます。\n上書きしてよければOKを押してください。\nまたはキャンセルしてスタートアドレスを変更してください。";
			E.fail2DeleteWrokFile = "Fail to Delete a wrok file.\nWrite to FROM is aborted.";
			J.fail2DeleteWrokFile = "作業ファイルの削除に失敗しました。\n書き込みを中止します。";
			E.mapIsNotLoaded = "Map is not loaded.";
			J.mapIsNotLoaded = "Map は読み込まれていません。";
			E.loadMapFileToolStripMenuItem = "Load Map File(Created by GT-Packer)";
			J.loadMapFileToolStripMenuItem = "Map ファイル読み込み(GT-Packerの出力ファイル)";
			E.viewMapFROM2UsageToolStripMenuItem = "View Map/ FROM2 usage.";
			J.viewMapFROM2UsageToolStripMenuItem = "FROM2(Map)使用状況表示";
			E.buttonComUpdate = "COM Update";
			J.buttonComUpdate = "COM 更新";
			E.fill = "Original Size";
			E.full_Orign = "Full Screen";
			J.fill = "元の寸法";
			J.full_Orign = "全画面";
			E.screenCapture = "GT Screen Capture";
			J.screenCapture = "GT スクリーンキャプチャ";
			E.copy2clipboard = "Image has been copied to Clipboard.";
			J.copy2clipboard = "画像をクリップボードにコピーしました。";
			E.up="Up";
			E.down="Down";
			J.up="上へ";
			J.down="下へ";
			// The escaped quotes \" put quotation marks around the two extensions in the displayed
			// text.
			E.mapNeedBinAndTextFiles="Map need both of \".bin\" and \" .txt\" files.";
			J.mapNeedBinAndTextFiles="Map 読み込みには\".bin\"と\" .txt\"の両方が必要です。";
			E.BtnPacker="Memory Tool";
			J.BtnPacker="メモリツール";
			E.MemSwTool="Memory Switches";
			J.MemSwTool="メモリスイッチ　読出・変更";
			E.pleaseSelectANode="Please select a Tree Node.";
			J.pleaseSelectANode="ツリーのノードを選んでください。";
			E.DitherTool = "Dither Tool";
			J.DitherTool = "ディザ変換ツール";
			E.updateImage = "Change Image";
			J.updateImage = "画像変更";
			E.drawButton = "Draw Button";
			J.drawButton = "ボタン描画";
			E.confirmDrawCustomSw = "Draw all switches in same Channel.\r\n Are you shre?";
			J.confirmDrawCustomSw = "同じチャンネルのカスタムスイッチを描画します\r\nよろしいですか？";
			E.confirmDrawMatrixSw = "Draw Matrix Switches.\r\n Are you shre?";
			J.confirmDrawMatrixSw = "マトリクススイッチを描画します。\r\n よろしいですか？";
			E.confirmBuild = "Build Project.\r\nClick OK to build.";
			J.confirmBuild = "プロジェクトをビルドします。\r\nよろしいですか？";
			E.pcFont = "PC Font";
			J.pcFont = "PC フォント";
			E.OpenBezelImage = "Open Bezel Image";
			E.OpenApertureImage = "Open Aperture Image";
			E.OpenSlipImage = "Open Slip Image";
			E.OpenNobImage = "Open Nob File";
			J.OpenBezelImage = "ベゼル画像を開く";
			J.OpenApertureImage = "開口画像を開く";
			J.OpenSlipImage = "スリップ画像を開く";
			J.OpenNobImage = "ツマミ画像を開く";
			E.Property = "Property";
			E.Action = "Action";
			E.timer = "Timer";
			E.screenItem = "Screen Action";
			J.Property = "プロパティ";
			J.Action = "アクション";
			J.timer = "タイマー";
			J.screenItem = "画面アクション";
			E.loadScreen = "Load Screen";
			E.saveScreen = "Save Screen";
			J.loadScreen = "画面読込";
			J.saveScreen = "画面保存";
			E.contextmenuStrTableEnum = "Words_Table_Set";
			J.contextmenuStrTableEnum = "文字列テーブル設定";
			// WorkRamSize is assigned for E here and for J a few lines below with the rest of that
			// group. Order inside the constructor does not matter, as long as each set has the
			// entry before anything reads it.
			E.WorkRamSize = "Work RAM Size";

			E.StringEditMenu = "String Table";
			E.edit = "Edit";
			E.BlinkOn = "Blink ON";
			E.BlinkOff = "Blink OFF";
			E.StringTableName = "Table Name";
			E.StringTableLanguage = "Language";
			E.AddLanguage = "Add Language";
			// TimerR and TimerD differ only by their leading "> " or "v " marker, and both sets
			// keep the same markers.
			E.TimerR = "> Timer";
			E.TimerD = "v Timer";
			J.WorkRamSize = "作業メモリサイズ";
			J.StringEditMenu ="文字列テーブル";
			J.edit="編集";
			J.BlinkOn="点滅 ON";
			J.BlinkOff="点滅 OFF";
			J.StringTableName="名称";
			J.StringTableLanguage="言語";
			J.AddLanguage="言語追加";
			J.TimerR = "> タイマー";
			J.TimerD = "v タイマー";

			// The English and Japanese texts for WindowTooSmall are worded differently: English
			// says all characters must fit, Japanese says overflowing characters are not shown.
			E.WindowTooSmall="Window Too Small!\r\nAll characters required to fit in UserWindow.";
			J.WindowTooSmall="ウインドウが小さすぎます。\r\nはみ出す文字は表示されません。";

			E.selectModel="Please select Display Model.";
			J.selectModel="表示器の品種を選んでください。";

			E.touchLevelTool="Touch Level Tool";
			J.touchLevelTool="タッチレベルツール";

			E.touchLogViewer="Touch Level Log Viewer";
			J.touchLogViewer="タッチレベルログビューア";

			E.toolstripmenuitem_firmwareUpdate="Firmware Update";
			J.toolstripmenuitem_firmwareUpdate="ファームウエア アップデート";

			E.beSureModel="Be sure updatefile is compatible with the Display.\r\nWrong update cause malfunction of the Display.\r\n";
			J.beSureModel="ファイルを確認して下さい。\r\n誤った更新は表示器の故障の原因となります。";

			E.hasBeenChecked="Checked.";
			J.hasBeenChecked="確認しました。";

			E.pleaseWaitRestart="Transfer success.\r\nPlease wait while programming flash ROM. Do not power off, please.";
			J.pleaseWaitRestart="転送が終わりました。\r\n書き込み完了まで電源を切らずにお待ちください。";

			E.pleaseCyclePower="Please Cycle Power of Display, \r\nand verify updated Firmware Version and CSUM value.";
			J.pleaseCyclePower="表示器の電源を一度切って入れなおして\r\nファームウエアバージョンとCSUM値を確認して下さい。";

			E.downloadingFirmware="Firmware lownload on progress.";
			J.downloadingFirmware="ファームウエアを表示器にダウンロードしています。";


			E.displayIsNotConnected="Display is not connected.";
			J.displayIsNotConnected="GT表示器が接続されていません。";

			E.fileIsAccepted="File has downloaded. Please wait.";
			J.fileIsAccepted="ファイルダウンロード完了。しばらくお待ちください。";

			E.needF120orLater="Firmware Version 1.20 or Later is Required.";
			J.needF120orLater="ファームウエア F1.20 以降が必要です。";

			E.fileLoaded="File is loaded. Starting download to Display.";
			J.fileLoaded="ファイル読み込み完了。Displayへのダウンロードを開始。";

			// Also used as a completion message; pleaseCyclePower above is the longer version that
			// also asks for version and CSUM checks.
			E.cyclePower="Cpmplete Program. Please Cycle Power.";
			J.cyclePower="完了しました。電源を切って入れなおしてください。";

			E.touchTarget="Show Touch Target Markers?";
			J.touchTarget="タッチ位置マークを表示しますか?";

			E.unknownDisplayType="Display Type is not recognized.";
			J.unknownDisplayType="未知の表示器タイプです。";

			E.msdNeed2BeCompiled = ".msd files cannot be added to this tree. \r\nPlease compile your Msousi source code and add the resulting .dat file.";
			J.msdNeed2BeCompiled=".msd はマクロ操師のソースファイルです。\r\nコンパイルして.DATファイルをツリーに加えてください。";


			// Begins with a space in E and has no space in J. Both read as a suffix after a count
			// placed before them, for example "3 item(s) protrude from the screen." or
			// "3個のアイテムが画面よりはみ出します。".
			E.itemIsOutOfScreen = " item(s) protrude from the screen.";
			J.itemIsOutOfScreen = "個のアイテムが画面よりはみ出します。";
			E.itemTypenName = "Item Type and Name:";
			J.itemTypenName = "アイテム種類・名前:";

			E.openFile = "Open";
				J.openFile = "開く";

			E.saveFileIsNotFound = "Saved File not Found";
			J.saveFileIsNotFound = "保存ファイルが見つかりません。";
		} // LanguageTranslate
	} // class LanguageTranslate
} // Namespace GTOMP
