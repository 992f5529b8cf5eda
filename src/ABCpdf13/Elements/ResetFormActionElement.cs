using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Elements
{
  /// <summary>
  /// ResetFormActionElement class.
  /// </summary>
  public class ResetFormActionElement : ActionElement
  {
		#region ResetFormActionElement interface
    /// <summary>
    /// Constructs a new instance of an element.
    /// </summary>
    public ResetFormActionElement() {}

    /// <summary>
    /// Constructs a new instance of an element from an atom.
    /// </summary>
    /// <param name="atom">Atom to wrap.</param>
    /// <param name="host">Host object.</param>
    public ResetFormActionElement( Atom atom, IndirectObject host ) : this() 
    {
      // Assign returns false when the atom cannot back this element, so construction fails rather
      // than leaving an unbound wrapper.
      if ( !Assign( atom, host ) )
        throw new System.ArgumentException(am.bkh(-420744256));
    }
		
    /// <summary>
    /// Constructs a new instance of an element from an indirect object.
    /// </summary>
    /// <param name="obj">Object to wrap.</param>
    public ResetFormActionElement( IndirectObject obj ) : this() 
    {
      if ( !Assign( obj ) )
        throw new System.ArgumentException(am.bkh(-420744436));
    }
		
    /// <summary>
    /// Constructs a new instance of an element specifying the element context and target.
    /// </summary>
    /// <param name="relation">Context of the element relative to its host.</param>
    /// <param name="options">Creation options.</param>
    public ResetFormActionElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
    {
      // Only the explicit Indirect or Direct options change the flag; Default keeps whatever the
      // base class chose.
      if ( options == CreationOptions.Indirect )
        Indirect = true;
      if ( options == CreationOptions.Direct )
        Indirect = false;

      // Create needs the host of the related element so that the new dictionary belongs to the
      // same document.
      Create( relation.Host );
    }

    /// <summary>
    /// Returns a clone of the element.
    /// </summary>
    /// <returns>Clone.</returns>
    override public object Clone()
    {
      return Element.Clone<ResetFormActionElement>(this, Indirect );
    }
    // overrides Element
    internal override void GetRequiredEntries( System.Collections.Generic.List<string> entries  )
    {
      base.GetRequiredEntries( entries );

      // Adds to the list the base class already filled, so the inherited required entries stay in
      // it.
      entries.AddRange( new string[]{am.bkh(-420750033)} );
    }

    /// <summary>
    /// Returns the minimum PDF version required for inclusion of an entry for this element.
    /// </summary>
    /// <param name="entry">The PDF entry to check.</param>
    /// <returns>The minimum version.</returns>
    override public PDFVersion GetEntryVersion( string entry )
    {
			// An entry the base class already versions wins; only entries it reports as
			// Unspecified are looked up here.
			PDFVersion pdfVersion = base.GetEntryVersion( entry );
			if (pdfVersion != PDFVersion.Unspecified)
				return pdfVersion;
			
      if ( entry == am.bkh(-420750033) )
        return PDFVersion.PDF10;
      if ( entry == am.bkh(-420792778) )
        return PDFVersion.PDF10;
      if ( entry == am.bkh(-420796212) )
        return PDFVersion.PDF10;
			
      // Here pdfVersion is still Unspecified, so unknown entries report no minimum version.
      return pdfVersion;
    }

    /// <summary>
    /// This method is called before an object is written to a pdf file.
    /// </summary>
    override public void Validate( Validation validation )
    {
      try
      {
				// Start returns false when this element should not be validated again, and the
				// method leaves without checking entries.
				if ( !validation.Start( this ) )
					return;

				base.Validate( validation );

				// Set after base.Validate, so the base class runs with its own context; the
				// finally block clears it on every exit path.
				ValidationContext = validation;

				validation.Start(am.bkh(-420750033));
        string str1 = EntryS;
        // A null value is reported as missing. It is not also reported as a wrong value, because
        // the next test needs a non-null value.
        if ( str1 == null )
          validation.ReportMissingRequiredEntry();

        if ( !( str1 == am.bkh(-420744098) ) && str1 != null )
          validation.ReportIncorrectEntryValue( str1 );
        
				validation.Start(am.bkh(-420792778));
      	int num1;

				ArrayElement<FieldElement> array = EntryFields;
				if ( array != null )
				{
					int count = array.Count;

					try
					{
						// The array gets the same context only while its items are validated; the
						// finally block clears it even if an item throws.
						mEntryFields.ValidationContext = ValidationContext;

						for ( num1 = 0, count = count; num1 < count; num1++ ) 
						{
							FieldElement element = array[num1];
							// Null slots in the array are skipped rather than reported.
							if ( element != null )
								element.Validate( validation );
						}
					}
					finally
					{
						mEntryFields.ValidationContext = null;
					}
				}
				

				validation.Start(am.bkh(-420796212));
      	int? num0 = EntryFlags;
      }
      catch(System.Exception exception)
      {
				validation.ReportException( this, exception );
      }
      finally
      {
      	ValidationContext = null;
        validation.Finish( this );
      }
    }
    #endregion

    #region ResetFormActionElement properties
    /// <summary>
    /// An array of form fields whose values shall be set to their default value, or [ ].
    /// Optional if F is present.
    /// </summary>
    public ArrayElement<FieldElement> EntryFields
    {
      get
      {
        // Built once and cached until ClearCache resets the field.
        if ( mEntryFields == null )
          mEntryFields = GetArrayElement<FieldElement>( am.bkh(-420792778), 
            true, false, false, ElementFactories.FieldElementFromAtom );
        return mEntryFields;
      }
      set
      {
        mEntryFields = SetArrayElement<FieldElement>( am.bkh(-420792778), 
          true, false, false, ElementFactories.FieldElementFromAtom, value );
      }
    }

		
    /// <summary>
    /// A set of flags specifying various characteristics of the action.
    /// </summary>
    public int? EntryFlags
    {
      get
      {
        return GetNum( am.bkh(-420796212) ); 
      }
      set
      {
        SetNum( am.bkh(-420796212), value ); 
      }
    }
    #endregion //ResetFormActionElement properties
    
    #region Element overrides
    override public void ClearCache()
    {
      base.ClearCache();

			// Drops the cached array so the next read rebuilds it from the current dictionary.
			mEntryFields = null;
    }
    #endregion
    
    #region Private fields
		[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )] protected ArrayElement<FieldElement> mEntryFields = null;
    #endregion
  }
}
