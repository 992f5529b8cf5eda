/*
 * Wraps one graph link with a label and source and target cell ids, all read through the base
 * class; it has no children to dispose.
 */
using WebAlvetor.ABCpdf14.Python;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
	internal sealed class GraphLink : CachingDependentRef
	{
		#region Construct
		public GraphLink(DocumentCache cache, in NewReference reference) : base(cache, reference) { }
		public GraphLink(DocumentCache cache, BorrowedReference reference) : base(cache, reference) { }
		#endregion
		/// <summary>
		/// The label is resolved against GraphLinkLabelClass, imported by the DocumentCache on
		/// first use.
		/// </summary>
		public string Label => GetAttrEnumValueStr(am.bkh(-420933853), _cache.GraphLinkLabelClass, null)!;
		public long SourceCellId => GetAttr<long>(am.bkh(-420936154), -1);
		public long TargetCellId => GetAttr<long>(am.bkh(-420936181), -1);
	}
}
