using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>
	/// An element representing a <b>/A</b> <b>/Thread</b> specialization of the PDF specification.
	/// </summary>
	/// <see href="PDFRef.pdf">PDF Reference, version 1.7, Section 8.5.2</see>
	public class ThreadActionElement : ActionElement {

		/// <summary>
		/// Creates a new action element with no host.
		/// </summary>
		public ThreadActionElement() {
		}

		/// <summary>
		/// Creates a new action element from the specified atom located in the specified host document.
		/// </summary>
		/// <param name="atom">A dictionary atom from the specified host.</param>
		/// <param name="host">The host the specified atom belongs to.</param>
		public ThreadActionElement(Atom atom, IndirectObject host) : this() {
			// A failed Assign causes an exception, so the caller never gets an unattached action.
			if (!Assign(atom, host))
				throw new ArgumentException(Banal.TextXterm(-420744256));
		}

		/// <summary>
		/// Creates a new action element from the specified indirect object.
		/// </summary>
		/// <param name="obj">The indirect object to use.</param>
		public ThreadActionElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(Banal.TextXterm(-420744436));
		}

		/// <summary>
		/// Creates a new element in the same host document as the specified relation element. 
		/// </summary>
		/// <param name="relation">Another elements from the same host document as the one the element will be created in.</param>
		/// <param name="options"><i>Optional.</i>  Select how the element should be created.</param>
		public ThreadActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Default makes no change to the indirect flag set by the base constructors, and the
			// chosen form must be settled before Create.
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
			// The clone shares the underlying object or atom with this action.
			return Element.Clone<ThreadActionElement>(this, Indirect);
		}

		/// <summary>
		/// S and D are required on top of the base action's own required entries.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				Banal.TextXterm(-420750033),	// Entry.S,
				Banal.TextXterm(-420743909),	// Entry.D,
			});
		}

		/// <summary>
		/// Gets the least PDF specification version where the specified entry first began to appear.
		/// </summary>
		/// <param name="entry">The entry to check.</param>
		/// <returns>The least specification version where the specified entry appears, <b>PDFVersion.None</b> indicates all versions.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			// Versions the base ActionElement already assigns take precedence over the PDF10
			// mapping below.
			PDFVersion retVal = base.GetEntryVersion(entry);
			if (retVal != PDFVersion.None) {
				return retVal;
			}

			if (entry == Banal.TextXterm(-420750033)	// Entry.S
				|| entry == Banal.TextXterm(-420757864)	// Entry.F
				|| entry == Banal.TextXterm(-420743909)	// Entry.D
				|| entry == Banal.TextXterm(-420754515)) {	// Entry.B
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
						validation.Start(Banal.TextXterm(-420750033));	// Entry.S
						string entry = EntryS;
						if (entry == null) {
							validation.ReportMissingRequiredEntry();
						}
						// S must be present and must equal one fixed value. A null value is only
						// reported as missing, never also as incorrect.
						if (entry != Banal.TextXterm(-420743994) && entry != null) {
							validation.ReportIncorrectEntryValue(entry);
						}
					}
					{
						validation.Start(Banal.TextXterm(-420757864));	// Entry.F
						FileSpecificationElement entry = EntryF;
						if (entry != null) {
							entry.Validate(validation);
						}
					}
					{
						validation.Start(Banal.TextXterm(-420743909));	// Entry.D
						// D may be held as a number, a string or a dictionary. The number and
						// string branches only read the value, so any failure to read it surfaces
						// through ReportException. Every form is then validated as an element.
						Element entry = EntryD;
						if (entry == null) {
							validation.ReportMissingRequiredEntry();
						}
						if (entry != null && entry.Atom is NumAtom) {
							double num = ((NumAtom) entry.Atom).Num;
						}
						if (entry != null && entry.Atom is StringAtom) {
							string text = ((StringAtom) entry.Atom).Text;
						}
						if (entry != null) {
							entry.Validate(validation);
						}
					}
					{
						validation.Start(Banal.TextXterm(-420754515));	// Entry.B
						Element entry = EntryB;
						// B may be a number or a dictionary, and both forms are validated through
						// the element.
						if (entry != null && entry.Atom is NumAtom) {
							double num = ((NumAtom) entry.Atom).Num;
						}
						if (entry != null) {
							entry.Validate(validation);
						}
					}
				}
			}
			catch (Exception ex) {
				// Exceptions are recorded against this action and are not passed on to the caller.
				validation.ReportException(this, ex);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Gets or sets a file identifying the target document.
		/// </summary>
		/// <remarks>
		/// Set to <b>null</b> for missing or undefined.
		/// </remarks>
		/// <exception cref="ArgumentException">Specified value cannot be assigned.</exception>
		/// <see href="PDFRef.pdf">PDF Reference, version 1.7, Table 8.46</see>
		public FileSpecificationElement EntryF {
			get {
				// The file specification is fetched once and cached until it is set again or
				// ClearCache runs.
				if (mEntryF == null)
					mEntryF = GetElement<FileSpecificationElement>(Banal.TextXterm(-420757864), false, ElementFactories.FileSpecificationFactory);	// Entry.F
				return mEntryF;
			}
			set {
				mEntryF = SetElement<FileSpecificationElement>(Banal.TextXterm(-420757864), false, ElementFactories.FileSpecificationFactory, value);	// Entry.F
			}
		}

		/// <summary>
		/// Gets or sets either the name of a thread in the file designated by the F entry or, if that entry is absent, the name of a thread in the current document, or a thread dictionary that specifies the thread directly.
		/// </summary>
		/// <remarks>
		/// Set to <b>null</b> for missing or undefined.
		/// </remarks>
		/// <exception cref="ArgumentException">Specified value cannot be assigned.</exception>
		/// <see href="PDFRef.pdf">PDF Reference, version 1.7, Table 8.46</see>
		public Element EntryD {
			get {
				if (mEntryD == null) {
					Atom atom = DictAtom[Banal.TextXterm(-420743909)];	// Entry.D
					// The raw atom is kept for the wrapper, but its type is decided on the
					// resolved value, so an indirect reference to a number or string is still
					// treated as that number or string.
					Atom atomResolved = Host.Resolve(atom);
					// A missing D leaves the cache null, so every read of an absent entry looks up
					// the dictionary again.
					if (atomResolved != null) {
						if (atomResolved is NumAtom) {
							mEntryD = new Element(atom, Host);					// name of a thread in the file identified by the F entry
						} 
						else if (atomResolved is StringAtom) {
							mEntryD = new Element(atom, Host);					// name of a thread in the current document
						}
						else {
							// Any other resolved type is read as a thread dictionary, which may be
							// stored directly or by reference.
							mEntryD = GetElement<ThreadElement>(Banal.TextXterm(-420743909), true, null);	// can be direct// Entry.D
						}
					}
				}
				return mEntryD;
			}
			set {
				// The order of these checks matters. Number and string atoms are tested before the
				// ThreadElement check, so a plain element wrapping a scalar is stored by the
				// scalar path.
				if (value != null && value.Atom is NumAtom) {
					mEntryD = SetElement<Element>(Banal.TextXterm(-420743909), false, ElementFactories.AutodetectFactory, value);	// Entry.D// name of a thread in the file identified by the F entry
				}
				else 
				if (value != null && value.Atom is StringAtom) {
					mEntryD = SetElement<Element>(Banal.TextXterm(-420743909), false, ElementFactories.AutodetectFactory, value);	// Entry.D	name of a thread in the current document
				}
				else 
				if (value is ThreadElement) {
					mEntryD = SetElement<ThreadElement>(Banal.TextXterm(-420743909), true, null, value as ThreadElement);	// can be direct// Entry.D// Thread dictionary
				}
				else 
				if (value != null) {
					mEntryD = SetElement<Element>(Banal.TextXterm(-420743909), true, ElementFactories.AutodetectFactory, value);	// can be direct// Entry.D
				} 
				else {
					// Null removes the entry and clears the cache.
					mEntryD = SetElement<Element>(Banal.TextXterm(-420743909), false, null, null);	// Entry.D
				}
			}
		}

		/// <summary>
		/// Gets or sets (PDF 1.5) an optional bead in the destination thread at which the end user is directed.
		/// </summary>
		/// <remarks>
		/// Set to <b>null</b> for missing or undefined.
		/// </remarks>
		/// <exception cref="ArgumentException">Specified value cannot be assigned.</exception>
		/// <see href="PDFRef.pdf">PDF Reference, version 1.7, Table 8.46</see>
		public Element EntryB {
			get {
				if (mEntryB == null) {
					Atom atom = DictAtom[Banal.TextXterm(-420754515)];	// Entry.B
					// As with D, the type check uses the resolved atom while the wrapper keeps the
					// original atom.
					Atom atomResolved = Host.Resolve(atom);
					if (atomResolved != null) {
						if (atomResolved is NumAtom) {
							mEntryB = new Element(atom, Host);					// an optional bead number
						}
						else {
							// Any non-number value is read as a bead dictionary, which may be
							// direct.
							mEntryB = GetElement<BeadElement>(Banal.TextXterm(-420754515), true, null);	// can be direct// Entry.B
						}
					}
				}
				return mEntryB;
			}
			set {
				// The number check comes before the BeadElement check, so a bead number is stored
				// as a scalar and not as a dictionary.
				if (value != null && value.Atom is NumAtom) {
					mEntryB = SetElement<Element>(Banal.TextXterm(-420754515), false, ElementFactories.AutodetectFactory, value);	// Entry.B// an optional bead number
				}
				else 
				if (value is BeadElement) {
					mEntryB = SetElement<BeadElement>(Banal.TextXterm(-420754515), true, null, value as BeadElement);	// can be direct// Entry.B// an optional bead dictionary
				}
				else 
				if (value != null) {
					mEntryB = SetElement<Element>(Banal.TextXterm(-420754515), true, ElementFactories.AutodetectFactory, value);	// can be direct// Entry.B
				} 
				else {
					mEntryB = SetElement<Element>(Banal.TextXterm(-420754515), false, null, null);	// Entry.B
				}
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryD;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryB;

		/// <summary>
		/// Clears any cached property values.
		/// </summary>
		/// <remarks>
		/// <b>ClearCache</b> is not a method that most users will need to call.  For performance reasons, element properties cache their values in memory.  In rare situations, where cast interoperability has been used, it is possible the underlying object data has changed in unexpected ways.  The internal caches can be cleared using <b>ClearCache</b>.
		/// </remarks>
		public override void ClearCache() {
			base.ClearCache();
			// All three caches are reset, so the next reads rebuild F, D and B from the
			// dictionary.
			mEntryF = null;
			mEntryD = null;
			mEntryB = null;
		}
	}
}
