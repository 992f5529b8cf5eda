namespace WebAlvetor.ABCpdf11.Elements
{
  using WebAlvetor.ABCpdf11;
  using WebAlvetor.ABCpdf11.Atoms;
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// A class to represent a Windows launch parameter.
  /// </summary>
  public class WindowsLaunchParameterElement : Element
  {
    /// <summary>
    /// Constructs a new instance of the WindowsLaunchParameterElement class.
    /// </summary>
    public WindowsLaunchParameterElement() : base()
    {
    }
    /// <summary>
    /// Constructs a new instance of the WindowsLaunchParameterElement class with the specified atom and host.
    /// </summary>
    /// <param name="atom"></param>
    /// <param name="host"></param>
    public WindowsLaunchParameterElement(Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host) : this()
    {
      // Fails the same way as Assign, which also requires a dictionary atom.
      if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
    }
    /// <summary>
    /// Constructs a new instance of the WindowsLaunchParameterElement class with the specified indirect object.
    /// </summary>
    /// <param name="obj"></param>
    public WindowsLaunchParameterElement(WebAlvetor.ABCpdf11.Objects.IndirectObject obj) : this()
    {
      if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
    }
    /// <summary>
    /// Constructs a new instance of the WindowsLaunchParameterElement class with the specified relation and creation options.
    /// </summary>
    /// <param name="relation"></param>
    /// <param name="options"></param>
    public WindowsLaunchParameterElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
      // careful not to dirty unnecessarily
      if (options == CreationOptions.Indirect) Indirect = true;
      // Default leaves Indirect as set by the base constructor, to avoid dirtying the object.
      if (options == CreationOptions.Direct) Indirect = false;
      Create(relation.Host);
    }
    /// <summary>
    /// Attempts to assign atom and host to this element.
    /// </summary>
    /// <param name="atom"></param>
    /// <param name="host"></param>
    /// <returns></returns>
    public override bool Assign(Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host)
    {
      // Only dictionary atoms are accepted, even when the base assignment succeeds.
      return base.Assign(atom, host) && Atom is DictAtom;
    }
    /// <summary>
    /// Creates a new instance of the element in the same document, with indirection depending on setting.
    /// </summary>
    /// <returns></returns>
	  public override object Clone() { return Element.Clone<WindowsLaunchParameterElement>(this, Indirect); }
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      // F is the only required entry for a launch parameter.
      entries.AddRange(new string[] {am.bkh(-420757864)});
    }
    /// <summary>
    /// Returns the PDF version where the specified entry was introduced.
    /// </summary>
    /// <param name="entry"></param>
    /// <returns></returns>
    public override PDFVersion GetEntryVersion(string entry)
    {
      // Base-class entries win; default(PDFVersion) means not found at this level.
      PDFVersion v = base.GetEntryVersion(entry); if (v != default(PDFVersion)) return v;
      if (entry == am.bkh(-420757864)) v = PDFVersion.PDF10; /* F */
      else if (entry == am.bkh(-420743909)) v = PDFVersion.PDF10; /* D */
      else if (entry == am.bkh(-420747089)) v = PDFVersion.PDF10; /* O */
      else if (entry == am.bkh(-420773322)) v = PDFVersion.PDF10; /* P */
      // Unknown entries give default(PDFVersion).
      return v;
    }
    /// <summary>
    /// Validates this element against the PDF standard.
    /// </summary>
    /// <param name="validation"></param>
    public override void Validate(Validation validation)
    {
      try
      {
        // A false result skips the checks below while the finally block still calls Finish.
        if (!validation.Start(this)) return;
        base.Validate(validation);
        ValidationContext = validation;
        validation.Start(am.bkh(-420757864));
        // F is only checked for presence; its content is not examined.
        if (EntryF == null) validation.ReportMissingRequiredEntry();
        validation.Start(am.bkh(-420743909));
        // D, O and P are read with no value checks, so a failure in reading them ends up in
        // ReportException.
        string v = EntryD;
        validation.Start(am.bkh(-420747089));
        string v2 = EntryO;
        validation.Start(am.bkh(-420773322));
        string v3 = EntryP;
      }
      catch (Exception ex)
      {
        validation.ReportException(this, ex);
      }
      finally
      {
        // Always cleared so later validations do not reuse this run's context.
        ValidationContext = null;
        validation.Finish(this);
      }
    }
    /// <summary>
    /// Provides access to the F entry of the dictionary as a string.
    /// </summary>
    public string EntryF
    {
      get { return GetString(am.bkh(-420757864)); }
      set { SetString(am.bkh(-420757864), value); }
    }
    /// <summary>
    /// Provides access to the D entry of the dictionary as a string.
    /// </summary>
    public string EntryD
    {
      get { return GetString(am.bkh(-420743909)); }
      set { SetString(am.bkh(-420743909), value); }
    }
    /// <summary>
    /// Provides access to the O entry of the dictionary as a string.
    /// </summary>
    public string EntryO
    {
      get { return GetString(am.bkh(-420747089)); }
      set { SetString(am.bkh(-420747089), value); }
    }
    /// <summary>
    /// Provides access to the P entry of the dictionary as a string.
    /// </summary>
    public string EntryP
    {
      get { return GetString(am.bkh(-420773322)); }
      set { SetString(am.bkh(-420773322), value); }
    }
    /// <summary>
    /// Clears information cached to improve performance.
    /// </summary>
    public override void ClearCache()
    {
      // No element entries are cached here, so only the base cache needs clearing.
      base.ClearCache();
    }
  }
}
