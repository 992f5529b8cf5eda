using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents a navigation node object. Navigation nodes form a
	/// chain used for presentation navigation.
	/// </summary>
	/// <remarks>This class models the following element:
	/// <list type="table">
	/// <listheader><term>Element Name</term><term>Specification</term></listheader>
	/// <item><term><a href="../PDFReferences/Items/NavigationNodeElement.html">NavigationNodeElement</a></term>  
	/// <term>PDF32000_2008</term></item>
	/// </list>
	/// See the full specification for more information.
	/// </remarks>
	public class NavigationNodeElement : Element
	{
		/// <summary>
		/// Constructs a new navigation node element.
		/// </summary>
		public NavigationNodeElement()
		{ }
		/// <summary>
		/// Constructs a new navigation node element from an atom and host object.
		/// See <see cref="Element.Assign(Atom,IndirectObject)"/> for more
		/// information.
		/// </summary>
		/// <param name="atom">The underlying atom.</param>
		/// <param name="host">The host indirect object.</param>
		/// <exception cref="ArgumentException"><paramref name="atom"/> is incompatible with
		/// this element.</exception>
		public NavigationNodeElement(Atom atom, IndirectObject host)
			: this()
		{ if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
		/// <summary>
		/// Constructs a new navigation node element from an indirect object. A
		/// value of null is always returned if the object is a stream object.
		/// See <see cref="Element.Assign(IndirectObject)"/> for more
		/// information.
		/// </summary>
		/// <param name="obj">The host indirect object.</param>
		/// <exception cref="ArgumentException">
		/// <paramref name="obj"/> is incompatible with this element.
		/// </exception>
		public NavigationNodeElement(IndirectObject obj)
			: this()
		{ if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
		/// <summary>
		/// Constructs a new navigation node element using the existing
		/// element to determine host object, and with the specified
		/// options.
		/// </summary>
		/// <param name="relation">An existing element used to determine host object.</param>
		/// <param name="options">An optional creation option.</param>
		public NavigationNodeElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Default keeps the constructor's setting; only an explicit option changes Indirect
			// before Create.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// Assigns an element to an atom and to a host object.
		/// </summary>
		/// <param name="atom">The underlying atom.</param>
		/// <param name="host">The host indirect object.</param>
		/// <remarks><para>If the host object is null, no tests are made to see if the
		/// atom is compatible with the element. If the host object is provided, then
		/// the element must be compatible with the atom.</para>
		/// <para>A degree of compatibility is inferred even if the specified host
		/// abstraction is not recognised. In this way, it is possible to support
		/// unknown host object types. The PDF specification should be consulted
		/// for further information.</para></remarks>
		/// <returns>True on success, false if the atom and host are not compatible
		/// with each other.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Test base classes
			return base.Assign(atom, host) &&
					// Must be a dict
					Atom is Atoms.DictAtom;
		}
		/// <summary>
		/// Clone this object.
		/// </summary>
		public override object Clone()
		{ return Element.Clone<NavigationNodeElement>(this, Indirect); }
		/// <summary>
		/// Returns the PDF version that first supports a specified entry.
		/// This should only be relied upon to extend outside the element
		/// model.
		/// </summary>
		/// <param name="entry">The entry name.</param>
		/// <returns>The PDF version that first supports a specified entry.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Base entries are checked first; every navigation node entry reports PDF 1.0 here.
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.None) return v;
			if (entry == "Type") return PDFVersion.PDF10;
			if (entry == "NA") return PDFVersion.PDF10;
			if (entry == "PA") return PDFVersion.PDF10;
			if (entry == "Next") return PDFVersion.PDF10;
			if (entry == "Prev") return PDFVersion.PDF10;
			if (entry == "Dur") return PDFVersion.PDF10;
			return PDFVersion.None;
		}
		/// <summary>
		/// Validates the property settings against the PDF specification
		/// reporting any non-compliance.
		/// If this property is not null or empty on return then the reported issues should be corrected.
		/// </summary>
		/// <param name="validation">A validation container class.</param>
		public override void Validate(Validation validation)
		{
			// Finish runs in the finally block whatever happens; the start check is what stops a
			// Next and Prev pair referring to each other from recursing forever.
			try
			{
				// mark ourselves as processed, return out if already done
				if (!validation.Start(this))
					return;

				// Base call
				base.Validate(validation);
				// Set context
				ValidationContext = validation;

				// Start Type
				validation.Start("Type");
				// Get item
				string t = EntryType;
				// Check value
				if (t != "NavNode") if (t != null) validation.ReportIncorrectEntryValue(t);

				// Start NA
				validation.Start("NA");
				// Get item
				ActionElement na = EntryNA;
				// If not null
				if (na != null) na.Validate(validation);

				// Start PA
				validation.Start("PA");
				// Get item
				ActionElement pa = EntryPA;
				// If not null
				if (pa != null) pa.Validate(validation);

				// Start Next
				validation.Start("Next");
				// Get item
				NavigationNodeElement next = EntryNext;
				// If not null
				if (next != null) next.Validate(validation);

				// Start Prev
				validation.Start("Prev");
				// Get item
				NavigationNodeElement prev = EntryPrev;
				// If not null
				if (prev != null) prev.Validate(validation);

				// Start Dur
				validation.Start("Dur");
				// Get item
				double? dur = EntryDur;
			}
			catch (Exception x)
			{
				// Exceptions from linked nodes or actions are reported against this node instead
				// of escaping.
				validation.ReportException(this, x);
			}
			finally
			{
				// Reset context
				ValidationContext = null;
				// Finish
				validation.Finish(this);
			}
		}
		/// <summary>
		/// Gets or sets the type of PDF object.
		/// </summary>
		/// <remarks>
		/// <para>The value must be <c>NavNode</c> or null in which case the default value of <c>NavNode</c> is assumed.</para>
		/// </remarks>
		public string EntryType
		{
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}
		/// <summary>
		/// Gets or sets an action to be performed when the page is displayed.
		/// </summary>
		/// <remarks>
		/// <para>The NA Action is executed at the end of the presentation transition for the page.</para>
		/// </remarks>
		public ActionElement EntryNA
		{
			// Actions are built by autodetection, so the object returned can be any ActionElement
			// subtype the atom matches.
			get
			{
				// Lazy load
				if (mEntryNA == null) mEntryNA = base.GetElement<ActionElement>("NA", false, ElementFactories.AutodetectFactory);
				return mEntryNA;
			}
			set { mEntryNA = base.SetElement("NA", false, ElementFactories.AutodetectFactory, value); }
		}
		/// <summary>
		/// Gets or sets an action to be performed when the page is no longer displayed.
		/// </summary>
		/// <remarks>
		/// <para> The PA Action is executed at the beginning of the presentation transition for the page.</para>
		/// </remarks>
		public ActionElement EntryPA
		{
			get
			{
				// Lazy load
				if (mEntryPA == null) mEntryPA = base.GetElement<ActionElement>("PA", false, ElementFactories.AutodetectFactory);
				return mEntryPA;
			}
			set { mEntryPA = base.SetElement("PA", false, ElementFactories.AutodetectFactory, value); }
		}
		/// <summary>
		/// Gets or sets the next navigation node.
		/// </summary>
		/// <remarks>
		/// <para>If the value is null, the navigation node chain ends.</para>
		/// </remarks>
		public NavigationNodeElement EntryNext
		{
			// Next is built without a factory; a chain of nodes is loaded lazily one link at a
			// time.
			get
			{
				// Lazy load
				if (mEntryNext == null) mEntryNext = base.GetElement<NavigationNodeElement>("Next", false, null);
				return mEntryNext;
			}
			set { mEntryNext = base.SetElement("Next", false, null, value); }
		}
		/// <summary>
		/// Gets or sets the previous navigation node.
		/// </summary>
		/// <remarks>
		/// <para>If the value is null, the navigation node chain ends.</para>
		/// </remarks>
		public NavigationNodeElement EntryPrev
		{
			get
			{
				// Lazy load
				if (mEntryPrev == null) mEntryPrev = base.GetElement<NavigationNodeElement>("Prev", false, null);
				return mEntryPrev;
			}
			set { mEntryPrev = base.SetElement("Prev", false, null, value); }
		}
		/// <summary>
		/// Gets or sets the length of time, in seconds, for which the navigation
		/// node is displayed.
		/// </summary>
		/// <remarks>
		/// <para>A null value indicated no automatic navigation shall occur.</para>
		/// <para>Automatic navigation should perform the same action as specifying a GoTo action with a NA entry and no D entry.</para>
		/// <para>The value is the total length, not the remaining length.</para>
		/// </remarks>
		public double? EntryDur
		{
			// Dur is read without any range check; null means no automatic navigation.
			get { return GetReal("Dur"); }
			set { SetReal("Dur", value); }
		}

		/// <summary>
		/// Clear this objects local cache (effectively causing new
		/// instances to be created).
		/// </summary>
		public override void ClearCache()
		{
			// Every cached link must be reset so that later reads reflect changes made to the
			// underlying atoms.
			base.ClearCache();
			// Cache variables
			mEntryNA = null;
			mEntryPA = null;
			mEntryNext = null;
			mEntryPrev = null;
		}

		/// <summary>
		/// Copy of NA element.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ActionElement mEntryNA;
		/// <summary>
		/// Copy of PA element.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ActionElement mEntryPA;
		/// <summary>
		/// Copy of Next element.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected NavigationNodeElement mEntryNext;
		/// <summary>
		/// Copy of Prev element.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected NavigationNodeElement mEntryPrev;
	}
}
