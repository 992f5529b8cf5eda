/*
 * Wraps a type 5 halftone dictionary, which names a Default halftone alongside entries under other
 * keys. AnyEntryOK lets keys outside the known set stay in the dictionary. Validate treats every
 * such key as a child halftone: it builds the child through the autodetect factory and validates
 * it. The Default entry is cached in a field that ClearCache drops.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class Type5HalftoneElement : HalftoneElement
	{
		/// <summary>
		/// Cached Default halftone, built on the first read of EntryDefault.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected HalftoneElement mEntryDefault;

		public Type5HalftoneElement()
		{
			// Indirect is not set here, so new instances keep whatever the base class gives them.
			AnyEntryOK = true;
		}
		public Type5HalftoneElement(Atom atom, Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(PDFKey);
		}
		public Type5HalftoneElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(PDFKey);
		}
		public Type5HalftoneElement(Element relation, Element.CreationOptions options = Element.CreationOptions.Default) : this()
		{
			if (options == Element.CreationOptions.Indirect) Indirect = true;
			if (options == Element.CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		public override object Clone()
		{
			return Clone(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { "HalftoneType", "HalftoneName", "Default" });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Undetermined) return version;
			// Type, HalftoneType, HalftoneName and Default map to PDF 1.0. Any other key stays
			// Undetermined unless the base knows it.
			switch (entry)
			{
				case "Type": version = PDFVersion.PDF10; break;
				case "HalftoneType": version = PDFVersion.PDF10; break;
				case "HalftoneName": version = PDFVersion.PDF10; break;
				case "Default": version = PDFVersion.PDF10; break;
			}
			return version;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Type");
				string entryType = EntryType;
				// Type is optional; only a present value other than Halftone is reported.
				if (entryType != "Halftone" && entryType != null) validation.ReportIncorrectEntryValue(entryType);
				validation.Start("HalftoneType");
				int? entryHalftoneType = EntryHalftoneType;
				if (!entryHalftoneType.HasValue) validation.ReportMissingRequiredEntry();
				// A present HalftoneType other than 5, say 6, is reported as "6".
				if (entryHalftoneType != null && entryHalftoneType != 5) validation.ReportIncorrectEntryValue(entryHalftoneType.ToString());

				validation.Start("HalftoneName");
				string entryHalftoneName = EntryHalftoneName;

				validation.Start("Default");
				HalftoneElement entryDefault = EntryDefault;
				// A missing Default is reported as missing; a present one is validated
				// recursively.
				if (entryDefault == null) validation.ReportMissingRequiredEntry();
				if (entryDefault != null) entryDefault.Validate(validation);

				// Every key other than the four fixed ones is read as a halftone and validated.
				// When FromAtom gives null for a key, nothing is reported for it.
				foreach (KeyValuePair<string, Atom> item in DictAtom)
				{
					validation.Start(item.Key);
					switch (item.Key)
					{
						case "Type": case "HalftoneType": case "HalftoneName": case "Default": break;
						default:
							{
								HalftoneElement childHalftone = FromAtom<HalftoneElement>(ElementFactories.AutodetectFactory, item.Value, Host, item.Key);
								if (childHalftone != null) childHalftone.Validate(validation);
								break;
							}
					}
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
		public string EntryHalftoneName { get { return GetString("HalftoneName"); } set { SetString("HalftoneName", value); } }
		/// <summary>
		/// The getter builds the element once through the autodetect factory and reuses it until
		/// ClearCache runs or the setter replaces it.
		/// </summary>
		public HalftoneElement EntryDefault { get { if (mEntryDefault == null) mEntryDefault = GetElement<HalftoneElement>("Default", false, ElementFactories.AutodetectFactory); return mEntryDefault; } set { mEntryDefault = SetElement("Default", false, ElementFactories.AutodetectFactory, value); } }
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryDefault = null;
		}
	}
}
