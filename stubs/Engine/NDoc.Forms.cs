// Stand-in for the native engine (see README, "Stand-ins"): the form and tagging part of NDoc.
// It gives each terminal form field whose widgets lie on more than one page a field of its own
// per page (MakeFieldsUnique), hands out the document-level counter the tagging code takes its
// marked-content IDs from, and keeps the NeedAppearances setting in the form dictionary. It does not rename fields that are shared between documents, or
// regenerate appearances.
using System.Collections.Generic;
using System.Globalization;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal sealed partial class NDoc
	{
		/// <summary>The document-level setting that gives the next unique ID each time it is read.</summary>
		private const string UidSetting = "XmpUid";

		private int mUid;

		/// <summary>The document-level setting held in the form dictionary as its NeedAppearances flag.</summary>
		private const string NeedAppearancesSetting = "NeedAppearances";

		/// <summary>
		/// The document-level settings that are not plain stored values: the next unique ID of
		/// the document (0, 1, 2 and so on, one each read), and the form's NeedAppearances flag
		/// ("true" or "false").
		/// </summary>
		private bool GetFormSetting(string path, out string value)
		{
			value = null;
			if (path == UidSetting)
				value = (mUid++).ToString(CultureInfo.InvariantCulture);
			else if (path == NeedAppearancesSetting)
			{
				NAtom form = PdfForms.Get(Store, Store.Get(Root).Atom, PdfForms.AcroFormKey);
				bool flag;
				value = AtomOps.TryGetBool(Store.Resolve(AtomOps.DictGet(form, "NeedAppearances")), out flag) && flag ? "true" : "false";
			}
			return value != null;
		}

		/// <summary>
		/// Sets the form's NeedAppearances flag (making the form dictionary when there is none);
		/// false for every other setting, which is stored as it is.
		/// </summary>
		private bool SetFormSetting(string path, string value)
		{
			if (path != NeedAppearancesSetting) return false;
			bool flag = value == "true" || value == "1";
			PdfObject catalog = Store.Get(Root);
			NAtom form = PdfForms.Get(Store, catalog.Atom, PdfForms.AcroFormKey);
			if (!AtomOps.IsDict(form))
			{
				if (!flag) return true;
				form = AtomOps.NewDict();
				PdfForms.Set(catalog.Atom, PdfForms.AcroFormKey, AtomOps.NewRef(Store.Add(new PdfObject(form)), 0));
			}
			if (flag) AtomOps.DictSet(form, "NeedAppearances", AtomOps.NewBool(true));
			else AtomOps.DictRemove(form, "NeedAppearances");
			return true;
		}

		/// <summary>
		/// Gives every terminal field whose widgets lie on more than one page a field per page.
		/// The widgets on the first of those pages stay with the field; those on each further page
		/// move to a copy of the field, named by the field's partial name followed by the token
		/// and a number (for the token "_C": "name_C1", "name_C2", ...), next to it in its parent.
		/// </summary>
		public void MakeFieldsUnique(string token)
		{
			PdfObject catalog = Store.Get(Root);
			NAtom form = PdfForms.Get(Store, catalog.Atom, PdfForms.AcroFormKey);
			NAtom fields = PdfForms.Get(Store, form, PdfForms.FieldsKey);
			if (!AtomOps.IsArray(fields)) return;
			// Which page each widget is on, from the pages' Annots arrays.
			Dictionary<int, int> widgetPages = new Dictionary<int, int>();
			foreach (PdfObject page in PageList())
			{
				NAtom annots = Store.Resolve(AtomOps.DictGet(page.Atom, "Annots"));
				for (int i = 0; i < AtomOps.ArrayCount(annots); i++)
				{
					int id;
					if (AtomOps.TryGetRef(AtomOps.ArrayGet(annots, i), out id) && !widgetPages.ContainsKey(id))
						widgetPages[id] = page.Id;
				}
			}
			HashSet<int> seen = new HashSet<int>();
			SplitFields(fields, 0, widgetPages, token, seen);
		}

		private void SplitFields(NAtom list, int parentId, Dictionary<int, int> widgetPages, string token, HashSet<int> seen)
		{
			// The list grows while copies are added, so its count is read again each time round.
			for (int i = 0; i < AtomOps.ArrayCount(list); i++)
			{
				int id;
				if (!AtomOps.TryGetRef(AtomOps.ArrayGet(list, i), out id) || !seen.Add(id)) continue;
				PdfObject field = Store.Get(id);
				if (field == null) continue;
				NAtom kids = PdfForms.Get(Store, field.Atom, PdfForms.KidsKey);
				if (!AtomOps.IsArray(kids)) continue;
				// Kids with a partial name are fields; the others are the field's widgets.
				List<int> widgets = new List<int>();
				for (int k = 0; k < AtomOps.ArrayCount(kids); k++)
				{
					int kidId;
					if (!AtomOps.TryGetRef(AtomOps.ArrayGet(kids, k), out kidId)) continue;
					PdfObject kid = Store.Get(kidId);
					if (kid != null && AtomOps.IsNull(PdfForms.GetRaw(kid.Atom, PdfForms.NameKey)))
						widgets.Add(kidId);
				}
				if (widgets.Count < AtomOps.ArrayCount(kids))
				{
					SplitFields(kids, id, widgetPages, token, seen);
					continue;
				}
				i += SplitField(field, list, i, widgets, widgetPages, token);
			}
		}

		/// <summary>
		/// Moves the widgets of a terminal field on each page after the first into a copy of the
		/// field inserted after it in the list. Returns the number of copies.
		/// </summary>
		private int SplitField(PdfObject field, NAtom list, int index, List<int> widgets, Dictionary<int, int> widgetPages, string token)
		{
			List<int> pages = new List<int>();
			Dictionary<int, List<int>> byPage = new Dictionary<int, List<int>>();
			foreach (int w in widgets)
			{
				int page;
				if (!widgetPages.TryGetValue(w, out page)) page = 0;
				if (!byPage.ContainsKey(page))
				{
					pages.Add(page);
					byPage[page] = new List<int>();
				}
				byPage[page].Add(w);
			}
			if (pages.Count < 2) return 0;
			string name;
			if (!AtomOps.TryGetString(PdfForms.Get(Store, field.Atom, PdfForms.NameKey), out name)) name = string.Empty;
			NAtom kept = AtomOps.NewArray();
			foreach (int w in byPage[pages[0]])
				AtomOps.ArrayAdd(kept, AtomOps.NewRef(w, 0));
			PdfForms.Set(field.Atom, PdfForms.KidsKey, kept);
			for (int p = 1; p < pages.Count; p++)
			{
				NAtom copy = AtomOps.Clone(field.Atom);
				PdfForms.Set(copy, PdfForms.NameKey, AtomOps.NewString(name + token + p.ToString(CultureInfo.InvariantCulture)));
				NAtom kids = AtomOps.NewArray();
				PdfForms.Set(copy, PdfForms.KidsKey, kids);
				int copyId = Store.Add(new PdfObject(copy));
				foreach (int w in byPage[pages[p]])
				{
					AtomOps.ArrayAdd(kids, AtomOps.NewRef(w, 0));
					PdfForms.Set(Store.Get(w).Atom, PdfForms.ParentKey, AtomOps.NewRef(copyId, 0));
				}
				AtomOps.ArrayInsert(list, index + p, AtomOps.NewRef(copyId, 0));
			}
			return pages.Count - 1;
		}
	}
}
