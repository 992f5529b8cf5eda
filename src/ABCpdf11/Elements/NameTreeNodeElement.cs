using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents a name tree object. Name tree objects are optional node
	/// objects, and/or leaf objects filled with pairs of strings and objects.
	/// </summary>
	/// <remarks>This class models the following element:
	/// <list type="table">
	/// <listheader><term>Element Name</term><term>Specification</term></listheader>
	/// <item><term><a href="../PDFReferences/Items/NameTree.html">NameTree</a></term>  
	/// <term>PDF32000_2008,PDFReference16,AdobeExtensionLevel3,PDFReference17,PDF32000_2008_OM</term></item>
	/// </list>
	/// See the full specification for more information.
	/// </remarks>
	public class NameTreeNodeElement<T> : TreeNodeElement
		where T : Element, new()
	{
		/// <summary>
		/// Constructs a new name tree node element. A default, indirect name
		/// tree node object is created and set as the underlying host object.
		/// To modify the default options use the alternative constructor.
		/// </summary>
		public NameTreeNodeElement() { Indirect = true; }
		/// <summary>
		/// Constructs a new name tree node element from an atom and host object.
		/// See <see cref="Element.Assign(Atom, IndirectObject)"/> for more
		/// information.
		/// </summary>
		/// <param name="atom">The underlying atom.</param>
		/// <param name="host">The host indirect object.</param>
		/// <exception cref="ArgumentException"><paramref name="atom"/> is incompatible with
		/// this element.</exception>
		public NameTreeNodeElement(Atom atom, IndirectObject host)
			: this()
		{ if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
		/// <summary>
		/// Constructs a new name tree node element from an indirect object. A
		/// value of null is always returned if the object is a stream object.
		/// See <see cref="Element.Assign(IndirectObject)"/> for more
		/// information.
		/// </summary>
		/// <param name="obj">The host indirect object.</param>
		/// <exception cref="ArgumentException">
		/// <paramref name="obj"/> is incompatible with this element.
		/// </exception>
		public NameTreeNodeElement(IndirectObject obj)
			: this()
		{ if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
		/// <summary>
		/// Constructs a new name tree node element using the existing
		/// element to determine host object, and with the specified
		/// options.
		/// </summary>
		/// <param name="relation">An existing element used to determine host object.</param>
		/// <param name="options">An optional creation option.</param>
		public NameTreeNodeElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Default leaves Indirect as the parameterless constructor set it, so only an explicit
			// Indirect or Direct option changes it before Create uses the relation's host.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// Returns the PDF version that first supports a specified entry.
		/// This should only be relied upon to extend outside the element
		/// model.
		/// </summary>
		/// <param name="entry">The entry name.</param>
		/// <returns>The PDF version that first supports a specified entry.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Entries known to the base class take precedence; only names it reports as None fall
			// through to the tree-specific checks.
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.None) return v;
			// Kids, Names and Limits all date from PDF 1.0; any other name yields None so callers
			// can tell it is not part of this element.
			if (entry == "Kids") return PDFVersion.PDF10;
			if (entry == "Names") return PDFVersion.PDF10;
			if (entry == "Limits") return PDFVersion.PDF10;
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
			// Every exit, including the early return when this node was already started, passes
			// through the finally block, so Finish is always paired with the Start call.
			try
			{
				// mark ourselves as processed, return out if already done
				if (!validation.Start(this))
					return;

				// Base call
				base.Validate(validation);
				// Set context
				ValidationContext = validation;

				// Start Kids
				validation.Start("Kids");
				// Get item
				ArrayElement<NameTreeNodeElement<T>> kids = EntryKids;
				// If not null
				if (kids != null)
				{
					// The kids array borrows the validation context only for this loop; the
					// finally clears it even if a child throws.
					try
					{
						// Set context
						kids.ValidationContext = validation;
						// Iterate
						for (int i = 0; i < kids.Count; i++)
						{
							// Get item
							NameTreeNodeElement<T> item = kids[i];
							// If not null
							if (item != null)
							{
								// Validate
								item.Validate(validation);
							}
						}
					}
					finally
					{
						// Reset context
						kids.ValidationContext = null;
					}
				}

				// Start Names
				validation.Start("Names");
				// Iterate
				Element item2;
				// Declared outside the try so that the index of the pair being checked stays in
				// scope across the whole loop.
				int index = 0;
				// Get item
				ArrayElement<Element> names = EntryNames;
				// If not null
				if (names != null)
				{
					// Names holds flat key/value pairs, so an odd count means the last key has no
					// value; five entries are reported as needing six.
					try
					{
						// Set context
						names.ValidationContext = validation;
						// Get the count
						int count = names.Count;
						// Check the length is correct
						if (count % 2 == 1) validation.ReportIncorrectNumberOfEntries(count, count + 1);
						// Iterate
						for (index = 0; index < count; ++index)
						{
							// Get item
							item2 = names[index];
							// If not null
							if (item2 != null)
							{
								// Even, so check it
								if (index % 2 == 0)
								{
									// Start
									validation.Start(index);
									// Mark seen
									validation.Seen(item2.Ref);
									// Expecting name atom
									if (item2.StringAtom == null) validation.ReportIncorrectItemType(typeof(NameAtom).Name, item2.Atom.GetType().Name, item2.Atom);
								}
								// Odd, so check it
								if (index % 2 == 1)
								{
									// Check type
									if (item2 is T) item2.Validate(validation);
									else
									{
										// Start
										validation.Start(index);
										// Report
										validation.ReportIncorrectItemType(typeof(T).Name, item2.GetType().Name, item2.Atom);
									}
								}
							}
						}
					}
					finally
					{
						// Reset context
						names.ValidationContext = null;
					}
				}

				// Start Limits
				validation.Start("Limits");
				// Get item
				IList<string> limits = EntryLimits;
				// If not null
				if (limits != null)
				{
					// The count check uses the limits field, which the EntryLimits getter has just
					// filled, so the field is not null inside this block.
					try
					{
						// Set context
						this.limits.ValidationContext = validation;
						// Get the count
						int count = limits.Count;
						// Check the length is correct
						if (count != 2) validation.ReportIncorrectNumberOfEntries(2, count);
						// Iterate
						for (int i = 0; i < count; ++i)
						{
							// Get item
							string item = limits[i];
						}
					}
					finally
					{
						// Reset context
						this.limits.ValidationContext = null;
					}
				}
			}
			catch (Exception x)
			{
				// Any exception from a child or an accessor is recorded against this node rather
				// than escaping, so one bad node does not stop validation of the rest.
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
		/// Gets or sets an array of child name tree nodes.
		/// </summary>
		public ArrayElement<NameTreeNodeElement<T>> EntryKids
		{
			// The wrapper is built once and cached; later reads return the same instance until the
			// field is replaced by the setter.
			get
			{
				// Lazy load
				if (kids == null) kids = base.GetArrayElement<NameTreeNodeElement<T>>("Kids", false, false, false, (a, b, c) =>
				{
					// Resolve
					b.Resolve(a);
					// New object
					NameTreeNodeElement<T> o = new NameTreeNodeElement<T>();
					// Assign object
					if (o.Assign(a, b))
					{
						// Copy factories
						o.ElementFactory = ElementFactory;
						// Return object
						return o;
					}
					// Nope
					return null;
				});
				return kids;
			}
			// Each child node created here inherits this node's ElementFactory, so custom value
			// creation carries down through every level of the tree.
			set { kids = base.SetArrayElement<NameTreeNodeElement<T>>("Kids", false, false, false, delegate(Atom a, IndirectObject b, object c)
			{
				// Resolve
				b.Resolve(a);
				// New object
				NameTreeNodeElement<T> o = new NameTreeNodeElement<T>();
				// Assign object
				if (o.Assign(a, b))
				{
					// Copy factories
					o.ElementFactory = ElementFactory;
					// Return object
					return o;
				}
				// Nope
				return null;
			}, value);
			}
		}
		/// <summary>
		/// Gets or sets a array of name to value pairs.
		/// </summary>
		public ArrayElement<Element> EntryNames
		{
			// The factory is called with the item index in c: even indexes are keys and get a
			// plain Element, odd indexes are values built as T.
			get
			{
				// Lazy load
				if (names == null) names = base.GetArrayElement<Element>("Names", false, false, false, (a, b, c) =>
				{
					// Even entries check for keys
					if ((int)c % 2 == 0) return new Element(a, b);
					// Test for element factory
					if (ElementFactory != null) return ElementFactory(a, b, c);

					// Make appropriate choice if object is understood. Why choose on
					// key type? Because it may be indirect and not loaded yet. This
					// also save loading an element and then ultimately creating a new
					// object. 
					if (typeof(T) == typeof(FileSpecificationElement))
						return ElementFactories.FileSpecificationFactory(a, b, c);
					// Rendition, web capture and plain Element values are detected from the atom
					// itself instead of being forced into a new T.
					if (typeof(T) == typeof(RenditionElement))
						return ElementFactories.AutodetectFactory(a, b, c);
					if (typeof(T) == typeof(WebCaptureContentSetElement))
						return ElementFactories.AutodetectFactory(a, b, c);
					if (typeof(T) == typeof(Element))
						return ElementFactories.AutodetectFactory(a, b, c);
					// New object
					T o = new T();
					// Assign object
					return o.Assign(a, b) ? o : null;
				});
				// A caller-supplied ElementFactory overrides all of the type-based choices for
				// value entries.
				return names;
			}
			set
			{
				// The setter repeats the getter's factory so that elements read back after an
				// assignment are created the same way.
				names = base.SetArrayElement<Element>("Names", false, false, false, delegate(Atom a, IndirectObject b, object c)
				{
					// Even entries check for keys
					if ((int)c % 2 == 0) return new Element(a, b);
					// Test for element factory
					if (ElementFactory != null) return ElementFactory(a, b, c);

					// Make appropriate choice if object is understood. Why choose on
					// key type? Because it may be indirect and not loaded yet. This
					// also save loading an element and then ultimately creating a new
					// object. 
					if (typeof(T) == typeof(FileSpecificationElement))
						return ElementFactories.FileSpecificationFactory(a, b, c);
					if (typeof(T) == typeof(RenditionElement))
						return ElementFactories.AutodetectFactory(a, b, c);
					if (typeof(T) == typeof(WebCaptureContentSetElement))
						return ElementFactories.AutodetectFactory(a, b, c);
					if (typeof(T) == typeof(Element))
						return ElementFactories.AutodetectFactory(a, b, c);
					// New object
					T o = new T();
					// Assign object
					return o.Assign(a, b) ? o : null;
				}, value);
			}
		}
		/// <summary>
		/// Gets or sets the lower and upper limits
		/// </summary>
		public IList<string> EntryLimits
		{
			// Limits is read as an array of strings; validation expects exactly two, the lower and
			// upper keys.
			get
			{
				// Lazy load
				if (limits == null) limits = base.GetAtomicArrayElement<string>("Limits", false, AtomicTypes.Strings);
				return limits;
			}
			// The current cached wrapper is passed in so the base class can reuse or replace it
			// when the entry is written.
			set { limits = base.SetAtomicArrayElement<string>("Limits", AtomicTypes.Strings, limits, value); }
		}
		/// <summary>
		/// Copy of Kids array.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ArrayElement<NameTreeNodeElement<T>> kids;
		/// <summary>
		/// Copy of Names array.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ArrayElement<Element> names;
		/// <summary>
		/// Copy of Limits array.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private AtomicArrayElement<string> limits;
	}
}
