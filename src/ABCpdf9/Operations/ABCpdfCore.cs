/*
 * Helpers for turning extracted PDF text into HTML and CSS. They map list kinds to HTML list tags,
 * spot list markers at the start of a text run, and resolve a font name to family, style and
 * weight through a caller-owned cache. Most other methods append one CSS declaration or rule to a
 * caller's StringBuilder, and some skip it when the value is a default unless forced.
 * MakeHtmlOutlines walks a TextBlock tree and draws nested outline boxes. TaggedTextItem ties a
 * marked-content ID to either its page or its XObject.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using System.Text;
using System.Runtime.InteropServices;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Fonts;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf9.Objects;
using WebAlvetor.ABCpdf9.Atoms;
using System.Drawing;
using System.Collections.Concurrent;

namespace WebAlvetor.ABCpdf9.Operations
{
    internal static class TagUtils
    {
        internal enum ListType {  None, Disc, Square, Circle, Decimal, LowerRoman, UpperRoman, LowerLatin, UpperLatin };
        internal enum TextAlign {  None, Left, Right, Center, Justify };

        /// <summary>
        /// Public mutable statics, so a change made by one caller is seen by every other user in
        /// the process.
        /// </summary>
        public static int ArbitraryMaxLinesInHeader = 4;
        public static double ArbitraryTextAlignmentLeniency = 2.0;
        public static double ArbitraryGroupAlignmentLeniency = 0.05;
        public static double ArbitraryFontSizeLeniency = 0.49;
        public static bool ReadingDirectionTopDown = true;
        public static bool ReadingDirectionLeftRight = true;

        /// <summary>
        /// For ListType.None, and for any value not in the switch, the result is String.Empty. A
        /// closing tag depends only on whether the kind is unordered (disc, square, circle) or
        /// ordered.
        /// </summary>
        public static string GetListTag(ListType marker, bool open)
        {
            switch (marker)
            {
                case ListType.Disc:
                    if (open)
                        return "<ul type=\"disc\">";
                    else
                        return "</ul>";
                case ListType.Square:
                    if (open)
                        return "<ul type=\"square\">";
                    else
                        return "</ul>";
                case ListType.Circle:
                    if (open)
                        return "<ul type=\"circle\">";
                    else
                        return "</ul>";
                case ListType.Decimal:
                    if (open)
                        return "<ol type=\"1\">";
                    else
                        return "</ol>";
                case ListType.LowerRoman:
                    if (open)
                        return "<ol type=\"i\">";
                    else
                        return "</ol>";
                case ListType.UpperRoman:
                    if (open)
                        return "<ol type=\"I\">";
                    else
                        return "</ol>";
                case ListType.LowerLatin:
                    if (open)
                        return "<ol type=\"a\">";
                    else
                        return "</ol>";
                case ListType.UpperLatin:
                    if (open)
                        return "<ol type=\"A\">";
                    else
                        return "</ol>";
            }
            return String.Empty;
        }

        /// <summary>
        /// Returns the marker text found at the start of the string, or null if none is found. The
        /// marker is set only when a match is found, so on a null result the caller's value is left
        /// as it was. Checks run in the order bullet, dingbat, roman, latin, decimal, and the first
        /// match wins.
        /// </summary>
        public static string GetListSymbol(string text, ref ListType marker)
        {
            if (text == null || text.Length == 0)
                return null;

            // Bullet Point
            if (text[0] >= 8226 && text[0] <= 8230)
            {
                marker = ListType.Disc;
                return new string(text[0], 1);
            }
            // Dingbats
            if (text[0] >= 9984 && text[0] <= 0x27BF)
            {
                marker = ListType.Disc;
                return new string(text[0], 1);
            }
            // Roman
            if (text.Length > 3)
            {
                int maxLength = Math.Min(text.Length, 6);
                // The lower-case and upper-case scans are separate, so mixed-case numerals such as
                // "Iv." never match as roman.
                for (int n = 0; n < maxLength - 1; n++)
                {
                    if (text[n] != 'i' && text[n] != 'v' && text[n] != 'x')
                    {
                        if (n > 1 && text[n] == '.')
                        {
                            marker = ListType.LowerRoman;
                            return text.Substring(0, n);
                        }

                        break;
                    }
                }
                for (int n = 0; n < maxLength - 1; n++)
                {
                    if (text[n] != 'I' && text[n] != 'V' && text[n] != 'X')
                    {
                        if (n > 1 && text[n] == '.')
                        {
                            marker = ListType.UpperRoman;
                            return text.Substring(0, n);
                        }

                        break;
                    }
                }
            }
            // Latin
            if (text.Length > 2)
            {
                if (Char.IsLetter(text[0]) && Char.IsLower(text[0]))
                {
                    if (text[1] == '.' || text[1] == ')')
                    {
                        marker = ListType.LowerLatin;
                        return text.Substring(0, 2);
                    }
                }
                if (Char.IsLetter(text[0]) && Char.IsUpper(text[0]))
                {
                    if (text[1] == '.' || text[1] == ')')
                    {
                        marker = ListType.UpperLatin;
                        return text.Substring(0, 2);
                    }
                }
            }
            // Decimal
            if (text.Length > 2)
            {
                if (Char.IsNumber(text[0]))
                {
                    if (text[1] == '.' || text[1] == ')')
                    {
                        marker = ListType.Decimal;
                        return text.Substring(0, 2);
                    }
                }

                if (text.Length < 2)
                    return null;
                // Two-digit numbers such as "12. x" return Substring(0, 2), which is the digits
                // "12" without the dot.
                if (Char.IsNumber(text[0]) && Char.IsNumber(text[1]))
                {
                    if (text[2] == '.' || text[2] == ')')
                    {
                        marker = ListType.Decimal;
                        return text.Substring(0, 2);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The defaults are the name itself, upright and weight 400. Any lookup result, even an
        /// empty array, is stored in the cache, so a name that can't be found is not searched
        /// again.
        /// </summary>
        public static void GetFontFamilyAndStyle(Dictionary<string, XFont[]> fontCache, string fontName, out string fontFamily, out bool italic, out bool oblique, out int weight)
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
            // Only the first match is used, and oblique is never set on this path.
            if (fonts.Length > 0)
            {
                fontFamily = fonts[0].FamilyName;
                if (fonts[0].Italic)
                    italic = true;
                weight = (int)fonts[0].Weight;
                return;
            }

            // Guess
            if (fontName != null)
            {
                // The style part keeps the hyphen. "Arial-BoldItalic" gives family "Arial" and
                // style "-BoldItalic", so italic is true and the weight is 700. With a hyphen at
                // index 0, or no hyphen, the whole name is the family. The matches are
                // case-sensitive, and a later weight match overrides an earlier one.
                int after = fontName.LastIndexOf('-');
                string style = after > 0 ? fontName.Substring(after) : String.Empty;
                string family = after > 0 ? fontName.Substring(0, after) : fontName;

                fontFamily = family;
                if (style.Contains("Italic"))
                    italic = true;
                if (style.Contains("Oblique"))
                    oblique = true;
                if (style.Contains("Bold"))
                    weight = 700;
                if (style.Contains("Semibold"))
                    weight = 600;
                if (style.Contains("Light"))
                    weight = 300;
            }
        }

        public static void CssMakeFontSizeStyle(StringBuilder sb, double fontSizePoints)
        {
            sb.Append("  font-size:");
            // The number is formatted with the invariant culture, so the decimal separator is
            // always a dot.
            sb.Append(fontSizePoints.ToString(System.Globalization.CultureInfo.InvariantCulture));
            sb.Append("pt;\n");
        }

        /// <summary>
        /// The declaration is skipped when the color string equals "0,0,0" unless force is set.
        /// Spaces in the color string become commas so it fits the rgb() syntax.
        /// </summary>
        public static void CssMakeColorStyle(StringBuilder sb, string pdfColor, bool force)
        {
            XColor xColor = new XColor();
            xColor.String = pdfColor;
            xColor.ColorSpace = 3;
            if (xColor.String != "0,0,0" || force)
            {
                sb.Append("  color:rgb(");
                sb.Append(xColor.String.Replace(' ', ','));
                sb.Append(");\n");
            }
        }

        public static void CssMakeFontStyleStyle(StringBuilder sb, bool italic, bool oblique, bool force)
        {
            // Italic takes priority over oblique. "normal" is written only when force is set and
            // neither flag is true.
            if (italic)
                sb.Append("  font-style:italic;\n");
            else if (oblique)
                sb.Append("  font-style:oblique;\n");
            else if (force)
                sb.Append("  font-style:normal;\n");
        }

        public static void CssMakeFontFamilyStyle(StringBuilder sb, string family)
        {
            sb.Append("  font-family:");
            sb.Append(family);
            sb.Append(";\n");
        }

        public static void CssMakeFontWeightStyle(StringBuilder sb, int weight, bool force)
        {
            // Weight 400 is the default and is written only when forced.
            if (weight != 400 || force)
            {
                sb.Append("  font-weight:");
                sb.Append(weight);
                sb.Append(";\n");
            }
        }

        public static void CssMakeTextAlignStyle(StringBuilder sb, TextAlign align, bool force)
        {
            // None is never written, even when forced. Left is written only when forced. The enum
            // name is lower-cased, so Center gives "center".
            if (align != TextAlign.None && (align != TextAlign.Left || force))
            {
                sb.Append("  text-align:");
                sb.Append(align.ToString().ToLower());
                sb.Append(";\n");
            }
        }

        /// <summary>
        /// PDF y runs upward from the page bottom, so the CSS top is pageHeight minus rect.Top, cut
        /// to an int. With pageHeight 792 and Top 700 this gives top:92px. Width is fixed at 500px
        /// here. Only rotations of 90, 180 and 270 add a transform, and any other value adds none.
        /// </summary>
        public static void CssMakeTextBoxStyle1(StringBuilder sb, XRect rect, double pageHeight, int rotation)
        {
            string transform = String.Empty;
            switch (rotation)
            {
                case 90:
                    transform = @"transform:scaleX(-1) rotate(0.75turn);transform-origin:center;";
                    break;
                case 180:
                    transform = @"transform:scale(-1);transform-origin:center;";
                    break;
                case 270:
                    transform = @"transform:rotate(0.75turn);transform-origin:center;";
                    break;
            }

            sb.Append(String.Format("div.r{{position:absolute;left:{0}px;top:{1}px;width:500px;{2}}}\n",
                    (int)rect.Left, (int)(pageHeight - rect.Top), transform));
        }

        /// <summary>
        /// Same as CssMakeTextBoxStyle1, but it uses the rectangle's own width and height and clips
        /// overflowing content.
        /// </summary>
        public static void CssMakeTextBoxStyle2(StringBuilder sb, XRect rect, double pageHeight, int rotation)
        {
            string transform = String.Empty;
            switch (rotation)
            {
                case 90:
                    transform = @"transform:scaleX(-1) rotate(0.75turn);transform-origin:center;";
                    break;
                case 180:
                    transform = @"transform:scale(-1);transform-origin:center;";
                    break;
                case 270:
                    transform = @"transform:rotate(0.75turn);transform-origin:center;";
                    break;
            }

            sb.Append(String.Format("div.r{{position:absolute;left:{0}px;top:{1}px;width:{2}px;height:{3}px;overflow:hidden;{4}}}\n",
                    (int)rect.Left, (int)(pageHeight - rect.Top), (int)rect.Width, (int)rect.Height, transform));
        }

        /// <summary>
        /// The recursion is post-order, so each kid's rules are appended before its parent's rule.
        /// paraIDs collects the ParaID of each kid that has a Para.
        /// </summary>
        public static void MakeHtmlOutlines(StringBuilder sb, TextBlock block, double pageHeight, int depth, int maxDepth)
        {
            List<int> paraIDs = new List<int>();
            if (block.Kids != null)
            {
                foreach (TextBlock kid in block.Kids)
                {
                    MakeHtmlOutlines(sb, kid, pageHeight, depth + 1, maxDepth);
                    if (kid.Para != null)
                        paraIDs.Add(kid.Para.ParaID);
                }
            }

            // The border color cycles through ten names by depth, so depth 10 reuses the color of
            // depth 0.
            string color = "red,blue,magenta,purple,darkred,mediumvioletred,brown,mediumblue,deeppink,indigo".Split(',')[depth % 10];
            string leftClick = (block.Para != null ? "para/" : (block.IsColumn ? "col/" : "page/")) + String.Join(",", paraIDs);
            string titleExpression = String.Format("attr(tag) + ':' + attr(l) + '/' + attr(c) + '/' + attr(p) + "
                    + "': ''' + attr(text) + '''' + '\n'"
                    + "+ 'rgb(' + attr(r) + ',' + attr(g) + ',' + attr(b) + ')' + '\n'"
                    + "+ attr(font-family) + ':' + attr(font-size) + ':' + attr(font-style) + ':' + attr(font-weight) + '\n'"
                    + "+ 'align=' + attr (align) + ' ' + 'indent=' + attr (indent)",
                    color, leftClick);

            // The rectangle is flipped to top-down coordinates. It is then inflated by maxDepth -
            // depth + 1 on each side, so outer blocks draw larger boxes around their kids. With
            // maxDepth 3 and depth 0, each side grows by 4px, so width and height each grow by 8.
            Rectangle rect = new Rectangle((int)block.Rect.Left, (int)(pageHeight - block.Rect.Top), (int)block.Rect.Width, (int)block.Rect.Height);
            rect.Inflate(maxDepth - depth + 1, maxDepth - depth + 1);
            // The title expression is placed inside a trailing CSS comment on the same rule line.
            sb.AppendLine(String.Format(@".r{{top:{1}px;left:{0}px;width:{2}px;height:{3}px;position:absolute;border:1px solid {4};color:{4};}}/*{6}*/", 
                    rect.Left, rect.Top, rect.Width, rect.Height, color, 1, titleExpression));
        }

        public static bool IsFormXObject(Doc doc, int id)
        {
            // True only when the object stored at that ID is a FormXObject.
            return doc.ObjectSoup[id] is FormXObject;
        }
    }

    /// <summary>
    /// Identifies a piece of tagged text by the page or form XObject that holds it, the stream it
    /// came from and its marked-content ID.
    /// </summary>
    abstract class TaggedTextItem
    {
        public abstract int PageID { get; }
        public abstract int StreamID { get; }
        public abstract int XObjectID { get; }
        /// <summary>
        /// An XObjectID of 0 means the item is not inside an XObject, so the page ID is used
        /// instead.
        /// </summary>
        public int PageOrXObjectID { get { return XObjectID == 0 ? PageID : XObjectID; } }
        public int Mcid;
    }
}
