using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>
	/// An element representing a <b>/Root</b> <b>/Threads</b> <b>/Thread</b> specialization of the PDF specification.
	/// </summary>
	/// <remarks>
	/// Each <b>ThreadElement</b> object is automatically flagged as <see cref="Element.Indirect">indirect</see> at construction.
	/// </remarks>
	/// <see href="PDFRef.pdf">PDF Reference, version 1.7, Section 8.3.2</see>
	public class ThreadElement : Element {

		/// <summary>
		/// Creates a new element with no host.
		/// </summary>
		public ThreadElement() {
			// Threads start out indirect, and only an explicit CreationOptions value changes that.
			Indirect = true;
		}

		/// <summary>
		/// Creates a new element from the specified atom located in the specified host document.
		/// </summary>
		/// <param name="atom">A dictionary atom from the specified host.</param>
		/// <param name="host">The host the specified atom belongs to.</param>
		public ThreadElement(Atom atom, IndirectObject host) : this() {
			// The constructor throws if the atom is not a dictionary, as required by the Assign
			// override.
			if (!Assign(atom, host))
				throw new ArgumentException(Banal.TextXterm(-420744256));
		}

		/// <summary>
		/// Creates a new element from the specified indirect object.
		/// </summary>
		/// <param name="obj">The indirect object to use.</param>
		public ThreadElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(Banal.TextXterm(-420744436));
		}

		/// <summary>
		/// Creates a new element in the same host document as the specified relation element. 
		/// </summary>
		/// <param name="relation">Another elements from the same host document as the one the element will be created in.</param>
		/// <param name="options"><i>Optional.</i>  Select how the element should be created.</param>
		public ThreadElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Default keeps the indirect flag, and the override must happen before Create.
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
			// Base.Assign runs first and attaches the element, and the dictionary test is applied
			// afterwards. A non-dictionary atom therefore makes Assign return false.
			return base.Assign(atom, host) && (Atom is DictAtom);
		}

		/// <summary>
		/// Clones the element.  The host remains the same.  If the element is indirect, the underlying object number is the same.  If the element is direct, the underlying atom is the same.
		/// </summary>
		/// <returns>The cloned element.</returns>
		public override object Clone() {
			// The clone shares the underlying object or atom with this thread.
			return Element.Clone<ThreadElement>(this, Indirect);
		}

		/// <summary>
		/// F, the first bead, is the only entry added to the base requirements.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				Banal.TextXterm(-420757864),	// Entry.F,
			});
		}

		/// <summary>
		/// Gets the least PDF specification version where the specified entry first began to appear.
		/// </summary>
		/// <param name="entry">The entry to check.</param>
		/// <returns>The least specification version where the specified entry appears, <b>PDFVersion.None</b> indicates all versions.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			// Base versions take precedence, and only unknown entries are mapped to PDF10 here.
			PDFVersion retVal = base.GetEntryVersion(entry);
			if (retVal != PDFVersion.None) {
				return retVal;
			}

			if (entry == Banal.TextXterm(-420760090)	// Entry.Type
				|| entry == Banal.TextXterm(-420757864)	// Entry.F
				|| entry == Banal.TextXterm(-420743416)) {	// Entry.I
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
						// Type is optional, but when it is present it must equal one fixed value.
						if (entry != Banal.TextXterm(-420743994) && entry != null) {
							validation.ReportIncorrectEntryValue(entry);
						}
					}
					{
						validation.Start(Banal.TextXterm(-420757864));	// Entry.F
						BeadElement entry = EntryF;
						if (entry == null) {
							validation.ReportMissingRequiredEntry();
						}
						if (entry != null) {
							// The first bead may be read when it is stored directly, but
							// validation reports it as not indirect. The check needs
							// ValidationContext, which is set just before this block.
							if (entry.Ref == null && ValidationContext != null) {
								ValidationContext.ReportNotIndirectObject();
							}
							entry.Validate(validation);
						}
					}
					{
						validation.Start(Banal.TextXterm(-420743416));	// Entry.I
						DocumentInformationElement entry = EntryI;
						// The information dictionary is optional and is validated only when it is
						// present.
						if (entry != null) {
							entry.Validate(validation);
						}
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
		/// Gets or sets the type of PDF object that this dictionary describes; shall be Thread.
		/// </summary>
		/// <remarks>
		/// Set to <b>null</b> for missing or undefined.
		/// </remarks>
		/// <exception cref="ArgumentException">Specified value cannot be assigned.</exception>
		/// <see href="PDFRef.pdf">PDF Reference, version 1.7, Table 8.40</see>
		public string EntryType {
			get { return GetName(Banal.TextXterm(-420760090)); }	// Entry.Type
			set { SetName(Banal.TextXterm(-420760090), value); }	// Entry.Type, value
		}

		/// <summary>
		/// Gets or sets the first bead in the thread.
		/// </summary>
		/// <remarks>
		/// Set to <b>null</b> for missing or undefined.
		/// </remarks>
		/// <exception cref="ArgumentException">Specified value cannot be assigned.</exception>
		/// <see href="PDFRef.pdf">PDF Reference, version 1.7, Table 8.40</see>
		public BeadElement EntryF {
			get {
				if (mEntryF == null)
					mEntryF = GetElement<BeadElement>(Banal.TextXterm(-420757864), true, null);	// Entry.F// can be direct
				return mEntryF;
			}
			set {
				mEntryF = SetElement<BeadElement>(Banal.TextXterm(-420757864), true, null, value);	// Entry.F// can be direct
			}
		}

		/// <summary>
		/// Gets or sets the thread information dictionary containing information about the thread, which can be displayed in a viewer application's user interface.
		/// </summary>
		/// <remarks>
		/// Set to <b>null</b> for missing or undefined.
		/// </remarks>
		/// <exception cref="ArgumentException">Specified value cannot be assigned.</exception>
		/// <see href="PDFRef.pdf">PDF Reference, version 1.7, Table 8.40</see>
		public DocumentInformationElement EntryI {
			get {
				if (mEntryI == null)
					mEntryI = GetElement<DocumentInformationElement>(Banal.TextXterm(-420743416), false, null);	// Entry.I
				return mEntryI;
			}
			set {
				mEntryI = SetElement<DocumentInformationElement>(Banal.TextXterm(-420743416), false, null, value);	// Entry.I
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BeadElement mEntryF;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DocumentInformationElement mEntryI;

		/// <summary>
		/// Clears any cached property values.
		/// </summary>
		/// <remarks>
		/// <b>ClearCache</b> is not a method that most users will need to call.  For performance reasons, element properties cache their values in memory.  In rare situations, where cast interoperability has been used, it is possible the underlying object data has changed in unexpected ways.  The internal caches can be cleared using <b>ClearCache</b>.
		/// </remarks>
		public override void ClearCache() {
			base.ClearCache();
			mEntryF = null;
			mEntryI = null;
		}
	}
}
