using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents a namespace object.
	/// </summary>
	/// <remarks>This class models the following element:
	/// <list type="table">
	/// <listheader><term>Element Name</term><term>Specification</term></listheader>
	/// <item><term><a href="../PDFReferences/Items/NamespaceElement.html">NamespaceElement</a></term>  
	/// <term>PDF32000_2008,PDF32000_2008_OM</term></item>
	/// </list>
	/// See the full specification for more information.
	/// </remarks>
	public class NamespaceElement : Element
	{
		/// <summary>
		/// Constructs a new namespace element. A default, indirect
		/// namespace object is created and set as the underlying
		/// host object. To modify the default options use the
		/// alternative constructor.
		/// </summary>
		public NamespaceElement()
		{ Indirect = true; }
		/// <summary>
		/// Constructs a new namespace element from an atom and host object.
		/// See <see cref="Element.Assign(Atom,IndirectObject)"/> for more
		/// information.
		/// </summary>
		/// <param name="atom">The underlying atom.</param>
		/// <param name="host">The host indirect object.</param>
		/// <exception cref="ArgumentException"><paramref name="atom"/> is incompatible with
		/// this element.</exception>
		public NamespaceElement(Atom atom, IndirectObject host)
			: this()
		{ if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
		/// <summary>
		/// Constructs a new namespace element from an indirect object. A
		/// value of null is always returned if the object is a stream object.
		/// See <see cref="Element.Assign(IndirectObject)"/> for more
		/// information.
		/// </summary>
		/// <param name="obj">The host indirect object.</param>
		/// <exception cref="ArgumentException">
		/// <paramref name="obj"/> is incompatible with this element.
		/// </exception>
		public NamespaceElement(IndirectObject obj)
			: this()
		{ if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
		/// <summary>
		/// Constructs a new namespace element using the existing
		/// element to determine host object, and with the specified
		/// options.
		/// </summary>
		/// <param name="relation">An existing element used to
		/// determine host object.</param>
		/// <param name="options">An optional creation option.</param>
		public NamespaceElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Default leaves the constructor's indirect setting; only an explicit option changes
			// it before Create.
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
		{ return Element.Clone<NamespaceElement>(this, Indirect); }
		/// <summary>
		/// Gets required entries in a standard strong typed collection.
		/// </summary>
		/// <param name="entries">A collection to receive the entry names.</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			// Base element
			base.GetRequiredEntries(entries);
			// Specific elements
			entries.AddRange(new string[] { "NS" });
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
			// The base class answers first; Type, NS, Schema and RoleMapNS all report PDF 2.0, so
			// using them in an earlier file version may be flagged.
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.None) return v;
			if (entry == "Type") return PDFVersion.PDF20;
			if (entry == "NS") return PDFVersion.PDF20;
			if (entry == "Schema") return PDFVersion.PDF20;
			if (entry == "RoleMapNS") return PDFVersion.PDF20;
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
			// Finish runs in the finally block on every path, including the early return and any
			// exception.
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
				string o = EntryType;
				// Check value
				if (o != "Namespace") if (o != null) validation.ReportIncorrectEntryValue(o);

				// Start NS
				validation.Start("NS");
				// Get item
				if (EntryNS == null) validation.ReportMissingRequiredEntry();

				// Start Schema
				validation.Start("Schema");
				// Get item
				FileSpecificationElement schema = EntrySchema;
				// If not null
				if (schema != null) schema.Validate(validation);

				// Start RoleMapNS
				validation.Start("RoleMapNS");
				// Get item
				Element roleMapNS = EntryRoleMapNS;
				// If not null
				if (roleMapNS != null) roleMapNS.Validate(validation);
			}
			catch (Exception x)
			{
				// Failures are recorded against this namespace so that validation of the rest of
				// the document continues.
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
		/// <para>The value must be <c>Namespace</c> or null in which case the default value of <c>Namespace</c> is assumed.</para>
		/// </remarks>
		public string EntryType
		{
			// Type may be absent; validation accepts null or Namespace and reports any other name.
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}
		/// <summary>
		/// Gets or sets a serialisable name, unique to this PDF namespace.
		/// </summary>
		/// <remarks>
		/// <para>The namespace URI used for serialised structure namespaces and structure element types may be represented in the StructNamespace entry.</para>
		/// <para>As stated above, the namespace URI may be derived by loading the schema, and then it may be cached in StructNamespace.</para>
		/// </remarks>
		public string EntryNS
		{
			// NS is stored as a string, not a name, and is the only entry the validator requires.
			get { return GetString("NS"); }
			set { SetString("NS", value); }
		}
		/// <summary>
		/// Gets or sets a file containing the XML schema.
		/// </summary>
		/// <remarks>
		/// <para>A PDF processor can optionally use the schema to validate the contents of the namespace.</para>
		/// </remarks>
		public FileSpecificationElement EntrySchema
		{
			// The cached element is kept until ClearCache or the setter replaces it, so repeated
			// reads return the same instance.
			get
			{
				// Lazy load
				if (mEntrySchema == null) mEntrySchema = base.GetElement<FileSpecificationElement>("Schema", false, ElementFactories.FileSpecificationFactory);
				return mEntrySchema;
			}
			set { mEntrySchema = base.SetElement("Schema", false, ElementFactories.FileSpecificationFactory, value); }
		}
		/// <summary>
		/// Gets or sets a name tree to extend the namespace's structure type mapping.
		/// </summary>
		/// <remarks>
		/// <para>The structure type mapping is extended to the contents of this name tree before the root's structure type mapping has been extended with the contents of the root StructRoleMap dictionary.</para>
		/// </remarks>
		public Element EntryRoleMapNS
		{
			// The true flag passed here differs from the Schema entry's false; the element is
			// created without a type-specific factory.
			get
			{
				// Lazy load
				if (mEntryRoleMapNS == null) mEntryRoleMapNS = base.GetElement<Element>("RoleMapNS", true, null);
				return mEntryRoleMapNS;
			}
			set { mEntryRoleMapNS = base.SetElement("RoleMapNS", true, null, value); }
		}

		/// <summary>
		/// Clear this objects local cache (effectively causing new instances to
		/// be created).
		/// </summary>
		public override void ClearCache()
		{
			// Both cached entries must be dropped so the next read rebuilds them from the
			// underlying atoms.
			base.ClearCache();
			// Cache variables
			mEntrySchema = null;
			mEntryRoleMapNS = null;
		}

		/// <summary>
		/// Local cache of <see cref="FileSpecificationElement"/> of the <c>Schema</c> entry.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntrySchema;
		/// <summary>
		/// Local cache of <see cref="Element"/> of the <c>RoleMapNS</c> entry.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryRoleMapNS;
	}
}
