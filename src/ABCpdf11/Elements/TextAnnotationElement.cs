/*
 * Wraps a markup annotation dictionary of one subtype and exposes its typed entries through
 * properties that read and write keys of the underlying dictionary using the base getters and
 * setters. Constructors either bind to an existing atom or indirect object, throwing
 * ArgumentException when Assign rejects it, or create a new object in another element's host.
 * GetRequiredEntries, GetEntryVersion and Validate each call the base class first and then handle
 * this type's own keys.
 */
using System.Collections.Generic;
using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

#nullable disable
namespace WebAlvetor.ABCpdf11.Elements
{
  public class TextAnnotationElement : MarkupAnnotationElement
  {
    public TextAnnotationElement() => this.Indirect = true;

    public TextAnnotationElement(Atom atom, IndirectObject host)
      : this()
    {
      if (!this.Assign(atom, host))
        throw new ArgumentException(am.bkh(-420744256));
    }

    public TextAnnotationElement(IndirectObject obj)
      : this()
    {
      if (!this.Assign(obj))
        throw new ArgumentException(am.bkh(-420744436));
    }

    /// <summary>
    /// The new object is created in relation's host, and relation is used for nothing else; with
    /// CreationOptions.Default the object stays indirect, as the parameterless constructor set it.
    /// </summary>
    public TextAnnotationElement(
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

    public override object Clone() => (object) Element.Clone<TextAnnotationElement>(this, this.Indirect);

    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      entries.AddRange((IEnumerable<string>) new string[2]
      {
        am.bkh(-420772616),
        am.bkh(-420787914)
      });
    }

    /// <summary>
    /// A non-None base version wins; otherwise the subtype key and the keys behind EntryOpen and
    /// EntryName give PDF10, EntryState and EntryStateModel give PDF15, EntryIT gives PDF16, and
    /// any other key stays None.
    /// </summary>
    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion entryVersion = base.GetEntryVersion(entry);
      if (entryVersion != PDFVersion.None)
        return entryVersion;
      if (!(entry == am.bkh(-420772616)) && !(entry == am.bkh(-420797895)) && !(entry == am.bkh(-420805212)))
      {
        if (entry == am.bkh(-420786117) || entry == am.bkh(-420787914))
          entryVersion = PDFVersion.PDF15;
        else if (entry == am.bkh(-420746532))
          entryVersion = PDFVersion.PDF16;
      }
      else
        entryVersion = PDFVersion.PDF10;
      return entryVersion;
    }

    public override void Validate(Validation validation)
    {
      try
      {
        // A return here still runs the finally block, so ValidationContext is cleared and Finish
        // is called whether or not Start accepted the element.
        if (!validation.Start((Element) this))
          return;
        base.Validate(validation);
        this.ValidationContext = validation;
        validation.Start(am.bkh(-420772616));
        string entrySubtype = this.EntrySubtype;
        if (entrySubtype == null)
          validation.ReportMissingRequiredEntry();
        // Null gives only the missing-entry report, and any non-null value other than the one
        // accepted string gives only the incorrect-value report, so at most one of the two is
        // reported.
        if (!(entrySubtype == am.bkh(-420758265)) && entrySubtype != null)
          validation.ReportIncorrectEntryValue(entrySubtype);
        validation.Start(am.bkh(-420797895));
        bool? entryOpen = this.EntryOpen;
        validation.Start(am.bkh(-420805212));
        string entryName = this.EntryName;
        validation.Start(am.bkh(-420786117));
        string entryState = this.EntryState;
        validation.Start(am.bkh(-420787914));
        string entryStateModel = this.EntryStateModel;
        validation.Start(am.bkh(-420746532));
        string entryIt = this.EntryIT;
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

    public bool? EntryOpen
    {
      get => this.GetBool(am.bkh(-420797895));
      set => this.SetBool(am.bkh(-420797895), value);
    }

    public string EntryName
    {
      get => this.GetName(am.bkh(-420805212));
      set => this.SetName(am.bkh(-420805212), value);
    }

    public string EntryState
    {
      get => this.GetString(am.bkh(-420786117));
      set => this.SetString(am.bkh(-420786117), value);
    }

    public string EntryStateModel
    {
      get => this.GetString(am.bkh(-420787914));
      set => this.SetString(am.bkh(-420787914), value);
    }

    public string EntryIT
    {
      get => this.GetName(am.bkh(-420746532));
      set => this.SetName(am.bkh(-420746532), value);
    }

    public override void ClearCache() => base.ClearCache();
  }
}
