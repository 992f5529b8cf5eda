/*
 * FieldElement is extended with two entries: an optional integer read through EntryTI and an
 * integer array read through EntryI, which GetRequiredEntries lists as required. The usual element
 * pattern applies: constructors bind or create, GetEntryVersion checks the base before this
 * class's keys, and Validate runs the base checks before reading each entry. The EntryI wrapper is
 * cached until ClearCache.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
namespace WebAlvetor.ABCpdf12.Elements
{
	public class ComboFieldElement: FieldElement
	{
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Int32> mEntryI = null;

		public ComboFieldElement() : base()
		{
			// Objects of this kind default to indirect; among the constructors, only
			// CreationOptions.Direct clears this.
			Indirect = true;
		}

		public ComboFieldElement(Atom atom, IndirectObject host) : this()
		{
			if(Assign(atom, host) == false)
				throw new ArgumentException(am.bkh(-420744256));
		}

		public ComboFieldElement(IndirectObject obj) : this()
		{
			if(Assign(obj) == false)
				throw new ArgumentException(am.bkh(-420744436));
		}

		public ComboFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if(options == CreationOptions.Indirect)
				Indirect = true;
			if(options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		public override object Clone()
		{
			return Clone<ComboFieldElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// The key behind EntryI is appended to the base field's required keys.
			entries.AddRange(new string[] { am.bkh(-420743416) });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			if(ret != PDFVersion.None)
				return ret;
			// Here the key behind EntryTI maps to PDF10 and the one behind EntryI maps to PDF14.
			if(entry == am.bkh(-420749256))
				ret = PDFVersion.PDF10;
			else if(entry == am.bkh(-420743416))
				ret = PDFVersion.PDF14;
			return ret;
		}

		public override void Validate(Validation validation)
		{
			try {
				if(validation.Start(this) == false)
					return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420749256));
				/* type of element is integer */ {
					int? num;
					// The value is only read; a failing read is caught and reported by the catch
					// below.
					num = EntryTI;
				}
				validation.Start(am.bkh(-420743416));
				/* type of element is integer array */ {
					IList<int> array;
					// An absent array is not reported here. Reading EntryI fills mEntryI, so it is
					// non-null inside this block.
					if((array = (EntryI)) != null) {
						int _;
						int num = array.Count;
						try {
							mEntryI.ValidationContext = ValidationContext;
							for(_ = 0; _ < num; _++) {
								int __value = array[_];
							}
						}
						finally {
							mEntryI.ValidationContext = null;
						}
					}
				}
			}
			catch(Exception ex) {
				validation.ReportException(this, ex);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public int? EntryTI {
			get {
				return GetNum(am.bkh(-420749256));
			}
			set {
				SetNum(am.bkh(-420749256), value);
			}
		}

		public IList<int> EntryI {
			get {
				if(mEntryI == null)
					mEntryI = GetAtomicArrayElement<Int32>(am.bkh(-420743416), false, AtomicTypes.Numbers);
				return mEntryI;
			}
			set {
				mEntryI = SetAtomicArrayElement(am.bkh(-420743416), AtomicTypes.Numbers, mEntryI, value);
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cache makes the next EntryI read rebuild the wrapper from the
			// dictionary.
			mEntryI = null;
		}
	}
}
