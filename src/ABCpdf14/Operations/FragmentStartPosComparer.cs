using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// Orders fragments by their position in the extracted text.
	/// </summary>
	internal sealed class FragmentStartPosComparer : IComparer<TextFragment>
	{
		public int Compare(TextFragment x, TextFragment y)
		{
			return x.StartPos.CompareTo(y.StartPos);
		}
	}
}
