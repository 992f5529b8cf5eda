using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// <para>Defines the base URI for URI actions.</para>
	/// <para>PDF 32000-2008/PDF 1.7.</para>
	/// </summary>
	/// <remarks>
	/// <para>A CatalogUriElement object is an unordered <see cref="DictAtom"/>
	/// that must contain all the <see cref="RequiredEntries"/>.</para>
	/// </remarks>
	public class CatalogUriElement : Element
	{
		/// <summary>
		/// <para>Initializes an (unassigned) CatalogUriElement instance.</para>
		/// <para>PDF 32000-2008/PDF 1.7.</para>
		/// <para>To use the CatalogUriElement, set the properties and then assign it to an object:</para>
		/// <code>new CatalogUriElement() { EntryXXX = aValue }.MakePrime(doc);</code>
		/// </summary>
		public CatalogUriElement()
		{
		}
		///	<summary>
		///	<para>Initializes a CatalogUriElement instance assigned to a specific atom and host.</para>
		///	</summary>
		/// <param name="atom">
		/// <para>An atom of type <see cref="DictAtom"/>.</para>
		/// </param>
		/// <param name="host">
		/// <para>An IndirectObject to use as the host object.</para>
		/// </param>
		///	<exception cref="ArgumentException">
		///	<para>
		/// <param name="atom" /> isn't of type <see cref="DictAtom"/>.</para>
		///	<para>- or -</para>
		/// <para>
		/// <param name="atom" /> has a parent.</para>
		///	<para>- or -</para>
		/// <para>
		/// <param name="host" /> already refers to another object.</para>
		/// </exception>
		public CatalogUriElement(Atom atom,IndirectObject host) : this()
		{
			// Assign returns false instead of throwing, so the constructor turns a failed
			// assignment into an ArgumentException.
			if (!Assign(atom,host))
				throw new ArgumentException("Assignment failed");
		}
		///	<summary>
		///	<para>Initializes a CatalogUriElement instance assigned to a specific object.</para>
		///	</summary>
		/// <param name="obj">
		/// <para>Must be an IndirectObject containing an unparented atom of type <see cref="DictAtom"/>.</para>
		/// </param>
		///	<exception cref="ArgumentException">
		///	<para>
		/// <param name="obj" /> isn't an IndirectObject.</para>
		///	<para>- or -</para>
		/// <para>
		/// <param name="obj" /> doesn't contain an atom of type <see cref="DictAtom"/>.</para>
		/// </exception>
		public CatalogUriElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("Assignment failed");
		}
		///	<summary>
		/// <para>Initializes a new relation instance for an Element instance.</para>
		/// </summary>
		/// <param name="relation">
		/// <para>The Element instance that the relation is being made from.</para>
		/// </param>
		/// <param name="options">
		/// <para>The CreationOptions for the new object.</para>
		/// </param>
		///	<exception cref="ArgumentException">
		/// <para><param name="relation" /> didn't refer to a parsed object.</para>
		/// <para>- or -</para>
		/// <para><param name="relation" /> didn't contain an atom of type <see cref="DictAtom"/>.</para>
		/// </exception>
		public CatalogUriElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default leaves Indirect as the constructor set it; only the explicit Indirect or
			// Direct options override it.
			if (options==CreationOptions.Indirect)
				Indirect = true;
			if (options==CreationOptions.Direct)
				Indirect = false;
			// Create must come after Indirect is set, since the new object is made direct or
			// indirect from that flag.
			Create(relation.Host);
		}
		///	<exclude />
		public override bool Assign(Atom atom,IndirectObject host)
		{
			// The base assignment may succeed on any atom; this also rejects anything that is not
			// a DictAtom, so a non-dictionary atom counts as a failed assignment.
			return base.Assign(atom,host) && Atom is DictAtom;
		}
		///	<exclude />
		public override object Clone()
		{
			return Element.Clone<CatalogUriElement>(this,Indirect);
		}
		///	<exclude />
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version the base class reports for an entry wins; the switch below is only
			// consulted when the base returns the default value.
			var ver = base.GetEntryVersion(entry);
			if (ver!=default(PDFVersion)) return ver;
			switch (entry)
			{
				case "Base": ver = PDFVersion.PDF10; break;
				default: break;
			}
			return ver;
		}
		///	<exclude />
		public override void Validate(Validation validation)
		{
			try
			{
				// Start returning false ends validation early, but the finally block still clears
				// the context and calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// The context is set only after base validation, so errors raised while reading
				// entries below are attributed to this element.
				ValidationContext = validation;
				validation.Start("Base");
				// Reading the entry is the check: a read that throws is caught and reported
				// through ReportException.
				var _=EntryBase;
			}
			catch (Exception ex) { validation.ReportException(this,ex); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		/// <summary>
		/// <para>Gets or sets the element <c>Base</c>.</para>
		/// <para>PDF 32000-2008/PDF 1.7.</para>
		/// </summary>
		/// <remarks>Most recent defined in 12.6.4.7 ; from: 1.1, deprecated in 2.0, changed in: 1.7.</remarks>
		/// <note>
		/// <para>When setting, the <see cref="Element"/> can be:</para>
		/// <para>An Atom object <c>from</c> its immutable atoms <c>collection</c>, e.g. <c>NameAtom.From('a' creator)</c></para>
		/// <para>- or -</para>
		/// <para>A System object that can be implicitly converted to an Atom, e.g. <c>int</c> or <c>double</c></para>
		/// <para>- or -</para>
		/// <para>A generic Element object <c>from</c> its factory <c>ElementFactories.<i>Type</i></c> such as <c>ElementFactories.Dictionary </c></para>
		/// <para>- or -</para>
		/// <para>A unique Element object <c>from</c> its constructor <c>new <i>Type</i>Element()</c></para>
		/// </note>
		public string EntryBase
		{
			get { return GetString("Base"); }
			set { SetString("Base",value); }
		}
		///	<exclude />
		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
