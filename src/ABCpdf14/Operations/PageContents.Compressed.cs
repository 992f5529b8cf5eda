using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Operations
{
	public sealed partial class PageContents
	{
		private readonly HashSet<int> compressedObjectIDs = new HashSet<int>();

		/// <summary>
		/// The IDs of the objects that have been compressed already while the document was
		/// reduced in size; their streams are not compressed again.
		/// </summary>
		internal HashSet<int> CompressedObjectIDs { get { return compressedObjectIDs; } }
	}
}
