/*
 * Wraps a PDF font whose embedded program is a compact font format stream and rewrites that
 * program to hold only the glyphs a given text needs. FromFont checks the font's structure and
 * finds the descendant font, font descriptor and font file stream. Load unpacks the stream's bytes
 * and sets the compressed length that later subsets must beat. Subset turns the text into glyph
 * IDs or glyph names, builds the smaller program and, when it compresses smaller, points the font
 * at cloned descriptor and stream objects. Subset calls Load itself if it has not run yet.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Sg = WebAlvetor.ABCpdf10.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf10.Atoms;

namespace WebAlvetor.ABCpdf10.Objects {
    sealed internal class CFFFontObject {
        public enum TextType {
            Unicode,
            Encodings
        }

        /// <summary>
        /// Font is the font passed in, DescendentFont is its first descendant for composite fonts
        /// or the font itself otherwise, and IsIdentity is true only for /Type0 and /Type2
        /// subtypes.
        /// </summary>
        public FontObject Font;
        public FontObject DescendentFont;
        public IndirectObject FontDescriptor;
        public StreamObject FontFile;
        public bool IsIdentity;
        /// <summary>
        /// FontFileData holds the uncompressed program currently in use, and Length holds the
        /// Flate-compressed size a new subset must undercut.
        /// </summary>
        public byte[] FontFileData;
        public int Length;
        public CFFSubsetter Subsetter;

        /// <summary>
        /// Instances come only from FromFont, so every field set there is filled in once validation
        /// passes.
        /// </summary>
        private CFFFontObject() { }

        /// <summary>
        /// Returns null instead of throwing for any font it cannot subset: a symbolic font without
        /// an identity subtype, a composite font with no descendant, a simple font that is not
        /// Type1 or MMType1, no descriptor, no /FontFile3 stream, or a stream subtype other than
        /// /CIDFontType0C or /Type1C.
        /// </summary>
        public static CFFFontObject FromFont(FontObject font) {
            if (font == null) {
                return null;
            }
            String fsn = Atom.GetName(font.Resolve(Atom.GetItem(font.Atom, "/Subtype")));
            bool id = fsn != null && (fsn == "/Type0" || fsn == "/Type2");
            if (!id && (font.Flags & FontObject.FontFlags.Symbolic) == FontObject.FontFlags.Symbolic) {
                return null;
            }
            
            FontObject dfo = null;
            if (font.IsComposite) {
                Atom da = font.Resolve(Atom.GetItem(font.Atom, "/DescendantFonts"));
                dfo = font.ResolveObj(Atom.GetItem(da, 0)) as FontObject;
                if (dfo == null) {
                    return null;
                }
            } else {
                String ss = Atom.GetName(font.Resolve(Atom.GetItem(font.Atom, "/Subtype")));
                if (ss != "/Type1" && ss != "/MMType1") {
                    return null;
                }
                dfo = font;
            }

            // The descriptor is read from the descendant because a composite font keeps it there;
            // for a simple font the descendant is the font itself.
            IndirectObject fd = font.ResolveObj(Atom.GetItem(dfo.Atom, "/FontDescriptor"));            
            if (fd == null) {
                return null;
            }
            StreamObject ffs = font.ResolveObj(Atom.GetItem(fd.Atom, "/FontFile3")) as StreamObject;
            if (ffs == null) {
                return null;
            }
            String fstyn = Atom.GetName(font.Resolve(Atom.GetItem(ffs.Atom, "/Subtype")));
            if (fstyn != "/CIDFontType0C" && fstyn != "/Type1C") {
                return null;
            }
                       
            return new CFFFontObject() { Font = font,
                                         DescendentFont = dfo,
                                         FontDescriptor = fd,
                                         FontFile = ffs,
                                         IsIdentity = id };

        }

        /// <summary>
        /// The stream is recompressed with Flate right after the raw bytes are copied, so Length is
        /// the compressed size of the whole program, the baseline Subset compares against.
        /// </summary>
        public void Load() {
            if (!FontFile.Decompress()) {
                throw new Exception("Failed to decompress font data.");
            }
            FontFileData = FontFile.GetData();
            FontFile.CompressFlate();
            Length = FontFile.Length;
            Subsetter = new CFFSubsetter(new MemoryStream(FontFileData));
        }

        public bool Subset(string txt, TextType type) {
            if (Subsetter == null) {
                Load();
            }
            HashSet<String> names = null;
            HashSet<UInt32> ids = null;            
            // Identity fonts are subset by glyph ID, other fonts by glyph name; only one of the
            // two sets is filled before the subsetter runs.
            if (IsIdentity) {
                if (type == TextType.Unicode) {
                    ids = new HashSet<UInt32>();
                    HashSet<char> chars = new HashSet<char>(txt);
                    // Keeps each encoding code whose mapped character occurs in the text; codes
                    // that map to multi-character strings are all kept, whatever the text.
                    foreach (KeyValuePair<char, char> pair in Font.EncodingToChar) {
                        if (chars.Contains(pair.Value)) {
                            ids.Add(pair.Key);
                        }
                    }
                    foreach (KeyValuePair<char, String> pair in Font.EncodingToString) {
                        ids.Add(pair.Key);
                    }
                }
                else {
                    ids = new HashSet<UInt32>();
                    // Here each character is taken as a raw code, so "AB" yields glyph IDs 65 and
                    // 66.
                    foreach (char c in txt) {
                        ids.Add(c);
                    }
                }
            }
            else {
                if (type == TextType.Unicode) {
                    names = Subsetter.UnicodeToGlyphNames(txt);
                }
                else {
                    String[] fe = Font.Doc.GetInfo(Font.ID, "FontEncoding").Split(',');
                    String[] ce = Font.Doc.GetInfo(Font.ID, "FontCharEncoding").Split(',');
                    // With fewer than 256 encoding entries the subsetter resolves names itself;
                    // otherwise each code uses its char-encoding name when that is not empty and
                    // the font-encoding name if not, e.g. code 65 with an empty char-encoding
                    // entry takes the font-encoding entry at index 65.
                    if (fe == null || fe.Length < 256) {
                        names = Subsetter.EncodingToGlyphNames(txt, ce);
                    } else {
                        names = new HashSet<String>();
                        for (int i = 0; i < txt.Length; i++) {
                            char c = txt[i];
                            String en = ce != null && c < ce.Length ? ce[c] : null;
                            if (!String.IsNullOrEmpty(en)) {
                                names.Add(en);
                            }
                            else if (c < fe.Length) {
                                names.Add(fe[c]);
                            }
                        }
                    }
                }
            }
            byte[] newdata = Subsetter.Subset(names, ids);
            // An output identical to the current program counts as no change and nothing in the
            // document is touched.
            bool chgd = !ArraysEqual(newdata, FontFileData);
            if (chgd) {
                FontFile = FontFile.Clone() as StreamObject;
                Font.Soup.Add(FontFile);
                FontFile.ClearData();
                FontFile.SetData(newdata);
                FontFile.CompressFlate();
                // The new program is kept only if its compressed size is below the old one.
                chgd = FontFile.Length < Length;
                if (chgd) {
                    // Only a composite font has a separate descendant to clone and re-link; for a
                    // simple font the descriptor is linked straight from the font.
                    bool cdfd = Font.ID != DescendentFont.ID;
                    if (cdfd) {
                        DescendentFont = DescendentFont.Clone() as FontObject;
                        Font.Soup.Add(DescendentFont);
                        Font.Descendent = DescendentFont.ID;
                    }
                    // The descriptor is cloned and linked in place of the old one, so the original
                    // objects stay unchanged; /FontFile is removed and /FontFile3 is pointed at
                    // the new stream.
                    FontDescriptor = FontDescriptor.Clone();
                    Font.Soup.Add(FontDescriptor);
                    Atom.RemoveItem(FontDescriptor.Atom, "/FontFile");
                    if (cdfd) {
                        DescendentFont.FontDescriptor = FontDescriptor.ID;
                    } else {
                        Font.FontDescriptor = FontDescriptor.ID;
                    }
                    Atom.SetItem(FontDescriptor.Atom, "/FontFile3", new RefAtom(FontFile));
                }                
            }
            FontFileData = chgd ? newdata : FontFileData;
            Length = FontFile.Length;
            return chgd;
        }

        /// <summary>
        /// Compares lengths first, then byte by byte, stopping at the first difference.
        /// </summary>
        public static bool ArraysEqual(byte[] data1, byte[] data2) {
            if (data1.Length != data2.Length) {
                return false;
            }
            for (int i = 0; i < data1.Length; i++) {
                if (data1[i] != data2[i]) {
                    return false;
                }
            }
            return true;
        }
    }


}
