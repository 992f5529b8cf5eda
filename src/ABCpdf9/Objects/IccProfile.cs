/*
 * Represents an ICC colour profile stream, built from a file path or a byte array and optionally
 * added to an ObjectSoup. Replacement data must pass a header check before it reaches the base
 * stream. UpdateProfile asks the native object to apply the profile.
 */
using System;

using WebAlvetor.ABCpdf9.Atoms;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf9.Objects.Internal;

namespace WebAlvetor.ABCpdf9.Objects {
	// PUBLIC

	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("An ICC Color Profile.")]
	public class IccProfile : StreamObject {

		internal IccProfile(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("IccProfile constructor.")]
		public IccProfile(ObjectSoup soup, string path) : base(path, "/ICCBased") {
			// A null soup leaves the profile unattached to any document.
			if (soup != null) soup.Add(this);
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("IccProfile constructor.")]
		public IccProfile(ObjectSoup soup, byte[] data) : base(data, "/ICCBased") {
			if (soup != null) soup.Add(this);
		}
		//--

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Set the raw binary content of the stream.")]
		public override void SetData(byte[] value) {
			// Raw data can only be replaced while the stream is not compressed.
			if (Compressed) throw PDFException.Create("cannot set data on a compressed stream.");
			// ICC profiles begin with a 128-byte header, so shorter data is rejected before the
			// signature bytes are indexed.
			if (value.Length < 128) throw PDFException.Create("cannot set data with insufficient bytes.");
			// Bytes 36 to 39 of an ICC header hold the "acsp" file signature.
			if (value[36] != 'a' || value[37] != 'c' || value[38] != 's' || value[39] != 'p') throw PDFException.Create("cannot set data on a stream without an ICC signature.");
			base.SetData(value);
			GC.KeepAlive(this);
		}

		internal bool UpdateProfile() {
			// Returns the native SetProfile flag as reported by the native object.
			return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.SetProfile, 0));
		}

		internal static IccProfile[] MakeArray(int[] inIDs, ObjectSoup inObjects) { return MakeArray<IccProfile>(inIDs, inObjects); }

	} // IccProfile
} // WebAlvetor.ABCpdf9.Objects
