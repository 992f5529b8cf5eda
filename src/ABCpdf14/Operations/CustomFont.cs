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
			Dictionary<int, int> dictionary = new Dictionary<int, int>();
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
							dictionary[item.PageID] = result;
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
				int value = 0;
				// A page with no matching bookmark gets 0, which Glyph treats as "use Char".
				dictionary.TryGetValue(page.ID, out value);
				// The post-increment maps successive pages to successive character codes starting
				// at first.
				CustomFont.Glyph item2 = new CustomFont.Glyph(first++, value, icons.MediaBox, image);
				Glyphs.Add(item2);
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
			IndirectObject indirectObject = null;
			// The lowest and highest character codes become FirstChar and LastChar; the Widths
			// array must hold exactly one entry per code between them.
			int num = int.MaxValue;
			int num2 = int.MinValue;
			Dictionary<char, Glyph> dictionary = new Dictionary<char, Glyph>();
			foreach (Glyph glyph in Glyphs)
			{
				num = Math.Min(num, (int)glyph.Char);
				num2 = Math.Max(num2, (int)glyph.Char);
				// On duplicate Char values the later glyph replaces the earlier one here, though
				// both stay in Glyphs.
				dictionary[glyph.Char] = glyph;
			}
			Dictionary<ObjectSoup, ObjectSoupSubset> dictionary2 = new Dictionary<ObjectSoup, ObjectSoupSubset>();
			foreach (Glyph glyph2 in Glyphs)
			{
				// Glyph images from another document must be copied into doc; images already in
				// doc are used as they are.
				if (glyph2.Image.Soup != doc.ObjectSoup)
				{
					ObjectSoupSubset value = null;
					// One subset per source soup, so glyphs sharing a source document are copied
					// together in a single CopyTo.
					dictionary2.TryGetValue(glyph2.Image.Soup, out value);
					if (value == null)
					{
						value = new ObjectSoupSubset(glyph2.Image.Soup);
						dictionary2[glyph2.Image.Soup] = value;
					}
					value.AddFamily(glyph2.Image);
				}
			}
			foreach (ObjectSoupSubset value2 in dictionary2.Values)
			{
				value2.CopyTo(doc.ObjectSoup);
			}
			StringBuilder stringBuilder = new StringBuilder();
			// Gaps in the code range take the font BBox width. For example, with BBox.Right 8 and
			// spacing 0.25, a missing code gets width 10.
			for (int num3 = num; num3 <= num2; num3++)
			{
				dictionary.TryGetValue((char)num3, out Glyph value3);
				double x = ((value3 != null) ? value3.BBox : BBox).Right * (1.0 + spacing);
				if (stringBuilder.Length > 0)
				{
					stringBuilder.Append(' ');
				}
				stringBuilder.Append(NumAtom.Encode(x));
			}
			ArrayAtom arrayAtom = new ArrayAtom();
			// Sorting by code keeps the Differences array and the ToUnicode entries in ascending
			// order.
			Glyphs.Sort((Glyph a, Glyph b) => a.Char - b.Char);
			IDictionary<char, char> encoding = FontObject.GetEncoding(LanguageType.Latin, false);
			foreach (Glyph item in Glyphs)
			{
				char value4 = '\0';
				// Each character must have an entry in the Latin encoding table; codes without one
				// make the whole embed fail.
				if (!encoding.TryGetValue(item.Char, out value4))
				{
					throw new Exception(string.Format("Char {0} shold be mappable to WinAnsi encoding.", (int)item.Char));
				}
				arrayAtom.Add(new NumAtom((int)value4));
				arrayAtom.Add(new NameAtom(item.Name));
			}
			// The FontMatrix scales the BBox to one unit. For example, with BBox Right 8 and Top 8
			// the scale is 0.125 in both directions.
			XTransform xTransform = new XTransform(1.0 / BBox.Right, 0.0, 0.0, 1.0 / BBox.Top, 0.0, 0.0);
			string text = string.Format(System.Globalization.CultureInfo.InvariantCulture, "\x0003<</Type/Font/Subtype/Type3/FontName/MyBitmapFont/FontBBox[{0} {1} {2} {3}]/FontMatrix[{4}]/FirstChar {5}/LastChar {6}\r\n/Widths[{7}]\r\n/Encoding<</Type/Encoding/Differences{8}>>\r\n\x0001", BBox.Left, BBox.Bottom, BBox.Right, BBox.Top, xTransform, num, num2, stringBuilder, arrayAtom);
			indirectObject = doc.ObjectSoup[doc.AddObject(text)];
			DictAtom dictAtom = new DictAtom();
			Atom.SetItem(indirectObject.Atom, "CharProcs", dictAtom);
			DictAtom dictAtom2 = new DictAtom();
			Atom.SetItem(indirectObject.Atom, "Resources", dictAtom2);
			DictAtom dictAtom3 = new DictAtom();
			Atom.SetItem(dictAtom2, "XObject", dictAtom3);
			foreach (Glyph item2 in Glyphs)
			{
				StreamObject streamObject = new StreamObject(doc.ObjectSoup);
				Glyph glyph3 = item2;
				XRect rect = glyph3.BBox;
				double num4 = rect.Right * (1.0 + spacing);
				// d0 lets the glyph carry its own colors; d1 declares a bounding box, and the
				// glyph is then painted only in the current color.
				if (color)
				{
					streamObject.SetData(Encoding.ASCII.GetBytes(FormattableString.Invariant($"{num4} 0 d0\r\n/{glyph3.Name} Do")));
				}
				else
				{
					streamObject.SetData(Encoding.ASCII.GetBytes(FormattableString.Invariant($"{num4} 0 {rect.Left} {rect.Bottom} {rect.Right} {rect.Top} d1\r\n/{glyph3.Name} Do")));
				}
				dictAtom[glyph3.Name] = new RefAtom(streamObject);
				// For copied images the ID must be looked up in the subset's remap table, because
				// IDs change on copy.
				int num5 = (glyph3.Image.Soup == doc.ObjectSoup) ? glyph3.Image.ID : dictionary2[glyph3.Image.Soup].RemapIDs[glyph3.Image.ID];
				FormXObject obj = (FormXObject)doc.ObjectSoup[num5];
				dictAtom3.Add(glyph3.Name, new RefAtom(obj));
			}
			StringBuilder stringBuilder2 = new StringBuilder("/CIDInit/ProcSet findresource begin\r\n");
			stringBuilder2.AppendLine("12 dict begin");
			stringBuilder2.AppendLine("begincmap");
			stringBuilder2.AppendLine("/CIDSystemInfo <<\r\n  /Registry (Adobe)\r\n  /Ordering (UCS)\r\n  /Supplement 0\r\n>> def");
			stringBuilder2.AppendLine("/CMapName /Adobe-Identity-UCS def");
			stringBuilder2.AppendLine("/CMapType 2 def");
			stringBuilder2.AppendLine("1 begincodespacerange");
			// A one-byte codespace, so every Char written below must lie in 00 to FF.
			stringBuilder2.AppendLine("<00> <FF>");
			stringBuilder2.AppendLine("endcodespacerange");
			stringBuilder2.AppendLine($"{Glyphs.Count} beginbfchar");
			foreach (Glyph glyph4 in Glyphs)
			{
				AppendHex(stringBuilder2, glyph4.Char.ToString(), "X2");
				stringBuilder2.Append(' ');
				// Uses the bookmark Unicode when one is set, otherwise the character code itself.
				AppendHex(stringBuilder2, char.ConvertFromUtf32((glyph4.Unicode != 0) ? glyph4.Unicode : glyph4.Char), "X4");
				stringBuilder2.AppendLine();
			}
			stringBuilder2.AppendLine("endbfchar");
			stringBuilder2.AppendLine("endcmap");
			stringBuilder2.AppendLine("CMapName currentdict /CMap defineresource pop");
			stringBuilder2.AppendLine("end");
			stringBuilder2.AppendLine("end");
			StreamObject streamObject2 = new StreamObject(doc.ObjectSoup);
			streamObject2.SetText(stringBuilder2.ToString());
			Atom.SetItem(indirectObject.Atom, "ToUnicode", new RefAtom(streamObject2));
			// The descriptor is created after the font so its own ID can go into the Subtype name.
			int num6 = doc.AddObject("<</Type/FontDescriptor/FontName/MyBitmapFont/StemV 80/Flags 32>>");
			IndirectObject indirectObject2 = doc.ObjectSoup[num6];
			Atom.SetItem(indirectObject2.Atom, "Subtype", new NameAtom($"F{indirectObject2.ID}"));
			Atom.SetItem(indirectObject.Atom, "FontDescriptor", new RefAtom(indirectObject2));
			return indirectObject.ID;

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
