/*
 * Wraps a PDF dictionary of Type 3DCrossSection and exposes its entries as typed properties.
 * Assign rejects any atom that is not a dictionary. The array entries C, O, PC and IC are built
 * lazily into cached wrappers that ClearCache discards, while PO, IV, ST, SC and Type are read
 * from the dictionary on each access. Validate checks the entries in a fixed order, starts each
 * one by name so that reports are tied to it, and recurses into the elements held in PC and IC.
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

	public class D3DCrossSectionElement : Element
	{
		#region ConstructorsAndFields

		/// <summary>
		/// Lazily built wrappers that stay null until the matching getter runs; O holds nullable
		/// doubles, so an item read from it can be null.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double?> mEntryO;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryPC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryIC;

		public D3DCrossSectionElement() { }
		public D3DCrossSectionElement(Atom atom, IndirectObject host)
			: this() { if (!Assign(atom, host)) { throw new ArgumentException("The supplied PDF object type does not match that required by the new element."); } }
		public D3DCrossSectionElement(IndirectObject obj)
			: this() { if (!Assign(obj)) { throw new ArgumentException("The supplied PDF object type does not match that required by the new element."); } }
		public D3DCrossSectionElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() { if (options == CreationOptions.Indirect) { Indirect = true; } if (options == CreationOptions.Direct) { Indirect = false; } Create(relation.Host); }
		/// <summary>
		/// Narrows the base check so the atom must also be a DictAtom; the constructors then throw
		/// ArgumentException for arrays, names or any other atom.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && (Atom is DictAtom);
		}

		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		internal override void GetRequiredEntries(List<String> entries)
		{
			base.GetRequiredEntries(entries);
			// O is the only required entry added here, matching the missing-entry report in
			// Validate.
			entries.AddRange(new String[] { "O" });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion res = base.GetEntryVersion(entry);
			// Only a PDF10 base result reaches the switch; there ST and SC raise it to PDF20, the
			// other listed keys keep PDF10, and a higher base version is returned unchanged.
			if (res != PDFVersion.PDF10) return res;
			switch (entry)
			{
				case "Type":
					return PDFVersion.PDF10;
				case "C":
					return PDFVersion.PDF10;
				case "O":
					return PDFVersion.PDF10;
				case "PO":
					return PDFVersion.PDF10;
				case "PC":
					return PDFVersion.PDF10;
				case "IV":
					return PDFVersion.PDF10;
				case "IC":
					return PDFVersion.PDF10;
				case "ST":
					return PDFVersion.PDF20;
				case "SC":
					return PDFVersion.PDF20;
			}
			return res;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Type");
				string entryType = this.EntryType;
				// Type may be absent; a present value other than 3DCrossSection is reported.
				if (entryType != null && entryType != "3DCrossSection")
				{
					validation.ReportIncorrectEntryValue(entryType);
				}
				validation.Start("C");
				IList<double> entryC = this.EntryC;
				if (entryC != null)
				{
					int entryCLength = entryC.Count;
					// C is optional but must have three items when present.
					if (entryCLength != 3) { validation.ReportIncorrectNumberOfEntries(3, entryCLength); }
					try
					{
						this.mEntryC.ValidationContext = this.ValidationContext;
						for (int i = 0; i < entryCLength; i++)
						{
							double entryCvalue = entryC[i];
						}
					}
					finally
					{
						this.mEntryC.ValidationContext = null;
					}
				}
				validation.Start("O");
				IList<double?> entryO = this.EntryO;
				if (entryO == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (entryO != null)
				{
					int entryOLength = entryO.Count;
					// O is required and must have three items; a two-item O reports expected 3,
					// found 2.
					if (entryOLength != 3) { validation.ReportIncorrectNumberOfEntries(3, entryOLength); }
					try
					{
						this.mEntryO.ValidationContext = this.ValidationContext;
						for (int i = 0; i < entryOLength; i++)
						{
							double? entryOvalue = entryO[i];
						}
					}
					finally
					{
						this.mEntryO.ValidationContext = null;
					}
				}
				validation.Start("PO");
				double? entryPO = this.EntryPO;
				System.Nullable<double> nl = entryPO;
				double val;
				// PO is optional and must lie between 0 and 1, and both tests require HasValue, so
				// an absent PO is never reported; for PO = 1.5 only the upper test fires and
				// reports 1.5.
				if ((nl.GetValueOrDefault() < (val = 0.0)) & nl.HasValue)
				{
					validation.ReportIncorrectEntryValue(entryPO.ToString());
				}
				nl = entryPO;
				if ((nl.GetValueOrDefault() > (val = 1)) & nl.HasValue)
				{
					validation.ReportIncorrectEntryValue(entryPO.ToString());
				}
				validation.Start("PC");
				ArrayElement<Element> entryPC = this.EntryPC;
				if (entryPC != null)
				{
					int entryPCLength = entryPC.Count;
					try
					{
						this.mEntryPC.ValidationContext = this.ValidationContext;
						// Each non-null PC item is validated recursively with the same Validation
						// and null items are skipped, while the wrapper holds the context only
						// during this loop.
						for (int i = 0; i < entryPCLength; i++)
						{
							Element entryPCvalue = entryPC[i];
							if (entryPCvalue != null)
							{
								entryPCvalue.Validate(validation);
							}
						}
					}
					finally
					{
						this.mEntryPC.ValidationContext = null;
					}
				}
				validation.Start("IV");
				bool? entryIV = this.EntryIV;
				validation.Start("IC");
				ArrayElement<Element> entryIC = this.EntryIC;
				if (entryIC != null)
				{
					int entryICLength = entryIC.Count;
					try
					{
						this.mEntryIC.ValidationContext = this.ValidationContext;
						// IC items get the same recursive treatment as PC items.
						for (int i = 0; i < entryICLength; i++)
						{
							Element entryICvalue = entryIC[i];
							if (entryICvalue != null)
							{
								entryICvalue.Validate(validation);
							}
						}
					}
					finally
					{
						this.mEntryIC.ValidationContext = null;
					}
				}
				validation.Start("ST");
				bool? entryST = this.EntryST;
				validation.Start("SC");
				bool? entrySC = this.EntrySC;
			}
			catch (Exception ex)
			{
				// Exceptions are reported against this element and not rethrown; finally still
				// clears the context and calls Finish.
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

		public string EntryType { get { return GetName("Type"); } set { SetName("Type", value); } }
		public IList<double> EntryC { get { if (this.mEntryC == null) { this.mEntryC = GetAtomicArrayElement<System.Double>("C", false, AtomicTypes.Numbers); }; return this.mEntryC; } set { this.mEntryC = SetAtomicArrayElement<System.Double>("C", AtomicTypes.Numbers, this.mEntryC, value); } }
		/// <summary>
		/// O is read as nullable doubles, while C uses plain doubles.
		/// </summary>
		public IList<double?> EntryO { get { if (this.mEntryO == null) { this.mEntryO = GetAtomicArrayElement<System.Double?>("O", false, AtomicTypes.Numbers); }; return this.mEntryO; } set { this.mEntryO = SetAtomicArrayElement<System.Double?>("O", AtomicTypes.Numbers, this.mEntryO, value); } }
		public double? EntryPO { get { return GetReal("PO"); } set { SetReal("PO", value); } }
		/// <summary>
		/// PC and IC items come through ElementFactories.AutodetectFactory and are typed only as
		/// Element here.
		/// </summary>
		public ArrayElement<Element> EntryPC { get { if (this.mEntryPC == null) { this.mEntryPC = GetArrayElement<Element>("PC", false, false, false, ElementFactories.AutodetectFactory); }; return this.mEntryPC; } set { this.mEntryPC = SetArrayElement<Element>("PC", false, false, false, ElementFactories.AutodetectFactory, value); } }
		public bool? EntryIV { get { return GetBool("IV"); } set { SetBool("IV", value); } }
		public ArrayElement<Element> EntryIC { get { if (this.mEntryIC == null) { this.mEntryIC = GetArrayElement<Element>("IC", false, false, false, ElementFactories.AutodetectFactory); }; return this.mEntryIC; } set { this.mEntryIC = SetArrayElement<Element>("IC", false, false, false, ElementFactories.AutodetectFactory, value); } }
		public bool? EntryST { get { return GetBool("ST"); } set { SetBool("ST", value); } }
		public bool? EntrySC { get { return GetBool("SC"); } set { SetBool("SC", value); } }
		#endregion
		/// <summary>
		/// Resets the four cached wrappers; the bool and real entries have no cache to clear.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			this.mEntryC = null;
			this.mEntryO = null;
			this.mEntryPC = null;
			this.mEntryIC = null;
		}
	}
}
