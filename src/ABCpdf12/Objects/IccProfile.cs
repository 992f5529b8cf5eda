using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Objects {
	/// <summary>
	/// Represents a ICC color profile, used to define a <see cref="ColorSpaceType.Icc">color space</see>.
	/// </summary>
	[Category("Component")]
	[Description("An ICC Color Profile.")]
	public class IccProfile : StreamObject, IEquatable<IccProfile> {

		///////////////////////////////////////////////////////////////////////

		/// <summary>
		/// <para>Tests whether the two IccProfiles are the same.
		/// </para>
		/// </summary>
		///
		/// <param name="other">A IccProfile to compare to.</param>
		///
		/// <returns>True if objects represent equivalent values.</returns>
		[Category("Settings")]
		[Description("Test whether the two IccProfiles are the same.")]
		public bool Equals(IccProfile other) {

			// Equality is decided by the base indirect object, not by comparing profile bytes.
			return base.Equals(other);
		}

		///////////////////////////////////////////////////////////////////////

		/// <summary>
		/// <para>IccProfile constructor.
		/// </para>
		/// </summary>
		///
		/// <param name="soup">The ObjectSoup adding the object to. Objects must be added to an ObjectSoup does effect previous calls.</param>
		/// <param name="path">The file system path to the ICC color profile.</param>
		[Category("Settings")]
		[Description("IccProfile constructor.")]
		public IccProfile(ObjectSoup soup, string path) : base(path, am.bkh(-420761016)) {

			// update our object state

			if (soup != null)
				soup.Add(this);
		}

		///////////////////////////////////////////////////////////////////////

		/// <summary>
		/// <para>IccProfile constructor.
		/// </para>
		/// </summary>
		///
		/// <param name="soup">The ObjectSoup adding the object to. Objects must be added to an ObjectSoup does effect previous calls.</param>
		/// <param name="data">The binary content of the ICC color profile.</param>
		[Category("Settings")]
		[Description("IccProfile constructor.")]
		public IccProfile(ObjectSoup soup, byte[] data) : base(data, am.bkh(-420761016)) {

			// update our object state

			if (soup != null)
				soup.Add(this);
		}
		///////////////////////////////////////////////////////////////////////

		/// <summary>
		/// <para>Sets the raw binary content of the stream.
		/// </para>
		/// </summary>
		///
		/// <param name="value">The binary content of the stream.</param>
		[Category("Settings")]
		[Description("Set the raw binary content of the stream.")]
		public override void SetData(byte[] value) {

			// Validation reads raw header bytes, so it cannot run on compressed content; the check
			// comes first so nothing is stored on failure.
			if (Compressed)
				throw PDFException.Create(am.bkh(-420760647));

			// An ICC profile header is 128 bytes, so anything shorter cannot hold the signature
			// read at offsets 36 to 39.
			if (value.Length < 128)								// the header is 128 bytes long
				throw PDFException.Create(am.bkh(-420760682));

			// Bytes 36 to 39 of a valid profile hold the ASCII signature "acsp"; data without it
			// is rejected before reaching the stream.
			if (value[36] != 0x61 || value[37] != 0x63 || value[38] != 0x73 || value[39] != 0x70)	// check acsp
				throw PDFException.Create(am.bkh(-420760589));

			base.SetData(value);

			// Keeps this wrapper reachable until the native stream update above has finished.
			GC.KeepAlive(this);
		}
		///////////////////////////////////////////////////////////////////////

		/// <summary>
		/// <para>Updates this object to reflect the values contained within the embedded ICC color profile data.
		/// </para>
		/// </summary>
		///
		/// <returns>True if the profile data is valid and could be parsed.</returns>
		[Category("Settings")]
		[Description("Updates this object to reflect the values contained within the embedded ICC color profile data.")]
		public bool UpdateProfile() {
			// The native call parses the embedded data and writes the derived entries; KeepAlive
			// holds this object until the result is back.
			return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.SetProfile, 0));
		}
		///////////////////////////////////////////////////////////////////////

		/// <summary>
		/// <para>The alternate color space for this ICC color profile. This represents the base non-ICC color space.
		/// </para>
		/// </summary>
		///
		/// <value>The alternate color space.</value>
		[Category("Settings")]
		[Description("The alternate color space for this ICC color profile. This represents the base non-ICC color space.")]
		public ColorSpaceType AlternateColorSpaceType {
			get {
				Atom alt = Atom.GetItem(Atom, am.bkh(-420760610));

				// The alternate space entry exists only after the profile has been parsed, so a
				// missing entry triggers one parse and a second lookup. If parsing fails the
				// lookup may still return null, and that null is passed on as is.
				if (alt == null)						// ICC profile color space not updated so update now
					{
					// update state

					UpdateProfile();

					// recheck alt

					alt = Atom.GetItem(Atom, am.bkh(-420760610));
					}
				
				return ColorSpace.GetColorSpaceType(this, alt);
			}
		}

		///////////////////////////////////////////////////////////////////////

		internal IccProfile(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}
		/// <summary>
		/// Wraps each object ID from the soup as an IccProfile, in the order given.
		/// </summary>
		internal static IccProfile[] MakeArray(int[] inIDs, ObjectSoup inObjects) {

			return IndirectObject.MakeArray<IccProfile>(inIDs, inObjects);
		}
    }
}
