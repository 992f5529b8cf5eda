using System;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Elements
{
  /// <summary>
  /// Represents a separation colour space element
  /// </summary>
  public class SeparationColorSpaceElement : ColorSpaceElement
  {
  /// <summary>
  /// Creates a default separation colour space element belonging to the host of this element
  /// </summary>
    public SeparationColorSpaceElement() : base() { }
    
    /// <summary>
    /// Creates a separation colour space element over an existing typed atom belonging to a given indirect object host
    /// </summary>
    /// <param name="atom">atom</param>
    /// <param name="host">host object</param>
    public SeparationColorSpaceElement(Atom atom, IndirectObject host) : this()
    {
      // Assign fails when the atom does not fit a separation colour space, and the constructor
      // throws in that case.
      if (!Assign(atom, host))
        throw new ArgumentException(String.Format(AtomException.sTypeNotMatched, atom.Type, GetType().Name)); ;
    }

    /// <summary>
    /// Creates a separation colour space element over an existing indirect object
    /// </summary>
    /// <param name="obj">Indirect object</param>
    public SeparationColorSpaceElement(IndirectObject obj) : this()
    {
      // The error message names the source as a non-object because there is no atom type to report
      // when an indirect object is rejected.
      if (!Assign(obj))
        throw new ArgumentException(String.Format(AtomException.sTypeNotMatched, ElementException.sNotObject, GetType().Name)); ;
    }

    /// <summary>
    /// Creates a separation colour space element with an explicit parent element
    /// </summary>
    /// <param name="relation">Parent that can be used for inheritance lookups</param>
    /// <param name="options">Creation options</param>
    public SeparationColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
      // Default keeps the Indirect value set by the base constructor.
      if (options == CreationOptions.Indirect)
        Indirect = true;
      if (options == CreationOptions.Direct)
        Indirect = false;
      Create(relation.Host);
    }
    
    #region Entry Version --------------------------------------------------

    // return PDF version of entry value for features introduced after PDF 1.1
    public override PDFVersion GetEntryVersion(string entry)
    {
      // A version already raised by the base class wins; otherwise every entry of a separation
      // space needs PDF 1.2.
      PDFVersion result = base.GetEntryVersion(entry);
      if (result != PDFVersion.PDF10)
        return result;
      return PDFVersion.PDF12;
    }
    #endregion
    #region Validation -----------------------------------------------------

    // report implementation level problems with the element content
    public override void Validate(Validation validation)
    {
      // Exceptions are reported against this colour space, and the finally block always clears the
      // context.
      try
      {
        // check macro conditions and tag result
        if (!validation.Start(this))
          return;

        // base
        base.Validate(validation);

        // initiate context
        ValidationContext = validation;

        // Name
        validation.Start("Name");
        // All three array slots are required, and each missing one is reported separately.
        string entryName = EntryName;
        if (entryName == null)
          validation.ReportMissingRequiredEntry();

        // AlternateColorSpace
        validation.Start("AlternateColorSpace");
        // The alternate space is validated only when it is present.
        ColorSpaceElement entryAlternateColorSpace = EntryAlternateColorSpace;
        if (entryAlternateColorSpace == null)
          validation.ReportMissingRequiredEntry();
        if (entryAlternateColorSpace != null)
          entryAlternateColorSpace.Validate(validation);

        // TintTransform
        validation.Start("TintTransform");
        FunctionElement entryTintTransform = EntryTintTransform;
        if (entryTintTransform == null)
          validation.ReportMissingRequiredEntry();
        if (entryTintTransform != null)
          entryTintTransform.Validate(validation);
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
    /// [name] (required): The name of the colourant having control value n=1
    /// </summary>
    public string EntryName
    {
      // The entries are positions in the colour space array: index 0 holds the family name, so the
      // colourant name sits at index 1.
      get { return GetName(ArrayAtom, 1); }
      set { SetName(ArrayAtom, 1, value); }
    }

    /// <summary>
    /// [array or name for DeviceN] (required): An alternate colour space of any type except a Pattern colour space.
    /// </summary>
    public ColorSpaceElement EntryAlternateColorSpace
    {
      // The alternate space at index 2 is built by the colour space factory, which picks the
      // concrete colour space class.
      get { return GetElement<ColorSpaceElement>(2, false, ElementFactories.ColorSpaceFactory); }
      set { SetElement<ColorSpaceElement>(2, false, ElementFactories.ColorSpaceFactory, value); }
    }

    /// <summary>
    /// [group of functions] (required): A group of functions.
    /// </summary>
    public FunctionElement EntryTintTransform
    {
      // The tint transform at index 3 is read fresh on every access with no caching, and the
      // autodetect factory picks the function type.
      get { return GetElement<FunctionElement>(3, false, ElementFactories.AutodetectFactory); }
      set { SetElement<FunctionElement>(3, false, ElementFactories.AutodetectFactory, value); }
    }
    #endregion
  }
}
