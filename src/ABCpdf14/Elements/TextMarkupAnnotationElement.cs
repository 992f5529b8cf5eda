using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>
	/// An element representing a <b>/Annot</b> <b>/Highlight</b>, <b>/Squiggly</b>, <b>/StrikeOut</b>, or <b>/Underline</b> specialization of the PDF specification.
	/// </summary>
	/// <remarks>
	/// Each <b>TextMarkupAnnotationElement</b> object is automatically flagged as <see cref="Element.Indirect">indirect</see> at construction.
	/// </remarks>
	/// <see href="PDFRef.pdf">PDF Reference, version 1.7, Section 8.4.5</see>
	public class TextMarkupAnnotationElement : MarkupAnnotationElement {

		/// <summary>
		/// Creates a new annotation with no host.
		/// </summary>
		public TextMarkupAnnotationElement() {
			// Markup annotations start out indirect, and later constructors may change that only
			// through CreationOptions.
			Indirect = true;
		}

		/// <summary>
		/// Creates a new text markup annotation from the specified atom located in the specified host document.
		/// </summary>
		/// <param name="atom">A dictionary atom from the specified host.</param>
		/// <param name="host">The host the specified atom belongs to.</param>
		public TextMarkupAnnotationElement(Atom atom, IndirectObject host) : this() {
			// The constructor throws rather than returning an element that is not attached to the
			// atom.
			if (!Assign(atom, host))
				throw new ArgumentException(Banal.TextXterm(-420744256));
		}

		/// <summary>
		/// Creates a new annotation from the specified indirect object.
		/// </summary>
		/// <param name="obj">The indirect object to use.</param>
		public TextMarkupAnnotationElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(Banal.TextXterm(-420744436));
		}

		/// <summary>
		/// Creates a new text markup annotation in the same host document as the specified relation element. 
		/// </summary>
		/// <param name="relation">Another elements from the same host document as the one the annotation will be created in.</param>
		/// <param name="options"><i>Optional.</i>  Select how the annotation should be created.</param>
		public TextMarkupAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Default keeps the indirect flag from the chained constructor. The override has to
			// come before Create.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Clones the element.  The host remains the same.  If the element is indirect, the underlying object number is the same.  If the element is direct, the underlying atom is the same.
		/// </summary>
		/// <returns>The cloned element.</returns>
		public override object Clone() {
			// The clone shares the underlying object or atom with this element.
			return Element.Clone<TextMarkupAnnotationElement>(this, Indirect);
		}

		/// <summary>
		/// Both Subtype and QuadPoints are appended to the base requirements. Removing QuadPoints
		/// here would not stop Validate from reporting it as missing.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				Banal.TextXterm(-420772616),	// Entry.Subtype,
				Banal.TextXterm(-420798427),	// Entry.QuadPoints,
			});
		}

		/// <summary>
		/// Gets the least PDF specification version where the specified entry first began to appear.
		/// </summary>
		/// <param name="entry">The entry to check.</param>
		/// <returns>The least specification version where the specified entry appears, <b>PDFVersion.None</b> indicates all versions.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			// Entries known to MarkupAnnotationElement keep the base version. Only unknown ones
			// are classified here.
			PDFVersion retVal = base.GetEntryVersion(entry);
			if (retVal != PDFVersion.None) {
				return retVal;
			}

			if (entry == Banal.TextXterm(-420772616)	// Entry.Subtype
				|| entry == Banal.TextXterm(-420798427)) {	// Entry.QuadPoints
				retVal = PDFVersion.PDF10;
			}
			else if (entry == Banal.TextXterm(-420746532)) {	// Entry.IT
				retVal = PDFVersion.PDF16;
			}
			
			return retVal;
		}

		/// <summary>
		/// Validates the element.
		/// </summary>
		/// <param name="validation">The validation interface to send events to.</param>
		public override void Validate(Validation validation) {
			try {
				if (validation.Start(this)) {

					base.Validate(validation);

					ValidationContext = validation;

					{
						// Subtype must be one of four accepted values. A missing entry is reported
						// once, and a null value skips the value check.
						validation.Start(Banal.TextXterm(-420772616));	// Entry.Subtype
						string entry = EntrySubtype;
						if (entry == null) {
							validation.ReportMissingRequiredEntry();
						}
						// All four comparisons must fail for the value to be reported, so any one
						// match is accepted.
						if (entry != Banal.TextXterm(-420793756) && entry != Banal.TextXterm(-420793772) && entry != Banal.TextXterm(-420793851) && entry != Banal.TextXterm(-420793788) && entry != null) {
							validation.ReportIncorrectEntryValue(entry);
						}
					}
					{
						validation.Start(Banal.TextXterm(-420798427));	// Entry.QuadPoints
						// Reading this property fills the mEntryQuadPoints cache, and the lines
						// below rely on that field being non-null whenever the result is non-null.
						IList<double> entry = EntryQuadPoints;
						if (entry == null) {
							validation.ReportMissingRequiredEntry();
						}
						if (entry != null) {
							int count = entry.Count;
							try {
								// The validator is attached to the cached array before each item
								// is read, so problems found while converting items are reported
								// against this validation.
								mEntryQuadPoints.ValidationContext = ValidationContext;
								for (int i = 0; i < count; i++) {
									double item = entry[i];
								}
							}
							finally {
								// The array context is cleared in a finally block so the cached
								// array never keeps a reference to a finished validator.
								mEntryQuadPoints.ValidationContext = null;
							}
						}
					}
					{
						validation.Start(Banal.TextXterm(-420746532));	// Entry.IT
						string entry = EntryIT;
					}
				}
			}
			catch (Exception ex) {
				validation.ReportException(this, ex);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Gets or sets the required entry QuadPoints, an array of multiple of 8 numbers.  For highlight annotations, the 8 numbers correspond to the coordinates of the 4 corners of the texts to be highlighted.  Non-highlight annotations, may have >8 numbers to correspond to multiple highlights.
		/// </summary>
		/// <remarks>
		/// Set to <b>null</b> for missing or undefined.
		/// </remarks>
		/// <exception cref="ArgumentException">Specified value cannot be assigned.</exception>
		/// <see href="PDFRef.pdf">PDF Reference, version 1.7, Table 8.25</see>
		public IList<double> EntryQuadPoints {
			get {
				// The array wrapper is built once and then cached. Writing the property or calling
				// ClearCache replaces it.
				if (mEntryQuadPoints == null)
					mEntryQuadPoints = GetAtomicArrayElement<double>(Banal.TextXterm(-420798427), false, AtomicTypes.Numbers);	// Entry.QuadPoints
				return mEntryQuadPoints;
			}
			set {
				// The setter receives the current cache and stores whatever SetAtomicArrayElement
				// returns, so the cache follows the new dictionary value.
				mEntryQuadPoints = SetAtomicArrayElement<double>(Banal.TextXterm(-420798427), AtomicTypes.Numbers, mEntryQuadPoints, value);	// Entry.QuadPoints
			}
		}

		/// <summary>
		/// Gets or sets the icon to be used when displaying text underline annotations.
		/// </summary>
		/// <remarks>
		/// Set to <b>null</b> for missing or undefined.
		/// </remarks>
		/// <exception cref="ArgumentException">Specified value cannot be assigned.</exception>
		/// <see href="PDFRef.pdf">PDF Reference, version 1.7, Table 8.26</see>
		public override string EntryIT {
			get { return GetName(Banal.TextXterm(-420746532)); }	// Entry.IT
			set { SetName(Banal.TextXterm(-420746532), value); }	// Entry.IT, value
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryQuadPoints;

		/// <summary>
		/// Clears any cached property values.
		/// </summary>
		/// <remarks>
		/// <b>ClearCache</b> is not a method that most users will need to call.  For performance reasons, element properties cache their values in memory.  In rare situations, where cast interoperability has been used, it is possible the underlying object data has changed in unexpected ways.  The internal caches can be cleared using <b>ClearCache</b>.
		/// </remarks>
		public override void ClearCache() {
			base.ClearCache();
			// The cached QuadPoints wrapper is dropped so the next read rebuilds it from the
			// dictionary.
			mEntryQuadPoints = null;
		}
	}
}
