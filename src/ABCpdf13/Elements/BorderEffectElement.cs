namespace WebAlvetor.ABCpdf13.Elements {
	using System;
	using WebAlvetor.ABCpdf13.Atoms;
	using WebAlvetor.ABCpdf13.Objects;
    using WebAlvetor.ABCpdf13;

    /// <summary>
	/// Represents a PDF BorderEffect.
	/// </summary>
	public class BorderEffectElement : Element {
		/// <summary>
		/// BorderEffect Constructor.
		/// </summary>
		public BorderEffectElement() {
		}

		/// <summary>
		/// BorderEffect Constructor.  Constructs a BorderEffectElement object from the provided data.
		/// </summary>
		/// <param name="atom">The Atom.</param>
		/// <param name="host">The host. Null is acceptable if the host is unknown.</param>
		public BorderEffectElement(Atom atom, IndirectObject host)
			: this() {
			if (!Assign(atom, host)) {
				// Assign returns false when the base rejects the atom or the atom is not a
				// dictionary, so a wrapper never exists around a non-dictionary value.
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		/// <summary>
		/// BorderEffect Constructor.  This signature allows BorderEffectElement to be used as a delegate in the elements factory.
		/// </summary>
		/// <param name="obj">The dictionary object.</param>
		public BorderEffectElement(IndirectObject obj)
			: this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		/// <summary>
		/// BorderEffect Constructor.  Creates a new, empty BorderEffectElement.
		/// </summary>
		/// <param name="relation">Relation that host must match.</param>
		/// <param name="options">Direct or indirect.</param>
		public BorderEffectElement(Element relation, CreationOptions options=CreationOptions.Default)
			: this() {
			// Default leaves Indirect as the base already has it; only an explicit Direct or
			// Indirect option overrides it.
			if (options==CreationOptions.Indirect) Indirect=true;
			if (options==CreationOptions.Direct) Indirect=false;
			// The new dictionary is created in the same host as the relation, so relation must not
			// be null.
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
			// The base assignment runs first so that Atom is set before its type is checked.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Returns a copy of this object. 
		/// </summary>
		/// <returns>Copy of this object.</returns>
		public override object Clone() {
			return Element.Clone<BorderEffectElement>(this, Indirect);
		}

		/// <summary>
		/// Returns the minimum version required for the specified entry to be controlling, if the entry is not valid for this object type an unknown flag is returned.
		/// </summary>
		/// <param name="entry">Entry name.</param>
		/// <returns>Version if the entry is applicable, Unknown otherwise.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion result=base.GetEntryVersion(entry);
			// Entries the base class knows keep the base version; only unknown names fall through
			// to this type's own entries.
			if (result!=PDFVersion.Unknown) return result;
			switch(entry) {
				case "S": result=PDFVersion.PDF10; break;
				case "I": result=PDFVersion.PDF10; break;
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
				// Start returning false skips this object, and the finally block still calls
				// Finish to balance it.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// The context is set only after the base check so that the base runs without it,
				// and finally clears it even on an exception.
				ValidationContext=validation;
				validation.Start("S");
				string valS=EntryS;
				// A missing entry is null and is allowed; only a name other than S or C is
				// reported.
				if (valS!="S" && valS!="C" && valS!=null) validation.ReportIncorrectEntryValue(valS);
				validation.Start("I");
				double? valI=EntryI;
				if (valI<0) validation.ReportIncorrectEntryValue(valI.ToString());
				if (valI>2) validation.ReportIncorrectEntryValue(valI.ToString());
			} catch(Exception ex) {
				// Any exception while reading entries is reported against this object instead of
				// ending the whole validation run.
				validation.ReportException(this,ex);
			} finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}

	#endregion
	#region Element Entries

		/// <summary>
		/// BorderEffect entry S. Local access to published entry. 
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
		/// BorderEffect entry I. Local access to published entry. 
		/// </summary>
		public double? EntryI {
			get {
				return GetReal("I");
			}
			set {
				SetReal("I",value);
			}
		}


		#endregion

        /// <summary>
        /// Clears the specified entry caches.
        /// </summary>
        public override void ClearCache() {
			// There are no cached entry wrappers here, so only the base caches are cleared.
			base.ClearCache();
		}

	}
}
