/*
 * Represents a PDF color space object, with the type, component count, name and ICC profile read
 * through the native object and the calibration values kept in the object's atom or info strings.
 * New instances start as /DeviceRGB; setting a type replaces the whole atom with the bare type
 * name. WhitePoint and BlackPoint parse their info string on first read and cache an XColor whose
 * change handler writes every later edit back to the info string. Setters for calibration values
 * check the current type first, so the type must be set before them.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf10.Atoms;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf10.Text;
using System.ComponentModel;


namespace WebAlvetor.ABCpdf10.Objects {

  /// <summary>
  /// A color space.
  /// </summary>
  [Category("Component"),
  Description("A color space.")]
  public class ColorSpace : IndirectObject, IEquatable<ColorSpace> {

    /// <summary>
    /// Cached white point; null until first read, and reset whenever another value is assigned.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal XColor mWhitePoint;
    /// <summary>
    /// Cached black point; follows the same rules as the white point cache.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal XColor mBlackPoint;

    internal ColorSpace(NIndirectObject inIndirectObject, ObjectSoup objects)
      : base(inIndirectObject, objects) {

    }

    /// <summary>
    /// ColorSpace constructor.
    /// </summary>
    /// <param name="soup">An <see cref="ObjectSoup"/> object. Use <see cref="Doc.ObjectSoup">theDoc.ObjectSoup</see>.</param>
    [Category("Settings"),
    Description("ColorSpace constructor.")]
    public ColorSpace(ObjectSoup soup)
      : base("/DeviceRGB") {
      // Without a soup the object is not added to any document.
      if (soup != null) {
        soup.Add(this);
      }
    }

    /// <summary>
    /// ColorSpace constructor.
    /// </summary>
    /// <param name="soup">An <see cref="ObjectSoup"/> object. Use <see cref="Doc.ObjectSoup">theDoc.ObjectSoup</see>.</param>
    /// <param name="type">The type of colorspace.</param>
    [Category("Settings"),
    Description("ColorSpace constructor.")]
    public ColorSpace(ObjectSoup soup, ColorSpaceType type)
      : base("/DeviceRGB") {

      // The type is set before the object joins the soup, so it is added with its final atom.
      SetColorSpaceType(type);
      if (soup != null) {
        soup.Add(this);
      }
    }

    [Category("Settings"),
    Description("Test whether the two ColorSpaces are the same.")]
    public bool Equals(ColorSpace other) {
      return base.Equals(other);
    }

    /// <summary>
    /// The type of color space.
    /// </summary>
    [Category("Settings"),
    Description("The type of color space.")]
    [Obsolete("Use 'ColorSpace.ColorSpaceType' instead.")]
    public virtual string Space {
      get {
        return KeepAlive(mIndirectObject.get_PropString(ObjectMethod.Space, 0));
      }
    }

    /// <summary>
    /// Any name associated with the color space.
    /// </summary>
    [Category("Settings"),
    Description("Any name associated with the color space.")]
    public virtual string Name {
      get {
        return KeepAlive(mIndirectObject.get_PropString(ObjectMethod.Name, 0));
      }
    }

    /// <summary>
    /// The number of color components in the color space.
    /// </summary>
    [Category("Settings"),
    Description("The number of color components in the color space.")]
    public int Components {
      get {
        return KeepAlive(mIndirectObject.get_PropInt32(ObjectMethod.Components, 0));
      }
    }

    /// <summary>
    /// The type of color space.
    /// </summary>
    [Category("Settings"),
    Description("The type of color space.")]
    public ColorSpaceType ColorSpaceType {
      get {
        return (ColorSpaceType)KeepAlive(mIndirectObject.get_PropInt32(ObjectMethod.ColorSpaceType, 0));
      } set {
        // Assigning the current type does nothing, which keeps existing parameters; any other type
        // replaces the atom and drops them.
        if (value != ColorSpaceType) {
          SetColorSpaceType(value);
        }
      }
    }

    /// <summary>
    /// The base type of color space. For non-indexed color spaces
    /// this will always be the same as the ColorSpaceType.
    /// </summary>
    [Category("Settings"),
    Description("The base type of color space. For non-indexed color spaces this will always be the same as the ColorSpaceType.")]
    public ColorSpaceType BaseColorSpaceType {
      get {
        ColorSpaceType type = ColorSpaceType;
        if (type != ColorSpaceType.Indexed) {
          return type;
        }
        // For Indexed the base space is the array's second entry, e.g. [/Indexed /DeviceRGB 255
        // ...] gives DeviceRGB.
        return GetColorSpaceType(this, Resolve(Atom.GetItem(Atom, 1)));
      }
    }

    /// <summary>
    /// The white point for the color space specified in CIE 1931 XYZ space.
    /// </summary>
    /// <seealso cref="BlackPoint"/>
    [Category("Settings"),
    Description("The white point for the color space specified in CIE 1931 XYZ space.")]
    public XColor WhitePoint {
      get {
        if (mWhitePoint == null) {
          string value = GetInfo("WhitePoint");
          // Only a value starting with "[" is parsed; anything else leaves the cache null and the
          // getter returns null.
          ArrayAtom arar = value.StartsWith("[") ? Atom.FromString(value) as ArrayAtom : null;
          if (arar != null) {
            mWhitePoint = XColor.FromArrayAtom(arar);
            mWhitePoint.ColorSpace = ColorOperatorType.ColorSpace;
            // The handler writes the color back to the info string on every component change, so
            // edits to the returned XColor persist without using the setter.
            mWhitePoint.SetOnChangeHandler(delegate (IXColor sender, object userState, int[] changed) {
              SetInfo("WhitePoint", sender.ToArrayAtom().ToString());
            }, this);
          }
        }
        return mWhitePoint;
      }
      set {
        // Null is allowed for any type and clears the value; a non-null value needs a CalGray,
        // CalRGB or Lab space.
        if (value != null) {
          switch (ColorSpaceType) {
            case ColorSpaceType.CalGray:
            case ColorSpaceType.CalRGB:
            case ColorSpaceType.Lab:
              break;
            default:
              throw new ArgumentException("WhitePoint can only be defined for CalGray, CalRGB or Lab color spaces.");
          }
        }
        // The old cached color loses its handler, so later edits to it no longer reach this
        // object; the next read parses the stored value again.
        if (mWhitePoint != null && value != mWhitePoint) {
          mWhitePoint.SetOnChangeHandler(null, null);
          mWhitePoint = null;
        }
        // Only a three-component color is stored; a color with any other count clears the value as
        // null does.
        if (value != null && value.Components.Count == 3) {
          SetInfo("WhitePoint", value.ToArrayAtom().ToString());
        } else {
          SetInfo("WhitePoint", "none");
        }
      }
    }

    /// <summary>
    /// The black point for the color space specified in CIE 1931 XYZ space.
    /// </summary>
    /// <seealso cref="WhitePoint"/>
    [Category("Settings"),
    Description("The black point for the color space specified in CIE 1931 XYZ space.")]
    public XColor BlackPoint {
      get {
        if (mBlackPoint == null) {
          string value = GetInfo("BlackPoint");
          ArrayAtom arar = value.StartsWith("[") ? Atom.FromString(value) as ArrayAtom : null;
          if (arar != null) {
            mBlackPoint = XColor.FromArrayAtom(arar);
            mBlackPoint.ColorSpace = ColorOperatorType.ColorSpace;
            mBlackPoint.SetOnChangeHandler(delegate (IXColor sender, object userState, int[] changed) {
              SetInfo("BlackPoint", sender.ToArrayAtom().ToString());
            }, this);
          }
        }
        return mBlackPoint;
      }
      set {
        if (value != null) {
          switch (ColorSpaceType) {
            case ColorSpaceType.CalGray:
            case ColorSpaceType.CalRGB:
            case ColorSpaceType.Lab:
              break;
            default:
              throw new ArgumentException("BlackPoint can only be defined for CalGray, CalRGB or Lab color spaces.");
          }
        }
        // Detaching the handler stops the replaced color from overwriting the new value.
        if (mBlackPoint != null && value != mBlackPoint) {
          mBlackPoint.SetOnChangeHandler(null, null);
          mBlackPoint = null;
        }
        if (value != null && value.Components.Count == 3) {
          SetInfo("BlackPoint", value.ToArrayAtom().ToString());
        } else {
          SetInfo("BlackPoint", string.Empty);
        }
      }
    }

    /// <summary>
    /// The gamma correction for the color space.
    /// </summary>
    [Category("Settings"),
    Description("The gamma correction for the color space.")]
    public Atom Gamma {
      get {
        // The parameters sit in a dictionary at array index 1; a gamma of the wrong kind for the
        // type comes back as null.
        DictAtom dict = Resolve(Atom.GetItem(Atom, 1)) as DictAtom;
        Atom gamma = Resolve(Atom.GetItem(dict, "/Gamma"));
        if (ColorSpaceType == ColorSpaceType.CalGray) {
          return gamma as NumAtom;
        } else {
          return gamma as ArrayAtom;
        }
      }
      set {
        if (value != null) {
          switch (ColorSpaceType) {
            case ColorSpaceType.CalGray:
            case ColorSpaceType.CalRGB:
              break;
            default:
              throw new ArgumentException("Gamma can only be defined for CalGray or CalRGB color spaces.");
          }
          // CalGray takes one number and CalRGB an array; after the type check a mismatched kind
          // is rejected before anything is written.
          if (ColorSpaceType == ColorSpaceType.CalGray && !(value is NumAtom)) {
            throw new ArgumentException("Gamma for a CalGray color space must be a single real number between 0.0 and 1.0.");
          }
          if (ColorSpaceType == ColorSpaceType.CalRGB && !(value is ArrayAtom)) {
            throw new ArgumentException("Gamma for a CalRGB color space must be a an array of three numbers.");
          }
          SetInfo("Gamma", value.ToString());
        } else {
          SetInfo("Gamma", string.Empty);
        }
      }
    }

    /// <summary>
    /// Any ICC Color Profile associated with this color space.
    /// </summary>
    [Category("Settings"),
    Description("Any ICC Color Profile associated with this color space.")]
    public virtual IccProfile IccProfile {
      get {
        if (mObjects == null) {
          return null;
        }
        return mObjects[KeepAlive(mIndirectObject.get_PropInt32(ObjectMethod.ICCProfile, 0))] as IccProfile;
      }
      set {
        // Assigning the profile already in use returns at once without touching the type.
        if (Equals(value, IccProfile)) {
          return;
        }
        if (mObjects == null) {
          throw PDFException.Create("colspObjectsNotNull");
        }
        int id;
        // A profile not yet in the soup is added first so that it has an ID to link to.
        if (!mObjects.Contains(value)) {
          id = mObjects.Add(value);
        } else {
          id = value.ID;
        }
        // The type is switched to ICCBased before the profile ID is set, because that switch
        // replaces the whole atom.
        ColorSpaceType = ColorSpaceType.ICCBased;
        mIndirectObject.set_PropInt32(ObjectMethod.ICCProfile, 0, id);
        // The profile is updated after linking; failure throws, and the type and link stay
        // changed.
        if (!IccProfile.UpdateProfile()) {
          throw PDFException.Create("colspInternalTransferError");
        }
        GC.KeepAlive(this);
      }
    }

    internal void SetColorSpaceType(ColorSpaceType type) {
      // The new atom is just the type name, e.g. CalRGB gives /CalRGB with no parameter
      // dictionary.
      this.Atom = Atom.FromString(GetColorSpaceString(type));
    }

    /// <summary>
    /// The <see cref="ColorSpaceType"/> as a string.
    /// </summary>
    /// <param name="type">The <see cref="ColorSpaceType"/>.</param>
    /// <returns>A string indicating the colorspace.</returns>
    internal static string GetColorSpaceString(ColorSpaceType type) {
      switch (type) {
        case ColorSpaceType.DeviceGray:
          return "/DeviceGray";
        case ColorSpaceType.DeviceRGB:
          return "/DeviceRGB";
        case ColorSpaceType.DeviceCMYK:
          return "/DeviceCMYK";
        case ColorSpaceType.CalGray:
          return "/CalGray";
        case ColorSpaceType.CalRGB:
          return "/CalRGB";
        case ColorSpaceType.ICCBased:
          return "/ICCBased";
        case ColorSpaceType.Lab:
          return "/Lab";
        case ColorSpaceType.Indexed:
          return "/Indexed";
        case ColorSpaceType.Pattern:
          return "/Pattern";
        case ColorSpaceType.Separation:
          return "/Separation";
        case ColorSpaceType.DeviceN:
          return "/DeviceN";
        default:
          // Any unlisted value, such as None, maps to /DeviceRGB.
          return "/DeviceRGB";
      }
    }

    /// <summary>
    /// Determines the <see cref="ColorSpaceType"/> based on a color space <see cref="Atom"/>.
    /// </summary>
    /// <param name="io">An <see cref="IndirectObject"/> object.</param>
    /// <param name="type">An <see cref="Atom"/> that describes the colorspace.</param>
    /// <returns>The corresponding <see cref="ColorSpaceType"/>.</returns>
    internal static ColorSpaceType GetColorSpaceType(
        IndirectObject io, Atom type) {
      // Arrays are typed by their resolved first entry and bare names by the name itself; an empty
      // array and any unmatched value return None.
      type = io.Resolve(type);
      if (type is ArrayAtom) {
        ArrayAtom arr = (ArrayAtom)type;
        type = arr.Count > 0 ? io.Resolve(arr[0]) : null;
        string name = Atom.GetName(type);
        if (!string.IsNullOrEmpty(name)) {
          switch (name) {
            case "CalGray":
              return ColorSpaceType.CalGray;
            case "CalRGB":
              return ColorSpaceType.CalRGB;
            case "ICCBased":
              return ColorSpaceType.ICCBased;
            case "Lab":
              return ColorSpaceType.Lab;
            case "Indexed":
              return ColorSpaceType.Indexed;
            case "Pattern":
              return ColorSpaceType.Pattern;
            case "Separation":
              return ColorSpaceType.Separation;
            case "DeviceN":
              return ColorSpaceType.DeviceN;
          }
        }
      } else if (type is NameAtom) {
        string name = Atom.GetName(type);
        if (!string.IsNullOrEmpty(name)) {
          switch (name) {
            case "DeviceGray":
              return ColorSpaceType.DeviceGray;
            case "DeviceRGB":
              return ColorSpaceType.DeviceRGB;
            case "DeviceCMYK":
              return ColorSpaceType.DeviceCMYK;
          }
        }
      }
      return ColorSpaceType.None;
    }

    internal static ColorSpace[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
      // Turns object IDs into ColorSpace objects from the given soup.
      return MakeArray<ColorSpace>(inIDs, inObjects);
    }
  }
}
