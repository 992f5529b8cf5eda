/*
 * Wraps a PDF dictionary as a typed element: each public property reads or writes one dictionary
 * entry, and the key is the same one that GetEntryVersion tests. Entries that hold plain values
 * (numbers, booleans, names) are read and written through the base class on every access. Entries
 * that hold arrays or nested objects become child elements, which are built lazily on first read
 * and cached in the protected fields until ClearCache drops them. Validate walks every entry in a
 * fixed order, calling validation.Start before each one, so each report it makes is tied to that
 * entry. It then hands child elements the current validation context and clears that context again
 * in finally blocks.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operations;

namespace WebAlvetor.ABCpdf13.Elements {
public class GraphicsStateParameterElement : Element {
	/// <summary>
	/// Cached child elements for entries that are not plain values; each getter fills its field
	/// only while it is null, so a lookup that returns null is tried again on the next read.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> mEntryD;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> mEntryFont;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected FunctionElement mEntryBG;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element mEntryBG2;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected FunctionElement mEntryUCR;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element mEntryUCR2;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element mEntryTR;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element mEntryTR2;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element mEntryHT;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> mEntryBM;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element mEntrySMask;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> mEntryHTO;
	public GraphicsStateParameterElement() : base() {
	}
	public GraphicsStateParameterElement(Atom atom, IndirectObject host) : this() {
		// Throws when Assign rejects the atom; the override below also rejects any atom that is
		// not a dictionary.
		if(!Assign(atom, host)) {
			throw new ArgumentException(am.bkh(-420744256));
		}
	}
	public GraphicsStateParameterElement(IndirectObject obj) : this() {
		if(!Assign(obj)) {
			throw new ArgumentException(am.bkh(-420744436));
		}
	}
	/// <exclude/>
	public GraphicsStateParameterElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
		// Only Indirect and Direct change the Indirect flag; any other option leaves it as the
		// base constructor set it. Create is then called with the relation's host, so relation
		// must not be null.
		if(options == CreationOptions.Indirect) {
			Indirect = true;
		}
		if(options == CreationOptions.Direct) {
			Indirect = false;
		}
		Create(relation.Host);
	}
	public override bool Assign(Atom atom, IndirectObject host) {
		// Both conditions must hold: the base assignment must succeed, and the resulting Atom must
		// be a dictionary. An array or name atom therefore makes the constructors above throw
		// ArgumentException.
		return base.Assign(atom, host) && Atom is DictAtom;
	}
	public override object Clone() {
		// Clones through the shared generic helper and passes the current Indirect flag, so the
		// copy keeps the same direct or indirect form.
		return Element.Clone<GraphicsStateParameterElement>(this, Indirect);
	}
	public override PDFVersion GetEntryVersion(string entry) {
		// A version the base class knows about takes priority, and only an Unspecified result
		// falls through to the lookup for this dictionary's own keys.
		PDFVersion v = base.GetEntryVersion(entry);
		if(v != PDFVersion.Unspecified) {
			return v;
		}
		if(entry != null) {
			// Switches on key length, then on one character, to narrow the candidates before an
			// exact string compare. A key that matches no case keeps Unspecified, and so does a
			// null key.
			switch(entry.Length) {
				case 4:
					switch(entry[0]) {
						case 'F':
							if(entry == am.bkh(-420770329)) {
								v = PDFVersion.PDF13;
							}
							break;
						case 'T':
							if(entry == am.bkh(-420760090)) {
								v = PDFVersion.PDF10;
							}
							break;
						case 'U':
							if(entry == am.bkh(-420795164)) {
								v = PDFVersion.PDF13;
							}
							break;
					}
					break;
				case 2:
					// Two-character keys are told apart by their second character, not their
					// first; the three- and four-character groups switch on the first.
					switch(entry[1]) {
						case 'A':
							if(entry == am.bkh(-420791833)) {
								v = PDFVersion.PDF10;
							} else if(entry == am.bkh(-420743525)) {
								v = PDFVersion.PDF14;
							}
							break;
						case 'C':
							if(entry == am.bkh(-420795192)) {
								v = PDFVersion.PDF13;
							}
							break;
						case 'G':
							if(entry == am.bkh(-420743361)) {
								v = PDFVersion.PDF10;
							}
							break;
						case 'I':
							if(entry == am.bkh(-420743372)) {
								v = PDFVersion.PDF13;
							}
							break;
						case 'J':
							if(entry == am.bkh(-420795199)) {
								v = PDFVersion.PDF13;
							}
							break;
						case 'K':
							if(entry == am.bkh(-420795271)) {
								v = PDFVersion.PDF14;
							}
							break;
						case 'L':
							if(entry == am.bkh(-420795330) || entry == am.bkh(-420795337)) {
								v = PDFVersion.PDF13;
							}
							break;
						case 'M':
							if(entry == am.bkh(-420795392)) {
								v = PDFVersion.PDF13;
							} else if(entry == am.bkh(-420743492)) {
								// The version for this key depends on the stored value: if it
								// resolves to an ArrayAtom, the PDF20Deprecated flag is ORed into
								// PDF14; otherwise plain PDF14 is returned. With no dictionary the
								// value counts as null and gives plain PDF14.
								v = (((DictAtom != null) ? Host.Resolve(DictAtom[am.bkh(-420743492)]) : null) is ArrayAtom) ? (PDFVersion.PDF14 | PDFVersion.PDF20Deprecated) : PDFVersion.PDF14;
							}
							break;
						case 'P':
							if(entry == am.bkh(-420795348)) {
								v = PDFVersion.PDF10;
							}
							break;
						case 'R':
							if(entry == am.bkh(-420795374)) {
								v = (PDFVersion.PDF10 | PDFVersion.PDF20Deprecated);
							}
							break;
						case 'T':
							if(entry == am.bkh(-420795381)) {
								v = PDFVersion.PDF10;
							}
							break;
						case 'W':
							if(entry == am.bkh(-420795181)) {
								v = PDFVersion.PDF13;
							}
							break;
						case 'a':
							if(entry == am.bkh(-420743518)) {
								v = PDFVersion.PDF14;
							}
							break;
						case 'p':
							if(entry == am.bkh(-420795355)) {
								v = PDFVersion.PDF13;
							}
							break;
					}
					break;
				case 3:
					switch(entry[0]) {
						case 'A':
							if(entry == am.bkh(-420805177)) {
								v = PDFVersion.PDF14;
							}
							break;
						case 'B':
							if(entry == am.bkh(-420795284)) {
								v = PDFVersion.PDF13;
							}
							break;
						case 'H':
							if(entry == am.bkh(-420795314)) {
								v = PDFVersion.PDF20;
							}
							break;
						case 'O':
							if(entry == am.bkh(-420795274)) {
								v = PDFVersion.PDF13;
							}
							break;
						case 'T':
							if(entry == am.bkh(-420795312)) {
								v = (PDFVersion.PDF13 | PDFVersion.PDF20Deprecated);
							}
							break;
						case 'U':
							if(entry == am.bkh(-420795302)) {
								v = PDFVersion.PDF10;
							}
							break;
					}
					break;
				case 1:
					if(entry == am.bkh(-420743909)) {
						v = PDFVersion.PDF13;
					}
					break;
				case 5:
					if(entry == am.bkh(-420763084)) {
						v = PDFVersion.PDF14;
					}
					break;
				case 14:
					if(entry == am.bkh(-420795324)) {
						v = PDFVersion.PDF20;
					}
					break;
			}
		}
		return v;
	}
	/// <exclude/>
	public override void Validate(Validation validation) {
		try {
			// Start(this) returning false means this element should not be checked now, and
			// nothing else runs; the finally block still calls Finish.
			if(!validation.Start(this)) {
				return;
			}
			base.Validate(validation);
			// Child elements read ValidationContext during their own checks; the outer finally
			// resets it to null even when an entry throws.
			ValidationContext = validation;
			// Each Start call names the entry that the following reads and reports belong to, so
			// the order of Start and read must stay paired.
			validation.Start(am.bkh(-420760090));
			string t = EntryType;
			// A missing entry (null) is allowed; any other value must equal the single accepted
			// name.
			if(t != am.bkh(-420759560) && t != null) {
				validation.ReportIncorrectEntryValue(t);
			}
			validation.Start(am.bkh(-420795181));
			// These values are read but not checked. Reading them runs the getter's parsing under
			// the current entry, and anything it throws is caught below and passed to
			// ReportException.
			double? lw = EntryLW;
			validation.Start(am.bkh(-420795192));
			int? lc = EntryLC;
			validation.Start(am.bkh(-420795199));
			int? lj = EntryLJ;
			validation.Start(am.bkh(-420795330));
			double? ml = EntryML;
			validation.Start(am.bkh(-420743909));
			ArrayElement<Element> d = EntryD;
			if(d != null) {
				try {
					// The array element gets the context only while its members are validated;
					// finally clears it even if a member throws. Null members are skipped.
					mEntryD.ValidationContext = ValidationContext;
					for(int i = 0; i<d.Count; i++) {
						Element e = d[i];
						if(e != null) {
							e.Validate(validation);
						}
					}
				} finally {
					mEntryD.ValidationContext = null;
				}
			}
			validation.Start(am.bkh(-420743372));
			string ri = EntryRI;
			// Four names are accepted, and null counts as absent; any other name is reported with
			// its text.
			if(ri != am.bkh(-420794967) && ri != am.bkh(-420794988) && ri != am.bkh(-420743654) && ri != am.bkh(-420794893) && ri != null) {
				validation.ReportIncorrectEntryValue(ri);
			}
			validation.Start(am.bkh(-420795348));
			bool? op = EntryOP;
			validation.Start(am.bkh(-420795355));
			bool? _op = Entry_op;
			validation.Start(am.bkh(-420795274));
			int? opm = EntryOPM;
			validation.Start(am.bkh(-420770329));
			ArrayElement<Element> f = EntryFont;
			if(f != null) {
				try {
					mEntryFont.ValidationContext = ValidationContext;
					for(int i = 0; i<f.Count; i++) {
						Element e = f[i];
						if(e != null) {
							e.Validate(validation);
						}
					}
				} finally {
					mEntryFont.ValidationContext = null;
				}
			}
			validation.Start(am.bkh(-420743361));
			FunctionElement bg = EntryBG;
			if(bg != null) {
				bg.Validate(validation);
			}
			validation.Start(am.bkh(-420795284));
			Element bg2 = EntryBG2;
			// The entry can be a name or an object. Only the name form is compared with the single
			// allowed name, and whichever form is present is then validated as an element.
			if(bg2 != null && bg2.Atom is NameAtom) {
				string bg2name = ((NameAtom)bg2.Atom).Text;
				if(bg2name != am.bkh(-420794912) && bg2name != null) {
					validation.ReportIncorrectEntryValue(bg2name);
				}
			}
			if(bg2 != null && bg2 != null) {
				bg2.Validate(validation);
			}
			validation.Start(am.bkh(-420795302));
			FunctionElement ucr = EntryUCR;
			if(ucr != null) {
				ucr.Validate(validation);
			}
			validation.Start(am.bkh(-420795164));
			Element ucr2 = EntryUCR2;
			if(ucr2 != null && ucr2.Atom is NameAtom) {
				string ucr2name = ((NameAtom)ucr2.Atom).Text;
				if(ucr2name != am.bkh(-420794912) && ucr2name != null) {
					validation.ReportIncorrectEntryValue(ucr2name);
				}
			}
			if(ucr2 != null && ucr2 != null) {
				ucr2.Validate(validation);
			}
			validation.Start(am.bkh(-420795374));
			Element tr = EntryTR;
			if(tr != null && tr.Atom is NameAtom) {
				string trname = ((NameAtom)tr.Atom).Text;
				if(trname != am.bkh(-420753574) && trname != null) {
					validation.ReportIncorrectEntryValue(trname);
				}
			}
			// Member validation runs only for values built as a generic ArrayElement, which the
			// getter creates from an array. A name value is handled by the check above, and any
			// other value gets no member checks.
			if(tr != null && tr.GetType().IsGenericType && tr.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>)) {
				IList<FunctionElement> l1tr = (IList<FunctionElement>)(tr);
				if(l1tr != null) {
					for(int i = 0, ic = l1tr.Count; i<ic; i++) {
						FunctionElement e = l1tr[i];
						if(e != null) {
							e.Validate(validation);
						}
					}
				}
			}
			validation.Start(am.bkh(-420795312));
			Element tr2 = EntryTR2;
			if(tr2 != null && tr2.Atom is NameAtom) {
				string tr2name = ((NameAtom)tr2.Atom).Text;
				// Unlike the entry read by EntryTR, two names are accepted here.
				if(tr2name != am.bkh(-420753574) && tr2name != am.bkh(-420794912) && tr2name != null) {
					validation.ReportIncorrectEntryValue(tr2name);
				}
			}
			if(tr2 != null && tr2.GetType().IsGenericType && tr2.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>)) {
				IList<FunctionElement> l1tr2 = (IList<FunctionElement>)(tr2);
				if(l1tr2 != null) {
					for(int i = 0, ic = l1tr2.Count; i<ic; i++) {
						FunctionElement e = l1tr2[i];
						if(e != null) {
							e.Validate(validation);
						}
					}
				}
			}
			validation.Start(am.bkh(-420795381));
			Element ht = EntryHT;
			if(ht != null && ht.Atom is NameAtom) {
				string htname = ((NameAtom)ht.Atom).Text;
				if(htname != am.bkh(-420794912) && htname != null) {
					validation.ReportIncorrectEntryValue(htname);
				}
			}
			if(ht != null && ht != null) {
				ht.Validate(validation);
			}
			validation.Start(am.bkh(-420795337));
			double? fl = EntryFL;
			validation.Start(am.bkh(-420795392));
			double? sm = EntrySM;
			validation.Start(am.bkh(-420791833));
			bool? sa = EntrySA;
			validation.Start(am.bkh(-420743492));
			// Each name in the list is dispatched on its length, then on one character, and
			// finally compared exactly. A name with no matching case keeps valid false and is
			// reported.
			IList<string> bm = EntryBM;
			if(bm != null) {
				try {
					mEntryBM.ValidationContext = ValidationContext;
					for(int i = 0; i<bm.Count; i++) {
						string e = bm[i];
						if(e != null) {
							bool valid = false;
							switch(e.Length) {
								case 3:
									valid = e == am.bkh(-420743273);
									break;
								case 5:
									valid = e == am.bkh(-420743283);
									break;
								case 8:
									valid = e == am.bkh(-420743560);
									break;
								case 6:
									// Six- and nine-character names switch on the first character.
									// For example, a six-character name starting with 'N' is
									// compared with one candidate only, and one starting with any
									// other letter outside N, S and D is reported.
									switch(e[0]) {
										case 'N':
											valid = e == am.bkh(-420743428);
											break;
										case 'S':
											valid = e == am.bkh(-420743447);
											break;
										case 'D':
											valid = e == am.bkh(-420743462);
											break;
									}
									break;
								case 9:
									switch(e[0]) {
										case 'S':
											valid = e == am.bkh(-420743241);
											break;
										case 'E':
											valid = e == am.bkh(-420743257);
											break;
										case 'C':
											valid = e == am.bkh(-420743593);
											break;
										case 'H':
											valid = e == am.bkh(-420743609);
											break;
									}
									break;
								case 10:
									// Ten-character names are told apart by their fourth
									// character, so the index 3 lookup is always in range here.
									switch(e[3]) {
										case 'p':
											valid = e == am.bkh(-420743465);
											break;
										case 'o':
											valid = e == am.bkh(-420743484);
											break;
										case 'f':
											valid = e == am.bkh(-420743627);
											break;
										case 'u':
											valid = e == am.bkh(-420743654);
											break;
										case 'i':
											valid = e == am.bkh(-420743669);
											break;
									}
									break;
								case 7:
									switch(e[0]) {
										case 'O':
											valid = e == am.bkh(-420743573);
											break;
										case 'L':
											valid = e == am.bkh(-420743579);
											break;
									}
									break;
							}
							// Null members were skipped above, so only non-null names that fail
							// every comparison reach this report.
							if(!valid) {
								validation.ReportIncorrectEntryValue(e);
							}
						}
					}
				} finally {
					mEntryBM.ValidationContext = null;
				}
			}
			validation.Start(am.bkh(-420763084));
			Element sMask = EntrySMask;
			if(sMask != null && sMask.Atom is NameAtom) {
				string sMaskname = ((NameAtom)sMask.Atom).Text;
			}
			if(sMask != null && sMask != null) {
				sMask.Validate(validation);
			}
			validation.Start(am.bkh(-420743525));
			double? cA = EntryCA;
			validation.Start(am.bkh(-420743518));
			double? _ca = Entry_ca;
			validation.Start(am.bkh(-420805177));
			bool? ais = EntryAIS;
			validation.Start(am.bkh(-420795271));
			bool? tk = EntryTK;
			validation.Start(am.bkh(-420795324));
			string upbc = EntryUseBlackPtComp;
			// Three names are accepted, and null counts as absent.
			if(upbc != am.bkh(-420794926) && upbc != am.bkh(-420794933) && upbc != am.bkh(-420794912) && upbc != null) {
				validation.ReportIncorrectEntryValue(upbc);
			}
			validation.Start(am.bkh(-420795314));
			IList<double> hto = EntryHTO;
			if(hto != null) {
				// Exactly two numbers are expected. A three-number array, for example, reports
				// expected 2 and actual 3, and the loop still reads all three values under the
				// element's context.
				int htoExpectedValue = 2;
				int htoActualValue = hto.Count;
				if(htoActualValue != htoExpectedValue) {
					validation.ReportIncorrectNumberOfEntries(htoExpectedValue, htoActualValue);
				}
				try {
					mEntryHTO.ValidationContext = ValidationContext;
					for(int i = 0; i<htoActualValue; i++) {
						double e = hto[i];
					}
				} finally {
					mEntryHTO.ValidationContext = null;
				}
			}
		} catch(Exception x) {
			// Any exception from a getter or a child validation ends the remaining entry checks
			// and is recorded against this element rather than thrown out.
			validation.ReportException(this, x);
		} finally {
			// Runs on every exit path, including the early return, so Finish always pairs with the
			// Start call.
			ValidationContext = null;
			validation.Finish(this);
		}
	}
	/// <summary>
	/// Scalar accessors like this one keep no cache; each get and set goes straight to the
	/// dictionary through the base helpers, so there is nothing for ClearCache to reset.
	/// </summary>
	public string EntryType {
		get {
			return GetName(am.bkh(-420760090));
		}
		set {
			SetName(am.bkh(-420760090), value);
		}
	}
	public double? EntryLW {
		get {
			return GetReal(am.bkh(-420795181));
		}
		set {
			SetReal(am.bkh(-420795181), value);
		}
	}
	public int? EntryLC {
		get {
			return GetNum(am.bkh(-420795192));
		}
		set {
			SetNum(am.bkh(-420795192), value);
		}
	}
	public int? EntryLJ {
		get {
			return GetNum(am.bkh(-420795199));
		}
		set {
			SetNum(am.bkh(-420795199), value);
		}
	}
	public double? EntryML {
		get {
			return GetReal(am.bkh(-420795330));
		}
		set {
			SetReal(am.bkh(-420795330), value);
		}
	}
	public ArrayElement<Element> EntryD {
		get {
			if(mEntryD == null) {
				// Built on first read with the autodetect factory, so each member's element type
				// is chosen from its own atom.
				mEntryD = GetArrayElement<Element>(am.bkh(-420743909), false, false, false, ElementFactories.AutodetectFactory);
			}
			return mEntryD;
		}
		set {
			// The setter stores whatever SetArrayElement returns, so the cache matches the element
			// that now sits in the dictionary rather than the value passed in.
			mEntryD = SetArrayElement<Element>(am.bkh(-420743909), false, false, false, ElementFactories.AutodetectFactory, value);
		}
	}
	public string EntryRI {
		get {
			return GetName(am.bkh(-420743372));
		}
		set {
			SetName(am.bkh(-420743372), value);
		}
	}
	public bool? EntryOP {
		get {
			return GetBool(am.bkh(-420795348));
		}
		set {
			SetBool(am.bkh(-420795348), value);
		}
	}
	public bool? Entry_op {
		get {
			return GetBool(am.bkh(-420795355));
		}
		set {
			SetBool(am.bkh(-420795355), value);
		}
	}
	public int? EntryOPM {
		get {
			return GetNum(am.bkh(-420795274));
		}
		set {
			SetNum(am.bkh(-420795274), value);
		}
	}
	public ArrayElement<Element> EntryFont {
		get {
			if(mEntryFont == null) {
				// Differs from EntryD only in the first flag passed to the array helpers; the
				// getter and setter pass the same flags so reads and writes match.
				mEntryFont = GetArrayElement<Element>(am.bkh(-420770329), true, false, false, ElementFactories.AutodetectFactory);
			}
			return mEntryFont;
		}
		set {
			mEntryFont = SetArrayElement<Element>(am.bkh(-420770329), true, false, false, ElementFactories.AutodetectFactory, value);
		}
	}
	public FunctionElement EntryBG {
		get {
			if(mEntryBG == null) {
				mEntryBG = GetElement<FunctionElement>(am.bkh(-420743361), false, ElementFactories.AutodetectFactory);
			}
			return mEntryBG;
		}
		set {
			mEntryBG = SetElement<FunctionElement>(am.bkh(-420743361), false, ElementFactories.AutodetectFactory, value);
		}
	}
	public Element EntryBG2 {
		get {
			if(mEntryBG2 == null) {
				// The raw entry may be a reference, so it is resolved first. A missing entry
				// leaves the field null and returns null.
				Atom entryKey = DictAtom[am.bkh(-420795284)];
				Atom entryValue = Host.Resolve(entryKey);
				if(entryValue != null) {
					if(entryValue is NameAtom) {
						// A name value is wrapped as a plain Element around the unresolved atom.
						// Any other resolved value is read as a FunctionElement.
						mEntryBG2 = new Element(entryKey, Host);
					} else {
						mEntryBG2 = GetElement<FunctionElement>(am.bkh(-420795284), false, ElementFactories.AutodetectFactory);
					}
				}
			}
			return mEntryBG2;
		}
		set {
			// The setter picks the element type from the value: a name atom is stored as a plain
			// Element, a FunctionElement stays typed, and any other element is stored as-is. Null
			// goes through the last branch, which passes SetElement no factory and no value.
			if(value != null && value.Atom is NameAtom) {
				mEntryBG2 = SetElement<Element>(am.bkh(-420795284), false, ElementFactories.AutodetectFactory, value);
			} else if(value is FunctionElement) {
				mEntryBG2 = SetElement<FunctionElement>(am.bkh(-420795284), false, ElementFactories.AutodetectFactory, (value as FunctionElement));
			} else if(value != null) {
				mEntryBG2 = SetElement<Element>(am.bkh(-420795284), false, ElementFactories.AutodetectFactory, value);
			} else {
				mEntryBG2 = SetElement<Element>(am.bkh(-420795284), false, null, null);
			}
		}
	}
	public FunctionElement EntryUCR {
		get {
			if(mEntryUCR == null) {
				mEntryUCR = GetElement<FunctionElement>(am.bkh(-420795302), false, ElementFactories.AutodetectFactory);
			}
			return mEntryUCR;
		}
		set {
			mEntryUCR = SetElement<FunctionElement>(am.bkh(-420795302), false, ElementFactories.AutodetectFactory, value);
		}
	}
	public Element EntryUCR2 {
		get {
			if(mEntryUCR2 == null) {
				// Same name-or-function pattern as EntryBG2, applied to a different key.
				Atom entryKey = DictAtom[am.bkh(-420795164)];
				Atom entryValue = Host.Resolve(entryKey);
				if(entryValue != null) {
					if(entryValue is NameAtom) {
						mEntryUCR2 = new Element(entryKey, Host);
					} else {
						mEntryUCR2 = GetElement<FunctionElement>(am.bkh(-420795164), false, ElementFactories.AutodetectFactory);
					}
				}
			}
			return mEntryUCR2;
		}
		set {
			if(value != null && value.Atom is NameAtom) {
				mEntryUCR2 = SetElement<Element>(am.bkh(-420795164), false, ElementFactories.AutodetectFactory, value);
			} else if(value is FunctionElement) {
				mEntryUCR2 = SetElement<FunctionElement>(am.bkh(-420795164), false, ElementFactories.AutodetectFactory, (value as FunctionElement));
			} else if(value != null) {
				mEntryUCR2 = SetElement<Element>(am.bkh(-420795164), false, ElementFactories.AutodetectFactory, value);
			} else {
				mEntryUCR2 = SetElement<Element>(am.bkh(-420795164), false, null, null);
			}
		}
	}
	public Element EntryTR {
		get {
			if(mEntryTR == null) {
				// This getter handles only two forms: a name gives a plain Element, and an array
				// gives an ArrayElement of FunctionElement members. Any other resolved value, such
				// as a dictionary, leaves the field null, and the getter returns null.
				Atom entryKey = DictAtom[am.bkh(-420795374)];
				Atom entryValue = Host.Resolve(entryKey);
				if(entryValue != null) {
					if(entryValue is NameAtom) {
						mEntryTR = new Element(entryKey, Host);
					} else if(entryValue is ArrayAtom) {
						// Builds the array form that Validate detects by its generic type
						// definition before it walks the members as functions.
						mEntryTR = GetArrayElement<FunctionElement>(am.bkh(-420795374), false, true, false, ElementFactories.AutodetectFactory);
					}
				}
			}
			return mEntryTR;
		}
		set {
			if(value != null && value.Atom is NameAtom) {
				mEntryTR = SetElement<Element>(am.bkh(-420795374), false, ElementFactories.AutodetectFactory, value);
			} else if(value is FunctionElement) {
				// A single function is stored as a function element in its own right.
				mEntryTR = SetElement<FunctionElement>(am.bkh(-420795374), false, ElementFactories.AutodetectFactory, (value as FunctionElement));
			} else if(value != null) {
				mEntryTR = SetElement<Element>(am.bkh(-420795374), false, ElementFactories.AutodetectFactory, value);
			} else {
				mEntryTR = SetElement<Element>(am.bkh(-420795374), false, null, null);
			}
		}
	}
	public Element EntryTR2 {
		get {
			if(mEntryTR2 == null) {
				// Mirrors EntryTR on its own key; only name and array values are turned into
				// elements.
				Atom entryKey = DictAtom[am.bkh(-420795312)];
				Atom entryValue = Host.Resolve(entryKey);
				if(entryValue != null) {
					if(entryValue is NameAtom) {
						mEntryTR2 = new Element(entryKey, Host);
					} else if(entryValue is ArrayAtom) {
						mEntryTR2 = GetArrayElement<FunctionElement>(am.bkh(-420795312), false, true, false, ElementFactories.AutodetectFactory);
					}
				}
			}
			return mEntryTR2;
		}
		set {
			if(value != null && value.Atom is NameAtom) {
				mEntryTR2 = SetElement<Element>(am.bkh(-420795312), false, ElementFactories.AutodetectFactory, value);
			} else if(value is FunctionElement) {
				mEntryTR2 = SetElement<FunctionElement>(am.bkh(-420795312), false, ElementFactories.AutodetectFactory, (value as FunctionElement));
			} else if(value != null) {
				mEntryTR2 = SetElement<Element>(am.bkh(-420795312), false, ElementFactories.AutodetectFactory, value);
			} else {
				mEntryTR2 = SetElement<Element>(am.bkh(-420795312), false, null, null);
			}
		}
	}
	public Element EntryHT {
		get {
			if(mEntryHT == null) {
				// Same pattern as EntryBG2, except that a value which is not a name is read as a
				// HalftoneElement.
				Atom entryKey = DictAtom[am.bkh(-420795381)];
				Atom entryValue = Host.Resolve(entryKey);
				if(entryValue != null) {
					if(entryValue is NameAtom) {
						mEntryHT = new Element(entryKey, Host);
					} else {
						mEntryHT = GetElement<HalftoneElement>(am.bkh(-420795381), false, ElementFactories.AutodetectFactory);
					}
				}
			}
			return mEntryHT;
		}
		set {
			if(value != null && value.Atom is NameAtom) {
				mEntryHT = SetElement<Element>(am.bkh(-420795381), false, ElementFactories.AutodetectFactory, value);
			} else if(value is HalftoneElement) {
				mEntryHT = SetElement<HalftoneElement>(am.bkh(-420795381), false, ElementFactories.AutodetectFactory, (value as HalftoneElement));
			} else if(value != null) {
				mEntryHT = SetElement<Element>(am.bkh(-420795381), false, ElementFactories.AutodetectFactory, value);
			} else {
				mEntryHT = SetElement<Element>(am.bkh(-420795381), false, null, null);
			}
		}
	}
	public double? EntryFL {
		get {
			return GetReal(am.bkh(-420795337));
		}
		set {
			SetReal(am.bkh(-420795337), value);
		}
	}
	public double? EntrySM {
		get {
			return GetReal(am.bkh(-420795392));
		}
		set {
			SetReal(am.bkh(-420795392), value);
		}
	}
	public bool? EntrySA {
		get {
			return GetBool(am.bkh(-420791833));
		}
		set {
			SetBool(am.bkh(-420791833), value);
		}
	}
	public IList<string> EntryBM {
		get {
			if(mEntryBM == null) {
				// Read as an atomic array of names, so callers get strings rather than elements.
				// Validate checks each string against the accepted set.
				mEntryBM = GetAtomicArrayElement<string>(am.bkh(-420743492), true, AtomicTypes.Names);
			}
			return mEntryBM;
		}
		set {
			// The current cached array is passed in with the new value, and the result replaces
			// the cache.
			mEntryBM = SetAtomicArrayElement(am.bkh(-420743492), AtomicTypes.Names, mEntryBM, value);
		}
	}
	public Element EntrySMask {
		get {
			if(mEntrySMask == null) {
				// Same pattern as the other name-or-object entries, but the object form is read as
				// a SoftMaskElement with no factory, unlike the autodetect factory used elsewhere.
				Atom entryKey = DictAtom[am.bkh(-420763084)];
				Atom entryValue = Host.Resolve(entryKey);
				if(entryValue != null) {
					if(entryValue is NameAtom) {
						mEntrySMask = new Element(entryKey, Host);
					} else {
						mEntrySMask = GetElement<SoftMaskElement>(am.bkh(-420763084), false, null);
					}
				}
			}
			return mEntrySMask;
		}
		set {
			if(value != null && value.Atom is NameAtom) {
				mEntrySMask = SetElement<Element>(am.bkh(-420763084), false, ElementFactories.AutodetectFactory, value);
			} else if(value is SoftMaskElement) {
				// The typed branch also passes a null factory, matching the getter. The name and
				// untyped branches still use autodetect.
				mEntrySMask = SetElement<SoftMaskElement>(am.bkh(-420763084), false, null, (value as SoftMaskElement));
			} else if(value != null) {
				mEntrySMask = SetElement<Element>(am.bkh(-420763084), false, ElementFactories.AutodetectFactory, value);
			} else {
				mEntrySMask = SetElement<Element>(am.bkh(-420763084), false, null, null);
			}
		}
	}
	public double? EntryCA {
		get {
			return GetReal(am.bkh(-420743525));
		}
		set {
			SetReal(am.bkh(-420743525), value);
		}
	}
	public double? Entry_ca {
		get {
			return GetReal(am.bkh(-420743518));
		}
		set {
			SetReal(am.bkh(-420743518), value);
		}
	}
	public bool? EntryAIS {
		get {
			return GetBool(am.bkh(-420805177));
		}
		set {
			SetBool(am.bkh(-420805177), value);
		}
	}
	public bool? EntryTK {
		get {
			return GetBool(am.bkh(-420795271));
		}
		set {
			SetBool(am.bkh(-420795271), value);
		}
	}
	public string EntryUseBlackPtComp {
		get {
			return GetName(am.bkh(-420795324));
		}
		set {
			SetName(am.bkh(-420795324), value);
		}
	}
	public IList<double> EntryHTO {
		get {
			if(mEntryHTO == null) {
				// Read as an atomic array of numbers; Validate expects exactly two of them.
				mEntryHTO = GetAtomicArrayElement<double>(am.bkh(-420795314), false, AtomicTypes.Numbers);
			}
			return mEntryHTO;
		}
		set {
			// Same replacement pattern as EntryBM, with numeric atom types.
			mEntryHTO = SetAtomicArrayElement(am.bkh(-420795314), AtomicTypes.Numbers, mEntryHTO, value);
		}
	}
	public override void ClearCache() {
		// Runs the base cleanup, then drops all twelve cached children so the next read rebuilds
		// each one from the dictionary.
		base.ClearCache();
		mEntryD = null;
		mEntryFont = null;
		mEntryBG = null;
		mEntryBG2 = null;
		mEntryUCR = null;
		mEntryUCR2 = null;
		mEntryTR = null;
		mEntryTR2 = null;
		mEntryHT = null;
		mEntryBM = null;
		mEntrySMask = null;
		mEntryHTO = null;
	}
}
}
