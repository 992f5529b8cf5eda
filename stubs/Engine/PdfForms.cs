// Stand-in for the native engine (see README, "Stand-ins"): the interactive form (AcroForm)
// paths that Catalog and Field read and write through NIndirectObject: the names and IDs of all
// fields, a field's full name, type, value and options, building a widget's appearance streams
// from its field, and stamping a widget (its normal appearance drawn into the page at its
// rectangle, and the widget taken off the page). An entry is looked up under the key the library's
// own form code writes (a hidden-string token, see README, "Stand-ins") and then under its
// standard PDF name, so forms written by the library and forms read from files are both found;
// it writes under the token. It does not format values or run field scripts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static class PdfForms
	{
		internal static readonly string AcroFormKey = global::am.bkh(-420746284);
		internal static readonly string FieldsKey = global::am.bkh(-420792778);
		internal static readonly string KidsKey = global::am.bkh(-420772470);
		internal static readonly string ParentKey = global::am.bkh(-420760770);
		internal static readonly string NameKey = global::am.bkh(-420746848);
		internal static readonly string TypeKey = global::am.bkh(-420792858);
		internal static readonly string FlagsKey = global::am.bkh(-420745576);
		internal static readonly string ValueKey = global::am.bkh(-420746856);
		internal static readonly string OptionsKey = global::am.bkh(-420758183);
		internal static readonly string AppearanceKey = global::am.bkh(-420792561);
		internal static readonly string QuaddingKey = global::am.bkh(-420792463);
		internal static readonly string ResourcesKey = global::am.bkh(-420804902);
		internal static readonly string CharacteristicsKey = global::am.bkh(-420785959);
		/// <summary>The name of the off state of the library's check boxes.</summary>
		internal static readonly string OffState = global::am.bkh(-420778778);
		/// <summary>The standard names of the keys above, for forms read from files.</summary>
		private static readonly Dictionary<string, string> sStandardNames = new Dictionary<string, string>
		{
			{ AcroFormKey, "AcroForm" }, { FieldsKey, "Fields" }, { KidsKey, "Kids" }, { ParentKey, "Parent" },
			{ NameKey, "T" }, { TypeKey, "FT" }, { FlagsKey, "Ff" }, { ValueKey, "V" }, { OptionsKey, "Opt" },
			{ AppearanceKey, "DA" }, { QuaddingKey, "Q" }, { ResourcesKey, "DR" }, { CharacteristicsKey, "MK" },
		};

		/// <summary>The separator between the names in a list of field names.</summary>
		internal static readonly string NameSeparator = global::am.bkh(-420773171);

		private const int MaxDepth = 100;

		/// <summary>Every field of the form, parents before their kids.</summary>
		internal static List<PdfObject> AllFields(PdfObject catalog)
		{
			List<PdfObject> result = new List<PdfObject>();
			PdfStore store = catalog.Store;
			if (store == null) return result;
			NAtom form = Get(store, catalog.Atom, AcroFormKey);
			Collect(store, Get(store, form, FieldsKey), result, new HashSet<int>(), 0);
			return result;
		}

		private static void Collect(PdfStore store, NAtom list, List<PdfObject> result, HashSet<int> seen, int depth)
		{
			if (depth > MaxDepth) return;
			for (int i = 0; i < AtomOps.ArrayCount(list); i++)
			{
				PdfObject field = store.Deref(AtomOps.ArrayGet(list, i));
				if (field == null || !seen.Add(field.Id)) continue;
				result.Add(field);
				Collect(store, Get(store, field.Atom, KidsKey), result, seen, depth + 1);
			}
		}

		/// <summary>The full names of the named fields, each once, escaped and joined by the separator.</summary>
		internal static string FieldNames(PdfObject catalog)
		{
			StringBuilder sb = new StringBuilder();
			HashSet<string> names = new HashSet<string>();
			foreach (PdfObject field in AllFields(catalog))
			{
				string partial;
				if (!AtomOps.TryGetString(Entry(field, NameKey), out partial)) continue;
				string name = FullName(field);
				if (!names.Add(name)) continue;
				if (sb.Length > 0) sb.Append(NameSeparator);
				sb.Append(Escape(name));
			}
			return sb.ToString();
		}

		/// <summary>A name with backslashes and the characters of the separator escaped by a backslash.</summary>
		private static string Escape(string name)
		{
			StringBuilder sb = new StringBuilder();
			foreach (char c in name)
			{
				if (c == '\\' || NameSeparator.IndexOf(c) >= 0) sb.Append('\\');
				sb.Append(c);
			}
			return sb.ToString();
		}

		/// <summary>
		/// The options of a choice field (of each item of Opt, its text, or the text shown of an
		/// [export shown] pair), escaped and joined by the separator; null when it has none.
		/// </summary>
		internal static string Options(PdfObject field)
		{
			NAtom opt = Entry(field, OptionsKey);
			if (!AtomOps.IsArray(opt)) return null;
			List<string> items = new List<string>();
			for (int i = 0; i < AtomOps.ArrayCount(opt); i++)
			{
				NAtom item = field.Store.Resolve(AtomOps.ArrayGet(opt, i));
				if (AtomOps.IsArray(item)) item = field.Store.Resolve(AtomOps.ArrayGet(item, AtomOps.ArrayCount(item) - 1));
				string text;
				items.Add(Escape(AtomOps.TryGetString(item, out text) ? text : string.Empty));
			}
			return string.Join(NameSeparator, items);
		}

		/// <summary>The IDs of all the fields, comma separated.</summary>
		internal static string FieldIDs(PdfObject catalog)
		{
			List<string> ids = new List<string>();
			foreach (PdfObject field in AllFields(catalog))
				ids.Add(field.Id.ToString(System.Globalization.CultureInfo.InvariantCulture));
			return string.Join(",", ids);
		}

		/// <summary>The partial names of the field and its parents, outermost first, joined by dots.</summary>
		internal static string FullName(PdfObject field)
		{
			List<string> parts = new List<string>();
			for (PdfObject f = field; f != null && parts.Count <= MaxDepth; f = Parent(f))
			{
				string partial;
				if (AtomOps.TryGetString(Entry(f, NameKey), out partial) && partial.Length > 0)
					parts.Insert(0, partial);
			}
			return string.Join(".", parts);
		}

		/// <summary>
		/// The kind of field, as the token the library compares it with (text, list, combo,
		/// radio, checkbox, push button, signature); empty when it is not a field.
		/// </summary>
		internal static string FieldType(PdfObject field)
		{
			string type;
			if (!AtomOps.TryGetName(Inherited(field, TypeKey), out type)) return string.Empty;
			double d;
			int flags = AtomOps.TryGetNumber(Inherited(field, FlagsKey), out d) ? (int)d : 0;
			switch (type)
			{
				case "Tx": return global::am.bkh(-420758265);
				case "Ch": return global::am.bkh((flags & 131072) != 0 ? -420758261 : -420758158);
				case "Btn":
					if ((flags & 65536) != 0) return global::am.bkh(-420758209);
					return global::am.bkh((flags & 32768) != 0 ? -420758241 : -420758228);
				case "Sig": return global::am.bkh(-420758167);
			}
			return string.Empty;
		}

		/// <summary>The value of the field (inherited from its parents): text, or the name of a state.</summary>
		internal static string GetValue(PdfObject field)
		{
			NAtom v = Inherited(field, ValueKey);
			string text;
			if (AtomOps.TryGetString(v, out text) || AtomOps.TryGetName(v, out text)) return text;
			return string.Empty;
		}

		/// <summary>Sets the value: a name for buttons, text for other fields.</summary>
		internal static void SetValue(PdfObject field, string value)
		{
			string type;
			bool button = AtomOps.TryGetName(Inherited(field, TypeKey), out type) && type == "Btn";
			Set(field.Atom, ValueKey, button ? AtomOps.NewName(value ?? string.Empty) : AtomOps.NewString(value ?? string.Empty));
		}

		/// <summary>
		/// Draws the annotation's normal appearance (the state named by AS where there are
		/// several) into its page, scaled from the appearance's BBox to the annotation's Rect,
		/// unless the annotation is hidden; then takes it off the page's Annots. Returns 1 when
		/// the annotation was on a page, else 0.
		/// </summary>
		internal static int Stamp(PdfObject annot)
		{
			PdfStore store = annot.Store;
			if (store == null) return 0;
			PdfObject page = store.Deref(AtomOps.DictGet(annot.Atom, "P"));
			if (page == null || !InAnnots(page, annot.Id))
			{
				page = null;
				foreach (PdfObject p in store.Doc.PageList())
					if (InAnnots(p, annot.Id)) { page = p; break; }
			}
			if (page == null) return 0;
			double flags;
			bool hidden = AtomOps.TryGetNumber(store.Resolve(AtomOps.DictGet(annot.Atom, "F")), out flags) && ((int)flags & 2) != 0;
			PdfObject appearance = NormalAppearance(annot);
			double[] rect = Box(store, annot.Atom, "Rect");
			if (!hidden && appearance != null && rect != null)
			{
				double[] bbox = Box(store, appearance.Atom, "BBox") ?? new double[] { 0, 0, rect[2] - rect[0], rect[3] - rect[1] };
				double sx = bbox[2] > bbox[0] ? (rect[2] - rect[0]) / (bbox[2] - bbox[0]) : 1;
				double sy = bbox[3] > bbox[1] ? (rect[3] - rect[1]) / (bbox[3] - bbox[1]) : 1;
				string name = "Stamp" + annot.Id.ToString(CultureInfo.InvariantCulture);
				string ops = string.Join(" ", Num(sx), "0 0", Num(sy), Num(rect[0] - bbox[0] * sx), Num(rect[1] - bbox[1] * sy), "cm /" + name + " Do");
				store.Doc.AddContent(page.Id, ops, null, new Dictionary<string, int> { { name, appearance.Id } }, null);
			}
			NAtom annots = store.Resolve(AtomOps.DictGet(page.Atom, "Annots"));
			for (int i = AtomOps.ArrayCount(annots) - 1; i >= 0; i--)
			{
				int id;
				if (AtomOps.TryGetRef(AtomOps.ArrayGet(annots, i), out id) && id == annot.Id)
					AtomOps.ArrayRemoveAt(annots, i);
			}
			return 1;
		}

		/// <summary>
		/// Builds the normal appearance of a widget from its field, in the widget's Rect. A text or
		/// choice field shows its value in the font and size of its DA (a size of 0 fits the height)
		/// with the font from the form's DR, aligned by Q; a multiline text field line by line from
		/// the top. A check box gets an on state (its MK caption in ZapfDingbats, a check by default)
		/// and an empty off state; a radio button a ring with a dot and the ring alone. The states
		/// keep the names the widget has ("Yes" and "Off" when it has none), and the state shown
		/// (AS) follows the field's value where it names one of them; a radio button whose group
		/// value names another button is off. Other annotations stay as they are. Returns an empty
		/// string (no error).
		/// </summary>
		internal static string UpdateAppearance(PdfObject annot)
		{
			PdfStore store = annot.Store;
			double[] rect = store == null ? null : Box(store, annot.Atom, "Rect");
			string type;
			if (rect == null || !AtomOps.TryGetName(Inherited(annot, TypeKey), out type)) return string.Empty;
			double w = rect[2] - rect[0], h = rect[3] - rect[1], d;
			int flags = AtomOps.TryGetNumber(Inherited(annot, FlagsKey), out d) ? (int)d : 0;
			NAtom form = Get(store, store.Get(store.Doc.Root).Atom, AcroFormKey);
			NAtom fonts = Get(store, Get(store, form, ResourcesKey), "Font");
			NFont metrics;
			if (type == "Tx" || type == "Ch")
			{
				string da;
				if (!AtomOps.TryGetString(Inherited(annot, AppearanceKey), out da) && !AtomOps.TryGetString(Get(store, form, AppearanceKey), out da)) da = "/Helv 0 Tf 0 g";
				List<string> parts = new List<string>(da.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
				int tf = parts.LastIndexOf("Tf");
				if (tf < 2) { parts.InsertRange(0, new[] { "/Helv", "0", "Tf" }); tf = 2; }
				string fontName = parts[tf - 2].TrimStart('/');
				NAtom font = FormFont(store, fonts, fontName, out metrics);
				bool multiline = type == "Tx" && (flags & 4096) != 0;
				double size;
				if (!double.TryParse(parts[tf - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out size) || size <= 0)
					size = multiline ? 12 : Math.Max(1, (h - 4) * 1000 / (metrics.Ascent - metrics.Descent));
				parts[tf - 1] = Num(size);
				string value = GetValue(annot);
				string[] lines = multiline ? value.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None) : new[] { value.Replace('\r', ' ').Replace('\n', ' ') };
				int q = AtomOps.TryGetNumber(Inherited(annot, QuaddingKey), out d) || AtomOps.TryGetNumber(Get(store, form, QuaddingKey), out d) ? (int)d : 0;
				double ascent = metrics.Ascent * size / 1000, descent = metrics.Descent * size / 1000;
				double y = multiline ? h - 2 - ascent : (h - ascent + descent) / 2 - descent;
				StringBuilder ops = new StringBuilder("/Tx BMC\nq 1 1 " + Num(w - 2) + " " + Num(h - 2) + " re W n\nBT\n" + string.Join(" ", parts) + "\n");
				foreach (string line in lines)
				{
					double width = metrics.Measure(line) * size / 1000;
					double x = q == 1 ? (w - width) / 2 : q == 2 ? w - 2 - width : 2;
					ops.Append("1 0 0 1 " + Num(x) + " " + Num(y) + " Tm " + NDoc.PdfString(line) + " Tj\n");
					y -= size * 1.15;
				}
				ops.Append("ET\nQ\nEMC");
				NAtom ap = AtomOps.NewDict();
				AtomOps.DictSet(ap, "N", AddForm(store, w, h, fontName, font, ops.ToString()));
				AtomOps.DictSet(annot.Atom, "AP", ap);
			}
			else if (type == "Btn" && (flags & 65536) == 0)
			{
				bool radio = (flags & 32768) != 0;
				NAtom states = store.Resolve(AtomOps.DictGet(store.Resolve(AtomOps.DictGet(annot.Atom, "AP")), "N"));
				string on = null, off = "Off";
				if (AtomOps.IsDict(states))
					foreach (string key in states.GetKeys())
						if (key == "Off" || key == OffState) off = key;
						else if (on == null) on = key;
				if (on == null) on = "Yes";
				double side = Math.Min(w, h);
				string ring = radio ? "0 g 1 w\n" + NDoc.OvalPath(Square(w, h, side - 1)) + " S\n" : string.Empty;
				NAtom onForm;
				if (radio)
					onForm = AddForm(store, w, h, null, default(NAtom), ring + NDoc.OvalPath(Square(w, h, side / 2)) + " f");
				else
				{
					string caption;
					if (!AtomOps.TryGetString(store.Resolve(AtomOps.DictGet(Get(store, annot.Atom, CharacteristicsKey), "CA")), out caption) || caption.Length == 0) caption = "4";
					NAtom font = FormFont(store, fonts, "ZaDb", out metrics);
					double size = side * 0.8;
					double x = (w - metrics.Measure(caption) * size / 1000) / 2, y = (h - metrics.CapHeight * size / 1000) / 2;
					onForm = AddForm(store, w, h, "ZaDb", font, "q BT /ZaDb " + Num(size) + " Tf 0 g 1 0 0 1 " + Num(x) + " " + Num(y) + " Tm " + NDoc.PdfString(caption) + " Tj ET Q");
				}
				NAtom n = AtomOps.NewDict();
				AtomOps.DictSet(n, on, onForm);
				AtomOps.DictSet(n, off, AddForm(store, w, h, null, default(NAtom), ring));
				NAtom ap = AtomOps.NewDict();
				AtomOps.DictSet(ap, "N", n);
				AtomOps.DictSet(annot.Atom, "AP", ap);
				string state, value;
				if (!AtomOps.TryGetName(store.Resolve(AtomOps.DictGet(annot.Atom, "AS")), out state) || state != on) state = off;
				if (AtomOps.TryGetName(Inherited(annot, ValueKey), out value) && (value == on || value == off || value == "Off" || radio)) state = value == on ? on : off;
				AtomOps.DictSet(annot.Atom, "AS", AtomOps.NewName(state));
			}
			return string.Empty;
		}

		/// <summary>
		/// The font of the form's DR under name, as it is held there; a new standard font (the one
		/// the name stands for, else Helvetica) when DR has none. metrics gives its widths.
		/// </summary>
		private static NAtom FormFont(PdfStore store, NAtom fonts, string name, out NFont metrics)
		{
			NAtom font = AtomOps.DictGet(fonts, name);
			string baseFont;
			AtomOps.TryGetName(store.Resolve(AtomOps.DictGet(store.Resolve(font), "BaseFont")), out baseFont);
			metrics = NFont.FindStandard(baseFont) ?? NFont.FindStandard(name) ?? NFont.FindStandard("Helvetica");
			if (AtomOps.IsNull(font))
				font = AtomOps.NewRef(store.Add(new PdfObject(AtomOps.Parse("<< /Type /Font /Subtype /Type1 /BaseFont /" + metrics.PostScriptName
					+ (metrics.Symbolic ? string.Empty : " /Encoding /WinAnsiEncoding") + " >>"))), 0);
			return font;
		}

		/// <summary>A form XObject of the size given, drawn by ops with the font (when named) as its resource; a reference to it.</summary>
		private static NAtom AddForm(PdfStore store, double w, double h, string fontName, NAtom font, string ops)
		{
			PdfObject form = new PdfObject(AtomOps.Parse("<< /Type /XObject /Subtype /Form /BBox [0 0 " + Num(w) + " " + Num(h) + "] /Resources << >> >>"));
			if (fontName != null)
			{
				NAtom fonts = AtomOps.NewDict();
				AtomOps.DictSet(fonts, fontName, font);
				AtomOps.DictSet(AtomOps.DictGet(form.Atom, "Resources"), "Font", fonts);
			}
			form.Data = AtomOps.Latin1.GetBytes(ops);
			return AtomOps.NewRef(store.Add(form), 0);
		}

		/// <summary>The square of the side given in the middle of a w by h box.</summary>
		private static NRect Square(double w, double h, double side)
		{
			NRect rect = new NRect();
			rect.Left = (w - side) / 2; rect.Bottom = (h - side) / 2; rect.Right = rect.Left + side; rect.Top = rect.Bottom + side;
			return rect;
		}

		private static bool InAnnots(PdfObject page, int id)
		{
			NAtom annots = page.Store.Resolve(AtomOps.DictGet(page.Atom, "Annots"));
			for (int i = 0; i < AtomOps.ArrayCount(annots); i++)
			{
				int item;
				if (AtomOps.TryGetRef(AtomOps.ArrayGet(annots, i), out item) && item == id) return true;
			}
			return false;
		}

		/// <summary>The normal appearance stream: AP N, or the state of it named by AS.</summary>
		private static PdfObject NormalAppearance(PdfObject annot)
		{
			PdfStore store = annot.Store;
			NAtom n = AtomOps.DictGet(store.Resolve(AtomOps.DictGet(annot.Atom, "AP")), "N");
			PdfObject stream = store.Deref(n);
			if (stream != null && stream.IsStream) return stream;
			string state;
			if (!AtomOps.TryGetName(store.Resolve(AtomOps.DictGet(annot.Atom, "AS")), out state)) return null;
			stream = store.Deref(AtomOps.DictGet(store.Resolve(n), state));
			return stream != null && stream.IsStream ? stream : null;
		}

		/// <summary>A rectangle entry as left, bottom, right, top; null when there is none.</summary>
		private static double[] Box(PdfStore store, NAtom dict, string key)
		{
			NAtom box = store.Resolve(AtomOps.DictGet(dict, key));
			if (AtomOps.ArrayCount(box) != 4) return null;
			double[] v = new double[4];
			for (int i = 0; i < 4; i++)
				if (!AtomOps.TryGetNumber(store.Resolve(AtomOps.ArrayGet(box, i)), out v[i])) return null;
			return new[] { Math.Min(v[0], v[2]), Math.Min(v[1], v[3]), Math.Max(v[0], v[2]), Math.Max(v[1], v[3]) };
		}

		private static string Num(double value)
		{
			return Math.Round(value, 5).ToString("0.#####", CultureInfo.InvariantCulture);
		}

		/// <summary>The entry under the key's token, or else under its standard name, resolved.</summary>
		internal static NAtom Get(PdfStore store, NAtom dict, string key)
		{
			NAtom atom = GetRaw(dict, key);
			return store == null ? atom : store.Resolve(atom);
		}

		/// <summary>The entry under the key's token, or else under its standard name, unresolved.</summary>
		internal static NAtom GetRaw(NAtom dict, string key)
		{
			NAtom atom = AtomOps.DictGet(dict, key);
			string standard;
			if (AtomOps.IsNull(atom) && sStandardNames.TryGetValue(key, out standard))
				atom = AtomOps.DictGet(dict, standard);
			return atom;
		}

		/// <summary>Sets the entry under the key it is held under: its standard name when only that is there, else the token.</summary>
		internal static void Set(NAtom dict, string key, NAtom value)
		{
			string standard;
			if (AtomOps.IsNull(AtomOps.DictGet(dict, key)) && sStandardNames.TryGetValue(key, out standard) && !AtomOps.IsNull(AtomOps.DictGet(dict, standard)))
				key = standard;
			AtomOps.DictSet(dict, key, value);
		}

		private static NAtom Entry(PdfObject obj, string key)
		{
			return Get(obj.Store, obj.Atom, key);
		}

		private static PdfObject Parent(PdfObject field)
		{
			return field.Store == null ? null : field.Store.Deref(GetRaw(field.Atom, ParentKey));
		}

		private static NAtom Inherited(PdfObject field, string key)
		{
			int depth = 0;
			for (PdfObject f = field; f != null && depth <= MaxDepth; f = Parent(f), depth++)
			{
				NAtom atom = Entry(f, key);
				if (!AtomOps.IsNull(atom)) return atom;
			}
			return default(NAtom);
		}
	}
}
