using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// Settings for saving a document.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("ABCpdf14.XSaveOptions")]
	[Category("Component")]
	[Description("XSaveOptions Class.")]
	public sealed class XSaveOptions
	{
		/// <summary>
		/// When fonts are replaced by others on export.
		/// </summary>
		public enum FontSubstitutionType
		{
			/// <summary>Always replace the fonts.</summary>
			Always,
		}

		private readonly Doc mDoc;

		internal XSaveOptions(Doc doc)
		{
			mDoc = doc;
		}

		/// <summary>
		/// Whether the next save appends the changes to the file read (an incremental update).
		/// </summary>
		[Category("Settings"), Description("Whether to save as an incremental update.")]
		public bool Incremental
		{
			get { return mDoc.SaveIncremental; }
			set { mDoc.SaveIncremental = value; }
		}

		/// <summary>
		/// Whether the document is tagged for accessibility when saved.
		/// </summary>
		[Category("Settings"), Description("Whether to tag the document when saving.")]
		public bool AutoTag { get; set; }

		/// <summary>
		/// Whether existing tags are removed when saved.
		/// </summary>
		[Category("Settings"), Description("Whether to remove tags when saving.")]
		public bool Detag { get; set; }

		/// <summary>
		/// Whether the file is linearized for fast web view when saved (kept as a setting; the writer
		/// does not linearize).
		/// </summary>
		[Category("Settings"), Description("Whether to linearize when saving.")]
		public bool Linearize { get; set; }

		/// <summary>
		/// Whether object numbers are remapped when saved (kept as a setting; the writer keeps the
		/// numbers).
		/// </summary>
		[Category("Settings"), Description("Whether to remap object numbers when saving.")]
		public bool Remap { get; set; }
	}
}
