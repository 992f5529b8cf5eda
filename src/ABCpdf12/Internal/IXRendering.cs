/*
 * Declares the COM-visible contract for settings that turn a PDF page area into a raster image. It
 * sets resolution overall or per axis, color space and bit depth, anti-aliasing, ICC profiles,
 * halftoning, overprint, annotation drawing and auto-rotation. It also sets how the result is
 * saved: quality, compression, alpha and append. GetData returns the rendering and Save writes it
 * to a file. Log reports on the most recent render, so it is meaningful only after one of these
 * two calls.
 */
using System;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf12.Internal
{
	[Guid("D76106C4-9776-4B60-B571-51D2390CB104")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	[Description("IXRendering interface.")]
	[Category("Component")]
	public interface IXRendering
	{
		[Category("Settings")] IComFactory ComFactory { [Description("The factory for creating objects in the same application domain.")] get; }
		/// <summary>
		/// The single-value form of resolution. DotsPerInchX and DotsPerInchY give each axis its
		/// own value; for example, 300 by 150 halves the vertical detail.
		/// </summary>
		[Category("Settings")] double DotsPerInch { [Description("The output resolution in dots per inch.")] get; [Description("The output resolution in dots per inch.")] set; }
		[Category("Settings")] double DotsPerInchX { [Description("The horizontal output resolution in dots per inch.")] get; [Description("The horizontal output resolution in dots per inch.")] set; }
		[Category("Settings")] double DotsPerInchY { [Description("The vertical output resolution in dots per inch.")] get; [Description("The vertical output resolution in dots per inch.")] set; }
		[Category("Settings")] string ColorSpace { [Description("A string representation of the output colorspace.")] get; [Description("A string representation of the output colorspace.")] set; }
		/// <summary>
		/// Works together with ColorSpace, since the number of channels comes from the color space.
		/// RGB at 8 bits per channel means 24 bits per pixel.
		/// </summary>
		[Category("Settings")] int BitsPerChannel { [Description("The output bits per color channel.")] get; [Description("The output bits per color channel.")] set; }
		[Category("Settings")] bool AntiAliasText { [Description("Whether to anti-alias text.")] get; [Description("Whether to anti-alias text.")] set; }
		[Category("Settings")] bool AntiAliasPolygons { [Description("Whether to anti-alias polygons.")] get; [Description("Whether to anti-alias polygons.")] set; }
		[Category("Settings")] bool AntiAliasImages { [Description("Whether to anti-alias images.")] get; [Description("Whether to anti-alias images.")] set; }
		[Category("Settings")] bool AntiAliasScene { [Description("Whether to apply entire scene anti-aliasing.")] get; [Description("Whether to apply entire scene anti-aliasing.")] set; }
		[Category("Settings")] bool SaveAlpha { [Description("Whether to save the alpha channel.")] get; [Description("Whether to save the alpha channel.")] set; }
		/// <summary>
		/// An int ranging from 0 to 100 that matters only when the chosen compression is lossy.
		/// </summary>
		[Category("Settings")] int SaveQuality { [Description("The output file quality factor for lossy compression (0 to 100).")] get; [Description("The output file quality factor for lossy compression (0 to 100).")] set; }
		[Category("Settings")] int SaveCompression { [Description("The type of compression to prefer when saving.")] get; [Description("The type of compression to prefer when saving.")] set; }
		/// <summary>
		/// Applies to Save, where it decides whether an existing image file grows or is replaced.
		/// </summary>
		[Category("Settings")] bool SaveAppend { [Description("Whether to append to (rather than overwrite) existing image files.")] get; [Description("Whether to append to (rather than overwrite) existing image files.")] set; }
		/// <summary>
		/// These four settings are file paths held as strings, so their validity is not checked by
		/// this contract.
		/// </summary>
		[Category("Settings")] string IccGray { [Description("The path to the default Gray ICC color profile.")] get; [Description("The path to the default Gray ICC color profile.")] set; }
		[Category("Settings")] string IccRgb { [Description("The path to the default RGB ICC color profile.")] get; [Description("The path to the default RGB ICC color profile.")] set; }
		[Category("Settings")] string IccCmyk { [Description("The path to the default CMYK ICC color profile.")] get; [Description("The path to the default CMYK ICC color profile.")] set; }
		[Category("Settings")] string IccOutput { [Description("The path to the Output ICC color profile.")] get; [Description("The path to the Output ICC color profile.")] set; }
		[Category("Settings")] bool Overprint { [Description("Whether to apply overprint.")] get; [Description("Whether to apply overprint.")] set; }
		[Category("Settings")] bool DrawAnnotations { [Description("Whether to render fields and annotations.")] get; [Description("Whether to render fields and annotations.")] set; }
		/// <summary>
		/// A string rather than a switch, naming one separation to render.
		/// </summary>
		[Category("Settings")] string NamedSeparation { [Description("The named separation.")] get; [Description("The named separation.")] set; }
		[Category("Settings")] string DefaultHalftone { [Description("Halftone type and options.")] get; [Description("Halftone type and options.")] set; }
		[Category("Settings")] bool UseEmbeddedHalftone { [Description("Whether to use embedded halftones.")] get; [Description("Whether to use embedded halftones.")] set; }
		[Category("Settings")] bool AutoRotate { [Description("Whether pages should be automatically rotated.")] get; [Description("Whether pages should be automatically rotated.")] set; }
		/// <summary>
		/// Read-only and replaced by each render.
		/// </summary>
		[Category("Settings")] string Log { [Description("The log for the last render.")] get; }
		[Description("Renders and saves the current area of the current page as data.")]
		[Category("Operation")] object GetData(string path);
		[Description("Renders and saves the current area of the current page as a file.")]
		[Category("Operation")] void Save(string path);
	}
}
