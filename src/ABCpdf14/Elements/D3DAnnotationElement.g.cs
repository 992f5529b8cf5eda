using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements {
public class D3DAnnotationElement : AnnotationElement {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element mEntry3DD;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element mEntry3DV;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected D3DActivationElement mEntry3DA;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected RectangleElement mEntry3DB;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected D3DUnitsElement mEntry3DU;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element mEntryGEO;
	public D3DAnnotationElement() : base() {
		this.Indirect = true;
	}
	public D3DAnnotationElement(Atom atom, IndirectObject host) : this() {
		if (!this.Assign(atom, host)) {
			throw new ArgumentException(StringSupport.Internal(-420744256));
		}
	}
	public D3DAnnotationElement(IndirectObject obj) : this() {
		if (!this.Assign(obj)) {
			throw new ArgumentException(StringSupport.Internal(-420744436));
		}
	}
	public D3DAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
		if (options == CreationOptions.Indirect) this.Indirect = true;
		if (options == CreationOptions.Direct) this.Indirect = false;
		this.Create(relation.Host);
	}
	public override object Clone() {
		return Element.Clone<D3DAnnotationElement>(this, this.Indirect);
	}
	internal override void GetRequiredEntries(List<string> entries) {
		base.GetRequiredEntries(entries);
		entries.AddRange(new string[] {
			StringSupport.Internal(-420772616),
			StringSupport.Internal(-420805000)
		});
	}
	public override PDFVersion GetEntryVersion(string entry) {
		PDFVersion result = base.GetEntryVersion(entry);
		if (result != PDFVersion.PDFAny || (object)entry == null) return result;
		if (entry == StringSupport.Internal(-420772616)) return PDFVersion.PDF10;
		if (entry == StringSupport.Internal(-420805000)) return PDFVersion.PDF10;
		if (entry == StringSupport.Internal(-420805002)) return PDFVersion.PDF10;
		if (entry == StringSupport.Internal(-420805012)) return PDFVersion.PDF10;
		if (entry == StringSupport.Internal(-420805030)) return PDFVersion.PDF10;
		if (entry == StringSupport.Internal(-420805040)) return PDFVersion.PDF10;
		if (entry == StringSupport.Internal(-420805042)) return PDFVersion.PDF17Extension3;
		if (entry == StringSupport.Internal(-420805052)) return PDFVersion.PDF20;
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
				if (obj != StringSupport.Internal(-420804686) && obj != null) validation.ReportIncorrectEntryValue(obj);
			}
			// entry /3DD
			validation.Start(StringSupport.Internal(-420805000));
			{
				// required
				// no indirect
				Element e = this.Entry3DD;
				if (e != null) e.Validate(validation);
			}
			// entry /3DV
			validation.Start(StringSupport.Internal(-420805002));
			{
				// optional
				// no indirect
				Element array = this.Entry3DV;
				// union : number, string, dictionary
				if (array != null && array.Atom is NumAtom) {
					_ = ((NumAtom)array.Atom).Num;
				}
				if (array != null && array.Atom is NameAtom) {
					// 3DVI
					// its simple string
					string simpleName = ((NameAtom)array.Atom).Text;
					if (!(simpleName == StringSupport.Internal(-420757864) || simpleName == StringSupport.Internal(-420805267) || simpleName == StringSupport.Internal(-420743909) || simpleName == null)) {
						validation.ReportIncorrectEntryValue(simpleName);
					}
				}
				if (array != null && array.Atom is StringAtom) {
					string nicename = ((StringAtom)array.Atom).Text;
				}
				if (array != null) array.Validate(validation);
			}
			// entry /3DA
			validation.Start(StringSupport.Internal(-420805012));
			{
				// optional
				// required? false
				// no indirect
				D3DActivationElement e = this.Entry3DA;
				if (e != null) e.Validate(validation);
			}
			// entry /3DI
			validation.Start(StringSupport.Internal(-420805030));
			{
				// optional
				// no indirect
				// no requirements
				bool? value = this.Entry3DI;
			}
			// entry /3DB
			validation.Start(StringSupport.Internal(-420805040));
			{
				// optional
				// no indirect
				RectangleElement array = this.Entry3DB;
				if (array != null) array.Validate(validation);
			}
			// entry /3DU
			validation.Start(StringSupport.Internal(-420805042));
			{
				// optional
				// no indirect
				D3DUnitsElement e = this.Entry3DU;
				if (e != null) e.Validate(validation);
			}
			// entry /GEO
			validation.Start(StringSupport.Internal(-420805052));
			{
				// optional
				// required? false
				// no indirect
				Element e = this.EntryGEO;
				if (e != null) e.Validate(validation);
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
	public Element Entry3DD {
		get {
			if (mEntry3DD == null) {
				Atom atom = this.DictAtom[StringSupport.Internal(-420805000)];
				Atom value = this.Host.Resolve(atom);
				if (value != null) {
					if (value is DictAtom && ((DictAtom)value)[StringSupport.Internal(-420805511)] == null) {
						this.mEntry3DD = this.GetElement<D3DReferenceElement>(StringSupport.Internal(-420805000), false, null);
					} else {
						this.mEntry3DD = this.GetElement<D3DStreamElement>(StringSupport.Internal(-420805000), false, null);
					}
				}
			}
			return this.mEntry3DD;
		}
		set {
			if (value is D3DReferenceElement) {
				this.mEntry3DD = this.SetElement<D3DReferenceElement>(StringSupport.Internal(-420805000), false, null, value as D3DReferenceElement);
				return;
			}
			if (value is D3DStreamElement) {
				this.mEntry3DD = this.SetElement<D3DStreamElement>(StringSupport.Internal(-420805000), false, null, value as D3DStreamElement);
				return;
			}
			if (value != null) {
				this.mEntry3DD = this.SetElement<Element>(StringSupport.Internal(-420805000), false, ElementFactories.AutodetectFactory, value);
				return;
			}
			this.mEntry3DD = this.SetElement<Element>(StringSupport.Internal(-420805000), false, null, null);
		}
	}
	public Element Entry3DV {
		get {
			if (mEntry3DV == null) {
				Atom atom = this.DictAtom[StringSupport.Internal(-420805002)];
				Atom value = this.Host.Resolve(atom);
				if (value != null) {
					if (value is NumAtom) {
						this.mEntry3DV = new Element(atom, this.Host);
					} else if (value is NameAtom) {
						this.mEntry3DV = new Element(atom, this.Host);
					} else if (value is StringAtom) {
						this.mEntry3DV = new Element(atom, this.Host);
					} else {
						this.mEntry3DV = this.GetElement<D3DViewElement>(StringSupport.Internal(-420805002), false, null);
					}
				}
			}
			return this.mEntry3DV;
		}
		set {
			if (value != null && value.Atom is NumAtom) {
				this.mEntry3DV = this.SetElement<Element>(StringSupport.Internal(-420805002), false, ElementFactories.AutodetectFactory, value);
				return;
			}
			if (value != null && value.Atom is NameAtom) {
				this.mEntry3DV = this.SetElement<Element>(StringSupport.Internal(-420805002), false, ElementFactories.AutodetectFactory, value);
				return;
			}
			if (value != null && value.Atom is StringAtom) {
				this.mEntry3DV = this.SetElement<Element>(StringSupport.Internal(-420805002), false, ElementFactories.AutodetectFactory, value);
				return;
			}
			if (value is D3DViewElement) {
				this.mEntry3DV = this.SetElement<D3DViewElement>(StringSupport.Internal(-420805002), false, null, value as D3DViewElement);
				return;
			}
			if (value != null) {
				this.mEntry3DV = this.SetElement<Element>(StringSupport.Internal(-420805002), false, ElementFactories.AutodetectFactory, value);
				return;
			}
			this.mEntry3DV = this.SetElement<Element>(StringSupport.Internal(-420805002), false, null, null);
		}
	}
	public D3DActivationElement Entry3DA {
		get {
			if (mEntry3DA == null) {
				this.mEntry3DA = this.GetElement<D3DActivationElement>(StringSupport.Internal(-420805012), false, null);
			}
			return this.mEntry3DA;
		}
		set {
			this.mEntry3DA = this.SetElement<D3DActivationElement>(StringSupport.Internal(-420805012), false, null, value);
		}
	}
	public bool? Entry3DI {
		get {
			return this.GetBool(StringSupport.Internal(-420805030));
		}
		set {
			this.SetBool(StringSupport.Internal(-420805030), value);
		}
	}
	public RectangleElement Entry3DB {
		get {
			if (mEntry3DB == null) {
				this.mEntry3DB = this.GetElement<RectangleElement>(StringSupport.Internal(-420805040), false, null);
			}
			return this.mEntry3DB;
		}
		set {
			this.mEntry3DB = this.SetElement<RectangleElement>(StringSupport.Internal(-420805040), false, null, value);
		}
	}
	public D3DUnitsElement Entry3DU {
		get {
			if (mEntry3DU == null) {
				this.mEntry3DU = this.GetElement<D3DUnitsElement>(StringSupport.Internal(-420805042), false, null);
			}
			return this.mEntry3DU;
		}
		set {
			this.mEntry3DU = this.SetElement<D3DUnitsElement>(StringSupport.Internal(-420805042), false, null, value);
		}
	}
	public Element EntryGEO {
		get {
			if (mEntryGEO == null) {
				this.mEntryGEO = this.GetElement<Element>(StringSupport.Internal(-420805052), false, null);
			}
			return this.mEntryGEO;
		}
		set {
			this.mEntryGEO = this.SetElement<Element>(StringSupport.Internal(-420805052), false, null, value);
		}
	}
	public override void ClearCache() {
		base.ClearCache();
		this.mEntry3DD = null;
		this.mEntry3DV = null;
		this.mEntry3DA = null;
		this.mEntry3DB = null;
		this.mEntry3DU = null;
		this.mEntryGEO = null;
	}
}
}
