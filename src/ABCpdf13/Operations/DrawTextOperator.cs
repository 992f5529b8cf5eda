/*
 * Holds one text-drawing operation, mostly as strings. Its per-character widths, in thousandths,
 * are parsed lazily from the comma-separated widths1000.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Operations {
	[System.Diagnostics.DebuggerDisplay("RawText = {RawText}")]
	internal sealed class DrawTextOperator  {
		public PageContents PageContents;
		public int PageID;		
		public string StreamID;
		public string StreamOffset;
		public string StreamLength;
		public int TextSpanIndex;
		public List<DrawTextOperator> TextSpan;
		public string Trm;
		public string Tf;
		public string Tr;
		public string fill;
		public string nonStroke;
		public string RawText;
		public string widths1000;
		public string textLength;
		public ClipState ClipState;
		public TextObject TextObject;
		private int[] textWidths;
		public DrawTextOperator() {
		}
		/// <summary>
		/// Copies share the same TextSpan list and other references; only the parsed-width cache
		/// starts empty.
		/// </summary>
		public DrawTextOperator(DrawTextOperator copy){
			PageContents = copy.PageContents;
			PageID = copy.PageID;
			StreamID = copy.StreamID;
			StreamOffset = copy.StreamOffset;
			StreamLength = copy.StreamLength;
			TextSpanIndex = copy.TextSpanIndex;
			TextSpan = copy.TextSpan;
			Trm = copy.Trm;
			Tf = copy.Tf;
			Tr = copy.Tr;
			fill = copy.fill;
			nonStroke = copy.nonStroke;
			RawText = copy.RawText;
			widths1000 = copy.widths1000;
			textLength = copy.textLength;
			ClipState = copy.ClipState;
			TextObject = copy.TextObject;
			textWidths = null;
		}
		/// <summary>
		/// Parses once and caches the result. A null widths1000 returns a fresh empty array without
		/// caching, and unparsable entries become 0, so "500,,250" gives 500, 0, 250.
		/// </summary>
		public int[] GetTextWidths() {
			if (textWidths == null) {
				if (widths1000 == null) {
					return new int[0];
				}
				var strs = widths1000.Split(new char[]{','});
				textWidths = new int[strs.Length];						
				for (int i = 0; i < strs.Length; i++) {
					int.TryParse(strs[i], out textWidths[i]);
				}						
			}
			return textWidths;
		}
		/// <summary>
		/// Sums widths from startPos and stops at the array's end. For example, widths 500, 250,
		/// 300 with start 1 and length 5 give 550.
		/// </summary>
		public int GetTextWidth(int startPos, int length) {
			int width = 0;
			var textWidths = GetTextWidths();
			for (int i = 0; i < length; i++) {
				if (i + startPos >= textWidths.Length) {
					break;
				}
				width += textWidths[i + startPos];
			}
			return width;
		}
		/// <summary>
		/// Scales a parsed size by 1000 and rounds, so "12.3456" gives 12346; a null or unparsable
		/// size gives 0.
		/// </summary>
		private static int getSizeX(string size) { double x = 0; if (size != null) { Utilities.TryParseDouble(size, out x); } return (int)Math.Round(x * 1000); }
		public static int GetInt(string str) { int i = 0; if (str != null) { int.TryParse(str, out i); } return i; }
	}
}
