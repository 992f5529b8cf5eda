/*
 * Wraps a PDF object laid out as a 3DMeasure of Subtype 3DC and exposes its entries as typed
 * properties. The array and element entries (A1, TP, TB, C, S) are built lazily into cached
 * wrapper fields, which ClearCache drops. The string and real entries are read from the dictionary
 * on each access. Validate walks the entries in a fixed order and calls validation.Start with each
 * name before reporting, so each report is tied to that entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Handlers;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
#pragma warning disable 1591

	public class D3DCommentNoteElement : D3DMeasurementElement
	{
		#region ConstructorsAndFields

		/// <summary>
		/// Cached wrappers for the array and element entries; each stays null until its property
		/// getter first builds it, and ClearCache sets it back to null.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryA1;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryTP;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryTB;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ProjectionAnnotationElement mEntryS;
		public D3DCommentNoteElement() { }
		/// <summary>
		/// Binds to an existing atom and throws ArgumentException when Assign rejects it, so a
		/// constructed instance is always bound.
		/// </summary>
		public D3DCommentNoteElement(Atom atom, IndirectObject host)
			: this() { if (!Assign(atom, host)) { throw new ArgumentException("The supplied PDF object type does not match that required by the new element."); } }
		public D3DCommentNoteElement(IndirectObject obj)
			: this() { if (!Assign(obj)) { throw new ArgumentException("The supplied PDF object type does not match that required by the new element."); } }
		/// <summary>
		/// Creates a new object in the relation's host; CreationOptions.Default leaves Indirect as
		/// this() set it, while Indirect and Direct force the flag before Create runs.
		/// </summary>
		public D3DCommentNoteElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() { if (options == CreationOptions.Indirect) { Indirect = true; } if (options == CreationOptions.Direct) { Indirect = false; } Create(relation.Host); }

		/// <summary>
		/// Copies through Element.Clone, keeping this instance's direct or indirect form.
		/// </summary>
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		internal override void GetRequiredEntries(List<String> entries)
		{
			base.GetRequiredEntries(entries);
			// Subtype, A1 and TP are appended after the base class's required entries, matching
			// the three missing-entry reports in Validate.
			entries.AddRange(new String[] { "Subtype", "A1", "TP" });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			// The switch applies only when the base returns PDF10, and any higher base version
			// wins; for example, A1 with a PDF10 base result yields PDF17Extension3, while an
			// unlisted key keeps PDF10.
			PDFVersion res = base.GetEntryVersion(entry);
			if (res != PDFVersion.PDF10) return res;
			switch (entry)
			{
				case "Type":
					return PDFVersion.PDF17Extension3;
				case "Subtype":
					return PDFVersion.PDF17Extension3;
				case "A1":
					return PDFVersion.PDF17Extension3;
				case "N1":
					return PDFVersion.PDF17Extension3;
				case "TP":
					return PDFVersion.PDF17Extension3;
				case "TB":
					return PDFVersion.PDF17Extension3;
				case "TS":
					return PDFVersion.PDF17Extension3;
				case "C":
					return PDFVersion.PDF17Extension3;
				case "UT":
					return PDFVersion.PDF17Extension3;
				case "S":
					return PDFVersion.PDF17Extension3;
			}
			return res;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still runs the finally block, which clears ValidationContext and
				// calls Finish, so Start and Finish stay paired.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// The context is set only after base validation and cleared in finally; the array
				// wrappers and the S check below read it.
				ValidationContext = validation;
				validation.Start("Type");
				string entryType = this.EntryType;
				// A missing Type is allowed; only a present value other than 3DMeasure is
				// reported.
				if (entryType != null && entryType != "3DMeasure")
				{
					validation.ReportIncorrectEntryValue(entryType);
				}
				validation.Start("Subtype");
				string entrySubtype = this.EntrySubtype;
				// Subtype is required: null reports a missing entry, and any value but 3DC is
				// reported as incorrect.
				if (entrySubtype == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (entrySubtype != null && entrySubtype != "3DC")
				{
					validation.ReportIncorrectEntryValue(entrySubtype);
				}
				validation.Start("A1");
				IList<double> entryA1 = this.EntryA1;
				if (entryA1 == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (entryA1 != null)
				{
					int entryA1Length = entryA1.Count;
					try
					{
						// The wrapper holds the context only while its items are read, and finally
						// resets it even when a read throws.
						this.mEntryA1.ValidationContext = this.ValidationContext;
						for (int i = 0; i < entryA1Length; i++)
						{
							double entryA1value = entryA1[i];
						}
					}
					finally
					{
						this.mEntryA1.ValidationContext = null;
					}
				}
				validation.Start("N1");
				string entryN1 = this.EntryN1;
				validation.Start("TP");
				IList<double> entryTP = this.EntryTP;
				if (entryTP == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (entryTP != null)
				{
					int entryTPLength = entryTP.Count;
					// TP must hold exactly three numbers; a two-item TP reports expected 3, found
					// 2, and its items are still read.
					if (entryTPLength != 3) { validation.ReportIncorrectNumberOfEntries(3, entryTPLength); }
					try
					{
						this.mEntryTP.ValidationContext = this.ValidationContext;
						for (int i = 0; i < entryTPLength; i++)
						{
							double entryTPvalue = entryTP[i];
						}
					}
					finally
					{
						this.mEntryTP.ValidationContext = null;
					}
				}
				validation.Start("TB");
				IList<int> entryTB = this.EntryTB;
				if (entryTB != null)
				{
					int entryTBLength = entryTB.Count;
					// TB is optional, but when present it must hold exactly two integers.
					if (entryTBLength != 2) { validation.ReportIncorrectNumberOfEntries(2, entryTBLength); }
					try
					{
						this.mEntryTB.ValidationContext = this.ValidationContext;
						for (int i = 0; i < entryTBLength; i++)
						{
							int entryTBvalue = entryTB[i];
						}
					}
					finally
					{
						this.mEntryTB.ValidationContext = null;
					}
				}
				validation.Start("TS");
				double? entryTS = this.EntryTS;
				validation.Start("C");
				IList<double> entryC = this.EntryC;
				if (entryC != null)
				{
					int entryCLength = entryC.Count;
					if (entryCLength != 3) { validation.ReportIncorrectNumberOfEntries(3, entryCLength); }
					try
					{
						this.mEntryC.ValidationContext = this.ValidationContext;
						for (int i = 0; i < entryCLength; i++)
						{
							double entryCvalue = entryC[i];
							// Each C component must lie between 0 and 1 inclusive; for [0.5, 1.2,
							// 0] only 1.2 is reported, in its string form, and a C with the wrong
							// count is still range-checked item by item.
							if (entryCvalue < 0) { validation.ReportIncorrectEntryValue(entryCvalue.ToString()); }
							if (entryCvalue > 1) { validation.ReportIncorrectEntryValue(entryCvalue.ToString()); }
						}
					}
					finally
					{
						this.mEntryC.ValidationContext = null;
					}
				}
				validation.Start("UT");
				string entryUT = this.EntryUT;
				validation.Start("S");
				ProjectionAnnotationElement entryS = this.EntryS;
				if (entryS != null)
				{
					// S must be an indirect reference, so a null Ref is reported; S is then
					// validated with the same Validation either way.
					if (entryS.Ref == null && this.ValidationContext != null) { this.ValidationContext.ReportNotIndirectObject(); }
					entryS.Validate(validation);
				}
			}
			catch (Exception ex)
			{
				// Any exception during the checks is reported against this element instead of
				// reaching the caller.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region PDFElementProperties

		/// <summary>
		/// The getter builds and caches the wrapper on first use, and the setter keeps the wrapper
		/// returned by SetAtomicArrayElement as the new cache.
		/// </summary>
		public IList<double> EntryA1 { get { if (this.mEntryA1 == null) { this.mEntryA1 = GetAtomicArrayElement<System.Double>("A1", false, AtomicTypes.Numbers); }; return this.mEntryA1; } set { this.mEntryA1 = SetAtomicArrayElement<System.Double>("A1", AtomicTypes.Numbers, this.mEntryA1, value); } }
		public string EntryN1 { get { return GetString("N1"); } set { SetString("N1", value); } }
		public IList<double> EntryTP { get { if (this.mEntryTP == null) { this.mEntryTP = GetAtomicArrayElement<System.Double>("TP", false, AtomicTypes.Numbers); }; return this.mEntryTP; } set { this.mEntryTP = SetAtomicArrayElement<System.Double>("TP", AtomicTypes.Numbers, this.mEntryTP, value); } }
		public IList<int> EntryTB { get { if (this.mEntryTB == null) { this.mEntryTB = GetAtomicArrayElement<System.Int32>("TB", false, AtomicTypes.Numbers); }; return this.mEntryTB; } set { this.mEntryTB = SetAtomicArrayElement<System.Int32>("TB", AtomicTypes.Numbers, this.mEntryTB, value); } }
		public double? EntryTS { get { return GetReal("TS"); } set { SetReal("TS", value); } }
		public IList<double> EntryC { get { if (this.mEntryC == null) { this.mEntryC = GetAtomicArrayElement<System.Double>("C", false, AtomicTypes.Numbers); }; return this.mEntryC; } set { this.mEntryC = SetAtomicArrayElement<System.Double>("C", AtomicTypes.Numbers, this.mEntryC, value); } }
		public string EntryUT { get { return GetString("UT"); } set { SetString("UT", value); } }
		/// <summary>
		/// S is fetched and stored with true as the second argument, where the array getters pass
		/// false.
		/// </summary>
		public ProjectionAnnotationElement EntryS { get { if (this.mEntryS == null) { this.mEntryS = GetElement<ProjectionAnnotationElement>("S", true, null); }; return this.mEntryS; } set { this.mEntryS = SetElement<ProjectionAnnotationElement>("S", true, null, value); } }
		#endregion
		/// <summary>
		/// Drops every cached wrapper so that the next getter rebuilds it from the dictionary's
		/// current contents.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			this.mEntryA1 = null;
			this.mEntryTP = null;
			this.mEntryTB = null;
			this.mEntryC = null;
			this.mEntryS = null;
		}
	}
}
