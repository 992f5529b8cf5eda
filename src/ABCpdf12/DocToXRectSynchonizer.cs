/*
 * Keeps a rectangle in step with a string held in a document's info for one indirect object, under
 * a key built from mPath. UpdateDocFromXRect writes that string and UpdateXRectFromDoc reads it
 * back, climbing to parent objects through mParent. Clearing mActive during a read makes any write
 * attempted meanwhile return without touching the document.
 */
using System;
using ns2;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12
{
	internal class DocToXRectSynchonizer
	{
		private IndirectObject mObject;

		private string mPath;

		private string mParent;

		private bool mActive;

		public DocToXRectSynchonizer(IndirectObject io, string path, string parent)
		{
			mObject = io;
			mPath = path;
			mParent = parent;
			mActive = true;
		}

		public XRect UpdateDocFromXRect(XRect rect)
		{
			if (!mActive)
			{
				return rect;
			}
			Doc masterDoc = ((mObject == null) ? null : mObject.Doc);
			if (masterDoc != null)
			{
				if (rect != null)
				{
					masterDoc.SetInfo(mObject.ID, mPath + am.bkh(-420773725), rect.String);
				}
				else
				{
					// A null rectangle stores an empty string, and the rectangle passed in is
					// returned either way.
					masterDoc.SetInfo(mObject.ID, mPath + am.bkh(-420773729), string.Empty);
				}
				return rect;
			}
			return rect;
		}

		public XRect UpdateXRectFromDoc(XRect rect)
		{
			Doc masterDoc = ((mObject == null) ? null : mObject.Doc);
			if (rect != null && masterDoc != null)
			{
				int id = mObject.ID;
				try
				{
					mActive = false;
					string text = string.Empty;
					int num = 1;
					// At most 99 lookups run. A zero parent id gives a zeroed rectangle and a null
					// result, and running out of lookups returns rect unchanged.
					while (num < 100)
					{
						text = masterDoc.GetInfo(id, mPath + am.bkh(-420773750));
						if (text.Length > 0)
						{
							rect.mRect.String = text;
							break;
						}
						id = ((mParent == null) ? 0 : masterDoc.GetInfoInt(id, mParent + am.bkh(-420773753)));
						if (id == 0)
						{
							break;
						}
						num++;
					}
					if (id == 0)
					{
						rect.SetRect(0.0, 0.0, 0.0, 0.0);
					}
				}
				finally
				{
					mActive = true;
				}
				System.GC.KeepAlive(rect);
				if (id == 0)
				{
					return null;
				}
				return rect;
			}
			return null;
		}
	}
}
