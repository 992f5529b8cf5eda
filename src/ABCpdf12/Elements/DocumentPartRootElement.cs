using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Operations;

namespace WebAlvetor.ABCpdf12.Elements
{
  ///
  /// Represents the DPartRoot dictionary.
  /// 
  public class DocumentPartRootElement : Element
  {
    #region Public interface

    /// <summary>
    /// Constructs a default DocumentPartRootElement.
    /// </summary>
    public DocumentPartRootElement() { Indirect = true; }
    /// <summary>
    /// Constructs a DocumentPartRootElement based on the provided Atom.
    /// </summary>
    /// <param name="atom"></param>
    /// <param name="host"></param>
    /// <exception cref="ArgumentException">An element of the wrong type was specified.</exception>
    public DocumentPartRootElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
    /// <summary>
    /// Constructs a DocumentPartRootElement from an indirect object, where the root object is 
    /// an appropraite dictionary.
    /// </summary>
    /// <param name="obj"></param>
    /// <exception cref="ArgumentException">An element of the wrong type was specified.</exception>
    public DocumentPartRootElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
    /// <summary>
    /// Constructs a DocumentPartRootElement based on the provided Element.
    /// </summary>
    /// <param name="relation"></param>
    /// <param name="options"></param>
    public DocumentPartRootElement(Element relation, CreationOptions options=CreationOptions.Default) : this()
    {
      // Only Indirect and Direct change the setting, so Default keeps the indirect form chosen by
      // the parameterless constructor.
      if (options == CreationOptions.Indirect) Indirect = true;
      if (options == CreationOptions.Direct) Indirect = false;
      Create(relation.Host);
    }

    /// <inheritdoc />
    public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }
    /// <inheritdoc />
    public override object Clone() { return Element.Clone(this, Indirect); }
    /// <inheritdoc />
    internal override void GetRequiredEntries(List<string> entries)
    {
      // Entries from the base class come first and this dictionary's single required key is added
      // after them.
      base.GetRequiredEntries(entries);
      entries.AddRange(new string[] { am.bkh(-420790889) });
    }
    /// <inheritdoc />
    public override PDFVersion GetEntryVersion(string entry)
    {
      // A version reported by the base class takes precedence, and only entries it leaves as
      // NotSet are resolved here.
      var v = base.GetEntryVersion(entry);
      if (v != PDFVersion.NotSet) return v;
      if (entry == am.bkh(-420760090)) v = PDFVersion.PDF20;
      if (entry == am.bkh(-420790889)) v = PDFVersion.PDF20;
      if (entry == am.bkh(-420790789)) v = PDFVersion.PDF20;
      if (entry == am.bkh(-420790807)) v = PDFVersion.PDF20;
      return v;
    }
    /// <inheritdoc />
    public override void Validate(Validation validation)
    {
      // Any exception is reported against this element rather than thrown, and the finally block
      // always clears the stored context and calls Finish.
      try
      {
        // When Start declines this element, the method returns inside the try, so Finish still
        // runs for it.
        if (!validation.Start(this)) return;
        base.Validate(validation);

        // store the validation context
        ValidationContext = validation;
        // have to register keys with ValidationContext by hand
        validation.Start(am.bkh(-420760090));
        var v0 = this.EntryType;
        // A missing Type passes, and only a value that is present but different from the expected
        // name is reported.
        if (v0 != null && v0 != am.bkh(-420746052)) validation.ReportIncorrectEntryValue(v0);

        validation.Start(am.bkh(-420790889));
        var v1i = this.EntryDPartRootNode;
        // This is the one entry whose absence is reported as a missing required entry.
        if (v1i == null) validation.ReportMissingRequiredEntry();
        if (v1i != null)
        {
          // The root node has to be an indirect object, and a node with no Ref is reported even
          // though it is still validated.
          if (v1i.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
          v1i.Validate(validation);
        }

        validation.Start(am.bkh(-420790789));
        // The value is read only to register the key, and it is not range checked.
        var v2 = this.EntryRecordLevel;

        validation.Start(am.bkh(-420790807));
        var v3i = this.EntryNodeNameList;
        if (v3i != null)
        {
          var v3il = v3i.Count;
          try
          {
            // The list reports through the shared context only for the duration of this loop, and
            // the finally block detaches it even if an item throws.
            mEntryNodeNameList.ValidationContext = ValidationContext;
            // Reading every item is enough to validate it, because the list reports through the
            // context it was given.
            for (var v3 = 0; v3 < v3il; ++v3) { var v3u = v3i[v3]; }
          }
          finally { mEntryNodeNameList.ValidationContext = null; }
        }

      }
      catch (Exception e) { validation.ReportException(this, e); }
      finally { ValidationContext = null; validation.Finish(this); }
    }


    /// <summary>
    /// The Type entry from the DictElement.
    /// </summary>
    public string EntryType
    {
      get { return GetName(am.bkh(-420760090)); }
      set { SetName(am.bkh(-420760090), value); }
    }
    /// <summary>
    /// The DPartRootNode entry from the DictElement.
    /// </summary>
    public DocumentPartElement EntryDPartRootNode
    {
      // The getter creates and caches the wrapper on first read, and ClearCache has to drop it
      // after the underlying dictionary changes.
      get { if (mEntryDPartRootNode == null) mEntryDPartRootNode = GetElement<DocumentPartElement>(am.bkh(-420790889), true, null); return mEntryDPartRootNode; }
      set { mEntryDPartRootNode = SetElement<DocumentPartElement>(am.bkh(-420790889), true, null, value); }
    }
    /// <summary>
    /// The RecordLevel entry from the DictElement.
    /// </summary>
    public int? EntryRecordLevel
    {
      get { return GetNum(am.bkh(-420790789)); }
      set { SetNum(am.bkh(-420790789), value); }
    }
    /// <summary>
    /// The NodeNameList entry from the DictElement.
    /// </summary>
    public IList<string> EntryNodeNameList
    {
      // The wrapper is cached after the first read, and a later change to the underlying array
      // only shows once ClearCache has reset the field.
      get { if (mEntryNodeNameList == null) mEntryNodeNameList = GetAtomicArrayElement<string>(am.bkh(-420790807), false, AtomicTypes.Names); return mEntryNodeNameList; }
      // The current wrapper is passed to the setter, which returns the one that replaces it in the
      // cache.
      set { mEntryNodeNameList = SetAtomicArrayElement<string>(am.bkh(-420790807), AtomicTypes.Names, mEntryNodeNameList, value); }
    }

    public override void ClearCache()
    {
      // Every cached entry wrapper has to be reset here, or the getters keep returning views of
      // atoms that have been replaced.
      base.ClearCache();
      mEntryDPartRootNode = null;
      mEntryNodeNameList = null;
    }

    #endregion

    #region Protected members

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected DocumentPartElement mEntryDPartRootNode;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> mEntryNodeNameList;

    #endregion
  }
}
