using System;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// The PDF specification version in which an entry first appears, as returned by
	/// <see cref="Element.GetEntryVersion(string)"/>.
	/// </summary>
	/// <remarks>
	/// <para>An entry that every version allows (PDF 1.0) needs no version at all, so PDF10 and the
	/// names for "no particular version" (None, Unknown, Unspecified, ...) are all zero. The base
	/// <see cref="Element.GetEntryVersion(string)"/> returns zero, and a derived element that gets
	/// zero back from its base goes on to answer from its own table.</para>
	/// <para>Each later version is a bit of its own, so versions can be compared in order and
	/// combined with the status flags (obsolescent, deprecated, undocumented) using <c>|</c>.</para>
	/// </remarks>
	[Flags]
	public enum PDFVersion
	{
		/// <summary>PDF 1.0: the entry is allowed by every version.</summary>
		PDF10 = 0,
		/// <summary>No particular version.</summary>
		None = 0,
		/// <summary>No particular version.</summary>
		PDFNone = 0,
		/// <summary>No particular version.</summary>
		Unknown = 0,
		/// <summary>No particular version.</summary>
		PDFUnknownVersion = 0,
		/// <summary>No particular version.</summary>
		Undefined = 0,
		/// <summary>No particular version.</summary>
		Unspecified = 0,
		/// <summary>No particular version.</summary>
		Unversioned = 0,
		/// <summary>No particular version.</summary>
		UnInitVersion = 0,
		/// <summary>No particular version.</summary>
		Invalid = 0,
		/// <summary>No particular version.</summary>
		Default = 0,
		/// <summary>The earliest version, that is PDF 1.0.</summary>
		Earliest = 0,
		/// <summary>The baseline version, that is PDF 1.0.</summary>
		Baseline = 0,
		/// <summary>Any version.</summary>
		Any = 0,
		/// <summary>Any version.</summary>
		AnyPDF = 0,
		/// <summary>Any version.</summary>
		PDFAny = 0,
		/// <summary>All versions.</summary>
		PDFAll = 0,
		/// <summary>No particular version.</summary>
		PDF00 = 0,
		/// <summary>The dated 2008 edition of PDF 1.7, which covers every earlier version.</summary>
		Dated2008 = 0,
		/// <summary>PDF 1.1.</summary>
		PDF11 = 0x1,
		/// <summary>PDF 1.2.</summary>
		PDF12 = 0x2,
		/// <summary>PDF 1.3.</summary>
		PDF13 = 0x4,
		/// <summary>PDF 1.4.</summary>
		PDF14 = 0x8,
		/// <summary>PDF 1.5.</summary>
		PDF15 = 0x10,
		/// <summary>PDF 1.6.</summary>
		PDF16 = 0x20,
		/// <summary>PDF 1.7.</summary>
		PDF17 = 0x40,
		/// <summary>PDF 1.7, extension level 3.</summary>
		PDF17Extension3 = 0x80,
		/// <summary>PDF 2.0.</summary>
		PDF20 = 0x100,
		/// <summary>Flag: obsolescent from PDF 1.7.</summary>
		PDF17Obsolescent = 0x1000,
		/// <summary>Flag: deprecated by the PDF 1.7 errata.</summary>
		PDF17ErrataDeprecated = 0x2000,
		/// <summary>Flag: deprecated in PDF 2.0.</summary>
		PDF20Deprecated = 0x4000,
		/// <summary>Flag: used by viewers but not documented in the specification.</summary>
		AdobeUndocumented = 0x8000,
	}
}
