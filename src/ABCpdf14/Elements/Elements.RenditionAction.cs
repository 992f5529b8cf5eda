using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements 
{ 
	/// <summary>
	/// Models a rendition action dictionary.
	/// </summary>
	/// <reference>4.15.1</reference>
	public partial class RenditionActionElement : ActionElement
	{
		/// <summary>
		/// Internal reference to R
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected	RenditionElement	mEntryR;

		/// <summary>
		/// Internal reference to AN
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected	ScreenAnnotationElement	mEntryAN;

		/// <summary>
		/// Internal reference to JS
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected	Element	mEntryJS;

		/// <summary>
		/// Creates an empty instance.
		/// </summary>
		public RenditionActionElement() 
		{
		}
		/// <summary>
		/// Creates an instance of the target type against the supplied atom and host.
		/// </summary>
		/// <param name="atom">Target atom, must never be null.</param>
		/// <param name="host">Atom host, must never be null.</param>
		public RenditionActionElement(Atom atom, IndirectObject host) : this()
		{
			// Assign fails when the atom and host cannot be wrapped; the constructor then throws
			// rather than leave an unbound instance.
			if (!Assign(atom, host)) throw new System.ArgumentException(1.ToString());
		}
		/// <summary>
		/// Wraps the supplied object.
		/// </summary>
		/// <param name="obj">Source object. Assigning a value of null releases existing content.</param>
		public RenditionActionElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new System.ArgumentException(1.ToString());
		}
		/// <summary>
		/// Creates an instance from a reference to another instance. 
		/// By default the instance will have the same atom/host combination .
		/// </summary>
		/// <param name="relation">Source reference.</param>
		/// <param name="options">Creation options. Indirect results in a new independent cloned copy; direct results in a copy with the same atom but a different host. Defaults to indirect</param>
		public RenditionActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{	
			// Default leaves Indirect unchanged, so only the explicit options override how the new
			// object is stored.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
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
			// These entries mark the action as needing creation when one of them is assigned on an
			// empty instance.
			entries.AddRange(new[] { "S", "R", "AN", "OP", "JS" });
		}
		/// <summary>
		/// Returns the PDF version of the indicated dictionary entry. Returns <see cref="PDFVersion.None"/> for inapplicable or unknown entries.
		/// </summary>
		/// <param name="entry">Entry.</param>
		/// <returns>PDF version.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// Entries known to the base action take precedence over the versions listed here.
			if (version != PDFVersion.None) return version;
			switch(entry)
			{
				case "S": return PDFVersion.PDF10;
				case "R": return PDFVersion.PDF10;
				case "AN": return PDFVersion.PDF10;
				case "OP": return PDFVersion.PDF10;
				case "JS": return PDFVersion.PDF10;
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
				// Start returns false when this element has already been visited, which stops
				// repeated validation on cyclic references.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// The context is kept so that sub-checks such as the AN reference test can report
				// against it, and is cleared in finally.
				ValidationContext = validation;
				validation.Start("S");
    string S = EntryS;
    if (S == null) validation.ReportMissingRequiredEntry();
    if (S != "Rendition" && S != null) validation.ReportIncorrectEntryValue(S);
				validation.Start("R");
    if (EntryR != null) EntryR.Validate(validation);
				validation.Start("AN");
    if (EntryAN != null) { 
	    // AN must be an indirect reference to the screen annotation, so a direct dictionary is
	    // reported even though its contents are still validated.
	    if (EntryAN.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
	    EntryAN.Validate(validation);
    }
				
				validation.Start("OP");
    int? OP = EntryOP;
    // OP is nullable, so an absent entry compares false on both sides and is never reported; only
    // present values outside 0 to 4 are flagged.
    if (OP < 0 || OP > 4) validation.ReportIncorrectEntryValue(OP.ToString());
				validation.Start("JS");
    Element JS = EntryJS;
    // JS may be a text string or a stream, and both are validated through the shared Element base.
    if (JS != null && JS != null) JS.Validate(validation);
			}
			catch(Exception x) {validation.ReportException(this, x);}
			finally {ValidationContext = null;validation.Finish(this);}
		}
		/// <summary>
		/// R
		/// </summary>
		/// <reference>12.6.4.4</reference>
		public RenditionElement EntryR	// Resolved common pdf
		{
			// creation from none
			get => 
				mEntryR ??= GetElement<RenditionElement>("R", false, ElementFactories.AutodetectFactory);
			// setter
			set => 
				mEntryR = SetElement("R", false, ElementFactories.AutodetectFactory, value);
		}

		/// <summary>
		/// AN
		/// </summary>
		/// <reference>12.6.4.5</reference>
		public ScreenAnnotationElement EntryAN	// Resolved common pdf
		{
			// creation from none
			get => 
				mEntryAN ??= GetElement<ScreenAnnotationElement>("AN", true, null);
			// setter
			set => 
				mEntryAN = SetElement("AN", true, null, value);
		}

		/// <summary>
		/// OP
		/// </summary>
		/// <reference>12.6.4.5</reference>
		public int? EntryOP	// Common pdf; partial validation (Preserved 4.1)
		{
			get => GetNum("OP");
			set => SetNum("OP", value);
		}

		/// <summary>
		/// JS
		/// </summary>
		/// <reference>12.6.4.5</reference>
		public Element EntryJS	// Resolved common pdf
		{
			// creation from none
			get
			{
				// The cache is filled only when JS resolves to a value, so an absent entry is
				// looked up again on each read.
				if (mEntryJS == null)
				{
					Atom atom = DictAtom["JS"];
					Atom resolved = Host.Resolve(atom);
					if (resolved != null)
					{
						// A string script has no dictionary to type, so it is wrapped as a plain
						// Element over the unresolved atom; anything else is read as a stream.
						if (resolved is StringAtom) mEntryJS = new Element(atom, Host);
						else mEntryJS = GetElement<StreamElement>("JS", true, null);
					}
				}
				return mEntryJS;
			}
			// setter
			set => 
				mEntryJS = SetValueTypesJS(value);
		}
		Element SetValueTypesJS(Element value)
		{
			// String values are stored directly, while streams are stored as indirect objects
			// because a stream cannot be embedded directly in a dictionary.
			if (value != null && value.Atom is StringAtom) return SetElement<Element>("JS", false, ElementFactories.AutodetectFactory, value);
			if (value is StreamElement) return SetElement<StreamElement>("JS", true, null, value as StreamElement);
			// A null value removes the JS entry; any other non-string, non-stream value is stored
			// indirectly through the autodetect factory.
			return value == null ? SetElement<Element>("JS", false, null, null) : SetElement<Element>("JS", true, ElementFactories.AutodetectFactory, value);
		}

		/// <summary>
		/// Clears any cached element instances. Any changes to the PDF will be reflected in element properties when accessed again. Use this method to release memory resources when the instance may be out of step with the PDF.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Cached sub-elements are dropped so the next read reflects the current dictionary
			// contents.
			mEntryR = null;
			mEntryAN = null;
			mEntryJS = null;
		}

	}
}
