/*
 * Wraps one graph cell, reading a label, an id and two strings through the base class, and owns
 * optional ProvenanceItem and RefItem children released on Dispose.
 */
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Python;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
	internal sealed class GraphCell : CachingDependentRef
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]CachingDependentRef.RefAccessor _RefFlags;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]ProvenanceItem? _Prov;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]RefItem? _Item;
		#region Construct
		public GraphCell(DocumentCache cache, in NewReference reference) : base(cache, reference) { }
		public GraphCell(DocumentCache cache, BorrowedReference reference) : base(cache, reference) { }
		#endregion
		/// <summary>
		/// Reading Label can trigger the first import of GraphCellLabelClass in the DocumentCache;
		/// GraphLink and GroupItem pass the same attribute key.
		/// </summary>
		public string Label => GetAttrEnumValueStr(am.bkh(-420933853), _cache.GraphCellLabelClass, null)!;
		/// <summary>
		/// -1 is passed as the second argument, as for GraphLink's two cell ids.
		/// </summary>
		public long CellId => GetAttr<long>(am.bkh(-420935962), -1);
		public string Text => GetAttr<string>(am.bkh(-420754309), default)!;
		public string Orig => GetAttr<string>(am.bkh(-420935984), default)!;
		public override void Dispose()
		{
			if (_RefFlags.HasRefFlags != 0)
			{
				_Prov?.Dispose();
				_Item?.Dispose();
			}
			base.Dispose();
		}
	}
}
