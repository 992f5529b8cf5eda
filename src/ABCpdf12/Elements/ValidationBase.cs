using WebAlvetor.ABCpdf12.Atoms;
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Base implementation of Validation that tracks coverage, the element stack and the objects seen.
	/// </summary>
	public abstract class ValidationBase : Validation
	{
		/// <summary>
		/// Records the first element to open a dictionary or array atom, and how many Start calls
		/// are open on it.
		/// </summary>
		private	sealed	class	AtomVisit
		{
		public	Element	FirstElement;
		public	int	Depth;
		public	AtomVisit(Element element)
		{
		FirstElement = element;
		Depth = 0;
		}
		}
		/// <summary>
		/// A new set is returned on each read, so callers may change it without affecting the class
		/// names.
		/// </summary>
		public static HashSet<string> AllTypes
		{
			get
			{
				return new HashSet<string>(Constants.sClassNames);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private HashSet<string> mCoverage;
		/// <summary>
		/// Coverage collects the type names of validated elements; null turns coverage tracking
		/// off.
		/// </summary>
		public HashSet<string> Coverage
		{
			get
			{
				return this.mCoverage;
			}
			set
			{
				this.mCoverage = value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Stack<ValidationStackNode> mStack;
		/// <summary>
		/// A null stack turns off the element trace; GetStackTrace needs it set.
		/// </summary>
		public Stack<ValidationStackNode> Stack
		{
			get
			{
				return this.mStack;
			}
			set
			{
				this.mStack = value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Dictionary<int, int> mSeenCounts = new Dictionary<int, int>();
		/// <summary>
		/// Done is a snapshot copy of every reference ID seen at least once.
		/// </summary>
		public HashSet<int> Done
		{
			get
			{
				return new HashSet<int>(this.mSeenCounts.Keys);
			}
		}
		/// <summary>
		/// Visits are keyed by the unwrapped native atom, so two wrappers over the same atom share
		/// one entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Dictionary<IntPtr, AtomVisit> mVisits = new Dictionary<IntPtr, AtomVisit>(new IntPtrComparer());
		/// <summary>
		/// Creates a default instance.
		/// </summary>
		public ValidationBase()
		{
		}
		/// <summary>
		/// Signals that an element has started processing.
		/// </summary>
		/// <param name="element">Element that started processing.</param>
		/// <returns>False if element has already successfully validated and is indirect, typically meaning the wrapper
		/// should skip validation.</returns>
		public override bool Start(Element element)
		{
			if (Coverage != null) Coverage.Add(element.GetType().Name);
			// The node is pushed before any early return, so Finish always has a node to pop.
			if (Stack != null) Stack.Push(new ValidationStackNode(element));
			Atom	atom;
			RefAtom	refAtom;
			if (element.Owner != null)
			{
				atom = element.Atom;
				if (atom is DictAtom || atom is ArrayAtom)
				{
					IntPtr	key = Element.GetUnwrappedAtom(atom);
					AtomVisit	visit = null;
					mVisits.TryGetValue(key, out visit);
					// Reaching the same atom through a different wrapper while it is still open
					// means the structure contains itself.
					bool	isRecursive = visit != null && !object.ReferenceEquals(visit.FirstElement, element);
					if (visit == null) visit = new AtomVisit(element);
					// Depth counts re-entries by the same element, so nested Starts on one wrapper
					// are not treated as recursion.
					++visit.Depth;
					mVisits[key] = visit;
					if (isRecursive)
					{
						ReportRecursiveStructure();
						return false;
					}
				}
			}
			int	seenCount = 0;
			refAtom = element.Ref;
			if (refAtom != null) mSeenCounts.TryGetValue(refAtom.ID, out seenCount);
			// A reference already seen is skipped only when the element has no owner; an owned
			// element is always validated.
			return seenCount <= 0 || element.Owner != null;
		}
		public override void Finish(Element element)
		{
			if (element.Owner != null)
			{
				Atom	atom = element.Atom;
				if (atom is DictAtom || atom is ArrayAtom)
				{
					IntPtr	key = Element.GetUnwrappedAtom(atom);
					AtomVisit	visit = null;
					mVisits.TryGetValue(key, out visit);
					// When the last open Start on this atom finishes, its visit is cleared so a
					// later pass is not taken as recursion.
					if (visit.Depth-- == 1) mVisits[key] = null;
				}
			}
			if (Stack != null)
			{
				Element	finished = Stack.Pop().Element;
			}
		}
		/// <summary>
		/// Signals that an entry has started processing.
		/// </summary>
		public override void Start(string entry)
		{
			// Entry and index are written to the top node, so they describe the element being
			// validated most recently.
			if (Stack != null) Stack.Peek().Entry = entry;
		}
		/// <summary>
		/// Signals that an array item has started processing.
		/// </summary>
		public override void Start(int index)
		{
			if (Stack != null) Stack.Peek().Index = index;
		}
		/// <summary>
		/// Notifies that a RefAtom has been encountered.
		/// </summary>
		/// <param name="refAtom">RefAtom encountered.</param>
		public override void Seen(RefAtom refAtom)
		{
			if (refAtom != null)
			{
				int	id = refAtom.ID;
				int	count = 0;
				// The first sighting stores 1; each repeat increments the count.
				mSeenCounts.TryGetValue(refAtom.ID, out count);
				mSeenCounts[id] = count + 1;
			}
		}
		/// <summary>
		/// Reports that an Element had an incorrect type within an array.
		/// </summary>
		/// <param name="expectedType">Expected type.</param>
		/// <param name="actualType">Actual type.</param>
		/// <param name="atom">Type as an Atom.</param>
		public override void ReportIncorrectItemType(string expectedType, string actualType, Atom atom)
		{
			// A mistyped reference still counts as seen, so it is recorded like any other visited
			// reference.
			if (atom is RefAtom) Seen((RefAtom)atom);
		}
		/// <summary>
		/// Gets a textual trace of the elements on the validation stack.
		/// </summary>
		/// <returns>The trace.</returns>
		public string GetStackTrace()
		{
			string	result = string.Empty;
			ValidationStackNode[]	nodes = Stack.ToArray();
			Element	previous = null;
			// ToArray yields the top of the stack first, so walking backwards prints the outermost
			// element first.
			for (int	i = Stack.Count - 1; i >= 0; --i)
			{
				ValidationStackNode	node = nodes[i];
				// Consecutive nodes for the same element are written once.
				if (!object.ReferenceEquals(node.Element, previous))
				{
					if (previous != null) result += String.Concat(new object[]{"/","18",""});
					result += node.Element.GetType().Name;
					if (node.Element.Ref != null)
					{
						result += String.Concat(new object[]{" ","19","","0","","R","17",""}) + node.Element.Ref.ID.ToString() + String.Concat(new object[]{"","<","16",""});
					}
					if (node.Entry.Length > 0)
					{
						result += String.Concat(new object[]{" (",""}) + node.Entry + String.Concat(new object[]{"","^","15",""});
					}
				}
				previous = node.Element;
			}
			return result;
		}
	}
}
