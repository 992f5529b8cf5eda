/*
 * Wraps a text markup annotation dictionary whose subtype must be one of four accepted values and
 * whose EntryQuadPoints number array is required. The array is exposed as an IList<double> that is
 * built on first access and cached in mEntryQuadPoints until ClearCache drops it. During Validate
 * the cached array temporarily receives this element's validation context while each number is
 * read.
 */
using System.Collections.Generic;
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

#nullable disable
namespace WebAlvetor.ABCpdf11.Elements
{
  public class TextMarkupAnnotationElement : MarkupAnnotationElement
  {
    /// <summary>
    /// Filled on first read of EntryQuadPoints and replaced by each assignment; ClearCache sets it
    /// back to null so the next read rebuilds it from the dictionary.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryQuadPoints;

    public TextMarkupAnnotationElement() => this.Indirect = true;

    public TextMarkupAnnotationElement(Atom atom, IndirectObject host)
      : this()
    {
      if (!this.Assign(atom, host))
        throw new ArgumentException(am.bkh(-420744256));
    }

    public TextMarkupAnnotationElement(IndirectObject obj)
      : this()
    {
      if (!this.Assign(obj))
        throw new ArgumentException(am.bkh(-420744436));
    }

    public TextMarkupAnnotationElement(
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

    public override object Clone() => (object) Element.Clone<TextMarkupAnnotationElement>(this, this.Indirect);

    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      entries.AddRange((IEnumerable<string>) new string[2]
      {
        am.bkh(-420772616),
        am.bkh(-420798427)
      });
    }

    /// <summary>
    /// Both the subtype key and the EntryQuadPoints key map to PDF10, the EntryIT key to PDF16, and
    /// any other key keeps the base's None.
    /// </summary>
    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion entryVersion = base.GetEntryVersion(entry);
      if (entryVersion != PDFVersion.None)
        return entryVersion;
      if (!(entry == am.bkh(-420772616)) && !(entry == am.bkh(-420798427)))
      {
        if (entry == am.bkh(-420746532))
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
        if (!validation.Start((Element) this))
          return;
        base.Validate(validation);
        this.ValidationContext = validation;
        validation.Start(am.bkh(-420772616));
        string entrySubtype = this.EntrySubtype;
        if (entrySubtype == null)
          validation.ReportMissingRequiredEntry();
        // Four subtype strings are accepted; any other non-null value is reported as incorrect,
        // while null has already been reported as missing above.
        if (!(entrySubtype == am.bkh(-420793756)) && !(entrySubtype == am.bkh(-420793772)) && !(entrySubtype == am.bkh(-420793851)) && !(entrySubtype == am.bkh(-420793788)) && entrySubtype != null)
          validation.ReportIncorrectEntryValue(entrySubtype);
        validation.Start(am.bkh(-420798427));
        IList<double> entryQuadPoints = this.EntryQuadPoints;
        if (entryQuadPoints == null)
          validation.ReportMissingRequiredEntry();
        // EntryQuadPoints returns this same cached field, so a non-null list means
        // mEntryQuadPoints is non-null and can take the context.
        if (entryQuadPoints != null)
        {
          int count = entryQuadPoints.Count;
          try
          {
            // The context is attached only while the numbers are read and is removed in the
            // finally block even if a read throws.
            this.mEntryQuadPoints.ValidationContext = this.ValidationContext;
            for (int index = 0; index < count; ++index)
            {
              double quadPoint = entryQuadPoints[index];
            }
          }
          finally
          {
            this.mEntryQuadPoints.ValidationContext = null;
          }
        }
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

    public IList<double> EntryQuadPoints
    {
      get
      {
        if (this.mEntryQuadPoints == null)
          this.mEntryQuadPoints = this.GetAtomicArrayElement<double>(am.bkh(-420798427), false, AtomicTypes.Numbers);
        return (IList<double>) this.mEntryQuadPoints;
      }
      // The current cache is passed in so SetAtomicArrayElement can work with the existing array,
      // and its return value becomes the new cache.
      set => this.mEntryQuadPoints = this.SetAtomicArrayElement<double>(am.bkh(-420798427), AtomicTypes.Numbers, this.mEntryQuadPoints, value);
    }

    public string EntryIT
    {
      get => this.GetName(am.bkh(-420746532));
      set => this.SetName(am.bkh(-420746532), value);
    }

    public override void ClearCache()
    {
      base.ClearCache();
      this.mEntryQuadPoints = (AtomicArrayElement<double>) null;
    }
  }
}
