/*
 * Wraps a list field dictionary, adding EntryTI, a nullable number, and EntryI, a cached integer
 * list, to the base field entries. EntryI's key is added to the required entries. Validate reads
 * the list item by item under this element's validation context. GetEntryVersion assigns the two
 * keys their versions after the base class has had its turn.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	public class ListFieldElement : FieldElement
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<int> mEntryI;
		/// <summary>
		/// Defaults to an indirect object. The relation constructor changes this only for the
		/// Direct or Indirect options.
		/// </summary>
		public ListFieldElement() : base() { Indirect = true; }
		public ListFieldElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
		public ListFieldElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
		public ListFieldElement(Element relation, Element.CreationOptions options = CreationOptions.Default) : this() { 
			if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		public override object Clone()
		{
			return Element.Clone<ListFieldElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// The required key is the same one EntryI reads, so that list counts as required on
			// top of the base field's entries.
			entries.AddRange(new string[] { am.bkh(-420743416) });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.None) return ver;
			// EntryTI's key maps to PDF10 and EntryI's key to PDF14; a version returned by the
			// base class wins over both.
			if (entry == am.bkh(-420749256)) ver = PDFVersion.PDF10;
			else if (entry == am.bkh(-420743416)) ver = PDFVersion.PDF14;
			return ver;
		}
		public override void Validate(Element.Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420749256));{
					var value = EntryTI;
				}
				validation.Start(am.bkh(-420743416));{
					var value = EntryI;
					if (value != null)
					{
						var count = value.Count;
						// The list's own context is set only while its items are read in the loop
						// and is cleared in finally even if an item read throws.
						mEntryI.ValidationContext = ValidationContext;
						try
						{
							for (var i = 0; i < count; ++i)
							{
								var item_ = value[i];
							}
						}
						finally
						{
							mEntryI.ValidationContext = null;
						}
					}
				}
			}
			catch(Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		// TI num
		public int? EntryTI 
		{ 
			get { return GetNum(am.bkh(-420749256)); }
			set { SetNum(am.bkh(-420749256), value); } 
		}
		// I ints
		public IList<int> EntryI 
		{
			get
			{
				// Stored numbers are exposed as ints. The list stays cached until ClearCache runs
				// or the setter replaces it.
				if (mEntryI == null) mEntryI = GetAtomicArrayElement<int>(am.bkh(-420743416), false, AtomicTypes.Numbers);
				return mEntryI;
			}
			set 
			{ 
				mEntryI = SetAtomicArrayElement<int>(am.bkh(-420743416), AtomicTypes.Numbers, mEntryI, value); 
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
			// Resets the cached list so the next EntryI read fetches it from the dictionary again.
			mEntryI = null;
		}
	}
}
