/*
 * Wraps a dictionary with two nullable number entries and one stream entry. The stream is cached
 * on first read and dropped by ClearCache. GetEntryVersion tags every version it returns,
 * including versions coming from the base class, as deprecated in PDF 2.0. Validate requires the
 * stream to be an indirect object.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	public class MacOSFileInformationElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected StreamElement mEntryResFork;
		public MacOSFileInformationElement() : base() {}
		public MacOSFileInformationElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
		public MacOSFileInformationElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
		public MacOSFileInformationElement(Element relation, Element.CreationOptions options = CreationOptions.Default) : this() { 
			if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Accepts only dictionary atoms; the atom-based constructors throw ArgumentException
			// when this returns false.
			return (base.Assign(atom, host) && Atom is DictAtom);
		}
		public override object Clone()
		{
			return Element.Clone<MacOSFileInformationElement>(this, Indirect);
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver = base.GetEntryVersion(entry);
			// Base results are also combined with PDF20Deprecated, so a base PDF10 comes back as
			// PDF10 | PDF20Deprecated. An unknown key still returns None.
			if (ver != PDFVersion.None) return ver | PDFVersion.PDF20Deprecated;
			if (entry == am.bkh(-420772616)) ver = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			else if (entry == am.bkh(-420791264)) ver = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			else if (entry == am.bkh(-420798344)) ver = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			return ver;
		}
		public override void Validate(Element.Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420772616));{
					var value = EntrySubtype;
				}
				validation.Start(am.bkh(-420791264));{
					var value = EntryCreator;
				}
				validation.Start(am.bkh(-420798344));{
					var value = EntryResFork;
					if (value != null)
					{
						// A stream without a Ref is reported as not indirect, but it is still
						// validated afterwards.
						if (value.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
						value.Validate(validation);
					}
				}
			}
			catch(Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		// Subtype num
		public int? EntrySubtype 
		{ 
			get { return GetNum(am.bkh(-420772616)); }
			set { SetNum(am.bkh(-420772616), value); } 
		}
		// Creator num
		public int? EntryCreator 
		{ 
			get { return GetNum(am.bkh(-420791264)); }
			set { SetNum(am.bkh(-420791264), value); } 
		}
		// ResFork stream
		public StreamElement EntryResFork 
		{
			get
			{
				// Cached on first read. A missing entry leaves the cache null, so later reads look
				// it up again.
				if (mEntryResFork == null) mEntryResFork = GetElement<StreamElement>(am.bkh(-420798344), true, null);
				return mEntryResFork;
			}
			set 
			{ 
				// The element returned by SetElement becomes the new cache, replacing any stream
				// read earlier.
				mEntryResFork = SetElement<StreamElement>(am.bkh(-420798344), true, null, value); 
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached stream makes the next EntryResFork read fetch it from the
			// dictionary again.
			mEntryResFork = null;
		}
	}
}
