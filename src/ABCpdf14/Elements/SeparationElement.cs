using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Elements
{
  /// <summary>
  /// Represents a separation element
  /// </summary>
  public class SeparationElement : Element
  {
  /// <summary>
  /// Creates a default separation element belonging to the host of this element
  /// </summary>
    public SeparationElement() : base() { }
    
    /// <summary>
    /// Creates a separation element over an existing typed atom belonging to a given indirect object host
    /// </summary>
    /// <param name="atom">atom</param>
    /// <param name="host">host object</param>
    public SeparationElement(Atom atom, IndirectObject host) : this()
    {
      // Assign fails for atoms that do not fit a separation dictionary, and the constructor throws
      // in that case.
      if (!Assign(atom, host))
        throw new ArgumentException(String.Format(AtomException.sTypeNotMatched, atom.Type, GetType().Name)); ;
    }

    /// <summary>
    /// Creates a separation element over an existing indirect object
    /// </summary>
    /// <param name="obj">Indirect object</param>
    public SeparationElement(IndirectObject obj) : this()
    {
      // The error message names the source as a non-object because there is no atom type to report
      // when an indirect object is rejected.
      if (!Assign(obj))
        throw new ArgumentException(String.Format(AtomException.sTypeNotMatched, ElementException.sNotObject, GetType().Name)); ;
    }

    /// <summary>
    /// Creates a separation element with an explicit parent element
    /// </summary>
    /// <param name="relation">Parent that can be used for inheritance lookups</param>
    /// <param name="options">Creation options</param>
    public SeparationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
      // Default keeps the Indirect value set by the base constructor.
      if (options == CreationOptions.Indirect)
        Indirect = true;
      if (options == CreationOptions.Direct)
        Indirect = false;
      Create(relation.Host);
    }
    
    #region Assign ---------------------------------------------------------

    // assign this element over an existing atom belonging to a given host
    // returns true if all required type and structure conditions are met
    public override bool Assign(Atom atom, IndirectObject host)
    {
      // The base assignment must succeed before Atom can be tested as a dictionary.
      return base.Assign(atom, host) && Atom is DictAtom;
    }
    #endregion
    #region Clone ----------------------------------------------------------

    // break connections, return a new instance based on an equivalent object
    public override object Clone()
    {
      // Indirect is passed through so the clone keeps the same object form.
      return Clone<SeparationElement>(this, Indirect);
    }
    #endregion
    #region Entry Required -------------------------------------------------

    // return a list of entries required by PDF1.1
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      // Pages and DeviceColorant are required; ColorSpace is optional.
      entries.AddRange( new string[] { "Pages", "DeviceColorant" });
    }
    #endregion
    #region Entry Version --------------------------------------------------

    // return PDF version of entry value for features introduced after PDF 1.1
    public override PDFVersion GetEntryVersion(string entry)
    {
      // Every local entry is at PDF10, and other entries take the base version.
      if (entry == "Pages")
        return PDFVersion.PDF10;
      if (entry == "DeviceColorant")
        return PDFVersion.PDF10;
      if (entry == "ColorSpace")
        return PDFVersion.PDF10;
      return base.GetEntryVersion(entry);
    }
    #endregion
    #region Validation -----------------------------------------------------

    // report implementation level problems with the element content
    public override void Validate(Validation validation)
    {
      try
      {
        // check macro conditions and tag result
        if (!validation.Start(this))
          return;

        // base
        base.Validate(validation);

        // initiate context
        ValidationContext = validation;

        // Pages
        validation.Start("Pages");
        // Pages is required; an empty array passes with no items checked.
        ArrayElement<PageObjectElement> entryPages = EntryPages;
        if (entryPages == null)
          validation.ReportMissingRequiredEntry();
        if (entryPages != null)
        {
          int i, ci = entryPages.Count;
          try
          {
            // The getter has filled mEntryPages, and its context is set only while the pages are
            // being checked.
            mEntryPages.ValidationContext = ValidationContext;
            for (i = 0; i < ci; i++)
            {
              PageObjectElement item = entryPages[i];
              if (item != null)
                item.Validate(validation);
            }
          }
          finally
          {
            // The pages array context is cleared even if a page throws.
            mEntryPages.ValidationContext = null;
          }
        }

        // DeviceColorant
        validation.Start("DeviceColorant");
        // DeviceColorant may be either a name or a string, and both forms are accepted here.
        Element entryDeviceColorant = EntryDeviceColorant;
        if (entryDeviceColorant == null)
          validation.ReportMissingRequiredEntry();
        if (entryDeviceColorant != null && entryDeviceColorant.Atom is NameAtom)
        { var item = ((NameAtom)entryDeviceColorant.Atom).Text; }
        if (entryDeviceColorant != null && entryDeviceColorant.Atom is StringAtom)
        { var item = ((StringAtom)entryDeviceColorant.Atom).Text; }

        // ColorSpace
        validation.Start("ColorSpace");
        // ColorSpace is optional, so absence is not reported.
        ArrayElement<ColorSpaceElement> entryColorSpace = EntryColorSpace;
        if (entryColorSpace != null)
        {
          int j, cj = entryColorSpace.Count;
          try
          {
            // The array context is set only for the duration of the loop.
            mEntryColorSpace.ValidationContext = ValidationContext;
            for (j = 0; j < cj; j++)
            {
              ColorSpaceElement item = entryColorSpace[j];
              if (item != null)
                item.Validate(validation);
            }
          }
          finally
          {
            mEntryColorSpace.ValidationContext = null;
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
    #endregion

    #region Entries --------------------------------------------------------

    /// <summary>
    /// [array of page objects] (required): An array of page objects in which the separation occurs.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<PageObjectElement> mEntryPages;
    public ArrayElement<PageObjectElement> EntryPages
    {
      get
      {
        // The second argument is true only for Pages among these entries, so the page array is
        // read with a different option from the other arrays.
        if (mEntryPages == null)
          mEntryPages = GetArrayElement<PageObjectElement>("Pages", true, false, false, null);
        return mEntryPages;
      }
      set
      {
        mEntryPages = SetArrayElement<PageObjectElement>("Pages", true, false, false, null, value);
      }
    }

    /// <summary>
    /// [possible null] (required): A text string containing the name of the device colourant for which the separation shall be generated or the name All or None to affect all or no visible colourants. [The usage of this entry by a viewer application depends on the characteristics of the associated output device.]
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element mEntryDeviceColorant;
    public Element EntryDeviceColorant
    {
      get
      {
        if (mEntryDeviceColorant == null)
        {
          // The raw atom is kept while the type test runs on the resolved value, so an indirect
          // reference to a name or string is still accepted and stays a reference.
          Atom atom = DictAtom["DeviceColorant"];
          Atom resolved = Host.Resolve(atom);
          // A missing entry, or a value that is neither a name nor a string, leaves the result
          // null; nothing is cached in that case, so the lookup repeats on the next read.
          if (resolved != null)
          {
            if (resolved is NameAtom)
              mEntryDeviceColorant = new Element(atom, Host);
            else if (resolved is StringAtom)
              mEntryDeviceColorant = new Element(atom, Host);
          }
        }
        return mEntryDeviceColorant;
      }
      set
      {
        // Any non-null value is stored with autodetection whatever its atom type, and null stores
        // null through SetElement.
        if (value != null && value.Atom is NameAtom)
          mEntryDeviceColorant = SetElement<Element>("DeviceColorant", false, ElementFactories.AutodetectFactory, value);
        else if (value != null && value.Atom is StringAtom)
          mEntryDeviceColorant = SetElement<Element>("DeviceColorant", false, ElementFactories.AutodetectFactory, value);
        else if (value != null) // no type support for Element
          mEntryDeviceColorant = SetElement<Element>("DeviceColorant", false, ElementFactories.AutodetectFactory, value);
        else
          mEntryDeviceColorant = SetElement<Element>("DeviceColorant", false, null, null);
      }
    }

    /// <summary>
    /// [array of colorspace/functions] (optional): An array describing the colour space to be used in lieu of the organic space to display the separation, along with a tint transformation that transforms process values (or a single device colourant value) to this colour space.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<ColorSpaceElement> mEntryColorSpace;
    public ArrayElement<ColorSpaceElement> EntryColorSpace
    {
      get
      {
        // The colour space factory builds each item, so the array can hold different colour space
        // classes.
        if (mEntryColorSpace == null)
          mEntryColorSpace = GetArrayElement<ColorSpaceElement>("ColorSpace", false, false, false, ElementFactories.ColorSpaceFactory);
        return mEntryColorSpace;
      }
      set
      {
        mEntryColorSpace = SetArrayElement<ColorSpaceElement>("ColorSpace", false, false, false, ElementFactories.ColorSpaceFactory, value);
      }
    }
    #endregion

    #region Cache ----------------------------------------------------------

    // clear cache of all elements owned directly by this element
    public override void ClearCache()
    {
      // this element
      base.ClearCache();

      // entries
      mEntryPages = null;
      // These cached entries are dropped so the next read re-resolves them from the dictionary.
      mEntryDeviceColorant = null;
      mEntryColorSpace = null;
    }
    #endregion
  }
}
