using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {

	/// <summary>
	/// This class encapsulates the EmbeddedGoToActionElement interface element, which has the following
	/// description:
	/// <para>
	/// o S -> Name (required)<br />
	/// The type of action that this dictionary describes.
	/// </para>
	/// <para>
	/// o F -> FileSpecificationElement (optional)<br />
	/// A file specification identifying the target document.
	/// </para>
	/// <para>
	/// o D -> Element (required)<br />
	/// The destination to be displayed within the target document, given either
	/// as a name, a string or a destination.
	/// </para>
	/// <para>
	/// o NewWindow -> Bool (optional)<br />
	/// A flag specifying whether to open the destination document in a new window.
	/// </para>
	/// <para>
	/// o T -> TargetElement (required)<br />
	/// A target dictionary specifying the path to the target document.
	/// </para>
	/// </summary>
	public class EmbeddedGoToActionElement : ActionElement {
		/// <summary>
		/// The F, D and T wrappers are cached. NewWindow and S are read directly each time.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryD;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected TargetElement mEntryT;

		/// <summary>
		/// Creates an EmbeddedGoToActionElement.
		/// </summary>
		public EmbeddedGoToActionElement() {
		}

		/// <summary>
		/// Creates an instance of the EmbeddedGoToActionElement class, based on an Atom and associated host.
		/// </summary>
		/// <param name="atom">The Atom to use as the Atom field.</param>
		/// <param name="host">The IndirectObject to use as the Host field.</param>
		public EmbeddedGoToActionElement(Atom atom, IndirectObject host) : this() {
			// Throws when Assign fails for the atom and host given.
			if (!Assign(atom, host))
				throw new ArgumentException(EncodedStrings.Decode(-420744256));
		}

		/// <summary>
		/// Creates an instance of the EmbeddedGoToActionElement class, based on an IndirectObject.
		/// </summary>
		/// <param name="obj">The IndirectObject to use as the basis for the element.</param>
		public EmbeddedGoToActionElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(EncodedStrings.Decode(-420744436));
		}

		/// <summary>
		/// Creates an instance of the EmbeddedGoToActionElement class, based on an existing relation element.
		/// </summary>
		/// <param name="relation">The element to use as the basis for the new element.</param>
		/// <param name="options">Specify if object should be created indirect (else default to original).</param>
		public EmbeddedGoToActionElement(Element relation, CreationOptions options=CreationOptions.Default) : this() {
			// Indirect must be chosen before Create places the new object in the relation's host.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Creates a copy of the EmbeddedGoToActionElement.
		/// </summary>
		/// <returns>A copy of the EmbeddedGoToActionElement.</returns>
		public override object Clone() {
			return Clone<EmbeddedGoToActionElement>(this, Indirect);
		}

		/// <summary>
		/// Get a node for each entry that must be present (recursively, up the base tree).
		/// </summary>
		/// <param name="entries">A list that contains any required property names current determined.</param>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// S, D and T are required. F and NewWindow are optional.
			entries.AddRange(new[] {
				EncodedStrings.Decode(-420750033),
				EncodedStrings.Decode(-420743909),
				EncodedStrings.Decode(-420746848)
			});
		}

		/// <summary>
		/// Gets information about when a property was defined.
		/// </summary>
		/// <param name="entry">The property name.</param>
		/// <returns>When the property was defined.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			// Base action entries take precedence. This class maps only the keys it defines
			// itself.
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != 0)
				return ret;

			if (entry == EncodedStrings.Decode(-420750033)) return PDFVersion.PDF10;
			if (entry == EncodedStrings.Decode(-420757864)) return PDFVersion.PDF10;
			if (entry == EncodedStrings.Decode(-420743909)) return PDFVersion.PDF10;
			if (entry == EncodedStrings.Decode(-420793000)) return PDFVersion.PDF10;
			if (entry == EncodedStrings.Decode(-420746848)) return PDFVersion.PDF10;
			return ret;
		}

		/// <summary>
		/// Enables validation of a EmbeddedGoToActionElement utilizing a given validation context.
		/// </summary>
		/// <param name="validation">The validation context to apply.</param>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(EncodedStrings.Decode(-420750033));
				string s = this.EntryS;
				// A missing S is reported once as missing. The null test on the next line keeps it
				// from also being reported as an incorrect value.
				if (s == null)
					validation.ReportMissingRequiredEntry();
				if (s == EncodedStrings.Decode(-420744055) || s == null) { } else { validation.ReportIncorrectEntryValue(s); }
				validation.Start(EncodedStrings.Decode(-420757864));
				FileSpecificationElement entryElemToValidateF = this.EntryF; if (entryElemToValidateF != null) {
					entryElemToValidateF.Validate(validation);
				}
				validation.Start(EncodedStrings.Decode(-420743909));
				Element entryElem = this.EntryD;
				// D may be a name, a string or a destination. Only non-name, non-string values are
				// expected to be destination dictionaries or arrays.
				if (entryElem != null && entryElem.Atom is NameAtom) {
					string entryValue = ((NameAtom)entryElem.Atom).Text;
				}
				if (entryElem != null && entryElem.Atom is StringAtom) {
					string entryValue = ((StringAtom)entryElem.Atom).Text;
				}
				if (entryElem != null) {
					// Whatever form D takes, its wrapper is validated recursively.
					Element entryElemToValidateD = entryElem; if (entryElemToValidateD != null) {
						entryElemToValidateD.Validate(validation);
					}
				}
				validation.Start(EncodedStrings.Decode(-420793000));
				if (this.EntryNewWindow != null) {
				} else {
				}
				validation.Start(EncodedStrings.Decode(-420746848));
				TargetElement entryElemToValidateT = this.EntryT; if (entryElemToValidateT != null) {
					entryElemToValidateT.Validate(validation);
				}
			} catch (Exception e) {
				// Any exception is reported against this action. The remaining entries are
				// skipped.
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// The employed F (F) of the EmbeddedGoToAction (optional).
		/// </summary>
		public FileSpecificationElement EntryF {
			get {
				if (mEntryF == null)
					mEntryF = GetElement<FileSpecificationElement>(EncodedStrings.Decode(-420757864), false, ElementFactories.FileSpecificationFactory);
				return mEntryF;
			}
			set {
				mEntryF = SetElement<FileSpecificationElement>(EncodedStrings.Decode(-420757864), false, ElementFactories.FileSpecificationFactory, value);
			}
		}
		/// <summary>
		/// The employed D (D) of the EmbeddedGoToAction (required).
		/// </summary>
		public Element EntryD {
			get {
				if (mEntryD == null) {
					// The raw atom is wrapped, not the resolved one, so an indirect reference
					// keeps its identity in the element.
					Atom atom = DictAtom[EncodedStrings.Decode(-420743909)];
					Atom resolved=Host.Resolve(atom);
					// An absent D leaves the cache null, so the dictionary is read again on the
					// next call.
					if (resolved !=null) {
						if (resolved is NameAtom) {
							mEntryD = new Element(atom, Host);
						} else if (resolved is StringAtom) {
							mEntryD = new Element(atom, Host);
						} else {
							// Values that are neither names nor strings go through the autodetect
							// factory, to build a destination element.
							mEntryD = GetElement<DestinationElement>(EncodedStrings.Decode(-420743909), false, ElementFactories.AutodetectFactory);
						}
					}
				}
				return mEntryD;
			}
			set {
				// Name and string destinations are stored as plain elements. Destination objects
				// keep their own type.
				if (value != null && value.Atom is NameAtom) {
					mEntryD = SetElement<Element>(EncodedStrings.Decode(-420743909), false, ElementFactories.AutodetectFactory, value);
				} else if (value != null && value.Atom is StringAtom) {
					mEntryD = SetElement<Element>(EncodedStrings.Decode(-420743909), false, ElementFactories.AutodetectFactory, value);
				} else if (value is DestinationElement) {
					mEntryD = SetElement<DestinationElement>(EncodedStrings.Decode(-420743909), false, ElementFactories.AutodetectFactory, value as DestinationElement);
				} else if (value != null) {
					mEntryD = SetElement<Element>(EncodedStrings.Decode(-420743909), false, ElementFactories.AutodetectFactory, value);
				} else {
					// Passing null removes the D entry and clears the cache.
					mEntryD = SetElement<Element>(EncodedStrings.Decode(-420743909), false, null, null);
				}
			}
		}
		/// <summary>
		/// The employed NewWindow (NewWindow) of the EmbeddedGoToAction (optional).
		/// </summary>
		public bool? EntryNewWindow {
			get {
				// Returns null when NewWindow is absent, which is distinct from false.
				return GetBool(EncodedStrings.Decode(-420793000));
			}
			set {
				SetBool(EncodedStrings.Decode(-420793000), value);
			}
		}
		/// <summary>
		/// The employed T (T) of the EmbeddedGoToAction (required).
		/// </summary>
		public TargetElement EntryT {
			get {
				if (mEntryT == null)
					mEntryT = GetElement<TargetElement>(EncodedStrings.Decode(-420746848), false, null);
				return mEntryT;
			}
			set {
				mEntryT = SetElement<TargetElement>(EncodedStrings.Decode(-420746848), false, null, value);
			}
		}

		/// <summary>
		/// This method releases cached information about the element. Any changes made to underlying
		/// PDF objects will be respected, but changes to this element object will be lost. Although
		/// this method can be used at any time, it is primarily designed to enable fine tuning of
		/// memory consumption.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryF = null;
			// Resetting D forces the getter to re-run its name, string or destination dispatch on
			// the next read.
			mEntryD = null;
			mEntryT = null;
		}
	}
}
