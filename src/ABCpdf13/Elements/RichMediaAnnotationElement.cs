/*
 * Wraps an annotation dictionary, built on AnnotationElement, whose two child elements (a settings
 * element and a content element) are read lazily from keys of that dictionary. Instances start out
 * indirect. The atom and object constructors throw ArgumentException when Assign rejects the
 * input, while the relation constructor creates a new object in the relation's host. Validate
 * checks this object's own subtype and then hands the same Validation to each child, so the whole
 * subtree is checked in one pass. Cached children are dropped by ClearCache and read again on the
 * next get.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
#pragma warning disable 1591 //warning CS1591: Missing XML comment
namespace WebAlvetor.ABCpdf13.Elements {
    ///<summary>
    /// This type supports the ABCpdf software and is not intended to be used directly from your code.
    ///</summary>
    public class RichMediaAnnotationElement : AnnotationElement {
        /// <summary>
        /// Every constructor chains here, so a new element is indirect unless the relation
        /// constructor is given CreationOptions.Direct.
        /// </summary>
        public RichMediaAnnotationElement()
            : base() {
            Indirect = true;
        }
        public RichMediaAnnotationElement(Atom atom, IndirectObject host)
            : this() {
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkh(-420744256));
        }
        public RichMediaAnnotationElement(IndirectObject obj)
            : this() {
            if (!Assign(obj))
                throw new ArgumentException(am.bkh(-420744436));
        }
        /// <summary>
        /// Default keeps the indirect setting from this(), while Indirect and Direct force it. The
        /// relation must not be null, because its Host is read.
        /// </summary>
        public RichMediaAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }
        public override object Clone() {
            return Clone<RichMediaAnnotationElement>(this, Indirect);
        }
        /// <summary>
        /// Appends this type's two required keys after those the base reports. The settings key is
        /// version-tagged below but is not added here, so it stays optional.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] {
                am.bkh(-420772616),
                am.bkh(-420794297),
            });
        }
        /// <summary>
        /// A nonzero version from the base wins. Otherwise the three keys this class knows map to
        /// PDF17Extension3, and any other key keeps the base's zero.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != 0)
                return result;
            if (entry == am.bkh(-420772616) || entry == am.bkh(-420794123) || entry == am.bkh(-420794297))
                result = PDFVersion.PDF17Extension3;
            return result;
        }
        /// <summary>
        /// If Start declines the element, the early return still runs the finally block, so
        /// Finish(this) is paired with every Start(this).
        /// </summary>
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                // The context is set after base.Validate, so it is live only for this class's own
                // checks. The finally block clears it even when a child throws.
                ValidationContext = validation;
                validation.Start(am.bkh(-420772616));
                {
                    var item = EntrySubtype;
                    if (item == null)
                        validation.ReportMissingRequiredEntry();
                    // A missing subtype has already been reported above, so the null test stops it
                    // being reported a second time as a wrong value.
                    if (item != am.bkh(-420793740) && item != null)
                        validation.ReportIncorrectEntryValue(item);
                }
                validation.Start(am.bkh(-420794123));
                if (EntryRichMediaSettings != null)
                    EntryRichMediaSettings.Validate(validation);
                validation.Start(am.bkh(-420794297));
                {
                    var item = EntryRichMediaContent;
                    if (item == null)
                        validation.ReportMissingRequiredEntry();
                    if (item != null)
                        item.Validate(validation);
                }
            } catch (Exception ex) {
                validation.ReportException(this, ex);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected RichMediaSettingsElement mEntryRichMediaSettings;
        /// <summary>
        /// While the field is null, each get calls GetElement again, so an absent entry is looked
        /// up on every read. A child that is found stays cached until ClearCache or the setter
        /// runs.
        /// </summary>
        public RichMediaSettingsElement EntryRichMediaSettings {
            get {
                if (mEntryRichMediaSettings == null)
                    mEntryRichMediaSettings = GetElement<RichMediaSettingsElement>(am.bkh(-420794123), false, null);
                return mEntryRichMediaSettings;
            }
            set {
                // The field takes whatever SetElement returns, which keeps the cache in step with
                // what was written.
                mEntryRichMediaSettings = SetElement<RichMediaSettingsElement>(am.bkh(-420794123), false, null, value);
            }
        }
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected RichMediaContentElement mEntryRichMediaContent;
        public RichMediaContentElement EntryRichMediaContent {
            get {
                if (mEntryRichMediaContent == null)
                    mEntryRichMediaContent = GetElement<RichMediaContentElement>(am.bkh(-420794297), false, null);
                return mEntryRichMediaContent;
            }
            set {
                mEntryRichMediaContent = SetElement<RichMediaContentElement>(am.bkh(-420794297), false, null, value);
            }
        }
        /// <summary>
        /// Dropping both cached children makes the next get of each property read it from the
        /// dictionary again.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryRichMediaSettings = null;
            mEntryRichMediaContent = null;
        }
    }
}
#pragma warning restore 1591
