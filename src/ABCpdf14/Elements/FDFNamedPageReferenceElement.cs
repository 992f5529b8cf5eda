/*
 * Wraps a PDF dictionary for an FDF named page reference, with a required Name string and an
 * optional F file specification. Constructors either adopt an existing atom or indirect object,
 * throwing when it is not a dictionary, or create a new dictionary in another element's host. The
 * F wrapper is built on first read and kept in a field until ClearCache runs or the setter
 * replaces it. Validate reports a missing Name, then passes the F entry to the file
 * specification's own validation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
#pragma warning disable 1591
	public class FDFNamedPageReferenceElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;
		public FDFNamedPageReferenceElement() : base()
		{
		}
		public FDFNamedPageReferenceElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(Errors.ErrorConstructor);
			}
		}
		public FDFNamedPageReferenceElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(Errors.ErrorConstructor);
			}
		}
		/// <summary>
		/// Default leaves Indirect at its base value; only the explicit Indirect and Direct options
		/// override it before the dictionary is created in the relation's host.
		/// </summary>
		public FDFNamedPageReferenceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			// The base assignment must succeed and the atom must also be a dictionary, so an array
			// or name atom makes the constructors throw.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone()
		{
			return Element.Clone<FDFNamedPageReferenceElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<String> entries)
		{
			// Name is the only entry this type adds to the base class's required list.
			base.GetRequiredEntries(entries);
			entries.AddRange(new String[]
			{
				Names.NAME
			});
		}
		public override PDFVersion GetEntryVersion(String entry)
		{
			PDFVersion pdfversion = base.GetEntryVersion(entry);
			// A version known to the base class wins; for example, F returns PDF10 here only
			// because the base reports Unknown for it, and any other unlisted entry stays Unknown.
			if (pdfversion != PDFVersion.Unknown)
			{
				return pdfversion;
			}
			if (entry == Names.NAME)
			{
				pdfversion = PDFVersion.PDF10;
			}
			else if (entry == Names.F)
			{
				pdfversion = PDFVersion.PDF10;
			}
			return pdfversion;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				// The early return still passes through the finally block, so Finish is called for
				// every Start.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(Names.NAME);
				if (EntryName == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(Names.F);
				FileSpecificationElement entryF = EntryF;
				if (entryF != null)
				{
					entryF.Validate(validation);
				}
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				// Clearing the context in finally keeps it from leaking when validation throws or
				// returns early.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public String EntryName
		{
			get
			{
				return GetString(Names.NAME);
			}
			set
			{
				SetString(Names.NAME, value);
			}
		}
		public FileSpecificationElement EntryF
		{
			get
			{
				if (mEntryF == null)
				{
					// Reading creates the file specification wrapper once through its factory;
					// later reads reuse the field.
					mEntryF = GetElement<FileSpecificationElement>(Names.F, false, ElementFactories.FileSpecificationFactory);
				}
				return mEntryF;
			}
			set
			{
				mEntryF = SetElement<FileSpecificationElement>(Names.F, false, ElementFactories.FileSpecificationFactory, value);
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached wrapper forces the next EntryF read to rebuild it from the
			// dictionary.
			mEntryF = null;
		}
	}
#pragma warning restore 1591
}
