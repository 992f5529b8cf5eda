using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// Settings for rendering pages to pixels.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("ABCpdf14.XRendering")]
	[Category("Component")]
	[Description("XRendering Class.")]
	public sealed partial class XRendering
	{
		/// <summary>
		/// How black is kept when colours are converted.
		/// </summary>
		public enum BlackPreservation
		{
			/// <summary>As the rendering intent implies.</summary>
			Intent = 0,
		}
	}
}
