using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Represents the MovieAnnotationElement object.
	/// </summary>
	public class MovieAnnotationElement : AnnotationElement
	{
		#region factories
		#endregion

		#region private fields
		#endregion

		#region protected fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MovieElement mEntryMovie;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryA;

		#endregion

		#region object lifecycle

		public MovieAnnotationElement()
		: base()
		{
			// Annotations default to indirect objects; the relation constructor can still override
			// this with Direct.
			Indirect = true;
		}

		#endregion

		#region constructors

		public MovieAnnotationElement(Atom atom, IndirectObject host)
		: this()
		{
			if(!Assign(atom, host))
			{
				throw new ArgumentException("MovieAnnotationElement element initialization failed.");
			}
		}

		public MovieAnnotationElement(IndirectObject obj)
		: this()
		{
			if(!Assign(obj))
			{
				throw new ArgumentException("MovieAnnotationElement element initialization failed.");
			}
		}

		/// <summary>
		/// Initialize a new element on the object `host` with the specified direct/indirect creation method.
		/// </summary>
		/// <param name="relation">An element that already exists on the target object `host`.</param>
		/// <param name="options">Direct or indirect.</param>
		public MovieAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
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
			// Created on the same host as relation, so the annotation lives in the same document.
			Create(relation.Host);
		}
		#endregion

		#region implementation

		/// <summary>
		/// Returns a clone of this object, in the same mode as this object.
		/// </summary>
		/// <returns>The new object.</returns>
		public override object Clone()
		{
			return Clone<MovieAnnotationElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string>entries)
		{
			base.GetRequiredEntries(entries);
			// Subtype and Movie are added to whatever the base annotation requires.
			entries.AddRange(new string[]{"Subtype","Movie"});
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
				// Unlike the movie dictionaries, inherited annotation entries are returned
				// unchanged with no obsolescence flag.
				return versionEntry;
			}
			switch(entry)
			{
				case "Subtype": versionEntry = PDFVersion.PDF10; break;
        case "T": versionEntry = PDFVersion.PDF10; break;
        case "Movie": versionEntry = PDFVersion.PDF10; break;
        case "A": versionEntry = PDFVersion.PDF10; break;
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
				validation.Start("Subtype");
				{
					var name = EntrySubtype;
					if(name == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					// A missing Subtype is reported once as missing, not also as a wrong value.
					if(name != "Movie" && name != null)
					{
						validation.ReportIncorrectEntryValue(name);
					}
				}
				validation.Start("T");
				// T is read only so a wrongly typed value surfaces through the accessor or the
				// exception handler.
				var text = EntryT;
				validation.Start("Movie");
				{
					var elem = EntryMovie;
					if(elem == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					if(elem != null)
					{
						// The movie dictionary is validated recursively within the same Validation
						// run.
						elem.Validate(validation);
					}
				}
				validation.Start("A");
				var entry = EntryA;
				if(entry != null)
				{
					// A boolean A has no children; only the activation dictionary form does real
					// checks.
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

		public string EntryT
		{
			get
			{
				return GetString("T");
			}

			set
			{
				SetString("T", value);
			}
		}

		public MovieElement EntryMovie
		{
			get
			{
				if(mEntryMovie == null)
				{
					mEntryMovie = GetElement<MovieElement>("Movie", false, null);
				}
				return mEntryMovie;
			}

			set
			{
				mEntryMovie = SetElement("Movie", false, null, value);
			}
		}

		public Element EntryA
		{
			get
			{
				if(mEntryA == null)
				{
					var atom = DictAtom["A"];
					var resolved = Host.Resolve(atom);
					if(resolved != null)
					{
						// A can be a boolean or an activation dictionary; any non-boolean is read
						// as the dictionary form.
						if(resolved is BoolAtom)
						{
							mEntryA = new Element(atom, Host);
						}
						else
						{
							mEntryA = GetElement<MovieActivationElement>("A", false, null);
						}
					}
				}
				return mEntryA;
			}

			set
			{
				// A boolean is stored as given, an activation dictionary is stored typed, and null
				// removes the entry.
				if(value != null && value.Atom is BoolAtom)
				{
					mEntryA = SetElement("A", false, ElementFactories.AutodetectFactory, value);
				}
				else if(value is MovieActivationElement)
				{
					mEntryA = SetElement("A", false, null, value as MovieActivationElement);
				}
				else if(value != null)
				{
					mEntryA = SetElement("A", false, ElementFactories.AutodetectFactory, value);
				}
				else
				{
					mEntryA = SetElement("A", false, null, null);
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

			// Cleared so the next read reflects the current dictionary.
			mEntryMovie = null;
			mEntryA = null;
		}
	}
}
