/*
 * Wraps a PDF CMap stream, binding this element to a stream object whose dictionary holds Type,
 * CMapName, CIDSystemInfo, WMode and UseCMap. Create makes a new StreamObject in the host's Soup,
 * and Assign rejects anything not backed by a StreamObject. GetEntryVersion and Validate consult
 * the generic stream wrapper from GetStreamElement before the CMap-specific keys, which covers
 * both kinds of key. The CIDSystemInfo and UseCMap wrappers are cached on first read and dropped
 * by ClearCache.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
    public class CMapStreamElement : Element {

        #region Members

        /// <summary>
        /// CIDSystemInfo is held as a plain Element here rather than a CIDSystemInfoElement, so its
        /// validation is whatever the wrapper returned by GetElement&lt;Element&gt; provides.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryCIDSystemInfo;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryUseCMap;

        #endregion

        #region Constructors

        /// <summary>
        /// A new CMap element starts out indirect unless the Element-based constructor is given
        /// CreationOptions.Direct.
        /// </summary>
        public CMapStreamElement() {
            Indirect = true;
        }

        public CMapStreamElement(Atom atom, IndirectObject host)
            : this() {
            if (!Assign(atom, host)) {
                throw new ArgumentException();
            }
        }

        public CMapStreamElement(IndirectObject obj)
            : this() {
            if (!Assign(obj)) {
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// Create resolves to the override below, so a new CMap gets a fresh StreamObject in the
        /// soup of relation's host.
        /// </summary>
        public CMapStreamElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            Create(relation.Host);
        }

        #endregion

        /// <summary>
        /// Binds this element to a new StreamObject in host.Soup instead of using the base
        /// creation; the result of Assign is not checked here.
        /// </summary>
        protected override void Create(IndirectObject host) {
            Assign(new StreamObject(host.Soup));
        }

        #region Assignment

        /// <summary>
        /// Tests Object rather than Atom, so the element must sit on a stream object; a bare
        /// dictionary object fails, and the constructors throw.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host) {
            return base.Assign(atom, host) && (Object is StreamObject);
        }

        #endregion

        public override object Clone() {
            return Element.Clone(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { "Type", "CMapName", "CIDSystemInfo" });
        }

        /// <summary>
        /// Lookup order is the base class, then the stream wrapper, then the CMap keys. A key the
        /// stream wrapper knows returns its version, CMapName falls through to PDF10, and an
        /// unknown key returns None.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            var result = base.GetEntryVersion(entry);
            if (result != PDFVersion.None)
                return result;

            var el = StreamElement;
            if (el != null) {
                result = el.GetEntryVersion(entry);
                if (result != PDFVersion.None)
                    return result;
            }

            switch (entry) {
                case "Type":
                case "CMapName":
                case "CIDSystemInfo":
                case "WMode":
                case "UseCMap":
                    result = PDFVersion.PDF10;
                    break;
            }

            return result;
        }

        #region Validation

        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) {
                    return;
                }

                base.Validate(validation);

                ValidationContext = validation;

                // Stream-level checks run before the dictionary entries. When no stream wrapper is
                // available, this is reported as a missing required entry and the key checks
                // continue.
                var streamValidationContext = StreamElement;
                if (streamValidationContext != null)
                    streamValidationContext.Validate(validation);
                if (streamValidationContext == null) {
                    validation.ReportMissingRequiredEntry();
                }

                validation.Start("Type");
                {
                    var val = EntryType;
                    if (val == null) {
                        validation.ReportMissingRequiredEntry();
                    }
                    // Type must be the name CMap; a missing value and a wrong value are reported
                    // separately.
                    if (val != null && val != "CMap") {
                        validation.ReportIncorrectEntryValue(val);
                    }
                }

                validation.Start("CMapName");
                {
                    var val = EntryCMapName;
                    if (val == null) {
                        validation.ReportMissingRequiredEntry();
                    }
                }

                validation.Start("CIDSystemInfo");
                {
                    var val = EntryCIDSystemInfo;
                    if (val == null) {
                        validation.ReportMissingRequiredEntry();
                    }
                    if (val != null) {
                        val.Validate(validation);
                    }
                }

                validation.Start("WMode");
                {
                    var val = EntryWMode;
                }

                validation.Start("UseCMap");
                {
                    // UseCMap may be a name or a stream. A name's text is read but not compared
                    // against anything, and either form is then validated.
                    var val = EntryUseCMap;
                    if (val != null) {
                        var nameAtom = val.Atom as NameAtom;
                        if (nameAtom != null) {
                            string strVal = nameAtom.Text;
                        }
                    }
                    if (val != null) {
                        val.Validate(validation);
                    }
                }
            }
            catch (Exception ex) {
                validation.ReportException(this, ex);
            }
            finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion

        /// <summary>
        /// Calls GetStreamElement on every read instead of caching the result, so ClearCache has
        /// nothing to reset for it.
        /// </summary>
        public StreamElement StreamElement {
            get {
                return GetStreamElement();
            }
        }

        #region Entries

        public string EntryType {
            get {
                return GetName("Type");
            }
            set {
                SetName("Type", value);
            }
        }

        public string EntryCMapName {
            get {
                return GetName("CMapName");
            }
            set {
                SetName("CMapName", value);
            }
        }

        public Element EntryCIDSystemInfo {
            get {
                if (mEntryCIDSystemInfo == null) {
                    mEntryCIDSystemInfo = GetElement<Element>("CIDSystemInfo");
                }
                return mEntryCIDSystemInfo;
            }
            set {
                mEntryCIDSystemInfo = SetElement<Element>("CIDSystemInfo", false, null, value);
            }
        }

        public int? EntryWMode {
            get {
                return GetNum("WMode");
            }
            set {
                SetNum("WMode", value);
            }
        }

        public Element EntryUseCMap {
            get {
                if (mEntryUseCMap == null) {
                    // Resolves the raw entry so that a referenced name is still a name. A name
                    // wraps the unresolved atom, and any other value is read as a stream. An
                    // absent entry leaves the field null, so the lookup repeats on the next read.
                    var at = DictAtom["UseCMap"];
                    var resolved = Host.Resolve(at);
                    if (resolved != null) {
                        if (resolved is NameAtom) {
                            mEntryUseCMap = new Element(at, Host);
                        }
                        else {
                            mEntryUseCMap = GetElement<StreamElement>("UseCMap", true);
                        }
                    }
                }
                return mEntryUseCMap;
            }
            set {
                // The storage form follows the value, as in CIDFontElement.EntryCIDToGIDMap. A
                // name is passed with false, a StreamElement or any other non-null element with
                // true, and null with no factory.
                if (value != null && value.Atom is NameAtom) {
                    mEntryUseCMap = SetElement<Element>("UseCMap", false, ElementFactories.AutodetectFactory, value);
                }
                else if (value is StreamElement) {
                    mEntryUseCMap = SetElement<StreamElement>("UseCMap", true, null, value as StreamElement);
                }
                else if (value != null) {
                    mEntryUseCMap = SetElement<Element>("UseCMap", true, ElementFactories.AutodetectFactory, value);
                }
                else {
                    mEntryUseCMap = SetElement<Element>("UseCMap", false, null, null);
                }
            }
        }

        #endregion

        /// <summary>
        /// Drops both cached wrappers after the base clears its own, so the next reads rebuild them
        /// from the stream dictionary.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryCIDSystemInfo = null;
            mEntryUseCMap = null;
        }
    }
}
