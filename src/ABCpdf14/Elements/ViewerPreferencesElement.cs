using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements {
// ab:code:hints::elementClass::ViewerPreferencesElement::Viewer preferences describe the document settings for the viewer.
// ab:code:hints::failNotification::Viewer preference failure::The following viewer preference %s %s incorrect : "%s".::Throw Fail
public class ViewerPreferencesElement:Element{
// ab:code:hints::elementMethod::ViewerPreferencesElement::Construct a new empty object. This may then be used with Assign or Create.
		public ViewerPreferencesElement() {
		}
// ab:code:hints::elementMethod::ViewerPreferencesElement::Construct a new object from an existing atom and host. This will be either a DictAtom or StreamAtom.
		public ViewerPreferencesElement(Atom atom,IndirectObject host):this() {
			// Assign rejects any atom that is not a dictionary, so a stream or array atom ends
			// construction with an exception instead of an element that half-works.
			if(!Assign(atom,host)) throw new ArgumentException("Unable to assign the atom to this element.");
		}
// ab:code:hints::elementMethod::ViewerPreferencesElement::Construct a new object from an existing object. Assignment will only succeed if obj applies for this element type.
		public ViewerPreferencesElement(IndirectObject obj):this() {
			// Only succeeds when the object's atom is a dictionary; any other object throws here.
			if(!Assign(obj)) throw new ArgumentException("Unable to assign the object to this element.");
		}
// ab:code:hints::elementMethod::ViewerPreferencesElement::Construct a new object as part of a relation. The element will be assigned to the same host as its parent.
// ab:code:hints::elementMethodParam::ViewerPreferencesElement::relation::Parent element.
// ab:code:hints::elementMethodParam::ViewerPreferencesElement::options::Creation options.
		public ViewerPreferencesElement(Element relation,CreationOptions options=CreationOptions.Default):this() {
			// Default leaves Indirect at the class default, which for this class is whatever the
			// base Element sets, since this constructor sets nothing.
			if(options==CreationOptions.Indirect) Indirect=true;
			if(options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}
// ab:code:hints::elementMethod::ViewerPreferencesElement::Assign :- Assigns the element.
// ab:code:hints::elementMethodParam::ViewerPreferencesElement::Assign::atom::Supplied atom.
// ab:code:hints::elementMethodParam::ViewerPreferencesElement::Assign::host::Supplied host.
		public override bool Assign(Atom atom,IndirectObject host) {
			// The base check runs first so that Atom is set before it is tested for being a
			// DictAtom.
			if(!base.Assign(atom,host)) return false;
			if(!(Atom is DictAtom)) return false;
			return true;
		}
// ab:code:hints::elementMethod::ViewerPreferencesElement::Clone returns a clone of the element. Element intended for an object stream will be indirect.
// ab:code:hints::elementMethodReturns::ViewerPreferencesElement::object::Cloned element.
		public override object Clone(){return Element.Clone<ViewerPreferencesElement>(this,Indirect);}
#region -=+GETENTRYVERSION+=-
		public override PDFVersion GetEntryVersion(String entry) {
			// Entries the base class already knows take priority; only names it reports as
			// Undefined are looked up here.
			PDFVersion result=base.GetEntryVersion(entry);
			if(result!=PDFVersion.Undefined) return result;
			switch(entry) {
			case "HideToolbar":
			case "HideMenubar":
			case "HideWindowUI":
			case "FitWindow":
			case "CenterWindow":
			case "NonFullScreenPageMode":
				result=PDFVersion.PDF10;
				break;
			case "Direction":
				result=PDFVersion.PDF13;
				break;
			case "DisplayDocTitle":
				result=PDFVersion.PDF14;
				break;
			case "ViewArea":
			case "ViewClip":
			case "PrintArea":
			case "PrintClip":
				// These four page-boundary entries carry both their introducing version and the
				// PDF 2.0 deprecation flag, combined bitwise.
				result=PDFVersion.PDF14|PDFVersion.PDF20Deprecated;
				break;
			case "PrintScaling":
				result=PDFVersion.PDF16;
				break;
			case "Duplex":
			case "PickTrayByPDFSize":
			case "PrintPageRange":
			case "NumCopies":
				result=PDFVersion.PDF17;
				break;
			case "Enforce":
				// Enforce belongs to an extension level of 1.7, not to 1.7 itself.
				result=PDFVersion.PDF17Extension3;
				break;
			}
			// An unknown entry name returns Undefined rather than failing.
			return result;
		}
#endregion
#region -=+VALIDATE+=-
		public override void Validate(Validation validation) {
			try {
				// Start returning false means this element is already being or has been validated,
				// so the method returns and nothing else is checked.
				if(!validation.Start(this)) return;
				base.Validate(validation);
				// The context is set for the duration of the checks and cleared in the finally
				// block, so a thrown exception never leaves it attached.
				ValidationContext=validation;
				String entry;
				validation.Start("HideToolbar"); // ab:vcode:note:: A flag specifying whether to hide the viewer application's tool bars when the document is active. Default value: false.
				// The flags are read only so that a wrongly typed value is caught by the typed
				// getter; the result is discarded.
				_=EntryHideToolbar;
				validation.Start("HideMenubar"); // ab:vcode:note:: A flag specifying whether to hide the viewers's menu bar when the document is active. Default value: false.
				_=EntryHideMenubar;
				validation.Start("HideWindowUI"); // ab:vcode:note:: A flag specifying whether to hide user interface elements in the document's window (such as scroll bars and navigation controls), leaving only the document's contents displayed. Default value: false.
				_=EntryHideWindowUI;
				validation.Start("FitWindow"); // ab:vcode:note:: A flag specifying whether to resize the document's window to fit the size of the first displayed page. Default value: false.
				_=EntryFitWindow;
				validation.Start("CenterWindow"); // ab:vcode:note:: A flag specifying whether to position the document's window in the center of the display. Default value: false.
				_=EntryCenterWindow;
				validation.Start("DisplayDocTitle"); // ab:vcode:note:: A flag specifying the window's title bar should display the document title taken from the Title entry of the document information dictionary. If false, the title bar should instead display the name of the PDF file containing the document. Default value: false.
				_=EntryDisplayDocTitle;
				validation.Start("NonFullScreenPageMode"); // ab:vcode:note::Specifies how to display the document on exiting full-screen mode, assuming this preference is supported. Default value: UseNone.
				entry=EntryNonFullScreenPageMode;
				switch(entry) {
				// A missing entry is acceptable, since every viewer preference is optional and
				// falls back to its default.
				case null:
				case "UseNone":
				case "UseOutlines":
				case "UseThumbs":
				case "UseOC":
					break;
				default:
					validation.ReportIncorrectEntryValue(entry); // ab:vcode:fail:NonFullScreenPageMode:The following viewer preference %s %s incorrect : "%s" :Entry is not null, "UseNone", "UseOutlines", "UseThumbs" or "UseOC"
					break;
				}
				validation.Start("Direction"); // ab:vcode:note:: The predominant reading order for text. Default value: L2R.
				entry=EntryDirection;
				switch(entry) {
				case null:
				case "L2R":
				case "R2L":
					break;
				default:
					validation.ReportIncorrectEntryValue(entry); // ab:vcode:fail:Direction:The following viewer preference %s %s incorrect : "%s" :Entry is not null, "L2R" or "R2L"
					break;
				}
				// ViewArea, ViewClip, PrintArea and PrintClip all accept the same five
				// page-boundary names.
				validation.Start("ViewArea"); // ab:vcode:note:: The name of the page boundary representing the area of a page that should be displayed when viewing the document onscreen. Default value: CropBox (ignored if ViewArea is not recognized).
				entry=EntryViewArea;
				switch(entry) {
				case null:
				case "MediaBox":
				case "CropBox":
				case "BleedBox":
				case "TrimBox":
				case "ArtBox":
					break;
				default:
					validation.ReportIncorrectEntryValue(entry); // ab:vcode:fail:ViewArea:The following viewer preference %s %s incorrect : "%s" :Entry is not null, "MediaBox", "CropBox", "BleedBox", "TrimBox" or "ArtBox"
					break;
				}
				validation.Start("ViewClip"); // ab:vcode:note:: The name of the page boundary to which the contents of a page are to be clipped when viewing the document onscreen. Default value: CropBox (ignored if ViewClip is not recognized).
				entry=EntryViewClip;
				switch(entry) {
				case null:
				case "MediaBox":
				case "CropBox":
				case "BleedBox":
				case "TrimBox":
				case "ArtBox":
					break;
				default:
					validation.ReportIncorrectEntryValue(entry); // ab:vcode:fail:ViewClip:The following viewer preference %s %s incorrect : "%s" :Entry is not null, "MediaBox", "CropBox", "BleedBox", "TrimBox" or "ArtBox"
					break;
				}
				validation.Start("PrintArea"); // ab:vcode:note:: The name of the page boundary representing the area of a page that should be rendered when printing the document. Default value: CropBox (ignored if PrintArea is not recognized).
				entry=EntryPrintArea;
				switch(entry) {
				case null:
				case "MediaBox":
				case "CropBox":
				case "BleedBox":
				case "TrimBox":
				case "ArtBox":
					break;
				default:
					validation.ReportIncorrectEntryValue(entry); // ab:vcode:fail:PrintArea:The following viewer preference %s %s incorrect : "%s" :Entry is not null, "MediaBox", "CropBox", "BleedBox", "TrimBox" or "ArtBox"
					break;
				}
				validation.Start("PrintClip"); // ab:vcode:note:: The name of the page boundary to which the contents of a page are to be clipped when printing the document. Default value: CropBox (ignored if PrintClip is not recognized).
				entry=EntryPrintClip;
				switch(entry) {
				case null:
				case "MediaBox":
				case "CropBox":
				case "BleedBox":
				case "TrimBox":
				case "ArtBox":
					break;
				default:
					validation.ReportIncorrectEntryValue(entry); // ab:vcode:fail:PrintClip:The following viewer preference %s %s incorrect : "%s" :Entry is not null, "MediaBox", "CropBox", "BleedBox", "TrimBox" or "ArtBox"
					break;
				}
				validation.Start("PrintScaling"); // ab:vcode:note::The page scaling option to be selected when a print dialog is displayed for this document. Can be None or AppDefault. Default value: AppDefault.
				entry=EntryPrintScaling;
				switch(entry) {
				case null:
				case "None":
				case "AppDefault":
					break;
				default:
					validation.ReportIncorrectEntryValue(entry); // ab:vcode:fail:PrintScaling:The following viewer preference %s %s incorrect : "%s" :Entry is not null, "None" or "AppDefault"
					break;
				}
				validation.Start("Duplex"); // ab:vcode:note::Specifies the paper handling option to be used when printing the file from the print dialog. Default value: none. Required for PDF 1.7.
				entry=EntryDuplex;
				switch(entry) {
				case null:
				case "Simplex":
				case "DuplexFlipShortEdge":
				case "DuplexFlipLongEdge":
					break;
				default:
					validation.ReportIncorrectEntryValue(entry); // ab:vcode:fail:Duplex:The following viewer preference %s %s incorrect : "%s" :Entry is not null, "Simplex", "DuplexFlipShortEdge" or "DuplexFlipLongEdge"
					break;
				}
				validation.Start("PickTrayByPDFSize"); // ab:vcode:note:: A flag specifying whether the PDF page size is used to select the input paper tray. This setting influences only the preset values used to populate the print dialog presented by a PDF viewer application. If PickTrayByPDFSize is true, the check box in the print dialog associated with input paper tray is checked. If PickTrayByPDFSize is false, the check box in the print dialog is unchecked. Default value: false. Required for PDF 1.7.
				_=EntryPickTrayByPDFSize;
				validation.Start("PrintPageRange"); // ab:vcode:note:: The page numbers used to initialize the print dialog box when the file is printed.
				{
					// Each number is read to make the typed array raise a problem with a
					// non-integer item; no range or ordering check is applied to the values.
					IList<int> array=EntryPrintPageRange;
					if(array!=null) {
						int l=array.Count;
						try {
							// The array element reports into the same validation while its items
							// are read, and is detached again even if reading throws.
							mEntryPrintPageRange.ValidationContext=ValidationContext;
							for(int i=0;i<l;i++) {
								int number=array[i];
							}
						}finally {mEntryPrintPageRange.ValidationContext=null;}
					}
				}
				validation.Start("NumCopies"); // ab:vcode:note:: The number of copies to be printed when the print dialog is opened for this file: supported values are 
				// Only the type is checked here; no range is enforced on the copy count.
				_=EntryNumCopies;
				validation.Start("Enforce"); // ab:vcode:note::Array of names of enforceable viewer preferences
				{
					IList<String> array=EntryEnforce;
					if(array!=null) {
						int l=array.Count;
						try {
							mEntryEnforce.ValidationContext=ValidationContext;
							for(int i=0;i<l;i++) {
								String name=array[i];
								switch(name) {
								case "PrintScaling":
									break;
								default:
									// A null name is skipped, so only a present name other than
									// PrintScaling is reported.
									if(name!=null) validation.ReportIncorrectEntryValue(name); // ab:vcode:fail:Enforce:The following viewer preference %s %s incorrect : "%s" :Entry is not null or "PrintScaling"
									break;
								}
							}
						}finally {mEntryEnforce.ValidationContext=null;}
					}
				}
			}catch(Exception e) {
				// Any exception is recorded against this element instead of aborting validation of
				// the whole document.
				validation.ReportException(this,e);
				}finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}
#endregion
// ab:code:hints::property::ViewerPreferencesElement::EntryHideToolbar::A flag specifying whether to hide the viewer application's tool bars when the document is active. Default value: false.
		public bool? EntryHideToolbar{
			get{return GetBool("HideToolbar");}
			set{SetBool("HideToolbar",value);}
		}
// ab:code:hints::property::ViewerPreferencesElement::EntryHideMenubar::A flag specifying whether to hide the viewers's menu bar when the document is active. Default value: false.
		public bool? EntryHideMenubar{
			get{return GetBool("HideMenubar");}
			set{SetBool("HideMenubar",value);}
		}
// ab:code:hints::property::ViewerPreferencesElement::EntryHideWindowUI::A flag specifying whether to hide user interface elements in the document's window (such as scroll bars and navigation controls), leaving only the document's contents displayed. Default value: false.
		public bool? EntryHideWindowUI{
			get{return GetBool("HideWindowUI");}
			set{SetBool("HideWindowUI",value);}
		}
// ab:code:hints::property::ViewerPreferencesElement::EntryFitWindow::A flag specifying whether to resize the document's window to fit the size of the first displayed page. Default value: false.
		public bool? EntryFitWindow{
			get{return GetBool("FitWindow");}
			set{SetBool("FitWindow",value);}
		}
// ab:code:hints::property::ViewerPreferencesElement::EntryCenterWindow::A flag specifying whether to position the document's window in the center of the display. Default value: false.
		public bool? EntryCenterWindow{
			get{return GetBool("CenterWindow");}
			set{SetBool("CenterWindow",value);}
		}
// ab:code:hints::property::ViewerPreferencesElement::EntryDisplayDocTitle::A flag specifying the window's title bar should display the document title taken from the Title entry of the document information dictionary. If false, the title bar should instead display the name of the PDF file containing the document. Default value: false.
		public bool? EntryDisplayDocTitle{
			get{return GetBool("DisplayDocTitle");}
			set{SetBool("DisplayDocTitle",value);}
		}
// ab:code:hints::property::ViewerPreferencesElement::EntryNonFullScreenPageMode::Specifies how to display the document on exiting full-screen mode, assuming this preference is supported. Default value: UseNone.
		public String EntryNonFullScreenPageMode{
			get{return GetName("NonFullScreenPageMode");}
			set{SetName("NonFullScreenPageMode",value);}
		}
// ab:code:hints::property::ViewerPreferencesElement::EntryDirection::The predominant reading order for text. Default value: L2R.
		public String EntryDirection{
			get{return GetName("Direction");}
			set{SetName("Direction",value);}
		}
// ab:code:hints::property::ViewerPreferencesElement::EntryViewArea::The name of the page boundary representing the area of a page that should be displayed when viewing the document onscreen. Default value: CropBox (ignored if ViewArea is not recognized).
		public String EntryViewArea{
			get{return GetName("ViewArea");}
			set{SetName("ViewArea",value);}
		}
// ab:code:hints::property::ViewerPreferencesElement::EntryViewClip::The name of the page boundary to which the contents of a page are to be clipped when viewing the document onscreen. Default value: CropBox (ignored if ViewClip is not recognized).
		public String EntryViewClip{
			get{return GetName("ViewClip");}
			set{SetName("ViewClip",value);}
		}
// ab:code:hints::property::ViewerPreferencesElement::EntryPrintArea::The name of the page boundary representing the area of a page that should be rendered when printing the document. Default value: CropBox (ignored if PrintArea is not recognized).
		public String EntryPrintArea{
			get{return GetName("PrintArea");}
			set{SetName("PrintArea",value);}
		}
// ab:code:hints::property::ViewerPreferencesElement::EntryPrintClip::The name of the page boundary to which the contents of a page are to be clipped when printing the document. Default value: CropBox (ignored if PrintClip is not recognized).
		public String EntryPrintClip{
			get{return GetName("PrintClip");}
			set{SetName("PrintClip",value);}
		}
// ab:code:hints::property::ViewerPreferencesElement::EntryPrintScaling::The page scaling option to be selected when a print dialog is displayed for this document. Can be None or AppDefault. Default value: AppDefault.
		public String EntryPrintScaling{
			get{return GetName("PrintScaling");}
			set{SetName("PrintScaling",value);}
		}
// ab:code:hints::property::ViewerPreferencesElement::EntryDuplex::Specifies the paper handling option to be used when printing the file from the print dialog. Default value: none. Required for PDF 1.7.
		public String EntryDuplex{
			get{return GetName("Duplex");}
			set{SetName("Duplex",value);}
		}
// ab:code:hints::property::ViewerPreferencesElement::EntryPickTrayByPDFSize::A flag specifying whether the PDF page size is used to select the input paper tray. This setting influences only the preset values used to populate the print dialog presented by a PDF viewer application. If PickTrayByPDFSize is true, the check box in the print dialog associated with input paper tray is checked. If PickTrayByPDFSize is false, the check box in the print dialog is unchecked. Default value: false. Required for PDF 1.7.
		public bool? EntryPickTrayByPDFSize{
			get{return GetBool("PickTrayByPDFSize");}
			set{SetBool("PickTrayByPDFSize",value);}
		}
// ab:code:hints::property::ViewerPreferencesElement::EntryPrintPageRange::The page numbers used to initialize the print dialog box when the file is printed.
		public IList<int> EntryPrintPageRange{
			get{
				// The array element is built on first access and cached until ClearCache runs.
				if(mEntryPrintPageRange==null) mEntryPrintPageRange=GetAtomicArrayElement<int>("PrintPageRange",false,AtomicTypes.Numbers);
				return mEntryPrintPageRange;
			}
			// The setter replaces the cached wrapper with whatever the write returns, keeping
			// cache and dictionary in step.
			set{mEntryPrintPageRange=SetAtomicArrayElement<int>("PrintPageRange",AtomicTypes.Numbers,mEntryPrintPageRange,value);}
		}
// ab:code:hints::property::ViewerPreferencesElement::EntryNumCopies::The number of copies to be printed when the print dialog is opened for this file: supported values are 2–5. Default value: 1. Required for PDF 1.7.
		public int? EntryNumCopies{
			get{return GetNum("NumCopies");}
			set{SetNum("NumCopies",value);}
		}
// ab:code:hints::property::ViewerPreferencesElement::EntryEnforce::Array of names of enforceable viewer preferences
		public IList<String> EntryEnforce{
			get{
				if(mEntryEnforce==null) mEntryEnforce=GetAtomicArrayElement<String>("Enforce",false,AtomicTypes.Names);
				return mEntryEnforce;
			}
			set{mEntryEnforce=SetAtomicArrayElement<String>("Enforce",AtomicTypes.Names,mEntryEnforce,value);}
		}

#region -=+CLEARCACHE+=-
		/// <summary>
		/// Cached wrappers are dropped so the next access rereads the dictionary.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryPrintPageRange=null;
			mEntryEnforce=null;
		}
#endregion

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]protected AtomicArrayElement<int> mEntryPrintPageRange;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]protected AtomicArrayElement<String> mEntryEnforce;
	}
}
