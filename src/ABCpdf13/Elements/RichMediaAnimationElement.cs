using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Elements
{
  /// <summary>
  /// RichMediaAnimationElement class.
  /// </summary>
  public class RichMediaAnimationElement : Element
  {
		#region RichMediaAnimationElement interface
    /// <summary>
    /// Constructs a new instance of an element.
    /// </summary>
    public RichMediaAnimationElement() {}

    /// <summary>
    /// Constructs a new instance of an element from an atom.
    /// </summary>
    /// <param name="atom">Atom to wrap.</param>
    /// <param name="host">Host object.</param>
    public RichMediaAnimationElement( Atom atom, IndirectObject host ) : this() 
    {
      // Throws when Assign rejects the atom, for example when it is not a dictionary.
      if ( !Assign( atom, host ) )
        throw new System.ArgumentException(am.bkh(-420744256));
    }
		
    /// <summary>
    /// Constructs a new instance of an element from an indirect object.
    /// </summary>
    /// <param name="obj">Object to wrap.</param>
    public RichMediaAnimationElement( IndirectObject obj ) : this() 
    {
      if ( !Assign( obj ) )
        throw new System.ArgumentException(am.bkh(-420744436));
    }
		
    /// <summary>
    /// Constructs a new instance of an element specifying the element context and target.
    /// </summary>
    /// <param name="relation">Context of the element relative to its host.</param>
    /// <param name="options">Creation options.</param>
    public RichMediaAnimationElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
    {
      // Only the explicit options change Indirect; Default keeps the base setting.
      if ( options == CreationOptions.Indirect )
        Indirect = true;
      if ( options == CreationOptions.Direct )
        Indirect = false;

      Create( relation.Host );
    }

    /// <summary>
    /// Assigns an element to an atom.
    /// </summary>
    /// <param name="atom">Atom to assign to.</param>
    /// <param name="host">Host object to use when converting direct objects into indirect objects.</param>
    /// <returns>True if successful; otherwise, false.</returns>
    override public bool Assign( Atom atom, IndirectObject host )
    {
      // Only dictionary atoms can back this element.
      return base.Assign( atom, host ) && Atom is DictAtom;
    }

    /// <summary>
    /// Returns a clone of the element.
    /// </summary>
    /// <returns>Clone.</returns>
    override public object Clone()
    {
      return Element.Clone<RichMediaAnimationElement>(this, Indirect );
    }

    /// <summary>
    /// Returns the minimum PDF version required for inclusion of an entry for this element.
    /// </summary>
    /// <param name="entry">The PDF entry to check.</param>
    /// <returns>The minimum version.</returns>
    override public PDFVersion GetEntryVersion( string entry )
    {
			PDFVersion pdfVersion = base.GetEntryVersion( entry );
			// The base class version wins when it knows the entry.
			if (pdfVersion != PDFVersion.Unspecified)
				return pdfVersion;
			
			// All four entries listed here need PDFVersion.PDF17Extension3. Any other name falls
			// through to Unspecified.
			if ( entry == am.bkh(-420760090) )
        return PDFVersion.PDF17Extension3;
			if ( entry == am.bkh(-420772616) )
        return PDFVersion.PDF17Extension3;
			if ( entry == am.bkh(-420782572) )
        return PDFVersion.PDF17Extension3;
			if ( entry == am.bkh(-420782588) )
        return PDFVersion.PDF17Extension3;
			
      return pdfVersion;
    }

    /// <summary>
    /// This method is called before an object is written to a pdf file.
    /// </summary>
    override public void Validate( Validation validation )
    {
      try
      {
				// Leaves early when the validator does not start this element. The finally block
				// still calls Finish.
				if ( !validation.Start( this ) )
					return;

				base.Validate( validation );

				ValidationContext = validation;

				validation.Start(am.bkh(-420760090));
				string str1;
				
        str1 = EntryType;
        // Absence is allowed, and only a different name is reported.
        if ( !( str1 == am.bkh(-420794008) ) && str1 != null )
          validation.ReportIncorrectEntryValue( str1 );

				validation.Start(am.bkh(-420772616));
				string str2;
				
        str2 = EntrySubtype;
        // Three subtype names are accepted, and a missing subtype is not reported.
        if ( !( str2 == am.bkh(-420746559) ) && !( str2 == am.bkh(-420805095) ) && 
          !( str2 == am.bkh(-420805110) ) && str2 != null )
          validation.ReportIncorrectEntryValue( str2 );

				validation.Start(am.bkh(-420782572));
				
        int? num0 = EntryPlayCount;

				validation.Start(am.bkh(-420782588));
				
        double? num1 = EntrySpeed;
				// Zero and negative speeds are reported. GetValueOrDefault returns 0 for null, so
				// the null test is what stops a missing value from being reported. For example,
				// 0.5 passes and 0 is reported as "0".
				if ( num1.GetValueOrDefault() <= 0 && num1 != null)
				    validation.ReportIncorrectEntryValue(num1.ToString());

      }
      catch(System.Exception exception)
      {
				// Exceptions are recorded against this element instead of stopping validation.
				validation.ReportException( this, exception );
      }
      finally
      {
      	ValidationContext = null;
        validation.Finish( this );
      }
    }
    #endregion

    #region RichMediaAnimationElement properties
    /// <summary>
    /// The name shall be Animation for an animation dictionary.
    /// Semi-optional, ABCpdf Note: This is used of validation.
    /// </summary>
    public string EntryType
    {
      get
      {
        return GetName( am.bkh(-420760090) ); 
      }
      set
      {
        SetName( am.bkh(-420760090), value ); 
      }
    }

		
    /// <summary>
    /// This specifies the type of animation.
    /// Semi-optional, ABCpdf Note: This is used of validation.
    /// </summary>
    public string EntrySubtype
    {
      get
      {
        return GetName( am.bkh(-420772616) ); 
      }
      set
      {
        SetName( am.bkh(-420772616), value ); 
      }
    }

		
    /// <summary>
    /// A positive integer specifying the number of times the animation is played. This entry is
    /// ignored if Subtype is Js. Optional.
    /// </summary>
    public int? EntryPlayCount
    {
      get
      {
        return GetNum( am.bkh(-420782572) ); 
      }
      set
      {
        SetNum( am.bkh(-420782572), value ); 
      }
    }

		
    /// <summary>
    /// A positive number specifying the frame rate of the animation, in frames per second. This
    /// entry is ignored if Subtype is Js. Optional.
    /// </summary>
    public double? EntrySpeed
    {
      get
      {
        // Stored as a real number, so fractional frame rates are kept.
        return GetReal( am.bkh(-420782588) ); 
      }
      set
      {
        SetReal( am.bkh(-420782588), value ); 
      }
    }
    #endregion //RichMediaAnimationElement properties
    
    #region Element overrides
    override public void ClearCache()
    {
      // No entries are cached here; every property reads the dictionary directly.
      base.ClearCache();

    }
    #endregion
    
    #region Private fields
    #endregion
  }
}
