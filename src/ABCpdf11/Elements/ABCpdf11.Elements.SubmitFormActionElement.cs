using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
    /// <summary>
    /// Submit form action element.
    /// </summary>
    public class SubmitFormActionElement : ActionElement {
        #region -   Construction   -

        /// <summary>
        /// Initializes a new instance of <c>SubmitFormActionElement</c>.
        /// </summary>
        public SubmitFormActionElement() {
        }

        /// <summary>
        /// Initializes a new instance of <c>SubmitFormActionElement</c>.
        /// </summary>
        /// <param name="atom">An indirect dictionary atom.</param>
        /// <param name="host">The indirect object that holds the atom.</param>
        public SubmitFormActionElement(Atom atom, IndirectObject host) : this() {
            // The constructor throws when Assign rejects the atom. This class has no Assign
            // override, so only the base class's rules apply.
            if (!Assign(atom, host)) {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }

        /// <summary>
        /// Initializes a new instance of <c>SubmitFormActionElement</c>.
        /// </summary>
        /// <param name="obj">An indirect dictionary object.</param>
        public SubmitFormActionElement(IndirectObject obj) : this() {
            if (!Assign(obj)) {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }

        /// <summary>
        /// Initializes a new instance of SubmitFormActionElement.
        /// </summary>
        /// <param name="relation">Element that resides in the document in which we should create the new element.</param>
        /// <param name="options">How the new element should be linked in the PDF structure.</param>
        public SubmitFormActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            // Only explicit Indirect and Direct change the flag. The parameterless constructor
            // sets nothing, so Default leaves whatever the base class sets.
            if (options == CreationOptions.Indirect) {
                this.Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                this.Indirect = false;
            }
            // The action is created in the relation's host. A null relation throws before
            // creation.
            Create(relation.Host);
        }

        #endregion
        #region -   Clone   -

        /// <summary>
        /// Clone the element.
        /// </summary>
        /// <returns>New element.</returns>
        public override Object Clone() {
          // The clone keeps the Indirect setting.
          return Element.Clone<SubmitFormActionElement>(this, this.Indirect);
        }

        #endregion

        #region -   Entry Summary   -

        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            // These keys are appended after the base's required entries. The first is the key
            // checked under S in Validate, and the second is the key used by EntryF.
            entries.AddRange(new string[]{am.bkh(-420750033), am.bkh(-420757864)});
        }

        /// <summary>
        /// Get the PDF version in which an entry was introduced.
        /// </summary>
        /// <param name="entry">Entry name.</param>
        /// <returns>PDF version.</returns>
        public override PDFVersion GetEntryVersion(string entry) {
            // The base class's version is used whenever it gives one. Only unknown keys fall
            // through to the checks below.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Unspecified) {
                return version;
            }
            /* PDF Version time! */
            if (entry == am.bkh(-420750033)/* S */
                || entry == am.bkh(-420757864)/* F */
                || entry == am.bkh(-420792778)/* Fields */
                || entry == am.bkh(-420796212)/* Flags */) {
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420772424)/* CharSet */) {
                // CharSet reports PDF20, so it can be flagged in files declared at an earlier
                // version.
                version = PDFVersion.PDF20;
            }
            return version;
        }

        #endregion
        #region -   Validation   -

        /// <summary>
        /// Validate the element.
        /// </summary>
        /// <param name="validation">Validator.</param>
        public override void Validate(Validation validation) {
            try {
                // A refused Start returns at once. The finally block still calls Finish and clears
                // ValidationContext.
                if (!validation.Start(this)) {
                    return;
                }
                base.Validate(validation);
                // The context is set after base.Validate, so the base ActionElement checks run
                // without it.
                this.ValidationContext = validation;

                /* S */
                validation.Start(am.bkh(-420750033));
                var s = this.EntryS;
                // A missing S is reported once as missing. The value check below skips null.
                if (s == null) {
                    validation.ReportMissingRequiredEntry();
                }
                // Any S other than the single expected name is reported as incorrect.
                if (s != am.bkh(-420744166) && s != null) {
                    validation.ReportIncorrectEntryValue(s);
                }

                /* F */
                validation.Start(am.bkh(-420757864));
                var f = this.EntryF;
                // F is required. A missing F is reported, and validation of the file specification
                // happens only when one is present.
                if (f == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if (f != null) {
                    f.Validate(validation);
                }

                /* Fields */
                validation.Start(am.bkh(-420792778));
                var fields = this.EntryFields;
                if (fields != null) {
                    int count = fields.Count;
                    try {
                        // The cached field is filled by the EntryFields read above. The context is
                        // held only while the fields are validated and is cleared in finally even
                        // if one of them throws.
                        this.mEntryFields.ValidationContext = this.ValidationContext;
                        for (int j = 0; j < count; ++j) {
                            var fieldElement = fields[j];
                            // Null slots are skipped, so the other fields are still checked.
                            if (fieldElement != null) {
                                fieldElement.Validate(validation);
                            }
                        }
                    } finally {
                        this.mEntryFields.ValidationContext = null;
                    }
                }

                /* Flags */
                validation.Start(am.bkh(-420796212));
                // Flags and CharSet are only read. No value check is made on either of them.
                var flags = this.EntryFlags;

                /* CharSet */
                validation.Start(am.bkh(-420772424));
                var charSet = this.EntryCharSet;
            } catch (Exception ex) {
                // Exceptions are reported against this action and swallowed, so validation of the
                // rest of the document continues.
                validation.ReportException(this, ex);
            } finally {
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion

        /* Entries */

        #region -   F   -

        /// <summary>
        /// F, required.<br />
        /// (Required) A URL file specification giving the uniform resource locator (URL) of
        /// the script at the web server that will process the submission.
        /// </summary>
        public FileSpecificationElement EntryF {
            get {
                if (mEntryF == null) {
                    // F is built by FileSpecificationFactory. An absent entry is not cached and is
                    // read again on the next call.
                    mEntryF = GetElement<FileSpecificationElement>(am.bkh(-420757864)/* F */, false, ElementFactories.FileSpecificationFactory);
                }
                return mEntryF;
            }
            set {
                mEntryF = SetElement<FileSpecificationElement>(am.bkh(-420757864)/* F */, false, ElementFactories.FileSpecificationFactory, value);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]protected FileSpecificationElement mEntryF;

        #endregion
        #region -   Fields   -

        /// <summary>
        /// Fields.<br />
        /// (Optional) An array identifying which fields to include in the submission or which
        /// to exclude, depending on the setting of the Include/Exclude bit of the Flags entry.
        /// Each element of the array is either an indirect reference to a field dictionary or
        /// (PDF 1.3) an array that keeps one or more fields and all of their descendants
        /// together when duplicating fields as partial fields as described in 8.6.3,
        /// &quot;Field Representation.<br />
        /// If this entry is absent, the Include/Exclude bit is ignored and all fields in the
        /// document's interactive form [see 8.6.1, &quot;Interactive Form Dictionary&quot;] are
        /// submitted except those whose NoExport flag (see 8.6.2, &quot;Field Dictionaries&quot;) is set.
        /// </summary>
        public ArrayElement<FieldElement> EntryFields {
            get {
                if (mEntryFields == null) {
                    // Array items are built by FieldElementFromAtom. The getter and setter pass
                    // the same arguments, so values round-trip as FieldElement.
                    mEntryFields = GetArrayElement<FieldElement>(am.bkh(-420792778)/* Fields */, true, false, false, ElementFactories.FieldElementFromAtom);
                }
                return mEntryFields;
            }
            set {
                mEntryFields = SetArrayElement<FieldElement>(am.bkh(-420792778)/* Fields */, true, false, false, ElementFactories.FieldElementFromAtom, value);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]protected ArrayElement<FieldElement> mEntryFields;

        #endregion
        #region -   Flags   -

        /// <summary>
        /// Flags.<br />
        /// (Optional) A set of flags specifying various characteristics of the action
        /// (see Table 245 and 8.6.3, &quot;Field Representation).
        /// </summary>
        public Nullable<int> EntryFlags {
            get {
                // A missing Flags entry reads as null, not 0, so an absent entry can be told apart
                // from one with all bits clear.
                return GetNum(am.bkh(-420796212)/* Flags */);
            }
            set {
                SetNum(am.bkh(-420796212)/* Flags */, value);
            }
        }

        #endregion
        #region -   CharSet   -

        /// <summary>
        /// CharSet.<br />
        /// (Optional; PDF 2.0) A text string identifying the character encoding to be used for
        /// encoding PDF string values. Allowed values are ASCII (the Basic Latin character set
        /// as defined by ISO 10646), UTF-8, and UTF-16. We recommend ASCII whenever possible.
        /// </summary>
        public string EntryCharSet {
            get {
                // CharSet is a string, not a name. It is read and written through GetString and
                // SetString.
                return GetString(am.bkh(-420772424)/* CharSet */);
            }
            set {
                SetString(am.bkh(-420772424)/* CharSet */, value);
            }
        }

        #endregion

        /// <summary>
        /// Clear any cached values.
        /// </summary>
        public override void ClearCache() {
            // Only F and Fields have cached fields. The other entries are read straight from the
            // dictionary on each access, so they need no clearing here.
            base.ClearCache();
            mEntryF = null;
            mEntryFields = null;
        }
    }
}
