/*
 * Wraps a stream object that carries embedded font data, with three length numbers and a subtype
 * name, and validates a metadata element reached through EntryMetadata. Like the embedded file
 * stream, it defaults to indirect, creates a fresh StreamObject in the host's Soup, and accepts
 * only stream objects in Assign. Four keys are added to the required list. Version lookups go to
 * the base class, then to the generic StreamElement, then to this type's own table. Validate
 * checks the stream, reads the lengths, restricts the subtype to three names and requires the
 * metadata to be indirect.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
  public partial class EmbeddedFontStreamElement : Element
  {
    public EmbeddedFontStreamElement()
    {
      // Indirect unless the relation constructor is given CreationOptions.Direct.
      Indirect = true;
    }

    public EmbeddedFontStreamElement(Atom atom, IndirectObject host) : this()
    {
      if (!Assign(atom, host))
        throw new ArgumentException(am.bkh(-420744256));
    }

    public EmbeddedFontStreamElement(IndirectObject obj) : this()
    {
      if (!Assign(obj))
        throw new ArgumentException(am.bkh(-420744436));
    }

    public EmbeddedFontStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
      if (options == CreationOptions.Indirect)
        Indirect = true;
      if (options == CreationOptions.Direct)
        Indirect = false;
      Create(relation.Host);
    }

    protected override void Create(IndirectObject host)
    {
      // A new font stream is always a StreamObject in the host's Soup, so the Object check in
      // Assign passes for created instances.
      Assign(new StreamObject(host.Soup));
    }

    public override bool Assign(Atom atom, IndirectObject host)
    {
      return base.Assign(atom, host) && Object is StreamObject;
    }

    public override object Clone()
    {
      return Clone(this, Indirect);
    }

    /// <summary>
    /// Appends four keys after the base list: the three entries behind EntryLength1, EntryLength2
    /// and EntryLength3, then the subtype key, in that order.
    /// </summary>
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      entries.AddRange(new string[4]
      {
        am.bkh(-420793069),
        am.bkh(-420793075),
        am.bkh(-420792961),
        am.bkh(-420772616)
      });
    }

    public override PDFVersion GetEntryVersion(string entry)
    {
      var entryVersion = base.GetEntryVersion(entry);
      if (entryVersion != PDFVersion.None)
        return entryVersion;
      var streamElement = StreamElement;
      if (streamElement != null)
      {
        entryVersion = streamElement.GetEntryVersion(entry);
        if (entryVersion != PDFVersion.None)
          return entryVersion;
      }

      // PDF10 for the three lengths, PDF12 for the subtype and PDF14 for the key validated
      // alongside EntryMetadata. Any other key returns None.
      if (entry == am.bkh(-420793069))
      {
        entryVersion = PDFVersion.PDF10;
      }
      else if (entry == am.bkh(-420793075))
      {
        entryVersion = PDFVersion.PDF10;
      }
      else if (entry == am.bkh(-420792961))
      {
        entryVersion = PDFVersion.PDF10;
      }
      else if (entry == am.bkh(-420772616))
      {
        entryVersion = PDFVersion.PDF12;
      }
      else if (entry == am.bkh(-420746297))
      {
        entryVersion = PDFVersion.PDF14;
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
        var streamElement = StreamElement;
        if (streamElement != null)
          streamElement.Validate(validation);
        if (streamElement == null)
          validation.ReportMissingRequiredEntry();
        validation.Start(am.bkh(-420793069));
        // The three lengths are only read, so a getter that throws is reported by the catch. Their
        // numeric values are not range-checked.
        var entryLength1 = EntryLength1;
        validation.Start(am.bkh(-420793075));
        var entryLength2 = EntryLength2;
        validation.Start(am.bkh(-420792961));
        var entryLength3 = EntryLength3;
        validation.Start(am.bkh(-420772616));
        var entrySubtype1 = EntrySubtype;
        // A present subtype must match one of the three accepted names. A null subtype is not
        // reported by this check.
        if (!(entrySubtype1 == am.bkh(-420772811)) && !(entrySubtype1 == am.bkh(-420772826)) && !(entrySubtype1 == am.bkh(-420792983)) && entrySubtype1 != null)
          validation.ReportIncorrectEntryValue(entrySubtype1);
        validation.Start(am.bkh(-420746297));
        var entryMetadata = EntryMetadata;
        if (entryMetadata != null)
        {
          // A metadata element without a Ref is reported as not indirect and is then validated
          // anyway.
          if (entryMetadata.Ref == null && ValidationContext != null)
            ValidationContext.ReportNotIndirectObject();
          entryMetadata.Validate(validation);
        }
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

    public int? EntryLength1
    {
      get
      {
        return GetNum(am.bkh(-420793069));
      }
      set
      {
        SetNum(am.bkh(-420793069), value);
      }
    }

    public int? EntryLength2
    {
      get
      {
        return GetNum(am.bkh(-420793075));
      }
      set
      {
        SetNum(am.bkh(-420793075), value);
      }
    }

    public int? EntryLength3
    {
      get
      {
        return GetNum(am.bkh(-420792961));
      }
      set
      {
        SetNum(am.bkh(-420792961), value);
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

    /// <summary>
    /// There are no cached fields in this class, so this only forwards to the base implementation.
    /// </summary>
    public override void ClearCache()
    {
      base.ClearCache();
    }
  }
}
