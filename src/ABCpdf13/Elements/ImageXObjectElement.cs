/*
 * Wraps an image XObject dictionary and exposes each of its entries as a typed property. Each
 * property reads and writes the underlying dictionary through the base class's GetName, GetNum,
 * GetBool, GetString and GetElement helpers. Entries that hold child elements are cached in
 * protected fields: they are filled on first read, replaced on every set, and emptied by
 * ClearCache. GetRequiredEntries and GetEntryVersion ask the base class first and then add this
 * type's own keys. Validate walks the entries in a fixed order and calls validation.Start with
 * each key before checking it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
namespace WebAlvetor.ABCpdf13.Elements {
	public class ImageXObjectElement: XObjectElement {
		/// <summary>
		/// Every constructor below chains here, so a new image starts indirect. Only
		/// CreationOptions.Direct on the relation constructor turns that off.
		/// </summary>
		public ImageXObjectElement() { Indirect=true; }
		/// <summary>
		/// If Assign rejects the atom, the constructor throws ArgumentException instead of
		/// returning an unbound element.
		/// </summary>
		public ImageXObjectElement(Atom atom,Objects.IndirectObject host):this() { if(!Assign(atom,host)) throw new ArgumentException(am.bkh(-420744256)); }
		public ImageXObjectElement(Objects.IndirectObject obj):this() { if(!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
		/// <summary>
		/// The new image is created in relation's host. CreationOptions.Default leaves the Indirect
		/// value set by the parameterless constructor, and the flag is settled before Create is
		/// called.
		/// </summary>
		public ImageXObjectElement(Element relation,CreationOptions options=CreationOptions.Default):this() {
			if(options==CreationOptions.Indirect) Indirect=true;
			if(options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}
		/// <summary>
		/// Passes the current Indirect flag to the shared Clone helper together with this element.
		/// </summary>
		public override object Clone() { return Clone(this,Indirect); }
		/// <summary>
		/// Adds nine keys after those the base class supplies. They are the keys read by
		/// EntrySubtype, EntryWidth, EntryHeight, EntryColorSpace, EntryBitsPerComponent,
		/// EntryMask, EntrySMaskInData, EntryName and EntryStructParent.
		/// </summary>
		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				am.bkh(-420772616),
				am.bkh(-420763248),
				am.bkh(-420763252),
				am.bkh(-420759576),
				am.bkh(-420763143),
				am.bkh(-420762931),
				am.bkh(-420795098),
				am.bkh(-420805212),
				am.bkh(-420743809)
			});
		}
		/// <summary>
		/// A non-None answer from the base class wins. Otherwise the key is matched against this
		/// type's entries, for example the EntrySMaskInData key gives PDF15 and the EntryName key
		/// gives PDF10 combined with the PDF20Deprecated flag. An unmatched key falls through and
		/// returns the base result, PDFVersion.None.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion result=base.GetEntryVersion(entry);
			if(result!=PDFVersion.None) return result;
			if(entry==am.bkh(-420772616)) return PDFVersion.PDF10;
			if(entry==am.bkh(-420763248)) return PDFVersion.PDF10;
			if(entry==am.bkh(-420763252)) return PDFVersion.PDF10;
			if(entry==am.bkh(-420759576)) return PDFVersion.PDF10;
			if(entry==am.bkh(-420763143)) return PDFVersion.PDF10;
			if(entry==am.bkh(-420795116)) return PDFVersion.PDF11;
			if(entry==am.bkh(-420762915)) return PDFVersion.PDF10;
			if(entry==am.bkh(-420762931)) return PDFVersion.PDF13;
			if(entry==am.bkh(-420795135)) return PDFVersion.PDF10;
			if(entry==am.bkh(-420795037)) return PDFVersion.PDF10;
			if(entry==am.bkh(-420795022)) return PDFVersion.PDF13;
			if(entry==am.bkh(-420763084)) return PDFVersion.PDF14;
			if(entry==am.bkh(-420795098)) return PDFVersion.PDF15;
			if(entry==am.bkh(-420805212)) return PDFVersion.PDF10|PDFVersion.PDF20Deprecated;
			if(entry==am.bkh(-420743809)) return PDFVersion.PDF13;
			if(entry==am.bkh(-420805436)) return PDFVersion.PDF13;
			if(entry==am.bkh(-420795699)) return PDFVersion.PDF12|PDFVersion.PDF20Deprecated;
			if(entry==am.bkh(-420746297)) return PDFVersion.PDF14;
			if(entry==am.bkh(-420743704)) return PDFVersion.PDF15;
			if(entry==am.bkh(-420795654)) return PDFVersion.PDF17Extension3;
			if(entry==am.bkh(-420790374)) return PDFVersion.PDF17Extension3;
			if(entry==am.bkh(-420763107)) return PDFVersion.PDF14;
			return result;
		}
		/// <summary>
		/// The return inside the try still runs the finally block, so Finish is called and
		/// ValidationContext is cleared even when Start(this) refuses this element. Any exception
		/// thrown while checking is passed to ReportException instead of propagating to the caller.
		/// </summary>
		public override void Validate(Validation validation) {
			try {
				if(!validation.Start(this)) return;
				base.Validate(validation);
				// ValidationContext is set after base.Validate, so the indirect-object reports and
				// the array wrappers below use this validation.
				ValidationContext=validation;
				validation.Start(am.bkh(-420772616));
				string temp_string;
				temp_string=EntrySubtype;
				if(temp_string==null) validation.ReportMissingRequiredEntry();
				// A null subtype is reported once, as missing. The null guard stops it being
				// reported a second time as an incorrect value.
				if(temp_string!=am.bkh(-420743785) && temp_string!=null) validation.ReportIncorrectEntryValue(temp_string);
				
				validation.Start(am.bkh(-420763248));
				if(EntryWidth==null) validation.ReportMissingRequiredEntry();
				
				validation.Start(am.bkh(-420763252));
				if(EntryHeight==null) validation.ReportMissingRequiredEntry();
				
				validation.Start(am.bkh(-420759576));
				ColorSpaceElement temp_colorspace;
				temp_colorspace=EntryColorSpace;
				if(temp_colorspace!=null) temp_colorspace.Validate(validation);
				
				validation.Start(am.bkh(-420795116));
				temp_string=EntryIntent;
				// EntryIntent is optional, so null passes. Any other value must match one of four
				// fixed names.
				if(temp_string!=am.bkh(-420794967) && temp_string!=am.bkh(-420794988) && temp_string!=am.bkh(-420743654) && temp_string!=am.bkh(-420794893) && temp_string!=null) validation.ReportIncorrectEntryValue(temp_string);
				
				validation.Start(am.bkh(-420762915));
				bool? temp_bool=EntryImageMask;
				
				validation.Start(am.bkh(-420762931));
				Element temp_element;
				temp_element=EntryMask;
				if(temp_element!=null && temp_element.GetType().IsGenericType && temp_element.GetType().GetGenericTypeDefinition()==typeof(AtomicArrayElement<>)) {
					IList<double> array=(IList<double>)temp_element;
					if(array!=null) for(int i=0,ni=array.Count;i<ni;i++) { double value=array[i]; }
				}
				// EntryMask resolves either to a numeric array element or to an image element, and
				// whichever form it takes validates itself.
				if(temp_element!=null) if(temp_element!=null) temp_element.Validate(validation);
				
				validation.Start(am.bkh(-420795135));
				IList<double> temp_ilist;
				temp_ilist=EntryDecode;
				// The EntryDecode getter just above filled mEntryDecode, so it is not null here.
				// The wrapper holds ValidationContext only while the values are read, and the
				// finally resets it even if a read throws.
				if(temp_ilist!=null) { int num_items=temp_ilist.Count; mEntryDecode.ValidationContext=ValidationContext; try { for(int i=0;i<num_items;i++) { double value=temp_ilist[i]; } } finally { mEntryDecode.ValidationContext=null; } }
				
				validation.Start(am.bkh(-420795037));
				bool? temp_pobool=EntryInterpolate;
				
				validation.Start(am.bkh(-420795022));
				ArrayElement<AlternateImageElement> arrayitem=EntryAlternates;
				// The same scoping applies to the alternates array. Each non-null item validates
				// itself, and null items are skipped.
				if(arrayitem!=null) { int num_items=arrayitem.Count; mEntryAlternates.ValidationContext=ValidationContext; try { for(int i=0;i<num_items;i++) { AlternateImageElement item=arrayitem[i]; if(item!=null) item.Validate(validation); } } finally { mEntryAlternates.ValidationContext=null; } }
				
				validation.Start(am.bkh(-420763084));
				ImageXObjectElement temp_soe;
				temp_soe=EntrySMask;
				if(temp_soe!=null) {
					// A soft-mask image without a Ref is reported as not indirect, but it is still
					// validated.
					if(temp_soe.Ref==null && ValidationContext!=null) ValidationContext.ReportNotIndirectObject();
					temp_soe.Validate(validation);
				}
				
				validation.Start(am.bkh(-420795098));
				int? temp_int_nullable=EntrySMaskInData;
				
				validation.Start(am.bkh(-420805212));
				string name;
				name=EntryName;
				
				validation.Start(am.bkh(-420743809));
				int? structparent=EntryStructParent;
				
				validation.Start(am.bkh(-420805436));
				string id;
				id=EntryID;
				
				validation.Start(am.bkh(-420795699));
				OpiVersionElement opiorversion;
				opiorversion=EntryOPI;
				if(opiorversion!=null) opiorversion.Validate(validation);
				
				validation.Start(am.bkh(-420746297));
				MetadataStreamElement temp_mdse;
				temp_mdse=EntryMetadata;
				if(temp_mdse!=null) {
					// Metadata follows the same rule as EntrySMask: it is reported when it has no
					// Ref, then validated anyway.
					if(temp_mdse.Ref==null && ValidationContext!=null) ValidationContext.ReportNotIndirectObject();
					temp_mdse.Validate(validation);
				}
				
				validation.Start(am.bkh(-420743704));
				Element temp_cgad;
				temp_cgad=EntryOC;
				if(temp_cgad!=null) if(temp_cgad!=null) temp_cgad.Validate(validation);
				
				validation.Start(am.bkh(-420795654));
				MeasureElement measure;
				measure=EntryMeasure;
				if(measure!=null) measure.Validate(validation);
				
				validation.Start(am.bkh(-420790374));
				PointDataElement ptdata;
				ptdata=EntryPtData;
				if(ptdata!=null) ptdata.Validate(validation);
				
				validation.Start(am.bkh(-420763107));
				IList<double> temp_nl;
				temp_nl=EntryMatte;
				if(temp_nl!=null) { int num_items=temp_nl.Count; mEntryMatte.ValidationContext=ValidationContext; try { for(int i=0;i<num_items;i++) { double value=temp_nl[i]; } } finally { mEntryMatte.ValidationContext=null; } }
				
				validation.Start(am.bkh(-420763143));
				int? bits=EntryBitsPerComponent;
				// The compression type of this element's stream object drives the BitsPerComponent
				// checks below.
				Objects.CompressionType compressiontype=(StreamElement.Object as Objects.StreamObject).Compression;
				// BitsPerComponent may be absent only when ImageMask is true or the stream is
				// JPX-compressed.
				if(bits==null && temp_bool!=true && compressiontype!=Objects.CompressionType.Jpx) validation.ReportMissingRequiredEntry();
				
				// CCITT, JBIG2 or ImageMask true require 1 bit. A missing value is shown as 0, so it
				// is reported here as well as above, except for an image mask, where it may be absent.
				if((compressiontype==Objects.CompressionType.Ccitt || compressiontype==Objects.CompressionType.Jbig2 || temp_bool==true) && bits!=1 && !(bits==null && temp_bool==true)) validation.ReportIncorrectEntryValue((bits??0).ToString());
				// RunLength and Jpeg images need exactly 8 bits. For example, a Jpeg image with no
				// BitsPerComponent and no ImageMask gets a missing-entry report and also an
				// incorrect value of 0.
				if((compressiontype==Objects.CompressionType.RunLength || compressiontype==Objects.CompressionType.Jpeg) && bits!=8) validation.ReportIncorrectEntryValue((bits??0).ToString());
				} catch(Exception ex) {
					validation.ReportException(this,ex);
				} finally {
					ValidationContext=null;validation.Finish(this);
				}
		}
		/// <summary>
		/// Scalar entries like this one have no cache field: every get and set goes straight to the
		/// dictionary.
		/// </summary>
		public string EntrySubtype { 
			get { return GetName(am.bkh(-420772616)); }
			set { SetName(am.bkh(-420772616),value); } }
		public int? EntryWidth { 
			get { return GetNum(am.bkh(-420763248)); }
			set { SetNum(am.bkh(-420763248),value); } }
		public int? EntryHeight { 
			get { return GetNum(am.bkh(-420763252)); }
			set { SetNum(am.bkh(-420763252),value); } }
			/// <summary>
			/// Cache for EntryColorSpace, which ColorSpaceFactory builds on first read. ClearCache
			/// resets it.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ColorSpaceElement mEntryColorSpace;
		public ColorSpaceElement EntryColorSpace { 
			// A missing entry leaves the field null, so the lookup is repeated on every read until
			// an entry exists.
			get { return mEntryColorSpace ?? (mEntryColorSpace=GetElement<ColorSpaceElement>(am.bkh(-420759576),false,ElementFactories.ColorSpaceFactory));	}
			set { mEntryColorSpace=SetElement<ColorSpaceElement>(am.bkh(-420759576),false,ElementFactories.ColorSpaceFactory,value); } }
		public int? EntryBitsPerComponent { 
			get { return GetNum(am.bkh(-420763143)); }
			set { SetNum(am.bkh(-420763143),value); } }
		public string EntryIntent { 
			get { return GetName(am.bkh(-420795116)); }
			set { SetName(am.bkh(-420795116),value); } }
		public bool? EntryImageMask { 
			get { return GetBool(am.bkh(-420762915)); }
			set { SetBool(am.bkh(-420762915),value); } }
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryMask;
		public Element EntryMask { 
			// The raw atom goes through Host.Resolve before its type is tested. An array becomes a
			// numeric array element, any other non-null atom becomes an image XObject, and a
			// missing entry leaves the cache null.
			get { if(mEntryMask==null) {
					Atom temp_tba=DictAtom[am.bkh(-420762931)];
					Atom temp_ttt=Host.Resolve(temp_tba);
					if(temp_ttt!=null) {
						if(temp_ttt is ArrayAtom) mEntryMask=GetAtomicArrayElement<double>(am.bkh(-420762931),false,AtomicTypes.Numbers); else mEntryMask=GetElement<ImageXObjectElement>(am.bkh(-420762931),true,null);
					}
				} return mEntryMask;	}
			// The storage is chosen by the value's runtime type. A numeric array is stored as an
			// atomic array, an image element with the flag true, and any other element through
			// AutodetectFactory. Null is passed to SetElement with no factory.
			set { { if(value is AtomicArrayElement<double>) mEntryMask=SetAtomicArrayElement<double>(am.bkh(-420762931),AtomicTypes.Numbers,value as AtomicArrayElement<double>,value as IList<double>); else if(value is ImageXObjectElement) mEntryMask=SetElement<ImageXObjectElement>(am.bkh(-420762931),true,null,value as ImageXObjectElement); else if(value!=null)  mEntryMask=SetElement<Element>(am.bkh(-420762931),true,ElementFactories.AutodetectFactory,value); else mEntryMask=SetElement<Element>(am.bkh(-420762931),false,null,null);		} } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryDecode;
		public IList<double> EntryDecode { 
			get { return mEntryDecode ?? (mEntryDecode=GetAtomicArrayElement<double>(am.bkh(-420795135),false,AtomicTypes.Numbers));	}
			// The current cached wrapper is passed along with the new values, and the result
			// replaces the cache.
			set { mEntryDecode=SetAtomicArrayElement<double>(am.bkh(-420795135),AtomicTypes.Numbers,mEntryDecode,value); } }
		public bool? EntryInterpolate { 
			get { return GetBool(am.bkh(-420795037)); }
			set { SetBool(am.bkh(-420795037),value); } }
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<AlternateImageElement> mEntryAlternates;
		public ArrayElement<AlternateImageElement> EntryAlternates { 
			get { return mEntryAlternates ?? (mEntryAlternates=GetArrayElement<AlternateImageElement>(am.bkh(-420795022),false,false,false,null));	}
			set { mEntryAlternates=SetArrayElement<AlternateImageElement>(am.bkh(-420795022),false,false,false,null,value); } }
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ImageXObjectElement mEntrySMask;
		public ImageXObjectElement EntrySMask { 
			// Like the image form of EntryMask, this entry is set with the flag true, and Validate
			// reports a soft mask that has no Ref.
			get { return mEntrySMask ?? (mEntrySMask=GetElement<ImageXObjectElement>(am.bkh(-420763084),true,null)); }
			set { mEntrySMask=SetElement<ImageXObjectElement>(am.bkh(-420763084),true,null,value); } }
		public int? EntrySMaskInData { 
			get { return GetNum(am.bkh(-420795098)); }
			set { SetNum(am.bkh(-420795098),value); } }
		public string EntryName { 
			get { return GetName(am.bkh(-420805212)); }
			set { SetName(am.bkh(-420805212),value); } }
		public int? EntryStructParent { 
			get { return GetNum(am.bkh(-420743809)); }
			set { SetNum(am.bkh(-420743809),value); } }
		public string EntryID { 
			// Unlike the name-valued entries, this one is read and written with GetString and
			// SetString.
			get { return GetString(am.bkh(-420805436)); }
			set { SetString(am.bkh(-420805436),value); } }
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected OpiVersionElement mEntryOPI;
		public OpiVersionElement EntryOPI { 
			get { return mEntryOPI ?? (mEntryOPI=GetElement<OpiVersionElement>(am.bkh(-420795699),false,null));	}
			set { mEntryOPI=SetElement<OpiVersionElement>(am.bkh(-420795699),false,null,value); } }
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryOC;
		public Element EntryOC { 
			get { if(mEntryOC==null) {
					Atom temp_tba=DictAtom[am.bkh(-420743704)];
					Atom temp_ttt=Host.Resolve(temp_tba);
					if(temp_ttt!=null) {
						// A resolved dictionary whose type key holds one particular name becomes
						// an OptionalContentGroupElement. Any other non-null atom, including one
						// that is not a dictionary, is wrapped as an
						// OptionalContentMembershipElement.
						if(temp_ttt is DictAtom && ((temp_ttt as DictAtom)[am.bkh(-420760090)] is NameAtom && ((temp_ttt as DictAtom)[am.bkh(-420760090)] as NameAtom).Text==am.bkh(-420743206))) mEntryOC=GetElement<OptionalContentGroupElement>(am.bkh(-420743704),false,null); else mEntryOC=GetElement<OptionalContentMembershipElement>(am.bkh(-420743704),false,null);
					}
				} return mEntryOC;	}
			// The element is stored according to its runtime type. Anything other than the two
			// optional-content types goes through AutodetectFactory, and null is passed with no
			// factory.
			set { { if(value is OptionalContentGroupElement) mEntryOC=SetElement<OptionalContentGroupElement>(am.bkh(-420743704),false,null,value as OptionalContentGroupElement); else if(value is OptionalContentMembershipElement) mEntryOC=SetElement<OptionalContentMembershipElement>(am.bkh(-420743704),false,null,value as OptionalContentMembershipElement); else if(value!=null)  mEntryOC=SetElement<Element>(am.bkh(-420743704),false,ElementFactories.AutodetectFactory,value); else mEntryOC=SetElement<Element>(am.bkh(-420743704),false,null,null);		} } }
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected MeasureElement mEntryMeasure;
		public MeasureElement EntryMeasure {
			get { return mEntryMeasure ?? (mEntryMeasure=GetElement<MeasureElement>(am.bkh(-420795654),false,ElementFactories.MeasureElementFactory)); }
			set { mEntryMeasure=SetElement<MeasureElement>(am.bkh(-420795654),false,ElementFactories.MeasureElementFactory,value); } }
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected PointDataElement mEntryPtData;
		public PointDataElement EntryPtData {
			get { return mEntryPtData ?? (mEntryPtData=GetElement<PointDataElement>(am.bkh(-420790374),false,null)); }
			set { mEntryPtData=SetElement<PointDataElement>(am.bkh(-420790374),false,null,value); } }
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryMatte;
		public IList<double> EntryMatte { 
			get { return mEntryMatte ?? (mEntryMatte=GetAtomicArrayElement<double>(am.bkh(-420763107),false,AtomicTypes.Numbers));	}
			set { mEntryMatte=SetAtomicArrayElement<double>(am.bkh(-420763107),AtomicTypes.Numbers,mEntryMatte,value); } }
		/// <summary>
		/// Resets all ten cache fields declared above. A new cache field has to be reset here too,
		/// or it will survive a clear and keep serving stale data.
		/// </summary>
		public override void ClearCache() { base.ClearCache(); mEntryColorSpace=null; mEntryMask=null; mEntryDecode=null; mEntryAlternates=null; mEntrySMask=null; mEntryOPI=null; mEntryOC=null; mEntryMeasure=null; mEntryPtData=null; mEntryMatte=null; }
	}
}
