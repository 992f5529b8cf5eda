/*
 * Wraps the attributes dictionary of a DeviceN colour space, exposing Subtype, Colorants, Process
 * and MixingHints. Validate walks those entries in order and hands each nested element's checks to
 * that element's own Validate. GetEntryVersion supplies a PDF version per entry wherever the base
 * class has none. Colorants, Process and MixingHints are read lazily into fields that ClearCache
 * resets, so the cached wrappers must be dropped once the underlying dictionary is replaced.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class DeviceNColorSpaceAttributesElement : Element
	{
		public DeviceNColorSpaceAttributesElement()
			: base()
		{
		}
		public DeviceNColorSpaceAttributesElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("incompatible constructor arguments");
		}
		public DeviceNColorSpaceAttributesElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException("incompatible constructor argument");
		}
		public DeviceNColorSpaceAttributesElement(Element relation, CreationOptions options = CreationOptions.Default)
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
			return Clone<DeviceNColorSpaceAttributesElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Colorants and Process are optional, as Validate treats them, so nothing is added.
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.Unknown)
				return ver;
			// Subtype, Process and MixingHints map to PDF 1.6 and Colorants to PDF 1.0; any other
			// key keeps whatever the base returned, possibly Unknown.
			if (entry == kEntrySubtype)
				ver = PDFVersion.PDF16;
			else if (entry == kEntryColorants)
				ver = PDFVersion.PDF10;
			else if (entry == kEntryProcess)
				ver = PDFVersion.PDF16;
			else if (entry == kEntryMixingHints)
				ver = PDFVersion.PDF16;
			return ver;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// An early return here still runs finally, so Finish pairs with every Start.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(kEntrySubtype);
				string subtype = EntrySubtype;
				// Three cases pass: "NChannel", the DeviceN subtype constant, or no Subtype at
				// all. Any other name is reported as incorrect.
				if (subtype != "NChannel" && subtype != kDeviceNColorSpaceSubtype && subtype != null)
					validation.ReportIncorrectEntryValue(subtype);

				validation.Start(kEntryColorants);
				DictElement<ColorSpaceElement> colorants = EntryColorants;
				// Each colorant's colour space is validated in turn, and null values in the
				// dictionary are skipped rather than reported.
				if (colorants != null)
					foreach (KeyValuePair<string, ColorSpaceElement> kvp in colorants)
					if (kvp.Value != null)
						kvp.Value.Validate(validation);

				validation.Start(kEntryProcess);
				DeviceNProcessElement process = EntryProcess;
				if (process != null)
					process.Validate(validation);

				validation.Start(kEntryMixingHints);
				DeviceNMixingHintsElement mixingHints = EntryMixingHints;
				if (mixingHints != null)
					mixingHints.Validate(validation);

				return;
			}
			catch (Exception x)
			{
				// A failure partway through is recorded against this element and stops the
				// remaining entry checks.
				validation.ReportException(this, x);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public string EntrySubtype
		{
			get { return GetName(kEntrySubtype); }
			set { SetName(kEntrySubtype, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<ColorSpaceElement> mEntryColorants;
		public DictElement<ColorSpaceElement> EntryColorants
		{
			// Built on first read and reused until ClearCache. The setter stores whatever
			// SetDictElement returns, so the cache matches the new entry.
			get { if (mEntryColorants == null) mEntryColorants = GetDictElement<ColorSpaceElement>(kEntryColorants, false, ElementFactories.ColorSpaceFactory); return mEntryColorants; }
			set { mEntryColorants = SetDictElement(kEntryColorants, false, ElementFactories.ColorSpaceFactory, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DeviceNProcessElement mEntryProcess;
		public DeviceNProcessElement EntryProcess
		{
			get { if (mEntryProcess == null) mEntryProcess = GetElement<DeviceNProcessElement>(kEntryProcess, false); return mEntryProcess; }
			set { mEntryProcess = SetElement(kEntryProcess, false, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DeviceNMixingHintsElement mEntryMixingHints;
		public DeviceNMixingHintsElement EntryMixingHints
		{
			get { if (mEntryMixingHints == null) mEntryMixingHints = GetElement<DeviceNMixingHintsElement>(kEntryMixingHints, false); return mEntryMixingHints; }
			set { mEntryMixingHints = SetElement(kEntryMixingHints, false, value); }
		}

		public override void ClearCache()
		{
			// Resets every cached wrapper so that the next read rebuilds it from the dictionary.
			base.ClearCache();
			mEntryColorants = null;
			mEntryProcess = null;
			mEntryMixingHints = null;
		}
	}
}
