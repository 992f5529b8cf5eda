/*
 * Wraps a DeviceN colour space array whose parts are read by position. Slot 1 holds the colourant
 * names, slot 2 the alternate colour space, slot 3 the tint transform function, and an optional
 * slot 4 a DeviceNColorSpaceAttributesElement. Only the names list is cached, as an
 * AtomicArrayElement over slot 1 tagged as names; the other slots are looked up on each access.
 * Validate reports a missing names list, alternate space or tint transform, and validates the
 * alternate space, the function and the attributes when present. Any key the base class gives no
 * version for is reported as PDF 1.3.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.References;

namespace WebAlvetor.ABCpdf13.Elements {
	public class DeviceNColorSpaceElement : ColorSpaceElement {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private AtomicArrayElement<string> mEntryNames;

		public DeviceNColorSpaceElement() {
        }

		public DeviceNColorSpaceElement(Atom atom, IndirectObject host)
			: this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		public DeviceNColorSpaceElement(IndirectObject obj)
			: this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		public DeviceNColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default)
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
        /// Any entry without a base version counts as PDF 1.3, so this override never returns
        /// default(PDFVersion) itself.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != default(PDFVersion)) {
                return result;
            }
            return PDFVersion.PDF13;
        }

        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) {
                    return;
                }
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkh(-420772438));
                IList<string> entryNames = EntryNames;
                if (entryNames == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if (entryNames != null) {
                    int count = entryNames.Count;
                    for (int i = 0; i < count; i++) {
                        string item = entryNames[i];
                    }
                }
                validation.Start(am.bkh(-420791785));
                ColorSpaceElement entryAlternateColorSpace = EntryAlternateColorSpace;
                if (entryAlternateColorSpace == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if (entryAlternateColorSpace != null) {
                    entryAlternateColorSpace.Validate(validation);
                }
                validation.Start(am.bkh(-420791683));
                FunctionElement entryTintTransform = EntryTintTransform;
                if (entryTintTransform == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if (entryTintTransform != null) {
                    entryTintTransform.Validate(validation);
                }
                validation.Start(am.bkh(-420746503));
                DeviceNColorSpaceAttributesElement entryAttributes = EntryAttributes;
                if (entryAttributes != null) {
                    entryAttributes.Validate(validation);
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

        public IList<string> EntryNames {
            get {
                if (mEntryNames == null) {
                    // The list wraps slot 1 and is tagged to hold names. It stays cached until
                    // ClearCache.
                    mEntryNames = new AtomicArrayElement<string>(ArrayAtom[1], Host);
                    if (mEntryNames != null) {
                        mEntryNames.AtomicTypes = AtomicTypes.Names;
                    }
                }
                return mEntryNames;
            }
            set {
                if (mEntryNames == null && EntryNames == null) {
                    ArrayAtom[1] = new ArrayAtom();
                }
                if (EntryNames == null) {
                    return;
                }
                // The existing list is emptied and refilled item by item from value. Assigning
                // null therefore leaves an empty list in slot 1 rather than removing the slot.
                mEntryNames.Clear();
                if (value != null) {
                    foreach(string item in value) {
                        mEntryNames.Add(item);
                    }
                }
            }
        }

        public ColorSpaceElement EntryAlternateColorSpace {
            // Slot 2 is read through the colour space factory and is not cached.
            get { return GetElement<ColorSpaceElement>(2, false, ElementFactories.ColorSpaceFactory.Create); }
            set { SetElement<ColorSpaceElement>(2, false, ElementFactories.ColorSpaceFactory.Create, value); }
        }

        public FunctionElement EntryTintTransform {
            // Slot 3 is read through the autodetect factory and typed as FunctionElement.
            get { return GetElement<FunctionElement>(3, false, ElementFactories.AutodetectFactory.Create); }
            set { SetElement<FunctionElement>(3, false, ElementFactories.AutodetectFactory.Create, value); }
        }

        public DeviceNColorSpaceAttributesElement EntryAttributes {
            get {
                // The attributes slot is optional. With four or fewer entries there is no index 4,
                // so null is returned without touching the array.
                if (ArrayAtom!.Count <= 4) {
                    return null;
                }
                return GetElement<DeviceNColorSpaceAttributesElement>(4, false, null);
            }
            set {
                // Setting null trims the array back to four entries, removing the attributes slot
                // and anything after it.
                if (value == null) {
                    while (ArrayAtom!.Count > 4) {
                        ArrayAtom.RemoveAt(ArrayAtom.Count - 1);
                    }
                    return;
                }
                // Pads the array with null atoms up to four entries so that index 4 is the next
                // position. For example, a two-entry array gains two nulls before the attributes
                // are written.
                while (ArrayAtom!.Count < 4) {
                    ArrayAtom.Add(new NullAtom());
                }
                SetElement<DeviceNColorSpaceAttributesElement>(4, false, null, value);
            }
        }

        /// <summary>
        /// Only the names list is cached; the other slots are read fresh on each access.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryNames = null;
        }
    }
}
