/*
 * Turns each page of a document into a glyph and writes those glyphs into another document as a
 * font whose glyphs draw the pages. The constructor walks the pages in order and gives them
 * consecutive characters starting at first. It also grows BBox to the union of all media boxes and
 * reads optional Unicode values from bookmarks. Embed needs at least one glyph and a BBox with
 * area. It copies each glyph's form XObject into the target soup, builds the widths, glyph-map
 * array, per-glyph drawing streams and a code-to-Unicode text stream, and returns the new font
 * object's ID.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Linq;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Operations {
	internal class CustomFont {				
		private List<Glyph> glyphs = new List<Glyph>();
		private XRect boundingBox = new XRect();
		public CustomFont() {
		}
		public CustomFont(Doc icons, char first) {					
			if (icons.PageCount == 0) {
				throw new Exception(am.bkh(-420838865));
			}

			// get mapping between pages and codes
			var codeTable = new Dictionary<int, int>();
			if (icons.Bookmark != null) {
				foreach (Bookmark bookmark in icons.Bookmark) {
					if (bookmark.Title.StartsWith(am.bkh(-420838903))) {
						int hex = 0;
						// The title after its first two characters is parsed as hex and keyed by
						// the bookmark's page ID. A later bookmark for the same page overwrites an
						// earlier one, and titles that fail to parse are ignored.
						if (int.TryParse(bookmark.Title.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out hex)) {
							codeTable[bookmark.PageID] = hex;
						}
					}
				}
			}

			for (int i = 0; i < icons.PageCount; i++) {
				icons.PageNumber = i + 1;
				BBox.Union(icons.MediaBox);
				var page = (Page)icons.ObjectSoup[icons.Page];
				var image = page.MakeFormXObject();
				int code = 0;
				// Pages with no bookmark code keep 0, which Glyph treats as no Unicode value, so
				// the glyph's name and Unicode entry fall back to its character.
				codeTable.TryGetValue(page.ID, out code);
				// first++ hands out consecutive characters: first 'A' with three pages gives A, B
				// and C.
				Glyphs.Add(new Glyph(first++, code, icons.MediaBox, image));
			}
		}
		public List<Glyph> Glyphs { get { return glyphs; } set { glyphs = value; } }
		public XRect BBox { get { return boundingBox; } set { boundingBox = value; } }
		public int Embed(Doc doc, bool color, double spacing) {			
			if (Glyphs.Count == 0) {
				throw new Exception(am.bkh(-420838906));
			}
			if (!BBox.HasArea) {
				throw new Exception(am.bkh(-420838801));
			}			
			var cmap = new StringBuilder();
			IndirectObject type3 = null;

			// first and last span the lowest and highest glyph characters. If two glyphs share a
			// character, the later one wins in glyphMap.
			int first = int.MaxValue;
			int last = int.MinValue;
			var glyphMap = new Dictionary<char, Glyph>();
			foreach(Glyph glyph in Glyphs) {
				first = Math.Min(first, (int)glyph.Char);
				last = Math.Max(last, (int)glyph.Char);
				glyphMap[glyph.Char] = glyph;
			}
			
			// migrate all of the images into the working doc
			var otherSubsets = new Dictionary<ObjectSoup, ObjectSoupSubset>();
			// Glyph images held in another soup are gathered into one subset per source soup, so
			// each soup is copied once and its remapped IDs can be looked up later.
			foreach (var glyph in Glyphs) {
				if (glyph.Image.Soup != doc.ObjectSoup) {
					ObjectSoupSubset subset = null;
					otherSubsets.TryGetValue(glyph.Image.Soup, out subset);
					if (subset == null) {
						subset = new ObjectSoupSubset(glyph.Image.Soup);
						otherSubsets[glyph.Image.Soup] = subset;
					}
					subset.AddFamily(glyph.Image);
				}
			}

			// copy them
			foreach (var subset in otherSubsets.Values) {
				subset.CopyTo(doc.ObjectSoup);
			}

			// spacing structure
			StringBuilder spacings = new StringBuilder();
			for (int i = first; i <= last; i++) {
				Glyph mapped = null;
				glyphMap.TryGetValue((char)i, out mapped);
				// Every character in first..last gets a width, including gaps, which use
				// BBox.Right. For example, Right 500 with spacing 0.1 gives 550.
				double s = (mapped == null ? this.BBox.Right : mapped.BBox.Right) * (1 + spacing);
				if (spacings.Length > 0) {
					spacings.Append(' ');
				}
				spacings.Append(NumAtom.Encode(s));
			}			
			
			// glyph map array
			ArrayAtom glyphMapArray = new ArrayAtom();
			// Sorts the shared Glyphs list in place by character, so the glyph-map array, the
			// drawing streams and the Unicode entries all follow character order.
			Glyphs.Sort((x, y) => { return x.Char - y.Char; });

			var encoding = FontObject.GetEncoding(LanguageType.Latin, false);
			foreach (Glyph glyph in Glyphs) {
				char code = '\0';
				// Each glyph character must exist in the Latin encoding. The encoded code, not the
				// character, goes into the array, and a missing character throws with its number.
				var success = encoding.TryGetValue(glyph.Char, out code);
				if (!success) {
					throw new Exception(String.Format(am.bkh(-420838845), (int)glyph.Char));					
				}
				glyphMapArray.Add(new NumAtom((int)code));
				glyphMapArray.Add(new NameAtom(glyph.Name));
			}

			// Scales glyph space by the font box: Right 500 and Top 800 give 0.002 and 0.00125.
			XTransform matrix = new XTransform(1 / this.BBox.Right, 0, 0, 1 / this.BBox.Top, 0, 0);
			string spaceObject = String.Format(am.bkh(-420838525), BBox.Left, BBox.Bottom, BBox.Right, BBox.Top)
				+ String.Format(am.bkh(-420838458), matrix, first, last, spacings) + am.bkh(-420838536)
				+ glyphMapArray + am.bkh(-420838232);

			type3 = doc.ObjectSoup[doc.AddObject(spaceObject)];
			
			DictAtom charProcs = new DictAtom();
			Atom.SetItem(type3.Atom, am.bkh(-420786717), charProcs);
			DictAtom resources = new DictAtom();
			Atom.SetItem(type3.Atom, am.bkh(-420760626), resources);
			DictAtom xObjects = new DictAtom();
			Atom.SetItem(resources, am.bkh(-420770560), xObjects);
			foreach (Glyph glyph in Glyphs) {				
				var streamObject = new StreamObject(doc.ObjectSoup);
				var bbox = glyph.BBox;
				var width = bbox.Right * (1 + spacing);
				// color picks a format that takes only the width and glyph name; otherwise the
				// glyph's box is passed as well.
				if (color) {
					streamObject.SetData(Encoding.ASCII.GetBytes(String.Format(am.bkh(-420838236), width, glyph.Name)));
				} else {
					streamObject.SetData(Encoding.ASCII.GetBytes(String.Format(am.bkh(-420838257), width, bbox.Left, bbox.Bottom, bbox.Right, bbox.Top, glyph.Name)));
				}				
				// Glyphs that share a Name (the same Unicode value) overwrite each other's entry
				// here and in xObjects.
				charProcs[glyph.Name] = new RefAtom(streamObject);

				// migrate 
				var id = glyph.Image.Soup == doc.ObjectSoup ? glyph.Image.ID : otherSubsets[glyph.Image.Soup].RemapIDs[glyph.Image.ID];
				var image = (FormXObject)doc.ObjectSoup[id];
			
				xObjects.Add(glyph.Name, new RefAtom(image));
			}

			cmap.Append(am.bkh(-420838170));
			cmap.AppendLine();
			cmap.AppendLine(am.bkh(-420838339));
			cmap.AppendLine(am.bkh(-420838367));
			cmap.AppendLine(am.bkh(-420753837));
			cmap.AppendLine(am.bkh(-420838383));
			cmap.AppendLine(am.bkh(-420838276));
			cmap.AppendLine(am.bkh(-420838325));
			cmap.AppendLine(am.bkh(-420837981));
			cmap.AppendLine(am.bkh(-420837995));
			cmap.AppendLine(am.bkh(-420837903));
			cmap.AppendLine(am.bkh(-420780591));
			cmap.AppendLine(am.bkh(-420837919));
			cmap.AppendLine(am.bkh(-420837942));
			// The count written equals Glyphs.Count, and one line per glyph follows.
			cmap.AppendLine(String.Format(am.bkh(-420838085), Glyphs.Count));
			foreach(Glyph glyph in Glyphs) {
				AppendHex(cmap, glyph.Char.ToString(), am.bkh(-420838099));
				cmap.Append(' ');
				// Char.ConvertFromUtf32 yields two UTF-16 units above U+FFFF, each written as its
				// own hex group, and throws for surrogate or out-of-range values.
				AppendHex(cmap, Char.ConvertFromUtf32(glyph.Unicode != 0 ? glyph.Unicode : glyph.Char), am.bkh(-420835346));				
				cmap.AppendLine();
			}
			cmap.AppendLine(am.bkh(-420838118));
			cmap.AppendLine(am.bkh(-420838134));
			cmap.AppendLine(am.bkh(-420838140));
			cmap.AppendLine(am.bkh(-420838072));
			cmap.AppendLine(am.bkh(-420838072));
			StreamObject toUnicode = new StreamObject(doc.ObjectSoup);
			toUnicode.SetText(cmap.ToString());			
			Atom.SetItem(type3.Atom, am.bkh(-420757587), new RefAtom(toUnicode));
			
			IndirectObject nameOb = doc.ObjectSoup[doc.AddObject(am.bkh(-420838074))];
			// The name is built from the new object's own ID, so each embedded font gets a
			// distinct name.
			Atom.SetItem(nameOb.Atom, am.bkh(-420796195), new NameAtom(String.Format(am.bkh(-420837748), nameOb.ID)));
			Atom.SetItem(type3.Atom, am.bkh(-420772656), new RefAtom(nameOb)); 		
			return type3.ID;

			// Writes each UTF-16 unit of value as a number in the given format, with the whole
			// sequence wrapped in angle brackets.
			void AppendHex(StringBuilder sb, string value, string format) {
				sb.Append('<');
				foreach (var c in value) {
					sb.Append(((int)c).ToString(format));
				}
				sb.Append('>');
			}
		}

		/// <summary>
		/// Immutable record of one glyph: its assigned character, optional Unicode value (0 for
		/// none), box and form XObject.
		/// </summary>
		public class Glyph {
			public readonly char Char;
			public readonly int Unicode;
			public readonly XRect BBox;
			public readonly FormXObject Image;
			public Glyph(char c, int unicode, XRect bbox, FormXObject image) {
				Char = c;
				Unicode = unicode;
				BBox = bbox.Clone();
				Image = image;
			}
			/// <summary>
			/// Uses Unicode when it is nonzero, otherwise the character, so glyphs with equal
			/// Unicode values get the same name.
			/// </summary>
			public string Name { get { return am.bkh(-420838857) + (Unicode != 0 ? Unicode : (int)Char).ToString(am.bkh(-420743901)); } }
		}
	}
}
