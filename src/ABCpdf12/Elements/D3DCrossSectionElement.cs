using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
namespace WebAlvetor.ABCpdf12.Elements {
	/// <summary>A mechanism for representing the cross sections of a scene, model or other 3D content associated with a PRC or U3D artwork.
	/// </summary>
	///{ctr:13 20 05 10}
	public partial class D3DCrossSectionElement:Element {
		/// <summary>Initializes a new instance of the <see cref="T:WebAlvetor.ABCpdf12.Elements.D3DCrossSectionElement" /> class.  Only specific sub-classes can use this constructor.
		/// </summary>
		///{ctr:13 19 08 23}
		public D3DCrossSectionElement():base() {
		}
		/// <summary>Initializes a new instance of the <see cref="T:WebAlvetor.ABCpdf12.Elements.D3DCrossSectionElement" /> class.  The content of the constructed element is based upon the content of an underlying <see cref="T:WebAlvetor.ABCpdf12.Atoms.Atom" /> and document <see cref="T:WebAlvetor.ABCpdf12.Objects.IndirectObject" />.  <i> This constructor is intended to be used primarily by ABCpdf.</i>
		/// </summary>
		/// <param name="atom">The <see cref="T:WebAlvetor.ABCpdf12.Atoms.Atom" /> on which the element's content will be based.
		/// </param>
		/// <param name="host"><see cref="T:WebAlvetor.ABCpdf12.Objects.IndirectObject" /> that will house the element.  If the <see cref="P:WebAlvetor.ABCpdf12.Elements.Element.Atom" /> does not already exist in the object, a new <see cref="T:WebAlvetor.ABCpdf12.Elements.Element" /> referring to a new underlying <see cref="T:WebAlvetor.ABCpdf12.Atoms.Atom" /> will be created and added to the <see cref="T:WebAlvetor.ABCpdf12.Objects.IndirectObject" />.
		/// </param>
		///{ctr:13 19 08 23}
		public D3DCrossSectionElement(Atom atom,IndirectObject host):this() {
			if(!Assign(atom,host)) throw new ArgumentException(PDFExceptionStrings.CantAssign);
		}
		/// <summary>Initializes a new instance of the <see cref="T:WebAlvetor.ABCpdf12.Elements.D3DCrossSectionElement" /> class.  Only specific sub-classes can use this constructor.
		/// </summary>
		/// <param name="obj">The <see cref="T:WebAlvetor.ABCpdf12.Objects.IndirectObject" /> on which the element's content will be based.
		/// </param>
		///{ctr:13 19 08 23}
		public D3DCrossSectionElement(IndirectObject obj):this() {
			if(!Assign(obj)) throw new ArgumentException(PDFExceptionStrings.CantAssign);
		}
		/// <summary>Initializes a new instance of the <see cref="T:WebAlvetor.ABCpdf12.Elements.D3DCrossSectionElement" /> class.  A new <see cref="T:WebAlvetor.ABCpdf12.Elements.Element" /> referring to a new underlying <see cref="T:WebAlvetor.ABCpdf12.Atoms.Atom" /> will be created and added to the same document as the <i>relation</i> <see cref="T:WebAlvetor.ABCpdf12.Objects.IndirectObject" />.  
		/// </summary>
		/// <param name="relation"><see cref="T:WebAlvetor.ABCpdf12.Elements.Element" /> with the same <see cref="T:WebAlvetor.ABCpdf12.Objects.IndirectObject" /> home as required for the new <see cref="T:WebAlvetor.ABCpdf12.Elements.Element" />.
		/// </param>
		/// <param name="options">An optional <see cref="T:WebAlvetor.ABCpdf12.Elements.CreationOptions" /> describing whether the new <see cref="T:WebAlvetor.ABCpdf12.Elements.Element" /> should be created as an indirect object with reference.
		/// </param>
		///{ctr:13 19 08 23}
		public D3DCrossSectionElement(Element relation,CreationOptions options=CreationOptions.Default):this() {
			if(options==CreationOptions.Indirect) Indirect=true;
			if(options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}
		/// <summary>Determines if atom constructor would succeed.  You should only use atom constructors if this method returns true.
		/// </summary>
		/// <param name="atom">The <see cref="T:WebAlvetor.ABCpdf12.Atoms.Atom" /> that would be used in a constructor.
		/// </param>
		/// <param name="host">The <see cref="T:WebAlvetor.ABCpdf12.Objects.IndirectObject" /> that contains the atom.  Only class names and/or may be inspected.
		/// </param>
		/// <returns>
		///<c>true</c> if the atom constructor would not throw an exception; otherwise, <c>false</c>.
		/// </returns>
		///{ctr:13 19 08 23}
		public override bool Assign(Atom atom,IndirectObject host) {
			// Assignment also fails unless the atom is a dictionary, so the atom constructor
			// throws for arrays, numbers or other atom kinds.
			return (base.Assign(atom,host))&&(Atom is DictAtom);
		}
		/// <summary>Creates an member-wise copy of the element without regard to document membership.  The duplicate has exactly the same immediate content but no <see cref="T:WebAlvetor.ABCpdf12.Objects.IndirectObject" /> home, making it a convenient way to import an object from one PDF to another.  The exactly duplicated content may contain indirect references, but these will not be followed by the copy. 
		/// </summary>
		/// <returns>
		/// A new <see cref="T:WebAlvetor.ABCpdf12.Elements.Element" /> that duplicates the value of this instance.
		/// </returns>
		///{ctr:13 19 08 23}
		public override Object Clone() {
			return Clone<D3DCrossSectionElement>(this,Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries (entries);
			// Only O is added as required; PO, although described as required, is not listed and
			// is not reported when missing.
			entries.AddRange(new string[] {EntryKeyO});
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
			PDFVersion version=base.GetEntryVersion(entry);
			if(version!=PDFVersion.Invalid) return version;
			// Type and the original entries map to PDF 1.0, while ST and SC map to PDF 2.0.
			if(entry==EntryKeyType) version=PDFVersion.PDF10;
			if(entry==EntryKeyC) version=PDFVersion.PDF10;
			if(entry==EntryKeyO) version=PDFVersion.PDF10;
			if(entry==EntryKeyPO) version=PDFVersion.PDF10;
			if(entry==EntryKeyPC) version=PDFVersion.PDF10;
			if(entry==EntryKeyIV) version=PDFVersion.PDF10;
			if(entry==EntryKeyIC) version=PDFVersion.PDF10;
			if(entry==EntryKeyST) version=PDFVersion.PDF20;
			if(entry==EntryKeySC) version=PDFVersion.PDF20;
			return version;
		}
		/// <summary>Called when the associated <see cref="P:WebAlvetor.ABCpdf12.Elements.Element.Atom" /> is known to have been altered, so that cached values can be made dirty.  Any <see cref="T:WebAlvetor.ABCpdf12.Elements.Element" /> cache should be cleared when one's content changes.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache ();
			// Only the array caches are cleared, because PO, IV, ST and SC are read directly from
			// the atom each time.
			mEntryC=null;
			mEntryO=null;
			mEntryPC=null;
			mEntryIC=null;
		}
		/// <summary>Gets or sets the name (<see cref="T:System.String"/>) of the <see cref="P:WebAlvetor.ABCpdf12.Elements.D3DCrossSectionElement.EntryType" />, which must be <c>CrossSection</c> for D3D Cross Section dictionaries. 
		/// </summary>
		/// <value>A&#160;<see cref="T:System.String"/> or null.</value>
		///{ctr:13 20 05 11}
		public string EntryType {
			get {
				return GetName(EntryKeyType);
			} set {
				SetName(EntryKeyType,value);
			}
		}
		/// <summary>Gets or sets an optional 3 element RGB color expressed as <see cref="T:System.Double"/> between 0 and 1 that will be used for the background of the underlying annotation and, if the underlying U3D or PRC steam does not specify a color as part of its cross-section, that will be used for the cross-section lines.  The array shall contain 3 elements, each of which shall be a number between 0.0 and 1.0. 
		/// </summary>
		/// <value>
		/// An <see cref="T:System.Collections.Generic.IList`1" /> array containing 3 <see cref="T:System.Double"/> between 0 and 1 or null.
		/// </value>
		///{ctr:13 20 05 11}
		public IList<double> EntryC {
			get {
				if(mEntryC==null) mEntryC=GetAtomicArrayElement<double>(EntryKeyC,false,AtomicTypes.Numbers);
				return mEntryC;
			} set {
				mEntryC=SetAtomicArrayElement<double>(EntryKeyC,AtomicTypes.Numbers,mEntryC,value);
			}
		}
		/// <summary>Gets or sets a 3 element array of <see cref="T:System.Nullable`1"/> structures representing <see cref="T:System.Double"/> co-ordinates, and required which shall establish the origin around which the cross-section planes described by the remaining array items and <see cref="P:WebAlvetor.ABCpdf12.Elements.D3DCrossSectionElement.EntryPO" /> will be placed. 
		/// </summary>
		/// <value>
		/// An <see cref="T:System.Collections.Generic.IList`1" /> array containing 3 <see cref="T:System.Nullable`1"/> structures representing a <see cref="T:System.Double" /> or null.
		/// </value>
		///{ctr:13 20 05 11}
		public IList<double?> EntryO {
			get {
				// The elements are nullable doubles, so an item that cannot be read as a number
				// comes back as null instead of failing the whole array.
				if(mEntryO==null) mEntryO=GetAtomicArrayElement<double?>(EntryKeyO,false,AtomicTypes.Numbers);
				return mEntryO;
			} set {
				mEntryO=SetAtomicArrayElement<double?>(EntryKeyO,AtomicTypes.Numbers,mEntryO,value);
			}
		}
		/// <summary>Gets or sets the native <c>cpdf</c> value of the <see cref="P:WebAlvetor.ABCpdf12.Elements.D3DCrossSectionElement.EntryPO" />, a required <see cref="T:System.Nullable`1"/> structure representing a <see cref="T:System.Double" /> between 0.0 and 1.0 expressing a proportion of the diagonal distance across the current parent view, as defined in <see cref="P:WebAlvetor.ABCpdf12.Elements.D3DView.BgBox" />, of a cross-section plane. 
		/// </summary>
		/// <value>
		/// A&#160;<see cref="T:System.Nullable`1"/> structure representing a <see cref="T:System.Double" /> between 0.0 and 1.0 inclusive.
		/// </value>
		///{ctr:13 20 05 11}
		public double? EntryPO {
			get {
				return GetReal(EntryKeyPO);
			} set {
				SetReal(EntryKeyPO,value);
			}
		}
		/// <summary>Gets or sets an optional array of one or more of elements that may contain an <see cref="T:WebAlvetor.ABCpdf12.Elements.AppearanceElement" />. 
		/// </summary>
		/// <value>
		/// An <see cref="T:WebAlvetor.ABCpdf12.Elements.ArrayElement`1" /> array containing one or more objects of type <see cref="T:WebAlvetor.ABCpdf12.Elements.Element" />.
		/// </value>
		///<seealso cref="T:WebAlvetor.ABCpdf12.Elements.AppearanceElement" />
		///{ctr:13 20 05 11}
		public ArrayElement<Element> EntryPC {
			get {
				// The autodetect factory chooses each item's element type from its content, so the
				// items may be appearance streams or other elements.
				if(mEntryPC==null) mEntryPC=GetArrayElement<Element>(EntryKeyPC,false,false,false,ElementFactories.AutodetectFactory);
				return mEntryPC;
			} set {
				mEntryPC=SetArrayElement<Element>(EntryKeyPC,false,false,false,ElementFactories.AutodetectFactory,value);
			}
		}
		/// <summary>Gets or sets a value (<see cref="T:System.Nullable`1"/> structures representing a <see cref="T:System.Boolean"/>) specifying whether the value set in <see cref="P:WebAlvetor.ABCpdf12.Elements.D3DCrossSectionElement.EntryC" /> shall have a visible representation onscreen. 
		/// </summary>
		/// <value>
		/// A&#160;<see cref="T:System.Nullable`1"/> structure representing a <see cref="T:System.Boolean" />.
		/// </value>
		///{ctr:13 20 05 11}
		public bool? EntryIV {
			get {
				return GetBool(EntryKeyIV);
			} set {
				SetBool(EntryKeyIV,value);
			}
		}
		/// <summary>Gets or sets an optional array of that may contain an <see cref="T:WebAlvetor.ABCpdf12.Elements.AppearanceElement" /> referring to the 3D content.  If the <see cref="P:WebAlvetor.ABCpdf12.Elements.D3DCrossSectionElement.EntryIV" /> is <c>true</c>, then <c>IC</c> shall be an appearance stream or an array of appearance streams to be rendered visible onscreen for each of the <c>N</c> 3D cross-sections described by <see cref="P:WebAlvetor.ABCpdf12.Elements.D3DCrossSectionElement.EntryPC" />. 
		/// </summary>
		/// <value>
		/// An <see cref="T:WebAlvetor.ABCpdf12.Elements.ArrayElement`1" /> array containing one or more objects of type <see cref="T:WebAlvetor.ABCpdf12.Elements.Element" />.
		/// </value>
		///<seealso cref="T:WebAlvetor.ABCpdf12.Elements.AppearanceElement" />
		///{ctr:13 20 05 11}
		public ArrayElement<Element> EntryIC {
			get {
				if(mEntryIC==null) mEntryIC=GetArrayElement<Element>(EntryKeyIC,false,false,false,ElementFactories.AutodetectFactory);
				return mEntryIC;
			} set {
				mEntryIC=SetArrayElement<Element>(EntryKeyIC,false,false,false,ElementFactories.AutodetectFactory,value);
			}
		}
		/// <summary>Gets or sets a value (<see cref="T:System.Nullable`1"/> structures representing a <see cref="T:System.Boolean"/>) specifying whether the cross-section planes represented by <see cref="P:WebAlvetor.ABCpdf12.Elements.D3DCrossSectionElement.EntryPC" />/<see cref="P:WebAlvetor.ABCpdf12.Elements.D3DCrossSectionElement.EntryIC" /> are displayed onscreen. 
		/// </summary>
		/// <value>
		/// A&#160;<see cref="T:System.Nullable`1"/> structure representing a <see cref="T:System.Boolean" />.
		/// </value>
		///{ctr:13 20 05 11}
		public bool? EntryST {
			get {
				return GetBool(EntryKeyST);
			} set {
				SetBool(EntryKeyST,value);
			}
		}
		/// <summary>Gets or sets a value (<see cref="T:System.Nullable`1"/> structures representing a <see cref="T:System.Boolean"/>) specifying whether the cross-section planes of the 3D model are to be capped; i.e. showing the outline of the planes when sectioning a solid. 
		/// </summary>
		/// <value>
		/// A&#160;<see cref="T:System.Nullable`1"/> structure representing a <see cref="T:System.Boolean" />.
		/// </value>
		///{ctr:13 20 05 11}
		public bool? EntrySC {
			get {
				return GetBool(EntryKeySC);
			} set {
				SetBool(EntryKeySC,value);
			}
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
				ValidationContext=validation;
				validation.Start(EntryKeyType);
				{
					string sEntryType=EntryType;
					if(sEntryType!=null)
						switch(sEntryType) {
							case "CrossSection":
								break;
							default:
								validation.ReportIncorrectEntryValue(sEntryType);
								break;
						}
				}
				validation.Start(EntryKeyC);
				{
					IList<double> oList=EntryC;
					if(oList!=null) {
						int nCount=oList.Count;
						// A wrong colour count is reported, but the values of C are not
						// range-checked here, unlike the comment note's C.
						if(nCount!=3) validation.ReportIncorrectNumberOfEntries(3,nCount);
						try {
							mEntryC.ValidationContext=ValidationContext;
							for(int n=0;n<nCount;n++) {
								double o=oList[n];
							}
						} finally {
							mEntryC.ValidationContext=null;
						}
					}
				}
				validation.Start(EntryKeyO);
				{
					IList<double?> oList=EntryO;
					if(oList==null) validation.ReportMissingRequiredEntry();
					if(oList!=null) {
						int nCount=oList.Count;
						// The origin must have exactly three coordinates, for example [0 0 0];
						// null items still count toward that length.
						if(nCount!=3) validation.ReportIncorrectNumberOfEntries(3,nCount);
						try {
							mEntryO.ValidationContext=ValidationContext;
							for(int n=0;n<nCount;n++) {
								double? o=oList[n];
							}
						} finally {
							mEntryO.ValidationContext=null;
						}
					}
				}
				validation.Start(EntryKeyPO);
				{
					double? sPO=EntryPO;
					// When PO is null, lifted comparisons are false, so an absent PO produces no
					// report; 0 and 1 themselves pass.
					if(sPO<0) validation.ReportIncorrectEntryValue(sPO.ToString());
					if(sPO>1) validation.ReportIncorrectEntryValue(sPO.ToString());
				}
				validation.Start(EntryKeyPC);
				{
					ArrayElement<Element> oList=EntryPC;
					if(oList!=null) {
						int nCount=oList.Count;
						try {
							mEntryPC.ValidationContext=ValidationContext;
							for(int n=0;n<nCount;n++) {
								Element o=oList[n];
								// Null items are skipped, and each present item validates itself
								// with the shared Validation object.
								if(o!=null) o.Validate(validation);
							}
						} finally {
							mEntryPC.ValidationContext=null;
						}
					}
				}
				validation.Start(EntryKeyIV);
				{
					bool? sIV=EntryIV;
				}
				validation.Start(EntryKeyIC);
				{
					ArrayElement<Element> oList=EntryIC;
					if(oList!=null) {
						int nCount=oList.Count;
						try {
							mEntryIC.ValidationContext=ValidationContext;
							for(int n=0;n<nCount;n++) {
								Element o=oList[n];
								if(o!=null) o.Validate(validation);
							}
						} finally {
							mEntryIC.ValidationContext=null;
						}
					}
				}
				validation.Start(EntryKeyST);
				{
					bool? sST=EntryST;
				}
				validation.Start(EntryKeySC);
				{
					bool? sSC=EntrySC;
				}
			} catch(Exception ex) {
				validation.ReportException(this,ex);
			} finally {
				ValidationContext=null;
				// Finish runs even when Start returned false and the method returned early, so
				// every Start is matched by a Finish.
				validation.Finish(this);
			}
		}
		/// <summary>
		/// This nested factory holder is declared, but nothing in this class assigns or reads it.
		/// </summary>
		static class Factories {
			public static Element.Factory DefaultFactory;
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryC;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<double?> mEntryO;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected ArrayElement<Element> mEntryPC;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected ArrayElement<Element> mEntryIC;
	}
}
