/*
 * Models a dictionary that describes a set of captured content, with typed accessors for its name,
 * string and array entries and a validator that checks them. Name and string entries go straight
 * to the dictionary on each access, while the two arrays, EntryO and EntrySI, are fetched once and
 * cached in fields until ClearCache. Validate walks the entries in a fixed order, calling
 * validation.Start with each key first so that the reports after it belong to that entry.
 * WebCaptureImageSetElement and WebCapturePageSetElement derive from this class and add their own
 * checks on top of these.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
namespace WebAlvetor.ABCpdf12.Elements
{
	public class WebCaptureContentSetElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryO;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<SourceInformationElement> mEntrySI;
		public WebCaptureContentSetElement()
		{
		}
		public WebCaptureContentSetElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}
		public WebCaptureContentSetElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}
		public WebCaptureContentSetElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			Create(relation.Host);
		}
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only dictionary atoms are accepted; subclasses that do not override Assign inherit
			// this check.
			return base.Assign(atom, host) && (object)base.Atom is DictAtom;
		}
		public override object Clone()
		{
			return Clone(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Four keys are required here; subclasses call this first and then append their own
			// keys, so the base keys come first in the list.
			entries.AddRange(new string[4] { am.bkh(-420750033), am.bkh(-420805436), am.bkh(-420747089), am.bkh(-420789957) });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != 0)
			{
				return result;
			}
			// For keys the base class leaves at 0, the keys of this class map to PDF10, including
			// the EntryType key in the second branch; any other key returns 0.
			if (entry == am.bkh(-420750033) || entry == am.bkh(-420805436) || entry == am.bkh(-420747089) || entry == am.bkh(-420789957) || entry == am.bkh(-420798058) || entry == am.bkh(-420804876))
			{
				result = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420760090))
			{
				result = PDFVersion.PDF10;
			}
			return result;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				base.ValidationContext = validation;
				validation.Start(am.bkh(-420760090));
				string entryType = EntryType;
				// The type name is optional: a missing value passes, and only a present value
				// other than the expected name is reported.
				if (!(entryType == am.bkh(-420789968)) && entryType != null)
				{
					validation.ReportIncorrectEntryValue(entryType);
				}
				validation.Start(am.bkh(-420750033));
				string entryS = EntryS;
				if (entryS == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				// A missing EntryS has already been reported as missing above and is skipped here;
				// a present value must match one of two names.
				if (!(entryS == am.bkh(-420793588)) && !(entryS == am.bkh(-420793478)) && entryS != null)
				{
					validation.ReportIncorrectEntryValue(entryS);
				}
				validation.Start(am.bkh(-420805436));
				if (EntryID == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkh(-420747089));
				ArrayElement<Element> entryO = EntryO;
				if (entryO == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (entryO != null)
				{
					int num = entryO.Count;
					try
					{
						// This uses the field that the EntryO get just above filled, so that get
						// has to come first; the finally block resets the context to null even if
						// an item's Validate throws.
						mEntryO.ValidationContext = base.ValidationContext;
						for (int i = 0; i < num; i++)
						{
							Element element = entryO[i];
							if (element != null)
							{
								// Null items in the array are skipped, not reported.
								element.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryO.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420789957));
				ArrayElement<SourceInformationElement> entrySI = EntrySI;
				if (entrySI == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (entrySI != null)
				{
					int num2 = entrySI.Count;
					try
					{
						// As with EntryO, the field was filled by the EntrySI get above, and the
						// finally block clears its context on any exit.
						mEntrySI.ValidationContext = base.ValidationContext;
						for (int j = 0; j < num2; j++)
						{
							SourceInformationElement sourceInformationElement = entrySI[j];
							if (sourceInformationElement != null)
							{
								sourceInformationElement.Validate(validation);
							}
						}
					}
					finally
					{
						mEntrySI.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420798058));
				// EntryCT and EntryTS are optional and only read, so any exception from reading
				// them lands in the catch and is reported against this element.
				_ = EntryCT;
				validation.Start(am.bkh(-420804876));
				_ = EntryTS;
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				base.ValidationContext = null;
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
		public string EntryS
		{
			get
			{
				return GetName(am.bkh(-420750033));
			}
			set
			{
				SetName(am.bkh(-420750033), value);
			}
		}
		public string EntryID
		{
			get
			{
				return GetString(am.bkh(-420805436));
			}
			set
			{
				SetString(am.bkh(-420805436), value);
			}
		}
		public ArrayElement<Element> EntryO
		{
			get
			{
				if (mEntryO == null)
				{
					// The array is typed only as Element, so AutodetectFactory picks the element
					// class for each item.
					mEntryO = GetArrayElement<Element>(am.bkh(-420747089), false, false, false, ElementFactories.AutodetectFactory);
				}
				return mEntryO;
			}
			set
			{
				// The setter replaces the cached array with the one SetArrayElement returns, so
				// later gets see the new value without another lookup.
				mEntryO = SetArrayElement(am.bkh(-420747089), false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
		public ArrayElement<SourceInformationElement> EntrySI
		{
			get
			{
				if (mEntrySI == null)
				{
					mEntrySI = GetArrayElement<SourceInformationElement>(am.bkh(-420789957), false, true, false, null);
				}
				return mEntrySI;
			}
			set
			{
				mEntrySI = SetArrayElement(am.bkh(-420789957), false, true, false, null, value);
			}
		}
		public string EntryCT
		{
			get
			{
				return GetString(am.bkh(-420798058));
			}
			set
			{
				SetString(am.bkh(-420798058), value);
			}
		}
		public string EntryTS
		{
			get
			{
				return GetString(am.bkh(-420804876));
			}
			set
			{
				SetString(am.bkh(-420804876), value);
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
			// Only the two cached arrays need resetting; every other entry is read from the
			// dictionary on each access.
			mEntryO = null;
			mEntrySI = null;
		}
	}
}
