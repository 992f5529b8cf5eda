using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using System;
using System.ComponentModel;
using System.IO;
namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// An EmbeddedFile represents a file stream embedded inside a PDF
	/// document. However it is primarily related to file data.
	/// </summary>
	[Category("Component"), Description(
		 "An EmbeddedFile represents a file stream embedded inside a PDF document. However it is primarily related to file data.")]
	public class EmbeddedFile : StreamObject, IEquatable<EmbeddedFile>
	{
		/// <summary>
		/// EmbeddedFile constructor.
		/// </summary>
		internal EmbeddedFile(
			Internal.NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{
		}
		/// <summary>
		/// Wraps an object already in the soup by its id and does not add it again.
		/// </summary>
		internal EmbeddedFile(int id, ObjectSoup soup)
			: base(soup.GetObjectPtr(id), soup)
		{
		}
		/// <summary>
		/// StreamObject constructor.
		/// </summary>
		/// <param name="soup">A soup to hold the object.</param>
		[Category("Settings"), Description("StreamObject constructor.")]
		public EmbeddedFile(ObjectSoup soup) :
			base(am.bkh(-420759039))
		{
			// Without a soup the object is left unattached. UpdateMetadata needs a soup, so it is
			// not called here.
			if (soup != null)
			{
				soup.Add(this);
			}
		}
		/// <summary>
		/// EmbeddedFile constructor.
		/// </summary>
		/// <param name="soup">A soup to hold the object.</param>
		/// <param name="path">A path for the file content.</param>
		[Category("Settings"), Description("EmbeddedFile constructor.")]
		public EmbeddedFile(ObjectSoup soup, string path) :
			base(path, am.bkh(-420759039))
		{
			// Added to the soup before UpdateMetadata runs, because the metadata setters need the
			// soup.
			if (soup != null)
			{
				soup.Add(this);
			}
			UpdateMetadata(path);
			// The data is compressed only after the metadata is written, so Size holds the raw
			// file length.
			CompressFlate();
		}
		/// <summary>
		/// EmbeddedFile constructor.
		/// </summary>
		/// <param name="soup">A soup to hold the object.</param>
		/// <param name="data">Raw data for the content.</param>
		[Category("Settings"), Description("EmbeddedFile constructor.")]
		public EmbeddedFile(ObjectSoup soup, byte[] data) :
			base(data, am.bkh(-420759039))
		{
			if (soup != null)
			{
				soup.Add(this);
			}
			// Size and the dates are not set for raw data; the caller has to call UpdateMetadata
			// to fill them.
			CompressFlate();
		}
		/// <summary>
		/// Test whether the two EmbeddedFiles are the same.
		/// </summary>
		/// <param name="other">The object to compare with.</param>
		/// <returns>True if the items are equal.</returns>
		[Category("Settings"), Description(
			"Test whether the two EmbeddedFiles are the same.")]
		public bool Equals(EmbeddedFile other)
		{
			return base.Equals(other);
		}
		/// <summary>
		/// Update properties like the ModificationDate, CreationDate and Size to
		/// reflect the file values. The EmbeddedFile must be part of an ObjectSoup or
		/// an exception will be thrown.
		/// </summary>
		/// <param name="path">A file path.</param>
		[Category("Settings"), Description(
			"Update properties like the ModificationDate, CreationDate "
			+ "and Size to reflect the file values. The EmbeddedFile must "
			+ "be part of an ObjectSoup or an exception will be thrown.")]
		public void UpdateMetadata(string path)
		{
			// A null path clears all the metadata rather than leaving stale values in place.
			if (path == null)
			{
				Size = null;
				CreationDate = null;
				ModificationDate = null;
				Checksum = null;
				MacType = null;
				MacCreator = null;
				MacResFork = null;
				return;
			}
			System.IO.FileInfo info = new FileInfo(path);
			// A file of 2 GiB or more overflows the int cast, so its stored Size would be wrong.
			Size = (int)info.Length;
			CreationDate = info.CreationTime;
			ModificationDate = info.LastWriteTime;
			// Checksum and the Mac fields are cleared, so they never describe an older file.
			Checksum = null;
			MacType = null;
			MacCreator = null;
			MacResFork = null;
		}
		/// <summary>
		/// The subtype of the embedded file.
		/// </summary>
		[Category("Settings"), Description(
			"The subtype of the embedded file.")]
		public string Subtype
		{
			get
			{
				return GetNullableName(am.bkh(-420758924));
			}
			set
			{
				SetNullableName(am.bkh(-420758924), value);
			}
		}
		/// <summary>
		/// The size of the embedded file.
		/// </summary>
		[Category("Settings"), Description(
			"The size of the embedded file.")]
		public int? Size
		{
			get
			{
				return GetNullableInt(am.bkh(-420758937));
			}
			set
			{
				SetNullableInt(am.bkh(-420758937), value);
			}
		}
		/// <summary>
		/// The creation date of the embedded file.
		/// </summary>
		[Category("Settings"), Description(
			"The creation date of the embedded file.")]
		public System.DateTime? CreationDate
		{
			get
			{
				return GetNullableDateTime(am.bkh(-420758965));
			}
			set
			{
				SetNullableDateTime(am.bkh(-420758965), value);
			}
		}
		/// <summary>
		/// The modification date of the embedded file.
		/// </summary>
		[Category("Settings"), Description(
			"The modification date of the embedded file.")]
		public System.DateTime? ModificationDate
		{
			get
			{
				return GetNullableDateTime(am.bkh(-420758601));
			}
			set
			{
				SetNullableDateTime(am.bkh(-420758601), value);
			}
		}
		/// <summary>
		/// The 16 byte checksum for the embedded file.
		/// </summary>
		[Category("Settings"), Description(
			"The 16 byte checksum for the embedded file.")]
		public string Checksum
		{
			get
			{
				return GetNullableString(am.bkh(-420758626));
			}
			set
			{
				SetNullableString(am.bkh(-420758626), value);
			}
		}
		/// <summary>
		/// The Macintosh file type - a four char code represented as an integer.
		/// </summary>
		[Category("Settings"), Description(
			"The Macintosh file type - a four char code represented as an integer.")]
		public int? MacType
		{
			get
			{
				return GetNullableInt(am.bkh(-420758650));
			}
			set
			{
				SetNullableInt(am.bkh(-420758650), value);
			}
		}
		/// <summary>
		/// The Macintosh file creator - a four char code represented as an integer.
		/// </summary>
		[Category("Settings"), Description(
			"The Macintosh file creator - a four char code represented as an integer.")]
		public int? MacCreator
		{
			get
			{
				return GetNullableInt(am.bkh(-420758558));
			}
			set
			{
				SetNullableInt(am.bkh(-420758558), value);
			}
		}
		/// <summary>
		/// The Macintosh resource forks stream for this file.
		/// </summary>
		[Category("Settings"), Description(
			"The Macintosh resource forks stream for this file.")]
		public StreamObject MacResFork
		{
			get
			{
				// An entry that is not a stream gives null rather than throwing.
				IndirectObject indirectObject =
					GetIndirectObject(am.bkh(-420758578));
				if (indirectObject != null)
				{
					return indirectObject as StreamObject;
				}
				return null;
			}
			set
			{
				SetIndirectObject(am.bkh(-420758578), value);
			}
		}
	}
}
