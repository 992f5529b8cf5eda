namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>What kind of source an operation is about to process.</summary>
	public enum ProcessingSourceType
	{
		/// <summary>Another kind of object.</summary>
		Unknown,
		/// <summary>A font.</summary>
		Font,
		/// <summary>An image.</summary>
		Image,
		/// <summary>An image mask.</summary>
		ImageMask,
		/// <summary>A stream.</summary>
		Stream,
		/// <summary>An image of many frames (a Flash movie).</summary>
		MultiFrameImage,
		/// <summary>One frame of a many-frame image.</summary>
		ImageFrame,
	}
}
