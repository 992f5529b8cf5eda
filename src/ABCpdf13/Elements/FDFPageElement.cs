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
	/// Wrapper for an FDF page dictionary.
	/// </summary>
	public class FDFPageElement : Element
	{
		#region Construction
		/// <summary>
		/// Create an empty FDFPageElement wrapper.
		/// </summary>
		public FDFPageElement()
			: base()
		{
		}

		/// <summary>
		/// Create an FDFPageElement wrapper.
		/// </summary>
		/// <param name="atom">Atom to create container for.</param>
		/// <param name="host">The indirect object that hosts the element.</param>
		public FDFPageElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256));
		}

		/// <summary>
		/// Create an FDFPageElement wrapper.
		/// </summary>
		/// <param name="obj">Indirect object holding an appropriate dictionary.</param>
		public FDFPageElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkh(-420744436));
		}

		/// <summary>
		/// Create an FDFPageElement wrapper.
		/// </summary>
		/// <param name="relation">The element to be related to.</param>
		/// <param name="options">The creation options to use.</param>
		public FDFPageElement(Element relation, CreationOptions options = CreationOptions.Default)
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
			return Clone<FDFPageElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new[] { am.bkh(-420792521) });
		}

		/// <summary>
		/// Get the PDF version for specified entry.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.Any)
				return ret;
			if (entry == am.bkh(-420792521))
				ret = PDFVersion.PDF10;
			if (entry == am.bkh(-420805571))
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

				validation.Start(am.bkh(-420792521));
				var templates = EntryTemplates;
				if (templates == null)
					validation.ReportMissingRequiredEntry();
				// An absent template array is reported as missing and then skipped, so the loop
				// below only runs over an existing array.
				if (templates != null)
				{
					// Count is taken once before the loop, so a null item is skipped rather than
					// ending the loop early.
					var count = templates.Count;
					try
					{
						// The array shares this element's context while its items are checked, and
						// the finally block clears it even if an item throws.
						mEntryTemplates.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							var child = templates[i];
							if (child != null)
								child.Validate(validation);
						}
					}
					finally
					{
						mEntryTemplates.ValidationContext = null;
					}
				}

				validation.Start(am.bkh(-420805571));
				var info = EntryInfo;
				// The info entry is optional and generic, so it is validated only when present and
				// without a specific element type.
				if (info != null)
					info.Validate(validation);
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
		/// Get or set Templates entry.
		/// </summary>
		public ArrayElement<FDFTemplateElement> EntryTemplates {
			get {
				if (mEntryTemplates == null)
					mEntryTemplates = GetArrayElement<FDFTemplateElement>(am.bkh(-420792521), false, false, false, null);
				return mEntryTemplates; 
			}
			set { mEntryTemplates = SetArrayElement(am.bkh(-420792521), false, false, false, null, value); }
		}
		
		/// <summary>
		/// Get or set Info entry.
		/// </summary>
		public Element EntryInfo {
			get {
				if (mEntryInfo == null)
					mEntryInfo = GetElement<Element>(am.bkh(-420805571), false, null);
				return mEntryInfo; 
			}
			set { mEntryInfo = SetElement(am.bkh(-420805571), false, null, value); }
		}
		#endregion
	
		#region Clearing
		/// <summary>
		/// Clear cached references to other objects.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Both cached wrappers must be dropped together so the next reads rebuild them from
			// the current dictionary.
			mEntryTemplates = null;
			mEntryInfo = null;
		}
		#endregion
	
		#region Protected Members
		/// <summary>
		/// Cached value of Templates.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FDFTemplateElement> mEntryTemplates;
		/// <summary>
		/// Cached value of Info.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryInfo;
		#endregion
	
    }
}
