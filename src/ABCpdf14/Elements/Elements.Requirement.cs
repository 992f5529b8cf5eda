using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements 
{ 
	/// <summary>
	/// Models a requirement dictionary.
	/// </summary>
	/// <reference>13.2.5</reference>
	public partial class RequirementElement : Element
	{
		/// <summary>
		/// Internal reference to RH
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected	ArrayElement<RequirementHandlerElement>	mEntryRH;

		/// <summary>
		/// Internal reference to V
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected	Element	mEntryV;

		/// <summary>
		/// Internal reference to Encrypt
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected	EncryptionElement	mEntryEncrypt;

		/// <summary>
		/// Internal reference to DigSig
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected	SignatureElement	mEntryDigSig;

		/// <summary>
		/// Creates an empty instance.
		/// </summary>
		public RequirementElement() 
		{
		}
		/// <summary>
		/// Creates an instance of the target type against the supplied atom and host.
		/// </summary>
		/// <param name="atom">Target atom, must never be null.</param>
		/// <param name="host">Atom host, must never be null.</param>
		public RequirementElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new System.ArgumentException(1.ToString());
		}
		/// <summary>
		/// Wraps the supplied object.
		/// </summary>
		/// <param name="obj">Source object. Assigning a value of null releases existing content.</param>
		public RequirementElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new System.ArgumentException(1.ToString());
		}
		/// <summary>
		/// Creates an instance from a reference to another instance. 
		/// By default the instance will have the same atom/host combination .
		/// </summary>
		/// <param name="relation">Source reference.</param>
		/// <param name="options">Creation options. Indirect results in a new independent cloned copy; direct results in a copy with the same atom but a different host. Defaults to indirect</param>
		public RequirementElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			// Encrypt and DigSig are listed with S, so assigning any of them creates the
			// dictionary on an empty instance.
			entries.AddRange(new[] { "S", "Encrypt", "DigSig" });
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
				// V, Penalty and DigSig are reported as PDF 2.0 entries while the rest date from
				// PDF 1.0.
				case "V": return PDFVersion.PDF20;
				case "RH": return PDFVersion.PDF10;
				case "Penalty": return PDFVersion.PDF20;
				case "Encrypt": return PDFVersion.PDF10;
				case "DigSig": return PDFVersion.PDF20;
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
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Type");
    string Type = EntryType;
    if (Type != "Requirement" && Type != null) validation.ReportIncorrectEntryValue(Type);
				validation.Start("S");
    string S = EntryS;
    if (S == null) validation.ReportMissingRequiredEntry();
    // Only EnableJavaScripts is accepted for S; a missing S is reported separately from a wrong
    // one.
    if (S != "EnableJavaScripts" && S != null) validation.ReportIncorrectEntryValue(S);
				validation.Start("RH");
    ArrayElement<RequirementHandlerElement> RH = EntryRH;
    if (RH != null) {
	    int Count = RH.Count;
	    try {
		    // The array shares this element's context while its items are validated, and is reset
		    // in finally even when an item throws.
		    mEntryRH.ValidationContext = ValidationContext;
		    for (int i = 0; i < Count; i++) { 
			    RequirementHandlerElement element = RH[i]; 
			    // Null items are skipped, so a missing handler entry in the array is not reported
			    // here.
			    if (element != null) element.Validate(validation);
		    }
	    }
	    finally {
		    mEntryRH.ValidationContext = null;
	    }
    }
				validation.Start("V");
    Element V = EntryV;
    // V may be a version name or an extensions dictionary, and both are validated through the
    // Element base.
    if (V != null && V != null) V.Validate(validation);
				// Penalty is an integer with no range check applied here.
				validation.Start("Penalty");
    // Not checked;
				validation.Start("Encrypt");
    EncryptionElement Encrypt = EntryEncrypt;
    if (Encrypt != null) Encrypt.Validate(validation);
				validation.Start("DigSig");
    if (EntryDigSig != null) EntryDigSig.Validate(validation);
			}
			catch(Exception x) {validation.ReportException(this, x);}
			finally {ValidationContext = null;validation.Finish(this);}
		}
		/// <summary>
		/// Type
		/// </summary>
		/// <reference>13.2.5</reference>
		public string EntryType	// Common Name
		{
			get => GetName("Type");
			set => SetName("Type", value);
		}

		/// <summary>
		/// S
		/// </summary>
		/// <reference>13.2.5.3</reference>
		public string EntryS	// Common Name
		{
			get => GetName("S");
			set => SetName("S", value);
		}

		/// <summary>
		/// RH
		/// </summary>
		/// <reference>13.2.5.4</reference>
		public ArrayElement<RequirementHandlerElement> EntryRH	// Array 
		{
			// creation from none
			get => 
				mEntryRH ??= GetArrayElement<RequirementHandlerElement>("RH", false, false, false, null);
			// setter
			set => 
				mEntryRH = SetArrayElement<RequirementHandlerElement>("RH", false, false, false, null, value);
		}

		/// <summary>
		/// V
		/// </summary>
		/// <reference>13.2.5.2</reference>
		public Element EntryV	// Resolved common pdf
		{
			// creation from none
			get
			{
				if (mEntryV == null)
				{
					Atom atom = DictAtom["V"];
					Atom resolved = Host.Resolve(atom);
					if (resolved != null)
					{
						// A name value is wrapped as a plain Element; any other resolved value is
						// read as an extensions dictionary.
						if (resolved is NameAtom) mEntryV = new Element(atom, Host);
						else mEntryV = GetElement<ExtensionsElement>("V", false, null);
					}
				}
				return mEntryV;
			}
			// setter
			set => 
				mEntryV = SetValueTypesV(value);
		}
		Element SetValueTypesV(Element value)
		{
			// Unlike JS in the rendition action, all V forms are stored directly, never as
			// indirect objects.
			if (value != null && value.Atom is NameAtom) return SetElement<Element>("V", false, ElementFactories.AutodetectFactory, value);
			if (value is ExtensionsElement) return SetElement<ExtensionsElement>("V", false, null, value as ExtensionsElement);
			// Assigning null removes V from the dictionary.
			return value == null ? SetElement<Element>("V", false, null, null) : SetElement<Element>("V", false, ElementFactories.AutodetectFactory, value);
		}

		/// <summary>
		/// Penalty
		/// </summary>
		/// <reference>13.2.5.5</reference>
		public int? EntryPenalty	// Common 1
		{
			get => GetNum("Penalty");
			set => SetNum("Penalty", value);
		}

		/// <summary>
		/// Encrypt
		/// </summary>
		/// <reference>13.2.5.6</reference>
		public EncryptionElement EntryEncrypt	// Resolved common pdf
		{
			// creation from none
			get => 
				mEntryEncrypt ??= GetElement<EncryptionElement>("Encrypt", false, ElementFactories.EncryptionElementFromAtom);
			// setter
			set => 
				mEntryEncrypt = SetElement<EncryptionElement>("Encrypt", false, ElementFactories.EncryptionElementFromAtom, value);
		}

		/// <summary>
		/// DigSig
		/// </summary>
		/// <reference>13.2.5.7</reference>
		public SignatureElement EntryDigSig	// Resolved common pdf
		{
			// creation from none
			get => 
				mEntryDigSig ??= GetElement<SignatureElement>("DigSig", false, null);
			// setter
			set => 
				mEntryDigSig = SetElement<SignatureElement>("DigSig", false, null, value);
		}

		/// <summary>
		/// Clears any cached element instances. Any changes to the PDF will be reflected in element properties when accessed again. Use this method to release memory resources when the instance may be out of step with the PDF.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// All four caches are cleared so each entry is read again from the dictionary.
			mEntryRH = null;
			mEntryV = null;
			mEntryEncrypt = null;
			mEntryDigSig = null;
		}

	}
}
