/*
 * Wraps a PDF color space given either as a name or as an array whose first item names the family.
 * ColorSpace passes the element's atom to static helpers, which resolve references and dispatch on
 * whether the atom is an array or a name. An unrecognised or empty name gives ColorSpaceType.None.
 * A new element is created as an empty array, which classifies as None.
 */
using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	// ColorSpaceElement
	//
	// Color space array elements.
	public class ColorSpaceElement : Element {
		
		public ColorSpaceElement() {

		}
		public ColorSpaceElement(Atom atom, IndirectObject host) : this() {

			if (!Assign(atom, host))
				throw new ArgumentException("Parameter has wrong type.");
		}
		public ColorSpaceElement(IndirectObject obj) : this() {

			if (!Assign(obj))
				throw new ArgumentException("Parameter has wrong type.");
		}
		public ColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host); 

		}
		protected override void Create(IndirectObject host) {

			Assign(new ArrayAtom(), host);
		}
		public override bool Assign(Atom atom, IndirectObject host) {
			// Unlike the other array elements here, a bare name is also accepted.
			return base.Assign(atom, host) && (Atom is ArrayAtom || Atom is NameAtom);
		}

		// Tests whether array is a color space and returns it.
		public ColorSpaceType ColorSpace => GetColorSpaceType(Host, Atom);
		internal static ColorSpaceType GetColorSpaceType(IndirectObject host, Atom atom) {
			// Resolving first lets an indirect reference to an array or name be classified. Any
			// other atom type yields None.
			atom = host.Resolve(atom);
			if (atom is ArrayAtom) {
				return GetColorSpaceType(host, (ArrayAtom)atom);
			}
			if (atom is NameAtom) {
				return GetColorSpaceType(host, (NameAtom)atom);
			}
			return ColorSpaceType.None;
		}
		internal static ColorSpaceType GetColorSpaceType(IndirectObject host, ArrayAtom array) {
			// The first item is resolved and then read as a name, and an empty array yields None.
			// For example, an array whose first item is the name ICCBased returns
			// ColorSpaceType.ICCBased.
			var space = Atom.GetName(array.Count > 0 ? host.Resolve(array[0]) : null);
			if (!string.IsNullOrEmpty(space)) {
				switch (space)
				{
					case "DeviceGray": return ColorSpaceType.DeviceGray;
					case "DeviceRGB": return ColorSpaceType.DeviceRGB;
					case "DeviceCMYK": return ColorSpaceType.DeviceCMYK;
					case "CalGray": return ColorSpaceType.CalGray;
					case "CalRGB": return ColorSpaceType.CalRGB;
					case "ICCBased": return ColorSpaceType.ICCBased;
					case "Lab": return ColorSpaceType.Lab;
					case "Indexed": return ColorSpaceType.Indexed;
					case "Pattern": return ColorSpaceType.Pattern;
					case "Separation": return ColorSpaceType.Separation;
					case "DeviceN": return ColorSpaceType.DeviceN;
					default: break;
				}
			}
			return ColorSpaceType.None;
		}
		internal static ColorSpaceType GetColorSpaceType(IndirectObject host, NameAtom atom) {
			// A bare name is recognised only for DeviceGray, DeviceRGB, DeviceCMYK and Pattern. A
			// lone Lab or Indexed name therefore returns None.
			var space = Atom.GetName(atom);
			if (!string.IsNullOrEmpty(space)) {
				switch (space)
				{
					case "DeviceGray": return ColorSpaceType.DeviceGray;
					case "DeviceRGB": return ColorSpaceType.DeviceRGB;
					case "DeviceCMYK": return ColorSpaceType.DeviceCMYK;
					case "Pattern": return ColorSpaceType.Pattern;
					default: break;
				}
			}
			return ColorSpaceType.None;
		}
	}//ColorSpaceElement

}
