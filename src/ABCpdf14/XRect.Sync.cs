using System;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14
{
	public sealed partial class XRect
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DocToXRectSynchonizer mSync;

		/// <summary>
		/// A rectangle that mirrors an entry of a document object: changes are written back to the
		/// document and UpdateXRectFromDoc reads the entry again.
		/// </summary>
		internal XRect(DocToXRectSynchonizer sync)
		{
			mSync = sync;
		}

		/// <summary>
		/// Write a rectangle to the document object this one mirrors; this one takes its sides.
		/// </summary>
		internal XRect UpdateDocFromXRect(XRect rect)
		{
			if (rect != null && !ReferenceEquals(rect, this))
			{
				mRect.Left = rect.Left; mRect.Bottom = rect.Bottom;
				mRect.Right = rect.Right; mRect.Top = rect.Top;
			}
			return mSync != null ? mSync.UpdateDocFromXRect(rect) : rect;
		}

		/// <summary>
		/// Read this rectangle again from the document object it mirrors; null when the document
		/// has no value for it.
		/// </summary>
		internal XRect UpdateXRectFromDoc()
		{
			return mSync != null ? mSync.UpdateXRectFromDoc(this) : this;
		}

		partial void OnChanged()
		{
			if (mSync != null)
				mSync.UpdateDocFromXRect(this);
		}

		partial void OnDispose()
		{
			mSync = null;
		}
	}
}
