using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
  /// <summary>
  /// <see cref="PatternColorSpaceElement"/> represents a <c>Pattern colour space</c>.
  /// </summary>
  public class PatternColorSpaceElement : ColorSpaceElement
  {
    /// <summary>
    /// Create an element.
    /// </summary>
    public PatternColorSpaceElement()
      : base()
    {
    }

    /// <summary>
    /// Create an element backed by something.
    /// </summary>
    /// <param name="atom">
    /// The atom to adopt.
    /// </param>
    /// <param name="host">
    /// The host.
    /// </param>
    /// <exception cref="ArgumentException">
    /// The atom was not the correct type.
    /// </exception>
    public PatternColorSpaceElement(Atom atom, IndirectObject host)
      : this()
    {
      // Construction fails unless the atom is an array or a name.
      if (!Assign(atom, host)) {
        throw new ArgumentException("Error_AtomHostError");
      }
    }

    /// <summary>
    /// Create an element backed by something.
    /// </summary>
    /// <param name="obj">
    /// The object to adopt.
    /// </param>
    /// <exception cref="ArgumentException">
    /// The object was not the correct type.
    /// </exception>
    public PatternColorSpaceElement(IndirectObject obj)
      : this()
    {
      if (!Assign(obj)) {
        throw new ArgumentException("Error_AtomHostError");
      }
    }

    /// <summary>
    /// Make an element which is empty but has certain properties.
    /// </summary>
    /// <param name="relation">
    /// An element we would like to inherit properties from such as indirectness.
    /// </param>
    /// <param name="options">
    /// Further creation options.
    /// </param>
    public PatternColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default)
      : this()
    {
      // Default leaves the indirectness unchanged; only an explicit option overrides it.
      if (options == CreationOptions.Indirect) {
        Indirect = true;
      }
      if (options == CreationOptions.Direct) {
        Indirect = false;
      }
      Create(relation.Host);
    }

    /// <summary>
    /// Assign to an existing atom.
    /// </summary>
    /// <param name="atom">The atom to assume.</param>
    /// <param name="host">The host.</param>
    /// <returns>True if successful.</returns>
    public override bool Assign(Atom atom, IndirectObject host)
    {
      // A pattern colour space is either the bare name or an array whose optional second item is
      // the underlying space.
      return (base.Assign(atom, host) && (Atom is ArrayAtom || Atom is NameAtom));
    }

    /// <summary>
    /// This method overrides <see cref="Element.GetEntryVersion"/>.
    /// </summary>
    /// <param name="entry">
    /// An entry name.
    /// </param>
    /// <returns>
    /// The PDF version in which the entry was introduced.
    /// </returns>
    public override PDFVersion GetEntryVersion(string entry)
    {
      var version = base.GetEntryVersion(entry);
      if (version != PDFVersion.PDF10) return version;
      // Every entry not already dated by the base reports PDF12, so no entry table is needed here.
      return PDFVersion.PDF12;
    }

    /// <summary>
    /// The standard implementation of Validate().
    /// This method will test the item against ISO rules.
    /// </summary>
    /// <param name="validation">
    /// The validation target.
    /// </param>
    public override void Validate(Validation validation)
    {
      try {
        if (!validation.Start(this)) return;
        base.Validate(validation);
        ValidationContext = validation;

        /// UnderlyingColorSpace: color space | shading only | Base colour space.
        validation.Start("UnderlyingColorSpace");
        var entry_UnderlyingColorSpace = EntryUnderlyingColorSpace;
        // The underlying space is validated only when it is present, because it exists only for
        // the array form with at least two items.
        if (entry_UnderlyingColorSpace != null) entry_UnderlyingColorSpace.Validate(validation);
      }
      catch (Exception e) {
        validation.ReportException(this, e);
      }
      finally {
        ValidationContext = null;
        validation.Finish(this);
      }
    }

    /// <summary>
    /// Attribute UnderlyingColorSpace.
    /// </summary>
    public ColorSpaceElement EntryUnderlyingColorSpace
    {
      get
      {
        // The bare name form, or an array with just one item, has no underlying space, so the
        // getter returns null rather than throwing.
        if (null == ArrayAtom || ArrayAtom.Count <= 1) return null;
        return GetElement<ColorSpaceElement>(1, false, ElementFactories.ColorSpaceFactory);
      }
      set
      {
        // The bare name form cannot hold an underlying space, so setting one throws instead of
        // silently changing the atom's shape.
        if (null == ArrayAtom && null != NameAtom) {
          throw new ArgumentException("Error_NotAnArrayElement");
        }
        // A one-item array is padded with a null so that index 1 exists before it is written,
        // giving an array such as [ name null ] that SetElement then fills.
        if (ArrayAtom.Count == 1) ArrayAtom.Add(new NullAtom());
        SetElement<ColorSpaceElement>(1, false, ElementFactories.ColorSpaceFactory, value);
      }
    }
  }
}
