/*
 * Pairs an atom with an indirect object; the properties only store and return values, and the
 * parameterless constructor leaves both null.
 */
using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
	public class AtomAndObject
	{
		Atom atom;
		IndirectObject indirectObject;

		public AtomAndObject(Atom atom, IndirectObject obj)
		{
			Atom = atom;
			Object = obj;
		}

		public AtomAndObject()
			: this(null, null)
		{
		}

		public Atom Atom
		{
			get => atom;
			set => atom = value;
		}

		public IndirectObject Object
		{
			get => indirectObject;
			set => indirectObject = value;
		}
	}
}
