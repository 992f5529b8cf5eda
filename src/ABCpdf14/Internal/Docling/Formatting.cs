/*
 * Exposes four bool attributes of a Python object, each read through GetAttr on every access with
 * default passed as the second argument.
 */
using WebAlvetor.ABCpdf14.Python;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
	internal sealed class Formatting : CachingDependentRef
	{
		#region Construct
		public Formatting(DocumentCache cache, in NewReference reference) : base(cache, reference) { }
		public Formatting(DocumentCache cache, BorrowedReference reference) : base(cache, reference) { }
		#endregion
		/// <summary>
		/// No child wrappers are held, so no Dispose override is needed and the base class handles
		/// release.
		/// </summary>
		public bool Bold => GetAttr<bool>(am.bkh(-420936038), default);
		public bool Italic => GetAttr<bool>(am.bkh(-420936047), default);
		public bool Underline => GetAttr<bool>(am.bkh(-420936062), default);
		public bool Strikethrough => GetAttr<bool>(am.bkh(-420935950), default);
	}
}
