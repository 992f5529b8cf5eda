using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
	/// <summary>
	/// The tags that a conversion of a PDF into a structured document gives for it, kept with the
	/// document's tagging until the document is saved.
	/// </summary>
	internal sealed class PdfTagData
	{
		/// <summary>
		/// Refers to one item of the converted document; a structure element made for the item
		/// carries it.
		/// </summary>
		internal struct RefItemT
		{
		}

		/// <summary>
		/// The numbers of the pages that have tags.
		/// </summary>
		internal List<int> PageNums;
	}
}
