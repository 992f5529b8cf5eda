/*
 * Wraps a text stream, taking all behaviour from StreamElement except how entry versions are
 * reported.
 */
using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

#nullable disable
namespace WebAlvetor.ABCpdf11.Elements
{
  public class TextStreamElement : StreamElement
  {
    public TextStreamElement() => this.Indirect = true;

    public TextStreamElement(Atom atom, IndirectObject host)
      : this()
    {
      if (!this.Assign(atom, host))
        throw new ArgumentException(am.bkh(-420744256));
    }

    public TextStreamElement(IndirectObject obj)
      : this()
    {
      if (!this.Assign(obj))
        throw new ArgumentException(am.bkh(-420744436));
    }

    /// <summary>
    /// The stream is created in relation's host; with Default it stays indirect, as the
    /// parameterless constructor set it.
    /// </summary>
    public TextStreamElement(
      Element relation,
      CreationOptions options = CreationOptions.Default)
      : this()
    {
      if (options == CreationOptions.Indirect)
        this.Indirect = true;
      if (options == CreationOptions.Direct)
        this.Indirect = false;
      this.Create(relation.Host);
    }

    /// <summary>
    /// Base versions with numeric value 32 or more are kept; every lower value, including None
    /// itself, is reported as PDF15.
    /// </summary>
    public override PDFVersion GetEntryVersion(string entry) => (int) base.GetEntryVersion(entry) >= 32 ? base.GetEntryVersion(entry) : PDFVersion.PDF15;
  }
}
