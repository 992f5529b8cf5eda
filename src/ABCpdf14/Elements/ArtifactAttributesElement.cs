using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	public class ArtifactAttributesElement : AttributesElement {
		#region private fields
		#region cached sub-Elements
		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected RectangleElement mEntryBBox;
		#endregion
		#endregion

		#region constructors

		public ArtifactAttributesElement () { }

		public ArtifactAttributesElement ( Atom atom, IndirectObject host )
			: this() {
			if ( !Assign( atom, host ) )
				throw new System.ArgumentException( ExArrayElement.BadAtomType );
		}

		public ArtifactAttributesElement ( IndirectObject obj )
			: this() {
			if ( !Assign( obj ) )
				throw new System.ArgumentException( ExArrayElement.BadObjectType );
		}

		public ArtifactAttributesElement ( Element relation, CreationOptions options = CreationOptions.Default )
			: this() {
			if ( options == CreationOptions.Indirect )
				Indirect = true;
			if ( options == CreationOptions.Direct )
				Indirect = false;
			Create( relation.Host );
		}

		/// <summary>
		/// Creates a copy of this Element.
		/// </summary>
		/// <returns>A new <see cref="Element"/> of this type.</returns>
		public override object Clone () {
			return Element.Clone<ArtifactAttributesElement>( this, Indirect );
		}
		#endregion

		#region internal
		internal override void GetRequiredEntries ( List<string> entries ) {
			base.GetRequiredEntries( entries );
			// O is the only entry this attribute dictionary requires in addition to those required
			// by its base.
			entries.AddRange( new string[] { Names.O } );
		}

		public override PDFVersion GetEntryVersion ( string entry ) {
			// A version from the base class takes precedence; only entries it leaves Unspecified
			// are considered here.
			PDFVersion result = base.GetEntryVersion( entry );
			if ( result != PDFVersion.Unspecified )
				return result;

			// O, BBox, Type and Subtype all need PDF 2.0; any other entry stays Unspecified.
			if ( entry == Names.O )
				result = PDFVersion.PDF20;
			else
				if ( entry == Names.BBox )
					result = PDFVersion.PDF20;
				else
					if ( entry == Names.Type )
						result = PDFVersion.PDF20;
					else
						if ( entry == Names.Subtype )
							result = PDFVersion.PDF20;

			return result;
		}

		#endregion
		#region API
		/// <summary>
		/// Validates the Element. Sub-Elements must be validated if they have any rules.
		/// Usually called by <see cref="Element.ValidationContext"/>.EndElement.
		/// </summary>
		/// <param name="validation">The <see cref="Validation"/>.</param>
		public override void Validate ( Validation validation ) {
			try {
				// A false result from Start means this element is not validated now, but the
				// finally block still runs Finish for it.
				if ( !validation.Start( this ) )
					return;

				base.Validate( validation );

				// ValidationContext is set because descendent Elements rudely access it
				ValidationContext = validation;

				// Each Start names the entry that the following reports refer to, so it must come
				// before the checks for that entry.
				validation.Start( Names.O );
				string eo = EntryO;
				if ( eo == null )
					validation.ReportMissingRequiredEntry();
				// A missing O has already been reported above, so null is excluded here to avoid a
				// second report.
				if ( eo != Names.Pagination && eo != Names.Layout && eo != Names.Page && eo != Names.Inline && eo != Names.Background && eo != null )
					validation.ReportIncorrectEntryValue( eo );

				validation.Start( Names.Type );
				string et = EntryType;
				// Type is optional, so null passes; any other value outside the listed names is
				// reported.
				if ( et != Names.Header && et != Names.Footer && et != Names.Pagination && et != Names.Watermark && et != Names.Page && et != null )
					validation.ReportIncorrectEntryValue( et );

				validation.Start( Names.BBox );
				RectangleElement ebb = EntryBBox;
				if ( ebb != null )
					ebb.Validate( validation );

				validation.Start( Names.Subtype );
				string es = EntrySubtype;
				// Subtype is optional, but when present it must be Artifact.
				if ( es != Names.Artifact && es != null )
					validation.ReportIncorrectEntryValue( es );
			} catch ( System.Exception exception ) {
				// Exceptions from any check are recorded as validation results rather than
				// propagated.
				validation.ReportException( this, exception );
			} finally {
				// The context is cleared before Finish so descendants no longer see it once
				// validation of this element is over.
				this.ValidationContext = null;
				validation.Finish( this );
			}
		}
		#endregion
		#region entry access

		/// <summary>
		/// Gets or sets the entry.
		/// </summary>
		/// <value>The entry.</value>
		/// <remarks>A <see cref="NameAtom"/> specifying the type of artifact that this artifact attribute object describes.</remarks>
		public string EntryType {
			get { return base.GetName( Names.Type ); }
			set { base.SetName( Names.Type, value ); }
		}

		/// <summary>
		/// Gets or sets the entry.
		/// </summary>
		/// <value>The entry.</value>
		/// <remarks>A rectangle that encloses the page contents of the artifact.</remarks>
		public RectangleElement EntryBBox {
			// The first read caches the BBox element, and later reads return that instance until
			// ClearCache or the setter replaces it.
			get { return mEntryBBox = ( mEntryBBox ?? base.GetElement<RectangleElement>( Names.BBox, false, null ) ); }
			set { mEntryBBox = base.SetElement<RectangleElement>( Names.BBox, false, null, value ); }
		}

		/// <summary>
		/// Gets or sets the entry.
		/// </summary>
		/// <value>The entry.</value>
		/// <remarks>A <see cref="NameAtom"/> specifying the subtype of this attribute object.</remarks>
		public string EntrySubtype {
			get { return base.GetName( Names.Subtype ); }
			set { base.SetName( Names.Subtype, value ); }
		}
		#endregion

		/// <summary>
		/// Clears cached Element versions. Useful if you do byte-level modifications of underlying PDF without replacing Doc.
		/// </summary>
		public override void ClearCache () {
			base.ClearCache();

			// Dropping the cached BBox makes the next read load it again from the dictionary.
			mEntryBBox = null;
		}
	}
}
