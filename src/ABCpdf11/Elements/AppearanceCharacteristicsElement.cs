using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// AppearanceCharacteristicsElement.
	/// </summary>
	public class AppearanceCharacteristicsElement: Element {
		/// <summary>
		/// Constructor
		/// </summary>
		public AppearanceCharacteristicsElement() { }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="atom">The atom containing the element.</param>
		/// <param name="host">The indirect object owning the atom, or the atom if it has no indirect parent.</param>
		public AppearanceCharacteristicsElement( Atom atom, IndirectObject host ): this() {
			// Assign rejects anything that is not a dictionary, so a non-dictionary atom fails
			// construction here rather than producing a half-built element.
			if ( !Assign( atom, host ) ) {
				throw new System.ArgumentException( "Bad element." );
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="obj">The object containing the element.</param>
		public AppearanceCharacteristicsElement( IndirectObject obj ): this() {	
			if ( !Assign( obj ) ) {
				throw new System.ArgumentException( "Bad element." );
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="relation">The element to inherit from.</param>
		/// <param name="options">Creation options.</param>
		public AppearanceCharacteristicsElement( Element relation, CreationOptions options = CreationOptions.Default ) : this() {
			// Options other than Indirect and Direct leave the Indirect setting as it already
			// stands.
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;

			// The new dictionary is created under the relation's host, so it belongs to the same
			// owning object as the relation.
			this.Create( relation.Host );
		}

		/// <summary>
		/// Assigns an atom to an element.
		/// </summary>
		/// <param name="atom">The atom containing the element.</param>
		/// <param name="host">The indirect object owning the atom, or the atom if it has no indirect parent.</param>
		/// <returns>True if successful.</returns>
		public override bool Assign( Atom atom, IndirectObject host ) {
			// Only a dictionary atom is accepted; the base assignment still runs first, and its
			// result decides the outcome along with the dictionary check.
			return base.Assign( atom, host ) && Atom as DictAtom != null;
		}

		/// <summary>
		/// Clone the element.
		/// </summary>
		/// <returns>A copy of the element.</returns>
		public override object Clone() {
			return Element.Clone<AppearanceCharacteristicsElement>( this, Indirect );
		}

		/// <summary>
		/// Get the version for a given entry.
		/// </summary>
		/// <param name="entry">The name of the entry.</param>
		/// <returns>The PDFVersion.</returns>
		public override PDFVersion GetEntryVersion( string entry ) {
			// A version known to the base type takes precedence; the entries listed below are
			// consulted only when the base returns None.
			PDFVersion res = base.GetEntryVersion( entry );
			if ( res != PDFVersion.None ) return res;
			if (entry == "R") {
				res = PDFVersion.PDF10;
			}else
			if (entry == "BC") {
				res = PDFVersion.PDF10;
			}else
			if (entry == "BG") {
				res = PDFVersion.PDF10;
			}else
			if (entry == "CA") {
				res = PDFVersion.PDF10;
			}else
			if (entry == "RC") {
				res = PDFVersion.PDF10;
			}else
			if (entry == "AC") {
				res = PDFVersion.PDF10;
			}else
			if (entry == "I") {
				res = PDFVersion.PDF10;
			}else
			if (entry == "RI") {
				res = PDFVersion.PDF10;
			}else
			if (entry == "IX") {
				res = PDFVersion.PDF10;
			}else
			if (entry == "IF") {
				res = PDFVersion.PDF10;
			}else
			if (entry == "TP") {
				res = PDFVersion.PDF10;
			}
			// An unrecognised entry name returns None.
			return res;
		}

		/// <summary>
		/// Validate the element.
		/// </summary>
		public override void Validate( Validation validation ) {
			try {
				// If Start declines this element, the method returns, but the finally block still
				// clears the context and calls Finish, so every Start is paired with a Finish.
				if ( !validation.Start( this ) ) {
					return;
				}

				base.Validate( validation );
				// The context is set after base validation and is cleared in finally, so child
				// arrays and reports only see it while this element is being checked.
				this.ValidationContext = validation;

				if ( validation != null ) validation.Start( "R" );
				if ( EntryR != null );

				if ( validation != null ) validation.Start( "BC" );
				if (EntryBC != null) {
					int count = EntryBC.Count;
					try {
						// The array element is given the context only for the duration of this
						// loop and is always reset afterwards, even if reading an item throws.
						mEntryBC.ValidationContext = ValidationContext;
						for (int n = 0; n < count; n++) {
							var currentValue = EntryBC[n];
							// Each colour component must lie within 0 to 1; for example, a value
							// of 1.5 or -0.2 is reported, while 0 and 1 pass.
							if (currentValue < 0) validation.ReportIncorrectEntryValue(currentValue.ToString());
							if (currentValue > 1) validation.ReportIncorrectEntryValue(currentValue.ToString());
						}
					} finally {
						mEntryBC.ValidationContext = null;
					}
				}

				if ( validation != null ) validation.Start( "BG" );
				if (EntryBG != null) {
					int count = EntryBG.Count;
					try {
						mEntryBG.ValidationContext = ValidationContext;
						for (int n = 0; n < count; n++) {
							var currentValue = EntryBG[n];
							if (currentValue < 0) validation.ReportIncorrectEntryValue(currentValue.ToString());
							if (currentValue > 1) validation.ReportIncorrectEntryValue(currentValue.ToString());
						}
					} finally {
						mEntryBG.ValidationContext = null;
					}
				}

				if ( validation != null ) validation.Start( "CA" );
				if ( EntryCA != null );

				if ( validation != null ) validation.Start( "RC" );
				if ( EntryRC != null );

				if ( validation != null ) validation.Start( "AC" );
				if ( EntryAC != null );

				if ( validation != null ) validation.Start( "I" );
				if (EntryI != null) {
					// Appearance streams must be indirect objects; a missing Ref means the stream
					// is stored inline, which is reported before its own contents are validated.
					if (EntryI.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					EntryI.Validate(validation);
				}

				if ( validation != null ) validation.Start( "RI" );
				if (EntryRI != null) {
					if (EntryRI.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					EntryRI.Validate(validation);
				}

				if ( validation != null ) validation.Start( "IX" );
				if (EntryIX != null) {
					if (EntryIX.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					EntryIX.Validate(validation);
				}

				if ( validation != null ) validation.Start( "IF" );
				if (EntryIF != null) EntryIF.Validate(validation);

				if ( validation != null ) validation.Start( "TP" );
				if ( EntryTP != null );
			}catch (Exception exception) {
				// Exceptions are reported rather than rethrown, so one bad entry does not stop the
				// caller's wider validation run.
				validation.ReportException(this, exception);
			}finally {
				ValidationContext = null;
				validation.Finish( this );
			}
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBC = null;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBG = null;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FormXObjectElement mEntryI = null;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FormXObjectElement mEntryRI = null;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FormXObjectElement mEntryIX = null;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected IconFitElement mEntryIF = null;

		/// <summary>
		/// The rotation, in degrees, that applies to the widget annotation's
		/// normal appearance. The value shall be a multiple of 90. Default value: 0.
		/// </summary>
		public int? EntryR {
			get {
				return GetNum( "R" );
			}
			set {
				SetNum( "R", value );
			}
		}

		/// <summary>
		/// An array of numbers in the range 0.0 to 1.0, representing a colour used for the
		/// following purposes:
		///  - 0 elements: No colour; transparent
		///  - 1 element: Grayscale
		///  - 3 elements: RGB
		///  - 4 elements: CMYK
		/// </summary>
		public IList<double> EntryBC {
			get {
				// The wrapper is cached after the first read; ClearCache must be called if the
				// underlying dictionary is changed outside this element.
				if (mEntryBC == null) mEntryBC = GetAtomicArrayElement<double>( "BC", false, AtomicTypes.Numbers );
				return mEntryBC;
			}
			set {
				// The setter returns the wrapper to cache, which keeps the field in step with the
				// value that was written.
				mEntryBC = SetAtomicArrayElement<double>( "BC", AtomicTypes.Numbers, mEntryBC, value );
			}
		}

		/// <summary>
		/// An array of numbers in the range 0.0 to 1.0, representing the colour used for the
		/// widget annotation's background, as described in the effect of the BC value.
		/// </summary>
		public IList<double> EntryBG {
			get {
				if (mEntryBG == null) mEntryBG = GetAtomicArrayElement<double>( "BG", false, AtomicTypes.Numbers );
				return mEntryBG;
			}
			set {
				mEntryBG = SetAtomicArrayElement<double>( "BG", AtomicTypes.Numbers, mEntryBG, value );
			}
		}

		/// <summary>
		/// A text string to be used in place of the N value for the caption in the widget annotation's down appearance.
		/// </summary>
		public string EntryCA {
			get {
				return GetString( "CA" );
			}
			set {
				SetString( "CA", value );
			}
		}

		/// <summary>
		/// A text string to be used in place of the CA value for the caption in the widget annotation's rollover appearance.
		/// </summary>
		public string EntryRC {
			get {
				return GetString( "RC" );
			}
			set {
				SetString( "RC", value );
			}
		}

		/// <summary>
		/// A text string to be used in place of the CA value for the caption in the widget annotation's alternate appearance.
		/// </summary>
		public string EntryAC {
			get {
				return GetString( "AC" );
			}
			set {
				SetString( "AC", value );
			}
		}

		/// <summary>
		/// An appearance stream to be used in place of the N value for the widget annotation's down appearance.
		/// </summary>
		public FormXObjectElement EntryI {
			get {
				// The second argument differs from IF below; these three streams are fetched as
				// indirect objects, while IF is fetched as direct.
				if (mEntryI == null) mEntryI = GetElement<FormXObjectElement>( "I", true, null );
				return mEntryI;
			}
			set {
				mEntryI = SetElement( "I", true, null, value );
			}
		}

		/// <summary>
		/// An appearance stream to be used in place of the N value for the widget annotation's rollover appearance.
		/// </summary>
		public FormXObjectElement EntryRI {
			get {
				if (mEntryRI == null) mEntryRI = GetElement<FormXObjectElement>( "RI", true, null );
				return mEntryRI;
			}
			set {
				mEntryRI = SetElement( "RI", true, null, value );
			}
		}

		/// <summary>
		/// An appearance stream to be used in place of the N value for the widget annotation's alternate appearance.
		/// </summary>
		public FormXObjectElement EntryIX {
			get {
				if (mEntryIX == null) mEntryIX = GetElement<FormXObjectElement>( "IX", true, null );
				return mEntryIX;
			}
			set {
				mEntryIX = SetElement( "IX", true, null, value );
			}
		}

		/// <summary>
		/// An icon fit dictionary that shall specify how to display the widget annotation's
        /// icon within its annotation rectangle.
		/// </summary>
		public IconFitElement EntryIF {
			get {
				if (mEntryIF == null) mEntryIF = GetElement<IconFitElement>( "IF", false, null );
				return mEntryIF;
			}
			set {
				mEntryIF = SetElement( "IF", false, null, value );
			}
		}

		/// <summary>
		/// A code specifying the form of icon's layout used by the widget annotation.
		/// </summary>
		public int? EntryTP {
			get {
				return GetNum( "TP" );
			}
			set {
				SetNum( "TP", value );
			}
		}

		/// <summary>
		/// Clear the cache
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();

			mEntryBC = null;
			mEntryBG = null;
			mEntryI = null;
			mEntryRI = null;
			mEntryIX = null;
			mEntryIF = null;
		}
	}
}
