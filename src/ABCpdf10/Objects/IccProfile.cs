/*
 * Wraps an ICCBased color profile stream. It checks raw data for a minimal ICC header before
 * storing it, and it fills in the Alternate color space from the native profile reader when that
 * entry is absent.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf10.Atoms;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf10.Objects
{
	[Category("Component"), Description("An ICC Color Profile.")]
	public class IccProfile : StreamObject, IEquatable<IccProfile>
	{
		internal IccProfile(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}
		/// <summary>
		/// IccProfile constructor.
		/// </summary>
		[Category("Settings"), Description("IccProfile constructor.")]
		public IccProfile(ObjectSoup soup, string path) : base(path, XSharedStrings.cnKey_ICCBased)
		{
			if (soup != null) soup.Add(this);
		}
		/// <summary>
		/// IccProfile constructor.
		/// </summary>
		[Category("Settings"), Description("IccProfile constructor.")]
		public IccProfile(ObjectSoup soup, byte[] data) : base(data, XSharedStrings.cnKey_ICCBased)
		{
			if (soup != null) soup.Add(this);
		}
		[Category("Settings"), Description("Test whether the two IccProfiles are the same.")]
		public bool Equals(IccProfile other)
		{
			return base.Equals(other);
		}
		[Category("Settings"), Description("Set the raw binary content of the stream.")]
		public override void SetData(byte[] value)
		{
			// Raw data cannot be set while the stream is compressed.
			if (Compressed)
			{
				throw PDFException.Create(XSharedStrings.cerrSetting_Data);
			}
			// 128 bytes is the size of the ICC profile header, so shorter data cannot hold a
			// signature.
			if (value.Length < 128)
			{
				throw PDFException.Create(XSharedStrings.cerrTooShortForICCProf);
			}
			// Bytes 36 to 39 of an ICC header hold the "acsp" file signature.
			if (value[36] != 'a' || value[37] != 'c' || value[38] != 's' || value[39] != 'p')
			{
				throw PDFException.Create(XSharedStrings.cerrSignatureNotPresen);
			}
			base.SetData(value);
			GC.KeepAlive(this);
		}
		[Category("Settings"), Description("Updates this object to reflect the values contained within the embedded ICC color profile data.")]
		public bool UpdateProfile()
		{
			return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.SetProfile, 0));
		}
		[Category("Settings"), Description("The alternate color space for this ICC color profile. This represents the base non-ICC color space.")]
		public ColorSpaceType AlternateColorSpaceType
		{
			get
			{
				Atom atom = Atom.GetItem(Atom, XSharedStrings.cnKey_Alternate);
				if (atom == null)
				{
					// A missing Alternate entry triggers a native profile update, and the entry is
					// then read again. It may still be null when passed on.
					UpdateProfile();
					atom = Atom.GetItem(Atom, XSharedStrings.cnKey_Alternate);
				}
				return ColorSpace.GetColorSpaceType(this, atom);
			}
		}
		internal static IccProfile[] MakeArray(int[] inIDs, ObjectSoup inObjects) 
		{
			// Builds one IccProfile wrapper for each ID through the shared generic helper.
			return MakeArray<IccProfile>(inIDs, inObjects);
		}
	}
}
