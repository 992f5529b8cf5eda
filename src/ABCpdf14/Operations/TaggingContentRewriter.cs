using System;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// Rewrites content streams into one buffer per stream, wrapping drawing operations in
	/// marked-content sequences.
	/// </summary>
	internal sealed class TaggingContentRewriter : ContentRewriter
	{
		public Dictionary<StreamRef, List<TaggedTextItem>> Partials;

		public IDictionary<int, int> StreamIDToPageOrXObjectID;

		public IDictionary<int, StringBuilder> StringBuilders = new SortedDictionary<int, StringBuilder>();

		public ISet<int> TextBlocksContainingIllegalCm = new HashSet<int>();

		private StringBuilder active;

		private bool activeHadIllegalCm;

		private bool wrapped;

		private readonly Dictionary<int, bool> wrappedByStream = new Dictionary<int, bool>();

		private readonly Dictionary<int, bool> illegalCmByStream = new Dictionary<int, bool>();

		public TaggingContentRewriter(Operations.PageContents contents, HashSet<string> operatorsToSkip)
			: base(contents, operatorsToSkip)
		{
			string text = am.bkh(-420754903);
			string bkh = am.bkh(-420754917);
			IndentRightCommands = new HashSet<string>(bkh.Split(','));
			IndentLeftCommands = new HashSet<string>(text.Split(','));
		}

		/// <summary>
		/// Returning to a stream reuses its buffer and keeps its wrap state; only a new buffer
		/// resets the flags.
		/// </summary>
		public override void StreamChanging(int oldID, int newID)
		{
			if (oldID != 0)
			{
				IndentLevel--;
				_ = StreamIDToPageOrXObjectID[oldID];
				wrappedByStream[oldID] = wrapped;
				illegalCmByStream[oldID] = activeHadIllegalCm;
			}
			if (newID != 0)
			{
				if (!StreamIDToPageOrXObjectID.TryGetValue(newID, out var _))
				{
					// A stream with no known owner is mapped to itself.
					StreamIDToPageOrXObjectID[newID] = newID;
				}
				StringBuilders.TryGetValue(newID, out active);
				wrappedByStream.TryGetValue(newID, out wrapped);
				illegalCmByStream.TryGetValue(newID, out activeHadIllegalCm);
				if (active == null)
				{
					active = new StringBuilder();
					StringBuilders[newID] = active;
					activeHadIllegalCm = false;
					wrapped = false;
				}
				IndentLevel++;
			}
		}

		/// <summary>
		/// Items recorded for this exact stream and offset replace the command; otherwise the
		/// operator decides whether it opens or closes a wrapped run, or gets wrapped on its own.
		/// </summary>
		public override void Rewrite(Doc doc, string command, string op, int id, int offset, int length)
		{
			StreamRef key = new StreamRef(id, offset);
			if (Partials.TryGetValue(key, out var value))
			{
				if (value.Count == 1 && value[0] is DrawImageOperator drawImageOperator)
				{
					Write(doc, key, command, drawImageOperator.Mcid);
				}
				else
				{
					Write(command, value);
				}
				return;
			}
			// Opens a wrapped run only when none is open, so sequences are never nested.
			if ((op == am.bkh(-420754923) || op == am.bkh(-420754931) || op == am.bkh(-420754939) || op == am.bkh(-420754819) || op == am.bkh(-420754827) || op == am.bkh(-420754835) || op == am.bkh(-420770773) || op == am.bkh(-420754843) || op == am.bkh(-420771025)) && !wrapped)
			{
				WriteLine(am.bkh(-420754851));
				IndentLevel++;
				WriteLine(command);
				wrapped = true;
				return;
			}
			if ((op == am.bkh(-420754507) || op == am.bkh(-420754515) || op == am.bkh(-420770869) || op == am.bkh(-420770880) || op == am.bkh(-420754523) || op == am.bkh(-420757864) || op == am.bkh(-420771015) || op == am.bkh(-420754531) || op == am.bkh(-420750033) || op == am.bkh(-420754539)) && wrapped)
			{
				WriteLine(command);
				IndentLevel--;
				WriteLine(am.bkh(-420770691));
				wrapped = false;
				return;
			}
			if (op == am.bkh(-420771036))
			{
				activeHadIllegalCm = true;
			}
			else if (op == am.bkh(-420771043))
			{
				activeHadIllegalCm = false;
			}
			else if (op == am.bkh(-420770784) && activeHadIllegalCm)
			{
				// Marks the stream when the closing operator comes after the flagged operator with
				// no reset in between.
				TextBlocksContainingIllegalCm.Add(id);
			}
			bool flag = op == am.bkh(-420770980) || op == am.bkh(-420770640) || op == am.bkh(-420770584) || op == am.bkh(-420770573) || op == am.bkh(-420754547) || op == am.bkh(-420754555);
			if (flag)
			{
				WriteLine(am.bkh(-420754851));
			}
			WriteLine(command);
			if (flag)
			{
				WriteLine(am.bkh(-420770691));
			}
		}

		/// <summary>
		/// Writes one command once per item; partial items repeat the whole array, keeping their
		/// own strings and replacing the others with equal negative offsets so glyph positions stay
		/// the same.
		/// </summary>
		private void Write(string command, List<TaggedTextItem> items)
		{
			double num = 0.0;
			double[] array = null;
			bool[] array2 = null;
			string text = null;
			foreach (TaggedTextItem item in items)
			{
				if (!(item is PartialDrawTextOperator partialDrawTextOperator))
				{
					continue;
				}
				if (partialDrawTextOperator.CustomTag != text)
				{
					if (text != null)
					{
						WriteLine(am.bkh(-420770691));
					}
					if (partialDrawTextOperator.CustomTag != null)
					{
						WriteLine(partialDrawTextOperator.CustomTag);
					}
					text = partialDrawTextOperator.CustomTag;
				}
				if (!partialDrawTextOperator.IsPartialOperator)
				{
					if (partialDrawTextOperator.Mcid >= 0)
					{
						WriteLine(string.Format(am.bkh(-420754435), partialDrawTextOperator.Mcid));
					}
					WriteLine(command);
					if (partialDrawTextOperator.Mcid >= 0)
					{
						WriteLine(am.bkh(-420770691));
					}
					continue;
				}
				if (partialDrawTextOperator.Mcid >= 0)
				{
					WriteLine(string.Format(am.bkh(-420754435), partialDrawTextOperator.Mcid));
				}
				Write(am.bkh(-420771717));
				List<string> list = ExtractPDFEntities(command);
				// Widths are measured once, on the first partial item, and reused for the items
				// that follow.
				if (array == null)
				{
					array = new double[list.Count];
					array2 = new bool[list.Count];
					int num2 = 0;
					for (int i = 0; i < list.Count; i++)
					{
						string text2 = list[i];
						array2[i] = text2[0] == '(' || text2[0] == '<';
						if (array2[i])
						{
							DrawTextOperator drawTextOperator = partialDrawTextOperator.TextSpan[num2++];
							array[i] = drawTextOperator.GetTextWidth(0, drawTextOperator.RawText.Length);
						}
						else
						{
							double result = 0.0;
							Internal.Utilities.TryParseDouble(text2, out result);
							// Array numbers are kerning adjustments in thousandths that move the
							// text backwards, so they are negated to add to the advance.
							array[i] = result * -1.0;
						}
						num += array[i];
					}
				}
				else
				{
					// Later partial items start with the full run width so they begin from the
					// same origin as the first.
					Write(Atoms.NumAtom.Encode(num));
					Write(am.bkh(-420750288));
				}
				int textSpanIndex = partialDrawTextOperator.TextSpanIndex;
				int num3 = textSpanIndex + partialDrawTextOperator.Fragments.Count - 1;
				int num4 = 0;
				for (int j = 0; j < list.Count; j++)
				{
					string text3 = list[j];
					if (array2[j])
					{
						DrawTextOperator drawTextOperator2 = partialDrawTextOperator.TextSpan[num4];
						// Strings outside this item's fragment range are replaced by spacing equal
						// to their width, so they take up room but are not drawn.
						if (drawTextOperator2.TextSpanIndex >= textSpanIndex && drawTextOperator2.TextSpanIndex <= num3)
						{
							Write(text3);
						}
						else
						{
							Write(Atoms.NumAtom.Encode(-array[j]));
						}
						num4++;
					}
					else
					{
						Write(Atoms.NumAtom.Encode(-array[j]));
					}
					Write(am.bkh(-420750288));
				}
				WriteLine(am.bkh(-420754467));
				if (partialDrawTextOperator.Mcid >= 0)
				{
					WriteLine(am.bkh(-420770691));
				}
			}
			if (text != null)
			{
				WriteLine(am.bkh(-420770691));
			}
		}

		private IndirectObject GetIndirectObjectFromDictionary(Doc doc, string command, int pageId)
		{
			string text = command.Substring(1, command.Length - 3).Trim();
			Tuple<IndirectObject, Atoms.Atom> resourceFromPage = PageContents.GetResourceFromPage(doc.Page, pageId, am.bkh(-420770560), text);
			if (resourceFromPage == null)
			{
				return null;
			}
			return resourceFromPage.Item1;
		}

		private void Write(Doc doc, StreamRef key, string command, int mcid)
		{
			WriteLine(string.Format(am.bkh(-420754488), mcid));
			WriteLine(command);
			WriteLine(am.bkh(-420770691));
		}

		private void Write(string s)
		{
			active.Append(s);
		}

		private void WriteLine(string s)
		{
			for (int i = 0; i < IndentLevel; i++)
			{
				active.Append(' ');
			}
			active.AppendLine(s);
		}

		/// <summary>
		/// Splits a text array into string, hex string and numeric tokens; parsing stops at the
		/// first token that is not closed.
		/// </summary>
		private static List<string> ExtractPDFEntities(string s)
		{
			List<string> list = new List<string>();
			for (int i = 0; i < s.Length; i++)
			{
				int num = -1;
				if (s[i] == '(')
				{
					num = ExtractContentForStringCommandArgumentFinder(i, s);
					if (num < i)
					{
						break;
					}
				}
				else if (s[i] == '<')
				{
					num = ExtractContentForHexCommandArgumentFinder(i, s);
					if (num < i)
					{
						break;
					}
				}
				else if ((s[i] >= '0' && s[i] <= '9') || s[i] == '.' || s[i] == '-')
				{
					num = ExtractContentForNumericalCommandArgumentsFinder(i, s);
					if (num < i)
					{
						break;
					}
				}
				if (num >= 0 && num >= i)
				{
					list.Add(s.Substring(i, num - i + 1));
					i = num;
				}
			}
			return list;
		}

		private static int ExtractContentForStringCommandArgumentFinder(int startIndex, string s)
		{
			int num = 1;
			int num2 = startIndex + 1;
			while (num2 < s.Length)
			{
				switch (s[num2])
				{
				case '(':
					num++;
					break;
				case ')':
					// Nested parentheses are balanced and a backslash skips the next character, so
					// escaped parentheses do not end the string.
					if (--num <= 0)
					{
						return num2;
					}
					break;
				case '\\':
					num2++;
					break;
				}
				num2++;
			}
			// 0 means the string is not closed; since it is less than the start index, the caller
			// stops.
			return 0;
		}

		private static int ExtractContentForHexCommandArgumentFinder(int startIndex, string s)
		{
			for (int i = startIndex + 1; i < s.Length; i++)
			{
				if (s[i] == '>')
				{
					return i;
				}
			}
			return 0;
		}

		private static int ExtractContentForNumericalCommandArgumentsFinder(int startIndex, string s)
		{
			int i = startIndex + 1;
			for (; i < s.Length; i++)
			{
				char c = s[i];
				// A minus sign counts only as the first character, so "-5-3" gives two numbers.
				if ((c < '0' || c > '9') && c != '.')
				{
					break;
				}
			}
			return i - 1;
		}
	}
}
