/*
 * Wraps a PDF graphics state parameter dictionary as a typed element, whose Type entry, when
 * present, must be ExtGState. Each dictionary key is exposed as an Entry property that reads and
 * writes the underlying DictAtom through base-class helpers. Object-valued entries are built
 * lazily on first read and cached in protected fields. Setters replace a cache with whatever the
 * matching Set helper returns, and ClearCache drops every cache so the next read goes back to the
 * dictionary. Validate walks the keys in a fixed order, naming each with validation.Start,
 * checking name values against allowed sets and recursing into child elements. GetEntryVersion
 * maps each key to the PDF version that introduced it, adding deprecation flags where they apply.
 */
namespace WebAlvetor.ABCpdf14.Elements
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Diagnostics;
  using WebAlvetor.ABCpdf14.Atoms;
  using WebAlvetor.ABCpdf14.Objects;

  /// <summary>
  /// Entries that may hold either a name or an object (BG2, UCR2, TR, TR2, HT, SMask) are typed as
  /// plain Element, so the cache field can hold either a bare name wrapper or the specific element
  /// subclass.
  /// </summary>
  public class GraphicsStateParameterElement :
    Element
  {
    /// <summary>
    /// Cache for the D array. It is null until the first read of EntryD, and null again after
    /// ClearCache.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<Element> mEntryD;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<Element> mEntryFont;
    
    /// <summary>
    /// BG can only be a function, so it gets a FunctionElement cache, while BG2 below uses Element
    /// because it may also hold a name.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected FunctionElement mEntryBG;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element mEntryBG2;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected FunctionElement mEntryUCR;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element mEntryUCR2;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element mEntryTR;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element mEntryTR2;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element mEntryHT;
    
    /// <summary>
    /// Cache of the blend mode names read through AtomicTypes.Names. Validate checks every entry
    /// against the fixed list of blend modes.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<String> mEntryBM;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element mEntrySMask;
    
    /// <summary>
    /// Cache of the numeric HTO array. Validate expects exactly two numbers in it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<Double> mEntryHTO;
    
    /// <summary>
    /// Leaves the element unassigned; every other constructor chains here first.
    /// </summary>
    public GraphicsStateParameterElement()
    {
    }
    
    /// <summary>
    /// Throws ArgumentException whenever Assign returns false. With the override below, that
    /// includes any atom that is not a dictionary.
    /// </summary>
    public GraphicsStateParameterElement(Atom atom, IndirectObject host) : this()
    {
      if (!Assign(atom, host)) throw new ArgumentException();
    }
    
    /// <summary>
    /// Fails with ArgumentException when Assign(obj) reports false.
    /// </summary>
    public GraphicsStateParameterElement(IndirectObject obj) : this()
    {
      if (!Assign(obj)) throw new ArgumentException();
    }
    
    /// <summary>
    /// Indirect and Direct set the flag explicitly, while Default leaves Indirect as it was. The
    /// new dictionary is created against relation.Host, so passing a null relation throws
    /// NullReferenceException.
    /// </summary>
    public GraphicsStateParameterElement(Element relation, CreationOptions options = CreationOptions.Default) :
      this()
    {
      if (options == CreationOptions.Indirect) Indirect = true;
      if (options == CreationOptions.Direct) Indirect = false;
      Create(relation.Host);
    }
    
    /// <summary>
    /// Because of the &amp;&amp;, a successful base assignment still returns false when the atom is
    /// not a DictAtom, so wrappers are only ever bound to dictionaries.
    /// </summary>
    public override Boolean Assign(Atom atom, IndirectObject host)
    {
      return base.Assign(atom, host) && Atom is DictAtom;
    }
    
    public override Object Clone()
    {
      // Passes the current Indirect flag to the generic clone helper along with this instance.
      return Element.Clone<GraphicsStateParameterElement>(this, Indirect);
    }
    
    public override PDFVersion GetEntryVersion(String entry)
    {
      PDFVersion result = base.GetEntryVersion(entry);
      // A non-zero answer from the base class wins. Keys unknown to both the base class and the
      // switch fall through and return zero.
      if (result != 0) return result;
      switch (entry)
      {
        case "Type":
        case "OP":
        case "BG":
        case "UCR":
        case "HT":
        case "SA":
        {
          result = PDFVersion.PDF10;
          break;
        }
        case "LW":
        case "LC":
        case "LJ":
        case "ML":
        case "D":
        case "RI":
        case "op":
        case "OPM":
        case "Font":
        case "BG2":
        case "UCR2":
        case "FL":
        case "SM":
        {
          result = PDFVersion.PDF13;
          break;
        }
        case "TR":
        {
          // PDFVersion values combine with |, so TR carries both its PDF 1.0 origin and a PDF 2.0
          // deprecation flag.
          result = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
          break;
        }
        case "TR2":
        {
          result = PDFVersion.PDF13 | PDFVersion.PDF20Deprecated;
          break;
        }
        case "BM":
        {
          // Only the array form of BM is flagged as deprecated. For example, /BM [/Multiply
          // /Normal] yields PDF14 | PDF20Deprecated, while /BM /Multiply yields PDF14. Resolving
          // through Host lets an indirect reference to an array count as an array, and a null
          // DictAtom gives plain PDF14.
          result = (DictAtom != null && Host.Resolve(DictAtom["BM"]) is ArrayAtom) ? PDFVersion.PDF14 | PDFVersion.PDF20Deprecated : PDFVersion.PDF14;
          break;
        }
        case "SMask":
        case "CA":
        case "ca":
        case "AIS":
        case "TK":
        {
          result = PDFVersion.PDF14;
          break;
        }
        case "UseBlackPtComp":
        case "HTO":
        {
          // Keys that first appear in PDF 2.0.
          result = PDFVersion.PDF20;
          break;
        }
      }
      return result;
    }
    
    public override void Validate(Validation validation)
    {
      // Any exception thrown while checking entries is passed to ReportException instead of
      // propagating. The finally block clears ValidationContext and calls Finish even when Start
      // returns false and the method returns early.
      try
      {
        if (!validation.Start(this)) return;
        base.Validate(validation);
        // Kept for the whole run so the array caches below can borrow it while their items are
        // validated.
        ValidationContext = validation;
        validation.Start("Type");
        String newValue = EntryType;
        // A null (absent) Type passes; any other name than ExtGState is reported with its text.
        if (newValue != "ExtGState" && newValue != null) validation.ReportIncorrectEntryValue(newValue);
        validation.Start("LW");
        Double? valueLW = EntryLW;
        validation.Start("LC");
        Int32? valueLC = EntryLC;
        validation.Start("LJ");
        Int32? valueLJ = EntryLJ;
        validation.Start("ML");
        Double? valueML = EntryML;
        validation.Start("D");
        // Reading EntryD fills mEntryD, so mEntryD is non-null whenever elementD is. That lets the
        // context be copied onto it for the loop and reset in finally, even if an item's Validate
        // throws.
        ArrayElement<Element> elementD = EntryD;
        if (elementD != null)
        {
          Int32 countD = elementD.Count;
          try
          {
            mEntryD.ValidationContext = ValidationContext;
            for (Int32 index = 0; index < countD; index++)
            {
              Element item = elementD[index];
              if (item != null) item.Validate(validation);
            }
          }
          finally
          {
            mEntryD.ValidationContext = null;
          }
        }
        validation.Start("RI");
        String newEntryRI = EntryRI;
        // Only the four rendering intent names are accepted, and an absent RI is not reported.
        if (newEntryRI != "AbsoluteColorimetric" && newEntryRI != "RelativeColorimetric" && newEntryRI != "Saturation" && newEntryRI != "Perceptual" && newEntryRI != null) validation.ReportIncorrectEntryValue(newEntryRI);
        validation.Start("OP");
        Boolean? valueOP = EntryOP;
        validation.Start("op");
        Boolean? valueOp = Entry_op;
        validation.Start("OPM");
        Int32? valueOPM = EntryOPM;
        validation.Start("Font");
        ArrayElement<Element> elementFont = EntryFont;
        if (elementFont != null)
        {
          Int32 countFont = elementFont.Count;
          try
          {
            mEntryFont.ValidationContext = ValidationContext;
            for (Int32 index = 0; index < countFont; index++)
            {
              Element item = elementFont[index];
              if (item != null) item.Validate(validation);
            }
          }
          finally
          {
            mEntryFont.ValidationContext = null;
          }
        }
        validation.Start("BG");
        FunctionElement elementBG = EntryBG;
        if (elementBG != null) elementBG.Validate(validation);
        validation.Start("BG2");
        Element elementBG2 = EntryBG2;
        // BG2 may be a name, where only Default is accepted, or a function. Whichever element the
        // getter produced is then validated itself.
        if (elementBG2 != null && elementBG2.Atom is NameAtom)
        {
          String nameBG2 = ((NameAtom)elementBG2.Atom).Text;
          if (nameBG2 != "Default" && nameBG2 != null) validation.ReportIncorrectEntryValue(nameBG2);
        }
        if (elementBG2 != null && elementBG2 != null) elementBG2.Validate(validation);
        validation.Start("UCR");
        FunctionElement elementUCR = EntryUCR;
        if (elementUCR != null) elementUCR.Validate(validation);
        validation.Start("UCR2");
        Element elementUCR2 = EntryUCR2;
        if (elementUCR2 != null && elementUCR2.Atom is NameAtom)
        {
          String nameUCR2 = ((NameAtom)elementUCR2.Atom).Text;
          if (nameUCR2 != "Default" && nameUCR2 != null) validation.ReportIncorrectEntryValue(nameUCR2);
        }
        if (elementUCR2 != null && elementUCR2 != null) elementUCR2.Validate(validation);
        validation.Start("TR");
        Element elementTR = EntryTR;
        if (elementTR != null && elementTR.Atom is NameAtom)
        {
          String nameTR = ((NameAtom)elementTR.Atom).Text;
          if (nameTR != "Identity" && nameTR != null) validation.ReportIncorrectEntryValue(nameTR);
        }
        // The getter builds an ArrayElement for TR only when TR resolves to an array, so this
        // generic-type test picks out that case. A name-form TR is checked only by its text, and
        // any other form leaves EntryTR null and is skipped.
        if (elementTR != null && elementTR.GetType().IsGenericType && elementTR.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
        {
          // Each non-null function in the array is validated in turn.
          IList<FunctionElement> functionsTR = (IList<FunctionElement>)elementTR;
          if (functionsTR != null)
          {
            Int32 countTR = functionsTR.Count;
            for (Int32 index = 0; index < countTR; index++)
            {
              FunctionElement function = functionsTR[index];
              if (function != null) function.Validate(validation);
            }
          }
        }
        validation.Start("TR2");
        Element elementTR2 = EntryTR2;
        if (elementTR2 != null && elementTR2.Atom is NameAtom)
        {
          String nameTR2 = ((NameAtom)elementTR2.Atom).Text;
          // Unlike TR, TR2 also accepts Default as well as Identity.
          if (nameTR2 != "Identity" && nameTR2 != "Default" && nameTR2 != null) validation.ReportIncorrectEntryValue(nameTR2);
        }
        if (elementTR2 != null && elementTR2.GetType().IsGenericType && elementTR2.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
        {
          IList<FunctionElement> functionsTR2 = (IList<FunctionElement>)elementTR2;
          if (functionsTR2 != null)
          {
            Int32 countTR2 = functionsTR2.Count;
            for (Int32 index = 0; index < countTR2; index++)
            {
              FunctionElement function = functionsTR2[index];
              if (function != null) function.Validate(validation);
            }
          }
        }
        validation.Start("HT");
        Element elementHT = EntryHT;
        if (elementHT != null && elementHT.Atom is NameAtom)
        {
          String nameHT = ((NameAtom)elementHT.Atom).Text;
          if (nameHT != "Default" && nameHT != null) validation.ReportIncorrectEntryValue(nameHT);
        }
        // HT as a name must be Default; a halftone dictionary or stream is validated through its
        // element.
        if (elementHT != null && elementHT != null) elementHT.Validate(validation);
        validation.Start("FL");
        Double? valueFL = EntryFL;
        validation.Start("SM");
        Double? valueSM = EntrySM;
        validation.Start("SA");
        Boolean? valueSA = EntrySA;
        validation.Start("BM");
        // Each name must be one of the seventeen blend modes listed. For example, [/Multiply /Foo]
        // reports only Foo, and null entries are never reported.
        IList<String> blendModes = EntryBM;
        if (blendModes != null)
        {
          Int32 countBM = blendModes.Count;
          try
          {
            mEntryBM.ValidationContext = ValidationContext;
            for (Int32 index = 0; index < countBM; index++)
            {
              String blendMode = blendModes[index];
              switch (blendMode)
              {
                case "Normal":
                case "Compatible":
                case "Multiply":
                case "Screen":
                case "Overlay":
                case "Darken":
                case "Lighten":
                case "ColorDodge":
                case "ColorBurn":
                case "HardLight":
                case "SoftLight":
                case "Difference":
                case "Exclusion":
                case "Hue":
                case "Saturation":
                case "Color":
                case "Luminosity":
                {
                  // This continue applies to the for loop, so matching names skip the report
                  // below.
                  continue;
                }
              }
              if (blendMode != null) validation.ReportIncorrectEntryValue(blendMode);
            }
          }
          finally
          {
            mEntryBM.ValidationContext = null;
          }
        }
        validation.Start("SMask");
        Element elementSMask = EntrySMask;
        if (elementSMask != null && elementSMask.Atom is NameAtom)
        {
          String nameSMask = ((NameAtom)elementSMask.Atom).Text;
        }
        if (elementSMask != null && elementSMask != null) elementSMask.Validate(validation);
        validation.Start("CA");
        Double? valueCA = EntryCA;
        validation.Start("ca");
        Double? valueCa = Entry_ca;
        validation.Start("AIS");
        Boolean? valueAIS = EntryAIS;
        validation.Start("TK");
        Boolean? valueTK = EntryTK;
        validation.Start("UseBlackPtComp");
        String newEntryUseBlackPtComp = EntryUseBlackPtComp;
        // Accepts only ON, OFF or Default, or an absent entry.
        if (newEntryUseBlackPtComp != "ON" && newEntryUseBlackPtComp != "OFF" && newEntryUseBlackPtComp != "Default" && newEntryUseBlackPtComp != null) validation.ReportIncorrectEntryValue(newEntryUseBlackPtComp);
        validation.Start("HTO");
        IList<Double> origin = EntryHTO;
        if (origin != null)
        {
          Int32 countHTO = origin.Count;
          // HTO must hold exactly two numbers. An array of three reports
          // ReportIncorrectNumberOfEntries(2, 3), and the loop still reads all three.
          if (countHTO != 2) validation.ReportIncorrectNumberOfEntries(2, countHTO);
          try
          {
            mEntryHTO.ValidationContext = ValidationContext;
            for (Int32 index = 0; index < countHTO; index++)
            {
              Double coordinate = origin[index];
            }
          }
          finally
          {
            mEntryHTO.ValidationContext = null;
          }
        }
      }
      catch (Exception exception)
      {
        // The exception is reported against this element, and validation of the remaining keys
        // stops here.
        validation.ReportException(this, exception);
      }
      finally
      {
        ValidationContext = null;
        validation.Finish(this);
      }
    }
    
    /// <summary>
    /// Scalar entries go straight to the typed Get/Set helpers by key and are never cached, so
    /// ClearCache has nothing to reset for them.
    /// </summary>
    public String EntryType
    {
      get { return GetName("Type"); }
      set { SetName("Type", value); }
    }
    
    public Double? EntryLW
    {
      get { return GetReal("LW"); }
      set { SetReal("LW", value); }
    }
    
    public Int32? EntryLC
    {
      get { return GetNum("LC"); }
      set { SetNum("LC", value); }
    }
    
    public Int32? EntryLJ
    {
      get { return GetNum("LJ"); }
      set { SetNum("LJ", value); }
    }
    
    public Double? EntryML
    {
      get { return GetReal("ML"); }
      set { SetReal("ML", value); }
    }
    
    public ArrayElement<Element> EntryD
    {
      get
      {
        // Built on first read. A null result leaves the cache empty, so the next read looks up D
        // again.
        if (mEntryD == null) mEntryD = GetArrayElement<Element>("D", false, false, false, ElementFactories.AutodetectFactory);
        return mEntryD;
      }
      // Storing the helper's return value keeps the cache in step with the dictionary after a
      // write.
      set { mEntryD = SetArrayElement<Element>("D", false, false, false, ElementFactories.AutodetectFactory, value); }
    }
    
    public String EntryRI
    {
      get { return GetName("RI"); }
      set { SetName("RI", value); }
    }
    
    public Boolean? EntryOP
    {
      get { return GetBool("OP"); }
      set { SetBool("OP", value); }
    }
    
    public Boolean? Entry_op
    {
      get { return GetBool("op"); }
      set { SetBool("op", value); }
    }
    
    public Int32? EntryOPM
    {
      get { return GetNum("OPM"); }
      set { SetNum("OPM", value); }
    }
    
    public ArrayElement<Element> EntryFont
    {
      get
      {
        // Same lazy pattern as D, but with the first flag passed as true.
        if (mEntryFont == null) mEntryFont = GetArrayElement<Element>("Font", true, false, false, ElementFactories.AutodetectFactory);
        return mEntryFont;
      }
      set { mEntryFont = SetArrayElement<Element>("Font", true, false, false, ElementFactories.AutodetectFactory, value); }
    }
    
    public FunctionElement EntryBG
    {
      get
      {
        // Functions are built through the autodetect factory, which picks the concrete element
        // type from the stored object.
        if (mEntryBG == null) mEntryBG = GetElement<FunctionElement>("BG", false, ElementFactories.AutodetectFactory);
        return mEntryBG;
      }
      set { mEntryBG = SetElement<FunctionElement>("BG", false, ElementFactories.AutodetectFactory, value); }
    }
    
    public Element EntryBG2
    {
      get
      {
        if (mEntryBG2 == null)
        {
          // The raw atom is kept for the name wrapper, while the resolved atom decides the form.
          // That way an indirect reference to a name is still treated as a name.
          Atom atomBG2 = DictAtom["BG2"];
          Atom cacheBG2 = Host.Resolve(atomBG2);
          if (cacheBG2 != null)
          {
            // A name becomes a plain Element over the unresolved atom; anything else is read as a
            // FunctionElement. An absent key leaves the cache null.
            if (cacheBG2 is NameAtom)
              mEntryBG2 = new Element(atomBG2, Host);
            else
              mEntryBG2 = GetElement<FunctionElement>("BG2", false, ElementFactories.AutodetectFactory);
          }
        }
        return mEntryBG2;
      }
      set
      {
        // The name test comes first, so any element whose atom is a name is stored as a plain
        // Element. A FunctionElement goes through the typed path, other elements through the
        // generic one, and null is passed with a null factory.
        if (value != null && value.Atom is NameAtom)
          mEntryBG2 = SetElement<Element>("BG2", false, ElementFactories.AutodetectFactory, value);
        else if (value is FunctionElement)
          mEntryBG2 = SetElement<FunctionElement>("BG2", false, ElementFactories.AutodetectFactory, value as FunctionElement);
        else if (value != null)
          mEntryBG2 = SetElement<Element>("BG2", false, ElementFactories.AutodetectFactory, value);
        else
          mEntryBG2 = SetElement<Element>("BG2", false, null, null);
      }
    }
    
    public FunctionElement EntryUCR
    {
      get
      {
        if (mEntryUCR == null) mEntryUCR = GetElement<FunctionElement>("UCR", false, ElementFactories.AutodetectFactory);
        return mEntryUCR;
      }
      set { mEntryUCR = SetElement<FunctionElement>("UCR", false, ElementFactories.AutodetectFactory, value); }
    }
    
    public Element EntryUCR2
    {
      get
      {
        if (mEntryUCR2 == null)
        {
          Atom atomUCR2 = DictAtom["UCR2"];
          Atom cacheUCR2 = Host.Resolve(atomUCR2);
          if (cacheUCR2 != null)
          {
            // Same name-or-function split as BG2, applied to UCR2.
            if (cacheUCR2 is NameAtom)
              mEntryUCR2 = new Element(atomUCR2, Host);
            else
              mEntryUCR2 = GetElement<FunctionElement>("UCR2", false, ElementFactories.AutodetectFactory);
          }
        }
        return mEntryUCR2;
      }
      set
      {
        // Mirrors the BG2 setter branch for branch, keyed on UCR2.
        if (value != null && value.Atom is NameAtom)
          mEntryUCR2 = SetElement<Element>("UCR2", false, ElementFactories.AutodetectFactory, value);
        else if (value is FunctionElement)
          mEntryUCR2 = SetElement<FunctionElement>("UCR2", false, ElementFactories.AutodetectFactory, value as FunctionElement);
        else if (value != null)
          mEntryUCR2 = SetElement<Element>("UCR2", false, ElementFactories.AutodetectFactory, value);
        else
          mEntryUCR2 = SetElement<Element>("UCR2", false, null, null);
      }
    }
    
    public Element EntryTR
    {
      get
      {
        if (mEntryTR == null)
        {
          Atom atomTR = DictAtom["TR"];
          Atom cacheTR = Host.Resolve(atomTR);
          if (cacheTR != null)
          {
            // Only a name or an array is recognised here. A TR holding a single function object
            // leaves the cache null and the getter returns null.
            if (cacheTR is NameAtom)
              mEntryTR = new Element(atomTR, Host);
            else if (cacheTR is ArrayAtom)
              mEntryTR = GetArrayElement<FunctionElement>("TR", false, true, false, ElementFactories.AutodetectFactory);
          }
        }
        return mEntryTR;
      }
      set
      {
        // Unlike BG2 and HT, any non-null element is stored through the generic path without type
        // branching.
        if (value != null)
          mEntryTR = SetElement<Element>("TR", false, ElementFactories.AutodetectFactory, value);
        else
          mEntryTR = SetElement<Element>("TR", false, null, null);
      }
    }
    
    public Element EntryTR2
    {
      get
      {
        if (mEntryTR2 == null)
        {
          Atom atomTR2 = DictAtom["TR2"];
          Atom cacheTR2 = Host.Resolve(atomTR2);
          if (cacheTR2 != null)
          {
            // Same name-or-array split as TR; other forms yield null.
            if (cacheTR2 is NameAtom)
              mEntryTR2 = new Element(atomTR2, Host);
            else if (cacheTR2 is ArrayAtom)
              mEntryTR2 = GetArrayElement<FunctionElement>("TR2", false, true, false, ElementFactories.AutodetectFactory);
          }
        }
        return mEntryTR2;
      }
      set
      {
        if (value != null)
          mEntryTR2 = SetElement<Element>("TR2", false, ElementFactories.AutodetectFactory, value);
        else
          mEntryTR2 = SetElement<Element>("TR2", false, null, null);
      }
    }
    
    public Element EntryHT
    {
      get
      {
        if (mEntryHT == null)
        {
          Atom atomHT = DictAtom["HT"];
          Atom cacheHT = Host.Resolve(atomHT);
          if (cacheHT != null)
          {
            // A non-name HT is read as a HalftoneElement through the autodetect factory.
            if (cacheHT is NameAtom)
              mEntryHT = new Element(atomHT, Host);
            else
              mEntryHT = GetElement<HalftoneElement>("HT", false, ElementFactories.AutodetectFactory);
          }
        }
        return mEntryHT;
      }
      set
      {
        // The name test takes precedence over the HalftoneElement test, so the order of these
        // branches decides the stored type.
        if (value != null && value.Atom is NameAtom)
          mEntryHT = SetElement<Element>("HT", false, ElementFactories.AutodetectFactory, value);
        else if (value is HalftoneElement)
          mEntryHT = SetElement<HalftoneElement>("HT", false, ElementFactories.AutodetectFactory, value as HalftoneElement);
        else if (value != null)
          mEntryHT = SetElement<Element>("HT", false, ElementFactories.AutodetectFactory, value);
        else
          mEntryHT = SetElement<Element>("HT", false, null, null);
      }
    }
    
    public Double? EntryFL
    {
      get { return GetReal("FL"); }
      set { SetReal("FL", value); }
    }
    
    public Double? EntrySM
    {
      get { return GetReal("SM"); }
      set { SetReal("SM", value); }
    }
    
    public Boolean? EntrySA
    {
      get { return GetBool("SA"); }
      set { SetBool("SA", value); }
    }
    
    public IList<String> EntryBM
    {
      get
      {
        // Read as an array of names with the first flag set to true, and cached until ClearCache
        // or a set.
        if (mEntryBM == null) mEntryBM = GetAtomicArrayElement<String>("BM", true, AtomicTypes.Names);
        return mEntryBM;
      }
      // The current cache is handed to the helper along with the new list, and its result becomes
      // the new cache.
      set { mEntryBM = SetAtomicArrayElement<String>("BM", AtomicTypes.Names, mEntryBM, value); }
    }
    
    public Element EntrySMask
    {
      get
      {
        if (mEntrySMask == null)
        {
          Atom atomSMask = DictAtom["SMask"];
          Atom cacheSMask = Host.Resolve(atomSMask);
          if (cacheSMask != null)
          {
            // A non-name SMask is read as a SoftMaskElement with a null factory, unlike the
            // autodetect factory used for other entries.
            if (cacheSMask is NameAtom)
              mEntrySMask = new Element(atomSMask, Host);
            else
              mEntrySMask = GetElement<SoftMaskElement>("SMask", false, null);
          }
        }
        return mEntrySMask;
      }
      set
      {
        // A SoftMaskElement is written with a null factory, matching the getter; other non-name
        // elements use the autodetect factory.
        if (value != null && value.Atom is NameAtom)
          mEntrySMask = SetElement<Element>("SMask", false, ElementFactories.AutodetectFactory, value);
        else if (value is SoftMaskElement)
          mEntrySMask = SetElement<SoftMaskElement>("SMask", false, null, value as SoftMaskElement);
        else if (value != null)
          mEntrySMask = SetElement<Element>("SMask", false, ElementFactories.AutodetectFactory, value);
        else
          mEntrySMask = SetElement<Element>("SMask", false, null, null);
      }
    }
    
    public Double? EntryCA
    {
      get { return GetReal("CA"); }
      set { SetReal("CA", value); }
    }
    
    public Double? Entry_ca
    {
      get { return GetReal("ca"); }
      set { SetReal("ca", value); }
    }
    
    public Boolean? EntryAIS
    {
      get { return GetBool("AIS"); }
      set { SetBool("AIS", value); }
    }
    
    public Boolean? EntryTK
    {
      get { return GetBool("TK"); }
      set { SetBool("TK", value); }
    }
    
    public String EntryUseBlackPtComp
    {
      get { return GetName("UseBlackPtComp"); }
      set { SetName("UseBlackPtComp", value); }
    }
    
    public IList<Double> EntryHTO
    {
      get
      {
        // Numbers are read through AtomicTypes.Numbers with the first flag false, unlike BM.
        if (mEntryHTO == null) mEntryHTO = GetAtomicArrayElement<Double>("HTO", false, AtomicTypes.Numbers);
        return mEntryHTO;
      }
      set { mEntryHTO = SetAtomicArrayElement<Double>("HTO", AtomicTypes.Numbers, mEntryHTO, value); }
    }
    
    /// <summary>
    /// Clears the base caches first, then drops all twelve cached entry wrappers so the next
    /// property read rebuilds each one from the dictionary.
    /// </summary>
    public override void ClearCache()
    {
      base.ClearCache();
      mEntryD = null;
      mEntryFont = null;
      mEntryBG = null;
      mEntryBG2 = null;
      mEntryUCR = null;
      mEntryUCR2 = null;
      mEntryTR = null;
      mEntryTR2 = null;
      mEntryHT = null;
      mEntryBM = null;
      mEntrySMask = null;
      mEntryHTO = null;
    }
  }
}
