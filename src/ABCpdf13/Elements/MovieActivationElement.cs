/*
 * Wraps a PDF dictionary describing how a movie is played, exposing each entry as a typed property
 * that reads from and writes to the underlying DictAtom. Entries that can hold several atom kinds
 * (EntryStart, EntryDuration) and the two numeric arrays are wrapped in Element objects cached in
 * protected fields. Scalar entries go straight through GetReal, GetBool and GetName with no cache.
 * ClearCache drops the cached wrappers so the next read rebuilds them from the dictionary.
 * GetEntryVersion tags every entry with a known version as obsolescent since PDF 1.7, and Validate
 * walks each entry, reporting out-of-range values to a Validation object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Operations;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Graphics;

namespace WebAlvetor.ABCpdf13.Elements {
	#region MovieActivationElement
	/// <summary>
	/// MovieActivationElement represents a movie activation dictionary, obsolescent since PDF 1.7.
	/// </summary>
	public class MovieActivationElement : Element {
		/// <summary>
		/// Constructs a new MovieActivationElement.
		/// </summary>
		public MovieActivationElement() { }
		/// <summary>
		/// Constructs a new MovieActivationElement based on an Atom and belonging to the given Host.
		/// </summary>
		public MovieActivationElement(Atom atom, IndirectObject host) : this() {
			// Assign returns false here when the atom is not a dictionary (see the Assign override
			// below), among other base failures, so a non-dictionary atom makes construction throw
			// instead of yielding an unbound element.
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
		}
		/// <summary>
		/// Constructs a new MovieActivationElement based on an IndirectObject and belonging to the same Host.
		/// </summary>
		public MovieActivationElement(IndirectObject obj) : this() {
			// A failed bind throws, so no instance exists without a successful Assign.
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}
		/// <summary>
		/// Constructs a new MovieActivationElement based on its relation to another Element and CreationOptions.
		/// </summary>
		public MovieActivationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// With Default, Indirect keeps whatever value it had after the parameterless
			// constructor; only the two explicit options change it, and they do so before Create
			// runs.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// Only the relation's Host is taken from the relation.
			Create(relation.Host);
		}
		/// <inheritdoc/>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The type check runs only if the base call succeeds, and a non-dictionary atom makes
			// this return false even when the base call returned true.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <inheritdoc/>
		public override object Clone()
		{
			return Clone<MovieActivationElement>(this, Indirect);
		}
		/// <inheritdoc/>
		public override PDFVersion GetEntryVersion(string entry) {
			// A version the base knows is kept but gains the obsolescent flag; only a base result
			// of Unknown falls through to the local list.
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown) return version | PDFVersion.PDF17Obsolescent;
			// Each of the nine entries this class exposes is PDF 1.0 plus the obsolescent flag;
			// any other key returns the base result, which is Unknown at this point.
			if (entry == am.bkh(-420791230)) return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
			if (entry == am.bkh(-420797768)) return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
			if (entry == am.bkh(-420797781)) return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
			if (entry == am.bkh(-420797786)) return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
			if (entry == am.bkh(-420797731)) return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
			if (entry == am.bkh(-420797795)) return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
			if (entry == am.bkh(-420797810)) return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
			if (entry == am.bkh(-420797699)) return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
			if (entry == am.bkh(-420797725)) return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
			return version;
		}
		/// <inheritdoc/>
		public override void Validate(Validation validation) {
			try {
				// A false Start ends validation of this element at once, yet the finally block
				// still calls Finish, so Start and Finish stay paired.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Stored so the array wrappers checked below can be given the same context;
				// cleared in finally so it never outlives this call.
				ValidationContext = validation;
				// Report calls below take no key, so each report belongs to the entry named by the
				// most recent Start(key); the order of these blocks is the order in which entries
				// are reported.
				validation.Start(am.bkh(-420791230));
				{ var value = EntryStart;
					// A negative numeric value is reported as text, e.g. -5 gives "-5"; a null Num
					// is skipped.
					if (value!=null && value.Atom is NumAtom) {
						int? intValue = ((NumAtom)value.Atom).Num; if (intValue.HasValue && intValue < 0) validation.ReportIncorrectEntryValue(intValue.ToString());
					}
					if (value!=null && value.Atom is StringAtom) {
						string strValue = ((StringAtom)value.Atom).Text;
					}
					// Only an ArrayElement<T> of some T passes this test; each non-null member is
					// then validated recursively with the same Validation object.
					if (value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>)) {
						var elements = value as IList<Element>;
						if (elements != null) {
							int length = elements.Count;
							for (int i = 0; i < length; i++) {
								var entry = elements[i];
								if (entry != null) entry.Validate(validation);
							}
						}
					}
				}
				validation.Start(am.bkh(-420797768));
				{ var value = EntryDuration;
					if (value!=null && value.Atom is NumAtom) {
						double? doubleValue = ((NumAtom)value.Atom).Num;
					}
					if (value!=null && value.Atom is StringAtom) {
						string strValue = ((StringAtom)value.Atom).Text;
					}
					// Same array handling as for EntryStart: non-null members validate themselves
					// recursively.
					if (value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>)) {
						var elements = value as IList<Element>;
						if (elements != null) {
							int length = elements.Count;
							for (int i = 0; i < length; i++) {
								var entry = elements[i];
								if (entry != null) entry.Validate(validation);
							}
						}
					}
				}
				validation.Start(am.bkh(-420797781));
				{ var value = EntryRate;
				}
				validation.Start(am.bkh(-420797795));
				{ var value = EntryVolume;
					// Volume must lie in 0..1: 1.5 is reported by the second test and -0.2 by the
					// first. A missing entry is null, and lifted comparisons with null are false,
					// so nothing is reported.
					if (value < 0D) validation.ReportIncorrectEntryValue(value.ToString());
					if (value > 1D) validation.ReportIncorrectEntryValue(value.ToString());
				}
				validation.Start(am.bkh(-420797810));
				{ var value = EntryShowControls;
				}
				validation.Start(am.bkh(-420797786));
				{ var value = EntryMode;
					// Mode passes if absent or equal to one of four fixed names; any other value
					// is reported verbatim.
					if (!(value == am.bkh(-420797758)) && !(value == am.bkh(-420797895)) && !(value == am.bkh(-420797900)) && !(value == am.bkh(-420797919)) && value != null) {
						validation.ReportIncorrectEntryValue(value);
					}
				}
				validation.Start(am.bkh(-420797699));
				{ var value = EntrySynchronous;
				}
				validation.Start(am.bkh(-420797725));
				{ var value = EntryFWScale;
					if (value != null) {
						int length = value.Count;
						// A wrong count is reported but the loop still checks every member
						// present, e.g. three members give one count report plus a check of each.
						if (length != 2) validation.ReportIncorrectNumberOfEntries(2, length);
						try {
							// The getter has just filled mEntryFWScale, so it is non-null here;
							// the context is lent for the loop and the finally resets it even if
							// reading a member throws.
							mEntryFWScale.ValidationContext = ValidationContext;
							for (int i = 0; i < length; i++) {
						var entry = value[i];
						// Each scale factor must be at least 1, so [0, 2] reports 0.
						if (entry < 1) validation.ReportIncorrectEntryValue(entry.ToString());
							}
						} finally {
							mEntryFWScale.ValidationContext = null;
						}
					}
				}
				validation.Start(am.bkh(-420797731));
				{ var value = EntryFWPosition;
					if (value != null) {
						int length = value.Count;
						if (length != 2) validation.ReportIncorrectNumberOfEntries(2, length);
						try {
							mEntryFWPosition.ValidationContext = ValidationContext;
							for (int i = 0; i < length; i++) {
						var entry = value[i];
						// Each position must lie in 0..1, so [0.5, 1.2] reports 1.2.
						if (entry < 0D) validation.ReportIncorrectEntryValue(entry.ToString());
						if (entry > 1D) validation.ReportIncorrectEntryValue(entry.ToString());
							}
						} finally {
							mEntryFWPosition.ValidationContext = null;
						}
					}
				}
			} catch (Exception e) {
				// An exception is recorded against this element instead of propagating; entries
				// after the one that threw are not checked.
				validation.ReportException(this, e);
			} finally {
				// Context is cleared before Finish so the element holds no Validation reference
				// once this returns.
				ValidationContext = null; validation.Finish(this);
			}
		}
		/// <include file='CodeDoc.xml' path='CodeDoc/Member[@name="EntryStart"]/Docs/*'/>
		public Element EntryStart {
			get {
		  // Lazy read: the entry is looked up only when nothing is cached. The kind test uses the
		  // resolved atom while the Element is built from the raw atom taken from the dictionary.
		  if (mEntryStart == null) {
					var atom = DictAtom[am.bkh(-420791230)];
					var resolved = Host.Resolve(atom);
					if (resolved != null) {
						if (resolved is NumAtom) {
							mEntryStart = new Element(atom, Host);
						} else if (resolved is StringAtom) {
							mEntryStart = new Element(atom, Host);
						} else if (resolved is ArrayAtom) {
							// Any resolved kind other than number, string or array leaves the
							// field null, so the getter returns null and repeats the lookup on the
							// next call.
							mEntryStart = GetArrayElement<Element>(am.bkh(-420791230), false, false, false, ElementFactories.AutodetectFactory);
						}
					}
		  }
		  return mEntryStart;
			}
			set {
				// The branch is chosen from the value's atom kind: a number or string is stored as
				// a single element, any other non-null value goes to the array setter through an
				// as cast (a non-array becomes null there), and null clears the entry. The
				// setter's result replaces the cache.
				if (value != null && value.Atom is NumAtom) {
					mEntryStart = SetElement<Element>(am.bkh(-420791230), false, ElementFactories.AutodetectFactory, value);
				} else if (value != null && value.Atom is StringAtom) {
					mEntryStart = SetElement<Element>(am.bkh(-420791230), false, ElementFactories.AutodetectFactory, value);
				} else if (value != null) {
					mEntryStart = SetArrayElement<Element>(am.bkh(-420791230), false, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
				} else if (value != null) {
					mEntryStart = SetElement<Element>(am.bkh(-420791230), false, ElementFactories.AutodetectFactory, value);
				} else {
					mEntryStart = SetElement<Element>(am.bkh(-420791230), false, null, null);
				}
			}
		}
		/// <include file='CodeDoc.xml' path='CodeDoc/Member[@name="EntryDuration"]/Docs/*'/>
		public Element EntryDuration {
			get {
		  // Same lazy read and kind-based dispatch as EntryStart, against this property's own key.
		  if (mEntryDuration == null) {
					var atom = DictAtom[am.bkh(-420797768)];
					var resolved = Host.Resolve(atom);
					if (resolved != null) {
						if (resolved is NumAtom) {
							mEntryDuration = new Element(atom, Host);
						} else if (resolved is StringAtom) {
							mEntryDuration = new Element(atom, Host);
						} else if (resolved is ArrayAtom) {
							mEntryDuration = GetArrayElement<Element>(am.bkh(-420797768), false, false, false, ElementFactories.AutodetectFactory);
						}
					}
		  }
		  return mEntryDuration;
			}
			set {
				// Same dispatch as the EntryStart setter; the returned element becomes the cached
				// value.
				if (value != null && value.Atom is NumAtom) {
					mEntryDuration = SetElement<Element>(am.bkh(-420797768), false, ElementFactories.AutodetectFactory, value);
				} else if (value != null && value.Atom is StringAtom) {
					mEntryDuration = SetElement<Element>(am.bkh(-420797768), false, ElementFactories.AutodetectFactory, value);
				} else if (value != null) {
					mEntryDuration = SetArrayElement<Element>(am.bkh(-420797768), false, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
				} else if (value != null) {
					mEntryDuration = SetElement<Element>(am.bkh(-420797768), false, ElementFactories.AutodetectFactory, value);
				} else {
					mEntryDuration = SetElement<Element>(am.bkh(-420797768), false, null, null);
				}
			}
		}
		/// <include file='CodeDoc.xml' path='CodeDoc/Member[@name="EntryRate"]/Docs/*'/>
		public double? EntryRate {
			// No cache: each read and write goes straight to the dictionary, so ClearCache has
			// nothing to reset for the scalar entries.
			get { return GetReal(am.bkh(-420797781)); }
			set { SetReal(am.bkh(-420797781), value); }
		}
		/// <include file='CodeDoc.xml' path='CodeDoc/Member[@name="EntryVolume"]/Docs/*'/>
		public double? EntryVolume {
			get { return GetReal(am.bkh(-420797795)); }
			set { SetReal(am.bkh(-420797795), value); }
		}
		/// <include file='CodeDoc.xml' path='CodeDoc/Member[@name="EntryShowControls"]/Docs/*'/>
		public bool? EntryShowControls {
			get { return GetBool(am.bkh(-420797810)); }
			set { SetBool(am.bkh(-420797810), value); }
		}
		/// <include file='CodeDoc.xml' path='CodeDoc/Member[@name="EntryMode"]/Docs/*'/>
		public string EntryMode {
			get { return GetName(am.bkh(-420797786)); }
			set { SetName(am.bkh(-420797786), value); }
		}
		/// <include file='CodeDoc.xml' path='CodeDoc/Member[@name="EntrySynchronous"]/Docs/*'/>
		public bool? EntrySynchronous {
			get { return GetBool(am.bkh(-420797699)); }
			set { SetBool(am.bkh(-420797699), value); }
		}
		/// <include file='CodeDoc.xml' path='CodeDoc/Member[@name="EntryFWScale"]/Docs/*'/>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryFWScale;
		///<include file='CodeDoc.xml' path='CodeDoc/Member[@name="EntryFWScale"]/Docs/*'/>
		public IList<int> EntryFWScale {
			get {
			// Created on first read and kept; Validate relies on this field being set after the
			// getter runs when it lends ValidationContext.
			if (mEntryFWScale == null) {
				mEntryFWScale = GetAtomicArrayElement<int>(am.bkh(-420797725), false, AtomicTypes.Numbers);
			}
			return mEntryFWScale; }
			// The current cached wrapper is handed in with the new list, and whatever comes back
			// becomes the cache.
			set { mEntryFWScale = SetAtomicArrayElement(am.bkh(-420797725), AtomicTypes.Numbers, mEntryFWScale, value); }
		}
		/// <include file='CodeDoc.xml' path='CodeDoc/Member[@name="EntryFWPosition"]/Docs/*'/>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryFWPosition;
		///<include file='CodeDoc.xml' path='CodeDoc/Member[@name="EntryFWPosition"]/Docs/*'/>
		public IList<double> EntryFWPosition {
			get {
			if (mEntryFWPosition == null) {
				// Same lazy caching as EntryFWScale, typed as doubles because positions are
				// fractions in 0..1.
				mEntryFWPosition = GetAtomicArrayElement<double>(am.bkh(-420797731), false, AtomicTypes.Numbers);
			}
			return mEntryFWPosition; }
			set { mEntryFWPosition = SetAtomicArrayElement(am.bkh(-420797731), AtomicTypes.Numbers, mEntryFWPosition, value); }
		}
		/// <inheritdoc/>
		public override void ClearCache() {
			// Only the four cached wrappers need resetting; the scalar properties read the
			// dictionary on every call.
			base.ClearCache();
			mEntryStart = null;
			mEntryDuration = null;
			mEntryFWScale = null;
			mEntryFWPosition = null;
		}
		/// <include file='CodeDoc.xml' path='CodeDoc/Member[@name="mEntryStart"]/Docs/*'/>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryStart;
		/// <include file='CodeDoc.xml' path='CodeDoc/Member[@name="mEntryDuration"]/Docs/*'/>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryDuration;
	}
	#endregion
}
