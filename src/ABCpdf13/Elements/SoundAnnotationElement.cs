/*
 * Wraps a PDF sound annotation dictionary on top of the markup annotation base and exposes its
 * Sound stream and Name entries alongside the inherited ones. Instances default to indirect
 * objects. The Sound wrapper is cached until ClearCache or a set. Validate runs the base checks
 * first, then adds the Subtype, Sound and Name checks, reporting through the shared Validation
 * object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
  public class SoundAnnotationElement : MarkupAnnotationElement
  {
    /// <summary>
    /// (Required) A sound object defining the sound to be played when the 
    /// annotation is opened.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected SoundObjectStreamElement mEntrySound;

    public SoundAnnotationElement() : base()
    {
      // Annotations default to indirect objects; the relation constructor's Direct option can
      // switch this off.
      Indirect = true;
    }

    public SoundAnnotationElement(Atom atom, IndirectObject host) : this()
    {
      if (!Assign(atom, host))
        throw new ArgumentException($"Could not construct AuthEvent from supplied atom.");
    }

    public SoundAnnotationElement(IndirectObject obj) : this()
    {
      if (!Assign(obj))
        throw new ArgumentException($"Could not construct AuthEvent from supplied object.");
    }

    public SoundAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) :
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
      return Clone<SoundAnnotationElement>(this, Indirect);
    }

    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);

      // Subtype and Sound are appended to the inherited required names.
      entries.AddRange(new string[] { Names.Subtype, Names.Sound });
    }

    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion v = base.GetEntryVersion(entry);
      if (v != PDFVersion.Unknown)
        return v;

      switch (entry)
      {
        // Consulted only when the markup annotation base reports Unknown for the name; unlisted
        // names return Unknown.
        case Names.Subtype: return PDFVersion.PDF10;
        case Names.Sound: return PDFVersion.PDF10;
        case Names.Name: return PDFVersion.PDF10;
      }

      return v;
    }

    public override void Validate(Validation validation)
    {
      try
      {
        if (!validation.Start(this))
          return;
        // Inherited markup annotation entries are validated first, before this class sets
        // ValidationContext for its own checks.
        base.Validate(validation);

        ValidationContext = validation;

        {
          validation.Start(Names.Subtype);
          String entry = EntrySubtype;
          if (entry == null)
            validation.ReportMissingRequiredEntry();
          // Only Sound is accepted as the subtype. Null is skipped because it was reported as
          // missing just above.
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
            // The sound stream must be reached through an indirect reference. A direct one has no
            // Ref and is reported, though it is still validated.
            if (entry.Ref == null && ValidationContext != null)
              ValidationContext.ReportNotIndirectObject();
            entry.Validate(validation);
          }
        }

        {
          // Name is read within its scope so that an exception from its getter is reported for
          // this annotation by the catch below.
          validation.Start(Names.Name);
          String entry = EntryName;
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
        // Cached after the first successful read; ClearCache resets it so later reads reflect the
        // dictionary.
        if (mEntrySound == null)
          mEntrySound = GetElement<SoundObjectStreamElement>(Names.Sound, true, null);
        return mEntrySound;
      }
      set { mEntrySound = SetElement<SoundObjectStreamElement>(Names.Sound, true, null, value); }
    }

    public string EntryName
    {
      // Name is stored as a PDF name object via GetName and SetName, not as a text string.
      get { return GetName(Names.Name); }
      set { SetName(Names.Name, value); }
    }
		#region Internal

		public override void ClearCache()
		{
			base.ClearCache();

			mEntrySound = null;
		}

		#endregion
  }
}
