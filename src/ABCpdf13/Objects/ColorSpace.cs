/*
 * Wraps a PDF color space held in a native indirect object. Type, name and component count are
 * read through native property calls on mIndirectObject. The type is changed by replacing the
 * whole Atom with the string from GetColorSpaceString, and GetColorSpaceType maps an atom back to
 * the enum. White and black points are cached XColor objects whose change handlers write edits
 * back through SetInfo. Gamma is read from the parameter dictionary at array index 1. The
 * IccProfile setter adds the profile to the soup if needed, switches the type to ICCBased, links
 * the profile ID and then asks the profile to update.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Objects
{
	/// <summary>
	/// A color space.
	/// </summary>

	[Category("Component")]
	[Description("A color space.")]

	public class ColorSpace : IndirectObject, IEquatable<ColorSpace>
	{
		/// <summary>
		/// Cache built lazily by the WhitePoint getter; the setter clears it and detaches its
		/// handler when a different value is assigned, so the next read rebuilds it from the stored
		/// info.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XColor mWhitePoint;	
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XColor mBlackPoint;	

		/// <summary>
		/// Wraps a native object that already belongs to the given soup; no atom is set here.
		/// </summary>
		internal ColorSpace(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		/// <summary>
		/// ColorSpace constructor.
		/// </summary>
		/// <remarks>
		/// Calling this constructor is equivalent to calling 'ColorSpace(soup, ColorSpaceType.DeviceRGB)'.
		/// </remarks>

		[Category("Settings")]
		[Description("ColorSpace constructor.")]

	    public ColorSpace(ObjectSoup soup) : base(am.bkh(-420772479))
		{
			// The base receives the same string that GetColorSpaceString returns for DeviceRGB;
			// with a null soup the object stays unattached.
			if (soup != null)
				soup.Add(this);
		}

		/// <summary>
		/// ColorSpace constructor.
		/// </summary>
		/// <param name="soup">The ObjectSoup in which to create this ColorSpace (or null).</param>
		/// <param name="type">The type of ColorSpace to create.</param>

		[Category("Settings")]
		[Description("ColorSpace constructor.")]

	    public ColorSpace(ObjectSoup soup, ColorSpaceType type) : base(am.bkh(-420772479))
		{
			// The atom is replaced with the requested type before the object is added to the soup.
			SetColorSpaceType(type);
			if (soup != null)
				soup.Add(this);
		}

		/// <summary>
		/// Test whether the two ColorSpaces are the same.
		/// </summary>

		[Category("Settings")]
		[Description("Test whether the two ColorSpaces are the same.")]

		public bool Equals(ColorSpace other)
		{
			// Equality is left entirely to IndirectObject.
			return base.Equals(other);
		}

		/// <summary>
		/// The type of color space.
		/// </summary>
		/// <remarks>Use 'ColorSpaceType' instead.</remarks>

		[Category("Settings")]
		[Description("The type of color space.")]
		[Obsolete("Use 'ColorSpace.ColorSpaceType' instead.")]

		public virtual string Space
		{ 
			get
			{
				// XUtils.KeepAlive returns the native result while keeping this wrapper referenced
				// until the call has finished.
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Space, 0));
			}
		}

		/// <summary>
		/// Any name associated with the color space.
		/// </summary>

		[Category("Settings")]
		[Description("Any name associated with the color space.")]

		public virtual string Name
		{ 
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Name, 0));
			}
		}

		/// <summary>
		/// The number of color components in the color space.
		/// </summary>

		[Category("Settings")]
		[Description("The number of color components in the color space.")]

		public int Components
		{ 
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Components, 0));
			}
		}

		/// <summary>
		/// The type of color space.
		/// </summary>

		[Category("Settings")]
		[Description("The type of color space.")]

		public ColorSpaceType ColorSpaceType
		{ 
			get
			{
				return (ColorSpaceType)XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ColorSpaceType, 0));
			}

			set
			{
				// Assigning the current type is a no-op, so an existing CalRGB parameter
				// dictionary is not replaced by a bare type string.
				if (value != ColorSpaceType)
				{
					SetColorSpaceType(value);
				}
			}
		}

		/// <summary>
		/// The base type of color space. For non-indexed color spaces this will always be the same as the ColorSpaceType.
		/// </summary>

		[Category("Settings")]
		[Description("The base type of color space. For non-indexed color spaces this will always be the same as the ColorSpaceType.")]

		public ColorSpaceType BaseColorSpaceType
		{ 
			get
			{
				ColorSpaceType type = ColorSpaceType;

				// this may be an indexed color space
				if (type == ColorSpaceType.Indexed)
				{
					// In an Indexed array the base space sits at index 1, so [/Indexed /DeviceRGB
					// 255 lookup] yields DeviceRGB; only one level is followed.
					return ColorSpace.GetColorSpaceType(this, Resolve(Atom.GetItem(Atom, 1)));
				}

				// otherwise return the ColorSpaceType
				return type;
			}
		}

		/// <summary>
		/// The root non-indexed color space type. Either DeviceGray, DeviceRGB or DeviceCMYK.
		/// </summary>

		internal ColorSpaceType RootColorSpaceType
		{ 
			get
			{
				// Calibrated spaces fold into their device family, ICCBased uses the profile's
				// alternate, and Indexed returns its base as-is. Lab, Pattern, Separation and
				// DeviceN map to themselves, and any other value, including None, becomes
				// DeviceRGB.
				switch (ColorSpaceType)
				{
					case ColorSpaceType.Indexed:
						return ColorSpace.GetColorSpaceType(this, Resolve(Atom.GetItem(Atom, 1)));
					case ColorSpaceType.DeviceGray:
					case ColorSpaceType.CalGray:
						return ColorSpaceType.DeviceGray;
					case ColorSpaceType.DeviceRGB:
					case ColorSpaceType.CalRGB:
						return ColorSpaceType.DeviceRGB;
					case ColorSpaceType.ICCBased:
						return IccProfile.AlternateColorSpaceType;
					case ColorSpaceType.DeviceCMYK:
						return ColorSpaceType.DeviceCMYK;
					case ColorSpaceType.Lab:
						return ColorSpaceType.Lab;
					case ColorSpaceType.Pattern:
						return ColorSpaceType.Pattern;
					case ColorSpaceType.Separation:
						return ColorSpaceType.Separation;
					case ColorSpaceType.DeviceN:
						return ColorSpaceType.DeviceN;
					default:
						return ColorSpaceType.DeviceRGB;
				}
			}
		}
		
		/// <summary>
		/// The white point for the color space specified in CIE 1931 XYZ space.
		/// </summary>

		[Category("Settings")]
		[Description("The white point for the color space specified in CIE 1931 XYZ space.")]

		public XColor WhitePoint
		{
			get
			{
				if (mWhitePoint == null)
				{
					// The stored info is parsed only when it starts with the array prefix;
					// otherwise the getter returns null and tries again on the next read.
					var info = GetInfo(am.bkh(-420772362));
					var array = info.StartsWith(am.bkh(-420771717)) ? Atom.FromString(info) as ArrayAtom : null;
					if (array != null)
					{
						mWhitePoint = XColor.FromArrayAtom(array);
						mWhitePoint.ColorSpace = ColorOperatorType.ColorSpace;
						// The handler receives this as its context rather than capturing it, and
						// writes the edited color back whenever the cached XColor changes.
						mWhitePoint.SetOnChangeHandler((XColor xcolor, object context) => ((ColorSpace)context).SetInfo(am.bkh(-420772571), xcolor.ToArrayAtom().ToString()), this);
					}
				}

				return mWhitePoint;
			}

			set
			{
				// verify correct colorspace
				if (value != null)
				{
					// Only CalGray, CalRGB and Lab accept a point; null is allowed for any type
					// and clears the stored value.
					switch (this.ColorSpaceType)
					{
						case ColorSpaceType.CalGray:
						case ColorSpaceType.CalRGB:
						case ColorSpaceType.Lab:
							break;
						default:
							throw new ArgumentException(am.bkh(-420772391));
					}
				}

				// remove existing handler
				if (mWhitePoint != null && value != mWhitePoint)
				{
					mWhitePoint.SetOnChangeHandler(null, null);
					mWhitePoint = null;
				}

				// persist
				if ((value != null) && (value.Components.Count == 3))
				{
					SetInfo(am.bkh(-420772571), value.ToArrayAtom().ToString());
				}
				else
				{
					SetInfo(am.bkh(-420772571), am.bkh(-420772593));
				}
			}
		}

		/// <summary>
		/// The black point for the color space specified in CIE 1931 XYZ space.
		/// </summary>

		[Category("Settings")]
		[Description("The black point for the color space specified in CIE 1931 XYZ space.")]

		public XColor BlackPoint
		{
			get
			{
				if (mBlackPoint == null)
				{
					// Same lazy parse as WhitePoint, using the black point info.
					var info = GetInfo(am.bkh(-420772504));
					var array = info.StartsWith(am.bkh(-420771717)) ? Atom.FromString(info) as ArrayAtom : null;
					if (array != null)
					{
						mBlackPoint = XColor.FromArrayAtom(array);
						mBlackPoint.ColorSpace = ColorOperatorType.ColorSpace;
						mBlackPoint.SetOnChangeHandler((XColor xcolor, object context) => ((ColorSpace)context).SetInfo(am.bkh(-420772193), xcolor.ToArrayAtom().ToString()), this);
					}
				}

				return mBlackPoint;
			}

			set
			{
				// verify correct colorspace
				if (value != null)
				{
					switch (this.ColorSpaceType)
					{
						case ColorSpaceType.CalGray:
						case ColorSpaceType.CalRGB:
						case ColorSpaceType.Lab:
							break;
						default:
							throw new ArgumentException(am.bkh(-420772525));
					}
				}

				// remove existing handler
				if (mBlackPoint != null && value != mBlackPoint)
				{
					mBlackPoint.SetOnChangeHandler(null, null);
					mBlackPoint = null;
				}

				// persist
				if ((value != null) && (value.Components.Count == 3))
				{
					SetInfo(am.bkh(-420772193), value.ToArrayAtom().ToString());
				}
				else
				{
					// A null or non-three-component black point is cleared with an empty string.
					SetInfo(am.bkh(-420772223), string.Empty);
				}
			}
		}

		/// <summary>
		/// The gamma correction for the color space.
		/// </summary>

		[Category("Settings")]
		[Description("The gamma correction for the color space.")]

		public Atom Gamma
		{
			get
			{
				// Calibrated spaces store a dictionary as the second array element; Gamma is
				// looked up inside it.
				var control = Resolve(Atom.GetItem(Atom, 1)) as DictAtom;

				var g = Resolve(Atom.GetItem(control, am.bkh(-420772113)));

				// A CalGray gamma must be a single number. Any other type expects an array, so a
				// value of the wrong kind comes back as null.
				if (this.ColorSpaceType == ColorSpaceType.CalGray)
					return g as NumAtom;

				return g as ArrayAtom;
			}
			
			set
			{
				// verify correct colorspace
				if (value != null)
				{
					switch (this.ColorSpaceType)
					{
						case ColorSpaceType.CalGray:
						case ColorSpaceType.CalRGB:
							break;
						default:
							throw new ArgumentException(am.bkh(-420772133));
					}

					// CalGray takes one number and CalRGB an array; the value is stored as its
					// textual form.
					if (this.ColorSpaceType == ColorSpaceType.CalGray && !(value is NumAtom))
					{
						throw new ArgumentException(am.bkh(-420772313));
					}
					
					if (this.ColorSpaceType == ColorSpaceType.CalRGB && !(value is ArrayAtom))
					{
						throw new ArgumentException(am.bkh(-420772262));
					}

					// persist
					SetInfo(am.bkh(-420771940), value.ToString());
				}
				else
				{
					// persist
					SetInfo(am.bkh(-420771955), string.Empty);
				}
			}
		}
		
		/// <summary>
		/// Any ICC Color Profile associated with this color space.
		/// </summary>

		[Category("Settings")]
		[Description("Any ICC Color Profile associated with this color space.")]

		public virtual IccProfile IccProfile
		{
			get
			{
				if (mObjects != null)
				{
					return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ICCProfile, 0))] as IccProfile;
				}
				return null;
			}

			set
			{
				// are these identical objects
				if (object.Equals(value, IccProfile)) return;

				// second verify
				if (mObjects == null)
					throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkh(-420771850));

				int lookup;

				// A profile not yet in the soup is added, and Add's return is used as its ID;
				// otherwise the existing ID is reused.
				if (!mObjects.Contains(value))
				{
					lookup = mObjects.Add(value);
				}
				else
				{
					lookup = value.ID;
				}

				// Switching to ICCBased rewrites the atom only if the type differs, and this
				// happens before the native profile link is set.
				ColorSpaceType = ColorSpaceType.ICCBased;
				mIndirectObject.set_PropInt32(ObjectMethod.ICCProfile, 0, lookup);

				// If the profile fails to update, the type change and the profile link made just
				// above remain in place when the exception is thrown.
				if (!IccProfile.UpdateProfile())
					throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkh(-420772040));

				GC.KeepAlive(this);
			}
		}

		internal void SetColorSpaceType(ColorSpaceType type)
		{
			// Replaces the whole atom with a bare type, discarding any parameters such as a
			// calibration dictionary or an Indexed lookup.
			Atom = Atom.FromString(ColorSpace.GetColorSpaceString(type));
		}

		internal static string GetColorSpaceString(ColorSpaceType type)
		{
			switch (type)
			{
				case ColorSpaceType.DeviceGray:		return am.bkh(-420772080);
				case ColorSpaceType.DeviceRGB:		return am.bkh(-420772479);
				case ColorSpaceType.DeviceCMYK:		return am.bkh(-420772090);
				case ColorSpaceType.CalGray:		return am.bkh(-420771980);
				case ColorSpaceType.CalRGB:			return am.bkh(-420759383);
				case ColorSpaceType.ICCBased:		return am.bkh(-420759541);
				case ColorSpaceType.Lab:			return am.bkh(-420759438);
				case ColorSpaceType.Indexed:		return am.bkh(-420759134);
				case ColorSpaceType.Pattern:		return am.bkh(-420759277);
				case ColorSpaceType.Separation:		return am.bkh(-420759169);
				case ColorSpaceType.DeviceN:		return am.bkh(-420759222);
				// Any unlisted value, including None, falls back to the DeviceRGB string.
				default:							return am.bkh(-420772479);
			}
		}

		internal static ColorSpaceType GetColorSpaceType(IndirectObject io, Atom type)
		{
			// The argument is resolved first, so an indirect reference is judged by the object it
			// points to.
			type = io.Resolve(type);

			if (type is ArrayAtom)
			{
				var a = (ArrayAtom)type;
				// An empty array leaves type null, which yields None. Device names inside an array
				// are not matched here, so [/DeviceRGB] also returns None.
				type = a.Count > 0 ? io.Resolve(a[0]) : null;
				var name = Atom.GetName(type);

				if (!string.IsNullOrEmpty(name))
				{
					if (name == am.bkh(-420758880))	return ColorSpaceType.CalGray;
					if (name == am.bkh(-420758808))	return ColorSpaceType.CalRGB;
					if (name == am.bkh(-420758811))	return ColorSpaceType.ICCBased;
					if (name == am.bkh(-420758828))	return ColorSpaceType.Lab;
					if (name == am.bkh(-420758894))	return ColorSpaceType.Indexed;
					if (name == am.bkh(-420758900))	return ColorSpaceType.Pattern;
					if (name == am.bkh(-420758846))	return ColorSpaceType.Separation;
					if (name == am.bkh(-420758786))	return ColorSpaceType.DeviceN;
				}
			}
			else if (type is NameAtom)
			{
				// Only the three device names are recognised in bare form; a bare /Pattern, for
				// example, returns None.
				var name = Atom.GetName(type);

				if (!string.IsNullOrEmpty(name))
				{
					if (name == am.bkh(-420758989))	return ColorSpaceType.DeviceGray;
					if (name == am.bkh(-420759008))	return ColorSpaceType.DeviceRGB;
					if (name == am.bkh(-420759024))	return ColorSpaceType.DeviceCMYK;
				}
			}

			return ColorSpaceType.None;
		}

		/// <summary>
		/// Builds typed ColorSpace wrappers for each ID in the given soup.
		/// </summary>
		internal static ColorSpace[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return IndirectObject.MakeArray<ColorSpace>(inIDs, inObjects);
		}
	}
}
