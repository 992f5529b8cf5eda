/*
 * Adds a name and a label, resolved against GroupLabelClass, to a NodeItem; it holds no children
 * of its own.
 */
using WebAlvetor.ABCpdf14.Python;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
	internal sealed class GroupItem : NodeItem
	{
		#region Construct
		public GroupItem(DocumentCache cache, in NewReference reference) : base(cache, reference) { }
		public GroupItem(DocumentCache cache, BorrowedReference reference) : base(cache, reference) { }
		#endregion
		/// <summary>
		/// Read through GetAttr with default as the second argument.
		/// </summary>
		public string Name => GetAttr<string>(am.bkh(-420747088), default)!;
		public string Label => GetAttrEnumValueStr(am.bkh(-420933853), _cache.GroupLabelClass, null)!;
	}
}
