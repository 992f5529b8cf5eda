using System;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// A Kids or Names tree element.
	/// </summary>
	public class TreeNodeElement : Element
	{
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Factory mLeafFactory;
		/// <summary>
		/// Construct a new TreeNodeElement
		/// </summary>
		public TreeNodeElement() : base() { Indirect = true; }
		/// <summary>
		/// Construct a new TreeNodeElement with a specified atom and host
		/// </summary>
		/// <param name="atom">Atom to represent.</param>
		/// <param name="host">Host object to resolve indirect atoms against.</param>
		public TreeNodeElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(WebAlvetor.ABCpdf14.Internal.StringTable.iih_Bad_Arg);
		}
		/// <summary>
		/// Construct a new TreeNodeElement with a specified atom's host
		/// </summary>
		/// <param name="obj">Host object to resolve indirect atoms against.</param>
		public TreeNodeElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(WebAlvetor.ABCpdf14.Internal.StringTable.iih_Bad_Arg);
		}
		/// <summary>
		/// Construct a new element with an indirect dictionary based on an existing element
		/// </summary>
		/// <param name="relation">Existing element.</param>
		/// <param name="options">Creation options.</param>
		public TreeNodeElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// This factory is stored for callers in this library and is not used inside this class.
		/// </summary>
		internal Factory ElementFactory { get { return mLeafFactory; } set { mLeafFactory = value; } }
		
		public override bool Assign(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
		{
			WebAlvetor.ABCpdf14.Atoms.DictAtom dict = host.Resolve(atom) as WebAlvetor.ABCpdf14.Atoms.DictAtom;
			if (dict != null && dict.Count > 0)
			{
				// A non-empty node with Kids, Names or JavaScript but no Parent is treated as a
				// root and made direct, overriding the constructor's indirect default. This
				// happens before base.Assign runs.
				if (dict.Contains(iih_Kids) || dict.Contains(iih_Names) || dict.Contains(iih_JavaScript))
				{
					if (!dict.Contains(iih_Parent))
						Indirect = false;
				}
			}
			// The atom must resolve to a dictionary, or Assign fails.
			return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf14.Atoms.DictAtom;
		}

		/// <summary>
		/// True if this node is the root of a catalog tree.
		/// </summary>
		public bool IsRoot
		{
			// A node counts as a root only by the absence of Limits, whatever other keys it holds.
			get { return DictAtom != null && DictAtom[Names.Limits] == null; }
		}
		/// <summary>
		/// True if this node is an intermediate of a catalog tree.
		/// </summary>
		public bool IsIntermediate
		{
			get { return !IsRoot && DictAtom != null && DictAtom[iih_Kids] != null; }
		}
		/// <summary>
		/// True if this node is a leaf of a catalog tree.
		/// </summary>
		public bool IsLeaf
		{
			// A non-root node without Kids counts as a leaf even if it holds neither Names nor
			// Nums.
			get { return !IsRoot && DictAtom != null && DictAtom[iih_Kids] == null; }
		}
	}
}
