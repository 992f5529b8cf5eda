using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
  /// <summary>
  /// <see cref="PagePieceDataElement"/> represents a <c>Page-Piece Dictionary</c>.
  /// </summary>
  public class PagePieceDataElement : Element
  {
    /// <summary>
    /// Create an element.
    /// </summary>
    public PagePieceDataElement()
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
    public PagePieceDataElement(Atom atom, IndirectObject host)
      : this()
    {
      // Throwing here means a caller never receives a half-built element; Assign rejects any atom
      // that is not a dictionary.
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
    public PagePieceDataElement(IndirectObject obj)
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
    public PagePieceDataElement(Element relation, CreationOptions options = CreationOptions.Default)
      : this()
    {
      // Default leaves the indirectness set by the parameterless constructor untouched; only an
      // explicit Indirect or Direct option overrides it.
      if (options == CreationOptions.Indirect) {
        Indirect = true;
      }
      if (options == CreationOptions.Direct) {
        Indirect = false;
      }
      // The new element is created in the same host as the relation, so it belongs to the same
      // document.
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
      // Both conditions must hold: the base must accept the atom and host, and the adopted atom
      // must be a dictionary, since every entry here is read by key.
      return (base.Assign(atom, host) && Atom is DictAtom);
    }

    /// <summary>
    /// This method overrides <see cref="Element.Clone"/>.
    /// </summary>
    public override object Clone()
    {
      return Clone<PagePieceDataElement>(this, Indirect);
    }

    /// <summary>
    /// We override the GetRequiredEntries method to add list of required entries to be used by Validate().
    /// As it is Internal we call base implementation first and then AddRange.
    /// </summary>
    /// 
    /// <param name="entries">
    /// A list of required entries to be used by Validate().
    /// </param>
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      entries.AddRange(new string[] {
        "LastModified",
      });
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
      // A base answer other than PDF10 wins; the table below only refines entries the base treats
      // as available from the start.
      var version = base.GetEntryVersion(entry);
      if (version != PDFVersion.PDF10) return version;
      switch (entry) {
        case "LastModified": return PDFVersion.PDF10;
        case "Private": return PDFVersion.PDF10;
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
        // When Start returns false the element is not checked again, which keeps validation from
        // looping on objects that refer back to each other.
        if (!validation.Start(this)) return;
        base.Validate(validation);
        // ValidationContext is set only after the base has validated and is cleared in the finally
        // block, so it holds the target just while this element's own entries are checked.
        ValidationContext = validation;

        /// LastModified: date | Required |
        /// The latest date and time at which any part of the specified page piece was modified.
        validation.Start("LastModified");
        // Only presence is checked here; the content of the date string is not examined.
        if (null == EntryLastModified) validation.ReportMissingRequiredEntry();

        /// Private: dictionary | optional |
        /// A private-data dictionary containing arbitrary information maintained by a PDF writer application.
        validation.Start("Private");
        var entry_Private = EntryPrivate;
        // The private dictionary holds arbitrary data, so it is only marked as seen and is never
        // validated itself.
        if (entry_Private != null && ValidationContext != null) ValidationContext.Seen(entry_Private.Ref);
      }
      catch (Exception e) {
        // An exception thrown while reading an entry is reported against this element and does not
        // escape, so validation of the rest of the document can continue.
        validation.ReportException(this, e);
      }
      finally {
        ValidationContext = null;
        validation.Finish(this);
      }
    }

    /// <summary>
    /// Attribute LastModified.
    /// </summary>
    public string EntryLastModified
    {
      get
      {
        return GetString("LastModified");
      }
      set
      {
        SetString("LastModified", value);
      }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element mEntryPrivate;

    /// <summary>
    /// Attribute Private.
    /// </summary>
    public Element EntryPrivate
    {
      get
      {
        // The wrapper is cached on first read, and ClearCache must drop it whenever the underlying
        // dictionary changes.
        if (null == mEntryPrivate) {
          mEntryPrivate = GetElement<Element>("Private");
        }
        return mEntryPrivate;
      }
      set
      {
        // The setter caches whatever SetElement returns, so a later read gives back that same
        // wrapper.
        mEntryPrivate = SetElement<Element>("Private", false, null, value);
      }
    }

    /// <summary>
    /// This is used internally whenever a physical change to the underlying PDF may cause
    /// attribute values to become stale.
    /// </summary>
    public override void ClearCache()
    {
      base.ClearCache();
      // Only wrapper-valued entries are cached, so plain string entries need no reset.
      mEntryPrivate = null;
    }
  }
}
