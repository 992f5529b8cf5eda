using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements 
{ 
	/// <summary>
	/// Models a rendition dictionary.
	/// </summary>
	/// <reference>14.4</reference>
	public partial class RenditionElement : Element
	{
		/// <summary>
		/// Internal reference to MH
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected	Element	mEntryMH;

		/// <summary>
		/// Internal reference to BE
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected	Element	mEntryBE;

		/// <summary>
		/// Creates an empty instance.
		/// </summary>
		public RenditionElement() 
		{
		}
		/// <summary>
		/// Creates an instance of the target type against the supplied atom and host.
		/// </summary>
		/// <param name="atom">Target atom, must never be null.</param>
		/// <param name="host">Atom host, must never be null.</param>
		public RenditionElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new System.ArgumentException(1.ToString());
		}
		/// <summary>
		/// Wraps the supplied object.
		/// </summary>
		/// <param name="obj">Source object. Assigning a value of null releases existing content.</param>
		public RenditionElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new System.ArgumentException(1.ToString());
		}
		/// <summary>
		/// Creates an instance from a reference to another instance. 
		/// By default the instance will have the same atom/host combination .
		/// </summary>
		/// <param name="relation">Source reference.</param>
		/// <param name="options">Creation options. Indirect results in a new independent cloned copy; direct results in a copy with the same atom but a different host. Defaults to indirect</param>
		public RenditionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{	
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// Assigns the specified atom and host.
		/// </summary>
		/// <param name="atom">Atom.</param>
		/// <param name="host">Host.</param>
		/// <returns>True when the instance was assigned.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// A rendition must be a dictionary; any other atom type leaves the instance unassigned
			// and the constructors throw.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>
		/// Creates a copy.
		/// </summary>
		/// <returns>Copy of the instance.</returns>
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}
		/// <summary>
		/// Internal method to qualify whether property assignment requires creation.
		/// </summary>
		/// <param name="entries"></param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// S alone is required for creation; Type and N are optional.
			entries.AddRange(new[] { "S" });
		}
		/// <summary>
		/// Returns the PDF version of the indicated dictionary entry. Returns <see cref="PDFVersion.None"/> for inapplicable or unknown entries.
		/// </summary>
		/// <param name="entry">Entry.</param>
		/// <returns>PDF version.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;
			switch(entry)
			{
				case "Type": return PDFVersion.PDF10;
				case "S": return PDFVersion.PDF10;
				case "N": return PDFVersion.PDF10;
				case "MH": return PDFVersion.PDF10;
				case "BE": return PDFVersion.PDF10;
			}
			return version;
		}
		/// <summary>
		/// Implementation of validation.
		/// </summary>
		/// <param name="validation">Validation context.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// A false Start means the element was already validated, which guards against
				// loops through shared objects.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Type");
    string Type = EntryType;
    // Type is optional, but if present it must be the name Rendition.
    if (Type != "Rendition" && Type != null) validation.ReportIncorrectEntryValue(Type);
				validation.Start("S");
    string S = EntryS;
    if (S == null) validation.ReportMissingRequiredEntry();
    // S selects a media rendition or a selector rendition; any other name is reported.
    if (S != "MR" && S != "SR" && S != null) validation.ReportIncorrectEntryValue(S);
				// N is a free text name and has no value check.
				validation.Start("N");
				validation.Start("MH");
    // MH and BE are read as RenditionMhBeElement, which validates their media criteria.
    if (EntryMH != null) EntryMH.Validate(validation);
				validation.Start("BE");
    if (EntryBE != null) EntryBE.Validate(validation);
			}
			catch(Exception x) {validation.ReportException(this, x);}
			finally {ValidationContext = null;validation.Finish(this);}
		}
		/// <summary>
		/// Type
		/// </summary>
		public string EntryType	// Common Name
		{
			get => GetName("Type");
			set => SetName("Type", value);
		}

		/// <summary>
		/// S
		/// </summary>
		public string EntryS	// Common Name
		{
			get => GetName("S");
			set => SetName("S", value);
		}

		/// <summary>
		/// N
		/// </summary>
		/// <reference>14.4, 12.6, 12.6.4.1</reference>
		public string EntryN	// Common Simple byte string.
		{
			get => GetString("N");
			set => SetString("N", value);
		}

		/// <summary>
		/// MH
		/// </summary>
		/// <reference>14.4</reference>
		public Element EntryMH	// Resolved common pdf
		{
			// creation from none
			get => 
				mEntryMH ??= GetElement<RenditionMhBeElement>("MH", false, null);
			// setter
			set => 
				mEntryMH = SetElement<Element>("MH", false, null, value);
		}

		/// <summary>
		/// BE
		/// </summary>
		/// <reference>14.4</reference>
		public Element EntryBE	// Resolved common pdf
		{
			// creation from none
			get => 
				mEntryBE ??= GetElement<RenditionMhBeElement>("BE", false, null);
			// setter
			set => 
				mEntryBE = SetElement<Element>("BE", false, null, value);
		}

		/// <summary>
		/// Clears any cached element instances. Any changes to the PDF will be reflected in element properties when accessed again. Use this method to release memory resources when the instance may be out of step with the PDF.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Clearing the caches forces MH and BE to be read again from the dictionary.
			mEntryMH = null;
			mEntryBE = null;
		}

	}
}
