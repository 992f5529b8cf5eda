/*
 * Wraps an action dictionary, built on ActionElement, that names a target annotation, an optional
 * target instance and a required command. Three keys are added to the base's required entries. The
 * target annotation and instance are fetched with a different flag from the command, and
 * validation expects both to be indirect objects. Validate checks the action's subtype name and
 * then each child in turn. It reports missing required entries and targets with no reference, and
 * passes the same Validation into each child's own Validate. Children are cached after the first
 * read until ClearCache runs or a setter replaces them.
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
    public class RichMediaExecuteActionElement : ActionElement {
        /// <summary>
        /// Leaves Indirect at the base default.
        /// </summary>
        public RichMediaExecuteActionElement()
            : base() {
        }
        public RichMediaExecuteActionElement(Atom atom, IndirectObject host)
            : this() {
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkh(-420744256));
        }
        public RichMediaExecuteActionElement(IndirectObject obj)
            : this() {
            if (!Assign(obj))
                throw new ArgumentException(am.bkh(-420744436));
        }
        public RichMediaExecuteActionElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }
        public override object Clone() {
            return Clone<RichMediaExecuteActionElement>(this, Indirect);
        }
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            // The subtype key, the target annotation key and the command key are required. The
            // target instance key is version-tagged but optional.
            entries.AddRange(new string[] {
                am.bkh(-420750033),
                am.bkh(-420793170),
                am.bkh(-420782182),
            });
        }
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != 0)
                return result;
            if (entry == am.bkh(-420750033) || entry == am.bkh(-420793170) || entry == am.bkh(-420749256) || entry == am.bkh(-420782182))
                result = PDFVersion.PDF17Extension3;
            return result;
        }
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkh(-420750033));
                {
                    var item = EntryS;
                    if (item == null)
                        validation.ReportMissingRequiredEntry();
                    // Only one subtype value is accepted. The null test avoids reporting a missing
                    // subtype twice.
                    if (item != am.bkh(-420743764) && item != null)
                        validation.ReportIncorrectEntryValue(item);
                }
                validation.Start(am.bkh(-420793170));
                {
                    var item = EntryTA;
                    if (item == null)
                        validation.ReportMissingRequiredEntry();
                    if (item != null) {
                        // A target annotation without a Ref is reported as not indirect but is
                        // still validated, so its own problems are reported as well.
                        if (item.Ref == null && ValidationContext != null)
                            ValidationContext.ReportNotIndirectObject();
                        // This runs RichMediaAnnotationElement.Validate, which goes on to validate
                        // its settings and content, so the whole annotation subtree is checked
                        // from here.
                        item.Validate(validation);
                    }
                }
                validation.Start(am.bkh(-420749256));
                // EntryTI is read three times, but when the entry exists the getter caches it, so
                // only the first read reaches the dictionary.
                if (EntryTI != null) {
                    if (EntryTI.Ref == null && ValidationContext != null)
                        ValidationContext.ReportNotIndirectObject();
                    EntryTI.Validate(validation);
                }
                validation.Start(am.bkh(-420782182));
                {
                    var item = EntryCMD;
                    if (item == null)
                        validation.ReportMissingRequiredEntry();
                    // The command goes to RichMediaCommandElement.Validate, which reports its own
                    // missing string entry.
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
        protected RichMediaAnnotationElement mEntryTA;
        public RichMediaAnnotationElement EntryTA {
            get {
                // Unlike the command, both target getters and setters pass true as the second
                // argument. Each getter and its setter must keep the same flag.
                if (mEntryTA == null)
                    mEntryTA = GetElement<RichMediaAnnotationElement>(am.bkh(-420793170), true, null);
                return mEntryTA;
            }
            set {
                mEntryTA = SetElement<RichMediaAnnotationElement>(am.bkh(-420793170), true, null, value);
            }
        }
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected RichMediaInstanceElement mEntryTI;
        public RichMediaInstanceElement EntryTI {
            get {
                if (mEntryTI == null)
                    mEntryTI = GetElement<RichMediaInstanceElement>(am.bkh(-420749256), true, null);
                return mEntryTI;
            }
            set {
                mEntryTI = SetElement<RichMediaInstanceElement>(am.bkh(-420749256), true, null, value);
            }
        }
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected RichMediaCommandElement mEntryCMD;
        public RichMediaCommandElement EntryCMD {
            get {
                if (mEntryCMD == null)
                    mEntryCMD = GetElement<RichMediaCommandElement>(am.bkh(-420782182), false, null);
                return mEntryCMD;
            }
            set {
                mEntryCMD = SetElement<RichMediaCommandElement>(am.bkh(-420782182), false, null, value);
            }
        }
        /// <summary>
        /// Drops all three cached children so that the next reads go back to the dictionary.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryTA = null;
            mEntryTI = null;
            mEntryCMD = null;
        }
    }
}
#pragma warning restore 1591
