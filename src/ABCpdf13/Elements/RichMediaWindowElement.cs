/*
 * Wraps a PDF dictionary describing a rich media window and exposes four of its entries as typed
 * properties. It also reports the PDF version each entry needs and checks the entries during
 * validation. The width, height and position entries are loaded lazily into protected fields on
 * first read. Setters replace both the dictionary entry and the cached element, and ClearCache
 * drops the cache so the next read rebuilds from the dictionary. Validate walks the entries in a
 * fixed order and starts a validation scope for each one before inspecting it.
 */
using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	public class RichMediaWindowElement : Element {

		#region Constructors
		public RichMediaWindowElement() {}

		/// <summary>
		/// Wraps an existing atom inside host. Assign rejects anything that is not a dictionary,
		/// and in that case construction fails with ArgumentException rather than producing an
		/// unusable element.
		/// </summary>
		public RichMediaWindowElement( Atom atom, IndirectObject host )
			: this() {
			if ( !Assign( atom, host ) )
				throw new ArgumentException( am.bkh( -420744256 ) );
		}

		public RichMediaWindowElement( IndirectObject obj )
			: this() {
			if ( !Assign( obj ) )
				throw new ArgumentException( am.bkh( -420744436 ) );
		}

		/// <summary>
		/// Builds a new dictionary in the same host as relation. Only the Indirect and Direct
		/// options change Indirect; any other option keeps the default from the parameterless
		/// constructor. relation must not be null, because its Host is read.
		/// </summary>
		public RichMediaWindowElement( Element relation, CreationOptions options = CreationOptions.Default )
			: this() {
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;
			Create( relation.Host );
		}
		#endregion // Constructors

		#region Public
		public override bool Assign( Atom atom, IndirectObject host ) {
			// Both checks must pass: the base assignment runs first, then the atom it stored must
			// be a DictAtom, so an array or any other atom returns false.
			return base.Assign( atom, host ) && Atom is DictAtom;
		}

		public override object Clone() {
			return Clone<RichMediaWindowElement>( this, Indirect );
		}

		public override PDFVersion GetEntryVersion( string entry ) {
			PDFVersion result = base.GetEntryVersion( entry );
			// A version already raised by the base class wins. Only entries the base left at PDF10
			// are mapped here, and an entry unknown to both stays at PDF10.
			if ( result != PDFVersion.PDF10 ) return result;

			if ( entry == am.bkh( -420760090 ) ) result = PDFVersion.PDF17Extension3;
			else if ( entry == am.bkh( -420763248 ) ) result = PDFVersion.PDF17Extension3;
			else if ( entry == am.bkh( -420763252 ) ) result = PDFVersion.PDF17Extension3;
			else if ( entry == am.bkh( -420749057 ) ) result = PDFVersion.PDF17Extension3;
			return result;
		}

		public override void Validate( Validation validation ) {
			try {
				if ( !validation.Start( this ) ) return;
				base.Validate( validation );
				// Set after base.Validate, so the base pass runs without it. The finally block
				// clears it even when a check throws or Start returns false, because finally runs
				// on an early return too.
				ValidationContext = validation;

				validation.Start( am.bkh( -420760090 ) );
				var aType = EntryType;
				// The type entry is optional, so a missing value is accepted; only a present value
				// that differs from the expected name is reported.
				if ( aType != null && aType != am.bkh( -420793864 ) ) validation.ReportIncorrectEntryValue( aType );

				validation.Start( am.bkh( -420763248 ) );
				var aWidth = EntryWidth;
				if ( aWidth != null ) aWidth.Validate( validation );

				validation.Start( am.bkh( -420763252 ) );
				var aHeight = EntryHeight;
				if ( aHeight != null ) aHeight.Validate( validation );

				validation.Start( am.bkh( -420749057 ) );
				var aPosition = EntryPosition;
				if ( aPosition != null ) aPosition.Validate( validation );
			} catch ( Exception ex ) {
				// An exception from reading or checking an entry is reported against this element
				// instead of being propagated to the caller.
				validation.ReportException( this, ex );
			} finally {
				ValidationContext = null;
				validation.Finish( this );
			}
		}
		#endregion // Public

		#region Entries
		/// <summary>
		///  (Optional) The type of PDF object that this dictionary describes; must be RichMediaWindow for a rich media window dictionary.
		/// </summary>
		public string EntryType {
			get { return GetName( am.bkh( -420760090 ) ); }
			set { SetName( am.bkh( -420760090 ), value ); }
		}

		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected RichMediaDimensionsElement mEntryWidth;
		/// <summary>
		///  (Optional) The width in PDF units (see 8.2.1, “Default Units”) of the rich media window’s content area.
		/// </summary>
		public RichMediaDimensionsElement EntryWidth {
			get {
				// A null cache triggers a fresh lookup. If the lookup also yields null, the
				// dictionary is consulted again on the next read.
				if ( mEntryWidth == null ) {
					mEntryWidth = GetElement<RichMediaDimensionsElement>( am.bkh( -420763248 ) );
				}
				return mEntryWidth;
			}
			set {
				// The cache holds whatever SetElement returns, which keeps the property and the
				// dictionary in step after assignment.
				mEntryWidth = SetElement<RichMediaDimensionsElement>( am.bkh( -420763248 ), value );
			}
		}

		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected RichMediaDimensionsElement mEntryHeight;
		/// <summary>
		///  (Optional) The height in PDF units of the rich media window’s content area.
		/// </summary>
		public RichMediaDimensionsElement EntryHeight {
			get {
				if ( mEntryHeight == null ) {
					mEntryHeight = GetElement<RichMediaDimensionsElement>( am.bkh( -420763252 ) );
				}
				return mEntryHeight;
			}
			set {
				mEntryHeight = SetElement<RichMediaDimensionsElement>( am.bkh( -420763252 ), value );
			}
		}

		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected RichMediaPositionElement mEntryPosition;
		public RichMediaPositionElement EntryPosition {
			get {
				if ( mEntryPosition == null ) {
					mEntryPosition = GetElement<RichMediaPositionElement>( am.bkh( -420749057 ) );
				}
				return mEntryPosition;
			}
			set {
				mEntryPosition = SetElement<RichMediaPositionElement>( am.bkh( -420749057 ), value );
			}
		}

		#endregion // Entries

		#region Internal
		/// <summary>
		/// Nulls the three cached elements after the base cache is cleared, so later reads of
		/// width, height and position rebuild them from the current dictionary.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryWidth = null;
			mEntryHeight = null;
			mEntryPosition = null;
		}
		#endregion // Internal
	}
}
