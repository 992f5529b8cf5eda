/*
 * Wraps an image reference, reading MimeType and Dpi through GetAttr and owning an optional Size
 * child and a Uri that is either a BaseUrl or a PythonPath.
 */
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Python;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
	internal sealed class ImageRef : CachingDependentRef
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]CachingDependentRef.RefAccessor _RefFlags;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]Size? _Size;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]IRefUnion<BaseUrl, PythonPath>? _Uri;
		#region Construct
		public ImageRef(DocumentCache cache, in NewReference reference) : base(cache, reference) { }
		public ImageRef(DocumentCache cache, BorrowedReference reference) : base(cache, reference) { }
		#endregion
		/// <summary>
		/// Same attribute key as DocumentOrigin.MimeType.
		/// </summary>
		public string MimeType => GetAttr<string>(am.bkh(-420936412), default)!;
		public long Dpi => GetAttr<long>(am.bkh(-420936068), -1);
		public override void Dispose()
		{
			// Size and Uri are disposed only when _RefFlags reports flags; base.Dispose always
			// runs afterwards.
			if (_RefFlags.HasRefFlags != 0)
			{
				_Size?.Dispose();
				_Uri?.Dispose();
			}
			base.Dispose();
		}
	}
}
