/*
 * Wraps three kinds of PDF objects as typed elements: a standard structure attributes dictionary,
 * a stream dictionary, and a file specification held as a bare string. Each dictionary entry is
 * exposed as a property that reads and writes through base-class accessors keyed by the entry
 * name. Array and subelement properties are built lazily into protected cache fields, and
 * ClearCache drops those caches. Validate works through the entries in a fixed order, calling
 * validation.Start for each entry before reading it. StreamElement gives each decode-parameters
 * dictionary a type chosen by the filter name at the same array index.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Graphics;
using WebAlvetor.ABCpdf12.Graphics.Native;

namespace WebAlvetor.ABCpdf12.Elements{
	/// <summary>
	/// Attribute dictionary whose only cached member is the Headers array; every other property
	/// reads from the underlying object each time it is accessed.
	/// </summary>
	public class StandardStructureAttributesElement : AttributesElement{
		/// <summary>
		/// Filled by the EntryHeaders getter on first read, replaced by its setter, and reset to
		/// null by ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<String> mEntryHeaders;

		/// <summary>
		/// Unlike StreamElement's constructor, this one does not set Indirect, so Indirect keeps
		/// whatever value the base class gives it.
		/// </summary>
		public StandardStructureAttributesElement(){
		}// StandardStructureAttributesElement
		/// <summary>
		/// A rejected Assign throws ArgumentException, so the caller never receives a half-attached
		/// element.
		/// </summary>
		public StandardStructureAttributesElement( Atom atom, IndirectObject host ) : this(){
			if ( !Assign( atom, host ) ) throw new ArgumentException( am.bkh(-420744256));
		}// StandardStructureAttributesElement
		public StandardStructureAttributesElement( IndirectObject obj ) : this(){
			if ( !Assign( obj ) ) throw new ArgumentException( am.bkh(-420744436));
		}// StandardStructureAttributesElement
		/// <summary>
		/// relation is used only for its Host. Default leaves Indirect as the parameterless
		/// constructor set it, while Indirect and Direct override it before Create runs.
		/// </summary>
		public StandardStructureAttributesElement( Element relation, WebAlvetor.ABCpdf12.Elements.CreationOptions options = CreationOptions.Default) : this(){
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;
			Create( relation.Host );
		}// StandardStructureAttributesElement

		/// <summary>
		/// Passes the current Indirect flag, so the clone is placed the same way as the source.
		/// </summary>
		public override Object Clone(){
			return Element.Clone( this, Indirect );
		}// Clone
		/// <summary>
		/// Appends one entry name after the base list; Validate reports it through
		/// ReportMissingRequiredEntry when it reads null.
		/// </summary>
		internal override void GetRequiredEntries( List<String> entries ){
			base.GetRequiredEntries( entries );
			entries.AddRange( new String[] { am.bkh(-420747089) } );
		}// GetRequiredEntries

		/// <summary>
		/// The base class is asked first; only when it answers NA are this class's entries matched.
		/// An unknown name falls through and returns that NA. One entry combines PDF10 with the
		/// PDF20Deprecated flag, so a single value carries both marks.
		/// </summary>
		public override PDFVersion GetEntryVersion( String entry ){
			var valid = base.GetEntryVersion( entry );
			if ( valid != PDFVersion.NA ) return valid;
			if ( entry == am.bkh(-420747089) ) return PDFVersion.PDF10;
			if ( entry == am.bkh(-420784438) ) return PDFVersion.PDF10;
			if ( entry == am.bkh(-420784578) ) return PDFVersion.PDF20;
			if ( entry == am.bkh(-420784606) ) return PDFVersion.PDF20;
			if ( entry == am.bkh(-420784618) ) return PDFVersion.PDF10;
			if ( entry == am.bkh(-420784627) ) return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			if ( entry == am.bkh(-420784513) ) return PDFVersion.PDF20;
			if ( entry == am.bkh(-420745454) ) return PDFVersion.PDF10;
			if ( entry == am.bkh(-420784549) ) return PDFVersion.PDF10;
			if ( entry == am.bkh(-420784535) ) return PDFVersion.PDF10;
			if ( entry == am.bkh(-420784555) ) return PDFVersion.PDF15;
			if ( entry == am.bkh(-420784207) ) return PDFVersion.PDF15;
			if ( entry == am.bkh(-420784569) ) return PDFVersion.PDF17;
			if ( entry == am.bkh(-420784211) ) return PDFVersion.PDF20;
			return valid;
		}// GetEntryVersion

		/// <summary>
		/// A return inside the try still runs the finally block, so Finish is called even when
		/// Start rejects the element. Exceptions are reported to validation instead of being
		/// thrown. ValidationContext is set only for the duration of the entry checks.
		/// </summary>
		public override void Validate( Validation validation ){
			try{
				if (!validation.Start( (Element)(this) )) return;
				base.Validate( validation );
				ValidationContext = validation;
				// O
				validation.Start(am.bkh(-420747089));
				// A null value reports a missing entry. The value-set test below also excludes
				// null, so a missing entry is not reported a second time as an incorrect value.
				var ___k = EntryO;
				if ( ___k == null ) validation.ReportMissingRequiredEntry();
				if ( ___k != am.bkh(-420747097) && ___k != am.bkh(-420758158) && ___k != am.bkh(-420747120) && ___k != am.bkh(-420747135) && ___k != null ) validation.ReportIncorrectEntryValue( ___k );
				// ListNumbering
				validation.Start(am.bkh(-420784438));
				var ___l = EntryListNumbering;
				// The entry is optional: null passes, and any name outside the nine listed is
				// reported as an incorrect value.
				if ( ___l != am.bkh(-420784231) && ___l != am.bkh(-420746559) && ___l != am.bkh(-420745707) && ___l != am.bkh(-420793436)
					&& ___l != am.bkh(-420784156) && ___l != am.bkh(-420784171) && ___l != am.bkh(-420784250) && ___l != am.bkh(-420784137)
					&& ___l != am.bkh(-420784236) && ___l != null ) validation.ReportIncorrectEntryValue( ___l );
				// ContinuedList
				validation.Start(am.bkh(-420784578));
				var ___m = EntryContinuedList;
				// ContinuedFrom
				validation.Start(am.bkh(-420784606));
				var ___n = EntryContinuedFrom;
				// Role
				validation.Start(am.bkh(-420784618));
				var ___o = EntryRole;
				if ( ___o != am.bkh(-420784326) && ___o != am.bkh(-420784333) && ___o != am.bkh(-420784344) && ___o != am.bkh(-420784351) && ___o != null ) validation.ReportIncorrectEntryValue( ___o );
				// checked
				validation.Start(am.bkh(-420784627));
				// Entry_checked and EntryChecked are checked against the same three names; they
				// differ only in their key and in the version GetEntryVersion returns for each.
				var ___p = Entry_checked;
				if ( ___p != am.bkh(-420784354) && ___p != am.bkh(-420784361) && ___p != am.bkh(-420784371) && ___p != null ) validation.ReportIncorrectEntryValue( ___p );
				// Checked
				validation.Start(am.bkh(-420784513));
				var ___q = EntryChecked;
				if ( ___q != am.bkh(-420784354) && ___q != am.bkh(-420784361) && ___q != am.bkh(-420784371) && ___q != null ) validation.ReportIncorrectEntryValue( ___q );
				// Desc
				validation.Start(am.bkh(-420745454));
				var ___s = EntryDesc;
				// RowSpan
				validation.Start(am.bkh(-420784549));
				var ___t = EntryRowSpan;
				// ColSpan
				validation.Start(am.bkh(-420784535));
				var ___u = EntryColSpan;
				// Headers
				validation.Start(am.bkh(-420784555));
				// The getter returns the cached mEntryHeaders, so that field is non-null inside
				// this block. Its ValidationContext is set while each item is read, which routes
				// anything the array reports to this validation; the finally clears it so reads
				// made later, outside Validate, report nothing.
				var ___v = EntryHeaders;
				if ( ___v != null ){
					var ___w = ___v.Count;
					try{
						mEntryHeaders.ValidationContext = ValidationContext;
						for ( int ___x = 0; ___x < ___w; ___x++ ){ var ___y = ___v[___x]; }
					} finally { mEntryHeaders.ValidationContext = null; }
				}
				// Scope
				validation.Start(am.bkh(-420784207));
				var ___z = EntryScope;
				// Optional entry: null passes, and anything outside the three allowed names is
				// reported.
				if ( ___z != am.bkh(-420784257) && ___z != am.bkh(-420784267) && ___z != am.bkh(-420784282) && ___z != null ) validation.ReportIncorrectEntryValue( ___z );
				// Summary
				validation.Start(am.bkh(-420784569));
				var ___A = EntrySummary;
				// Short
				validation.Start(am.bkh(-420784211));
				var ___B = EntryShort;
				} catch ( Exception ex ){ validation.ReportException( this, ex ); } finally { ValidationContext = null; validation.Finish( this ); }
		}// Validate

		/// <summary>
		/// Name-typed entries use GetName and SetName, while free-text entries such as Desc and
		/// Summary use GetString and SetString.
		/// </summary>
		public String EntryListNumbering {
			get { return GetName( am.bkh(-420784438) ); }
			set { SetName( am.bkh(-420784438), value ); }
		}
		public bool? EntryContinuedList {
			get { return GetBool( am.bkh(-420784578) ); }
			set { SetBool( am.bkh(-420784578), value ); }
		}
		public String EntryContinuedFrom {
			get { return GetString( am.bkh(-420784606) ); }
			set { SetString( am.bkh(-420784606), value ); }
		}
		public String EntryRole {
			get { return GetName( am.bkh(-420784618) ); }
			set { SetName( am.bkh(-420784618), value ); }
		}
		public String Entry_checked {
			get { return GetName( am.bkh(-420784627) ); }
			set { SetName( am.bkh(-420784627), value ); }
		}
		public String EntryChecked {
			get { return GetName( am.bkh(-420784513) ); }
			set { SetName( am.bkh(-420784513), value ); }
		}
		public String EntryDesc {
			get { return GetString( am.bkh(-420745454) ); }
			set { SetString( am.bkh(-420745454), value ); }
		}
		/// <summary>
		/// Read as an int? through GetNum. Validate does not range-check it, unlike StreamElement's
		/// DL.
		/// </summary>
		public int? EntryRowSpan {
			get { return GetNum( am.bkh(-420784549) ); }
			set { SetNum( am.bkh(-420784549), value ); }
		}
		public int? EntryColSpan {
			get { return GetNum( am.bkh(-420784535) ); }
			set { SetNum( am.bkh(-420784535), value ); }
		}
		public IList<String> EntryHeaders {
			// Built as an atomic array of strings, with false passed where the Filter arrays pass
			// true.
			get {if ( mEntryHeaders == null ) mEntryHeaders = GetAtomicArrayElement<String>( am.bkh(-420784555), false, AtomicTypes.Strings );
				return mEntryHeaders;
			}
			// The setter stores whatever SetAtomicArrayElement returns, so the cache always refers
			// to the array that is now written.
			set { mEntryHeaders = SetAtomicArrayElement( am.bkh(-420784555), AtomicTypes.Strings, mEntryHeaders, value ); }
		}
		public String EntryScope {
			get { return GetName( am.bkh(-420784207) ); }
			set { SetName( am.bkh(-420784207), value ); }
		}
		public String EntrySummary {
			get { return GetString( am.bkh(-420784569) ); }
			set { SetString( am.bkh(-420784569), value ); }
		}
		public String EntryShort {
			get { return GetString( am.bkh(-420784211) ); }
			set { SetString( am.bkh(-420784211), value ); }
		}
		/// <summary>
		/// After this runs, the next EntryHeaders read rebuilds the array from the underlying
		/// object.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryHeaders = null;
		}// ClearCache
	}// StandardStructureAttributesElement
	/// <summary>
	/// Stream dictionary with five cached members: the two filter name arrays, the two
	/// decode-parameter arrays and the F file specification.
	/// </summary>
	public class StreamElement : Element{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<String> mEntryFilter;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<ParameterElement> mEntryDecodeParms;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<String> mEntryFFilter;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<ParameterElement> mEntryFDecodeParms;

		/// <summary>
		/// Streams start indirect, so only CreationOptions.Direct makes one direct.
		/// </summary>
		public StreamElement(){
			Indirect = true;
		}// StreamElement
		public StreamElement( Atom atom, IndirectObject host ) : this(){
			if ( !Assign( atom, host ) ) throw new ArgumentException( am.bkh(-420744256));
		}// StreamElement
		public StreamElement( IndirectObject obj ) : this(){
			if ( !Assign( obj ) ) throw new ArgumentException( am.bkh(-420744436));
		}// StreamElement
		public StreamElement( Element relation, WebAlvetor.ABCpdf12.Elements.CreationOptions options = CreationOptions.Default) : this(){
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;
			Create( relation.Host );
		}// StreamElement

		/// <summary>
		/// Creates a new StreamObject in the host's Soup and assigns that object, rather than an
		/// atom inside the host.
		/// </summary>
		protected override void Create( IndirectObject host ){
			Assign( new WebAlvetor.ABCpdf12.Objects.StreamObject( host.Soup ) );
		}// Create
		/// <summary>
		/// Succeeds only when the base Assign succeeds and the resulting Object is a StreamObject.
		/// Because of short-circuit evaluation, the type test runs only after a successful base
		/// Assign, and the constructors throw on a non-stream.
		/// </summary>
		public override bool Assign( Atom atom, IndirectObject host ){
			return base.Assign( atom, host ) && Object is WebAlvetor.ABCpdf12.Objects.StreamObject;
		}// Assign

		public override Object Clone(){
			return Element.Clone( this, Indirect );
		}// Clone
		internal override void GetRequiredEntries( List<String> entries ){
			base.GetRequiredEntries( entries );
			entries.AddRange( new String[] { am.bkh(-420805511) } );
		}// GetRequiredEntries

		/// <summary>
		/// Filter and FFilter have versions that depend on their content. For example, a Filter
		/// list holding one of the two names that FilterVersion tests yields PDF10 | PDF15, and any
		/// other list yields PDF10.
		/// </summary>
		public override PDFVersion GetEntryVersion( String entry ){
			var valid = base.GetEntryVersion( entry );
			if ( valid != PDFVersion.NA ) return valid;
			if ( entry == am.bkh(-420805511) ) return PDFVersion.PDF10;
			if ( entry == am.bkh(-420792930) ) return PDFVersion.PDF10 | FilterVersion(EntryFilter, PDFVersion.PDF10);
			if ( entry == am.bkh(-420784291) ) return PDFVersion.PDF10;
			if ( entry == am.bkh(-420757864) ) return PDFVersion.PDF12;
			if ( entry == am.bkh(-420784317) ) return PDFVersion.PDF12 | FilterVersion(EntryFFilter, PDFVersion.PDF12);
			if ( entry == am.bkh(-420788035) ) return PDFVersion.PDF12;
			if ( entry == am.bkh(-420788064) ) return PDFVersion.PDF15;
			return valid;
		}// GetEntryVersion
		/// <summary>
		/// ORs PDF15 into b for each matching name. A null or non-matching list returns b
		/// unchanged, and repeated matches change nothing because OR is idempotent.
		/// </summary>
		static private PDFVersion FilterVersion( IList<String> a, PDFVersion b ){
			if ( a != null ){
				foreach ( var ___c in a ){
					if ( ___c == am.bkh(-420788165) || ___c == am.bkh(-420788111) ) b |= PDFVersion.PDF15;
				}
			}
			return b;
		}// FilterVersion

		public override void Validate( Validation validation ){
			try{
				if (!validation.Start( (Element)(this) )) return;
				base.Validate( validation );
				ValidationContext = validation;
				// Length
				validation.Start(am.bkh(-420805511));
				// Length is checked only for presence; its value is not compared with the stream
				// data.
				var ___d = EntryLength;
				if ( ___d == null ) validation.ReportMissingRequiredEntry();
				// Filter
				validation.Start(am.bkh(-420792930));
				// Each filter name must be one of ten allowed names; null items are skipped rather
				// than reported.
				var ___e = EntryFilter;
				if ( ___e != null ){
					var ___f = ___e.Count;
					try{
						mEntryFilter.ValidationContext = ValidationContext;
						for ( int ___g = 0; ___g < ___f; ___g++ ){
							var ___h = ___e[___g];
							if ( ___h != am.bkh(-420788071) && ___h != am.bkh(-420788094) && ___h != am.bkh(-420788021) && ___h != am.bkh(-420788165)
								&& ___h != am.bkh(-420788005) && ___h != am.bkh(-420788181) && ___h != am.bkh(-420788199) && ___h != am.bkh(-420787977)
								&& ___h != am.bkh(-420788209) && ___h != am.bkh(-420788111) && ___h != null ) validation.ReportIncorrectEntryValue( ___h );
						}
					} finally { mEntryFilter.ValidationContext = null; }
				}
				// DecodeParms
				validation.Start(am.bkh(-420784291));
				// Reading the items calls CreateParameters, which needs ValidationContext (set
				// above) to report a parameter array longer than Filter. Items that come back null
				// are skipped; non-null items are validated recursively.
				var ___i = EntryDecodeParms;
				if ( ___i != null ){
					var ___j = ___i.Count;
					try{
						mEntryDecodeParms.ValidationContext = ValidationContext;
						for ( int ___k = 0; ___k < ___j; ___k++ ){
							var ___l = ___i[___k];
							if ( ___l != null ) ___l.Validate( validation );
						}
					} finally { mEntryDecodeParms.ValidationContext = null; }
				}
				// F
				validation.Start(am.bkh(-420757864));
				// The file specification is validated recursively only when it is present.
				var ___m = EntryF;
				if ( ___m != null ) ___m.Validate( validation );
				// FFilter
				validation.Start(am.bkh(-420784317));
				// Uses the same ten-name set as Filter.
				var ___n = EntryFFilter;
				if ( ___n != null ){
					var ___o = ___n.Count;
					try{
						mEntryFFilter.ValidationContext = ValidationContext;
						for ( int ___p = 0; ___p < ___o; ___p++ ){
							var ___q = ___n[___p];
							if ( ___q != am.bkh(-420788071) && ___q != am.bkh(-420788094) && ___q != am.bkh(-420788021) && ___q != am.bkh(-420788165)
								&& ___q != am.bkh(-420788005) && ___q != am.bkh(-420788181) && ___q != am.bkh(-420788199) && ___q != am.bkh(-420787977)
								&& ___q != am.bkh(-420788209) && ___q != am.bkh(-420788111) && ___q != null ) validation.ReportIncorrectEntryValue( ___q );
						}
					} finally { mEntryFFilter.ValidationContext = null; }
				}
				// FDecodeParms
				validation.Start(am.bkh(-420788035));
				// Items here are built by CreateFParameters, so they are typed against FFilter
				// rather than Filter.
				var ___r = EntryFDecodeParms;
				if ( ___r != null ){
					var ___s = ___r.Count;
					try{
						mEntryFDecodeParms.ValidationContext = ValidationContext;
						for ( int ___t = 0; ___t < ___s; ___t++ ){
							var ___u = ___r[___t];
							if ( ___u != null ) ___u.Validate( validation );
						}
					} finally { mEntryFDecodeParms.ValidationContext = null; }
				}
				// DL
				validation.Start(am.bkh(-420788064));
				var ___v = EntryDL;
				// When DL is absent, the lifted comparison null < 0 is false, so only a present
				// negative value is reported.
				if ( ___v < 0 ) validation.ReportIncorrectEntryValue( ___v.ToString() );
				} catch ( Exception ex ){ validation.ReportException( this, ex ); } finally { ValidationContext = null; validation.Finish( this ); }
		}// Validate

		public int? EntryLength {
			get { return GetNum( am.bkh(-420805511) ); }
			set { SetNum( am.bkh(-420805511), value ); }
		}
		public IList<String> EntryFilter {
			// Names atom type, with true passed where EntryHeaders passes false.
			get {if ( mEntryFilter == null ) mEntryFilter = GetAtomicArrayElement<String>( am.bkh(-420792930), true, AtomicTypes.Names );
				return mEntryFilter;
			}
			set { mEntryFilter = SetAtomicArrayElement( am.bkh(-420792930), AtomicTypes.Names, mEntryFilter, value ); }
		}
		public ArrayElement<ParameterElement> EntryDecodeParms {
			// CreateParameters is passed as the item factory, and the array hands it each item's
			// index as c.
			get {if ( mEntryDecodeParms == null ) mEntryDecodeParms = GetArrayElement<ParameterElement>( am.bkh(-420784291), false, true, true, CreateParameters );
				return mEntryDecodeParms;
			}
			set { mEntryDecodeParms = SetArrayElement( am.bkh(-420784291), false, true, true, CreateParameters, value ); }
		}
		public FileSpecificationElement EntryF {
			// Built through the shared file-specification factory, so the concrete subclass
			// depends on what the entry holds.
			get {if ( mEntryF == null ) mEntryF = GetElement<FileSpecificationElement>( am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory );
				return mEntryF;
			}
			set { mEntryF = SetElement( am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory, value ); }
		}
		public IList<String> EntryFFilter {
			get {if ( mEntryFFilter == null ) mEntryFFilter = GetAtomicArrayElement<String>( am.bkh(-420784317), true, AtomicTypes.Names );
				return mEntryFFilter;
			}
			set { mEntryFFilter = SetAtomicArrayElement( am.bkh(-420784317), AtomicTypes.Names, mEntryFFilter, value ); }
		}
		public ArrayElement<ParameterElement> EntryFDecodeParms {
			// Differs from DecodeParms in the fourth flag passed to the array accessor and in its factory.
			get {if ( mEntryFDecodeParms == null ) mEntryFDecodeParms = GetArrayElement<ParameterElement>( am.bkh(-420788035), false, true, false, CreateFParameters );
				return mEntryFDecodeParms;
			}
			set { mEntryFDecodeParms = SetArrayElement( am.bkh(-420788035), false, true, false, CreateFParameters, value ); }
		}
		public int? EntryDL {
			get { return GetNum( am.bkh(-420788064) ); }
			set { SetNum( am.bkh(-420788064), value ); }
		}
		/// <summary>
		/// Builds the element for one DecodeParms slot. The index passed in c is matched against
		/// the matching filter array (Filter or FFilter) at the same position, so a dictionary at index i is typed by the filter
		/// at index i. A null slot yields a plain ParameterElement; anything that is neither null
		/// nor a dictionary yields null.
		/// </summary>
		private ParameterElement CreateParameters( Atom a, IndirectObject b, Object c ){
			return CreateParametersFor( a, b, c, EntryFilter );
		}
		/// <summary>
		/// Same as CreateParameters, except that it binds the FFilter list.
		/// </summary>
		private ParameterElement CreateFParameters( Atom a, IndirectObject b, Object c ){
			return CreateParametersFor( a, b, c, EntryFFilter );
		}
		/// <summary>
		/// Resolves a through b first, so an indirect reference reaches the actual dictionary. A
		/// dictionary slot whose index has no filter name returns null, and that count mismatch is
		/// reported only while a Validate call has set ValidationContext.
		/// </summary>
		private ParameterElement CreateParametersFor( Atom a, IndirectObject b, Object c, IList<String> filters ){
			var ___w = b.Resolve( a );
			if ( ___w is NullAtom ) return new ParameterElement( a, b );
			if ( ___w is DictAtom ){
				// c must be a boxed int; any other object makes this cast throw.
				int ___x = (int)c;
				// The filter list paired with the parameter array being read is consulted.
				var ___y = filters;
				// A null filter list counts as zero, so every dictionary is out of range. For
				// example, with two filters and index 2, this reports (3, 2) and returns null.
				int ___z = ___y == null ? 0 : ___y.Count;
				if ( ___x >= ___z ){
					if ( ValidationContext != null ) ValidationContext.ReportIncorrectNumberOfEntries( ___x + 1, ___z );
					return null;
				}
				var ___A = ___y[___x];
				// Four filter names take a generic ParameterElement, and six others map to
				// specific subclasses. A name on no list falls through to return null.
				if ( ___A == am.bkh(-420788071) || ___A == am.bkh(-420788165) || ___A == am.bkh(-420787977) || ___A == am.bkh(-420788209) ) return new ParameterElement( a, b );
				if ( ___A == am.bkh(-420788005) ) return new LzwParametersElement( a, b );
				if ( ___A == am.bkh(-420788181) ) return new FlateParametersElement( a, b );
				if ( ___A == am.bkh(-420788094) ) return new CcittParametersElement( a, b );
				if ( ___A == am.bkh(-420788199) ) return new Jbig2ParametersElement( a, b );
				if ( ___A == am.bkh(-420788021) ) return new DctParametersElement( a, b );
				if ( ___A == am.bkh(-420788111) ) return new CryptParametersElement( a, b );
			}
			// Reached for atoms that are neither null nor a dictionary, and for unmatched filter
			// names.
			return null;
		}

		/// <summary>
		/// The cached parameter arrays were typed from the filter lists as they stood when the
		/// arrays were built. Clearing all five caches makes the next read rebuild them from the
		/// current lists.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryFilter = null;
			mEntryDecodeParms = null;
			mEntryF = null;
			mEntryFFilter = null;
			mEntryFDecodeParms = null;
		}// ClearCache
	}// StreamElement
	/// <summary>
	/// File specification stored as a single string atom instead of a dictionary, so it has no
	/// entry keys.
	/// </summary>
	public class StringFileSpecificationElement : FileSpecificationElement{
		/// <summary>
		/// Like the structure attributes element, it leaves Indirect unchanged.
		/// </summary>
		public StringFileSpecificationElement(){
		}// StringFileSpecificationElement
		public StringFileSpecificationElement( Atom atom, IndirectObject host ) : this(){
			if ( !Assign( atom, host ) ) throw new ArgumentException( am.bkh(-420744256));
		}// StringFileSpecificationElement
		public StringFileSpecificationElement( IndirectObject obj ) : this(){
			if ( !Assign( obj ) ) throw new ArgumentException( am.bkh(-420744436));
		}// StringFileSpecificationElement
		public StringFileSpecificationElement( Element relation, WebAlvetor.ABCpdf12.Elements.CreationOptions options = CreationOptions.Default) : this(){
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;
			Create( relation.Host );
		}// StringFileSpecificationElement

		/// <summary>
		/// Assigns a new, empty StringAtom together with the relation's host, rather than creating
		/// a separate object in the Soup as StreamElement does.
		/// </summary>
		protected override void Create( IndirectObject host ){
			Assign( new WebAlvetor.ABCpdf12.Atoms.StringAtom(), host );
		}// Create
		/// <summary>
		/// Accepts only a successful base Assign that leaves a StringAtom as the element's Atom.
		/// </summary>
		public override bool Assign( Atom atom, IndirectObject host ){
			return base.Assign( atom, host ) && Atom is WebAlvetor.ABCpdf12.Atoms.StringAtom;
		}// Assign

		/// <summary>
		/// Reads and writes StringAtom.Text directly, so it holds the whole specification rather
		/// than one entry.
		/// </summary>
		public String EntryString {
			get { return StringAtom.Text; }
			set { StringAtom.Text = value; }
		}
	}// StringFileSpecificationElement
}// WebAlvetor.ABCpdf12.Elements
