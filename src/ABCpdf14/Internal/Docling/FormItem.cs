/*
 * Adds a GraphData child to FloatingItem and releases it before handing off to FloatingItem's
 * Dispose, which releases that class's children and then DocItem's.
 */
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Python;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
	internal sealed class FormItem : FloatingItem
	{
		/// <summary>
		/// This private field is separate from FloatingItem's _RefFlags, so each level checks its
		/// own flags in Dispose.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]CachingDependentRef.RefAccessor _RefFlags;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]GraphData? _Graph;
		#region Construct
		public FormItem(DocumentCache cache, in NewReference reference) : base(cache, reference) { }
		public FormItem(DocumentCache cache, BorrowedReference reference) : base(cache, reference) { }
		#endregion
		public override void Dispose()
		{
			if (_RefFlags.HasRefFlags != 0)
				_Graph?.Dispose();
			base.Dispose();
		}
	}
}
