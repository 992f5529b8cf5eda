using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
namespace WebAlvetor.ABCpdf11.Elements
{
  /// <summary>
  /// An ImportData action <see cref="ActionElement"/>.
  /// </summary>
  public class ImportDataActionElement : ActionElement
  {
    /// <summary>
    /// Creates an empty element.
    /// </summary>
    public ImportDataActionElement ()
    {
    }

    /// <summary>
    /// Creates an element from an atom and host object.
    /// </summary>
    public ImportDataActionElement (Atom atom, IndirectObject host) : this ()
    { 
      // Assign returns false when the atom cannot back this element, so construction fails rather
      // than leaving an unbound wrapper.
      if ( !Assign (atom, host) ) throw new System.ArgumentException(am.bkh(-420744256));
    }

    /// <summary>
    /// Creates an element from an indirect object.
    /// </summary>
    public ImportDataActionElement (IndirectObject obj) : this ()
    {
      if ( !Assign (obj) ) throw new System.ArgumentException (am.bkh(-420744436));
    }

    /// <summary>
    /// Creates an element from a relation.
    /// </summary>
    public ImportDataActionElement (Element relation, CreationOptions options = CreationOptions.Default) : this ()
    {
      // CreationOptions.Default leaves the Indirect value that the base class already set.
      if ( options == CreationOptions.Indirect ) Indirect = true;
      if ( options == CreationOptions.Direct ) Indirect = false;
      Create (relation.Host);
    }

    /// <summary>
    /// <see cref="Element.Clone"/>
    /// </summary>
    public override object Clone()
    {
      return Clone (this, Indirect); 
    }

    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      // Adds the action type key and the file key after the base class's required keys, in output
      // order.
      entries.AddRange(new string[] { am.bkh(-420750033), am.bkh(-420757864) }); // Order of these must be PDFA/PDFX order of entries, NOT alphabetical, so output is in correct order.
    }


    /// <summary>
    /// <see cref="Element.GetEntryVersion"/>
    /// </summary>
    public override PDFVersion GetEntryVersion(string entry)
    {
      // A version known to the base class wins; both keys here date from the first format version.
      PDFVersion inherited = base.GetEntryVersion(entry);
      if (inherited != 0) return inherited;

      if (entry == am.bkh(-420750033)) return PDFVersion.PDF10;
      if (entry == am.bkh(-420757864)) return PDFVersion.PDF10;

      return 0;
    }
    
    /// <summary>
    /// <see cref="Element.Validate"/>
    /// </summary>
    public override void Validate(Validation validation)
    {
      try
      {
        if (!validation.Start(this)) return;
        base.Validate(validation);
        ValidationContext = validation;

        // The action type is required and must equal the one name that marks an import-data
        // action.
        validation.Start(am.bkh(-420750033)); // S
        {
          var value = EntryS;

          if (value == null)
          {
            validation.ReportMissingRequiredEntry ();
          }
          else if (value != am.bkh(-420744181))
          {
            validation.ReportIncorrectEntryValue (value);
          }
        } 

        validation.Start(am.bkh(-420757864)); // F
        {
          var value = EntryF;

          // The file specification is required; a missing entry is reported, and when present its
          // own rules are checked.
          if (value == null)
          {
            validation.ReportMissingRequiredEntry ();
          }

          if (value != null) value.Validate(validation);
        } 
        
                
      }
      catch (System.Exception exception)
      {
        // A throw while an entry is read becomes a validation finding, and the remaining checks
        // are skipped.
        validation.ReportException(this, exception);
      }
      finally
      {
        // The context is always cleared and Finish always called, even after an early return or a
        // caught exception.
        ValidationContext = null;
        validation.Finish(this);
      }
    }
    
    /// <summary>
    /// <see cref="ActionElement.EntryF"/>
    /// </summary>
    public new FileSpecificationElement EntryF { get { if (mEntryF == null) mEntryF = GetElement<FileSpecificationElement>(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory); return mEntryF; } set { mEntryF = SetElement<FileSpecificationElement>(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory, value); } }


    /// <summary>
    /// <see cref="Element.ClearCache"/>
    /// </summary>
    public override void ClearCache()
    {
      base.ClearCache();

      mEntryF = null;
    }


    /// <summary>
    /// <see cref="ActionElement.EntryF"/>
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected FileSpecificationElement mEntryF;

  }
}
