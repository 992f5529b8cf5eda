// Stand-in for the native engine (see README, "Stand-ins"): form field values. A field's full
// name joins the /T of it and its /Parent fields with '.'; its value is /V (inherited through
// /Parent) as text; setting a value writes /V as a name for buttons and as a text string
// otherwise, on the field that holds /T. Appearance streams are not regenerated.
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>Form field values (managed stand-in).</summary>
	internal static class PdfFields
	{
		/// <summary>An entry of a field, looked up through /Parent.</summary>
		public static NAtom Inherited(PdfObject field, string key)
		{
			PdfStore store = field.Store;
			HashSet<PdfObject> seen = new HashSet<PdfObject>();
			for (PdfObject f = field; f != null && seen.Add(f); f = store == null ? null : store.Deref(AtomOps.DictGet(f.Atom, "Parent")))
			{
				NAtom value = AtomOps.DictGet(f.Atom, key);
				if (!AtomOps.IsNull(value)) return store == null ? value : store.Resolve(value);
			}
			return default(NAtom);
		}

		public static string FullName(PdfObject field)
		{
			List<string> parts = new List<string>();
			PdfStore store = field.Store;
			HashSet<PdfObject> seen = new HashSet<PdfObject>();
			for (PdfObject f = field; f != null && seen.Add(f); f = store == null ? null : store.Deref(AtomOps.DictGet(f.Atom, "Parent")))
			{
				string t;
				if (AtomOps.TryGetString(store == null ? AtomOps.DictGet(f.Atom, "T") : store.Resolve(AtomOps.DictGet(f.Atom, "T")), out t)) parts.Insert(0, t);
			}
			return string.Join(".", parts);
		}

		public static string Value(PdfObject field)
		{
			NAtom v = Inherited(field, "V");
			string text;
			if (AtomOps.TryGetString(v, out text) || AtomOps.TryGetName(v, out text)) return text;
			return AtomOps.IsNull(v) ? string.Empty : AtomOps.ToText(v);
		}

		public static void SetValue(PdfObject field, string value)
		{
			PdfStore store = field.Store;
			PdfObject holder = field;
			HashSet<PdfObject> seen = new HashSet<PdfObject>();
			while (holder != null && seen.Add(holder) && AtomOps.IsNull(AtomOps.DictGet(holder.Atom, "T")))
			{
				PdfObject parent = store == null ? null : store.Deref(AtomOps.DictGet(holder.Atom, "Parent"));
				if (parent == null) break;
				holder = parent;
			}
			string type;
			AtomOps.TryGetName(Inherited(field, "FT"), out type);
			AtomOps.DictSet(holder.Atom, "V", type == "Btn" ? AtomOps.NewName(value ?? "Off") : AtomOps.NewString(value ?? string.Empty));
		}
	}
}
