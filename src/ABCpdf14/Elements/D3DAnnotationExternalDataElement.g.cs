using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements {
public class D3DAnnotationExternalDataElement : ExternalDataElement {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element mEntry3DA;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected D3DViewElement mEntry3DV;
	public D3DAnnotationExternalDataElement() : base() {
	}
	public D3DAnnotationExternalDataElement(Atom atom, IndirectObject host) : this() {
		if (!this.Assign(atom, host)) {
			throw new ArgumentException(StringSupport.Internal(-420744256));
		}
	}
	public D3DAnnotationExternalDataElement(IndirectObject obj) : this() {
		if (!this.Assign(obj)) {
			throw new ArgumentException(StringSupport.Internal(-420744436));
		}
	}
	public D3DAnnotationExternalDataElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
		if (options == CreationOptions.Indirect) this.Indirect = true;
		if (options == CreationOptions.Direct) this.Indirect = false;
		this.Create(relation.Host);
	}
	public override object Clone() {
		return Element.Clone<D3DAnnotationExternalDataElement>(this, this.Indirect);
	}
	internal override void GetRequiredEntries(List<string> entries) {
		base.GetRequiredEntries(entries);
		entries.AddRange(new string[] {
			StringSupport.Internal(-420772616),
			StringSupport.Internal(-420805012),
			StringSupport.Internal(-420805002)
		});
	}
	public override PDFVersion GetEntryVersion(string entry) {
		PDFVersion result = base.GetEntryVersion(entry);
		if (result != PDFVersion.PDFAny || (object)entry == null) return result;
		if (entry == StringSupport.Internal(-420772616)) return PDFVersion.PDF10;
		if (entry == StringSupport.Internal(-420805012)) return PDFVersion.PDF10;
		if (entry == StringSupport.Internal(-420805002)) return PDFVersion.PDF10;
		if (entry == StringSupport.Internal(-420804693)) return PDFVersion.PDF10;
		return PDFVersion.PDFAny;
	}
	public override void Validate(Validation validation) {
		try {
			if (!validation.Start(this)) {
				return;
			}
			base.Validate(validation);
			this.ValidationContext = validation;
			// entry /Subtype
			validation.Start(StringSupport.Internal(-420772616));
			{
				// required
				string obj = this.EntrySubtype;
				if (obj == null) validation.ReportMissingRequiredEntry();
				// no indirect
				// simple name
				if (obj != StringSupport.Internal(-420804703) && obj != null) validation.ReportIncorrectEntryValue(obj);
			}
			// entry /3DA
			validation.Start(StringSupport.Internal(-420805012));
			{
				// required? false
				// no indirect
				// union : dictionary, string
				Element array = this.Entry3DA;
				if (array != null && array.Atom is StringAtom) {
					string nicename = ((StringAtom)array.Atom).Text;
				}
				if (array != null) array.Validate(validation);
			}
			// entry /3DV
			validation.Start(StringSupport.Internal(-420805002));
			{
				// required
				// no indirect
				D3DViewElement array = this.Entry3DV;
				if (array == null) validation.ReportMissingRequiredEntry();
				if (array != null) array.Validate(validation);
			}
			// entry /MD5
			validation.Start(StringSupport.Internal(-420804693));
			{
				// optional
				// no indirect
				// no requirements
				string nicename = this.EntryMD5;
			}
			return;
		}
		catch (Exception e) {
			validation.ReportException(this, e);
			return;
		}
		finally {
			this.ValidationContext = null;
			validation.Finish(this);
		}
	}
	public Element Entry3DA {
		get {
			if (mEntry3DA == null) {
				Atom atom = this.DictAtom[StringSupport.Internal(-420805012)];
				Atom value = this.Host.Resolve(atom);
				if (value != null) {
					if (value is StringAtom) {
						this.mEntry3DA = new Element(atom, this.Host);
					} else {
						this.mEntry3DA = this.GetElement<D3DAnnotationElement>(StringSupport.Internal(-420805012), false, null);
					}
				}
			}
			return this.mEntry3DA;
		}
		set {
			if (value != null && value.Atom is StringAtom) {
				this.mEntry3DA = this.SetElement<Element>(StringSupport.Internal(-420805012), false, ElementFactories.AutodetectFactory, value);
				return;
			}
			if (value is D3DAnnotationElement) {
				this.mEntry3DA = this.SetElement<D3DAnnotationElement>(StringSupport.Internal(-420805012), false, null, value as D3DAnnotationElement);
				return;
			}
			if (value != null) {
				this.mEntry3DA = this.SetElement<Element>(StringSupport.Internal(-420805012), false, ElementFactories.AutodetectFactory, value);
				return;
			}
			this.mEntry3DA = this.SetElement<Element>(StringSupport.Internal(-420805012), false, null, null);
		}
	}
	public D3DViewElement Entry3DV {
		get {
			if (mEntry3DV == null) {
				this.mEntry3DV = this.GetElement<D3DViewElement>(StringSupport.Internal(-420805002), false, null);
			}
			return this.mEntry3DV;
		}
		set {
			this.mEntry3DV = this.SetElement<D3DViewElement>(StringSupport.Internal(-420805002), false, null, value);
		}
	}
	public string EntryMD5 {
		get {
			return this.GetString(StringSupport.Internal(-420804693));
		}
		set {
			this.SetString(StringSupport.Internal(-420804693), value);
		}
	}
	public override void ClearCache() {
		base.ClearCache();
		this.mEntry3DA = null;
		this.mEntry3DV = null;
	}
}
}
