/*
 * Shared helpers for producing tagged, HTML-like output from positioned PDF text. They cover
 * public mutable tuning values, whitespace trimming, quarter-turn rectangle rotation, list-marker
 * recognition, font family and style lookup, and builders that append CSS declarations to a
 * caller's StringBuilder. The three GetListSymbol overloads chain together: the boolean one
 * optionally trims leading whitespace, the ref one checks that the marker is followed by
 * whitespace or the end of the text, and the innermost one classifies the marker. Font lookups go
 * through a cache that the caller owns, keyed by font name. MakeHtmlOutlines walks a block tree
 * recursively and emits one absolutely positioned div per block.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using WebAlvetor.ABCpdf10.Atoms;
using WebAlvetor.ABCpdf10.Objects;

namespace WebAlvetor.ABCpdf10.Operations {

    internal static class TagUtils {

        /// <summary>
        /// These are static, public and not readonly, so changing any of them affects every caller
        /// in the process.
        /// </summary>
        public static int ArbitraryMaxLinesInHeader = 4;
        public static int ArbitraryMaxLinesInTableHeader = 3;
        public static int ArbitraryMaxLineSpacing = 5;
        public static double ArbitraryTextAlignmentLeniency = 2.0;
        public static double ArbitraryGroupAlignmentLeniency = 0.05;
        public static double ArbitraryFontSizeLeniency = 0.49;
        public static double ArbitraryTableOverlapMinimum = 0.1;
        public static int ArbitraryMinimumTableWidth = 2;
        public static int ArbitraryMinimumTableHeight = 3;
        public static int ArbitraryMinimumListItems = 2;
        public static double ArbitraryMinimumTabGroupOverlap = 0.70;
        public static int ArbitraryRepeatedContentMinimumRepeatedPages = 3;
        public static int ArbitraryRepeatedContentMaxPageSeparation = 2;
        public static double ArbitrarySignificantFontSizeFactor = 0.01;
        public static int ArbitraryMaxHeaderLevel = 6;
        public static double ArbitraryMaxSeparation = 1.0;
        public static bool ReadingDirectionTopDown = true;
        public static bool ReadingDirectionLeftRight = true;

        /// <summary>
        /// Marker kinds returned through GetListSymbol. None means no marker, and GetListTag
        /// returns an empty string for it.
        /// </summary>
        internal enum ListType {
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

        /// <summary>
        /// Every member except None is lowercased by CssMakeTextAlignStyle to form the CSS value,
        /// so renaming a member changes the emitted CSS.
        /// </summary>
        internal enum TextAlign {
            None,
            Left,
            Right,
            Center,
            Justify,
        }

        /// <summary>
        /// Also treats U+FFFD, the Unicode replacement character, as whitespace, so unmappable
        /// glyphs are trimmed like spaces.
        /// </summary>
        public static bool IsWhiteSpace(char c) {
            return Char.IsWhiteSpace(c) || c == '\uFFFD';
        }

        /// <summary>
        /// Returns 0 for an empty string and text.Length for an all-whitespace string; a null
        /// argument throws when Length is read.
        /// </summary>
        public static int CountWhiteSpaceAtStart(string text) {
            int n = 0;
            for (int i = 0; i < text.Length; i++) {
                if (!IsWhiteSpace(text[i]))
                    break;

                n++;
            }
            return n;
        }

        /* Optionally constrains minimum end index. */
        public static int CountWhiteSpaceAtEnd(string text, int minimum) {
            int n = 0;
            // Scans backwards but never below index minimum, so passing the CountWhiteSpaceAtStart
            // result avoids counting an all-whitespace string twice. For example, "  ab  " with
            // minimum 2 gives 2, and "   " with minimum 3 gives 0.
            for (int i = text.Length - 1; i >= minimum; i--){
                if (!IsWhiteSpace(text[i]))
                    break;

                n++;
            }
            return n;
        }

        /// <summary>
        /// Handles only multiples of 90 degrees, either sign. The C# % operator keeps the sign, so
        /// -90 maps like 270, -270 like 90, -180 like 180, and 360 like 0; any other angle throws
        /// ArgumentException.
        /// </summary>
        public static XRect RotateRect(XRect rect, int angle){
            switch (angle % 360){
                case   0: return rect;
                case  90: return XRect.FromSides(rect.Top, rect.Left, rect.Bottom, rect.Right);
                case 180: return XRect.FromSides(rect.Right, rect.Top, rect.Left, rect.Bottom);
                case 270: return XRect.FromSides(rect.Bottom, rect.Right, rect.Top, rect.Left);
                case  -90: return XRect.FromSides(rect.Bottom, rect.Right, rect.Top, rect.Left);
                case  -180: return XRect.FromSides(rect.Right, rect.Top, rect.Left, rect.Bottom);
                case  -270: return XRect.FromSides(rect.Top, rect.Left, rect.Bottom, rect.Right);
            }
            throw new ArgumentException("Invalid angle");
        }

        /// <summary>
        /// When open is true, returns an opening ul or ol together with a single styled li; when
        /// false, returns the matching closing pair. So each call pair wraps one item in its own
        /// list element. None, or any value not listed, yields an empty string.
        /// </summary>
        public static string GetListTag(ListType marker, bool open){
            switch (marker) {
                case ListType.Disc: return open ? "<ul><li style=\"list-style-type:disc\">" : "</li></ul>";
                case ListType.Square: return open ? "<ul><li style=\"list-style-type:square\">" : "</li></ul>";
                case ListType.Circle: return open ? "<ul><li style=\"list-style-type:circle\">" : "</li></ul>";
                case ListType.Decimal: return open ? "<ol><li type=\"decimal\">" : "</li></ol>";
                case ListType.LowerRoman: return open ? "<ol><li type=\"lower-roman\">" : "</li></ol>";
                case ListType.UpperRoman: return open ? "<ol><li type=\"upper-roman\">" : "</li></ol>";
                case ListType.LowerAlpha: return open ? "<ol><li type=\"lower-alpha\">" : "</li></ol>";
                case ListType.UpperAlpha: return open ? "<ol><li type=\"upper-alpha\">" : "</li></ol>";
            }
            return System.String.Empty;
        }

        /// <summary>
        /// Reports only whether a marker was found; the symbol and its type are discarded. When
        /// trim is set, leading whitespace, including U+FFFD, is skipped first.
        /// </summary>
        public static bool GetListSymbol(string text, bool trim) {
            ListType marker = ListType.None;
            string symbol = null;
            int start = trim ? CountWhiteSpaceAtStart(text) : 0;
            if (start > 0)
                text = text.Substring(start);
            return GetListSymbol(text, ref symbol, ref marker);
        }

        /// <summary>
        /// Succeeds only when the symbol is the whole text or is followed by a Char.IsWhiteSpace
        /// character. For example, "1. Item" passes, while "1.5" yields "1." followed by '5' and
        /// fails. On failure symbol and marker keep their incoming values.
        /// </summary>
        public static bool GetListSymbol(string text, ref string symbol, ref ListType marker){
            bool result = false;
            ListType m = TagUtils.ListType.None;
            string s = GetListSymbol(text, ref m);
            if (s != null && s.Length <= text.Length && (s.Length == text.Length || Char.IsWhiteSpace(text[s.Length]))) {
                symbol = s;
                marker = m;
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Converts something like 1.23 to simple bullet such as <code>1.</code>.
        /// </summary>
        public static string GetListSymbol(string text, ref ListType marker) {
            // The ref marker is assigned only on the paths that return a symbol.
            if (text == null || text.Length == 0) return null;
            const char bullet = '\u2022';
            const char ellipsis = '\u2026';
            // Characters from U+2022 to U+2026, and the whole Dingbats block U+2700 to U+27BF
            // tested next, count as disc bullets; the symbol is that single character.
            if (text[0] >= bullet && text[0] <= ellipsis) {
                marker = TagUtils.ListType.Disc;
                return new String(text[0], 1);
            }
            if (text[0] >= '\u2700' && text[0] <= '\u27BF') {
                marker = TagUtils.ListType.Disc;
                return new String(text[0], 1);
            }
            // Roman numerals need text longer than three characters and at least two numeral
            // letters before a dot. The dot is only looked for below index max-1, where max is the
            // length capped at 6. The letters are returned without the dot: "ii. x" gives "ii",
            // while "i. x" falls through and becomes LowerAlpha "i.".
            if (text.Length > 3) {
                int max = Math.Min(text.Length, 6);
                for (int i = 0; i < max - 1; i++) {
                    if (text[i] != 'i' && text[i] != 'v' && text[i] != 'x') {
                        if (i > 1 && text[i] == '.') {
                            /* Parts combined so could be "ix". */
                            marker = TagUtils.ListType.LowerRoman;
                            return text.Substring(0, i);
                        }
                        break;
                    }
                }
                for (int i = 0; i < max - 1; i++) {
                    if (text[i] != 'I' && text[i] != 'V' && text[i] != 'X') {
                        if (i > 1 && text[i] == '.') {
                            /* Parts combined so could be "IX". */
                            marker = TagUtils.ListType.UpperRoman;
                            return text.Substring(0, i);
                        }
                        break;
                    }
                }
            }
            // A single letter or digit followed by '.' or ')' gives a two-character symbol that
            // includes the punctuation; for example, "b) x" gives LowerAlpha "b)". Char.IsLetter
            // also accepts non-Latin letters.
            if (text.Length > 2) {
                if (Char.IsLetter(text[0]) && Char.IsLower(text[0]) && (text[1] == '.' || text[1] == ')')) {
                    marker = TagUtils.ListType.LowerAlpha;
                    return text.Substring(0, 2);
                }
                else if (Char.IsLetter(text[0]) && Char.IsUpper(text[0]) && (text[1] == '.' || text[1] == ')')) {
                    marker = TagUtils.ListType.UpperAlpha;
                    return text.Substring(0, 2);
                }
                else if (Char.IsNumber(text[0]) && (text[1] == '.' || text[1] == ')')) {
                    marker = TagUtils.ListType.Decimal;
                    return text.Substring(0, 2);
                }
                else {
                    if (text.Length < 2) {
                        return null;
                    }
                    else if (Char.IsNumber(text[0]) && Char.IsNumber(text[1])
                             && (text[2] == '.' || text[2] == ')')) {
                        // Two digits followed by '.' or ')' give a three-character symbol; for
                        // example, "12. x" gives "12.". Numbers with three or more digits are not
                        // recognised.
                        marker = TagUtils.ListType.Decimal;
                        return text.Substring(0, 3);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Starts from the defaults: the font name as family, upright, and weight 400. Results of
        /// XFont.FindByName, including empty arrays, are stored in fontCache, so each name is
        /// searched at most once per cache.
        /// </summary>
        public static void GetFontFamilyAndStyle(Dictionary<string, XFont[]> fontCache, string fontName, out string fontFamily, out bool italic, out bool oblique, out int weight){
            XFont[] fs;
            fontFamily = fontName;
            italic = oblique = false;
            weight = 400;
            if (!fontCache.TryGetValue(fontName, out fs)){
                fs = XFont.FindByName(fontName);
                fontCache[fontName] = fs;
            }
            // When a font is found, family, italic flag and weight come from the first match;
            // oblique stays false on this path.
            if (fs.Length > 0){
                fontFamily = fs[0].FamilyName;
                if (fs[0].Italic) italic = true;
                weight = fs[0].Weight;
            }else{
                // Otherwise the name is split at its last hyphen, and the suffix, hyphen included,
                // is searched for style words. For example, "Sans-BoldItalic" gives family "Sans",
                // italic and weight 700. Later checks overwrite the weight, so a suffix containing
                // both Bold and Light gives 300. A hyphen at index 0 is not treated as a
                // separator.
                int h = fontName == null ? -1 : fontName.LastIndexOf('-');
                string suffix = h > 0 ? fontName.Substring(h) : String.Empty;
                string fam = h > 0 ? fontName.Substring(0, h) : fontName;
                fontFamily = fam;
                if (suffix.Contains("Italic")) italic = true;
                if (suffix.Contains("Oblique")) oblique = true;
                if (suffix.Contains("Bold")) weight = 700;
                if (suffix.Contains("Heavy")) weight = 600;
                if (suffix.Contains("Light")) weight = 300;
            }
        }

        /* css create */

        public static void CssMakeFontSizeStyle(StringBuilder sb, double fontSizePoints){
            sb.Append("font-size:");
            // Uses the invariant culture, so the decimal separator is always a dot as CSS requires.
            sb.Append(fontSizePoints.ToString(System.Globalization.CultureInfo.InvariantCulture));
            sb.Append("pt;");
        }

        /// <summary>
        /// Sets the PDF colour string, then the colour space to DeviceRGB, before reading the
        /// string back. Its space-separated components become comma-separated inside rgb(). The
        /// declaration is skipped when the result matches black, unless force is set.
        /// </summary>
        public static void CssMakeColorStyle(StringBuilder sb, String pdfColor, bool force){
            var xc = new XColor();
            xc.String = pdfColor;
            xc.ColorSpace = ColorOperatorType.DeviceRGB;
            if (xc.String != XColor.Black.String || force) {
                sb.Append("color:rgb("); // normal css format
                sb.Append(xc.String.Replace(' ', ','));
                sb.Append(");");
            }
        }

        /// <summary>
        /// Italic takes precedence over oblique; force alone writes an explicit normal.
        /// </summary>
        public static void CssMakeFontStyleStyle(StringBuilder sb, bool italic, bool oblique, bool force){
            if (italic) sb.Append("font-style:italic;");
            else if (oblique) sb.Append("font-style:oblique;");
            else if (force) sb.Append("font-style:normal;");
            if (italic | oblique | force) sb.Append(' ');
        }

        public static void CssMakeFontFamilyStyle(StringBuilder sb, String family){
            sb.Append("font-family:\"");
            sb.Append(family);
            sb.Append("\";");
        }

        /// <summary>
        /// 400 is the CSS normal weight and also the default from GetFontFamilyAndStyle, so it is
        /// written only when forced.
        /// </summary>
        public static void CssMakeFontWeightStyle(StringBuilder sb, int weight, bool force){
            if (weight != 400 || force) {
                sb.Append("font-weight:");
                sb.Append(weight);
                sb.Append(';');
            }
        }

        /// <summary>
        /// None writes nothing even when forced; Left is written only when forced.
        /// </summary>
        public static void CssMakeTextAlignStyle(StringBuilder sb, TextAlign align, bool force){
            if (align != TextAlign.None && (align != TextAlign.Left || force)) {
                sb.Append("text-align:");
                sb.Append(align.ToString().ToLower());
                sb.Append(";");
            }
        }

        /// <summary>
        /// Values are truncated to whole points by the int casts, and bottom is the page height
        /// minus rect.Top. For example, page height 792 and Top 700.6 give bottom:91pt. Rotations
        /// other than 90, 180 or 270 leave transform-origin empty.
        /// </summary>
        public static void CssMakeTextBoxStyle1(StringBuilder sb, XRect rect, double pageHeight, int rotation){
            string tr = "";
            switch (rotation){
                case 90:
                    tr = "bottom left"; break;
                case 180:
                    tr = "bottom right"; break;
                case 270:
                    tr = "top right"; break;
            }
            sb.Append(String.Format("position:absolute;left:{0}pt;bottom:{1}pt;transform:rotate({2}deg);transform-origin:{3};", 
                (int)rect.Left, (int)(pageHeight - rect.Top), rotation, tr));
        }
        /// <summary>
        /// Same positioning as CssMakeTextBoxStyle1, with width and height added, also truncated to
        /// whole points.
        /// </summary>
        public static void CssMakeTextBoxStyle2(StringBuilder sb, XRect rect, double pageHeight, int rotation){
            string tr = "";
            switch (rotation){
                case 90:
                    tr = "bottom left"; break;
                case 180:
                    tr = "bottom right"; break;
                case 270:
                    tr = "top right"; break;
            }
            sb.Append(String.Format("position:absolute;left:{0}pt;bottom:{1}pt;width:{2}pt;height:{3}pt;transform:rotate({4}deg);transform-origin:{5};",
                (int)rect.Left, (int)(pageHeight - rect.Top), (int)rect.Width, (int)rect.Height, rotation, tr));
        }

        /// <summary>
        /// Children are processed first, so their divs are appended before the parent's. Each child
        /// that has a Para adds its ParaID to the parent's note.
        /// </summary>
        public static void MakeHtmlOutlines(StringBuilder sb, TextBlock block, double pageHeight, int depth, int maxDepth){
            var kids = new List<int>();
            if (block.Kids != null) {
                
                foreach (var kid in block.Kids) {
                    MakeHtmlOutlines(sb, kid, pageHeight, depth+1, maxDepth);
                    if (kid.Para != null) kids.Add(kid.Para.ParaID);
                }
            }
            // The colour cycles with depth through five names; for example, depth 6 uses index 1,
            // green.
            var colors = "red,green,blue,orange,DarkOrange".Split(',');
            var color = colors[depth % colors.Length];
            // The note labels the box as a paragraph (listing child paragraph IDs), a column or a
            // plain block, and it is logged to the browser console on mouseover.
            var note = (block.Para != null ? "Para_"+block.BlockID +
                    " #OTHERS=" + String.Join(",", kids) + "" 
                    : block.IsColumn ? "Column_"+block.BlockID 
                    : "Block_"+block.BlockID);
            var attr = string.Format("onmouseover=\"console.log('{0}');\" ", note);
            // Converts to a top-down offset by subtracting Rect.Top from the page height.
            var r = new System.Drawing.Rectangle((int)block.Rect.Left, (int)(pageHeight - block.Rect.Top), (int)block.Rect.Width, (int)block.Rect.Height);
            // Inflate moves every side out by maxDepth - depth + 1, so outer boxes get more
            // padding than inner ones. For example, depth 0 with maxDepth 3 grows each side by 4,
            // making the width 8 larger.
            r.Inflate(maxDepth - depth + 1, maxDepth - depth + 1);
            sb.AppendLine(String.Format("<div id=\"{4}\" {6} style=\"position:absolute; left:{0}pt; top:{1}pt; width:{2}pt; height:{3}pt; color:{4};border:{5}pt solid {4}; z-index:5200 !important;\" />",
                r.Left, r.Top, r.Width, r.Height, color, 1, attr));
        }

        /// <summary>
        /// True when the object stored under this ID in the document's object table is a
        /// FormXObject.
        /// </summary>
        public static bool IsFormXObject(WebAlvetor.ABCpdf10.Doc doc, int id){
            return doc.ObjectSoup[id] is FormXObject;
        }
    }
}
