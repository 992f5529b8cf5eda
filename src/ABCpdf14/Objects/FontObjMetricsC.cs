using System;

namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// Constants for loading font metrics.
	/// </summary>
	internal static class FontObjMetricsC
	{
		/// <summary>What a metrics load fills in besides the encodings and widths by character.</summary>
		[Flags]
		internal enum LoadFlags
		{
			None = 0,
			/// <summary>The default width (the width of codes without one).</summary>
			LoadDefaultWidth = 1,
			/// <summary>The widths by character code.</summary>
			LoadNativeWidths = 2,
		}
	}
}
