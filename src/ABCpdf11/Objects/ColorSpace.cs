/*
 * Wraps a PDF color space object and exposes its type, base and root types, CIE white and black
 * points, gamma and ICC profile as properties over an underlying atom and native indirect object.
 * Simple properties read straight from the native object, and XUtils.KeepAlive keeps this wrapper
 * alive until each read returns. The type-derived properties all go through ColorSpaceType, which
 * writes by replacing the whole Atom. WhitePoint and BlackPoint cache a parsed XColor whose change
 * handler writes edits back to the info string. The static helpers convert between ColorSpaceType
 * values, PDF name strings and atoms.
 */
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using System;
using System.Diagnostics;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf11.Objects
{
    /// <summary>A color space.</summary>
    [Category("Component")]
    [Description("A color space.")]
    public class ColorSpace : IndirectObject, IEquatable<ColorSpace>
    {
        /// <summary>
        /// Lazily built cache for WhitePoint: null until the getter parses a bracketed info string,
        /// and cleared by the setter whenever a different color is assigned.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal XColor mWhitePoint;
        /// <summary>
        /// Lazily built cache for BlackPoint, kept in the same way as mWhitePoint.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal XColor mBlackPoint;

        /// <summary>
        /// Wraps an existing native indirect object and does not change its atom, unlike the public
        /// constructors, which start from a DeviceRGB name.
        /// </summary>
        internal ColorSpace(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

        /// <summary>ColorSpace constructor.</summary>
        [Category("Settings")]
        [Description("ColorSpace constructor.")]
        public ColorSpace(ObjectSoup soup) : base(Atom.ColorSpaceNameDeviceRGB)
		{
			// With a null soup the color space is built but not registered, so IccProfile can't
			// resolve profile ids through it.
			if (soup != null) soup.Add(this);
		}

		/// <summary>ColorSpace constructor.</summary>
		[Category("Settings")]
		[Description("ColorSpace constructor.")]
		public ColorSpace(ObjectSoup soup, ColorSpaceType type) : base(Atom.ColorSpaceNameDeviceRGB)
		{
			// The type is applied before the object joins the soup, so the soup receives the final
			// atom rather than the DeviceRGB placeholder.
			SetColorSpaceType(type);
			if (soup != null) soup.Add(this);
		}

		/// <summary>Test whether the two ColorSpaces are the same.</summary>
		[Category("Settings")]
		[Description("Test whether the two ColorSpaces are the same.")]
		public bool Equals(ColorSpace other)
		{
			// Equality is left entirely to IndirectObject.Equals; nothing specific to color spaces
			// is compared.
			return base.Equals(other);
		}

		/// <summary>The type of color space.</summary>
		[Category("Settings")]
		[Description("The type of color space.")]
        [Obsolete("Use 'ColorSpace.ColorSpaceType' instead.")]
		public virtual string Space
		{
			// KeepAlive hands back the native result while holding this wrapper alive until the
			// native read has finished.
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Space, 0)); }
		}

		/// <summary>Any name associated with the color space.</summary>
		[Category("Settings")]
		[Description("Any name associated with the color space.")]
		public virtual string Name
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Name, 0)); }
		}

		/// <summary>The number of color components in the color space.</summary>
		[Category("Settings")]
		[Description("The number of color components in the color space.")]
		public int Components
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Components, 0)); }
		}

		/// <summary>The type of color space.</summary>
		[Category("Settings")]
		[Description("The type of color space.")]
		public ColorSpaceType ColorSpaceType
		{
			// The native object reports the type as an integer, which is cast straight to the enum
			// without range checking.
			get { return (ColorSpaceType)XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ColorSpaceType, 0)); }

			set
			{
				// Assigning the current type is a no-op, because SetColorSpaceType replaces the
				// whole Atom with a bare name and would drop any existing parameters such as a
				// CalRGB dictionary or an Indexed lookup table.
				if (value != ColorSpaceType) SetColorSpaceType(value);
			}
		}

		/// <summary>The base type of color space. For non-indexed color spaces this will always be the same as the ColorSpaceType.</summary>
		[Category("Settings")]
		[Description("The base type of color space. For non-indexed color spaces this will always be the same as the ColorSpaceType.")]
		public ColorSpaceType BaseColorSpaceType
		{
			get
			{
				ColorSpaceType t = ColorSpaceType;
				switch (t)
				{
					case ColorSpaceType.Indexed:
                        // For Indexed, array item 1 is the base color space, which may be
                        // indirect, so it is resolved before classifying; an unrecognised base
                        // gives ColorSpaceType.None.
                        Atom t2 = Resolve(Atom.GetItem(Atom, 1));
						return GetColorSpaceType(this, t2);
					default:
						return t;
				}
			}
		}

		/// <summary>
		/// Reduces the space to a device or structural family: the Cal types map to their device
		/// equivalents, ICCBased uses the profile's alternate, and Indexed takes its base type one
		/// level down only, so an ICC base stays ICCBased. Unlisted values fall back to DeviceRGB.
		/// </summary>
		internal ColorSpaceType RootColorSpaceType
		{
			get
			{
				ColorSpaceType t = ColorSpaceType;
				switch (t)
				{
					case ColorSpaceType.DeviceGray: return ColorSpaceType.DeviceGray;
					case ColorSpaceType.DeviceRGB: return ColorSpaceType.DeviceRGB;
					case ColorSpaceType.DeviceCMYK: return ColorSpaceType.DeviceCMYK;
					case ColorSpaceType.CalGray: return ColorSpaceType.DeviceGray;
					case ColorSpaceType.CalRGB: return ColorSpaceType.DeviceRGB;
					// Depends on IccProfile being set; with no resolvable profile, IccProfile is
					// null here.
					case ColorSpaceType.ICCBased: return IccProfile.AlternateColorSpaceType;
					case ColorSpaceType.Lab: return ColorSpaceType.Lab;
					case ColorSpaceType.Indexed:
                        Atom t2 = Resolve(Atom.GetItem(Atom, 1));
						return GetColorSpaceType(this, t2);
					case ColorSpaceType.Pattern: return ColorSpaceType.Pattern;
					case ColorSpaceType.Separation: return ColorSpaceType.Separation;
					case ColorSpaceType.DeviceN: return ColorSpaceType.DeviceN;
					default: return ColorSpaceType.DeviceRGB;
				}
			}
		}

		/// <summary>The white point for the color space specified in CIE 1931 XYZ space.</summary>
		[Category("Settings")]
		[Description("The white point for the color space specified in CIE 1931 XYZ space.")]
		public XColor WhitePoint
		{
			get
			{
				if (mWhitePoint == null)
				{                    
                    // The white point is kept as an info string; only text starting with "[" is
                    // parsed, so an empty or non-array value leaves the cache null and the next
                    // get tries again.
                    string wstr = GetInfo(@"WhitePoint");

					ArrayAtom a = wstr.StartsWith("[") ? Atom.FromString(wstr) as ArrayAtom : null;

					if (a != null)
					{
						mWhitePoint = XColor.FromArrayAtom(a);
						mWhitePoint.ColorSpace = ColorOperatorType.ColorSpace;
                        // Edits to the returned XColor write straight back through this handler,
                        // so callers can change one component, for example X from 0.9505 to 0.96,
                        // without assigning the property again. The owner is passed as state
                        // instead of being captured.
                        mWhitePoint.SetOnChangeHandler(delegate (XColor color, Object state)
						{
                            ColorSpace cs = state as ColorSpace;

							if (color != null && cs != null)
							{
                                // Our white point has changed, so update ourselves with the change
                                cs.SetInfo(@"WhitePoint", color.ToArrayAtom().ToString());
							}
						}, this);
					}
				}
				return mWhitePoint;
			}

			set
			{
				if (value != null)
				{
					ColorSpaceType t = ColorSpaceType;
					// Only CalGray, CalRGB and Lab accept a non-null white point; assigning null
					// is allowed for any type and clears the value.
					if (t != ColorSpaceType.CalGray && t != ColorSpaceType.CalRGB && t != ColorSpaceType.Lab) throw new ArgumentException(@"Wrong color space type");
				}

				// A replaced cached color is detached so that later edits to it no longer write
				// into this color space; assigning the same instance keeps it linked.
				if (mWhitePoint != null && value != mWhitePoint)
				{
					mWhitePoint.SetOnChangeHandler(null, null);
					mWhitePoint = null;
				}

				// Only a three-component XYZ color is stored; null or any other component count
				// writes an empty string.
				if (value != null && value.Components.Count == 3)
					SetInfo(@"WhitePoint", value.ToArrayAtom().ToString());
				else
					SetInfo(@"WhitePoint", string.Empty);
			}
		}

		/// <summary>The black point for the color space specified in CIE 1931 XYZ space.</summary>
		[Category("Settings")]
		[Description("The black point for the color space specified in CIE 1931 XYZ space.")]
		public XColor BlackPoint
		{
			// Reads and caches like WhitePoint, using the "BlackPoint" info key.
			get
			{
				if (mBlackPoint == null)
				{
					String bstr = GetInfo(@"BlackPoint");

					ArrayAtom a = bstr.StartsWith("[") ? Atom.FromString(bstr) as ArrayAtom : null;

					if (a != null)
					{
						mBlackPoint = XColor.FromArrayAtom(a);
						mBlackPoint.ColorSpace = ColorOperatorType.ColorSpace;
                        mBlackPoint.SetOnChangeHandler(delegate (XColor color, Object state)
						{
                            ColorSpace cs = state as ColorSpace;

							if (color != null && cs != null)
							{
                                // Our black point has changed, so update ourselves with the change
                                cs.SetInfo(@"BlackPoint", color.ToArrayAtom().ToString());
							}
						}, this);
					}
				}
				return mBlackPoint;
			}

			set
			{
				if (value != null)
				{
					ColorSpaceType t = ColorSpaceType;
					// Same type restriction as the WhitePoint setter: only CalGray, CalRGB and Lab
					// accept a non-null value.
					if (t != ColorSpaceType.CalGray && t != ColorSpaceType.CalRGB && t != ColorSpaceType.Lab) throw new ArgumentException(@"Wrong color space type");
				}

				if (mBlackPoint != null && value != mBlackPoint)
				{
					mBlackPoint.SetOnChangeHandler(null, null);
					mBlackPoint = null;
				}

				// As with WhitePoint, only a three-component color is written; anything else
				// clears the entry.
				if (value != null && value.Components.Count == 3)
					SetInfo(@"BlackPoint", value.ToArrayAtom().ToString());
				else
					SetInfo(@"BlackPoint", string.Empty);
			}
		}

		/// <summary>The gamma correction for the color space.</summary>
		[Category("Settings")]
		[Description("The gamma correction for the color space.")]
		public Atom Gamma
		{
		get
		{
			// Reads the Gamma entry from the parameter dictionary at array item 1, resolving
			// indirect references at both levels.
			DictAtom dict = Resolve(Atom.GetItem(Atom, 1)) as DictAtom;
			Atom gamma = Resolve(Atom.GetItem(dict, @"Gamma"));

			// CalGray yields a single NumAtom and other types an ArrayAtom; if the entry has the
			// other shape, or is missing, the result is null.
			return ColorSpaceType == ColorSpaceType.CalGray ? gamma as NumAtom : gamma as ArrayAtom;
		}

		set
		{
			if (value != null)
			{
				ColorSpaceType t = ColorSpaceType;
				// Non-null gamma is rejected for Lab as well, even though Lab accepts white and
				// black points.
				if (t != ColorSpaceType.CalGray && t != ColorSpaceType.CalRGB) throw new ArgumentException(@"Wrong color space type");

				// calgray gamma can only be a numatom
				if (t == ColorSpaceType.CalGray && !(value is NumAtom)) throw new ArgumentException(@"Gamma must be a NumAtom for a CalGray ColorSpace");

				// calrgb gamma can only be an arrayatom
				if (t == ColorSpaceType.CalRGB && !(value is ArrayAtom)) throw new ArgumentException(@"Gamma must be an ArrayAtom for a CalRGB ColorSpace");

				// The atom is stored as its PDF text form, for example "[1.8 1.8 1.8]" for CalRGB.
				SetInfo(@"Gamma", value.ToString());
				return;
			}

			SetInfo(@"Gamma", string.Empty);
		}
		}
		
		/// <summary>Any ICC Color Profile associated with this color space.</summary>
		[Category("Settings")]
		[Description("Any ICC Color Profile associated with this color space.")]
		public virtual IccProfile IccProfile
		{
		// The native object holds the profile as an object id, which is looked up in the owning
		// soup; without a soup, or when the id does not map to an IccProfile, the result is null.
		get { return mObjects != null ? mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ICCProfile, 0))] as IccProfile : null; }

		set
		{
			// Assigning the profile already in use does nothing, so the type is not reset and the
			// profile is not validated again.
			if (object.Equals(value, IccProfile)) { return; }

			if (mObjects == null) { throw PDFException.Create(@"Need a valid ObjectSoup to add IccProfiles to."); }

			// A profile already in the soup keeps its id; otherwise Add registers it and returns
			// the new id.
			int id = mObjects.Contains(value) ? value.ID : mObjects.Add(value);
	
			// Switching the type replaces the Atom with the bare ICCBased name before the profile
			// id is written.
			ColorSpaceType = ColorSpaceType.ICCBased;
			mIndirectObject.set_PropInt32(ObjectMethod.ICCProfile, 0, id);

			// See if the profile atom is actually valid by loading the ICC details from the atom
			if (!IccProfile.UpdateProfile()) throw PDFException.Create(@"Invalid ICC Profile");

			// If UpdateProfile fails, the exception is thrown after the type and id have already
			// been changed.
			GC.KeepAlive(this);
		}
		}
        
        internal void SetColorSpaceType(ColorSpaceType type)
        {
            // Builds the atom from the name alone, so only the family name is stored and any
            // operands are discarded.
            Atom = Atom.FromString(GetColorSpaceString(type));
        }

        /// <summary>
        /// Maps the enum to its PDF name constant; None and unlisted values become DeviceRGB, so
        /// this is not the exact inverse of GetColorSpaceType.
        /// </summary>
        internal static string GetColorSpaceString(ColorSpaceType type)
        {
            switch (type)
            {
                case ColorSpaceType.DeviceGray: return Atom.ColorSpaceNameDeviceGray;
                case ColorSpaceType.DeviceRGB: return Atom.ColorSpaceNameDeviceRGB;
                case ColorSpaceType.DeviceCMYK: return Atom.ColorSpaceNameDeviceCMYK;
                case ColorSpaceType.CalGray: return Atom.ColorSpaceNameCalGray;
                case ColorSpaceType.CalRGB: return Atom.ColorSpaceNameCalRGB;
                case ColorSpaceType.ICCBased: return Atom.ColorSpaceNameICCBased;
                case ColorSpaceType.Lab: return Atom.ColorSpaceNameLab;
                case ColorSpaceType.Indexed: return Atom.ColorSpaceNameIndexed;
                case ColorSpaceType.Pattern: return Atom.ColorSpaceNamePattern;
                case ColorSpaceType.Separation: return Atom.ColorSpaceNameSeparation;
                case ColorSpaceType.DeviceN: return Atom.ColorSpaceNameDeviceN;
                default: return Atom.ColorSpaceNameDeviceRGB;
            }
        }

        /// <summary>
        /// Classifies a possibly indirect atom: arrays by their first element's name, bare names
        /// only against the three device spaces, and anything unmatched as None.
        /// </summary>
        internal static ColorSpaceType GetColorSpaceType(IndirectObject io, Atom type)
        {
            type = io.Resolve(type);
            if (type is ArrayAtom)
            {
                ArrayAtom ary = (ArrayAtom)type;
                // An empty array gives a null first element, which has no name and falls through
                // to None.
                type = ary.Count > 0 ? io.Resolve(ary[0]) : null;

                string s = Atom.GetName(type);
                if (!string.IsNullOrEmpty(s) && s != null)
                {
                    // Dispatches on name length first, then the first character for seven-letter
                    // names, so at most one string comparison runs; for example "CalGray" has
                    // length 7 and first letter 'C'.
                    switch (s.Length)
                    {
                        case 7:
                            switch (s[0])
                            {
                                case 'C': if (s == XImageColorSpace.ColorSpaceNameCalGray) return ColorSpaceType.CalGray; break;
                                case 'I': if (s == XImageColorSpace.ColorSpaceNameIndexed) return ColorSpaceType.Indexed; break;
                                case 'P': if (s == XImageColorSpace.ColorSpaceNamePattern) return ColorSpaceType.Pattern; break;
                                case 'D': if (s == XImageColorSpace.ColorSpaceNameDeviceN) return ColorSpaceType.DeviceN; break;
                            }
                            break;
                        case 6: if (s == XImageColorSpace.ColorSpaceNameCalRGB) return ColorSpaceType.CalRGB; break;
                        case 8: if (s == XImageColorSpace.ColorSpaceNameICCBased) return ColorSpaceType.ICCBased; break;
                        case 3: if (s == XImageColorSpace.ColorSpaceNameLab) return ColorSpaceType.Lab; break;
                        case 10: if (s == XImageColorSpace.ColorSpaceNameSeparation) return ColorSpaceType.Separation; break;
                        default: break;
                    }
                }
            }
            else if (type is NameAtom)
            {
                // A bare name is matched only against DeviceGray, DeviceRGB and DeviceCMYK; any
                // other name gives None.
                string s = Atom.GetName(type);
                if (!string.IsNullOrEmpty(s))
                {
                    if (s == XImageColorSpace.ColorSpaceNameDeviceGray) return ColorSpaceType.DeviceGray;
                    else if (s == XImageColorSpace.ColorSpaceNameDeviceRGB) return ColorSpaceType.DeviceRGB;
                    else if (s == XImageColorSpace.ColorSpaceNameDeviceCMYK) return ColorSpaceType.DeviceCMYK;
                }
            }
            return ColorSpaceType.None;
        }
        
        /// <summary>
        /// Turns native object ids into ColorSpace wrappers through the generic IndirectObject
        /// helper.
        /// </summary>
        internal static ColorSpace[] MakeArray(Int32[] inIDs, ObjectSoup inObjects)
		{
            return IndirectObject.MakeArray<ColorSpace>(inIDs, inObjects);
		}
	}
}
