/*
 * Represents an embedded file stream and its parameter entries, such as size, dates and checksum.
 * The path and byte-array constructors load the content, add the object to the soup if one is
 * given, and then flate-compress it. The path constructor also fills in the size and dates from
 * the file system. Each property reads or writes one dictionary entry through the base class's
 * nullable helpers. Checksum is stored under the Md5 key, and MacResFork is held as an indirect
 * reference.
 */
using System;
using System.ComponentModel;
using System.IO;
using Atom = WebAlvetor.ABCpdf12.Atoms.Atom;
using Dict = WebAlvetor.ABCpdf12.Atoms.DictAtom;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14;

namespace WebAlvetor.ABCpdf12.Objects {
	[
		Category("Component"),
		Description("An EmbeddedFile represents a file stream embedded inside a PDF document. However it is primarily related to file data.")
	]
	public class EmbeddedFile : StreamObject, System.IEquatable<EmbeddedFile> {
		internal EmbeddedFile(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }

		/// <summary>
		/// Looks up the native object for id in the soup and wraps it.
		/// </summary>
		internal EmbeddedFile(int id, ObjectSoup soup) : base(soup.GetObjectPtr(id), soup) { }

		[
		Category("Settings"),
		Description("StreamObject constructor.")
		]
		public EmbeddedFile(ObjectSoup soup)
			: base(cType.EmbeddedFile) {
			if (soup != null) {
				soup.Add(this);
			}
		}

		[
		Category("Settings"),
		Description("EmbeddedFile constructor.")
		]
		public EmbeddedFile(ObjectSoup soup, string path)
			: base(path, cType.EmbeddedFile) {
			if (soup != null) {
				soup.Add(this);
			}
			// Size comes from the file on disk, so it records the uncompressed length even after
			// CompressFlate runs below.
			UpdateMetadata(path);
			CompressFlate();
		}

		[
		Category("Settings"),
		Description("EmbeddedFile constructor.")
		]
		public EmbeddedFile(ObjectSoup soup, byte[] data)
			: base(data, cType.EmbeddedFile) {
			if (soup != null) {
				soup.Add(this);
			}
			// Unlike the path constructor, this one sets no size or dates.
			CompressFlate();
		}

		[
		Category("Settings"),
		Description("Test whether the two EmbeddedFiles are the same.")
		]
		public bool Equals(EmbeddedFile other) {
			return base.Equals(other);
		}

		[
		Category("Settings"),
		Description("Update properties like the ModificationDate, CreationDate and Size to reflect the file values. The EmbeddedFile must be part of an ObjectSoup or an exception will be thrown.")
		]
		public void UpdateMetadata(string path) {
			if (path == null) {
				Size = null;
				CreationDate = null;
				ModificationDate = null;
				Checksum = null;
				MacType = null;
				MacCreator = null;
				MacResFork = null;
				return;
			}

			FileInfo fileInfo = new FileInfo(path);
			// Length is a long narrowed to int; for example, a 2048-byte file gives Size 2048.
			Size = (int)fileInfo.Length;
			// CreationTime and LastWriteTime are in local time.
			CreationDate = fileInfo.CreationTime;
			ModificationDate = fileInfo.LastWriteTime;
			Checksum = null;
			MacType = null;
			MacCreator = null;
			MacResFork = null;
		}

		[
		Category("Settings"),
		Description("The subtype of the embedded file.")
		]
		public string Subtype {
			get { return GetNullableName(cKey.Subtype); }
			set { SetNullableName(cKey.Subtype, value); }
		}
		[
		Category("Settings"),
		Description("The size of the embedded file.")
		]
		public int? Size {
			get { return GetNullableInt(cKey.Size); }
			set { SetNullableInt(cKey.Size, value); }
		}
		[
		Category("Settings"),
		Description("The creation date of the embedded file.")
		]
		public DateTime? CreationDate {
			get { return (DateTime?)GetNullableDateTime(cKey.CreationDate); }
			set { SetNullableDateTime(cKey.CreationDate, value); }
		}
		[
		Category("Settings"),
		Description("The modification date of the embedded file.")
		]
		public DateTime? ModificationDate {
			get { return (DateTime?)GetNullableDateTime(cKey.ModificationDate); }
			set { SetNullableDateTime(cKey.ModificationDate, value); }
		}
		[
		Category("Settings"),
		Description("The 16 byte checksum for the embedded file.")
		]
		public string Checksum {
			// Stored under the Md5 key, so the checksum is read and written as that entry's
			// string.
			get { return GetNullableString(cKey.Md5); }
			set { SetNullableString(cKey.Md5, value); }
		}
		[
		Category("Settings"),
		Description("The Macintosh file type - a four char code represented as an integer.")
		]
		public int? MacType {
			get { return GetNullableInt(cKey.MacType); }
			set { SetNullableInt(cKey.MacType, value); }
		}
		[
		Category("Settings"),
		Description("The Macintosh file creator - a four char code represented as an integer.")
		]
		public int? MacCreator {
			get { return GetNullableInt(cKey.MacCreator); }
			set { SetNullableInt(cKey.MacCreator, value); }
		}
		[
		Category("Settings"),
		Description("The Macintosh resource forks stream for this file.")
		]
		public StreamObject MacResFork {
			// The as cast yields null when the reference points at an object that is not a
			// StreamObject.
			get { return GetIndirectObject(cKey.MacResFork) as StreamObject; }
			set { SetIndirectObject(cKey.MacResFork, value); }
		}
	}
}
