using System;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// <para>Represents 3D measurement information for a 3D annotation.</para>
	/// </summary>
	public class D3DLinearMeasurementElement : D3DMeasurementElement
	{
        #region Private Fields
        /// <summary>A cached value for <see cref="EntryAP"/>.</summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryAP;
		/// <summary>A cached value for <see cref="EntryA1"/>.</summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryA1;
		/// <summary>A cached value for <see cref="EntryA2"/>.</summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryA2;
		/// <summary>A cached value for <see cref="EntryTP"/>.</summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryTP;
		/// <summary>A cached value for <see cref="EntryTY"/>.</summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryTY;
		/// <summary>A cached value for <see cref="EntryC"/>.</summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryC;
		/// <summary>A cached value for <see cref="EntryS"/>.</summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ProjectionAnnotationElement mEntryS;
        #endregion
		#region Construction
		/// <summary>
		/// <para>Initializes a new instance of the <see cref="D3DLinearMeasurementElement"/> class.</para>
		/// </summary>
		public D3DLinearMeasurementElement() : base() {}
		/// <summary>
		/// <para>Initializes a new instance of the <see cref="D3DLinearMeasurementElement"/> class underpinned 
		/// by an <see cref="Atom"/> and optionally belonging to an <see cref="IndirectObject"/>.</para>
		/// </summary>
		/// <param name="atom">The underlying <see cref="Atom"/>.</param>
		/// <param name="host">An optional <see cref="IndirectObject"/> host.</param>
		public D3DLinearMeasurementElement(Atom atom,IndirectObject host) : this() {
			// Assign fails when the atom is not usable for this element, for example when it is
			// not a dictionary, so construction never yields an element without a valid underlying
			// atom.
			if (!Assign(atom,host)) throw new ArgumentException(M.bkh(-420744256));
		}
		/// <summary>
		/// <para>Initializes a new instance of the <see cref="D3DLinearMeasurementElement"/> class that contains 
		/// a reference to an existing <see cref="IndirectObject"/>.</para>
		/// </summary>
		/// <param name="obj">The <see cref="IndirectObject"/>.</param>
		public D3DLinearMeasurementElement(IndirectObject obj) : this() {
			// The indirect object must hold a dictionary; otherwise Assign returns false and no
			// half-built element is returned.
			if (!Assign(obj)) throw new ArgumentException(M.bkh(-420744436));
		}
		/// <summary>
		/// <para>Initializes a new instance of the <see cref="D3DLinearMeasurementElement"/> class and optionally 
		/// checks its position in a relation to another <see cref="Element"/>.</para>
		/// </summary>
		public D3DLinearMeasurementElement(Element relation,CreationOptions options=CreationOptions.Default) : this() {
			// Default leaves the Indirect setting inherited from the base, and only the explicit
			// Indirect or Direct options override it before Create runs.
			if (options==CreationOptions.Indirect) Indirect=true;
			if (options==CreationOptions.Direct) Indirect=false;
			// Create needs the Indirect flag already set, since it decides whether the new
			// dictionary becomes its own object in the relation's host document.
			Create(relation.Host);
		}
		#endregion
		#region Methods
		/// <summary>
		/// <para>Clone this <see cref="D3DLinearMeasurementElement"/>.</para>
		/// </summary>
		/// <returns>A copy of this <see cref="D3DLinearMeasurementElement"/>.</returns>
		public override object Clone() {
			// The clone keeps the same directness as this element, so an indirect measurement
			// copies as a new indirect object.
			return Element.Clone<D3DLinearMeasurementElement>(this,Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// These names extend the base list, which already adds Subtype, so Subtype appears
			// twice; callers reading the list must tolerate duplicate names.
			entries.AddRange(new string[] {M.bkh(-420772616),M.bkh(-420760789),M.bkh(-420804932),M.bkh(-420804958),M.bkh(-420743405),M.bkh(-420804983),M.bkh(-420746856),M.bkh(-420743917)});
		}
		/// <summary>
		/// <para>Get the minimum version of PDF that supports a given entry name.</para>
		/// </summary>
		/// <param name="entry">An entry name.</param>
		/// <returns>A <see cref="WebAlvetor.ABCpdf14.PDFVersion"/> for the entry.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			// Entries known to the base class take its version first; only names the base reports
			// as Unknown are checked against this class's list.
			PDFVersion ret=base.GetEntryVersion(entry);
			if (ret!=PDFVersion.Unknown) return ret;
			// Type and Subtype appear here as well as in the base, but the base answer returns
			// first, so these cases only act if the base stops claiming them.
			if (entry==M.bkh(-420760090)||
				entry==M.bkh(-420772616)||
				entry==M.bkh(-420760789)||
				entry==M.bkh(-420804932)||
				entry==M.bkh(-420804986)||
				entry==M.bkh(-420804958)||
				entry==M.bkh(-420804865)||
				entry==M.bkh(-420743405)||
				entry==M.bkh(-420804983)||
				entry==M.bkh(-420804876)||
				entry==M.bkh(-420743548)||
				entry==M.bkh(-420746856)||
				entry==M.bkh(-420743917)||
				entry==M.bkh(-420773322)||
				entry==M.bkh(-420804883)||
				entry==M.bkh(-420750033))
					return PDFVersion.PDF17Extension3;
			// Any name not listed stays Unknown rather than falling back to a default version.
			return ret;
		}
		/// <summary>
		/// <para>Validate this <see cref="D3DLinearMeasurementElement"/> for conformance to PDF (ISO32000) standards.</para>
		/// </summary>
		/// <param name="validation">A <see cref="Validation"/> object.</param>
        public override void Validate(Validation validation) {
			try {
				// Start returns false when this element is already being or has been validated,
				// which stops endless recursion through shared or cyclic references.
				if (!validation.Start(this)) return;
				// The base pass checks Type, Subtype and TRL, so those entries get reported twice
				// here; the Subtype value check below is the stricter one for this subclass.
				base.Validate(validation);
				// The context is set after the base call because the base clears it in its finally
				// block.
				ValidationContext=validation;
				//Type - U - NAME - OPT
				validation.Start(M.bkh(-420760090));
				string eType=this.EntryType;
				if (eType!=M.bkh(-420804909)&&eType!=null) validation.ReportIncorrectEntryValue(eType);
				//Subtype - U - NAME - REQ
				validation.Start(M.bkh(-420772616));
				string eSubtype=this.EntrySubtype;
				if (eSubtype==null) validation.ReportMissingRequiredEntry(); //REQUIRED
				// A missing Subtype is reported only as missing, not also as an incorrect value,
				// because the value check skips null.
				if (eSubtype!=M.bkh(-420792142)&&eSubtype!=null) validation.ReportIncorrectEntryValue(eSubtype);
				//AP - U - ARRAY OF NUMBERS - REQ
				validation.Start(M.bkh(-420760789));
				IList<double> eAP=this.EntryAP;
				if (eAP==null) validation.ReportMissingRequiredEntry(); //REQ
				if (eAP!=null) {
					int eAP_count=eAP.Count;
					try {
						// Reading the array items with the context attached lets the array element
						// report items that are not numbers while the loop reads them.
						this.mEntryAP.ValidationContext=ValidationContext;
						for (int i=0;i<eAP_count;i++) {
							double x=eAP[i]; //NR
						}
					} finally {
						// Cleared in finally so a cached array never keeps reporting into a
						// validation that has finished, even if reading an item throws.
						this.mEntryAP.ValidationContext=null;
					}
				}
				//A1 - U - ARRAY OF NUMBERS - REQ
				validation.Start(M.bkh(-420804932));
				IList<double> eA1=this.EntryA1;
				if (eA1==null) validation.ReportMissingRequiredEntry(); //REQ
				if (eA1!=null) {
					int eA1_count=eA1.Count;
					try {
						this.mEntryA1.ValidationContext=ValidationContext;
						for (int i=0;i<eA1_count;i++) {
							double x=eA1[i]; //NR
						}
					} finally {
						this.mEntryA1.ValidationContext=null;
					}
				}
				//N1 - U - TEXT STRING - OPT
				validation.Start(M.bkh(-420804986));
				// Read only so that the entry is visited under its own name; no value rule applies
				// to this optional text.
				string eN1=this.EntryN1;
				//A2 - U - ARRAY OF NUMBERS - REQ
				validation.Start(M.bkh(-420804958));
				IList<double> eA2=this.EntryA2;
				if (eA2==null) validation.ReportMissingRequiredEntry(); //REQ
				if (eA2!=null) {
					int eA2_count=eA2.Count;
					try {
						this.mEntryA2.ValidationContext=ValidationContext;
						for (int i=0;i<eA2_count;i++) {
							double x=eA2[i]; //NR
						}
					} finally {
						this.mEntryA2.ValidationContext=null;
					}
				}
				//N2 - U - TEXT STRING - OPT
				validation.Start(M.bkh(-420804865));
				string eN2=this.EntryN2;
				//TP - U - ARRAY OF NUMBERS - REQ
				validation.Start(M.bkh(-420743405));
				IList<double> eTP=this.EntryTP;
				if (eTP==null) validation.ReportMissingRequiredEntry(); //REQ
				if (eTP!=null) {
					int eTP_count=eTP.Count;
					try {
						this.mEntryTP.ValidationContext=ValidationContext;
						for (int i=0;i<eTP_count;i++) {
							double x=eTP[i]; //NR
						}
					} finally {
						this.mEntryTP.ValidationContext=null;
					}
				}
				//TY - U - ARRAY OF NUMBERS - REQ
				validation.Start(M.bkh(-420804983));
				IList<double> eTY=this.EntryTY;
				if (eTY==null) validation.ReportMissingRequiredEntry(); //REQ
				if (eTY!=null) {
					int eTY_count=eTY.Count;
					try {
						this.mEntryTY.ValidationContext=ValidationContext;
						for (int i=0;i<eTY_count;i++) {
							double x=eTY[i]; //NR
						}
					} finally {
						this.mEntryTY.ValidationContext=null;
					}
				}
				//TS -- 3DMEASURE - NUMBER - OPT
				validation.Start(M.bkh(-420804876));
				// TS is optional and has no range rule, so reading it is the whole check.
				System.Nullable<double> eTS=this.EntryTS;
				//C - U - ARRAY OF NUMBERS - OPT
				validation.Start(M.bkh(-420743548));
				IList<double> eC=this.EntryC;
				if (eC!=null) {
					int eC_count=eC.Count;
					// Exactly three components are expected; a wrong count is reported but the
					// items are still range-checked.
					if (eC_count!=3) validation.ReportIncorrectNumberOfEntries(3,eC_count);
					try {
						this.mEntryC.ValidationContext=ValidationContext;
						for (int i=0;i<eC_count;i++) {
							double x=eC[i];
							// Each component must lie in 0 to 1 inclusive; for example [0.5 1 1.2]
							// reports only 1.2.
							if (x<0) validation.ReportIncorrectEntryValue(x.ToString()); //RI
							if (x>1) validation.ReportIncorrectEntryValue(x.ToString()); //RI
						}
					} finally {
						this.mEntryC.ValidationContext=null;
					}
				}
				//V - U - NUMBER - REQ
				validation.Start(M.bkh(-420746856));
				System.Nullable<double> eV=this.EntryV;
				if (eV==null) validation.ReportMissingRequiredEntry(); //REQ
				//U - U - TEXT STRING - REQ
				validation.Start(M.bkh(-420743917));
				string eU=this.EntryU;
				if (eU==null) validation.ReportMissingRequiredEntry(); //REQ
				//P - U - NUMBER - OPT
				validation.Start(M.bkh(-420773322));
				System.Nullable<int> eP=this.EntryP;
				//UT - U - TEXT STRING - OPT
				validation.Start(M.bkh(-420804883));
				string eUT=this.EntryUT;
				//S -- PROJECTIONANNOTATION -- OPT
				validation.Start(M.bkh(-420750033));
				ProjectionAnnotationElement eS=this.EntryS;
				if (eS!=null) {
					// S must be an indirect reference; a direct dictionary is reported but still
					// validated in full.
					if (eS.Ref==null&&ValidationContext!=null) ValidationContext.ReportNotIndirectObject();
					eS.Validate(validation);
				}
			} catch (Exception x) {
				// Any exception while reading entries becomes a report against this element rather
				// than stopping the whole document validation.
				validation.ReportException(this,x);
			} finally {
				// Cleared before Finish so that no later access to this element reports into a
				// closed validation.
				ValidationContext=null;
				validation.Finish(this);
			}
        }
		/// <summary>
		/// <para>Gets or sets an array of numbers.</para>
		/// <para>Entry name is AP (<c>-420760789</c>).</para>
		/// <para>Version introduced is <see cref="PDFVersion.PDF17Extension3"/>.</para>
		/// </summary>
		public IList<double> EntryAP {
			get {
				// The array wrapper is created once and cached; ClearCache must reset it whenever
				// the underlying dictionary may have changed.
				if (mEntryAP==null) mEntryAP=GetAtomicArrayElement<double>(M.bkh(-420760789),false,AtomicTypes.Numbers);
				return mEntryAP;
			}
			set {
				// The setter returns the wrapper to cache, so the field stays in step with what
				// was written, including null for a removed entry.
				mEntryAP=SetAtomicArrayElement<double>(M.bkh(-420760789),AtomicTypes.Numbers,mEntryAP,value);
			}
		}
		/// <summary>
		/// <para>Gets or sets an array of numbers.</para>
		/// <para>Entry name is A1 (<c>-420804932</c>).</para>
		/// <para>Version introduced is <see cref="PDFVersion.PDF17Extension3"/>.</para>
		/// </summary>
		public IList<double> EntryA1 {
			get {
				if (mEntryA1==null) mEntryA1=GetAtomicArrayElement<double>(M.bkh(-420804932),false,AtomicTypes.Numbers);
				return mEntryA1;
			}
			set {
				mEntryA1=SetAtomicArrayElement<double>(M.bkh(-420804932),AtomicTypes.Numbers,mEntryA1,value);
			}
		}
		/// <summary>
		/// <para>The name of this annotation. Default value: null.</para>
		/// <para>Entry name is N1 (<c>-420804986</c>).</para>
		/// <para>Version introduced is <see cref="PDFVersion.PDF17Extension3"/>.</para>
		/// </summary>
		public string EntryN1 {
			get {
				return GetString(M.bkh(-420804986));
			}
			set {
				SetString(M.bkh(-420804986),value);
			}
		}
		/// <summary>
		/// <para>Gets or sets an array of numbers.</para>
		/// <para>Entry name is A2 (<c>-420804958</c>).</para>
		/// <para>Version introduced is <see cref="PDFVersion.PDF17Extension3"/>.</para>
		/// </summary>
		public IList<double> EntryA2 {
			get {
				if (mEntryA2==null) mEntryA2=GetAtomicArrayElement<double>(M.bkh(-420804958),false,AtomicTypes.Numbers);
				return mEntryA2;
			}
			set {
				mEntryA2=SetAtomicArrayElement<double>(M.bkh(-420804958),AtomicTypes.Numbers,mEntryA2,value);
			}
		}
		/// <summary>
		/// <para>The name of this annotation. Default value: null.</para>
		/// <para>Entry name is N2 (<c>-420804865</c>).</para>
		/// <para>Version introduced is <see cref="PDFVersion.PDF17Extension3"/>.</para>
		/// </summary>
		public string EntryN2 {
			get {
				return GetString(M.bkh(-420804865));
			}
			set {
				SetString(M.bkh(-420804865),value);
			}
		}
		/// <summary>
		/// <para>Gets or sets an array of numbers.</para>
		/// <para>Entry name is TP (<c>-420743405</c>).</para>
		/// <para>Version introduced is <see cref="PDFVersion.PDF17Extension3"/>.</para>
		/// </summary>
		public IList<double> EntryTP {
			get {
				if (mEntryTP==null) mEntryTP=GetAtomicArrayElement<double>(M.bkh(-420743405),false,AtomicTypes.Numbers);
				return mEntryTP;
			}
			set {
				mEntryTP=SetAtomicArrayElement<double>(M.bkh(-420743405),AtomicTypes.Numbers,mEntryTP,value);
			}
		}
		/// <summary>
		/// <para>Gets or sets an array of numbers.</para>
		/// <para>Entry name is TY (<c>-420804983</c>).</para>
		/// <para>Version introduced is <see cref="PDFVersion.PDF17Extension3"/>.</para>
		/// </summary>
		public IList<double> EntryTY {
			get {
				if (mEntryTY==null) mEntryTY=GetAtomicArrayElement<double>(M.bkh(-420804983),false,AtomicTypes.Numbers);
				return mEntryTY;
			}
			set {
				mEntryTY=SetAtomicArrayElement<double>(M.bkh(-420804983),AtomicTypes.Numbers,mEntryTY,value);
			}
		}
		/// <summary>
		/// <para>Gets or sets a number.</para>
		/// <para>Entry name is TS (<c>-420804876</c>).</para>
		/// <para>Version introduced is <see cref="PDFVersion.PDF17Extension3"/>.</para>
		/// </summary>
		public System.Nullable<double> EntryTS {
			get {
				return GetReal(M.bkh(-420804876));
			}
			set {
				SetReal(M.bkh(-420804876),value);
			}
		}
		/// <summary>
		/// <para>The color in which to render this annotation in RGB color space. Default value: [1.0 1.0 1.0]</para>
		/// <para>Entry name is C (<c>-420743548</c>).</para>
		/// <para>Version introduced is <see cref="PDFVersion.PDF17Extension3"/>.</para>
		/// </summary>
		public IList<double> EntryC {
			get {
				if (mEntryC==null) mEntryC=GetAtomicArrayElement<double>(M.bkh(-420743548),false,AtomicTypes.Numbers);
				return mEntryC;
			}
			set {
				mEntryC=SetAtomicArrayElement<double>(M.bkh(-420743548),AtomicTypes.Numbers,mEntryC,value);
			}
		}
		/// <summary>
		/// <para>The numeric value to display for this measurement.</para>
		/// <para>Entry name is V (<c>-420746856</c>).</para>
		/// <para>Version introduced is <see cref="PDFVersion.PDF17Extension3"/>.</para>
		/// </summary>
		public System.Nullable<double> EntryV {
			get {
				return GetReal(M.bkh(-420746856));
			}
			set {
				SetReal(M.bkh(-420746856),value);
			}
		}
		/// <summary>
		/// <para>A unit of measure from 3DA.</para>
		/// <para>Entry name is U (<c>-420743917</c>).</para>
		/// <para>Version introduced is <see cref="PDFVersion.PDF17Extension3"/>.</para>
		/// </summary>
		public string EntryU {
			get {
				return GetString(M.bkh(-420743917));
			}
			set {
				SetString(M.bkh(-420743917),value);
			}
		}
		/// <summary>
		/// <para>The plane in which to place any text relative to the measurement. A value to indicate the plane 
		/// in which the text should be drawn.Valid values are 0, 1, 2 for XY, YZ, XZ respectively. 
		/// Default value: 0.</para>
		/// <para>Entry name is P (<c>-420773322</c>).</para>
		/// <para>Version introduced is <see cref="PDFVersion.PDF17Extension3"/>.</para>
		/// </summary>
		public System.Nullable<int> EntryP {
			get {
				return GetNum(M.bkh(-420773322));
			}
			set {
				SetNum(M.bkh(-420773322),value);
			}
		}
		/// <summary>
		/// <para>Specifies some explanatory text to additionally display along with this measurement text in the 
		/// screen.</para>
		/// <para>Entry name is UT (<c>-420804883</c>).</para>
		/// <para>Version introduced is <see cref="PDFVersion.PDF17Extension3"/>.</para>
		/// </summary>
		public string EntryUT {
			get {
				return GetString(M.bkh(-420804883));
			}
			set {
				SetString(M.bkh(-420804883),value);
			}
		}
		/// <summary>
		/// <para>A 3DMeasure object for the object to be dimensioned when a 3DMeasureEntry does not exist. 
		/// For example, the stream in the SS for a 3DPC annotation.</para>
		/// <para>Entry name is S (<c>-420750033</c>).</para>
		/// <para>Version introduced is <see cref="PDFVersion.PDF17Extension3"/>.</para>
		/// </summary>
		public ProjectionAnnotationElement EntryS {
			get {
				// S is fetched as an indirect element, matching the rule that Validate reports it
				// when it is direct.
				if (mEntryS==null) mEntryS=GetElement<ProjectionAnnotationElement>(M.bkh(-420750033),true);
				return mEntryS;
			}
			set {
				// The value is stored as an indirect reference, so assigning a direct element
				// makes it indirect in the host.
				mEntryS=SetElement<ProjectionAnnotationElement>(M.bkh(-420750033),true,null,value);
			}
		}

		/// <summary>
		/// <para>Clears any <see cref="Element"/>s that are caching their underlying Atoms.</para>
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			// Every cached wrapper is dropped here; a new cached field added to this class must
			// also be reset here or it will show stale data.
			mEntryAP=null;
			mEntryA1=null;
			mEntryA2=null;
			mEntryTP=null;
			mEntryTY=null;
			mEntryC=null;
			mEntryS=null;
		}
		#endregion
	}
}
