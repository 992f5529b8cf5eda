/*
 * Wraps a stream object that holds an embedded file's data along with its dictionary entries: a
 * type name, a subtype name, a nested parameter dictionary and an encryption revision number. New
 * instances are indirect by default and are created as a fresh StreamObject in the host's Soup.
 * Assign accepts only objects that are streams. Version lookups and validation consult the generic
 * StreamElement before this type's own entries. The parameters element is cached in mEntryParams
 * until ClearCache.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
  public class EmbeddedFileStreamElement : Element
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected EmbeddedFileParameterElement mEntryParams;
    public EmbeddedFileStreamElement()
    {
      // Indirect by default. Only CreationOptions.Direct passed to the relation constructor turns
      // this off.
      Indirect = true;
    }

    public EmbeddedFileStreamElement(Atom atom, IndirectObject host) : this()
    {
      if (!Assign(atom, host))
        throw new ArgumentException(am.bkh(-420744256));
    }

    public EmbeddedFileStreamElement(IndirectObject obj) : this()
    {
      if (!Assign(obj))
        throw new ArgumentException(am.bkh(-420744436));
    }

    public EmbeddedFileStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
      if (options == CreationOptions.Indirect)
        Indirect = true;
      if (options == CreationOptions.Direct)
        Indirect = false;
      Create(relation.Host);
    }

    /// <summary>
    /// Replaces the base creation so the new object is a StreamObject, which the Assign override
    /// below insists on.
    /// </summary>
    protected override void Create(IndirectObject host)
    {
      Assign(new StreamObject(host.Soup));
    }

    public override bool Assign(Atom atom, IndirectObject host)
    {
      // Checks Object rather than Atom: the wrapped object itself must be a stream, not only its
      // dictionary.
      return base.Assign(atom, host) && Object is StreamObject;
    }

    public override object Clone()
    {
      return Clone(this, Indirect);
    }

    /// <summary>
    /// Adds nothing to the base class's required list: the entry behind EntryEncryptionRevision
    /// is optional.
    /// </summary>
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
    }

    public override PDFVersion GetEntryVersion(string entry)
    {
      var entryVersion = base.GetEntryVersion(entry);
      if (entryVersion != PDFVersion.None)
        return entryVersion;
      // Keys known to the generic stream wrapper are settled there before this type's four keys.
      // When there is no stream element, that step is skipped.
      var streamElement = StreamElement;
      if (streamElement != null)
      {
        entryVersion = streamElement.GetEntryVersion(entry);
        if (entryVersion != PDFVersion.None)
          return entryVersion;
      }

      if (entry == am.bkh(-420760090))
      {
        entryVersion = PDFVersion.PDF10;
      }
      else if (entry == am.bkh(-420772616))
      {
        entryVersion = PDFVersion.PDF10;
      }
      else if (entry == am.bkh(-420792029))
      {
        entryVersion = PDFVersion.PDF10;
      }
      else if (entry == am.bkh(-420793046))
      {
        entryVersion = PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;
      }

      return entryVersion;
    }

    public override void Validate(Validation validation)
    {
      try
      {
        if (!validation.Start(this))
          return;
        base.Validate(validation);
        ValidationContext = validation;
        // The stream element is treated as required. When GetStreamElement yields null, a missing
        // required entry is reported before any dictionary entry is checked.
        var streamElement = StreamElement;
        if (streamElement != null)
          streamElement.Validate(validation);
        if (streamElement == null)
          validation.ReportMissingRequiredEntry();
        validation.Start(am.bkh(-420760090));
        var entryType1 = EntryType;
        // EntryType may be absent. When it is present, it must equal the single accepted name, and
        // any other value is reported as incorrect.
        if (!(entryType1 == am.bkh(-420759039)) && entryType1 != null)
          validation.ReportIncorrectEntryValue(entryType1);
        validation.Start(am.bkh(-420772616));
        var entrySubtype1 = EntrySubtype;
        validation.Start(am.bkh(-420792029));
        var entryParams = EntryParams;
        // The nested parameters are validated recursively, with no check that they are indirect.
        entryParams?.Validate(validation);
        validation.Start(am.bkh(-420793046));
        var entryEncryptionRevision = EntryEncryptionRevision;
      }
      catch (Exception ex)
      {
        validation.ReportException(this, ex);
      }
      finally
      {
        ValidationContext = null;
        validation.Finish(this);
      }
    }

    public StreamElement StreamElement
    {
      get
      {
        return GetStreamElement();
      }
    }

    public string EntryType
    {
      get
      {
        return GetName(am.bkh(-420760090));
      }
      set
      {
        SetName(am.bkh(-420760090), value);
      }
    }

    public string EntrySubtype
    {
      get
      {
        return GetName(am.bkh(-420772616));
      }
      set
      {
        SetName(am.bkh(-420772616), value);
      }
    }

    public EmbeddedFileParameterElement EntryParams
    {
      get
      {
        // An absent parameters entry is looked up again on each get, because a null result is not
        // cached.
        if (mEntryParams == null)
          mEntryParams = GetElement<EmbeddedFileParameterElement>(am.bkh(-420792029), false, null);
        return mEntryParams;
      }
      set
      {
        mEntryParams = SetElement(am.bkh(-420792029), false, null, value);
      }
    }

    public int? EntryEncryptionRevision
    {
      get
      {
        return GetNum(am.bkh(-420793046));
      }
      set
      {
        SetNum(am.bkh(-420793046), value);
      }
    }

    public override void ClearCache()
    {
      base.ClearCache();
      mEntryParams = null;
    }
  }
}
