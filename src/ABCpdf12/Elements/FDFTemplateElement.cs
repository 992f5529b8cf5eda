/*
 * Wraps a PDF dictionary atom as a typed element with three entries: a required
 * FDFNamedPageReferenceElement, an optional array of field elements built through
 * ElementFactories.FieldElementFromAtom, and an optional nullable boolean. The reference and array
 * wrappers are cached in fields and dropped by ClearCache, while the boolean is read straight from
 * the dictionary on each access. Validate reports a missing reference, validates the reference and
 * each non-null field in turn, and reads the boolean without checking it.
 */
namespace WebAlvetor.ABCpdf12.Elements
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using WebAlvetor.ABCpdf12.Atoms;
	using WebAlvetor.ABCpdf12.Objects;
	public class FDFTemplateElement : Element
	{
		#region construction
		public FDFTemplateElement()
		{
		}
		public FDFTemplateElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
		}
		public FDFTemplateElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}
		public FDFTemplateElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			else if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && (Atom is DictAtom);
		}
		public override object Clone()
		{
			return Clone(this, Indirect);
		}
		#endregion
		#region required
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Only the reference key is required; the fields array and the boolean may be absent.
			entries.AddRange(new []
			{
				am.bkh(-420792537),
			});
		}
		/// <summary>
		/// All three keys map to PDF 1.0 unless the base class already knows a version for the key.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;
			if (entry == am.bkh(-420792537)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420792778)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420792558)) return PDFVersion.PDF10;
			return version;
		}
		#endregion
		#region validation
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				// base
				base.Validate(validation);
				// validation
				ValidationContext = validation;
				// TRef
				validation.Start(am.bkh(-420792537));
				FDFNamedPageReferenceElement entryTRef = EntryTRef;
				// A missing reference is reported. A present one is validated recursively, which
				// in turn checks that its own string entry is present.
				if (entryTRef == null) validation.ReportMissingRequiredEntry();
				if (entryTRef != null) entryTRef.Validate(validation);
				// Fields
				validation.Start(am.bkh(-420792778));
				ArrayElement<FieldElement> entryFields = EntryFields;
				// A missing fields array is not reported, since its key is not in the required
				// list.
				if (entryFields != null)
				{
					int entryFieldsCount = entryFields.Count;
					try
					{
						// The cached field and the local are the same object after EntryFields
						// runs. The inner finally clears the array's context even if a field's
						// validation throws.
						mEntryFields.ValidationContext = ValidationContext;
						for (int entryFieldsIndex = 0; entryFieldsIndex < entryFieldsCount; entryFieldsIndex++)
						{
							FieldElement entryFieldsItem = entryFields[entryFieldsIndex];
							if (entryFieldsItem != null) entryFieldsItem.Validate(validation);
						}
					}
					finally { mEntryFields.ValidationContext = null; }
				}
				// Rename
				validation.Start(am.bkh(-420792558));
				// The value is read but not checked, so no report is ever made for this key.
				bool? entryRename = EntryRename;
				return;
			}
			catch (Exception ex){ validation.ReportException(this, ex); }
			finally
			{
				// cleanup
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region entries
		public FDFNamedPageReferenceElement EntryTRef
		{
			get
			{
				if (mEntryTRef == null) mEntryTRef = GetElement<FDFNamedPageReferenceElement>(am.bkh(-420792537), false, null);
				return mEntryTRef;
			}
			set { mEntryTRef = SetElement(am.bkh(-420792537), false, null, value); }
		}
		public ArrayElement<FieldElement> EntryFields
		{
			get
			{
				// The first flag is true here, unlike the template array, and items are built
				// through FieldElementFromAtom; the setter passes the same arguments, so reads and
				// writes agree.
				if (mEntryFields == null) mEntryFields = GetArrayElement<FieldElement>(am.bkh(-420792778), true, false, false, ElementFactories.FieldElementFromAtom);
				return mEntryFields;
			}
			set { mEntryFields = SetArrayElement(am.bkh(-420792778), true, false, false, ElementFactories.FieldElementFromAtom, value); }
		}
		/// <summary>
		/// Not cached: each get reads the dictionary and each set writes it through SetBool.
		/// </summary>
		public bool? EntryRename
		{
			get { return GetBool(am.bkh(-420792558)); }
			set { SetBool(am.bkh(-420792558), value); }
		}
		#endregion
		#region caching
		/// <summary>
		/// The boolean entry has no cache, so only the reference and array wrappers are cleared.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryTRef = null;
			mEntryFields = null;
		}
		#endregion
		#region fields
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected FDFNamedPageReferenceElement mEntryTRef;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<FieldElement> mEntryFields;
		#endregion
	}
}
