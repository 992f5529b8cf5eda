/*
 * Wraps a thread action dictionary with a required name entry EntryS, an optional file
 * specification EntryF and two entries, EntryD and EntryB, that hold either a plain number (EntryD
 * also a string) or a reference to a ThreadElement or BeadElement. Getters cache their results in
 * the protected fields, choosing the wrapper by the type of the resolved atom; setters choose the
 * SetElement call by the runtime type of the value. ClearCache drops all three caches. Validate
 * requires EntryS and EntryD and validates each nested element it finds.
 */
using System.Collections.Generic;
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

#nullable disable
namespace WebAlvetor.ABCpdf11.Elements
{
  public class ThreadActionElement : ActionElement
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected FileSpecificationElement mEntryF;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element mEntryD;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element mEntryB;

    /// <summary>
    /// Unlike most elements here, this constructor does not set Indirect, so a new action keeps
    /// whatever the base constructor chose.
    /// </summary>
    public ThreadActionElement()
    {
    }

    public ThreadActionElement(Atom atom, IndirectObject host)
      : this()
    {
      if (!this.Assign(atom, host))
        throw new ArgumentException(am.bkh(-420744256));
    }

    public ThreadActionElement(IndirectObject obj)
      : this()
    {
      if (!this.Assign(obj))
        throw new ArgumentException(am.bkh(-420744436));
    }

    public ThreadActionElement(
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

    public override object Clone() => (object) Element.Clone<ThreadActionElement>(this, this.Indirect);

    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      entries.AddRange((IEnumerable<string>) new string[2]
      {
        am.bkh(-420750033),
        am.bkh(-420743909)
      });
    }

    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion entryVersion = base.GetEntryVersion(entry);
      if (entryVersion != PDFVersion.None)
        return entryVersion;
      // The keys behind EntryS, EntryF, EntryD and EntryB all give PDF10; the two branches lead to
      // the same result, and other keys stay None.
      if (!(entry == am.bkh(-420750033)) && !(entry == am.bkh(-420757864)) && !(entry == am.bkh(-420743909)))
      {
        if (entry == am.bkh(-420754515))
          entryVersion = PDFVersion.PDF10;
      }
      else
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
        validation.Start(am.bkh(-420750033));
        string entryS1 = this.EntryS;
        if (entryS1 == null)
          validation.ReportMissingRequiredEntry();
        // EntryS must equal one accepted name; null gives only the missing-entry report.
        if (!(entryS1 == am.bkh(-420743994)) && entryS1 != null)
          validation.ReportIncorrectEntryValue(entryS1);
        validation.Start(am.bkh(-420757864));
        FileSpecificationElement entryF = this.EntryF;
        if (entryF != null)
          entryF.Validate(validation);
        validation.Start(am.bkh(-420743909));
        Element entryD1 = this.EntryD;
        // A number or string in EntryD is only read out; any non-null EntryD, plain or thread, is
        // then validated as an element.
        if (entryD1 != null && entryD1.Atom is NumAtom)
        {
          double num = (entryD1.Atom as NumAtom).Num;
        }
        if (entryD1 != null && entryD1.Atom is StringAtom)
        {
          string text = (entryD1.Atom as StringAtom).Text;
        }
        if (entryD1 != null && entryD1 != null)
          entryD1.Validate(validation);
        validation.Start(am.bkh(-420754515));
        Element entryB1 = this.EntryB;
        if (entryB1 != null && entryB1.Atom is NumAtom)
        {
          double num = (entryB1.Atom as NumAtom).Num;
        }
        // When EntryB is absent the method returns early, but the finally block still clears the
        // context and calls Finish.
        if (entryB1 == null || entryB1 == null)
          return;
        entryB1.Validate(validation);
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

    public FileSpecificationElement EntryF
    {
      get
      {
        if (this.mEntryF == null)
          this.mEntryF = this.GetElement<FileSpecificationElement>(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory);
        return this.mEntryF;
      }
      set => this.mEntryF = this.SetElement<FileSpecificationElement>(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory, value);
    }

    public Element EntryD
    {
      get
      {
        // The raw atom is kept separately from its resolved form: for an entry that is a reference
        // to the number 3, obj1 is the reference and obj2 the number, so the plain Element wraps
        // the reference. Any other resolved type goes through GetElement<ThreadElement>. If
        // nothing resolves, the cache stays null and every later read looks again.
        if (this.mEntryD == null)
        {
          Atom obj1 = this.DictAtom[am.bkh(-420743909)];
          Atom obj2 = this.Host.Resolve(obj1);
          if (obj2 != null)
          {
            if (obj2 is NumAtom)
              this.mEntryD = new Element(obj1, this.Host);
            else if (obj2 is StringAtom)
              this.mEntryD = new Element(obj1, this.Host);
            else
              this.mEntryD = this.GetElement<ThreadElement>(am.bkh(-420743909), true, (Element.Factory<ThreadElement>) null);
          }
        }
        return this.mEntryD;
      }
      set
      {
        // Numbers and strings are stored with a false flag and AutodetectFactory, a ThreadElement
        // with the true flag and no factory used by the getter, any other element with true and
        // AutodetectFactory, and null clears the entry; each result becomes the cache.
        if (value != null && value.Atom is NumAtom)
        {
          this.mEntryD = this.SetElement<Element>(am.bkh(-420743909), false, ElementFactories.AutodetectFactory, value);
        }
        else
        {
          if (value != null && value.Atom is StringAtom)
          {
            this.mEntryD = this.SetElement<Element>(am.bkh(-420743909), false, ElementFactories.AutodetectFactory, value);
            return;
          }
          ThreadElement threadElement = value as ThreadElement;
          if (threadElement != null)
          {
            this.mEntryD = this.SetElement<ThreadElement>(am.bkh(-420743909), true, (Element.Factory<ThreadElement>) null, threadElement);
          }
          else
          {
            if (value != null)
            {
              this.mEntryD = this.SetElement<Element>(am.bkh(-420743909), true, ElementFactories.AutodetectFactory, value);
              return;
            }
            this.mEntryD = this.SetElement<Element>(am.bkh(-420743909), false, (Element.Factory<Element>) null, (Element) null);
          }
        }
      }
    }

    public Element EntryB
    {
      get
      {
        // Same lookup as EntryD but without a string case; every resolved value that is not a
        // number is read as a BeadElement.
        if (this.mEntryB == null)
        {
          Atom obj1 = this.DictAtom[am.bkh(-420754515)];
          Atom obj2 = this.Host.Resolve(obj1);
          if (obj2 != null)
          {
            if (obj2 is NumAtom)
              this.mEntryB = new Element(obj1, this.Host);
            else
              this.mEntryB = this.GetElement<BeadElement>(am.bkh(-420754515), true, (Element.Factory<BeadElement>) null);
          }
        }
        return this.mEntryB;
      }
      set
      {
        // Mirrors the EntryD setter with BeadElement in place of ThreadElement and no string
        // branch.
        if (value != null && value.Atom is NumAtom)
        {
          this.mEntryB = this.SetElement<Element>(am.bkh(-420754515), false, ElementFactories.AutodetectFactory, value);
        }
        else
        {
          BeadElement beadElement = value as BeadElement;
          if (beadElement != null)
          {
            this.mEntryB = this.SetElement<BeadElement>(am.bkh(-420754515), true, (Element.Factory<BeadElement>) null, beadElement);
          }
          else
          {
            if (value != null)
            {
              this.mEntryB = this.SetElement<Element>(am.bkh(-420754515), true, ElementFactories.AutodetectFactory, value);
              return;
            }
            this.mEntryB = this.SetElement<Element>(am.bkh(-420754515), false, (Element.Factory<Element>) null, (Element) null);
          }
        }
      }
    }

    public override void ClearCache()
    {
      base.ClearCache();
      this.mEntryF = (FileSpecificationElement) null;
      this.mEntryD = (Element) null;
      this.mEntryB = (Element) null;
    }
  }
}
