using System;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Operations;

namespace WebAlvetor.ABCpdf12.Elements {
	///<summary> 
	/// An intermediate node in a name tree, its descendants may include other intermediate 
	/// nodes and leaf nodes
	///</summary>
	public class TreeNodeElement : Element {
		/// <summary> Initialise a new instance, setting default values</summary>
		public TreeNodeElement() {
			Indirect = true;
		}
		/// <summary> Initialise a new instance, referring to the existing atom and host</summary>
		public TreeNodeElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host))
				throw new ArgumentException(AtomType.AtomResolveFailure);
		}
		/// <summary> Initialise a new instance, referring to the existing IndirectObject instance</summary>
		public TreeNodeElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(AtomType.AtomResolveFailure);
		}
		/// <summary> Initialise a new instance, using relation.Host to create the element</summary>
		public TreeNodeElement(Element relation, CreationOptions options= CreationOptions.Default) : this() {
			if (options==CreationOptions.Indirect)
				Indirect = true;
			if (options==CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		internal Factory ElementFactory { get; set; }
		public override bool Assign(Atom atom, IndirectObject host) {
			// This runs before base.Assign, so the atom is resolved here directly and Atom is not
			// used.
			DictAtom dict = host.Resolve(atom) as DictAtom;
			if (dict != null && dict.Count > 0) {			
					// A non-empty dictionary with name-tree keys but no Parent is taken to be a
					// root and is made direct. Child nodes with a Parent keep the indirect
					// default.
					if ((dict.Contains("Limits") || dict.Contains("Kids") || dict.Contains("Names"))) {
						if (!dict.Contains("Parent"))
							Indirect = false;
					}
			}
			// Indirect is already fixed when base.Assign runs; a non-dictionary atom makes the
			// constructors throw.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public bool IsRoot {
			get {
				// Having no Limits is the only test for a root, so a root is neither intermediate
				// nor leaf even when it has Kids.
				return DictAtom != null && DictAtom["Limits"] == null;
			}
		}
		public bool IsIntermediate {
			get {
				return !IsRoot && DictAtom != null && DictAtom["Kids"] != null;
			}
		}
		public bool IsLeaf {
			get {
				// A non-root node without Kids counts as a leaf whether or not it has a Names
				// entry.
				return !IsRoot && DictAtom != null && DictAtom["Kids"] == null;
			}
		}
	}
}
