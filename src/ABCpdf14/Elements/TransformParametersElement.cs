using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>
	/// An element representing a <b>/TransformParameters</b> specialization of the PDF specification.
	/// </summary>
	/// <see href="PDFRef.pdf">PDF Reference, version 1.7, Section 8.7.2</see>
	public class TransformParametersElement : Element {

		/// <summary>
		/// Creates a new transform parameters element with no host.
		/// </summary>
		public TransformParametersElement() {
		}

		/// <summary>
		/// Creates a new transform parameters from the specified atom located in the specified host document.
		/// </summary>
		/// <param name="atom">A dictionary atom from the specified host.</param>
		/// <param name="host">The host the specified atom belongs to.</param>
		public TransformParametersElement(Atom atom, IndirectObject host) : this() {
			// The constructor throws when the atom is not a dictionary.
			if (!Assign(atom, host))
				throw new ArgumentException(Banal.TextXterm(-420744256));
		}

		/// <summary>
		/// Creates a new transform parameters from the specified indirect object.
		/// </summary>
		/// <param name="obj">The indirect object to use.</param>
		public TransformParametersElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(Banal.TextXterm(-420744436));
		}

		/// <summary>
		/// Creates a new transform parameters element in the same host document as the specified relation element. 
		/// </summary>
		/// <param name="relation">Another elements from the same host document as the one the transform parameters will be created in.</param>
		/// <param name="options"><i>Optional.</i>  Select how the transform parameters should be created.</param>
		public TransformParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Only the explicit options change the indirect flag, and they must do so before
			// Create.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Associates the element with an atom and host.
		/// </summary>
		/// <param name="atom">The atom to assign.</param>
		/// <param name="host">The host the atom belongs to.</param>
		/// <returns><b>True</b> if the specified atom has the correct form for the class, <b>false</b> otherwise.  If the assignment is unsuccessful the element will be left in an unattached state.  This method only affects the current instance of the class, the host is not modified.</returns>
		public override bool Assign(Atom atom, IndirectObject host) {
			// The atom must be a dictionary, and a non-dictionary atom makes Assign return false
			// after the base attach.
			return base.Assign(atom, host) && (Atom is DictAtom);
		}

		/// <summary>
		/// Clones the element.  The host remains the same.  If the element is indirect, the underlying object number is the same.  If the element is direct, the underlying atom is the same.
		/// </summary>
		/// <returns>The cloned element.</returns>
		public override object Clone() {
			// The clone shares the underlying object or atom with these parameters.
			return Element.Clone<TransformParametersElement>(this, Indirect);
		}

		/// <summary>
		/// Gets the least PDF specification version where the specified entry first began to appear.
		/// </summary>
		/// <param name="entry">The entry to check.</param>
		/// <returns>The least specification version where the specified entry appears, <b>PDFVersion.None</b> indicates all versions.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			// Base versions take precedence, and Type is the only entry this class maps.
			PDFVersion retVal = base.GetEntryVersion(entry);
			if (retVal != PDFVersion.None) {
				return retVal;
			}

			if (entry == Banal.TextXterm(-420760090)) {	// Entry.Type
				retVal = PDFVersion.PDF10;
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
						validation.Start(Banal.TextXterm(-420760090));	// Entry.Type
						string entry = EntryType;
						// Type is optional, and a present value is reported unless it equals the
						// one accepted value.
						if (entry != Banal.TextXterm(-420791161) && entry != null) {
							validation.ReportIncorrectEntryValue(entry);
						}
					}
				}
			}
			catch (Exception ex) {
				// Exceptions are reported against this element and validation carries on.
				validation.ReportException(this, ex);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Gets or sets the type of PDF object that this dictionary describes.
		/// </summary>
		/// <remarks>
		/// Set to <b>null</b> for missing or undefined.
		/// </remarks>
		/// <exception cref="ArgumentException">Specified value cannot be assigned.</exception>
		/// <see href="PDFRef.pdf">PDF Reference, version 1.7, Table 8.51</see>
		public string EntryType {
			get { return GetName(Banal.TextXterm(-420760090)); }	// Entry.Type
			set { SetName(Banal.TextXterm(-420760090), value); }	// Entry.Type, value
		}


		/// <summary>
		/// Clears any cached property values.
		/// </summary>
		/// <remarks>
		/// <b>ClearCache</b> is not a method that most users will need to call.  For performance reasons, element properties cache their values in memory.  In rare situations, where cast interoperability has been used, it is possible the underlying object data has changed in unexpected ways.  The internal caches can be cleared using <b>ClearCache</b>.
		/// </remarks>
		public override void ClearCache() {
			base.ClearCache();
		}
	}
}
