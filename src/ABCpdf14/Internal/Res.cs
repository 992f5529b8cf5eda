namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Messages of the exceptions thrown by the library's own collections.
	/// </summary>
	internal static class Res
	{
		public const string ReadOnlyEnforced = "The collection is read-only.";
		public const string CopyToNotEnoughSpace = "The destination array is not long enough to hold the items from the given index.";
		public const string RankMultiDimNotSupported = "Multi-dimensional arrays are not supported.";
		public const string NonZeroLowerBound = "The array must have a lower bound of zero.";
		public const string InvalidArrayType = "The array is of a type the items cannot be stored in.";
	}
}
