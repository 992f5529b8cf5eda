/*
 * Declares the COM-visible contract for how a PDF is written out. It covers size reduction through
 * remapping, linearizing for fast web viewing, incremental update, how the file identifier is set,
 * the extension used when no file name is given, and a template file with its data. All members
 * are properties, so the options take effect only when some save reads them.
 */
using System;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf12.Internal
{
	[Guid("9E26ACFF-DAA4-4970-ADC3-6D7785D3F089")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	[Description("IXSaveOptions interface.")]
	[Category("Component")]
	public interface IXSaveOptions
	{
		[Category("Settings")] IComFactory ComFactory { [Description("The factory for creating objects in the same application domain.")] get; }
		/// <summary>
		/// By the descriptions, Remap and Linearize rewrite the file layout, while Incremental
		/// preserves the existing layout to keep signatures valid.
		/// </summary>
		[Category("Settings")] bool Remap { [Description("Whether to reduce size by remapping objects.")] get; [Description("Whether to reduce size by remapping objects.")] set; }
		[Category("Settings")] bool Linearize { [Description("Whether to linearize the output for fast web viewing.")] get; [Description("Whether to linearize the output for fast web viewing.")] set; }
		[Category("Settings")] bool Incremental { [Description("Whether to use incremental update to preserve the validity of signature fields.")] get; [Description("Whether to use incremental update to preserve the validity of signature fields.")] set; }
		/// <summary>
		/// Three separate switches control the file identifier: whether it changes, whether it is
		/// constant, and whether it may hold non-ASCII bytes.
		/// </summary>
		[Category("Settings")] bool IDUpdate { [Description("Whether to update the file version identifier.")] get; [Description("Whether to update the file version identifier.")] set; }
		[Category("Settings")] bool IDConstant { [Description("Whether to assign a constant file version identifier.")] get; [Description("Whether to assign a constant file version identifier.")] set; }
		[Category("Settings")] bool IDHexadecimal { [Description("Whether to assign non-ASCII file identifiers.")] get; [Description("Whether to assign non-ASCII file identifiers.")] set; }
		/// <summary>
		/// Used only when the target names neither a path nor a file, for example a bare folder.
		/// </summary>
		[Category("Settings")] string FileExtension { [Description("The file extension when the target is specified not with a path or a file name.")] get; [Description("The file extension when the target is specified not with a path or a file name.")] set; }
		[Category("Settings")] string Template { [Description("The path to the template file.")] get; [Description("The path to the template file.")] set; }
		/// <summary>
		/// Paired with the Template path above, and typed as the concrete XSaveTemplateData object.
		/// </summary>
		[Category("Settings")] XSaveTemplateData TemplateData { [Description("The template data.")] get; [Description("The template data.")] set; }
	}
}
