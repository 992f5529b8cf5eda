using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements 
{ 
	/// <summary>
	/// Models a javascript requirement handler dictionary.
	/// </summary>
	/// <reference>13.2.5.4</reference>
	public partial class RequirementHandlerElement : Element
	{
		/// <summary>
		/// Creates an empty instance.
		/// </summary>
		public RequirementHandlerElement() 
		{
		}
		/// <summary>
		/// Creates an instance of the target type against the supplied atom and host.
		/// </summary>
		/// <param name="atom">Target atom, must never be null.</param>
		/// <param name="host">Atom host, must never be null.</param>
		public RequirementHandlerElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new System.ArgumentException(1.ToString());
		}
		/// <summary>
		/// Wraps the supplied object.
		/// </summary>
		/// <param name="obj">Source object. Assigning a value of null releases existing content.</param>
		public RequirementHandlerElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new System.ArgumentException(1.ToString());
		}
		/// <summary>
		/// Creates an instance from a reference to another instance. 
		/// By default the instance will have the same atom/host combination .
		/// </summary>
		/// <param name="relation">Source reference.</param>
		/// <param name="options">Creation options. Indirect results in a new independent cloned copy; direct results in a copy with the same atom but a different host. Defaults to indirect</param>
		public RequirementHandlerElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			// A handler must be a dictionary; any other atom leaves the instance unassigned.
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
			// S is the only entry that triggers creation when assigned on an empty handler.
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
				case "Script": return PDFVersion.PDF10;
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
				// A false Start means this handler was already validated on the current pass.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Type");
    string Type = EntryType;
    // Type is optional, but when present it must be ReqHandler.
    if (Type != "ReqHandler" && Type != null) validation.ReportIncorrectEntryValue(Type);
				validation.Start("S");
    string S = EntryS;
    if (S == null) validation.ReportMissingRequiredEntry();
    // S accepts JS or FormFieldCalculations; a missing S is reported as a missing required entry
    // instead.
    if (S != "JS" && S != "FormFieldCalculations" && S != null) validation.ReportIncorrectEntryValue(S);
				// Script is a plain string with no content check.
				validation.Start("Script");
    // Not checked;
			}
			catch(Exception x) {validation.ReportException(this, x);}
			finally {ValidationContext = null;validation.Finish(this);}
		}
		/// <summary>
		/// Type
		/// </summary>
		/// <reference>13.2.5.4</reference>
		public string EntryType	// Common Name
		{
			get => GetName("Type");
			set => SetName("Type", value);
		}

		/// <summary>
		/// S
		/// </summary>
		/// <reference>13.2.5.4</reference>
		public string EntryS	// Common Name
		{
			get => GetName("S");
			set => SetName("S", value);
		}

		/// <summary>
		/// Script
		/// </summary>
		/// <reference>13.2.5.4</reference>
		public string EntryScript	// Common Simple byte string.
		{
			get => GetString("Script");
			set => SetString("Script", value);
		}

		/// <summary>
		/// Clears any cached element instances. Any changes to the PDF will be reflected in element properties when accessed again. Use this method to release memory resources when the instance may be out of step with the PDF.
		/// </summary>
		public override void ClearCache()
		{
			// The handler caches no sub-elements, so only base state is cleared.
			base.ClearCache();
		}

	}
}
