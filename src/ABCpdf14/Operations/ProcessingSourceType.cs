namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// The kind of object an Operation is about to process. Values stay below 32, since a
	/// callback keeps one bit per kind.
	/// </summary>
	public enum ProcessingSourceType
	{
		/// <summary>An image.</summary>
		Image = 0,
		/// <summary>An image mask.</summary>
		ImageMask = 1,
		/// <summary>A font.</summary>
		Font = 2,
		/// <summary>A stream of another kind.</summary>
		Stream = 3,
	}
}
