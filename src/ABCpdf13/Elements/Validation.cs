namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// Base class for an element validation.
    /// </summary>
    public abstract class Validation
    {
        /// <summary>
        /// Start the validation of an element.
        /// </summary>
        /// <param name="element">Element being validated.</param>
        public abstract bool Start(Element element);
        /// <summary>
        /// Start the calidation of an entry.
        /// </summary>
        /// <param name="entry">Entry being validated.</param>
        public abstract void Start(System.String entry);
        /// <summary>
        /// Start the validation of an array item.
        /// </summary>
        /// <param name="index">Zero-based index being validated.</param>
        public abstract void Start(System.Int32 index);
        /// <summary>
        /// Finish the validation of an element.
        /// </summary>
        /// <param name="element">Element being validated.</param>
        public abstract void Finish(Element element);
        /// <summary>
        /// Record the use of a Ref in validation.
        /// </summary>
        /// <param name="refAtom">Reference information.</param>
        public abstract void Seen(WebAlvetor.ABCpdf13.Atoms.RefAtom refAtom);
        /// <summary>
        /// Report an entry version issue.
        /// </summary>
        /// <param name="entry">Entry being validated.</param>
        /// <param name="version">PDF version of problem.</param>
        public abstract void ReportEntryVersion(System.String entry, PDFVersion version);
        /// <summary>
        /// Report an unknown entry name issue.
        /// </summary>
        /// <param name="entry">Entry being validated.</param>
        public abstract void ReportUnknownEntryName(System.String entry);
        /// <summary>
        /// Report an incorrect entry value.
        /// </summary>
        /// <param name="value">Incorrect value description.</param>
        public abstract void ReportIncorrectEntryValue(System.String value);
        /// <summary>
        /// Report a missing required entry.
        /// </summary>
        public abstract void ReportMissingRequiredEntry();
        /// <summary>
        /// Report an non-indirect object.
        /// </summary>
        public abstract void ReportNotIndirectObject();
        /// <summary>
        /// Report an incorrect item type.
        /// </summary>
        /// <param name="expectedType">The Element type expected.</param>
        /// <param name="actualType">The Element type found.</param>
        /// <param name="atom">The Atom corresponding the the Element.</param>
        public abstract void ReportIncorrectItemType(System.String expectedType, System.String actualType, WebAlvetor.ABCpdf13.Atoms.Atom atom);
        /// <summary>
        /// Report an incorrect number of entries.
        /// </summary>
        /// <param name="expected">Expected number.</param>
        /// <param name="found">Actual number.</param>
        public abstract void ReportIncorrectNumberOfEntries(System.Int32 expected, System.Int32 found);
        /// <summary>
        /// Report an exception.
        /// </summary>
        /// <param name="element">Element being validated.</param>
        /// <param name="ex">Exception being reported.</param>
        public abstract void ReportException(Element element, System.Exception ex);
        /// <summary>
        /// Report a recursive document structure.
        /// </summary>
        public abstract void ReportRecursiveStructure();
    }

    /// <summary>
    /// Helpful base class for validation of a Document.
    /// </summary>
    public abstract class ValidationBase : Validation
    {
        /// <summary>
        /// Tracks which element first opened a dictionary or array atom and how many Start calls on
        /// that atom are still waiting for their Finish.
        /// </summary>
        private sealed class DataAndReferenceCount
        {
            public Element Element;
            public int ReferenceCount;
            public DataAndReferenceCount(Element element)
            {
                Element = element;
                ReferenceCount = 0;
            }
        }
        /// <summary>
        /// Create a new ValidationBase object.
        /// </summary>
        public ValidationBase()
        {
        }
        /// <summary>
        /// Convinience accessor to set of all supported types.
        /// </summary>
        public static System.Collections.Generic.HashSet<string> AllTypes { get { return new System.Collections.Generic.HashSet<string>(Constants.sClassNames); } }
        /// <summary>
        /// Coverage storage.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Collections.Generic.HashSet<System.String> mCoverage;
        /// <summary>
        /// (Optional)
        /// </summary>
        public System.Collections.Generic.HashSet<System.String> Coverage { get { return mCoverage; } set { mCoverage = value; } }
        /// <summary>
        /// Stack storage.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Collections.Generic.Stack<ValidationStackNode> mStack;
        /// <summary>
        /// (Optional)
        /// </summary>
        public System.Collections.Generic.Stack<ValidationStackNode> Stack { get { return mStack; } set { mStack = value; } }
        /// <summary>
        /// Reference storage.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Collections.Generic.Dictionary<System.Int32, System.Int32> mDone = new System.Collections.Generic.Dictionary<System.Int32, System.Int32>();
        /// <summary>
        /// Data in progress, keyed by unwrapped atom.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Collections.Generic.Dictionary<System.IntPtr, DataAndReferenceCount> mData = new System.Collections.Generic.Dictionary<System.IntPtr, DataAndReferenceCount>(new WebAlvetor.ABCpdf14.Internal.IntPtrComparer());
        /// <summary>
        /// (Required)
        /// </summary>
        public System.Collections.Generic.HashSet<System.Int32> Done { get { return new System.Collections.Generic.HashSet<int>(mDone.Keys); } }
        /// <summary>
        /// Start the validation of an element.
        /// </summary>
        /// <param name="element">Element being validated.</param>
        public override bool Start(Element element)
        {
            // Coverage and Stack are optional; each is updated only when a caller has set it.
            if (Coverage != null)
                Coverage.Add(element.GetType().Name);
            if (Stack != null)
                Stack.Push(new ValidationStackNode(element));
            // Only owned elements are checked for recursion, and only dictionary or array atoms
            // are, since only they can contain themselves.
            if (element.Owner != null)
            {
                Atoms.Atom a = element.Atom;
                if (a is Atoms.DictAtom || a is Atoms.ArrayAtom)
                {
                    System.IntPtr p = Element.GetUnwrappedAtom(a);
                    DataAndReferenceCount crita = null;
                    mData.TryGetValue(p, out crita);
                    // The same underlying atom reached again through a different element means the
                    // walk has looped. For example, with A holding B and B holding A's dictionary,
                    // the second visit is reported and refused.
                    bool recursive = crita != null && crita.Element != element;
                    if (crita == null)
                        crita = new DataAndReferenceCount(element);
                    // The count is raised even on a recursive visit, because Finish is still
                    // called for it and lowers the count again.
                    crita.ReferenceCount++;
                    mData[p] = crita;
                    if (recursive)
                    {
                        ReportRecursiveStructure();
                        return false;
                    }
                }
            }
            int count = 0;
            Atoms.RefAtom refA = element.Ref;
            if (refA != null)
                mDone.TryGetValue(refA.ID, out count);
            // An element whose reference has already been seen is skipped unless it is owned. With
            // a count of 0 the walk always goes on.
            return count <= 0 || element.Owner != null;
        }
        /// <summary>
        /// Finish the validation of an element.
        /// </summary>
        /// <param name="element">Element being validated.</param>
        public override void Finish(Element element)
        {
            if (element.Owner != null)
            {
                Atoms.Atom a = element.Atom;
                if (a is Atoms.DictAtom || a is Atoms.ArrayAtom)
                {
                    System.IntPtr p = Element.GetUnwrappedAtom(a);
                    DataAndReferenceCount crita = null;
                    mData.TryGetValue(p, out crita);
                    // The atom is released when its last pending Start is finished; a Finish with
                    // no matching Start would find no record here.
                    if (crita.ReferenceCount-- == 1)
                        mData[p] = null;
                }
            }
            if (Stack != null)
            {
                // The popped node balances the push made in Start, so Start and Finish must stay
                // paired.
                Element e = Stack.Pop().Element;
            }
        }
        /// <summary>
        /// Start the calidation of an entry.
        /// </summary>
        /// <param name="entry">Entry being validated.</param>
        public override void Start(System.String entry)
        {
            // The entry name is kept on the top node so that a later report or trace can say which
            // entry was being checked.
            if (Stack != null)
                Stack.Peek().Entry = entry;
        }
        /// <summary>
        /// Start the validation of an array item.
        /// </summary>
        /// <param name="index">Zero-based index being validated.</param>
        public override void Start(System.Int32 index)
        {
            if (Stack != null)
                Stack.Peek().Index = index;
        }
        /// <summary>
        /// Record the use of a Ref in validation.
        /// </summary>
        /// <param name="refAtom">Reference information.</param>
        public override void Seen(WebAlvetor.ABCpdf13.Atoms.RefAtom refAtom)
        {
            if (refAtom != null)
            {
                int k = refAtom.ID;
                int v = 0;
                // Each sighting raises the count for that object ID by one, starting from 0.
                mDone.TryGetValue(refAtom.ID, out v);
                mDone[k] = v + 1;
            }
        }
        /// <summary>
        /// Report an incorrect item type.
        /// </summary>
        /// <param name="expectedType">The Element type expected.</param>
        /// <param name="actualType">The Element type found.</param>
        /// <param name="atom">The Atom corresponding the the Element.</param>
        public override void ReportIncorrectItemType(System.String expectedType, System.String actualType, WebAlvetor.ABCpdf13.Atoms.Atom atom)
        {
            // A reference of the wrong type is still counted as seen, so it is not also reported
            // as unvisited.
            if (atom is Atoms.RefAtom)
                Seen((Atoms.RefAtom)atom);
        }
        /// <summary>
        /// Get the stack trace in ABCpdf's string form.
        /// </summary>
        public string GetStackTrace()
        {
            string returner = System.String.Empty;
            ValidationStackNode vsn;
            int i;
            Element lastElement;
            // ToArray lists the stack from top to bottom, so the loop runs from the last index to
            // walk from the root element to the current one.
            ValidationStackNode[] vsas = mStack.ToArray();
            lastElement = null;
            for (i = mStack.Count - 1; i >= 0; i--)
            {
                vsn = vsas[i];
                // Consecutive nodes for the same element are merged into one step. For example, a
                // trace reads like "UserPropertiesAttributesElement[12 0 R].P >
                // UserPropertyElement.V".
                if (vsn.Element != lastElement)
                {
                    if (lastElement != null)
                        returner += " > ";
                    returner += vsn.Element.GetType().Name;
                    if (vsn.Element.Ref != null)
                        returner = returner + "[" + vsn.Element.Ref.ID.ToString() + " 0 R]";
                    if (vsn.Entry.Length > 0)
                        returner = returner + "." + vsn.Entry + "";
                }
                lastElement = vsn.Element;
            }
            return returner;
        }
    }
    /// <summary>
    /// Basic data for stack node.
    /// </summary>
    public class ValidationStackNode
    {
        /// <summary>
        /// Element storage.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Element mElement;
        /// <summary>
        /// Entry storage.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.String mEntry;
        /// <summary>
        /// Index storage.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Int32 mIndex;
        /// <summary>
        /// Create a new ValidationStackNode object.
        /// </summary>
        public ValidationStackNode(Element element)
        {
            Element = element;
            Entry = System.String.Empty;
            Index = -1;
        }
        /// <summary>
        /// (Required)
        /// </summary>
        public Element Element
        {
            get
            {
                return mElement;
            }
            private set
            {
                mElement = value;
            }
        }
        /// <summary>
        /// (Required)
        /// </summary>
        public System.String Entry { get { return mEntry; } set { mEntry = value; } }
        /// <summary>
        /// (Optional)
        /// </summary>
        public System.Int32 Index { get { return mIndex; } set { mIndex = value; } }
    }
}
