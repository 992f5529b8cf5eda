using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>
	/// Represents a string file specification element, a dictionary in a document's element tree.
	/// </summary>
	public class StringFileSpecificationElement : FileSpecificationElement {
		/// <summary>
		/// Constructs a new instance of StringFileSpecificationElement.
		/// </summary>
		public StringFileSpecificationElement() : base() {}
		/// <summary>
		/// Constructs a new instance of StringFileSpecificationElement.
		/// </summary>
		/// <param name="atom">A wrapped atom this element.</param>
		/// <param name="host">The host of the element (indirect object, page, etc).</param>
		public StringFileSpecificationElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
		}
		/// <summary>
		/// Constructs a new instance of StringFileSpecificationElement.
		/// </summary>
		/// <param name="obj">The actual object of the element.</param>
		public StringFileSpecificationElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}
		/// <summary>
		/// Constructs a new instance of StringFileSpecificationElement.
		/// </summary>
		/// <param name="relation">An existing element which defines the host for the new element.</param>
		/// <param name="options">Indirect and direct creation options.</param>
		public StringFileSpecificationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		/// <inheritdoc />
		protected override void Create(IndirectObject host) {
			// The new element starts as a new StringAtom in the given host.
			Assign(new StringAtom(), host);
		}
		/// <inheritdoc />
		public override bool Assign(Atom atom, IndirectObject host) {
			// Only string atoms are accepted, so a dictionary file specification does not assign
			// to this type and the constructors throw for it.
			return base.Assign(atom, host) && Atom is StringAtom;
		}
		/// <summary>
		/// Gets or sets the atom value of this element.
		/// </summary>
		public string EntryString { get => StringAtom.Text; set => StringAtom.Text = value; }
	}
}
