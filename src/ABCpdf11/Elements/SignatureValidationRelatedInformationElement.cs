/*
 * Presents a dictionary atom as typed properties: three arrays of streams, a single stream, a text
 * string, and a name checked against one allowed value. Property getters look entries up lazily
 * and cache wrapper objects in the protected fields. Setters write through to the dictionary and
 * replace the cached wrapper, and ClearCache drops the cache so the next read goes back to the
 * dictionary. GetEntryVersion and GetRequiredEntries extend the base class's answers with this
 * dictionary's keys. Validate walks each entry in a fixed order, hands nested streams their own
 * validation, and reports problems to the Validation object instead of throwing.
 */
namespace WebAlvetor.ABCpdf11.Elements {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf11.Atoms;
    using WebAlvetor.ABCpdf11.Objects;
    public class SignatureValidationRelatedInformationElement : Element {
        /// <summary>
        /// Cached wrapper for EntryCert, null until the getter first finds the entry and reset by
        /// ClearCache; the attribute hides it from the debugger's variable views.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected ArrayElement<StreamElement> mEntryCert;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected ArrayElement<StreamElement> mEntryCRL;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected ArrayElement<StreamElement> mEntryOCSP;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected StreamElement mEntryTS;
        /// <summary>
        /// Leaves the element unattached; the other constructors chain here before they assign or
        /// create the underlying atom.
        /// </summary>
        public SignatureValidationRelatedInformationElement() { // creation ctor
            return;
        }
        /// <summary>
        /// Wraps an existing atom owned by host, and throws ArgumentException when Assign rejects
        /// it, which includes any atom that is not a DictAtom.
        /// </summary>
        public SignatureValidationRelatedInformationElement(Atom atom, IndirectObject host) : this() {
            if (!Assign(atom, host)) {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }
        /// <summary>
        /// Wraps an existing indirect object, and throws ArgumentException if the base Assign
        /// overload returns false.
        /// </summary>
        public SignatureValidationRelatedInformationElement(IndirectObject obj) : this() {
            if (!Assign(obj)) {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }
        /// <summary>
        /// Creates a new dictionary in the same host as relation. Indirect and Direct set the
        /// Indirect flag before Create runs, while Default leaves the flag as it already is. A null
        /// relation throws NullReferenceException at relation.Host.
        /// </summary>
        public SignatureValidationRelatedInformationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            Create(relation.Host);
        }
        public override bool Assign(Atom atom, IndirectObject host) {
            // Order matters here: the base assignment runs first and sets Atom, and only then is
            // Atom tested, so a non-dictionary atom still yields false.
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        public override object Clone() {
            // Passes the current Indirect flag, along with the concrete type, to the generic Clone
            // helper.
            return Clone<SignatureValidationRelatedInformationElement>(this, Indirect);
        }
        internal override void GetRequiredEntries(List<string> entries) {
            // Keeps the base class's required keys, then appends the keys read by EntryCRL and
            // EntryOCSP.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { am.bkh(-420785624), am.bkh(-420785626) });
        }
        public override PDFVersion GetEntryVersion(string entry) {
            // A version the base class knows for this key takes precedence; this dictionary's keys
            // are consulted only when the base returns None.
            PDFVersion pDFVersion = base.GetEntryVersion(entry);
            if (pDFVersion != PDFVersion.None) {
                return pDFVersion;
            }
            // Each of the six keys read by this class's properties maps to PDF20. For example, the
            // key used by EntryCert gives PDF20 when the base returns None, and any other key
            // falls through and returns None.
            if (entry == am.bkh(-420760090)) {
                pDFVersion = PDFVersion.PDF20;
            } else {
                if (entry == am.bkh(-420792333)) {
                    pDFVersion = PDFVersion.PDF20;
                } else {
                    if (entry == am.bkh(-420785624)) {
                        pDFVersion = PDFVersion.PDF20;
                    } else {
                        if (entry == am.bkh(-420785626)) {
                            pDFVersion = PDFVersion.PDF20;
                        } else {
                            if (entry == am.bkh(-420791876)) {
                                pDFVersion = PDFVersion.PDF20;
                            } else {
                                if (entry == am.bkh(-420804876)) {
                                    pDFVersion = PDFVersion.PDF20;
                                }
                            }
                        }
                    }
                }
            }
            return pDFVersion;
        }
        public override void Validate(Validation validation) {
            try {
                // When Start declines this element, the early return still runs the finally block,
                // so Finish is called and the context is cleared.
                if (validation.Start(this) == false) {
                    return;
                }
                base.Validate(validation);
                // Stored so that the nested array wrappers and the TS check below can reach the
                // same Validation; it is cleared in the outer finally.
                ValidationContext = validation;
                // Each entry's checks are preceded by a Start call with the key that entry's
                // property reads.
                validation.Start(am.bkh(-420760090));
                string text = EntryType;
                // A missing type is accepted here; only a present name that differs from the
                // single expected value is reported.
                if (text != am.bkh(-420790820) && text != null) {
                    validation.ReportIncorrectEntryValue(text);
                }
                validation.Start(am.bkh(-420792333));
                // The getter caches the array in mEntryCert, so the field used below is the same
                // object as this local.
                ArrayElement<StreamElement> arrayElement = EntryCert;
                if (arrayElement != null) {
                    int num = arrayElement.Count;
                    try {
                        // The array holds the context only while its items are validated. The
                        // inner finally resets it even if an item throws, before the outer catch
                        // reports the exception.
                        mEntryCert.ValidationContext = ValidationContext;
                        for (int i = 0; i < num; i++) {
                            StreamElement streamElement = arrayElement[i];
                            // Null items are skipped rather than reported.
                            if (streamElement != null) {
                                streamElement.Validate(validation);
                            }
                        }
                    } finally {
                        mEntryCert.ValidationContext = null;
                    }
                }
                validation.Start(am.bkh(-420785624));
                ArrayElement<StreamElement> arrayElement2 = EntryCRL;
                if (arrayElement2 != null) {
                    int num2 = arrayElement2.Count;
                    try {
                        mEntryCRL.ValidationContext = ValidationContext;
                        for (int j = 0; j < num2; j++) {
                            StreamElement streamElement2 = arrayElement2[j];
                            if (streamElement2 != null) {
                                streamElement2.Validate(validation);
                            }
                        }
                    } finally {
                        mEntryCRL.ValidationContext = null;
                    }
                }
                validation.Start(am.bkh(-420785626));
                ArrayElement<StreamElement> arrayElement3 = EntryOCSP;
                if (arrayElement3 != null) {
                    int num3 = arrayElement3.Count;
                    try {
                        mEntryOCSP.ValidationContext = ValidationContext;
                        for (int k = 0; k < num3; k++) {
                            StreamElement streamElement3 = arrayElement3[k];
                            if (streamElement3 != null) {
                                streamElement3.Validate(validation);
                            }
                        }
                    } finally {
                        mEntryOCSP.ValidationContext = null;
                    }
                }
                validation.Start(am.bkh(-420791876));
                string text2 = EntryTU;
                validation.Start(am.bkh(-420804876));
                StreamElement streamElement4 = EntryTS;
                if (streamElement4 != null) {
                    // A TS stream stored directly in the dictionary, with no Ref, is reported as
                    // not indirect but is still validated.
                    if (streamElement4.Ref == null && ValidationContext != null) {
                        ValidationContext.ReportNotIndirectObject();
                    }
                    streamElement4.Validate(validation);
                }
            } catch (Exception ex) {
                validation.ReportException(this, ex);
            } finally {
                // Runs on every path, including the early return, so the context never outlives
                // this call.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        /// <summary>
        /// Read and written on each access with no caching, unlike the array and stream entries.
        /// </summary>
        public string EntryType {
            get { return GetName(am.bkh(-420760090)); }
            set { SetName(am.bkh(-420760090), value); }
        }
        public ArrayElement<StreamElement> EntryCert {
            get {
                // A null result leaves the field null, so the lookup repeats on each access until
                // the entry exists.
                if (mEntryCert == null) {
                    mEntryCert = GetArrayElement<StreamElement>(am.bkh(-420792333), false, false, false, null);
                }
                return mEntryCert;
            }
            // The wrapper returned by SetArrayElement replaces the cache, which keeps the field in
            // step with the dictionary.
            set { mEntryCert = SetArrayElement<StreamElement>(am.bkh(-420792333), false, false, false, null, value); }
        }
        public ArrayElement<StreamElement> EntryCRL {
            get {
                if (mEntryCRL == null) {
                    // Passes true as the first flag where EntryCert passes false; otherwise the
                    // calls match.
                    mEntryCRL = GetArrayElement<StreamElement>(am.bkh(-420785624), true, false, false, null);
                }
                return mEntryCRL;
            }
            set { mEntryCRL = SetArrayElement<StreamElement>(am.bkh(-420785624), true, false, false, null, value); }
        }
        public ArrayElement<StreamElement> EntryOCSP {
            get {
                if (mEntryOCSP == null) {
                    mEntryOCSP = GetArrayElement<StreamElement>(am.bkh(-420785626), true, false, false, null);
                }
                return mEntryOCSP;
            }
            set { mEntryOCSP = SetArrayElement<StreamElement>(am.bkh(-420785626), true, false, false, null, value); }
        }
        /// <summary>
        /// A text string rather than a name, read with GetString and never cached.
        /// </summary>
        public string EntryTU {
            get { return GetString(am.bkh(-420791876)); }
            set { SetString(am.bkh(-420791876), value); }
        }
        public StreamElement EntryTS {
            get {
                if (mEntryTS == null) {
                    // A single stream, fetched with GetElement and cached in the same way as the
                    // arrays.
                    mEntryTS = GetElement<StreamElement>(am.bkh(-420804876), true, null);
                }
                return mEntryTS;
            }
            set { mEntryTS = SetElement<StreamElement>(am.bkh(-420804876), true, null, value); }
        }
        /// <summary>
        /// Drops all four cached wrappers after the base cache is cleared, so the next getter call
        /// rebuilds them from the dictionary. The string and name properties need no reset because
        /// they are never cached.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryCert = null;
            mEntryCRL = null;
            mEntryOCSP = null;
            mEntryTS = null;
        }
    }
}
