/*
 * Wraps one node of a PDF number tree, whose dictionary holds Kids pointing to child nodes or a
 * Nums array of alternating integer keys and values, plus an optional two-item Limits range. Array
 * entries are wrapped lazily through factory callbacks. KidsFactory builds child nodes and passes
 * down this node's ElementFactory, and NumsFactory picks a plain element for keys and a T for
 * values. Validate recurses through the kids, checks that Nums pairs up with the right item types,
 * and checks that Limits has two items.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {

    //  Number Tree Node Element

    public class NumberTreeNodeElement<T> : TreeNodeElement where T : Element, new() {

        #region Setup

        //  NumberTreeNodeElement.Kids

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ArrayElement<NumberTreeNodeElement<T>> kids;

        //  Nums

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ArrayElement<Element> nums;

        //  NumberTreeNodeElement.Limits

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private AtomicArrayElement<int> limits;


        /// <summary>
        /// Tree nodes default to indirect objects unless the relation constructor's options say
        /// otherwise.
        /// </summary>
        public NumberTreeNodeElement(): base(){
            Indirect = true;
        }

        public NumberTreeNodeElement(Atom atom, IndirectObject host): this(){
            if (!Assign(atom, host)){
                throw new System.ArgumentException(am.bkh(-420744256));
            }
        }

        public NumberTreeNodeElement(IndirectObject obj): this(){
            if (!Assign(obj)){
                throw new System.ArgumentException(am.bkh(-420744436));
            }
        }

        public NumberTreeNodeElement(Element relation, CreationOptions options = CreationOptions.Default): this(){
            if (options == CreationOptions.Indirect){ Indirect = true; }
            if (options == CreationOptions.Direct){ Indirect = false; }
            Create(relation.Host);
        }

        //  Return the version in which an entry was introduced

        public override PDFVersion GetEntryVersion(string entry){
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.None) return v;

            // All three tree keys need PDF 1.0; keys the base class knows keep its version.
            if (
                entry == "Kids" ||
                entry == "Nums" ||
                entry == "Limits"
            ){
                return PDFVersion.PDF10;
            }

            return PDFVersion.None;
        }

        //  Key validation logic. PDF 1.7 (ISO 32000-1:2008) 7.9.7.

        public override void Validate(Validation validation){
            try {
                if (!validation.Start(this)){ return; }
                base.Validate(validation);

                ValidationContext = validation;

                validation.Start("Kids");

                // Each non-null kid is validated recursively; a kid the factory could not build is
                // null and is skipped.
                ArrayElement<NumberTreeNodeElement<T>> kids = EntryKids;
                if (kids != null){
                    try {
                        kids.ValidationContext = validation;
                        int n = kids.Count;
                        for (int i = 0; i < n; i ++){
                            NumberTreeNodeElement<T> kid = kids[i];
                            if (kid != null){
                                kid.Validate(validation);
                            }
                        }
                    } finally {
                        kids.ValidationContext = null;
                    }
                }

                validation.Start("Nums");

                ArrayElement<Element> nums = EntryNums;
                if (nums != null){
                    try {
                        nums.ValidationContext = validation;
                        int countNums = nums.Count;
                        // Nums must hold key and value pairs, so an odd count such as 3 is
                        // reported with the counts 3 and 4; the items are still checked after
                        // that.
                        if (countNums % 2 == 1){
                            validation.ReportIncorrectNumberOfEntries(countNums, countNums + 1);
                        }
                        for (int i = 0; i < countNums; i ++){
                            Element element = nums[i];
                            if (element != null){
                                // Even positions are keys: each is marked as seen and must be a
                                // number atom, or else its actual atom type is reported.
                                if (i % 2 == 0){
                                    validation.Start(i);
                                    validation.Seen(element.Ref);
                                    if (element.NumAtom == null){
                                        validation.ReportIncorrectItemType(typeof(NumAtom).Name, element.Atom.GetType().Name, element.Atom);
                                    }
                                }
                                // Odd positions are values: a value that is a T is validated in
                                // turn, and any other element is reported with T as the expected
                                // type.
                                if (i % 2 == 1){
                                    if (element as T != null){ element.Validate(validation); }
                                    else {
                                        validation.Start(i);
                                        validation.ReportIncorrectItemType(typeof(T).Name, element.GetType().Name, element.Atom);
                                    }
                                }
                            }
                        }
                    } finally {
                        nums.ValidationContext = null;
                    }
                }

                validation.Start("Limits");

                IList<int> limits = EntryLimits;
                if (limits != null){
                    try {
                        this.limits.ValidationContext = validation;
                        int n = limits.Count;
                        // Limits must have exactly two items; any other count is reported.
                        if (n != 2){
                            validation.ReportIncorrectNumberOfEntries(2, n);
                        }
                        for (int i = 0; i < n; i ++){
                            _ = limits[i];
                            // Not required to validate further
                        }
                    } finally {
                        this.limits.ValidationContext = null;
                    }
                }
            } catch (Exception e){
                validation.ReportException(this, e);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion

        #region API (Kids)
        //  NumberTreeNodeElement Kids

        public ArrayElement<NumberTreeNodeElement<T>> EntryKids {
            get {
                // Items are wrapped by KidsFactory, so each one becomes a typed child node.
                if (kids == null){ kids = GetArrayElement<NumberTreeNodeElement<T>>("Kids", false, false, false, KidsFactory); }
                return kids;
            }
            set { kids = SetArrayElement<NumberTreeNodeElement<T>>("Kids", false, false, false, KidsFactory, value); }
        }

        private Element KidsFactory(Atom a, IndirectObject obj, object i){
            obj.Resolve(a);

            //  Attempt to create a NumberTreeNodeElement<T> at this position in the tree.
            NumberTreeNodeElement<T> node = new NumberTreeNodeElement<T>();
            // The node is kept only if Assign accepts the atom; otherwise null is returned and
            // that array entry stays empty. A child shares this node's ElementFactory, so custom
            // value handling reaches every level of the tree.
            if (node.Assign(a, obj)){
                node.ElementFactory = ElementFactory;
                return node;
            }

            return null;
        }

        #endregion
        #region API (Nums)
        //  NumberTreeNodeElement Nums

        public ArrayElement<Element> EntryNums {
            get {
                if (nums == null){ nums = GetArrayElement<Element>("Nums", false, false, false, NumsFactory); }
                return nums;
            }
            set { nums = SetArrayElement<Element>("Nums", false, false, false, NumsFactory, value); }
        }

        /// <summary>
        /// The index i decides the item's role: in Nums [1 (a) 7 (b)], indexes 0 and 2 are keys and
        /// become plain elements, while 1 and 3 are values. Values go first to a custom
        /// ElementFactory, then to a shared factory for a few value types, and otherwise to a new
        /// T.
        /// </summary>
        private Element NumsFactory(Atom a, IndirectObject obj, object i){
            //  Attempt to create the correct element type.

            if (((int)i) % 2 == 0){
                return new Element(a, obj);
            }

            // A factory inherited from the parent or set by the caller takes priority over every
            // built-in choice.
            if (ElementFactory != null){ return ElementFactory(a, obj, i); }

            // File specifications and the next three listed types go through shared factories
            // instead of a plain new T.
            if (typeof(T) == typeof(FileSpecificationElement)){ return ElementFactories.FileSpecificationFactory(a, obj, i); }

            if (typeof(T) == typeof(RenditionElement)){ return ElementFactories.AutodetectFactory(a, obj, i); }

            if (typeof(T) == typeof(WebCaptureContentSetElement)){ return ElementFactories.AutodetectFactory(a, obj, i); }

            if (typeof(T) == typeof(Element)){ return ElementFactories.AutodetectFactory(a, obj, i); }

            T element = new T();
            // A null return leaves that value empty, and Validate then skips it.
            return element.Assign(a, obj) ? element : null;
        }
        #endregion
        #region API (Limits)
        //  NumberTreeNodeElement Limits

        public IList<int> EntryLimits {
            get {
                // Read as numbers and cached until the setter replaces it.
                if (limits == null){ limits = GetAtomicArrayElement<int>("Limits", false, AtomicTypes.Numbers); }
                return limits;
            }
            set { limits = SetAtomicArrayElement<int>("Limits", AtomicTypes.Numbers, limits, value); }
        }
        #endregion
    }
}
