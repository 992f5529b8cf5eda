/*
 * Holds one text-drawing operation taken from page content, mostly as raw attribute strings.
 * Helpers turn the comma-separated width list into integers and parse numeric strings, with 0 as
 * the fallback value.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.SVG.Attributes;
using WebAlvetor.ABCpdf14.Internal.SVG.SVGElements;
using WebAlvetor.ABCpdf9.Objects;

namespace WebAlvetor.ABCpdf9.Operations
{
    [DebuggerDisplay("RawText = {RawText}")]
    internal sealed class DrawTextOperator
    {
        #region Data

        public PageContents PageContents;
        public int PageID;
        public string StreamID;
        public string StreamOffset;
        public string StreamLength;
        public int TextSpanIndex;
        public List<DrawTextOperator> TextSpan;

        public string Trm;
        public string Tf;
        public string fill;
        public string nonStroke;
        public string RawText;
        public string widths1000;
        public string textLength;
        public ClipState ClipState;

        public TextObject TextObject;

        #endregion

        #region Constructors

        public DrawTextOperator()
        {
        }

        /// <summary>
        /// Shallow copy: TextSpan, ClipState, TextObject and PageContents remain shared with the
        /// source.
        /// </summary>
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
            fill = copy.fill;
            nonStroke = copy.nonStroke;
            RawText = copy.RawText;
            widths1000 = copy.widths1000;
            textLength = copy.textLength;
            ClipState = copy.ClipState;

            TextObject = copy.TextObject;
        }

        #endregion

        /// <summary>
        /// The width string is parsed again on every call. A null list gives an empty array, and an
        /// entry that does not parse becomes 0.
        /// </summary>
        public int[] GetTextWidths()
        {
            if (widths1000 == null)
                return new int[0];
            
            string[] widths = widths1000.Split(new char[] { ',' });
            int[] wid = new int[widths.Length];
            for (int i = 0; i < widths.Length; i++)
                Int32.TryParse(widths[i], out wid[i]);
            return wid;
        }
        
        /// <summary>
        /// Sums up to length widths starting at startPos and stops at the end of the list. Example:
        /// for widths "500,250,600", GetTextWidth(1, 5) gives 250 + 600 = 850.
        /// </summary>
        public int GetTextWidth(int startPos, int length)
        {
            int iTextWidth = 0;
            int[] widths = GetTextWidths();
            for (int i = 0; i < length; i++)
            {
                if ((i + startPos) >= widths.Length)
                    break;
                else
                    iTextWidth += widths[i + startPos];
            }
            return iTextWidth;
        }

        /// <summary>
        /// Converts the length to thousandths. For example "2.5" gives 2500, and a null or
        /// non-numeric value gives 0.
        /// </summary>
        private static int ParseTextLength(string textLengthStr)
        {
            double l = 0;
            if (textLengthStr != null)
                Utilities.TryParseDouble(textLengthStr, out l);
            return (int)Math.Round(l * 1000);
        }

        /// <summary>
        /// A null or non-numeric string gives 0.
        /// </summary>
        public static int GetInt(string str)
        {
            int intVal = 0;
            if (str != null)
                Int32.TryParse(str, out intVal);
            return intVal;
        }
    }
}
