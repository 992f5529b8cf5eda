using System;
using System.Collections.Generic;
using System.Linq;
using WebAlvetor.ABCpdf13;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Wrapper for an FDF named page reference dictionary.
	/// </summary>
	public class FDFNamedPageReferenceElement : Element
	{
		#region Construction
		/// <summary>
		/// Create an empty FDFNamedPageReferenceElement wrapper.
		/// </summary>
		public FDFNamedPageReferenceElement()
			: base()
		{
		}

		/// <summary>
		/// Create an FDFNamedPageReferenceElement wrapper.
		/// </summary>
		/// <param name="atom">Atom to create container for.</param>
		/// <param name="host">The indirect object that hosts the element.</param>
		public FDFNamedPageReferenceElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign returns false for a non-dictionary atom, so the constructor turns that into
			// an ArgumentException instead of leaving a wrapper with no dictionary.
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256));
		}

		/// <summary>
		/// Create an FDFNamedPageReferenceElement wrapper.
		/// </summary>
		/// <param name="obj">Indirect object holding an appropriate dictionary.</param>
		public FDFNamedPageReferenceElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkh(-420744436));
		}

		/// <summary>
		/// Create an FDFNamedPageReferenceElement wrapper.
		/// </summary>
		/// <param name="relation">The element to be related to.</param>
		/// <param name="options">The creation options to use.</param>
		public FDFNamedPageReferenceElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Default leaves Indirect as the base class set it; only Indirect or Direct override
			// it before Create runs.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Overrides
		/// <summary>
		/// Assign from an atom.
		/// </summary>
		/// <param name="atom">Atom to create container for.</param>
		/// <param name="host">The indirect object that hosts the element.</param>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// A wrapper is only accepted when the base assignment succeeds and the atom is a
			// dictionary, so an array or scalar atom makes Assign return false.
			return base.Assign(atom, host) && Atom as DictAtom != null;
		}

		/// <summary>
		/// Create and return a clone.
		/// </summary>
		public override object Clone()
		{
			return Clone<FDFNamedPageReferenceElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new[] { am.bkh(-420805212) });
		}

		/// <summary>
		/// Get the PDF version for specified entry.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			// A version already set by the base class for this entry wins, so the entries below
			// only decide keys the base reports as Any.
			if (ret != PDFVersion.Any)
				return ret;
			// The entry keys come from am.bkh, so GetEntryVersion, GetRequiredEntries, Validate
			// and the property accessors must pass the same argument for the same entry, or the
			// version and required checks will look at a different key than the accessors.
			if (entry == am.bkh(-420805212))
				ret = PDFVersion.PDF10;
			if (entry == am.bkh(-420757864))
				ret = PDFVersion.PDF10;
			return ret;
		}
		/// <summary>
		/// Validate against a Validation object
		/// </summary>
		/// <param name="validation">The Validation object to use</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// ValidationContext is set only after base.Validate, and the finally block always
				// clears it, even when validation.Start returns false early or an exception is
				// caught.
				ValidationContext = validation;

				validation.Start(am.bkh(-420805212));
				// The name is required, so a missing entry is reported but validation goes on to
				// the file specification.
				if (EntryName == null)
					validation.ReportMissingRequiredEntry();

				validation.Start(am.bkh(-420757864));
				if (EntryF != null)
					EntryF.Validate(validation);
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

		#region Public Entries
		
		/// <summary>
		/// Get or set Name entry.
		/// </summary>
		public string EntryName {
			get { return GetString(am.bkh(-420805212)); }
			set { SetString(am.bkh(-420805212), value); }
		}
		
		/// <summary>
		/// Get or set F entry.
		/// </summary>
		public FileSpecificationElement EntryF {
			get {
				// The file specification is read once and cached; ClearCache must reset mEntryF or
				// a later read returns the stale wrapper.
				if (mEntryF == null)
					mEntryF = GetElement<FileSpecificationElement>(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory);
				return mEntryF; 
			}
			// The setter stores whatever SetElement returns, so the cache follows the value
			// actually written to the dictionary.
			set { mEntryF = SetElement(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory, value); }
		}
		#endregion
	
		#region Clearing
		/// <summary>
		/// Clear cached references to other objects.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryF = null;
		}
		#endregion
	
		#region Protected Members
		/// <summary>
		/// Cached value of F.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;
		#endregion
	
    }
}
