using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
/// <summary>
/// Represents a signature's reference dictionary.
/// </summary>
public class SignatureReferenceElement : Element {
	/// <summary>
	/// Lazy loaded accessor.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element mEntryTransformParams;
	/// <summary>
	/// Lazy loaded accessor.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element mEntryData;

	/// <summary>
	/// Creates a new tag.
	/// </summary>
	public SignatureReferenceElement() : base() {
	}

	/// <summary>
	/// Initializes a new instance of the element class.
	/// </summary>
	/// <param name="atom">The contents of the element.</param>
	/// <param name="host">The object associated with the element.</param>
	/// <exception cref="System.ArgumentException">
	/// If the element cannot be initialized from the given atom.
	/// </exception>
	public SignatureReferenceElement(Atom atom, IndirectObject host) : this() {
		// The element is accepted only when it wraps a dictionary atom.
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
	public SignatureReferenceElement(IndirectObject obj) : this() {
		if (!Assign(obj))
			throw new ArgumentException(FromGlyphs("Bad typeArg"));
	}

	/// <summary>
	/// Creates a new element linked to the specified relation.
	/// </summary>
	/// <param name="relation">The object that will own this element.</param>
	/// <param name="options">Whether to make the element indirect.</param>
	public SignatureReferenceElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
		// Default leaves the base constructor's indirect setting unchanged.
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
		return Clone<SignatureReferenceElement>(this, Indirect);
	}

	/// <summary>
	/// Adds to a list this element's entries that require validation.
	/// </summary>
	/// <param name="entries">The list of entries.</param>
	internal override void GetRequiredEntries(List<string> entries) {
		base.GetRequiredEntries(entries);
		// TransformMethod and Data are listed as required, but Validate reports only
		// TransformMethod when it is missing.
		entries.AddRange(new string[] { FromGlyphs("TransformMethod"), FromGlyphs("Data") });
	}

	/// <summary>
	/// Determines which version of PDF is required to support an entry.
	/// </summary>
	/// <param name="entry">The entry.</param>
	/// <returns>The PDF version.</returns>
	public override PDFVersion GetEntryVersion(string entry) {
		PDFVersion res = base.GetEntryVersion(entry);
		if (res != 0) return res;
		switch (entry) {
		case "Type":
			res = PDFVersion.PDF10;
			break;
		case "TransformMethod":
			res = PDFVersion.PDF10;
			// The UR method adds the deprecated-in-2.0 flag on top of PDF 1.0.
			if (EntryTransformMethod == "UR") {
				res |= PDFVersion.PDF20Deprecated;
			}
			break;
		case "TransformParams":
			res = PDFVersion.PDF10;
			break;
		case "Data":
			res = PDFVersion.PDF10;
			break;
		case "DigestMethod":
			res = PDFVersion.PDF15;
			string digestMethod = EntryDigestMethod;
			// A missing, SHA1 or MD5 digest is flagged as deprecated in PDF 2.0.
			if ((digestMethod == null) || (digestMethod == "SHA1") || (digestMethod == "MD5")) {
				res |= PDFVersion.PDF20Deprecated;
			}
			// This switch overwrites res: SHA1 or MD5 gives PDF 1.5 with the deprecated flag;
			// SHA256, SHA384, SHA512 or RIPEMD160 gives PDF 2.0; a null or unknown digest keeps
			// PDF 1.5 with any flag set above.
			switch (digestMethod) {
			case "SHA1":
			case "MD5":
				res = PDFVersion.PDF15 | PDFVersion.PDF20Deprecated;
				break;
			case "SHA256":
			case "SHA384":
			case "SHA512":
			case "RIPEMD160":
				res = PDFVersion.PDF20;
				break;
			}
			break;
		}
		return res;
	}
	
	/// <include file='CommonDoc.xml' path='//CommonDoc/*[@name="M:Validate(Validation)"]/*'/>
	public override void Validate(Validation validation) {
		try {
			if (!validation.Start(this)) return;
			base.Validate(validation);
			ValidationContext = validation;
			validation.Start(FromGlyphs("Type"));
			string type = EntryType;
			switch (type) {
			case "SigRef":
				break;
			default:
				if (type != null) validation.ReportIncorrectEntryValue(type);
				break;
			}
			validation.Start(FromGlyphs("TransformMethod"));
			string transformMethod = EntryTransformMethod;
			// A missing TransformMethod is reported as missing only, because the switch skips
			// null.
			if (transformMethod == null) {
				validation.ReportMissingRequiredEntry();
			}
			switch (transformMethod) {
			// UR3 is not accepted here, although the transform-parameter factory handles it.
			case "UR":
			case "DocMDP":
			case "FieldMDP":
				break;
			default:
				if (transformMethod != null) validation.ReportIncorrectEntryValue(transformMethod);
				break;
			}
			validation.Start(FromGlyphs("TransformParams"));
			Element transformParams = EntryTransformParams;
			if (transformParams != null) {
				transformParams.Validate(validation);
			}
			validation.Start(FromGlyphs("Data"));
			Element data = EntryData;
			if (data != null) {
				// Data is only marked as seen, not validated, which may keep the same object from
				// being visited again elsewhere.
				if (ValidationContext != null) ValidationContext.Seen(data.Ref);
			}
			validation.Start(FromGlyphs("DigestMethod"));
			string digestMethod = EntryDigestMethod;
			switch (digestMethod) {
			case "MD5":
			// SHA1 is accepted here, unlike in the seed value DigestMethod list.
			case "SHA1":
			case "SHA256":
			case "SHA384":
			case "SHA512":
			case "RIPEMD160":
				break;
			default:
				if (digestMethod != null) validation.ReportIncorrectEntryValue(digestMethod);
				break;
			}
		}
		catch(Exception e) {
			validation.ReportException(this, e);
		}
		finally {
			ValidationContext = null;
			validation.Finish(this);
		}
	}

	/// <summary>
	/// Gets or sets this element's <c>Type</c> entry.
	/// </summary>
	public string EntryType {
		get { return GetName(FromGlyphs("Type")); }
		set { SetName(FromGlyphs("Type"), value); }
	}
	
	/// <summary>
	/// Gets or sets this element's <c>TransformMethod</c> entry.
	/// </summary>
	public string EntryTransformMethod {
		get { return GetName(FromGlyphs("TransformMethod")); }
		set { SetName(FromGlyphs("TransformMethod"), value); }
	}
	
	/// <summary>
	/// Gets or sets this element's <c>TransformParams</c> entry.
	/// </summary>
	public Element EntryTransformParams {
		// The factory picks the parameter type from TransformMethod at load time, so a cached
		// value can go stale if TransformMethod changes before ClearCache is called.
		get { if (mEntryTransformParams == null) mEntryTransformParams = GetElement<Element>(FromGlyphs("TransformParams"), false, new Factory(CreateTransformParameters)); return mEntryTransformParams; }
		set { mEntryTransformParams = SetElement<Element>(FromGlyphs("TransformParams"), false, null, value); }
	}
	/// <summary>
	/// Non-dictionary atoms and unknown methods fall back to the generic
	/// TransformParametersElement.
	/// </summary>
	TransformParametersElement CreateTransformParameters(Atom atom, IndirectObject host, object context) {
		// The atom is resolved first, so an indirect reference to a dictionary still gets a
		// specific type.
		if (host.Resolve(atom) is DictAtom) {
			switch (EntryTransformMethod) {
				case "DocMDP":
					return new DocMDPTransformParametersElement(atom, host);
				case "UR":
				case "UR3":
					return new UrTransformParametersElement(atom, host);
				case "FieldMDP":
					return new FieldMDPTransformParametersElement(atom, host);
			}
		}
		return new TransformParametersElement(atom, host);
	}
	
	/// <summary>
	/// Gets or sets this element's <c>Data</c> entry.
	/// </summary>
	public Element EntryData {
		get { if (mEntryData == null) mEntryData = GetElement<Element>(FromGlyphs("Data"), false, null); return mEntryData; }
		set { mEntryData = SetElement<Element>(FromGlyphs("Data"), false, null, value); }
	}
	
	/// <summary>
	/// Gets or sets this element's <c>DigestMethod</c> entry.
	/// </summary>
	public string EntryDigestMethod {
		get { return GetName(FromGlyphs("DigestMethod")); }
		set { SetName(FromGlyphs("DigestMethod"), value); }
	}

	/// <include file='CommonDoc.xml' path='//CommonDoc/*[@name="M:ClearCache"]/*'/>
	public override void ClearCache() {
		base.ClearCache();
		// The cached children are dropped so TransformParams is rebuilt from the current
		// TransformMethod.
		mEntryTransformParams = null;
		mEntryData = null;
	}
}
}
