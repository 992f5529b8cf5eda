namespace WebAlvetor.ABCpdf14.Elements
{
	using System;
	using WebAlvetor.ABCpdf14.Atoms;
	using WebAlvetor.ABCpdf14.Objects;

	/// <summary>
	/// Represents a file specification.
	/// </summary>
	/// <remarks>
	/// This class is not thread safe.
	/// </remarks>
	public class FileSpecificationElement : Element
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the FileSpecificationElement class.
		/// </summary>
		public FileSpecificationElement()
		{
			// File specifications default to indirect objects unless the relation constructor is
			// given CreationOptions.Direct.
			Indirect = true;
		}

		/// <summary>
		/// Initializes a new instance of the FileSpecificationElement class
		/// assigning it the specified atom and host.
		/// </summary>
		/// <param name="atom">The Atom representation of this element.</param>
		/// <param name="host">The host IndirectObject for this element.</param>
		/// <exception cref="ArgumentException">
		/// A FileSpecificationElement cannot be created from the specified atom and host.
		/// </exception>
		public FileSpecificationElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(String.Format(Defaults.Help.ArgCannotCreateAssignFrom, "FileSpecificationElement"));
		}

		/// <summary>
		/// Initializes a new instance of the FileSpecificationElement class
		/// assigning it the specified indirect object.
		/// </summary>
		/// <param name="obj">An indirect object.</param>
		/// <exception cref="ArgumentException">
		/// A FileSpecificationElement cannot be created from the specified indirect object.
		/// </exception>
		public FileSpecificationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(String.Format(Defaults.Help.ArgCannotCreateAssignFrom, "FileSpecificationElement"));
		}

		/// <summary>
		/// Initializes a new instance of the FileSpecificationElement class
		/// related to the specified element.
		/// </summary>
		/// <param name="relation">The element to which this element is related.</param>
		/// <param name="options">The creation options.</param>
		public FileSpecificationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// The element is created in the host of the relation after Indirect has been decided.
			Create(relation.Host);
		}
		
		#endregion

		#region IDualCopy Overrides

		/// <summary>
		/// Assigns an atom and host to this element.
		/// </summary>
		/// <param name="atom">The Atom representation of this element.</param>
		/// <param name="host">The host IndirectObject for this element.</param>
		/// <returns>True if successful, otherwise false.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// A file specification is accepted in either dictionary form or string form. Any other
			// atom type makes Assign fail, and the constructors then throw.
			return (base.Assign(atom, host) && (Atom is DictAtom || Atom is StringAtom));
		}

		/// <summary>
		/// Clones the element. Indirectly linked elements are linked to,
		/// directly linked elements are cloned, atoms are cloned. For other
		/// element types, no changes are made. If the Indirect property
		/// of the element is different from the cloned element then an
		/// appropriate object is created to wrap the cloned element.
		/// </summary>
		/// <returns>A clone of the element.</returns>
		public override object Clone()
		{
			// Passing the current Indirect value keeps the clone linked in the same way as this
			// element.
			return Clone<FileSpecificationElement>(this, Indirect);
		}
		#endregion

		#region ClearCache

		/// <summary>
		/// Clears the cache. Generated content is kept.
		/// </summary>
		public override void ClearCache()
		{
			// This class holds no cache of its own, so only the base cache is cleared.
			base.ClearCache();
		}
		
		#endregion

	}
}
