/*
 * Presents a dictionary with Instance and Data entries as typed properties. Both names are
 * appended to the required list, and both are reported as needing PDF 1.7 extension level 3.
 * Instance is wrapped as a rich-media instance element. Data becomes either a string element or a
 * stream element, and each wrapper is cached on first read until ClearCache. Validate reports a
 * missing Instance and an Instance with no Ref, then passes each present entry to its own
 * validation.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
  public class ViewParamsElement : Element
  {
    #region Constructor
    public ViewParamsElement() 
      : base() 
    {

    }

    public ViewParamsElement(Atom atom, IndirectObject host) 
      : this() 
    {
      if (!Assign(atom, host))
        throw new ArgumentException(_rh("Exceptions_InvalidVersion")); 
    }

    public ViewParamsElement(IndirectObject obj) 
      : this() 
    {
      if (!Assign(obj))
        throw new ArgumentException(_rh("Exceptions_InvalidVersion"));
    }

    /// <summary>
    /// Creates a new dictionary in relation's host. Indirect is changed only for the Indirect or
    /// Direct option.
    /// </summary>
    public ViewParamsElement(Element relation, CreationOptions options = CreationOptions.Default) 
      : this()
    {
      if (options == CreationOptions.Indirect)
        this.Indirect = true;
      if (options == CreationOptions.Direct)
        this.Indirect = false;
      this.Create(relation.Host);
    }
    #endregion

    #region Data
    public override bool Assign(Atom atom, IndirectObject host)
    {
      // Succeeds only if the base accepts the atom and the assigned Atom is a dictionary. The base
      // runs first, so the type test sees the newly assigned atom.
      return base.Assign(atom, host) && Atom is DictAtom;
    }

    public override object Clone()
    {
      return Clone<ViewParamsElement>(this, this.Indirect);
    }

    #region Members
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected RichMediaInstanceElement mEntryInstance;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected Element mEntryData;
    #endregion

    internal override void GetRequiredEntries(List<String> entries)
    {
      base.GetRequiredEntries(entries);
      entries.AddRange(new String[] { "Instance", "Data" });
    }
    
    public override PDFVersion GetEntryVersion(string entry)
    {
      // Instance and Data need PDF 1.7 extension level 3, unless the base already reports a
      // version other than PDF10, which is then returned unchanged.
      PDFVersion ver = base.GetEntryVersion(entry);
      if (ver != PDFVersion.PDF10)
        return ver;
      switch (entry)
      {
        case "Instance":
        case "Data":
          return PDFVersion.PDF17Extension3;
      }
      return ver;
    }

    #region Validation
    public override void Validate(Validation validation)
    {
      // As in other elements, exceptions become reports, and the finally block clears the context
      // and calls Finish even after an early return.
      try
      {
        if (!validation.Start(this)) 
          return;
        base.Validate(validation);

        ValidationContext = validation;
        validation.Start("Instance");
        var instance_elm = this.EntryInstance;
        if (instance_elm == null)
          validation.ReportMissingRequiredEntry();
        if (instance_elm != null)
        {      
          // An Instance with no Ref is reported as not being an indirect object, and is then
          // validated anyway.
          if (instance_elm.Ref == null && ValidationContext != null) 
            ValidationContext.ReportNotIndirectObject();
          instance_elm.Validate(validation);
        }

        validation.Start("Data");
        var data_elm = this.EntryData;
        if (data_elm != null && data_elm.Atom is StringAtom)
        {
          String data = (data_elm.Atom as StringAtom).Text;
        }
        // Any present Data, string or stream, is validated.
        if (data_elm != null)
           data_elm.Validate(validation);
      }
      catch (Exception e)
      {
        validation.ReportException(this, e);
      }
      finally
      {
        ValidationContext = null;
        validation.Finish(this);
      }
    }
    #endregion
    #endregion

    #region Instance (required)
    /// <summary>
    /// Cached after the first successful lookup; a null result is looked up again on each get.
    /// </summary>
    public RichMediaInstanceElement EntryInstance
    {
      get
      {
        if (this.mEntryInstance == null)
          this.mEntryInstance = GetElement<RichMediaInstanceElement>("Instance", true);
        return this.mEntryInstance;
      }
      set
      {
        this.mEntryInstance = SetElement<RichMediaInstanceElement>("Instance", true, value);
      }
    }
    #endregion

    #region Data (optional)
    public Element EntryData
    {
      get
      {
        if (this.mEntryData == null)
        {
          var entry = DictAtom["Data"];
          // Resolving through Host lets a reference be judged by its target: a string is wrapped
          // around the unresolved entry, and any other present value is read as a stream.
          var obj = Host.Resolve(entry);
          if (obj != null)
          {
            if (obj is StringAtom)
              this.mEntryData = new Element(entry, Host);
            else 
              this.mEntryData = GetElement<StreamElement>("Data", true);
          }
        }
        return this.mEntryData;
      }
      set
      {
        // Strings are stored with false and the autodetect factory. A StreamElement is tested
        // before the general fallback so that it uses the typed stream overload. Other non-null
        // values use the autodetect factory, and null is passed with no factory.
        if (value != null && value.Atom is StringAtom)
          this.mEntryData = SetElement<Element>("Data", false, ElementFactories.AutodetectFactory, value);
        else if (value is StreamElement)
          this.mEntryData = SetElement<StreamElement>("Data", true, value as StreamElement);
        else if (value != null)
          this.mEntryData = SetElement("Data", true, ElementFactories.AutodetectFactory, value);
        else 
          this.mEntryData = SetElement<Element>("Data", false, null, null);
      }
    }
    #endregion
 

    #region Element Maintenance
    public override void ClearCache()
    {
      // Drops both cached wrappers after the base reset, so the next reads rebuild them from the
      // dictionary.
      base.ClearCache();

      this.mEntryInstance = null;
      this.mEntryData = null;
    }
    #endregion
  }
}
