using SysDebug = System.Diagnostics.Debug;
using System;
using System.Reflection.Emit;
using System.Text;
using System.Text.RegularExpressions;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using SysInt = System.Int32;
using SysFlo = System.Single;
using SysDou = System.Double;
using SysRegex = System.Text.RegularExpressions.Regex;
using SysEncoding = System.Text.Encoding;
using SysMath = WebAlvetor.ABCpdf11.SysMathInternal;
using SysMathB = System.Math;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// A tree node element.
	/// </summary>
	public class TreeNodeElement : Element
	{
		/// <summary>
		/// Initializes a new instance of the TreeNodeElement class.
		/// </summary>
		public TreeNodeElement()
		{
			// Tree nodes start out indirect; Assign can switch a node to direct when it looks like
			// a collection without a Parent.
			Indirect = true;
		}

		/// <summary>
		/// Initializes a new instance of the TreeNodeElement class with an Atom and a host.
		/// </summary>
		/// <param name="atom">The Atom containing the tree node.</param>
		/// <param name="host">The IndirectObject that is host the TreeNodeElement.</param>
		/// <exception cref="ArgumentException">atom is not a valid DictAtom for this class or host is null.</exception>
		public TreeNodeElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("atom is not a valid DictAtom for this class or host is null.");
		}

		/// <summary>
		/// Initializes a new instance of the TreeNodeElement class with an IndirectObject.
		/// </summary>
		/// <param name="obj">The IndirectObject containing the tree node.</param>
		/// <exception cref="ArgumentException">obj is not a valid DictAtom for this class or obj is null.</exception>
		public TreeNodeElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("obj is not a valid DictAtom for this class or obj is null.");
		}

		/// <summary>
		/// Initializes a new instance of the TreeNodeElement class with a Element and a CreationOptions.
		/// </summary>
		/// <param name="relation">The Element that will host this TreeNodeElement.</param>
		/// <param name="options">Creation options for the Element.</param>
		/// <exception cref="ArgumentNullException">relation is null.</exception>
		/// <exception cref="ArgumentException">relation.Host is not set.</exception>
		public TreeNodeElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// The factory is only stored here; it is not read anywhere in this class.
		/// </summary>
		internal Element.Factory ElementFactory { get; set; }

		/// <summary>
		/// Assign a new Atom and host to the Element.
		/// </summary>
		/// <param name="atom">The new element value.</param>
		/// <param name="host">The IndirectObject for the new element.</param>
		/// <returns>True if the Element accepts the Atom, false if it doesn't.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The check is made on the resolved dictionary, and a null host skips it entirely.
			DictAtom dict = host != null ? host.Resolve(atom) as DictAtom : null;
			// if a collection is assigned...
			if (dict != null && dict.Count > 0)
				if (dict.Contains("Kids") || dict.Contains("Names") || dict.Contains("Limits"))
					// default to a direct collection
					if (!dict.Contains("Parent"))
						Indirect = false;
			// Indirect may already have changed above even if the base Assign then fails.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>
		/// Determine if the TreeNodeElement is a root.
		/// </summary>
		public bool IsRoot { get { return DictAtom != null && DictAtom["Parent"] == null; } }
		/// <summary>
		/// Determine if the TreeNodeElement is an intermediate entry.
		/// </summary>
		public bool IsIntermediate { get { return !IsRoot && DictAtom != null && DictAtom["Kids"] != null; } }
		/// <summary>
		/// Determine if the TreeNodeElement is a leaf entry.
		/// </summary>
		public bool IsLeaf { get { return !IsRoot && DictAtom != null && DictAtom["Kids"] == null; } }
	}
}
