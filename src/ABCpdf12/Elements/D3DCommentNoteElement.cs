using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
namespace WebAlvetor.ABCpdf12.Elements {
	/// <summary>A mechanism for identifying a construction as a note type and attributing it with various properties.
	/// </summary>
	///{ctr:13 20 05 11}
	public partial class D3DCommentNoteElement:D3DMeasurementElement {
		/// <summary>Initializes a new instance of the <see cref="T:WebAlvetor.ABCpdf12.Elements.D3DCommentNoteElement" /> class.
		/// </summary>
		///{ctr:13 20 05 08}
		public D3DCommentNoteElement():base() {
		}
		/// <summary>Initializes a new instance of the <see cref="T:WebAlvetor.ABCpdf12.Elements.D3DCommentNoteElement" /> class.  The content of the constructed element is based upon the content of an underlying <see cref="T:WebAlvetor.ABCpdf12.Atoms.Atom" /> and document <see cref="T:WebAlvetor.ABCpdf12.Objects.IndirectObject" />.  <i> This constructor is intended to be used primarily by ABCpdf.</i>
		/// </summary>
		/// <param name="atom">The <see cref="T:WebAlvetor.ABCpdf12.Atoms.Atom" /> on which the element's content will be based.
		/// </param>
		/// <param name="host"><see cref="T:WebAlvetor.ABCpdf12.Objects.IndirectObject" /> that will house the element.  If the <see cref="P:WebAlvetor.ABCpdf12.Elements.Element.Atom" /> does not already exist in the object, a new <see cref="T:WebAlvetor.ABCpdf12.Elements.Element" /> referring to a new underlying <see cref="T:WebAlvetor.ABCpdf12.Atoms.Atom" /> will be created and added to the <see cref="T:WebAlvetor.ABCpdf12.Objects.IndirectObject" />.
		/// </param>
		///{ctr:13 20 05 08}
		public D3DCommentNoteElement(Atom atom,IndirectObject host):this() {
			if(!Assign(atom,host)) throw new ArgumentException(PDFExceptionStrings.CantAssign);
		}
		/// <summary>Initializes a new instance of the <see cref="T:WebAlvetor.ABCpdf12.Elements.D3DCommentNoteElement" /> class.  Only specific sub-classes can use this constructor.
		/// </summary>
		/// <param name="obj">The <see cref="T:WebAlvetor.ABCpdf12.Objects.IndirectObject" /> on which the element's content will be based.
		/// </param>
		///{ctr:13 20 05 08}
		public D3DCommentNoteElement(IndirectObject obj):this() {
			if(!Assign(obj)) throw new ArgumentException(PDFExceptionStrings.CantAssign);
		}
		/// <summary>Initializes a new instance of the <see cref="T:WebAlvetor.ABCpdf12.Elements.D3DCommentNoteElement" /> class.  A new <see cref="T:WebAlvetor.ABCpdf12.Elements.Element" /> referring to a new underlying <see cref="T:WebAlvetor.ABCpdf12.Atoms.Atom" /> will be created and added to the same document as the <i>relation</i> <see cref="T:WebAlvetor.ABCpdf12.Objects.IndirectObject" />.  
		/// </summary>
		/// <param name="relation"><see cref="T:WebAlvetor.ABCpdf12.Elements.Element" /> with the same <see cref="T:WebAlvetor.ABCpdf12.Objects.IndirectObject" /> home as required for the new <see cref="T:WebAlvetor.ABCpdf12.Elements.Element" />.
		/// </param>
		/// <param name="options">An optional <see cref="T:WebAlvetor.ABCpdf12.Elements.CreationOptions" /> describing whether the new <see cref="T:WebAlvetor.ABCpdf12.Elements.Element" /> should be created as an indirect object with reference.
		/// </param>
		///{ctr:13 20 05 08}
		public D3DCommentNoteElement(Element relation,CreationOptions options=CreationOptions.Default):this() {
			if(options==CreationOptions.Indirect) Indirect=true;
			if(options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}
		/// <summary>Creates an member-wise copy of the element without regard to document membership.  The duplicate has exactly the same immediate content but no <see cref="T:WebAlvetor.ABCpdf12.Objects.IndirectObject" /> home, making it a convenient way to import an object from one PDF to another.  The exactly duplicated content may contain indirect references, but these will not be followed by the copy. 
		/// </summary>
		/// <returns>
		/// A new <see cref="T:WebAlvetor.ABCpdf12.Elements.Element" /> that duplicates the value of this instance.
		/// </returns>
		///{ctr:13 19 08 23}
		public override Object Clone() {
			return Clone<D3DCommentNoteElement>(this,Indirect);
		}
		/// <summary>
		/// Extends the base list, so a comment note requires Subtype, A1 and TP on top of whatever
		/// the measurement base already requires.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries (entries);
			entries.AddRange(new string[] {EntryKeySubtype,EntryKeyA1,EntryKeyTP});
		}
		/// <summary>Gets the first version of the PDF specification in which the given entry is valid.
		/// </summary>
		/// <param name="entry">The entry to evaluate.
		/// </param>
		/// <returns>
		/// The first version in which the given entry is valid.
		/// </returns>
		/// <remarks>
		///<para>Though some entries may be found in files earlier than the version returned, such occurances indicate errors within the PDF or its generating software.</para>
		/// <para>If an <see cref="T:WebAlvetor.ABCpdf12.Elements.Element" /> is altered after it has been read, <see cref="F:WebAlvetor.ABCpdf12.PDFVersion.Invalid" /> will be return to indicate that the version in which the entry first became valid is unknown.  This occurs because a file could be altered to use a an entry that was valid in a later version than that of its original generator.</para>
		/// </remarks>
		public override PDFVersion GetEntryVersion(string entry) {
			// The base class answers first, and only entries it reports as Invalid fall through to
			// the checks below.
			PDFVersion version=base.GetEntryVersion(entry);
			if(version!=PDFVersion.Invalid) return version;
			if(entry==EntryKeyType) version=PDFVersion.PDF17Extension3;
			// This line compares against EntrySubtype rather than EntryKeySubtype, so the Subtype
			// key gets a version here only if those two values are equal.
			if(entry==EntrySubtype) version=PDFVersion.PDF17Extension3;
			if(entry==EntryKeyA1) version=PDFVersion.PDF17Extension3;
			if(entry==EntryKeyN1) version=PDFVersion.PDF17Extension3;
			if(entry==EntryKeyTP) version=PDFVersion.PDF17Extension3;
			if(entry==EntryKeyTB) version=PDFVersion.PDF17Extension3;
			if(entry==EntryKeyTS) version=PDFVersion.PDF17Extension3;
			if(entry==EntryKeyC) version=PDFVersion.PDF17Extension3;
			if(entry==EntryKeyUT) version=PDFVersion.PDF17Extension3;
			if(entry==EntryKeyS) version=PDFVersion.PDF17Extension3;
			// Any entry not matched above keeps Invalid from the base call.
			return version;
		}
		/// <summary>Called when the associated <see cref="P:WebAlvetor.ABCpdf12.Elements.Element.Atom" /> is known to have been altered, so that cached values can be made dirty.  Any <see cref="T:WebAlvetor.ABCpdf12.Elements.Element" /> cache should be cleared when one's content changes.
		/// </summary>
		///{ctr:13 20 05 11}
		public override void ClearCache() {
			// Only the array and element caches are dropped here; N1, TS and UT are read from the
			// atom on every access, so they need no cache.
			base.ClearCache ();
			mEntryA1=null;
			mEntryTP=null;
			mEntryTB=null;
			mEntryC=null;
			mEntryS=null;
		}
		/// <summary>Gets or sets an array containing 3 values representing additional offset values for the angles A0 and A1 from the angle in the parent <see cref="T:WebAlvetor.ABCpdf12.Elements.D3DMeasurementElement" />. 
		/// </summary>
		/// <value>An <see cref="T:System.Collections.Generic.IList`1" /> array containing 3 items as <see cref="T:System.Double"/> values or null.</value>
		///{ctr:13 20 05 11}
		public IList<double> EntryA1 {
			get {
				// The array wrapper is built once and cached until ClearCache; callers share that
				// instance.
				if(mEntryA1==null) mEntryA1=GetAtomicArrayElement<double>(EntryKeyA1,false,AtomicTypes.Numbers);
				return mEntryA1;
			}
			// The setter returns the wrapper to cache, which keeps the field in step with what was
			// written to the atom.
			set {mEntryA1=SetAtomicArrayElement<double>(EntryKeyA1,AtomicTypes.Numbers,mEntryA1,value);}
		}
		/// <summary>Gets or sets the name to be used in the user interface for the comment note. 
		/// </summary>
		/// <value>A&#160;<see cref="T:System.String"/> or null.</value>
		///{ctr:13 20 05 11}
		public String EntryN1 {
			get {
				return GetString(EntryKeyN1);
			}
			set {
				SetString(EntryKeyN1,value);
			}
		}
		/// <summary>Gets or sets a required array of 3 values assigning a point associated with a text location label position. 
		/// </summary>
		/// <value>An <see cref="T:System.Collections.Generic.IList`1" /> array containing 3 items as <see cref="T:System.Double"/> values or null.</value>
		///{ctr:13 20 05 11}
		public IList<double> EntryTP {
			get {
				if(mEntryTP==null) mEntryTP=GetAtomicArrayElement<double>(EntryKeyTP,false,AtomicTypes.Numbers);
				return mEntryTP;
			}
			set {mEntryTP=SetAtomicArrayElement<double>(EntryKeyTP,AtomicTypes.Numbers,mEntryTP,value);}
		}
		/// <summary>Gets or sets an array of 2 integers assigning a texture bit representing text location and arrow visibility. 
		/// </summary>
		/// <value>An <see cref="T:System.Collections.Generic.IList`1" /> array containing 2 items as <see cref="T:System.Int32"/> values or null.</value>
		///{ctr:13 20 05 11}
		public IList<int> EntryTB {
			get {
				if(mEntryTB==null) mEntryTB=GetAtomicArrayElement<int>(EntryKeyTB,false,AtomicTypes.Numbers);
				return mEntryTB;
			}
			set {mEntryTB=SetAtomicArrayElement<int>(EntryKeyTB,AtomicTypes.Numbers,mEntryTB,value);}
		}
		/// <summary>Gets or sets the optional <i>ISO 32000</i> extension of a size (as a positive <see cref="T:System.Double"/>) used for displaying the text label. 
		/// </summary>
		/// <value>A&#160;<see cref="T:System.Nullable`1"/> structure representing a <see cref="T:System.Double" />.</value>
		///{ctr:13 20 05 11}
		public double? EntryTS {
			get {
				return GetReal(EntryKeyTS);
			}
			set {
				SetReal(EntryKeyTS,value);
			}
		}
		/// <summary>Gets or sets an optional array of 3 values assigning an RGB background color for the text label in the range 0.0 to 1.0. 
		/// </summary>
		/// <value>An <see cref="T:System.Collections.Generic.IList`1" /> array containing 3 items as <see cref="T:System.Double"/> values within the specified range or null.</value>
		///{ctr:13 20 05 11}
		public IList<double> EntryC {
			get {
				if(mEntryC==null) mEntryC=GetAtomicArrayElement<double>(EntryKeyC,false,AtomicTypes.Numbers);
				return mEntryC;
			}
			set {mEntryC=SetAtomicArrayElement<double>(EntryKeyC,AtomicTypes.Numbers,mEntryC,value);}
		}
		/// <summary>Gets or sets the optional <i>ISO 32000</i> extension of a text label (<see cref="T:System.String"/>) to be used to describing the type of note.
		/// </summary>
		/// <value>A&#160;<see cref="T:System.String"/> or null.</value>
		///{ctr:13 20 05 11}
		public String EntryUT {
			get {
				return GetString(EntryKeyUT);
			}
			set {
				SetString(EntryKeyUT,value);
			}
		}
		/// <summary>Gets or sets an optional <see cref="T:WebAlvetor.ABCpdf12.Elements.ProjectionAnnotationElement" /> referring to the underlying <i>PDF</i> note annotation. 
		/// </summary>
		///{ctr:13 20 05 11}
		public ProjectionAnnotationElement EntryS {
			get {
				// The true flag passed here is the same one passed by the setter, so reads and
				// writes of S treat the entry the same way.
				if(mEntryS==null) mEntryS=GetElement<ProjectionAnnotationElement>(EntryKeyS,true,null);
				return mEntryS;
			}
			set {mEntryS=SetElement<ProjectionAnnotationElement>(EntryKeyS,true,null,value);}
		}
		/// <summary>Validates the compliance of the element against a specified validation set.
		/// </summary>
		/// <param name="validation">The type of validation to perform.
		/// </param>
		///<remarks>
		/// Validation will stop after the first failure.
		/// <para>
		/// To check a single <see cref="T:WebAlvetor.ABCpdf12.Elements.Element" />, call this <see cref="M:WebAlvetor.ABCpdf12.Elements.Element.Validate(WebAlvetor.ABCpdf12.Elements.Validation)" />.
		///</para><para>
		/// To check a <see cref="T:WebAlvetor.ABCpdf12.Doc" />, call <see cref="M:WebAlvetor.ABCpdf12.Doc.Validate(WebAlvetor.ABCpdf12.Elements.Validation,System.Boolean)" />.
		///</para></remarks>
		///{ctr:13 20 05 11}
		public override void Validate(Validation validation) {
			try {
				if(!validation.Start(this)) return;
				base.Validate (validation);
				// The context is set after base.Validate so the base class runs without this
				// element's context; the finally block clears it again.
				ValidationContext=validation;
				validation.Start(EntryKeyType);
				{
					string sEntryType=EntryType;
					// A missing Type is accepted, and only a present value other than "Off-note"
					// is reported.
					if(sEntryType!=null)
						switch(sEntryType) {
							case "Off-note":
								break;
							default:
								validation.ReportIncorrectEntryValue(sEntryType);
								break;
						}
				}
				validation.Start(EntryKeySubtype);
				{
					string sEntrySubtype=EntrySubtype;
					if(sEntrySubtype==null) validation.ReportMissingRequiredEntry();
					// Null is already reported as missing above, so this check skips null to avoid
					// a second report for the same entry.
					if(sEntrySubtype !="N" && sEntrySubtype!=null) validation.ReportIncorrectEntryValue(sEntrySubtype);
				}
				validation.Start(EntryKeyA1);
				{
					IList<double> oList=EntryA1;
					// A1 is required, but only its presence is checked and not its length, unlike
					// TP.
					if(oList==null) validation.ReportMissingRequiredEntry();
					if(oList!=null) {
						int nCount=oList.Count;
						try {
							// The context is put on the cached field rather than on oList; the
							// getter has just filled that field, so both refer to the same
							// wrapper.
							mEntryA1.ValidationContext=ValidationContext;
							for(int n=0;n<nCount;n++) {
								double o=oList[n];
							}
						} finally {
							mEntryA1.ValidationContext=null;
						}
					}
				}
				validation.Start(EntryKeyN1);
				{
					string sN1=EntryN1;
				}
				validation.Start(EntryKeyTP);
				{
					IList<double> oList=EntryTP;
					if(oList==null) validation.ReportMissingRequiredEntry();
					if(oList!=null) {
						int nCount=oList.Count;
						// The count is reported but iteration still runs over the actual count, so
						// a short or long array is not cut off.
						if(nCount!=3) validation.ReportIncorrectNumberOfEntries(3,nCount);
						try {
							mEntryTP.ValidationContext=ValidationContext;
							for(int n=0;n<nCount;n++) {
								double o=oList[n];
							}
						} finally {
							mEntryTP.ValidationContext=null;
						}
					}
				}
				validation.Start(EntryKeyTB);
				{
					IList<int> oList=EntryTB;
					if(oList!=null) {
						int nCount=oList.Count;
						if(nCount!=2) validation.ReportIncorrectNumberOfEntries(2,nCount);
						try {
							mEntryTB.ValidationContext=ValidationContext;
							for(int n=0;n<nCount;n++) {
								int o=oList[n];
							}
						} finally {
							mEntryTB.ValidationContext=null;
						}
					}
				}
				validation.Start(EntryKeyTS);
				{
					double? sTS=EntryTS;
				}
				validation.Start(EntryKeyC);
				{
					IList<double> oList=EntryC;
					if(oList!=null) {
						int nCount=oList.Count;
						if(nCount!=3) validation.ReportIncorrectNumberOfEntries(3,nCount);
						try {
							mEntryC.ValidationContext=ValidationContext;
							for(int n=0;n<nCount;n++) {
								double o=oList[n];
								// Each colour component must lie in 0 to 1 inclusive; for example,
								// 1.2 is reported and 1.0 passes.
								if(o<0) validation.ReportIncorrectEntryValue(o.ToString());
								if(o>1) validation.ReportIncorrectEntryValue(o.ToString());
							}
						} finally {
							mEntryC.ValidationContext=null;
						}
					}
				}
				validation.Start(EntryKeyUT);
				{
					string sUT=EntryUT;
				}
				validation.Start(EntryKeyS);
				{
					ProjectionAnnotationElement oS=EntryS;
					if(oS!=null) { 
						// S is reported when it is not an indirect object, but it is still
						// validated.
						if(oS.Ref==null && ValidationContext!=null) ValidationContext.ReportNotIndirectObject();
						oS.Validate(validation);
					}
				}
			} catch(Exception ex) {
				// Any exception is recorded against this element instead of propagating, so the
				// finally block always clears the context and calls Finish.
				validation.ReportException(this,ex);
			} finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryA1;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryTP;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<int> mEntryTB;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryC;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected ProjectionAnnotationElement mEntryS;
	}
}
