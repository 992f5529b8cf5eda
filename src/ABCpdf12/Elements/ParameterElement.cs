using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
  /// <summary>
  /// <see cref="ParameterElement"/> represents a <c>Parameter Dictionary</c>.
  /// </summary>
  public class ParameterElement : Element
  {
    /// <summary>
    /// Create an element.
    /// </summary>
    public ParameterElement()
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
    public ParameterElement(Atom atom, IndirectObject host)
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
    public ParameterElement(IndirectObject obj)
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
    public ParameterElement(Element relation, CreationOptions options = CreationOptions.Default)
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
      // Any dictionary is accepted; this wrapper defines no entries, versions or checks of its
      // own.
      return (base.Assign(atom, host) && Atom is DictAtom);
    }

    /// <summary>
    /// This method overrides <see cref="Element.Clone"/>.
    /// </summary>
    public override object Clone()
    {
      return Clone<ParameterElement>(this, Indirect);
    }


    /// <summary>
    /// This is used internally whenever a physical change to the underlying PDF may cause
    /// attribute values to become stale.
    /// </summary>
    public override void ClearCache()
    {
      base.ClearCache();
    }
  }
}
