/*
 * Wraps a collection-colours dictionary and exposes its optional Type name and five colour arrays:
 * B, CB, CBB, C and S. Each array property wraps its dictionary entry in an
 * AtomicArrayElement<double> on first read and caches it in a protected field. ClearCache drops
 * those fields so the next read rebuilds them from the dictionary. Validate checks the entries in
 * a fixed order and reports, through the Validation object passed in, a wrong Type, any array
 * whose length is not 3, and any component outside 0.0 to 1.0. GetEntryVersion maps each entry
 * name to a PDF version when the base class does not already know the entry.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	// CollectionColorsElement: PDF 32000-1:2008 - 12.3.5.5
	public class CollectionColorsElement : Element
	{
		#region Object Management

		public CollectionColorsElement() : base() { }
		/// <summary>
		/// Assign rejects anything that is not a dictionary atom, so a non-dictionary input makes
		/// this constructor throw instead of producing a half-built element.
		/// </summary>
		public CollectionColorsElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) { throw new ArgumentException("atom"); } }
		public CollectionColorsElement(IndirectObject obj) : this() { if (!Assign(obj)) { throw new ArgumentException("obj"); } }
		/// <summary>
		/// Only an explicit Indirect or Direct option changes Indirect; with Default the value left
		/// by the base constructor stands. Create receives the relation's Host, and the relation is
		/// used for nothing else.
		/// </summary>
		public CollectionColorsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) { Indirect = true; }
			if (options == CreationOptions.Direct) { Indirect = false; }
			Create(relation.Host);
		}
		#endregion

		#region Assign
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Succeeds only when the base accepts the atom and the resulting Atom is a DictAtom;
			// the atom-taking constructor relies on a false result to throw.
			return (base.Assign(atom, host) && Atom is DictAtom);
		}
		#endregion

		#region Clone
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}
		#endregion

		#region GetEntryVersion
		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base class answers first and its answer wins for any entry it knows; only a None
			// result falls through to this dictionary's own entries.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) { return version; }

			// Names not listed keep None. For example, "CBB" yields PDF17Extension3 and "Type"
			// yields PDF20, unless the base already returned something else.
			switch (entry)
			{
				case "Type": version = PDFVersion.PDF20; break;
				case "B": version = PDFVersion.PDF17Extension3; break;
				case "CB": version = PDFVersion.PDF17Extension3; break;
				case "CBB": version = PDFVersion.PDF17Extension3; break;
				case "C": version = PDFVersion.PDF17Extension3; break;
				case "S": version = PDFVersion.PDF17Extension3; break;
			}
			return version;
		}
		#endregion

		#region Validate
		public override void Validate(Validation validation)
		{
			// following validation of Element
			try
			{
				// When Start declines this element, the early return still passes through the
				// finally block, so ValidationContext is cleared and Finish is called either way.
				if (!validation.Start(this)) { return; }
				base.Validate(validation);
				// Set after base.Validate and cleared again in the finally block; each array
				// element below borrows it while its values are checked.
				ValidationContext = validation;

				// Type
				validation.Start("Type");
				const string Type = "CollectionColors";
				String entry_type = EntryType;
				// Accepted values are exactly CollectionColors or an absent entry; any other name
				// is reported together with its value.
				if (!(entry_type == Type || entry_type == null)) { validation.ReportIncorrectEntryValue(entry_type); }

				// B
				validation.Start("B");
				IList<double> entry_background = EntryBackground;
				// An absent array produces no report, because every colour entry is optional.
				if (entry_background != null)
				{
					const int B = 3;
					int count = entry_background.Count;
					// A wrong length is reported, but the components that are present are still
					// range-checked. For [0.2, 1.5], the count 2 is reported against 3, and then
					// 1.5 is reported as above 1.0.
					if (count != B)
					{
						validation.ReportIncorrectNumberOfEntries(B, count);
					}
					try
					{
						// The field is non-null here because the getter just cached it. The array
						// element shares this element's context only for the loop, and the finally
						// clears it even if reading a value throws.
						mEntryBackground.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							double value = entry_background[i];
							// The bounds are inclusive: 0.0 and 1.0 pass, and a value can trip at
							// most one of the two checks.
							if (value < 0.0) { validation.ReportIncorrectEntryValue(value.ToString()); }
							if (value > 1.0) { validation.ReportIncorrectEntryValue(value.ToString()); }
						}
					}
					finally
					{
						mEntryBackground.ValidationContext = null;
					}
				}

				// CB
				validation.Start("CB");
				// CB, CBB, C and S repeat the B check: each is optional, must hold three
				// components, and each component must lie within 0.0 to 1.0.
				IList<double> entry_card_background = EntryCardBackground;
				if (entry_card_background != null)
				{
					const int CB = 3;
					int count = entry_card_background.Count;
					if (count != CB)
					{
						validation.ReportIncorrectNumberOfEntries(CB, count);
					}
					try
					{
						mEntryCardBackground.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							double value = entry_card_background[i];
							if (value < 0.0) { validation.ReportIncorrectEntryValue(value.ToString()); }
							if (value > 1.0) { validation.ReportIncorrectEntryValue(value.ToString()); }
						}
					}
					finally
					{
						mEntryCardBackground.ValidationContext = null;
					}
				}

				// CBB
				validation.Start("CBB");
				IList<double> entry_card_border = EntryCardBorder;
				if (entry_card_border != null)
				{
					const int CBB = 3;
					int count = entry_card_border.Count;
					if (count != CBB)
					{
						validation.ReportIncorrectNumberOfEntries(CBB, count);
					}
					try
					{
						mEntryCardBorder.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							double value = entry_card_border[i];
							if (value < 0.0) { validation.ReportIncorrectEntryValue(value.ToString()); }
							if (value > 1.0) { validation.ReportIncorrectEntryValue(value.ToString()); }
						}
					}
					finally
					{
						mEntryCardBorder.ValidationContext = null;
					}
				}

				// C
				validation.Start("C");
				IList<double> entry_primary_text = EntryPrimaryText;
				if (entry_primary_text != null)
				{
					const int C = 3;
					int count = entry_primary_text.Count;
					if (count != C)
					{
						validation.ReportIncorrectNumberOfEntries(C, count);
					}
					try
					{
						mEntryPrimaryText.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							double value = entry_primary_text[i];
							if (value < 0.0) { validation.ReportIncorrectEntryValue(value.ToString()); }
							if (value > 1.0) { validation.ReportIncorrectEntryValue(value.ToString()); }
						}
					}
					finally
					{
						mEntryPrimaryText.ValidationContext = null;
					}
				}

				// S
				validation.Start("S");
				IList<double> entry_secondary_text = EntrySecondaryText;
				if (entry_secondary_text != null)
				{
					const int CS = 3;
					int count = entry_secondary_text.Count;
					if (count != CS)
					{
						validation.ReportIncorrectNumberOfEntries(CS, count);
					}
					try
					{
						mEntrySecondaryText.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							double value = entry_secondary_text[i];
							if (value < 0.0) { validation.ReportIncorrectEntryValue(value.ToString()); }
							if (value > 1.0) { validation.ReportIncorrectEntryValue(value.ToString()); }
						}
					}
					finally
					{
						mEntrySecondaryText.ValidationContext = null;
					}
				}
			}
			catch (Exception e)
			{
				// An exception from reading or checking an entry is reported against this element
				// instead of escaping, and the entries after the failing one are not checked.
				validation.ReportException(this, e);
			}
			finally
			{
				// Runs on every path, including the early return and after an exception, so the
				// context never outlives this call and Finish always follows Start.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Properties

		// Type: name, optional
		public String EntryType
		{
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}

		// B: array of 3 numbers (range 0.0 to 1.0), optional; PDF 1.7
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBackground;
		public IList<double> EntryBackground
		{
			// The B entry is looked up only while the cached field is null. If the lookup returns
			// null, the field stays null and the next read repeats the lookup.
			get { if (mEntryBackground == null) { mEntryBackground = GetAtomicArrayElement<double>("B", false, AtomicTypes.Numbers); } return mEntryBackground; }
			// The field takes whatever SetAtomicArrayElement returns, given the previous cached
			// element and the new values, so the cache follows each write.
			set { mEntryBackground = SetAtomicArrayElement<double>("B", AtomicTypes.Numbers, mEntryBackground, value); }
		}

		// CB: array of 3 numbers (range 0.0 to 1.0), optional; PDF 1.7
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryCardBackground;
		public IList<double> EntryCardBackground
		{
			get { if (mEntryCardBackground == null) { mEntryCardBackground = GetAtomicArrayElement<double>("CB", false, AtomicTypes.Numbers); } return mEntryCardBackground; }
			set { mEntryCardBackground = SetAtomicArrayElement<double>("CB", AtomicTypes.Numbers, mEntryCardBackground, value); }
		}

		// CBB: array of 3 numbers (range 0.0 to 1.0), optional; PDF 1.7
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryCardBorder;
		public IList<double> EntryCardBorder
		{
			get { if (mEntryCardBorder == null) { mEntryCardBorder = GetAtomicArrayElement<double>("CBB", false, AtomicTypes.Numbers); } return mEntryCardBorder; }
			set { mEntryCardBorder = SetAtomicArrayElement<double>("CBB", AtomicTypes.Numbers, mEntryCardBorder, value); }
		}

		// C: array of 3 numbers (range 0.0 to 1.0), optional; PDF 1.7
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryPrimaryText;
		public IList<double> EntryPrimaryText
		{
			get { if (mEntryPrimaryText == null) { mEntryPrimaryText = GetAtomicArrayElement<double>("C", false, AtomicTypes.Numbers); } return mEntryPrimaryText; }
			set { mEntryPrimaryText = SetAtomicArrayElement<double>("C", AtomicTypes.Numbers, mEntryPrimaryText, value); }
		}

		// S: array of 3 numbers (range 0.0 to 1.0), optional; PDF 1.7
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntrySecondaryText;
		public IList<double> EntrySecondaryText
		{
			get { if (mEntrySecondaryText == null) { mEntrySecondaryText = GetAtomicArrayElement<double>("S", false, AtomicTypes.Numbers); } return mEntrySecondaryText; }
			set { mEntrySecondaryText = SetAtomicArrayElement<double>("S", AtomicTypes.Numbers, mEntrySecondaryText, value); }
		}

		#endregion

		#region ClearCache
		public override void ClearCache()
		{
			base.ClearCache();

			// Dropping these wrappers forces the next property read to rebuild them from the
			// dictionary. Type needs no reset because it is read afresh each time.
			mEntryBackground = null;
			mEntryCardBackground = null;
			mEntryCardBorder = null;
			mEntryPrimaryText = null;
			mEntrySecondaryText = null;
		}
		#endregion
	}
}
