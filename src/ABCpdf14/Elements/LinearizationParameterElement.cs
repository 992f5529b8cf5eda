/*
 * Wraps a dictionary that has seven required entries (EntryLinearized, EntryL, EntryH, EntryO,
 * EntryE, EntryN and EntryT) and an optional EntryP, each exposed as a typed property. Only the
 * EntryH array is cached; the scalars are read on each access. Assign accepts only dictionary
 * atoms, so the constructors that bind existing data throw on anything else. GetRequiredEntries
 * and GetEntryVersion give the base class the required keys and their PDF version. Validate
 * reports each required entry that is missing.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class LinearizationParameterElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryH;
		/// <summary>
		/// Unlike LineAnnotationElement, the default constructor does not touch Indirect.
		/// </summary>
		public LinearizationParameterElement() {}
		public LinearizationParameterElement(Atom atom, IndirectObject host) : this()
		{
			if(!Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256));
		}
		public LinearizationParameterElement(IndirectObject obj) : this()
		{
			if(!Assign(obj))
				throw new ArgumentException(am.bkh(-420744436));
		}
		/// <summary>
		/// With CreationOptions.Default neither branch runs, so Indirect keeps the value it already
		/// had.
		/// </summary>
		public LinearizationParameterElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if(options == CreationOptions.Indirect)
				Indirect = true;
			if(options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// Binding succeeds only if the base Assign succeeds and the bound atom is a DictAtom. A
		/// number or array atom, for example, makes this return false, and the two binding
		/// constructors then throw ArgumentException.
		/// </summary>
		public override Boolean Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override Object Clone()
		{
			return Element.Clone<LinearizationParameterElement>(this, Indirect);
		}
		/// <summary>
		/// Appends the keys of EntryLinearized, EntryL, EntryH, EntryO, EntryE, EntryN and EntryT.
		/// EntryP is left out, which matches Validate never reporting it missing.
		/// </summary>
		internal override void GetRequiredEntries(List<String> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new String[] {
			am.bkh(-420792919),
			am.bkh(-420805267),
			am.bkh(-420745424),
			am.bkh(-420747089),
			am.bkh(-420743893),
			am.bkh(-420743424),
			am.bkh(-420746848)});
		}
		/// <summary>
		/// Every key this class defines, EntryP included, maps to PDF12 unless the base class
		/// already knows it. Any other key stays Unknown.
		/// </summary>
		public override PDFVersion GetEntryVersion(String entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			if(ret != PDFVersion.Unknown)
				return ret;
			PDFVersion version;
			if(entry == am.bkh(-420792919))
				version = PDFVersion.PDF12;
			else if(entry == am.bkh(-420805267))
				version = PDFVersion.PDF12;
			else if(entry == am.bkh(-420745424))
				version = PDFVersion.PDF12;
			else if(entry == am.bkh(-420747089))
				version = PDFVersion.PDF12;
			else if(entry == am.bkh(-420743893))
				version = PDFVersion.PDF12;
			else if(entry == am.bkh(-420743424))
				version = PDFVersion.PDF12;
			else if(entry == am.bkh(-420746848))
				version = PDFVersion.PDF12;
			else if(entry == am.bkh(-420773322))
				version = PDFVersion.PDF12;
			else
				version = ret;
			return version;
		}
		/// <summary>
		/// Checks presence only: each required entry that reads as null is reported as missing, and
		/// values are not range-checked. A refusal from Start(this) still passes through the
		/// finally block.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if(!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420792919));
				if(EntryLinearized == null)
					validation.ReportMissingRequiredEntry();
				validation.Start(am.bkh(-420805267));
				if(EntryL == null)
					validation.ReportMissingRequiredEntry();
				validation.Start(am.bkh(-420745424));
				// Calling the property first fills mEntryH, which the try block uses. The finally
				// clears the array's context even if reading an item throws.
				IList<int> EntryH = this.EntryH;
				if(EntryH == null)
					validation.ReportMissingRequiredEntry();
				if(EntryH != null)
				{
					int	HCount = EntryH.Count;
					try
					{
						mEntryH.ValidationContext = ValidationContext;
						for(int HIndex = 0; HIndex < HCount; HIndex++)
						{
							int n = EntryH[HIndex];
						}
					}
					finally
					{
						mEntryH.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420747089));
				if(EntryO == null)
					validation.ReportMissingRequiredEntry();
				validation.Start(am.bkh(-420743893));
				if(EntryE == null)
					validation.ReportMissingRequiredEntry();
				validation.Start(am.bkh(-420743424));
				if(EntryN == null)
					validation.ReportMissingRequiredEntry();
				validation.Start(am.bkh(-420746848));
				if(EntryT == null)
					validation.ReportMissingRequiredEntry();
				validation.Start(am.bkh(-420773322));
				int? EntryP = this.EntryP;
			}
			catch(Exception ex)
			{
				// An exception from any getter ends the checks and is recorded against this
				// element.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// Read as a real through GetReal, while the other scalars use GetNum and are int?.
		/// </summary>
		public Double? EntryLinearized
		{
			get
			{
				return GetReal(am.bkh(-420792919));
			}

			set
			{
				SetReal(am.bkh(-420792919), value);
			}
		}
		public int? EntryL
		{
			get
			{
				return GetNum(am.bkh(-420805267));
			}

			set
			{
				SetNum(am.bkh(-420805267), value);
			}
		}
		/// <summary>
		/// This is the only cached entry: it is loaded on the first get as numbers, replaced by the
		/// setter's result and dropped by ClearCache.
		/// </summary>
		public IList<int> EntryH
		{
			get
			{
				if(mEntryH == null)
				mEntryH = GetAtomicArrayElement<int>(am.bkh(-420745424), false, AtomicTypes.Numbers);
				return mEntryH;
			}

			set
			{
				mEntryH = SetAtomicArrayElement<int>(am.bkh(-420745424), AtomicTypes.Numbers, mEntryH, value);
			}
		}
		public int? EntryO
		{
			get
			{
				return GetNum(am.bkh(-420747089));
			}

			set
			{
				SetNum(am.bkh(-420747089), value);
			}
		}
		public int? EntryE
		{
			get
			{
				return GetNum(am.bkh(-420743893));
			}

			set
			{
				SetNum(am.bkh(-420743893), value);
			}
		}
		public int? EntryN
		{
			get
			{
				return GetNum(am.bkh(-420743424));
			}

			set
			{
				SetNum(am.bkh(-420743424), value);
			}
		}
		public int? EntryT
		{
			get
			{
				return GetNum(am.bkh(-420746848));
			}

			set
			{
				SetNum(am.bkh(-420746848), value);
			}
		}
		public int? EntryP
		{
			get
			{
				return GetNum(am.bkh(-420773322));
			}

			set
			{
				SetNum(am.bkh(-420773322), value);
			}
		}
		/// <summary>
		/// Only mEntryH needs resetting, because every other property reads its value afresh.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryH = null;
		}
	}
}
