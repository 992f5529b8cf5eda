using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements {
public class D3DBackgroundElement : Element {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> mEntryC;
	public D3DBackgroundElement() : base() {
	}
	public D3DBackgroundElement(Atom atom, IndirectObject host) : this() {
		if (!this.Assign(atom, host)) {
			throw new ArgumentException(StringSupport.Internal(-420744256));
		}
	}
	public D3DBackgroundElement(IndirectObject obj) : this() {
		if (!this.Assign(obj)) {
			throw new ArgumentException(StringSupport.Internal(-420744436));
		}
	}
	public D3DBackgroundElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
		if (options == CreationOptions.Indirect) this.Indirect = true;
		if (options == CreationOptions.Direct) this.Indirect = false;
		this.Create(relation.Host);
	}
	public override bool Assign(Atom atom, IndirectObject host) {
		return base.Assign(atom, host) && this.Atom is DictAtom;
	}
	public override object Clone() {
		return Element.Clone<D3DBackgroundElement>(this, this.Indirect);
	}
	public override PDFVersion GetEntryVersion(string entry) {
		PDFVersion result = base.GetEntryVersion(entry);
		if (result != PDFVersion.PDFAny || (object)entry == null) return result;
		if (entry == StringSupport.Internal(-420760090)) return PDFVersion.PDF10;
		if (entry == StringSupport.Internal(-420772616)) return PDFVersion.PDF10;
		if (entry == StringSupport.Internal(-420770952)) return PDFVersion.PDF10;
		if (entry == StringSupport.Internal(-420743548)) return PDFVersion.PDF10;
		if (entry == StringSupport.Internal(-420804720)) return PDFVersion.PDF10;
		return PDFVersion.PDFAny;
	}
	public override void Validate(Validation validation) {
		try {
			if (!validation.Start(this)) {
				return;
			}
			base.Validate(validation);
			this.ValidationContext = validation;
			// entry /Type
			validation.Start(StringSupport.Internal(-420760090));
			{
				// optional
				// no indirect
				// simple name
				string simpleName = this.EntryType;
				if (!(simpleName == StringSupport.Internal(-420804727) || simpleName == null)) {
					validation.ReportIncorrectEntryValue(simpleName);
				}
			}
			// entry /Subtype
			validation.Start(StringSupport.Internal(-420772616));
			{
				string obj = this.EntrySubtype;
				// no indirect
				// simple name
				if (obj != StringSupport.Internal(-420770801) && obj != null) validation.ReportIncorrectEntryValue(obj);
			}
			// entry /CS
			validation.Start(StringSupport.Internal(-420770952));
			{
				// no indirect
				// simple name
				string simpleName = this.EntryCS;
				if (!(simpleName == StringSupport.Internal(-420759008) || simpleName == null)) {
					validation.ReportIncorrectEntryValue(simpleName);
				}
			}
			// entry /C
			validation.Start(StringSupport.Internal(-420743548));
			{
				// no indirect
				IList<double> array = this.EntryC;
				if (array != null) for (int i = 0, n = array.Count; i < n; i++) {
					try { this.mEntryC.ValidationContext = this.ValidationContext; // array detected
					double z = array[i];
					} finally { this.mEntryC.ValidationContext = null; }
				}
			}
			// entry /EA
			validation.Start(StringSupport.Internal(-420804720));
			{
				// optional
				// no indirect
				// no requirements
				bool? value = this.EntryEA;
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
	public string EntryType {
		get {
			return this.GetName(StringSupport.Internal(-420760090));
		}
		set {
			this.SetName(StringSupport.Internal(-420760090), value);
		}
	}
	public string EntrySubtype {
		get {
			return this.GetName(StringSupport.Internal(-420772616));
		}
		set {
			this.SetName(StringSupport.Internal(-420772616), value);
		}
	}
	public string EntryCS {
		get {
			return this.GetName(StringSupport.Internal(-420770952));
		}
		set {
			this.SetName(StringSupport.Internal(-420770952), value);
		}
	}
	public IList<double> EntryC {
		get {
			if (mEntryC == null) {
				this.mEntryC = this.GetAtomicArrayElement<double>(StringSupport.Internal(-420743548), false, AtomicTypes.Numbers);
			}
			return this.mEntryC;
		}
		set {
			this.mEntryC = this.SetAtomicArrayElement<double>(StringSupport.Internal(-420743548), AtomicTypes.Numbers, this.mEntryC, value);
		}
	}
	public bool? EntryEA {
		get {
			return this.GetBool(StringSupport.Internal(-420804720));
		}
		set {
			this.SetBool(StringSupport.Internal(-420804720), value);
		}
	}
	public override void ClearCache() {
		base.ClearCache();
		this.mEntryC = null;
	}
}
}
