/*
 * Describes a color space stored as an array rather than a dictionary. Positions 1, 2 and 3 hold
 * the base color space, the highest index and the lookup data. None of them is cached, so each
 * read goes back to the array and this type needs no ClearCache override.
 */
using System;
using WebAlvetor.ABCpdf13.Atoms;
namespace WebAlvetor.ABCpdf13.Elements {
	public class IndexedColorSpaceElement: ColorSpaceElement {
		public IndexedColorSpaceElement() { }
		public IndexedColorSpaceElement(Atom atom,Objects.IndirectObject host):this() { if(!Assign(atom,host)) throw new ArgumentException(am.bkh(-420744256)); }
		public IndexedColorSpaceElement(Objects.IndirectObject obj):this() { if(!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
		public IndexedColorSpaceElement(Element relation,CreationOptions options=CreationOptions.Default):this() {
			if(options==CreationOptions.Indirect) Indirect=true;
			if(options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion result=base.GetEntryVersion(entry);
			if(result!=PDFVersion.None) return result;
			// Every entry the base class does not recognise maps to PDF10 through the default
			// branch.
			switch(entry) { default: return PDFVersion.PDF10; }
		}
		public override void Validate(Validation validation) {
			try {
				if(!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext=validation;
				validation.Start(am.bkh(-420795055));
				ColorSpaceElement temp_base;
				temp_base=EntryBaseColorSpace;
				if(temp_base==null) validation.ReportMissingRequiredEntry();
				if(temp_base!=null) temp_base.Validate(validation);
				
				validation.Start(am.bkh(-420794694));
				if(EntryHiVal==null) validation.ReportMissingRequiredEntry();
				// The highest index must lie between 0 and 255 inclusive. For example, 255 passes
				// while 256 or -1 is reported as incorrect, and a null value is reported only as
				// missing.
				if(EntryHiVal!=null && (EntryHiVal<0 || EntryHiVal>255)) validation.ReportIncorrectEntryValue(am.bkh(-420794694));
				
				validation.Start(am.bkh(-420794698));
				Element temp_element;
				temp_element=EntryLookup;
				if(temp_element==null) validation.ReportMissingRequiredEntry();
				if(temp_element!=null) temp_element.Validate(validation);
				} catch(Exception ex) {
					validation.ReportException(this,ex);
				} finally {
					ValidationContext=null;validation.Finish(this);
				}
		}
		public ColorSpaceElement EntryBaseColorSpace { 
			// The element is addressed by array position 1 instead of by dictionary key, and
			// ColorSpaceFactory builds it.
			get { return GetElement<ColorSpaceElement>(1,false,ElementFactories.ColorSpaceFactory); }
			set { SetElement<ColorSpaceElement>(1,false,ElementFactories.ColorSpaceFactory,value); } }
		public int? EntryHiVal { 
			// Position 2 is read from ArrayAtom as a nullable integer.
			get { return GetNum(ArrayAtom,2); }
			set { SetNum(ArrayAtom,2,value); } }
		public Element EntryLookup { 
			// The lookup is typed as Element, and its concrete type is left to
			// IndexedColorSpaceLookupFactory.
			get { return GetElement<Element>(3,false,ElementFactories.IndexedColorSpaceLookupFactory); }
			set { SetElement<Element>(3,false,ElementFactories.IndexedColorSpaceLookupFactory,value); } }
	}
}
