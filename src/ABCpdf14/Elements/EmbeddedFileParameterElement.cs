/*
 * Wraps a PDF dictionary with the parameters of an embedded file: a size number, two date strings,
 * a nested MacOSFileInformationElement and a checksum string. The constructors either adopt an
 * existing atom or indirect object, throwing ArgumentException when Assign rejects it, or build a
 * new object in the host of a related element. GetEntryVersion and Validate both let the base
 * class act first and then handle this type's five entries. The nested Mac element is cached in
 * mEntryMac until ClearCache resets it.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
  public class EmbeddedFileParameterElement : Element
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected MacOSFileInformationElement mEntryMac;
    public EmbeddedFileParameterElement()
    {
    }

    public EmbeddedFileParameterElement(Atom atom, IndirectObject host) : this()
    {
      // Assign fails when the base rejects the pair or when the atom is not a dictionary, so a
      // non-dictionary atom makes this constructor throw.
      if (!Assign(atom, host))
        throw new ArgumentException(am.bkh(-420744256));
    }

    public EmbeddedFileParameterElement(IndirectObject obj) : this()
    {
      if (!Assign(obj))
        throw new ArgumentException(am.bkh(-420744436));
    }

    /// <summary>
    /// With CreationOptions.Default, Indirect keeps whatever value the base class gave it. Only
    /// Indirect and Direct override it before Create builds the new object in relation's host.
    /// </summary>
    public EmbeddedFileParameterElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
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

    /// <summary>
    /// The base class answers first. Only keys it reports as PDFVersion.None fall through to this
    /// type's five keys, and an unknown key still returns None. The EntryMac key adds the
    /// PDF20Deprecated flag to PDF10.
    /// </summary>
    public override PDFVersion GetEntryVersion(string entry)
    {
      var entryVersion = base.GetEntryVersion(entry);
      if (entryVersion != PDFVersion.None)
        return entryVersion;
      if (entry == am.bkh(-420745463))
      {
        entryVersion = PDFVersion.PDF10;
      }
      else if (entry == am.bkh(-420745354))
      {
        entryVersion = PDFVersion.PDF10;
      }
      else if (entry == am.bkh(-420745468))
      {
        entryVersion = PDFVersion.PDF10;
      }
      else if (entry == am.bkh(-420757874))
      {
        entryVersion = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
      }
      else if (entry == am.bkh(-420793029))
      {
        entryVersion = PDFVersion.PDF10;
      }

      return entryVersion;
    }

    /// <summary>
    /// Each entry is announced with validation.Start before its property is read. Any exception a
    /// getter throws therefore lands in the catch and is reported against this element. The finally
    /// block clears ValidationContext and calls Finish even after an exception or the early return.
    /// </summary>
    public override void Validate(Validation validation)
    {
      try
      {
        if (!validation.Start(this))
          return;
        base.Validate(validation);
        ValidationContext = validation;
        validation.Start(am.bkh(-420745463));
        var entrySize = EntrySize;
        validation.Start(am.bkh(-420745354));
        var entryCreationDate = EntryCreationDate;
        validation.Start(am.bkh(-420745468));
        var entryModDate = EntryModDate;
        validation.Start(am.bkh(-420757874));
        var entryMac = EntryMac;
        // Only the nested Mac element is validated recursively. An absent entry is skipped without
        // any report.
        entryMac?.Validate(validation);
        validation.Start(am.bkh(-420793029));
        var entryCheckSum = EntryCheckSum;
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

    public int? EntrySize
    {
      get
      {
        return GetNum(am.bkh(-420745463));
      }
      set
      {
        SetNum(am.bkh(-420745463), value);
      }
    }

    public string EntryCreationDate
    {
      get
      {
        return GetString(am.bkh(-420745354));
      }
      set
      {
        SetString(am.bkh(-420745354), value);
      }
    }

    public string EntryModDate
    {
      get
      {
        return GetString(am.bkh(-420745468));
      }
      set
      {
        SetString(am.bkh(-420745468), value);
      }
    }

    public MacOSFileInformationElement EntryMac
    {
      get
      {
        if (mEntryMac == null)
          mEntryMac = GetElement<MacOSFileInformationElement>(am.bkh(-420757874), false, null);
        return mEntryMac;
      }
      set
      {
        mEntryMac = SetElement(am.bkh(-420757874), false, null, value);
      }
    }

    public string EntryCheckSum
    {
      get
      {
        return GetString(am.bkh(-420793029));
      }
      set
      {
        SetString(am.bkh(-420793029), value);
      }
    }

    /// <summary>
    /// Drops the cached Mac element so that the next EntryMac get reads it again from the
    /// dictionary.
    /// </summary>
    public override void ClearCache()
    {
      base.ClearCache();
      mEntryMac = null;
    }
  }
}
