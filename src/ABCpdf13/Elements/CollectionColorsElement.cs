/*
 * Wraps a PDF dictionary that holds a type name and five numeric arrays, each exposed as a list of
 * doubles. Each array is read through GetAtomicArrayElement and kept in a protected field until a
 * setter replaces it or ClearCache drops it. GetEntryVersion defers to the base class and only
 * maps these keys when the base returns PDFVersion.None. Validate walks the entries in a fixed
 * order. It requires any array that is present to hold three values, each between 0 and 1
 * inclusive.
 */
using System;
using System.Collections.Generic;

using am = WebAlvetor.ABCpdf13.LocalizeString;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class CollectionColorsElement : Element
	{
		/// <summary>
		/// Each of these five fields caches one array property. Null means the entry has not been
		/// fetched yet, the lookup found nothing, or ClearCache ran. A setter overwrites the field
		/// with whatever SetAtomicArrayElement returns.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBackground;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryCardBackground;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryCardBorder;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryPrimaryText;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntrySecondaryText;

		public CollectionColorsElement() : base()
		{
		}
		/// <summary>
		/// Throws ArgumentException when Assign fails, and the Assign override below fails for any
		/// atom that is not a DictAtom.
		/// </summary>
		public CollectionColorsElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new System.ArgumentException(am.bkh(-420744256));
		}
		public CollectionColorsElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj) : this()
		{
			// Throws ArgumentException whenever Assign(obj) returns false.
			if (!Assign(obj)) throw new System.ArgumentException(am.bkh(-420744436));
		}
		/// <summary>
		/// Only CreationOptions.Indirect and Direct change Indirect, so Default keeps the value the
		/// parameterless constructor left. The flag is settled before Create runs on relation.Host,
		/// so a null relation throws NullReferenceException.
		/// </summary>
		public CollectionColorsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			{ Create(relation.Host); }
		}
		public override bool Assign(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host)
		{
			// The && short-circuits, so the DictAtom test runs only after the base assignment
			// succeeded. A non-dictionary atom still makes the result false.
			return base.Assign(atom, host) && this.Atom is WebAlvetor.ABCpdf13.Atoms.DictAtom;
		}
		public override object Clone()
		{
			return WebAlvetor.ABCpdf13.Elements.Element.Clone(this, Indirect);
		}
		// ENTRIES

		public string EntryType
		{
			get { return GetName(am.bkh(-420760090)); }
			set { this.SetName(am.bkh(-420760090), value); }
		}

		public System.Collections.Generic.IList<double> EntryBackground
		{
			get
			{
				// The array is fetched once and cached. If the lookup yields null, the field stays
				// null and the next get repeats the lookup.
				if (mEntryBackground == null) mEntryBackground = GetAtomicArrayElement<double>(am.bkh(-420745722), false, AtomicTypes.Numbers);
				return mEntryBackground;
			}
			set
			{
				// The old cached element is handed to SetAtomicArrayElement, and its return value
				// becomes the new cache. Later gets use that value without a fresh lookup unless
				// it is null.
				mEntryBackground = SetAtomicArrayElement<double>(am.bkh(-420745722), AtomicTypes.Numbers, mEntryBackground, value);
			}
		}

		public System.Collections.Generic.IList<double> EntryCardBackground
		{
			get
			{
				if (mEntryCardBackground == null) mEntryCardBackground = GetAtomicArrayElement<double>(am.bkh(-420745609), false, AtomicTypes.Numbers);
				return mEntryCardBackground;
			}
			set
			{
				mEntryCardBackground = SetAtomicArrayElement<double>(am.bkh(-420745609), AtomicTypes.Numbers, mEntryCardBackground, value);
			}
		}

		public System.Collections.Generic.IList<double> EntryCardBorder
		{
			get
			{
				if (mEntryCardBorder == null) mEntryCardBorder = GetAtomicArrayElement<double>(am.bkh(-420745640), false, AtomicTypes.Numbers);
				return mEntryCardBorder;
			}
			set
			{
				mEntryCardBorder = SetAtomicArrayElement<double>(am.bkh(-420745640), AtomicTypes.Numbers, mEntryCardBorder, value);
			}
		}

		public System.Collections.Generic.IList<double> EntryPrimaryText
		{
			get
			{
				if (mEntryPrimaryText == null) mEntryPrimaryText = GetAtomicArrayElement<double>(am.bkh(-420745655), false, AtomicTypes.Numbers);
				return mEntryPrimaryText;
			}
			set
			{
				mEntryPrimaryText = SetAtomicArrayElement<double>(am.bkh(-420745655), AtomicTypes.Numbers, mEntryPrimaryText, value);
			}
		}

		public System.Collections.Generic.IList<double> EntrySecondaryText
		{
			get
			{
				if (mEntrySecondaryText == null) mEntrySecondaryText = GetAtomicArrayElement<double>(am.bkh(-420745281), false, AtomicTypes.Numbers);
				return mEntrySecondaryText;
			}
			set
			{
				mEntrySecondaryText = SetAtomicArrayElement<double>(am.bkh(-420745281), AtomicTypes.Numbers, mEntrySecondaryText, value);
			}
		}

		///////////

		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base class decides first, and this method only maps its own keys when the base
			// returns None. The type key gives PDF20, the five array keys give PDF17Extension3,
			// and any other key stays None.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version == PDFVersion.None)
			{
				if (entry == am.bkh(-420760090))
					version = PDFVersion.PDF20;
				else if (entry == am.bkh(-420745722)
					|| entry == am.bkh(-420745609)
					|| entry == am.bkh(-420745640)
					|| entry == am.bkh(-420745655)
					|| entry == am.bkh(-420745281))
					version = PDFVersion.PDF17Extension3;
			}
			return version;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start declines this element, the early return still passes through finally.
				// ValidationContext is therefore reset and Finish(this) is called even though no
				// checks ran.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// This is set after base.Validate, so the context is live only for the entry
				// checks below, and finally clears it.
				ValidationContext = validation;
				validation.Start(am.bkh(-420760090));
				{
					string str = EntryType;
					// A missing type name passes, while any name other than the single accepted
					// one is reported.
					if (str != am.bkh(-420745309) && str != null) validation.ReportIncorrectEntryValue(str);
				}
				validation.Start(am.bkh(-420745722));
				{
					// Reading the property fills mEntryBackground, which the block below
					// dereferences when it hands the array the current ValidationContext.
					System.Collections.Generic.IList<double> elements = EntryBackground;
					if (elements != null)
					{
						int cnt = elements.Count;
						// A wrong length is reported, but the loop still checks every value
						// present. For example, {0.5, 1.2} gives a count report of 3 against 2 and
						// one value report for 1.2.
						if (cnt != 3) validation.ReportIncorrectNumberOfEntries(3, cnt);
						try
						{
							// The array carries this element's context only around the loop. The
							// finally clears it even if reading a value throws.
							mEntryBackground.ValidationContext = ValidationContext;
							for (int i = 0; i < cnt; i++)
							{
								double value = elements[i];
								// The bounds are inclusive, so 0 and 1 pass. An offending value is
								// reported as text from value.ToString(), which follows the
								// current culture.
								if (value < 0) validation.ReportIncorrectEntryValue(value.ToString());
								if (value > 1) validation.ReportIncorrectEntryValue(value.ToString());
							}
						}
						finally
						{
							mEntryBackground.ValidationContext = null;
						}
					}
				}
				// This array and the three after it follow the same rules as the background array:
				// three values expected, each from 0 to 1.
				validation.Start(am.bkh(-420745609));
				{
					System.Collections.Generic.IList<double> elements = EntryCardBackground;
					if (elements != null)
					{
						int cnt = elements.Count;
						if (cnt != 3) validation.ReportIncorrectNumberOfEntries(3, cnt);
						try
						{
							mEntryCardBackground.ValidationContext = ValidationContext;
							for (int i = 0; i < cnt; i++)
							{
								double value = elements[i];
								if (value < 0) validation.ReportIncorrectEntryValue(value.ToString());
								if (value > 1) validation.ReportIncorrectEntryValue(value.ToString());
							}
						}
						finally
						{
							mEntryCardBackground.ValidationContext = null;
						}
					}
				}
				validation.Start(am.bkh(-420745640));
				{
					System.Collections.Generic.IList<double> elements = EntryCardBorder;
					if (elements != null)
					{
						int cnt = elements.Count;
						if (cnt != 3) validation.ReportIncorrectNumberOfEntries(3, cnt);
						try
						{
							mEntryCardBorder.ValidationContext = ValidationContext;
							for (int i = 0; i < cnt; i++)
							{
								double value = elements[i];
								if (value < 0) validation.ReportIncorrectEntryValue(value.ToString());
								if (value > 1) validation.ReportIncorrectEntryValue(value.ToString());
							}
						}
						finally
						{
							mEntryCardBorder.ValidationContext = null;
						}
					}
				}
				validation.Start(am.bkh(-420745655));
				{
					System.Collections.Generic.IList<double> elements = EntryPrimaryText;
					if (elements != null)
					{
						int cnt = elements.Count;
						if (cnt != 3) validation.ReportIncorrectNumberOfEntries(3, cnt);
						try
						{
							mEntryPrimaryText.ValidationContext = ValidationContext;
							for (int i = 0; i < cnt; i++)
							{
								double value = elements[i];
								if (value < 0) validation.ReportIncorrectEntryValue(value.ToString());
								if (value > 1) validation.ReportIncorrectEntryValue(value.ToString());
							}
						}
						finally
						{
							mEntryPrimaryText.ValidationContext = null;
						}
					}
				}
				validation.Start(am.bkh(-420745281));
				{
					System.Collections.Generic.IList<double> elements = EntrySecondaryText;
					if (elements != null)
					{
						int cnt = elements.Count;
						if (cnt != 3) validation.ReportIncorrectNumberOfEntries(3, cnt);
						try
						{
							mEntrySecondaryText.ValidationContext = ValidationContext;
							for (int i = 0; i < cnt; i++)
							{
								double value = elements[i];
								if (value < 0) validation.ReportIncorrectEntryValue(value.ToString());
								if (value > 1) validation.ReportIncorrectEntryValue(value.ToString());
							}
						}
						finally
						{
							mEntrySecondaryText.ValidationContext = null;
						}
					}
				}
			}
			catch (System.Exception e)
			{
				// Any exception from a getter or check ends up here, so the entries after it are
				// skipped. The exception is reported against this element instead of being
				// rethrown.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public override void ClearCache()
		{
			// Dropping all five cached arrays makes the next call to each getter look its entry up
			// again.
			base.ClearCache();
			mEntryBackground = null;
			mEntryCardBackground = null;
			mEntryCardBorder = null;
			mEntryPrimaryText = null;
			mEntrySecondaryText = null;
		}
	}
}
