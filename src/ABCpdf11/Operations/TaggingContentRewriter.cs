/*
 * Rebuilds content streams operator by operator into one StringBuilder per stream ID, wrapping
 * output in marked-content sequences. StreamChanging must run before Rewrite, because it selects
 * the current builder and adjusts indentation. Rewrite looks up each operator by stream ID and
 * offset in Partials: matches are emitted as MCID Spans, possibly split across several TJ arrays.
 * Other operators become artifacts, either grouped from a state-setting operator to the next
 * painting operator, or wrapped one at a time. The didBmc and didCm flags carry state between
 * calls, and streams where "sc" follows "cs" are recorded.
 */
namespace WebAlvetor.ABCpdf11.Operations {
	
	using System;
	using System.Collections.Generic;
	using System.Text;
	using System.Linq;

	using WebAlvetor.ABCpdf11.Objects;
	using WebAlvetor.ABCpdf11.Atoms;
	using WebAlvetor.ABCpdf14.Internal;

	internal sealed class TaggingContentRewriter : ContentRewriter
	{
		/// <summary>
		/// Sorted, so enumeration yields the streams in ascending ID order.
		/// </summary>
		public IDictionary<int, StringBuilder> StringBuilders = new SortedDictionary<int, StringBuilder>();
		public ISet<int> TextBlocksContainingIllegalCm = new HashSet<int>();

		private StringBuilder sb;
		/// <summary>
		/// Keyed by stream ID and operator offset, and must be assigned before Rewrite runs.
		/// </summary>
		public Dictionary<StreamRef, List<TaggedTextItem>> Partials;

		/// <summary>
		/// Must be assigned before StreamChanging runs, and a stream not yet present is mapped to
		/// its own ID.
		/// </summary>
		public IDictionary<int, int> StreamIDToPageOrXObjectID;
		
		private bool didCm = false;
		/// <summary>
		/// True while an "/Artifact BMC" opened by a state operator still waits for the painting
		/// operator that closes it.
		/// </summary>
		private bool didBmc = false;

		public TaggingContentRewriter(PageContents contents, HashSet<string> operatorsToSkip) : base(contents, operatorsToSkip)
		{
			var indentLeftCommands1 = "Td,TD,T*,Tm,BT";
			IndentRightCommands = new HashSet<string>("ET,storeG".Split(','));
			IndentLeftCommands = new HashSet<string>(indentLeftCommands1.Split(','));
		}

		public override void StreamChanging(int oldID, int newID) {
			if (oldID != 0) {
				IndentLevel--;
				var pageOrXObjectID = StreamIDToPageOrXObjectID[oldID];
			}
			if (newID != 0) {
				int pageOrXObjectID;
				if (!StreamIDToPageOrXObjectID.TryGetValue(newID, out pageOrXObjectID)) {
					pageOrXObjectID = newID;
					StreamIDToPageOrXObjectID[newID] = pageOrXObjectID;
				}
				// A revisited stream reuses its builder, so output appends. The flags are reset
				// only when a stream gets its first builder.
				StringBuilders.TryGetValue(newID, out sb);
				if (sb == null) {
					sb = new StringBuilder();
					StringBuilders[newID] = sb;
					didCm = false;
					didBmc = false;
				}
				IndentLevel++;
			}
		}

		public override void Rewrite(Doc doc, string command, string op, int id, int offset, int length)
		{
			var key = new StreamRef(id, offset);
			List<TaggedTextItem> partialItems = null;

			if (Partials.TryGetValue(key, out partialItems))
			{
				// A lone image item wraps the whole operator in one Span, while any other match
				// goes through the text splitter.
				DrawImageOperator img = partialItems.Count == 1 ? partialItems[0] as DrawImageOperator : null;
				if (img != null) AppendPartial(doc, key, command, img.Mcid);
				else AppendPartial(command, partialItems);
			}
			else if ((op == "gs" || op == "CS" || op == "SC" || op == "SCN" || op == "sc" || op == "scn" || op == "selectfont" || op == "G" || op == "RG") && !didBmc)
			{
				AppendLine("/Artifact BMC");
				IndentLevel++;
				AppendLine(command);
				didBmc = true;
			}
			else if ((op == "Do" || op == "m" || op == "re" || op == "S" || op == "s" || op == "f" || op == "W" || op == "n" || op == "b*" || op == "f*") && didBmc)
			{
				AppendLine(command);
				IndentLevel--;
				AppendLine("EMC");
				didBmc = false;
			}
			else
			{
				// "cs" sets the flag, "CS" clears it, and an "sc" while it is set records this
				// stream ID.
				if (op == "cs")
					didCm = true;
				else if (op == "CS")
					didCm = false;
				else if (op == "sc")
				{
					if (didCm)
						TextBlocksContainingIllegalCm.Add(id);
				}

				bool addBDC = false;
				if (op == "Tj" || op == "TJ" || op == "'" || op == "\"" || op == "l" || op == "sh")
					addBDC = true;

				if (addBDC)
					AppendLine("/Artifact BMC");

				AppendLine(command);

				if (addBDC)
					AppendLine("EMC");
			}
		}

		/// <summary>
		/// Items are processed in list order. When the custom tag changes, the previous tag is
		/// closed with EMC before the new one opens, and the last one is closed after the loop.
		/// </summary>
		private void AppendPartial(string text, List<TaggedTextItem> textItems)
		{
			PartialDrawTextOperator op0;
			int i, j;
			double[] kerns = null;
			List<string> coll;
			bool[] isDrawText = null;
			string customTag = null;
			double totalExtra = 0.0;
			customTag = null;
			int textCount;
			string obj;
			int startIndex;
			int endIndex;
			DrawTextOperator op;
			DrawTextOperator op2;
			string coll_i;

			foreach (TaggedTextItem op00 in textItems) {
				op0 = op00 as PartialDrawTextOperator;
				if (op0 != null) {
					if (op0.CustomTag != customTag) {
						if (customTag != null) {
							// end
							AppendLine("EMC");
						}

						if (op0.CustomTag != null) {
							// append
							AppendLine(op0.CustomTag);
						}

						customTag = op0.CustomTag;
					}
					if (op0.IsPartialOperator) {
						// Many arrays of string parts may be passed to this function - dot-joined as a single string
						// for example "(f) 11.4983 (oo) 11.4983 (t) 2.32788 (no) 11.4983 (t) 7"
						// We must consume pairs - start with normal text and parse inner text.

						if (op0.Mcid >= 0) {
							AppendLine(string.Format("/Span <</MCID {0}>>BDC", op0.Mcid));
						}
						
						if (op0.Mcid < 0) {
							AppendLine("/Artifact BMC");
						}
						Append("[");

						// Parse string relative to starting inner text
						coll = SplitTJOperands(text);

						// Operand widths are computed once, for the first partial item, and reused
						// by the later ones.
						if (kerns == null) // first time in
						{
							kerns = new double[coll.Count];
							isDrawText = new bool[coll.Count];
							textCount = 0;

							for (i = 0; i < coll.Count; i++) {
								obj = coll[i];
								isDrawText[i] = obj[0] == '(' || obj[0] == '<';

								if (isDrawText[i]) {
									op = op0.TextSpan[textCount++];
									kerns[i] = op.GetTextWidth(0, op.RawText.Length);
								} else {
									var kern = 0.0;

									// Numbers are stored negated, so writing -kerns[i] later gives
									// back the original value. For "(f) 11.4983", kerns holds the
									// width of f and -11.4983.
									Utilities.TryParseDouble(obj, out kern);
									kerns[i] = kern * -1;
								}

								totalExtra += kerns[i];
							}
						} else {
							// Items after the first begin their TJ array with totalExtra, the sum
							// of all stored widths and negated numbers.
							Append(NumAtom.Encode(totalExtra));
							Append(" ");
						}

						startIndex = op0.TextSpanIndex;
						endIndex = startIndex + op0.Fragments.Count - 1;

						j = 0;
						for (i = 0; i < coll.Count; i++) {
							coll_i = coll[i];
							// j advances once per text operand to follow TextSpan. Fragments in
							// this item's index range are copied, and the others become their
							// negated width, which moves the position instead of drawing.
							if (isDrawText[i]) {
								op2 = op0.TextSpan[j];

								if (op2.TextSpanIndex >= startIndex && op2.TextSpanIndex <= endIndex)
									Append(coll_i);
								else
									Append(NumAtom.Encode(-kerns[i]));
								j++;
							} else {
								Append(NumAtom.Encode(-kerns[i]));
							}

							Append(" ");
						}

						AppendLine("] TJ");

						// Closes the Span or the Artifact section opened above.
						AppendLine("EMC");
					} else {
						if (op0.Mcid >= 0) {
							AppendLine(string.Format("/Span <</MCID {0}>>BDC", op0.Mcid));
						}
						AppendLine(text);
						if (op0.Mcid >= 0) {
							AppendLine("EMC");
						}
					}
				}
			}

			if (customTag != null) {
				// end
				AppendLine("EMC");
			}
		}

		private IndirectObject GetIndirectObject(Doc doc, string name, int pageOrXObjectID)
		{
			// Drops the first character and the last two, then trims, so "/F1 Tf" gives "F1".
			string key = name.Substring(1, name.Length - 3).Trim();

			Tuple<IndirectObject, Atom> fontTuple = PageContents.GetResourceFromPage(doc.Page, pageOrXObjectID, "Font", key);
			return fontTuple == null ? null : fontTuple.Item1;
		}

		private void AppendPartial(Doc doc, StreamRef streamRef, string opStr, int mcid)
		{
			AppendLine(String.Format("/Span <</MCID {0}>>BDC", mcid));
			AppendLine(opStr);
			AppendLine("EMC");
		}

		private void Append(string text)
		{
			sb.Append(text);
		}

		/// <summary>
		/// Only AppendLine indents, by IndentLevel spaces, while Append continues the current line.
		/// </summary>
		private void AppendLine(string text)
		{
			for (int i = 0; i < IndentLevel; i++)
			{
				sb.Append(' ');
			}
			sb.AppendLine(text);
		}

		/// <summary>
		/// Collects string, hex-string and number tokens and skips everything else. "[(f) 11.4983
		/// (oo)]" gives "(f)", "11.4983" and "(oo)", and an unterminated token at i &gt; 0 ends the
		/// scan.
		/// </summary>
		private static List<string> SplitTJOperands(string s) {
			var res = new List<string>();
			for (var i = 0; i < s.Length; i++) {
				var end = -1;
				if (s[i] == '(') {
					end = FindClosingBracket(i, s);
					if (end < i) break;
				} else if (s[i] == '<') {
					end = FindHexString(i, s);
					if (end < i) break;
				} else if (s[i] >= '0' && s[i] <= '9' || s[i] == '.' || s[i] == '-') {
					end = FindNumber(i, s);
					if (end < i) break;
				}
				if (end >= 0 && end >= i) {
					res.Add(s.Substring(i, end - i + 1));
					i = end;
				}
			}
			return res;
		}

		/// <summary>
		/// Counts nested parentheses and skips the character after a backslash. It returns 0 when
		/// no matching ')' is found.
		/// </summary>
		private static int FindClosingBracket(int start, string s) {
			var i = start + 1;
			int level = 1;
			for (; i < s.Length; i++) {
				if (s[i] == '(') { level++; continue; }
				if (s[i] == ')') { if (--level > 0) continue; return i; }
				if (s[i] == '\\') {
					i++;
					continue;
				}
			}
			return 0;
		}

		private static int FindHexString(int start, string s) {
			for (var i = start + 1; i < s.Length; i++) {
				if (s[i] == '>') return i;
			}
			return 0;
		}

		/// <summary>
		/// Digits and dots may follow the first character, while '-' is accepted only as that first
		/// character. "-11.5 x" ends at the '5'.
		/// </summary>
		private static int FindNumber(int start, string s) {
			var i = start + 1;
			for (; i < s.Length; i++) {
				if (s[i] < '0' || s[i] > '9') {
					if (s[i] != '.') break;
				}
			}
			return i - 1;
		}
	}
}
