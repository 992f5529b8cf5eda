using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// A kind of field element meant to represent a checkbox
	/// </summary>
	public partial class CheckboxFieldElement : FieldElement
	{
		/// <summary>
		/// Default indirect
		/// </summary>
		public CheckboxFieldElement() 
		{
			// Checkbox fields default to indirect; the relation constructor can still override
			// this through Direct.
			Indirect = true;
		}
		
		/// <summary>
		/// Constructs a element based on an existing Atom
		/// </summary>
		/// <param name='atom'>The atom</param>
		/// <param name='host'>The Element's host</param>
		public CheckboxFieldElement(Atom atom, IndirectObject host) : this()
		{
			// A failed Assign throws, so the object never outlives a failed bind.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		/// <summary>
		/// Constructs an element based on an existing IndirectObject
		/// </summary>
		/// <param name='obj'>The IndirectObject</param>
		public CheckboxFieldElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		/// <summary>
		/// Constructs an element within the relation
		/// </summary>
		/// <param name='relation'>An element that delineates the scope of the new element</param>
		/// <param name='options'>How to create the new element</param>
		public CheckboxFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			// Create runs after this default and any override are applied, so it builds the field
			// in the relation's host with the final flag.
			Create(relation.Host);
		}

#pragma warning disable CS1591
		public override object Clone()
		{
			return WebAlvetor.ABCpdf11.Elements.Element.Clone(this, Indirect);
		}
#pragma warning restore CS1591

		/// <summary>
		/// Discards any cached data, releasing memory...
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
