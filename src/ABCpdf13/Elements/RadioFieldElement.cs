using System;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Operations;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// A <see cref="FieldElement" /> containing a group of related radio buttons.
	/// </summary>
	public class RadioFieldElement : FieldElement
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RadioFieldElement" />  class.
		/// </summary>
		public RadioFieldElement()
		{
			// Radio fields start out indirect; all other constructors chain here, so only an
			// explicit Direct option overrides it.
			Indirect = true;
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="RadioFieldElement" />  class with the specified <paramref name="atom"/> and <paramref name="host"/>.
		/// </summary>
		/// <param name="atom">The <see cref="Atoms.Atom"/> for this <see cref="Element"/>.  Note that the atom is used directly rather than as a copy.</param>
		/// <param name="host">The <see cref="IndirectObject" /> to which this <see cref="Element" /> belongs.</param> 
		public RadioFieldElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				// Construction throws when the atom cannot be assigned, so no unbound field is
				// returned.
				throw new ArgumentException("Cannot create RadioFieldElement from atom.");;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RadioFieldElement" />  class with the specified <paramref name="obj"/>.
		/// </summary>
		/// <param name="obj">The <see cref="IndirectObject" /> from which to initialize this <see cref="Element" />.</param>
		/// <remarks>If there is an indirection, the indirect object will be used.</remarks>
		public RadioFieldElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("Cannot create RadioFieldElement from atom.");;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RadioFieldElement" />  class from the specified <paramref name="relation"/> with CreationOptions <paramref name="options"/>.  By default, the object is created using the same direct-indirect representation as the <paramref name="relation"/>.
		/// </summary>
		/// <param name="relation">The <see cref="Element"/> constraining the new class.</param>
		/// <param name="options">The <see cref="CreationOptions"/> to use when creating the <see cref="Element" />.</param>
		/// <remarks>The <see cref="Atom"/> of the is created within the <paramref name="relation"/> Host.  If the host <see cref="Doc"/> restricts the creation of additional indirect objects, the relation cannot be used.  </remarks>
		public RadioFieldElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// The default option leaves the field indirect, as set by the parameterless
			// constructor.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Clones this <see cref="RadioFieldElement"/>.
		/// </summary>
		/// <returns>a clone of this <see cref="RadioFieldElement"/>.</returns>
		public override object Clone()
		{
			// The clone keeps the current direct or indirect representation.
			return Clone<RadioFieldElement>(this, Indirect);
		}

		/// <summary>
		/// Clears any cache, forcing evaluation from atoms rather than cached elements.  Use this after directly modifying the atom.
		/// </summary>
		public override void ClearCache()
		{
			// Only base caches exist for this type.
			base.ClearCache();
		}
	}
}
