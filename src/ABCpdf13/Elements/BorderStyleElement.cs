namespace WebAlvetor.ABCpdf13.Elements {
	using System;
	using WebAlvetor.ABCpdf13.Atoms;
	using WebAlvetor.ABCpdf13.Objects;
    using WebAlvetor.ABCpdf13;

    /// <summary>
	/// Represents a PDF BorderStyle.
	/// </summary>
	public class BorderStyleElement : Element {

		/// <summary>
		/// BorderStyle Constructor.
		/// </summary>
		public BorderStyleElement() {
		}

		/// <summary>
		/// BorderStyle Constructor.  Constructs a BorderStyleElement object from the provided data.
		/// </summary>
		/// <param name="atom">The Atom.</param>
		/// <param name="host">The host. Null is acceptable if the host is unknown.</param>
		public BorderStyleElement(Atom atom, IndirectObject host)
			: this() {
			if (!Assign(atom, host)) {
				// Rejects atoms that are not dictionaries, so a BorderStyleElement always wraps a
				// dictionary.
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		/// <summary>
		/// BorderStyle Constructor.  This signature allows BorderStyleElement to be used as a delegate in the elements factory.
		/// </summary>
		/// <param name="obj">The dictionary object.</param>
		public BorderStyleElement(IndirectObject obj)
			: this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		/// <summary>
		/// BorderStyle Constructor.  Creates a new, empty BorderStyleElement.
		/// </summary>
		/// <param name="relation">Relation that host must match.</param>
		/// <param name="options">Direct or indirect.</param>
		public BorderStyleElement(Element relation, CreationOptions options=CreationOptions.Default)
			: this() {
			if (options==CreationOptions.Indirect) Indirect=true;
			if (options==CreationOptions.Direct) Indirect=false;
			// The new dictionary goes in the relation's host; a null relation throws here.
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
			// Base assignment must come first because the check reads the Atom it sets.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Returns a copy of this object. 
		/// </summary>
		/// <returns>Copy of this object.</returns>
		public override object Clone() {
			return Element.Clone<BorderStyleElement>(this, Indirect);
		}

		/// <summary>
		/// Returns the minimum version required for the specified entry to be controlling, if the entry is not valid for this object type an unknown flag is returned.
		/// </summary>
		/// <param name="entry">Entry name.</param>
		/// <returns>Version if the entry is applicable, Unknown otherwise.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion result=base.GetEntryVersion(entry);
			// Base entries take precedence; a name matching neither the base nor this switch stays
			// Unknown.
			if (result!=PDFVersion.Unknown) return result;
			switch(entry) {
				case "Type": result=PDFVersion.PDF10; break;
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
				validation.Start("Type");
				string valType=EntryType;
				// Type is optional, but when present it must be Border.
				if (valType!="Border" && valType!=null) validation.ReportIncorrectEntryValue(valType);
				validation.Start("W");
				// W is read so that reading it runs under its own Start, but no range is checked
				// on it.
				double? valW=EntryW;
				validation.Start("S");
				string valS=EntryS;
				if (valS!="S" && valS!="D" && valS!="B" && valS!="I" && valS!="U" && valS!=null) validation.ReportIncorrectEntryValue(valS);
				validation.Start("D");
				ArrayElement<Element> valD=EntryD;
				if (valD!=null) {
					int valDCount = valD.Count;
					try {
						// EntryD has just filled mEntryD, so the cache field holds the same array
						// as valD while its items are validated.
						mEntryD.ValidationContext=ValidationContext;
						for(int i=0; i<valDCount; i++) {
							Element valDItem=valD[i];
							// Null items are skipped rather than reported.
							if (valDItem!=null) valDItem.Validate(validation);
						}
					} finally {
						// Cleared in finally so that a throwing item leaves no stale context on
						// the cached array.
						mEntryD.ValidationContext=null;
					}
				}
			} catch(Exception ex) {
				validation.ReportException(this,ex);
			} finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}

	#endregion
	#region Element Entries
		/// <summary>
		/// Cache for entry D, filled lazily by the getter and reset by ClearCache.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryD=null;

		/// <summary>
		/// BorderStyle entry Type. Local access to published entry. 
		/// </summary>
		public string EntryType {
			get {
				return GetName("Type");
			}
			set {
				SetName("Type",value);
			}
		}

		/// <summary>
		/// BorderStyle entry W. Local access to published entry. 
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
		/// BorderStyle entry S. Local access to published entry. 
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
		/// BorderStyle entry D. Local access to published entry. 
		/// </summary>
		public ArrayElement<Element> EntryD {
			get {
				// The array wrapper is built once and reused until ClearCache or the setter
				// replaces it.
				if (mEntryD==null) mEntryD=(ArrayElement<Element>)base.GetArrayElement<Element>("D",false,false,false,ElementFactories.AutodetectFactory);
				return mEntryD;
			}
			set {
				// The setter stores what SetArrayElement returns, so the cache follows the value
				// written.
				mEntryD=(ArrayElement<Element>)base.SetArrayElement<Element>("D",false,false,false,ElementFactories.AutodetectFactory,value);
			}
		}


		#endregion

        /// <summary>
        /// Clears the specified entry caches.
        /// </summary>
        public override void ClearCache() {
			base.ClearCache();
			// Dropping the cached D array makes the next read rebuild it from the dictionary.
			mEntryD=null;
		}
	}
}
