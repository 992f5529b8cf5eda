/*
 * Wraps a PDF structure element dictionary and exposes each entry as a typed property that reads
 * from and writes to the underlying dictionary atom. Element-valued entries are wrapped on first
 * read, cached in protected fields, and dropped again by ClearCache; names, strings and numbers
 * are read from the dictionary on each access. Validate walks the entries in a fixed order. It
 * reports an unexpected Type, a missing S, a negative R and direct P, Pg or NS values, and
 * recurses into child elements. GetBBox and SetBBox reach the layout bounding box through the
 * first layout attributes object in the A array.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements{
	/// <summary>
	/// In the debugger the element is shown as StructElem followed by the value of its S entry,
	/// read through the EntryS property.
	/// </summary>
	[DebuggerTypeProxy(typeof(StructureElementElement.StructureElementElementProxy))]
	[DebuggerDisplay("StructElem \"{EntryS}\"")]
	public class StructureElementElement:Element{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryP;// required dictionary
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PageObjectElement mEntryPg;// optional dictionary
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryK;// optional array
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryA;// optional array
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryC;// optional name / array
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<StructureElementElement> mEntryRef;// optional array
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryAF;// optional array
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NamespaceElement mEntryNS;// optional dictionary
		/// <summary>
		/// New structure elements default to indirect; the relation constructor may override this
		/// before Create runs.
		/// </summary>
		public StructureElementElement():base(){
			Indirect=true;
		}
		/// <summary>
		/// Assign rejects any atom that is not a dictionary, and the constructor turns that false
		/// result into an ArgumentException.
		/// </summary>
		public StructureElementElement(Atom atom,IndirectObject host):this(){
			if(!Assign(atom,host)){
				throw new ArgumentException("Atom is not valid for element type.");
			}
		}
		public StructureElementElement(IndirectObject obj):this(){
			if(!Assign(obj)){
				throw new ArgumentException("Object does not belong in this element type.");
			}
		}
		/// <summary>
		/// The new dictionary is created in the same document as relation, so relation must be
		/// non-null. Only the Indirect and Direct options change the indirect default set by the
		/// parameterless constructor.
		/// </summary>
		public StructureElementElement(Element relation,CreationOptions options=CreationOptions.Default):this(){
			if(options==CreationOptions.Indirect){
				Indirect=true;
			}
			if(options==CreationOptions.Direct){
				Indirect=false;
			}
			Create(relation.Host);
		}
		public override bool Assign(Atom atom,IndirectObject host){
			// Both the base check and the dictionary check must pass, so a name or array atom
			// returns false.
			return base.Assign(atom,host)&&(Atom is DictAtom);
		}
		public override object Clone(){
			return Element.Clone(this,Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries){
			base.GetRequiredEntries(entries);
			// S and P are appended to the base list; Validate also reports a missing S itself.
			entries.AddRange(new string[]{"S","P"});
		}
		/// <summary>
		/// A known version from the base class wins. Otherwise the entry name is mapped to a
		/// version, for example Lang to PDF14 and NS to PDF20. Names not listed here stay Unknown.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry){
			PDFVersion version=base.GetEntryVersion(entry);
			if(version!=PDFVersion.Unknown){
				return version;
			}
			switch(entry){
				case "Type":
					version=PDFVersion.PDF10;
				break;
				case "S":
					version=PDFVersion.PDF10;
				break;
				case "P":
					version=PDFVersion.PDF10;
				break;
				case "ID":
					version=PDFVersion.PDF10;
				break;
				case "Pg":
					version=PDFVersion.PDF10;
				break;
				case "K":
					version=PDFVersion.PDF10;
				break;
				case "A":
					version=PDFVersion.PDF10;
				break;
				case "C":
					version=PDFVersion.PDF10;
				break;
				case "R":
					version=PDFVersion.PDF10;
				break;
				case "T":
					version=PDFVersion.PDF10;
				break;
				case "Lang":
					version=PDFVersion.PDF14;
				break;
				case "Alt":
					version=PDFVersion.PDF10;
				break;
				case "E":
					version=PDFVersion.PDF15;
				break;
				case "ActualText":
					version=PDFVersion.PDF14;
				break;
				case "Ref":
					version=PDFVersion.PDF20;
				break;
				case "AF":
					version=PDFVersion.PDF20;
				break;
				case "NS":
					version=PDFVersion.PDF20;
				break;
				case "PhoneticAlphabet":
					version=PDFVersion.PDF20;
				break;
				case "Phoneme":
					version=PDFVersion.PDF20;
				break;
			}
			return version;
		}
		#region Validate
		/// <summary>
		/// If Start declines the element, the return runs inside the try, so the finally still
		/// clears ValidationContext and calls Finish. ValidationContext is set for the duration so
		/// that reference checks and child arrays report against this element.
		/// </summary>
		public override void Validate(Validation validation){
			try{
				if(!validation.Start(this)){
					return;
				}
				base.Validate(validation);
				ValidationContext=validation;
				// The report calls take no entry name, so each Start call comes before the checks
				// of the entry it names.
				validation.Start("Type");
				string EntryType=this.EntryType;
				// Type is optional: an absent Type or StructElem passes, and any other name is
				// reported as incorrect.
				switch(EntryType){
					case "StructElem":{
					}break;
					case null:{
					}break;
					default:{
						validation.ReportIncorrectEntryValue(EntryType);
					}break;
				}
				validation.Start("S");
				string EntryS=this.EntryS;
				if(EntryS==null){
					validation.ReportMissingRequiredEntry();
				}
				validation.Start("P");
				Element EntryP=this.EntryP;
				if(EntryP!=null){
					// A null Ref means the parent dictionary is stored inline in this dictionary
					// rather than as an indirect object.
					if(EntryP.Ref==null && ValidationContext!=null){
						ValidationContext.ReportNotIndirectObject();
					}
					EntryP.Validate(validation);
				}
				validation.Start("ID");
				string EntryID=this.EntryID;
				validation.Start("Pg");
				PageObjectElement EntryPg=this.EntryPg;
				if(EntryPg!=null){
					if(EntryPg.Ref==null && ValidationContext!=null){
						ValidationContext.ReportNotIndirectObject();
					}
					EntryPg.Validate(validation);
				}
				validation.Start("K");
				ArrayElement<Element> EntryK=this.EntryK;
				if(EntryK!=null){
					int Count=EntryK.Count;
					// The array carries this element's context only while its items are validated.
					// The finally clears it even when an item throws.
					mEntryK.ValidationContext=ValidationContext;
					try{
						for(int a=0;a<Count;a++){
							Element _item=EntryK[a];
							if(_item!=null){
								_item.Validate(validation);
							}
						}
					}finally{
						mEntryK.ValidationContext=null;
					}
				}
				validation.Start("A");
				ArrayElement<Element> EntryA=this.EntryA;
				if(EntryA!=null){
					int Count=EntryA.Count;
					mEntryA.ValidationContext=ValidationContext;
					try{
						for(int a=0;a<Count;a++){
							Element _item=EntryA[a];
							if(_item!=null){
								_item.Validate(validation);
							}
						}
					}finally{
						mEntryA.ValidationContext=null;
					}
				}
				validation.Start("C");
				Element EntryC=this.EntryC;
				// C is only recursed into when it was read as an ArrayElement. A single name has
				// no children to validate.
				if(EntryC!=null && EntryC.GetType().IsGenericType && EntryC.GetType().GetGenericTypeDefinition()==typeof(ArrayElement<>)){
					IList<Element> _list=(IList<Element>)(object)EntryC;
					if(_list!=null){
						int Count=_list.Count;
						for(int a=0;a<Count;a++){
							Element _item=_list[a];
							if(_item!=null){
								_item.Validate(validation);
							}
						}
					}
				}
				validation.Start("R");
				int? EntryR=this.EntryR;
				// R is nullable and a missing R compares false, so only a present negative value
				// is reported. For example, -1 is reported and 0 passes.
				if(EntryR<0){
					validation.ReportIncorrectEntryValue(EntryR.ToString()!);
				}
				validation.Start("T");
				// These string entries are read but not checked. Reading them inside the try still
				// routes any exception from the read to ReportException.
				string EntryT=this.EntryT;
				validation.Start("Lang");
				string EntryLang=this.EntryLang;
				validation.Start("Alt");
				string EntryAlt=this.EntryAlt;
				validation.Start("E");
				string EntryE=this.EntryE;
				validation.Start("ActualText");
				string EntryActualText=this.EntryActualText;
				validation.Start("Ref");
				ArrayElement<StructureElementElement> EntryRef=this.EntryRef;
				if(EntryRef!=null){
					int Count=EntryRef.Count;
					mEntryRef.ValidationContext=ValidationContext;
					try{
						for(int a=0;a<Count;a++){
							StructureElementElement _item=EntryRef[a];
							if(_item!=null){
								_item.Validate(validation);
							}
						}
					}finally{
						mEntryRef.ValidationContext=null;
					}
				}
				validation.Start("AF");
				ArrayElement<FileSpecificationElement> EntryAF=this.EntryAF;
				if(EntryAF!=null){
					int Count=EntryAF.Count;
					mEntryAF.ValidationContext=ValidationContext;
					try{
						for(int a=0;a<Count;a++){
							FileSpecificationElement _item=EntryAF[a];
							if(_item!=null){
								_item.Validate(validation);
							}
						}
					}finally{
						mEntryAF.ValidationContext=null;
					}
				}
				validation.Start("NS");
				NamespaceElement EntryNS=this.EntryNS;
				if(EntryNS!=null){
					if(EntryNS.Ref==null && ValidationContext!=null){
						ValidationContext.ReportNotIndirectObject();
					}
					EntryNS.Validate(validation);
				}
				validation.Start("PhoneticAlphabet");
				string EntryPhoneticAlphabet=this.EntryPhoneticAlphabet;
				validation.Start("Phoneme");
				string EntryPhoneme=this.EntryPhoneme;
			}catch(Exception exception){
				// Exceptions are recorded against this element instead of propagating, so
				// validation of the rest of the document can continue.
				validation.ReportException(this,exception);
			}finally{
				ValidationContext=null;
				validation.Finish(this);
			}
		}
		#endregion
		#region Entries
		public string EntryType{
			get{
				return GetName("Type");
			}
			set{
				SetName("Type",value);
			}
		}
		public string EntryS{
			get{
				return GetName("S");
			}
			set{
				SetName("S",value);
			}
		}
		public Element EntryP{
			get{
				if(mEntryP==null){
					// The raw atom may be a reference, so it is resolved before its Type is
					// inspected. A resolved dictionary whose Type is StructTreeRoot is wrapped as
					// the root. Anything else, including a dictionary with no Type, is wrapped as
					// a structure element. An absent P leaves the field null, so it is looked up
					// again on the next read.
					Atom atom=DictAtom["P"];
					Atom test=Host.Resolve(atom);
					if(test!=null){
						if((test is DictAtom)&&
							((DictAtom)test)["Type"] is NameAtom &&
							((NameAtom)((DictAtom)test)["Type"]).Text=="StructTreeRoot"){
							mEntryP=GetElement<StructureTreeRootElement>("P");
						}else{
							mEntryP=GetElement<StructureElementElement>("P");
						}
					}
				}
				return mEntryP;
			}
			set{
				// The two known parent types are stored through their own wrapper types, and any
				// other element goes through the autodetect factory. Null is passed to SetElement
				// with no factory.
				if(value is StructureElementElement){
					mEntryP=SetElement<StructureElementElement>("P",true,null,value as StructureElementElement);
				}else if(value is StructureTreeRootElement){
					mEntryP=SetElement<StructureTreeRootElement>("P",true,null,value as StructureTreeRootElement);
				}else if(value!=null){
					mEntryP=SetElement<Element>("P",true,ElementFactories.AutodetectFactory,value);
				}else{
					mEntryP=SetElement<Element>("P",false,null,null);
				}
			}
		}
		public string EntryID{
			get{
				return GetString("ID");
			}
			set{
				SetString("ID",value);
			}
		}
		public PageObjectElement EntryPg{
			get{
				if(mEntryPg==null){
					mEntryPg=GetElement<PageObjectElement>("Pg");
				}
				return mEntryPg;
			}
			set{
				mEntryPg=SetElement<PageObjectElement>("Pg",true,null,value);
			}
		}
		public ArrayElement<Element> EntryK{
			get{
				if(mEntryK==null){
					// K can mix different kinds of children, so each item is built by the kid
					// factory rather than as one fixed type.
					mEntryK=GetArrayElement<Element>("K",false,true,false,ElementFactories.StructureElementKidFactory);
				}
				return mEntryK;
			}
			set{
				mEntryK=SetArrayElement<Element>("K",false,true,false,ElementFactories.StructureElementKidFactory,value);
			}
		}
		public ArrayElement<Element> EntryA{
			get{
				if(mEntryA==null){
					// The attributes factory decides each item's wrapper type. GetLayoutAttributes
					// relies on layout attributes coming back as StandardLayoutAttributesElement.
					mEntryA=GetArrayElement<Element>("A",false,true,false,ElementFactories.AttributesElementFactory);
				}
				return mEntryA;
			}
			set{
				mEntryA=SetArrayElement<Element>("A",false,true,false,ElementFactories.AttributesElementFactory,value);
			}
		}
		public Element EntryC{
			get{
				if(mEntryC==null){
					// A name is wrapped directly in a plain Element around the unresolved atom,
					// and an array is wrapped as an ArrayElement. Any other kind of value leaves
					// the field null.
					Atom atom=DictAtom["C"];
					Atom test=Host.Resolve(atom);
					if(test!=null){
						if(test is NameAtom){
							mEntryC=new Element(atom,Host);
						}else if(test is ArrayAtom){
							mEntryC=GetArrayElement<Element>("C",false,false,false,ElementFactories.AutodetectFactory);
						}
					}
				}
				return mEntryC;
			}
			set{
				// A name-valued element is stored as a single element. Any other non-null value is
				// passed on as ArrayElement<Element>.
				if(value!=null && value.Atom is NameAtom){
					mEntryC=SetElement<Element>("C",false,ElementFactories.AutodetectFactory,value);
				}else if(value!=null){
					mEntryC=SetArrayElement<Element>("C",false,false,false,ElementFactories.AutodetectFactory,value as ArrayElement<Element>);
				}else if(value!=null){
					mEntryC=SetElement<Element>("C",false,ElementFactories.AutodetectFactory,value);
				}else{
					mEntryC=SetElement<Element>("C",false,null,null);
				}
			}
		}
		public int? EntryR{
			get{
				// GetNum yields null when R is absent; Validate relies on this to skip the range
				// check.
				return GetNum("R");
			}
			set{
				SetNum("R",value);
			}
		}
		public string EntryT{
			get{
				return GetString("T");
			}
			set{
				SetString("T",value);
			}
		}
		public string EntryLang{
			get{
				return GetString("Lang");
			}
			set{
				SetString("Lang",value);
			}
		}
		public string EntryAlt{
			get{
				return GetString("Alt");
			}
			set{
				SetString("Alt",value);
			}
		}
		public string EntryE{
			get{
				return GetString("E");
			}
			set{
				SetString("E",value);
			}
		}
		public string EntryActualText{
			get{
				return GetString("ActualText");
			}
			set{
				SetString("ActualText",value);
			}
		}
		public ArrayElement<StructureElementElement> EntryRef{
			get{
				if(mEntryRef==null){
					// Ref items are wrapped directly as structure elements, without a factory.
					mEntryRef=GetArrayElement<StructureElementElement>("Ref",true,false,false,null);
				}
				return mEntryRef;
			}
			set{
				mEntryRef=SetArrayElement<StructureElementElement>("Ref",true,false,false,null,value);
			}
		}
		public ArrayElement<FileSpecificationElement> EntryAF{
			get{
				if(mEntryAF==null){
					mEntryAF=GetArrayElement<FileSpecificationElement>("AF",false,false,false,ElementFactories.FileSpecificationFactory);
				}
				return mEntryAF;
			}
			set{
				mEntryAF=SetArrayElement<FileSpecificationElement>("AF",false,false,false,ElementFactories.FileSpecificationFactory,value);
			}
		}
		public NamespaceElement EntryNS{
			get{
				if(mEntryNS==null){
					mEntryNS=GetElement<NamespaceElement>("NS");
				}
				return mEntryNS;
			}
			set{
				mEntryNS=SetElement<NamespaceElement>("NS",true,null,value);
			}
		}
		public string EntryPhoneticAlphabet{
			get{
				return GetName("PhoneticAlphabet");
			}
			set{
				SetName("PhoneticAlphabet",value);
			}
		}
		public string EntryPhoneme{
			get{
				return GetString("Phoneme");
			}
			set{
				SetString("Phoneme",value);
			}
		}
		#endregion
		#region BBox
		/// <summary>
		/// The BBox of the element's layout attributes; an empty rectangle when it has none.
		/// </summary>
		public XRect GetBBox(){
			// Only the first layout attributes object is consulted. With no such object, or no
			// BBox in it, a default XRect is returned.
			StandardLayoutAttributesElement layout=GetLayoutAttributes();
			if(layout!=null && layout.EntryBBox!=null){
				return layout.EntryBBox.GetRect();
			}
			return new XRect();
		}
		/// <summary>
		/// Sets the BBox of the element's layout attributes, adding layout attributes where it has
		/// none, and returns those attributes.
		/// </summary>
		public StandardLayoutAttributesElement SetBBox(XRect rect){
			StandardLayoutAttributesElement layout=GetLayoutAttributes();
			// An existing layout attributes object is reused and its BBox replaced. Otherwise a
			// new indirect one with O set to Layout is created. A direct A array is created if
			// absent, and the new object is appended after any other attributes.
			if(layout==null){
				// Attributes are added as indirect objects, as EntryA reads them.
				layout=new StandardLayoutAttributesElement(this,CreationOptions.Indirect);
				layout.EntryO="Layout";
				if(EntryA==null){
					EntryA=new ArrayElement<Element>(this,CreationOptions.Direct);
				}
				EntryA.Add(layout);
			}
			// The rectangle is converted to an array atom and wrapped in the layout object's
			// document.
			layout.EntryBBox=new RectangleElement(ArrayAtom.FromXRect(rect),layout.Host);
			return layout;
		}
		private StandardLayoutAttributesElement GetLayoutAttributes(){
			if(EntryA!=null){
				// The first match in array order is returned; any later layout attribute objects
				// are ignored.
				foreach(Element attributes in EntryA){
					if(attributes is StandardLayoutAttributesElement){
						return (StandardLayoutAttributesElement)attributes;
					}
				}
			}
			return null;
		}
		#endregion
		#region ClearCache
		public override void ClearCache(){
			// After clearing, the next read of each cached entry rebuilds its wrapper from the
			// dictionary.
			base.ClearCache();
			mEntryP=null;
			mEntryPg=null;
			mEntryK=null;
			mEntryA=null;
			mEntryC=null;
			mEntryRef=null;
			mEntryAF=null;
			mEntryNS=null;
		}
		#endregion
		/// <summary>
		/// This is the debugger view named by the DebuggerTypeProxy attribute; the debugger
		/// constructs it with the element being inspected.
		/// </summary>
		private sealed class StructureElementElementProxy{
			private StructureElementElement mElement;
			public StructureElementElementProxy(StructureElementElement element){
				mElement=element;
			}
		}
	}
}
