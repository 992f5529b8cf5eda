using System;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// Attribute dictionary for a link (or area) HTML tag.
	/// </summary>
	public class LinkAttributesElement : AttributesElement {

		/// <summary>
		/// Creates an empty <see cref="LinkAttributesElement"/> object.
		/// </summary>
		public LinkAttributesElement() {
		}
		/// <summary>
		/// Creates a <see cref="LinkAttributesElement"/> based on a <see cref="DictAtom"/>.
		/// </summary>
		/// <param name="atom"><see cref="Atom" /> to use.</param>
		/// <param name="host"><see cref="IndirectObject" /> that will host the element.</param>
		public LinkAttributesElement(Atom atom, IndirectObject host) : this() {
			// Fails unless the base accepts the atom and it is a dictionary, as required by the
			// Assign override below.
			if (!Assign(atom, host)) {
				throw new ArgumentException("Atom " + atom.GetType() + " not supported by " + GetType());
			}
		}
		/// <summary>
		/// Creates a <see cref="LinkAttributesElement"/> based on a <see cref="DictAtom"/> stored in the specified <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="obj"><see cref="IndirectObject" /> to use.</param>
		public LinkAttributesElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException("IndirectObject " + obj.GetType() + " not supported by " + GetType());
			}
		}
		/// <summary>
		/// Creates a <see cref="LinkAttributesElement"/> inside the same <see cref="IndirectObject"/> as an existing element.
		/// </summary>
		/// <param name="relation">Existing <see cref="Element" />.</param>
		/// <param name="options"><see cref="T:WebAlvetor.ABCpdf13.Elements.CreationOptions"/> to use when creating the object.</param>
		public LinkAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			// Create runs after the Indirect flag is settled; with Default the flag is left at its
			// base value.
			Create(relation.Host);
		}
		/// <exclude/>
		public override bool Assign(Atom atom, IndirectObject host) {
			// Narrows the base check so only dictionary atoms can back link attributes; any other
			// atom makes Assign return false.
			return base.Assign(atom, host) && (Atom is DictAtom);
		}
		/// <exclude/>
		public override PDFVersion GetEntryVersion(string entry) {
			// Entries known to the base attribute dictionary keep their version; ID and S are
			// marked as undocumented rather than tied to a numbered PDF version.
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;
			switch (entry) {
			case "ID": return PDFVersion.AdobeUndocumented;
			case "S": return PDFVersion.AdobeUndocumented;
			default: return PDFVersion.None;
			}
		}
		/// <exclude/>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start("ID"); // [string] A unique resource identifier.
				// ID and S are read so that read failures surface in the catch below; their values
				// are not otherwise checked.
				var entryID = EntryID;

				validation.Start("S"); // [name] Link target type
				var entryS = EntryS;
			} catch (Exception ex) {
				validation.ReportException(this, ex);
			} finally {
				// Clearing the context in finally keeps later direct property reads from reporting
				// into a finished validation.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// A unique resource identifier.
		/// </summary>
		public string EntryID {
			get {
				return GetString("ID");
			}
			set {
				SetString("ID", value);
			}
		}
		/// <summary>
		/// Link target type
		/// </summary>
		public string EntryS {
			get {
				return GetName("S");
			}
			set {
				SetName("S", value);
			}
		}
	}
}
