/*
 * Wraps a dictionary atom as a typed element with one name entry, a dictionary of nested elements
 * and three arrays of stream elements. Constructors either bind an existing atom or indirect
 * object, throwing when it is not a dictionary, or create a new dictionary on the host of a
 * related element. Getters for the nested dictionary and the arrays build wrappers once and cache
 * them in protected fields until ClearCache or a setter replaces them. Validate walks every entry
 * in a fixed order, registering each key with the validation before checking its value.
 */
using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Operations;

namespace WebAlvetor.ABCpdf12.Elements
{
  ///
  /// Represents the DSS dictionary.
  /// 
  public class DocumentSecurityStoreElement : Element
  {
    #region Public interface

    /// <summary>
    /// Constructs a default DocumentSecurityStoreElement.
    /// </summary>
    public DocumentSecurityStoreElement() { Indirect = true; }
    /// <summary>
    /// Constructs a DocumentSecurityStoreElement based on the provided Atom.
    /// </summary>
    /// <param name="atom"></param>
    /// <param name="host"></param>
    /// <exception cref="ArgumentException">An element of the wrong type was specified.</exception>
    public DocumentSecurityStoreElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
    /// <summary>
    /// Constructs a DocumentSecurityStoreElement from an indirect object, where the root object is 
    /// an appropraite dictionary.
    /// </summary>
    /// <param name="obj"></param>
    /// <exception cref="ArgumentException">An element of the wrong type was specified.</exception>
    public DocumentSecurityStoreElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
    /// <summary>
    /// Constructs a DocumentSecurityStoreElement based on the provided Element.
    /// </summary>
    /// <param name="relation"></param>
    /// <param name="options"></param>
    public DocumentSecurityStoreElement(Element relation, CreationOptions options=CreationOptions.Default) : this()
    {
      // With Default neither branch runs, so Indirect stays true from the parameterless
      // constructor; only an explicit Direct makes the new dictionary inline.
      if (options == CreationOptions.Indirect) Indirect = true;
      if (options == CreationOptions.Direct) Indirect = false;
      // Create runs after Indirect is settled, so the new atom is made on the related element's
      // host in the chosen form.
      Create(relation.Host);
    }

    /// <inheritdoc />
    public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }
    /// <inheritdoc />
    public override object Clone() { return Element.Clone(this, Indirect); }
    /// <inheritdoc />
    public override PDFVersion GetEntryVersion(string entry)
    {
      // A version reported by the base class wins; otherwise each of the five keys this element
      // reads maps to PDF 2.0 and any other key stays NotSet. For example, the key behind
      // EntryCerts yields PDF20 unless the base already gave a version.
      var v = base.GetEntryVersion(entry);
      if (v != PDFVersion.NotSet) return v;
      if (entry == am.bkh(-420760090)) v = PDFVersion.PDF20;
      if (entry == am.bkh(-420790820)) v = PDFVersion.PDF20;
      if (entry == am.bkh(-420790838)) v = PDFVersion.PDF20;
      if (entry == am.bkh(-420790842)) v = PDFVersion.PDF20;
      if (entry == am.bkh(-420790990)) v = PDFVersion.PDF20;
      return v;
    }
    /// <inheritdoc />
    public override void Validate(Validation validation)
    {
      // Exceptions raised while reading or checking entries are reported against this element
      // instead of propagating, and the finally clears ValidationContext and calls Finish on every
      // exit.
      try
      {
        // When Start declines the element, the early return still passes through the finally, so
        // Finish is called without any entry being checked.
        if (!validation.Start(this)) return;
        base.Validate(validation);

        // store the validation context
        ValidationContext = validation;
        // have to register keys with ValidationContext by hand
        validation.Start(am.bkh(-420760090));
        var v0 = this.EntryType;
        // Only a present name that differs from the single expected value is reported; a missing
        // entry passes.
        if (v0 != null && v0 != am.bkh(-420746466)) validation.ReportIncorrectEntryValue(v0);

        validation.Start(am.bkh(-420790820));
        var v1i = this.EntryVRI;
        // Each non-null value in the nested dictionary validates itself; null values and an absent
        // dictionary are skipped without any report.
        if (v1i != null)
        {
          foreach (var v1 in v1i)
          {
            if (v1.Value != null) v1.Value.Validate(validation);
          }
        }

        validation.Start(am.bkh(-420790838));
        var v2i = this.EntryCerts;
        if (v2i != null)
        {
          var v2il = v2i.Count;
          try
          {
            // The array wrapper holds the validation context only while its items are read, so
            // problems found during item access are reported under the current key; the finally
            // resets it even if an item throws.
            mEntryCerts.ValidationContext = ValidationContext;
            // Count is read once before the loop, and null items are skipped rather than reported.
            for (var v2 = 0; v2 < v2il; ++v2) { var v2u = v2i[v2]; if (v2u != null) v2u.Validate(validation); }
          }
          finally { mEntryCerts.ValidationContext = null; }
        }

        validation.Start(am.bkh(-420790842));
        var v3i = this.EntryOCSPs;
        if (v3i != null)
        {
          var v3il = v3i.Count;
          try
          {
            mEntryOCSPs.ValidationContext = ValidationContext;
            // Same pattern as the previous array: context set for the loop, null items skipped,
            // context cleared afterwards.
            for (var v3 = 0; v3 < v3il; ++v3) { var v3u = v3i[v3]; if (v3u != null) v3u.Validate(validation); }
          }
          finally { mEntryOCSPs.ValidationContext = null; }
        }

        validation.Start(am.bkh(-420790990));
        var v4i = this.EntryCRLs;
        if (v4i != null)
        {
          var v4il = v4i.Count;
          try
          {
            mEntryCRLs.ValidationContext = ValidationContext;
            // Same pattern again for the last array entry.
            for (var v4 = 0; v4 < v4il; ++v4) { var v4u = v4i[v4]; if (v4u != null) v4u.Validate(validation); }
          }
          finally { mEntryCRLs.ValidationContext = null; }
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
    /// The VRI entry from the DictElement.
    /// </summary>
    public DictElement<SignatureValidationRelatedInformationElement> EntryVRI
    {
      // The wrapper is built on the first read and the same instance is returned until ClearCache
      // or the setter replaces it.
      get { if (mEntryVRI == null) mEntryVRI = GetDictElement<SignatureValidationRelatedInformationElement>(am.bkh(-420790820), false, null); return mEntryVRI; }
      set { mEntryVRI = SetDictElement<SignatureValidationRelatedInformationElement>(am.bkh(-420790820), false, null, value); }
    }
    /// <summary>
    /// The Certs entry from the DictElement.
    /// </summary>
    public ArrayElement<StreamElement> EntryCerts
    {
      // Caches the array wrapper on first read; the setter stores the wrapper returned by
      // SetArrayElement so later reads use it.
      get { if (mEntryCerts == null) mEntryCerts = GetArrayElement<StreamElement>(am.bkh(-420790838), false, false, false, null); return mEntryCerts; }
      set { mEntryCerts = SetArrayElement<StreamElement>(am.bkh(-420790838), false, false, false, null, value); }
    }
    /// <summary>
    /// The OCSP entry from the DictElement.
    /// </summary>
    public ArrayElement<StreamElement> EntryOCSPs
    {
      get { if (mEntryOCSPs == null) mEntryOCSPs = GetArrayElement<StreamElement>(am.bkh(-420790842), false, false, false,  null); return mEntryOCSPs; }
      set { mEntryOCSPs = SetArrayElement<StreamElement>(am.bkh(-420790842), false, false, false,  null, value); }
    }
    /// <summary>
    /// The CRLs entry from the DictElement.
    /// </summary>
    public ArrayElement<StreamElement> EntryCRLs
    {
      get { if (mEntryCRLs == null) mEntryCRLs = GetArrayElement<StreamElement>(am.bkh(-420790990), false, false, false,  null); return mEntryCRLs; }
      set { mEntryCRLs = SetArrayElement<StreamElement>(am.bkh(-420790990), false, false, false,  null, value); }
    }
    /// <summary>
    /// Dropping the cached wrappers makes the next getter call rebuild them from the dictionary;
    /// EntryType needs no reset because it reads through GetName every time.
    /// </summary>
    public override void ClearCache()
    {
      base.ClearCache();
      mEntryVRI = null;
      mEntryCerts = null;
      mEntryOCSPs = null;
      mEntryCRLs = null;
    }

    #endregion

    #region Protected members

    /// <summary>
    /// Backing caches for the lazily built entry wrappers, hidden from the debugger; Validate uses
    /// them directly after the getters have filled them.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected DictElement<SignatureValidationRelatedInformationElement> mEntryVRI;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ArrayElement<StreamElement> mEntryCerts;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ArrayElement<StreamElement> mEntryOCSPs;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ArrayElement<StreamElement> mEntryCRLs;

    #endregion
  }
}
