/*
 * Wraps a PDF font whose font program is a CFF stream under FontFile3, so that the program can be
 * cut down to the glyphs a piece of text uses. FromFont inspects the font dictionaries and returns
 * null for any layout it does not handle. Load decompresses the stream and builds a CFFSubsetter
 * over the raw bytes. Subset gathers glyph indices for Type0/CIDFontType0 fonts and glyph names
 * for other fonts, then asks the subsetter for a new program. The new program replaces the old
 * only when its recompressed stream is shorter, and that replacement puts cloned stream,
 * descriptor and descendant objects in place. FontFileData and Length hold the current program
 * bytes and compressed size, which every later Subset call measures against.
 */
using System;
using System.Collections.Generic;
using System.IO;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf14.Internal;
#nullable enable

namespace WebAlvetor.ABCpdf11.Objects
{
    internal sealed class CFFFontObject
    {
        public FontObject Font;
        public FontObject DescendentFont;
        public IndirectObject FontDescriptor;
        public StreamObject FontFile;
        public bool IsIdentity;
        /// <summary>
        /// Decompressed bytes of the current font program; Subset compares the subsetter's output
        /// with these to see whether anything was removed.
        /// </summary>
        public byte[] FontFileData;
        /// <summary>
        /// Flate-compressed length of the current FontFile stream, the size a new subset must beat
        /// to be kept.
        /// </summary>
        public int Length;
        public CFFSubsetter? Subsetter;

        /// <summary>
        /// Private, so instances come only from FromFont, which fills every field except those Load
        /// sets.
        /// </summary>
        CFFFontObject()
        {
        }

        public static CFFFontObject? FromFont(FontObject? font)
        {
            if (font == null)
            {
                return null;
            }

            string subType = Atom.GetName(font.Resolve(Atom.GetItem(font.Atom, "Subtype")));
            // Type0 and CIDFontType0 fonts are addressed by glyph index, so Subset collects
            // indices rather than glyph names for them.
            bool isIdentity = subType == "Type0" || subType == "CIDFontType0";
            // The Symbolic flag only rejects non-identity fonts; identity fonts pass regardless of
            // it.
            if (!isIdentity && (font.Flags & FontObject.FontFlags.Symbolic) == FontObject.FontFlags.Symbolic)
            {
                // not handling these
                return null;
            }

            FontObject? cidFontType0 = null;
            // A composite font keeps its descriptor on the first DescendantFonts entry, while a
            // simple font is its own descendant, which Subset later detects by comparing IDs.
            if (font.IsComposite)
            {
                // Type0 font loading a CIDFontType0
                Atom CIDFont = font.Resolve(Atom.GetItem(font.Atom, "DescendantFonts"));
                cidFontType0 = font.ResolveObj(Atom.GetItem(CIDFont, 0)) as FontObject;
                if (cidFontType0 == null)
                {
                    return null;
                }
            }
            else
            {
                // Type1 font loading a Type0 font program directly
                string type0Text = Atom.GetName(font.Resolve(Atom.GetItem(font.Atom, "FontFileSubtype")));
                if (type0Text != "Type0C" && type0Text != "OpenType")
                {
                    // not a CFF font
                    return null;
                }
                cidFontType0 = font;
            }

            IndirectObject? fd0 = font.ResolveObj(Atom.GetItem(cidFontType0.Atom, "FontDescriptor"));
            if (fd0 == null)
            {
                return null;
            }
            StreamObject? FontFile = font.ResolveObj(Atom.GetItem(fd0.Atom, "FontFile3")) as StreamObject;
            if (FontFile == null)
            {
                return null;
            }

            string fileSubtype = Atom.GetName(font.Resolve(Atom.GetItem(FontFile.Atom, "FontFileSubtype")));
            // Only CID-keyed CFF programs are accepted, so even a simple font needs a FontFile3
            // stream marked CIDFontType0C or CIDFontType0.
            if (fileSubtype != "CIDFontType0C" && fileSubtype != "CIDFontType0")
            {
                return null;
            }

            return new CFFFontObject()
            {
                Font = font,
                DescendentFont = cidFontType0,
                FontDescriptor = fd0,
                FontFile = FontFile,
                IsIdentity = isIdentity
            };
        }

        /// <summary>
        /// Decompresses the stream in place, copies its bytes, then Flate-compresses it again so
        /// Length is a Flate size, the same encoding a new subset is measured in; throws when a
        /// filter cannot be undone.
        /// </summary>
        public void Load()
        {
            if (!FontFile.Decompress())
            {
                throw new Exception("Unsupported filters in CFF font file.");
            }
            FontFileData = FontFile.GetData();
            FontFile.CompressFlate();
            Length = FontFile.Length;
            Subsetter = new CFFSubsetter(new MemoryStream(FontFileData));
        }

        /// <summary>
        /// Returns true only when the font program was replaced by a smaller one, loading the
        /// program on first use. For identity fonts with Unicode text, each code whose
        /// EncodingToChar character occurs in txt is kept, plus every code in EncodingToString.
        /// </summary>
        public bool Subset(string txt, TextType type)
        {
            if (Subsetter == null)
            {
                Load();
            }

            byte[] result;
            // CID fonts are keyed by glyph index
            HashSet<string>? glyphNames = null;
            HashSet<uint>? glyphIndices = null;
            if (IsIdentity)
            {
                if (type == TextType.Unicode)
                {
                    glyphIndices = new HashSet<uint>();
                    HashSet<char> set = new HashSet<char>(txt);
                    foreach (var item in Font.EncodingToChar)
                    {
                        if (set.Contains(item.Value))
                        {
                            glyphIndices!.Add(item.Key);
                        }
                    }
                    foreach (var item in Font.EncodingToString)
                    {
                        glyphIndices!.Add(item.Key);
                    }
                }
                else
                {
                    glyphIndices = new HashSet<uint>();
                    foreach (char item in txt)
                    {
                        glyphIndices.Add(item);
                    }
                }
            }
            else
            {
                if (type == TextType.Unicode)
                {
                    glyphNames = Subsetter!.UnicodeToGlyphNames(txt);
                }
                else
                {
                    // Glyph names and encoding differences come from document info as
                    // comma-separated lists indexed by character code.
                    string[] glyphNamesFont = Font.Doc.GetInfo(Font.ID, "CFFFontResources@GlyphNames").Split(',');
                    string[]? glyphNamesEncodings = Font.Doc.GetInfo(Font.ID, "CFFFontResources@Encoding").Split(',');
                    // With fewer than 256 font names the subsetter maps codes itself; otherwise a
                    // code first looks in the encoding list, then falls back to the font's own
                    // name at that index, and codes found in neither are dropped.
                    if (glyphNamesFont == null || glyphNamesFont.Length < 256)
                    {
                        // nonsymbolic fonts use StandardEncoding by default
                        glyphNames = Subsetter.EncodingToGlyphNames(txt, glyphNamesEncodings);
                    }
                    else
                    {
                        glyphNames = new HashSet<string>();
                        for (int i = 0; i < txt.Length; i++)
                        {
                            char c = txt[i];
                            string? enc = glyphNamesEncodings != null && c < glyphNamesEncodings.Length ? glyphNamesEncodings[c] : null;
                            if (!string.IsNullOrEmpty(enc))
                            {
                                glyphNames.Add(enc);
                                continue;
                            }
                            if (c < glyphNamesFont.Length)
                            {
                                glyphNames.Add(glyphNamesFont[c]);
                                continue;
                            }
                        }
                    }
                }
            }
            {
                result = Subsetter.Subset(glyphNames, glyphIndices);
                // Identical output means nothing could be removed, so no objects are cloned or
                // changed.
                bool change = !ArraysEqual(result, FontFileData);
                if (change)
                {
                    StreamObject previousFile = FontFile;
                    // The new program goes into a clone added to the soup, and the clone is kept
                    // only if its compressed length is below Length; otherwise FontFile points
                    // back at the previous stream.
                    FontFile = (StreamObject)FontFile.Clone();
                    Font.Soup.Add(FontFile);
                    // Clear out all the previous property
                    FontFile.ClearData();
                    FontFile.SetData(result);
                    FontFile.CompressFlate();
                    change = FontFile.Length < Length;
                    FontFile = change ? FontFile : previousFile;
                    if (change)
                    {
                        // Clone the font objects that are dependent on the font program file
                        bool descendent = Font.ID != DescendentFont.ID;
                        if (descendent)
                        {
                            DescendentFont = (FontObject)DescendentFont.Clone();
                            Font.Soup.Add(DescendentFont);
                            Font.Descendent = DescendentFont.ID;
                        }
                        FontDescriptor = FontDescriptor.Clone();
                        Font.Soup.Add(FontDescriptor);
                        // CIDSet lists the CIDs present in the program, which no longer matches
                        // after subsetting, so the cloned descriptor drops it.
                        Atom.RemoveItem(FontDescriptor.Atom, "CIDSet");
                        if (descendent)
                        {
                            DescendentFont.FontDescriptor = FontDescriptor.ID;
                        }
                        else
                        {
                            Font.FontDescriptor = FontDescriptor.ID;
                        }
                        Atom.SetItem(FontDescriptor.Atom, "FontFile3", new RefAtom(FontFile));
                    }
                }
                // When no smaller program was accepted FontFileData stays as it was, and Length is
                // refreshed from whichever stream is current, so the next call compares against
                // the last accepted program.
                FontFileData = change ? result : FontFileData;
                Length = FontFile.Length;
                return change;
            }
        }

        /// <summary>
        /// Byte-by-byte comparison: arrays of different lengths are unequal at once, and two empty
        /// arrays are equal.
        /// </summary>
        public static bool ArraysEqual(byte[] data1, byte[] data2)
        {
            if (data1.Length != data2.Length)
            {
                return false;
            }
            for (int i = 0; i < data1.Length; i++)
            {
                if (data1[i] != data2[i])
                    return false;
            }
            return true;
        }

        public enum TextType
        {
            Unicode,
            Encodings,
        }
    }
}
