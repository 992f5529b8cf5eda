/*
 * Represents one node of a string-keyed tree stored in a PDF dictionary. The node exposes three
 * entries: an array of child nodes, a flat array of alternating keys and values, and a two-string
 * range. Each array is read lazily through a factory and cached in a field. KidsFactory builds
 * child nodes and hands this node's ElementFactory down, so custom value creation reaches every
 * level. NamesFactory uses the array index to decide whether an item is a key or a value of type
 * T. Validate walks the same three entries in order, recursing into children and reporting
 * problems to the Validation object instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
namespace WebAlvetor.ABCpdf12.Elements {
    public class NameTreeNodeElement<T> : TreeNodeElement where T : Element, new() {
        /// <summary>
        /// Cache for EntryKids; it stays null until the getter first reads the array, and it holds
        /// whatever the setter stores.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ArrayElement<NameTreeNodeElement<T>> mEntryKids;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ArrayElement<Element> mEntryNames;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AtomicArrayElement<string> mEntryLimits;

        /// <summary>
        /// New nodes default to indirect, so the relation constructor changes this only when Direct
        /// is requested.
        /// </summary>
        public NameTreeNodeElement() {
            Indirect = true;
        }
        /// <summary>
        /// Wraps an existing atom and throws ArgumentException when Assign rejects it, so a node
        /// built this way is always assigned.
        /// </summary>
        public NameTreeNodeElement(Atom atom, IndirectObject host) : this() {
            if (!Assign(atom, host)) {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }
        public NameTreeNodeElement(IndirectObject obj) : this() {
            if (!Assign(obj)) {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }
        /// <summary>
        /// Creates a new node in the same host as relation; CreationOptions.Default keeps the
        /// indirect setting from the parameterless constructor.
        /// </summary>
        public NameTreeNodeElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            Create(relation.Host);
        }

        /// <summary>
        /// The base class is asked first. Only when it returns None are the three keys of this node
        /// mapped to PDF 1.0; any other key stays None.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion pDFVersion = base.GetEntryVersion(entry);
            if (pDFVersion != PDFVersion.None) {
                return pDFVersion;
            }
            if (entry == am.bkh(-420772470) || entry == am.bkh(-420772438) || entry == am.bkh(-420797061)) {
                return PDFVersion.PDF10;
            }
            return PDFVersion.None;
        }
        public override void Validate(Validation validation) {
            try {
                // Returning here still runs the finally block, so Finish is called and
                // ValidationContext is cleared even when Start refuses the node.
                if (!validation.Start(this)) {
                    return;
                }
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkh(-420772470));
                // Each non-null child is validated recursively with the same Validation object.
                // The array's context is cleared in finally even if a child throws.
                ArrayElement<NameTreeNodeElement<T>> entryKids = EntryKids;
                if (entryKids != null) {
                    try {
                        entryKids.ValidationContext = validation;
                        int num = entryKids.Count;
                        for (int i = 0; i < num; i++) {
                            NameTreeNodeElement<T> nameTreeNodeElement = entryKids[i];
                            if (nameTreeNodeElement != null) {
                                nameTreeNodeElement.Validate(validation);
                            }
                        }
                    }
                    finally {
                        entryKids.ValidationContext = null;
                    }
                }
                validation.Start(am.bkh(-420772438));
                ArrayElement<Element> entryNames = EntryNames;
                if (entryNames != null) {
                    try {
                        entryNames.ValidationContext = validation;
                        int num2 = entryNames.Count;
                        // Keys and values alternate, so an odd count means the last key has no
                        // value. For example, 5 items are reported against the 6 that would
                        // complete the last pair.
                        if (num2 % 2 == 1) {
                            validation.ReportIncorrectNumberOfEntries(num2, num2 + 1);
                        }
                        for (int j = 0; j < num2; j++) {
                            Element element = entryNames[j];
                            if (element == null) {
                                continue;
                            }
                            // Even indices are keys: the position and the key's reference are
                            // recorded, and a key without a string atom is reported as the wrong
                            // item type.
                            if (j % 2 == 0) {
                                validation.Start(j);
                                validation.Seen(element.Ref);
                                if (element.StringAtom == null) {
                                    validation.ReportIncorrectItemType(typeof(NameAtom).Name, element.Atom.GetType().Name, element.Atom);
                                }
                            }
                            // Odd indices are values. A value of type T validates itself; anything
                            // else is reported with T's name as the expected type.
                            if (j % 2 != 1) {
                                continue;
                            }
                            if (element is T) {
                                element.Validate(validation);
                                continue;
                            }
                            validation.Start(j);
                            validation.ReportIncorrectItemType(typeof(T).Name, element.GetType().Name, element.Atom);
                        }
                    }
                    finally {
                        entryNames.ValidationContext = null;
                    }
                }
                validation.Start(am.bkh(-420797061));
                IList<string> entryLimits = EntryLimits;
                // The getter above stores its result in mEntryLimits, so the field is non-null
                // here and can carry the validation context.
                if (entryLimits != null) {
                    try {
                        mEntryLimits.ValidationContext = validation;
                        int num3 = entryLimits.Count;
                        // A range must hold exactly two strings; any other count is reported, and
                        // the loop still visits every item present.
                        if (num3 != 2) {
                            validation.ReportIncorrectNumberOfEntries(2, num3);
                        }
                        for (int k = 0; k < num3; k++) {
                            _ = entryLimits[k];
                        }
                    }
                    finally {
                        mEntryLimits.ValidationContext = null;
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
        /// <summary>
        /// Child nodes, built by KidsFactory on first read and cached until set again.
        /// </summary>
        public ArrayElement<NameTreeNodeElement<T>> EntryKids {
            get {
                if (mEntryKids == null) {
                    mEntryKids = GetArrayElement<NameTreeNodeElement<T>>(am.bkh(-420772470), false, false, false, KidsFactory);
                }
                return mEntryKids;
            }
            set {
                mEntryKids = SetArrayElement(am.bkh(-420772470), false, false, false, KidsFactory, value);
            }
        }
        /// <summary>
        /// Resolves the atom in its host before assigning it to a new child node. The child gets
        /// this node's ElementFactory, so the same value creation applies at every depth. Returns
        /// null when the atom cannot be assigned.
        /// </summary>
        private Element KidsFactory(Atom atom, IndirectObject host, object position) {
            host.Resolve(atom);
            NameTreeNodeElement<T> nameTreeNodeElement = new NameTreeNodeElement<T>();
            if (nameTreeNodeElement.Assign(atom, host)) {
                nameTreeNodeElement.ElementFactory = ElementFactory;
                return nameTreeNodeElement;
            }
            return null;
        }
        /// <summary>
        /// Flat key/value array; NamesFactory picks each item's element type from its position.
        /// </summary>
        public ArrayElement<Element> EntryNames {
            get {
                if (mEntryNames == null) {
                    mEntryNames = GetArrayElement<Element>(am.bkh(-420772438), false, false, false, NamesFactory);
                }
                return mEntryNames;
            }
            set {
                mEntryNames = SetArrayElement(am.bkh(-420772438), false, false, false, NamesFactory, value);
            }
        }
        /// <summary>
        /// position must be a boxed int index. Even positions give a plain Element for the key. For
        /// odd positions a custom ElementFactory is used first. Otherwise FileSpecificationElement
        /// gets its own factory; RenditionElement, WebCaptureContentSetElement and Element get the
        /// autodetecting factory. Any other T is created and assigned directly, giving null if
        /// Assign fails. For example, position 3 is odd, so with no ElementFactory and T =
        /// FileSpecificationElement, the file-specification factory builds the value.
        /// </summary>
        private Element NamesFactory(Atom atom, IndirectObject host, object position) {
            if ((int)position % 2 == 0) {
                return new Element(atom, host);
            }
            if (ElementFactory != null) {
                return ElementFactory(atom, host, position);
            }
            if (typeof(T) == typeof(FileSpecificationElement)) {
                return ElementFactories.FileSpecificationFactory(atom, host, position);
            }
            if (typeof(T) == typeof(RenditionElement)) {
                return ElementFactories.AutodetectFactory(atom, host, position);
            }
            if (typeof(T) == typeof(WebCaptureContentSetElement)) {
                return ElementFactories.AutodetectFactory(atom, host, position);
            }
            if (typeof(T) == typeof(Element)) {
                return ElementFactories.AutodetectFactory(atom, host, position);
            }
            T val = new T();
            return (Element)(object)(val.Assign(atom, host) ? val : ((T)null));
        }
        /// <summary>
        /// Two-string range, read as an atomic string array and cached. The setter passes the
        /// current cache to SetAtomicArrayElement along with the new value.
        /// </summary>
        public IList<string> EntryLimits {
            get {
                if (mEntryLimits == null) {
                    mEntryLimits = GetAtomicArrayElement<string>(am.bkh(-420797061), false, AtomicTypes.Strings);
                }
                return mEntryLimits;
            }
            set {
                mEntryLimits = SetAtomicArrayElement(am.bkh(-420797061), AtomicTypes.Strings, mEntryLimits, value);
            }
        }
    }
}
