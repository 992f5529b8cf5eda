/*
 * Wraps a PDF dictionary for one page of an FDF document, holding a required Templates array of
 * FDFTemplateElement and an optional Info entry of any element type. Constructors adopt an
 * existing dictionary atom or indirect object, or create a new one in another element's host, and
 * throw ArgumentException when the atom is not a dictionary. Both entries are wrapped lazily and
 * cached in fields that ClearCache resets. Validate reports a missing Templates array, validates
 * each non-null template in turn with the array carrying the same validation context, and then
 * validates Info if present.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
#pragma warning disable 1591
	public class FDFPageElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FDFTemplateElement> mEntryTemplates;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryInfo;
		public FDFPageElement() : base()
		{
		}
		public FDFPageElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(Errors.ErrorConstructor);
			}
		}
		public FDFPageElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(Errors.ErrorConstructor);
			}
		}
		/// <summary>
		/// Only the explicit Indirect and Direct options change Indirect; Default keeps the base
		/// setting.
		/// </summary>
		public FDFPageElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			Create(relation.Host);
		}
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone()
		{
			return Element.Clone<FDFPageElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<String> entries)
		{
			base.GetRequiredEntries(entries);
			// Templates is required; Info is not listed and so stays optional.
			entries.AddRange(new String[]
			{
				Names.TEMPLATES
			});
		}
		public override PDFVersion GetEntryVersion(String entry)
		{
			PDFVersion pdfversion = base.GetEntryVersion(entry);
			// The base class decides first; Templates and Info fall back to PDF10 only when it
			// returns Unknown.
			if (pdfversion != PDFVersion.Unknown)
			{
				return pdfversion;
			}
			if (entry == Names.TEMPLATES)
			{
				pdfversion = PDFVersion.PDF10;
			}
			else if (entry == Names.INFO)
			{
				pdfversion = PDFVersion.PDF10;
			}
			return pdfversion;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still runs the finally block, which calls Finish.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(Names.TEMPLATES);
				// Reading the property fills mEntryTemplates, so the field used below is non-null
				// whenever this local is.
				ArrayElement<FDFTemplateElement> entryTemplates = EntryTemplates;
				if (entryTemplates == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (entryTemplates != null)
				{
					// Count is read once; a template slot that yields null is skipped rather than
					// reported.
					int count = entryTemplates.Count;
					try
					{
						// The array shares this element's context only for the loop and is reset
						// in finally even if a template's validation throws.
						mEntryTemplates.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							FDFTemplateElement fdftemplateElement = entryTemplates[i];
							if (fdftemplateElement != null)
							{
								fdftemplateElement.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryTemplates.ValidationContext = null;
					}
				}
				validation.Start(Names.INFO);
				Element entryInfo = EntryInfo;
				if (entryInfo != null)
				{
					entryInfo.Validate(validation);
				}
			}
			catch (Exception ex)
			{
				// Any exception is recorded against this page instead of ending the whole
				// validation run.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public ArrayElement<FDFTemplateElement> EntryTemplates
		{
			get
			{
				if (mEntryTemplates == null)
				{
					// The array is wrapped without an element factory.
					mEntryTemplates = GetArrayElement<FDFTemplateElement>(Names.TEMPLATES, false, false, false, null);
				}
				return mEntryTemplates;
			}
			set
			{
				mEntryTemplates = SetArrayElement<FDFTemplateElement>(Names.TEMPLATES, false, false, false, null, value);
			}
		}
		public Element EntryInfo
		{
			get
			{
				if (mEntryInfo == null)
				{
					// Info is typed as a plain Element, so its validation is whatever the wrapped
					// element's own Validate does.
					mEntryInfo = GetElement<Element>(Names.INFO, false, null);
				}
				return mEntryInfo;
			}
			set
			{
				mEntryInfo = SetElement<Element>(Names.INFO, false, null, value);
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
			// Both caches are dropped so the next reads rebuild their wrappers from the
			// dictionary.
			mEntryTemplates = null;
			mEntryInfo = null;
		}
	}
#pragma warning restore 1591
}
