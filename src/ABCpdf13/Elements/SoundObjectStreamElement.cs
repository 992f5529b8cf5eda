/*
 * Wraps a PDF sound object, which must be a stream. Create builds a new StreamObject in the host's
 * Soup, and the Assign override rejects any atom whose object is not a stream. Version lookup asks
 * the base class first, then the stream element, then the sound-specific names. Validate checks
 * the stream and the Type, R and E entries, reads C, B and CO, and marks the CP element as seen
 * rather than validating it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
  public class SoundObjectStreamElement : Element
  {
    public StreamElement StreamElement
    {
      // No field here caches the stream element; each access calls GetStreamElement.
      get { return GetStreamElement(); }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element mEntryCP;

    public SoundObjectStreamElement() : base()
    {
      // Sound objects are streams, so they default to indirect objects.
      Indirect = true;
    }

    public SoundObjectStreamElement(Atom atom, IndirectObject host) : this()
    {
      if (!Assign(atom, host))
        throw new ArgumentException($"Could not construct AuthEvent from supplied atom.");
    }

    public SoundObjectStreamElement(IndirectObject obj) : this()
    {
      if (!Assign(obj))
        throw new ArgumentException($"Could not construct AuthEvent from supplied object.");
    }

    public SoundObjectStreamElement(Element relation, CreationOptions options = CreationOptions.Default) :
          this()
    {
      if (options == CreationOptions.Indirect)
        Indirect = true;
      if (options == CreationOptions.Direct)
        Indirect = false;

      Create(relation.Host);
    }

    protected override void Create(IndirectObject host)
    {
      // A new StreamObject is created in the host's Soup and assigned, so a newly created element
      // is stream-backed rather than a plain dictionary.
      Assign(new StreamObject(host.Soup));
    }

    public override Boolean Assign(Atom atom, IndirectObject host)
    {
      // Base assignment must succeed and the resulting object must be a StreamObject. Otherwise
      // false is returned, which makes the atom constructor throw ArgumentException.
      return base.Assign(atom, host) && Object is StreamObject;
    }

    public override object Clone()
    {
      return Clone<SoundObjectStreamElement>(this, Indirect);
    }

    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);

      // R is the one entry this class adds to the inherited required list.
      entries.AddRange(new string[] { Names.R });
    }

    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion v = base.GetEntryVersion(entry);
      if (v != PDFVersion.Unknown)
        return v;

      // Keys shared with stream dictionaries are answered by the StreamElement before the
      // sound-specific names are tried.
      StreamElement se = StreamElement;
      if (se != null)
      {
        v = se.GetEntryVersion(entry);
        if (v != PDFVersion.Unknown)
          return v;
      }

      switch (entry)
      {
        case Names.Type: return PDFVersion.PDF10;
        case Names.R: return PDFVersion.PDF10;
        case Names.C: return PDFVersion.PDF10;
        case Names.B: return PDFVersion.PDF10;
        case Names.E: return PDFVersion.PDF10;
        case Names.CO: return PDFVersion.PDF10;
        case Names.CP: return PDFVersion.PDF10;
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
          // The sound data lives in the stream itself, so a missing StreamElement is reported as a
          // missing required entry before any entry scope is opened.
          StreamElement entry = StreamElement;
          if (entry != null)
            entry.Validate(validation);
          if (entry == null)
            validation.ReportMissingRequiredEntry();
        }

        {
          validation.Start(Names.Type);
          String entry = EntryType;
          // Type is optional, so a null Type produces no report; when present, it must be Sound.
          if (entry != Names.Sound && entry != null)
            validation.ReportIncorrectEntryValue(entry);
        }

        {
          validation.Start(Names.R);
          Double? entry = EntryR;
          // R has no default, so its absence is reported as a missing required entry.
          if (entry == null)
            validation.ReportMissingRequiredEntry();
        }

        {
          validation.Start(Names.C);
          Int32? entry = EntryC;
        }

        {
          validation.Start(Names.B);
          Int32? entry = EntryB;
        }

        {
          validation.Start(Names.E);
          String entry = EntryE;
          // E, the encoding, is optional. When present it must be Raw, Signed, muLaw or ALaw.
          if (entry != Names.Raw && entry != Names.Signed && entry != Names.muLaw && entry != "ALaw" && entry != null)
            validation.ReportIncorrectEntryValue(entry);
        }

        {
          validation.Start(Names.CO);
          String entry = EntryCO;
        }

        {
          validation.Start(Names.CP);
          Element entry = EntryCP;
          // CP is not validated here; a present CP only has its reference passed to Seen on the
          // validation context.
          if (entry != null && ValidationContext != null)
            ValidationContext.Seen(entry.Ref);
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

    public string EntryType
    {
      get { return GetName(Names.Type); }
      set { SetName(Names.Type, value); }
    }

    public double? EntryR
    {
      get { return GetReal(Names.R); }
      set { SetReal(Names.R, value); }
    }

    public Int32? EntryC
    {
      get { return GetNum(Names.C); }
      set { SetNum(Names.C, value); }
    }

    public Int32? EntryB
    {
      get { return GetNum(Names.B); }
      set { SetNum(Names.B, value); }
    }

    public String EntryE
    {
      get { return GetName(Names.E); }
      set { SetName(Names.E, value); }
    }

    public String EntryCO
    {
      get { return GetName(Names.CO); }
      set { SetName(Names.CO, value); }
    }

    public Element EntryCP
    {
      get
      {
        // The CP value may be any kind of object, so it is read as a plain Element and cached
        // until ClearCache or a set.
        if (mEntryCP == null)
          mEntryCP = GetElement<Element>(Names.CP, false, null);
        return mEntryCP;
      }
      set { mEntryCP = SetElement<Element>(Names.CP, false, null, value); }
    }
		#region Internal

		public override void ClearCache()
		{
			base.ClearCache();

			mEntryCP = null;
		}

		#endregion
	}
}
