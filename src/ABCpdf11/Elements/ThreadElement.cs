/*
 * Wraps a thread dictionary whose EntryF entry is a required BeadElement and whose EntryI entry is
 * an optional DocumentInformationElement. Assign accepts only dictionary atoms, so binding to
 * anything else fails. Both nested entries are fetched on first access and kept in the protected
 * fields until ClearCache. Validate checks the optional type name, requires EntryF as an indirect
 * object, and recurses into both nested elements.
 */
using System.Collections.Generic;
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

#nullable disable
namespace WebAlvetor.ABCpdf11.Elements
{
  public class ThreadElement : Element
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected BeadElement mEntryF;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected DocumentInformationElement mEntryI;

    public ThreadElement() => this.Indirect = true;

    public ThreadElement(Atom atom, IndirectObject host)
      : this()
    {
      if (!this.Assign(atom, host))
        throw new ArgumentException(am.bkh(-420744256));
    }

    public ThreadElement(IndirectObject obj)
      : this()
    {
      if (!this.Assign(obj))
        throw new ArgumentException(am.bkh(-420744436));
    }

    public ThreadElement(
      Element relation,
      CreationOptions options = CreationOptions.Default)
      : this()
    {
      if (options == CreationOptions.Indirect)
        this.Indirect = true;
      if (options == CreationOptions.Direct)
        this.Indirect = false;
      this.Create(relation.Host);
    }

    /// <summary>
    /// The base must accept the atom and it must also be a DictAtom; otherwise the atom constructor
    /// throws ArgumentException.
    /// </summary>
    public override bool Assign(Atom atom, IndirectObject host) => base.Assign(atom, host) && this.Atom is DictAtom;

    public override object Clone() => (object) Element.Clone<ThreadElement>(this, this.Indirect);

    /// <summary>
    /// Only the key behind EntryF is added to the base's required keys.
    /// </summary>
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      entries.AddRange((IEnumerable<string>) new string[1]
      {
        am.bkh(-420757864)
      });
    }

    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion entryVersion = base.GetEntryVersion(entry);
      if (entryVersion != PDFVersion.None)
        return entryVersion;
      // The keys behind EntryType, EntryF and EntryI give PDF10; any other key keeps the base's
      // None.
      if (entry == am.bkh(-420760090) || entry == am.bkh(-420757864) || entry == am.bkh(-420743416))
        entryVersion = PDFVersion.PDF10;
      return entryVersion;
    }

    public override void Validate(Validation validation)
    {
      try
      {
        if (!validation.Start((Element) this))
          return;
        base.Validate(validation);
        this.ValidationContext = validation;
        validation.Start(am.bkh(-420760090));
        string entryType = this.EntryType;
        // EntryType is optional, but when present it must equal the one accepted name.
        if (!(entryType == am.bkh(-420743994)) && entryType != null)
          validation.ReportIncorrectEntryValue(entryType);
        validation.Start(am.bkh(-420757864));
        BeadElement entryF = this.EntryF;
        if (entryF == null)
          validation.ReportMissingRequiredEntry();
        if (entryF != null)
        {
          // EntryF must be an indirect object: an element with no Ref is reported as not indirect,
          // yet it is still validated.
          if (entryF.Ref == null && this.ValidationContext != null)
            this.ValidationContext.ReportNotIndirectObject();
          entryF.Validate(validation);
        }
        validation.Start(am.bkh(-420743416));
        DocumentInformationElement entryI = this.EntryI;
        if (entryI != null)
          entryI.Validate(validation);
      }
      catch (Exception ex)
      {
        validation.ReportException((object) this, ex);
      }
      finally
      {
        this.ValidationContext = (Validation) null;
        validation.Finish((object) this);
      }
    }

    public string EntryType
    {
      get => this.GetName(am.bkh(-420760090));
      set => this.SetName(am.bkh(-420760090), value);
    }

    public BeadElement EntryF
    {
      get
      {
        // Fetched with the true flag and no factory, the same arguments the setter uses, so reads
        // and writes handle the entry alike.
        if (this.mEntryF == null)
          this.mEntryF = this.GetElement<BeadElement>(am.bkh(-420757864), true, (Element.Factory<BeadElement>) null);
        return this.mEntryF;
      }
      set => this.mEntryF = this.SetElement<BeadElement>(am.bkh(-420757864), true, (Element.Factory<BeadElement>) null, value);
    }

    public DocumentInformationElement EntryI
    {
      get
      {
        if (this.mEntryI == null)
          this.mEntryI = this.GetElement<DocumentInformationElement>(am.bkh(-420743416), false, (Element.Factory<DocumentInformationElement>) null);
        return this.mEntryI;
      }
      set => this.mEntryI = this.SetElement<DocumentInformationElement>(am.bkh(-420743416), false, (Element.Factory<DocumentInformationElement>) null, value);
    }

    public override void ClearCache()
    {
      base.ClearCache();
      // Dropping both caches makes the next reads of EntryF and EntryI rebuild them from the
      // dictionary.
      this.mEntryF = (BeadElement) null;
      this.mEntryI = (DocumentInformationElement) null;
    }
  }
}
