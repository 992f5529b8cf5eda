/*
 * Presents a PDF dictionary atom as a typed object, with one property per entry that reads or
 * writes that entry by a fixed key. Array, dictionary and tree entries are wrapped in element
 * objects on first read and cached in protected fields, which setters replace and ClearCache
 * resets. GetRequiredEntries and GetEntryVersion report which keys are mandatory and the lowest
 * PDF version for each key. Validate reads each entry in a fixed order through the same properties
 * and passes nested elements to the shared Validation object. It relies on those reads having
 * filled the cache fields that its loops then use.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
  // dictionary
  public class StructureTreeRootElement : Element {

    /// <summary>
    /// Holds the wrapper built by the EntryK getter. It is null until the first read finds the
    /// entry, and it is reset by ClearCache.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<StructureElementElement> mEntryK;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected NameTreeNodeElement<StructureElementElement> mEntryIDTree;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected NumberTreeNodeElement<Element> mEntryParentTree;
    /// <summary>
    /// New instances start as indirect objects; the options argument of the relation constructor
    /// can later turn this off.
    /// </summary>
    public StructureTreeRootElement() {
      Indirect=true;
    }
    /// <summary>
    /// Throws ArgumentException when Assign rejects the atom, for example when it is not a
    /// dictionary, because of the override below.
    /// </summary>
    public StructureTreeRootElement(Atom atom,IndirectObject host):this() { if (!Assign(atom,host)) throw new ArgumentException(am.bkh(-420744256)); }
    public StructureTreeRootElement(IndirectObject obj):this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
    /// <summary>
    /// With Default, neither branch runs and Indirect stays true from the parameterless
    /// constructor. Create uses the relation's host, so the new dictionary lives in the same
    /// document as relation.
    /// </summary>
    public StructureTreeRootElement(Element relation,CreationOptions options=CreationOptions.Default):this() {
      if (options==CreationOptions.Indirect) Indirect=true;
      if (options==CreationOptions.Direct) Indirect=false;
      Create(relation.Host);
    }
    /// <summary>
    /// Both conditions must hold: the base must accept the atom and it must be a DictAtom. Any
    /// other atom kind makes Assign return false and the atom constructors throw.
    /// </summary>
    public override bool Assign(Atom atom,IndirectObject host) {
      return base.Assign(atom,host) && (Atom is DictAtom);
    }
    public override object Clone() {
      // The copy keeps this instance's Indirect setting.
      return Element.Clone<StructureTreeRootElement>(this,Indirect);
    }

    // requirement annotation
    internal override void GetRequiredEntries(List<string> entries) {
      // The base list comes first and four keys are appended after it; duplicates are not
      // filtered.
      base.GetRequiredEntries(entries);
      entries.AddRange(new string[]{am.bkh(-420760090),am.bkh(-420787785),am.bkh(-420787808),am.bkh(-420787823)});
    }

    // version annotation
    public override PDFVersion GetEntryVersion(string entry) {
      // The base class's answer wins whenever it is not None. A key that none of the checks below
      // match returns None.
      PDFVersion v=base.GetEntryVersion(entry);
      if (v!=PDFVersion.None) return v;
      if (entry==am.bkh(-420760090) || entry==am.bkh(-420755886)) return PDFVersion.PDF10;
      if (entry==am.bkh(-420787785)) return PDFVersion.PDF10;
      if (entry==am.bkh(-420787808)) return PDFVersion.PDF10;
      if (entry==am.bkh(-420787834)) return PDFVersion.PDF10;
      if (entry==am.bkh(-420787730)) return PDFVersion.PDF10;
      if (entry==am.bkh(-420787752)) return PDFVersion.PDF10;
      // The last three keys checked map to PDF 2.0; every earlier key maps to PDF 1.0.
      if (entry==am.bkh(-420787823)) return PDFVersion.PDF20;
      if (entry==am.bkh(-420787765)) return PDFVersion.PDF20;
      if (entry==am.bkh(-420743499)) return PDFVersion.PDF20;
      return v;
    }

    // validation
    public override void Validate(Validation validation) {
      try {
        // If Start declines this element, the return still passes through the finally block, so
        // Finish is called and ValidationContext is cleared.
        if (!validation.Start(this)) return;
        base.Validate(validation);
        // The context is set after base.Validate and before any entry is read, so the ClassMap
        // factory lambda can report the references it sees while the entries below load.
        ValidationContext=validation;
        // Each block calls validation.Start with the same key its property reads before it reads
        // that entry.
        validation.Start(am.bkh(-420760090));
        { // Type
          string value=EntryType;
          if (value==null) validation.ReportMissingRequiredEntry();
          // A null value has already been reported as missing. This test excludes null so that the
          // same entry is not reported twice, and any other name is reported as incorrect.
          if (value!=am.bkh(-420746494) && value!=null) validation.ReportIncorrectEntryValue(value);
        }
        validation.Start(am.bkh(-420755886));
        { // K dict/array
          // Reading EntryK also fills mEntryK, which the next lines use; when the getter returns
          // null the whole block is skipped.
          ArrayElement<StructureElementElement> array=EntryK;
          if (array!=null) {
            int cnt=array.Count;
            try {
              // The array carries the context only while its items are being validated. The
              // finally block resets it even if an item throws, and null items are skipped.
              mEntryK.ValidationContext=ValidationContext;
              for (int i=0;i<cnt;++i) {
                StructureElementElement val=array[i];
                if (val!=null) val.Validate(validation);
              }
            }
            finally {mEntryK.ValidationContext=null;}
          }
        }
        validation.Start(am.bkh(-420787785));
        { // IDTree dict
          NameTreeNodeElement<StructureElementElement> dict=EntryIDTree;
          if (dict!=null) dict.Validate(validation);
        }
        validation.Start(am.bkh(-420787808));
        { // ParentTree dict
          NumberTreeNodeElement<Element> dict=EntryParentTree;
          if (dict!=null) dict.Validate(validation);
        }
        validation.Start(am.bkh(-420787834));
        { // ParentTreeNextKey num
          int? num=EntryParentTreeNextKey;
        }
        validation.Start(am.bkh(-420787730));
        { // RoleMap dict
          // The EntryRoleMap getter sets AnyEntryOK on this dictionary, so it accepts keys that
          // are not otherwise declared.
          Element dict=EntryRoleMap;
          if (dict!=null) dict.Validate(validation);
        }
        validation.Start(am.bkh(-420787752));
        { // ClassMap dict
          DictElement<ArrayElement<AttributesElement>> dict=EntryClassMap;
          if (dict!=null) { 
            // mEntryClassMap was filled by the EntryClassMap read just above. Its reference is
            // recorded as seen before the values are walked.
            if (ValidationContext!=null) ValidationContext.Seen(mEntryClassMap.Ref);
            // A plain Element over the same dictionary atom, given the current context, so each
            // value can be re-read by key through GetArrayElement with the attributes factory.
            Element element=new Element(mEntryClassMap.DictAtom,Host);
            element.ValidationContext=ValidationContext;
            foreach(KeyValuePair<string,ArrayElement<AttributesElement>> pair in dict) {
              if (pair.Value!=null) {
                // The array is re-read by key instead of using pair.Value, and a null result
                // counts as zero items. Entries whose cached value is null are skipped entirely.
                ArrayElement<AttributesElement> array=element.GetArrayElement<AttributesElement>(pair.Key,false,true,false,ElementFactories.AttributesElementFactory);
                int cnt=array==null?0:array.Count;
                for (int i=0;i<cnt;++i) {
                  AttributesElement val=array[i];
                  if (val!=null) val.Validate(validation);
                }
              }
            }
          }
        }
        validation.Start(am.bkh(-420787823));
        { // Namespaces array
          ArrayElement<NamespaceElement> array=EntryNamespaces;
          if (array!=null) {
            int cnt=array.Count;
            try {
              mEntryNamespaces.ValidationContext=ValidationContext;
              for (int i=0;i<cnt;++i) {
                NamespaceElement val=array[i];
                if (val!=null) val.Validate(validation);
              }
            }
            finally {mEntryNamespaces.ValidationContext=null;}
          }
        }
        validation.Start(am.bkh(-420787765));
        { // PronunciationLexicon array
          ArrayElement<FileSpecificationElement> array=EntryPronunciationLexicon;
          if (array!=null) {
            int cnt=array.Count;
            try {
              mEntryPronunciationLexicon.ValidationContext=ValidationContext;
              for (int i=0;i<cnt;++i) {
                FileSpecificationElement val=array[i];
                if (val!=null) val.Validate(validation);
              }
            }
            finally {mEntryPronunciationLexicon.ValidationContext=null;}
          }
        }
        validation.Start(am.bkh(-420743499));
        { // AF array
          ArrayElement<FileSpecificationElement> array=EntryAF;
          if (array!=null) {
            int cnt=array.Count;
            try {
              mEntryAF.ValidationContext=ValidationContext;
              for (int i=0;i<cnt;++i) {
                FileSpecificationElement val=array[i];
                if (val!=null) val.Validate(validation);
              }
            }
            finally {mEntryAF.ValidationContext=null;}
          }
        }
      }
      catch (Exception ex) {
        // Any exception from the checks above is reported against this element instead of
        // propagating. The finally block then clears the context and calls Finish.
        validation.ReportException(this,ex);
      } finally {
        ValidationContext=null;
        validation.Finish(this);
      }
    }
      
    // properties

    // Type - name, required
    public string EntryType {
      get { return GetName(am.bkh(-420760090)); }
      set { SetName(am.bkh(-420760090),value); }
    }

    // K - dict/array
    public ArrayElement<StructureElementElement> EntryK {
      // Only a non-null result is cached. A missing entry is looked up again on every read.
      get { if (mEntryK==null) mEntryK=GetArrayElement<StructureElementElement>(am.bkh(-420755886),false,true,false,null); return mEntryK; }
      set { mEntryK=SetArrayElement<StructureElementElement>(am.bkh(-420755886),false,true,false,null,value); }
    }

    // IDTree - dict
    public NameTreeNodeElement<StructureElementElement> EntryIDTree {
      get { 
        if (mEntryIDTree==null) {
          mEntryIDTree=GetElement<NameTreeNodeElement<StructureElementElement>>(am.bkh(-420787785),false,null);
          // The ID tree is given no element factory, whereas the parent tree below gets a specific
          // factory.
          if (mEntryIDTree!=null) mEntryIDTree.ElementFactory=null;
        }
        return mEntryIDTree;
      }
      set { mEntryIDTree=SetElement<NameTreeNodeElement<StructureElementElement>>(am.bkh(-420787785),false,null,value); }
    }

    // ParentTree - dict
    public NumberTreeNodeElement<Element> EntryParentTree {
      get { 
        if (mEntryParentTree==null) {
          mEntryParentTree=GetElement<NumberTreeNodeElement<Element>>(am.bkh(-420787808),true,null);
          if (mEntryParentTree!=null) mEntryParentTree.ElementFactory=ElementFactories.StructureElementParentTreeFactory;
        }
        return mEntryParentTree;
      }
      set { mEntryParentTree=SetElement<NumberTreeNodeElement<Element>>(am.bkh(-420787808),true,null,value); }
    }
    
    // ParentTreeNextKey - num
    public int? EntryParentTreeNextKey {
      get { return GetNum(am.bkh(-420787834)); }
      set { SetNum(am.bkh(-420787834),value); }
    }

    // RoleMap - dict
    public Element EntryRoleMap {
      get { 
        if (mEntryRoleMap==null) mEntryRoleMap=GetElement<Element>(am.bkh(-420787730),false,null);
        // AnyEntryOK is set on every read, including reads that use the cached wrapper, not only
        // when it is first built.
        if (mEntryRoleMap!=null) mEntryRoleMap.AnyEntryOK=true;
        return mEntryRoleMap;
      }
      set { mEntryRoleMap=SetElement<Element>(am.bkh(-420787730),false,null,value); }
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element mEntryRoleMap;

    // ClassMap - dict of array
    public DictElement<ArrayElement<AttributesElement>> EntryClassMap {
      get {
        // The factory receives the raw value as a and the key as c. If the resolved value is an
        // ArrayAtom, it is wrapped directly. Otherwise the single value is put into a new one-item
        // array, for example a lone reference r becomes [r]. That array is paired with a
        // DictUpdate for this dictionary, the key and the new array. An unresolvable value gives
        // null.
        if (mEntryClassMap==null) mEntryClassMap=GetDictElement<ArrayElement<AttributesElement>>(am.bkh(-420787752),false,(a,b,c)=>{
          if (a==null) return null;
          string key=(string)c;
          Atom aAtom=Host.Resolve(a);
          if (aAtom==null) return null;
          ArrayAtom atom=aAtom as ArrayAtom;
          // Only array values are recorded as seen, and only while validation is running. For a
          // direct array, the RefAtom cast gives null.
          if (ValidationContext!=null && atom!=null) ValidationContext.Seen(a as RefAtom);
          DictUpdate dictUpdate=null;
          if (atom==null) {
            atom=new ArrayAtom();
            atom.Add(a);
            dictUpdate=new DictUpdate(DictAtom,key,atom);
          }
          ArrayElement<AttributesElement> element = new ArrayElement<AttributesElement>(atom,Host);
          element.DictUpdate=dictUpdate;
          element.ElementFactory=ElementFactories.AttributesElementFactory;
          return element;
          }
        );
        return mEntryClassMap;
      }
      // Uses the same factory as the getter, so a value that was set is wrapped the same way when
      // it is read back.
      set { mEntryClassMap=SetDictElement<ArrayElement<AttributesElement>>(am.bkh(-420787752),false,(a,b,c)=>{
          if (a==null) return null;
          string key=(string)c;
          Atom aAtom=Host.Resolve(a);
          if (aAtom==null) return null;
          ArrayAtom atom=aAtom as ArrayAtom;
          if (ValidationContext!=null && atom!=null) ValidationContext.Seen(a as RefAtom);
          DictUpdate dictUpdate=null;
          if (atom==null) {
            atom=new ArrayAtom();
            atom.Add(a);
            dictUpdate=new DictUpdate(DictAtom,key,atom);
          }
          ArrayElement<AttributesElement> element = new ArrayElement<AttributesElement>(atom,Host);
          element.DictUpdate=dictUpdate;
          element.ElementFactory=ElementFactories.AttributesElementFactory;
          return element;
          },value); }
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected DictElement<ArrayElement<AttributesElement>> mEntryClassMap;

    // Namespaces - array of dictionaries
    public ArrayElement<NamespaceElement> EntryNamespaces {
      get { if (mEntryNamespaces==null) mEntryNamespaces=GetArrayElement<NamespaceElement>(am.bkh(-420787823),false,false,false,null); return mEntryNamespaces; }
      set { mEntryNamespaces=SetArrayElement<NamespaceElement>(am.bkh(-420787823),false,false,false,null,value); }
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<NamespaceElement> mEntryNamespaces;

    // PronunciationLexicon - array of file specs
    public ArrayElement<FileSpecificationElement> EntryPronunciationLexicon {
      // The lexicon and AF arrays both build their items through the file specification factory.
      // They differ only in the second flag passed to GetArrayElement.
      get { if (mEntryPronunciationLexicon==null) mEntryPronunciationLexicon=GetArrayElement<FileSpecificationElement>(am.bkh(-420787765),true,false,false,ElementFactories.FileSpecificationFactory); return mEntryPronunciationLexicon; }
      set { mEntryPronunciationLexicon=SetArrayElement<FileSpecificationElement>(am.bkh(-420787765),true,false,false,ElementFactories.FileSpecificationFactory,value); }
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<FileSpecificationElement> mEntryPronunciationLexicon;

    // AF - array of file specs
    public ArrayElement<FileSpecificationElement> EntryAF {
      get { if (mEntryAF==null) mEntryAF=GetArrayElement<FileSpecificationElement>(am.bkh(-420743499),false,false,false,ElementFactories.FileSpecificationFactory); return mEntryAF; }
      set { mEntryAF=SetArrayElement<FileSpecificationElement>(am.bkh(-420743499),false,false,false,ElementFactories.FileSpecificationFactory,value); }
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<FileSpecificationElement> mEntryAF;

    // cache control
    public override void ClearCache() {
      // The base cache is cleared first. Dropping every wrapper makes the next property read
      // rebuild it from the current atom, and the cached Validate paths rely on that.
      base.ClearCache();
      mEntryK=null;
      mEntryIDTree=null;
      mEntryParentTree=null;
      mEntryRoleMap=null;
      mEntryClassMap=null;
      mEntryNamespaces=null;
      mEntryPronunciationLexicon=null;
      mEntryAF=null;
    }
  }
}
