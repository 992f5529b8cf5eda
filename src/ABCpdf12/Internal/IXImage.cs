/*
 * Declares the COM-visible contract for a loaded image. A client loads pixels with SetFile or
 * SetData, may attach another image as a soft mask, and chooses a frame when FrameCount is above
 * one. Width, Height, HRes and VRes describe the frame currently selected. Clear releases what was
 * loaded.
 */
using System;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf12.Internal
{
	[Guid("239AD3A3-713F-46DD-B68D-86D45F12BB84")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	[Description("IXImage interface.")]
	[Category("Component")]
	public interface IXImage
	{
		[Category("Settings")] IComFactory ComFactory { [Description("The factory for creating objects in the same application domain.")] get; }
		/// <summary>
		/// A raw pointer passes in and out, outside the control of the garbage collector.
		/// </summary>
		[Description("For internal use only.")]
		[Category("Settings")] IntPtr GetInternalData(IntPtr p);
		[Description("Load an image from a file.")]
		[Category("Settings")] void SetFile(string path);
		/// <summary>
		/// The data parameter is object, so it crosses COM as a VARIANT; a byte array arrives as a
		/// SAFEARRAY.
		/// </summary>
		[Description("Load an image from data.")]
		[Category("Settings")] void SetData(object data);
		/// <summary>
		/// Takes the concrete XImage, not IXImage, as the mask. The invert flag reverses how the
		/// mask is applied.
		/// </summary>
		[Description("Assign a soft mask to the image.")]
		[Category("Settings")] void SetMask(XImage mask, bool invert);
		[Category("Settings")] string Type { [Description("The type of image.")] get; }
		[Category("Settings")] int FrameCount { [Description("The number of frames in the image.")] get; }
		/// <summary>
		/// Changing Frame changes what Width, Height, HRes and VRes report.
		/// </summary>
		[Category("Settings")] int Frame { [Description("The currently selected frame.")] get; [Description("The currently selected frame.")] set; }
		[Category("Settings")] int Width { [Description("The width of the current frame (pixels).")] get; }
		[Category("Settings")] int Height { [Description("The height of the current frame (pixels).")] get; }
		[Category("Settings")] double HRes { [Description("The horizontal resolution of the current frame (DPI).")] get; }
		[Category("Settings")] double VRes { [Description("The vertical resolution of the current frame (DPI).")] get; }
		[Category("Settings")] XRect Selection { [Description("The current selection rectangle.")] get; }
		/// <summary>
		/// Given in points, unlike Width and Height in pixels, so it reflects the resolution as
		/// well as the pixel count.
		/// </summary>
		[Category("Settings")] XRect BoundingBox { [Description("The physical bounds of the image in points.")] get; }
		[Category("Settings")] bool Indirect { [Description("Whether the image can be added indirect.")] get; }
		[Description("Clears the image freeing up resources.")]
		[Category("Operation")] void Clear();
	}
}
