/*
 * Wraps an ICC color profile stream. The constructors load the data from a file path or from
 * bytes, and add the profile to the soup when one is given. SetData checks the ICC header before
 * storing bytes. AlternateColorSpaceType fills the alternate entry from the embedded profile when
 * that entry is absent.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects
{
    /// <summary>An ICC Color Profile.</summary>
    [Category("Component"),
    Description("An ICC Color Profile.")]
    public class IccProfile : StreamObject, IEquatable<IccProfile>
    {
        internal IccProfile(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }

        /// <summary>IccProfile constructor.</summary>
        [Category("Settings"),
        Description("IccProfile constructor.")]
        public IccProfile(ObjectSoup soup, string path) : base(path, I(-420761016))
        {
            if (soup != null) soup.Add(this);
        }

        /// <summary>IccProfile constructor.</summary>
        [Category("Settings"),
        Description("IccProfile constructor.")]
        public IccProfile(ObjectSoup soup, byte[] data) : base(data, I(-420761016))
        {
            if (soup != null) soup.Add(this);
        }

        /// <summary>Test whether the two IccProfiles are the same.</summary>
        [Category("Settings"),
        Description("Test whether the two IccProfiles are the same.")]
        public bool Equals(IccProfile other) => base.Equals(other);

        /// <summary>Set the raw binary content of the stream.</summary>
        [Category("Settings"),
        Description("Set the raw binary content of the stream.")]
        public override void SetData(byte[] value)
        {
            // Raw bytes can only be replaced on an uncompressed stream; this check runs first,
            // before the data is inspected.
            if (Compressed) throw PDFException.Create(I(-420760647));
            // 128 bytes is the fixed size of an ICC profile header, so anything shorter cannot
            // hold the signature tested next.
            if (value.Length < 128) throw PDFException.Create(I(-420760682));
            // Bytes 36 to 39 of an ICC header hold the profile file signature acsp; any other
            // value is rejected before the data is stored.
            if (value[36] != 'a' || value[37] != 'c' || value[38] != 's' || value[39] != 'p') throw PDFException.Create(I(-420760589));
            base.SetData(value);
            GC.KeepAlive(this);
        }

        /// <summary>Updates this object to reflect the values contained within the embedded ICC color profile data.</summary>
        [Category("Settings"),
        Description("Updates this object to reflect the values contained within the embedded ICC color profile data.")]
        public bool UpdateProfile() => XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.SetProfile, 0));

        /// <summary>The alternate color space for this ICC color profile. This represents the base non-ICC color space.</summary>
        [Category("Settings"),
        Description("The alternate color space for this ICC color profile. This represents the base non-ICC color space.")]
        public ColorSpaceType AlternateColorSpaceType
        {
            get
            {
                var alternateResolved = Atom.GetItem(Atom, I(-420760610));
                // When the alternate entry is absent, UpdateProfile is run to derive it from the
                // profile data and the entry is read again. It may still be null afterwards, and
                // that value is passed on unchanged.
                if (alternateResolved == null)
                {
                    UpdateProfile();
                    alternateResolved = Atom.GetItem(Atom, I(-420760610));
                }
                return ColorSpace.GetColorSpaceType(this, alternateResolved);
            }
        }

        internal string ColorSpaceSignature => XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.ColorSpace, 0));

        internal static IccProfile[] MakeArray(int[] inIDs, ObjectSoup inObjects) => MakeArray<IccProfile>(inIDs, inObjects);
    }
}
