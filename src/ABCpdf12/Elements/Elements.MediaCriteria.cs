using System;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Objects;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf12.Elements {
	/// <summary>
	/// Wraps a media criteria dictionary. Every entry is optional, so validation reports no missing
	/// entries and only checks Type and the nested D, Z and V objects.
	/// </summary>
	public class MediaCriteriaElement : Element {
        #region object
        /// <summary>
        /// Cached wrappers for D, Z, V, P and L, filled lazily by their getters and dropped by
        /// ClearCache so they are rebuilt from the current atoms.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryD;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryZ;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<SoftwareIdentifierElement> mEntryV;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<string> mEntryP;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<string> mEntryL;
		#endregion
        #region construction
		/// <summary>
		/// Initializes a new instance of the <see cref="Element" /> class.
		/// </summary>
		public MediaCriteriaElement() {
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Element" /> class.
		/// </summary>
		/// <param name="atom">Atom</param>
		/// <param name="host">Indirect object</param>
		/// <exception cref="System.ArgumentException">Throws an exception if atom or host are invalid.</exception>
		public MediaCriteriaElement(Atom atom, IndirectObject host) : this() {
			// Assign fails unless the atom is a dictionary, so a non-dictionary atom never yields
			// a half-built wrapper.
			if (!Assign(atom, host)) throw new ArgumentException("");
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Element" /> class.
		/// </summary>
		/// <param name="obj">Indirect object</param>
		/// <exception cref="System.ArgumentException">Throws an exception if atom or host are invalid.</exception>
		public MediaCriteriaElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException("");
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Element" /> class.
		/// </summary>
		/// <param name="relation">Element to whose host this Element will be added.</param>
		/// <param name="options">Creation options.</param>
		/// <exception cref="System.ArgumentException">Throws an exception if atom or host are invalid.</exception>
		public MediaCriteriaElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Default leaves Indirect unchanged, so only the two explicit options force it either
			// way.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// Create needs the host of relation, so relation must not be null.
			Create(relation.Host);
		}
		/// <include file='Help/Element.xml' path="doc/member[@name='M:WebAlvetor.ABCpdf12.Element.Assign(WebAlvetor.ABCpdf12.Atoms.Atom,WebAlvetor.ABCpdf12.Objects.IndirectObject)']/*" />
		public override bool Assign(Atom atom, IndirectObject host) {
			// Both conditions must hold: the base assignment must succeed and the atom must be a
			// dictionary.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		#endregion
		#region clone

        /// <include file='Help/Element.xml' path="doc/member[@name='M:WebAlvetor.ABCpdf12.Element.Clone']/*" />
		public override object Clone() {
            return Clone<MediaCriteriaElement>(this, Indirect);
		}
		#endregion
		#region validation
		public override PDFVersion GetEntryVersion(string entry) {
			// the atomic _v_E_R_S_I_O_N wouldn't point us to the relevant release
			PDFVersion v = base.GetEntryVersion(entry);
			// A version known to the base class wins; the table below only fills in entries it
			// does not know, and any other name stays Unknown.
			if (v != PDFVersion.Unknown) return v;
			switch (entry) {
				case "Type": v = PDFVersion.PDF10; break;
				case "A": v = PDFVersion.PDF10; break;
				case "C": v = PDFVersion.PDF10; break;
				case "D": v = PDFVersion.PDF10; break;
				case "L": v = PDFVersion.PDF10; break;
				case "O": v = PDFVersion.PDF10; break;
				case "P": v = PDFVersion.PDF10; break;
				case "R": v = PDFVersion.PDF10; break;
				case "S": v = PDFVersion.PDF10; break;
				case "V": v = PDFVersion.PDF10; break;
				case "Z": v = PDFVersion.PDF10; break;
			}
			return v;
		}
		public override void Validate(Validation validation) {
			try {

				// Start returns false when this element should not be validated now, and the
				// finally block still calls Finish to balance it.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set only after the base validation, and cleared in finally, so nested lookups
				// report against this element only while its own entries are checked.
				ValidationContext = validation;

				// check type
				validation.Start("Type");
                // A missing Type is accepted; only a present value other than MediaCriteria is reported.
                switch (EntryType) {
 					case "MediaCriteria": break;
                    case null: break;
                    default: validation.ReportIncorrectEntryValue(EntryType); break;
				}

				// check A
				validation.Start("A");
                // Reading the booleans and R triggers any type error the getters report against
                // the entry started just above; the values themselves are not checked.
                bool? aVal = EntryA;

				// check C
				validation.Start("C");
                bool? cVal = EntryC;

				// check O
				validation.Start("O");
                bool? oVal = EntryO;

				// check S
				validation.Start("S");
                bool? sVal = EntryS;

				// check R
				validation.Start("R");
                int? rVal = EntryR;

				// check D
				validation.Start("D");
                Element dRef = EntryD;
                // D is held as a plain Element, so validation dispatches to whichever subclass the
                // getter produced.
                if (dRef != null) dRef.Validate(validation);

				// check Z
				validation.Start("Z");
                Element zRef = EntryZ;
                if (zRef != null) zRef.Validate(validation);

				// check V
				validation.Start("V");
                ArrayElement<SoftwareIdentifierElement> vArray = EntryV;
                if (vArray != null) {
                    int vArrayCount = vArray.Count;
                    try {
                        // The array shares this element's context only for the loop; finally
                        // clears it even if an item throws, so a later read does not report into a
                        // finished validation.
                        mEntryV.ValidationContext = ValidationContext;
                        for (int vIndex = 0; vIndex < vArrayCount; vIndex++) {
                            SoftwareIdentifierElement temp = vArray[vIndex];
                            // Null items are skipped rather than reported.
                            if (temp != null) temp.Validate(validation);
                        }
                    } finally {
                        mEntryV.ValidationContext = null;
                    }
                }

				// check P
				validation.Start("P");
                IList<string> pArray = EntryP;
                if (pArray != null) {
                    int pArrayCount = pArray.Count;
                    try {
                        // Each name is read so that conversion problems reach the validator; the
                        // values are not compared to any list.
                        mEntryP.ValidationContext = ValidationContext;
                        for (int pIndex = 0; pIndex < pArrayCount; pIndex++) {
                            string temp = pArray[pIndex];
                        }
                    } finally {
                        mEntryP.ValidationContext = null;
                    }
                }

				// check L
				validation.Start("L");
                // L holds strings, unlike P which holds names, so the two use different atomic
                // types.
                IList<string> lArray = EntryL;
                if (lArray != null) {
                    int lArrayCount = lArray.Count;
                    try {
                        mEntryL.ValidationContext = ValidationContext;
                        for (int lIndex = 0; lIndex < lArrayCount; lIndex++) {
                            string temp = lArray[lIndex];
                        }
                    } finally {
                        mEntryL.ValidationContext = null;
                    }
                }

			} catch(Exception ex) {
				// Any exception is reported against this element instead of escaping, so one bad
				// object does not stop validating the rest of the document.
				validation.ReportException(this, ex);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region dict entries

		/// <summary>
		/// Gets or sets the Type entry (optional).
        /// </summary>
		public string EntryType {
			get { return GetName("Type"); }
            set { SetName("Type", value); }
		}

		/// <summary>
		/// Gets or sets the A entry (optional).
        /// </summary>
		public bool? EntryA {
			get { return GetBool("A"); }
            set { SetBool("A", value); }
		}

		/// <summary>
		/// Gets or sets the C entry (optional).
        /// </summary>
		public bool? EntryC {
			get { return GetBool("C"); }
            set { SetBool("C", value); }
		}

		/// <summary>
		/// Gets or sets the O entry (optional).
        /// </summary>
		public bool? EntryO {
			get { return GetBool("O"); }
            set { SetBool("O", value); }
		}

		/// <summary>
		/// Gets or sets the S entry (optional).
        /// </summary>
		public bool? EntryS {
			get { return GetBool("S"); }
            set { SetBool("S", value); }
		}

		/// <summary>
		/// Gets or sets the R entry (optional).
        /// </summary>
		public int? EntryR {
			get { return GetNum("R"); }
            set { SetNum("R", value); }
		}

		/// <summary>
		/// Gets or sets the D entry (optional). Subclass: MediaDurationElement. Returns null if not present or of the wrong type.
        /// </summary>
		public Element EntryD {
			get {
                if (mEntryD == null) mEntryD = GetElement<Element>("D", false);
                return mEntryD;
			}
            // The setter stores whatever SetElement returns, keeping the cache in step with what
            // was written.
            set { mEntryD = SetElement<Element>("D", false, null, value); }
		}

		/// <summary>
		/// Gets or sets the Z entry (optional). Subclass: MediaOffsetElement. Returns null if not present or of the wrong type.
        /// </summary>
		public Element EntryZ {
			get {
                if (mEntryZ == null) mEntryZ = GetElement<Element>("Z", false);
                return mEntryZ;
			}
            set { mEntryZ = SetElement<Element>("Z", false, null, value); }
		}

		/// <summary>
		/// Gets or sets the V entry (optional). Returns null if not present or of the wrong type.
        /// </summary>
		public ArrayElement<SoftwareIdentifierElement> EntryV {
			get {
                if (mEntryV == null) mEntryV = GetArrayElement<SoftwareIdentifierElement>("V", false, false, false);
                return mEntryV;
			}
            set { mEntryV = SetArrayElement<SoftwareIdentifierElement>("V", false, false, false, null, value); }
		}

		/// <summary>
		/// Gets or sets the P entry (optional).
        /// </summary>
		public IList<string> EntryP {
			get {
                // Passing the cached list to the setter lets it reuse the existing wrapper where
                // possible.
                if (mEntryP == null) mEntryP = GetAtomicArrayElement<string>("P", false, AtomicTypes.Names);
                return mEntryP;
			}
            set { mEntryP = SetAtomicArrayElement<string>("P", AtomicTypes.Names, mEntryP, value); }
		}

		/// <summary>
		/// Gets or sets the L entry (optional).
        /// </summary>
		public IList<string> EntryL {
			get {
                if (mEntryL == null) mEntryL = GetAtomicArrayElement<string>("L", false, AtomicTypes.Strings);
                return mEntryL;
			}
            set { mEntryL = SetAtomicArrayElement<string>("L", AtomicTypes.Strings, mEntryL, value); }
		}

		#endregion
		#region resources

		/// <include file='Help/Element.xml' path="doc/member[@name='M:WebAlvetor.ABCpdf12.Element.ClearCache']/*" />
        public override void ClearCache() {
            // The base cache is cleared first; every cached wrapper field must be reset here or it
            // would outlive a change to the underlying atoms.
            base.ClearCache();
            mEntryD = null;
            mEntryZ = null;
            mEntryV = null;
            mEntryP = null;
            mEntryL = null;
        }
		#endregion
	}
}
