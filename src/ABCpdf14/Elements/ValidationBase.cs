/*
 * Gives Validation a shared base that tracks which referenced objects have been reached and
 * detects structures that contain themselves, leaving most Report methods to subclasses.
 * Start(Element) records coverage by type name, pushes a stack node, counts active dictionary and
 * array atoms of owned elements to spot recursion, and checks the seen-reference tables. Finish
 * undoes the atom count and pops the node, so each Start must be matched by one Finish on the same
 * element. Coverage and Stack are used only when a caller assigns them. GetStackTrace turns the
 * stack into a readable path.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using EncodedStrings=global::WebAlvetor.ABCpdf14.bkh.aif;
namespace WebAlvetor.ABCpdf14.Elements
{
    #pragma warning disable 1591
    public abstract class ValidationBase : Validation
    {
        public ValidationBase() {
        }
        /// <summary>
        /// A new set is built on every read, so changes to it never touch Constants.sClassNames.
        /// </summary>
        public static HashSet<string> AllTypes { get {return new HashSet<string>(Constants.sClassNames);}}
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private HashSet<string> mCoverage;
        public HashSet<string> Coverage { get { return mCoverage;} set{ mCoverage=value;}}
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private Stack<ValidationStackNode> mStack;
        public Stack<ValidationStackNode> Stack { get { return mStack;} set{ mStack=value;}}
        /// <summary>
        /// Per reference ID, how many times Seen was called; Done exposes the keys.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private Dictionary<int,int> mSeenCounts = new Dictionary<int,int>();
        /// <summary>
        /// Per reference ID, the element that marked it seen in Start, so that same element can
        /// pass Start again for each of its class levels.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private Dictionary<int,Element> mSeenElements = new Dictionary<int,Element>();
        /// <summary>
        /// A copy of every ID seen at least once, so changing it has no effect on the tracking.
        /// </summary>
        public HashSet<int> Done { get {return new HashSet<int>(mSeenCounts.Keys);}}
        /// <summary>
        /// Dictionary and array atoms currently being walked by owned elements, keyed by the
        /// unwrapped atom pointer. When an atom's depth returns to zero its slot is set to null
        /// rather than removed.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private Dictionary<IntPtr,AtomUsage> mActiveAtoms = new Dictionary<IntPtr,AtomUsage>(new IntPtrComparer());
        public override bool Start(Element element)
        {
            if (Coverage!=null)
            {
                Coverage.Add(element.GetType().Name);
            }
            if (Stack!=null)
            {
                Stack.Push(new ValidationStackNode(element));
            }
            // Recursion checks apply only to elements with a non-null Owner; ownerless elements
            // are handled by the seen tables below.
            if (element.Owner!=null)
            {
                Atom atom = element.Atom;
                if (atom is DictAtom||atom is ArrayAtom)
                {
                    IntPtr key = Element.GetUnwrappedAtom(atom);
                    AtomUsage usage = null;
                    mActiveAtoms.TryGetValue(key,out usage);
                                    // Circular means the atom is active under a different element
                                    // object. For example, A starts atom X at depth 1, then a
                                    // nested B wraps the same X, so the stored usage has
                                    // FirstElement A, not B. Repeated Starts of A itself, one per
                                    // class level, are not circular.
                                    bool circular = (usage!=null)&&!object.ReferenceEquals(usage.FirstElement,element);
                    if (usage==null)
                    {
                        usage = new AtomUsage(element);
                    }
                    // Depth is raised even when the atom is circular, because the caller's finally
                    // still calls Finish, which lowers it again.
                    usage.Depth++;
                    mActiveAtoms[key] = usage;
                    if (circular)
                    {
                        ReportRecursiveStructure();
                        return false;
                    }
                }
            }
            int count = 0;
            RefAtom refAtom = element.Ref;
            if (refAtom!=null)
            {
                mSeenCounts.TryGetValue(refAtom.ID,out count);
                // Each level of an element's class starts it again: the element that marked its
                // reference seen goes on through them.
                Element first = null;
                if (mSeenElements.TryGetValue(refAtom.ID,out first)&&object.ReferenceEquals(first,element))
                {
                    return true;
                }
            }
            // An ownerless element whose reference was already seen is declined, for example the
            // same referenced object reached a second time through another path.
            if (count > 0 && element.Owner == null)
            {
                return false;
            }
            // A referenced element is marked seen here, so a cycle of references (Parent, Kids,
            // Popup) reaches it only once.
            if (refAtom!=null && element.Owner == null)
            {
                mSeenElements[refAtom.ID] = element;
                Seen(refAtom);
            }
            // Elements with no reference, and ones not yet seen, always proceed.
            return true;
        }
        public override void Finish(Element element)
        {
            if (element.Owner!=null)
            {
                Atom atom = element.Atom;
                if (atom is DictAtom||atom is ArrayAtom)
                {
                    IntPtr key = Element.GetUnwrappedAtom(atom);
                    AtomUsage usage = null;
                    mActiveAtoms.TryGetValue(key,out usage);
                    // The post-decrement compares the old depth. When it was 1 this was the last
                    // open Start for the atom, so its slot is nulled and a later visit by another
                    // element is not treated as circular. usage is non-null only if Start ran for
                    // this element.
                    if (usage.Depth--==1)
                    {
                        mActiveAtoms[key] = null;
                    }
                }
            }
            if (Stack!=null)
            {
                // Start pushes one node per call while Stack is set, so Stack must not be swapped
                // or assigned between a Start and its Finish.
                _ = Stack.Pop().Element;
            }
        }
        /// <summary>
        /// Labels the top node with the entry now being checked, replacing the previous label; no
        /// undo is needed because Finish pops the node.
        /// </summary>
        public override void Start(string entry)
        {
            if (Stack!=null)
            {
                Stack.Peek().Entry = entry;
            }
        }
        public override void Start(int index)
        {
            if (Stack!=null)
            {
                Stack.Peek().Index = index;
            }
        }
        /// <summary>
        /// Null is ignored. Otherwise the count for the ID goes up by one, starting from 0 when no
        /// count exists yet.
        /// </summary>
        public override void Seen(RefAtom refAtom)
        {
            if (refAtom!=null)
            {
                int id = refAtom.ID;
                int count = 0;
                mSeenCounts.TryGetValue(refAtom.ID,out count);
                mSeenCounts[id] = count+1;
            }
        }
        /// <summary>
        /// A wrong-typed reference still counts as seen, so a later Start of that object, when it
        /// is ownerless, returns false.
        /// </summary>
        public override void ReportIncorrectItemType(string expectedType,string actualType,Atom atom)
        {
            if (atom is RefAtom)
            {
                Seen((RefAtom)atom);
            }
        }
        /// <summary>
        /// Stack.ToArray puts the top first, so the loop runs from index Count-1, the oldest node,
        /// up to the newest. A run of nodes for the same element, one per class level, becomes a
        /// single part, and only the first node of each run supplies the entry shown. Parts get the
        /// type name, the reference ID when present and the entry when set. Stack must be non-null.
        /// </summary>
        public string GetStackTrace()
        {
            string description = string.Empty;
            ValidationStackNode node;
            Element lastElement;
            ValidationStackNode[] array = Stack.ToArray();
            lastElement = null;
            for (int i = Stack.Count - 1; i >= 0; i--)
            {
                node = array[i];
                if (node.Element != lastElement)
                {
                    if (lastElement!=null)
                    {
                        description+=EncodedStrings.bkh(-420767250);
                    }
                    description+=node.Element.GetType().Name;
                    if (node.Element.Ref!=null)
                    {
                        description+=EncodedStrings.bkh(-420786607)+node.Element.Ref.ID.ToString()+EncodedStrings.bkh(-420753983);
                    }
                    if (node.Entry.Length>0)
                    {
                        description+=EncodedStrings.bkh(-420786615)+node.Entry+EncodedStrings.bkh(-420786618);
                    }
                }
                lastElement = node.Element;
            }
            return description;
        }
        /// <summary>
        /// For one active atom: the element that first started it, and how many Starts on it have
        /// no Finish yet.
        /// </summary>
        private sealed class AtomUsage
        {
            public Element FirstElement;
            public int Depth;
            public AtomUsage(Element element)
            {
            FirstElement = element;
            Depth = 0;
            }
        }
    }
    #pragma warning restore 1591
    /// <summary>
    /// One frame per Start(Element): the element, the entry being checked (empty until
    /// Start(string) sets it) and an index, which is -1 until Start(int) sets it.
    /// </summary>
    public class ValidationStackNode
    {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private Element mElement;
        public Element Element { get { return mElement;} }
        private void SetElement(Element element) {mElement = element;}
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private string mEntry;
        public string Entry { get { return mEntry;} set{ mEntry=value;}}
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private int mIndex;
        public int Index { get { return mIndex;} set{ mIndex=value;}}
        public ValidationStackNode(Element element)
        {
            SetElement(element);
            Entry = string.Empty;
            Index = -1;
        }
    }
}
