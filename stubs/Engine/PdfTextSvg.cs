// Stand-in for the native engine (see README, "Stand-ins"): the page content as SVG with text
// operators (ObjectMethod.ContentAsSvg, ContentAsSvgPlus, ContentAsSvgPlus2), which text
// extraction (PageContents, TextOperation) reads. The page's content layers are walked with the
// graphics and text state (q Q cm, BT ET, Tf Tc Tw Tz TL Ts Td TD Tm T*, Tj TJ ' ", g rg k); each
// shown string becomes one text element giving its text rendering matrix, font object and size,
// fill colour, character widths and where it is in which content stream. Element and attribute
// names are the library's hidden-string tokens that TextOperation reads, so they round-trip inside
// the library. Codes of simple fonts become characters through a ToUnicode map when the font has
// one, else through WinAnsiEncoding. Not rebuilt: clipping paths, marked content (artifacts,
// actual text), text inside form XObjects, and composite fonts without a ToUnicode map (their
// codes are given as they are).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>The engine's export of page text as SVG (managed stand-in).</summary>
	internal static class PdfTextSvg
	{
		/// <summary>
		/// The SVG of a page object for a content-as-SVG code (an empty string for other objects),
		/// as a CompressibleString; it stops growing at maxSize chars when maxSize is positive.
		/// </summary>
		public static CompressibleString get_PropCompressibleString(this NIndirectObject obj, ObjectMethod method, int flags, int index, int maxSize)
		{
			if (obj.O == null || obj.O.Store == null || PdfTypes.TypeOf(obj.O) != ObjectType.Page)
				return new CompressibleString(string.Empty);
			switch (method)
			{
				case ObjectMethod.ContentAsSvg:
				case ObjectMethod.ContentAsSvgPlus:
				case ObjectMethod.ContentAsSvgPlus2:
					string svg = PageToSvg(obj.O);
					if (maxSize > 0 && svg.Length > maxSize) svg = svg.Substring(0, maxSize);
					return new CompressibleString(svg);
				default:
					return new CompressibleString(string.Empty);
			}
		}

		private sealed class FontInfo
		{
			public int Id;
			public double[] Widths = new double[256];
			public bool HasWidths;
			public NFont Metrics;
			public bool TwoByte;
			public Dictionary<int, string> ToUnicode;
		}

		private sealed class State
		{
			public double[] Ctm = { 1, 0, 0, 1, 0, 0 };
			public string Fill = "0";
			public double Tc, Tw, Th = 1, TL, Ts, Tfs = 1;
			public FontInfo Font;

			public State Clone() { State s = (State)MemberwiseClone(); s.Ctm = (double[])Ctm.Clone(); return s; }
		}

		/// <summary>The SVG of a page: one text element for each string its content shows.</summary>
		internal static string PageToSvg(PdfObject page)
		{
			PdfStore store = page.Store;
			StringBuilder sb = new StringBuilder();
			string svg = pdfcontext.@string(768077620);
			sb.Append('<').Append(svg).Append(' ').Append(pdfcontext.@string(768017119)).Append("=\"1 0 0 1 0 0\">");
			NAtom resources = store.Resolve(PdfPages.Inherited(page, "Resources"));
			NAtom fontDict = store.Resolve(AtomOps.DictGet(resources, "Font"));
			Dictionary<string, FontInfo> fonts = new Dictionary<string, FontInfo>();
			NAtom contents = store.Resolve(AtomOps.DictGet(page.Atom, "Contents"));
			List<NAtom> parts = new List<NAtom>();
			if (AtomOps.IsArray(contents))
				for (int i = 0; i < AtomOps.ArrayCount(contents); i++) parts.Add(AtomOps.ArrayGet(contents, i));
			else if (!AtomOps.IsNull(contents))
				parts.Add(AtomOps.DictGet(page.Atom, "Contents"));
			State state = new State();
			Stack<State> saved = new Stack<State>();
			double[] tm = { 1, 0, 0, 1, 0, 0 }, tlm = { 1, 0, 0, 1, 0, 0 };
			foreach (NAtom part in parts)
			{
				PdfObject layer = store.Deref(part);
				if (layer == null || layer.Data == null) continue;
				byte[] data = NStreamObject.DecodeAll(layer, true);
				NAtom ops;
				// A layer that cannot be read as content gives no text; the other layers still do.
				try { ops = NAtom.NewFromContentStream(data, 0, data.Length); }
				catch (Exception) { continue; }
				int count = AtomOps.ArrayCount(ops);
				List<NAtom> args = new List<NAtom>();
				for (int i = 0; i < count; i++)
				{
					NAtom atom = AtomOps.ArrayGet(ops, i);
					if (!AtomOps.IsOperator(atom)) { args.Add(atom); continue; }
					string op = atom.GetText();
					switch (op)
					{
						case "q": saved.Push(state.Clone()); break;
						case "Q": if (saved.Count > 0) state = saved.Pop(); break;
						case "cm": if (args.Count == 6) state.Ctm = Multiply(Numbers(args), state.Ctm); break;
						case "g": state.Fill = ColorString(args, 255); break;
						case "rg": state.Fill = ColorString(args, 255); break;
						case "k": state.Fill = ColorString(args, 100); break;
						case "BT": tm = new double[] { 1, 0, 0, 1, 0, 0 }; tlm = (double[])tm.Clone(); break;
						case "Tc": if (args.Count == 1) state.Tc = Number(args[0]); break;
						case "Tw": if (args.Count == 1) state.Tw = Number(args[0]); break;
						case "Tz": if (args.Count == 1) state.Th = Number(args[0]) / 100; break;
						case "TL": if (args.Count == 1) state.TL = Number(args[0]); break;
						case "Ts": if (args.Count == 1) state.Ts = Number(args[0]); break;
						case "Tf":
							if (args.Count == 2)
							{
								string name;
								state.Font = AtomOps.TryGetName(args[0], out name) ? GetFont(store, fontDict, name, fonts) : null;
								state.Tfs = Number(args[1]);
							}
							break;
						case "Td":
						case "TD":
							if (args.Count == 2)
							{
								double tx = Number(args[0]), ty = Number(args[1]);
								if (op == "TD") state.TL = -ty;
								tlm = Multiply(new double[] { 1, 0, 0, 1, tx, ty }, tlm);
								tm = (double[])tlm.Clone();
							}
							break;
						case "Tm": if (args.Count == 6) { tlm = Numbers(args); tm = (double[])tlm.Clone(); } break;
						case "T*": tlm = Multiply(new double[] { 1, 0, 0, 1, 0, -state.TL }, tlm); tm = (double[])tlm.Clone(); break;
						case "'":
						case "\"":
							if (op == "\"" && args.Count == 3) { state.Tw = Number(args[0]); state.Tc = Number(args[1]); }
							tlm = Multiply(new double[] { 1, 0, 0, 1, 0, -state.TL }, tlm); tm = (double[])tlm.Clone();
							if (args.Count > 0) Show(sb, state, ref tm, args[args.Count - 1], layer.Id, i);
							break;
						case "Tj":
							if (args.Count == 1) Show(sb, state, ref tm, args[0], layer.Id, i);
							break;
						case "TJ":
							if (args.Count == 1)
							{
								for (int k = 0; k < AtomOps.ArrayCount(args[0]); k++)
								{
									NAtom item = AtomOps.ArrayGet(args[0], k);
									double adjust;
									if (AtomOps.TryGetNumber(item, out adjust))
										tm = Multiply(new double[] { 1, 0, 0, 1, -adjust / 1000 * state.Tfs * state.Th, 0 }, tm);
									else
										Show(sb, state, ref tm, item, layer.Id, i);
								}
							}
							break;
					}
					args.Clear();
				}
			}
			sb.Append("</").Append(svg).Append('>');
			return sb.ToString();
		}

		/// <summary>One text element for a shown string; the text matrix moves past it.</summary>
		private static void Show(StringBuilder sb, State state, ref double[] tm, NAtom str, int streamId, int offset)
		{
			if (str.IsNull || str.Type != AtomType.String) return;
			byte[] bytes = str.GetData() ?? new byte[0];
			FontInfo font = state.Font;
			StringBuilder text = new StringBuilder();
			List<int> widths = new List<int>();
			double advance = 0;
			double size = state.Tfs == 0 ? 1 : state.Tfs;
			int step = font != null && font.TwoByte ? 2 : 1;
			for (int i = 0; i + step <= bytes.Length; i += step)
			{
				int code = step == 2 ? (bytes[i] << 8) | bytes[i + 1] : bytes[i];
				string chars = Decode(font, code);
				double w0 = CodeWidth(font, code);
				double space = state.Tc + (step == 1 && code == 32 ? state.Tw : 0);
				double em = w0 / 1000 + space / size;
				advance += em * size * state.Th;
				// A code that gives several chars spreads its width over them.
				for (int c = 0; c < chars.Length; c++)
				{
					text.Append(chars[c]);
					widths.Add((int)Math.Round(em * 1000 / chars.Length));
				}
			}
			if (text.Length > 0)
			{
				double[] trm = Multiply(Multiply(new double[] { size * state.Th, 0, 0, size, 0, state.Ts }, tm), state.Ctm);
				string name = pdfcontext.@string(768006074);
				sb.Append('<').Append(name);
				Attr(sb, 768080231, Join(trm));
				Attr(sb, 768077672, (font == null ? 0 : font.Id).ToString(CultureInfo.InvariantCulture) + " " + NDoc.Num(state.Tfs));
				Attr(sb, 768077683, "0");
				Attr(sb, 768077660, state.Fill);
				Attr(sb, 768077646, state.Fill);
				StringBuilder w = new StringBuilder();
				foreach (int v in widths) { if (w.Length > 0) w.Append(','); w.Append(v.ToString(CultureInfo.InvariantCulture)); }
				Attr(sb, 768078670, w.ToString());
				Attr(sb, 768006096, streamId.ToString(CultureInfo.InvariantCulture));
				Attr(sb, 768077549, offset.ToString(CultureInfo.InvariantCulture));
				Attr(sb, 768077523, "1");
				sb.Append('>').Append(Escape(text.ToString())).Append("</").Append(name).Append('>');
			}
			tm = Multiply(new double[] { 1, 0, 0, 1, advance, 0 }, tm);
		}

		private static void Attr(StringBuilder sb, int id, string value)
		{
			sb.Append(' ').Append(pdfcontext.@string(id)).Append("=\"").Append(Escape(value)).Append('"');
		}

		private static string Escape(string text)
		{
			StringBuilder sb = new StringBuilder(text.Length);
			foreach (char c in text)
			{
				switch (c)
				{
					case '<': sb.Append("&lt;"); break;
					case '>': sb.Append("&gt;"); break;
					case '&': sb.Append("&amp;"); break;
					case '"': sb.Append("&quot;"); break;
					default:
						// Chars that XML cannot hold become '?'.
						sb.Append(c < 0x20 && c != '\t' && c != '\n' && c != '\r' || (c >= 0xD800 && c <= 0xDFFF) || c == 0xFFFE || c == 0xFFFF ? '?' : c);
						break;
				}
			}
			return sb.ToString();
		}

		private static string Decode(FontInfo font, int code)
		{
			string s;
			if (font != null && font.ToUnicode != null && font.ToUnicode.TryGetValue(code, out s)) return s;
			if (font != null && font.TwoByte) return ((char)code).ToString();
			return NFont.FromWinAnsi(code).ToString();
		}

		private static double CodeWidth(FontInfo font, int code)
		{
			if (font == null) return 500;
			if (font.HasWidths && code < 256 && font.Widths[code] > 0) return font.Widths[code];
			if (font.Metrics != null && code < 256 && !font.TwoByte) return font.Metrics.Width((byte)code);
			return font.TwoByte ? 1000 : 500;
		}

		private static FontInfo GetFont(PdfStore store, NAtom fontDict, string name, Dictionary<string, FontInfo> fonts)
		{
			FontInfo info;
			if (fonts.TryGetValue(name, out info)) return info;
			info = new FontInfo();
			NAtom entry = AtomOps.DictGet(fontDict, name);
			int id;
			if (AtomOps.TryGetRef(entry, out id)) info.Id = id;
			NAtom font = store.Resolve(entry);
			string subtype;
			info.TwoByte = AtomOps.TryGetName(AtomOps.DictGet(font, "Subtype"), out subtype) && subtype == "Type0";
			double first;
			NAtom widths = store.Resolve(AtomOps.DictGet(font, "Widths"));
			if (AtomOps.TryGetNumber(store.Resolve(AtomOps.DictGet(font, "FirstChar")), out first) && AtomOps.IsArray(widths))
			{
				for (int i = 0; i < AtomOps.ArrayCount(widths); i++)
				{
					double w;
					int code = (int)first + i;
					if (code >= 0 && code < 256 && AtomOps.TryGetNumber(store.Resolve(AtomOps.ArrayGet(widths, i)), out w)) { info.Widths[code] = w; info.HasWidths = true; }
				}
			}
			if (info.Id != 0 && store.Doc != null) info.Metrics = store.Doc.GetFont(info.Id);
			PdfObject toUnicode = store.Deref(AtomOps.DictGet(font, "ToUnicode"));
			if (toUnicode != null && toUnicode.Data != null) info.ToUnicode = PdfEncodings.ReadToUnicode(NStreamObject.DecodeAll(toUnicode, true));
			fonts[name] = info;
			return info;
		}

		private static double Number(NAtom atom)
		{
			double v;
			return AtomOps.TryGetNumber(atom, out v) ? v : 0;
		}

		private static double[] Numbers(List<NAtom> args)
		{
			double[] v = new double[args.Count];
			for (int i = 0; i < v.Length; i++) v[i] = Number(args[i]);
			return v;
		}

		/// <summary>A colour in the form XColor.String reads: components scaled to 255 (gray, RGB) or 100 (CMYK).</summary>
		private static string ColorString(List<NAtom> args, double scale)
		{
			StringBuilder sb = new StringBuilder();
			foreach (NAtom a in args)
			{
				if (sb.Length > 0) sb.Append(' ');
				sb.Append(NDoc.Num(Math.Round(Number(a) * scale, 3)));
			}
			return sb.Length == 0 ? "0" : sb.ToString();
		}

		private static string Join(double[] m)
		{
			StringBuilder sb = new StringBuilder();
			foreach (double v in m) { if (sb.Length > 0) sb.Append(' '); sb.Append(NDoc.Num(v)); }
			return sb.ToString();
		}

		/// <summary>The matrix m followed by n.</summary>
		private static double[] Multiply(double[] m, double[] n)
		{
			return new double[] {
				m[0] * n[0] + m[1] * n[2], m[0] * n[1] + m[1] * n[3],
				m[2] * n[0] + m[3] * n[2], m[2] * n[1] + m[3] * n[3],
				m[4] * n[0] + m[5] * n[2] + n[4], m[4] * n[1] + m[5] * n[3] + n[5] };
		}
	}
}
