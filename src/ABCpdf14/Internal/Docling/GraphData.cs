/*
 * Holds the cell list and link list as DependentRefList children and, on Dispose, releases both
 * when its flags are set and then its own reference.
 */
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Python;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
	internal sealed class GraphData : CachingDependentRef
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]CachingDependentRef.RefAccessor _RefFlags;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]DependentRefList<GraphCell>? _Cells;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]DependentRefList<GraphLink>? _Links;
		#region Construct
		public GraphData(DocumentCache cache, in NewReference reference) : base(cache, reference) { }
		public GraphData(DocumentCache cache, BorrowedReference reference) : base(cache, reference) { }
		#endregion
		public override void Dispose()
		{
			if (_RefFlags.HasRefFlags != 0)
			{
				// Cells are released before links, and both before the base reference.
				_Cells?.Dispose();
				_Links?.Dispose();
			}
			base.Dispose();
		}
	}
}
