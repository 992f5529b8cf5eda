using System;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
namespace WebAlvetor.ABCpdf11.Elements
{
    /**<summary>Encapsulates an outline item element dictionary in a PDF document.</summary>*/
    public class OutlineItemElement : Element
    {
        #region ctors
        /// <summary>
        /// Outline items are created as indirect objects by default, because Prev, Next, First and
        /// Last links to them are validated as indirect references.
        /// </summary>
        public OutlineItemElement() { Indirect = true; }
        /**<summary>Create a typed element of a particular atom.
	        If the atom isn't a dictionary then an ArgumentException is thrown.
	        </summary>
	        <param name="atom">The atom to get the element from.</param>
	        <param name="host">The parent object of atom.</param>
	        */
        public OutlineItemElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
        {
            // Assign fails unless the atom resolves to a dictionary, so a failed assignment here
            // means a non-dictionary atom.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }
        /**<summary>Create a typed element of this object.
            If the object isn't a dictionary then an ArgumentException is thrown.
            </summary>
            <param name="obj">The object containing the atom.</param>
            */
        public OutlineItemElement(Objects.IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }
        /**<summary>Creates a OutlineItemElement relative to an existing element. Note that the new element will not
	        be linked into within the existing structure by default.
	        </summary>
	        <param name="relation">Element within the same document object as the desired new element.</param>
	        */
        public OutlineItemElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default options leave the indirect setting from the parameterless constructor, so
            // the item is still created indirect.
            if (options == CreationOptions.Indirect) { Indirect = true; }
            if (options == CreationOptions.Direct) { Indirect = false; }
            // The new dictionary is created in the relation's host document but is not linked into
            // the outline tree; the caller must set Parent, Prev, Next and the parent's First and
            // Last.
            Create(relation.Host);
        }
        #endregion
        /**<summary>Assigns a element from a particular atom and a parent object.</summary>
        <param name="atom">The atom to assign from.</param>
        <param name="host">The parent object of atom.</param>
        <returns>True if the assignment was successful, otherwise false.</returns>*/
        public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
        {
            // The base assignment runs first, so Atom is set before it is checked to be a
            // dictionary; a non-dictionary atom returns false even though the base call succeeded.
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        public override object Clone()
        {
            return Element.Clone<OutlineItemElement>(this, Indirect);
        }
        /**<summary>Method generating a list of entries that are required for a object of this element.</summary>
        <param name="entries">List of entries to be added to.</param>
        */
        internal override void GetRequiredEntries(List<string> entries)
        {
            // Base entries come first and this type's required entries are appended, so the list
            // can hold duplicates if the base already names one of them.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { am.bkh(-420791237), am.bkh(-420760770), am.bkh(-420805408), am.bkh(-420744381), am.bkh(-420796813), am.bkh(-420784120), am.bkh(-420784121) });
        }
        /**<summary>Gets the version of the PDF specification that the given entry began to be supported.</summary>
		<param name="entry">The dictionary entry name.</param>
		<returns>The version of the PDF specification that the given entry began to be supported.</returns>
		*/
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version known to the base class takes precedence over the table below. An entry
            // matching none of the names below stays Undefined.
            PDFVersion ver = base.GetEntryVersion(entry);
            if (ver != PDFVersion.Undefined) { return ver; }
            if (entry == am.bkh(-420791237)) { ver = PDFVersion.PDF10; }
            else if (entry == am.bkh(-420760770)) { ver = PDFVersion.PDF10; }
            else if (entry == am.bkh(-420805408)) { ver = PDFVersion.PDF10; }
            else if (entry == am.bkh(-420744381)) { ver = PDFVersion.PDF10; }
            else if (entry == am.bkh(-420796813)) { ver = PDFVersion.PDF10; }
            else if (entry == am.bkh(-420784120)) { ver = PDFVersion.PDF10; }
            else if (entry == am.bkh(-420784121)) { ver = PDFVersion.PDF10; }
            else if (entry == am.bkh(-420798415)) { ver = PDFVersion.PDF10; }
            else if (entry == am.bkh(-420750951)) { ver = PDFVersion.PDF11; }
            else if (entry == am.bkh(-420784013)) { ver = PDFVersion.PDF13; }
            else if (entry == am.bkh(-420743548)) { ver = PDFVersion.PDF14; }
            else if (entry == am.bkh(-420757864)) { ver = PDFVersion.PDF14; }
            return ver;
        }
        /**<summary>Validates the required entries and values of the object.</summary>*/
        public override void Validate(Validation validation)
        {
            try
            {
                // Start returns false when this element should not be validated now, which stops
                // recursion through the Parent, Prev and Next links that point back at items
                // already being checked.
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                // Child checks below report non-indirect references through ValidationContext, so
                // it must be set before them and is cleared in the finally block.
                ValidationContext = validation;
                validation.Start(am.bkh(-420791237));
                if (EntryTitle == null) { validation.ReportMissingRequiredEntry(); }
                validation.Start(am.bkh(-420760770));
                {
                    Element Parent = EntryParent;
                    if (Parent != null) { Parent.Validate(validation); }
                }
                validation.Start(am.bkh(-420805408));
                {
                    OutlineItemElement Prev = EntryPrev;
                    if (Prev != null)
                    {
                        // Prev, Next, First and Last must be indirect references; a direct
                        // dictionary here is reported but still validated.
                        if (Prev.Ref == null && ValidationContext != null) { ValidationContext.ReportNotIndirectObject(); }
                        Prev.Validate(validation);
                    }
                }
                validation.Start(am.bkh(-420744381));
                {
                    OutlineItemElement Next = EntryNext;
                    if (Next != null)
                    {
                        if (Next.Ref == null && ValidationContext != null) { ValidationContext.ReportNotIndirectObject(); }
                        Next.Validate(validation);
                    }
                }
                validation.Start(am.bkh(-420796813));
                {
                    OutlineItemElement First = EntryFirst;
                    if (First != null)
                    {
                        if (First.Ref == null && ValidationContext != null) { ValidationContext.ReportNotIndirectObject(); }
                        First.Validate(validation);
                    }
                }
                validation.Start(am.bkh(-420784120));
                {
                    OutlineItemElement Last = EntryLast;
                    if (Last != null)
                    {
                        if (Last.Ref == null && ValidationContext != null) { ValidationContext.ReportNotIndirectObject(); }
                        Last.Validate(validation);
                    }
                }
                validation.Start(am.bkh(-420784121));
                {
                    // Count is read only so that an unreadable value fails inside the try block
                    // and is reported as an exception. Its value is not checked.
                    int? EntryCount = this.EntryCount;
                }
                validation.Start(am.bkh(-420798415));
                {
                    Element Dest = EntryDest;
                    // A name or string destination is a named destination. Its text is read but
                    // not checked, and only the generic element validation runs on it.
                    if (Dest != null && Dest.Atom is Atoms.NameAtom)
                    {
                        string v = ((NameAtom)Dest.Atom).Text;
                    }
                    if (Dest != null && Dest.Atom is Atoms.StringAtom)
                    {
                        string v = ((StringAtom)Dest.Atom).Text;
                    }
                    if (Dest != null && Dest is Element) { Dest.Validate(validation); }
                }
                validation.Start(am.bkh(-420750951));
                {
                    ActionElement A = EntryA;
                    if (A != null) { A.Validate(validation); }
                }
                validation.Start(am.bkh(-420784013));
                {
                    Element SE = EntrySE;
                    if (SE != null && SE is Element)
                    {
                        if (SE.Ref == null && ValidationContext != null) { ValidationContext.ReportNotIndirectObject(); }
                        SE.Validate(validation);
                    }
                }
                validation.Start(am.bkh(-420743548));
                {
                    // Colour must have exactly three components, each between 0 and 1. For
                    // example, [1 0.5 0] passes, [1.2 0 0] reports 1.2, and a two-item array
                    // reports the count and then checks both items.
                    IList<double> C = EntryC;
                    if (C != null)
                    {
                        int Count;
                        int i;
                        Count = C.Count;
                        if (Count != 3) { validation.ReportIncorrectNumberOfEntries(3, Count); }
                        try
                        {
                            // The array element reports through this item's context only while its
                            // values are read, and the finally block detaches it even if reading
                            // throws.
                            mEntryC.ValidationContext = ValidationContext;
                            for (i = 0; i < Count; i++)
                            {
                                double Value = C[i];
                                if (Value < 0) { validation.ReportIncorrectEntryValue(Value.ToString()); }
                                if (Value > 1) { validation.ReportIncorrectEntryValue(Value.ToString()); }
                            }
                        }
                        finally { mEntryC.ValidationContext = null; }
                    }
                }
                validation.Start(am.bkh(-420757864));
                {
                    // F is read so that a malformed value is reported. Any integer flag value is
                    // accepted.
                    int? EntryF = this.EntryF;
                }
            }
            catch (Exception ex)
            {
                // An exception stops the remaining entry checks but is reported against this
                // element rather than propagated.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                // Finish is paired with every Start, including the early return when Start(this)
                // is false.
                validation.Finish(this);
            }
        }
        #region PDFEntries
        /**<summary>The entry Title</summary>
        Required
        Text string
        The text to be displayed on the screen for this item.*/
        public string EntryTitle { get { return GetString(am.bkh(-420791237)); } set { SetString(am.bkh(-420791237), value); } }
        /**<summary>The entry Parent</summary>
        Required
        Dictionary
        The parent of this item in the outline hierarchy. The parent of a top-level item is the outline dictionary itself.*/
        public Element EntryParent
        {
            get
            {
                // The resolved parent is cached until ClearCache, so edits to the underlying
                // dictionary made elsewhere are not seen until then.
                if (mEntryParent == null)
                {
                    Atoms.Atom parent = DictAtom[am.bkh(-420760770)];
                    Atoms.Atom atom = Host.Resolve(parent);
                    if (atom != null)
                    {
                        // A parent dictionary without its own Parent entry is taken to be the
                        // outline root. Any other parent is treated as another outline item.
                        if (atom is DictAtom && ((DictAtom)atom)[am.bkh(-420760770)] == null)
                        {
                            mEntryParent = this.GetElement<OutlineElement>(am.bkh(-420760770), true);
                        }
                        else
                        {
                            mEntryParent = this.GetElement<OutlineItemElement>(am.bkh(-420760770), true);
                        }
                    }
                }
                return mEntryParent;
            }
            set
            {
                // Type tests keep an outline root or outline item typed when stored. Other
                // elements go through the autodetect factory, and null removes the entry.
                if (value is OutlineElement) { mEntryParent = SetElement<OutlineElement>(am.bkh(-420760770), true, null, value as OutlineElement); }
                else if (value is OutlineItemElement) { mEntryParent = SetElement<OutlineItemElement>(am.bkh(-420760770), true, null, value as OutlineItemElement); }
                else if (value != null) { mEntryParent = SetElement<Element>(am.bkh(-420760770), true, ElementFactories.AutodetectFactory, value); }
                else { mEntryParent = SetElement<Element>(am.bkh(-420760770), false, null, null); }
            }
        }
        /**<summary>The entry Prev</summary>
        Required, but must be indirect
        Dictionary
        The previous item at this outline level.*/
        public OutlineItemElement EntryPrev
        {
            get
            {
                // Links are fetched as indirect elements and cached. A missing entry yields null
                // and is re-read on every access.
                if (mEntryPrev == null) { mEntryPrev = this.GetElement<OutlineItemElement>(am.bkh(-420805408), true); }
                return mEntryPrev;
            }
            set
            {
                mEntryPrev = SetElement<OutlineItemElement>(am.bkh(-420805408), true, null, value);
            }
        }
        /**<summary>The entry Next</summary>
        Required, but must be indirect
        Dictionary
        The next item at this outline level.*/
        public OutlineItemElement EntryNext
        {
            get
            {
                if (mEntryNext == null) { mEntryNext = this.GetElement<OutlineItemElement>(am.bkh(-420744381), true); }
                return mEntryNext;
            }
            set
            {
                mEntryNext = SetElement<OutlineItemElement>(am.bkh(-420744381), true, null, value);
            }
        }
        /**<summary>The entry First</summary>
        Required if the item has any children
        Dictionary
        The first of this item’s children in the outline hierarchy.*/
        public OutlineItemElement EntryFirst
        {
            get
            {
                if (mEntryFirst == null) { mEntryFirst = this.GetElement<OutlineItemElement>(am.bkh(-420796813), true); }
                return mEntryFirst;
            }
            set
            {
                mEntryFirst = SetElement<OutlineItemElement>(am.bkh(-420796813), true, null, value);
            }
        }
        /**<summary>The entry Last</summary>
        Required if the item has any children
        Dictionary
        The last of this item’s children in the outline hierarchy.*/
        public OutlineItemElement EntryLast
        {
            get
            {
                if (mEntryLast == null) { mEntryLast = this.GetElement<OutlineItemElement>(am.bkh(-420784120), true); }
                return mEntryLast;
            }
            set
            {
                mEntryLast = SetElement<OutlineItemElement>(am.bkh(-420784120), true, null, value);
            }
        }
        /**<summary>The entry Count</summary>
        Required if the item has any children
        Integer
        The (Open) count of the item.*/
        public int? EntryCount { get { return this.GetNum(am.bkh(-420784121)); } set { this.SetNum(am.bkh(-420784121), value); } }
        /**<summary>The entry Dest</summary>
        Required if the item has no A entry
        Name, string, or array
        The destination to be displayed when this item is activated.*/
        public Element EntryDest
        {
            get
            {
                if (mEntryDest == null)
                {
                    Atoms.Atom parent = DictAtom[am.bkh(-420798415)];
                    Atoms.Atom atom = Host.Resolve(parent);
                    if (atom != null)
                    {
                        // Name and string destinations are wrapped as plain elements over the
                        // unresolved atom, so a reference to the name or string is kept. Anything
                        // else is read as an explicit destination.
                        if (atom is NameAtom)
                        {
                            mEntryDest = new Element(parent, Host);
                        }
                        else if (atom is StringAtom)
                        {
                            mEntryDest = new Element(parent, Host);
                        }
                        else
                        {
                            mEntryDest = this.GetElement<DestinationElement>(am.bkh(-420798415), false);
                        }
                    }
                }
                return mEntryDest;
            }
            set
            {
                // Name and string values are checked by atom before the DestinationElement type
                // test, so a destination wrapping a name is stored as a plain element.
                if (value != null && value.Atom is NameAtom) { mEntryDest = SetElement<Element>(am.bkh(-420798415), false, ElementFactories.AutodetectFactory, value); }
                else if (value != null && value.Atom is StringAtom) { mEntryDest = SetElement<Element>(am.bkh(-420798415), false, ElementFactories.AutodetectFactory, value); }
                else if (value is DestinationElement) { mEntryDest = SetElement<DestinationElement>(am.bkh(-420798415), false, ElementFactories.AutodetectFactory, value as DestinationElement); }
                else if (value != null) { mEntryDest = SetElement<Element>(am.bkh(-420798415), false, ElementFactories.AutodetectFactory, value); }
                else { mEntryDest = SetElement<Element>(am.bkh(-420798415), false, null, null); }
            }
        }
        /**<summary>The entry A</summary>
        Optional; PDF 1.1
        Dictionary
        The action to be performed when this item is activated.*/
        public ActionElement EntryA
        {
            get
            {
                if (mEntryA == null) { mEntryA = this.GetElement<ActionElement>(am.bkh(-420750951), false); }
                return mEntryA;
            }
            set
            {
                mEntryA = SetElement<ActionElement>(am.bkh(-420750951), false, ElementFactories.AutodetectFactory, value);
            }
        }
        /**<summary>The entry SE</summary>
        Optional; PDF 1.3; required for Tagged PDF
        Dictionary
        A structure element (see “Tagged PDF”) that is the current destination of the outline item (that is, the content that the item refers to). */
        public Element EntrySE
        {
            get
            {
                if (mEntrySE == null)
                {
                    Atoms.Atom parent = DictAtom[am.bkh(-420784013)];
                    Atoms.Atom atom = Host.Resolve(parent);
                    if (atom != null)
                    {
                        // A referenced dictionary whose Type is the structure tree root name is
                        // read as the root. Any other target is read as a structure element.
                        if (atom is DictAtom && ((DictAtom)atom)[am.bkh(-420760090)] is NameAtom && ((NameAtom)((DictAtom)atom)[am.bkh(-420760090)]).Text == am.bkh(-420746494))
                        {
                            mEntrySE = this.GetElement<StructureTreeRootElement>(am.bkh(-420784013), true);
                        }
                        else
                        {
                            mEntrySE = this.GetElement<StructureElementElement>(am.bkh(-420784013), true);
                        }
                    }
                }
                return mEntrySE;
            }
            set
            {
                if (value is StructureElementElement) { mEntrySE = SetElement<StructureElementElement>(am.bkh(-420784013), true, null, value as StructureElementElement); }
                else if (value is StructureTreeRootElement) { mEntrySE = SetElement<StructureTreeRootElement>(am.bkh(-420784013), true, null, value as StructureTreeRootElement); }
                else if (value != null) { mEntrySE = SetElement<Element>(am.bkh(-420784013), true, ElementFactories.AutodetectFactory, value); }
                else { mEntrySE = SetElement<Element>(am.bkh(-420784013), false, null, null); }
            }
        }
        /**<summary>The entry C</summary>
        Optional; PDF 1.4
        Array of three numbers in the range 0.0 to 1.0
        An array of three numbers in the range 0.0 to 1.0, representing the components in the DeviceRGB colour space of the colour to be used for the outline entry’s text.*/
        public IList<double> EntryC
        {
            get
            {
                if (mEntryC == null) { mEntryC = this.GetAtomicArrayElement<double>(am.bkh(-420743548), false, AtomicTypes.Numbers); }
                return mEntryC;
            }
            set
            {
                // The cached array is passed in so the setter can reuse or replace it; the result
                // becomes the new cache.
                mEntryC = SetAtomicArrayElement<double>(am.bkh(-420743548), AtomicTypes.Numbers, mEntryC, value);
            }
        }
        /**<summary>The entry F</summary>
        Optional; PDF 1.4
        Integer
        A set of flags specifying style characteristics for displaying the outline item’s text. Default value: 0.*/
        public int? EntryF { get { return this.GetNum(am.bkh(-420757864)); } set { this.SetNum(am.bkh(-420757864), value); } }
        #endregion
        /// <summary>
        /// Only object-valued entries are cached. Title, Count and F are read from the dictionary
        /// each time and need no reset.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryParent = null;
            mEntryPrev = null;
            mEntryNext = null;
            mEntryFirst = null;
            mEntryLast = null;
            mEntryDest = null;
            mEntryA = null;
            mEntrySE = null;
            mEntryC = null;
        }
        #region Private members, sub-classes and utility functions.
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryParent;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected OutlineItemElement mEntryPrev;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected OutlineItemElement mEntryNext;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected OutlineItemElement mEntryFirst;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected OutlineItemElement mEntryLast;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryDest; // Name|String|Destination
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ActionElement mEntryA;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntrySE; // Structure
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryC;
        #endregion
    }
}
