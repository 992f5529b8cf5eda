using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Represents the MovieElement object.
	/// <para>
	///	For use in dictionaries. In general, should not be used outside dictionaries.
	/// </para>
	/// </summary>
	public class MovieElement : Element
	{
		#region factories
		#endregion

		#region private fields
		#endregion

		#region protected fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryAspect;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryPoster;

		#endregion

		#region object lifecycle

		public MovieElement()
		: base()
		{
		}

		#endregion

		#region constructors

		public MovieElement(Atom atom, IndirectObject host)
		: this()
		{
			if(!Assign(atom, host))
			{
				throw new ArgumentException("MovieElement element initialization failed.");
			}
		}

		public MovieElement(IndirectObject obj)
		: this()
		{
			if(!Assign(obj))
			{
				throw new ArgumentException("MovieElement element initialization failed.");
			}
		}

		/// <summary>
		/// Initialize a new element on the object `host` with the specified direct/indirect creation method.
		/// </summary>
		/// <param name="relation">An element that already exists on the target object `host`.</param>
		/// <param name="options">Direct or indirect.</param>
		public MovieElement(Element relation, CreationOptions options = CreationOptions.Default)
		: this()
		{
			if(options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if(options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			Create(relation.Host);
		}
		#endregion

		#region implementation

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Assignment succeeds only for a dictionary atom, so the constructors throw on
			// anything else.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Returns a clone of this object, in the same mode as this object.
		/// </summary>
		/// <returns>The new object.</returns>
		public override object Clone()
		{
			return Clone<MovieElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string>entries)
		{
			base.GetRequiredEntries(entries);
			// F is the only entry this dictionary requires beyond the base ones.
			entries.AddRange(new string[]{"F"});
		}

		/// <summary>
		/// Gets the PDF/spec version that introduced or deprecated a particular entry name.
		/// </summary>
		/// <param name="entry">The entry name to test.</param>
		/// <returns>Version that introduced or deprecated a particular entry name, or unspecified if it wasn't found in this object.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion versionEntry = base.GetEntryVersion(entry);
			if(versionEntry != PDFVersion.Unspecified)
			{
				// All entries of the movie dictionary, including inherited ones, are marked
				// obsolescent from PDF 1.7.
				return versionEntry | PDFVersion.PDF17Obsolescent;
			}
			switch(entry)
			{
				case "F": versionEntry = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent; break;
        case "Aspect": versionEntry = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent; break;
        case "Rotate": versionEntry = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent; break;
        case "Poster": versionEntry = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent; break;
			}
			return versionEntry;
		}

		/// <summary>
		/// Validate this element, recursively validating any children, reporting problems to the specified `Validation` object. For use in report generation.
		/// </summary>
		/// <param name="validation">A context for validation, including a list of elements to be skipped.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if(!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("F");
				{
					var elem = EntryF;
					if(elem == null)
					{
						// A missing F is reported, and nothing further is validated for it.
						validation.ReportMissingRequiredEntry();
					}
					if(elem != null)
					{
						elem.Validate(validation);
					}
				}
				validation.Start("Aspect");
				var reals = EntryAspect;
				if(reals != null)
				{
					var len = reals.Count;
					if(len != 2)
					{
						// Aspect must hold two numbers, but each present value is still range
						// checked when the count is wrong.
						validation.ReportIncorrectNumberOfEntries(2, len);
					}
					try
					{
						mEntryAspect.ValidationContext = ValidationContext;
						for(int i = 0;i < len;i++)
						{
							var value = reals[i];
							var min = (int)0;
							// Zero is accepted; only negative dimensions are reported.
							if(value < min)
							{
								validation.ReportIncorrectEntryValue(value.ToString());
							}
						}
					}
					finally
					{
						mEntryAspect.ValidationContext = null;
					}
				}
				validation.Start("Rotate");
				// Rotate is read only so a wrongly typed value surfaces through the accessor or
				// the exception handler.
				var rotate = EntryRotate;
				validation.Start("Poster");
				var entry = EntryPoster;
				if(entry != null)
				{
					if(entry != null) entry.Validate(validation);
				}
			}
			catch(Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region dictionary access

		public FileSpecificationElement EntryF
		{
			get
			{
				if(mEntryF == null)
				{
					// The file-specification factory handles both forms F can take rather than a
					// single fixed element type.
					mEntryF = GetElement<FileSpecificationElement>("F", false, ElementFactories.FileSpecificationFactory);
				}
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
				if(mEntryAspect == null)
				{
					mEntryAspect = GetAtomicArrayElement<int>("Aspect", false, AtomicTypes.Numbers);
				}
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
				if(mEntryPoster == null)
				{
					var atom = DictAtom["Poster"];
					var resolved = Host.Resolve(atom);
					if(resolved != null)
					{
						// Poster can be a boolean or an image; anything else is read as an image
						// XObject.
						if(resolved is BoolAtom)
						{
							mEntryPoster = new Element(atom, Host);
						}
						else
						{
							// Unlike the boolean form, the image is read with the flag set to
							// true, while the boolean form uses false.
							mEntryPoster = GetElement<ImageXObjectElement>("Poster", true, null);
						}
					}
				}
				return mEntryPoster;
			}

			set
			{
				// A boolean is stored with the flag false while image and other elements use true,
				// matching the getter; null removes the entry.
				if(value != null && value.Atom is BoolAtom)
				{
					mEntryPoster = SetElement("Poster", false, ElementFactories.AutodetectFactory, value);
				}
				else if(value is ImageXObjectElement)
				{
					mEntryPoster = SetElement("Poster", true, null, value as ImageXObjectElement);
				}
				else if(value != null)
				{
					mEntryPoster = SetElement("Poster", true, ElementFactories.AutodetectFactory, value);
				}
				else
				{
					mEntryPoster = SetElement("Poster", false, null, null);
				}
			}
		}
		#endregion

		/// <summary>
		/// Clear cached data, if any has been created.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();

			// Cleared so the next read reloads from the dictionary.
			mEntryF = null;
			mEntryAspect = null;
			mEntryPoster = null;
		}
	}
}
