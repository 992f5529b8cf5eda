using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
  /// <summary>
  /// <see cref="PatternElement"/> represents a <c>Pattern Dictionary</c>.
  /// </summary>
  public class PatternElement : Element
  {
    /// <summary>
    /// Create an element.
    /// </summary>
    public PatternElement()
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
    public PatternElement(Atom atom, IndirectObject host)
      : this()
    {
      // Construction fails rather than wrapping an atom that is not a dictionary.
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
    public PatternElement(IndirectObject obj)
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
    public PatternElement(Element relation, CreationOptions options = CreationOptions.Default)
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
      // Only dictionaries are accepted, so Type is always read by key.
      return (base.Assign(atom, host) && Atom is DictAtom);
    }

    /// <summary>
    /// This method overrides <see cref="Element.Clone"/>.
    /// </summary>
    public override object Clone()
    {
      return Clone<PatternElement>(this, Indirect);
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
      // A base answer other than PDF10 takes precedence; Type dates from PDF10.
      var version = base.GetEntryVersion(entry);
      if (version != PDFVersion.PDF10) return version;
      switch (entry) {
        case "Type": return PDFVersion.PDF10;
      }
      return version;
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

        /// Type: name | Required | (Required) Must be Pattern.
        validation.Start("Type");
        var entry_Type = EntryType;
        // Although Type is described as required, a missing Type is not reported here; only a
        // value other than Pattern is flagged.
        if ("Pattern" != entry_Type && null != entry_Type) validation.ReportIncorrectEntryValue(entry_Type);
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
    /// Attribute Type.
    /// </summary>
    public string EntryType
    {
      get
      {
        return GetName("Type");
      }
      set
      {
        SetName("Type", value);
      }
    }


    /// <summary>
    /// This is used internally whenever a physical change to the underlying PDF may cause
    /// attribute values to become stale.
    /// </summary>
    public override void ClearCache()
    {
      // No wrappers are cached in this class, so only the base state needs clearing.
      base.ClearCache();
    }
  }
}
