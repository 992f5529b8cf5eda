/*
 * Wraps a PDF dictionary that is checked for a Type of CollectionSchema. Every constructor chains
 * to the parameterless one, which sets AnyEntryOK. The element is then bound in one of three ways:
 * to an existing atom and host, to an indirect object, or to a new object created in the host of
 * another element. Validate reports only a present Type whose value differs.
 */
using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	// CollectionSchemaElement
	public class CollectionSchemaElement : Element {
		public CollectionSchemaElement() {
			// AnyEntryOK is set here because every other constructor chains to this one, so it is
			// already true before Assign or Create runs.
			AnyEntryOK = true;

		}
		public CollectionSchemaElement(Atom atom, IndirectObject host) : this() {

			if (!Assign(atom, host))
				throw new ArgumentException("Parameter has wrong type.");
		}
		public CollectionSchemaElement(IndirectObject obj) : this() {

			if (!Assign(obj))
				throw new ArgumentException("Parameter has wrong type.");
		}
		public CollectionSchemaElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host); 

		}
		public override bool Assign(Atom atom, IndirectObject host) {
			// Both the base assignment and a dictionary atom are required; when this returns
			// false, the atom and host constructor throws ArgumentException.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override Object Clone() {
			return (CollectionSchemaElement) Element.Clone(this, Indirect);
		}
		public override PDFVersion GetEntryVersion(String entry) {
			var result = base.GetEntryVersion(entry);
			// A nonzero version from the base class is returned unchanged. Otherwise only Type
			// maps to PDF10, and every other entry name returns 0.
			if (result != 0)
				return result;
			if (entry == "Type")
				result = PDFVersion.PDF10;
			return result;
		}

		// Validates element instance.
		public override void Validate(Validation validation) {
			try {
				// Returning here still runs the finally block, so ValidationContext is cleared and
				// Finish is called even when Start refused the element.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start("Type");
				var v0 = EntryType;
				switch (v0) {
					case "CollectionSchema":
					break;
					default:
					// A missing Type passes silently. Only a present name other than
					// CollectionSchema is reported.
					if (v0 != null)
						validation.ReportIncorrectEntryValue(v0);
					break;
				}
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
		public override void ClearCache() {
			base.ClearCache();
		}

	}//CollectionSchemaElement

}
