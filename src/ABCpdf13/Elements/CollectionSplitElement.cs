/*
 * Wraps a PDF dictionary with a Type name, a direction name D and a numeric position P. Type
 * reports PDF20, while D and P report PDF17Extension3, unless the base class already gives a
 * version. Validate reports a Type other than CollectionSplit and a D outside its accepted names.
 * It only reads P, without checking its value. No list or element caches are kept, so ClearCache
 * adds nothing to the base.
 */
using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	// CollectionSplitElement
	public class CollectionSplitElement : Element {
		public CollectionSplitElement() : base() {
		}
		public CollectionSplitElement(Atom atom, IndirectObject host) : this() {

			if (!Assign(atom, host))
				throw new ArgumentException("Parameter has wrong type.");
		}
		public CollectionSplitElement(IndirectObject obj) : this() {

			if (!Assign(obj))
				throw new ArgumentException("Parameter has wrong type.");
		}
		public CollectionSplitElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host); 

		}
		public override bool Assign(Atom atom, IndirectObject host) {
			// Only a dictionary atom is accepted. Otherwise the constructors that bind existing
			// data throw ArgumentException.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override Object Clone() {
			return (CollectionSplitElement) Element.Clone(this, Indirect);
		}
		public override PDFVersion GetEntryVersion(String entry) {
			// The base class's version takes precedence, and the mapping below applies only when
			// it is 0.
			var result = base.GetEntryVersion(entry);
			if (result != 0)
				return result;
			switch (entry) {
				case "Type":
				result = PDFVersion.PDF20;
				break;
				case "D":
				result = PDFVersion.PDF17Extension3;
				break;
				case "P":
				result = PDFVersion.PDF17Extension3;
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
				// An absent Type is accepted. A present value other than CollectionSplit is
				// reported.
				var v0 = EntryType;
				switch (v0) {
					case "CollectionSplit":
					break;
					default:
					if (v0 != null)
						validation.ReportIncorrectEntryValue(v0);
					break;
				}

				validation.Start("D");
				var v1 = EntryDirection;
				// Only H, V and N are accepted as directions; a missing D is not reported.
				switch (v1) {
					case "H":
					case "V":
					case "N":
					break;
					default:
					if (v1 != null)
						validation.ReportIncorrectEntryValue(v1);
					break;
				}

				validation.Start("P");
				// P is read but not range-checked, so only a failure in reading it is reported,
				// through the catch block.
				var v2 = EntryPosition;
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
		// Entry type is name.
		public String EntryDirection {
			get { return GetName("D"); }
			set { SetName("D", value); }
		}

		// P
		//
		// Entry type is number.
		public double? EntryPosition {
			// P is read and written as a real number, so an integer stored in the file is also
			// returned as a double.
			get { return GetReal("P"); }
			set { SetReal("P", value); }
		}
		public override void ClearCache() {
			base.ClearCache();
		}

	}//CollectionSplitElement

}
