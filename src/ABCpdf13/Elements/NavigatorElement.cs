using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using System;

namespace WebAlvetor.ABCpdf13.Elements {

	/// <summary>
	/// Provides access to Navigator Element (PDF 1.7)
	/// </summary>
	public class NavigatorElement : Element {

		/// <summary>
		/// Cached wrapper for the Strings entry, filled on first read of EntryStrings and dropped
		/// by ClearCache so the next read rebuilds it from the dictionary.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected NameTreeNodeElement<Element> mEntryStrings;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected CollectionSchemaElement mEntryInitialFields;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected NameTreeNodeElement<StreamElement> mEntryResources;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<String> mEntryLayout;

		// *** CONSTRUCTORS & INITIALIZERS

		/// <summary>
		/// Initializes an instance of the NavigatorElement class
		/// </summary>
		public NavigatorElement() {
			// Navigator dictionaries default to being indirect objects; the relation constructor
			// can still switch this off with CreationOptions.Direct.
			Indirect = true;
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <param name="atom">For internal use only.</param>
		/// <param name="host">For internal use only.</param>
		public NavigatorElement( Atom atom, IndirectObject host ) : this() {
			// A failed Assign means the atom is not a dictionary or could not be bound to the
			// host, so construction fails instead of leaving an unbound element.
			if ( !Assign( atom, host ) ) { throw new ArgumentException( LocalRes.CreateAssignError ); }
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <param name="obj">For internal use only.</param>
		public NavigatorElement( IndirectObject obj ) : this() {
			if ( !Assign( obj ) ) { throw new ArgumentException( LocalRes.CreateAssignError ); }
		}

		/// <summary>
		/// Initializes an instance of this element type. Copied
		/// parameters can be changed via properties.
		/// </summary>
		/// <param name="relation">An element of the same document.</param>
		/// <param name="options">A creation option.</param>
		public NavigatorElement( Element relation, CreationOptions options = CreationOptions.Default ) : this() {
			// CreationOptions.Default leaves the indirect setting chosen by the parameterless
			// constructor, so a navigator stays indirect unless Direct is asked for.
			if ( options == CreationOptions.Indirect ) { Indirect = true; }
			if ( options == CreationOptions.Direct ) { Indirect = false; }
			// Create runs after Indirect is settled, so the new dictionary is made direct or
			// indirect in the relation's document as chosen.
			Create( relation.Host );
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <param name="atom">For internal use only.</param>
		/// <param name="host">For internal use only.</param>
		/// <returns>For internal use only.</returns>
		public override bool Assign( Atom atom, IndirectObject host ) {
			// Base assignment must succeed first; the result is then accepted only when the bound
			// atom is a dictionary.
			return base.Assign( atom, host ) && Atom is DictAtom;
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <returns>For internal use only.</returns>
		public override object Clone() {
			return Clone<NavigatorElement>( this, Indirect );
		}

		// *** PRIVATE IMPLEMENTATION

		internal override void GetRequiredEntries( List<string> entries ) {
			base.GetRequiredEntries( entries );
			// Desc, Category, Version, LoadType, Icon, Locale, Strings and InitialFields are
			// optional and so are absent from this list.
			entries.AddRange( new string[] { "SWF", "Name", "ID", "APIVersion", "Resources", "Layout" } );
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <param name="entry">For internal use only.</param>
		/// <returns>For internal use only.</returns>
		public override PDFVersion GetEntryVersion( string entry ) {
			PDFVersion result = base.GetEntryVersion( entry );
			// An entry known to the base class keeps the base version; only entries it does not
			// know fall through to the table below.
			if ( result != PDFVersion.None ) { return result; }
			switch ( entry ) {
			// Type and Layout report PDF 2.0, while every other navigator entry reports the 1.7
			// extension level 3.
			case "Type": return PDFVersion.PDF20;
			case "SWF": return PDFVersion.PDF17Extension3;
			case "Name": return PDFVersion.PDF17Extension3;
			case "Desc": return PDFVersion.PDF17Extension3;
			case "Category": return PDFVersion.PDF17Extension3;
			case "ID": return PDFVersion.PDF17Extension3;
			case "Version": return PDFVersion.PDF17Extension3;
			case "APIVersion": return PDFVersion.PDF17Extension3;
			case "LoadType": return PDFVersion.PDF17Extension3;
			case "Icon": return PDFVersion.PDF17Extension3;
			case "Locale": return PDFVersion.PDF17Extension3;
			case "Strings": return PDFVersion.PDF17Extension3;
			case "InitialFields": return PDFVersion.PDF17Extension3;
			case "Resources": return PDFVersion.PDF17Extension3;
			case "Layout": return PDFVersion.PDF20;
			}
			return PDFVersion.None;
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <param name="validation">For internal use only.</param>
		public override void Validate(Validation validation) {
			try {
				// Start returning false ends validation at once; the finally block still calls
				// Finish for this element.
				if ( !validation.Start( this ) ) { return; }
				base.Validate( validation );
				// Set after the base validation so the entry reads below report against this
				// validation run; it is reset in the finally block.
				ValidationContext = validation;
				validation.Start( "Type" );
				string entryTypeValue1 = EntryType;
				// A missing Type is accepted; only a present value other than Navigator is
				// reported.
				if ( entryTypeValue1 != "Navigator" && entryTypeValue1 != null ) {
					validation.ReportIncorrectEntryValue( entryTypeValue1 );
				}
				validation.Start( "SWF" );
				if ( EntrySWF == null ) {
					validation.ReportMissingRequiredEntry();
				}
				validation.Start( "Name" );
				if ( EntryName == null ) {
					validation.ReportMissingRequiredEntry();
				}
				validation.Start( "Desc" );
				string entryDescValue1 = EntryDesc;
				validation.Start( "Category" );
				string entryCategoryValue1 = EntryCategory;
				validation.Start( "ID" );
				if ( EntryID == null ) {
					validation.ReportMissingRequiredEntry();
				}
				validation.Start( "Version" );
				string entryVersionValue1 = EntryVersion;
				validation.Start( "APIVersion" );
				if ( EntryAPIVersion == null ) {
					validation.ReportMissingRequiredEntry();
				}
				validation.Start( "LoadType" );
				string entryLoadTypeValue1 = EntryLoadType;
				// LoadType may be absent, AddToDocument or Asynchronous; any other name is
				// reported.
				if ( entryLoadTypeValue1 != "AddToDocument" && entryLoadTypeValue1 != "Asynchronous" && entryLoadTypeValue1 != null ) {
					validation.ReportIncorrectEntryValue( entryLoadTypeValue1 );
				}
				validation.Start( "Icon" );
				string entryIconValue1 = EntryIcon;
				validation.Start( "Locale" );
				string entryLocaleValue1 = EntryLocale;
				validation.Start( "Strings" );
				NameTreeNodeElement<Element> entryStringsValue1 = EntryStrings;
				if ( entryStringsValue1 != null ) { entryStringsValue1.Validate( validation ); }
				validation.Start( "InitialFields" );
				CollectionSchemaElement entryInitialFieldsValue1 = EntryInitialFields;
				if ( entryInitialFieldsValue1 != null ) { entryInitialFieldsValue1.Validate( validation ); }
				validation.Start( "Resources" );
				NameTreeNodeElement<StreamElement> entryResourcesValue1 = EntryResources;
				// Resources is required, and a present name tree is also validated in turn.
				if ( entryResourcesValue1 == null ) {
					validation.ReportMissingRequiredEntry();
				}
				if ( entryResourcesValue1 != null ) { entryResourcesValue1.Validate( validation ); }
				validation.Start( "Layout" );
				IList<string> entryLayoutValue1 = EntryLayout;
				if ( entryLayoutValue1 == null ) {
					validation.ReportMissingRequiredEntry();
				}
				if ( entryLayoutValue1 != null ) {
					int count5 = entryLayoutValue1.Count;
					try {
						// The Layout array gets the validation context only while its items are
						// read, and loses it again even if a read throws.
						mEntryLayout.ValidationContext = ValidationContext;
						for ( int i5 = 0; i5 < count5; i5++ ) {
							string value5 = entryLayoutValue1[i5];
						}
					}
					finally {
						mEntryLayout.ValidationContext = null;
					}
				}
			}
			catch ( Exception exception ) {
				// Any exception during validation is reported against this element rather than
				// passed to the caller.
				validation.ReportException( this, exception );
			}
			finally {
				ValidationContext = null;
				validation.Finish( this );
			}
		}

		// *** PUBLIC IMPLEMENTATION

		/// <summary>
		/// Gets or sets the entry value.
		/// </summary>
		public string EntryType {
			get { return GetName( "Type" ); }
			set { SetName( "Type", value ); }
		}
		/// <summary>
		/// Gets or sets the entry value.
		/// </summary>
		public string EntrySWF {
			get { return GetString( "SWF" ); }
			set { SetString( "SWF", value ); }
		}
		/// <summary>
		/// Gets or sets the entry value.
		/// </summary>
		public string EntryName {
			get { return GetString( "Name" ); }
			set { SetString( "Name", value ); }
		}
		/// <summary>
		/// Gets or sets the entry value.
		/// </summary>
		public string EntryDesc {
			get { return GetString( "Desc" ); }
			set { SetString( "Desc", value ); }
		}
		/// <summary>
		/// Gets or sets the entry value.
		/// </summary>
		public string EntryCategory {
			get { return GetString( "Category" ); }
			set { SetString( "Category", value ); }
		}
		/// <summary>
		/// Gets or sets the entry value.
		/// </summary>
		public string EntryID {
			get { return GetString( "ID" ); }
			set { SetString( "ID", value ); }
		}
		/// <summary>
		/// Gets or sets the entry value.
		/// </summary>
		public string EntryVersion {
			get { return GetString( "Version" ); }
			set { SetString( "Version", value ); }
		}
		/// <summary>
		/// Gets or sets the entry value.
		/// </summary>
		public string EntryAPIVersion {
			get { return GetString( "APIVersion" ); }
			set { SetString( "APIVersion", value ); }
		}
		/// <summary>
		/// Gets or sets the entry value.
		/// </summary>
		public string EntryLoadType {
			get { return GetName( "LoadType" ); }
			set { SetName( "LoadType", value ); }
		}
		/// <summary>
		/// Gets or sets the entry value.
		/// </summary>
		public string EntryIcon {
			get { return GetString( "Icon" ); }
			set { SetString( "Icon", value ); }
		}
		/// <summary>
		/// Gets or sets the entry value.
		/// </summary>
		public string EntryLocale {
			get { return GetString( "Locale" ); }
			set { SetString( "Locale", value ); }
		}
		/// <summary>
		/// Gets or sets the entry value.
		/// </summary>
		public NameTreeNodeElement<Element> EntryStrings {
			get {
				if ( mEntryStrings == null ) {
					mEntryStrings = GetElement<NameTreeNodeElement<Element>>( "Strings", true, null );
					// Clearing the factory makes the Strings tree build its values without a
					// custom factory.
					if ( mEntryStrings != null ) { mEntryStrings.ElementFactory = null; }
				}
				return mEntryStrings;
			}
			set { mEntryStrings = SetElement<NameTreeNodeElement<Element>>( "Strings", true, null, value ); }
		}
		/// <summary>
		/// Gets or sets the entry value.
		/// </summary>
		public CollectionSchemaElement EntryInitialFields {
			get {
				if ( mEntryInitialFields == null ) { mEntryInitialFields = GetElement<CollectionSchemaElement>( "InitialFields", false, null ); }
				return mEntryInitialFields;
			}
			set { mEntryInitialFields = SetElement<CollectionSchemaElement>( "InitialFields", false, null, value ); }
		}
		/// <summary>
		/// Gets or sets the entry value.
		/// </summary>
		public NameTreeNodeElement<StreamElement> EntryResources {
			get {
				if ( mEntryResources == null ) {
					mEntryResources = GetElement<NameTreeNodeElement<StreamElement>>( "Resources", true, null );
					if ( mEntryResources != null ) { mEntryResources.ElementFactory = null; }
				}
				return mEntryResources;
			}
			set { mEntryResources = SetElement<NameTreeNodeElement<StreamElement>>( "Resources", true, null, value ); }
		}
		/// <summary>
		/// Gets or sets the entry value.
		/// </summary>
		public IList<string> EntryLayout {
			get {
				// Layout items are read and written as names, not strings.
				if ( mEntryLayout == null ) { mEntryLayout = GetAtomicArrayElement<String>( "Layout", true, AtomicTypes.Names ); }
				return mEntryLayout;
			}
			// The cached array is handed to the setter, which returns the wrapper that is cached
			// from then on.
			set { mEntryLayout = SetAtomicArrayElement<String>( "Layout", AtomicTypes.Names, mEntryLayout, value ); }
		}
		/// <summary>
		/// For internal use only.
		/// </summary>
		public override void ClearCache() {
			// Every cached entry wrapper is dropped so later reads reflect the current dictionary.
			base.ClearCache();
			mEntryStrings = null;
			mEntryInitialFields = null;
			mEntryResources = null;
			mEntryLayout = null;
		}

	}

}
