/*
 * Wraps a dictionary atom that holds strings, names and several arrays of optional content groups,
 * usage application elements and autodetected elements. Each array property builds its
 * ArrayElement on first use and caches it in a protected field until ClearCache. Validate walks
 * the entries in a fixed order: it checks the BaseState and ListMode names against allowed values
 * and validates every non-null item of each element array, lending the array the current
 * ValidationContext while it does so. GetEntryVersion marks only the EntryLocked key as needing
 * PDF16.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	///<summary>
	/// Config element of the optional content element.
	///</summary>
	public class OptionalContentConfigElement : Element
	{
		/// <summary>
		/// Cached array views: null means not yet loaded, and ClearCache sets every one of them
		/// back to null.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<OptionalContentGroupElement> mEntryON;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<OptionalContentGroupElement> mEntryOFF;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryIntent;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<UsageApplicationElement> mEntryAS;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryOrder;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryRBGroups;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<OptionalContentGroupElement> mEntryLocked;

		#region Construction

		public OptionalContentConfigElement()
		{
		}

		public OptionalContentConfigElement(Atom atom, IndirectObject host) :
		this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
		}
		public OptionalContentConfigElement(IndirectObject obj) :
		this()
		{
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}

		public OptionalContentConfigElement(Element relation, CreationOptions options = CreationOptions.Default) :
		this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
		}

		/// <summary>
		/// Rejects any atom that is not a dictionary after the base assignment; the atom
		/// constructors then throw ArgumentException.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return
				base.Assign(atom, host) &&
				Atom is DictAtom;
		}
		public override object Clone()
		{
			return Clone<OptionalContentConfigElement>(this, Indirect);
		}
		#endregion

        #region Customization
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            // Each key listed before the last check returns PDF10, as unlisted keys do. Only the
            // EntryLocked key raises the answer, to PDF16, and only when the base says PDF10.
            if (version != PDFVersion.PDF10) return version;
            if (entry == am.bkh(-420805212))
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420791264))
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420796839))
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420794926))
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420794933))
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420795116))
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420743930))
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420796486))
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420796490))
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420796511))
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420796855))
                return PDFVersion.PDF16;
            return version;
        }
        #endregion

		#region Validation
		/// <summary>
		/// An exception from any step, including one rethrown out of an array loop after its inner
		/// finally, lands in the catch below and skips every later entry.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				
				// Name
				validation.Start(am.bkh(-420805212));
				// Any string, or none, is accepted for EntryName and EntryCreator. Because they
				// are read inside the try, a failing read is caught and reported rather than
				// thrown.
				string entryName = EntryName;
				
				// Creator
				validation.Start(am.bkh(-420791264));
				string entryCreator = EntryCreator;
				
				// BaseState
				validation.Start(am.bkh(-420796839));
				string entryBaseState = EntryBaseState;
				// Three names are accepted, two of them the same strings used as the EntryON and
				// EntryOFF keys. An absent value also passes; anything else is reported with the
				// value.
				if (
					entryBaseState != am.bkh(-420794926) &&
					entryBaseState != am.bkh(-420794933) &&
					entryBaseState != am.bkh(-420796528) &&
					entryBaseState != null
					)
					validation.ReportIncorrectEntryValue(entryBaseState);
				
				// ON
				validation.Start(am.bkh(-420794926));
				// The EntryON getter is read first, which fills mEntryON, so the field used in the
				// loop is the same object as entryON.
				ArrayElement<OptionalContentGroupElement> entryON = EntryON;
				if (entryON != null)
				{
					// The count is taken once, before the loop starts.
					int entryON_count = entryON.Count;
					try
					{
						// The array holds this element's context only for the loop. The inner
						// finally clears it even when an item throws, and the outer catch then
						// reports that exception.
						mEntryON.ValidationContext = ValidationContext;
						for (int i = 0; i < entryON_count; ++i)
						{
							OptionalContentGroupElement item = entryON[i];
							// Null items are skipped without any report.
							if (item != null) 
								item.Validate(validation);
						}
					}
					finally { mEntryON.ValidationContext = null; }
				}
				
				// OFF
				validation.Start(am.bkh(-420794933));
				ArrayElement<OptionalContentGroupElement> entryOFF = EntryOFF;
				if (entryOFF != null)
				{
					int entryOFF_count = entryOFF.Count;
					try
					{
						mEntryOFF.ValidationContext = ValidationContext;
						for (int i = 0; i < entryOFF_count; ++i)
						{
							OptionalContentGroupElement item = entryOFF[i];
							if (item != null) 
								item.Validate(validation);
						}
					}
					finally { mEntryOFF.ValidationContext = null; }
				}
				
				// AS
				validation.Start(am.bkh(-420743930));
				ArrayElement<UsageApplicationElement> entryAS = EntryAS;
				if (entryAS != null)
				{
					int entryAS_count = entryAS.Count;
					try
					{
						mEntryAS.ValidationContext = ValidationContext;
						for (int i = 0; i < entryAS_count; ++i)
						{
							UsageApplicationElement item = entryAS[i];
							if (item != null) 
								item.Validate(validation);
						}
					}
					finally { mEntryAS.ValidationContext = null; }
				}
				
				// Order
				validation.Start(am.bkh(-420796486));
				// Order items come from AutodetectFactory, so each is validated by whatever
				// Element subclass the factory produced for it.
				ArrayElement<Element> entryOrder = EntryOrder;
				if (entryOrder != null)
				{
					int entryOrder_count = entryOrder.Count;
					try
					{
						mEntryOrder.ValidationContext = ValidationContext;
						for (int i = 0; i < entryOrder_count; ++i)
						{
							Element item = entryOrder[i];
							if (item != null) 
								item.Validate(validation);
						}
					}
					finally { mEntryOrder.ValidationContext = null; }
				}
				
				// ListMode
				validation.Start(am.bkh(-420796490));
				string entryListMode = EntryListMode;
				// Two names are accepted, plus absence; any other value is reported.
				if (entryListMode != am.bkh(-420796419) && entryListMode != am.bkh(-420796436) && entryListMode != null)
					validation.ReportIncorrectEntryValue(entryListMode);
				
				// RBGroups
				validation.Start(am.bkh(-420796511));
				// RBGroups uses the same autodetecting factory as Order, and its items are
				// validated in the same way.
				ArrayElement<Element> entryRBGroups = EntryRBGroups;
				if (entryRBGroups != null)
				{
					int entryRBGroups_count = entryRBGroups.Count;
					try
					{
						mEntryRBGroups.ValidationContext = ValidationContext;
						for (int i = 0; i < entryRBGroups_count; ++i)
						{
							Element item = entryRBGroups[i];
							if (item != null) 
								item.Validate(validation);
						}
					}
					finally { mEntryRBGroups.ValidationContext = null; }
				}
				
				// Locked
				validation.Start(am.bkh(-420796855));
				ArrayElement<OptionalContentGroupElement> entryLocked = EntryLocked;
				if (entryLocked != null)
				{
					int entryLocked_count = entryLocked.Count;
					try
					{
						mEntryLocked.ValidationContext = ValidationContext;
						for (int i = 0; i < entryLocked_count; ++i)
						{
							OptionalContentGroupElement item = entryLocked[i];
							if (item != null) 
								item.Validate(validation);
						}
					}
					finally { mEntryLocked.ValidationContext = null; }
				}
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Element Entries
		/// <summary>
		/// Configuration name.
		/// </summary>
		public string EntryName
		{
			get { return GetString(am.bkh(-420805212)); }
            set { SetString(am.bkh(-420805212), value); }
		}
		public string EntryCreator
		{
			get { return GetString(am.bkh(-420791264)); }
            set { SetString(am.bkh(-420791264), value); }
		}
		public string EntryBaseState
		{
			get { return GetName(am.bkh(-420796839)); }
            set { SetName(am.bkh(-420796839), value); }
		}
		public ArrayElement<OptionalContentGroupElement> EntryON
		{
			get
			{
				// Built once and cached. The setter passes the same flags and factory, and its
				// result replaces the cache.
				if (mEntryON == null) mEntryON = GetArrayElement<OptionalContentGroupElement>(am.bkh(-420794926), false, false, false, null);
				return mEntryON;
			}
			set { mEntryON = SetArrayElement(am.bkh(-420794926), false, false, false, null, value); }
		}
		public ArrayElement<OptionalContentGroupElement> EntryOFF
		{
			get
			{
				if (mEntryOFF == null) mEntryOFF = GetArrayElement<OptionalContentGroupElement>(am.bkh(-420794933), false, false, false, null);
				return mEntryOFF;
			}
			set { mEntryOFF = SetArrayElement(am.bkh(-420794933), false, false, false, null, value); }
		}
		public IList<string> EntryIntent
		{
			get
			{
				// Intent is an atomic array of names rather than elements, exposed as
				// IList<string>. The setter hands SetAtomicArrayElement the current cached list
				// along with the new value, and Validate has no step for it.
				if (mEntryIntent == null) mEntryIntent = GetAtomicArrayElement<string>(am.bkh(-420795116), true, AtomicTypes.Names);
				return mEntryIntent;
			}
			set { mEntryIntent = SetAtomicArrayElement<string>(am.bkh(-420795116), AtomicTypes.Names, mEntryIntent, value); }
		}
		public ArrayElement<UsageApplicationElement> EntryAS
		{
			get
			{
				if (mEntryAS == null) mEntryAS = GetArrayElement<UsageApplicationElement>(am.bkh(-420743930), false, false, false, null);
				return mEntryAS;
			}
			set { mEntryAS = SetArrayElement(am.bkh(-420743930), false, false, false, null, value); }
		}
		public ArrayElement<Element> EntryOrder
		{
			get
			{
				// AutodetectFactory lets items of different kinds share one array; the setter
				// passes the same factory.
				if (mEntryOrder == null) mEntryOrder = GetArrayElement<Element>(am.bkh(-420796486), false, false, false, ElementFactories.AutodetectFactory);
				return mEntryOrder;
			}
			set { mEntryOrder = SetArrayElement<Element>(am.bkh(-420796486), false, false, false, ElementFactories.AutodetectFactory, value); }
		}
		public string EntryListMode
		{
			get { return GetName(am.bkh(-420796490)); }
            set { SetName(am.bkh(-420796490), value); }
		}
		public ArrayElement<Element> EntryRBGroups
		{
			get
			{
				if (mEntryRBGroups == null) mEntryRBGroups = GetArrayElement<Element>(am.bkh(-420796511), false, false, false, ElementFactories.AutodetectFactory);
				return mEntryRBGroups;
			}
			set { mEntryRBGroups = SetArrayElement<Element>(am.bkh(-420796511), false, false, false, ElementFactories.AutodetectFactory, value); }
		}
		public ArrayElement<OptionalContentGroupElement> EntryLocked
		{
			get
			{
				if (mEntryLocked == null) mEntryLocked = GetArrayElement<OptionalContentGroupElement>(am.bkh(-420796855), false, false, false, null);
				return mEntryLocked;
			}
			set { mEntryLocked = SetArrayElement(am.bkh(-420796855), false, false, false, null, value); }
		}
		#endregion
		
        #region Housekeeping
        public override void ClearCache()
        {
            base.ClearCache();
			// Every cached array, EntryIntent included, is dropped, so later gets rebuild each of
			// them from the dictionary.
			mEntryON = null;
			mEntryOFF = null;
			mEntryIntent = null;
			mEntryAS = null;
			mEntryOrder = null;
			mEntryRBGroups = null;
			mEntryLocked = null;
        }
        #endregion
	}
}
