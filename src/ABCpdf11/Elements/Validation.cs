using System;
using System.Collections.Generic;
using System.Collections;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Defines methods and properties used during the validation of elements. Use the standard 
	/// <see cref="Element.Validate(Validation)"/>
	/// methods instead of calling these methods directly.
	/// </summary>
	/// <seealso cref="Doc.Validate(Validation)"/>
	/// <seealso cref="ElementValidationException"/>
	public abstract class Validation
	{
		#region Element Status Validation

		/// <summary>
		/// Should be called at the beginning of an element's <see cref="Element.Validate(Validation)"/> method to determine
		/// whether validation should continue for the element.
		/// <para>Usually called by 
		/// a call to <see cref="Element.Validate(Validation)"/> from the root element.</para>
		/// </summary>
		/// <param name="element">The element being validated.</param>
		/// <returns>Returns true if validation should continue for the element, false if 
		/// the element should not be further validated.</returns>
		/// <seealso cref="ValidationException.GetStackTrace"/>
		/// <seealso cref="ValidationException.Seen"/>
		public abstract bool Start(Element element);

		/// <summary>
		/// Should be called by an element when validating an inner element.
		/// </summary>
		/// <param name="entry">The name of the element entry being validated.</param>
		/// <seealso cref="ValidationException.GetStackTrace"/>
		/// <seealso cref="ValidationException.Seen"/>
		public abstract void Start(string entry);

		/// <summary>
		/// Should be called by an element when validating an inner element.
		/// </summary>
		/// <param name="index">The index of the element in a collection (an Array, for example) being validated.</param>
		/// <seealso cref="ValidationException.GetStackTrace"/>
		/// <seealso cref="ValidationException.Seen"/>
		public abstract void Start(int index);

		/// <summary>
		/// Should be called at the end of an element's Validate implementation.
		/// </summary>
		/// <param name="element">The element being validated. This must be the same element that
		/// was previously passed to <see cref="Validation.Start(Element)"/>.</param>
		public abstract void Finish(Element element);
		#endregion
			
		#region Validation reporting and querying

		/// <summary>
		/// Determines whether a Ref has been encountered elsewhere in the structure.
		/// <para>Usually called by an element's <see cref="Element.Validate(Validation)"/>
		/// when validating an entry with a Ref.</para>
		/// </summary>
		/// <param name="refAtom"></param>
		/// <seealso cref="ValidationException.GetStackTrace"/>
		/// <seealso cref="ValidationException.Seen"/>
		public abstract void Seen(RefAtom refAtom);

		/// <summary>
		/// Should be called by an element when validating an entry having a specific
		/// PDF version dependency.
		/// </summary>
		/// <param name="entry"></param>
		/// <param name="version"></param>
		/// <seealso cref="Element.GetEntryVersion(string)"/>
		/// <seealso cref="ValidationException.GetStackTrace"/>
		/// <seealso cref="ValidationException.Seen"/>
		public abstract void ReportEntryVersion(string entry, PDFVersion version);

		/// <summary>
		/// Should be called by an element when it encounters value in an entry that has not been 
		/// defined by the PDF Reference for the entry's defining element.
		/// </summary>
		/// <param name="entry"></param>
		/// <seealso cref="ValidationException.GetStackTrace"/>
		/// <seealso cref="ValidationException.Seen"/>
		public abstract void ReportUnknownEntryName(string entry);

		/// <summary>
		/// Should be called by an element when it encounters a value in an entry that has not been 
		/// defined by the PDF Reference for the entry's defining element's known enumeration of 
		/// allowed values.
		/// </summary>
		/// <param name="value"></param>
		/// <seealso cref="ValidationException.GetStackTrace"/>
		/// <seealso cref="ValidationException.Seen"/>
		public abstract void ReportIncorrectEntryValue(string value);

		/// <summary>
		/// Should be called by an element when it encounters a missing value in a required entry.
		/// </summary>
		/// <seealso cref="ElementValidationException.GetStackTrace"/>
		/// <seealso cref="ElementValidationException.Seen"/>
		public abstract void ReportMissingRequiredEntry();

		/// <summary>
		/// Should be called by TrailerElement when it encounters an None indirect root element
		/// in a document which requires an indirect root element.
		/// </summary>
		public abstract void ReportNotIndirectObject();

		/// <summary>
		/// Should be called by an element when it encounters a sub-element that does 
		/// not comply with the type expected by the element's defining element.
		/// </summary>
		/// <param name="expectedType"></param>
		/// <param name="actualType"></param>
		/// <param name="atom"></param>
		/// <seealso cref="ElementValidationException.GetStackTrace"/>
		/// <seealso cref="ElementValidationException.Seen"/>
		public abstract void ReportIncorrectItemType(string expectedType, string actualType, Atom atom);

		/// <summary>
		/// Should be called by an element when it encounters an array element 
		/// containing an incorrect number of items according to the PDF Reference 
		/// specification of the element that defines the array.
		/// </summary>
		/// <param name="expected"></param>
		/// <param name="found"></param>
		/// <seealso cref="ElementValidationException.GetStackTrace"/>
		/// <seealso cref="ElementValidationException.Seen"/>
		public abstract void ReportIncorrectNumberOfEntries(int expected, int found);

		/// <summary>
		/// Should be called by an element when it encounters an unexpected exception.
		/// </summary>
		/// <param name="element">The element being validated. This must be the same element that
		/// was previously passed to <see cref="Validation.Start(Element)"/>.</param>
		/// <param name="ex">The unexpected exception.</param>
		/// <remarks>
		/// This method does not rethrow the exception, because it is meant to be used as the
		/// report of anticipated exceptions, as well as the report of unexpected exceptions.
		/// </remarks>

		public abstract void ReportException(Element element, Exception ex);

		/// <summary>
		/// Should be called by an element when it detects recursive structure.
		/// </summary>
		public abstract void ReportRecursiveStructure();


		#endregion
		}

	/// <summary>
	/// Base implementation of the Validation abstract class that provides most basic 
	/// validation tracking; derived implementations can be more complex, such
	/// as <see cref="DebugValidation"/>, or simpler, such as <see cref="KidnappedValidation"/>.
	/// </summary>
	public abstract class ValidationBase : Validation
	{
		/// <summary>
		/// Null unless a caller sets it; Start then records each validated type name.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private HashSet<string>     coverage;
		/// <summary>
		/// Null unless a caller sets it; when null, stack tracking and GetStackTrace produce
		/// nothing.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Stack<ValidationStackNode> stack;

		/// <summary>
		/// Counts how often each indirect object number has been seen; keys feed Done.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, int> seenCounts = new Dictionary<int, int>();
		/// <summary>
		/// Tracks each dictionary or array atom currently on the validation path, keyed by its
		/// unwrapped pointer, to detect cycles.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<IntPtr, AtomUsage> atomUsages = new Dictionary<IntPtr, AtomUsage>(new IntPtrComparer());

		public ValidationBase() { }

		/// <summary>
		/// Gets a HashSet of Strings that define all element (and attribute) types.
		/// </summary>
		public static HashSet<string> AllTypes { get { return new HashSet<string>(Constants.sClassNames); } }

		/// <summary>
		/// Gets or sets a <see cref="HashSet{String}"/> that collects element types encountered during validation.
		/// <para>The strings in the collection are type names, derived from <see cref="Type.Name"/>.</para>
		/// <para>Allows a program to check which elements have been validated.</para>
		/// <para>Use this property to record coverage... record that every member of <see cref="AllTypes"/> is contained in Validation.Coverage for example.</para>
		/// <para>Note that some types are only present within other structures... IncContent, for example.</para>
		/// </summary>
		public HashSet<string> Coverage
		{
			get { return this.coverage; }
			set { this.coverage = value; }
		}

		/// <summary>
		/// Gets or sets a Stack of ValidationStackNodes that describes the current location within a structure.
		/// </summary>
		public Stack<ValidationStackNode> Stack
		{
			get { return this.stack; }
			set { this.stack = value; }
		}

		/// <summary>
		/// Gets a HashSet containing ints that represent PDF object numbers of all indirect elements that have been encountered.
		/// </summary>
		public HashSet<int> Done
		{
			// Returns a new set each time, so changes to it do not affect the tracked counts.
			get { return new HashSet<int>(this.seenCounts.Keys); }
		}

		#region Validation reporting and querying

		/// <summary>
		/// Returns a string indicating the current stack trace to the root element,
		/// or, if there's no current stack trace, the name of the root element.
		/// </summary>
		public string GetStackTrace()
		{
			//  get the stack trace
			string retval   ="";	// its return value
						
			// sanity check
			if (this.Stack == null) return retval;

			// ToArray lists the top of the stack first, so walking from the last index goes from
			// root to current element.
			ValidationStackNode[]

			    arr = this.Stack.ToArray();

			Element currElement = null; // the current element

			// Consecutive nodes for the same element are merged into one line, showing only the
			// first entry recorded for it.
			for (int i = this.Stack.Count - 1; i >= 0; i--) 
			{
			    // get the stackNode
			    ValidationStackNode stackNode = arr[i];

			    // check whether the top missing element is for a new owning Element
			    if (stackNode.Element != currElement) 
			    {
					// append a \n only if this isn't the first pass through the loop
					if (currElement != null) retval += am.bkh(-420767250);

					// record the element type name
					retval += stackNode.Element.GetType().Name;
						
					// see whether we need to give its Atom
					if (stackNode.Element.Ref != null) 
					{
						// Shows the object number only for indirect elements; direct ones have no
						// Ref.
						retval += am.bkh(-420786607) + stackNode.Element.Ref.ID.ToString() + am.bkh(-420753983);
					}

					// and the entry name, if known
					if (stackNode.Entry.Length > 0) 
					{
						retval += am.bkh(-420786615) 
							+ stackNode.Entry
							+ am.bkh(-420786618);
					}
			    	}
						
			    // store the current owner to make a check later
			    currElement = stackNode.Element;

			}
			// return the value built
			return retval;
        }

		/// <summary>
		/// Called by Element.Validate
		/// </summary>
		/// <param name="element"></param>
		/// <returns></returns>

		public override bool Start(Element element)
		{
			// Coverage is recorded even when the element is later skipped as cyclic or already
			// seen.
			if (Coverage != null) { Coverage.Add(element.GetType().Name); }
			// The node is pushed before any early return, which is why every caller must still
			// call Finish to pop it.
			if (Stack != null) Stack.Push(new ValidationStackNode(element));

			// check whether we should do a quick abort
			if (element.Owner != null)
            {
                // Cycle checks apply only to owned elements wrapping dictionaries or arrays; other
                // atoms cannot contain themselves.
                WebAlvetor.ABCpdf11.Atoms.Atom atom = element.Atom;
                if (atom is WebAlvetor.ABCpdf11.Atoms.DictAtom || atom is WebAlvetor.ABCpdf11.Atoms.ArrayAtom)
                {
                    IntPtr ip = Element.GetUnwrappedAtom(atom);
                    AtomUsage info = null;
                    this.atomUsages.TryGetValue(ip, out info);
                    // The same atom reached through a different element while still on the path
                    // counts as recursion; re-entry by the same element does not.
                    bool cyclic = info != null && info.owner != element;
                    if (info == null) info = new AtomUsage(element);
                    // The count is the nesting depth for this atom; Finish decrements it.
                    info.count++;
                    this.atomUsages[ip] = info;
                    if (cyclic)
                    {
                        ReportRecursiveStructure();
                        return false;
                    }
                }
            }

            // An indirect object already marked as seen is skipped, unless the element has an
            // owner; a never-seen or direct element always continues.
            int encountered = 0;
            RefAtom refAtom = element.Ref;
            if (refAtom != null) this.seenCounts.TryGetValue(refAtom.ID, out encountered);
            return encountered <= 0 || element.Owner != null;
        }
        /// <summary>
        /// Called by Element.Validate
        /// </summary>
        /// <param name="element"></param>
        public override void Finish(Element element)
        {
            // Mirrors Start: only owned dictionary or array elements were counted, so only those
            // are decremented.
            if (element.Owner != null)
            {
                Atom atom = element.Atom;
                if (atom is DictAtom || atom is ArrayAtom)
                {
                    IntPtr ip = Element.GetUnwrappedAtom(atom);
                    AtomUsage info = null;
                    this.atomUsages.TryGetValue(ip, out info);
                    // Post-decrement: when the count was 1 the entry is set to null so a later
                    // visit starts a fresh usage record.
                    if (info.count-- == 1) this.atomUsages[ip] = null;
                }
            }
            // Pops the node pushed in Start, so Start and Finish must be paired even on early
            // return.
            if (Stack != null) Stack.Pop();
        }
        /// <summary>
        /// Called by Element.Validate
        /// </summary>
        /// <param name="entry"></param>
        public override void Start(string entry)
        {
            // Labels the top node with the entry now being checked; requires a prior
            // Start(Element) so the stack is not empty.
            if (Stack != null) Stack.Peek().Entry = entry;
        }
        /// <summary>
        /// Called by Element.Validate
        /// </summary>
        /// <param name="index"></param>
        public override void Start(int index)
        {
            if (Stack != null) Stack.Peek().Index = index;
        }

		/// <summary>
		/// A null reference is ignored; otherwise the count for its object number grows by one.
		/// </summary>
		public override void Seen(RefAtom refAtom)
        {
            if (refAtom != null)
            {
                int id = refAtom.ID;
                int count = 0;
                this.seenCounts.TryGetValue(refAtom.ID, out count);
                this.seenCounts[id] = count + 1;
            }
        }

		/// <summary>
		/// A mistyped item that is a reference is still marked as seen, so Start skips it later as
		/// already encountered.
		/// </summary>
		public override void ReportIncorrectItemType(string expectedType, string actualType, Atom atom)
        {
            if (atom is RefAtom) Seen((RefAtom)atom);
        }

		#endregion

        /// <summary>
        /// Records which element first claimed an atom and how deep it is currently nested.
        /// </summary>
        private sealed class AtomUsage
        {
            public Element owner;
            public int count;
            public AtomUsage(Element element)
            {
                this.owner = element;
                this.count = 0;
            }
        }
    }

	/// <summary>
	/// Class that stores position information about the current element being validated.
	/// </summary>
	public class ValidationStackNode
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Element element;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string  entry;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int  index;

		/// <summary>
        /// Initializes a new instance of the ValidationStackNode class.
        /// </summary>
		public ValidationStackNode(Element element)
		{
			// Entry starts empty and Index at -1, meaning no entry or array position has been
			// recorded yet.
			Element = element;
			Entry   = "";
			Index   = -1;
		}

		/// <summary>
		/// The element currently being validated.
		/// </summary>
		public Element Element
		{
			get { return this.element; }
			private set { this.element = value; }
		}
		
		/// <summary>
		/// The current entry (name) being validated.
		/// </summary>
		public string Entry
		{
			get { return this.entry; }
			set { this.entry = value; }
		}

		/// <summary>
		/// The index of the current entry being validated.
		/// </summary>
		public int Index
		{
			get { return this.index; }
			set { this.index = value; }
		}
	}
}
