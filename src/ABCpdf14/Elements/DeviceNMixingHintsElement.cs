/*
 * Wraps the mixing hints dictionary of a DeviceN colour space, exposing Solidities, PrintingOrder
 * and DotGain. Each entry is read lazily into a field that ClearCache resets. Validate walks the
 * entries in order and validates the two nested elements. It also reads every printing-order name
 * while lending this element's validation context to the names wrapper.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class DeviceNMixingHintsElement : Element
	{
		public DeviceNMixingHintsElement()
			: base()
		{
		}
		public DeviceNMixingHintsElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("incompatible constructor arguments");
		}
		public DeviceNMixingHintsElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException("incompatible constructor argument");
		}
		public DeviceNMixingHintsElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone()
		{
			return Clone<DeviceNMixingHintsElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Solidities is the one required entry reported through GetRequiredEntries.
			entries.AddRange(new string[]{ kEntrySolidities });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.Unknown)
				return ver;
			// All three entries map to PDF 1.0, and any other key keeps the base class's answer.
			if (entry == kEntrySolidities)
				ver = PDFVersion.PDF10;
			else if (entry == kEntryPrintingOrder)
				ver = PDFVersion.PDF10;
			else if (entry == kEntryDotGain)
				ver = PDFVersion.PDF10;
			return ver;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(kEntrySolidities);
				Element solidities = EntrySolidities;
				if (solidities != null)
					solidities.Validate(validation);

				validation.Start(kEntryPrintingOrder);
				IList<string> printingOrder = EntryPrintingOrder;
				if (printingOrder != null)
				{
					int n;
					int printingOrderCount = printingOrder.Count;
					// Reading EntryPrintingOrder above has already filled mEntryPrintingOrder, so
					// the wrapper can take this element's validation context while each name is
					// read. The inner finally detaches it even when a read throws, before the
					// outer catch records the exception.
					try
					{
						mEntryPrintingOrder.ValidationContext = ValidationContext;
						for (n = 0; n < printingOrderCount; n++)
						{
							string order = printingOrder[n];
						}
					}
					finally
					{
						mEntryPrintingOrder.ValidationContext = null;
					}
				}

				validation.Start(kEntryDotGain);
				Element dotGain = EntryDotGain;
				if (dotGain != null)
					dotGain.Validate(validation);

				return;
			}
			catch (Exception x)
			{
				// An exception stops the remaining entry checks and is recorded against this
				// element.
				validation.ReportException(this, x);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntrySolidities;
		public Element EntrySolidities
		{
			get { if (mEntrySolidities == null) mEntrySolidities = GetElement<Element>(kEntrySolidities, false); return mEntrySolidities; }
			set { mEntrySolidities = SetElement(kEntrySolidities, false, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryPrintingOrder;
		public IList<string> EntryPrintingOrder
		{
			// Built once as a names-typed wrapper and cached. The setter hands the current wrapper
			// to SetAtomicArrayElement and keeps whatever it returns.
			get { if (mEntryPrintingOrder == null) mEntryPrintingOrder = GetAtomicArrayElement<string>(kEntryPrintingOrder, false, AtomicTypes.Names); return mEntryPrintingOrder; }
			set { mEntryPrintingOrder = SetAtomicArrayElement(kEntryPrintingOrder, AtomicTypes.Names, mEntryPrintingOrder, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryDotGain;
		public Element EntryDotGain
		{
			get { if (mEntryDotGain == null) mEntryDotGain = GetElement<Element>(kEntryDotGain, false); return mEntryDotGain; }
			set { mEntryDotGain = SetElement(kEntryDotGain, false, value); }
		}

		public override void ClearCache()
		{
			// Resets all three cached entries so that the next read rebuilds them from the
			// dictionary.
			base.ClearCache();
			mEntrySolidities = null;
			mEntryPrintingOrder = null;
			mEntryDotGain = null;
		}
	}
}
