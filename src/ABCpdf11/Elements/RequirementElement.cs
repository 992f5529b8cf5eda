/*
 * Wraps a requirement dictionary and accepts only dictionary atoms. Validation checks the Type and
 * S names, then each handler in the RH array, the V entry, the Penalty number and the Encrypt and
 * DigSig entries, reporting each under its key. The RH, V, Encrypt and DigSig wrappers are cached
 * after their first read and reset by ClearCache. Type, S and Penalty are read from the dictionary
 * each time. V holds either a name or an extensions dictionary, and both its getter and its setter
 * choose the wrapper by that form.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
	///<summary>Rep class over <b>/Requirement</b> dictionary.</summary>
	public class RequirementElement : Element {

		/// <summary>Default constructor.</summary>
		public RequirementElement() {
		}
		/// <summary>Construct on atom/host.</summary>
		public RequirementElement(Atom atom, IndirectObject host) : this() {
			// Throws ArgumentException when the atom cannot be bound or is not a dictionary.
			if (!Assign(atom, host))
				throw new ArgumentException(wtrans.am.bkh(-420744256));
		}
		/// <summary>Construct on IndirectObject.</summary>
		public RequirementElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(wtrans.am.bkh(-420744436));
		}
		/// <summary>Construct as related to a parent.</summary>
		public RequirementElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Explicit options override Indirect before Create builds the dictionary in the
			// parent's host.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		/// <summary>Assign object to this Element.</summary>
		public override bool Assign(Atom atom, IndirectObject host) {
			// The dictionary test runs only after base.Assign succeeds, so both must hold.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>Cloning.</summary>
		/// <returns>An object that duplicates this element.</returns>
		public override object Clone() {
			return Element.Clone<RequirementElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Only S is required; the other keys are optional.
			entries.AddRange(new string[] { wtrans.am.bkh(-420750033) });
		}
		/// <summary>The PDF version of this element.</summary>
		public override PDFVersion GetEntryVersion(string entry) {
			// The base class is asked first. Among this class's seven keys, four map to PDF10 and
			// three to PDF20, and unknown keys stay Undefined.
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Undefined)
				return version;
			if (entry == wtrans.am.bkh(-420760090))
				return PDFVersion.PDF10;
			if (entry == "S")
				return PDFVersion.PDF10;
			if (entry == wtrans.am.bkh(-420782415))
				return PDFVersion.PDF10;
			if (entry == "V")
				return PDFVersion.PDF20;
			if (entry == wtrans.am.bkh(-420782418))
				return PDFVersion.PDF20;
			if (entry == wtrans.am.bkh(-420805430))
				return PDFVersion.PDF10;
			if (entry == wtrans.am.bkh(-420782780))
				return PDFVersion.PDF20;
			return version;
		}
		/// <summary>Validate, an internal method.</summary>
		/// <param name="validation">The Validation responsible.</param>
		public override void Validate(Validation validation) {
			try {
				// Returning here still runs the finally block, which pairs Finish with Start.
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				ValidationContext = validation;

				Element element;

				validation.Start(wtrans.am.bkh(-420760090));
				var entryType = EntryType;
				// An absent Type passes; a present Type other than the one accepted name is
				// reported.
				if (!(entryType == wtrans.am.bkh(-420790279)) && entryType != null)
					validation.ReportIncorrectEntryValue(entryType);
				validation.Start(wtrans.am.bkh(-420750033));
				var entryS = EntryS;
				// A null S produces only the missing-entry report, because the value test skips
				// null.
				if (entryS == null)
					validation.ReportMissingRequiredEntry();
				if (!(entryS == wtrans.am.bkh(-420793520)) && entryS != null)
					validation.ReportIncorrectEntryValue(entryS);
				validation.Start(wtrans.am.bkh(-420782415));
				var array = EntryRH;
				// The array is checked only when present, and its length is read once before the
				// loop.
				if (array != null) {
					var count = array.Count;
					int num;
					try {
						// Reading EntryRH above fills mEntryRH, so the array's context can be set
						// here. The inner finally resets it to null even when a handler's
						// validation throws, before the outer catch reports the exception.
						mEntryRH.ValidationContext = ValidationContext;
						for (num = 0; num < count; num++) {
							var requirementHandlerElement = array[num];
							// Null items are skipped rather than reported.
							if (requirementHandlerElement != null)
								requirementHandlerElement.Validate(validation);
						}
					} finally {
						mEntryRH.ValidationContext = null;
					}
				}
				validation.Start(wtrans.am.bkh(-420746856));
				element = EntryV;
				var element6 = element;
				if (element6 != null && element6.Atom is NameAtom) {
					var atom2 = (NameAtom)element6.Atom;
					var text2 = atom2.Text;
				}
				// V is validated through whichever wrapper EntryV built, the name wrapper or the
				// extensions dictionary.
				if (element != null)
					if (element != null)
						element.Validate(validation);

				validation.Start(wtrans.am.bkh(-420782418));
				// Penalty is read inside the try, so an error while reading it is reported by the
				// catch below instead of being thrown.
				var entryPenalty = EntryPenalty;

				validation.Start(wtrans.am.bkh(-420805430));

				var entryEncrypt = EntryEncrypt;
				// Encrypt and DigSig are each validated only when present.
				if (entryEncrypt != null)
					entryEncrypt.Validate(validation);
				validation.Start(wtrans.am.bkh(-420782780));

				var entryDigSig = EntryDigSig;
				if (entryDigSig != null)
					entryDigSig.Validate(validation);
			} catch (Exception ex) {
				// The exception is reported for this element and not rethrown; the finally block
				// still clears the context and calls Finish.
				validation.ReportException(this, ex);
				return;
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>Type name, optional.</summary>
		public string EntryType {
			get {
				return GetName(wtrans.am.bkh(-420760090));
			}
			set {
				SetName(wtrans.am.bkh(-420760090), value);
			}
		}

		/// <summary>S name, required.</summary>
		public string EntryS {
			get {
				return GetName(wtrans.am.bkh(-420750033));
			}
			set {
				SetName(wtrans.am.bkh(-420750033), value);
			}
		}

		/// <summary>RH array, optional.</summary>
		public ArrayElement<RequirementHandlerElement> EntryRH {
			get {
				if (mEntryRH == null)
					mEntryRH = GetArrayElement<RequirementHandlerElement>(wtrans.am.bkh(-420782415), false, false, false, null);
				return mEntryRH;
			}
			set {
				mEntryRH = SetArrayElement<RequirementHandlerElement>(wtrans.am.bkh(-420782415), false, false, false, null, value);
			}
		}

		/// <summary>V element, optional.</summary>
		public Element EntryV {
			get {
				if (mEntryV == null) {
					// The raw entry becomes the wrapper's atom, while its resolved form selects
					// the type. A name gives a plain Element, and anything else gives an
					// ExtensionsElement. An absent entry leaves the cache null, so the lookup
					// repeats on the next read.
					var atom = DictAtom[wtrans.am.bkh(-420746856)];
					var atom2 = Host.Resolve(atom);
					if (atom2 != null) {
						if (atom2 is NameAtom)
							mEntryV = new Element(atom, Host);
						else
							mEntryV = GetElement<ExtensionsElement>(wtrans.am.bkh(-420746856), false, null);
					}
				}
				return mEntryV;
			}
			set {
				// The setter mirrors the getter. Name atoms and other elements go through the
				// autodetect factory, an ExtensionsElement uses its own overload, and null is
				// handed to SetElement with no factory.
				if (value != null && value.Atom is NameAtom)
					mEntryV = SetElement<Element>(wtrans.am.bkh(-420746856), false, ElementFactories.AutodetectFactory, value);
				else if (value is ExtensionsElement)
					mEntryV = SetElement<ExtensionsElement>(wtrans.am.bkh(-420746856), false, null, value as ExtensionsElement);
				else if (value != null)
					mEntryV = SetElement<Element>(wtrans.am.bkh(-420746856), false, ElementFactories.AutodetectFactory, value);
				else
					mEntryV = SetElement<Element>(wtrans.am.bkh(-420746856), false, null, null);
			}
		}

		/// <summary>Penalty number, optional.</summary>
		public int? EntryPenalty {
			get {
				// This number is not cached; each access reads or writes the dictionary directly.
				return GetNum(wtrans.am.bkh(-420782418));
			}
			set {
				SetNum(wtrans.am.bkh(-420782418), value);
			}
		}

		/// <summary>Encrypt element, optional.</summary>
		public EncryptionElement EntryEncrypt {
			get {
				if (mEntryEncrypt == null)
					mEntryEncrypt = GetElement<EncryptionElement>(wtrans.am.bkh(-420805430), false, ElementFactories.EncryptionElementFromAtom);
				return mEntryEncrypt;
			}
			set {
				mEntryEncrypt = SetElement<EncryptionElement>(wtrans.am.bkh(-420805430), false, ElementFactories.EncryptionElementFromAtom, value);
			}
		}

		/// <summary>DigSig element, optional.</summary>
		public SignatureElement EntryDigSig {
			get {
				if (mEntryDigSig == null)
					mEntryDigSig = GetElement<SignatureElement>(wtrans.am.bkh(-420782780), false, null);
				return mEntryDigSig;
			}
			set {
				mEntryDigSig = SetElement<SignatureElement>(wtrans.am.bkh(-420782780), false, null, value);
			}
		}

		/// <summary>Clears internal cache. Can sometimes help memory usage.</summary>
		public override void ClearCache() {
			// Only the four cached wrappers are reset; the name and number entries have no cache.
			base.ClearCache();
			mEntryRH = null;
			mEntryV = null;
			mEntryEncrypt = null;
			mEntryDigSig = null;
		}

		/// <summary>RH array, optional.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<RequirementHandlerElement> mEntryRH;
		/// <summary>V element, optional.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryV;
		/// <summary>Encrypt element, optional.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EncryptionElement mEntryEncrypt;
		/// <summary>DigSig element, optional.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected SignatureElement mEntryDigSig;
	}
}
