/*
 * Wraps a PDF dictionary atom as an FDF page with a required array of FDFTemplateElement items
 * (EntryTemplates) and an optional untyped element (EntryInfo). Both entries are looked up lazily
 * and cached in their fields until ClearCache clears them. Validate reports a missing template
 * array, then validates each non-null template in order, lending the array this element's
 * validation context for the loop. After that it validates EntryInfo if it is present. Nested
 * try/finally blocks reset the array's and this element's ValidationContext and call Finish, even
 * after an exception or an early return.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Resources;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class FDFPageElement: Element
	{
		#region Construction

		public FDFPageElement()
		{ }

		public FDFPageElement(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host) : this()
		{
			// Throws ArgumentException whenever Assign returns false, including for any atom that
			// is not a DictAtom.
			if (!this.Assign(atom, host)) throw new System.ArgumentException(am.bkh(-420744256));
		}

		public FDFPageElement(WebAlvetor.ABCpdf11.Objects.IndirectObject obj) : this()
		{
			if (!this.Assign(obj)) throw new System.ArgumentException(am.bkh(-420744436));
		}

		public FDFPageElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) this.Indirect = true;
			if (options == CreationOptions.Direct) this.Indirect = false;
			// Default leaves Indirect unchanged. The dictionary is created in relation's host, so
			// relation must not be null.
			this.Create(relation.Host);
		}

		#endregion

		#region Core

		public override bool Assign(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host)
		{
			// Binding succeeds only when the base accepts the pair and the Atom is a DictAtom.
			return base.Assign(atom, host) && this.Atom is WebAlvetor.ABCpdf11.Atoms.DictAtom;
		}
		public override object Clone()
		{
			return WebAlvetor.ABCpdf11.Elements.Element.Clone<FDFPageElement>(this, Indirect);
		}

		#endregion

		#region Construction

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Only the templates key is required; the info key appears only in GetEntryVersion and
			// Validate.
			entries.AddRange(new string [] { am.bkh(-420792521) });
		}

		#endregion

		#region Entries

		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base class decides first. Only if it answers PDFUnknown are the templates and
			// info keys mapped to PDF10, and any other key stays PDFUnknown.
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.PDFUnknown) return ret;
			if (entry == am.bkh(-420792521))
			{
				ret = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420805571))
			{
				ret = PDFVersion.PDF10;
			}
			return ret;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FDFTemplateElement> mEntryTemplates;
		/// <summary>
		/// Passes a null factory and false for all three flags, unlike EntryFields in
		/// FDFTemplateElement. A null lookup is not cached, so each get retries until the entry
		/// exists.
		/// </summary>
		public ArrayElement<FDFTemplateElement> EntryTemplates { get { if (this.mEntryTemplates == null) this.mEntryTemplates = this.GetArrayElement<FDFTemplateElement>(am.bkh(-420792521), false, false, false, (WebAlvetor.ABCpdf11.Elements.Element.Factory)null); return this.mEntryTemplates; } set { this.mEntryTemplates = this.SetArrayElement<FDFTemplateElement>(am.bkh(-420792521), false, false, false, (WebAlvetor.ABCpdf11.Elements.Element.Factory)null, value); } }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryInfo;
		/// <summary>
		/// Typed as plain Element and given no factory, so no more specific wrapper is chosen for
		/// this entry.
		/// </summary>
		public Element EntryInfo { get { if (this.mEntryInfo == null) this.mEntryInfo = this.GetElement<Element>(am.bkh(-420805571), false, (WebAlvetor.ABCpdf11.Elements.Element.Factory)null); return this.mEntryInfo; } set { this.mEntryInfo = this.SetElement<Element>(am.bkh(-420805571), false, (WebAlvetor.ABCpdf11.Elements.Element.Factory)null, value); } }
		
		#endregion

		#region Validation

		public override void Validate(Validation validation)
		{
			try
			{
				// An early return here still runs the finally block, which clears
				// ValidationContext and calls Finish.
				if (!validation.Start(this)) return;
				// Remaining normal validation
				base.Validate(validation);
				// Needed by various utility functions
				this.ValidationContext = validation;
				// Required entry EntryTemplates
				validation.Start(am.bkh(-420792521));
				ArrayElement<FDFTemplateElement> templates = this.EntryTemplates;
				// A missing array is reported, but validation still goes on to EntryInfo.
				if (templates == null) validation.ReportMissingRequiredEntry();
				if (templates != null)
				{
					// Count is read once, so the loop covers only the items present at this point.
					int count = templates.Count;
					try
					{
						// mEntryTemplates is the same object as templates, because the getter has
						// just filled it. The array holds this element's context only for the
						// loop, and the inner finally clears it even if a template throws.
						this.mEntryTemplates.ValidationContext = this.ValidationContext;
						for (int index = 0; index < count; ++index) { FDFTemplateElement template = templates[index];
							// Null slots are skipped without a report.
							if (template != null) template.Validate(validation); }
					}
					finally
					{
						this.mEntryTemplates.ValidationContext = null;
					}
				}
				// Optional entry EntryInfo
				validation.Start(am.bkh(-420805571));
				Element info = this.EntryInfo;
				// EntryInfo is optional, so null is not reported.
				if (info != null) info.Validate(validation);
			}
			catch (System.Exception ex)
			{
				// Exceptions are recorded against this element instead of propagating, and the
				// finally block still runs.
				validation.ReportException(this, ex);
				return;
			}
			finally
			{
				// Important we don't pass any references around validation elements are mutable
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}
		
		#endregion

		#region Flush

		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping both caches makes the next gets reread their entries from the dictionary.
			this.mEntryTemplates = null;
			this.mEntryInfo = null;
		}
		
		#endregion
	}
}
