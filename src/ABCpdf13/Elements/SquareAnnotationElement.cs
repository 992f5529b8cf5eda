/*
 * Wraps a PDF square annotation dictionary on top of the markup annotation base and exposes border
 * style, interior colour, border effect, rectangle difference and IT entries. Each accessor caches
 * its wrapper in a field until a set or ClearCache. GetEntryVersion gives the PDF version each key
 * requires, from 1.0 for Subtype and BS up to 1.6 for IT. Validate requires Subtype to be Square,
 * checks that each interior colour component lies in 0.0 to 1.0, and hands BS, BE and RD to their
 * own Validate methods.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
  public class SquareAnnotationElement : MarkupAnnotationElement
  {
    /// <summary>
    /// (Optional) A border style dictionary specifying the line width and dash 
    /// pattern that is used in drawing the square.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected BorderStyleElement mEntryBS;

    /// <summary>
    /// (Optional) An array of numbers in the range 0.0 to 1.0 specifying the 
    /// interior colour of the square annotation’s rectangle.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<Double> mEntryIC;

    /// <summary>
    /// (Optional; PDF 1.5) A border effect dictionary describing an effect 
    /// applied to the border described by the BS entry.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected BorderEffectElement mEntryBE;

    /// <summary>
    /// (Optional; PDF 1.5) A set of four numbers describing the numerical 
    /// differences between the Rect entry of the annotation and the actual 
    /// boundary of the underlying square. These numbers correspond to the left, top, 
    /// right and bottom edges, respectively.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected RectangleElement mEntryRD;

    public SquareAnnotationElement() : base()
    {
      // Annotations default to indirect objects; the relation constructor's Direct option switches
      // this off.
      Indirect = true;
    }

    public SquareAnnotationElement(Atom atom, IndirectObject host) : this()
    {
      if (!Assign(atom, host))
        throw new ArgumentException($"Could not construct AuthEvent from supplied atom.");
    }

    public SquareAnnotationElement(IndirectObject obj) : this()
    {
      if (!Assign(obj))
        throw new ArgumentException($"Could not construct AuthEvent from supplied object.");
    }

    public SquareAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) :
          this()
    {
      if (options == CreationOptions.Indirect)
        Indirect = true;
      if (options == CreationOptions.Direct)
        Indirect = false;

      Create(relation.Host);
    }

    public override object Clone()
    {
      return Clone<SquareAnnotationElement>(this, Indirect);
    }

    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);

      // Subtype is the only required entry this class adds; BS, IC, BE, RD and IT are optional.
      entries.AddRange(new string[] { Names.Subtype });
    }

    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion v = base.GetEntryVersion(entry);
      if (v != PDFVersion.Unknown)
        return v;

      switch (entry)
      {
        // Reached only when the markup annotation base reports Unknown. IC needs PDF 1.4, BE and
        // RD need 1.5, and IT needs 1.6; unlisted names return Unknown.
        case Names.Subtype: return PDFVersion.PDF10;
        case Names.BS: return PDFVersion.PDF10;
        case Names.IC: return PDFVersion.PDF14;
        case Names.BE: return PDFVersion.PDF15;
        case Names.RD: return PDFVersion.PDF15;
        case Names.IT: return PDFVersion.PDF16;
      }

      return v;
    }

    public override void Validate(Validation validation)
    {
      try
      {
        if (!validation.Start(this))
          return;
        base.Validate(validation);

        ValidationContext = validation;

        {
          validation.Start(Names.Subtype);
          String entry = EntrySubtype;
          if (entry == null)
            validation.ReportMissingRequiredEntry();
          // Only Square is accepted. A missing Subtype was reported above, so null is not reported
          // twice.
          if (entry != Names.Square && entry != null)
            validation.ReportIncorrectEntryValue(entry);
        }

        {
          validation.Start(Names.BS);
          BorderStyleElement entry = EntryBS;
          if (entry != null)
            entry.Validate(validation);
        }

        {
          validation.Start(Names.IC);
          // Reading EntryIC fills mEntryIC, and entry is that same object, so mEntryIC is non-null
          // inside this branch.
          IList<Double> entry = EntryIC;
          if (entry != null)
          {
            try
            {
              // The array shares this element's context while its items are read, and the finally
              // block detaches it even if reading an item throws.
              mEntryIC.ValidationContext = ValidationContext;
              Int32 c = entry.Count;
              for (int i = 0; i < c; i++)
              {
                Double item = entry[i];
                // Each component is checked separately. For example, [0.2, 1.3, -0.1] yields two
                // reports, one for 1.3 and one for -0.1, while an empty array yields none.
                if (item < 0.0)
                  validation.ReportIncorrectEntryValue(item.ToString());
                if (item > 1.0)
                  validation.ReportIncorrectEntryValue(item.ToString());
              }
            }
            finally
            {
              mEntryIC.ValidationContext = null;
            }
          }
        }

        {
          validation.Start(Names.BE);
          BorderEffectElement entry = EntryBE;
          if (entry != null)
            entry.Validate(validation);
        }

        {
          validation.Start(Names.RD);
          RectangleElement entry = EntryRD;
          if (entry != null)
            entry.Validate(validation);
        }

        {
          validation.Start(Names.IT);
          // IT is read within its scope so that a read failure is reported by the catch below.
          String entry = EntryIT;
        }
      }
      catch (Exception ex)
      {
        // Any exception during the checks, including one from the IC loop, is reported against
        // this annotation instead of propagating.
        validation.ReportException(this, ex);
      }
      finally
      {
        ValidationContext = null;
        validation.Finish(this);
      }
    }

    public BorderStyleElement EntryBS
    {
      get
      {
        if (mEntryBS == null)
          mEntryBS = GetElement<BorderStyleElement>(Names.BS, false, null);
        return mEntryBS;
      }
      set { mEntryBS = SetElement<BorderStyleElement>(Names.BS, false, null, value); }
    }

    public IList<Double> EntryIC
    {
      get
      {
        // IC items are read as numbers through AtomicTypes.Numbers and cached as an array wrapper.
        if (mEntryIC == null)
          mEntryIC = GetAtomicArrayElement<Double>(Names.IC, false, AtomicTypes.Numbers);
        return mEntryIC;
      }
      // The current cached array is passed to SetAtomicArrayElement along with the new values, and
      // its result replaces the cache.
      set { mEntryIC = SetAtomicArrayElement<Double>(Names.IC, AtomicTypes.Numbers, mEntryIC, value); }
    }

    public BorderEffectElement EntryBE
    {
      get
      {
        if (mEntryBE == null)
          mEntryBE = GetElement<BorderEffectElement>(Names.BE, false, null);
        return mEntryBE;
      }
      set { mEntryBE = SetElement<BorderEffectElement>(Names.BE, false, null, value); }
    }

    public RectangleElement EntryRD
    {
      get
      {
        // RD is read as a RectangleElement holding the four edge differences described on
        // mEntryRD.
        if (mEntryRD == null)
          mEntryRD = GetElement<RectangleElement>(Names.RD, false, null);
        return mEntryRD;
      }
      set { mEntryRD = SetElement<RectangleElement>(Names.RD, false, null, value); }
    }

    /// <summary>
    /// Overrides the base EntryIT; here IT is stored as a PDF name via GetName and SetName.
    /// </summary>
    public override String EntryIT
    {
      get { return GetName(Names.IT); }
      set { SetName(Names.IT, value); }
    }
		#region Internal

		public override void ClearCache()
		{
			base.ClearCache();

			// All four cached wrappers are dropped so that each accessor reloads its value from
			// the dictionary on its next get.
			mEntryBS = null;
			mEntryIC = null;
			mEntryBE = null;
			mEntryRD = null;
		}

		#endregion
  }
}
