/*
 * Declares the COM-visible contract for a rectangle measured from the bottom-left origin. Its
 * geometry can be read or set through edges, size, or a whole string. The Move, Magnify, Position,
 * Inset, Resize and SetRect methods change it in place. Pin names the corner that stays fixed
 * where a change keeps position.
 */
using System;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf12.Internal
{
	[Guid("2C715307-533B-4F1E-898F-2470A695ED1D")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	[Description("IXRect Interface.")]
	[Category("Component")]
	public interface IXRect
	{
		[Category("Settings")] IComFactory ComFactory { [Description("The factory for creating objects in the same application domain.")] get; }
		[Description("For internal use only.")]
		[Category("Settings")] IntPtr GetInternalData(IntPtr p);
		/// <summary>
		/// DispId 0 makes String the default member for late-bound clients.
		/// </summary>
		[DispId(0)]
		[Category("Settings")] string String { [Description("A string representation of the rectangle.")] get; [Description("A string representation of the rectangle.")] set; }
		/// <summary>
		/// Edges and size describe the same geometry. For example, Left 10 and Right 110 give a
		/// Width of 100, so setting one value has to move another.
		/// </summary>
		[Category("Settings")] double Top { [Description("The offset of the top edge from the bottom left.")] get; [Description("The offset of the top edge from the bottom left.")] set; }
		[Category("Settings")] double Left { [Description("The offset of the left edge from the bottom left.")] get; [Description("The offset of the left edge from the bottom left.")] set; }
		[Category("Settings")] double Bottom { [Description("The offset of the bottom edge from the bottom left.")] get; [Description("The offset of the bottom edge from the bottom left.")] set; }
		[Category("Settings")] double Right { [Description("The offset of the right edge from the bottom left.")] get; [Description("The offset of the right edge from the bottom left.")] set; }
		[Category("Settings")] double Width { [Description("The width of the rectangle.")] get; [Description("The width of the rectangle.")] set; }
		[Category("Settings")] double Height { [Description("The height of the rectangle.")] get; [Description("The height of the rectangle.")] set; }
		[Description("Translate the rectangle up and right.")]
		[Category("Settings")] void Move(double x, double y);
		[Description("Scale the rectangle preserving position.")]
		[Category("Settings")] void Magnify(double x, double y);
		[Description("Move the rectangle preserving width and height.")]
		[Category("Settings")] void Position(double x, double y);
		[Description("Inset the rectangle horizontally and vertically.")]
		[Category("Settings")] void Inset(double x, double y);
		/// <summary>
		/// An int that crosses COM without a defined set of corner values in this contract.
		/// </summary>
		[Category("Settings")] int Pin { [Description("The corner of the rectangle to pin.")] get; [Description("The corner of the rectangle to pin.")] set; }
		[Description("Resize the rectangle preserving position.")]
		[Category("Settings")] void Resize(double w, double h);
		/// <summary>
		/// Takes a position plus width and height, not two corners.
		/// </summary>
		[Description("Set the position and size of the rectangle.")]
		[Category("Settings")] void SetRect(double x, double y, double w, double h);
	}
}
