/*
 * Extends ActionElement with a file specification, a destination, a new-window flag and a target
 * element. The file specification and the target are cached results of GetElement. The destination
 * is resolved by hand because it may be a name, a string, or a value built by AutodetectFactory as
 * a DestinationElement. Validate requires the entry read through EntryS to hold one specific name
 * and validates each nested element that is present. ClearCache drops the three cached fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
  /// <summary>
  /// The "go to embedded" action. It adds the F, D, NewWindow and T entries to the base action, and
  /// two entries are added to the required list.
  /// </summary>
  public class EmbeddedGoToActionElement : ActionElement
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected FileSpecificationElement mEntryF;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element mEntryD;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected TargetElement mEntryT;
    public EmbeddedGoToActionElement()
    {
    }

    /// <summary>
    /// No Assign override is declared here, so ActionElement's Assign decides whether this
    /// constructor throws.
    /// </summary>
    public EmbeddedGoToActionElement(Atom atom, IndirectObject host) : this()
    {
      if (!Assign(atom, host))
        throw new ArgumentException(am.bkh(-420744256));
    }

    public EmbeddedGoToActionElement(IndirectObject obj) : this()
    {
      if (!Assign(obj))
        throw new ArgumentException(am.bkh(-420744436));
    }

    public EmbeddedGoToActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
      if (options == CreationOptions.Indirect)
        Indirect = true;
      if (options == CreationOptions.Direct)
        Indirect = false;
      Create(relation.Host);
    }

    public override object Clone()
    {
      return Clone(this, Indirect);
    }

    /// <summary>
    /// Adds two entries to the required list kept by the base action.
    /// </summary>
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      entries.AddRange(new string[2]
      {
        am.bkh(-420750033),
        am.bkh(-420743909)
      });
    }

    /// <summary>
    /// Once the base action returns None, the entry checked as EntryS, the EntryF key, the EntryD
    /// key, and the keys of EntryNewWindow and EntryT all map to PDF10.
    /// </summary>
    public override PDFVersion GetEntryVersion(string entry)
    {
      var entryVersion = base.GetEntryVersion(entry);
      if (entryVersion != PDFVersion.None)
        return entryVersion;
      if (entry == am.bkh(-420750033))
      {
        entryVersion = PDFVersion.PDF10;
      }
      else if (entry == am.bkh(-420757864))
      {
        entryVersion = PDFVersion.PDF10;
      }
      else if (entry == am.bkh(-420743909))
      {
        entryVersion = PDFVersion.PDF10;
      }
      else if (entry == am.bkh(-420793000))
      {
        entryVersion = PDFVersion.PDF10;
      }
      else if (entry == am.bkh(-420746848))
      {
        entryVersion = PDFVersion.PDF10;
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
        validation.Start(am.bkh(-420750033));
        var entryS = EntryS;
        // One read serves both checks. A null value is reported as a missing required entry, and a
        // non-null value other than the single accepted name is reported as incorrect.
        if (entryS == null)
          validation.ReportMissingRequiredEntry();
        if (!(entryS == am.bkh(-420744055)) && entryS != null)
          validation.ReportIncorrectEntryValue(entryS);
        validation.Start(am.bkh(-420757864));
        var entryF = EntryF;
        entryF?.Validate(validation);
        validation.Start(am.bkh(-420743909));
        var entryD = EntryD;
        if (entryD != null && entryD.Atom is NameAtom nameAtom)
        {
          var text = nameAtom.Text;
        }

        if (entryD != null && entryD.Atom is StringAtom stringAtom)
        {
          var text = stringAtom.Text;
        }

        // Any non-null destination is validated, whichever kind of element EntryD produced for it.
        if (entryD != null && entryD != null)
          entryD.Validate(validation);
        validation.Start(am.bkh(-420793000));
        var entryNewWindow = EntryNewWindow;
        validation.Start(am.bkh(-420746848));
        var entryT = EntryT;
        // The target, like the file specification, is validated only when present, with no
        // indirectness check.
        entryT?.Validate(validation);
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

    public FileSpecificationElement EntryF
    {
      get
      {
        if (mEntryF == null)
          mEntryF = GetElement<FileSpecificationElement>(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory);
        return mEntryF;
      }
      set
      {
        mEntryF = SetElement(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory, value);
      }
    }

    public Element EntryD
    {
      get
      {
        if (mEntryD == null)
        {
          // The raw atom is resolved through Host so that a reference to a name or string is still
          // recognised. For those two kinds, a plain Element wraps the unresolved atom. Everything
          // else goes to GetElement with AutodetectFactory. When the resolved value is null, the
          // cache stays null and is retried on the next get.
          var atom = DictAtom[am.bkh(-420743909)];
          var resolved = Host.Resolve(atom);
          if (resolved != null)
          {
            if (resolved is NameAtom)
              mEntryD = new Element(atom, Host);
            else if (resolved is StringAtom)
              mEntryD = new Element(atom, Host);
            else
              mEntryD = GetElement<DestinationElement>(am.bkh(-420743909), false, ElementFactories.AutodetectFactory);
          }
        }

        return mEntryD;
      }
      set
      {
        // Every non-null value is stored with AutodetectFactory, and the branches differ only in
        // the static type passed to SetElement. Null is passed on with no factory, and the cache
        // takes whatever SetElement returns.
        if (value != null && value.Atom is NameAtom)
          mEntryD = SetElement(am.bkh(-420743909), false, ElementFactories.AutodetectFactory, value);
        else if (value != null && value.Atom is StringAtom)
          mEntryD = SetElement(am.bkh(-420743909), false, ElementFactories.AutodetectFactory, value);
        else if (value is DestinationElement)
          mEntryD = SetElement(am.bkh(-420743909), false, ElementFactories.AutodetectFactory, value as DestinationElement);
        else if (value != null)
          mEntryD = SetElement(am.bkh(-420743909), false, ElementFactories.AutodetectFactory, value);
        else
          mEntryD = SetElement<Element>(am.bkh(-420743909), false, null, null);
      }
    }

    public bool? EntryNewWindow
    {
      get
      {
        // A nullable bool, so an absent entry reads as null rather than false.
        return GetBool(am.bkh(-420793000));
      }
      set
      {
        SetBool(am.bkh(-420793000), value);
      }
    }

    public TargetElement EntryT
    {
      get
      {
        if (mEntryT == null)
          mEntryT = GetElement<TargetElement>(am.bkh(-420746848), false, null);
        return mEntryT;
      }
      set
      {
        mEntryT = SetElement(am.bkh(-420746848), false, null, value);
      }
    }

    /// <summary>
    /// Resets all three caches, including the hand-resolved destination, so EntryD re-reads and
    /// re-resolves its atom on the next get.
    /// </summary>
    public override void ClearCache()
    {
      base.ClearCache();
      mEntryF = null;
      mEntryD = null;
      mEntryT = null;
    }
  }
}
