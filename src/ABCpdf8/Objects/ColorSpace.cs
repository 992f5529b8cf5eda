/*
 * Wraps a PDF color space object. The public constructors start from a placeholder dictionary, can
 * replace its content through SetColorSpaceType, and then register the object in a soup.
 * SetColorSpaceType sets Atom to a bare name for device spaces, or to an array skeleton with
 * placeholder parameters for the other types. The IccProfile setter adds the profile to the soup
 * if needed, switches the space to ICCBased, and binds the profile by ID.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using Internal = WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf8.Objects
{
	/// <summary>
	/// A ColorSpace object.
	/// </summary>
	[Category("Component"),Description("A color space.")]
	public class ColorSpace : IndirectObject
	{
		internal ColorSpace(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		[Category("Settings"),Description("ColorSpace constructor.")]
		public ColorSpace(ObjectSoup soup) : base(@"<< /Type /ColorSpace >>")
		{
			// When soup is null, the color space stays unregistered.
			if (soup != null) soup.Add(this);
		}
		
		[Category("Settings"),Description("ColorSpace constructor.")]
		public ColorSpace(ObjectSoup soup, ColorSpaceType type) : base(@"<< /Type /ColorSpace >>")
		{
			// The type is applied before registering, so the object added to the soup already
			// holds its final content.
			SetColorSpaceType(type);
			if (soup != null) soup.Add(this);
		}

		[Category("Settings"),Description("The type of color space.")]
		public virtual string Space {
			get { return Internal.XUtils.KeepAlive(this, mIndirectObject.get_PropString( Internal.ObjectMethod.Space, 0 )); }
		}
		
		[Category("Settings"),Description("Any name associated with the color space.")]
		public virtual string Name {
			get { return Internal.XUtils.KeepAlive(this, mIndirectObject.get_PropString( Internal.ObjectMethod.Name, 0 )); }
		}
		
		[Category("Settings"),Description("The number of color components in the color space.")]
		public int Components {
			get { return Internal.XUtils.KeepAlive(this, mIndirectObject.get_PropInt32( Internal.ObjectMethod.Components, 0 )); }
		}
		
		[Category("Settings"),Description("The type of color space.")]
		public ColorSpaceType ColorSpaceType {
			get { return (ColorSpaceType) Internal.XUtils.KeepAlive(this, mIndirectObject.get_PropInt32( Internal.ObjectMethod.ColorSpaceType, 0 )); }
			// The setter skips an unchanged type, because SetColorSpaceType replaces the whole
			// Atom with a fresh skeleton and would discard existing parameters.
			set { if (value != ColorSpaceType) SetColorSpaceType(value); }
		}
		
		[Category("Settings"),Description("Any ICC Color Profile associated with this color space.")]
		public virtual IccProfile IccProfile {
			get { return ((mObjects == null) ? null : mObjects[Internal.XUtils.KeepAlive(this, mIndirectObject.get_PropInt32( Internal.ObjectMethod.ICCProfile, 0 ))] as IccProfile); }
			set {
				// Assigning the profile that is already bound does nothing.
				if (object.Equals(value, IccProfile)) return;
				if (mObjects == null) throw PDFException.Create(@"No ObjectSoup when binding ICC profile.");
				int id;
				// A profile not yet in the soup is added to it, and its new ID is used.
				if (!mObjects.Contains(value)) {
					id = mObjects.Add(value);
				}
				else id = value.ID;
				// If the space is not already ICCBased, this resets Atom to the ICCBased skeleton.
				// The profile ID is bound only after that reset.
				ColorSpaceType = ColorSpaceType.ICCBased;
				mIndirectObject.set_PropInt32( Internal.ObjectMethod.ICCProfile, 0, id);
				// A failed profile update throws, but the type and binding have already been
				// changed by then.
				if (!IccProfile.UpdateProfile()) throw PDFException.Create(@"Cannot associate profile.");
				GC.KeepAlive(this);
			}
		}

		internal void SetColorSpaceType(ColorSpaceType type)
		{
			switch (type)
			{
				case ColorSpaceType.DeviceGray:
					Atom = new WebAlvetor.ABCpdf8.Atoms.NameAtom(@"DeviceGray");
					break;
				case ColorSpaceType.DeviceRGB:
					Atom = new WebAlvetor.ABCpdf8.Atoms.NameAtom(@"DeviceRGB");
					break;
				case ColorSpaceType.DeviceCMYK:
					Atom = new WebAlvetor.ABCpdf8.Atoms.NameAtom(@"DeviceCMYK");
					break;
				case ColorSpaceType.CalGray:
					Atom = WebAlvetor.ABCpdf8.Atoms.Atom.FromString(@"[ /CalGray << >> ]");
					break;
				case ColorSpaceType.CalRGB:
					Atom = WebAlvetor.ABCpdf8.Atoms.Atom.FromString(@"[ /CalRGB << >> ]");
					break;
				case ColorSpaceType.ICCBased:
					// /N is the number of color components; the skeleton assumes 3, and null is
					// the slot where the profile stream is bound.
					Atom = WebAlvetor.ABCpdf8.Atoms.Atom.FromString(@"[ /ICCBased null << /N 3 >> ]");
					break;
				case ColorSpaceType.Lab:
					Atom = WebAlvetor.ABCpdf8.Atoms.Atom.FromString(@"[ /Lab << >> ]");
					break;
				case ColorSpaceType.Indexed:
					// The skeleton has base DeviceRGB, a highest index of 0, and a null lookup
					// table.
					Atom = WebAlvetor.ABCpdf8.Atoms.Atom.FromString(@"[ /Indexed /DeviceRGB 0 null ]");
					break;
				case ColorSpaceType.Pattern:
					Atom = WebAlvetor.ABCpdf8.Atoms.Atom.FromString(@"[ /Pattern /DeviceRGB ]");
					break;
				case ColorSpaceType.Separation:
					// The skeleton has a placeholder colorant name, alternate space DeviceRGB, and
					// a null tint transform.
					Atom = WebAlvetor.ABCpdf8.Atoms.Atom.FromString(@"[ /Separation /SeparationName /DeviceRGB null ]");
					break;
				case ColorSpaceType.DeviceN:
					Atom = WebAlvetor.ABCpdf8.Atoms.Atom.FromString(@"[ /DeviceN [ /Component0 /Component1 ] /DeviceRGB null ]");
					break;
				default:
					// Any type not listed above falls back to DeviceRGB.
					Atom = new WebAlvetor.ABCpdf8.Atoms.NameAtom(@"DeviceRGB");
					break;
			}
		}
		
		//
		// Internal Methods
		//		

		internal static ColorSpace[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return MakeArray<ColorSpace>( inIDs, inObjects );
		}
	}
}
