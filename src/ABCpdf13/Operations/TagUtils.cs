/*
 * Helpers for turning extracted page text into HTML: list-marker detection, font-name parsing, CSS
 * fragment builders and block outlines. The three GetListSymbol overloads chain together. The
 * outer one trims, the middle one requires a delimiter after the marker, and the inner one matches
 * marker shapes. GetListTag then turns the resulting ListType into UL or OL tags. The CSS helpers
 * append declarations, each starting with a space, to a caller's StringBuilder, and most omit the
 * default value unless force is set. The public static tuning fields are writable and shared by
 * every caller in the process.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf14.Internal.Drawing;

namespace WebAlvetor.ABCpdf13.Operations
{
internal static class TagUtils
{
    public static int ArbitraryMaxLinesInHeader = 4;
    public static int ArbitraryMaxLinesInTableHeader = 3;
    public static int ArbitraryMaxLineSpacing = 5;
    public static double ArbitraryTextAlignmentLeniency = 2;
    public static double ArbitraryGroupAlignmentLeniency = 0.05;
    public static double ArbitraryFontSizeLeniency = 0.49;
    public static double ArbitraryTableOverlapMinimum = 0.1;
    public static int ArbitraryMinimumTableWidth = 2;
    public static int ArbitraryMinimumTableHeight = 3;
    public static int ArbitraryMinimumListItems = 2;
    public static double ArbitraryMinimumTabGroupOverlap = 0.7;
    public static int ArbitraryRepeatedContentMinimumRepeatedPages = 3;
    public static int ArbitraryRepeatedContentMaxPageSeparation = 2;
    public static double ArbitrarySignificantFontSizeFactor = 0.01;
    public static int ArbitraryMaxHeaderLevel = 6;
    public static double ArbitraryMaxSeparation = 1;

    // set these to false to test RTL or RTB text
    public static bool ReadingDirectionTopDown = true;
    public static bool ReadingDirectionLeftRight = true;
    
    /// <summary>
    /// Counts one extra code point as white space on top of char.IsWhiteSpace. The delimiter check
    /// in the middle GetListSymbol overload uses char.IsWhiteSpace instead.
    /// </summary>
    public static bool IsWhiteSpace(char c)
    {
        return char.IsWhiteSpace(c) || c == '\uFFFD';
    }

    /// <summary>
    /// For example, "  a" gives 2, and an all-white string gives its full length.
    /// </summary>
    public static int CountWhiteSpaceAtStart(string text)
    {
        int count = 0;
        for (int i = 0; i < text.Length; i++)
        {
            if (!IsWhiteSpace(text[i])) break;
            count++;
        }
        return count;
    }
    /// <summary>
    /// Never looks below index minimum, so passing the leading count keeps all-white text from
    /// being counted twice: "   " gives 0 with minimum 3 and 3 with minimum 0.
    /// </summary>
    public static int CountWhiteSpaceAtEnd(string text, int minimum)
    {
        int count = 0;
        for (int i = text.Length - 1; i >= minimum; i--)
        {
            if (!IsWhiteSpace(text[i])) break;
            count++;
        }
        return count;
    }

    public static XRect RotateRect(XRect rect, int angle)
    {
        // C# % keeps the sign, so 450 becomes 90 and -90 stays -90, hence the paired cases.
        // Non-multiples of 90 throw, and 360 reduces to 0, which returns the rect unchanged.
        int angle2 = angle%360;
        switch (angle2)
        {
            case 0:
                return rect;
            case 90:
            case -270:
                return XRect.FromSides(rect.Top, rect.Left, rect.Bottom, rect.Right);
            case 180:
            case -180:
                return XRect.FromSides(rect.Right, rect.Top, rect.Left, rect.Bottom);
            case 270:
            case -90:
                return XRect.FromSides(rect.Bottom, rect.Right, rect.Top, rect.Left);
        }
        throw new ArgumentException("Unsupported angle");
    }

    /// <summary>
    /// GetListTag maps Disc, Square and Circle to UL and the other non-None kinds to OL.
    /// </summary>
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
        UpperAlpha
    }

    /// <summary>
    /// None yields an empty string whether opening or closing.
    /// </summary>
    public static string GetListTag(ListType marker, bool open)
    {
        switch (marker)
        {
            case ListType.Disc:
                return (!open)?"</UL>" : "<UL style=\"list-style-type:disc;\">";
            case ListType.Square:
                return (!open)?"</UL>" : "<UL style=\"list-style-type:square;\">";
            case ListType.Circle:
                return (!open)?"</UL>" : "<UL style=\"list-style-type:circle;\">";
            case ListType.Decimal:
                return (!open)?"</OL>" : "<OL style=\"list-style-type:decimal;\">";
            case ListType.LowerRoman:
                return (!open)?"</OL>" : "<OL style=\"list-style-type:lower-roman;\">";
            case ListType.UpperRoman:
                return (!open)?"</OL>" : "<OL style=\"list-style-type:upper-roman;\">";
            case ListType.LowerAlpha:
                return (!open)?"</OL>" : "<OL style=\"list-style-type:lower-alpha;\">";
            case ListType.UpperAlpha:
                return (!open)?"</OL>" : "<OL style=\"list-style-type:upper-alpha;\">";
        }
        return string.Empty;
    }
    /// <summary>
    /// Returns only whether a marker was found. With trim, "  1. Item" matches; without it, it does
    /// not.
    /// </summary>
    public static bool GetListSymbol(string text, bool trim)
    {
        ListType marker = ListType.None;
        string symbol = null;
        int iStart = trim ? CountWhiteSpaceAtStart(text) : 0;
        if (iStart > 0)
        {
            text = text.Substring(iStart);
        }
        return GetListSymbol(text, ref symbol, ref marker);
    }

    /// <summary>
    /// The marker must end the text or be followed by char.IsWhiteSpace. "1. Item" sets "1." and
    /// Decimal; "1.5" returns false and leaves both refs unchanged.
    /// </summary>
    public static bool GetListSymbol(string text, ref string symbol, ref ListType marker)
    {
        bool foundList = false;
        ListType outMarker = ListType.None;
        string innerSymbol = GetListSymbol(text, ref outMarker);
        if (innerSymbol != null && innerSymbol.Length <= text.Length &&
            (innerSymbol.Length == text.Length || char.IsWhiteSpace(text[innerSymbol.Length])))
        {
            symbol = innerSymbol;
            marker = outMarker;
            foundList = true;
        }
        return foundList;
    }

    /// <summary>
    /// Checks bullets, then Roman numerals ending in a period, then one letter or digit, then two
    /// digits. marker is written only when a prefix is returned.
    /// </summary>
    public static string GetListSymbol(string text, ref ListType marker)
    {
        if (text == null || text.Length == 0) return null;
        {
            if (text[0] >= '\u2022' && text[0] <= '\u2026') // '•' to '…'
            {
                marker = ListType.Disc;
                return new string(text[0], 1);
            }
            if (text[0] >= '\u2700' && text[0] <= '\u27BF')
            {
                marker = ListType.Disc;
                return new string(text[0], 1);
            }
            // Roman prefixes are scanned within the first five characters, so the period must sit
            // at index 2 to 4. "iv. x" gives "iv", "viii. x" gives "viii", and "i. x" falls
            // through to LowerAlpha "i.".
            if (text.Length > 3)
            {
                int n = Math.Min(text.Length, 6);
                for (int i = 0; i < (n - 1); i++)
                {
                    if (text[i] != 'i' &&
                        text[i] != 'v' &&
                        text[i] != 'x')
                    {
                        if (i <= 1 || // I. is special
                            text[i] != '.') break;
                        marker = ListType.LowerRoman;
                        return text.Substring(0, i);
                    }
                }
                for (int i = 0; i < (n - 1); i++)
                {
                    if (text[i] != 'I' &&
                        text[i] != 'V' &&
                        text[i] != 'X')
                    {
                        if (i <= 1 ||
                            text[i] != '.') break;
                        marker = ListType.UpperRoman;
                        return text.Substring(0, i);
                    }
                }
            }
            // Letter and digit markers need at least three characters, so a bare "a." returns
            // null. "100. x" also returns null, since at most two digits are matched.
            if (text.Length > 2)
            {
                if (char.IsLetter(text[0]) &&
                    char.IsLower(text[0]) &&
                    (text[1] == '.' || text[1] == ')'))
                {
                    marker = ListType.LowerAlpha;
                    return text.Substring(0, 2);
                }
                if (char.IsLetter(text[0]) &&
                    char.IsUpper(text[0]) &&
                    (text[1] == '.' || text[1] == ')'))
                {
                    marker = ListType.UpperAlpha;
                    return text.Substring(0, 2);
                }
                if (char.IsNumber(text[0]) &&
                    (text[1] == '.' || text[1] == ')'))
                {
                    marker = ListType.Decimal;
                    return text.Substring(0, 2);
                }
                if (text.Length < 2) return null;
                if (char.IsNumber(text[0]) &&
                    char.IsNumber(text[1]) &&
                    (text[2] == '.' || text[2] == ')'))
                {
                    marker = ListType.Decimal;
                    return text.Substring(0, 3);
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Defaults to the name itself, no slant and weight 400. fontCache is owned by the caller and
    /// keeps every FindByName result, empty ones included, so each name is looked up once per
    /// cache. When a font is found, its first match decides family, italic and weight.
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
        if (fonts.Length > 0)
        {
            fontFamily = fonts[0].FamilyName;
            if (fonts[0].Italic) italic = true;
            weight = fonts[0].Weight;
            return;
        }
        // With no match, style comes from the suffix after the last hyphen, provided that hyphen
        // is past index 0. "Helvetica-BoldOblique" gives "Helvetica", oblique and weight 700.
        if (fontName != null)
        {
            int pos = fontName.LastIndexOf('-');
            string suffix = (pos > 0) ? fontName.Substring(pos) : String.Empty;
            String fontNameBase = (pos > 0) ? fontName.Substring(0, pos) : fontName;
            fontFamily = fontNameBase;
            // Contains is case-sensitive and later weight checks overwrite earlier ones. So
            // "-SemiBold" stays 700, "-Semibold" gives 600, and "Light" wins over both.
            if (suffix.Contains("It")) italic = true;
            if (suffix.Contains("Oblique")) oblique = true;
            if (suffix.Contains("Bold")) weight = 700;
            if (suffix.Contains("Semibold")) weight = 600;
            if (suffix.Contains("Light")) weight = 300;
        }
    }

    public static void CssMakeFontSizeStyle(StringBuilder sb, double fontSizePoints)
    {
        // For example, 10.5 gives " font-size:10.5pt;".
        sb.Append(" font-size:");
        // Uses the invariant culture, so the decimal separator is always a dot in the CSS.
        sb.Append(fontSizePoints.ToString(CultureInfo.InvariantCulture));
        sb.Append("pt;");
    }

    /// <summary>
    /// The string is read back after conversion to DeviceRGB, and its spaces become commas. Output
    /// is skipped when it equals "0,0,0" unless force is set.
    /// </summary>
    public static void CssMakeColorStyle(StringBuilder sb, string pdfColor, bool force)
    {
        XColor color = new XColor();
        color.String = pdfColor;
        color.ColorSpace = ColorOperatorType.DeviceRGB;
        if (color.String != "0,0,0" || force)
        {
            sb.Append(" color:RGB(");
            sb.Append(color.String.Replace(' ', ','));
            sb.Append(");");
        }
    }

    /// <summary>
    /// Italic wins over oblique. The trailing space is added only when a declaration was written.
    /// </summary>
    public static void CssMakeFontStyleStyle(StringBuilder sb, bool italic, bool oblique, bool force)
    {
        if (italic)
        {
            sb.Append(" font-style:italic;");
        }
        else if (oblique)
        {
            sb.Append(" font-style:oblique;");
        }
        else if (force)
        {
            sb.Append(" font-style:normal;");
        }
        if (italic | oblique | force)
        {
            sb.Append(' ');
        }
    }

    public static void CssMakeFontFamilyStyle(StringBuilder sb, string family)
    {
        if (string.IsNullOrWhiteSpace(family)) return;
        sb.Append(" font-family:\"");
        sb.Append(CssEscapeString(family));
        sb.Append("\";");
    }

    /// <summary>
    /// Quotes, backslash, angle brackets, ampersand and control characters become a CSS hex escape
    /// closed by a space; for example, '"' becomes "\22 ". None of them then appears literally in
    /// the quoted value or the HTML around it.
    /// </summary>
    private static string CssEscapeString(string s)
    {
        StringBuilder r = new StringBuilder(s.Length);
        foreach (char c in s)
        {
            if (c == '"' || c == '\'' || c == '\\' || c == '<' || c == '>' || c == '&' || c < ' ')
                r.Append('\\').Append(((int)c).ToString("x", CultureInfo.InvariantCulture)).Append(' ');
            else
                r.Append(c);
        }
        return r.ToString();
    }

    public static void CssMakeFontWeightStyle(StringBuilder sb, int weight, bool force)
    {
        if (weight != 400 || force)
        {
            sb.Append(" font-weight:");
            sb.Append(weight);
            sb.Append(";");
        }
    }

    internal enum TextAlign
    {
        None,
        Left,
        Right,
        Center,
        Justify,
    }

    /// <summary>
    /// None never writes, even with force. Left writes only with force, and Center gives "
    /// text-align:center;".
    /// </summary>
    public static void CssMakeTextAlignStyle(StringBuilder sb, TextAlign align, bool force)
    {
        if (align != TextAlign.None && (align != TextAlign.Left || force))
        {
            sb.Append(" text-align:");
            sb.Append(align.ToString().ToLower());
            sb.Append(";");
        }
    }

    /// <summary>
    /// top is pageHeight - rect.Top, turning PDF's bottom-up y into CSS top-down; for example, 792
    /// - 700 gives 92px. Values are truncated to int, and rotations other than 90, 180 or 270 leave
    /// transform empty.
    /// </summary>
    public static void CssMakeTextBoxStyle1(StringBuilder sb, XRect rect, double pageHeight, int rotation)
    {
        string rotateString = String.Empty;
        switch (rotation)
        {
            case 90:
                rotateString = " rotate(90deg)";
                break;
            case 180:
                rotateString = " rotate(180deg)";
                break;
            case 270:
                rotateString = " rotate(270deg)";
                break;
        }
        sb.Append(string.Format(" position:absolute; left:{0}px; top:{1}px; transform:{2};",
            (int)rect.Left, (int)(pageHeight - rect.Top), rotateString));
    }

    /// <summary>
    /// Same as CssMakeTextBoxStyle1, plus the rect's truncated width and height.
    /// </summary>
    public static void CssMakeTextBoxStyle2(StringBuilder sb, XRect rect, double pageHeight, int rotation)
    {
        string rotateString = String.Empty;
        switch (rotation)
        {
            case 90:
                rotateString = " rotate(90deg)";
                break;
            case 180:
                rotateString = " rotate(180deg)";
                break;
            case 270:
                rotateString = " rotate(270deg)";
                break;
        }

        sb.Append(string.Format(@" position:absolute; left:{0}px; top:{1}px; width:{2}px; height:{3}px; transform:{4};",
            (int)rect.Left, (int)(pageHeight - rect.Top), (int)rect.Width, (int)rect.Height, rotateString));
    }

    /// <summary>
    /// Recurses into kids first, so children's divs come before their parent's. Also collects the
    /// ParaIDs of kids that have a Para for the title, and cycles the colour with depth.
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
                {
                    paraIDs.Add(kid.Para.ParaID);
                }
            }
        }
        string[] rgColors = "red,cyan,blue,darkblue,yellow,magenta,green,lightgreen,pink,orange,brown,pink,purple,violet,gray,lightgray,darkgray,white,black".Split(',');
        string color = rgColors[depth % rgColors.Length];
        string title = (block.Para == null ? "t:" + block.IsColumn + "," : "p:") + block.BlockID + ",h:" + string.Join(",", paraIDs) + ",l:" + block.TopLevel;
        string style = string.Format("{0}; border: 1px solid; padding: 2px; margin: 2px; background-color: {1}; border-radius: 4px; color: white;", color, title);
        // Inflating by maxDepth - depth + 1 gives shallower blocks a larger amount; for example,
        // with maxDepth 3 the root uses 4 and depth 3 uses 1.
        RectV r = new RectV(block.Rect.Left, pageHeight - block.Rect.Top, block.Rect.Width, block.Rect.Height);
        r.Inflate(maxDepth - depth + 1, maxDepth - depth + 1);
        sb.AppendLine(string.Format(" <div style=\"position:absolute; left:{0}px; top:{1}px; width:{2}px; height:{3}px; border: 1px solid; color: {4}; border-width: {5}px\" title=\"{6}\"></div>", r.X, r.Y, r.Width, r.Height, color, 1, title));

    }

    /// <summary>
    /// True only when the object soup entry at id is a FormXObject.
    /// </summary>
    public static bool IsFormXObject(Doc doc, int id)
    {
        object so = doc.ObjectSoup[id];
        return so is FormXObject;
    }

}
}
