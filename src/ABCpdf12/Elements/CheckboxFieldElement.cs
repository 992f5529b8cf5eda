/*
 * Wraps a field dictionary as a typed element; every constructor runs the parameterless one first,
 * so the element starts indirect before any assignment or creation.
 */
using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// <para>Defines a checkbox FieldElement.</para>
	/// <para>PDF 32000-2008/PDF 1.7.</para>
	/// </summary>
	public class CheckboxFieldElement : FieldElement
	{
		public CheckboxFieldElement()
		{
			Indirect = true;
		}
		public CheckboxFieldElement(Atom atom,IndirectObject host) : this()
		{
			// Assign reports failure by returning false, which this constructor turns into an
			// ArgumentException.
			if (!Assign(atom,host))
				throw new ArgumentException("Assignment failed");
		}
		public CheckboxFieldElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("Assignment failed");
		}
		public CheckboxFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// CreationOptions.Default changes nothing here, so the indirect default set by this()
			// stays.
			if (options==CreationOptions.Indirect)
				Indirect = true;
			if (options==CreationOptions.Direct)
				Indirect = false;
			// The new object is created on the relation's host.
			Create(relation.Host);
		}
		public override object Clone()
		{
			// The clone keeps this element's type and its Indirect setting.
			return Element.Clone<CheckboxFieldElement>(this,Indirect);
		}
		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
