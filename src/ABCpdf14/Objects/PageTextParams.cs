namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// What page text extraction includes. Flags gives the same choices as bits for the engine:
	/// 1 annotations, 2 paths, 4 text, 8 images, 16 colors, 32 minimum line width, 64 auto-rotate,
	/// 128 no inline image operators, 256 no paths other than clipping paths.
	/// </summary>
	internal sealed class PageTextParams
	{
		public PageTextParams(bool includeAnnotations, bool includePaths, bool includeText, bool includeImages, bool includeColors)
			: this(includeAnnotations, includePaths, includeText, includeImages, includeColors, false, false)
		{
		}

		public PageTextParams(bool includeAnnotations, bool includePaths, bool includeText, bool includeImages, bool includeColors, bool useMinimumLineWidth, bool autoRotate)
		{
			IncludeAnnotations = includeAnnotations;
			IncludePaths = includePaths;
			IncludeText = includeText;
			IncludeImages = includeImages;
			IncludeColors = includeColors;
			UseMinimumLineWidth = useMinimumLineWidth;
			AutoRotate = autoRotate;
		}

		public bool IncludeAnnotations { get; set; }
		public bool IncludePaths { get; }
		public bool IncludeText { get; }
		public bool IncludeImages { get; set; }
		public bool IncludeColors { get; set; }
		public bool UseMinimumLineWidth { get; }
		public bool AutoRotate { get; }
		/// <summary>Whether inline image operators are left out of the extracted content.</summary>
		public bool ExcludeInlineImageOperators { get; set; }
		/// <summary>Whether path operators other than clipping paths are left out of the extracted content.</summary>
		public bool ExcludeNonClippingPathOperators { get; set; }

		/// <summary>The choices as bits.</summary>
		public int Flags
		{
			get
			{
				return (IncludeAnnotations ? 1 : 0) | (IncludePaths ? 2 : 0) | (IncludeText ? 4 : 0) | (IncludeImages ? 8 : 0)
					| (IncludeColors ? 16 : 0) | (UseMinimumLineWidth ? 32 : 0) | (AutoRotate ? 64 : 0)
					| (ExcludeInlineImageOperators ? 128 : 0) | (ExcludeNonClippingPathOperators ? 256 : 0);
			}
		}
	}
}
