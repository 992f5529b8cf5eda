using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The kinds of PDF object the engine tells apart. Each kind is one bit, so a set of kinds
	/// can be combined with '|'.
	/// </summary>
	[Flags]
	public enum ObjectType
	{
		/// <summary>No kind.</summary>
		None = 0,
		/// <summary>Any other indirect object.</summary>
		Object = 1 << 0,
		/// <summary>The document catalog.</summary>
		Catalog = 1 << 1,
		/// <summary>A node of the page tree.</summary>
		Pages = 1 << 2,
		/// <summary>A page.</summary>
		Page = 1 << 3,
		/// <summary>An annotation.</summary>
		Annotation = 1 << 4,
		/// <summary>A stream.</summary>
		Stream = 1 << 5,
		/// <summary>The outline root.</summary>
		Outline = 1 << 6,
		/// <summary>A font.</summary>
		Font = 1 << 7,
		/// <summary>A font descriptor.</summary>
		FontDesc = 1 << 8,
		/// <summary>An outline item.</summary>
		Bookmark = 1 << 9,
		/// <summary>An image layer.</summary>
		Image = 1 << 10,
		/// <summary>An image XObject.</summary>
		PixMap = 1 << 11,
		/// <summary>A text layer.</summary>
		Text = 1 << 12,
		/// <summary>A graphic layer.</summary>
		Graphic = 1 << 13,
		/// <summary>An EMF layer.</summary>
		EMF = 1 << 14,
		/// <summary>A rendered HTML layer.</summary>
		Gecko = 1 << 15,
		/// <summary>A content layer.</summary>
		Layer = 1 << 16,
		/// <summary>A grid.</summary>
		Grid = 1 << 17,
		/// <summary>An EPS stream.</summary>
		EPS = 1 << 18,
		/// <summary>A color space.</summary>
		ColorSpace = 1 << 19,
		/// <summary>An ICC profile stream.</summary>
		ICCProfile = 1 << 20,
		/// <summary>A cross-reference stream.</summary>
		XRef = 1 << 21,
		/// <summary>A graphics state parameter dictionary.</summary>
		GraphicsState = 1 << 22,
		/// <summary>An object stream.</summary>
		ObjStm = 1 << 23,
		/// <summary>A form XObject.</summary>
		FormXObject = 1 << 24,
		/// <summary>A tiling pattern.</summary>
		TilingPattern = 1 << 25,
		/// <summary>A shading stream.</summary>
		StreamShading = 1 << 26,
		/// <summary>A function stream.</summary>
		StreamFunction = 1 << 27,
		/// <summary>A file specification.</summary>
		FileSpecification = 1 << 28,
		/// <summary>An embedded file stream.</summary>
		EmbeddedFile = 1 << 29,
		/// <summary>A metadata stream.</summary>
		Metadata = 1 << 30,
		/// <summary>A 3D stream.</summary>
		D3DStream = unchecked((int)(1u << 31)),
		/// <summary>An object being processed during a read.</summary>
		Process = Object | Stream,
	}
}
