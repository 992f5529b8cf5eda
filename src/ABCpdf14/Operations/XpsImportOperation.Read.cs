using System.ComponentModel;

namespace WebAlvetor.ABCpdf14.Operations
{
	public sealed partial class XpsImportOperation
	{
		/// <summary>
		/// The document the operation imports into; set by Import.
		/// </summary>
		[Category("Settings"), Description("The document the operation imports into.")]
		public Doc Doc { get; private set; }

		/// <summary>
		/// The ID of the page the import goes to.
		/// </summary>
		[Category("Settings"), Description("The ID of the page the import goes to.")]
		public int Page { get; set; }
	}
}
