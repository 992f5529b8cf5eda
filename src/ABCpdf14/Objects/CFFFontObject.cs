/*
 * Finds the embedded font program behind a PDF font, a FontFile3 stream of subtype Type1C or
 * CIDFontType0C, and rewrites it as a subset. FromFont follows the chain from font to descendant
 * (or the font itself), then to FontDescriptor and then to FontFile3, returning null at any
 * missing or mismatched link. Load decompresses the stream, keeps its raw bytes, recompresses it
 * and passes the bytes to a CFFSubsetter. Subset calls Load when needed, chooses glyphs by code or
 * by name, and keeps the result only when it compresses smaller. When it does, cloned stream,
 * descriptor and descendant objects are put in place in the soup. FontFileData and Length carry
 * the current bytes and compressed size from one call to the next.
 */
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using WebAlvetor.ABCpdf14.Subset;
using WebAlvetor.ABCpdf14;
using System.Linq;
namespace WebAlvetor.ABCpdf14.Objects
{
	internal sealed class CFFFontObject
	{
		public enum TextType
		{
			Unicode,
			Encodings,
		}

		public FontObject Font;
		public FontObject DescendentFont;
		public IndirectObject FontDescriptor;
		public StreamObject FontFile;
		public bool IsIdentity;
		public byte[] FontFileData;
		public int Length;
		public CFFSubsetter Subsetter;

		CFFFontObject ()
		{
		}

		public static CFFFontObject FromFont (FontObject font)
		{
			if (font == null) {
				return null;
			}
			string nm_SimpleFont = Atom.GetName (font.Resolve (Atom.GetItem (font.Atom, FontNames._Subtype)));
			IndirectObject descriptor;
			StreamObject fontFile;
			// nonSymbolic depends only on the Type1 or MMType1 subtype and becomes IsIdentity. For
			// any other subtype, a set Symbolic flag rejects the font.
			bool nonSymbolic = nm_SimpleFont != null && (nm_SimpleFont == FontNames.Type1 || nm_SimpleFont == FontNames.MMType1);
			if (!nonSymbolic && (font.Flags & FontObject.FontFlags.Symbolic) == FontObject.FontFlags.Symbolic) {
				return null;
			}
			FontObject descendentFont = null;
			// A composite font uses the first DescendantFonts entry. A simple font acts as its own
			// descendant, but only when its Type is Font or Widths.
			if (font.IsComposite) {
				var ar_DescendentFonts = font.Resolve (Atom.GetItem (font.Atom, FontNames._DescendantFonts));
				descendentFont = font.ResolveObj (Atom.GetItem (ar_DescendentFonts, 0)) as FontObject;
				if (descendentFont == null) {
					return null;
				}
			} else {
				string fontType = Atom.GetName (font.Resolve (Atom.GetItem (font.Atom, FontNames._Type)));
				if (fontType != FontNames.Font && fontType != FontNames.Widths) {
					return null;
				}
				descendentFont = font;
			}


			// The descriptor is read from the descendant, not from the top-level font.
			descriptor = font.ResolveObj (Atom.GetItem (descendentFont.Atom, FontNames._FontDescriptor));
			if (descriptor == null) {
				return null;
			}
			fontFile = font.ResolveObj (Atom.GetItem (descriptor.Atom, FontNames._FontFile3)) as StreamObject;
			if (fontFile == null) {
				return null;
			}
			string fileType = Atom.GetName (font.Resolve (Atom.GetItem (fontFile.Atom, FontNames._Subtype)));
			if (fileType != FontNames.Type1C && fileType != FontNames.CIDFontType0C) {
				return null;
			}

			return new CFFFontObject {
				Font = font,
				DescendentFont = descendentFont,
				FontDescriptor = descriptor,
				FontFile = fontFile,
				IsIdentity = nonSymbolic
			};
		}

		public void Load ()
		{
			// After the bytes are read, the stream is recompressed with Flate, so Length is the
			// compressed size that a subset must beat.
			if (!FontFile.Decompress ()) {
				throw new Exception (um.sig (4820176035U));
			}
			FontFileData = FontFile.GetData ();
			FontFile.CompressFlate ();
			Length = FontFile.Length;
			Subsetter = new CFFSubsetter (new MemoryStream (FontFileData));
		}

		public bool Subset (string txt, TextType type)
		{
			if (Subsetter == null) {
				Load ();
			}
			HashSet<string> names = null;
			HashSet<uint> codes = null;
			bool changed;



			// Identity fonts select glyphs by code. For Unicode text, a code is kept when its
			// EncodingToChar value appears in txt, and every EncodingToString key is always added.
			// For example, "A" with {65→'A', 66→'B'} keeps 65. For Encodings text, each char is
			// used as a code.
			if (IsIdentity) {
				if (type == TextType.Unicode) {
					codes = new HashSet<uint> ();
					HashSet<char> wanted = new HashSet<char> (txt);
					foreach (KeyValuePair<char, char> keyValuePair in Font.EncodingToChar) {
						if (wanted.Contains (keyValuePair.Value)) {
							codes.Add (keyValuePair.Key);
						}
					}
					foreach (KeyValuePair<char, string> keyValuePair in Font.EncodingToString) {
						codes.Add (keyValuePair.Key);
					}
				} else {
					codes = new HashSet<uint> ();
					string chars = txt;
					for (int i = 0; i < chars.Length; i++) {
						char ch = chars[i];
						codes.Add (ch);
					}
				}
			} else if (type == TextType.Unicode) {
				names = Subsetter.UnicodeToGlyphNames (txt);
			} else {
				// Two per-font info strings from the Doc are split on commas: one gives a glyph
				// name for each code, the other gives Differences names.
				string[] glyphNames = Font.Doc.GetInfo (Font.ID, um.sig (4820175549U)).Split (new char[] {
					','
				});
				string[] differences = Font.Doc.GetInfo (Font.ID, um.sig (4820175514U)).Split (new char[] {
					','
				});
				// With fewer than 256 glyph names, the subsetter resolves names from differences.
				// Otherwise a non-empty Differences entry wins over glyphNames[code], and codes
				// beyond both arrays are skipped.
				if (glyphNames == null || glyphNames.Length < 256) {
					names = Subsetter.EncodingToGlyphNames (txt, differences);
				} else {
					names = new HashSet<string> ();
					for (int j = 0; j < txt.Length; j++) {
						char code = txt[j];
						string name = (differences != null && code < differences.Length) ? differences[code] : null;
						if (!string.IsNullOrEmpty (name)) {
							names.Add (name);
						} else if (code < glyphNames.Length) {
							names.Add (glyphNames[code]);
						}
					}
				}
			}
			byte[] subsetData = Subsetter.Subset (names, codes);
			// If the output is byte-equal to the current data, no objects are created or replaced.
			changed = !CFFFontObject.ArraysEqual (subsetData, FontFileData);
			if (changed) {
				StreamObject previousFile = FontFile;
				// The subset is written into a clone added to the soup, so that previousFile can
				// be restored if the subset is rejected.
				FontFile = (FontFile.Clone () as StreamObject);
				Font.Soup.Add (FontFile);
				FontFile.ClearData ();
				FontFile.SetData (subsetData);
				FontFile.CompressFlate ();
				// A subset that differs but does not compress smaller is discarded as unchanged:
				// its stream leaves the soup and FontFile goes back to the original stream.
				changed = (FontFile.Length < Length);
				if (!changed) {
					Font.Soup.Remove (FontFile);
					FontFile = previousFile;
				}
				if (changed) {
					// Different IDs mean a separate descendant, which is cloned and re-linked from
					// Font so the new descriptor is not reached through shared objects.
					bool separateDescendent = Font.ID != DescendentFont.ID;
					if (separateDescendent) {
						DescendentFont = (DescendentFont.Clone () as FontObject);
						Font.Soup.Add (DescendentFont);
						Font.Descendent = DescendentFont.ID;
					}
					FontDescriptor = FontDescriptor.Clone ();
					Font.Soup.Add (FontDescriptor);
					// Any FontFile entry is dropped, so the cloned descriptor points only at the
					// subset through FontFile3.
					Atom.RemoveItem (FontDescriptor.Atom, FontNames._FontFile);
					if (separateDescendent) {
						DescendentFont.FontDescriptor = FontDescriptor.ID;
					} else {
						Font.FontDescriptor = FontDescriptor.ID;
					}
					Atom.SetItem (FontDescriptor.Atom, FontNames._FontFile3, new RefAtom (FontFile));
				}
			}
			// Later Subset calls compare against the last accepted bytes and compressed length.
			FontFileData = (changed ? subsetData : FontFileData);
			Length = FontFile.Length;
			return changed;
		}

		/// <summary>
		/// A length mismatch returns false before any bytes are compared.
		/// </summary>
		public static bool ArraysEqual (byte[] data1,byte[] data2)
		{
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
