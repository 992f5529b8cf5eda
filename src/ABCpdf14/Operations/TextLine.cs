/*
 * Describes one extracted line of text: its page, rectangle, source stream position, fragments and
 * dominant font attributes. Bitmap and annotation lines get fixed font defaults. The third
 * constructor selects the line's characters from a TextOperation's last output through Select, so
 * text must already have been extracted. That constructor weights font name, size and colour by
 * character count across the fragments, then derives the font family and style, list-item prefix
 * and a rotated rectangle through TagUtils.
 */
using System.Collections.Generic;
using System.Diagnostics;

using am = WebAlvetor.ABCpdf14.Operations.azmi;
using WebAlvetor.ABCpdf14.Objects;
using System;

#nullable enable

namespace WebAlvetor.ABCpdf14.Operations
{
    [DebuggerDisplay("{Text}")]
    sealed class TextLine
    {
        public int LineNumber;
        public string Text;
        public int PageID;
        public XRect Rect;
        public IList<TextFragment>? Fragments;
        public PixMap? PixMap;
        public Annotation? Annotation;
        public int StreamID;
        public int StreamOffset;
        public int TabNumber;
        public int TabCount;

        // text line extraction heuristics
        public string FontName;
        public double FontSize;
        public string FontColor;
        public string? ListItemPrefix;
        public TagUtils.ListType ListType;

        // derived from font name after extraction
        public string FontFamily;
        public bool FontItalic;
        public bool FontOblique;
        public int FontWeight;
        public int Rotation;
        public XRect RotatedRect;

        // Bitmap
        public TextLine(int lineNumber, int pageID, int streamID, int offset, PixMap pixMap, XRect rect, string text)
        {
            // Bitmap lines have no fonts, so fixed defaults are used: size 12, weight 400 and no
            // rotation, with RotatedRect equal to Rect.
            LineNumber = lineNumber;
            Text = text;
            PageID = pageID;
            Rect = rect;
            PixMap = pixMap;
            StreamID = streamID;
            StreamOffset = offset;
            FontName = am.bkh(-420754670);
            FontFamily = am.bkh(-420754686);
            FontColor = am.bkh(-420754572);
            FontSize = 12.0;
            FontWeight = 400;
            Rotation = 0;
            RotatedRect = Rect;
        }

        // Annotation
        public TextLine(int lineNumber, int pageID, Annotation annotation, string text)
        {
            // Annotation lines take their rectangle from the annotation and use the same fixed
            // size, weight and rotation defaults.
            LineNumber = lineNumber;
            Text = text;
            PageID = pageID;
            Rect = annotation.Rect;
            Annotation = annotation;
            FontName = am.bkh(-420754586);
            FontFamily = am.bkh(-420754602);
            FontColor = am.bkh(-420754572);
            FontSize = 12.0;
            FontWeight = 400;
            Rotation = 0;
            RotatedRect = Rect;
        }

        /// <summary>
        /// offset is the start index of text within the string the TextOperation last produced;
        /// Text.Length characters from there are selected.
        /// </summary>
        public TextLine(Dictionary<string, XFont[]> fontCache,
            TextOperation op,
            int lineNumber,
            int tabNumber,
            int tabCount,
            string text, int offset)
        {
            LineNumber = lineNumber;
            Text = text;
            Fragments = op.Select(offset, Text.Length);
            // Page and stream come from the first fragment, or are 0 when nothing was selected.
            PageID = Fragments.Count > 0 ? Fragments[0].PageID : 0;
            Rect = new XRect();
            StreamID = Fragments.Count > 0 ? Fragments[0].StreamID : 0;
            StreamOffset = offset;
            TabNumber = tabNumber;
            TabCount = tabCount;

            // Counts are weighted by characters: a fragment of 10 characters in font A and one of
            // 3 characters in font B give FontName A.
            Dictionary<string, int> fontNameCounts = new Dictionary<string, int>();
            Dictionary<double, int> fontSizeCounts = new Dictionary<double, int>();
            Dictionary<string, int> fontColorCounts = new Dictionary<string, int>();
            foreach (TextFragment frag in Fragments)
            {
                Rect.Union(frag.Rect);

                FontObject? font = frag.Font;
                if (font is not null)
                {
                    string fontName = font.BaseFont;
                    int count = 0;
                    fontNameCounts.TryGetValue(fontName, out count);
                    fontNameCounts[fontName] = count + frag.Text.Length;
                }

                double fontSize = frag.FontSize;
                int fontSizeCount = 0;
                fontSizeCounts.TryGetValue(fontSize, out fontSizeCount);
                fontSizeCounts[fontSize] = fontSizeCount + frag.Text.Length;

                string fontColor = frag.FontColor.String;
                int fontColorCount = 0;
                fontColorCounts.TryGetValue(fontColor, out fontColorCount);
                fontColorCounts[fontColor] = fontColorCount + frag.Text.Length;
            }

            int maxFontNameCount = 0;
            // Strict > keeps the first of tied entries in enumeration order. If no fragment has a
            // font, FontName stays unassigned, which is why it is checked for emptiness before the
            // family lookup.
            foreach (KeyValuePair<string, int> pair in fontNameCounts)
            {
                if (pair.Value > maxFontNameCount)
                {
                    maxFontNameCount = pair.Value;
                    FontName = pair.Key;
                }
            }

            int maxFontSizeCount = 0;
            foreach (KeyValuePair<double, int> pair in fontSizeCounts)
            {
                if (pair.Value > maxFontSizeCount)
                {
                    maxFontSizeCount = pair.Value;
                    FontSize = pair.Key;
                }
            }

            int maxFontColorCount = 0;
            foreach (KeyValuePair<string, int> pair in fontColorCounts)
            {
                if (pair.Value > maxFontColorCount)
                {
                    maxFontColorCount = pair.Value;
                    FontColor = pair.Key;
                }
            }

            TagUtils.GetListSymbol(Text, ref ListItemPrefix, ref ListType);
            if (!string.IsNullOrEmpty(FontName))
                TagUtils.GetFontFamilyAndStyle(fontCache, FontName, out FontFamily, out FontItalic, out FontOblique, out FontWeight);
            if (Fragments != null && Fragments.Count > 0)
                Rotation = Fragments[0].Rotation;
            // Snaps to the nearest multiple of 90 using Math.Round's round-half-to-even: 87
            // becomes 90, 45 becomes 0 and 135 becomes 180.
            int rotation = (int)System.Math.Round(Rotation / 90.0) * 90;
            RotatedRect = TagUtils.RotateRect(Rect, rotation);
        }
    }
}
