using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
namespace WebAlvetor.ABCpdf11.Elements
{
  /// <summary>
  /// An indexed <see cref="ColorSpaceElement"/> element.
  /// </summary>
  public class IndexedColorSpaceElement : ColorSpaceElement
  {

    /// <summary>
    /// Creates an empty element.
    /// </summary>
    public IndexedColorSpaceElement () 
    {
    }

    /// <summary>
    /// Creates an element from an atom and host object.
    /// </summary>
    public IndexedColorSpaceElement (Atom atom, IndirectObject host) : this ()
    { 
      if ( !Assign (atom, host) ) throw new System.ArgumentException(am.bkh(-420744256));
    }

    /// <summary>
    /// Creates an element from an indirect object.
    /// </summary>
    public IndexedColorSpaceElement (IndirectObject obj) : this ()
    {
      if ( !Assign (obj) ) throw new System.ArgumentException (am.bkh(-420744436));
    }

    /// <summary>
    /// Creates an element from a relation.
    /// </summary>
    public IndexedColorSpaceElement (Element relation, CreationOptions options = CreationOptions.Default) : this ()
    {
      if ( options == CreationOptions.Indirect ) Indirect = true;
      if ( options == CreationOptions.Direct ) Indirect = false;
      Create (relation.Host);
    }



    /// <summary>
    /// <see cref="Element.GetEntryVersion"/>
    /// </summary>
    public override PDFVersion GetEntryVersion(string entry)
    {
      // Any entry not claimed by the base class is rated as first-version, because indexed color
      // spaces predate all later versions.
      PDFVersion inherited = base.GetEntryVersion(entry);
      if (inherited != 0) return inherited;

            
      return PDFVersion.PDF10;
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

        // The entries are array slots, not dictionary keys. Slot 0 holds the family name, and
        // slots 1 to 3 hold the base space, the highest index and the lookup.
        validation.Start (am.bkh(-420795055)); // Index[1]
        {
          var value = EntryBaseColorSpace;
          if (value == null) validation.ReportMissingRequiredEntry();
          if (value != null) value.Validate(validation);
        }


        validation.Start (am.bkh(-420794694)); // Index[2]
        {
          // A missing or unreadable number is reported as missing.
          var value = EntryHiVal;
          if (value == null) validation.ReportMissingRequiredEntry();
          // The highest index must lie from 0 to 255, which allows at most 256 palette entries;
          // 255 is accepted, 256 is rejected.
          if (value != null && (value < 0 || value > 255)) validation.ReportIncorrectEntryValue(am.bkh(-420794694));
        }

        validation.Start (am.bkh(-420794698)); // Index[3]
        {
          // The lookup can take more than one form, so the factory chooses its element type.
          var value = EntryLookup;
          if (value == null) validation.ReportMissingRequiredEntry();
          if (value != null) value.Validate(validation);
        } 
        
                
      }
      catch (System.Exception exception)
      {
        validation.ReportException(this, exception);
      }
      finally
      {
        // The context is cleared in the finally block, so an early return or an exception never
        // leaves it set.
        ValidationContext = null;
        validation.Finish(this);
      }
    }
    
    /// <summary>
    /// The base color space in which the values in the color table are to be interpreted. 
    /// </summary>
    public ColorSpaceElement EntryBaseColorSpace { get { return GetElement<ColorSpaceElement>(1, false, ElementFactories.ColorSpaceFactory); } set { SetElement<ColorSpaceElement>(1, false, ElementFactories.ColorSpaceFactory, value); } }
    
    /// <summary>
    /// The maximum valid index value.
    /// </summary>
    public int? EntryHiVal { get { return GetNum(ArrayAtom, 2); } set { SetNum(ArrayAtom, 2, value); } }
    
    /// <summary>
    /// The color table of the Index color spaces.
    /// </summary>
    public Element EntryLookup { get { return GetElement<Element>(3, false, ElementFactories.IndexedColorSpaceLookupFactory); } set { SetElement<Element>(3, false, ElementFactories.IndexedColorSpaceLookupFactory, value); } }
  }
}
