/*
 * Shared helpers for turning PDF text into tagged, HTML-like output. It holds tunable thresholds
 * as public mutable statics, whitespace counting, quarter-turn rectangle rotation, list-marker
 * recognition at the start of a run, font name resolution through a caller-supplied cache, and CSS
 * fragment writers that append to a StringBuilder. The list-symbol overloads form a chain: the
 * boolean form trims, the ref-symbol form checks what follows the marker, and the string form does
 * the character matching. The CSS writers mostly emit nothing for default values unless forced, so
 * callers can chain them into one style attribute. MakeHtmlOutlines draws debug boxes for a
 * TextBlock tree, and TaggedTextItem is the base for items located in a page or form XObject
 * stream.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;
namespace WebAlvetor.ABCpdf12.Operations
{
    internal static class TagUtils
    {
        /// <summary>
        /// These thresholds are public static and writable, so changing one affects every caller in
        /// the process, not just one run.
        /// </summary>
        public static Int32 ArbitraryMaxLinesInHeader = 4;
        public static Int32 ArbitraryMaxLinesInTableHeader = 3;
        public static int ArbitraryMaxLineSpacing = 5;
        public static double ArbitraryTextAlignmentLeniency = 2.0;
        public static double ArbitraryGroupAlignmentLeniency = 0.05;
        public static double ArbitraryFontSizeLeniency = 0.490;
        public static double ArbitraryTableOverlapMinimum = 0.1;
        public static int ArbitraryMinimumTableWidth = 2;
        public static int ArbitraryMinimumTableHeight = 3;
        public static int ArbitraryMinimumListItems = 2;
        public static double ArbitraryMinimumTabGroupOverlap = 0.7;
        public static int ArbitraryRepeatedContentMinimumRepeatedPages = 3;
        public static int ArbitraryRepeatedContentMaxPageSeparation = 2;
        public static double ArbitrarySignificantFontSizeFactor = 1.0 / 100;
        public static int ArbitraryMaxHeaderLevel = 6;
        public static double ArbitraryMaxSeparation = 1;
        public static bool ReadingDirectionTopDown = true;
        public static bool ReadingDirectionLeftRight = true;
        /// <summary>
        /// U+FFFD, the replacement character, also counts as whitespace, so the counting helpers
        /// below skip it like a space.
        /// </summary>
        public static bool IsWhiteSpace(char c)
        {
            return Char.IsWhiteSpace(c) || c == '\uFFFD';
        }
        /// <summary>
        /// Returns the length of the leading whitespace run: 3 for "   ab", the full length for an
        /// all-whitespace string and 0 for an empty one.
        /// </summary>
        public static int CountWhiteSpaceAtStart(string text)
        {
            int n = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (!IsWhiteSpace(text[i])) break;
                n++;
            }
            return n;
        }
        /// <summary>
        /// Counts trailing whitespace but never looks below index minimum; passing the leading
        /// count as minimum keeps an all-whitespace string from being counted twice, e.g. "   "
        /// with minimum 3 gives 0.
        /// </summary>
        public static int CountWhiteSpaceAtEnd(string text, int minimum)
        {
            int n = 0;
            for (int i = text.Length - 1; i >= minimum; i--)
            {
                if (!IsWhiteSpace(text[i])) break;
                n++;
            }
            return n;
        }
        /// <summary>
        /// The C# remainder keeps the sign of angle, so 450 maps to 90 and -450 to -90; only
        /// multiples of 90 are handled and anything else, such as 45, throws. The negative cases
        /// reuse the positive ones: -90 matches 270, -180 matches 180 and -270 matches 90.
        /// </summary>
        public static XRect RotateRect(XRect rect, int angle)
        {
            switch (angle % 360)
            {
                case 0: return rect;
                case 90: return XRect.FromSides(rect.Top, rect.Left, rect.Bottom, rect.Right);
                case 180: return XRect.FromSides(rect.Right, rect.Top, rect.Left, rect.Bottom);
                case 270: return XRect.FromSides(rect.Bottom, rect.Right, rect.Top, rect.Left);
                case -90: return XRect.FromSides(rect.Bottom, rect.Right, rect.Top, rect.Left);
                case -180: return XRect.FromSides(rect.Right, rect.Top, rect.Left, rect.Bottom);
                case -270: return XRect.FromSides(rect.Top, rect.Left, rect.Bottom, rect.Right);
            }
            throw new ArgumentException("Bad angle.");
        }
        internal enum ListType
        {
            None,
            Disc,
            Square,
            Circle,
            Decimal,
            LowerRoman,
            UpperRoman,
            LowerAlpha,
            UpperAlpha,
        }
        internal enum TextAlign
        {
            None,
            Left,
            Right,
            Center,
            Justify
        }
        /// <summary>
        /// Bullet kinds open a UL and numbering kinds an OL with the matching Type attribute; None
        /// yields an empty string for both opening and closing.
        /// </summary>
        public static string GetListTag(ListType marker, bool open)
        {
            switch (marker)
            {
                case ListType.Disc: return open ? "<UL Type=disc>" : "</UL>";
                case ListType.Square: return open ? "<UL Type=square>" : "</UL>";
                case ListType.Circle: return open ? "<UL Type=circle>" : "</UL>";
                case ListType.Decimal: return open ? "<OL Type=1>" : "</OL>";
                case ListType.LowerRoman: return open ? "<OL Type=i>" : "</OL>";
                case ListType.UpperRoman: return open ? "<OL Type=I>" : "</OL>";
                case ListType.LowerAlpha: return open ? "<OL Type=a>" : "</OL>";
                case ListType.UpperAlpha: return open ? "<OL Type=A>" : "</OL>";
            }
            return String.Empty;
        }
        /// <summary>
        /// Only reports whether text starts with a recognised list marker; with trim set, leading
        /// whitespace (U+FFFD included) is dropped first, so "  1. item" counts.
        /// </summary>
        public static Boolean GetListSymbol(String text, Boolean trim)
        {
            var marker = default(TagUtils.ListType);
            string symbol = null;
            var count = trim ? CountWhiteSpaceAtStart(text): 0;
            if (count > 0)
            {
                text = text.Substring(count);
            }
            return GetListSymbol(text, ref symbol, ref marker);
        }
        /// <summary>
        /// Accepts a match only when the marker is the whole text or is followed by a whitespace
        /// character, so "a.b" and "1.5" give false even though the string form finds "a." or "1.";
        /// symbol and marker stay untouched unless true is returned.
        /// </summary>
        public static Boolean GetListSymbol(String text, ref String symbol, ref TagUtils.ListType marker)
        {
            Boolean got = false;
            TagUtils.ListType m = default(TagUtils.ListType);
            string s = GetListSymbol(text, ref m);
            if (s != null)
            {
                if (s.Length <= text.Length)
                {
                    if (s.Length == text.Length || Char.IsWhiteSpace(text[s.Length]))
                    {
                        symbol = s;
                        marker = m;
                        got = true;
                    }
                }
            }
            return got;
        }
        /// <summary>
        /// Tries bullet characters, then Roman numerals, then a single letter or a one- or
        /// two-digit number followed by '.' or ')'; marker is written only on a match, and null
        /// means no marker.
        /// </summary>
        public static String GetListSymbol(String text, ref TagUtils.ListType marker)
        {
            if (text == null || text.Length == 0) return null;
            // U+2022 to U+2026 and the dingbat block U+2700 to U+27BF are all reported as Disc,
            // with just that one character as the symbol.
            if (text[0] >= '\u2022' && text[0] <= '\u2026')
            {
                marker = ListType.Disc;
                return new String(text[0], 1);
            }
            if (text[0] >= '\u2700' && text[0] <= '\u27BF')
            {
                marker = ListType.Disc;
                return new String(text[0], 1);
            }
            // The Roman scans need more than three characters and look at most at the first five
            // (n - 1 with n capped at 6), so numerals plus dot must fit there: "viii. x" gives
            // "viii.", while "xviii. x" has no dot in range, fails the letter tests too and
            // returns null.
            if (text.Length > 3)
            {
                var n = Math.Min(text.Length, 6);
                for (int i = 0; i < n - 1; i++)
                {
                    if (!(text[i] == 'i' || text[i] == 'v' || text[i] == 'x'))
                    {
                        // i > 1 means at least two numeral characters. "ii. x" gives "ii.", but "i.
                        // x" falls through and is read as lower alpha below.
                        if (i > 1 && text[i] == '.')
                        {
                            marker = TagUtils.ListType.LowerRoman;
                            return text.Substring(0, i + 1);
                        }
                        break;
                    }
                }
                // Same scan for upper-case numerals, run whenever the lower-case scan found
                // nothing: "IV. x" gives "IV." as UpperRoman.
                for (int i = 0; i < n - 1; i++)
                {
                    if (!(text[i] == 'I' || text[i] == 'V' || text[i] == 'X'))
                    {
                        if (i > 1 && text[i] == '.')
                        {
                            marker = TagUtils.ListType.UpperRoman;
                            return text.Substring(0, i + 1);
                        }
                        break;
                    }
                }
            }
            // Needs at least three characters, so a bare "a." or "1." returns null; numbers stop
            // at two digits, so "100. x" is not a marker.
            if (text.Length > 2)
            {
                if (Char.IsLetter(text[0]) && Char.IsLower(text[0]))
                    if (text[1] == '.' || text[1] == ')')
                    {
                        marker = TagUtils.ListType.LowerAlpha;
                        return text.Substring(0, 2);
                    }
                if (Char.IsLetter(text[0]) && Char.IsUpper(text[0]))
                    if (text[1] == '.' || text[1] == ')')
                    {
                        marker = TagUtils.ListType.UpperAlpha;
                        return text.Substring(0, 2);
                    }
                if (Char.IsNumber(text[0]))
                    if (text[1] == '.' || text[1] == ')')
                    {
                        marker = TagUtils.ListType.Decimal;
                        return text.Substring(0, 2);
                    }
                // Reached only when the second character is neither '.' nor ')', e.g. "12) x"
                // gives "12)".
                if (Char.IsNumber(text[0]) && Char.IsNumber(text[1]))
                    if (text[2] == '.' || text[2] == ')')
                    {
                        marker = TagUtils.ListType.Decimal;
                        return text.Substring(0, 3);
                    }
            }
            return null;
        }
        /// <summary>
        /// Defaults to the name itself, upright, weight 400. The FindByName result is stored in
        /// fontCache even when empty, so each name is looked up at most once per cache.
        /// </summary>
        public static void GetFontFamilyAndStyle(Dictionary<String, XFont[]> fontCache, string fontName, out string fontFamily, out Boolean italic, out Boolean oblique, out int weight)
        {
            fontFamily = fontName;
            italic = oblique = false;
            weight = 400;
            XFont[] fonts = null;
            if (!fontCache.TryGetValue(fontName, out fonts))
            {
                fonts = XFont.FindByName(fontName);
                fontCache[fontName] = fonts;
            }
            // When an installed font matches, the first one supplies family, italic and weight;
            // oblique stays false on this path.
            if (fonts.Length > 0)
            {
                fontFamily = fonts[0].FamilyName;
                if (fonts[0].Italic) italic = true;
                weight = fonts[0].Weight;
            }
            else if (fontName != null)
            {
                // Otherwise the name is split at its last hyphen into family and style suffix:
                // "Arial-BoldItalic" gives family "Arial", italic and weight 700. A hyphen at
                // index 0 is not a split point.
                var n = fontName.LastIndexOf('-');
                var d = n > 0 ? fontName.Substring(n) : String.Empty;
                var k = n > 0 ? fontName.Substring(0, n) : fontName;
                fontFamily = k;
                if (d.Contains("Ita")) italic = true;
                if (d.Contains("Obl")) oblique = true;
                // The weight checks run in order and the last hit wins: "SemiBold" ends at 600 and
                // "SemiLight" at 300.
                if (d.Contains("Bold")) weight = 700;
                if (d.Contains("Semi")) weight = 600;
                if (d.Contains("Lig")) weight = 300;
            }
        }
        public static void CssMakeFontSizeStyle(StringBuilder sb, double fontSizePoints)
        {
            sb.Append("font-size:");
            sb.Append(fontSizePoints);
            sb.Append("pt;");
        }
        /// <summary>
        /// Loads the PDF colour operator string into an XColor, switches it to DeviceRGB and writes
        /// its components with spaces turned into commas; the declaration is skipped when the
        /// resulting string is "0 g" unless force is set.
        /// </summary>
        public static void CssMakeColorStyle(StringBuilder sb, string pdfColor, Boolean force)
        {
            var c = new XColor();
            c.String = pdfColor;
            c.ColorSpace = ColorOperatorType.DeviceRGB;
            if ((c.String != "0 g") | force)
            {
                sb.Append("color:");
                sb.Append(c.String.Replace(' ', ','));
                sb.Append(";");
            }
        }
        /// <summary>
        /// Italic takes precedence over oblique, and normal is written only when forced; a trailing
        /// space follows whenever a declaration was written.
        /// </summary>
        public static void CssMakeFontStyleStyle(StringBuilder sb, Boolean italic, Boolean oblique, Boolean force)
        {
            if (italic)
            {
                sb.Append("font-style : italic;");
            }
            else if (oblique)
            {
                sb.Append("font-style : oblique;");
            }
            else if (force)
            {
                sb.Append("font-style : normal;");
            }
            if (italic | oblique | force)
            {
                sb.Append(' ');
            }
        }
        /// <summary>
        /// Writes the family unquoted and skips null, empty or blank names.
        /// </summary>
        public static void CssMakeFontFamilyStyle(StringBuilder sb, string family)
        {
            if (string.IsNullOrWhiteSpace(family))
            {
                return;
            }
            sb.Append("font-family : ");
            sb.Append(family);
            sb.Append(";");
        }
        /// <summary>
        /// Weight 400 is treated as the default and omitted unless forced.
        /// </summary>
        public static void CssMakeFontWeightStyle(StringBuilder sb, int weight, Boolean force)
        {
            if ((weight != 400) | force)
            {
                sb.Append("font-weight : ");
                sb.Append(weight);
                sb.Append(";");
            }
        }
        /// <summary>
        /// None is never written, even with force; Left only when forced; other values use the
        /// lower-cased enum name, e.g. Justify gives "text-align : justify;".
        /// </summary>
        public static void CssMakeTextAlignStyle(StringBuilder sb, TextAlign align, Boolean force)
        {
            if (align != TextAlign.None && ((align != TextAlign.Left) | force))
            {
                sb.Append("text-align : ");
                sb.Append(align.ToString().ToLower());
                sb.Append(";");
            }
        }
        /// <summary>
        /// Uses pageHeight minus the rectangle's top to turn the PDF bottom-up y axis into a
        /// top-down CSS offset: pageHeight 792 and rect.Top 700 give top:92px. Casts truncate
        /// toward zero, and any rotation but 90, 180 or 270 leaves the transform value empty.
        /// </summary>
        public static void CssMakeTextBoxStyle1(StringBuilder sb, XRect rect, double pageHeight, Int32 rotation)
        {
            string transform = "";
            switch (rotation)
            {
                case 90: transform = "rotate(90deg)"; break;
                case 180: transform = "rotate(180deg)"; break;
                case 270: transform = "rotate(270deg)"; break;
            }
            sb.Append(string.Format("left:{0}px;top:{1}px;transform:{2};", (Int32)rect.Left, (Int32)(pageHeight - rect.Top), transform));
        }
        /// <summary>
        /// Same as the style above, plus the truncated width and height.
        /// </summary>
        public static void CssMakeTextBoxStyle2(StringBuilder sb, XRect rect, double pageHeight, Int32 rotation)
        {
            string transform = "";
            switch (rotation)
            {
                case 90: transform = "rotate(90deg)"; break;
                case 180: transform = "rotate(180deg)"; break;
                case 270: transform = "rotate(270deg)"; break;
            }
            sb.Append(string.Format("left:{0}px;top:{1}px;width:{2}px;height:{3}px;transform:{4};", (Int32)rect.Left, (Int32)(pageHeight - rect.Top), (Int32)rect.Width, (Int32)rect.Height, transform));
        }
        /// <summary>
        /// Appends one outlined DIV per block, children before their parent; the parent's tooltip
        /// lists the ParaIDs of its direct kids that have a Para.
        /// </summary>
        public static void MakeHtmlOutlines(StringBuilder sb, TextBlock block, double pageHeight, Int32 depth, Int32 maxDepth)
        {
            var javaScriptLinks = new List<Int32>();
            if (block.Kids != null) foreach (var kid in block.Kids)
            {
                    MakeHtmlOutlines(sb, kid, pageHeight, depth + 1, maxDepth);
                    if (kid.Para != null) javaScriptLinks.Add(kid.Para.ParaID);
                }
            // Border colour cycles with depth: 0 red, 1 blue, 2 purple, 3 gray, 4 red again.
            var colors = "red,blue,purple,gray".Split(',');
            var color = colors[depth % colors.Length];
            var tooltip = (block.Para != null ? "Para" : block.IsColumn ? "Col" : "Layout") + block.BlockID + " ParaIDs:" + String.Join(" ", javaScriptLinks);
            var attr = string.Format("style='color:{0}' title='{1}'", color, tooltip);
            var rect = new Rectangle((int)block.Rect.Left, (int)(pageHeight - block.Rect.Top), (int)block.Rect.Width, (int)block.Rect.Height);
            // Shallower blocks grow more so nested outlines stay apart: with maxDepth 3, depth 0
            // grows 4 px per side (8 wider and taller) and depth 3 grows 1 px.
            rect.Inflate(maxDepth - depth + 1, maxDepth - depth + 1);
            sb.AppendLine(string.Format("<DIV style='left:{0}px;top:{1}px;width:{2}px;height:{3}px;border-color:{4};border-width:{5};' {6}></DIV>",
                 rect.Left, rect.Top, rect.Width, rect.Height, color, 1, attr));
        }
        public static bool IsFormXObject(Doc doc, int id)
        {
            return doc.ObjectSoup[id] is FormXObject;
        }
    }
    /// <summary>
    /// Base for a drawable item found in a content stream; subclasses supply the page, stream and
    /// form XObject ids it belongs to.
    /// </summary>
    internal abstract class TaggedTextItem
    {
        /// <summary>
        /// Raw marked-content opening text; the rewriter groups consecutive items with equal tags
        /// under one opening and one EMC.
        /// </summary>
        public String CustomTag;
        public abstract Int32 PageID { get; }
        /// <summary>
        /// The form XObject id when set, otherwise the page id; zero means no XObject.
        /// </summary>
        public Int32 PageOrXObjectID { get { var id = this.XObjectID; return id == 0 ? PageID : id; } }
        public abstract Int32 StreamID { get; }
        public abstract Int32 XObjectID { get; }
        public Int32 Mcid = -1; // set this to zero or more to draw an mcid marker
    }
}
