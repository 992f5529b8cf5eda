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
	/// Wrapper for an FDF template dictionary.
	/// </summary>
	public class FDFTemplateElement : Element
	{
		#region Construction
		/// <summary>
		/// Create an empty FDFTemplateElement wrapper.
		/// </summary>
		public FDFTemplateElement()
			: base()
		{
		}

		/// <summary>
		/// Create an FDFTemplateElement wrapper.
		/// </summary>
		/// <param name="atom">Atom to create container for.</param>
		/// <param name="host">The indirect object that hosts the element.</param>
		public FDFTemplateElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256));
		}

		/// <summary>
		/// Create an FDFTemplateElement wrapper.
		/// </summary>
		/// <param name="obj">Indirect object holding an appropriate dictionary.</param>
		public FDFTemplateElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkh(-420744436));
		}

		/// <summary>
		/// Create an FDFTemplateElement wrapper.
		/// </summary>
		/// <param name="relation">The element to be related to.</param>
		/// <param name="options">The creation options to use.</param>
		public FDFTemplateElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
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
			return base.Assign(atom, host) && Atom as DictAtom != null;
		}

		/// <summary>
		/// Create and return a clone.
		/// </summary>
		public override object Clone()
		{
			return Clone<FDFTemplateElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new[] { am.bkh(-420792537) });
		}

		/// <summary>
		/// Get the PDF version for specified entry.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.Any)
				return ret;
			if (entry == am.bkh(-420792537))
				ret = PDFVersion.PDF10;
			if (entry == am.bkh(-420792778))
				ret = PDFVersion.PDF10;
			if (entry == am.bkh(-420792558))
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
				ValidationContext = validation;

				validation.Start(am.bkh(-420792537));
				var TRef = EntryTRef;
				// The template reference is required, so a missing entry is reported, and a
				// present one is validated as a named page reference.
				if (TRef == null)
					validation.ReportMissingRequiredEntry();
				if (TRef != null)
					TRef.Validate(validation);

				validation.Start(am.bkh(-420792778));
				var fields = EntryFields;
				if (fields != null)
				{
					var count = fields.Count;
					try
					{
						// This uses the cached field rather than the local copy; it is only valid
						// because reading EntryFields just filled mEntryFields.
						mEntryFields.ValidationContext = ValidationContext;
						// Fields items are checked one by one while the array holds this element's
						// context; null items are skipped.
						for (int i = 0; i < count; i++)
						{
							var child = fields[i];
							if (child != null)
								child.Validate(validation);
						}
					}
					finally
					{
						mEntryFields.ValidationContext = null;
					}
				}

				validation.Start(am.bkh(-420792558));
				// The rename flag is a nullable bool, so reading it here checks nothing beyond the
				// value being readable; a read failure lands in the catch.
				var Rename = EntryRename;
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
		/// Get or set TRef entry.
		/// </summary>
		public FDFNamedPageReferenceElement EntryTRef {
			get {
				if (mEntryTRef == null)
					mEntryTRef = GetElement<FDFNamedPageReferenceElement>(am.bkh(-420792537), false, null);
				return mEntryTRef; 
			}
			set { mEntryTRef = SetElement(am.bkh(-420792537), false, null, value); }
		}
		
		/// <summary>
		/// Get or set Fields entry.
		/// </summary>
		public ArrayElement<FieldElement> EntryFields {
			get {
				if (mEntryFields == null)
					mEntryFields = GetArrayElement<FieldElement>(am.bkh(-420792778), true, false, false, ElementFactories.FieldElementFromAtom);
				return mEntryFields; 
			}
			set { mEntryFields = SetArrayElement(am.bkh(-420792778), true, false, false, ElementFactories.FieldElementFromAtom, value); }
		}
		
		/// <summary>
		/// Get or set Rename entry.
		/// </summary>
		public bool? EntryRename {
			// GetBool returns null when the entry is absent, so the flag has three states: true,
			// false and not set.
			get { return GetBool(am.bkh(-420792558)); }
			set { SetBool(am.bkh(-420792558), value); }
		}
		#endregion
	
		#region Clearing
		/// <summary>
		/// Clear cached references to other objects.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Rename is read straight from the dictionary each time, so only the TRef and Fields
			// caches need clearing.
			mEntryTRef = null;
			mEntryFields = null;
		}
		#endregion
	
		#region Protected Members
		/// <summary>
		/// Cached value of TRef.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FDFNamedPageReferenceElement mEntryTRef;
		/// <summary>
		/// Cached value of Fields.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FieldElement> mEntryFields;
		#endregion
	
    }
}
