namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Messages of errors raised while a document is processed; each is named for its job, step
	/// and error, and takes the arguments its name describes.
	/// </summary>
	internal static class PE
	{
		/// <summary>Reducing size: a soft mask cannot be compressed because it and its image refer to each other ({0}: the mask's ID).</summary>
		public const string XREF5Job_CompressImage_CompressImageCircularReference = "Unable to compress image {0}: its soft mask and the image it masks refer to each other.";
	}
}
