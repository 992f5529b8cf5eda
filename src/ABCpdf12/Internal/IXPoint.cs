/*
 * Declares the COM-visible contract for a point measured from the bottom-left origin. The point
 * can be read or set through X and Y, or as a whole through String.
 */
using System;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf12.Internal
{
	[Guid("B554BCEE-8FA0-4E96-884A-7FC4E8B0B51C")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	[Description("IXPoint Interface.")]
	[Category("Component")]
	public interface IXPoint
	{
		[Category("Settings")] IComFactory ComFactory { [Description("The factory for creating objects in the same application domain.")] get; }
		/// <summary>
		/// DispId 0 makes String the default member, so a late-bound client that uses the object as
		/// a value gets this string.
		/// </summary>
		[DispId(0)]
		[Category("Settings")] string String { [Description("A string representation of the point.")] get; [Description("A string representation of the point.")] set; }
		[Category("Settings")] double X { [Description("The horizontal offset of the point from the bottom left.")] get; [Description("The horizontal offset of the point from the bottom left.")] set; }
		/// <summary>
		/// Measured from the bottom, so larger Y values lie higher up the page.
		/// </summary>
		[Category("Settings")] double Y { [Description("The vertical offset of the point from the bottom left.")] get; [Description("The vertical offset of the point from the bottom left.")] set; }
	}
}
