using System;
using System.IO;
using System.Linq;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
#pragma warning disable

namespace WebAlvetor.ABCpdf12.Objects
{
	/// <summary>
	/// Class describing a layer of visible content.
	/// </summary>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("A layer of visible content.")]
	public class Layer : StreamObject, System.IEquatable<Layer>
	{
		internal Layer(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{
		}

		/// <summary>
		/// Returns whether these two <c>Layers</c> are the same.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Test whether the two Pages are the same.")]
		public bool Equals(Layer other)
		{
			return base.Equals(other);
		}

		/// <summary>
		/// The <c>Page</c> on which the <c>Layer</c> is located.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The Page on which the Layer is located")]
		public Page Page
		{
			get
			{
				// KeepAlive holds this wrapper until the native read returns; an ID of zero means
				// no page.
				int ID = XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0));
				// Without a soup there is nothing to resolve the ID against, so the page is
				// reported as null.
				if (ID != 0 && mObjects != null) return mObjects[ID] as Page;
				return null;
			}
		}

		/// <summary>
		/// The transform to be applied to map the visible content from the <c>BaseRect</c> through to the transformed <c>Rect</c>.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The transform which has been applied to the visible content.")]
		public XTransform Transform
		{
			// The transform is read from the object as a string and parsed on each access, so
			// changes to the returned value are not stored back.
			get { return new XTransform(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Transform, 0))); }
		}

		/// <summary>
		/// The bounds of the visible content after the <c>Transform</c> has been applied.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The transformed rect defining the bounds of the visible content on the page.")]
		public XRect Rect
		{
			// Transforming all four corners and taking their bounds keeps the result correct under
			// rotation or skew; a 10 by 20 rect rotated 90 degrees gives a 20 by 10 rect.
			get { return XRect.FromPoints(this.Transform.TransformPoints(this.BaseRect.GetCorners())); }
		}

		/// <summary>
		/// The untransformed bounds of the visible content.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The untransformed rect defining the bounds of the visible content on the page.")]
		public XRect BaseRect
		{
			get { return new XRect(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Rect, 0))); }
			set
			{
				// A null rect is rejected up front rather than passed on to SetRect.
				if (value == null) throw new NullReferenceException();
				SetRect(value.Left, value.Bottom, value.Width, value.Height);
			}
		}

		internal void SetRect(double x, double y, double w, double h)
		{
			ObjectUtils.SetRect(mIndirectObject, x, y, w, h);
			// Keeps this wrapper, and so the native object it owns, alive until the native write
			// has finished.
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Turns each ID in the array into its Layer through the shared generic helper.
		/// </summary>
		internal static Layer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return MakeArray<Layer>(inIDs, inObjects);
		}
	}

	/// <summary>
	/// Class describing a metadata object.
	/// </summary>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("An XMP Metadata stream.")]
	public class Metadata : StreamObject, System.IEquatable<Metadata>
	{
		internal Metadata(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{
		}

		/// <summary>
		/// Metadata constructor.
		/// </summary>
		/// <param name="soup">Object to be connected to the soup.</param>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Metadata constructor.")]
		public Metadata(ObjectSoup soup) : base(Defs.Subtype_XML)
		{
			// A null soup leaves the metadata detached; it can be added to a soup later.
			if (soup != null) soup.Add(this);
		}

		/// <summary>
		/// Metadata constructor.
		/// </summary>
		/// <param name="soup">Object to be connected to the soup.</param>
		/// <param name="path">File path to the Metadata object.</param>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Metadata constructor.")]
		public Metadata(ObjectSoup soup, string path) : base(Defs.Subtype_XML)
		{
			// The data is loaded before the object joins the soup, so it is added already filled.
			SetFile(path);
			if (soup != null) soup.Add(this);
		}

		/// <summary>
		/// Construct from raw byte data.
		/// </summary>
		/// <param name="soup">Object to be connected to the soup.</param>
		/// <param name="data">Raw data.</param>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Metadata constructor.")]
		public Metadata(ObjectSoup soup, byte[] data) : base(Defs.Subtype_XML)
		{
			// As with the file constructor, content is set before the object is added to the soup.
			SetData(data);
			if (soup != null) soup.Add(this);
		}

		/// <summary>
		/// Returns whether these two <c>Metadata</c> are the same.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Test whether the two Metadata objects are the same.")]
		public bool Equals(Metadata other)
		{
			return base.Equals(other);
		}

		/// <summary>
		/// Access to the underlying <c>Metadata</c>.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The Title entry within the Metadata. This corresponds to the dc:title entry.")]
		public string InfoTitle
		{
			// Each Info property reads and writes one labelled entry in the XMP stream through
			// GetInfo and SetInfo.
			get { return GetInfo(Defs.INFOLABEL_TITLE); }
			set { SetInfo(Defs.INFOLABEL_TITLE, value); }
		}

		/// <summary>
		/// Access to the underlying <c>Metadata</c>.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The Author entry within the Metadata. This corresponds to the dc:creator entry. ")]
		public string InfoAuthor
		{
			get { return GetInfo(Defs.INFOLABEL_AUTHOR); }
			set { SetInfo(Defs.INFOLABEL_AUTHOR, value); }
		}

		/// <summary>
		/// Access to the underlying <c>Metadata</c>.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The Subject entry within the Metadata. This corresponds to the dc:description entry.")]
		public string InfoSubject
		{
			get { return GetInfo(Defs.INFOLABEL_SUBJECT); }
			set { SetInfo(Defs.INFOLABEL_SUBJECT, value); }
		}

		/// <summary>
		/// Access to the underlying <c>Metadata</c>.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The Keywords entry within the Metadata. This corresponds to the pdf:Keywords entry.")]
		public string InfoKeywords
		{
			get { return GetInfo(Defs.INFOLABEL_KEYWORDS); }
			set { SetInfo(Defs.INFOLABEL_KEYWORDS, value); }
		}

		/// <summary>
		/// Access to the underlying <c>Metadata</c>.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The Creator entry within the Metadata. This corresponds to the xmp:CreatorTool entry.")]
		public string InfoCreator
		{
			get { return GetInfo(Defs.INFOLABEL_CREATOR); }
			set { SetInfo(Defs.INFOLABEL_CREATOR, value); }
		}

		/// <summary>
		/// Access to the underlying <c>Metadata</c>.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The Producer entry within the Metadata. This corresponds to the pdf:Producer entry.")]
		public string InfoProducer
		{
			get { return GetInfo(Defs.INFOLABEL_PRODUCER); }
			set { SetInfo(Defs.INFOLABEL_PRODUCER, value); }
		}

		/// <summary>
		/// Access to the underlying <c>Metadata</c>.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The CreationDate entry within the Metadata. This corresponds to the xmp:CreateDate entry.")]
		public string InfoCreationDate
		{
			get { return GetInfo(Defs.INFOLABEL_CREATIONDATE); }
			set { SetInfo(Defs.INFOLABEL_CREATIONDATE, value); }
		}

		/// <summary>
		/// Access to the underlying <c>Metadata</c>.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The ModDate entry within the Metadata. This corresponds to the xmp:ModifyDate entry.")]
		public string InfoModDate
		{
			get { return GetInfo(Defs.INFOLABEL_MODDATE); }
			set { SetInfo(Defs.INFOLABEL_MODDATE, value); }
		}
	}
}
