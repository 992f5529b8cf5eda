/*
 * Wraps a metadata stream and exposes eight named document-info values. Each property is a thin
 * pass-through to GetInfo and SetInfo, which use a key string from am.bkh. The public constructors
 * create a new stream, optionally load its content from a file path or a byte array, and add it to
 * a soup when one is given.
 */
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Objects
{
	[Category("Component")]
	[Description("An XMP Metadata stream.")]
	public class Metadata : StreamObject, System.IEquatable<Metadata>
	{
		[Category("Settings")]
		[Description("The Title entry within the Metadata. This corresponds to the dc:title entry.")]
		public string InfoTitle
		{
			get
			{
				return GetInfo(am.bkh(-420789000));
			}
			set
			{
				SetInfo(am.bkh(-420789000), value);
			}
		}

		[Category("Settings")]
		[Description("The Author entry within the Metadata. This corresponds to the dc:creator entry. ")]
		public string InfoAuthor
		{
			get
			{
				return GetInfo(am.bkh(-420789016));
			}
			set
			{
				SetInfo(am.bkh(-420789016), value);
			}
		}

		[Category("Settings")]
		[Description("The Subject entry within the Metadata. This corresponds to the dc:description entry.")]
		public string InfoSubject
		{
			get
			{
				return GetInfo(am.bkh(-420789031));
			}
			set
			{
				SetInfo(am.bkh(-420789031), value);
			}
		}

		[Category("Settings")]
		[Description("The Keywords entry within the Metadata. This corresponds to the pdf:Keywords entry.")]
		public string InfoKeywords
		{
			get
			{
				return GetInfo(am.bkh(-420789041));
			}
			set
			{
				SetInfo(am.bkh(-420789041), value);
			}
		}

		[Category("Settings")]
		[Description("The Creator entry within the Metadata. This corresponds to the xmp:CreatorTool entry.")]
		public string InfoCreator
		{
			get
			{
				return GetInfo(am.bkh(-420789198));
			}
			set
			{
				SetInfo(am.bkh(-420789198), value);
			}
		}

		[Category("Settings")]
		[Description("The Producer entry within the Metadata. This corresponds to the pdf:Producer entry.")]
		public string InfoProducer
		{
			get
			{
				return GetInfo(am.bkh(-420789216));
			}
			set
			{
				SetInfo(am.bkh(-420789216), value);
			}
		}

		[Category("Settings")]
		[Description("The CreationDate entry within the Metadata. This corresponds to the xmp:CreateDate entry.")]
		public string InfoCreationDate
		{
			get
			{
				return GetInfo(am.bkh(-420789225));
			}
			set
			{
				SetInfo(am.bkh(-420789225), value);
			}
		}

		[Category("Settings")]
		[Description("The ModDate entry within the Metadata. This corresponds to the xmp:ModifyDate entry.")]
		public string InfoModDate
		{
			get
			{
				return GetInfo(am.bkh(-420789122));
			}
			set
			{
				SetInfo(am.bkh(-420789122), value);
			}
		}

		/// <summary>
		/// Used when loading an existing native object, so no content is set and nothing is added
		/// to a soup.
		/// </summary>
		internal Metadata(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{
		}

		[Category("Settings")]
		[Description("Metadata constructor.")]
		public Metadata(ObjectSoup soup)
			: base(am.bkh(-420789089))
		{
			// A null soup leaves the new stream unattached rather than failing.
			if (soup != null)
			{
				soup.Add(this);
			}
		}

		[Category("Settings")]
		[Description("Metadata constructor.")]
		public Metadata(ObjectSoup soup, string path)
			: base(am.bkh(-420789089))
		{
			// The file content is loaded before the stream joins the soup, so it is added with its
			// data already in place.
			SetFile(path);
			if (soup != null)
			{
				soup.Add(this);
			}
		}

		[Category("Settings")]
		[Description("Metadata constructor.")]
		public Metadata(ObjectSoup soup, byte[] data)
			: base(am.bkh(-420789089))
		{
			// The same order applies to raw bytes: SetData runs before the stream is added to the
			// soup.
			SetData(data);
			if (soup != null)
			{
				soup.Add(this);
			}
		}

		[Category("Settings")]
		[Description("Test whether the two Metadata objects are the same.")]
		public bool Equals(Metadata other)
		{
			// Equality is the base implementation; this method adds no metadata-specific
			// comparison.
			return base.Equals(other);
		}
	}
}
