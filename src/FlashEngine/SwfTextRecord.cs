/*
 * Stores one run of glyphs with its flags, font, color, position and font height, and rebuilds the
 * run's characters from the glyph indices through the font's code table.
 */
namespace WebAlvetor.FlashEngine;



sealed class SwfTextRecord
{
    public SwfTextRecordFlags RecordFlags;
    public SwfDefineFontBaseTag Font;
    public Argb Color;
    public PointI Point;
    public ushort FontHeight;
    public Glyph[] Glyphs;

    public SwfTextRecord()
    {
    }

    public string Text
    {
        get
        {
            // The code table comes from FontInfo of a SwfDefineFontTag or straight from a
            // SwfDefineFont2BaseTag; any other font, a missing FontInfo or a null table makes Text
            // null.
            char[] codeTable;
            if (Font is SwfDefineFontTag fontTag)
            {
                if (fontTag.FontInfo == null)
                    return null;
                codeTable = fontTag.FontInfo.CodeTable;
            }
            else
            {
                if (Font is not SwfDefineFont2BaseTag font2BaseTag)
                    return null;
                codeTable = font2BaseTag.CodeTable;
            }
            if (codeTable == null)
                return null;
            var builder = new System.Text.StringBuilder(Glyphs.Length);
            for (int i = 0; i < Glyphs.Length; ++i)
            {
                uint glyphIndex = Glyphs[i].Index;
                // Indices past the end of the table are dropped rather than throwing: with a
                // 3-entry table, indices 0, 5 and 2 yield two characters.
                if (glyphIndex < (ulong)codeTable.Length)
                    builder.Append(codeTable[glyphIndex]);
            }
            return builder.ToString();
        }
    }

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	public struct Glyph
    {
        /// <summary> Index of this character's glyph in the font. </summary>
        public uint Index;
        public int Advance;
    }
}
