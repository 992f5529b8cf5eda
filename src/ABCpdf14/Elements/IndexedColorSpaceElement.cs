using System;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Wrapper element for IndexedColorSpace.
	/// </summary>
	public class IndexedColorSpaceElement : ColorSpaceElement
	{
		#region Construction methods.

		/// <summary>
		/// Initializes a new instance of IndexedColorSpaceElement.
		/// </summary>
		public IndexedColorSpaceElement()
		{
		}
		/// <summary>
		/// Initializes a new instance of IndexedColorSpaceElement.
		/// <para>
		/// The constructor provided to initialise an element directly from an
		/// atom. This allows a direct resolution of indirected objects.
		/// </para>
		/// </summary>
		/// <param name="atom">Atom to initialise from.</param>
		/// <param name="host">Host which owns the dictionary atom from which this element was derived.</param>
		/// <exception cref="System.ArgumentException">Occurs if the element cannot be initialized from type.</exception>
		public IndexedColorSpaceElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign returns false when the atom cannot back an indexed colour space, which
			// surfaces as an exception.
			if (!this.Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256));
		}
		/// <summary>
		/// Initializes a new instance of IndexedColorSpaceElement
		/// <para>
		/// The constructor provided to initialise an element directly from an indirect object.
		/// </para>
		/// </summary>
		/// <param name="obj">Object to initialise from.</param>
		/// <exception cref="System.ArgumentException">Occurs if the element cannot be initialized from type.</exception>
		public IndexedColorSpaceElement(IndirectObject obj)
			: this()
		{
			if (!this.Assign(obj))
				throw new ArgumentException(am.bkh(-420744436));
		}
		/// <summary>
		/// Initializes a new instance of IndexedColorSpaceElement.
		/// <para>
		/// The constructor provided to initialise an element that can be inserted into a given relation
		/// object. Ultimately, either direct or indirect, all elements must be bound to an indirect
		/// object hook. This hook is provided here by the relation.
		/// </para>
		/// </summary>
		/// <param name="relation">Relation to bind to.</param>
		/// <param name="options">Optional creation options for element.</param>
		/// <exception cref="System.ArgumentException">Occurs if the element cannot be initialized from relational binding.</exception>
		public IndexedColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Only the explicit Indirect and Direct options change the flag; Default keeps the
			// base class setting.
			if (options == CreationOptions.Indirect)
				this.Indirect = true;
			if (options == CreationOptions.Direct)
				this.Indirect = false;

			this.Create(relation.Host);
		}
		#endregion

		#region Validation

		/// <summary>
		/// Gets the PDF version of a specific required or optional entry.
		/// </summary>
		/// <param name="entry">Name of entry.</param>
		/// <returns>PDF version that entry complies to.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != 0)
				return result;
			// Every array position not versioned by the base is treated as available from PDF 1.0.
			return PDFVersion.PDF10;
		}

		/// <summary>
		/// Identifies issues with an element's structure.
		/// </summary>
		/// <param name="validation">Validation context.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start declines, finally still runs Finish so the two calls stay paired.
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				ValidationContext = validation;

				validation.Start(am.bkh(-420795055));
				ColorSpaceElement __EntryBaseColorSpace = this.EntryBaseColorSpace;
				if (__EntryBaseColorSpace == null)
					validation.ReportMissingRequiredEntry();

				// A missing base colour space is reported; only a present one is validated
				// recursively.
				if (__EntryBaseColorSpace != null) __EntryBaseColorSpace.Validate(validation);

				validation.Start(am.bkh(-420794694));
				int? __EntryHiVal = this.EntryHiVal;
				if (__EntryHiVal == null)
					validation.ReportMissingRequiredEntry();

				else
				{
					// HiVal must lie in 0 to 255 inclusive, for example 255 is accepted and 256 or
					// -1 are reported.
					int? a_ = __EntryHiVal; int b_ = 0;
					if (a_ < b_ || a_ > 255)
						validation.ReportIncorrectEntryValue(am.bkh(-420794694));
				}

				validation.Start(am.bkh(-420794698));
				Element __EntryLookup = this.EntryLookup;
				if (__EntryLookup == null)
					validation.ReportMissingRequiredEntry();

				// A missing lookup is reported, and a present one is validated through its own
				// Validate.
				if (__EntryLookup != null) __EntryLookup.Validate(validation);

			}
			catch (Exception ex)
			{
				// Exceptions while reading the array entries become validation reports rather than
				// escaping.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region Attribute Schema

		/// <summary>
		/// Access wrapped PDF object's element at index 1 (type=required).
		/// </summary>
		public ColorSpaceElement EntryBaseColorSpace
		{
			// The colour space is an array, so entries are read by position; position 0 is not
			// accessed by this class.
			get { return GetElement<ColorSpaceElement>(1, false, ElementFactories.ColorSpaceFactory); }
			set { SetElement<ColorSpaceElement>(1, false, ElementFactories.ColorSpaceFactory, value); }
		}

		/// <summary>
		/// Access wrapped PDF object's element at index 2 (type=required).
		/// </summary>
		public int? EntryHiVal
		{
			// HiVal is read straight from the array atom at position 2 with no cached wrapper.
			get { return GetNum(ArrayAtom, 2); }
			set { SetNum(ArrayAtom, 2, value); }
		}

		/// <summary>
		/// Access wrapped PDF object's element at index 3 (type=required).
		/// </summary>
		public Element EntryLookup
		{
			// The lookup at position 3 is built by its own factory, and no cache is kept for it.
			get { return GetElement<Element>(3, false, ElementFactories.IndexedColorSpaceLookupFactory); }
			set { SetElement<Element>(3, false, ElementFactories.IndexedColorSpaceLookupFactory, value); }
		}

		#endregion
	}
}
