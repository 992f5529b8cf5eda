/*
 * Holds what was recorded about one text-drawing operation, mostly as strings. Its glyph widths
 * are parsed from a comma-separated string on first request and cached. The copy constructor
 * copies every field but clears the cache. It assigns the same TextSpan list and other object
 * references rather than cloning them.
 */
using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// Internal
	/// </summary>
	[DebuggerDisplay("RawText = {RawText}")]
	internal sealed class DrawTextOperator
	{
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
		int[] _textWidths;
		public DrawTextOperator()
		{
		}
		public DrawTextOperator(DrawTextOperator copy)
		{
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
			_textWidths = null;
		}
		public int[] GetTextWidths()
		{
			// A null widths1000 returns a fresh empty array each call and is not cached. For
			// example, "500,250,x" caches [500, 250, 0], because int.TryParse leaves a failed
			// entry at 0.
			if (_textWidths == null)
			{
				if (widths1000 == null)
				{
					return new int[0];
				}
				String[] textWidths = widths1000.Split(',');
				_textWidths = new int[textWidths.Length];
				for (int i = 0; i < textWidths.Length; i++)
				{
					int.TryParse(textWidths[i], out _textWidths[i]);
				}
			}
			return _textWidths;
		}
		public int GetTextWidth(int startPos, int length)
		{
			int ret = 0;
			int[] widths = GetTextWidths();
			// Stops early at the end of the widths. With [500, 250, 0], startPos 1 and length 5
			// give 250 + 0 = 250.
			for (int i = 0; i < length; i++)
			{
				if (i + startPos >= widths.Length)
				{
					break;
				}
				ret += widths[i + startPos];
			}
			return ret;
		}
		private static int mm2kBp(string mm)
		{
			double bp = 0.0;
			if (mm != null)
			{
				Utilities.TryParseDouble(mm, out bp);
			}
			// A null string gives 0, and the parsed value is scaled by 1000 and rounded, so "0.25"
			// gives 250.
			return (int)Math.Round(bp * 1000.0);
		}
		public static int GetInt(String str)
		{
			int ret = 0;
			if (str != null)
			{
				// Null or unparsable text yields 0.
				int.TryParse(str, out ret);
			}
			return ret;
		}
	}
}
