// Stand-in for the native engine (see README, "Stand-ins"): the drawing part of NDoc.
// It adds fonts (the standard 14 fonts unembedded; installed TrueType files embedded whole as
// simple TrueType fonts with WinAnsiEncoding), lays text out in a rectangle (from the position
// given, wrapped at spaces by the font's glyph widths, truncated at the bottom of the
// rectangle), draws rectangles and ovals, adds images as image XObjects (JPEG as DCTDecode,
// other images Flate-compressed with an SMask for transparency) and draws them, and draws a
// page of another document as a form XObject. Each drawing is a new content stream appended to
// the page's /Contents; its ID is returned. Not done: kerning, shaping, right-to-left text,
// HTML styled text, font subsetting, characters outside WinAnsiEncoding (they become '?').
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal sealed partial class NDoc
	{
		/// <summary>The fonts added, by object ID.</summary>
		private readonly Dictionary<int, NFont> mFonts = new Dictionary<int, NFont>();
		/// <summary>The font objects already made, by PostScript name and embedding.</summary>
		private readonly Dictionary<string, int> mFontIds = new Dictionary<string, int>(StringComparer.Ordinal);

		#region Fonts

		/// <summary>
		/// Add a font by name: a standard 14 font (or a name that stands for one, such as Arial)
		/// unless embed is set, else an installed TrueType font, embedded. Returns the font's
		/// object ID, or 0 when no font of that name is found.
		/// </summary>
		public int AddFont(string name, bool embed)
		{
			NFont font = embed ? null : NFont.FindStandard(name);
			if (font == null)
				font = NFont.FindInstalled(name);
			if (font == null && embed)
				font = NFont.FindStandard(name);
			if (font == null)
				return 0;
			string key = font.PostScriptName + (font.Standard ? "" : "|" + font.Path);
			int id;
			if (mFontIds.TryGetValue(key, out id) && Store.Get(id) != null)
				return id;
			id = font.Standard ? AddStandardFont(font) : AddTrueTypeFont(font);
			mFontIds[key] = id;
			mFonts[id] = font;
			return id;
		}

		private int AddStandardFont(NFont font)
		{
			string encoding = font.Symbolic ? "" : " /Encoding /WinAnsiEncoding";
			return Store.Add(new PdfObject(AtomOps.Parse("<< /Type /Font /Subtype /Type1 /BaseFont /" + font.PostScriptName + encoding + " >>")));
		}

		private int AddTrueTypeFont(NFont font)
		{
			PdfObject file = new PdfObject(AtomOps.Parse("<< /Length1 " + Num(font.FontFile.Length) + " /Filter /FlateDecode >>"));
			file.Data = PdfFilters.FlateEncode(font.FontFile);
			int fileId = Store.Add(file);
			// Flags: 32 nonsymbolic (4 symbolic), 64 italic, 1 fixed pitch, 2 serif is not known.
			int flags = (font.Symbolic ? 4 : 32) | (font.Italic ? 64 : 0) | (font.FixedPitch ? 1 : 0);
			string name = NAtomWriter.EncodeName(font.PostScriptName);
			StringBuilder d = new StringBuilder();
			d.Append("<< /Type /FontDescriptor /FontName /").Append(name);
			d.Append(" /Flags ").Append(flags);
			d.Append(" /FontBBox [").Append(Num(font.BBox[0])).Append(' ').Append(Num(font.BBox[1])).Append(' ').Append(Num(font.BBox[2])).Append(' ').Append(Num(font.BBox[3])).Append(']');
			d.Append(" /ItalicAngle ").Append(Num(font.ItalicAngle));
			d.Append(" /Ascent ").Append(Num(font.Ascent)).Append(" /Descent ").Append(Num(font.Descent));
			d.Append(" /CapHeight ").Append(Num(font.CapHeight)).Append(" /StemV ").Append(font.Bold ? 120 : 80);
			d.Append(" /FontFile2 ").Append(fileId).Append(" 0 R >>");
			int descriptorId = Store.Add(new PdfObject(AtomOps.Parse(d.ToString())));
			StringBuilder f = new StringBuilder();
			f.Append("<< /Type /Font /Subtype /TrueType /BaseFont /").Append(name);
			f.Append(" /FirstChar 32 /LastChar 255 /Widths [");
			for (int i = 0; i < font.Widths.Length; i++)
				f.Append(i == 0 ? "" : " ").Append(Num(font.Widths[i]));
			f.Append("] /FontDescriptor ").Append(descriptorId).Append(" 0 R");
			if (!font.Symbolic)
				f.Append(" /Encoding /WinAnsiEncoding");
			f.Append(" >>");
			return Store.Add(new PdfObject(AtomOps.Parse(f.ToString())));
		}

		/// <summary>
		/// The metrics of a font object: one added by AddFont, one read from a file with its
		/// widths (see ReadFont), or a standard 14 font named by its /BaseFont. Null when the
		/// object is no font the engine can measure.
		/// </summary>
		internal NFont GetFont(int id)
		{
			NFont font;
			if (mFonts.TryGetValue(id, out font))
				return font;
			PdfObject obj = Store.Get(id);
			string baseFont;
			if (obj == null || !AtomOps.TryGetName(AtomOps.DictGet(obj.Atom, "BaseFont"), out baseFont))
				return null;
			font = ReadFont(obj.Atom, NFont.FindStandard(baseFont));
			if (font != null)
				mFonts[id] = font;
			return font;
		}

		/// <summary>
		/// The metrics of a font dictionary read from a file: a simple font's widths from
		/// /FirstChar and /Widths (/MissingWidth for the codes outside them), a composite font's
		/// from its descendant's /W and /DW, each character's CID found through /ToUnicode (the
		/// character itself when there is none); ascent, descent and cap height from the font
		/// descriptor. A font without widths gives standard (a standard 14 font or null).
		/// </summary>
		private NFont ReadFont(NAtom dict, NFont standard)
		{
			NAtom widths = Store.Resolve(AtomOps.DictGet(dict, "Widths"));
			NAtom cidFont = Store.Resolve(AtomOps.ArrayGet(Store.Resolve(AtomOps.DictGet(dict, "DescendantFonts")), 0));
			bool simple = AtomOps.IsArray(widths);
			if (!simple && !AtomOps.IsDict(cidFont))
				return standard;
			NFont font = standard ?? new NFont();
			NAtom descriptor = Store.Resolve(AtomOps.DictGet(simple ? dict : cidFont, "FontDescriptor"));
			font.Ascent = Number(AtomOps.DictGet(descriptor, "Ascent"), font.Ascent);
			font.Descent = Number(AtomOps.DictGet(descriptor, "Descent"), font.Descent);
			font.CapHeight = Number(AtomOps.DictGet(descriptor, "CapHeight"), font.CapHeight);
			// Widths by character code (simple) or by CID (composite).
			Dictionary<int, double> byCode = new Dictionary<int, double>();
			Dictionary<char, int> cids = null;
			double missing, width;
			if (simple)
			{
				int first = (int)Number(AtomOps.DictGet(dict, "FirstChar"), 0);
				for (int i = 0; i < AtomOps.ArrayCount(widths); i++)
					byCode[first + i] = Number(AtomOps.ArrayGet(widths, i), 0);
				missing = Number(AtomOps.DictGet(descriptor, "MissingWidth"), 0);
			}
			else
			{
				missing = Number(AtomOps.DictGet(cidFont, "DW"), 1000);
				// /W holds "c [w1 w2 ...]" (from c on) and "cfirst clast w" (all of the range).
				NAtom w = Store.Resolve(AtomOps.DictGet(cidFont, "W"));
				for (int i = 0; i + 1 < AtomOps.ArrayCount(w); i += 2)
				{
					int cid = (int)Number(AtomOps.ArrayGet(w, i), 0);
					NAtom next = Store.Resolve(AtomOps.ArrayGet(w, i + 1));
					if (AtomOps.IsArray(next))
						for (int j = 0; j < AtomOps.ArrayCount(next); j++)
							byCode[cid + j] = Number(AtomOps.ArrayGet(next, j), missing);
					else
					{
						width = Number(AtomOps.ArrayGet(w, i + 2), missing);
						for (int c = cid; c <= Number(next, cid - 1); c++)
							byCode[c] = width;
						i++;
					}
				}
				PdfObject toUnicode = Store.Deref(AtomOps.DictGet(dict, "ToUnicode"));
				if (toUnicode != null)
				{
					cids = new Dictionary<char, int>();
					foreach (KeyValuePair<int, string> m in PdfEncodings.ReadToUnicode(NStreamObject.DecodeAll(toUnicode, true)))
						if (m.Value.Length == 1 && !cids.ContainsKey(m.Value[0]))
							cids[m.Value[0]] = m.Key;
				}
			}
			for (int code = 32; code < 256; code++)
			{
				int key = simple ? code : NFont.FromWinAnsi(code);
				if (cids != null && !cids.TryGetValue(NFont.FromWinAnsi(code), out key))
					key = -1;
				font.Widths[code - 32] = byCode.TryGetValue(key, out width) ? width : missing;
			}
			return font;
		}

		/// <summary>A number, followed when it is a reference; defaultValue when it is none.</summary>
		private double Number(NAtom atom, double defaultValue)
		{
			double value;
			return AtomOps.TryGetNumber(Store.Resolve(atom), out value) ? value : defaultValue;
		}

		#endregion

		#region Text

		/// <summary>
		/// Parameters of the engine's text measuring.
		/// </summary>
		internal struct MeasureTextParams
		{
			public bool Html;
			public double FontSize;
			public double CharSpacing;
			public double WordSpacing;
			public bool Bold;
			public bool Italic;
			public double Outline;
			public bool PreserveSpace;
			public int Kerning;
			public int CharUsage;
			public int Direction;
			public int Shaping;
		}

		/// <summary>
		/// The width in points of the widest line of text (lines end at line breaks) in a font
		/// object; lines gets the number of lines and lengths, when given, each line's width.
		/// </summary>
		public static double MeasureText(NIndirectObject font, string text, ref MeasureTextParams par, string options, out int lines, IList<double> lengths)
		{
			lines = 0;
			NFont metrics = font.O != null && font.O.Store != null ? font.O.Store.Doc.GetFont(font.O.Id) : null;
			if (metrics == null)
				throw new ArgumentException("The object is not a font that can be measured.");
			double widest = 0;
			foreach (string line in SplitLines(text ?? ""))
			{
				double w = LineWidth(metrics, line, par.FontSize, par.CharSpacing, par.WordSpacing);
				lines++;
				if (lengths != null)
					lengths.Add(w);
				widest = Math.Max(widest, w);
			}
			return widest;
		}

		private static string[] SplitLines(string text)
		{
			return text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
		}

		/// <summary>The width of a line in points.</summary>
		private static double LineWidth(NFont font, string line, double size, double charSpacing, double wordSpacing)
		{
			double w = 0;
			foreach (char c in line)
			{
				byte code = NFont.ToWinAnsi(c);
				w += font.Width(code) * size / 1000 + charSpacing + (code == 32 ? wordSpacing : 0);
			}
			return w;
		}

		/// <summary>
		/// Lay text out in a rectangle and add it to a page. The first line starts at pos (the top
		/// left of the line); lines wrap at spaces to fit the rectangle and stop at its bottom.
		/// pos moves to the end of the text. fillColor is the operator that sets the colour, for
		/// example "1 0 0 rg". Returns the ID of the content stream, or 0 when no text fits.
		/// </summary>
		public int AddText(int pageId, int fontId, double size, NTextStyle style, NRect rect, NPoint pos, string fillColor, string gsName, string text)
		{
			NFont font = GetFont(fontId);
			if (font == null)
				throw new ArgumentException("No font has been added (the Font property is not a font).");
			double ascent = font.Ascent * size / 1000, descent = -font.Descent * size / 1000;
			double lineHeight = ascent + descent + style.LineSpacing;
			double left = Math.Min(rect.Left, rect.Right), right = Math.Max(rect.Left, rect.Right);
			double bottom = Math.Min(rect.Bottom, rect.Top);
			List<string> lines = new List<string>();
			List<double> xs = new List<double>();
			double x = Math.Max(left, Math.Min(pos.X, right)), top = pos.Y;
			double lastX = x, lastTop = top;
			bool full = false;
			foreach (string paragraph in SplitLines(text ?? ""))
			{
				string rest = paragraph;
				do
				{
					if (top - lineHeight + style.LineSpacing < bottom - 0.001)
					{
						full = true;
						break;
					}
					int n = FitLine(font, rest, right - x, size, style, x <= left + 0.001);
					string line = rest.Substring(0, n);
					rest = rest.Substring(n);
					if (!style.PreserveSpace)
					{
						line = line.TrimEnd(' ');
						rest = rest.TrimStart(' ');
					}
					double w = LineWidth(font, line, size, style.CharSpacing, style.WordSpacing);
					lines.Add(line);
					xs.Add(x + (right - x - w) * style.HPos);
					lastX = xs[xs.Count - 1] + w;
					lastTop = top;
					top -= lineHeight;
					x = left;
				} while (rest.Length > 0);
				if (full)
					break;
			}
			bool any = false;
			foreach (string line in lines)
				any |= line.Length > 0;
			if (!any)
				return 0;
			// VPos moves the block down into the space left below it.
			double shift = Math.Max(0, (top + style.LineSpacing - bottom)) * style.VPos;
			StringBuilder ops = new StringBuilder();
			if (gsName != null)
				ops.Append('/').Append(gsName).Append(" gs\n");
			ops.Append(fillColor).Append("\nBT\n/F").Append(fontId).Append(' ').Append(Num(size)).Append(" Tf\n");
			if (style.CharSpacing != 0)
				ops.Append(Num(style.CharSpacing)).Append(" Tc\n");
			if (style.WordSpacing != 0)
				ops.Append(Num(style.WordSpacing)).Append(" Tw\n");
			double baseline = pos.Y - ascent - shift;
			for (int i = 0; i < lines.Count; i++)
			{
				ops.Append("1 0 0 1 ").Append(Num(xs[i])).Append(' ').Append(Num(baseline)).Append(" Tm\n");
				ops.Append(PdfString(lines[i])).Append(" Tj\n");
				baseline -= lineHeight;
			}
			ops.Append("ET");
			pos.X = lastX;
			pos.Y = lastTop - shift;
			Dictionary<string, int> fonts = new Dictionary<string, int>();
			fonts["F" + fontId.ToString(CultureInfo.InvariantCulture)] = fontId;
			return AddContent(pageId, ops.ToString(), fonts, null, gsName);
		}

		/// <summary>
		/// How many characters of text start the line: as many words as fit in width. At the
		/// start of a line at least one word goes on it, broken by character when it alone is too
		/// wide; later on a line (text added after earlier text) none may fit.
		/// </summary>
		private static int FitLine(NFont font, string text, double width, double size, NTextStyle style, bool lineStart)
		{
			double w = 0;
			int lastBreak = -1;
			for (int i = 0; i < text.Length; i++)
			{
				byte code = NFont.ToWinAnsi(text[i]);
				if (code == 32)
					lastBreak = i;
				w += font.Width(code) * size / 1000 + style.CharSpacing + (code == 32 ? style.WordSpacing : 0);
				if (w > width + 0.001 && code != 32)
				{
					if (lastBreak > 0)
						return lastBreak + 1;
					if (!lineStart)
						return lastBreak == 0 ? 1 : 0;
					return Math.Max(1, i);
				}
			}
			return text.Length;
		}

		#endregion

		#region Graphics

		/// <summary>
		/// Add content stream operators to a page, with the fonts, XObjects and graphics state
		/// (an alpha given as "GS" and a number from 0 to 255) they name. Returns the stream's ID.
		/// </summary>
		public int AddContent(int pageId, string ops, IDictionary<string, int> fonts, IDictionary<string, int> xobjects, string gsName)
		{
			PdfObject page = Store.Get(pageId);
			if (page == null || PdfTypes.TypeOf(page) != ObjectType.Page)
				throw new InvalidOperationException("There is no current page to draw on: add a page first.");
			NAtom resources = OwnDict(page.Atom, "Resources", PdfPages.Inherited(page, "Resources"));
			if (fonts != null)
				foreach (KeyValuePair<string, int> f in fonts)
					AtomOps.DictSet(OwnDict(resources, "Font", default(NAtom)), f.Key, AtomOps.NewRef(f.Value, 0));
			if (xobjects != null)
				foreach (KeyValuePair<string, int> x in xobjects)
					AtomOps.DictSet(OwnDict(resources, "XObject", default(NAtom)), x.Key, AtomOps.NewRef(x.Value, 0));
			if (gsName != null)
			{
				double alpha = int.Parse(gsName.Substring(2), CultureInfo.InvariantCulture) / 255.0;
				AtomOps.DictSet(OwnDict(resources, "ExtGState", default(NAtom)), gsName, AtomOps.Parse("<< /Type /ExtGState /ca " + Num(alpha) + " /CA " + Num(alpha) + " >>"));
			}
			PdfObject stream = new PdfObject(AtomOps.Parse("<< /Filter /FlateDecode >>"));
			stream.Data = PdfFilters.FlateEncode(AtomOps.Latin1.GetBytes("q\n" + ops + "\nQ\n"));
			int id = Store.Add(stream);
			NAtom contents = AtomOps.DictGet(page.Atom, "Contents");
			NAtom resolved = Store.Resolve(contents);
			if (AtomOps.IsArray(resolved))
				AddLayer(resolved, id);
			else
			{
				NAtom array = AtomOps.NewArray();
				if (!AtomOps.IsNull(resolved))
					AtomOps.ArrayAdd(array, AtomOps.Clone(contents));
				AddLayer(array, id);
				AtomOps.DictSet(page.Atom, "Contents", array);
			}
			return id;
		}

		/// <summary>
		/// The dictionary under key of dict, made when missing (from a copy of inherited when
		/// given) and followed when it is a reference.
		/// </summary>
		private NAtom OwnDict(NAtom dict, string key, NAtom inherited)
		{
			NAtom value = Store.Resolve(AtomOps.DictGet(dict, key));
			if (AtomOps.IsDict(value))
				return value;
			NAtom source = Store.Resolve(inherited);
			value = AtomOps.IsDict(source) ? AtomOps.Clone(source) : AtomOps.NewDict();
			AtomOps.DictSet(dict, key, value);
			return value;
		}

		/// <summary>
		/// Operators that draw a rectangle with corners rounded by rx and ry.
		/// </summary>
		internal static string RectPath(NRect rect, double rx, double ry)
		{
			double l = Math.Min(rect.Left, rect.Right), r = Math.Max(rect.Left, rect.Right);
			double b = Math.Min(rect.Bottom, rect.Top), t = Math.Max(rect.Bottom, rect.Top);
			rx = Math.Min(Math.Abs(rx), (r - l) / 2);
			ry = Math.Min(Math.Abs(ry), (t - b) / 2);
			if (rx <= 0 || ry <= 0)
				return Num(l) + " " + Num(b) + " " + Num(r - l) + " " + Num(t - b) + " re";
			const double k = 0.5522847498;
			double kx = rx * k, ky = ry * k;
			StringBuilder s = new StringBuilder();
			s.Append(Num(l + rx)).Append(' ').Append(Num(b)).Append(" m\n");
			s.Append(Num(r - rx)).Append(' ').Append(Num(b)).Append(" l\n");
			s.Append(Curve(r - rx + kx, b, r, b + ry - ky, r, b + ry));
			s.Append(Num(r)).Append(' ').Append(Num(t - ry)).Append(" l\n");
			s.Append(Curve(r, t - ry + ky, r - rx + kx, t, r - rx, t));
			s.Append(Num(l + rx)).Append(' ').Append(Num(t)).Append(" l\n");
			s.Append(Curve(l + rx - kx, t, l, t - ry + ky, l, t - ry));
			s.Append(Num(l)).Append(' ').Append(Num(b + ry)).Append(" l\n");
			s.Append(Curve(l, b + ry - ky, l + rx - kx, b, l + rx, b));
			s.Append('h');
			return s.ToString();
		}

		/// <summary>
		/// Operators that draw the oval that fits a rectangle.
		/// </summary>
		internal static string OvalPath(NRect rect)
		{
			double l = Math.Min(rect.Left, rect.Right), r = Math.Max(rect.Left, rect.Right);
			double b = Math.Min(rect.Bottom, rect.Top), t = Math.Max(rect.Bottom, rect.Top);
			double cx = (l + r) / 2, cy = (b + t) / 2, rx = (r - l) / 2, ry = (t - b) / 2;
			const double k = 0.5522847498;
			StringBuilder s = new StringBuilder();
			s.Append(Num(r)).Append(' ').Append(Num(cy)).Append(" m\n");
			s.Append(Curve(r, cy + ry * k, cx + rx * k, t, cx, t));
			s.Append(Curve(cx - rx * k, t, l, cy + ry * k, l, cy));
			s.Append(Curve(l, cy - ry * k, cx - rx * k, b, cx, b));
			s.Append(Curve(cx + rx * k, b, r, cy - ry * k, r, cy));
			s.Append('h');
			return s.ToString();
		}

		private static string Curve(double x1, double y1, double x2, double y2, double x3, double y3)
		{
			return Num(x1) + " " + Num(y1) + " " + Num(x2) + " " + Num(y2) + " " + Num(x3) + " " + Num(y3) + " c\n";
		}

		#endregion

		#region Images

		/// <summary>
		/// Add an image as an image XObject: JPEG data as it is (DCTDecode), other images as
		/// Flate-compressed RGB with, when transparent is set and the image has alpha, an SMask.
		/// Returns the XObject's ID; on failure 0 with the reason in outErr.
		/// </summary>
		public int AddImageObj(NImage image, bool transparent, bool noCompress, bool pixmapOnly, out string outErr)
		{
			outErr = null;
			NImageData d = image.D;
			if (d == null)
			{
				outErr = "No image.";
				return 0;
			}
			string head = "<< /Type /XObject /Subtype /Image /Width " + Num(d.Width) + " /Height " + Num(d.Height) + " /BitsPerComponent 8";
			if (d.Jpeg != null)
			{
				string cs = d.Components == 1 ? "/DeviceGray" : d.Components == 4 ? "/DeviceCMYK /Decode [1 0 1 0 1 0 1 0]" : "/DeviceRGB";
				PdfObject jpeg = new PdfObject(AtomOps.Parse(head + " /ColorSpace " + cs + " /Filter /DCTDecode >>"));
				jpeg.Data = d.Jpeg;
				return Store.Add(jpeg);
			}
			string smask = "";
			if (transparent && d.Alpha != null)
			{
				PdfObject mask = new PdfObject(AtomOps.Parse("<< /Type /XObject /Subtype /Image /Width " + Num(d.Width) + " /Height " + Num(d.Height) + " /BitsPerComponent 8 /ColorSpace /DeviceGray" + (noCompress ? "" : " /Filter /FlateDecode") + " >>"));
				mask.Data = noCompress ? d.Alpha : PdfFilters.FlateEncode(d.Alpha);
				smask = " /SMask " + Num(Store.Add(mask)) + " 0 R";
			}
			PdfObject obj = new PdfObject(AtomOps.Parse(head + " /ColorSpace /DeviceRGB" + smask + (noCompress ? "" : " /Filter /FlateDecode") + " >>"));
			obj.Data = noCompress ? d.Samples : PdfFilters.FlateEncode(d.Samples);
			return Store.Add(obj);
		}

		/// <summary>
		/// Draw an XObject on a page: an image stretched over the rectangle, a form (its /BBox)
		/// scaled to fit the rectangle keeping its proportions, centred. Returns the ID of the
		/// content stream.
		/// </summary>
		public int DrawXObject(int pageId, int xobjectId, NRect rect)
		{
			PdfObject obj = Store.Get(xobjectId);
			if (obj == null)
				throw new ArgumentException("No object with ID " + Num(xobjectId) + ".");
			double l = Math.Min(rect.Left, rect.Right), b = Math.Min(rect.Bottom, rect.Top);
			double w = Math.Abs(rect.Right - rect.Left), h = Math.Abs(rect.Top - rect.Bottom);
			string name = "Iabc" + Num(xobjectId);
			string cm;
			string subtype;
			AtomOps.TryGetName(AtomOps.DictGet(obj.Atom, "Subtype"), out subtype);
			if (subtype == "Form")
			{
				double[] box = new double[] { 0, 0, 1, 1 };
				NAtom bbox = Store.Resolve(AtomOps.DictGet(obj.Atom, "BBox"));
				for (int i = 0; i < 4 && i < AtomOps.ArrayCount(bbox); i++)
					AtomOps.TryGetNumber(Store.Resolve(AtomOps.ArrayGet(bbox, i)), out box[i]);
				double bw = Math.Abs(box[2] - box[0]), bh = Math.Abs(box[3] - box[1]);
				double s = bw > 0 && bh > 0 ? Math.Min(w / bw, h / bh) : 1;
				double x = l + (w - bw * s) / 2 - Math.Min(box[0], box[2]) * s;
				double y = b + (h - bh * s) / 2 - Math.Min(box[1], box[3]) * s;
				cm = Num(s) + " 0 0 " + Num(s) + " " + Num(x) + " " + Num(y) + " cm";
			}
			else
				cm = Num(w) + " 0 0 " + Num(h) + " " + Num(l) + " " + Num(b) + " cm";
			Dictionary<string, int> xobjects = new Dictionary<string, int>();
			xobjects[name] = xobjectId;
			return AddContent(pageId, cm + "\n/" + name + " Do", null, xobjects, null);
		}

		/// <summary>
		/// Make a form XObject of a page of another document: its content and, copied into this
		/// document, the objects its resources use. The form's box is the page's crop box (or
		/// media box), cut to rect when rect is given. Returns the form's ID.
		/// </summary>
		public int AddPageForm(NDoc source, int sourcePageId, NRect rect)
		{
			PdfObject page = source.Store.Get(sourcePageId);
			if (page == null || PdfTypes.TypeOf(page) != ObjectType.Page)
				throw new ArgumentException("No page with ID " + Num(sourcePageId) + " in the document to draw.");
			string box = source.GetPageBox(sourcePageId, "CropBox");
			if (box.Length == 0)
				box = source.GetPageBox(sourcePageId, "MediaBox");
			if (box.Length == 0)
				box = "0 0 612 792";
			if (rect != null && Math.Abs(rect.Right - rect.Left) > 0 && Math.Abs(rect.Top - rect.Bottom) > 0)
				box = rect.String;
			List<byte> content = new List<byte>();
			NAtom contents = source.Store.Resolve(AtomOps.DictGet(page.Atom, "Contents"));
			List<NAtom> parts = new List<NAtom>();
			if (AtomOps.IsArray(contents))
				for (int i = 0; i < AtomOps.ArrayCount(contents); i++)
					parts.Add(AtomOps.ArrayGet(contents, i));
			else if (!AtomOps.IsNull(contents))
				parts.Add(AtomOps.DictGet(page.Atom, "Contents"));
			foreach (NAtom part in parts)
			{
				PdfObject s = source.Store.Deref(part);
				if (s == null || s.Data == null)
					continue;
				content.AddRange(NStreamObject.DecodeAll(s, true));
				content.Add((byte)'\n');
			}
			Dictionary<int, int> map = new Dictionary<int, int>();
			NAtom resources = CopyFrom(source, PdfPages.Inherited(page, "Resources"), map);
			PdfObject form = new PdfObject(AtomOps.Parse("<< /Type /XObject /Subtype /Form /FormType 1 /BBox [" + box + "] /Filter /FlateDecode >>"));
			AtomOps.DictSet(form.Atom, "Resources", AtomOps.IsNull(resources) ? AtomOps.NewDict() : resources);
			form.Data = PdfFilters.FlateEncode(content.ToArray());
			return Store.Add(form);
		}

		/// <summary>
		/// A copy of an atom of another document, with the objects it refers to copied into this
		/// one (each once, by map) and the references renumbered.
		/// </summary>
		private NAtom CopyFrom(NDoc source, NAtom atom, Dictionary<int, int> map)
		{
			if (atom.IsNull)
				return atom;
			int id;
			if (AtomOps.TryGetRef(atom, out id))
			{
				int copied;
				if (map.TryGetValue(id, out copied))
					return AtomOps.NewRef(copied, 0);
				PdfObject obj = source.Store.Get(id);
				if (obj == null)
					return AtomOps.NewNull();
				PdfObject copy = obj.Clone();
				copied = Store.Add(copy);
				map[id] = copied;
				// Pages are not followed: a /Parent or /P entry would pull in the whole document.
				copy.Atom = CopyFrom(source, obj.Atom, map);
				return AtomOps.NewRef(copied, 0);
			}
			if (AtomOps.IsDict(atom))
			{
				NAtom dict = AtomOps.NewDict();
				foreach (string key in atom.GetKeys())
				{
					if (key == "Parent" || key == "P")
						continue;
					AtomOps.DictSet(dict, key, CopyFrom(source, atom.GetValue(key), map));
				}
				return dict;
			}
			if (AtomOps.IsArray(atom))
			{
				NAtom array = AtomOps.NewArray();
				for (int i = 0; i < atom.Count; i++)
					AtomOps.ArrayAdd(array, CopyFrom(source, atom.GetItem(i), map));
				return array;
			}
			return AtomOps.Clone(atom);
		}

		#endregion

		/// <summary>
		/// The object number of the catalog's outline root, made when there is none.
		/// </summary>
		public int GetOutlines()
		{
			PdfObject catalog = Store.Get(Root);
			int id;
			if (AtomOps.TryGetRef(AtomOps.DictGet(catalog.Atom, "Outlines"), out id) && Store.Get(id) != null)
				return id;
			id = Store.Add(new PdfObject(AtomOps.Parse("<< /Type /Outlines /Count 0 >>")));
			AtomOps.DictSet(catalog.Atom, "Outlines", AtomOps.NewRef(id, 0));
			return id;
		}

		/// <summary>A number as PDF writes it.</summary>
		internal static string Num(double v)
		{
			return NRect.Format(Math.Round(v, 4));
		}

		/// <summary>Text as a PDF literal string in WinAnsiEncoding.</summary>
		internal static string PdfString(string text)
		{
			StringBuilder s = new StringBuilder("(");
			foreach (char c in text)
			{
				byte b = NFont.ToWinAnsi(c);
				if (b == '(' || b == ')' || b == '\\')
					s.Append('\\').Append((char)b);
				else if (b < 32 || b > 126)
					s.Append('\\').Append(Convert.ToString(b, 8).PadLeft(3, '0'));
				else
					s.Append((char)b);
			}
			return s.Append(')').ToString();
		}
	}
}
