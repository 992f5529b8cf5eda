using WebAlvetor.ABCpdf11.Objects;
using System;

namespace WebAlvetor.ABCpdf11
{
	/// <summary>
	/// Helper class used to propagate changes to a derived property back to doc.
	/// </summary>
	internal class DocToXRectSynchonizer
	{
		/// <summary>
		/// Starts with syncing enabled, so the first write from the rect goes straight to the
		/// document.
		/// </summary>
		public DocToXRectSynchonizer(IndirectObject io, string path, string parent)
		{
			_io = io;
			_path = path;
			_parent = parent;
			_sync = true;
		}

		public XRect UpdateDocFromXRect(XRect rect)
		{
			// While UpdateXRectFromDoc is pushing document values into the rect, the rect's
			// resulting change notification must not be written back, or the two would update each
			// other in a loop.
			if (!_sync)
				return rect;
			var doc = _io?.Doc; if (doc == null)
				return rect;
			// A null rect clears the stored value by writing an empty string rather than leaving
			// the old rectangle in place.
			if (rect != null)
				doc.SetInfo(_io.ID, _path + ".String", rect.String);
			else
				doc.SetInfo(_io.ID, _path + ".String", string.Empty);

			return rect;
		}

		public XRect UpdateXRectFromDoc(XRect rect)
		{
			var doc = _io?.Doc;
			if (rect == null || doc == null)
				return null;
			int id = _io.ID;
			try
			{
				_sync = false;
				string sRect = string.Empty;
				// Walks up the ancestry through the parent's ObjectID until some object holds a
				// non-empty value; the bound of 99 steps stops a cyclic parent chain from looping
				// forever.
				for (int i = 1; i < 100; i++)
				{
					sRect = doc.GetInfo(id, _path + ".String");
					if (sRect.Length > 0)
					{ // this actually does the work
						rect.mRect.String = sRect; // telling xrect to update its points
						break;
					}
					else if (_parent != null)
						id = doc.GetInfoInt(id, _parent + ".ObjectID");
					else // root ... we didn't find pair anywhere in ancestry
						id = 0;

					if (id == 0)
						break;
				}
				// Nothing was found anywhere in the chain, so the rect is zeroed and the method
				// returns null.
				if (id == 0)
					rect.SetRect(0, 0, 0, 0); // this triggers an update to rect's pairs
			}
			finally
			{
				_sync = true;
			}
			System.GC.KeepAlive(rect);
			return id == 0 ? null : rect;
		}

		private IndirectObject _io;
		private string _path;
		private string _parent;
		private bool _sync; // if false do nothing, breaks update cycles
	}
}
