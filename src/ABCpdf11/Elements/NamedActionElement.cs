using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents a named action object. Named actions cause one of a predefined
	/// set of named actions to be performed.
	/// </summary>
	/// <remarks>
	/// This class models the following element:
	/// <list type="table">
	/// <listheader><term>Element Name</term><term>Specification</term></listheader>
	/// <item><term><a href="../PDFReferences/Items/NamedActionElement.html">NamedActionElement</a></term>  
	/// <term>PDFReference10,PDFReference12,PDFReference13,PDFReference14,PDFReference15,PDFReference16,AdobeExtensionLevel3,PDFReference17,PDF32000_2008,PDF32000_2008_OM</term></item>
	/// </list>
	/// See the full specification for more information.
	/// </remarks>
	public class NamedActionElement : ActionElement
	{
		/// <summary>
		/// Constructs a new named action element.
		/// </summary>
		public NamedActionElement()
		{
		}
		/// <summary>
		/// Constructs a new named action element from an atom and host object.
		/// See <see cref="Element.Assign(Atom,IndirectObject)"/> for more information.
		/// </summary>
		/// <param name="atom">The underlying atom.</param>
		/// <param name="host">The host indirect object.</param>
		/// <exception cref="ArgumentException"><paramref name="atom"/> is incompatible with
		/// this element.</exception>
		public NamedActionElement(Atom atom, IndirectObject host)
			: this()
		{ if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
		/// <summary>
		/// Constructs a new named action element from an indirect object.
		/// A value of null is always returned if the object is a stream object.
		/// See <see cref="Element.Assign(IndirectObject)"/> for more information.
		/// </summary>
		/// <param name="obj">The host indirect object.</param>
		/// <exception cref="ArgumentException"><paramref name="obj"/> is incompatible with
		/// this element.</exception>
		public NamedActionElement(IndirectObject obj)
			: this()
		{ if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
		/// <summary>
		/// Constructs a new named action element using the existing
		/// element to determine host object, and with the specified
		/// options.
		/// </summary>
		/// <param name="relation">An existing element used to determine host object.</param>
		/// <param name="options">An optional creation option.</param>
		public NamedActionElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Default keeps the constructor's setting; only an explicit Indirect or Direct option
			// overrides it before creation.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// Clone this object.
		/// </summary>
		public override object Clone()
		{ return Element.Clone<NamedActionElement>(this, Indirect); }
		/// <summary>
		/// Gets required entries in a standard strong typed collection.
		/// </summary>
		/// <param name="entries">A collection to receive the entry names.</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			// Base element
			base.GetRequiredEntries(entries);
			// Specific elements
			entries.AddRange(new string[] { "S", "N" });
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
			// Base entries are checked first; S and N are the only additions, and both are PDF
			// 1.0.
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.None) return v;
			if (entry == "S") return PDFVersion.PDF10;
			if (entry == "N") return PDFVersion.PDF10;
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
			// Finish is in the finally block, so it runs even after the early return for an action
			// that was already started.
			try
			{
				// mark ourselves as processed, return out if already done
				if (!validation.Start(this))
					return;

				// Base call
				base.Validate(validation);
				// Set context
				ValidationContext = validation;

				// Start S
				validation.Start("S");
				// Get item
				string s = EntryS;
				// Check item
				if (s == null) validation.ReportMissingRequiredEntry();
				// Check value
				if (s != "Named") if (s != null) validation.ReportIncorrectEntryValue(s);

				// Start N
				validation.Start("N");
				// Get item
				string n = EntryN;
				// Check item
				if (n == null) validation.ReportMissingRequiredEntry();
				// Check against valid list
				if (
					(n != "NextPage") &
					(n != "PrevPage") &
					(n != "FirstPage") &
					(n != "LastPage")
					)
				{
					// Check compatibility
					if (n != null) validation.ReportIncorrectEntryValue(n);
				}
			}
			catch (Exception x)
			{
				// Exceptions are reported against this action instead of propagating to the
				// caller.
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
		/// Gets or sets the name of the action to be performed.
		/// </summary>
		public string EntryN
		{
			// N is stored as a PDF name; only NextPage, PrevPage, FirstPage and LastPage pass
			// validation.
			get { return GetName("N"); }
			set { SetName("N", value); }
		}
		/// <summary>
		/// Clear any caches.
		/// </summary>
		public override void ClearCache()
		{
			// This class keeps no cached elements of its own, so only the base cache needs
			// clearing.
			base.ClearCache();
		}
	}
}
