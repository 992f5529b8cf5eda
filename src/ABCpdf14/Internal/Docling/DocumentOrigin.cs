/*
 * Wraps a Python object for a DocumentCache, reading MimeType, BinaryHash and FileName through
 * GetAttr on each access, and on Dispose releases an optional BaseUrl child before its own
 * reference.
 */
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Python;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
	internal sealed class DocumentOrigin : CachingDependentRef
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]CachingDependentRef.RefAccessor _RefFlags;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]BaseUrl? _BaseURL;
		#region Construct
		public DocumentOrigin(DocumentCache cache, in NewReference reference) : base(cache, reference) { }
		public DocumentOrigin(DocumentCache cache, BorrowedReference reference) : base(cache, reference) { }
		#endregion
		public string MimeType => GetAttr<string>(am.bkh(-420936412), default)!;
		public ulong BinaryHash => GetAttr<ulong>(am.bkh(-420936425), default);
		public string FileName => GetAttr<string>(am.bkh(-420936443), default)!;
		public override void Dispose()
		{
			// The child is released only when _RefFlags reports nonzero HasRefFlags; base.Dispose
			// runs in every case.
			if (_RefFlags.HasRefFlags != 0)
				_BaseURL?.Dispose();
			base.Dispose();
		}
	}
}
