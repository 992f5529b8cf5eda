/*
 * Keeps an XRect in step with a rectangle string stored as document info for one object.
 * UpdateDocFromXRect writes it under mPath plus a fixed suffix, and UpdateXRectFromDoc reads it
 * back, falling back through a parent chain when the object has none.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Elements;
using WebAlvetor.ABCpdf13.Interface;
using WebAlvetor.ABCpdf13.Internal;
using WebAlvetor.ABCpdf13.Internal.Codecs;

#pragma warning disable CA1416

namespace WebAlvetor.ABCpdf13
{
	internal class DocToXRectSynchonizer
	{
		private IndirectObject mObject;
		private string        mPath;
		private string        mParentPath;
		/// <summary>
		/// Cleared only inside UpdateXRectFromDoc and restored in its finally block.
		/// </summary>
		private bool          mSyncEnabled;

		public DocToXRectSynchonizer(IndirectObject io, string path, string parent)
		{
			this.mObject = io;
			this.mPath = path;
			this.mParentPath = parent;
			this.mSyncEnabled = true;
		}
		public XRect UpdateDocFromXRect(XRect rect)
		{
			// Any call made while UpdateXRectFromDoc is filling the rect writes nothing.
			if (!this.mSyncEnabled)
			{
				return rect;
			}
			Doc doc = (this.mObject != null) ? this.mObject.Doc : null;
			if (doc == null)
			{
				return rect;
			}
			if (rect != null)
			{
				doc.SetInfo(this.mObject.ID, this.mPath + "!StX73@gDksR_", rect.String);
			}
			else
			{
				// An empty value reads back as absent, so a later read falls through to the
				// parent.
				doc.SetInfo(this.mObject.ID, this.mPath + "!StX73@gDksR_", string.Empty); 
			}
			return rect;
		}
		public XRect UpdateXRectFromDoc(XRect rect)
		{
			Doc doc = (this.mObject != null) ? this.mObject.Doc : null;
			if (rect == null || doc == null)
			{
				return null;
			}
			int num = this.mObject.ID;
			try
			{
				this.mSyncEnabled = false;
				string info = string.Empty;
				// Example: object 5 holds no value and its parent link gives 3, which holds one,
				// so rect takes 3's string. At most 99 lookups are made, and a zero parent ends
				// the chain.
				for (int i = 1; i < 100; i++)
				{
					info = doc.GetInfo(num, this.mPath + "!StX73@gDksR_");
					if (info.Length > 0)
					{
						rect.mRect.String = info;
						break;
					}

					num = ((this.mParentPath != null) ? doc.GetInfoInt(num, this.mParentPath + "!gCi5AS") : 0);
					if (num == 0)
					{
						break;
					}
				}
				// With no value anywhere in the chain, the rect is zeroed and null is returned.
				if (num == 0)
				{
					rect.SetRect(0.0, 0.0, 0.0, 0.0);
				}
			}
			finally
			{
				this.mSyncEnabled = true;
			}
			GC.KeepAlive(rect);
			if (num == 0)
			{
				return null;
			}
			return rect;
		}
	}
}
