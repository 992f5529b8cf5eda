/*
 * Wraps a dictionary that groups up to five embedded file streams, exposed as EntryF, EntryUF,
 * EntryDOS, EntryMac and EntryUnix. Each entry is read and written through GetElement and
 * SetElement with the flag argument true. The resulting EmbeddedFileStreamElement is cached in a
 * matching field until ClearCache. Validate walks the five entries in a fixed order: any stream
 * that is present but has no Ref is reported, then validated recursively. GetEntryVersion adds
 * this type's version table beneath the base class's answer.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
  public class EmbeddedFileSetElement : Element
  {
    /// <summary>
    /// Per-entry caches. Each stays null until its property is first read or set, and ClearCache
    /// resets all five together.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected EmbeddedFileStreamElement mEntryF;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected EmbeddedFileStreamElement mEntryUF;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected EmbeddedFileStreamElement mEntryDOS;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected EmbeddedFileStreamElement mEntryMac;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected EmbeddedFileStreamElement mEntryUnix;
    public EmbeddedFileSetElement()
    {
    }

    public EmbeddedFileSetElement(Atom atom, IndirectObject host) : this()
    {
      // The shown Assign override requires a dictionary atom, so any other atom makes this
      // constructor throw ArgumentException.
      if (!Assign(atom, host))
        throw new ArgumentException(am.bkh(-420744256));
    }

    public EmbeddedFileSetElement(IndirectObject obj) : this()
    {
      if (!Assign(obj))
        throw new ArgumentException(am.bkh(-420744436));
    }

    public EmbeddedFileSetElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
      // Default leaves Indirect as the base class set it. Only the explicit Indirect or Direct
      // options change it before creation.
      if (options == CreationOptions.Indirect)
        Indirect = true;
      if (options == CreationOptions.Direct)
        Indirect = false;
      Create(relation.Host);
    }

    public override bool Assign(Atom atom, IndirectObject host)
    {
      return base.Assign(atom, host) && Atom is DictAtom;
    }

    public override object Clone()
    {
      return Clone(this, Indirect);
    }

    public override PDFVersion GetEntryVersion(string entry)
    {
      // Once the base returns None, versions come from this table. The EntryF key maps to PDF13
      // and the EntryUF key to PDF17. The EntryDOS, EntryMac and EntryUnix keys combine PDF13 with
      // the PDF17Obsolescent and PDF20Deprecated flags.
      var entryVersion = base.GetEntryVersion(entry);
      if (entryVersion != PDFVersion.None)
        return entryVersion;
      if (entry == am.bkh(-420757864))
      {
        entryVersion = PDFVersion.PDF13;
      }
      else if (entry == am.bkh(-420757853))
      {
        entryVersion = PDFVersion.PDF17;
      }
      else if (entry == am.bkh(-420757872))
      {
        entryVersion = PDFVersion.PDF13 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
      }
      else if (entry == am.bkh(-420757874))
      {
        entryVersion = PDFVersion.PDF13 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
      }
      else if (entry == am.bkh(-420757884))
      {
        entryVersion = PDFVersion.PDF13 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
      }

      return entryVersion;
    }

    /// <summary>
    /// The try/finally shape matches the other elements: Start(this) gates the work, getters that
    /// throw are reported through ReportException, and Finish always runs.
    /// </summary>
    public override void Validate(Validation validation)
    {
      try
      {
        if (!validation.Start(this))
          return;
        base.Validate(validation);
        ValidationContext = validation;
        validation.Start(am.bkh(-420757864));
        var entryF = EntryF;
        if (entryF != null)
        {
          // A present stream whose Ref is null is not an indirect object, so
          // ReportNotIndirectObject is called. The stream is still validated afterwards.
          if (entryF.Ref == null && ValidationContext != null)
            ValidationContext.ReportNotIndirectObject();
          entryF.Validate(validation);
        }

        validation.Start(am.bkh(-420757853));
        var entryUf = EntryUF;
        if (entryUf != null)
        {
          if (entryUf.Ref == null && ValidationContext != null)
            ValidationContext.ReportNotIndirectObject();
          entryUf.Validate(validation);
        }

        validation.Start(am.bkh(-420757872));
        var entryDos = EntryDOS;
        if (entryDos != null)
        {
          if (entryDos.Ref == null && ValidationContext != null)
            ValidationContext.ReportNotIndirectObject();
          entryDos.Validate(validation);
        }

        validation.Start(am.bkh(-420757874));
        var entryMac = EntryMac;
        if (entryMac != null)
        {
          if (entryMac.Ref == null && ValidationContext != null)
            ValidationContext.ReportNotIndirectObject();
          entryMac.Validate(validation);
        }

        validation.Start(am.bkh(-420757884));
        var entryUnix = EntryUnix;
        if (entryUnix != null)
        {
          if (entryUnix.Ref == null && ValidationContext != null)
            ValidationContext.ReportNotIndirectObject();
          entryUnix.Validate(validation);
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

    public EmbeddedFileStreamElement EntryF
    {
      get
      {
        // A null result is not remembered, so an absent entry is looked up again on every get.
        if (mEntryF == null)
          mEntryF = GetElement<EmbeddedFileStreamElement>(am.bkh(-420757864), true, null);
        return mEntryF;
      }
      set
      {
        // The cache takes whatever SetElement returns, which keeps it in step with what was stored
        // in the dictionary.
        mEntryF = SetElement(am.bkh(-420757864), true, null, value);
      }
    }

    public EmbeddedFileStreamElement EntryUF
    {
      get
      {
        if (mEntryUF == null)
          mEntryUF = GetElement<EmbeddedFileStreamElement>(am.bkh(-420757853), true, null);
        return mEntryUF;
      }
      set
      {
        mEntryUF = SetElement(am.bkh(-420757853), true, null, value);
      }
    }

    public EmbeddedFileStreamElement EntryDOS
    {
      get
      {
        if (mEntryDOS == null)
          mEntryDOS = GetElement<EmbeddedFileStreamElement>(am.bkh(-420757872), true, null);
        return mEntryDOS;
      }
      set
      {
        mEntryDOS = SetElement(am.bkh(-420757872), true, null, value);
      }
    }

    public EmbeddedFileStreamElement EntryMac
    {
      get
      {
        // Same lazy pattern as EntryF. Its key is the one also used by
        // EmbeddedFileParameterElement.EntryMac, but here it yields a stream element.
        if (mEntryMac == null)
          mEntryMac = GetElement<EmbeddedFileStreamElement>(am.bkh(-420757874), true, null);
        return mEntryMac;
      }
      set
      {
        mEntryMac = SetElement(am.bkh(-420757874), true, null, value);
      }
    }

    public EmbeddedFileStreamElement EntryUnix
    {
      get
      {
        if (mEntryUnix == null)
          mEntryUnix = GetElement<EmbeddedFileStreamElement>(am.bkh(-420757884), true, null);
        return mEntryUnix;
      }
      set
      {
        mEntryUnix = SetElement(am.bkh(-420757884), true, null, value);
      }
    }

    /// <summary>
    /// Resets all five caches so that every entry property reads the dictionary again on its next
    /// get.
    /// </summary>
    public override void ClearCache()
    {
      base.ClearCache();
      mEntryF = null;
      mEntryUF = null;
      mEntryDOS = null;
      mEntryMac = null;
      mEntryUnix = null;
    }
  }
}
