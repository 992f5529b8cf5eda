/*
 * Wraps a dictionary holding a subtype name, a map of colour spaces, a process element and a
 * mixing-hints element; DeviceNColorSpaceElement reads it from its optional fifth slot. The three
 * element-valued entries are read lazily and cached in fields, and each setter replaces its cache
 * with what the base setter returns. ClearCache drops all three caches together. Validate walks
 * the entries in order, checks the subtype against two allowed names and validates each child that
 * is present. GetEntryVersion gives a version per key when the base class has none.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.References;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class DeviceNColorSpaceAttributesElement : Element
	{
		/// <summary>
		/// Cache for EntryColorants. While it is null, each read queries the dictionary again.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<ColorSpaceElement> mEntryColorants;

		/// <summary>
		/// Cache for EntryProcess, reset by ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DeviceNProcessElement mEntryProcess;

		/// <summary>
		/// Cache for EntryMixingHints, reset by ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DeviceNMixingHintsElement mEntryMixingHints;

		public DeviceNColorSpaceAttributesElement() 
		{
		}

		public DeviceNColorSpaceAttributesElement(Atom atom, IndirectObject host)
			: this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		public DeviceNColorSpaceAttributesElement(IndirectObject obj)
			: this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		public DeviceNColorSpaceAttributesElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			Create(relation.Host);
		}

		/// <summary>
		/// Only dictionary atoms are accepted.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone() {
			return Clone<DeviceNColorSpaceAttributesElement>(this, Indirect);
		}

        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            // Colorants and Process are optional, as Validate treats them, so nothing is added.
        }

        /// <summary>
        /// The base answer comes first. Otherwise the subtype, process and mixing-hints keys map to
        /// PDF 1.6 and the colorants key maps to PDF 1.0. Unknown keys return default(PDFVersion).
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != default(PDFVersion)) {
                return result;
            }
            if (entry == am.bkh(-420772616)) {
                result = PDFVersion.PDF16;
            }
            else if (entry == am.bkh(-420791596)) {
                result = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420791612)) {
                result = PDFVersion.PDF16;
            }
            else if (entry == am.bkh(-420791754)) {
                result = PDFVersion.PDF16;
            }
            return result;
        }

        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) {
                    return;
                }
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkh(-420772616));
                string entrySubtype = EntrySubtype;
                // A missing subtype passes; a present one must equal one of the two expected
                // names.
                if (entrySubtype != am.bkh(-420758786) && entrySubtype != am.bkh(-420791772) && entrySubtype != null) {
                    validation.ReportIncorrectEntryValue(entrySubtype);
                }
                validation.Start(am.bkh(-420791596));
                DictElement<ColorSpaceElement> entryColorants = EntryColorants;
                if (entryColorants != null) {
                    // Null values in the map are skipped, so only colour spaces that are present
                    // are validated.
                    foreach(KeyValuePair<string, ColorSpaceElement> pair in entryColorants) {
                        if (pair.Value != null) {
                            pair.Value.Validate(validation);
                        }
                    }
                }
                validation.Start(am.bkh(-420791612));
                DeviceNProcessElement entryProcess = EntryProcess;
                if (entryProcess != null) {
                    entryProcess.Validate(validation);
                }
                validation.Start(am.bkh(-420791754));
                DeviceNMixingHintsElement entryMixingHints = EntryMixingHints;
                if (entryMixingHints != null) {
                    entryMixingHints.Validate(validation);
                }
            }
            catch(Exception exception) {
                validation.ReportException(this, exception);
            }
            finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public string EntrySubtype {
            get { return GetName(am.bkh(-420772616)); }
            set { SetName(am.bkh(-420772616), value); }
        }

        public DictElement<ColorSpaceElement> EntryColorants {
            get {
                if (mEntryColorants == null) {
                    // Map values are built through the colour space factory and typed as
                    // ColorSpaceElement.
                    mEntryColorants = GetDictElement<ColorSpaceElement>(am.bkh(-420791596), false, ElementFactories.ColorSpaceFactory.Create);
                }
                return mEntryColorants;
            }
            set {
                mEntryColorants = SetDictElement<ColorSpaceElement>(am.bkh(-420791596), false, ElementFactories.ColorSpaceFactory.Create, value);
            }
        }

        public DeviceNProcessElement EntryProcess {
            get {
                if (mEntryProcess == null) {
                    // No factory is passed here, unlike EntryColorants, and the value is typed
                    // directly as DeviceNProcessElement.
                    mEntryProcess = GetElement<DeviceNProcessElement>(am.bkh(-420791612), false, null);
                }
                return mEntryProcess;
            }
            set {
                mEntryProcess = SetElement<DeviceNProcessElement>(am.bkh(-420791612), false, null, value);
            }
        }

        public DeviceNMixingHintsElement EntryMixingHints {
            get {
                if (mEntryMixingHints == null) {
                    mEntryMixingHints = GetElement<DeviceNMixingHintsElement>(am.bkh(-420791754), false, null);
                }
                return mEntryMixingHints;
            }
            set {
                mEntryMixingHints = SetElement<DeviceNMixingHintsElement>(am.bkh(-420791754), false, null, value);
            }
        }


        /// <summary>
        /// Drops all three caches so that the next reads rebuild them from the dictionary.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();

            mEntryColorants = null;
            mEntryProcess = null;
            mEntryMixingHints = null;
        }
    }
}
