/*
 * Turns macro source text into bytes. These are control-code mnemonics, "#asm" commands that
 * become 0x1F-prefixed escape sequences with numeric arguments written low byte first, "%" hex
 * bytes, quoted UTF-8 strings and plain numbers. The methods share the Source text, the pointer
 * position, the address counter, the parallel label lists and the error collections ErrorList,
 * ErrorRange and ErrorComment. getNums and getAdrs each consume one item from the front of a line
 * passed by ref, so a line can be walked by calling them repeatedly. findClose scans ahead without
 * moving pointer, while getLine and getLineNumber track where reading stands. Clean resets this
 * state and allocates a fresh object buffer.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

namespace RalreTix
{
	partial class PMacroAsm
	{
		internal int objSelStart = -1;
		internal int objSelEnd = -1;
		/// <summary>
		/// Each Point marks a source span: X is the start offset and Y the end offset, both reduced
		/// by defineOffsetValue. getNums adds one entry here together with one message in
		/// ErrorComment, so the two lists stay paired by index.
		/// </summary>
		public List<Point> ErrorRange = new List<Point>();

		/// <summary>
		/// Width choice held in regWidth; Clean resets it to W2Byte.
		/// </summary>
		private enum ByteLeng
		{
			W2Byte,
			W4Byte,
		}

		/// <summary>
		/// Looks ahead for a closing brace that lies outside double-quoted text, starting with the
		/// rest of the given line and then pulling further source lines from pointer. A local
		/// position is used, so pointer itself is not moved. Returns true when a brace is found,
		/// and false when the source runs out or a line holds an unpaired quote.
		/// </summary>
		bool findClose(string line)
		{
			int position;
			position = pointer;
			while (position < Source.Length || line.Trim().Length > 0)
			{
				line = line.Trim();
				while ((line.Length == 0) && (position < Source.Length))
				{
					line = Source.Substring(position);
					if (line.IndexOf("\n") >= 0) line = line.Substring(0, line.IndexOf("\n") + 1);
					// Each pulled line keeps its newline, so position advances exactly past it.
					position += line.Length;

					// Whole lines starting with #define, #rem in any case, // or ' are blanked, so
					// a brace inside them is ignored.
					if ((line.StartsWith("#define")) || (line.ToLower().StartsWith("#rem")) || (line.StartsWith("//")) || (line.StartsWith("'")))
					{
						line = "";
					}
					line = line.Trim();
				}


				// On a line with a quote, the text before the first quote is cut at a comment
				// marker and checked for a brace, then the quoted part is skipped and the loop
				// re-examines what follows. Example: `"a}b" }` skips "a}b", and the next pass
				// finds the final brace in the no-quote branch.
				if (line.IndexOf("\"") >= 0)
				{
					if (line.Substring(0, line.IndexOf("\"")).IndexOf("#REM") > 0)
					{
						line = line.Substring(0, line.IndexOf("#REM"));
					}
					if (line.Substring(0, line.IndexOf("\"")).IndexOf("//") > 0)
					{
						line = line.Substring(0, line.IndexOf("//"));
					}
					if (line.Substring(0, line.IndexOf("\"")).IndexOf("'") > 0)
					{
						line = line.Substring(0, line.IndexOf("'"));
					}
					// A brace ahead of the first quote, at an index above 0, ends the search
					// successfully.
					if (line.Substring(0, line.IndexOf("\"")).IndexOf("}") > 0)
					{
						return true;
					}
					line = line.Substring(line.IndexOf("\"") + 1);
					if (line.IndexOf("\"") >= 0)
					{
						// 一行の間に"がもう一回あったら次の位置にする
						line = line.Substring(line.IndexOf("\"") + 1);
					}
					else {
						// "が奇数だったら文法エラー
						return false;
					}
				}
				else {
					// 引数の中でない行は}があったかどうか
					if (line.IndexOf("}") >= 0)
					{
						return true;
					}
					// A line with no quote and no brace is dropped, so the inner loop fetches the
					// next one.
					line = "";
				}
			}
			// Reached once the source is exhausted with no closing brace found.
			return false;
		}

		/// <summary>
		/// Parses one address operand from the front of line, after an optional comma, and leaves
		/// the rest in line. A "*" form is relative to InstructionCodeLen and is returned as a
		/// 16-bit value. Any other text is a label reference that is not resolved here: its name,
		/// the current address and its offset are appended at the same index of the three lists,
		/// and 0 is returned.
		/// </summary>
		private int getAdrs(ref string line, List<string> labelByName, List<int> labelByAdrs, List<int> labelOffset, int InstructionCodeLen)
		{
			int number = 0;


			line = line.TrimStart();

			// スペースのスキップ
			if (line.StartsWith(","))
			{
				line = line.Substring(1).TrimStart();
			}

			char[] sepalete = new char[] { ' ', ',', '\t', '\r', '}', ')', '/' };

			// Example: with InstructionCodeLen 2, "*+3" gives 5 and "*-3" gives (2-3) & 0xFFFF =
			// 0xFFFF. A bare "*" with neither sign returns 0.
			if (line.StartsWith("*"))
			{
				line = line.Substring(1).TrimStart();
				if (line.StartsWith("-"))
				{
					line = line.Substring(1).TrimStart();
					number = (int)((InstructionCodeLen - getNum(ref line)) & 0xffffL);
				}
				else if (line.StartsWith("+"))
				{
					line = line.Substring(1).TrimStart();
					number = (int)((getNum(ref line) + InstructionCodeLen) & 0xffffL);
				}
			}
			else {
				// The label name runs up to the first space, comma, tab, CR, closing brace,
				// closing parenthesis or slash.
				string[] name = line.Split(sepalete);
				if (name.Length != 0)
				{
					labelByName.Add(name[0]);
					labelByAdrs.Add(address);
					line = line.Substring(name[0].Length).TrimStart();

					if (line.StartsWith("-"))
					{
						line = line.Substring(1).TrimStart();
						// Negative offsets are stored as 16-bit two's complement, so "loop-1"
						// stores 0xFFFF and "loop+4" stores 4. Each reference adds exactly one
						// offset entry, which keeps the three lists aligned.
						labelOffset.Add((int)((0L - getNum(ref line)) & 0xffffL));
					}
					else if (line.StartsWith("+"))
					{
						line = line.Substring(1).TrimStart();
						labelOffset.Add((int)((getNum(ref line)) & 0xffffL));
					}
					else {
						labelOffset.Add(0);
					}
				}
			}

			return number;
		}



		/// <summary>
		/// Converts one item from the front of line into bytes and removes what it consumed; a
		/// blank line yields an empty array. Items are tried in order: "#asm" commands, control
		/// mnemonics, "%" hex bytes, quoted strings, and finally a plain number truncated to one
		/// byte. Malformed hex or strings are logged to ErrorRange and ErrorComment, and
		/// window-definition errors go to ErrorList with a line number.
		/// </summary>
		private byte[] getNums(ref string line)
		{
			StringBuilder errlist = new StringBuilder();
			long n;
			List<byte> array_buffer = new List<byte>();

			// A leading dot before the item is dropped.
			if (line.TrimStart().StartsWith("."))
			{
				line = line.TrimStart().Substring(1);
			}

			// 処理スタート
			line = line.TrimStart();
			// 制御文？
			if (line.ToLower().StartsWith("#asm"))
			{
				// Every #asm command below starts with 0x1F followed by its command bytes and
				// arguments; keywords match case-insensitively as prefixes.
				line = line.Substring(4).TrimStart();

				// エスケープ系

				// カーソル００
				if (line.ToLower().StartsWith("cursor_head"))
				{
					line = line.Substring(11).TrimStart();
					// エスケープシーケンス
					array_buffer.Add(0x1f);
					// 24h
					array_buffer.Add(0x24);
				}
				// カーソル位置変更
				else if (line.ToLower().StartsWith("cursor"))
				{
					line = line.Substring(6).TrimStart();
					// エスケープシーケンス
					array_buffer.Add(0x1f);
					// 24h
					array_buffer.Add(0x24);
					// Example: arguments 300 and 5 give 2C 01 05 00 after the header.
					n = (int)getNum(ref line);
					array_buffer.Add((byte)(n & 0xff));
					array_buffer.Add((byte)((n >> 8) & 0xff));
					n = (int)getNum(ref line);
					array_buffer.Add((byte)(n & 0xff));
					array_buffer.Add((byte)((n >> 8) & 0xff));

				}
				// 全画面表示２
				else if (line.ToLower().StartsWith("show_from2_head"))
				{
					line = line.Substring(15).TrimStart();
					// エスケープシーケンス
					array_buffer.Add(0x1f);
					// ( 
					array_buffer.Add(0x28);
					// f
					array_buffer.Add(0x66);
					// 10h
					array_buffer.Add(0x10);
				}
				// 全画面表示２
				else if (line.ToLower().StartsWith("show_from2"))
				{
					line = line.Substring(10).TrimStart();
					// エスケープシーケンス
					array_buffer.Add(0x1f);
					// ( 
					array_buffer.Add(0x28);
					// f
					array_buffer.Add(0x66);
					// 10h
					array_buffer.Add(0x10);


					n = getNum(ref line);
					// The first argument is wider than two bytes: bits 24–27 are OR'ed into 0x10,
					// then bits 0–23 follow low byte first. Example: 0x01234567 gives 11 67 45 23.
					array_buffer.Add((byte)(0x10 | (n >> 24) & 0xF)); //bank+number高バイト
					array_buffer.Add((byte)(n & 0xff));  // 番号
					array_buffer.Add((byte)((n >> 8) & 0xff));  // 番号
					array_buffer.Add((byte)((n >> 16) & 0xff));  // 番号

					// Three 16-bit arguments follow, then one final single-byte argument.
					n = getNum(ref line);
					array_buffer.Add((byte)(n & 0xff));
					array_buffer.Add((byte)((n >> 8) & 0xff));

					n = getNum(ref line);
					array_buffer.Add((byte)(n & 0xff));
					array_buffer.Add((byte)((n >> 8) & 0xff));

					n = getNum(ref line);
					array_buffer.Add((byte)(n & 0xff));
					array_buffer.Add((byte)((n >> 8) & 0xff));
					
					n = getNum(ref line);
					array_buffer.Add((byte)(n & 0xff));
				}

				// 全画面表示２
				else if (line.ToLower().StartsWith("show_vram"))
				{
					line = line.Substring(9).TrimStart();
					// エスケープシーケンス
					array_buffer.Add(0x1f);
					// ( 
					array_buffer.Add(0x28);
					// f
					array_buffer.Add(0x66);
					// 10h
					array_buffer.Add(0x10);
					// 2
					array_buffer.Add(0x02);

					// After a fixed 0x02 byte, this first argument is written as three bytes only,
					// with no top nibble.
					n = getNum(ref line);
					array_buffer.Add((byte)(n & 0xff));  // 番号
					array_buffer.Add((byte)((n >> 8) & 0xff));  // 番号
					array_buffer.Add((byte)((n >> 16) & 0xff));  // 番号

					n = getNum(ref line);
					array_buffer.Add((byte)(n & 0xff));
					array_buffer.Add((byte)((n >> 8) & 0xff));

					n = getNum(ref line);
					array_buffer.Add((byte)(n & 0xff));
					array_buffer.Add((byte)((n >> 8) & 0xff));

					n = getNum(ref line);
					array_buffer.Add((byte)(n & 0xff));
					array_buffer.Add((byte)((n >> 8) & 0xff));

					n = getNum(ref line);
					array_buffer.Add((byte)(n & 0xff));
				}
				// タッチセンサ使用
				else if (line.ToLower().StartsWith("touch_mode"))
				{
					// touch_mode takes no argument.
					line = line.Substring(10).TrimStart();
					if (line.StartsWith(","))
					{
						line = line.Substring(1).TrimStart();
					}

					// エスケープシーケンス
					array_buffer.Add(0x1f);
					// P 
					array_buffer.Add(0x50);
					// 01h 
					array_buffer.Add(0x01);
				}
				// タッチセンサ使用
				else if (line.ToLower().StartsWith("touch_ctrl_mode"))
				{
					line = line.Substring(15).TrimStart();


					// エスケープシーケンス
					array_buffer.Add(0x1f);
					// P
					array_buffer.Add(0x50);
					// 10h
					array_buffer.Add(0x10);
					// One argument byte follows, then a sub-mode keyword selects the rest; if no
					// keyword matches, nothing more is added.
					array_buffer.Add((byte)(getNum(ref line) & 0xff));


					// 座標
					if (line.ToLower().StartsWith("coordinate"))
					{
						line = line.Substring(10).TrimStart();
						if (line.StartsWith(","))
						{
							line = line.Substring(1).TrimStart();
						}
						// 00h 
						array_buffer.Add(0x00);
					}




					// カスタムSW
					else if (line.ToLower().StartsWith("customsw"))
					{
						line = line.Substring(8).TrimStart();
						if (line.StartsWith(","))
						{
							line = line.Substring(1).TrimStart();
						}
						// 02 
						array_buffer.Add(0x02);

						// 登録数
						int count = (byte)getNum(ref line);

						// 登録数 
						array_buffer.Add((byte)count);
						// 最大５
						for (int i = 0; i < count; i++)
						{
							// X 座標
							n = getNum(ref line);
							array_buffer.Add((byte)(n & 0xff));
							array_buffer.Add((byte)((n >> 8) & 0xff));
							// Y 座標
							n = getNum(ref line);
							array_buffer.Add((byte)(n & 0xff));
							array_buffer.Add((byte)((n >> 8) & 0xff));
							// 幅 
							n = getNum(ref line);
							array_buffer.Add((byte)(n & 0xff));
							array_buffer.Add((byte)((n >> 8) & 0xff));
							// 高さ 
							n = getNum(ref line);
							array_buffer.Add((byte)(n & 0xff));
							array_buffer.Add((byte)((n >> 8) & 0xff));
						}
					}

					// マトリクスSW
					else if (line.ToLower().StartsWith("matrixsw"))
					{
						line = line.Substring(8).TrimStart();
						if (line.StartsWith(","))
						{
							line = line.Substring(1).TrimStart();
						}
						// 01 
						array_buffer.Add(0x01);
						// 基点座標 
						array_buffer.Add((byte)(getNum(ref line) & 0xff));
						array_buffer.Add((byte)(getNum(ref line) & 0xff));
						// 横間隔 
						array_buffer.Add((byte)(getNum(ref line) & 0xff));
						// 縦間隔 
						array_buffer.Add((byte)(getNum(ref line) & 0xff));
					}

				}
				// タッチセンサ使用
				else if (line.ToLower().StartsWith("touch_channel"))
				{
					line = line.Substring(13).TrimStart();
					if (line.StartsWith(","))
					{
						line = line.Substring(1).TrimStart();
					}

					// エスケープシーケンス
					array_buffer.Add(0x1f);
					// P 
					array_buffer.Add(0x50);
					// 21h 
					array_buffer.Add(0x21);
					array_buffer.Add((byte)getNum(ref line));
				}
				// カレントウィンドウ選択
				else if (line.ToLower().StartsWith("select_currentwindow") || line.ToLower().StartsWith("selectcurrentwindow"))
				{
					// The two spellings differ in length, so 19 or 20 characters are cut to match
					// whichever one appears.
					line = line.Substring(line.ToLower().StartsWith("selectcurrentwindow") ? 19 : 20).TrimStart();
					if (line.StartsWith(","))
					{
						line = line.Substring(1).TrimStart();
					}
					// エスケープシーケンス
					array_buffer.Add(0x1f);
					// ( 
					array_buffer.Add(0x28);
					// w 
					array_buffer.Add(0x77);
					// 01h 
					array_buffer.Add(0x01);
					array_buffer.Add((byte)getNum(ref line));
				}
				// 文字色の指定
				else if (line.ToLower().StartsWith("charactercolor"))
				{
					line = line.Substring(14).TrimStart();
					if (line.StartsWith(","))
					{
						line = line.Substring(1).TrimStart();
					}
					// エスケープシーケンス
					array_buffer.Add(0x1f);
					// ( 
					array_buffer.Add(0x28);
					// g 
					array_buffer.Add(0x67);
					// 50h 
					array_buffer.Add(0x50);
					// Three single-byte arguments follow.
					array_buffer.Add((byte)getNum(ref line));
					array_buffer.Add((byte)getNum(ref line));
					array_buffer.Add((byte)getNum(ref line));
				}
				// 影・縁取り色の指定
				else if (line.ToLower().StartsWith("ShadowBoarderingColor".ToLower()))
				{
					line = line.Substring(21).TrimStart();
					if (line.StartsWith(","))
					{
						line = line.Substring(1).TrimStart();
					}
					// エスケープシーケンス
					array_buffer.Add(0x1f);
					// ( 
					array_buffer.Add(0x28);
					// g 
					array_buffer.Add(0x67);
					// 51h 
					array_buffer.Add(0x51);
					array_buffer.Add((byte)getNum(ref line));
					array_buffer.Add((byte)getNum(ref line));
					array_buffer.Add((byte)getNum(ref line));
				}
				// アウトラインフォントサイズの指定
				else if (line.ToLower().StartsWith("OutlinefontSize".ToLower()))
				{
					line = line.Substring(15).TrimStart();
					if (line.StartsWith(","))
					{
						line = line.Substring(1).TrimStart();
					}
					// エスケープシーケンス
					array_buffer.Add(0x1f);
					// ( 
					array_buffer.Add(0x28);
					// g 
					array_buffer.Add(0x67);
					// 06h 
					array_buffer.Add(0x06);
					// Four 16-bit arguments; each is captured in n so that its high byte can be
					// written next.
					array_buffer.Add((byte)((n = getNum(ref line)) & 0xff));
					array_buffer.Add((byte)((n >> 8) & 0xff));
					array_buffer.Add((byte)((n = getNum(ref line)) & 0xff));
					array_buffer.Add((byte)((n >> 8) & 0xff));
					array_buffer.Add((byte)((n = getNum(ref line)) & 0xff));
					array_buffer.Add((byte)((n >> 8) & 0xff));
					array_buffer.Add((byte)((n = getNum(ref line)) & 0xff));
					array_buffer.Add((byte)((n >> 8) & 0xff));

				}
				// 背景色 ON
				else if (line.ToLower().StartsWith("BackgroundColor_ON".ToLower()))
				{
					line = line.Substring(18).TrimStart();
					if (line.StartsWith(","))
					{
						line = line.Substring(1).TrimStart();
					}
					// エスケープシーケンス
					array_buffer.Add(0x1f);
					// ( 
					array_buffer.Add(0x28);
					// g 
					array_buffer.Add(0x67);
					// 58h 
					array_buffer.Add(0x58);
					// 01h 
					array_buffer.Add(0x01);
				}
				// 背景色 OFF
				else if (line.ToLower().StartsWith("BackgroundColor_OFF".ToLower()))
				{
					line = line.Substring(19).TrimStart();
					if (line.StartsWith(","))
					{
						line = line.Substring(1).TrimStart();
					}
					// エスケープシーケンス
					array_buffer.Add(0x1f);
					// ( 
					array_buffer.Add(0x28);
					// g 
					array_buffer.Add(0x67);
					// 58h 
					array_buffer.Add(0x58);
					// 00h 
					array_buffer.Add(0x00);
				}
				// 背景色の指定
				else if (line.ToLower().StartsWith("backgroundcolor"))
				{
					line = line.Substring(15).TrimStart();
					if (line.StartsWith(","))
					{
						line = line.Substring(1).TrimStart();
					}
					// エスケープシーケンス
					array_buffer.Add(0x1f);
					// ( 
					array_buffer.Add(0x28);
					// g 
					array_buffer.Add(0x67);
					// 51h 
					array_buffer.Add(0x51);
					array_buffer.Add((byte)getNum(ref line));
					array_buffer.Add((byte)getNum(ref line));
					array_buffer.Add((byte)getNum(ref line));
				}
				// 書き込み合成モード
				else if (line.ToLower().StartsWith("WritemixtureMode".ToLower()))
				{
					line = line.Substring(16).TrimStart();
					if (line.StartsWith(","))
					{
						line = line.Substring(1).TrimStart();
					}
					// エスケープシーケンス
					array_buffer.Add(0x1f);
					// w 
					array_buffer.Add(0x77);
					array_buffer.Add((byte)getNum(ref line));
				}
				// 反転表示
				else if (line.ToLower().StartsWith("ReversDisplay".ToLower()))
				{
					line = line.Substring(13).TrimStart();
					if (line.StartsWith(","))
					{
						line = line.Substring(1).TrimStart();
					}
					// エスケープシーケンス
					array_buffer.Add(0x1f);
					// r 
					array_buffer.Add(0x72);
					array_buffer.Add((byte)getNum(ref line));
				}
				// ユーザーウィンドウ定義
				else if (line.ToLower().StartsWith("defineUserWindow".ToLower()) || line.ToLower().StartsWith("UserWindowDefine".ToLower()))
				{
					// Both accepted spellings are 16 characters long, so one cut serves either.
					line = line.Substring(16).TrimStart();
					if (line.StartsWith(","))
					{
						line = line.Substring(1).TrimStart();
					}
					// エスケープシーケンス
					array_buffer.Add(0x1f);
					// ( 
					array_buffer.Add(0x28);
					// w 
					array_buffer.Add(0x77);
					// 02h 
					array_buffer.Add(0x02);
					int bufferValue = ((int)getNum(ref line));
					// ウィンドウ番号 
					array_buffer.Add((byte)((bufferValue) & 0xFF));
					// A window number outside 1–4 still writes its low byte, then an extra 0x01,
					// and logs an error.
					if ((bufferValue < 1) || (bufferValue > 4))
					{
						array_buffer.Add(0x01);
						errlist.Append("LINE#").Append(getLineNumber()).Append(": User Window Definition Error : Invalid window number ").Append(bufferValue.ToString()).Append("\r\n");
					}
					bufferValue = ((int)getNum(ref line));
					// This argument picks the action: 0 writes 00, 1 writes 01 plus four 16-bit
					// values, and any other value writes 00 and logs an error. Example: 1, 10, 20,
					// 100, 50 adds 01 0A 00 14 00 64 00 32 00.
					if (bufferValue == 0)
					{
						array_buffer.Add(0x00);
					}
					else if (bufferValue == 1)
					{
						array_buffer.Add((byte)bufferValue);
						bufferValue = ((int)getNum(ref line));
						array_buffer.Add((byte)((bufferValue) & 0xFF));
						array_buffer.Add((byte)((bufferValue >> 8) & 0xFF));
						bufferValue = ((int)getNum(ref line));
						array_buffer.Add((byte)((bufferValue) & 0xFF));
						array_buffer.Add((byte)((bufferValue >> 8) & 0xFF));

						bufferValue = ((int)getNum(ref line));
						array_buffer.Add((byte)((bufferValue) & 0xFF));
						array_buffer.Add((byte)((bufferValue >> 8) & 0xFF));
						bufferValue = ((int)getNum(ref line));
						array_buffer.Add((byte)((bufferValue) & 0xFF));
						array_buffer.Add((byte)((bufferValue >> 8) & 0xFF));
					}
					else { 
						array_buffer.Add(0x00);
						errlist.Append("LINE#").Append(getLineNumber()).Append(": User Window Definition Error : Invalid defin/cancel ").Append(bufferValue.ToString()).Append("\r\n");
					}
				}




				// 制御文
			}
			else if (line.ToLower().StartsWith("bs"))
			{
				// Mnemonics map to one byte each and match as case-insensitive prefixes with no
				// word boundary. So "crlf" yields 0x0D and leaves "lf" for the next call.
				array_buffer.Add(0x08);
				line = line.Substring(2).TrimStart();
				if (line.StartsWith(","))
				{
					line = line.Substring(1).TrimStart();
				}
			}
			else if (line.ToLower().StartsWith("ht"))
			{
				array_buffer.Add(0x09);
				line = line.Substring(2).TrimStart();
				if (line.StartsWith(","))
				{
					line = line.Substring(1).TrimStart();
				}
			}
			else if (line.ToLower().StartsWith("lf"))
			{
				array_buffer.Add(0x0a);
				line = line.Substring(2).TrimStart();
				if (line.StartsWith(","))
				{
					line = line.Substring(1).TrimStart();
				}
			}
			else if (line.ToLower().StartsWith("hom"))
			{
				array_buffer.Add(0x0b);
				line = line.Substring(3).TrimStart();
				if (line.StartsWith(","))
				{
					line = line.Substring(1).TrimStart();
				}
			}
			else if (line.ToLower().StartsWith("clr"))
			{
				array_buffer.Add(0x0c);
				line = line.Substring(3).TrimStart();
				if (line.StartsWith(","))
				{
					line = line.Substring(1).TrimStart();
				}
			}
			else if (line.ToLower().StartsWith("cr"))
			{
				array_buffer.Add(0x0d);
				line = line.Substring(2).TrimStart();
				if (line.StartsWith(","))
				{
					line = line.Substring(1).TrimStart();
				}
			}
			else if (line.ToLower().StartsWith("can"))
			{
				array_buffer.Add(0x18);
				line = line.Substring(3).TrimStart();
				if (line.StartsWith(","))
				{
					line = line.Substring(1).TrimStart();
				}
			}
			else if (line.ToLower().StartsWith("rclr"))
			{
				array_buffer.Add(0x19);
				line = line.Substring(4).TrimStart();
				if (line.StartsWith(","))
				{
					line = line.Substring(1).TrimStart();
				}

			}
			else if (line.ToLower().StartsWith("esc"))
			{
				array_buffer.Add(0x1B);
				line = line.Substring(3).TrimStart();
				if (line.StartsWith(","))
				{
					line = line.Substring(1).TrimStart();
				}
			}
			else if (line.ToLower().StartsWith("fs"))
			{
				array_buffer.Add(0x1c);
				line = line.Substring(2).TrimStart();
				if (line.StartsWith(","))
				{
					line = line.Substring(1).TrimStart();
				}
			}
			else if (line.ToLower().StartsWith("us"))
			{
				array_buffer.Add(0x1f);
				line = line.Substring(2).TrimStart();
				if (line.StartsWith(","))
				{
					line = line.Substring(1).TrimStart();
				}
			}

			// 任意の16進数
			else if (line.StartsWith("%") && (line.Trim().Length >= 3))
			{
				try
				{
					// Exactly two characters after "%" are read as hex, so "%1F" gives 0x1F. On a
					// parse failure, an error span and "Unknown Code." are recorded and no byte is
					// added; three characters are dropped either way.
					array_buffer.Add((byte)Convert.ToInt16(line.Substring(1, 2), 16));
				}
				catch
				{
					ErrorRange.Add(new Point(pointer - defineOffsetValue - line.Length, pointer - defineOffsetValue));
					ErrorComment.Add("Unknown Code.");
				}
				line = line.Substring(3);
			}
			// ダブルコートの文字列 
			else if (line.StartsWith("\""))
			{
				// The string ends at the next quote; there is no escape for an embedded quote.
				int ind = line.Substring(1).IndexOf("\"");
				if (ind < 0)
				{
					// 文法エラー 
					ErrorRange.Add(new Point(pointer  - this.defineOffsetValue - line.Length, pointer - defineOffsetValue));
					ErrorComment.Add("\"}\" is expected.");
					if (line.EndsWith("\r\n"))
					{
						line = "\r\n";
					}
					else
					{
						line = "";
					}
				}
				else
				{
					line = line.Substring(1);
					string value = line.Substring(0, line.IndexOf("\""));
					line = line.Substring(value.Length + 1).TrimStart();
					if (line.StartsWith(","))
					{
						line = line.Substring(1).TrimStart();
					}
					// The text is emitted as UTF-8, so "AB" adds 41 42 and a non-ASCII character
					// adds several bytes.
					array_buffer.AddRange(Encoding.UTF8.GetBytes(value));
				}
			}
			else if (line.Trim() != "")
			{
				// Only the low byte of the number read by getNum is kept.
				array_buffer.Add((byte)getNum(ref line));
			}
			// Messages from the window-definition branch are appended to ErrorList once per call.
			ErrorList += errlist.ToString();
			return array_buffer.ToArray();

		}

		/// <summary>
		/// Counts carriage returns in Source before pointer - 2 and adds one. Dropping two
		/// characters keeps the CRLF that ends a line out of the count when pointer sits just past
		/// it. Example: with Source "ab\r\ncd\r\n" and pointer 8, the result is 2. Only CR
		/// characters are counted.
		/// </summary>
		int getLineNumber()
		{
			if (pointer >= 2)
			{
				string ss = Source.Substring(0, pointer-2);
				return ss.Length - ss.Replace("\r", "").Length + 1;
			}
			else { 
				return 1;
			}
		}



		/// <summary>
		/// Returns the text from pointer through the next "\n" inclusive and moves pointer past it;
		/// without a newline it returns the remainder and sets pointer to the end. Example:
		/// "ab\ncd" from 0 gives "ab\n", then from 3 gives "cd" with pointer 5. The parameter
		/// shadows the pointer field, so only the caller's variable moves.
		/// </summary>
		string getLine(ref string source, ref int pointer)
		{
			string str = "";

			int i;
			if ((i = source.Substring(pointer).IndexOf("\n")) >= 0)
			{
				i++;
				str = source.Substring(pointer, i);
				pointer += i;
			}
			else
			{
				str = source.Substring(pointer);
				pointer = source.Length;
			}
			return str;
		}


		/// <summary>
		/// Size in bytes of the ObjectCode buffer that Clean allocates.
		/// </summary>
		int MacroSize = 32768;
		public PMacroAsm()
		{
			// The collections must exist before Clean runs, because Clean only clears them.
			label = new Dictionary<string, int>();
			labelByName = new List<string>();
			labelByAdrs = new List<int>();
			labelOffset = new List<int>();
			defTableString = new List<string>();
			defTableInt = new List<int>();
			Clean();
		}

		/// <summary>
		/// Resets assembly state: empties the label and define tables, replaces ObjectCode with a
		/// zero-filled buffer of MacroSize bytes, and sets address back to 0 and the width to
		/// W2Byte.
		/// </summary>
		private void Clean()
		{
			label.Clear();
			labelByName.Clear();
			labelByAdrs.Clear();
			labelOffset.Clear();
			defTableString.Clear();
			defTableInt.Clear();
			ObjectCode = new byte[MacroSize];
			address = 0;
			regWidth = ByteLeng.W2Byte;
		}


	}
}
