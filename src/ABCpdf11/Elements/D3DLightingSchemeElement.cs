/*
 * Wraps a PDF dictionary of Type 3DLightingScheme whose only required entry is Subtype, and checks
 * that Subtype is one of a fixed set of scheme names. Assign rejects any atom that is not a
 * dictionary, and both entries are plain name reads with no cached state.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Handlers;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
#pragma warning disable 1591

	public class D3DLightingSchemeElement : Element
	{
		#region ConstructorsAndFields

		public D3DLightingSchemeElement() { }
		public D3DLightingSchemeElement(Atom atom, IndirectObject host)
			: this() { if (!Assign(atom, host)) { throw new ArgumentException("The supplied PDF object type does not match that required by the new element."); } }
		public D3DLightingSchemeElement(IndirectObject obj)
			: this() { if (!Assign(obj)) { throw new ArgumentException("The supplied PDF object type does not match that required by the new element."); } }
		public D3DLightingSchemeElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() { if (options == CreationOptions.Indirect) { Indirect = true; } if (options == CreationOptions.Direct) { Indirect = false; } Create(relation.Host); }
		/// <summary>
		/// The atom must be a DictAtom and also pass the base check; otherwise the Atom-based
		/// constructors throw.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && (Atom is DictAtom);
		}

		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		internal override void GetRequiredEntries(List<String> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new String[] { "Subtype" });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion res = base.GetEntryVersion(entry);
			// Both listed keys map to PDF10, the value that reached the switch, so the result
			// always equals the base result.
			if (res != PDFVersion.PDF10) return res;
			switch (entry)
			{
				case "Type":
					return PDFVersion.PDF10;
				case "Subtype":
					return PDFVersion.PDF10;
			}
			return res;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Type");
				string entryType = this.EntryType;
				if (entryType != null && entryType != "3DLightingScheme")
				{
					validation.ReportIncorrectEntryValue(entryType);
				}
				validation.Start("Subtype");
				string entrySubtype = this.EntrySubtype;
				// Subtype is required, so null reports a missing entry.
				if (entrySubtype == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				// A present value outside the twelve listed names is reported, and the comparison
				// is case-sensitive: Day passes, while day is reported.
				if (entrySubtype != null && entrySubtype != "Artwork" && entrySubtype != "None" && entrySubtype != "White" && entrySubtype != "Day" && entrySubtype != "Night" && entrySubtype != "Hard" && entrySubtype != "Primary" && entrySubtype != "Blue" && entrySubtype != "Red" && entrySubtype != "Cube" && entrySubtype != "CAD" && entrySubtype != "Headlamp")
				{
					validation.ReportIncorrectEntryValue(entrySubtype);
				}
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region PDFElementProperties

		public string EntryType { get { return GetName("Type"); } set { SetName("Type", value); } }
		public string EntrySubtype { get { return GetName("Subtype"); } set { SetName("Subtype", value); } }
		#endregion
		/// <summary>
		/// Only the base cache is cleared, since this class caches no entries of its own.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
