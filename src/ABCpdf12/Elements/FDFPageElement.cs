/*
 * Wraps a PDF dictionary atom as a typed element holding a required array of FDFTemplateElement
 * items and an optional untyped element, both cached after their first read. Binding fails unless
 * the atom is a DictAtom, and creation from a related element places a new dictionary in that
 * element's host. Validate checks that the template array exists, then validates each non-null
 * template in order while lending its own ValidationContext to the array. It finally validates the
 * optional element. ClearCache discards both cached wrappers.
 */
namespace WebAlvetor.ABCpdf12.Elements
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using WebAlvetor.ABCpdf12.Atoms;
	using WebAlvetor.ABCpdf12.Objects;
	public class FDFPageElement : Element
	{
		#region construction
		public FDFPageElement()
		{
		}
		public FDFPageElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
		}
		public FDFPageElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}
		public FDFPageElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
		/// <summary>
		/// Only the templates key is required; the key behind EntryInfo may be absent.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new []
			{
				am.bkh(-420792521),
			});
		}
		/// <summary>
		/// Keys unknown to both this class and the base fall through with PDFVersion.None.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;
			if (entry == am.bkh(-420792521)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420805571)) return PDFVersion.PDF10;
			return version;
		}
		#endregion
		#region validation
		public override void Validate(Validation validation)
		{
			try
			{
				// If Start returns false, all checks are skipped, but the outer finally still
				// calls Finish.
				if (!validation.Start(this)) return;
				// base
				base.Validate(validation);
				// validation
				ValidationContext = validation;
				// Templates
				validation.Start(am.bkh(-420792521));
				ArrayElement<FDFTemplateElement> entryTemplates = EntryTemplates;
				// A missing array is reported and the per-item loop is skipped; an empty array
				// passes without any report.
				if (entryTemplates == null) validation.ReportMissingRequiredEntry();
				if (entryTemplates != null)
				{
					// The count is read once, so the loop covers the number of items present at
					// that moment.
					int entryTemplatesCount = entryTemplates.Count;
					try
					{
						// This sets the cached field rather than the local, but they are the same
						// object because EntryTemplates has just filled mEntryTemplates. The inner
						// finally clears the array's context even if an item's validation throws.
						mEntryTemplates.ValidationContext = ValidationContext;
						for (int entryTemplatesIndex = 0; entryTemplatesIndex < entryTemplatesCount; entryTemplatesIndex++)
						{
							FDFTemplateElement entryTemplatesItem = entryTemplates[entryTemplatesIndex];
							// Null items are skipped without any report.
							if (entryTemplatesItem != null) entryTemplatesItem.Validate(validation);
						}
					}
					finally { mEntryTemplates.ValidationContext = null; }
				}
				// Info
				validation.Start(am.bkh(-420805571));
				Element entryInfo = EntryInfo;
				// The optional entry is read as a plain Element, so it gets only whatever checks
				// that object's own Validate performs.
				if (entryInfo != null) entryInfo.Validate(validation);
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
		public ArrayElement<FDFTemplateElement> EntryTemplates
		{
			get
			{
				// The three false flags and the null factory are passed unchanged to
				// SetArrayElement as well, so reads and writes use the same settings.
				if (mEntryTemplates == null) mEntryTemplates = GetArrayElement<FDFTemplateElement>(am.bkh(-420792521), false, false, false, null);
				return mEntryTemplates;
			}
			set { mEntryTemplates = SetArrayElement(am.bkh(-420792521), false, false, false, null, value); }
		}
		public Element EntryInfo
		{
			get
			{
				if (mEntryInfo == null) mEntryInfo = GetElement<Element>(am.bkh(-420805571), false, null);
				return mEntryInfo;
			}
			set { mEntryInfo = SetElement(am.bkh(-420805571), false, null, value); }
		}
		#endregion
		#region caching
		/// <summary>
		/// Both cached wrappers are cleared so later reads rebuild them from the dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryTemplates = null;
			mEntryInfo = null;
		}
		#endregion
		#region fields
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<FDFTemplateElement> mEntryTemplates;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryInfo;
		#endregion
	}
}
