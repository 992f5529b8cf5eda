/*
 * Wraps a PDF file specification dictionary and exposes each entry as a typed property that reads
 * and writes the underlying atom through base-class getters and setters. Array and dictionary
 * entries are cached in the protected fields on first read, and ClearCache drops those caches so
 * later reads fetch afresh. GetRequiredEntries and GetEntryVersion report which keys this
 * dictionary uses and the PDF version tied to each. Validate walks the entries in a fixed order,
 * reports bad values into a Validation object and recurses into nested elements. New instances are
 * indirect unless CreationOptions.Direct is passed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements
{
  public class FullFileSpecificationElement : FileSpecificationElement
  {
    /// <summary>
    /// Cache behind EntryID: filled on first read, replaced by the setter and reset to null by
    /// ClearCache; the other fields below follow the same pattern for their entries.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> mEntryID;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected EmbeddedFileSetElement mEntryEF;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected RelatedFileSetElement mEntryRF;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected CollectionItemElement mEntryCI;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ImageXObjectElement mEntryThumb;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected EncryptedPayloadElement mEntryEP;

    // ---- CONSTRUCTORS ------------------------------------------------------------------
    public FullFileSpecificationElement()
    {
      // by default, file specifications are indirect objects
      Indirect = true;
    }
    /// <summary>
    /// Binds to an existing atom in the given host; if Assign refuses the pair, construction fails
    /// with ArgumentException.
    /// </summary>
    public FullFileSpecificationElement(Atom atom, IndirectObject host)
      : this()
    {
      if (!Assign(atom, host))
        throw new ArgumentException(@"Atom and host belong to different documents.");
    }
    /// <summary>
    /// Binds to an existing indirect object; a false result from Assign raises ArgumentException.
    /// </summary>
    public FullFileSpecificationElement(IndirectObject obj)
      : this()
    {
      if (!Assign(obj))
        throw new ArgumentException(@"Object is detached.");
    }
    /// <summary>
    /// With Default, Indirect keeps the true set by this(); only the explicit Indirect or Direct
    /// options change it. relation must be non-null, since its Host is read.
    /// </summary>
    public FullFileSpecificationElement(Element relation, CreationOptions options = CreationOptions.Default)
      : this()
    {
      if (options == CreationOptions.Indirect)
        Indirect = true;
      if (options == CreationOptions.Direct)
        Indirect = false;
      Create(relation.Host);
    }
    public override object Clone()
    {
      // Passes the current Indirect flag to the base Clone helper along with this element.
      return Clone(this, Indirect);
    }

    // ---- PDF VERSION  --------------------------------------------------
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      // Appended after the base class's keys; AddRange does not drop a key that is already in the
      // list.
      entries.AddRange(new[]{@"F",@"UF",@"EF",@"EP"});
    }

    public override PDFVersion GetEntryVersion(string entry)
    {
      // The base class's answer wins. Only keys it leaves Undefined reach the switch, and keys the
      // switch does not list stay Undefined; for example "UF" gives PDF17.
      PDFVersion version = base.GetEntryVersion(entry);
      if (version != PDFVersion.Undefined)
        return version;

      switch (entry)
      {
        case @"Type":
          version = PDFVersion.PDF10;
          break;
        case @"FS":
          version = PDFVersion.PDF10;
          break;
        case @"F":
          version = PDFVersion.PDF10;
          break;
        case @"UF":
          version = PDFVersion.PDF17;
          break;
        case @"DOS":
          // The introduced version and the obsolescence and deprecation markers are ORed into one
          // value, so a caller can test each flag separately.
          version = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
          break;
        case @"Mac":
          version = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
          break;
        case @"Unix":
          version = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
          break;
        case @"ID":
          version = PDFVersion.PDF10;
          break;
        case @"V":
          version = PDFVersion.PDF12;
          break;
        case @"EF":
          version = PDFVersion.PDF13;
          break;
        case @"RF":
          version = PDFVersion.PDF13;
          break;
        case @"Desc":
          version = PDFVersion.PDF16;
          break;
        case @"CI":
          version = PDFVersion.PDF17;
          break;
        case @"Thumb":
          version = PDFVersion.PDF17Extension3;
          break;
        case @"EP":
          version = PDFVersion.PDF20;
          break;
        case @"AFRelationship":
          version = PDFVersion.PDF20;
          break;
      }
      return version;
    }

    // ---- VALIDATE  --------------------------------------------------
    public override void Validate(Validation validation)
    {
      try
      {
        // If Start refuses this element, the return still passes through the finally block, so
        // Finish is called and ValidationContext is cleared.
        if (!validation.Start(this))
          return;
        base.Validate(validation);
        // Set only after base.Validate returns, and cleared again in the finally block below.
        ValidationContext = validation;

        // The report calls take no key, so each report is tied to the entry named by the latest
        // Start(key).
        validation.Start(@"Type");
        // A missing Type is accepted; only a present value other than Filespec is reported.
        if (EntryType != @"Filespec" && EntryType != null)
          validation.ReportIncorrectEntryValue(EntryType);

        validation.Start(@"FS");
        // These values are only read, so the getter runs under the current entry; anything it
        // throws is caught and reported below.
        string s_FS = EntryFS;

        validation.Start(@"F");
        string s_F = EntryF;

        validation.Start(@"UF");
        string s_UF = EntryUF;

        validation.Start(@"DOS");
        string s_DOS = EntryDOS;

        validation.Start(@"Mac");
        string s_Mac = EntryMac;

        validation.Start(@"Unix");
        string s_Unix = EntryUnix;

        validation.Start(@"ID");
        IList<string> s_ID = EntryID;
        if (s_ID != null)
        {
          int n = s_ID.Count;
          // ID must hold exactly two strings; for example, three items report (2, 3). The items
          // are still read afterwards.
          if (n != 2)
            validation.ReportIncorrectNumberOfEntries(2, n);
          try
          {
            // mEntryID is non-null here because the EntryID getter just filled it. Giving the
            // array the context while each item is read lets it report bad items; the finally
            // block detaches it even if a read throws.
            mEntryID.ValidationContext = ValidationContext;
            for (int i = 0; i < n; ++i)
              _ = s_ID[i];
          }
          finally
          {
            mEntryID.ValidationContext = null;
          }
        }

        validation.Start(@"V");
        bool? b_V = EntryV;

        validation.Start(@"EF");
        EmbeddedFileSetElement n_EF = EntryEF;
        // Nested elements report into the same Validation object.
        if (n_EF != null)
          n_EF.Validate(validation);

        validation.Start(@"RF");
        RelatedFileSetElement n_RF = EntryRF;
        if (n_RF != null)
          n_RF.Validate(validation);

        validation.Start(@"Desc");
        string s_Desc = EntryDesc;

        validation.Start(@"CI");
        CollectionItemElement n_CI = EntryCI;
        if (n_CI != null)
        {
          // CI must be an indirect object; a null Ref is reported, and the item is validated
          // anyway.
          if (n_CI.Ref == null && ValidationContext != null)
            ValidationContext.ReportNotIndirectObject();
          n_CI.Validate(validation);
        }

        validation.Start(@"Thumb");
        ImageXObjectElement n_Thumb = EntryThumb;
        if (n_Thumb != null)
        {
          // Thumb has the same indirect-object requirement as CI.
          if (n_Thumb.Ref == null && ValidationContext != null)
            ValidationContext.ReportNotIndirectObject();
          n_Thumb.Validate(validation);
        }

        validation.Start(@"EP");
        EncryptedPayloadElement n_EP = EntryEP;
        if (n_EP != null)
          n_EP.Validate(validation);

        validation.Start(@"AFRelationship");
        string n_AFRelationship = EntryAFRelationship;
        // Only the seven listed names are accepted. A missing entry is skipped, and any other
        // name, for example "Other", is reported.
        switch (n_AFRelationship)
        {
          case @"Source":
          case @"Data":
          case @"Alternative":
          case @"Supplement":
          case @"EncryptedPayload":
          case @"FormData":
          case @"Unspecified":
            break;
          default:
            if (n_AFRelationship != null)
              validation.ReportIncorrectEntryValue(n_AFRelationship);
            break;
        }
      }
      catch (Exception e)
      {
        // An exception from a getter or a nested Validate is reported against this element instead
        // of propagating; entries after the failing one go unchecked.
        validation.ReportException(this, e);
      }
      finally
      {
        // Runs on every path, so each Start(this) is matched by Finish(this) and no context stays
        // attached.
        ValidationContext = null;
        validation.Finish(this);
      }
    }

    // ---- METADATA  --------------------------------------------------
    public string EntryType
    {
      // Type, FS and AFRelationship use the name accessors, while F, UF, DOS, Mac, Unix and Desc
      // use the string accessors.
      get { return GetName(@"Type"); }
      set { SetName(@"Type", value); }
    }
    public string EntryFS
    {
      get { return GetName(@"FS"); }
      set { SetName(@"FS", value); }
    }
    public string EntryF
    {
      get { return GetString(@"F"); }
      set { SetString(@"F", value); }
    }
    public string EntryUF
    {
      get { return GetString(@"UF"); }
      set { SetString(@"UF", value); }
    }
    public string EntryDOS
    {
      get { return GetString(@"DOS"); }
      set { SetString(@"DOS", value); }
    }
    public string EntryMac
    {
      get { return GetString(@"Mac"); }
      set { SetString(@"Mac", value); }
    }
    public string EntryUnix
    {
      get { return GetString(@"Unix"); }
      set { SetString(@"Unix", value); }
    }
    public IList<string> EntryID
    {
      // A null result is not remembered, so while ID is absent every read looks it up again. The
      // setter passes the old cache to SetAtomicArrayElement and keeps whatever it returns.
      get { if (mEntryID == null) mEntryID = GetAtomicArrayElement<string>(@"ID", false, AtomicTypes.Strings); return mEntryID; }
      set { mEntryID = SetAtomicArrayElement(@"ID", AtomicTypes.Strings, mEntryID, value); }
    }
    public bool? EntryV
    {
      get { return GetBool(@"V"); }
      set { SetBool(@"V", value); }
    }
    public EmbeddedFileSetElement EntryEF
    {
      // EF, RF and EP pass false as the second argument, while CI and Thumb pass true; those are
      // the two entries Validate requires to be indirect.
      get { if (mEntryEF == null) mEntryEF = GetElement<EmbeddedFileSetElement>(@"EF", false, null); return mEntryEF; }
      set { mEntryEF = SetElement(@"EF", false, null, value); }
    }
    public RelatedFileSetElement EntryRF
    {
      get { if (mEntryRF == null) mEntryRF = GetElement<RelatedFileSetElement>(@"RF", false, null); return mEntryRF; }
      set { mEntryRF = SetElement(@"RF", false, null, value); }
    }
    public string EntryDesc
    {
      get { return GetString(@"Desc"); }
      set { SetString(@"Desc", value); }
    }
    public CollectionItemElement EntryCI
    {
      get { if (mEntryCI == null) mEntryCI = GetElement<CollectionItemElement>(@"CI", true, null); return mEntryCI; }
      set { mEntryCI = SetElement(@"CI", true, null, value); }
    }
    public ImageXObjectElement EntryThumb
    {
      get { if (mEntryThumb == null) mEntryThumb = GetElement<ImageXObjectElement>(@"Thumb", true, null); return mEntryThumb; }
      set { mEntryThumb = SetElement(@"Thumb", true, null, value); }
    }
    public EncryptedPayloadElement EntryEP
    {
      get { if (mEntryEP == null) mEntryEP = GetElement<EncryptedPayloadElement>(@"EP", false, null); return mEntryEP; }
      set { mEntryEP = SetElement(@"EP", false, null, value); }
    }
    public string EntryAFRelationship
    {
      get { return GetName(@"AFRelationship"); }
      set { SetName(@"AFRelationship", value); }
    }

    // ---- HELPERS  --------------------------------------------------
    public override void ClearCache()
    {
      // Clears every cached field, so the next read of ID, EF, RF, CI, Thumb or EP fetches from
      // the atom again.
      base.ClearCache();
      mEntryID = null;
      mEntryEF = null;
      mEntryRF = null;
      mEntryCI = null;
      mEntryThumb = null;
      mEntryEP = null;
    }

  } // FullFileSpecificationElement
}
