/*
 * Models a PDF sound action dictionary. Typed accessors read and write its S, Sound, Volume,
 * Synchronous, Repeat and Mix entries on the underlying dictionary. The sound stream wrapper is
 * cached in a field until ClearCache discards it. GetRequiredEntries and GetEntryVersion ask the
 * base class first and then add this class's names. Validate walks each entry inside a scope
 * opened by validation.Start and reports problems through the shared Validation object rather than
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
  public class SoundActionElement : ActionElement
  {
    /// <summary>
    /// (Required) A sound object defining the sound to be played.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected SoundObjectStreamElement mEntrySound;

    public SoundActionElement() : base()
    {
    }

    public SoundActionElement(Atom atom, IndirectObject host) : this()
    {
      if (!Assign(atom, host))
        throw new ArgumentException($"Could not construct AuthEvent from supplied atom.");
    }

    public SoundActionElement(IndirectObject obj) : this()
    {
      if (!Assign(obj))
        throw new ArgumentException($"Could not construct AuthEvent from supplied object.");
    }

    /// <summary>
    /// Options other than Indirect or Direct leave the Indirect flag as the parameterless
    /// constructor left it. The relation supplies only the host passed to Create, so a null
    /// relation throws NullReferenceException.
    /// </summary>
    public SoundActionElement(Element relation, CreationOptions options = CreationOptions.Default) :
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
      return Clone<SoundActionElement>(this, Indirect);
    }

    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);

      // S and Sound are appended after the base class's required names, so inherited entries stay
      // first in the list.
      entries.AddRange(new string[] { Names.S, Names.Sound });
    }

    public override PDFVersion GetEntryVersion(string entry)
    {
      // Inherited entries win: this class's own names are checked only when the base class returns
      // Unknown, and an unlisted name falls through to return Unknown.
      PDFVersion v = base.GetEntryVersion(entry);
      if (v != PDFVersion.Unknown)
        return v;

      switch (entry)
      {
        case Names.S: return PDFVersion.PDF10;
        case Names.Sound: return PDFVersion.PDF10;
        case Names.Volume: return PDFVersion.PDF10;
        case Names.Synchronous: return PDFVersion.PDF10;
        case Names.Repeat: return PDFVersion.PDF10;
        case Names.Mix: return PDFVersion.PDF10;
      }

      return v;
    }

    public override void Validate(Validation validation)
    {
      try
      {
        // A false Start returns early, but the finally block still clears ValidationContext and
        // calls Finish, so Start and Finish stay paired.
        if (!validation.Start(this))
          return;
        base.Validate(validation);

        // Set after base.Validate so that the entry checks below, including
        // ReportNotIndirectObject, report against this element.
        ValidationContext = validation;

        {
          validation.Start(Names.S);
          String entry = EntryS;
          if (entry == null)
            validation.ReportMissingRequiredEntry();
          // S must name the Sound action type. A null value was already reported as missing, so it
          // is skipped here to avoid a second report.
          if (entry != Names.Sound && entry != null)
            validation.ReportIncorrectEntryValue(entry);
        }

        {
          validation.Start(Names.Sound);
          SoundObjectStreamElement entry = EntrySound;
          if (entry == null)
            validation.ReportMissingRequiredEntry();
          if (entry != null)
          {
            // A sound stream held directly rather than through a reference has no Ref and is
            // reported as not indirect, but it is still validated.
            if (entry.Ref == null && ValidationContext != null)
              ValidationContext.ReportNotIndirectObject();
            entry.Validate(validation);
          }
        }

        {
          validation.Start(Names.Volume);
          Double? entry = EntryVolume;

          // Lifted comparisons on the nullable are false when Volume is absent, so only a present
          // value outside 0.0 to 1.0 is reported. For example, 1.5 fails the second test and -0.2
          // fails the first.
          if (entry < 0.0)
            validation.ReportIncorrectEntryValue(entry.ToString());
          if (entry > 1.0)
            validation.ReportIncorrectEntryValue(entry.ToString());
        }

        {
          // Synchronous, Repeat and Mix are read within their own scopes; an exception while
          // reading any of them is caught below and reported for this element.
          validation.Start(Names.Synchronous);
          Boolean? entry = EntrySynchronous;
        }

        {
          validation.Start(Names.Repeat);
          Boolean? entry = EntryRepeat;
        }

        {
          validation.Start(Names.Mix);
          Boolean? entry = EntryMix;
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

    public SoundObjectStreamElement EntrySound
    {
      get
      {
        // The dictionary is consulted only while the cache is null, so an absent entry is looked
        // up again on every get.
        if (mEntrySound == null)
          mEntrySound = GetElement<SoundObjectStreamElement>(Names.Sound, true, null);
        return mEntrySound;
      }
      set { mEntrySound = SetElement<SoundObjectStreamElement>(Names.Sound, true, null, value); }
    }

    public double? EntryVolume
    {
      get { return GetReal(Names.Volume); }
      set { SetReal(Names.Volume, value); }
    }

    public Boolean? EntrySynchronous
    {
      get { return GetBool(Names.Synchronous); }
      set { SetBool(Names.Synchronous, value); }
    }

    public Boolean? EntryRepeat
    {
      get { return GetBool(Names.Repeat); }
      set { SetBool(Names.Repeat, value); }
    }

    public Boolean? EntryMix
    {
      get { return GetBool(Names.Mix); }
      set { SetBool(Names.Mix, value); }
    }
		#region Internal

		public override void ClearCache()
		{
			base.ClearCache();

			// Dropping the cached sound element forces EntrySound to rebuild it from the
			// dictionary on its next access.
			mEntrySound = null;
		}

		#endregion
  }
}
