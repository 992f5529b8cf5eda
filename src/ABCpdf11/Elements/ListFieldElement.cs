using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents a ListField.
	/// </summary>
	public class ListFieldElement : FieldElement
	{
		/// <summary>
		/// Initializes a new instance of the ListFieldElement class.
		/// </summary>
		public ListFieldElement()
		{
			// List fields are created as indirect objects unless the relation constructor is told
			// otherwise.
			Indirect = true;
		}
		/// <summary>
		/// Initializes a new instance of the ListFieldElement class.
		/// </summary>
		public ListFieldElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("atom");
		}
		/// <summary>
		/// Initializes a new instance of the ListFieldElement class.
		/// </summary>
		public ListFieldElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("obj");
		}
		/// <summary>
		/// Initializes a new instance of the ListFieldElement class,
		/// creating in the same document as the relation.
		/// </summary>
		public ListFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;

			Create(relation.Host);
		}
		/// <summary>
		/// The Clone() method creates a new element of the same value.
		/// </summary>
		public override object Clone()
		{
			return Element.Clone<ListFieldElement>(this, Indirect);
		}

		#region Framework
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
		}
		/// <summary>
		/// Returns the required version for the specified entry.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0)
				return version;

			switch (entry)
			{
				case "I": version = PDFVersion.PDF14; break;
				case "TI": version = PDFVersion.PDF10; break;
			}

			return version;
		}
		/// <summary>
		/// Validates the element. 
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				ValidationContext = validation;

				validation.Start("TI");
				// TI is read only so its getter checks it while ValidationContext is set.
				var ti = EntryTI;

				validation.Start("I");
				var i = EntryI;
				if (i != null)
				{
					int n = i.Count;
					// The index array gets the context only while its items are read, so each read
					// can report a bad item. The finally block detaches it even on failure.
					try
					{
						mEntryI.ValidationContext = ValidationContext;
						for (int j = 0; j < n; ++j)
						{
							int x = i[j];
						}
					}
					finally
					{
						mEntryI.ValidationContext = null;
					}
				}

			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Entry Properties
		/// <summary>
		/// Get/Set the optional TI entry.  
		/// (Optional; PDF 1.5) For scrollable list boxes, the top index (the index in the Opt array of the first option visible in the list). Default value: 0.
		/// </summary>
		public int? EntryTI
		{
			get { return GetNum("TI"); }
			set { SetNum("TI", value); }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryI;
		/// <summary>
		/// (Optional; PDF 1.4) An array of integers representing the zero-based indices in the Opt array of the currently selected option item or items. Single-selection list boxes shall contain exactly one index; multiple-selection list boxes may contain more than one. This entry should be used in preference to V when there are duplicate export values. 
		/// The array’s values should be sorted in ascending order; viewer applications should not depend on this being true.
		/// </summary>
		public IList<int> EntryI
		{
			get
			{
				if (mEntryI == null)
					mEntryI = GetAtomicArrayElement<int>("I", false, AtomicTypes.Numbers);
				return mEntryI;
			}
			set
			{
				// The old cached array is handed over so the setter can reuse it; the result
				// replaces the cache.
				mEntryI = SetAtomicArrayElement<int>("I", AtomicTypes.Numbers, mEntryI, value);
			}
		}
		#endregion

		#region Framework
		/// <summary>
		/// Clears all caches back to the document file.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryI = null;
		}
		#endregion
	}
}
