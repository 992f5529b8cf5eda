/*
 * Represents a PDF color space whose kind is set by replacing its Atom with a template matching a
 * ColorSpaceType. The public constructors build the object from a fixed string, optionally set the
 * type, and then add it to the given soup. The getters read native properties. The IccProfile
 * setter registers the profile in the soup, switches the type to ICCBased, links the profile ID
 * and asks the profile to update, throwing if that fails.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf7.Objects {

	//<summary>
	//A color space.
	//</summary>
	[Category("Component")]
	[Description("A color space.")]
	public class ColorSpace : IndirectObject {

		internal ColorSpace(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
		}

		// Initializes a new instance of the <a>ColorSpace</a> class with the specified settings.
		[Category("Settings")]
		[Description("ColorSpace constructor.")]
		public ColorSpace(ObjectSoup soup) : base(am.bkh(-420772479)) { if (soup != null) soup.Add(this); }

		// Initializes a new instance of the <a>ColorSpace</a> class with the specified settings.
		[Category("Settings")]
		[Description("ColorSpace constructor.")]
		public ColorSpace(ObjectSoup soup, ColorSpaceType type) : base(am.bkh(-420772479)) { SetColorSpaceType(type); if (soup != null) soup.Add(this); }

		// Type of color space.
		[Category("Settings")]
		[Description("The type of color space.")]
		public virtual string Space { get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Space, 0)); } }

		// Any name associated with the color space.
		[Category("Settings")]
		[Description("Any name associated with the color space.")]
		public virtual string Name { get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Name, 0)); } }

		// The number of color components in the color space.
		[Category("Settings")]
		[Description("The number of color components in the color space.")]
		public int Components { get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Components, 0)); } }

		// The type of color space.
		[Category("Settings")]
		[Description("The type of color space.")]
		public ColorSpaceType ColorSpaceType {
			get { return (ColorSpaceType)XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ColorSpaceType, 0)); }
			// Assigning the current type does nothing, so the existing atom and anything already
			// linked in it are kept.
			set { if (value != ColorSpaceType) SetColorSpaceType(value); }
		}

		// Any ICC Color Profile associated with this color space.
		[Category("Settings")]
		[Description("Any ICC Color Profile associated with this color space.")]
		public virtual IccProfile IccProfile {
			get { return mObjects != null ? mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ICCProfile, 0))] as IccProfile : null; }
			set {
				// Assigning the profile already linked does nothing.
				if (Equals(value, IccProfile)) return;
				if (mObjects == null) throw PDFException.Create(am.bkh(-420771850));
				// Reuses the profile's ID if the soup already holds it, and otherwise adds it and
				// uses the ID that Add returns.
				var id = mObjects.Contains(value) ? value.ID : mObjects.Add(value);
				// Switching the type replaces the Atom, so it must come before writing the profile
				// ID. In the reverse order, the new atom would lose the link.
				ColorSpaceType = ColorSpaceType.ICCBased;
				mIndirectObject.set_PropInt32(ObjectMethod.ICCProfile, 0, id);
				// Reads the profile back through the soup and throws if UpdateProfile reports
				// failure.
				if (!IccProfile.UpdateProfile()) throw PDFException.Create(am.bkh(-420772040));
				GC.KeepAlive(this);
			}
		}

		#region private
		/// <summary>
		/// Maps each type to a new Atom. The three device types become plain name atoms, while the
		/// others are parsed from template strings. An unlisted type uses the same name string as
		/// DeviceRGB.
		/// </summary>
		internal void SetColorSpaceType(ColorSpaceType type) {
			switch (type) {
				case ColorSpaceType.DeviceGray: Atom = new WebAlvetor.ABCpdf7.Atoms.NameAtom(am.bkh(-420758989)); break;
				case ColorSpaceType.DeviceRGB: Atom = new WebAlvetor.ABCpdf7.Atoms.NameAtom(am.bkh(-420759008)); break;
				case ColorSpaceType.DeviceCMYK: Atom = new WebAlvetor.ABCpdf7.Atoms.NameAtom(am.bkh(-420759024)); break;
				case ColorSpaceType.CalGray: Atom = WebAlvetor.ABCpdf7.Atoms.Atom.FromString(am.bkh(-420771980)); break;
				case ColorSpaceType.CalRGB: Atom = WebAlvetor.ABCpdf7.Atoms.Atom.FromString(am.bkh(-420759383)); break;
				case ColorSpaceType.ICCBased: Atom = WebAlvetor.ABCpdf7.Atoms.Atom.FromString(am.bkh(-420759541)); break;
				case ColorSpaceType.Lab: Atom = WebAlvetor.ABCpdf7.Atoms.Atom.FromString(am.bkh(-420759438)); break;
				case ColorSpaceType.Indexed: Atom = WebAlvetor.ABCpdf7.Atoms.Atom.FromString(am.bkh(-420759134)); break;
				case ColorSpaceType.Pattern: Atom = WebAlvetor.ABCpdf7.Atoms.Atom.FromString(am.bkh(-420759277)); break;
				case ColorSpaceType.Separation: Atom = WebAlvetor.ABCpdf7.Atoms.Atom.FromString(am.bkh(-420759169)); break;
				case ColorSpaceType.DeviceN: Atom = WebAlvetor.ABCpdf7.Atoms.Atom.FromString(am.bkh(-420759222)); break;
				default: Atom = new WebAlvetor.ABCpdf7.Atoms.NameAtom(am.bkh(-420759008)); break;
			}
		}

		/// <summary>
		/// Wraps each object ID through the soup as a ColorSpace.
		/// </summary>
		internal static ColorSpace[] MakeArray(int[] inIDs, ObjectSoup inObjects) { return MakeArray<ColorSpace>(inIDs, inObjects); }
		#endregion
	}

}
