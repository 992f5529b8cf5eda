using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// Use this class to build a font, by transforming an existing document into an array of characters. This is an effective way of creating barcode or dot matrix font from a vector drawing. If the drawing includes colors, the Embed method must be passed the color argument. To offer families of fonts (e.g. thin/normal/bold), build a font for each one and create Font Families.
	/// </summary>
	public class CustomFont
	{
		/// <summary>
		/// Internal
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private List<CustomFont.Glyph> glyphs = new List<CustomFont.Glyph>();
		/// <summary>
		/// Internal
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private XRect bbox = new XRect();
		/// <summary>
		/// Construct an empty CustomFont object.
		/// </summary>
		public CustomFont()
		{
		}
		/// <summary>
		/// Construct a simple CustomFont from the pages of an existing document. To set more attributes programatically, use the Add method after construction.
		/// </summary>
		/// <param name="icons">Document containing custom characters. Same idea as built-in PDF fonts ZapfDingbats or Symbol.</param>
		/// <param name="first">First character to map. Successive pages map to successive characters.</param>
		public CustomFont(WebAlvetor.ABCpdf14.Doc icons, char first)
		{
			// An empty document would leave no glyphs, and Embed would then reject the font
			// anyway.
			if (icons.PageCount == 0)
			{
				throw new Exception("Cannot use an empty document to create CustomFont");
			}
			Dictionary<int, int> pageUnicodes = new Dictionary<int, int>();
			// A bookmark titled "0x" plus hex digits gives the Unicode value for its page; titles
			// that fail to parse are ignored and the page keeps Unicode 0.
			if (icons.Bookmark != null)
			{
				foreach (WebAlvetor.ABCpdf14.Objects.Bookmark item in icons.Bookmark)
				{
					if (item.Title.StartsWith("0x"))
					{
						int result = 0;
						if (int.TryParse(item.Title.Substring(2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out result))
						{
							pageUnicodes[item.PageID] = result;
						}
					}
				}
			}
			for (int i = 0; i < icons.PageCount; i++)
			{
				// PageNumber is set first so that MediaBox and Page below refer to this page.
				icons.PageNumber = i + 1;
				// The font box grows to cover every page's MediaBox, so differently sized pages
				// all fit inside it.
				BBox.Union(icons.MediaBox);
				WebAlvetor.ABCpdf14.Objects.Page page = (WebAlvetor.ABCpdf14.Objects.Page)icons.ObjectSoup[icons.Page];
				WebAlvetor.ABCpdf14.Objects.FormXObject image = page.MakeFormXObject();
				int unicode = 0;
				// A page with no matching bookmark gets 0, which Glyph treats as "use Char".
				pageUnicodes.TryGetValue(page.ID, out unicode);
				// The post-increment maps successive pages to successive character codes starting
				// at first.
				CustomFont.Glyph glyph = new CustomFont.Glyph(first++, unicode, icons.MediaBox, image);
				Glyphs.Add(glyph);
			}
		}
		/// <summary>
		/// List of characters. If your characters are not ready for PDF consumption, such as having a non-zero origin or overlaps on the ends, you can offset them using a transformation:
		/// <code>
		/// foreach (CustomFont.Glyph glyph in font.Glyphs)
		/// {
		///		//the Transform function is available in ABCpdf8.5
		///		glyph.Image.Transform(1.0, 0.0, 0.0, 1.0, -3.0, -1.0, glyph.BBox);
		///		glyph.BBox.Offset(-3.0, -1.0);
		/// }
		/// </code>
		/// </summary>
		public List<CustomFont.Glyph> Glyphs
		{
			get
			{
				return glyphs;
			}
			set
			{
				glyphs = value;
			}
		}
		/// <summary>
		/// Overall size. In the dot matrix example, specify (0, 0, 8, 8) if there are eight dots at (0.5, 1.5, ..., 7.5).
		/// </summary>
		public XRect BBox
		{
			get
			{
				return bbox;
			}
			set
			{
				bbox = value;
			}
		}
		/// <summary>
		/// Embed the font into the document, ready for use in creating a FontFamily.
		/// </summary>
		/// <param name="doc">Document to add the font to.</param>
		/// <param name="color">Whether to build an embedded color font.</param>
		/// <param name="spacing">Spacing in fraction of a character width. For instance, 0.25 will add an extra quarter-character width between characters.</param>
		/// <returns>ID of the created font.</returns>
		/// <exclude/>
		public int Embed(Doc doc, bool color, double spacing)
		{
			if (Glyphs.Count == 0)
			{
				throw new Exception("Cannot build a CustomFont without Glyphs");
			}
			if (bbox.HasArea == false)
			{
				throw new Exception("Cannot build a CustomFont without a BBox");
			}
			IndirectObject font = null;
			// The lowest and highest character codes become FirstChar and LastChar; the Widths
			// array must hold exactly one entry per code between them.
			int firstChar = int.MaxValue;
			int lastChar = int.MinValue;
			Dictionary<char, Glyph> glyphsByChar = new Dictionary<char, Glyph>();
			foreach (Glyph glyph in Glyphs)
			{
				firstChar = Math.Min(firstChar, glyph.Char);
				lastChar = Math.Max(lastChar, glyph.Char);
				// On duplicate Char values the later glyph replaces the earlier one here, though
				// both stay in Glyphs.
				glyphsByChar[glyph.Char] = glyph;
			}
			Dictionary<ObjectSoup, ObjectSoupSubset> subsets = new Dictionary<ObjectSoup, ObjectSoupSubset>();
			foreach (Glyph glyph in Glyphs)
			{
				// Glyph images from another document must be copied into doc; images already in
				// doc are used as they are.
				if (glyph.Image.Soup != doc.ObjectSoup)
				{
					ObjectSoupSubset subset = null;
					// One subset per source soup, so glyphs sharing a source document are copied
					// together in a single CopyTo.
					subsets.TryGetValue(glyph.Image.Soup, out subset);
					if (subset == null)
					{
						subset = new ObjectSoupSubset(glyph.Image.Soup);
						subsets[glyph.Image.Soup] = subset;
					}
					subset.AddFamily(glyph.Image);
				}
			}
			foreach (ObjectSoupSubset subset in subsets.Values)
			{
				subset.CopyTo(doc.ObjectSoup);
			}
			StringBuilder widths = new StringBuilder();
			// Gaps in the code range take the font BBox width. For example, with BBox.Right 8 and
			// spacing 0.25, a missing code gets width 10.
			for (int code = firstChar; code <= lastChar; code++)
			{
				glyphsByChar.TryGetValue((char)code, out Glyph glyph);
				double x = ((glyph != null) ? glyph.BBox : BBox).Right * (1.0 + spacing);
				if (widths.Length > 0)
				{
					widths.Append(' ');
				}
				widths.Append(NumAtom.Encode(x));
			}
			ArrayAtom differences = new ArrayAtom();
			// Sorting by code keeps the Differences array and the ToUnicode entries in ascending
			// order.
			Glyphs.Sort((Glyph a, Glyph b) => a.Char - b.Char);
			IDictionary<char, char> encoding = FontObject.GetEncoding(LanguageType.Latin, false);
			foreach (Glyph item in Glyphs)
			{
				char code = '\0';
				// Each character must have an entry in the Latin encoding table; codes without one
				// make the whole embed fail.
				if (!encoding.TryGetValue(item.Char, out code))
				{
					throw new Exception(string.Format("Char {0} shold be mappable to WinAnsi encoding.", (int)item.Char));
				}
				differences.Add(new NumAtom(code));
				differences.Add(new NameAtom(item.Name));
			}
			// The FontMatrix scales the BBox to one unit. For example, with BBox Right 8 and Top 8
			// the scale is 0.125 in both directions.
			XTransform xTransform = new XTransform(1.0 / BBox.Right, 0.0, 0.0, 1.0 / BBox.Top, 0.0, 0.0);
			string text = string.Format(System.Globalization.CultureInfo.InvariantCulture, "\x0003<</Type/Font/Subtype/Type3/FontName/MyBitmapFont/FontBBox[{0} {1} {2} {3}]/FontMatrix[{4}]/FirstChar {5}/LastChar {6}\r\n/Widths[{7}]\r\n/Encoding<</Type/Encoding/Differences{8}>>\r\n\x0001", BBox.Left, BBox.Bottom, BBox.Right, BBox.Top, xTransform, firstChar, lastChar, widths, differences);
			font = doc.ObjectSoup[doc.AddObject(text)];
			DictAtom charProcs = new DictAtom();
			Atom.SetItem(font.Atom, "CharProcs", charProcs);
			DictAtom resources = new DictAtom();
			Atom.SetItem(font.Atom, "Resources", resources);
			DictAtom xObjects = new DictAtom();
			Atom.SetItem(resources, "XObject", xObjects);
			foreach (Glyph glyph in Glyphs)
			{
				StreamObject streamObject = new StreamObject(doc.ObjectSoup);
				XRect rect = glyph.BBox;
				double width = rect.Right * (1.0 + spacing);
				// d0 lets the glyph carry its own colors; d1 declares a bounding box, and the
				// glyph is then painted only in the current color.
				if (color)
				{
					streamObject.SetData(Encoding.ASCII.GetBytes(FormattableString.Invariant($"{width} 0 d0\r\n/{glyph.Name} Do")));
				}
				else
				{
					streamObject.SetData(Encoding.ASCII.GetBytes(FormattableString.Invariant($"{width} 0 {rect.Left} {rect.Bottom} {rect.Right} {rect.Top} d1\r\n/{glyph.Name} Do")));
				}
				charProcs[glyph.Name] = new RefAtom(streamObject);
				// For copied images the ID must be looked up in the subset's remap table, because
				// IDs change on copy.
				int imageID = (glyph.Image.Soup == doc.ObjectSoup) ? glyph.Image.ID : subsets[glyph.Image.Soup].RemapIDs[glyph.Image.ID];
				FormXObject obj = (FormXObject)doc.ObjectSoup[imageID];
				xObjects.Add(glyph.Name, new RefAtom(obj));
			}
			StringBuilder toUnicode = new StringBuilder("/CIDInit/ProcSet findresource begin\r\n");
			toUnicode.AppendLine("12 dict begin");
			toUnicode.AppendLine("begincmap");
			toUnicode.AppendLine("/CIDSystemInfo <<\r\n  /Registry (Adobe)\r\n  /Ordering (UCS)\r\n  /Supplement 0\r\n>> def");
			toUnicode.AppendLine("/CMapName /Adobe-Identity-UCS def");
			toUnicode.AppendLine("/CMapType 2 def");
			toUnicode.AppendLine("1 begincodespacerange");
			// A one-byte codespace, so every Char written below must lie in 00 to FF.
			toUnicode.AppendLine("<00> <FF>");
			toUnicode.AppendLine("endcodespacerange");
			toUnicode.AppendLine($"{Glyphs.Count} beginbfchar");
			foreach (Glyph glyph in Glyphs)
			{
				AppendHex(toUnicode, glyph.Char.ToString(), "X2");
				toUnicode.Append(' ');
				// Uses the bookmark Unicode when one is set, otherwise the character code itself.
				AppendHex(toUnicode, char.ConvertFromUtf32((glyph.Unicode != 0) ? glyph.Unicode : glyph.Char), "X4");
				toUnicode.AppendLine();
			}
			toUnicode.AppendLine("endbfchar");
			toUnicode.AppendLine("endcmap");
			toUnicode.AppendLine("CMapName currentdict /CMap defineresource pop");
			toUnicode.AppendLine("end");
			toUnicode.AppendLine("end");
			StreamObject toUnicodeStream = new StreamObject(doc.ObjectSoup);
			toUnicodeStream.SetText(toUnicode.ToString());
			Atom.SetItem(font.Atom, "ToUnicode", new RefAtom(toUnicodeStream));
			// The descriptor is created after the font so its own ID can go into the Subtype name.
			int descriptorID = doc.AddObject("<</Type/FontDescriptor/FontName/MyBitmapFont/StemV 80/Flags 32>>");
			IndirectObject descriptor = doc.ObjectSoup[descriptorID];
			Atom.SetItem(descriptor.Atom, "Subtype", new NameAtom($"F{descriptor.ID}"));
			Atom.SetItem(font.Atom, "FontDescriptor", new RefAtom(descriptor));
			return font.ID;

			void AppendHex(StringBuilder builder, string chars, string format)
			{
				builder.Append('<');
				foreach (char ch in chars)
				{
					builder.Append(((int)ch).ToString(format));
				}
				builder.Append('>');
			}
		}

		/// <summary>
		/// One character in a custom font.
		/// </summary>
		public class Glyph
		{
			/// <summary>
			/// Character code.
			/// </summary>
			public readonly char Char;
			/// <summary>
			/// Character unicode or 0 if unspecified (for non-Unicode fonts).
			/// </summary>
			public readonly int Unicode;
			/// <summary>
			/// Bounding box of the shape before transformation.
			/// </summary>
			public readonly XRect BBox;
			/// <summary>
			/// Embedded image, representing the character in a type 3 font.
			/// </summary>
			public readonly FormXObject Image;
			/// <summary>
			/// Internal
			/// </summary>
			public Glyph(char c, int unicode, XRect bbox, FormXObject image)
			{
				// The BBox is cloned so later changes to the caller's rect leave the glyph
				// unchanged.
				Char = c;
				Unicode = unicode;
				BBox = bbox.Clone();
				Image = image;
			}
			/// <summary>
			/// The name of the type 3 font glyph.
			/// </summary>
			public string Name => "g" + ((Unicode != 0) ? Unicode : Char).ToString("x4");
		}
	}
}
