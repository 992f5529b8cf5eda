/*
 * Rewrites content stream commands into new text and collects each stream's output in its own
 * StringBuilder in StringBuilders, keyed by stream id. StreamChanging must run with a nonzero id
 * before Rewrite, because it selects the active builder and restores that stream's wrap and flag
 * state, saving the old stream's state first. Rewrite handles each command in turn. Commands
 * listed in Partials by stream id and offset are split or enclosed per item; some operators open
 * or close a wrap that can span many commands; the rest are copied, a few enclosed on their own.
 * The caller must assign Partials and StreamIDToPageOrXObjectID before use.
 */
using System;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations
{
	internal sealed class TaggingContentRewriter : ContentRewriter
	{
		/// <summary>
		/// A hit here makes Rewrite replace the command with per-item output, ahead of every
		/// operator rule.
		/// </summary>
		public Dictionary<StreamRef, List<TaggedTextItem>> Partials;

		/// <summary>
		/// StreamChanging maps a stream with no entry to itself.
		/// </summary>
		public IDictionary<int, int> StreamIDToPageOrXObjectID;

		/// <summary>
		/// A sorted dictionary, so enumeration follows ascending stream id.
		/// </summary>
		public IDictionary<int, StringBuilder> StringBuilders = new SortedDictionary<int, StringBuilder>();

		public ISet<int> TextBlocksContainingIllegalCm = new HashSet<int>();

		/// <summary>
		/// Null until the first StreamChanging call with a nonzero id.
		/// </summary>
		private StringBuilder active;

		private bool activeHadIllegalCm;

		/// <summary>
		/// Stays true while a wrap opened by Rewrite waits for its closing operator; it is saved
		/// per stream, so it survives a stream switch.
		/// </summary>
		private bool wrapped;

		private readonly Dictionary<int, bool> wrappedByStream = new Dictionary<int, bool>();

		private readonly Dictionary<int, bool> illegalCmByStream = new Dictionary<int, bool>();

		public TaggingContentRewriter(Operations.PageContents contents, HashSet<string> operatorsToSkip)
			: base(contents, operatorsToSkip)
		{
			// Both command sets come from comma-separated lists, and repeated names collapse in
			// the sets.
			string indentLeft = am.bkh(-420754903);
			string indentRight = am.bkh(-420754917);
			IndentRightCommands = new HashSet<string>(indentRight.Split(','));
			IndentLeftCommands = new HashSet<string>(indentLeft.Split(','));
		}

		public override void StreamChanging(int oldID, int newID)
		{
			if (oldID != 0)
			{
				IndentLevel--;
				// The discarded indexer read throws if oldID was never mapped, before any state is
				// saved.
				_ = StreamIDToPageOrXObjectID[oldID];
				wrappedByStream[oldID] = wrapped;
				illegalCmByStream[oldID] = activeHadIllegalCm;
			}
			if (newID != 0)
			{
				if (!StreamIDToPageOrXObjectID.TryGetValue(newID, out var _))
				{
					StreamIDToPageOrXObjectID[newID] = newID;
				}
				// TryGetValue yields null or false for an unseen stream, so a new stream starts
				// with a fresh builder and both flags clear.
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

		public override void Rewrite(Doc doc, string command, string op, int id, int offset, int length)
		{
			StreamRef key = new StreamRef(id, offset);
			if (Partials.TryGetValue(key, out var value))
			{
				// A lone DrawImageOperator gets one opening line with its Mcid and one closing
				// line around the whole command.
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
			// A wrap opens only when none is open, so a second opening operator falls through to
			// the rules below and nesting stays one level deep.
			if ((op == am.bkh(-420754923) || op == am.bkh(-420754931) || op == am.bkh(-420754939) || op == am.bkh(-420754819) || op == am.bkh(-420754827) || op == am.bkh(-420754835) || op == am.bkh(-420770773) || op == am.bkh(-420754843) || op == am.bkh(-420771025)) && !wrapped)
			{
				WriteLine(am.bkh(-420754851));
				IndentLevel++;
				WriteLine(command);
				wrapped = true;
				return;
			}
			// A closing operator with no wrap open also falls through to the rules below.
			if ((op == am.bkh(-420754507) || op == am.bkh(-420754515) || op == am.bkh(-420770869) || op == am.bkh(-420770880) || op == am.bkh(-420754523) || op == am.bkh(-420757864) || op == am.bkh(-420771015) || op == am.bkh(-420754531) || op == am.bkh(-420750033) || op == am.bkh(-420754539)) && wrapped)
			{
				WriteLine(command);
				IndentLevel--;
				WriteLine(am.bkh(-420770691));
				wrapped = false;
				return;
			}
			// One operator sets the flag and another clears it; a third records this id if the
			// flag is still set, and the flag persists across commands for each stream.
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
				TextBlocksContainingIllegalCm.Add(id);
			}
			// Each of these operators is enclosed on its own in the same opening and closing lines
			// the wrap uses.
			bool wrapAlone = op == am.bkh(-420770980) || op == am.bkh(-420770640) || op == am.bkh(-420770584) || op == am.bkh(-420770573) || op == am.bkh(-420754547) || op == am.bkh(-420754555);
			if (wrapAlone)
			{
				WriteLine(am.bkh(-420754851));
			}
			WriteLine(command);
			if (wrapAlone)
			{
				WriteLine(am.bkh(-420770691));
			}
		}

		private void Write(string command, List<TaggedTextItem> items)
		{
			double totalWidth = 0.0;
			double[] widths = null;
			bool[] isString = null;
			string openTag = null;
			// Items other than PartialDrawTextOperator are skipped. A change of CustomTag closes
			// the previous tag and opens the new one, and the last open tag is closed after the
			// loop.
			foreach (TaggedTextItem item in items)
			{
				if (!(item is PartialDrawTextOperator partialDrawTextOperator))
				{
					continue;
				}
				if (partialDrawTextOperator.CustomTag != openTag)
				{
					if (openTag != null)
					{
						WriteLine(am.bkh(-420770691));
					}
					if (partialDrawTextOperator.CustomTag != null)
					{
						WriteLine(partialDrawTextOperator.CustomTag);
					}
					openTag = partialDrawTextOperator.CustomTag;
				}
				// A non-partial item writes the whole command, enclosed in Mcid lines when Mcid is
				// 0 or more.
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
				List<string> entities = ExtractPDFEntities(command);
				// Widths are measured once, from the first partial item: the n-th string entity
				// takes its width from TextSpan[n], and each number is stored negated, so
				// totalWidth sums both kinds.
				if (widths == null)
				{
					widths = new double[entities.Count];
					isString = new bool[entities.Count];
					int widthSpanIndex = 0;
					for (int i = 0; i < entities.Count; i++)
					{
						string entity = entities[i];
						isString[i] = entity[0] == '(' || entity[0] == '<';
						if (isString[i])
						{
							DrawTextOperator drawTextOperator = partialDrawTextOperator.TextSpan[widthSpanIndex++];
							widths[i] = drawTextOperator.GetTextWidth(0, drawTextOperator.RawText.Length);
						}
						else
						{
							double result = 0.0;
							Internal.Utilities.TryParseDouble(entity, out result);
							widths[i] = result * -1.0;
						}
						totalWidth += widths[i];
					}
				}
				else
				{
					// Every partial item after the first begins with the total width.
					Write(Atoms.NumAtom.Encode(totalWidth));
					Write(am.bkh(-420750288));
				}
				int textSpanIndex = partialDrawTextOperator.TextSpanIndex;
				int lastSpanIndex = textSpanIndex + partialDrawTextOperator.Fragments.Count - 1;
				int spanIndex = 0;
				// Strings inside this item's span range (TextSpanIndex 2 with 3 Fragments covers 2
				// to 4) are written as is; other strings become minus their width, and numbers
				// their parsed value. For (ab) of width 10, -120 and (cd) of width 8, an item
				// covering (ab) writes (ab) -120 -8, and a later one covering (cd) writes 138 -10
				// -120 (cd).
				for (int j = 0; j < entities.Count; j++)
				{
					string entity = entities[j];
					if (isString[j])
					{
						DrawTextOperator drawTextOperator = partialDrawTextOperator.TextSpan[spanIndex];
						if (drawTextOperator.TextSpanIndex >= textSpanIndex && drawTextOperator.TextSpanIndex <= lastSpanIndex)
						{
							Write(entity);
						}
						else
						{
							Write(Atoms.NumAtom.Encode(-widths[j]));
						}
						spanIndex++;
					}
					else
					{
						Write(Atoms.NumAtom.Encode(-widths[j]));
					}
					Write(am.bkh(-420750288));
				}
				WriteLine(am.bkh(-420754467));
				if (partialDrawTextOperator.Mcid >= 0)
				{
					WriteLine(am.bkh(-420770691));
				}
			}
			if (openTag != null)
			{
				WriteLine(am.bkh(-420770691));
			}
		}

		private IndirectObject GetIndirectObjectFromDictionary(Doc doc, string command, int pageId)
		{
			// The name is the command without its first character and last two, trimmed, so "/Ab
			// cd" gives "Ab"; the result is null when the page has no such resource.
			string name = command.Substring(1, command.Length - 3).Trim();
			Tuple<IndirectObject, Atoms.Atom> resourceFromPage = PageContents.GetResourceFromPage(doc.Page, pageId, am.bkh(-420770560), name);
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

		/// <summary>
		/// Appends with no indentation or newline, so a line can be built piecewise and then ended
		/// with WriteLine.
		/// </summary>
		private void Write(string s)
		{
			active.Append(s);
		}

		/// <summary>
		/// Indents by one space for each IndentLevel.
		/// </summary>
		private void WriteLine(string s)
		{
			for (int i = 0; i < IndentLevel; i++)
			{
				active.Append(' ');
			}
			active.AppendLine(s);
		}

		/// <summary>
		/// Collects string, hex-string and numeric entries in order and skips every other
		/// character, such as brackets, spaces and operator letters; when a finder returns an index
		/// before i, scanning stops with the entries found so far.
		/// </summary>
		private static List<string> ExtractPDFEntities(string s)
		{
			List<string> entities = new List<string>();
			for (int i = 0; i < s.Length; i++)
			{
				int end = -1;
				if (s[i] == '(')
				{
					end = ExtractContentForStringCommandArgumentFinder(i, s);
					if (end < i)
					{
						break;
					}
				}
				else if (s[i] == '<')
				{
					end = ExtractContentForHexCommandArgumentFinder(i, s);
					if (end < i)
					{
						break;
					}
				}
				else if ((s[i] >= '0' && s[i] <= '9') || s[i] == '.' || s[i] == '-')
				{
					end = ExtractContentForNumericalCommandArgumentsFinder(i, s);
					if (end < i)
					{
						break;
					}
				}
				if (end >= 0 && end >= i)
				{
					entities.Add(s.Substring(i, end - i + 1));
					i = end;
				}
			}
			return entities;
		}

		/// <summary>
		/// Tracks nested parentheses and skips the character after a backslash, so in (a\)b) the
		/// escaped parenthesis does not close the string; returns 0 when no closing parenthesis is
		/// found.
		/// </summary>
		private static int ExtractContentForStringCommandArgumentFinder(int startIndex, string s)
		{
			int depth = 1;
			int index = startIndex + 1;
			while (index < s.Length)
			{
				switch (s[index])
				{
				case '(':
					depth++;
					break;
				case ')':
					if (--depth <= 0)
					{
						return index;
					}
					break;
				case '\\':
					index++;
					break;
				}
				index++;
			}
			return 0;
		}

		/// <summary>
		/// Returns the first '&gt;' after startIndex, or 0 if there is none.
		/// </summary>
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

		/// <summary>
		/// A '-' is accepted only as the first character, so "1-2" splits into "1" and "-2"; the
		/// result is the index of the last character accepted.
		/// </summary>
		private static int ExtractContentForNumericalCommandArgumentsFinder(int startIndex, string s)
		{
			int i = startIndex + 1;
			for (; i < s.Length; i++)
			{
				char c = s[i];
				if ((c < '0' || c > '9') && c != '.')
				{
					break;
				}
			}
			return i - 1;
		}
	}
}
