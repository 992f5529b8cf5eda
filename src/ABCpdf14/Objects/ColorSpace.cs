/*
 * Wraps a PDF color space object held in an object soup. It reads the family, component count and
 * name through the native indirect object, and edits the definition atom directly. The family is
 * held in the atom itself, so setting ColorSpaceType rebuilds the atom through
 * GetColorSpaceString; parameters such as white point, gamma or an ICC profile reference therefore
 * have to be set after the family. White and black points are parsed lazily into cached XColor
 * objects whose change handlers write edits back. Static helpers classify a raw color space atom,
 * whether a bare name or an array, into a ColorSpaceType and read component counts and initial
 * colors from it.
 */
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf14.Objects
{
    /// <summary>
    /// A color space.
    /// </summary>
	[Category("Component"), Description("A color space.")]
    public partial class ColorSpace : IndirectObject, System.IEquatable<ColorSpace>
    {
        /// <summary>
        /// Lazily filled cache for WhitePoint. It stays null until the getter finds a parsable
        /// array, and it is dropped by the setter whenever a different value is assigned.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal XColor mWhitePoint;
        /// <summary>
        /// Lazily filled cache for BlackPoint, with the same lifecycle as mWhitePoint.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal XColor mBlackPoint;

        /// <summary>
        /// Wraps an existing native object that already belongs to the given soup; no atom is built
        /// here.
        /// </summary>
        internal ColorSpace(NIndirectObject inIndirectObject, ObjectSoup objects)
            : base(inIndirectObject, objects)
        {
        }

		/// <summary>
		/// ColorSpace constructor.
		/// </summary>
		[Category("Settings"), Description("ColorSpace constructor.")]
		public ColorSpace(ObjectSoup soup)
			: base(am.bkh(-420772479))
		{
			// A null soup leaves the object unregistered. With mObjects null, the IccProfile
			// getter then yields null and the IccProfile setter throws.
			if (soup != null)
			{
				soup.Add(this);
			}
		}

		/// <summary>
		/// ColorSpace constructor.
		/// </summary>
		[Category("Settings"), Description("ColorSpace constructor.")]
        public ColorSpace(ObjectSoup soup, ColorSpaceType type)
            : base(am.bkh(-420772479))
        {
            // Replaces the initial atom from the base constructor with the definition for the
            // requested family before the object is registered, so the soup never sees the default
            // definition.
            SetColorSpaceType(type);
            if (soup != null)
            {
                soup.Add(this);
            }
        }

		/// <summary>
		/// Test whether the two ColorSpaces are the same.
		/// </summary>
		[Category("Settings"), Description("Test whether the two ColorSpaces are the same.")]
		public bool Equals(ColorSpace other)
		{
			// Defers entirely to the IndirectObject comparison; no color space fields such as the
			// cached points take part.
			return base.Equals(other);
		}

		/// <summary>
		/// The type of color space.
		/// </summary>
		[Category("Settings"), Description("The type of color space."), System.Obsolete("Use 'ColorSpace.ColorSpaceType' instead.")]
		public virtual string Space
		{
			get
			{
				// Reads the space name from the native object on each call; nothing is cached.
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Space));
			}
		}

		/// <summary>
		/// Any name associated with the color space.
		/// </summary>
		[Category("Settings"), Description("Any name associated with the color space.")]
		public virtual string Name
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Name));
			}
		}

		/// <summary>
		/// The number of color components in the color space.
		/// </summary>
		[Category("Settings"), Description("The number of color components in the color space.")]
		public int Components
		{
			get
			{
				// Comes from the native object, so it reflects the current atom after any family
				// change.
				return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Components));
			}
		}

		/// <summary>
		/// The type of color space.
		/// </summary>
		[Category("Settings"), Description("The type of color space.")]
		public ColorSpaceType ColorSpaceType
		{
			get
			{
				// The native integer is cast straight to the enum; values outside the enum are not
				// checked here.
				return (ColorSpaceType)XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ColorSpaceType));
			}
            set
            {
                // The guard matters because SetColorSpaceType replaces the whole atom. Reassigning
                // the same family would otherwise discard its parameters, such as a profile
                // reference or a gamma entry.
                if (value != ColorSpaceType)
                {
                    SetColorSpaceType(value);
                }
            }
		}

		/// <summary>
		/// The base type of color space. For non-indexed color spaces this will always be the same as the ColorSpaceType.
		/// </summary>
		[Category("Settings"), Description("The base type of color space. For non-indexed color spaces this will always be the same as the ColorSpaceType.")]
		public ColorSpaceType BaseColorSpaceType
		{
			get
			{
                // Only Indexed is unwrapped. Item 1 of an Indexed array is its base space, which
                // GetColorSpaceType classifies. The base is not unwrapped further, so an ICCBased
                // base is reported as ICCBased.
                var type = ColorSpaceType;
                if (type == ColorSpaceType.Indexed)
                {
                    return GetColorSpaceType(this, Resolve(Atom.GetItem(Atom, 1)));
                }
                return type;
			}
		}

        /// <summary>
        /// Reduces the family to the one the device sees. Calibrated gray and RGB map to their
        /// device forms, and ICCBased defers to the profile's alternate. Indexed goes one level
        /// down to its base, exactly as BaseColorSpaceType does. For example, CalRGB yields
        /// DeviceRGB, and an Indexed array over CalGray yields CalGray, not DeviceGray.
        /// </summary>
        internal ColorSpaceType RootColorSpaceType
        {
            get
            {
                switch (ColorSpaceType)
                {
                    case WebAlvetor.ABCpdf14.Objects.ColorSpaceType.DeviceGray:
                        return ColorSpaceType.DeviceGray;
                    case WebAlvetor.ABCpdf14.Objects.ColorSpaceType.DeviceRGB:
                        return ColorSpaceType.DeviceRGB;
                    case WebAlvetor.ABCpdf14.Objects.ColorSpaceType.DeviceCMYK:
                        return ColorSpaceType.DeviceCMYK;
                    case WebAlvetor.ABCpdf14.Objects.ColorSpaceType.CalGray:
                        return ColorSpaceType.DeviceGray;
                    case WebAlvetor.ABCpdf14.Objects.ColorSpaceType.CalRGB:
                        return ColorSpaceType.DeviceRGB;
                    case WebAlvetor.ABCpdf14.Objects.ColorSpaceType.ICCBased:
                        // Needs a resolvable IccProfile; this relies on the ICC profile reference
                        // being present in the current definition.
                        return IccProfile.AlternateColorSpaceType;
                    case WebAlvetor.ABCpdf14.Objects.ColorSpaceType.Lab:
                        return ColorSpaceType.Lab;
                    case WebAlvetor.ABCpdf14.Objects.ColorSpaceType.Indexed:
                        return GetColorSpaceType(this, Resolve(Atom.GetItem(Atom, 1)));
                    case WebAlvetor.ABCpdf14.Objects.ColorSpaceType.Pattern:
                        return ColorSpaceType.Pattern;
                    case WebAlvetor.ABCpdf14.Objects.ColorSpaceType.Separation:
                        return ColorSpaceType.Separation;
                    case WebAlvetor.ABCpdf14.Objects.ColorSpaceType.DeviceN:
                        return ColorSpaceType.DeviceN;
                }
                // odd - but fallback
                return ColorSpaceType.DeviceRGB;
            }
        }

		/// <summary>
		/// The white point for the color space specified in CIE 1931 XYZ space.
		/// </summary>
		[Category("Settings"), Description("The white point for the color space specified in CIE 1931 XYZ space.")]
		public XColor WhitePoint
		{
			get
			{
                // The value is parsed only once. Later reads return the same XColor instance, so
                // edits made to it reach WhitePointChanged through the handler installed below.
                if (mWhitePoint == null)
                {
                    var info = GetInfo(am.bkh(-420772362));
                    // Both checks must pass: the stored text must start with the
                    // am.bkh(-420771717) value and must also parse to an ArrayAtom. Otherwise the
                    // cache stays null and null is returned.
                    if (info.StartsWith(am.bkh(-420771717)) && Atom.FromString(info) is ArrayAtom atom)
                    {
                        mWhitePoint = XColor.FromArrayAtom(atom);
                        // Marks the parsed color as a generic color space color before the handler
                        // is attached, so this assignment does not trigger a write back.
                        mWhitePoint.ColorSpace = ColorOperatorType.ColorSpace;
                        mWhitePoint.SetOnChangeHandler(WhitePointChanged, this);
                    }
                }
                return mWhitePoint;
			}
			set
			{
                // Only non-null values are validated; clearing is allowed for any family.
                // Assigning a point to, say, a DeviceRGB space throws.
                if (value != null)
                {
                    var type = ColorSpaceType;
                    if (type != ColorSpaceType.CalGray && type != ColorSpaceType.CalRGB && type != ColorSpaceType.Lab)
                    {
                        throw new System.ArgumentException(am.bkh(-420772391));
                    }
                }
                // Detaches the old cached color so later edits to it no longer write into this
                // space. Reassigning the cached instance itself keeps it and its handler.
                if (mWhitePoint != null && value != mWhitePoint)
                {
                    mWhitePoint.SetOnChangeHandler(null, null);
                    mWhitePoint = null;
                }
                // Only a three-component color is stored. A color with any other count falls
                // through to the clearing branch, the same as null.
                if (value != null && value.Components.Count == 3)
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
		[Category("Settings"), Description("The black point for the color space specified in CIE 1931 XYZ space.")]
		public XColor BlackPoint
		{
			get
			{
                // Lazy parse that mirrors WhitePoint: cached on first success, with
                // BlackPointChanged attached for write back.
                if (mBlackPoint == null)
                {
                    var info = GetInfo(am.bkh(-420772504));
                    if (info.StartsWith(am.bkh(-420771717)) && Atom.FromString(info) is ArrayAtom atom)
                    {
                        mBlackPoint = XColor.FromArrayAtom(atom);
                        mBlackPoint.ColorSpace = ColorOperatorType.ColorSpace;
                        mBlackPoint.SetOnChangeHandler(BlackPointChanged, this);
                    }
                }
                return mBlackPoint;
			}
			set
			{
                if (value != null)
                {
                    var type = ColorSpaceType;
                    if (type != ColorSpaceType.CalGray && type != ColorSpaceType.CalRGB && type != ColorSpaceType.Lab)
                    {
                        throw new System.ArgumentException(am.bkh(-420772525));
                    }
                }
                // Unhooks the previously cached color before dropping it, so stale instances
                // cannot alter the stored value.
                if (mBlackPoint != null && value != mBlackPoint)
                {
                    mBlackPoint.SetOnChangeHandler(null, null);
                    mBlackPoint = null;
                }
                // As with WhitePoint, a point is written only with exactly three components;
                // anything else clears the entry.
                if (value != null && value.Components.Count == 3)
                {
                    SetInfo(am.bkh(-420772193), value.ToArrayAtom().ToString());
                }
                else
                {
                    SetInfo(am.bkh(-420772223), string.Empty);
                }
			}
        }

		/// <summary>
		/// The gamma correction for the color space.
		/// </summary>
		[Category("Settings"), Description("The gamma correction for the color space.")]
		public Atom Gamma
		{
			get
			{
                // Item 1 of the definition array is taken as the parameter dictionary. The gamma
                // entry is read from it after resolving any reference.
                var dict = Resolve(Atom.GetItem(Atom, 1)) as DictAtom;
                var gamma = Resolve(Atom.GetItem(dict, am.bkh(-420772113)));
                // The stored entry is filtered by family: CalGray expects a single number, and
                // every other family expects an array. An entry of the wrong kind comes back as
                // null rather than as a different atom type.
                if (ColorSpaceType == ColorSpaceType.CalGray)
                {
                    return gamma as NumAtom;
                }
                return gamma as ArrayAtom;
            }
			set
			{
                // Validation order is family first, then atom kind. For example, a NumAtom given
                // to a CalRGB space passes the first check and then fails the ArrayAtom check.
                if (value != null)
                {
                    var type = ColorSpaceType;
                    if (type != ColorSpaceType.CalGray && type != ColorSpaceType.CalRGB)
                    {
                        throw new System.ArgumentException(am.bkh(-420772133));
                    }
                    if (type == ColorSpaceType.CalGray && !(value is NumAtom))
                    {
                        throw new System.ArgumentException(am.bkh(-420772313));
                    }
                    if (type == ColorSpaceType.CalRGB && !(value is ArrayAtom))
                    {
                        throw new System.ArgumentException(am.bkh(-420772262));
                    }
                    SetInfo(am.bkh(-420771940), value.ToString());
                }
                else
                {
                    // Null clears the gamma entry whatever the current family, without the family
                    // checks.
                    SetInfo(am.bkh(-420771955), string.Empty);
                }
			}
        }

        /// <summary>
        /// Any ICC Color Profile associated with this color space.
        /// </summary>
        [Category("Settings"), Description("Any ICC Color Profile associated with this color space.")]
        public virtual IccProfile IccProfile
        {
            get
            {
                // The native property holds an object ID, which is looked up in the owning soup. A
                // missing soup, or an object of another type, gives null.
                return mObjects?[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ICCProfile))] as IccProfile;
            }

            set
            {
                // Comparing against the current profile first avoids rebuilding the atom, and so
                // losing other parameters, when the same profile is assigned again.
                if (object.Equals(value, this.IccProfile))
                {
                    return;
                }
                // Clearing the profile falls back to the family it reduces to, which drops the
                // profile reference along with the rest of the definition.
                if (value == null)
                {
                    // RootColorSpaceType is evaluated before the assignment, while the old profile
                    // is still reachable. For an ICCBased space it returns the profile's alternate
                    // family, and the atom is then rebuilt for that family.
                    this.ColorSpaceType = RootColorSpaceType;
                    return;
                }
                if (mObjects == null)
                {
                    throw PDFException.Create(am.bkh(-420771850));
                }
                int profileID;
                // A profile not yet in the soup is added and takes the returned ID. One already
                // present keeps its existing ID, so the same profile object is never added twice.
                if (!mObjects.Contains(value))
                {
                    profileID = mObjects.Add(value);
                }
                else
                {
                    profileID = value.ID;
                }
                // The family must be set before the profile ID is written. Setting ICCBased
                // rebuilds the atom when the family changes, which would wipe a reference written
                // earlier.
                this.ColorSpaceType = ColorSpaceType.ICCBased;
                mIndirectObject.set_PropInt32(ObjectMethod.ICCProfile, 0, profileID);
                // Reads the profile back through the getter, so it checks the ID just written. A
                // false result from UpdateProfile aborts with an exception after the space has
                // already been switched to ICCBased.
                if (!this.IccProfile.UpdateProfile())
                {
                    throw PDFException.Create(am.bkh(-420772040));
                }
                // Keeps this wrapper alive until the native property calls above have finished.
                System.GC.KeepAlive(this);
            }
        }

        internal void SetColorSpaceType(ColorSpaceType type)
        {
            // Builds a fresh atom from the family's string form. Any existing parameters, points
            // or profile reference are discarded, and cached points are not reset here.
            Atom = Atom.FromString(GetColorSpaceString(type));
        }

        /// <summary>
        /// Produces the initial definition text for each family; the DeviceRGB case returns the
        /// same value the constructors pass to the base.
        /// </summary>
        internal static string GetColorSpaceString(ColorSpaceType type)
        {
            switch (type)
            {
                case ColorSpaceType.DeviceGray:
                    return am.bkh(-420772080);
                case ColorSpaceType.DeviceRGB:
                    return am.bkh(-420772479);
                case ColorSpaceType.DeviceCMYK:
                    return am.bkh(-420772090);
                case ColorSpaceType.CalGray:
                    return am.bkh(-420771980);
                case ColorSpaceType.CalRGB:
                    return am.bkh(-420759383);
                case ColorSpaceType.ICCBased:
                    return am.bkh(-420759541);
                case ColorSpaceType.Lab:
                    return am.bkh(-420759438);
                case ColorSpaceType.Indexed:
                    return am.bkh(-420759134);
                case ColorSpaceType.Pattern:
                    return am.bkh(-420759277);
                case ColorSpaceType.Separation:
                    return am.bkh(-420759169);
                case ColorSpaceType.DeviceN:
                    return am.bkh(-420759222);
            }
            // odd - but fallback
            return am.bkh(-420772479);
        }

        /// <summary>
        /// Classifies a color space atom without needing a ColorSpace wrapper; io only resolves
        /// references. An array is classified by its resolved first element. A bare name is
        /// accepted for just four families, and everything else gives None.
        /// </summary>
        internal static ColorSpaceType GetColorSpaceType(IndirectObject io, Atom type)
        {
            type = io.Resolve(type);
            if (type is ArrayAtom)
            {
                ArrayAtom aatom = (ArrayAtom)type;
                // An empty array yields a null type; the IsNullOrEmpty check below then drops
                // straight to None.
                type = aatom.Count > 0 ? io.Resolve(aatom[0]) : null;
                string s = Atom.GetName(type);
                if (!string.IsNullOrEmpty(s))
                {
                    // Dispatching on length, and within that on one character, means each name is
                    // compared with at most one constant. For example, a 10-character name with
                    // s[6] equal to 'G' is compared only against the DeviceGray constant.
                    switch (s.Length)
                    {
                        case 7:
                            switch (s[0])
                            {
                                case 'C': // CalGray
                                    if (s == am.bkh(-420758880))
                                    {
                                        // array = CalGray
                                        return ColorSpaceType.CalGray;
                                    }
                                    break;
                                case 'P': // Pattern
                                    if (s == am.bkh(-420758900))
                                    {
                                        // array = Pattern
                                        return ColorSpaceType.Pattern;
                                    }
                                    break;
                                case 'D': // DeviceN
                                    if (s == am.bkh(-420758786))
                                    {
                                        // array = DeviceN
                                        return ColorSpaceType.DeviceN;
                                    }
                                    break;
                                case 'I': // Indexed
                                    if (s == am.bkh(-420758894))
                                    {
                                        // array = Indexed
                                        return ColorSpaceType.Indexed;
                                    }
                                    break;
                            }
                            break;
                        case 8:
                            if (s == am.bkh(-420758811))
                            {
                                // array = ICCBased
                                return ColorSpaceType.ICCBased;
                            }
                            break;
                        case 6:
                            if (s == am.bkh(-420758808))
                            {
                                // array = CalRGB
                                return ColorSpaceType.CalRGB;
                            }
                            break;
                        case 9:
                            if (s == am.bkh(-420759008))
                            {
                                // array = DeviceRGB
                                return ColorSpaceType.DeviceRGB;
                            }
                            break;
                        case 10:
                            // The three ten-character names are told apart by their seventh
                            // character.
                            switch (s[6])
                            {
                                case 'C':
                                    if (s == am.bkh(-420759024))
                                    {
                                        // array = DeviceCMYK
                                        return ColorSpaceType.DeviceCMYK;
                                    }
                                    break;
                                case 'G':
                                    if (s == am.bkh(-420758989))
                                    {
                                        // array = DeviceGray
                                        return ColorSpaceType.DeviceGray;
                                    }
                                    break;
                                case 't':
                                    if (s == am.bkh(-420758846))
                                    {
                                        // array = Separation
                                        return ColorSpaceType.Separation;
                                    }
                                    break;
                            }
                            break;
                        case 3:
                            if (s == am.bkh(-420758828))
                            {
                                // array = Lab
                                return ColorSpaceType.Lab;
                            }
                            break;
                    }
                }
            }
            else if (type is NameAtom)
            {
                // Only the four families that need no parameters are accepted as bare names; other
                // names fall through to None.
                string name = Atom.GetName(type);
                if (!string.IsNullOrEmpty(name))
                {
                    if (name == am.bkh(-420758989))
                    {
                        // name = DeviceGray
                        return ColorSpaceType.DeviceGray;
                    }
                    if (name == am.bkh(-420759008))
                    {
                        // name = DeviceRGB
                        return ColorSpaceType.DeviceRGB;
                    }
                    if (name == am.bkh(-420759024))
                    {
                        // name = DeviceCMYK
                        return ColorSpaceType.DeviceCMYK;
                    }
                    if (name == am.bkh(-420758900))
                    {
                        // name = Pattern
                        return ColorSpaceType.Pattern;
                    }
                }
            }
            // Reached for unrecognised names, empty input and atoms that are neither arrays nor
            // names.
            return ColorSpaceType.None;
        }

        /// <summary>
        /// Get the initial color for a color space, restricted to
        /// valid ranges. This is used for both Lab and ICC.
        /// </summary>
        /// <param name="io">The object used to resolve references.</param>
        /// <param name="space">The color space atom.</param>
        /// <param name="count">The number of color components.</param>
        /// <returns>The initial color components.</returns>
        internal static double[] GetLabOrIccInitialColor(IndirectObject io, Atom space, int count)
        {
            // step 1	- extract the range array before we do anything.
            int r;
            // Components without a usable range entry keep the default 0.
            double[] color = new double[count];
            space = io.Resolve(space);
            string spaceName = Atom.GetName(io.Resolve(Atom.GetItem(space, 0)));
            Atom parameters = io.Resolve(Atom.GetItem(space, 1));

            // The range array is read from the parameter dictionary at item 1. If it is absent,
            // every component starts at 0.
            ArrayAtom range = io.Resolve(Atom.GetItem(parameters, am.bkh(-420795453))) as ArrayAtom;
            if (range != null)
            {
                // For the space matching the constant GetColorSpaceType uses for Lab, component 0
                // is skipped, and range pairs are read from the start of the array for component 1
                // onward. Otherwise range pair r feeds component r.
                int start = spaceName == am.bkh(-420758828) ? 1 : 0;
                for (r = start; r < count; ++r)
                {
                    // Pairs are consecutive min/max entries. With start 1, component 1 uses
                    // entries 0 and 1, and component 2 uses entries 2 and 3.
                    int n = 2 * (r - start);
                    NumAtom min = io.Resolve(Atom.GetItem(range, n)) as NumAtom;
                    NumAtom max = io.Resolve(Atom.GetItem(range, n + 1)) as NumAtom;

                    // The first missing or non-numeric bound stops the loop, leaving that
                    // component and all later ones at 0.
                    if (min == null || max == null)
                    {
                        break;
                    }
                    // The minimum is raised to at least 0 and then capped at the maximum. For
                    // example, range -128..127 gives 0, range 0.2..1 gives 0.2, and range 0.5..0.3
                    // gives 0.3.
                    color[r] = System.Math.Min(System.Math.Max(0, Atom.GetDouble(min)), Atom.GetDouble(max));
                }
            }

            return color;
        }

        internal static int GetIccComponentCount(IndirectObject io, Atom space)
        {
            space = io.Resolve(space);
            Atom dict = io.Resolve(Atom.GetItem(space, 1));
            // The component count comes from the parameter dictionary at item 1 and is clamped to
            // 0 through 4. A value of 5 becomes 4, and -1 becomes 0.
            int numComponents = Atom.GetInt(io.Resolve(Atom.GetItem(dict, am.bkh(-420743424))));
            return System.Math.Max(0, System.Math.Min(numComponents, 4));
        }

        internal static int GetDeviceNComponentCount(IndirectObject io, Atom space)
        {
            space = io.Resolve(space);
            ArrayAtom names = io.Resolve(Atom.GetItem(space, 1)) as ArrayAtom;
            // The component count equals the number of colorant names at item 1; a missing or
            // non-array entry gives 0.
            return (names == null) ? 0 : names.Count;
        }

        /// <summary>
        /// Convert the automatic IDs to a new ColorSpace array. Some items may be null
        /// if the requested ID is out of range.
        /// </summary>
        /// <param name="inIDs">The object IDs.</param>
        /// <param name="inObjects">The object soup holding the objects.</param>
        /// <returns>The color spaces.</returns>
        internal static ColorSpace[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            // Delegates to the generic helper, typed to ColorSpace.
            return MakeArray<ColorSpace>(inIDs, inObjects);
        }

    }
}
