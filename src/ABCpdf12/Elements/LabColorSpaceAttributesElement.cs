/*
 * Wraps the attribute dictionary of a Lab colour space: a required WhitePoint and optional
 * BlackPoint and Range, each a number array exposed as IList<double>. Assign refuses any atom that
 * is not a dictionary, so the assigning constructors throw on other input. Validate checks array
 * lengths and value ranges. It reports each problem through the Validation object and keeps going
 * rather than stopping at the first one.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Security.Permissions;
using System.Collections.Generic;

using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements
{
	public class LabColorSpaceAttributesElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryWhitePoint;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryBlackPoint;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryRange;
		
		public LabColorSpaceAttributesElement() : base()
		{
			
		}

		public LabColorSpaceAttributesElement(WebAlvetor.ABCpdf12.Atoms.Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(CR.binErrorAtom);
		}
		
		public LabColorSpaceAttributesElement(WebAlvetor.ABCpdf12.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(CR.binErrorObj);
		}
		
		public LabColorSpaceAttributesElement(Element relation, CreationOptions options=CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			
			Create(relation.Host);
		}

		#region	clone and validate

		public override bool Assign(WebAlvetor.ABCpdf12.Atoms.Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host)
		{
			// Returns false for non-dictionary atoms even when the base assignment succeeds.
			return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf12.Atoms.DictAtom;
		}
		
		public override object Clone()
		{
			return WebAlvetor.ABCpdf12.Elements.Element.Clone<LabColorSpaceAttributesElement>(this, Indirect);
		}
		
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			
			entries.AddRange(new string[] {"WhitePoint"});
		}


		public override PDFVersion GetEntryVersion(string entry)
		 {
		 	PDFVersion version = base.GetEntryVersion(entry);
		 	if (version != PDFVersion.None) return version;

			if (entry == "WhitePoint") { version = PDFVersion.PDF10; }
			else if (entry == "BlackPoint") { version = PDFVersion.PDF10; }
			else if (entry == "Range") { version = PDFVersion.PDF10; }
			
			return version;
		}

		#region	Validate

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				#region required entries

				// After this presence check, WhitePoint must hold exactly three values, each
				// greater than zero. BlackPoint needs three values of at least zero. Range needs
				// four values, which are read but not range-tested. A wrong count is reported, yet
				// the loop still runs over the actual count. So [0.9505, 1.0, 1.089] passes, while
				// [0, 1] gives a count report plus a value report for the 0.
				validation.Start("WhitePoint");
				{
					IList<double> value = EntryWhitePoint;
					if (value == null) validation.ReportMissingRequiredEntry();
				}
				#endregion
				
				{ IList<double> value = EntryWhitePoint; if (value != null) { int ct = value.Count; if (ct != 3) validation.ReportIncorrectNumberOfEntries(3, ct); try { mEntryWhitePoint.ValidationContext = this.ValidationContext; for (int i = 0; i < ct; i++) { double value2 = value[i]; if (value2 <= 0) { validation.ReportIncorrectEntryValue(value2.ToString()); } } } finally { mEntryWhitePoint.ValidationContext = null; } } }
				{ validation.Start("BlackPoint"); IList<double> value = EntryBlackPoint; if (value != null) { int ct = value.Count; if (ct != 3) validation.ReportIncorrectNumberOfEntries(3, ct); try { mEntryBlackPoint.ValidationContext = this.ValidationContext; for (int i = 0; i < ct; i++) { double value2 = value[i]; if (value2 < 0) { validation.ReportIncorrectEntryValue(value2.ToString()); } } } finally { mEntryBlackPoint.ValidationContext = null; } } }
				{ validation.Start("Range"); IList<double> value = EntryRange; if (value != null) { int ct = value.Count; if (ct != 4) validation.ReportIncorrectNumberOfEntries(4, ct); try { mEntryRange.ValidationContext = this.ValidationContext; for (int i = 0; i < ct; i++) { double value2 = value[i]; } } finally { mEntryRange.ValidationContext = null; } } }
			}
			catch (Exception exception)
			{
				// Any exception while reading or checking the arrays ends the remaining checks and
				// is reported for this dictionary.
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
			
		}

		#endregion
		
		#endregion
		#region	properties
		
		/// <summary>
		/// The array wrapper is cached after the first read. Items are read through
		/// AtomicTypes.Numbers, so each one comes back as a double.
		/// </summary>
		public IList<double> EntryWhitePoint
		{
			get
			{
				if (mEntryWhitePoint == null)
					mEntryWhitePoint = GetAtomicArrayElement<double>("WhitePoint", false, AtomicTypes.Numbers);
				return mEntryWhitePoint;
			}
			set
			{
				// The setter passes in the currently cached wrapper, which is null if the getter
				// has not yet run. Whatever SetAtomicArrayElement returns becomes the new cache.
				mEntryWhitePoint = SetAtomicArrayElement<double>("WhitePoint", AtomicTypes.Numbers, mEntryWhitePoint, value);
			}
		}
		public IList<double> EntryBlackPoint
		{
			get
			{
				if (mEntryBlackPoint == null)
					mEntryBlackPoint = GetAtomicArrayElement<double>("BlackPoint", false, AtomicTypes.Numbers);
				return mEntryBlackPoint;
			}
			set
			{
				mEntryBlackPoint = SetAtomicArrayElement<double>("BlackPoint", AtomicTypes.Numbers, mEntryBlackPoint, value);
			}
		}
		public IList<double> EntryRange
		{
			get
			{
				if (mEntryRange == null)
					mEntryRange = GetAtomicArrayElement<double>("Range", false, AtomicTypes.Numbers);
				return mEntryRange;
			}
			set
			{
				mEntryRange = SetAtomicArrayElement<double>("Range", AtomicTypes.Numbers, mEntryRange, value);
			}
		}
		
		#endregion
		#region misc
		
		/// <summary>
		/// Clears the three cached arrays so the next reads rebuild them from the dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryWhitePoint = null;
			mEntryBlackPoint = null;
			mEntryRange = null;
		}
		#endregion
	}
}
