/*
 * Wraps a PDF dictionary and exposes its entries as nullable typed properties, two of them arrays
 * held in cached AtomicArrayElement wrappers. The constructors either bind to an existing atom or
 * indirect object, rejecting anything that is not a DictAtom, or create a new dictionary in a
 * related element's host. Validate checks the entries in a fixed order, calling validation.Start
 * before each one. GetEntryVersion maps recognized entry names to PDF10. ClearCache drops the
 * cached wrappers so the next getter rebuilds them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class FloatingWindowParametersElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryD;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryTT;

		public FloatingWindowParametersElement()
		{
		}

		public FloatingWindowParametersElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign fails when the base binding fails or the atom is not a dictionary, and that
			// failure throws rather than leaving a half-bound instance.
			if (!Assign(atom, host))
				throw (new ArgumentException(am.bkh(-420744256)));
		}

		public FloatingWindowParametersElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw (new ArgumentException(am.bkh(-420744436)));
		}

		public FloatingWindowParametersElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// With Default, Indirect keeps whatever the parameterless constructor left. The
			// relation must be non-null because its Host is read.
			if ((options == CreationOptions.Indirect))
				Indirect = (true);
			if ((options == CreationOptions.Direct))
				Indirect = (false);
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			return ((base.Assign(atom, host) && (Atom is DictAtom)));
		}

		public override object Clone()
		{
			return Element.Clone<FloatingWindowParametersElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// The one required key is the same key EntryD reads, so a missing array is also
			// reported by Validate as a missing required entry.
			entries.AddRange(new string[1] {
				am.bkh(-420743909)
			});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = (base.GetEntryVersion(entry));
			// A nonzero base result wins. Otherwise result stays 0 for a null name or an
			// unrecognized one.
			if ((result != 0))
				return (result);
			if (entry != null)
			{
				switch (entry.Length)
				{
					// One-character names are accepted by first letter alone. For example, a
					// one-character name starting with 'P' yields PDF10 without any string
					// comparison, and any other letter leaves 0.
					case 1:
						switch (entry[0])
						{
							case 'D':
							case 'O':
							case 'P':
							case 'R':
							case 'T':
								result = (PDFVersion.PDF10);
								break;
						}
						break;
					// Two-character names are narrowed by first letter and then compared in full
					// against the key used by EntryRT, EntryTT or EntryUC.
					case 2:
						switch (entry[0])
						{
							case 'R':
								if (entry == am.bkh(-420796262))
									result = (PDFVersion.PDF10);
								break;
							case 'T':
								if (entry == am.bkh(-420796280))
									result = (PDFVersion.PDF10);
								break;
							case 'U':
								if (entry == am.bkh(-420796269))
									result = (PDFVersion.PDF10);
								break;
						}
						break;
					case 4:
						if (entry == am.bkh(-420760090))
							result = (PDFVersion.PDF10);
						break;
				}
			}
			return (result);
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// When Start declines this element, the return still runs the finally block, so
				// ValidationContext is cleared and Finish is still called.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420760090));
				string type = EntryType;
				// Type may be absent, or it must equal one fixed value; any other value is
				// reported as incorrect.
				if (!(type == am.bkh(-420790407) || type == null))
					validation.ReportIncorrectEntryValue(type);
				validation.Start(am.bkh(-420743909));
				IList<int> entryD = EntryD;
				if (entryD == null)
					validation.ReportMissingRequiredEntry();
				if (entryD != null)
				{
					int count = entryD.Count;
					// Exactly two numbers are expected and each must be non-negative. For [3, -1,
					// 5], both the count mismatch (2 against 3) and the value -1 are reported.
					if (count != 2)
						validation.ReportIncorrectNumberOfEntries(2, count);
					try
					{
						// entryD is the wrapper cached in mEntryD by the getter, so its context is
						// set for the loop and reset in finally even if reading throws.
						mEntryD.ValidationContext = (ValidationContext);
						for (int index = 0; index < count; index++)
						{
							int value = entryD[index];
							if (value < 0)
								validation.ReportIncorrectEntryValue(value.ToString());
						}
					}
					finally
					{
						mEntryD.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420796262));
				// Scalar entries are only read, so their getters run while the entry is current.
				// Any exception they throw is caught below and passed to ReportException.
				_ = EntryRT;
				validation.Start(am.bkh(-420773322));
				_ = EntryP;
				validation.Start(am.bkh(-420747089));
				_ = EntryO;
				validation.Start(am.bkh(-420746848));
				_ = EntryT;
				validation.Start(am.bkh(-420796269));
				_ = EntryUC;
				validation.Start(am.bkh(-420750981));
				_ = EntryR;
				validation.Start(am.bkh(-420796280));
				IList<string> entryTT = EntryTT;
				if (entryTT != null)
				{
					int count = entryTT.Count;
					try
					{
						mEntryTT.ValidationContext = (ValidationContext);
						for (int index = 0; index < count; index++)
						{
							_ = entryTT[index];
						}
					}
					finally
					{
						mEntryTT.ValidationContext = null;
					}
				}
			}
			catch (Exception exception)
			{
				validation.ReportException((Element)this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public string EntryType
		{
			get
			{
				return GetName(am.bkh(-420760090));
			}
			set
			{
				SetName(am.bkh(-420760090), value);
			}
		}
		public IList<int> EntryD
		{
			get
			{
				if (mEntryD == null)
					mEntryD = (GetAtomicArrayElement<int>(am.bkh(-420743909), false, AtomicTypes.Numbers));
				return (mEntryD);
			}
			set
			{
				mEntryD = (SetAtomicArrayElement<int>(am.bkh(-420743909), AtomicTypes.Numbers, mEntryD, value));
			}
		}
		public int? EntryRT
		{
			get
			{
				return GetNum(am.bkh(-420796262));
			}
			set
			{
				SetNum(am.bkh(-420796262), value);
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
		public bool? EntryT
		{
			get
			{
				return GetBool(am.bkh(-420746848));
			}
			set
			{
				SetBool(am.bkh(-420746848), value);
			}
		}
		public bool? EntryUC
		{
			get
			{
				return GetBool(am.bkh(-420796269));
			}
			set
			{
				SetBool(am.bkh(-420796269), value);
			}
		}
		public int? EntryR
		{
			get
			{
				return GetNum(am.bkh(-420750981));
			}
			set
			{
				SetNum(am.bkh(-420750981), value);
			}
		}
		public IList<string> EntryTT
		{
			get
			{
				if (mEntryTT == null)
					mEntryTT = (GetAtomicArrayElement<string>(am.bkh(-420796280), false, AtomicTypes.Strings));
				return (mEntryTT);
			}
			set
			{
				mEntryTT = (SetAtomicArrayElement<string>(am.bkh(-420796280), AtomicTypes.Strings, mEntryTT, value));
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
			// Nulling the wrappers makes EntryD and EntryTT re-read the dictionary on their next
			// access.
			mEntryD = (null);
			mEntryTT = (null);
		}
	}
}
