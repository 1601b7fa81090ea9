/*
 * Reads a text file of bracketed blocks into Smart_sgd_ records keyed by ID_reg. A block opens
 * with a line holding only "[", is kept only if the next line is "ObjTp=Symbol", and closes with
 * "]". Inside a block, each key=value line is recorded: Hint gives the name and number,
 * SGControlType gives the type, and values ending in Enable or Enabled can raise MaxEnable. Lines
 * starting with ';' are skipped. Any exception is logged and yields null instead of a partial
 * result.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace TalraTix
{
	public class Smart_sgd_
	{
		public uint ID_reg;

		public string SGControlName;

		public string SGControlType;

		public int MaxEnable;

		/// <summary>
		/// Keeps only the first value of each key, while Lines keeps every content line, duplicates
		/// included.
		/// </summary>
		public readonly KeyValueList<string, string> Items = new();

		public readonly List<string> Lines = [];

		public override string ToString() => $"{SGControlName}[{ID_reg}] " + SGControlType;

		public static Dictionary<uint, Smart_sgd_> GetSmartObjects(string fname)
		{
			try
			{
				var res = new Dictionary<uint, Smart_sgd_>();
				Smart_sgd_ parsed = null;
				using (var reader = new StreamReader(fname))
				{
					while (!reader.EndOfStream)
					{
						var line = reader.ReadLine();
						if (string.IsNullOrWhiteSpace(line))
							continue;
						switch (line[0])
						{
							case ';': continue;
							case '[':
								{
									// A "[" while a block is open, or a line starting with "["
									// that has more text, throws, and the whole call returns null.
									if (parsed != null || line.Length != 1)
										throw new Exception();
									line = reader.ReadLine();
									if (line != "ObjTp=Symbol")
									{
										// Skips the unwanted block through its closing "]" or to
										// the end of the file.
										do { if (reader.EndOfStream) break; } while (reader.ReadLine() != "]");
										continue;
									}
									parsed = new Smart_sgd_();
								}
								break;
							case ']':
								{
									if (parsed == null || line.Length != 1)
										throw new Exception();
									// A second block with the same ID_reg makes Add throw, so the
									// method returns null.
									res.Add(parsed.ID_reg, parsed);
									parsed = null;
									continue;
								}
						}

						var key = line.GetFirst('=', out var arg);

						if (!parsed.Items.ContainsKey(key))
							parsed.Items.Add(key, arg);
						parsed.Lines.Add(line);
						switch (key)
						{
							case "Hint":
								{
									parsed.SGControlName = arg.GetFirst('(', out var _);
									// ID_reg is the text after the last '=' with the final
									// character removed, so "Hint=Room(ID=12)" gives "12".
									var ix = line.LastIndexOf('=') + 1;
									var ss = line.Substring(ix, line.Length - ix - 1);
									parsed.ID_reg = uint.Parse(ss);
								}
								continue;
							case "SGControlType": parsed.SGControlType = arg; continue;
						}
						if (arg.EndsWith(" Enable"))
						{
							// Keeps the largest number that GetLastN returns from the text before
							// the suffix.
							var n1 = arg.Substring(0, arg.Length - " Enable".Length).GetLastN(' ', out var _);
							if (n1 > parsed.MaxEnable)
								parsed.MaxEnable = n1;
							continue;
						}
						if (arg.EndsWith(" Enabled"))
						{
							var n1 = arg.Substring(0, arg.Length - " Enabled".Length).GetLastN(' ', out var _);
							if (n1 > parsed.MaxEnable)
								parsed.MaxEnable = n1;
						}
					}
				}

				return res;
			}
			catch (Exception e) { AM.Ex(e, "Smart_sgd.GetSmartObjects " + fname); }
			return null;
		}
	}
}
