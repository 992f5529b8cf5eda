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
	class StreamElement : Element {

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<string> mEntryFilter;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected ArrayElement<ParameterElement> mEntryDecodeParms;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected FileSpecificationElement mEntryF;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<string> mEntryFFilter;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected ArrayElement<ParameterElement> mEntryFDecodeParms;

		public StreamElement() {
			Indirect = true;
		}

		public StreamElement( Atoms.Atom atom, Objects.IndirectObject host )
			: this() {

			if (!Assign( atom, host )) {
				throw new ArgumentException( "atom" );
			}
		}

		public StreamElement( Objects.IndirectObject obj )
		: this() {

			if (!Assign( obj )) {
				throw new ArgumentException( "obj" );
			}
		}

		public StreamElement( Element relation, CreationOptions options = CreationOptions.Default )
		: this() {

			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}

			if (options == CreationOptions.Direct) {
				Indirect = false;
			}

			Create( relation.Host );
		}

		protected override void Create( Objects.IndirectObject host ) {

			Assign( new Objects.StreamObject( host.Soup ) );
		}

		public override bool Assign( Atoms.Atom atom, Objects.IndirectObject host ) {

			return base.Assign( atom, host ) && Object is Objects.StreamObject;
		}


		public override object Clone() {

			return Clone<StreamElement>( this, Indirect );
		}

		internal override void GetRequiredEntries( List<string> entries ) {

			base.GetRequiredEntries( entries );
			entries.AddRange( new string[]{
				"Length",
			} );
		}

		public override PDFVersion GetEntryVersion( string entry ) {
			PDFVersion a = base.GetEntryVersion( entry );
			if (a != 0) { return a; }

			switch (entry) {
				case "Length": return PDFVersion.PDF10;
				case "Filter": return GetFilterVersion( EntryFilter, PDFVersion.PDF10 );
				case "DecodeParms": return PDFVersion.PDF10;
				case "F": return PDFVersion.PDF12;
				case "FFilter": return GetFilterVersion( EntryFFilter, PDFVersion.PDF12 );
				case "FDecodeParms": return PDFVersion.PDF12;
				case "DL": return PDFVersion.PDF15;
			}
			return a;
		}

		private static PDFVersion GetFilterVersion( IList<string> filters, PDFVersion version ) {
			if (filters != null) {
				foreach (string e in filters) {
					switch (e) {
						case "JPXDecode":
						case "Crypt":
							version |= PDFVersion.PDF15;
							break;
						default:
							break;
					}
				}
			}
			return version;
		}

		public override void Validate( Validation validation ) {

			try {
				if (!validation.Start( this )) { return; }
				base.Validate( validation );
				ValidationContext = validation;

				validation.Start( "Length" );
				if (!EntryLength.HasValue) { validation.ReportMissingRequiredEntry(); }

				validation.Start( "Filter" );
				IList<string> kEntryFilter = EntryFilter;
				if (kEntryFilter != null) {
					int l = kEntryFilter.Count;
					try {
						mEntryFilter.ValidationContext = ValidationContext;
						for (int i = 0; i < l; i++) {
							string kItem = kEntryFilter[i];
							switch (kItem) {
								case "ASCIIHexDecode":
								case "ASCII85Decode":
								case "LZWDecode":
								case "FlateDecode":
								case "RunLengthDecode":
								case "CCITTFaxDecode":
								case "JBIG2Decode":
								case "DCTDecode":
								case "JPXDecode":
								case "Crypt":
									continue;
							}
							if (kItem != null) { validation.ReportIncorrectEntryValue( kItem ); }
						}
					}
					finally {
						mEntryFilter.ValidationContext = null;
					}
				}

				validation.Start( "DecodeParms" );
				ArrayElement<ParameterElement> kEntryDecodeParms = EntryDecodeParms;
				if (kEntryDecodeParms != null) {
					int l = kEntryDecodeParms.Count;
					try {
						mEntryDecodeParms.ValidationContext = ValidationContext;
						for (int i = 0; i < l; i++) {
							ParameterElement kItem = kEntryDecodeParms[i];
							if (kItem != null) {
								if (kItem != null) { kItem.Validate( validation ); }
							}
						}
					}
					finally {
						mEntryDecodeParms.ValidationContext = null;
					}
				}

				validation.Start( "F" );
				FileSpecificationElement kEntryF = EntryF;
				if (kEntryF != null) {
					kEntryF.Validate( validation );
				}

				validation.Start( "FFilter" );
				IList<string> kEntryFFilter = EntryFFilter;
				if (kEntryFFilter != null) {
					int l = kEntryFFilter.Count;
					try {
						mEntryFFilter.ValidationContext = ValidationContext;
						for (int i = 0; i < l; i++) {
							string kItem = kEntryFFilter[i];
							switch (kItem) {
								case "ASCIIHexDecode":
								case "ASCII85Decode":
								case "LZWDecode":
								case "FlateDecode":
								case "RunLengthDecode":
								case "CCITTFaxDecode":
								case "JBIG2Decode":
								case "DCTDecode":
								case "JPXDecode":
								case "Crypt":
									continue;
							}
							if (kItem != null) { validation.ReportIncorrectEntryValue( kItem ); }
						}
					}
					finally {
						mEntryFFilter.ValidationContext = null;
					}
				}

				validation.Start( "FDecodeParms" );
				ArrayElement<ParameterElement> kEntryFDecodeParms = EntryFDecodeParms;
				if (kEntryFDecodeParms != null) {
					int l = kEntryFDecodeParms.Count;
					try {
						mEntryFDecodeParms.ValidationContext = ValidationContext;
						for (int i = 0; i < l; i++) {
							ParameterElement kItem = kEntryFDecodeParms[i];
							if (kItem != null) {
								if (kItem != null) { kItem.Validate( validation ); }
							}
						}
					}
					finally {
						mEntryFDecodeParms.ValidationContext = null;
					}
				}

				validation.Start( "DL" );
				int? kEntryDL = EntryDL;
				if (kEntryDL.GetValueOrDefault() < 0 && kEntryDL.HasValue) { validation.ReportIncorrectEntryValue( kEntryDL.ToString() ); }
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
		/// Gets or sets the 'Length' entry of the stream dictionary.
		/// </summary>
		public int? EntryLength {
			get {
				return GetNum( "Length" );
			}
			set {
				SetNum( "Length", value );
			}
		}

		/// <summary>
		/// Gets or sets the 'Filter' entry of the stream dictionary.
		/// </summary>
		public IList<string> EntryFilter {
			get {
				if (mEntryFilter == null) { mEntryFilter = GetAtomicArrayElement<string>( "Filter", true, AtomicTypes.Names ); }
				return mEntryFilter;
			}
			set {
				mEntryFilter = SetAtomicArrayElement( "Filter", AtomicTypes.Names, mEntryFilter, value );
			}
		}

		/// <summary>
		/// Gets or sets the 'DecodeParms' entry of the stream dictionary.
		/// </summary>
		public ArrayElement<ParameterElement> EntryDecodeParms {
			get {
				if (mEntryDecodeParms == null) { mEntryDecodeParms = GetArrayElement<ParameterElement>( "DecodeParms", false, true, true, CreateParameters ); }
				return mEntryDecodeParms;
			}
			set {
				mEntryDecodeParms = SetArrayElement( "DecodeParms", false, true, true, CreateParameters, value );
			}
		}

		/// <summary>
		/// Gets or sets the 'F' entry of the stream dictionary.
		/// </summary>
		public FileSpecificationElement EntryF {
			get {
				if (mEntryF == null) { mEntryF = GetElement<FileSpecificationElement>( "F", false, ElementFactories.FileSpecificationFactory ); }
				return mEntryF;
			}
			set {
				mEntryF = SetElement( "F", false, ElementFactories.FileSpecificationFactory, value );
			}
		}

		/// <summary>
		/// Gets or sets the 'FFilter' entry of the stream dictionary.
		/// </summary>
		public IList<string> EntryFFilter {
			get {
				if (mEntryFFilter == null) { mEntryFFilter = GetAtomicArrayElement<string>( "FFilter", true, AtomicTypes.Names ); }
				return mEntryFFilter;
			}
			set {
				mEntryFFilter = SetAtomicArrayElement( "FFilter", AtomicTypes.Names, mEntryFFilter, value );
			}
		}

		/// <summary>
		/// Gets or sets the 'FDecodeParms' entry of the stream dictionary.
		/// </summary>
		public ArrayElement<ParameterElement> EntryFDecodeParms {
			get {
				if (mEntryFDecodeParms == null) { mEntryFDecodeParms = GetArrayElement<ParameterElement>( "FDecodeParms", false, true, false, CreateParameters ); }
				return mEntryFDecodeParms;
			}
			set {
				mEntryFDecodeParms = SetArrayElement( "FDecodeParms", false, true, false, CreateParameters, value );
			}
		}

		/// <summary>
		/// Gets or sets the 'DL' entry of the stream dictionary.
		/// </summary>
		public int? EntryDL {
			get {
				return GetNum( "DL" );
			}
			set {
				SetNum( "DL", value );
			}
		}

		private ParameterElement CreateParameters( Atoms.Atom atom, Objects.IndirectObject host, object index ) {
			Atoms.Atom resolved = host.Resolve( atom );
			if (resolved is Atoms.NullAtom) { return new ParameterElement( atom, host ); }
			if (!(resolved is Atoms.DictAtom)) { return null; }

			int i = (int)index;
			IList<string> filters = EntryFilter;
			int count = (filters == null ? 0 : filters.Count);
			if (i >= count) {
				if (ValidationContext != null) { ValidationContext.ReportIncorrectNumberOfEntries( i + 1, count ); }
				return null;
			}
			switch (filters[i]) {
				case "ASCIIHexDecode":
				case "ASCII85Decode":
				case "RunLengthDecode":
				case "JPXDecode":
					return new ParameterElement( atom, host );
				case "LZWDecode":
					return new LzwParametersElement( atom, host );
				case "FlateDecode":
					return new FlateParametersElement( atom, host );
				case "CCITTFaxDecode":
					return new CcittParametersElement( atom, host );
				case "JBIG2Decode":
					return new Jbig2ParametersElement( atom, host );
				case "DCTDecode":
					return new DctParametersElement( atom, host );
				case "Crypt":
					return new CryptParametersElement( atom, host );
			}
			return null;
		}

		public override void ClearCache() {
			base.ClearCache();

			mEntryFilter = null;
			mEntryDecodeParms = null;
			mEntryF = null;
			mEntryFFilter = null;
			mEntryFDecodeParms = null;
		}
	}
#pragma warning restore 1591

}
