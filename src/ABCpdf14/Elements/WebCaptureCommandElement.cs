using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements {
// ab:code:hints::elementClass::WebCaptureCommandElement::This element represents a line in a list of WebCapture Commands
// ab:code:hints::failNotification::WebCaptureCommand failure::The column %s %s incorrect : "%s".::Throw Fail
public class WebCaptureCommandElement:Element{
// ab:code:hints::elementMethod::WebCaptureCommandElement::Construct a new empty object. This may then be used with Assign or Create.
		public WebCaptureCommandElement() {
			// Command elements default to indirect objects unless the relation constructor is
			// given Direct.
			Indirect=true;
		}
// ab:code:hints::elementMethod::WebCaptureCommandElement::Construct a new object from an existing atom and host. This will be either a DictAtom or StreamAtom.
		public WebCaptureCommandElement(Atom atom,IndirectObject host):this() {
			if(!Assign(atom,host)) throw new ArgumentException("Unable to assign the atom to this element.");
		}
// ab:code:hints::elementMethod::WebCaptureCommandElement::Construct a new object from an existing object. Assignment will only succeed if obj applies for this element type.
		public WebCaptureCommandElement(IndirectObject obj):this() {
			if(!Assign(obj)) throw new ArgumentException("Unable to assign the object to this element.");
		}
// ab:code:hints::elementMethod::WebCaptureCommandElement::Construct a new object as part of a relation. The element will be assigned to the same host as its parent.
// ab:code:hints::elementMethodParam::WebCaptureCommandElement::relation::Parent element.
// ab:code:hints::elementMethodParam::WebCaptureCommandElement::options::Creation options.
		public WebCaptureCommandElement(Element relation,CreationOptions options=CreationOptions.Default):this() {
			if(options==CreationOptions.Indirect) Indirect=true;
			if(options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}
// ab:code:hints::elementMethod::WebCaptureCommandElement::Assign :- Assigns the element.
// ab:code:hints::elementMethodParam::WebCaptureCommandElement::Assign::atom::Supplied atom.
// ab:code:hints::elementMethodParam::WebCaptureCommandElement::Assign::host::Supplied host.
		public override bool Assign(Atom atom,IndirectObject host) {
			if(!base.Assign(atom,host)) return false;
			if(!(Atom is DictAtom)) return false;
			return true;
		}
// ab:code:hints::elementMethod::WebCaptureCommandElement::Clone returns a clone of the element. Element intended for an object stream will be indirect.
// ab:code:hints::elementMethodReturns::WebCaptureCommandElement::object::Cloned element.
		public override object Clone(){return Element.Clone<WebCaptureCommandElement>(this,Indirect);}
#region -=+GETREQUIREDENTRIES+=-
		internal override void GetRequiredEntries(List<String> entries) {
			base.GetRequiredEntries(entries);
			// URL is the only required entry added here.
			entries.AddRange(new String[] {"URL"});
		}
#endregion
#region -=+GETENTRYVERSION+=-
		public override PDFVersion GetEntryVersion(String entry) {
			PDFVersion result=base.GetEntryVersion(entry);
			if(result!=PDFVersion.Undefined) return result;
			switch(entry) {
			case "URL":
			case "L":
			case "F":
			case "P":
			case "CT":
			case "H":
			case "S":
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
				validation.Start("URL");
				// Only the presence of URL is checked, not its form.
				if(EntryURL==null) validation.ReportMissingRequiredEntry();
				validation.Start("L");
				// L and F are read to catch a non-numeric value; their values are not
				// range-checked.
				_=EntryL;
				validation.Start("F");
				_=EntryF;
				validation.Start("P");
				{
					Element element=EntryP;
					// When P is a string its text is read into entry, so both the string form and
					// a stream form go through validation.
					if(element!=null && element.Atom is StringAtom) entry=((StringAtom)element.Atom).Text;
					if(element!=null) element.Validate(validation);
				}
				validation.Start("CT");
				// CT and H are read but their values are not checked.
				entry=EntryCT;
				validation.Start("H");
				entry=EntryH;
				validation.Start("S");
				{
					WebCaptureCommandSettingsElement element=EntryS;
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
// ab:code:hints::property::WebCaptureCommandElement::EntryURL::URL
		public String EntryURL{
			get{return GetString("URL");}
			set{SetString("URL",value);}
		}
// ab:code:hints::property::WebCaptureCommandElement::EntryL::The level index in the state tree of the capture command. In Acrobat´s Catalog Search view, the selected level is .AcroformCachingonly
		public int? EntryL{
			get{return GetNum("L");}
			set{SetNum("L",value);}
		}
// ab:code:hints::property::WebCaptureCommandElement::EntryF::Position index of the capture command within the queue of commands at its current level in the state tree .AcroformCachingonly
		public int? EntryF{
			get{return GetNum("F");}
			set{SetNum("F",value);}
		}
// ab:code:hints::property::WebCaptureCommandElement::EntryP::Persistence record for web capture operations performed in previous sessions or null. Q.V. WebCapturePersistence .AcroformCachingonly
		public Element EntryP{
			get{
				if(mEntryP==null) {
					Atom atom=DictAtom[AtomNames.P];
					// The entry is resolved through the host so an indirect reference is followed
					// before its type is tested.
					Atom hostAtom=Host.Resolve(atom);
					if(hostAtom!=null) {
						// A string P is wrapped as a plain Element; any other resolved value is
						// loaded as a stream.
						if(hostAtom is StringAtom) mEntryP=new Element(atom,Host);
						else mEntryP=GetElement<StreamElement>("P",true,null);
					}
				}
				// A missing P leaves the cache null, so each access looks up the dictionary again.
				return mEntryP;
			}
			set{
				// A string value is stored direct, while a stream or any other element is stored
				// indirect.
				if(value!=null && value.Atom is StringAtom) {
					mEntryP=SetElement<Element>("P",false,ElementFactories.AutodetectFactory,value);
				}else if(value is StreamElement) {
					mEntryP=SetElement<StreamElement>("P",true,null,value as StreamElement);
				}else if(value!=null) {
					mEntryP=SetElement<Element>("P",true,ElementFactories.AutodetectFactory,value);
				}else mEntryP=SetElement<Element>("P",false,null,null);
			}
		}
// ab:code:hints::property::WebCaptureCommandElement::EntryCT::The MIME type for the contents of the captured document, such as "text/html" or "image/jpeg" .AcroformCachingonly
		public String EntryCT{
			get{return GetString("CT");}
			set{SetString("CT",value);}
		}
// ab:code:hints::property::WebCaptureCommandElement::EntryH::Phase of the web capture operation .AcroformCachingonly
		public String EntryH{
			get{return GetString("H");}
			set{SetString("H",value);}
		}
// ab:code:hints::property::WebCaptureCommandElement::EntryS::WebCaptureCommandSettings
		public WebCaptureCommandSettingsElement EntryS{
			get{
				if(mEntryS==null) mEntryS=GetElement<WebCaptureCommandSettingsElement>("S",false,null);
				return mEntryS;
			}
			set{mEntryS=SetElement<WebCaptureCommandSettingsElement>("S",false,null,value);}
		}

#region -=+CLEARCACHE+=-
		/// <summary>
		/// Both cached children are dropped so the next access rebuilds them from the dictionary.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryP=null;
			mEntryS=null;
		}
#endregion

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]protected Element mEntryP;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]protected WebCaptureCommandSettingsElement mEntryS;
	}
}
