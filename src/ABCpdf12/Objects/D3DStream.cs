/*
 * Wraps a PDF stream object that holds 3D model data in U3D or PRC form. The public constructors
 * load any given data or file first and then register the stream with the soup, if one is passed.
 * The Subtype entry is set by checking the first bytes of the data. TryInferDataType does that
 * check, InferDataType feeds it the start of the decompressed stream, and SetData3D uses it to
 * reject unknown data before replacing the contents. SetFile3D passes a file path to the native
 * object and turns its last error into an exception.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Media.Media3D;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using System.Diagnostics.CodeAnalysis;

namespace WebAlvetor.ABCpdf12.Objects {
	[
		Category("Component"),
		Description("A 3D stream.")
	]
	public class D3DStream : StreamObject, System.IEquatable<D3DStream>
	{
		internal D3DStream(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}
	
		[
		Category("Settings"),
		Description("D3DStream constructor.")
		]
		public D3DStream(ObjectSoup soup)
			: base(cType.D3DStream) {
			if (soup != null) {
				soup.Add(this);
			}
		}

		[
		Category("Settings"),
		Description("D3DStream constructor.")
		]
		public D3DStream(ObjectSoup soup, string path) : base(cType.D3DStream) {
			SetFile(path);

			if (soup != null) {
				soup.Add(this);
			}
		}

		[
		Category("Settings"),
		Description("D3DStream constructor.")
		]
		public D3DStream(ObjectSoup soup, byte[] data) : base(cType.D3DStream) {
			SetData(data);

			if (soup != null) {
				soup.Add(this);
			}
		}

		[
		Category("Settings"),
		Description("Test whether the two D3DStream objects are the same.")
		]
		public bool Equals(D3DStream other) {
			return base.Equals(other);
		}

		[
		Category("Settings"),
		Description("The 3D data in U3D or PRC format.")
		]
		internal virtual void SetData3D(byte[] value) {
			// Validation comes before ClearData, so rejected bytes leave the existing content and
			// Subtype untouched.
			if (!TryInferDataType(value)) {
				throw PDFException.Create(cApplication.ContactSupport);
			}
			ClearData();
			SetData(value);
		}

		[
		Category("Settings"),
		Description("Set the 3D content of the stream from data embedded in a file.")
		]
		public void SetFile3D(string path) {
			// Opening the file first makes a missing or unreadable path fail with the usual .NET
			// I/O exception; the handle is closed once the native call has taken the path.
			using (File.OpenRead(path)) {
				mIndirectObject.set_PropString(ObjectMethod.D3DPath, 0, path);
			}
			// The native setter reports failures through LastError rather than by throwing, so a
			// null or empty text means success.
			string errText = mIndirectObject.get_PropString(ObjectMethod.LastError, 0);
			if ((errText != null) && (errText.Length > 0)) throw PDFException.Create(errText);
			GC.KeepAlive(this);
		}

		internal void InferDataType() {
			byte[] head = new byte[16];
			// Only the first 16 bytes are needed; fewer than 5 means the stream is too short to
			// identify.
			if (CopyDecompressedData(head, 0, head.Length) < 5) {
				throw PDFException.Create(cWarning.D3DStreamFormatUnknown);
			}
			if (!TryInferDataType(head)) {
				throw PDFException.Create(cApplication.ContactSupport);
			}
		}

		internal bool TryInferDataType(byte[] head) {
			// Example: bytes starting 'P','R','C' set Subtype to PRC and return true; a 4-byte
			// array returns false without setting anything.
			if (head.Length < 5) return false;
			if (head[0] == 'U' && head[1] == '3' && head[2] == 'D') {
				Atom.SetItem(Atom, cKey.Subtype, new NameAtom("U3D"));
				return true;
			} else if (head[0] == 'P' && head[1] == 'R' && head[2] == 'C') {
				Atom.SetItem(Atom, cKey.Subtype, new NameAtom("PRC"));
				return true;
			}
			return false;
		}
	}
}
