using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements {
// ab:code:hints::elementClass::WatermarkAnnotationElement::A watermark annotation is intended to represent graphics such as a company logo or a "Confidential" stamp that are to be printed at a fixed size and position on a page.
// ab:code:hints::failNotification::Watermark annotation failure::The following watermark annotation %s %s incorrect : "%s".::Throw Fail
public class WatermarkAnnotationElement:AnnotationElement{
// ab:code:hints::elementMethod::WatermarkAnnotationElement::Construct a new empty object. This may then be used with Assign or Create.
		public WatermarkAnnotationElement() {
			// Watermark annotations default to indirect objects; the relation constructor can
			// still override this with Direct.
			Indirect=true;
		}
// ab:code:hints::elementMethod::WatermarkAnnotationElement::Construct a new object from an existing atom and host. This will be either a DictAtom or StreamAtom.
		public WatermarkAnnotationElement(Atom atom,IndirectObject host):this() {
			if(!Assign(atom,host)) throw new ArgumentException("Unable to assign the atom to this element.");
		}
// ab:code:hints::elementMethod::WatermarkAnnotationElement::Construct a new object from an existing object. Assignment will only succeed if obj applies for this element type.
		public WatermarkAnnotationElement(IndirectObject obj):this() {
			if(!Assign(obj)) throw new ArgumentException("Unable to assign the object to this element.");
		}
// ab:code:hints::elementMethod::WatermarkAnnotationElement::Construct a new object as part of a relation. The element will be assigned to the same host as its parent.
// ab:code:hints::elementMethodParam::WatermarkAnnotationElement::relation::Parent element.
// ab:code:hints::elementMethodParam::WatermarkAnnotationElement::options::Creation options.
		public WatermarkAnnotationElement(Element relation,CreationOptions options=CreationOptions.Default):this() {
			// Default keeps the indirect setting from the parameterless constructor.
			if(options==CreationOptions.Indirect) Indirect=true;
			if(options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}
// ab:code:hints::elementMethod::WatermarkAnnotationElement::Clone returns a clone of the element. Element intended for an object stream will be indirect.
// ab:code:hints::elementMethodReturns::WatermarkAnnotationElement::object::Cloned element.
		public override object Clone(){return Element.Clone<WatermarkAnnotationElement>(this,Indirect);}
#region -=+GETREQUIREDENTRIES+=-
		internal override void GetRequiredEntries(List<String> entries) {
			base.GetRequiredEntries(entries);
			// Subtype is added to the required entries of the base annotation.
			entries.AddRange(new String[] {"Subtype"});
		}
#endregion
#region -=+GETENTRYVERSION+=-
		public override PDFVersion GetEntryVersion(String entry) {
			PDFVersion result=base.GetEntryVersion(entry);
			if(result!=PDFVersion.Undefined) return result;
			switch(entry) {
			case "Subtype":
			case "FixedPrint":
				result=PDFVersion.PDF10;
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
				// Unlike the optional Type checks, a missing Subtype is reported as a missing
				// required entry.
				validation.Start("Subtype"); // ab:vcode:note:: The subtype is Watermark
				entry=EntrySubtype;
				switch(entry) {
				case null:
					validation.ReportMissingRequiredEntry();
					break;
				case "Watermark":
					break;
				default:
					// Only the exact name Watermark is accepted.
					validation.ReportIncorrectEntryValue(entry); // ab:vcode:fail:Subtype:The following watermark annotation %s %s incorrect : "%s" :Entry is "Watermark"
					break;
				}
				validation.Start("FixedPrint"); // ab:vcode:note::An optional fixed print dictionary specifying how the annotation shall behave when printed
				{
					FixedPrintElement element=EntryFixedPrint;
					// FixedPrint is optional and is validated only when present.
					if(element!=null) element.Validate(validation);
				}
			}catch(Exception e) {
				validation.ReportException(this,e);
				}finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}
#endregion
// ab:code:hints::property::WatermarkAnnotationElement::EntryFixedPrint::An optional fixed print dictionary specifying how the annotation shall behave when printed
		public FixedPrintElement EntryFixedPrint{
			get{
				// The fixed print wrapper is cached after first access.
				if(mEntryFixedPrint==null) mEntryFixedPrint=GetElement<FixedPrintElement>("FixedPrint",false,null);
				return mEntryFixedPrint;
			}
			set{mEntryFixedPrint=SetElement<FixedPrintElement>("FixedPrint",false,null,value);}
		}

#region -=+CLEARCACHE+=-
		/// <summary>
		/// The cached FixedPrint wrapper is dropped so it is reread next time.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryFixedPrint=null;
		}
#endregion

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]protected FixedPrintElement mEntryFixedPrint;
	}
}
