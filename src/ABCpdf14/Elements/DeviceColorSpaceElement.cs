/*
 * Wraps a device colour space and accepts either a bare name atom or an array atom. Any other atom
 * makes Assign fail, and the constructors then throw ArgumentException. The creation options
 * choose direct or indirect storage before Create builds the object in the relation's host.
 */
using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class DeviceColorSpaceElement : ColorSpaceElement
	{
		public DeviceColorSpaceElement()
			: base()
		{
		}
		public DeviceColorSpaceElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("incompatible constructor arguments");
		}
		public DeviceColorSpaceElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException("incompatible constructor argument");
		}
		public DeviceColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && (Atom is ArrayAtom || Atom is NameAtom);
		}
	}
}
