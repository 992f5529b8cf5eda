using System;
using System.Diagnostics;
namespace WebAlvetor.ABCpdf13.Elements
{
	///<summary>Represents the root, intermediate, or leaf node of a structure tree that's used as PDF entry value.</summary>
	public class TreeNodeElement : Element
	{
		#region Fields ////////////////////////////////////////////////////////////
		/// <summary>
		/// Factory held for use by other code; this class only stores it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Factory						mElementFactory;
		#endregion

		#region Construction //////////////////////////////////////////////////////
		///<summary>See also: 
		/// <see cref="Element()"/></summary>
		public TreeNodeElement() : base()
		{
			// Nodes default to indirect; Assign may switch this off for root dictionaries.
			Indirect = true;
		}
		///<summary>See also: 
		/// <see cref="Element(Atoms.Atom, Objects.IndirectObject)"/></summary>
		public TreeNodeElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			// Construction throws when the atom cannot be assigned as a dictionary.
			if (!Assign(atom, host))
				throw new ArgumentException(Resources.Errors.AtomWrongTypeForInit);
		}
		///<summary>See also: 
		/// <see cref="Element(Objects.IndirectObject)"/></summary>
		public TreeNodeElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(Resources.Errors.AtomWrongTypeForInit);
		}
		///<summary>See also: 
		/// <see cref="Element(Element, CreationOptions)"/></summary>
		public TreeNodeElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only explicit options override the indirect default.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Element ///////////////////////////////////////////////////////////
		internal Factory									ElementFactory { get { return mElementFactory; } set { mElementFactory = value; } }
		///<summary>See base class method.</summary>
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			// The atom is resolved before the type test, so a reference to a dictionary is
			// inspected through its target.
			Atoms.DictAtom dict = host.Resolve(atom) as Atoms.DictAtom;
			// An empty dictionary or a non-dictionary keeps the default indirect setting.
			if (dict != null && dict.Count > 0)
			{
				// A dictionary with Kids, First or Root but no Parent is treated as a root and
				// made direct; anything with Parent stays indirect.
				if ((dict.Contains(Literals.TreeNodeElement.Entries._entry_Kids.Boxed) ||
					 dict.Contains(Literals.TreeNodeElement.Entries._entry_First.Boxed) ||
					 dict.Contains(Literals.TreeNodeElement.Entries._entry_Root.Boxed)) &&
					!dict.Contains(Literals.TreeNodeElement.Entries._entry_Parent.Boxed))
					Indirect = false;
			}
			// The indirect choice is made before base assignment; the result still needs a
			// dictionary atom.
			return (base.Assign(atom, host) && Atom is Atoms.DictAtom);
		}
		#endregion

		#region Types /////////////////////////////////////////////////////////////
		#endregion

		#region Properties ////////////////////////////////////////////////////////
		///<summary>Determines whether this element is a root node (i.e. the Parent entry doesn't exist).</summary>
		public bool												IsRoot { get { return DictAtom != null && DictAtom[Literals.TreeNodeElement.Entries._entry_Parent.Boxed] == null; } }
		///<summary>Determines whether this element is an intermediate node (i.e. a node with both Kids and Parent entries).</summary>
		public bool												IsIntermediate { get { return !IsRoot && DictAtom != null && DictAtom[Literals.TreeNodeElement.Entries._entry_Kids.Boxed] != null; } }
		///<summary>Determines whether this element is a leaf node (i.e. a non-root node without a Kids array).</summary>
		public bool												IsLeaf { get { return !IsRoot && DictAtom != null && DictAtom[Literals.TreeNodeElement.Entries._entry_Kids.Boxed] == null; } }
		#endregion
	}
}
