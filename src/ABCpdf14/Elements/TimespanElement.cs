using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>
	/// An element representing a <b>/Timespan</b> specialization of the PDF specification.
	/// </summary>
	/// <see href="PDFRef.pdf">PDF Reference, version 1.7, Section 8.3.2</see>
	public class TimespanElement : Element {

		/// <summary>
		/// Creates a new element with no host.
		/// </summary>
		public TimespanElement() {
		}

		/// <summary>
		/// Creates a new element from the specified atom located in the specified host document.
		/// </summary>
		/// <param name="atom">A dictionary atom from the specified host.</param>
		/// <param name="host">The host the specified atom belongs to.</param>
		public TimespanElement(Atom atom, IndirectObject host) : this() {
			// The constructor throws when Assign rejects the atom, which it does for any atom that
			// is not a dictionary.
			if (!Assign(atom, host))
				throw new ArgumentException(Banal.TextXterm(-420744256));
		}

		/// <summary>
		/// Creates a new element from the specified indirect object.
		/// </summary>
		/// <param name="obj">The indirect object to use.</param>
		public TimespanElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(Banal.TextXterm(-420744436));
		}

		/// <summary>
		/// Creates a new element in the same host document as the specified relation element. 
		/// </summary>
		/// <param name="relation">Another elements from the same host document as the one the element will be created in.</param>
		/// <param name="options"><i>Optional.</i>  Select how the element should be created.</param>
		public TimespanElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Timespans are not indirect by default, so only CreationOptions.Indirect makes them
			// indirect. The choice must be made before Create.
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
			// The element is attached by the base class first, and the result is false when the
			// atom is not a dictionary.
			return base.Assign(atom, host) && (Atom is DictAtom);
		}

		/// <summary>
		/// Clones the element.  The host remains the same.  If the element is indirect, the underlying object number is the same.  If the element is direct, the underlying atom is the same.
		/// </summary>
		/// <returns>The cloned element.</returns>
		public override object Clone() {
			// The clone shares the underlying object or atom with this timespan.
			return Element.Clone<TimespanElement>(this, Indirect);
		}

		/// <summary>
		/// S and V are appended to any entries the base class requires.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				Banal.TextXterm(-420750033),	// Entry.S,
				Banal.TextXterm(-420746856),	// Entry.V,
			});
		}

		/// <summary>
		/// Gets the least PDF specification version where the specified entry first began to appear.
		/// </summary>
		/// <param name="entry">The entry to check.</param>
		/// <returns>The least specification version where the specified entry appears, <b>PDFVersion.None</b> indicates all versions.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			// Base versions take precedence over the PDF10 mapping below.
			PDFVersion retVal = base.GetEntryVersion(entry);
			if (retVal != PDFVersion.None) {
				return retVal;
			}

			if (entry == Banal.TextXterm(-420760090)	// Entry.Type
				|| entry == Banal.TextXterm(-420750033)	// Entry.S
				|| entry == Banal.TextXterm(-420746856)) {	// Entry.V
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
						// Type is optional, but when it is present it must match a single value.
						if (entry != Banal.TextXterm(-420790437) && entry != null) {
							validation.ReportIncorrectEntryValue(entry);
						}
					}
					{
						validation.Start(Banal.TextXterm(-420750033));	// Entry.S
						string entry = EntryS;
						if (entry == null) {
							validation.ReportMissingRequiredEntry();
						}
						// S is compared against the same key string used to look it up, and any
						// other non-null value is reported.
						if (entry != Banal.TextXterm(-420750033) && entry != null) {
							validation.ReportIncorrectEntryValue(entry);
						}
					}
					{
						validation.Start(Banal.TextXterm(-420746856));	// Entry.V
						// V is required, so a missing value is reported.
						if (!EntryV.HasValue) {
							validation.ReportMissingRequiredEntry();
						}
					}
				}
			}
			catch (Exception ex) {
				// Exceptions are recorded against this timespan and are not rethrown.
				validation.ReportException(this, ex);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Gets or sets the type of PDF object that this dictionary describes. If present, must be Timespan.
		/// </summary>
		/// <remarks>
		/// Set to <b>null</b> for missing or undefined.
		/// </remarks>
		/// <exception cref="ArgumentException">Specified value cannot be assigned.</exception>
		/// <see href="PDFRef.pdf">PDF Reference, version 1.7, Table 8.43</see>
		public string EntryType {
			get { return GetName(Banal.TextXterm(-420760090)); }	// Entry.Type
			set { SetName(Banal.TextXterm(-420760090), value); }	// Entry.Type, value
		}

		/// <summary>
		/// Gets or sets the timespan type.
		/// </summary>
		/// <remarks>
		/// Set to <b>null</b> for missing or undefined.
		/// </remarks>
		/// <exception cref="ArgumentException">Specified value cannot be assigned.</exception>
		/// <see href="PDFRef.pdf">PDF Reference, version 1.7, Table 8.43</see>
		public string EntryS {
			get { return GetName(Banal.TextXterm(-420750033)); }	// Entry.S
			set { SetName(Banal.TextXterm(-420750033), value); }	// Entry.S, value
		}

		/// <summary>
		/// Gets or sets the number of seconds that must elapse after the start of this timespan before the next consecutive timespan may run.
		/// </summary>
		/// <remarks>
		/// Set to <b>null</b> for missing or undefined.
		/// </remarks>
		/// <exception cref="ArgumentException">Specified value cannot be assigned.</exception>
		/// <see href="PDFRef.pdf">PDF Reference, version 1.7, Table 8.43</see>
		public double? EntryV {
			// V is read as a real number, so an integer value in the file is also accepted here.
			get { return GetReal(Banal.TextXterm(-420746856)); }	// Entry.V
			set { SetReal(Banal.TextXterm(-420746856), value); }	// Entry.V, value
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
