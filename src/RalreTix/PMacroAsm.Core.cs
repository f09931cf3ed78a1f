using System;
using System.Collections.Generic;
using System.Text;
using JaltaNex;

namespace RalreTix
{
	partial class PMacroAsm
	{
		public string Source;
		string sourceBackup;
		int pointer;
		int address;
		Dictionary<string, int> label;
		List<string> labelByName;
		List<int> labelByAdrs;
		List<int> labelOffset;
		List<int> defTableInt;
		List<string> defTableString;
		public byte[] ObjectCode;
		ByteLeng regWidth;
		public List<string> ErrorComment;
		public string ErrorList = "";
		public string missingLabels;
		public List<int[]> defineOffset;
		int defineOffsetPointer;
		int defineOffsetValue;
		public int sourceSelStart;
		public int sourceSelEnd;
		internal GTModule GT;

		// ソースを設定してアセンブル
		public int ASM(string source)
		{
			Source = source;
			return ASM1100();
		}

		void preprocessor()
		{
			sourceBackup = Source;
		}

		// 区切りまでの一語（前後の,は読み捨て）
		string getWord(ref string line)
		{
			line = line.TrimStart();
			if (line.StartsWith(","))
			{
				line = line.Substring(1).TrimStart();
			}
			// Only a comma is consumed; ':', '}', ')' and '/' stay at the front of the line for
			// the caller.
			int n = line.IndexOfAny(new char[] { ' ', ',', '\t', '\r', '\n', ':', '}', ')', '/' });
			if (n < 0)
			{
				n = line.Length;
			}
			string word = line.Substring(0, n);
			line = line.Substring(n).TrimStart();
			if (line.StartsWith(","))
			{
				line = line.Substring(1).TrimStart();
			}
			return word;
		}

		// 数値 : 10進, 0x.., &h.., $.., ..h , #ram/#cnt/#from2 の名前
		long getNum(ref string line)
		{
			string word = getWord(ref line);
			int i = defTableString.IndexOf(word);
			if (i >= 0)
			{
				return defTableInt[i];
			}
			string w = word.ToLower();
			if (w.StartsWith("0x") || w.StartsWith("&h"))
			{
				// Defined names are looked up before any numeric form, so a defined name such as
				// "ah" wins over reading it as hex. Words that fit no form make Convert throw
				// rather than return 0.
				return Convert.ToInt64(w.Substring(2), 16);
			}
			if (w.StartsWith("$"))
			{
				return Convert.ToInt64(w.Substring(1), 16);
			}
			// A trailing h means hex, e.g. "1Fh" gives 31; the prefix checks above run first, so
			// "0x1h" is not read here.
			if (w.EndsWith("h"))
			{
				return Convert.ToInt64(w.Substring(0, w.Length - 1), 16);
			}
			return Convert.ToInt64(w, 10);
		}

		// レジスタ名は一文字、_ が付くと 80h
		int getReg(ref string line)
		{
			int reg = 0;
			line = line.TrimStart();
			if (line.StartsWith(","))
			{
				line = line.Substring(1).TrimStart();
			}
			// A lone "_" with nothing after it is taken as the register character itself, not as
			// the 80h flag. For example, "_A" gives 80h | 41h = C1h.
			if (line.StartsWith("_") && line.Length >= 2)
			{
				reg = 0x80;
				line = line.Substring(1);
			}
			if (line.Length > 0)
			{
				reg |= line[0];
				line = line.Substring(1).TrimStart();
			}
			if (line.StartsWith(","))
			{
				line = line.Substring(1).TrimStart();
			}
			return reg;
		}

		// 演算子 : ++ 'i', -- 'd', < <<, > >>, =, += -= *= /= %= |= &= ^= はその文字, 不明は0
		int getOpecode(ref string line)
		{
			int code = 0;
			line = line.TrimStart();
			// Two-character operators are tested before their one-character prefixes, or "++"
			// would never be reached.
			if (line.StartsWith("++"))
			{
				code = 0x69;
				line = line.Substring(2);
			}
			else if (line.StartsWith("--"))
			{
				code = 0x64;
				line = line.Substring(2);
			}
			else if (line.StartsWith("<<") || line.StartsWith(">>"))
			{
				code = line[0];
				line = line.Substring(2);
			}
			else if (line.StartsWith("<") || line.StartsWith(">") || line.StartsWith("="))
			{
				code = line[0];
				line = line.Substring(1);
			}
			else if (line.Length >= 2 && "+-*/%|&^".IndexOf(line[0]) >= 0 && line[1] == '=')
			{
				code = line[0];
				line = line.Substring(2);
			}
			line = line.TrimStart();
			return code;
		}

		// 比較 : <= 28h, >= 29h, != '!', = == '=', < '<', > '>', 不明は0
		int getComp(ref string line)
		{
			int code = 0;
			line = line.TrimStart();
			// "<=" and ">=" must be checked before "<" and ">", or the "=" would be left in the
			// line.
			if (line.StartsWith("<="))
			{
				code = 0x28;
				line = line.Substring(2);
			}
			else if (line.StartsWith(">="))
			{
				code = 0x29;
				line = line.Substring(2);
			}
			else if (line.StartsWith("!=") || line.StartsWith("=="))
			{
				code = line[0];
				line = line.Substring(2);
			}
			else if (line.StartsWith("!") || line.StartsWith("=") || line.StartsWith("<") || line.StartsWith(">"))
			{
				code = line[0];
				line = line.Substring(1);
			}
			line = line.TrimStart();
			return code;
		}

		// ポートは一文字
		int getIO(ref string line)
		{
			int io = 0;
			line = line.TrimStart();
			if (line.StartsWith(","))
			{
				line = line.Substring(1).TrimStart();
			}
			if (line.Length > 0)
			{
				io = line[0];
				line = line.Substring(1).TrimStart();
			}
			if (line.StartsWith(","))
			{
				line = line.Substring(1).TrimStart();
			}
			return io;
		}

		// メモリセグメント
		int getMemSeg(ref string line)
		{
			string word = getWord(ref line);
			switch (word.ToUpper())
			{
				case "MACRO":
				case "MACROMEM":
					return 0x00;
				case "VRAM":
					return 0x20;
				case "GPRAM":
					return 0x30;
				case "GPFROM":
					return 0x31;
				case "FROM2":
				case "GPFROM2":
					return 0x32;
				case "IMAGERAM":
					return 0x40;
				case "IMAGEFROM":
					return 0x41;
				case "MEMSW":
					return 0x51;
			}
			// A name not in the list is parsed as a number from the word already read, so numeric
			// segment IDs are accepted.
			return (int)getNum(ref word);
		}

		// "" の中を空白にする（長さは同じ）
		string patchString(string line)
		{
			StringBuilder sb = new StringBuilder(line);
			bool inString = false;
			// The quotes are kept and the length is unchanged, so positions found in the result
			// still index the original line. An unclosed quote blanks out everything to the end.
			for (int i = 0; i < sb.Length; i++)
			{
				if (sb[i] == '"')
				{
					inString = !inString;
				}
				else if (inString)
				{
					sb[i] = ' ';
				}
			}
			return sb.ToString();
		}
	}
}
