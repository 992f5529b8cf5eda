/*
 * Wraps a PDF colour space object: it reads the name, component count and type from the native
 * object, and rebuilds the whole value whenever the type changes. The public constructors start
 * from a placeholder dictionary, the typed one replaces it with the chosen type's colour space,
 * and both then add the object to the given soup when there is one. SetColorSpaceType holds the
 * fixed PDF form for each type. The IccProfile setter relies on it to switch to ICCBased before
 * linking a profile.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf6.Atoms;

namespace WebAlvetor.ABCpdf6.Objects
{
	/// <summary>
	/// A ColorSpace.
	/// </summary>
	[Category("Component")]
	[Description("A color space.")]
	public class ColorSpace : IndirectObject
	{
		internal ColorSpace(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		/// <summary>
		/// Create a new ColorSpace.
		/// </summary>
		[Category("Settings")]
		[Description("ColorSpace constructor.")]
		public ColorSpace(ObjectSoup soup) : base("<< /Title (untitled) >>") {
			// A null soup leaves the object unregistered, and getters that need the soup, such as
			// IccProfile, then return null.
			if (soup != null) {
				soup.Add(this);
			}
		}

		/// <summary>
		/// Create a new ColorSpace.
		/// </summary>
		[Category("Settings")]
		[Description("ColorSpace constructor.")]
		public ColorSpace(ObjectSoup soup, ColorSpaceType type) : base("<< /Title (untitled) >>") {
			// The type is applied before the object is added to the soup, so the soup receives the
			// final colour space value.
			this.SetColorSpaceType(type);
			if (soup != null) {
				soup.Add(this);
			}
		}

		/// <summary>
		/// Returns the name of this ColorSpace.
		/// </summary>
		[Category("Settings")]
		[Description("The type of color space.")]
		public virtual string Space
		{
			get
			{
				return XUtils.KeepAlive<string>(this, mIndirectObject.get_PropString(ObjectMethod.Space, 0));
			}
		}

		/// <summary>
		/// The name assigned for this ColorSpace.
		/// </summary>
		[Category("Settings")]
		[Description("Any name associated with the color space.")]
		public virtual string Name
		{
			get
			{
				return XUtils.KeepAlive<string>(this, mIndirectObject.get_PropString(ObjectMethod.Name, 0));
			}
		}

		/// <summary>
		/// The number of components.
		/// </summary>
		[Category("Settings")]
		[Description("The number of color components in the color space.")]
		public int Components
		{
			get
			{
				return XUtils.KeepAlive<int>(this, mIndirectObject.get_PropInt32(ObjectMethod.Components, 0));
			}
		}

		/// <summary>
		/// The type of ColorSpace.
		/// </summary>
		[Category("Settings")]
		[Description("The type of color space.")]
		public ColorSpaceType ColorSpaceType
		{
			get
			{
				return (ColorSpaceType)XUtils.KeepAlive<int>(this, mIndirectObject.get_PropInt32(ObjectMethod.ColorSpaceType, 0));
			}
			set {
				// Setting the current type again is skipped, so an existing value such as an
				// ICCBased profile link is not overwritten by the default form.
				if (value != this.ColorSpaceType) {
					SetColorSpaceType(value);
				}
			}
		}

		/// <summary>
		/// The ICC Color Profile referenced by this ColorSpace (if any).
		/// </summary>
		[Category("Settings")]
		[Description("Any ICC Color Profile associated with this color space.")]
		public virtual IccProfile IccProfile {
			get {
				// Without a soup the profile ID cannot be resolved.
				if (mObjects == null) {
					return null;
				}
				int id = XUtils.KeepAlive<int>(this, mIndirectObject.get_PropInt32(ObjectMethod.ICCProfile, 0));
				return mObjects[id] as IccProfile;
			}
			set {
				// The static Equals handles null on either side, so clearing an already empty
				// profile returns early.
				if (Object.Equals(value, this.IccProfile)) {
					return;
				}
				if (mObjects == null) {
					throw PDFException.Create("No Doc.");
				}
				int num;
				// A profile already in the soup keeps its ID; otherwise Add registers it and
				// returns its new ID.
				if (!mObjects.Contains(value)) {
					num = mObjects.Add(value);
				}
				else {
					num = value.ID;
				}
				// Switching the type first replaces the whole atom, so the profile reference is
				// written afterwards into the new ICCBased array rather than into one about to be
				// discarded.
				this.ColorSpaceType = ColorSpaceType.ICCBased;
				mIndirectObject.set_PropInt32(ObjectMethod.ICCProfile, 0, num);
				// The profile is read back through the getter and validated; a false result
				// throws.
				if (!this.IccProfile.UpdateProfile()) {
					throw PDFException.Create("Invalid Color Profile");
				}
				GC.KeepAlive(this);
			}
		}
		internal void SetColorSpaceType(ColorSpaceType type) {
			// Each case replaces the whole atom with a fixed name or array. Unrecognised values
			// fall back to DeviceRGB, the same result as the DeviceRGB case.
			switch (type) {
				case ColorSpaceType.DeviceGray:
					this.Atom = new NameAtom("DeviceGray");
					break;
				case ColorSpaceType.DeviceRGB:
					this.Atom = new NameAtom("DeviceRGB");
					break;
				case ColorSpaceType.DeviceCMYK:
					this.Atom = new NameAtom("DeviceCMYK");
					break;
				case ColorSpaceType.CalGray:
					this.Atom = Atom.FromString("[ /CalGray << /Gamma 2.2 /WhitePoint [ 0.9505 1.0 1.089 ] >> ]");
					break;
				case ColorSpaceType.CalRGB:
					this.Atom = Atom.FromString("[ /CalRGB << /Gamma 2.2 /WhitePoint [ 0.9505 1.0 1.089 ] /Matrix [ 1 0 0 0 1 0 0 0 1 ] >> ]");
					break;
				case ColorSpaceType.ICCBased:
					this.Atom = Atom.FromString("[ /ICCBased <<>> ]");
					break;
				case ColorSpaceType.Lab:
					this.Atom = Atom.FromString("[ /Lab << /WhitePoint [ 0.9505 1.0 1.089 ] /Range [ -128 127 -128 127 ] >> ]");
					break;
				case ColorSpaceType.Indexed:
					this.Atom = Atom.FromString("[ /Indexed /DeviceRGB 255 ( ) ]");
					break;
				case ColorSpaceType.Pattern:
					this.Atom = Atom.FromString("[ /Pattern ]");
					break;
				case ColorSpaceType.Separation:
					this.Atom = Atom.FromString("[ /Separation /All /DeviceGray 2 0 R ]");
					break;
				case ColorSpaceType.DeviceN:
					this.Atom = Atom.FromString("[ /DeviceN [ ] /DeviceRGB 2 0 R ]");
					break;
				default:
					this.Atom = new NameAtom("DeviceRGB");
					break;
			}
		}
		/// <summary>
		/// Resolves each ID through the soup as a ColorSpace.
		/// </summary>
		internal static ColorSpace[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return IndirectObject.MakeArray<ColorSpace>(inIDs, inObjects);
		}
	}
}
