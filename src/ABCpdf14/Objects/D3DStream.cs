using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using System;
using System.ComponentModel;
using System.IO;
namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// A 3D stream.
	/// </summary>
	[Category("Component"), Description("A 3D stream.")]
	public class D3DStream : StreamObject, IEquatable<D3DStream>
	{
		/// <summary>
		/// D3DStream internal constructor.
		/// </summary>
		internal D3DStream(
			Internal.NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{
		}
		/// <summary>
		/// D3DStream constructor.
		/// </summary>
		/// <param name="soup">A soup to hold the object.</param>
		[Category("Settings"), Description("D3DStream constructor.")]
		public D3DStream(ObjectSoup soup) :
			base(am.bkh(-420789320))
		{
			// A null soup is allowed; the stream is then left unattached.
			if (soup != null)
			{
				soup.Add(this);
			}
		}
		/// <summary>
		/// D3DStream constructor.
		/// </summary>
		/// <param name="soup">A soup to hold the object.</param>
		/// <param name="path">A path for the file content.</param>
		[Category("Settings"), Description("D3DStream constructor.")]
		public D3DStream(ObjectSoup soup, string path) :
			base(am.bkh(-420789320))
		{
			// The content is set before the stream is added, so it is already filled when the soup
			// receives it.
			SetFile(path);
			if (soup != null)
			{
				soup.Add(this);
			}
		}
		/// <summary>
		/// D3DStream constructor.
		/// </summary>
		/// <param name="soup">A soup to hold the object.</param>
		/// <param name="data">Raw data for the content.</param>
		[Category("Settings"), Description("D3DStream constructor.")]
		public D3DStream(ObjectSoup soup, byte[] data) :
			base(am.bkh(-420789320))
		{
			SetData(data);
			if (soup != null)
			{
				soup.Add(this);
			}
		}
		/// <summary>
		/// Test whether the two D3DStream objects are the same.
		/// </summary>
		/// <param name="other">The object to compare with.</param>
		/// <returns>True if the items are equal.</returns>
		[Category("Settings"), Description(
			"Test whether the two D3DStream objects are the same.")]
		public bool Equals(D3DStream other)
		{
			return base.Equals(other);
		}
		/// <summary>
		/// The 3D data in U3D or PRC format.
		/// </summary>
		[Category("Settings"), Description("The 3D data in U3D or PRC format.")]
		internal virtual void SetData3D(byte[] value)
		{
			// The format is checked first, so an unknown header throws before the existing data is
			// cleared.
			if (!TryInferDataType(value))
			{
				throw PDFException.Create(am.bkh(-420789341));
			}
			ClearData();
			SetData(value);
		}
		/// <summary>
		/// Set the content of the stream from a path.
		/// </summary>
		/// <param name="path">A file path.</param>
		[Category("Settings"), Description(
			"Set the 3D content of the stream from data embedded in a file.")]
		public void SetFile3D(string path)
		{
			// Opens the file only to make it throw if the path cannot be read. The handle stays
			// open while the native side takes the path.
			using (File.OpenRead(path))
			{
				mIndirectObject.set_PropString(
					ObjectMethod.D3DPath, 0, path);
			}
			// Errors on the native side come back as text, not as exceptions, so an empty message
			// means success.
			string e = mIndirectObject.get_PropString(
				ObjectMethod.LastError, 0);
			if ((e != null) && (e.Length > 0))
			{
				throw PDFException.Create(e);
			}
			// Keeps this object reachable until the native property calls have returned.
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Set the 3D subtype from the start of the decompressed data.
		/// </summary>
		internal void InferDataType()
		{
			byte[] head = new byte[16];
			// Reads up to 16 bytes of decompressed data. Fewer than 5 counts as too short, which
			// is the same minimum TryInferDataType uses.
			if (CopyDecompressedData(head, 0, head.Length) < 5)
			{
				throw PDFException.Create(am.bkh(-420789376));
			}
			if (!TryInferDataType(head))
			{
				throw PDFException.Create(am.bkh(-420789341));
			}
		}
		/// <summary>
		/// Set the 3D subtype from the given header bytes if it is U3D or PRC.
		/// </summary>
		internal bool TryInferDataType(byte[] head)
		{
			// Needs at least 5 bytes even though only the first 3 are compared.
			if (head.Length < 5)
			{
				return false;
			}
			if ((head[0] == 'U') && (head[1] == '3') && (head[2] == 'D'))
			{
				// Writes the subtype as a side effect; a false result leaves the dictionary
				// unchanged.
				Atoms.Atom.SetItem(Atom, am.bkh(-420772616), new NameAtom(am.bkh(-420792308)));
				return true;
			}
			if ((head[0] == 'P') && (head[1] == 'R') && (head[2] == 'C'))
			{
				Atoms.Atom.SetItem(Atom, am.bkh(-420772616), new NameAtom(am.bkh(-420792198)));
				return true;
			}
			return false;
		}
	}
}
