using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>
	/// An element representing a <b>/FT</b> <b>/Text</b> specialization of the PDF specification.
	/// </summary>
	/// <remarks>
	/// Each <b>TextFieldElement</b> object is automatically flagged as <see cref="Element.Indirect">indirect</see> at construction.
	/// </remarks>
	/// <see href="PDFRef.pdf">PDF Reference, version 1.7, Section 8.6.1</see>
	public class TextFieldElement : FieldElement {

		/// <summary>
		/// Creates a new text field with no host.
		/// </summary>
		public TextFieldElement() {
			// Text fields start out indirect, and the relation constructor can override that only
			// through an explicit option.
			Indirect = true;
		}

		/// <summary>
		/// Creates a new text field from the specified atom located in the specified host document.
		/// </summary>
		/// <param name="atom">A dictionary atom from the specified host.</param>
		/// <param name="host">The host the specified atom belongs to.</param>
		public TextFieldElement(Atom atom, IndirectObject host) : this() {
			// A failed Assign leaves the element unattached, so the constructor throws instead of
			// returning it.
			if (!Assign(atom, host))
				throw new ArgumentException(Banal.TextXterm(-420744256));
		}

		/// <summary>
		/// Creates a new text field from the specified indirect object.
		/// </summary>
		/// <param name="obj">The indirect object to use.</param>
		public TextFieldElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(Banal.TextXterm(-420744436));
		}

		/// <summary>
		/// Creates a new text field in the same host document as the specified relation element. 
		/// </summary>
		/// <param name="relation">Another elements from the same host document as the one the field will be created in.</param>
		/// <param name="options"><i>Optional.</i>  Select how the field should be created.</param>
		public TextFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Default leaves the indirect flag alone. Only Indirect or Direct change it, and that
			// happens before Create so the object is made in the chosen form.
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
			// The clone refers to the same underlying object or atom, not to a copy.
			return Element.Clone<TextFieldElement>(this, Indirect);
		}

		/// <summary>
		/// Gets the least PDF specification version where the specified entry first began to appear.
		/// </summary>
		/// <param name="entry">The entry to check.</param>
		/// <returns>The least specification version where the specified entry appears, <b>PDFVersion.None</b> indicates all versions.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			// Versions already known to FieldElement win. Only entries it does not know are looked
			// up here.
			PDFVersion retVal = base.GetEntryVersion(entry);
			if (retVal != PDFVersion.None) {
				return retVal;
			}

			// DataPrep is the only entry this class adds, and it maps to the 1.7 extension 3
			// level. Every other entry falls through to None.
			if (entry == Banal.TextXterm(-420787929)) {	// Entry.DataPrep
				retVal = PDFVersion.PDF17Extension3;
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

					// ValidationContext is set after base validation and is reset in the finally
					// block even if a read throws.
					ValidationContext = validation;

					{
						validation.Start(Banal.TextXterm(-420787929));	// Entry.DataPrep
						// DataPrep is optional and only read, so a value that GetReal cannot read
						// as a number shows up through ReportException.
						double? entry = EntryDataPrep;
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
		/// Gets or sets (PDF 1.7) a type of data that may be intended for text processing, such as encoding, transforming, or indexing outside of PDF.
		/// </summary>
		/// <remarks>
		/// Set to <b>null</b> for missing or undefined.
		/// </remarks>
		/// <exception cref="ArgumentException">Specified value cannot be assigned.</exception>
		/// <see href="PDFRef17_Extension3.pdf">PDF Reference, version 1.7 extension 3, Table 8.79</see>
		public double? EntryDataPrep {
			// DataPrep is stored and read as a real number, with null meaning the entry is absent.
			get { return GetReal(Banal.TextXterm(-420787929)); }	// Entry.DataPrep
			set { SetReal(Banal.TextXterm(-420787929), value); }	// Entry.DataPrep, value
		}


		/// <summary>
		/// Clears any cached property values.
		/// </summary>
		/// <remarks>
		/// <b>ClearCache</b> is not a method that most users will need to call.  For performance reasons, element properties cache their values in memory.  In rare situations, where cast interoperability has been used, it is possible the underlying object data has changed in unexpected ways.  The internal caches can be cleared using <b>ClearCache</b>.
		/// </remarks>
		public override void ClearCache() {
			// This class caches nothing itself, so there is nothing extra to reset.
			base.ClearCache();
		}
	}
}
