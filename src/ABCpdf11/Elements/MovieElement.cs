/*
 * Presents a PDF movie dictionary as typed properties over its DictAtom: F is a file
 * specification, Aspect an integer array, Rotate a nullable number, and Poster either a boolean or
 * an image XObject. Getters fill the protected m-fields on the first successful read, and
 * ClearCache empties them so the next read goes back to the dictionary. Validate checks the
 * entries in a fixed order, reporting a missing F, an Aspect that is not two values long and
 * negative Aspect values.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class MovieElement : Element
	{
		public MovieElement() : base()
		{
		}

		/// <summary>
		/// Wraps an existing atom and throws ArgumentException when Assign rejects it, for example
		/// when the atom is not a dictionary.
		/// </summary>
		public MovieElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(TR.kGetString(129));
		}

		public MovieElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
				throw new ArgumentException(TR.kGetString(131));
		}

		/// <summary>
		/// Creates a new dictionary in relation's host. Indirect changes only for the Indirect and
		/// Direct options, so Default keeps whatever the base constructor set.
		/// </summary>
		public MovieElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			else if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Requires both the base assignment and a DictAtom, so an array or number atom yields
			// false.
			return
				base.Assign(atom, host) &&
				Atom is DictAtom;
		}

		public override object Clone()
		{
            return Element.Clone<MovieElement>(this, Indirect);
		}
		
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// F is the only entry this type adds to the base's required list.
			entries.AddRange(new[]{"F"});
		}
		
		public override PDFVersion GetEntryVersion(string entry)
        {
            // A non-None version from the base wins outright; otherwise the table below applies.
            PDFVersion entryVersion = base.GetEntryVersion(entry);
            if (entryVersion != PDFVersion.None)
                return entryVersion;
            PDFVersion pdfVersion;
            switch (entry)
            {
                case "F":
                    pdfVersion = PDFVersion.PDF10;
                    break;
                case "Aspect":
                    pdfVersion = PDFVersion.PDF10;
                    break;
                case "Poster":
                    pdfVersion = PDFVersion.PDF10;
                    break;
                case "Rotate":
                    pdfVersion = PDFVersion.PDF10;
                    break;
                default:
                    pdfVersion = PDFVersion.None;
                    break;
            }
            // Every result here is OR-ed with PDF17Obsolescent, so an unlisted name gives None
            // combined with that flag rather than plain None.
            return pdfVersion | PDFVersion.PDF17Obsolescent;
        }

		public override void Validate(Validation validation)
		{
			try
			{
				// The finally block runs even on this early return, so Finish(this) pairs with
				// every Start.
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				ValidationContext = validation;

				validation.Start("F");

				FileSpecificationElement value_F = EntryF;
				if (value_F == null)
					validation.ReportMissingRequiredEntry();
				if (value_F != null)
					value_F.Validate(validation);

				validation.Start("Aspect");

				IList<int> value_Aspect = EntryAspect;
				if (value_Aspect != null)
				{
					int count = value_Aspect.Count;
					// For example, [4, 3, 1] reports expected 2 and found 3, and the loop below
					// still checks all three values.
					if (count != 2)
						validation.ReportIncorrectNumberOfEntries(2, count);
					mEntryAspect.ValidationContext = ValidationContext;
					try
					{
						for (int i = 0; i < count; i++)
						{
							int val = value_Aspect[i];
							// Only negative values are reported; [4, -3] passes the count check
							// and reports "-3".
							if (val < 0)
								validation.ReportIncorrectEntryValue(val.ToString());
						}
					}
					finally
					{
						mEntryAspect.ValidationContext = null;
					}
				}

				validation.Start("Rotate");

				int? value_Rotate = EntryRotate;
				validation.Start("Poster");

				Element value_Poster = EntryPoster;
				if (value_Poster != null)
					value_Poster.Validate(validation);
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

		public FileSpecificationElement EntryF
		{
			get
			{
				if (mEntryF == null)
					mEntryF =
						GetElement<FileSpecificationElement>("F", false, ElementFactories.FileSpecificationFactory);
				return mEntryF;
			}
			set
			{
				mEntryF = SetElement("F", false, ElementFactories.FileSpecificationFactory, value);
			}
		}
		
		public IList<int> EntryAspect
		{
			get
			{
				if (mEntryAspect == null)
					mEntryAspect =
						GetAtomicArrayElement<int>("Aspect", false, AtomicTypes.Numbers);
				return mEntryAspect;
			}
			set
			{
				mEntryAspect = SetAtomicArrayElement("Aspect", AtomicTypes.Numbers, mEntryAspect, value);
			}
		}
		
		public int? EntryRotate
		{
			get
			{
				return GetNum("Rotate");
			}
			set
			{
				SetNum("Rotate", value);
			}
		}
		
		public Element EntryPoster
		{
			get
			{
				if (mEntryPoster == null)
				{
					Atom value = DictAtom["Poster"];
					// Host.Resolve decides only the kind, while a boolean is wrapped from the
					// unresolved value. When nothing resolves, the cache stays null and the next
					// read looks again.
					Atom resolvedValue = Host.Resolve(value);
					if (resolvedValue != null)
					{
						if (resolvedValue is BoolAtom)
							mEntryPoster = new Element(value, Host);
						else
							mEntryPoster =
								GetElement<ImageXObjectElement>("Poster", true) as Element;
					}
				}
				return mEntryPoster;
			}
			set
			{
				// The value's kind picks the call. Boolean atoms use the autodetect factory with
				// the flag false, image XObjects use the flag true with no factory, other elements
				// use the flag true with autodetect, and null uses false with no factory.
				if (value != null && value.Atom is BoolAtom)
				{
            			mEntryPoster =
						SetElement("Poster", false, ElementFactories.AutodetectFactory, value) as Element;
        		}
				else if (value is ImageXObjectElement)
					mEntryPoster =
						SetElement("Poster", true, null, value as ImageXObjectElement) as ImageXObjectElement;
				else if (value != null)
    				mEntryPoster =
						SetElement("Poster", true, ElementFactories.AutodetectFactory, value) as Element;
				else
					mEntryPoster =
						SetElement("Poster", false, null, (Element)null) as Element;
			}
		}

		/// <summary>
		/// EntryRotate has no cache and reads the dictionary on every access, so only these three
		/// wrappers need dropping.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryF = null;
			mEntryAspect = null;
			mEntryPoster = null;
		}
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryAspect;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryPoster;
}
}
