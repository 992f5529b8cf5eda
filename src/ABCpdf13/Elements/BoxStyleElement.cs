namespace WebAlvetor.ABCpdf13.Elements {
	using System;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf13.Atoms;
	using WebAlvetor.ABCpdf13.Objects;
    using WebAlvetor.ABCpdf13;

    /// <summary>
	/// Represents a PDF BoxStyle.
	/// </summary>
	public class BoxStyleElement : Element {

		/// <summary>
		/// BoxStyle Constructor.
		/// </summary>
		public BoxStyleElement() {
		}

		/// <summary>
		/// BoxStyle Constructor.  Constructs a BoxStyleElement object from the provided data.
		/// </summary>
		/// <param name="atom">The Atom.</param>
		/// <param name="host">The host. Null is acceptable if the host is unknown.</param>
		public BoxStyleElement(Atom atom, IndirectObject host)
			: this() {
			if (!Assign(atom, host)) {
				// Non-dictionary atoms are rejected, so this wrapper is always over a dictionary.
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		/// <summary>
		/// BoxStyle Constructor.  This signature allows BoxStyleElement to be used as a delegate in the elements factory.
		/// </summary>
		/// <param name="obj">The dictionary object.</param>
		public BoxStyleElement(IndirectObject obj)
			: this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		/// <summary>
		/// BoxStyle Constructor.  Creates a new, empty BoxStyleElement.
		/// </summary>
		/// <param name="relation">Relation that host must match.</param>
		/// <param name="options">Direct or indirect.</param>
		public BoxStyleElement(Element relation, CreationOptions options=CreationOptions.Default)
			: this() {
			if (options==CreationOptions.Indirect) Indirect=true;
			if (options==CreationOptions.Direct) Indirect=false;
			// The new dictionary is created in the relation's host; relation must be non-null.
			Create(relation.Host);
		}
		#region Overrides

		/// <summary>
		/// Assigns atom and host to this object and validates that it is of the expected type.
		/// </summary>
		/// <param name="atom">Atom to assign.</param>
		/// <param name="host">Host to assign.</param>
		/// <returns>True if the assignment is successful.</returns>
		public override bool Assign(Atom atom, IndirectObject host) {
			// The base assignment sets Atom before it is tested for being a dictionary.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Returns a copy of this object. 
		/// </summary>
		/// <returns>Copy of this object.</returns>
		public override object Clone() {
			return Element.Clone<BoxStyleElement>(this, Indirect);
		}

		/// <summary>
		/// Returns the minimum version required for the specified entry to be controlling, if the entry is not valid for this object type an unknown flag is returned.
		/// </summary>
		/// <param name="entry">Entry name.</param>
		/// <returns>Version if the entry is applicable, Unknown otherwise.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion result=base.GetEntryVersion(entry);
			// Base entries keep their base version; anything else is matched against C, W, S and
			// D.
			if (result!=PDFVersion.Unknown) return result;
			switch(entry) {
				case "C": result=PDFVersion.PDF10; break;
				case "W": result=PDFVersion.PDF10; break;
				case "S": result=PDFVersion.PDF10; break;
				case "D": result=PDFVersion.PDF10; break;
			}
			return result;
		}		
	#endregion
	#region Validation

		/// <summary>
		/// Validates PDF object.
		/// </summary>
		/// <param name="validation">Validation context.</param>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext=validation;
				validation.Start("C");
				IList<double> valC=EntryC;
				if (valC!=null) {
					int valCCount=valC.Count;
					// C must hold exactly three numbers; a count of 4 is reported as 3 expected, 4
					// found, and every item is still range-checked.
					if (valCCount!=3) validation.ReportIncorrectNumberOfEntries(3,valCCount);
					try {
						// EntryC has just set mEntryC, so the context is placed on the same cached
						// array that is iterated.
						mEntryC.ValidationContext=ValidationContext;
						for(int i=0; i<valCCount; i++) {
							double valCItem=valC[i];
							// Each component must lie in 0 to 1 inclusive; 1.2 or -0.1 is
							// reported, and 0 or 1 is not.
							if (valCItem<0) validation.ReportIncorrectEntryValue(valCItem.ToString());
							if (valCItem>1) validation.ReportIncorrectEntryValue(valCItem.ToString());
						}
					} finally {
						mEntryC.ValidationContext=null;
					}
				}
				validation.Start("W");
				double? valW=EntryW;
				validation.Start("S");
				string valS=EntryS;
				// Only S and D are valid styles here, narrower than the set allowed by
				// BorderStyleElement.
				if (valS!="S" && valS!="D" && valS!=null) validation.ReportIncorrectEntryValue(valS);
				validation.Start("D");
				ArrayElement<Element> valD=EntryD;
				if (valD!=null) {
					int valDCount = valD.Count;
					try {
						mEntryD.ValidationContext=ValidationContext;
						for(int i=0; i<valDCount; i++) {
							Element valDItem=valD[i];
							// Null items in D are skipped without a report.
							if (valDItem!=null) valDItem.Validate(validation);
						}
					} finally {
						// Reset in finally so that an item that throws leaves no context behind on
						// the cached array.
						mEntryD.ValidationContext=null;
					}
				}
			} catch(Exception ex) {
				// Failures while reading any entry are reported rather than propagated to the
				// caller.
				validation.ReportException(this,ex);
			} finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}

	#endregion
	#region Element Entries
		/// <summary>
		/// Cached wrappers for C and D, built on first read and dropped by ClearCache.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryC=null;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryD=null;

		/// <summary>
		/// BoxStyle entry C. Local access to published entry. 
		/// </summary>
		public IList<double> EntryC {
			get {
				// Items are read as numbers, so C appears as a list of doubles.
				if (mEntryC==null) mEntryC=(AtomicArrayElement<double>)base.GetAtomicArrayElement<double>("C",false,AtomicTypes.Numbers);
				return mEntryC;
			}
			set {
				// The current cache is passed in with the new value, and the result becomes the
				// new cache.
				mEntryC=(AtomicArrayElement<double>)base.SetAtomicArrayElement<double>("C",AtomicTypes.Numbers,mEntryC,value);
			}
		}

		/// <summary>
		/// BoxStyle entry W. Local access to published entry. 
		/// </summary>
		public double? EntryW {
			get {
				return GetReal("W");
			}
			set {
				SetReal("W",value);
			}
		}

		/// <summary>
		/// BoxStyle entry S. Local access to published entry. 
		/// </summary>
		public string EntryS {
			get {
				return GetName("S");
			}
			set {
				SetName("S",value);
			}
		}

		/// <summary>
		/// BoxStyle entry D. Local access to published entry. 
		/// </summary>
		public ArrayElement<Element> EntryD {
			get {
				if (mEntryD==null) mEntryD=(ArrayElement<Element>)base.GetArrayElement<Element>("D",false,false,false,ElementFactories.AutodetectFactory);
				return mEntryD;
			}
			set {
				mEntryD=(ArrayElement<Element>)base.SetArrayElement<Element>("D",false,false,false,ElementFactories.AutodetectFactory,value);
			}
		}


		#endregion

        /// <summary>
        /// Clears the specified entry caches.
        /// </summary>
        public override void ClearCache() {
			base.ClearCache();
			// Both array caches are dropped so that the next reads reflect the dictionary.
			mEntryC=null;
			mEntryD=null;
		}
	}
}
