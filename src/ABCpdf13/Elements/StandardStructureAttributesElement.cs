using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf13.Elements {

#pragma warning disable 1591
#if ABCPDF

	public
#else
	internal
#endif
	class StandardStructureAttributesElement : AttributesElement {

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<string> mEntryHeaders;

		public StandardStructureAttributesElement() {
		}

		public StandardStructureAttributesElement( Atoms.Atom atom, Objects.IndirectObject host )
			: this() {

			if (!Assign( atom, host )) {
				throw new ArgumentException( "atom" );
			}
		}

		public StandardStructureAttributesElement( Objects.IndirectObject obj )
		: this() {

			if (!Assign( obj )) {
				throw new ArgumentException( "obj" );
			}
		}

		public StandardStructureAttributesElement( Element relation, CreationOptions options = CreationOptions.Default )
		: this() {

			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}

			if (options == CreationOptions.Direct) {
				Indirect = false;
			}

			Create( relation.Host );
		}


		public override object Clone() {

			return Clone<StandardStructureAttributesElement>( this, Indirect );
		}

		internal override void GetRequiredEntries( List<string> entries ) {

			base.GetRequiredEntries( entries );
			entries.AddRange( new string[]{
				"O",
			} );
		}

		public override PDFVersion GetEntryVersion( string entry ) {
			PDFVersion a = base.GetEntryVersion( entry );
			if (a != 0) { return a; }

			switch (entry) {
				case "ListNumbering": return PDFVersion.PDF10;
				case "ContinuedList": return PDFVersion.PDF20;
				case "ContinuedFrom": return PDFVersion.PDF20;
				case "Role": return PDFVersion.PDF10;
				case "checked": return (PDFVersion.PDF10 | PDFVersion.PDF20Deprecated);
				case "Checked": return PDFVersion.PDF20;
				case "Desc": return PDFVersion.PDF10;
				case "RowSpan": return PDFVersion.PDF10;
				case "ColSpan": return PDFVersion.PDF10;
				case "Headers": return PDFVersion.PDF15;
				case "Scope": return PDFVersion.PDF15;
				case "Summary": return PDFVersion.PDF17;
				case "Short": return PDFVersion.PDF20;
				case "O": return PDFVersion.PDF10;
			}
			return a;
		}

		public override void Validate( Validation validation ) {

			try {
				if (!validation.Start( this )) { return; }
				base.Validate( validation );
				ValidationContext = validation;

				validation.Start( "O" );
				string kEntryO = EntryO;
				if (kEntryO == null) { validation.ReportMissingRequiredEntry(); }
				if (kEntryO == "Layout" || kEntryO == "List" || kEntryO == "PrintField" ||
					kEntryO == "Table") { }
				else if (kEntryO != null) { validation.ReportIncorrectEntryValue( kEntryO ); }

				validation.Start( "ListNumbering" );
				string kEntryListNumbering = EntryListNumbering;
				if (kEntryListNumbering == "None" || kEntryListNumbering == "Disc" ||
					kEntryListNumbering == "Circle" || kEntryListNumbering == "Square" ||
					kEntryListNumbering == "Decimal" ||
					kEntryListNumbering == "UpperRoman" || kEntryListNumbering == "UpperAlpha" ||
					kEntryListNumbering == "LowerRoman" || kEntryListNumbering == "LowerAlpha") { }
				else if (kEntryListNumbering != null) { validation.ReportIncorrectEntryValue( kEntryListNumbering ); }

				validation.Start( "ContinuedList" );
				bool? kEntryContinuedList = EntryContinuedList;

				validation.Start( "ContinuedFrom" );
				string kEntryContinuedFrom = EntryContinuedFrom;

				validation.Start( "Role" );
				string kEntryRole = EntryRole;
				if (kEntryRole == "rb" || kEntryRole == "cb" || kEntryRole == "pb" || kEntryRole == "tv") { }
				else if (kEntryRole != null) { validation.ReportIncorrectEntryValue( kEntryRole ); }

				validation.Start( "checked" );
				string kEntry_checked = Entry_checked;
				if (kEntry_checked == "on" || kEntry_checked == "off" || kEntry_checked == "neutral") { }
				else if (kEntry_checked != null) { validation.ReportIncorrectEntryValue( kEntry_checked ); }

				validation.Start( "Checked" );
				string kEntryChecked = EntryChecked;
				if (kEntryChecked == "on" || kEntryChecked == "off" || kEntryChecked == "neutral") { }
				else if (kEntryChecked != null) { validation.ReportIncorrectEntryValue( kEntryChecked ); }

				validation.Start( "Desc" );
				string kEntryDesc = EntryDesc;

				validation.Start( "RowSpan" );
				int? kEntryRowSpan = EntryRowSpan;

				validation.Start( "ColSpan" );
				int? kEntryColSpan = EntryColSpan;

				validation.Start( "Headers" );
				IList<string> kEntryHeaders = EntryHeaders;
				if (kEntryHeaders != null) {
					int l = kEntryHeaders.Count;
					try {
						mEntryHeaders.ValidationContext = ValidationContext;
						for (int i = 0; i < l; i++) {
							string kItem = kEntryHeaders[i];
						}
					}
					finally {
						mEntryHeaders.ValidationContext = null;
					}
				}

				validation.Start( "Scope" );
				string kEntryScope = EntryScope;
				if (kEntryScope == "Row" || kEntryScope == "Column" || kEntryScope == "Both") { }
				else if (kEntryScope != null) { validation.ReportIncorrectEntryValue( kEntryScope ); }

				validation.Start( "Summary" );
				string kEntrySummary = EntrySummary;

				validation.Start( "Short" );
				string kEntryShort = EntryShort;
			}
			catch (Exception e) {
				validation.ReportException( this, e );
			}
			finally {
				ValidationContext = null;
				validation.Finish( this );
			}
		}


		/// <summary>
		/// Gets or sets the 'ListNumbering' entry of the standard structure attributes dictionary.
		/// </summary>
		public string EntryListNumbering {
			get {
				return GetName( "ListNumbering" );
			}
			set {
				SetName( "ListNumbering", value );
			}
		}

		/// <summary>
		/// Gets or sets the 'ContinuedList' entry of the standard structure attributes dictionary.
		/// </summary>
		public bool? EntryContinuedList {
			get {
				return GetBool( "ContinuedList" );
			}
			set {
				SetBool( "ContinuedList", value );
			}
		}

		/// <summary>
		/// Gets or sets the 'ContinuedFrom' entry of the standard structure attributes dictionary.
		/// </summary>
		public string EntryContinuedFrom {
			get {
				return GetString( "ContinuedFrom" );
			}
			set {
				SetString( "ContinuedFrom", value );
			}
		}

		/// <summary>
		/// Gets or sets the 'Role' entry of the standard structure attributes dictionary.
		/// </summary>
		public string EntryRole {
			get {
				return GetName( "Role" );
			}
			set {
				SetName( "Role", value );
			}
		}

		/// <summary>
		/// Gets or sets the 'checked' entry of the standard structure attributes dictionary.
		/// </summary>
		public string Entry_checked {
			get {
				return GetName( "checked" );
			}
			set {
				SetName( "checked", value );
			}
		}

		/// <summary>
		/// Gets or sets the 'Checked' entry of the standard structure attributes dictionary.
		/// </summary>
		public string EntryChecked {
			get {
				return GetName( "Checked" );
			}
			set {
				SetName( "Checked", value );
			}
		}

		/// <summary>
		/// Gets or sets the 'Desc' entry of the standard structure attributes dictionary.
		/// </summary>
		public string EntryDesc {
			get {
				return GetString( "Desc" );
			}
			set {
				SetString( "Desc", value );
			}
		}

		/// <summary>
		/// Gets or sets the 'RowSpan' entry of the standard structure attributes dictionary.
		/// </summary>
		public int? EntryRowSpan {
			get {
				return GetNum( "RowSpan" );
			}
			set {
				SetNum( "RowSpan", value );
			}
		}

		/// <summary>
		/// Gets or sets the 'ColSpan' entry of the standard structure attributes dictionary.
		/// </summary>
		public int? EntryColSpan {
			get {
				return GetNum( "ColSpan" );
			}
			set {
				SetNum( "ColSpan", value );
			}
		}

		/// <summary>
		/// Gets or sets the 'Headers' entry of the standard structure attributes dictionary.
		/// </summary>
		public IList<string> EntryHeaders {
			get {
				if (mEntryHeaders == null) { mEntryHeaders = GetAtomicArrayElement<string>( "Headers", false, AtomicTypes.Strings ); }
				return mEntryHeaders;
			}
			set {
				mEntryHeaders = SetAtomicArrayElement( "Headers", AtomicTypes.Strings, mEntryHeaders, value );
			}
		}

		/// <summary>
		/// Gets or sets the 'Scope' entry of the standard structure attributes dictionary.
		/// </summary>
		public string EntryScope {
			get {
				return GetName( "Scope" );
			}
			set {
				SetName( "Scope", value );
			}
		}

		/// <summary>
		/// Gets or sets the 'Summary' entry of the standard structure attributes dictionary.
		/// </summary>
		public string EntrySummary {
			get {
				return GetString( "Summary" );
			}
			set {
				SetString( "Summary", value );
			}
		}

		/// <summary>
		/// Gets or sets the 'Short' entry of the standard structure attributes dictionary.
		/// </summary>
		public string EntryShort {
			get {
				return GetString( "Short" );
			}
			set {
				SetString( "Short", value );
			}
		}

		public override void ClearCache() {
			base.ClearCache();

			mEntryHeaders = null;
		}
	}
#pragma warning restore 1591

}
