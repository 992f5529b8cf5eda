/*
 * Wraps a PDF web capture source information dictionary; the Assign override rejects anything that
 * is not a DictAtom. AU holds either a text string or a URL alias, so its accessor inspects the
 * resolved value to choose the wrapper. C is a cached web capture command that must be indirect.
 * Validate checks that AU is present and validates it, checks and validates C, and reads TS, E and
 * S, reporting failures through the shared Validation object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
  public class SourceInformationElement : Element
  {
    /// <summary>
    /// (Required) A text string or URL alias indicating the source from which the page was captured.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element mEntryAU;

    /// <summary>
    /// (Optional) The capture script that determines the menu item in the web capture plug-in’s user 
    /// interface from which this source information object was created.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected WebCaptureCommandElement mEntryC;

    public SourceInformationElement() : base()
    {
    }

    public SourceInformationElement(Atom atom, IndirectObject host) : this()
    {
      if (!Assign(atom, host))
        throw new ArgumentException($"Could not construct AuthEvent from supplied atom.");
    }

    public SourceInformationElement(IndirectObject obj) : this()
    {
      if (!Assign(obj))
        throw new ArgumentException($"Could not construct AuthEvent from supplied object.");
    }

    public SourceInformationElement(Element relation, CreationOptions options = CreationOptions.Default) :
          this()
    {
      if (options == CreationOptions.Indirect)
        Indirect = true;
      if (options == CreationOptions.Direct)
        Indirect = false;

      Create(relation.Host);
    }

    public override Boolean Assign(Atom atom, IndirectObject host)
    {
      // Base assignment must succeed and the atom must be a dictionary. Any other atom kind
      // returns false, which makes the atom constructor throw ArgumentException.
      return base.Assign(atom, host) && Atom is DictAtom;
    }

    public override object Clone()
    {
      return Clone<SourceInformationElement>(this, Indirect);
    }

    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);

      // AU is the only entry this class adds to the inherited required list.
      entries.AddRange(new string[] { Names.AU });
    }

    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion v = base.GetEntryVersion(entry);
      if (v != PDFVersion.Unknown)
        return v;

      switch (entry)
      {
        case Names.AU: return PDFVersion.PDF10;
        case Names.TS: return PDFVersion.PDF10;
        case Names.E: return PDFVersion.PDF10;
        case Names.S: return PDFVersion.PDF10;
        case Names.C: return PDFVersion.PDF10;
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
          validation.Start(Names.AU);
          Element entry = EntryAU;
          if (entry == null)
            validation.ReportMissingRequiredEntry();
          // When AU is a string, its text is read here. Whatever its form, a present AU is then
          // validated as an element.
          if (entry != null && entry.Atom is StringAtom)
          {
            StringAtom entrySA = (StringAtom)entry.Atom;
            String value = entrySA.Text;
          }
          if (entry != null)
            entry.Validate(validation);
        }

        {
          validation.Start(Names.TS);
          String entry = EntryTS;
        }

        {
          validation.Start(Names.E);
          String entry = EntryE;
        }

        {
          validation.Start(Names.S);
          Int32? entry = EntryS;
        }

        {
          validation.Start(Names.C);
          WebCaptureCommandElement entry = EntryC;
          if (entry != null)
          {
            // C must be an indirect object. A direct command dictionary is reported but still
            // validated.
            if (entry.Ref == null && ValidationContext != null)
              ValidationContext.ReportNotIndirectObject();
            entry.Validate(validation);
          }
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

    /// <summary>
    /// (Required) A text string or URL alias indicating the source from which the page was captured.
    /// </summary>
    public Element EntryAU
    {
      get
      {
        if (mEntryAU == null)
        {
          // The raw atom may be an indirect reference, so it is resolved through Host to choose
          // the wrapper type. The unresolved atom is kept for the string case.
          Atom atom = DictAtom[Names.AU];
          Atom resAtom = Host.Resolve(atom);
          // When AU is absent, the cache stays null, so the next get repeats the lookup.
          if (resAtom != null)
          {
            // A string becomes a plain Element; any other resolved value is wrapped by GetElement
            // as a UrlAliasElement.
            if (resAtom is StringAtom)
              mEntryAU = new Element(atom, Host);
            else
              mEntryAU = GetElement<UrlAliasElement>(Names.AU, false, null);
          }
        }
        return mEntryAU;
      }
      set
      {
        // The setter mirrors the getter. String-backed values and non-alias elements go through
        // the autodetect factory, a UrlAliasElement is stored as its own type, and null is passed
        // straight to SetElement.
        if (value != null && value.Atom is StringAtom)
          mEntryAU = SetElement<Element>(Names.AU, false, ElementFactories.AutodetectFactory, value);
        else if (value is UrlAliasElement)
          mEntryAU = SetElement<UrlAliasElement>(Names.AU, false, null, value as UrlAliasElement);
        else if (value != null)
          mEntryAU = SetElement<Element>(Names.AU, false, ElementFactories.AutodetectFactory, value);
        else
          mEntryAU = SetElement<Element>(Names.AU, false, null, null);
      }
    }

    public string EntryTS
    {
      // TS and E are handled as text strings via GetString, not as names.
      get { return GetString(Names.TS); }
      set { SetString(Names.TS, value); }
    }

    public string EntryE
    {
      get { return GetString(Names.E); }
      set { SetString(Names.E, value); }
    }

    public Int32? EntryS
    {
      get { return GetNum(Names.S); }
      set { SetNum(Names.S, value); }
    }

    public WebCaptureCommandElement EntryC
    {
      get
      {
        // Cached after the first read; ClearCache resets it along with mEntryAU.
        if (mEntryC == null)
          mEntryC = GetElement<WebCaptureCommandElement>(Names.C, true, null);
        return mEntryC;
      }
      set { mEntryC = SetElement<WebCaptureCommandElement>(Names.C, true, null, value); }
    }
		#region Internal

		public override void ClearCache()
		{
			base.ClearCache();

			// Both cached wrappers are dropped so that EntryAU and EntryC re-read the dictionary
			// on their next access.
			mEntryAU = null;
			mEntryC = null;
		}

		#endregion
  }
}
