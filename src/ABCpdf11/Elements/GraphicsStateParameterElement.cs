/*
 * Wraps a PDF graphics state parameter dictionary as an element, giving typed access to each
 * entry, reporting the PDF version each entry needs and validating entry values. Simple entries
 * such as LW or CA are read and written through the dictionary on every access. Array, function,
 * halftone and soft-mask entries are wrapped in element objects that are cached in protected
 * fields on first read. Entries that may hold either a name or an object inspect the resolved atom
 * to choose the wrapper type. Validate walks the entries in a fixed order, naming each one to the
 * Validation object before checking it. ClearCache drops every cached wrapper so the next read
 * rebuilds it from the dictionary.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
   public class GraphicsStateParameterElement : Element
   {
      /// <summary>
      /// Cached wrappers for the non-scalar entries, hidden from the debugger. Each is filled by
      /// its property getter on first read, replaced by its setter and reset to null by ClearCache.
      /// A null field means either not yet read or absent from the dictionary, so an absent entry
      /// is looked up again on every get.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected ArrayElement<Element> mEntryD;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected ArrayElement<Element> mEntryFont;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected FunctionElement mEntryBG;
      /// <summary>
      /// Typed as plain Element because the getter stores either a bare Element wrapping a name
      /// atom or a FunctionElement. The same holds for UCR2, TR, TR2, HT and SMask below.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected Element mEntryBG2;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected FunctionElement mEntryUCR;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected Element mEntryUCR2;
      /// <summary>
      /// Holds a name wrapper or an ArrayElement&lt;FunctionElement&gt;. The Validate step for TR
      /// tests for that generic array type.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected Element mEntryTR;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected Element mEntryTR2;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected Element mEntryHT;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected AtomicArrayElement<string> mEntryBM;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected Element mEntrySMask;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected AtomicArrayElement<double> mEntryHTO;
      public GraphicsStateParameterElement( ) : base( ) {}
      /// <summary>
      /// Throws ArgumentException when Assign rejects the atom, for example when the atom is not a
      /// dictionary, so a constructed instance always wraps a dictionary.
      /// </summary>
      public GraphicsStateParameterElement(Atoms.Atom atom, IndirectObject host) : this() { if ( ! Assign(atom, host)) throw new ArgumentException( ); }
      public GraphicsStateParameterElement(IndirectObject obj) : this() { if ( ! Assign(obj)) throw new ArgumentException( ); }
      /// <summary>
      /// Only the Indirect and Direct options change the Indirect flag. Default leaves whatever the
      /// base constructor set, and the new dictionary is created in the same host as the relation
      /// element.
      /// </summary>
      public GraphicsStateParameterElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if ((options == CreationOptions.Indirect)) Indirect = true;  if ((options == CreationOptions.Direct)) Indirect = false;  Create(relation.Host); }
      /// <summary>
      /// Short-circuits, so the DictAtom check runs only after the base assignment succeeds. Any
      /// other atom kind makes this return false, and the constructors above turn that into an
      /// exception.
      /// </summary>
      public override bool Assign(Atoms.Atom atom, IndirectObject host) { return base.Assign(atom,host)  &&  (Atom is Atoms.DictAtom); }
      /// <summary>
      /// Passes the current Indirect flag, so the clone keeps the direct or indirect form of this
      /// object.
      /// </summary>
      public override object Clone( ) { return Clone<GraphicsStateParameterElement>(this,Indirect); }
      /// <summary>
      /// The base class answers first, and any defined version it returns wins over the table
      /// below. Entry names are case-sensitive, so OP and op, and CA and ca, are separate cases.
      /// Unknown names fall through to default and return the base result, which is Undefined at
      /// that point.
      /// </summary>
      public override PDFVersion GetEntryVersion(string entry) {
         PDFVersion version = base.GetEntryVersion(entry);
         if (version != PDFVersion.Undefined) return version;
         switch (entry) {
            case "Type": return PDFVersion.PDF10;
            case "LW": return PDFVersion.PDF13;
            case "LC": return PDFVersion.PDF13;
            case "LJ": return PDFVersion.PDF13;
            case "ML": return PDFVersion.PDF13;
            case "D": return PDFVersion.PDF13;
            case "RI": return PDFVersion.PDF13;
            case "OP": return PDFVersion.PDF10;
            case "op": return PDFVersion.PDF13;
            case "OPM": return PDFVersion.PDF13;
            case "Font": return PDFVersion.PDF13;
            case "BG": return PDFVersion.PDF10;
            case "BG2": return PDFVersion.PDF13;
            case "UCR": return PDFVersion.PDF10;
            case "UCR2": return PDFVersion.PDF13;
            // The flags are combined with bitwise OR, so TR reports both its introduction in PDF
            // 1.0 and its deprecated status in PDF 2.0. TR2 works the same way.
            case "TR": return (PDFVersion.PDF10 | PDFVersion.PDF20Deprecated);
            case "TR2": return (PDFVersion.PDF13 | PDFVersion.PDF20Deprecated);
            case "HT": return PDFVersion.PDF10;
            case "FL": return PDFVersion.PDF13;
            case "SM": return PDFVersion.PDF13;
            case "SA": return PDFVersion.PDF10;
            // Depends on the stored value. An array such as [/Multiply /Normal] gives PDF14
            // combined with PDF20Deprecated, while a single name such as /Multiply gives plain
            // PDF14. The value is resolved through Host first, so an indirect reference to an
            // array counts as an array, and a missing dictionary gives PDF14.
            case "BM": return ((DictAtom  !=  null  &&  Host.Resolve(DictAtom["BM"]) is ArrayAtom)  ? (PDFVersion.PDF14 | PDFVersion.PDF20Deprecated) : PDFVersion.PDF14);
            case "SMask": return PDFVersion.PDF14;
            case "CA": return PDFVersion.PDF14;
            case "ca": return PDFVersion.PDF14;
            case "AIS": return PDFVersion.PDF14;
            case "TK": return PDFVersion.PDF14;
            case "UseBlackPtComp": return PDFVersion.PDF20;
            case "HTO": return PDFVersion.PDF20;
            default: return version;
         }
      }
      /// <summary>
      /// Checks each entry in a fixed order and calls validation.Start with the entry name before
      /// reading it, so any report is attributed to that entry. Scalar entries are only read, and
      /// only enumerated names are checked against allowed values. Any exception is reported
      /// against this element instead of propagating.
      /// </summary>
      public override void Validate(Validation validation) {
         try {
            // This return is inside the try, so the finally block still clears ValidationContext
            // and calls validation.Finish(this).
            if ( ! validation.Start(this)) return;
            base.Validate(validation);
            // Set for the whole walk and cleared in the outer finally, so child arrays can pick it
            // up below.
            ValidationContext = validation;
            validation.Start("Type");
            string EntryType_ = EntryType;
            switch (EntryType_) {
               case "ExtGState": break;
               // An absent Type (null) is accepted silently, and any name other than ExtGState is
               // reported.
               default: if (null  !=  EntryType_) validation.ReportIncorrectEntryValue(EntryType_) ; break;
             }
            validation.Start("LW");
            System.Nullable<double> EntryLW_ = EntryLW;
            validation.Start("LC");
            System.Nullable<int> EntryLC_ = EntryLC;
            validation.Start("LJ");
            System.Nullable<int> EntryLJ_ = EntryLJ;
            validation.Start("ML");
            System.Nullable<double> EntryML_ = EntryML;
            validation.Start("D");
            ArrayElement<Element> EntryD_ = EntryD;
            // mEntryD is the same object as EntryD_ because the getter caches into that field. It
            // gets the context for the loop, and the inner finally clears it even if a child
            // Validate throws. Null items are skipped.
            if (null  !=  EntryD_) {
               int c4 = EntryD_.Count;
               try {
                  mEntryD.ValidationContext = ValidationContext;
                  for ( int i4=0 ; i4<c4 ; i4++ ) { Element e4 = EntryD_[i4];  if (null  !=  e4) e4.Validate(validation);  }
               }
               finally {
                  mEntryD.ValidationContext = null;
               }
            }
            validation.Start("RI");
            string EntryRI_ = EntryRI;
            switch (EntryRI_) {
               case "RelativeColorimetric": break;
               case "AbsoluteColorimetric": break;
               case "Perceptual": break;
               case "Saturation": break;
               // Only the four rendering intent names listed pass. A missing RI entry is not
               // reported.
               default: if (null  !=  EntryRI_) validation.ReportIncorrectEntryValue(EntryRI_) ; break;
             }
            validation.Start("OP");
            System.Nullable<bool> EntryOP_ = EntryOP;
            validation.Start("op");
            System.Nullable<bool> Entry_op_ = Entry_op;
            validation.Start("OPM");
            System.Nullable<int> EntryOPM_ = EntryOPM;
            validation.Start("Font");
            ArrayElement<Element> EntryFont_ = EntryFont;
            if (null  !=  EntryFont_) {
               int c5 = EntryFont_.Count;
               try {
                  mEntryFont.ValidationContext = ValidationContext;
                  for ( int i5=0 ; i5<c5 ; i5++ ) { Element e5 = EntryFont_[i5];  if (null  !=  e5) e5.Validate(validation);  }
               }
               finally {
                  mEntryFont.ValidationContext = null;
               }
            }
            // BG and UCR are function-only entries, so they are validated directly when present.
            validation.Start("BG");
            FunctionElement EntryBG_ = EntryBG;
            if (null  !=  EntryBG_) EntryBG_.Validate(validation);
            validation.Start("BG2");
            Element EntryBG2_ = EntryBG2;
            // BG2 may be a name or a function. A name must be Default, any other name is reported,
            // and then the element itself is validated whatever its form.
            if (EntryBG2_  !=  null  &&  EntryBG2_.Atom is NameAtom) {
               switch ((((WebAlvetor.ABCpdf11.Atoms.NameAtom )(EntryBG2_.Atom)).Text)) {
                  case "Default": break;
                  default: if (null  !=  (((WebAlvetor.ABCpdf11.Atoms.NameAtom )(EntryBG2_.Atom)).Text)) validation.ReportIncorrectEntryValue((((WebAlvetor.ABCpdf11.Atoms.NameAtom )(EntryBG2_.Atom)).Text)) ; break;
                }
             }
            if (EntryBG2_  !=  null  &&  null  !=  EntryBG2_) EntryBG2_.Validate(validation);
            validation.Start("UCR");
            FunctionElement EntryUCR_ = EntryUCR;
            if (null  !=  EntryUCR_) EntryUCR_.Validate(validation);
            validation.Start("UCR2");
            Element EntryUCR2_ = EntryUCR2;
            if (EntryUCR2_  !=  null  &&  EntryUCR2_.Atom is NameAtom) {
               switch ((((WebAlvetor.ABCpdf11.Atoms.NameAtom )(EntryUCR2_.Atom)).Text)) {
                  case "Default": break;
                  default: if (null  !=  (((WebAlvetor.ABCpdf11.Atoms.NameAtom )(EntryUCR2_.Atom)).Text)) validation.ReportIncorrectEntryValue((((WebAlvetor.ABCpdf11.Atoms.NameAtom )(EntryUCR2_.Atom)).Text)) ; break;
                }
             }
            if (EntryUCR2_  !=  null  &&  null  !=  EntryUCR2_) EntryUCR2_.Validate(validation);
            validation.Start("TR");
            Element EntryTR_ = EntryTR;
            // A name value for TR must be Identity. Unlike TR2, Default is reported here.
            if (EntryTR_  !=  null  &&  EntryTR_.Atom is NameAtom) {
               switch ((((WebAlvetor.ABCpdf11.Atoms.NameAtom )(EntryTR_.Atom)).Text)) {
                  case "Identity": break;
                  default: if (null  !=  (((WebAlvetor.ABCpdf11.Atoms.NameAtom )(EntryTR_.Atom)).Text)) validation.ReportIncorrectEntryValue((((WebAlvetor.ABCpdf11.Atoms.NameAtom )(EntryTR_.Atom)).Text)) ; break;
                }
             }
            // Array contents are validated only when the cached wrapper is a generic ArrayElement,
            // which the getter builds for array atoms. A name wrapper is a plain Element and skips
            // this loop.
            if (EntryTR_  !=  null  &&  EntryTR_ . GetType().IsGenericType  &&  EntryTR_ . GetType().GetGenericTypeDefinition()==typeof(ArrayElement<>)) {
               IList<FunctionElement>  __list1 = (IList<FunctionElement> ) EntryTR_;
               if (__list1  !=  null) {
                  int __listCount1 = __list1.Count;
                  for (int i=0; i< __listCount1;i++) {
                     FunctionElement __listValue1 = __list1[i];
                     if (__listValue1  !=  null) __listValue1.Validate(validation);
                  }
               }
            }
            validation.Start("TR2");
            Element EntryTR2_ = EntryTR2;
            // TR2 accepts both Identity and Default as names. Other names are reported, and an
            // array form has each function validated below.
            if (EntryTR2_  !=  null  &&  EntryTR2_.Atom is NameAtom) {
               switch ((((WebAlvetor.ABCpdf11.Atoms.NameAtom )(EntryTR2_.Atom)).Text)) {
                  case "Identity": break;
                  case "Default": break;
                  default: if (null  !=  (((WebAlvetor.ABCpdf11.Atoms.NameAtom )(EntryTR2_.Atom)).Text)) validation.ReportIncorrectEntryValue((((WebAlvetor.ABCpdf11.Atoms.NameAtom )(EntryTR2_.Atom)).Text)) ; break;
                }
             }
            if (EntryTR2_  !=  null  &&  EntryTR2_ . GetType().IsGenericType  &&  EntryTR2_ . GetType().GetGenericTypeDefinition()==typeof(ArrayElement<>)) {
               IList<FunctionElement>  __list2 = (IList<FunctionElement> ) EntryTR2_;
               if (__list2  !=  null) {
                  int __listCount2 = __list2.Count;
                  for (int i=0; i< __listCount2;i++) {
                     FunctionElement __listValue2 = __list2[i];
                     if (__listValue2  !=  null) __listValue2.Validate(validation);
                  }
               }
            }
            validation.Start("HT");
            Element EntryHT_ = EntryHT;
            // A halftone given by name must be Default. A dictionary or stream form is validated
            // as its own element.
            if (EntryHT_  !=  null  &&  EntryHT_.Atom is NameAtom) {
               switch ((((WebAlvetor.ABCpdf11.Atoms.NameAtom )(EntryHT_.Atom)).Text)) {
                  case "Default": break;
                  default: if (null  !=  (((WebAlvetor.ABCpdf11.Atoms.NameAtom )(EntryHT_.Atom)).Text)) validation.ReportIncorrectEntryValue((((WebAlvetor.ABCpdf11.Atoms.NameAtom )(EntryHT_.Atom)).Text)) ; break;
                }
             }
            if (EntryHT_  !=  null  &&  null  !=  EntryHT_) EntryHT_.Validate(validation);
            validation.Start("FL");
            System.Nullable<double> EntryFL_ = EntryFL;
            validation.Start("SM");
            System.Nullable<double> EntrySM_ = EntrySM;
            validation.Start("SA");
            System.Nullable<bool> EntrySA_ = EntrySA;
            validation.Start("BM");
            IList<string> EntryBM_ = EntryBM;
            // Every name in the blend mode list is checked against the allowed set, so [/Multiply
            // /Foo] reports Foo only. Null items are not reported.
            if (null  !=  EntryBM_) {
               int c6 = EntryBM_.Count;
               try {
                  mEntryBM.ValidationContext = ValidationContext;
                  for ( int i6=0 ; i6<c6 ; i6++ ) { string s6 = EntryBM_[i6];
                     switch (s6) {
                     case "Normal": break;                    case "Compatible": break;                    case "Multiply": break;                    case "Screen": break;                    case "Overlay": break;                    case "Darken": break;                    case "Lighten": break;                    case "ColorDodge": break;                    case "ColorBurn": break;                    case "HardLight": break;                    case "SoftLight": break;                    case "Difference": break;                    case "Exclusion": break;                    case "Hue": break;                    case "Saturation": break;                    case "Color": break;                    case "Luminosity": break;                    default: if (null  !=  s6) validation.ReportIncorrectEntryValue(s6) ; break;
                     }
                  }
               }
               finally {
                  mEntryBM.ValidationContext = null;
               }
            }
            validation.Start("SMask");
            Element EntrySMask_ = EntrySMask;
            if (EntrySMask_  !=  null  &&  EntrySMask_.Atom is NameAtom) {
               switch ((((WebAlvetor.ABCpdf11.Atoms.NameAtom )(EntrySMask_.Atom)).Text)) {
                  case "None": break;
                }
             }
            if (EntrySMask_  !=  null  &&  null  !=  EntrySMask_) EntrySMask_.Validate(validation);
            validation.Start("CA");
            System.Nullable<double> EntryCA_ = EntryCA;
            validation.Start("ca");
            System.Nullable<double> Entry_ca_ = Entry_ca;
            validation.Start("AIS");
            System.Nullable<bool> EntryAIS_ = EntryAIS;
            validation.Start("TK");
            System.Nullable<bool> EntryTK_ = EntryTK;
            validation.Start("UseBlackPtComp");
            string EntryUseBlackPtComp_ = EntryUseBlackPtComp;
            switch (EntryUseBlackPtComp_) {
               case "ON": break;
               case "OFF": break;
               case "Default": break;
               default: if (null  !=  EntryUseBlackPtComp_) validation.ReportIncorrectEntryValue(EntryUseBlackPtComp_) ; break;
             }
            validation.Start("HTO");
            IList<double> EntryHTO_ = EntryHTO;
            // An array of any length other than two is reported with the expected and actual
            // counts, for example ReportIncorrectNumberOfEntries(2, 3) for a three-item array.
            // Validation still goes on after that report.
            if (null  !=  EntryHTO_) {
               int c8 = EntryHTO_.Count;
               if (c8 !=2) validation.ReportIncorrectNumberOfEntries(2, c8) ;
               try {
                  mEntryHTO.ValidationContext = ValidationContext;
                  for ( int i8=0 ; i8<c8 ; i8++ ) { double d8 = EntryHTO_[i8];  }
               }
               finally {
                  mEntryHTO.ValidationContext = null;
               }
            }
         }
         catch (Exception e) { validation.ReportException(this, e) ; }
         finally {
            ValidationContext = null;
            validation.Finish(this);
         }
      }
      /// <summary>
      /// Scalar properties have no cache and read or write the dictionary directly, so they always
      /// reflect its current contents.
      /// </summary>
      public string EntryType { get { return GetName("Type"); } set { SetName("Type",value); } }
      public System.Nullable<double> EntryLW { get { return GetReal("LW"); } set { SetReal("LW",value); } }
      public System.Nullable<int> EntryLC { get { return GetNum("LC"); } set { SetNum("LC",value); } }
      public System.Nullable<int> EntryLJ { get { return GetNum("LJ"); } set { SetNum("LJ",value); } }
      public System.Nullable<double> EntryML { get { return GetReal("ML"); } set { SetReal("ML",value); } }
      /// <summary>
      /// Built lazily with the auto-detect factory, so each dash item gets an element type chosen
      /// from its atom. The setter stores whatever SetArrayElement returns as the new cache.
      /// </summary>
      public ArrayElement<Element> EntryD { get { if ( null == mEntryD) mEntryD = GetArrayElement<Element>("D", false, false, false, ElementFactories.AutodetectFactory); return mEntryD; } set { mEntryD = SetArrayElement<Element>("D", false, false, false, ElementFactories.AutodetectFactory, value); } }
      public string EntryRI { get { return GetName("RI"); } set { SetName("RI",value); } }
      public System.Nullable<bool> EntryOP { get { return GetBool("OP"); } set { SetBool("OP",value); } }
      public System.Nullable<bool> Entry_op { get { return GetBool("op"); } set { SetBool("op",value); } }
      public System.Nullable<int> EntryOPM { get { return GetNum("OPM"); } set { SetNum("OPM",value); } }
      /// <summary>
      /// Built like D, except that the first flag passed to GetArrayElement is true.
      /// </summary>
      public ArrayElement<Element> EntryFont { get { if ( null == mEntryFont) mEntryFont = GetArrayElement<Element>("Font", true, false, false, ElementFactories.AutodetectFactory); return mEntryFont; } set { mEntryFont = SetArrayElement<Element>("Font", true, false, false, ElementFactories.AutodetectFactory, value); } }
      public FunctionElement EntryBG { get { if ( null == mEntryBG) mEntryBG = GetElement<FunctionElement>("BG", false, ElementFactories.AutodetectFactory); return mEntryBG; } set { mEntryBG = SetElement<FunctionElement>("BG", false, ElementFactories.AutodetectFactory, value); } }
      public Element EntryBG2 {
         get {
            if ( null == mEntryBG2) {
               // Host.Resolve looks through an indirect reference so the type test sees the real
               // value. A name keeps the unresolved atom in a plain Element, and any other
               // non-null value becomes a FunctionElement. If the entry is missing, the cache
               // stays null.
               Atom atom = DictAtom["BG2"];
               Atom atom2 = Host.Resolve(atom);
               if (atom2  !=  null) {
                  if (atom2 is NameAtom) mEntryBG2 = new Element( atom, Host);
                  else mEntryBG2 = GetElement<FunctionElement>("BG2", false, ElementFactories.AutodetectFactory);
               }
            }
            return mEntryBG2;
         }
         set {
            // The branches are tested in order: a name is stored as a plain Element, then a
            // FunctionElement as a function, then any other element, and null is passed on to
            // SetElement with no factory. The same order is used in the setters for UCR2, TR, TR2,
            // HT and SMask.
            if (value  !=  null  &&  value.Atom is NameAtom) mEntryBG2 = SetElement<Element>("BG2", false, ElementFactories.AutodetectFactory, value);
            else 
               if (value is FunctionElement) mEntryBG2 = SetElement<FunctionElement>("BG2", false, ElementFactories.AutodetectFactory, value as FunctionElement);
            else 
               if (null != value) mEntryBG2 = SetElement<Element>("BG2", false, ElementFactories.AutodetectFactory,value);
            else 
               mEntryBG2 = SetElement<Element>("BG2", false, null,null);
         }
      }
      public FunctionElement EntryUCR { get { if ( null == mEntryUCR) mEntryUCR = GetElement<FunctionElement>("UCR", false, ElementFactories.AutodetectFactory); return mEntryUCR; } set { mEntryUCR = SetElement<FunctionElement>("UCR", false, ElementFactories.AutodetectFactory, value); } }
      public Element EntryUCR2 {
         get {
            if ( null == mEntryUCR2) {
               // Follows the same name-or-function dispatch as BG2.
               Atom atom = DictAtom["UCR2"];
               Atom atom2 = Host.Resolve(atom);
               if (atom2  !=  null) {
                  if (atom2 is NameAtom) mEntryUCR2 = new Element( atom, Host);
                  else mEntryUCR2 = GetElement<FunctionElement>("UCR2", false, ElementFactories.AutodetectFactory);
               }
            }
            return mEntryUCR2;
         }
         set {
            if (value  !=  null  &&  value.Atom is NameAtom) mEntryUCR2 = SetElement<Element>("UCR2", false, ElementFactories.AutodetectFactory, value);
            else 
               if (value is FunctionElement) mEntryUCR2 = SetElement<FunctionElement>("UCR2", false, ElementFactories.AutodetectFactory, value as FunctionElement);
            else 
               if (null != value) mEntryUCR2 = SetElement<Element>("UCR2", false, ElementFactories.AutodetectFactory,value);
            else 
               mEntryUCR2 = SetElement<Element>("UCR2", false, null,null);
         }
      }
      public Element EntryTR {
         get {
            if ( null == mEntryTR) {
               Atom atom = DictAtom["TR"];
               Atom atom2 = Host.Resolve(atom);
               if (atom2  !=  null) {
                  // Only name and array values are handled. For any other resolved form the cache
                  // stays null and the getter returns null. An array is wrapped as
                  // ArrayElement<FunctionElement>, which the TR branch of Validate relies on.
                  if (atom2 is NameAtom) mEntryTR = new Element( atom, Host);
                  else 
                     if (atom2 is ArrayAtom) mEntryTR = GetArrayElement<FunctionElement>("TR", false, true, false, ElementFactories.AutodetectFactory);
               }
            }
            return mEntryTR;
         }
         set {
            if (value  !=  null  &&  value.Atom is NameAtom) mEntryTR = SetElement<Element>("TR", false, ElementFactories.AutodetectFactory, value);
            else 
               if (value is FunctionElement) mEntryTR = SetElement<FunctionElement>("TR", false, ElementFactories.AutodetectFactory, value as FunctionElement);
            else 
               if (null != value) mEntryTR = SetElement<Element>("TR", false, ElementFactories.AutodetectFactory,value);
            else 
               mEntryTR = SetElement<Element>("TR", false, null,null);
         }
      }
      public Element EntryTR2 {
         get {
            if ( null == mEntryTR2) {
               Atom atom = DictAtom["TR2"];
               Atom atom2 = Host.Resolve(atom);
               if (atom2  !=  null) {
                  // Uses the same name-or-array dispatch as TR, keyed on TR2.
                  if (atom2 is NameAtom) mEntryTR2 = new Element( atom, Host);
                  else 
                     if (atom2 is ArrayAtom) mEntryTR2 = GetArrayElement<FunctionElement>("TR2", false, true, false, ElementFactories.AutodetectFactory);
               }
            }
            return mEntryTR2;
         }
         set {
            if (value  !=  null  &&  value.Atom is NameAtom) mEntryTR2 = SetElement<Element>("TR2", false, ElementFactories.AutodetectFactory, value);
            else 
               if (value is FunctionElement) mEntryTR2 = SetElement<FunctionElement>("TR2", false, ElementFactories.AutodetectFactory, value as FunctionElement);
            else 
               if (null != value) mEntryTR2 = SetElement<Element>("TR2", false, ElementFactories.AutodetectFactory,value);
            else 
               mEntryTR2 = SetElement<Element>("TR2", false, null,null);
         }
      }
      public Element EntryHT {
         get {
            if ( null == mEntryHT) {
               Atom atom = DictAtom["HT"];
               Atom atom2 = Host.Resolve(atom);
               if (atom2  !=  null) {
                  // Any non-name value is wrapped as a HalftoneElement.
                  if (atom2 is NameAtom) mEntryHT = new Element( atom, Host);
                  else mEntryHT = GetElement<HalftoneElement>("HT", false, ElementFactories.AutodetectFactory);
               }
            }
            return mEntryHT;
         }
         set {
            if (value  !=  null  &&  value.Atom is NameAtom) mEntryHT = SetElement<Element>("HT", false, ElementFactories.AutodetectFactory, value);
            else 
               if (value is HalftoneElement) mEntryHT = SetElement<HalftoneElement>("HT", false, ElementFactories.AutodetectFactory, value as HalftoneElement);
            else 
               if (null != value) mEntryHT = SetElement<Element>("HT", false, ElementFactories.AutodetectFactory,value);
            else 
               mEntryHT = SetElement<Element>("HT", false, null,null);
         }
      }
      public System.Nullable<double> EntryFL { get { return GetReal("FL"); } set { SetReal("FL",value); } }
      public System.Nullable<double> EntrySM { get { return GetReal("SM"); } set { SetReal("SM",value); } }
      public System.Nullable<bool> EntrySA { get { return GetBool("SA"); } set { SetBool("SA",value); } }
      /// <summary>
      /// Names are handled as an atomic array of strings. The setter receives the current cache so
      /// it can update or replace it.
      /// </summary>
      public IList<string> EntryBM { get { if ( null == mEntryBM) mEntryBM = GetAtomicArrayElement<string>("BM", true, AtomicTypes.Names); return mEntryBM; } set { mEntryBM = SetAtomicArrayElement<string>("BM", AtomicTypes.Names, mEntryBM, value); } }
      public Element EntrySMask {
         get {
            if ( null == mEntrySMask) {
               Atom atom = DictAtom["SMask"];
               Atom atom2 = Host.Resolve(atom);
               if (atom2  !=  null) {
                  // A name is kept as a plain Element. Any other value is wrapped as
                  // SoftMaskElement, and unlike the other entries no element factory is passed.
                  if (atom2 is NameAtom) mEntrySMask = new Element( atom, Host);
                  else mEntrySMask = GetElement<SoftMaskElement>("SMask", false, null);
               }
            }
            return mEntrySMask;
         }
         set {
            if (value  !=  null  &&  value.Atom is NameAtom) mEntrySMask = SetElement<Element>("SMask", false, ElementFactories.AutodetectFactory, value);
            else 
               if (value is SoftMaskElement) mEntrySMask = SetElement<SoftMaskElement>("SMask", false, null, value as SoftMaskElement);
            else 
               if (null != value) mEntrySMask = SetElement<Element>("SMask", false, ElementFactories.AutodetectFactory,value);
            else 
               mEntrySMask = SetElement<Element>("SMask", false, null,null);
         }
      }
      public System.Nullable<double> EntryCA { get { return GetReal("CA"); } set { SetReal("CA",value); } }
      public System.Nullable<double> Entry_ca { get { return GetReal("ca"); } set { SetReal("ca",value); } }
      public System.Nullable<bool> EntryAIS { get { return GetBool("AIS"); } set { SetBool("AIS",value); } }
      public System.Nullable<bool> EntryTK { get { return GetBool("TK"); } set { SetBool("TK",value); } }
      public string EntryUseBlackPtComp { get { return GetName("UseBlackPtComp"); } set { SetName("UseBlackPtComp",value); } }
      /// <summary>
      /// The HTO getter builds an atomic array of numbers and does not check its length. The
      /// two-item rule is enforced only in Validate.
      /// </summary>
      public IList<double> EntryHTO { get { if ( null == mEntryHTO) mEntryHTO = GetAtomicArrayElement<double>("HTO", false, AtomicTypes.Numbers); return mEntryHTO; } set { mEntryHTO = SetAtomicArrayElement<double>("HTO", AtomicTypes.Numbers, mEntryHTO, value); } }
      /// <summary>
      /// Calls the base cleanup first, then nulls every cached wrapper, so the next property read
      /// rebuilds it from the dictionary. Scalar properties hold no cache and need no reset here.
      /// </summary>
      public override void ClearCache( ) { base.ClearCache( ) ; mEntryD = null ;
         mEntryFont = null ;
         mEntryBG = null ;
         mEntryBG2 = null ;
         mEntryUCR = null ;
         mEntryUCR2 = null ;
         mEntryTR = null ;
         mEntryTR2 = null ;
         mEntryHT = null ;
         mEntryBM = null ;
         mEntrySMask = null ;
         mEntryHTO = null ; }
   }
}
