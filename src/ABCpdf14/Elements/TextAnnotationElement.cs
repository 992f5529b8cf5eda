using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>
	/// An element representing a <b>/Annot</b> <b>/Text</b> specialization of the PDF specification.
	/// </summary>
	/// <remarks>
	/// Each <b>TextAnnotationElement</b> object is automatically flagged as <see cref="Element.Indirect">indirect</see> at construction.
	/// </remarks>
	/// <see href="PDFRef.pdf">PDF Reference, version 1.7, Section 8.4.5</see>
	public class TextAnnotationElement : MarkupAnnotationElement {

		/// <summary>
		/// Creates a new text annotation with no host.
		/// </summary>
		public TextAnnotationElement() {
			// Every element of this type starts out indirect, so the other constructors that chain
			// here inherit that flag unless they change it afterwards.
			Indirect = true;
		}

		/// <summary>
		/// Creates a new text annotation from the specified atom located in the specified host document.
		/// </summary>
		/// <param name="atom">A dictionary atom from the specified host.</param>
		/// <param name="host">The host the specified atom belongs to.</param>
		public TextAnnotationElement(Atom atom, IndirectObject host) : this() {
			// Assign returns false when the atom does not fit this element type, and the
			// constructor turns that into an exception so no half-attached element is ever
			// returned.
			if (!Assign(atom, host))
				throw new ArgumentException(Banal.TextXterm(-420744256));
		}

		/// <summary>
		/// Creates a new annotation from the specified indirect object.
		/// </summary>
		/// <param name="obj">The indirect object to use.</param>
		public TextAnnotationElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(Banal.TextXterm(-420744436));
		}

		/// <summary>
		/// Creates a new text annotation in the same host document as the specified relation element. 
		/// </summary>
		/// <param name="relation">Another elements from the same host document as the one the annotation will be created in.</param>
		/// <param name="options"><i>Optional.</i>  Select how the annotation should be created.</param>
		public TextAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// CreationOptions.Default matches neither branch, so the indirect flag set by the
			// chained constructor stands. Only the two explicit options override it, and they must
			// do so before Create runs.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// Create makes the underlying object in the host of the relation element, so a null
			// relation throws here.
			Create(relation.Host);
		}

		/// <summary>
		/// Clones the element.  The host remains the same.  If the element is indirect, the underlying object number is the same.  If the element is direct, the underlying atom is the same.
		/// </summary>
		/// <returns>The cloned element.</returns>
		public override object Clone() {
			// The clone shares its identity with this element, through the same object number when
			// indirect or the same atom when direct. Writes through either one change the same
			// data.
			return Element.Clone<TextAnnotationElement>(this, Indirect);
		}

		/// <summary>
		/// These entries are added on top of whatever the base class requires, so the list is
		/// cumulative down the hierarchy.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				Banal.TextXterm(-420772616),	// Entry.Subtype,
				Banal.TextXterm(-420787914),	// Entry.StateModel,
			});
		}

		/// <summary>
		/// Gets the least PDF specification version where the specified entry first began to appear.
		/// </summary>
		/// <param name="entry">The entry to check.</param>
		/// <returns>The least specification version where the specified entry appears, <b>PDFVersion.None</b> indicates all versions.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			// A version that the base class has already assigned takes precedence. This class only
			// fills in entries that the base class reports as PDFVersion.None.
			PDFVersion retVal = base.GetEntryVersion(entry);
			if (retVal != PDFVersion.None) {
				return retVal;
			}

			if (entry == Banal.TextXterm(-420772616)	// Entry.Subtype
				|| entry == Banal.TextXterm(-420797895)	// Entry.Open
				|| entry == Banal.TextXterm(-420805212)) {	// Entry.Name
				retVal = PDFVersion.PDF10;
			}
			else if (entry == Banal.TextXterm(-420786117)	// Entry.State
				|| entry == Banal.TextXterm(-420787914)) {	// Entry.StateModel
				retVal = PDFVersion.PDF15;
			}
			else if (entry == Banal.TextXterm(-420746532)) {	// Entry.IT
				retVal = PDFVersion.PDF16;
			}
			
			// Entries that no class recognises come back as PDFVersion.None, which means all
			// versions.
			return retVal;
		}

		/// <summary>
		/// Validates the element.
		/// </summary>
		/// <param name="validation">The validation interface to send events to.</param>
		public override void Validate(Validation validation) {
			try {
				// When Start returns false, the whole body is skipped, but the finally block still
				// clears the context and calls Finish.
				if (validation.Start(this)) {

					// The base entries are validated before ValidationContext is set, so the base
					// class runs with its own context handling.
					base.Validate(validation);

					ValidationContext = validation;

					{
						// Subtype must be present and must match a single allowed value. A missing
						// entry and a wrong value are reported separately, and a null value is
						// never also reported as incorrect.
						validation.Start(Banal.TextXterm(-420772616));	// Entry.Subtype
						string entry = EntrySubtype;
						if (entry == null) {
							validation.ReportMissingRequiredEntry();
						}
						if (entry != Banal.TextXterm(-420758265) && entry != null) {
							validation.ReportIncorrectEntryValue(entry);
						}
					}
					{
						validation.Start(Banal.TextXterm(-420797895));	// Entry.Open
						// These optional entries are only read, not checked. Reading them still
						// runs under the try block, so a getter that throws is reported through
						// ReportException.
						bool? entry = EntryOpen;
					}
					{
						validation.Start(Banal.TextXterm(-420805212));	// Entry.Name
						string entry = EntryName;
					}
					{
						validation.Start(Banal.TextXterm(-420786117));	// Entry.State
						string entry = EntryState;
					}
					{
						validation.Start(Banal.TextXterm(-420787914));	// Entry.StateModel
						string entry = EntryStateModel;
					}
					{
						validation.Start(Banal.TextXterm(-420746532));	// Entry.IT
						string entry = EntryIT;
					}
				}
			}
			catch (Exception ex) {
				// Any exception is reported against this element and is not rethrown, so
				// validation of the containing document carries on.
				validation.ReportException(this, ex);
			}
			finally {
				// The context is cleared here so later property access outside validation does not
				// report to a finished validator.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Gets or sets the flag specifying whether the annotation should initially be displayed open.
		/// </summary>
		/// <remarks>
		/// Set to <b>null</b> for missing or undefined.
		/// </remarks>
		/// <exception cref="ArgumentException">Specified value cannot be assigned.</exception>
		/// <see href="PDFRef.pdf">PDF Reference, version 1.7, Table 8.24</see>
		public bool? EntryOpen {
			get { return GetBool(Banal.TextXterm(-420797895)); }	// Entry.Open
			set { SetBool(Banal.TextXterm(-420797895), value); }	// Entry.Open, value
		}

		/// <summary>
		/// Gets or sets the name of an icon that should be used in displaying the annotation.
		/// </summary>
		/// <remarks>
		/// Set to <b>null</b> for missing or undefined.
		/// </remarks>
		/// <exception cref="ArgumentException">Specified value cannot be assigned.</exception>
		/// <see href="PDFRef.pdf">PDF Reference, version 1.7, Table 8.24</see>
		public string EntryName {
			get { return GetName(Banal.TextXterm(-420805212)); }	// Entry.Name
			set { SetName(Banal.TextXterm(-420805212), value); }	// Entry.Name, value
		}

		/// <summary>
		/// Gets or sets part of the selection model that applies to the annotation.
		/// </summary>
		/// <remarks>
		/// Set to <b>null</b> for missing or undefined.
		/// </remarks>
		/// <exception cref="ArgumentException">Specified value cannot be assigned.</exception>
		/// <see href="PDFRef.pdf">PDF Reference, version 1.7, Table 8.24</see>
		public string EntryState {
			get { return GetString(Banal.TextXterm(-420786117)); }	// Entry.State
			set { SetString(Banal.TextXterm(-420786117), value); }	// Entry.State, value
		}

		/// <summary>
		/// Gets or sets the text annotation selection model.
		/// </summary>
		/// <remarks>
		/// Set to <b>null</b> for missing or undefined.
		/// </remarks>
		/// <exception cref="ArgumentException">Specified value cannot be assigned.</exception>
		/// <see href="PDFRef.pdf">PDF Reference, version 1.7, Table 8.24</see>
		public string EntryStateModel {
			get { return GetString(Banal.TextXterm(-420787914)); }	// Entry.StateModel
			set { SetString(Banal.TextXterm(-420787914), value); }	// Entry.StateModel, value
		}

		/// <summary>
		/// Gets or sets the rendering intent for the annotation.
		/// </summary>
		/// <remarks>
		/// Set to <b>null</b> for missing or undefined.
		/// </remarks>
		/// <exception cref="ArgumentException">Specified value cannot be assigned.</exception>
		/// <see href="PDFRef.pdf">PDF Reference, version 1.7, Table 8.24</see>
		public override string EntryIT {
			// This override reads and writes IT as a name.
			get { return GetName(Banal.TextXterm(-420746532)); }	// Entry.IT
			set { SetName(Banal.TextXterm(-420746532), value); }	// Entry.IT, value
		}


		/// <summary>
		/// Clears any cached property values.
		/// </summary>
		/// <remarks>
		/// <b>ClearCache</b> is not a method that most users will need to call.  For performance reasons, element properties cache their values in memory.  In rare situations, where cast interoperability has been used, it is possible the underlying object data has changed in unexpected ways.  The internal caches can be cleared using <b>ClearCache</b>.
		/// </remarks>
		public override void ClearCache() {
			// This class keeps no cached fields of its own, so clearing the base caches is enough.
			base.ClearCache();
		}
	}
}
