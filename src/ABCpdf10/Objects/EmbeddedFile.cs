using WebAlvetor.ABCpdf14.Internal;
using System;
using System.ComponentModel;
using System.IO;

namespace WebAlvetor.ABCpdf10.Objects {

	/// <summary>
	/// An EmbeddedFile represents a file stream embedded inside a PDF document. However it is primarily related to file data.
	/// </summary>
	[Category("Component")]
	[Description("An EmbeddedFile represents a file stream embedded inside a PDF document. However it is primarily related to file data.")]
	public class EmbeddedFile: StreamObject, IEquatable<EmbeddedFile> {
		#region Constructors

		internal EmbeddedFile(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
		}

		/// <summary>
		/// Wraps the object already stored under this id in the soup rather than creating a new
		/// one.
		/// </summary>
		internal EmbeddedFile(int id, ObjectSoup soup) : base(soup.GetObjectPtr(id), soup) {
		}

		/// <summary>
		/// StreamObject constructor.
		/// </summary>
		[Category("Settings")]
		[Description("StreamObject constructor.")]
		public EmbeddedFile(ObjectSoup soup) : base(NIndirectObject.NullObject) {
			// With a null soup the stream is not added to any ObjectSoup and stays detached.
			if (soup != null) soup.Add(this);
		}

		/// <summary>
		/// EmbeddedFile constructor.
		/// </summary>
		[Category("Settings")]
		[Description("EmbeddedFile constructor.")]
		public EmbeddedFile(ObjectSoup soup, string path) : base(path, NIndirectObject.NullObject) {
			// The stream joins the soup before UpdateMetadata runs, because that method's summary
			// requires membership in an ObjectSoup.
			if (soup != null) soup.Add(this);
			UpdateMetadata(path);
			// Compression runs after the metadata is set, so Size is the length of the file on
			// disk, not of the compressed stream.
			CompressFlate();
		}

		/// <summary>
		/// EmbeddedFile constructor.
		/// </summary>
		[Category("Settings")]
		[Description("EmbeddedFile constructor.")]
		public EmbeddedFile(ObjectSoup soup, byte[] data) : base(data, NIndirectObject.NullObject) {
			// No file metadata is available for raw bytes, so Size and the dates stay unset until
			// UpdateMetadata is called.
			if (soup != null) soup.Add(this);
			CompressFlate();
		}

		/// <summary>
		/// Test whether the two EmbeddedFiles are the same.
		/// </summary>
		[Category("Settings")]
		[Description("Test whether the two EmbeddedFiles are the same.")]
		public bool Equals(EmbeddedFile other) {
			return base.Equals(other);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Update properties like the ModificationDate, CreationDate and Size to reflect the file values. The EmbeddedFile must be part of an ObjectSoup or an exception will be thrown.
		/// </summary>
		[Category("Settings")]
		[Description("Update properties like the ModificationDate, CreationDate and Size to reflect the file values. The EmbeddedFile must be part of an ObjectSoup or an exception will be thrown.")]
		public void UpdateMetadata(string path) {
			// A null path clears every metadata entry, including any Checksum and Mac values set
			// earlier.
			if (path == null) {
				Size = null;
				CreationDate = null;
				ModificationDate = null;
				Checksum = null;
				MacType = null;
				MacCreator = null;
				MacResFork = null;
			} else {
				FileInfo fileInfo = new FileInfo(path);
				Size = (int)fileInfo.Length;
				// FileInfo reports these times in local time.
				CreationDate = fileInfo.CreationTime;
				ModificationDate = fileInfo.LastWriteTime;
				// FileInfo supplies no checksum or Mac data, so these entries are always cleared,
				// even when a real path is given.
				Checksum = null;
				MacType = null;
				MacCreator = null;
				MacResFork = null;
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// The subtype of the embedded file.
		/// </summary>
		[Category("Settings")]
		[Description("The subtype of the embedded file.")]
		public string Subtype {
		  get { return GetNullableName(ObjectDictionary.Subtype); }
		  set { SetNullableName(ObjectDictionary.Subtype, value); }
		}

		/// <summary>
		/// The size of the embedded file.
		/// </summary>
		[Category("Settings")]
		[Description("The size of the embedded file.")]
		public int? Size {
			get { return GetNullableInt(ObjectDictionary.Size); }
			set { SetNullableInt(ObjectDictionary.Size, value); }
		}

		/// <summary>
		/// The creation date of the embedded file.
		/// </summary>
		[Category("Settings")]
		[Description("The creation date of the embedded file.")]
		public DateTime? CreationDate {
			get { return GetNullableDateTime(ObjectDictionary.CreationDate); }
			set { SetNullableDateTime(ObjectDictionary.CreationDate, value); }
		}

		/// <summary>
		/// The modification date of the embedded file.
		/// </summary>
		[Category("Settings")]
		[Description("The modification date of the embedded file.")]
		public DateTime? ModificationDate {
			get { return GetNullableDateTime(ObjectDictionary.ModificationDate); }
			set { SetNullableDateTime(ObjectDictionary.ModificationDate, value); }
		}

		/// <summary>
		/// The 16 byte checksum for the embedded file.
		/// </summary>
		[Category("Settings")]
		[Description("The 16 byte checksum for the embedded file.")]
		public string Checksum {
			get { return GetNullableString(ObjectDictionary.Checksum); }
			set { SetNullableString(ObjectDictionary.Checksum, value); }
		}

		/// <summary>
		/// The Macintosh file type - a four char code represented as an integer.
		/// </summary>
		[Category("Settings")]
		[Description("The Macintosh file type - a four char code represented as an integer.")]
		public int? MacType {
			get { return GetNullableInt(ObjectDictionary.MacType); }
			set { SetNullableInt(ObjectDictionary.MacType, value); }
		}

		/// <summary>
		/// The Macintosh file creator - a four char code represented as an integer.
		/// </summary>
		[Category("Settings")]
		[Description("The Macintosh file creator - a four char code represented as an integer.")]
		public int? MacCreator {
			get { return GetNullableInt(ObjectDictionary.MacCreator); }
			set { SetNullableInt(ObjectDictionary.MacCreator, value); }
		}

		/// <summary>
		/// The Macintosh resource forks stream for this file.
		/// </summary>
		[Category("Settings")]
		[Description("The Macintosh resource forks stream for this file.")]
		public StreamObject MacResFork {
			// Yields null when the entry is absent or does not resolve to a StreamObject.
			get { return GetIndirectObject(ObjectDictionary.MacResFork) as StreamObject; }
			set { SetIndirectObject(ObjectDictionary.MacResFork, value); }
		}

		#endregion
	}
}
