/*
 * Wraps a dictionary of mixing hints with three entries: two read as plain Elements and one read
 * as a list of name strings. Each entry is loaded lazily into a cached field, setters replace the
 * cache with what the base setter returns, and ClearCache discards all three. GetRequiredEntries
 * lists the printing-order key. Validate validates the two element-valued entries when present and
 * reads through the names list while that list carries this element's validation context.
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
	public class DeviceNMixingHintsElement : Element
	{
		/// <summary>
		/// Cache for EntrySolidities, kept until ClearCache or a set.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntrySolidities;

		/// <summary>
		/// Cache for EntryPrintingOrder. Validate also sets its ValidationContext directly.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryPrintingOrder;

		/// <summary>
		/// Cache for EntryDotGain, kept until ClearCache or a set.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryDotGain;

		public DeviceNMixingHintsElement() 
		{
		}

		public DeviceNMixingHintsElement(Atom atom, IndirectObject host)
			: this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		public DeviceNMixingHintsElement(IndirectObject obj)
			: this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		public DeviceNMixingHintsElement(Element relation, CreationOptions options = CreationOptions.Default)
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
			return Clone<DeviceNMixingHintsElement>(this, Indirect);
		}

        /// <summary>
        /// Adds only the printing-order key; the other two entries are treated as optional.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            entries.Add(am.bkh(-420791711));
        }

        /// <summary>
        /// When the base class has no version, all three known keys are PDF 1.0; any other key
        /// gives default(PDFVersion).
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != default(PDFVersion)) {
                return result;
            }
            if (entry == am.bkh(-420791723)) {
                result = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420791711)) {
                result = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420791366)) {
                result = PDFVersion.PDF10;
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
                validation.Start(am.bkh(-420791723));
                Element entrySolidities = EntrySolidities;
                if (entrySolidities != null) {
                    entrySolidities.Validate(validation);
                }
                validation.Start(am.bkh(-420791711));
                IList<string> entryPrintingOrder = EntryPrintingOrder;
                if (entryPrintingOrder != null) {
                    int count = entryPrintingOrder.Count;
                    try {
                        // The list carries this element's context, set earlier in Validate, while
                        // its items are read. The finally clears it even if a read throws. The
                        // EntryPrintingOrder read just above fills mEntryPrintingOrder, which
                        // makes this access possible.
                        mEntryPrintingOrder.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++) {
                            string item = entryPrintingOrder[i];
                        }
                    }
                    finally {
                        mEntryPrintingOrder.ValidationContext = null;
                    }
                }
                validation.Start(am.bkh(-420791366));
                Element entryDotGain = EntryDotGain;
                if (entryDotGain != null) {
                    entryDotGain.Validate(validation);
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

        public Element EntrySolidities {
            get {
                if (mEntrySolidities == null) {
                    mEntrySolidities = GetElement<Element>(am.bkh(-420791723), false, null);
                }
                return mEntrySolidities;
            }
            set {
                mEntrySolidities = SetElement<Element>(am.bkh(-420791723), false, null, value);
            }
        }

        public IList<string> EntryPrintingOrder {
            get {
                if (mEntryPrintingOrder == null) {
                    // The values are typed as names, so the list exposes name strings.
                    mEntryPrintingOrder = GetAtomicArrayElement<string>(am.bkh(-420791711), false, AtomicTypes.Names);
                }
                return mEntryPrintingOrder;
            }
            set {
                // The current cache is passed to the base setter, and whatever that setter returns
                // becomes the new cache.
                mEntryPrintingOrder = SetAtomicArrayElement<string>(am.bkh(-420791711), AtomicTypes.Names, mEntryPrintingOrder, value);
            }
        }

        public Element EntryDotGain {
            get {
                if (mEntryDotGain == null) {
                    mEntryDotGain = GetElement<Element>(am.bkh(-420791366), false, null);
                }
                return mEntryDotGain;
            }
            set {
                mEntryDotGain = SetElement<Element>(am.bkh(-420791366), false, null, value);
            }
        }


        /// <summary>
        /// Discards all three caches so that the next reads go back to the dictionary.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();

            mEntrySolidities = null;
            mEntryPrintingOrder = null;
            mEntryDotGain = null;
        }
    }
}
