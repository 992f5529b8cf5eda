using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Elements
{
    #region NumberTreeNodeElement

    /// <summary>
    /// Represents an <c>Number Tree Node element object reference</c> (p. 101).
    /// </summary>
    public class NumberTreeNodeElement<T> : TreeNodeElement
        where T : Element, new()
    {
        #region Constructors

        /// <summary>
        /// Initializes a new <c>NumberTreeNodeElement</c> instance.
        /// </summary>
        public NumberTreeNodeElement()
        {
            // Tree nodes default to indirect objects.
            this.Indirect = true;
        }

        /// <summary>
        /// Copy Constructor.
        /// </summary>
        /// <param name="atom">The atom this element uses.</param>
        /// <param name="host">The indirect object containing this element.</param>
        public NumberTreeNodeElement(Atom atom, Objects.IndirectObject host)
            : this()
        {
            if (!this.Assign(atom, host)) { throw new ArgumentException(WebAlvetor.ABCpdf14.Internal.LanguageSupport.kill(-420744256)); }
        }

        /// <summary>
        /// Copy Constructor.
        /// </summary>
        /// <param name="obj">The indirect object containing this element.</param>
        public NumberTreeNodeElement(Objects.IndirectObject obj)
            : this()
        {
            if (!this.Assign(obj)) { throw new ArgumentException(WebAlvetor.ABCpdf14.Internal.LanguageSupport.kill(-420744436)); }
        }

        /// <summary>
        /// Creation Constructor.
        /// </summary>
        /// <param name="relation">An object with the correct relation to the target.</param>
        /// <param name="options">Creation options.</param>
        public NumberTreeNodeElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            if (options == CreationOptions.Indirect) { this.Indirect = true; }
            if (options == CreationOptions.Direct) { this.Indirect = false; }
            this.Create(relation.Host);
        }

        #endregion

        #region Key Version Information

        /// <summary>
        /// Retrieves the PDF version at which the given dictionary entry was added. If the element has no such entry or the
        /// PDF version is not important, <c>None</c> is returned.
        /// </summary>
        /// <param name="entry">The dictionary entry.</param>
        /// <returns>The PDF version at which the given dictionary entry was added.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None) { return version; }
            // The three node entries share PDF 1.0 as their version.
            if (entry == "Kids" || entry == "Nums" || entry == "Limits") { return PDFVersion.PDF10; }
            return PDFVersion.None;
        }

        #endregion

        #region Validation

        /// <summary>
        /// Implements validation.
        /// </summary>
        /// <param name="validation">Validation methods.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                this.ValidationContext = validation;

                //parse optional Kids values
                validation.Start("Kids");
                ArrayElement<NumberTreeNodeElement<T>> eKids = this.EntryKids;
                if (eKids != null)
                {
                    try
                    {
                        eKids.ValidationContext = validation;
                        int c = eKids.Count;
                        for (int i = 0; i < c; i++)
                        {
                            NumberTreeNodeElement<T> item = eKids[i];
                            // Null kids are skipped so that an unreadable child does not stop
                            // validation of the siblings.
                            if (item != null) { item.Validate(validation); }
                        }
                    }
                    finally { eKids.ValidationContext = null; }
                }

                //parse optional Nums values
                validation.Start("Nums");
                ArrayElement<Element> eNums = this.EntryNums;
                if (eNums != null)
                {
                    try
                    {
                        eNums.ValidationContext = validation;
                        int c = eNums.Count;
                        // Nums holds key/value pairs, so an odd count is one short; for 5 items
                        // the report expects 6.
                        if (c % 2 == 1) validation.ReportIncorrectNumberOfEntries(c, c + 1);
                        for (int i = 0; i < c; i++)
                        {
                            Element item = eNums[i];
                            if (item == null) { continue; }
                            if (i % 2 == 0)
                            {
                                //i is an even index so must be a key
                                validation.Start(i);
                                // A key gets start then seen so it is marked visited before its
                                // type is checked.
                                validation.Seen(item.Ref); //we actually want to start, then seen, then finish
                                if (item.NumAtom == null)
                                {
                                    // Keys at even positions must be numbers; any other atom type
                                    // is reported.
                                    validation.ReportIncorrectItemType(typeof(NumAtom).Name, item.Atom.GetType().Name, item.Atom);
                                }
                            }
                            if (i % 2 == 1)
                            {
                                // Values at odd positions of the expected type validate
                                // themselves; others are reported with their actual type.
                                if (item is T) { item.Validate(validation); continue; }
                                validation.Start(i);
                                validation.ReportIncorrectItemType(typeof(T).Name, item.GetType().Name, item.Atom);
                            }
                        }
                    }
                    finally { eNums.ValidationContext = null; }
                }

                //parse optional Limits values
                validation.Start("Limits");
                IList<int> eLimits = this.EntryLimits;
                if (eLimits != null)
                {
                    try
                    {
                        this.limits.ValidationContext = ValidationContext;
                        int c = eLimits.Count;
                        // Limits must hold exactly two numbers, the smallest and largest key of
                        // the node.
                        if (c != 2) validation.ReportIncorrectNumberOfEntries(2, c);
                        for (int i = 0; i < c; i++)
                        {
                            // The read value is unused; reading it triggers parsing and reporting
                            // of non-numeric limits.
                            var item = eLimits[i];
                        }
                    }
                    finally { this.limits.ValidationContext = null; }
                }
            }
            catch (Exception e)
            {
                validation.ReportException(this, e);
            }
            finally
            {
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion

        #region Entries

        #region Kids
        /// <summary>Nested number tree node values</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ArrayElement<NumberTreeNodeElement<T>> kids;
        /// <summary>Nested number tree node values</summary>
        public ArrayElement<NumberTreeNodeElement<T>> EntryKids
        {
            get
            {
                if (this.kids == null) { this.kids = this.GetArrayElement<NumberTreeNodeElement<T>>(am.kill(-420772470), false, false, false, this.kidsFactory); }
                return this.kids;
            }
            set { this.kids = this.SetArrayElement<NumberTreeNodeElement<T>>(am.kill(-420772470), false, false, false, this.kidsFactory, value); }
        }
        private Element kidsFactory(Atom atom, Objects.IndirectObject host, object tag)
        {
            // The child reference is resolved before assignment so the new node wraps the
            // dictionary rather than the reference.
            host.Resolve(atom);
            NumberTreeNodeElement<T> node = new NumberTreeNodeElement<T>();
            // Each child inherits this node's factory, so the same value construction rule applies
            // down the whole tree.
            if (node.Assign(atom, host)) { node.ElementFactory = this.ElementFactory; return node; }
            return null;
        }
        #endregion

        #region Nums
        /// <summary>An array of number-element pairs</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ArrayElement<Element> nums;
        /// <summary>An array of number-element pairs</summary>
        public ArrayElement<Element> EntryNums
        {
            get
            {
                if (this.nums == null) { this.nums = this.GetArrayElement<Element>(am.kill(-420796914), false, false, false, this.numsFactory); }
                return this.nums;
            }
            set { this.nums = this.SetArrayElement<Element>(am.kill(-420796914), false, false, false, this.numsFactory, value); }
        }
        private Element numsFactory(Atom atom, Objects.IndirectObject host, object tag)
        {
            //keys at even positions get plain elements
            if ((int)tag % 2 == 0) { return new Element(atom, host); }
            // A custom factory takes precedence over every built-in choice for values.
            if (this.ElementFactory != null) { return this.ElementFactory(atom, host, tag); }

            //interleaved types are attempted first, then the type's default construction
            if (typeof(T) == typeof(FileSpecificationElement))
            {
                // Value types that can appear in several forms go through dedicated or
                // autodetecting factories instead of plain construction.
                return ElementFactories.FileSpecificationFactory(atom, host, tag);
            }
            if (typeof(T) == typeof(RenditionElement))
            {
                return ElementFactories.AutodetectFactory(atom, host, tag);
            }
            if (typeof(T) == typeof(WebCaptureContentSetElement))
            {
                return ElementFactories.AutodetectFactory(atom, host, tag);
            }
            if (typeof(T) == typeof(Element))
            {
                return ElementFactories.AutodetectFactory(atom, host, tag);
            }
            T value = new T();
            // When the value cannot be assigned to T, null is returned so the entry reads as
            // missing.
            return (value.Assign(atom, host)) ? value : default(T);
        }
        #endregion

        #region Limits
        /// <summary>Max/min keys in this node</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AtomicArrayElement<int> limits;
        /// <summary>Max/min keys in this node</summary>
        public IList<int> EntryLimits
        {
            get
            {
                if (this.limits == null) { this.limits = this.GetAtomicArrayElement<int>(am.kill(-420797061), false, AtomicTypes.Numbers); }
                return this.limits;
            }
            set { this.limits = this.SetAtomicArrayElement<int>(am.kill(-420797061), AtomicTypes.Numbers, this.limits, value); }
        }
        #endregion

        #endregion
    }

    #endregion

    #region NumberTree

    /// <summary>
    /// Represents an <c>Number Tree element object reference</c> (p. 101).
    /// </summary>
    public class NumberTree<T> : NameOrNumberTree<int, T>
        where T : Element, new()
    {
        #region Construction

        /// <summary>
        /// Creates an instance associated to the given element.
        /// </summary>
        /// <param name="root"></param>
        public NumberTree(NumberTreeNodeElement<T> root)
        {
            // The tree wraps the given node as its root without copying it.
            this.Root = root;
        }

        #endregion
    }
    #endregion
}
