using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
/// <summary>
/// Represents a signature field's time stamp.
/// </summary>
public class SignatureFieldTimeStampElement : Element {
	/// <summary>
	/// Creates a new tag.
	/// </summary>
	public SignatureFieldTimeStampElement() : base() {
	}

	/// <summary>
	/// Initializes a new instance of the element class.
	/// </summary>
	/// <param name="atom">The contents of the element.</param>
	/// <param name="host">The object associated with the element.</param>
	/// <exception cref="System.ArgumentException">
	/// If the element cannot be initialized from the given atom.
	/// </exception>
	public SignatureFieldTimeStampElement(Atom atom, IndirectObject host) : this() {
		// Assign fails for non-dictionary atoms, which turns the failure into an
		// ArgumentException.
		if (!Assign(atom, host))
			throw new ArgumentException(FromGlyphs("Bad comb"));
	}

	/// <summary>
	/// Initializes a new instance of the element class.
	/// </summary>
	/// <param name="obj">The indirect object associated with the element.</param>
	/// <exception cref="System.ArgumentException">
	/// If the object's value is not suitable for the element.
	/// </exception>
	public SignatureFieldTimeStampElement(IndirectObject obj) : this() {
		if (!Assign(obj))
			throw new ArgumentException(FromGlyphs("Bad typeArg"));
	}

	/// <summary>
	/// Creates a new element linked to the specified relation.
	/// </summary>
	/// <param name="relation">The object that will own this element.</param>
	/// <param name="options">Whether to make the element indirect.</param>
	public SignatureFieldTimeStampElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
		// This type has no indirect default of its own, so Default keeps whatever the base
		// constructor set.
		if (options == CreationOptions.Indirect)
			Indirect = true;
		if (options == CreationOptions.Direct)
			Indirect = false;
		Create(relation.Host);
	}

	/// <include file='CommonDoc.xml' path='//CommonDoc/*[@name="M:Assign(Atom,IndirectObject)"]/*'/>
	public override bool Assign(Atom atom, IndirectObject host) {
		return base.Assign(atom, host) && Atom is DictAtom;
	}
	
	/// <include file='CommonDoc.xml' path='//CommonDoc/*[@name="M:Clone"]/*'/>
	public override object Clone() {
		return Clone<SignatureFieldTimeStampElement>(this, Indirect);
	}

	/// <summary>
	/// Adds to a list this element's entries that require validation.
	/// </summary>
	/// <param name="entries">The list of entries.</param>
	internal override void GetRequiredEntries(List<string> entries) {
		base.GetRequiredEntries(entries);
		// URL and Ff are listed as entries requiring validation, but Validate only reads them and
		// reports neither as missing.
		entries.AddRange(new string[] { FromGlyphs("URL"), FromGlyphs("Ff") });
	}

	/// <summary>
	/// Determines which version of PDF is required to support an entry.
	/// </summary>
	/// <param name="entry">The entry.</param>
	/// <returns>The PDF version.</returns>
	public override PDFVersion GetEntryVersion(string entry) {
		PDFVersion res = base.GetEntryVersion(entry);
		// A version from the base class wins; any other unknown key returns zero.
		if (res != 0) return res;
		if (entry == FromGlyphs("URL")) res = PDFVersion.PDF10;
		else if (entry == FromGlyphs("Ff")) res = PDFVersion.PDF10;
		return res;
	}
	
	/// <include file='CommonDoc.xml' path='//CommonDoc/*[@name="M:Validate(Validation)"]/*'/>
	public override void Validate(Validation validation) {
		try {
			if (!validation.Start(this)) return;
			base.Validate(validation);
			ValidationContext = validation;
			validation.Start(FromGlyphs("URL"));
			// URL and Ff are read inside the try block, so a malformed value is reported through
			// ReportException rather than thrown.
			string url = EntryURL;
			validation.Start(FromGlyphs("Ff"));
			// A missing Ff is treated as zero.
			int ff = EntryFf ?? 0;
		}
		catch(Exception e) {
			// Any exception is reported instead of thrown, and Finish still runs afterwards.
			validation.ReportException(this, e);
		}
		finally {
			ValidationContext = null;
			validation.Finish(this);
		}
	}

	/// <summary>
	/// Gets or sets this element's <c>URL</c> entry.
	/// </summary>
	public string EntryURL {
		get { return GetString(FromGlyphs("URL")); }
		set { SetString(FromGlyphs("URL"), value); }
	}
	
	/// <summary>
	/// Gets or sets this element's <c>Ff</c> entry.
	/// </summary>
	public int? EntryFf {
		get { return GetNum(FromGlyphs("Ff")); }
		set { SetNum(FromGlyphs("Ff"), value); }
	}

	/// <include file='CommonDoc.xml' path='//CommonDoc/*[@name="M:ClearCache"]/*'/>
	public override void ClearCache() {
		// There are no cached children, so only the base cache is cleared.
		base.ClearCache();
	}
}
}
