using System.ComponentModel;

namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// Encryption settings of a document: Type 0 is no encryption. Kept as settings; the writer
	/// writes no encrypted files.
	/// </summary>
	public sealed class XEncryption
	{
		/// <summary>
		/// The kind of encryption; 0 for none.
		/// </summary>
		[Category("Settings"), Description("The kind of encryption; 0 for none.")]
		public int Type { get; set; }

		/// <summary>
		/// The encryption settings as a string.
		/// </summary>
		[Category("Settings"), Description("The encryption settings as a string.")]
		public string String { get; set; }
	}
}
