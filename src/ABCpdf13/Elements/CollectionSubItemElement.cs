/*
 * Wraps a PDF dictionary with a Type name, a D entry that may be a number or a string, and a
 * string entry P. D is exposed as a generic Element and cached in a protected field. The getter
 * builds that Element only when the resolved value is a number or a string. Validate reports a
 * Type other than CollectionSubItem and reads D and P so that failures reach the catch block.
 */
using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	// CollectionSubItemElement
	public class CollectionSubItemElement : Element {
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryD;
		public CollectionSubItemElement() : base() {
		}
		public CollectionSubItemElement(Atom atom, IndirectObject host) : this() {

			if (!Assign(atom, host))
				throw new ArgumentException("Parameter has wrong type.");
		}
		public CollectionSubItemElement(IndirectObject obj) : this() {

			if (!Assign(obj))
				throw new ArgumentException("Parameter has wrong type.");
		}
		public CollectionSubItemElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host); 

		}
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override Object Clone() {
			return (CollectionSubItemElement) Element.Clone(this, Indirect);
		}
		public override PDFVersion GetEntryVersion(String entry) {
			// When the base class returns 0, Type, D and P each map to PDF10.
			var result = base.GetEntryVersion(entry);
			if (result != 0)
				return result;
			switch (entry) {
				case "Type":
				result = PDFVersion.PDF10;
				break;
				case "D":
				result = PDFVersion.PDF10;
				break;
				case "P":
				result = PDFVersion.PDF10;
				break;
				default: break;
			}
			return result;
		}

		// Validates element instance.
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start("Type");
				var v0 = EntryType;
				switch (v0) {
					case "CollectionSubItem":
					break;
					default:
					if (v0 != null)
						validation.ReportIncorrectEntryValue(v0);
					break;
				}

				validation.Start("D");
				var v1 = EntryD;
				// EntryD is null unless D resolves to a number or a string, so these checks only
				// read the value in its own form.
				if (v1 != null && v1.Atom is NumAtom) {
					var t3 = ((NumAtom)v1.Atom).Real;
				}
				if (v1 != null && v1.Atom is StringAtom) {
					var t3 = ((StringAtom)v1.Atom).Text;
				}

				validation.Start("P");
				var v2 = EntryP;
			} catch (System.Exception e) {
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		// Type
		//
		// Entry type is name.
		public String EntryType {
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}

		// D
		//
		// Entry type is string or number.
		public Element EntryD {
			get {
				if (mEntryD == null) {
					// atom1 is the raw entry and may be a reference. It is resolved only to test
					// its type, and the new Element wraps the unresolved atom1.
					var atom1 = DictAtom["D"];
					var atom2 = Host.Resolve(atom1);
					// If D is absent or of any other type, the cache stays null, and the lookup
					// runs again on the next read.
					if (atom2 != null) {
						if (atom2 is NumAtom)
							mEntryD = new Element(atom1, Host);
						else if (atom2 is StringAtom)
							mEntryD = new Element(atom1, Host);
					}
				}
				return mEntryD;
			}
			set {
				// Every non-null value, whatever its atom type, goes through the same SetElement
				// call with the autodetect factory. A null value passes neither a factory nor a
				// value.
				if (value != null && value.Atom is NumAtom)
					mEntryD = SetElement<Element>("D", false, ElementFactories.AutodetectFactory, value);
				else if (value != null && value.Atom is StringAtom)
					mEntryD = SetElement<Element>("D", false, ElementFactories.AutodetectFactory, value);
				else if (value != null)
					mEntryD = SetElement<Element>("D", false, ElementFactories.AutodetectFactory, value);
				else mEntryD = SetElement<Element>("D", false, null, null);
			}
		}

		// P
		//
		// Entry type is string.
		public String EntryP {
			get { return GetString("P"); }
			set { SetString("P", value); }
		}
		public override void ClearCache() {
			base.ClearCache();
			// Clearing the cached D makes the next read look up the dictionary entry again.
			mEntryD = null;
		}

	}//CollectionSubItemElement

}
