/*
 * Extends DocItem with child wrappers for captions, footnotes and references (each a list of
 * RefItem) and an ImageRef, and is itself the base of FormItem.
 */
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Python;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
	internal class FloatingItem : DocItem
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]CachingDependentRef.RefAccessor _RefFlags;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]DependentRefList<RefItem>? _Captions;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]DependentRefList<RefItem>? _Footnotes;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]DependentRefList<RefItem>? _References;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]ImageRef? _Image;
		#region Construct
		public FloatingItem(DocumentCache cache, in NewReference reference) : base(cache, reference) { }
		public FloatingItem(DocumentCache cache, BorrowedReference reference) : base(cache, reference) { }
		#endregion
		public override void Dispose()
		{
			// Children are disposed only when this class's own _RefFlags reports flags; each ?.
			// skips a child never created, and base.Dispose then releases the DocItem part.
			if (_RefFlags.HasRefFlags != 0)
			{
				_Captions?.Dispose();
				_Footnotes?.Dispose();
				_References?.Dispose();
				_Image?.Dispose();
			}
			base.Dispose();
		}
	}
}
