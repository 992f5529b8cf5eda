/*
 * Wraps a PDF dictionary for an FDF template, holding a required TRef named page reference, an
 * optional Fields array of FieldElement and an optional Rename boolean. Constructors adopt an
 * existing dictionary atom or indirect object, or create a new one in another element's host, and
 * throw ArgumentException when the atom is not a dictionary. TRef and Fields are wrapped on first
 * read and cached until ClearCache or a setter replaces them, while Rename is read straight from
 * the dictionary each time. Validate reports a missing TRef, validates the reference, then
 * validates each non-null field with the array sharing this element's validation context.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
#pragma warning disable 1591
	public class FDFTemplateElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FDFNamedPageReferenceElement mEntryTRef;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FieldElement> mEntryFields;
		public FDFTemplateElement() : base()
		{
		}
		public FDFTemplateElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(Errors.ErrorConstructor);
			}
		}
		public FDFTemplateElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(Errors.ErrorConstructor);
			}
		}
		/// <summary>
		/// Default leaves Indirect unchanged; Indirect and Direct force the choice before the
		/// dictionary is created in the relation's host.
		/// </summary>
		public FDFTemplateElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			// Rejects any atom that is not a dictionary even when the base assignment succeeds.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone()
		{
			return Element.Clone<FDFTemplateElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<String> entries)
		{
			base.GetRequiredEntries(entries);
			// TRef is the only entry added to the required list; Fields and Rename may be absent.
			entries.AddRange(new String[]
			{
				Names.TREF
			});
		}
		public override PDFVersion GetEntryVersion(String entry)
		{
			PDFVersion pdfversion = base.GetEntryVersion(entry);
			// The base class's answer takes priority; TRef, Fields and Rename map to PDF10 only
			// when it returns Unknown, and other names stay Unknown.
			if (pdfversion != PDFVersion.Unknown)
			{
				return pdfversion;
			}
			if (entry == Names.TREF)
			{
				pdfversion = PDFVersion.PDF10;
			}
			else if (entry == Names.FIELDS)
			{
				pdfversion = PDFVersion.PDF10;
			}
			else if (entry == Names.RENAME)
			{
				pdfversion = PDFVersion.PDF10;
			}
			return pdfversion;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				// The early return still passes through finally, so Finish is paired with Start.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(Names.TREF);
				// A missing TRef is reported, and the reference is only validated when present.
				FDFNamedPageReferenceElement entryTRef = EntryTRef;
				if (entryTRef == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (entryTRef != null)
				{
					entryTRef.Validate(validation);
				}
				validation.Start(Names.FIELDS);
				// Reading EntryFields fills mEntryFields, which is why the field can be used
				// directly in the loop below.
				ArrayElement<FieldElement> entryFields = EntryFields;
				if (entryFields != null)
				{
					int count = entryFields.Count;
					try
					{
						// The context is shared only while the fields are checked and is cleared
						// in finally even if one of them throws.
						mEntryFields.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							FieldElement fieldElement = entryFields[i];
							if (fieldElement != null)
							{
								fieldElement.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryFields.ValidationContext = null;
					}
				}
				validation.Start(Names.RENAME);
				Boolean? entryRename = EntryRename;
			}
			catch (Exception ex)
			{
				// An exception from any entry is reported against this template rather than
				// propagated.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public FDFNamedPageReferenceElement EntryTRef
		{
			get
			{
				if (mEntryTRef == null)
				{
					mEntryTRef = GetElement<FDFNamedPageReferenceElement>(Names.TREF, false, null);
				}
				return mEntryTRef;
			}
			set
			{
				mEntryTRef = SetElement<FDFNamedPageReferenceElement>(Names.TREF, false, null, value);
			}
		}
		public ArrayElement<FieldElement> EntryFields
		{
			get
			{
				if (mEntryFields == null)
				{
					// Unlike Templates, this array is read with its second flag set and a factory
					// that builds each FieldElement from its atom.
					mEntryFields = GetArrayElement<FieldElement>(Names.FIELDS, true, false, false, ElementFactories.FieldElementFromAtom);
				}
				return mEntryFields;
			}
			set
			{
				mEntryFields = SetArrayElement<FieldElement>(Names.FIELDS, true, false, false, ElementFactories.FieldElementFromAtom, value);
			}
		}
		public Boolean? EntryRename
		{
			get
			{
				// Null means the Rename key is absent; the value is not cached.
				return GetBool(Names.RENAME);
			}
			set
			{
				SetBool(Names.RENAME, value);
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
			// Both cached wrappers are reset so they are rebuilt from the dictionary on the next
			// read.
			mEntryTRef = null;
			mEntryFields = null;
		}
	}
#pragma warning restore 1591
}
