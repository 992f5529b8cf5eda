using System;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// <para>Represents 3D nodes in a rich media asset.</para>
	/// </summary>
	public class D3DNodeElement : Element
	{
		#region Private Fields
        /// <summary>A cached value for <see cref="EntryInstance"/>.</summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RichMediaInstanceElement mEntryInstance;
		/// <summary>A cached value for <see cref="EntryData"/>.</summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryData;
		/// <summary>A cached value for <see cref="EntryRM"/>.</summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RenderModeElement mEntryRM;
		/// <summary>A cached value for <see cref="EntryM"/>.</summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryM;
        #endregion
		#region Construction
		/// <summary>
		/// <para>Initializes a new instance of the <see cref="D3DNodeElement"/> class.</para>
		/// </summary>
		public D3DNodeElement() : base() {}
		/// <summary>
		/// <para>Initializes a new instance of the <see cref="D3DNodeElement"/> class underpinned 
		/// by an <see cref="Atom"/> and optionally belonging to an <see cref="IndirectObject"/>.</para>
		/// </summary>
		/// <param name="atom">The underlying <see cref="Atom"/>.</param>
		/// <param name="host">An optional <see cref="IndirectObject"/> host.</param>
		public D3DNodeElement(Atom atom,IndirectObject host) : this() {
			// Construction throws when the atom cannot be assigned, for example when it is not a
			// dictionary.
			if (!Assign(atom,host)) throw new ArgumentException(M.bkh(-420744256));
		}
		/// <summary>
		/// <para>Initializes a new instance of the <see cref="D3DNodeElement"/> class that contains 
		/// a reference to an existing <see cref="IndirectObject"/>.</para>
		/// </summary>
		/// <param name="obj">The <see cref="IndirectObject"/>.</param>
		public D3DNodeElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(M.bkh(-420744436));
		}
		/// <summary>
		/// <para>Initializes a new instance of the <see cref="D3DNodeElement"/> class and optionally 
		/// checks its position in a relation to another <see cref="Element"/>.</para>
		/// </summary>
		public D3DNodeElement(Element relation,CreationOptions options=CreationOptions.Default) : this() {
			// Only the explicit Indirect or Direct options change the flag before Create; Default
			// keeps the base setting.
			if (options==CreationOptions.Indirect) Indirect=true;
			if (options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}
		#endregion
		#region Methods
		/// <summary>
		/// <para>Assigns a pre-existing Atom to this Element.</para>
		/// </summary>
		/// <param name="atom">The Atom to assign. See remarks.</param>
		/// <param name="host">The indirect object instance to use as the Host.</param>
		/// <returns>True if the Atom was assigned and is a dictionary.</returns>
		/// <remarks>
		/// <para>The object must be a valid Atom for this element type.</para>
		/// </remarks>
		public override bool Assign(Atom atom,IndirectObject host) {
			// The base assignment must run before the dictionary test, since the test reads the
			// Atom that it assigns.
			return base.Assign(atom,host)&&Atom is DictAtom;
		}
		/// <summary>
		/// <para>Clone this <see cref="D3DNodeElement"/>.</para>
		/// </summary>
		/// <returns>A copy of this <see cref="D3DNodeElement"/>.</returns>
		public override object Clone() {
			return Element.Clone<D3DNodeElement>(this,Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// N is required; Instance is optional, as Validate treats it, and is not listed.
			entries.AddRange(new string[] {M.bkh(-420743424)});
		}
		/// <summary>
		/// <para>Get the minimum version of PDF that supports a given entry name.</para>
		/// </summary>
		/// <param name="entry">An entry name.</param>
		/// <returns>A <see cref="WebAlvetor.ABCpdf14.PDFVersion"/> for the entry.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion ret=base.GetEntryVersion(entry);
			// The base class answer comes first; only names it reports as Unknown are checked
			// here.
			if (ret!=PDFVersion.Unknown) return ret;
			// The first group of names is version PDF17Extension3 and the second group PDF10; a
			// name listed in both would take the first match.
			if (entry==M.bkh(-420792154)||
				entry==M.bkh(-420792175)||
				entry==M.bkh(-420792180))
					return PDFVersion.PDF17Extension3;
			if (entry==M.bkh(-420760090)||
				entry==M.bkh(-420743424)||
				entry==M.bkh(-420747089)||
				entry==M.bkh(-420746856)||
				entry==M.bkh(-420743540))
					return PDFVersion.PDF10;
			return ret;
		}
		/// <summary>
		/// <para>Validate this <see cref="D3DNodeElement"/> for conformance to PDF (ISO32000) standards.</para>
		/// </summary>
		/// <param name="validation">A <see cref="Validation"/> object.</param>
        public override void Validate(Validation validation) {
			try {
				// Start returns false when this node was already visited, preventing repeated or
				// cyclic validation.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext=validation;
				//Type - U - NAME - OPT
				validation.Start(M.bkh(-420760090));
				string eType=this.EntryType;
				if (eType!=M.bkh(-420792187)&&eType!=null) validation.ReportIncorrectEntryValue(eType);
				//N - U - TEXT STRING - REQ
				validation.Start(M.bkh(-420743424));
				string eN=this.EntryN;
				if (eN==null) validation.ReportMissingRequiredEntry(); //REQUIRED
				//Instance -- RICHMEDIAINSTANCE -- OPT
				validation.Start(M.bkh(-420792154));
				RichMediaInstanceElement eInstance=this.EntryInstance;
				if (eInstance!=null) {
					// Instance must be an indirect reference; a direct dictionary is reported but
					// still validated.
					if (eInstance.Ref==null&&ValidationContext!=null) ValidationContext.ReportNotIndirectObject();
					eInstance.Validate(validation);
				}
				//Data - U - Any other Element OR Stream instance - OPT
				validation.Start(M.bkh(-420792175));
				Element eData=this.EntryData;
				// A string Data value is only read; strings carry no further rules here.
				if (eData!=null&&eData.Atom is StringAtom) {
					string x=((StringAtom)eData.Atom).Text;
				}
				// Data is validated whether it is a name string or a stream.
				if (eData!=null&&eData!=null) eData.Validate(validation);
				//RM -- RENDERMODE -- OPT
				validation.Start(M.bkh(-420792180));
				RenderModeElement eRM=this.EntryRM;
				if (eRM!=null) eRM.Validate(validation);
				//O - U - NUMBER - OPT
				validation.Start(M.bkh(-420747089));
				double? eO=this.EntryO;
				// Lifted comparisons are false for null, so a missing O reports nothing; only
				// values outside 0 to 1 are reported.
				if (eO<0) validation.ReportIncorrectEntryValue(eO.ToString()); //RI
				if (eO>1) validation.ReportIncorrectEntryValue(eO.ToString()); //RI
				//V - U - BOOLEAN - OPT
				validation.Start(M.bkh(-420746856));
				bool? eV=this.EntryV;
				//M - U - ARRAY OF NUMBERS - OPT
				validation.Start(M.bkh(-420743540));
				IList<double> eM=this.EntryM;
				if (eM!=null) {
					int eM_count=eM.Count;
					// M is a 3 by 4 matrix, so it must hold 12 numbers; a wrong count is reported
					// and the items are still read.
					if (eM_count!=12) validation.ReportIncorrectNumberOfEntries(12,eM_count);
					try {
						// The array wrapper reports non-numeric items while the context is
						// attached during the loop.
						this.mEntryM.ValidationContext=ValidationContext;
						for (int i=0;i<eM_count;i++) {
							double x=eM[i];
						}
					} finally {
						this.mEntryM.ValidationContext=null;
					}
				}
			} catch (Exception x) {
				// Any exception raised while reading entries is reported against this node instead
				// of aborting validation.
				validation.ReportException(this,x);
			} finally {
				// Clearing here keeps later reads of this node from reporting into a validation
				// that has ended.
				ValidationContext=null;
				validation.Finish(this);
			}
        }
		/// <summary>
		/// <para>Gets or sets the type. Default value: 3DNode.</para>
		/// <para>Entry name is Type (<c>-420760090</c>).</para>
		/// <para>Version introduced is <see cref="PDFVersion.PDF10"/>.</para>
		/// </summary>
		public string EntryType {
			get {
				return GetName(M.bkh(-420760090));
			}
			set {
				SetName(M.bkh(-420760090),value);
			}
		}
		/// <summary>
		/// <para>The "node" name in 3DA which shall be interpreted as case-sensitive. The node name cannot contain leading or 
		/// trailing white spaces. If there exist multiple nodes with the same name or if the name is 
		/// _3DREFERENCE_, the view is referenced against the node itself (as opposed to its parent).</para>
		/// <para>Entry name is N (<c>-420743424</c>).</para>
		/// <para>Version introduced is <see cref="PDFVersion.PDF10"/>.</para>
		/// </summary>
		public string EntryN {
			get {
				return GetString(M.bkh(-420743424));
			}
			set {
				SetString(M.bkh(-420743424),value);
			}
		}
		/// <summary>
		/// <para>A 3D node instance dictionary that is required for widget addressing. This entry shall not 
		/// exist for 3D nodes associated with a stream.</para>
		/// <para>Entry name is Instance (<c>-420792154</c>).</para>
		/// <para>Version introduced is <see cref="PDFVersion.PDF17Extension3"/>.</para>
		/// </summary>
		public RichMediaInstanceElement EntryInstance {
			get {
				// Instance is resolved as an indirect element and cached until ClearCache.
				if (mEntryInstance==null) mEntryInstance=GetElement<RichMediaInstanceElement>(M.bkh(-420792154),true);
				return mEntryInstance;
			}
			set {
				mEntryInstance=SetElement<RichMediaInstanceElement>(M.bkh(-420792154),true,null,value);
			}
		}
		/// <summary>
		/// <para>The name of or a reference to a 3D or ECMAScript stream.</para>
		/// <para>Entry name is Data (<c>-420792175</c>).</para>
		/// <para>Version introduced is <see cref="PDFVersion.PDF17Extension3"/>.</para>
		/// </summary>
		public Element EntryData {
			get {
				if (mEntryData==null) {
					// The raw entry is kept so that a string wrapper refers to the entry itself,
					// while Resolve follows any reference to learn the value's type.
					Atom eData=DictAtom[M.bkh(-420792175)];
					Atom decoded=Host.Resolve(eData);
					if (decoded!=null) {
						// A string value is wrapped as a plain Element; any other value is read as
						// a stream, and a missing entry leaves the cache null so it is looked up
						// again next time.
						if (decoded is StringAtom) mEntryData=new Element(eData,Host);
						else mEntryData=GetElement<StreamElement>(M.bkh(-420792175),true);
					}
				}
				return mEntryData;
			}
			set {
				// A string is stored direct, a stream indirect, any other element indirect through
				// the autodetect factory, and null removes the entry.
				if (value!=null&&value.Atom is StringAtom) mEntryData=SetElement<Element>(M.bkh(-420792175),false,ElementFactories.AutodetectFactory,value); else
				if (value is StreamElement) mEntryData=SetElement<StreamElement>(M.bkh(-420792175),true,null,value as StreamElement); else
				if (value!=null) mEntryData=SetElement<Element>(M.bkh(-420792175),true,ElementFactories.AutodetectFactory,value); else
					mEntryData=SetElement<Element>(M.bkh(-420792175),false,null,value);
			}
		}
		/// <summary>
		/// <para>The default render mode.</para>
		/// <para>Entry name is RM (<c>-420792180</c>).</para>
		/// <para>Version introduced is <see cref="PDFVersion.PDF17Extension3"/>.</para>
		/// </summary>
		public RenderModeElement EntryRM {
			get {
				// RM is held as a direct dictionary, unlike Instance and Data.
				if (mEntryRM==null) mEntryRM=GetElement<RenderModeElement>(M.bkh(-420792180),false);
				return mEntryRM;
			}
			set {
				mEntryRM=SetElement<RenderModeElement>(M.bkh(-420792180),false,null,value);
			}
		}
		/// <summary>
		/// <para>Specifies the opacity of any rendered 3D object contained in this node. Valid values are 
		/// in the range 0 to 1.0, with 0 being completely transparent and 1.0 completely opaque. Color 
		/// or illumination effects might change the opacity of individual rendered 3D objects within the 
		/// node.</para>
		/// <para>Entry name is O (<c>-420747089</c>).</para>
		/// <para>Version introduced is <see cref="PDFVersion.PDF10"/>.</para>
		/// </summary>
		public System.Nullable<double> EntryO {
			get {
				return GetReal(M.bkh(-420747089));
			}
			set {
				SetReal(M.bkh(-420747089),value);
			}
		}
		/// <summary>
		/// <para>Specifies the visibility of the node. A value of true shall cause the node to be visible, and a 
		/// value of false shall cause the node not to be visible.</para>
		/// <para>Entry name is V (<c>-420746856</c>).</para>
		/// <para>Version introduced is <see cref="PDFVersion.PDF10"/>.</para>
		/// </summary>
		public System.Nullable<bool> EntryV {
			get {
				return GetBool(M.bkh(-420746856));
			}
			set {
				SetBool(M.bkh(-420746856),value);
			}
		}
		/// <summary>
		/// <para>Specifies the default transformation matrix to be applied to the 3D artwork contained by the specified node. 
		/// The format shall be of a 3 by 4 affine transformation matrix.</para>
		/// <para>Entry name is M (<c>-420743540</c>).</para>
		/// <para>Version introduced is <see cref="PDFVersion.PDF10"/>.</para>
		/// </summary>
		public IList<double> EntryM {
			get {
				// The array wrapper is cached; ClearCache resets it when the dictionary may have
				// changed.
				if (mEntryM==null) mEntryM=GetAtomicArrayElement<double>(M.bkh(-420743540),false,AtomicTypes.Numbers);
				return mEntryM;
			}
			set {
				mEntryM=SetAtomicArrayElement<double>(M.bkh(-420743540),AtomicTypes.Numbers,mEntryM,value);
			}
		}

		/// <summary>
		/// <para>Clears any <see cref="Element"/>s that are caching their underlying Atoms.</para>
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			// Every cached entry is reset here, so a newly added cached field must also be cleared
			// or it will return stale data.
			mEntryInstance=null;
			mEntryData=null;
			mEntryRM=null;
			mEntryM=null;
		}
		#endregion
	}
}
