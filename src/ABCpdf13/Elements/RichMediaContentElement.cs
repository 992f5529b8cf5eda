/*
 * Wraps a dictionary element that groups a name tree of file specifications, an array of
 * configuration elements, an array of view elements and an optional type name. Assign admits only
 * dictionary atoms. Validate checks the type name and then passes the same Validation down to the
 * name tree and to every non-null member of both arrays. Checking this element therefore also
 * checks the configurations and, through them, their instances. Each child is fetched once and
 * cached until ClearCache, and the name tree also has its ElementFactory cleared when it is first
 * read.
 */
using System;
using System.Runtime.InteropServices.ComTypes;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
#pragma warning disable 1591 //warning CS1591: Missing XML comment
namespace WebAlvetor.ABCpdf13.Elements {
    ///<summary>
    /// This type supports the ABCpdf software and is not intended to be used directly from your code.
    ///</summary>
    public class RichMediaContentElement : Element {
        /// <summary>
        /// Leaves Indirect at the base default, unlike RichMediaAnnotationElement and
        /// RichMediaConfigElement.
        /// </summary>
        public RichMediaContentElement()
            : base() {
        }
        public RichMediaContentElement(Atom atom, IndirectObject host)
            : this() {
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkh(-420744256));
        }
        public RichMediaContentElement(IndirectObject obj)
            : this() {
            if (!Assign(obj))
                throw new ArgumentException(am.bkh(-420744436));
        }
        public RichMediaContentElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }
        public override bool Assign(Atom atom, IndirectObject host) {
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        public override object Clone() {
            return Clone<RichMediaContentElement>(this, Indirect);
        }
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != 0)
                return result;
            // All four keys this class reads map to PDF17Extension3 when the base returns zero. No
            // override adds any of them as required.
            if (entry == am.bkh(-420760090) || entry == am.bkh(-420782520) || entry == am.bkh(-420782523) || entry == am.bkh(-420782162))
                result = PDFVersion.PDF17Extension3;
            return result;
        }
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkh(-420760090));
                {
                    var item = EntryType;
                    // The one accepted type value is the same string the annotation element uses
                    // as its content key. A missing type passes.
                    if (item != am.bkh(-420794297) && item != null)
                        validation.ReportIncorrectEntryValue(item);
                }
                validation.Start(am.bkh(-420782520));
                // The name tree has no presence check and is validated only when it exists.
                if (EntryAssets != null)
                    EntryAssets.Validate(validation);
                validation.Start(am.bkh(-420782523));
                {
                    var item = EntryConfigurations;
                    if (item != null) {
                        var i = 0;
                        // Count is taken once before the loop, and null members are skipped.
                        var i1 = item.Count;
                        try {
                            // The getter has filled this field, so it refers to the array held in
                            // item. Its context is cleared in finally even when a configuration's
                            // Validate throws.
                            mEntryConfigurations.ValidationContext = ValidationContext;
                            while (i < i1) {
                                var item1 = item[i];
                                if (item1 != null)
                                    item1.Validate(validation);
                                ++i;
                            }
                        } finally {
                            mEntryConfigurations.ValidationContext = null;
                        }
                    }
                }
                validation.Start(am.bkh(-420782162));
                {
                    var item = EntryViews;
                    if (item != null) {
                        var i = 0;
                        var i1 = item.Count;
                        try {
                            // Same handover as for the configurations, applied to the views array,
                            // whose context is likewise reset in finally.
                            mEntryViews.ValidationContext = ValidationContext;
                            while (i < i1) {
                                var item1 = item[i];
                                if (item1 != null)
                                    item1.Validate(validation);
                                ++i;
                            }
                        } finally {
                            mEntryViews.ValidationContext = null;
                        }
                    }
                }
            } catch (Exception ex) {
                // An exception from any child stops the remaining entries and is reported against
                // this element.
                validation.ReportException(this, ex);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        public string EntryType {
            get { return GetName(am.bkh(-420760090)); }
            set { SetName(am.bkh(-420760090), value); }
        }
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected NameTreeNodeElement<FileSpecificationElement> mEntryAssets;
        public NameTreeNodeElement<FileSpecificationElement> EntryAssets {
            get {
                if (mEntryAssets == null) {
                    mEntryAssets = GetElement<NameTreeNodeElement<FileSpecificationElement>>(am.bkh(-420782520), false, null);
                    // ElementFactory is nulled only for a tree read here, once per cache fill. A
                    // tree assigned through the setter keeps whatever factory it already has.
                    if (mEntryAssets != null)
                        mEntryAssets.ElementFactory = null;
                }
                return mEntryAssets;
            }
            set {
                mEntryAssets = SetElement<NameTreeNodeElement<FileSpecificationElement>>(am.bkh(-420782520), false, null, value);
            }
        }
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<RichMediaConfigElement> mEntryConfigurations;
        public ArrayElement<RichMediaConfigElement> EntryConfigurations {
            get {
                if (mEntryConfigurations == null)
                    mEntryConfigurations = GetArrayElement<RichMediaConfigElement>(am.bkh(-420782523), true, false, false, null);
                return mEntryConfigurations;
            }
            set {
                // The setter passes the same key and flags as the getter, and the cached field
                // takes the returned array.
                mEntryConfigurations = SetArrayElement<RichMediaConfigElement>(am.bkh(-420782523), true, false, false, null, value);
            }
        }
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<D3DViewElement> mEntryViews;
        public ArrayElement<D3DViewElement> EntryViews {
            get {
                if (mEntryViews == null)
                    mEntryViews = GetArrayElement<D3DViewElement>(am.bkh(-420782162), true, false, false, null);
                return mEntryViews;
            }
            set {
                mEntryViews = SetArrayElement<D3DViewElement>(am.bkh(-420782162), true, false, false, null, value);
            }
        }
        /// <summary>
        /// Clearing mEntryAssets means the next get fetches the tree again and repeats the
        /// ElementFactory reset.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryAssets = null;
            mEntryConfigurations = null;
            mEntryViews = null;
        }
    }
}
#pragma warning restore 1591
