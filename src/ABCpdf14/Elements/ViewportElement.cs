using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements {
// ab:code:hints::elementClass::ViewportElement::For a geospatial feature or an aspect of a feature, a viewport is a defined area of interest. If a feature 
// ab:code:hints::failNotification::Viewport failure::The following viewport %s %s incorrect : "%s".::Throw Fail
public class ViewportElement:Element{
// ab:code:hints::elementMethod::ViewportElement::Construct a new empty object. This may then be used with Assign or Create.
		public ViewportElement() {
		}
// ab:code:hints::elementMethod::ViewportElement::Construct a new object from an existing atom and host. This will be either a DictAtom or StreamAtom.
		public ViewportElement(Atom atom,IndirectObject host):this() {
			if(!Assign(atom,host)) throw new ArgumentException("Unable to assign the atom to this element.");
		}
// ab:code:hints::elementMethod::ViewportElement::Construct a new object from an existing object. Assignment will only succeed if obj applies for this element type.
		public ViewportElement(IndirectObject obj):this() {
			if(!Assign(obj)) throw new ArgumentException("Unable to assign the object to this element.");
		}
// ab:code:hints::elementMethod::ViewportElement::Construct a new object as part of a relation. The element will be assigned to the same host as its parent.
// ab:code:hints::elementMethodParam::ViewportElement::relation::Parent element.
// ab:code:hints::elementMethodParam::ViewportElement::options::Creation options.
		public ViewportElement(Element relation,CreationOptions options=CreationOptions.Default):this() {
			if(options==CreationOptions.Indirect) Indirect=true;
			if(options==CreationOptions.Direct) Indirect=false;
			// The new element is created in the same host as relation.
			Create(relation.Host);
		}
// ab:code:hints::elementMethod::ViewportElement::Assign :- Assigns the element.
// ab:code:hints::elementMethodParam::ViewportElement::Assign::atom::Supplied atom.
// ab:code:hints::elementMethodParam::ViewportElement::Assign::host::Supplied host.
		public override bool Assign(Atom atom,IndirectObject host) {
			if(!base.Assign(atom,host)) return false;
			if(!(Atom is DictAtom)) return false;
			return true;
		}
// ab:code:hints::elementMethod::ViewportElement::Clone returns a clone of the element. Element intended for an object stream will be indirect.
// ab:code:hints::elementMethodReturns::ViewportElement::object::Cloned element.
		public override object Clone(){return Element.Clone<ViewportElement>(this,Indirect);}
#region -=+GETREQUIREDENTRIES+=-
		internal override void GetRequiredEntries(List<String> entries) {
			base.GetRequiredEntries(entries);
			// BBox is the one entry this class adds as required; a viewport without it is reported
			// missing during validation.
			entries.AddRange(new String[] {"BBox"});
		}
#endregion
#region -=+GETENTRYVERSION+=-
		public override PDFVersion GetEntryVersion(String entry) {
			PDFVersion result=base.GetEntryVersion(entry);
			// Entries known to the base class keep the base version.
			if(result!=PDFVersion.Undefined) return result;
			switch(entry) {
			case "Type":
			case "BBox":
			case "Name":
			case "Measure":
				result=PDFVersion.PDF10;
				break;
			case "PtData": // ab:vcode:note::Introduced in PDF 1.7, ExtensionLevel 3," ISO32000-1:2008
				// PtData came with an extension level of 1.7, so it is flagged separately from the
				// other entries.
				result=PDFVersion.PDF17Extension3;
				break;
			}
			return result;
		}
#endregion
#region -=+VALIDATE+=-
		public override void Validate(Validation validation) {
			try {
				if(!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext=validation;
				String entry;
				// A missing Type passes; only a present value other than Viewport is reported.
				validation.Start("Type"); // ab:vcode:note::Table 261 Viewport dictionary Entries Required means only that the Type entry, if present, shall have the value Viewport.
				entry=EntryType;
				switch(entry) {
				case null:
				case "Viewport":
					break;
				default:
					validation.ReportIncorrectEntryValue(entry); // ab:vcode:fail:Type:The following viewport %s %s incorrect : "%s" :Entry is not null or "Viewport"
					break;
				}
				validation.Start("BBox"); // ab:vcode:note::The rectangle that specifies the extent of the viewport. 
				{
					RectangleElement element=EntryBBox;
					// A missing BBox is reported, and only a present rectangle is validated
					// further.
					if(element==null) validation.ReportMissingRequiredEntry();
					if(element!=null) element.Validate(validation);
				}
				validation.Start("Name"); // ab:vcode:note:: An optional description of the viewport.
				// Name is read but its value is not checked.
				entry=EntryName;
				validation.Start("Measure"); // ab:vcode:note:: A viewport can also have an optional Measure entry, which, if present, shall take precedence over any Measure dictionary assigned to be the value of the VP key of the page.
				{
					MeasureElement element=EntryMeasure;
					// Measure and PtData are optional, so each is validated only when present.
					if(element!=null) element.Validate(validation);
				}
				validation.Start("PtData"); // ab:vcode:note::An optional name tree that holds geospatial data says that this value should be the same as the point data dictionary Neatline for rectilinear viewports. In ABCpdf we follow the text as better informed over the table.
				{
					PointDataElement element=EntryPtData;
					if(element!=null) element.Validate(validation);
				}
			}catch(Exception e) {
				// Exceptions are reported against this element and ValidationContext is still
				// cleared afterwards.
				validation.ReportException(this,e);
				}finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}
#endregion
// ab:code:hints::property::ViewportElement::EntryType::
		public String EntryType{
			get{return GetName("Type");}
			set{SetName("Type",value);}
		}
// ab:code:hints::property::ViewportElement::EntryBBox::The rectangle that specifies the extent of the viewport. 
		public RectangleElement EntryBBox{
			get{
				// The rectangle wrapper is cached after first access until ClearCache runs.
				if(mEntryBBox==null) mEntryBBox=GetElement<RectangleElement>("BBox",false,null);
				return mEntryBBox;
			}
			set{mEntryBBox=SetElement<RectangleElement>("BBox",false,null,value);}
		}
// ab:code:hints::property::ViewportElement::EntryName::An optional description of the viewport.
		public String EntryName{
			get{return GetString("Name");}
			set{SetString("Name",value);}
		}
// ab:code:hints::property::ViewportElement::EntryMeasure:: A viewport can also have an optional Measure entry, which, if present, shall take precedence over any Measure dictionary assigned to be the value of the VP key of the page.
		public MeasureElement EntryMeasure{
			get{
				if(mEntryMeasure==null) mEntryMeasure=GetElement<MeasureElement>("Measure",false,ElementFactories.MeasureElementFactory);
				return mEntryMeasure;
			}
			set{mEntryMeasure=SetElement<MeasureElement>("Measure",false,ElementFactories.MeasureElementFactory,value);}
		}
// ab:code:hints::property::ViewportElement::EntryPtData::An optional name tree that holds geospatial data says that this value should be the same as the point data dictionary Neatline for rectilinear viewports. In ABCpdf we follow the text as better informed over the table.
		public PointDataElement EntryPtData{
			get{
				if(mEntryPtData==null) mEntryPtData=GetElement<PointDataElement>("PtData",false,null);
				return mEntryPtData;
			}
			set{mEntryPtData=SetElement<PointDataElement>("PtData",false,null,value);}
		}

#region -=+CLEARCACHE+=-
		/// <summary>
		/// All three cached child wrappers are dropped so they are rebuilt from the dictionary.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryBBox=null;
			mEntryMeasure=null;
			mEntryPtData=null;
		}
#endregion

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]protected RectangleElement mEntryBBox;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]protected MeasureElement mEntryMeasure;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]protected PointDataElement mEntryPtData;
	}
}
