using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Elements
{
  /// <summary>
  /// RichMediaActivationElement class.
  /// </summary>
  public class RichMediaActivationElement : Element
  {
		#region RichMediaActivationElement interface
    /// <summary>
    /// Constructs a new instance of an element.
    /// </summary>
    public RichMediaActivationElement() {}

    /// <summary>
    /// Constructs a new instance of an element from an atom.
    /// </summary>
    /// <param name="atom">Atom to wrap.</param>
    /// <param name="host">Host object.</param>
    public RichMediaActivationElement( Atom atom, IndirectObject host ) : this() 
    {
      // Throws when Assign rejects the atom, for example when it is not a dictionary.
      if ( !Assign( atom, host ) )
        throw new System.ArgumentException(am.bkh(-420744256));
    }
		
    /// <summary>
    /// Constructs a new instance of an element from an indirect object.
    /// </summary>
    /// <param name="obj">Object to wrap.</param>
    public RichMediaActivationElement( IndirectObject obj ) : this() 
    {
      if ( !Assign( obj ) )
        throw new System.ArgumentException(am.bkh(-420744436));
    }
		
    /// <summary>
    /// Constructs a new instance of an element specifying the element context and target.
    /// </summary>
    /// <param name="relation">Context of the element relative to its host.</param>
    /// <param name="options">Creation options.</param>
    public RichMediaActivationElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
    {
      // Only the explicit Indirect or Direct options change the flag; Default leaves it as it is.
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
      // Rejects non-dictionary atoms after the base assignment succeeds.
      return base.Assign( atom, host ) && Atom is DictAtom;
    }

    /// <summary>
    /// Returns a clone of the element.
    /// </summary>
    /// <returns>Clone.</returns>
    override public object Clone()
    {
      return Element.Clone<RichMediaActivationElement>(this, Indirect );
    }

    /// <summary>
    /// Returns the minimum PDF version required for inclusion of an entry for this element.
    /// </summary>
    /// <param name="entry">The PDF entry to check.</param>
    /// <returns>The minimum version.</returns>
    override public PDFVersion GetEntryVersion( string entry )
    {
			PDFVersion pdfVersion = base.GetEntryVersion( entry );
			// The base class result takes priority; this table covers only what it leaves
			// Unspecified.
			if (pdfVersion != PDFVersion.Unspecified)
				return pdfVersion;
			
      if ( entry != null )
      {
      	int length = entry.Length;
      	// The length is switched first and then a character. The 8, 10 and 11 cases have no names
      	// and fall through to Unspecified.
      	switch (length)
      	{
      	
      		case 8: 
      		{
			goto default;
      		}

      		case 10: 
      		{
			goto default;
      		}

      		case 11: 
      		{
			goto default;
      		}

      		case 4: 
      		{
      			// Among 4-character names, the first character picks the single candidate to
      			// compare.
      			switch (entry[0])
      			{
      			
      				case 'T': 
      				{
			if ( entry == am.bkh(-420760090) )
        return PDFVersion.PDF17Extension3;
								goto default;

      				}

      				case 'V': 
      				{
			if ( entry == am.bkh(-420745245) )
        return PDFVersion.PDF17Extension3;
								goto default;

      				}

      				default:
      				{
      					break;
      				
      				}
      			
      			}
      			goto default;

      		}

      		case 9: 
      		{
      			switch (entry[0])
      			{
      			
      				case 'A': 
      				{
			if ( entry == am.bkh(-420782381) )
        return PDFVersion.PDF17Extension3;
								goto default;

      				}

      				case 'C': 
      				{
			if ( entry == am.bkh(-420782365) )
        return PDFVersion.PDF17Extension3;
								goto default;

      				}

      				default:
      				{
      					break;
      				
      				}
      			
      			}
      			goto default;

      		}

      		case 13: 
      		{
			if ( entry == am.bkh(-420782397) )
        return PDFVersion.PDF17Extension3;
							goto default;

      		}

      		case 12: 
      		{
			if ( entry == am.bkh(-420782537) )
        return PDFVersion.PDF17Extension3;
							goto default;

      		}

      		case 7: 
      		{
			if ( entry == am.bkh(-420782566) )
        return PDFVersion.PDF17Extension3;
							goto default;

      		}

      		default:
      		{
		break;
      		
      	}
				}
			}
			
			// Unspecified for any name not matched above.
			return pdfVersion;
    }

    /// <summary>
    /// This method is called before an object is written to a pdf file.
    /// </summary>
    override public void Validate( Validation validation )
    {
      try
      {
				// Skips everything when the validator does not start this element.
				if ( !validation.Start( this ) )
					return;

				base.Validate( validation );

				ValidationContext = validation;

				validation.Start(am.bkh(-420760090));
				string str2;
				
        string str1 = EntryType;
        // A null value is accepted, and only a present value other than the expected name is
        // reported.
        if ( !( str1 == am.bkh(-420794347) ) && str1 != null )
          validation.ReportIncorrectEntryValue( str1 );

				validation.Start(am.bkh(-420782365));
				
        str2 = EntryCondition;
        // Any of three names is accepted, and absence is allowed.
        if ( !( str2 == am.bkh(-420805260) ) && !( str2 == am.bkh(-420743721) ) && 
          !( str2 == am.bkh(-420743739) ) && str2 != null )
          validation.ReportIncorrectEntryValue( str2 );
        
				validation.Start(am.bkh(-420782381));
      	
				RichMediaAnimationElement element = EntryAnimation;
				if ( element != null )
					element.Validate( validation );

				validation.Start(am.bkh(-420745245));
      	int num1;
				
				D3DViewElement element1 = EntryView;
				if ( element1 != null )
				{
					// These entries are expected to be indirect objects. A value without a
					// reference is reported, but it is still validated.
					if ( element1.Ref == null && ValidationContext != null )
					    ValidationContext.ReportNotIndirectObject();
					element1.Validate( validation );
				}


				validation.Start(am.bkh(-420782397));
      	
				RichMediaConfigElement element2 = EntryConfiguration;
				if ( element2 != null )
				{
					if ( element2.Ref == null && ValidationContext != null )
					    ValidationContext.ReportNotIndirectObject();
					element2.Validate( validation );
				}

				validation.Start(am.bkh(-420782537));
      	
				RichMediaPresentationElement element3 = EntryPresentation;
				if ( element3 != null )
					element3.Validate( validation );

				validation.Start(am.bkh(-420782566));
				ArrayElement<FileSpecificationElement> array = EntryScripts;
				if ( array != null )
				{

					int count = array.Count;

					try
					{
						// The array carries the context only while its items are checked, and the
						// finally block clears it.
						mEntryScripts.ValidationContext = ValidationContext;

						for ( num1 = 0, count = count; num1 < count; num1++ ) 
						{
							FileSpecificationElement element4 = array[num1];
							if ( element4 != null )
								element4.Validate( validation );
						}
					}
					finally
					{
						mEntryScripts.ValidationContext = null;
					}
				}
      }
      catch(System.Exception exception)
      {
				// Exceptions become validation reports, and the finally block still clears the
				// context and calls Finish.
				validation.ReportException( this, exception );
      }
      finally
      {
      	ValidationContext = null;
        validation.Finish( this );
      }
    }
    #endregion

    #region RichMediaActivationElement properties
    /// <summary>
    /// The name must be RichMediaActivation for a RichMediaActivation dictionary.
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
    /// Specifies the condition when the rich media asset is activated.
    /// Semi-optional, ABCpdf Note: This is used of validation.
    /// </summary>
    public string EntryCondition
    {
      get
      {
        return GetName( am.bkh(-420782365) ); 
      }
      set
      {
        SetName( am.bkh(-420782365), value ); 
      }
    }

		
    /// <summary>
    /// The animation dictionary. Optional.
    /// </summary>
    public RichMediaAnimationElement EntryAnimation
    {
      get
      {
        // Cached after the first read until ClearCache.
        if ( mEntryAnimation == null )
          mEntryAnimation = GetElement<RichMediaAnimationElement>( am.bkh(-420782381), 
            false, null );
        return mEntryAnimation;
      }
      set
      {
        mEntryAnimation = SetElement<RichMediaAnimationElement>( am.bkh(-420782381), 
          false, null, value );
      }
    }

    /// <summary>
    /// The view dictionary. Semi-Optional, ABCpdf Note: This is used of validation.
    /// </summary>
    public D3DViewElement EntryView
    {
      get
      {
        // Read with the second argument true, as with EntryConfiguration, unlike EntryAnimation
        // and EntryPresentation, which pass false.
        if ( mEntryView == null )
          mEntryView = GetElement<D3DViewElement>( am.bkh(-420745245), 
            true, null );
        return mEntryView;
      }
      set
      {
        mEntryView = SetElement<D3DViewElement>( am.bkh(-420745245), 
          true, null, value );
      }
    }

		
    /// <summary>
    /// The configuration dictionary. Semi-Optional, ABCpdf Note: This is used of validation.
    /// </summary>
    public RichMediaConfigElement EntryConfiguration
    {
      get
      {
        if ( mEntryConfiguration == null )
          mEntryConfiguration = GetElement<RichMediaConfigElement>( am.bkh(-420782397), 
            true, null );
        return mEntryConfiguration;
      }
      set
      {
        mEntryConfiguration = SetElement<RichMediaConfigElement>( am.bkh(-420782397), 
          true, null, value );
      }
    }

		
    /// <summary>
    /// Presentation settings of Flash (SWF) content. This shall correspond to the Params parameter in
    /// the OBJECT element. This parameter shall contain one param element with the name
    /// M_LiveConnectFunctions and the value being a hex decimal string of bitmask
    /// presentation. If activation replaces the rich media content with PDF content, this dictionary
    /// (if provided) should be ignored. Optional.
    /// </summary>
    public RichMediaPresentationElement EntryPresentation
    {
      get
      {
        if ( mEntryPresentation == null )
          mEntryPresentation = GetElement<RichMediaPresentationElement>( am.bkh(-420782537), 
            false, null );
        return mEntryPresentation;
      }
      set
      {
        mEntryPresentation = SetElement<RichMediaPresentationElement>( am.bkh(-420782537), 
          false, null, value );
      }
    }

		
    /// <summary>
    /// An array of JavaScript sources which will run when the content is activated.
    /// Optional.
		/// Each source shall be either an
		/// 
		/// Text string containing the ECMAScript source code of the script.
		/// 
		/// File specification referring to a file containing an ECMAScript script.
		/// If the file
		/// contains Unicode text, it shall begin with the Unicode byte order mark.
    /// </summary>
    public ArrayElement<FileSpecificationElement> EntryScripts
    {
      get
      {
        if ( mEntryScripts == null )
          mEntryScripts = GetArrayElement<FileSpecificationElement>( am.bkh(-420782566), 
            true, false, false, ElementFactories.FileSpecificationFactory );
        return mEntryScripts;
      }
      set
      {
        mEntryScripts = SetArrayElement<FileSpecificationElement>( am.bkh(-420782566), 
          true, false, false, ElementFactories.FileSpecificationFactory, value );
      }
    }
    #endregion //RichMediaActivationElement properties
    
    #region Element overrides
    override public void ClearCache()
    {
      base.ClearCache();

			// Every cached element field is reset so that later reads rebuild from the dictionary.
			mEntryAnimation = null;
			mEntryView = null;
			mEntryConfiguration = null;
			mEntryPresentation = null;
			mEntryScripts = null;
    }
    #endregion
    
    #region Private fields
		[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )] protected RichMediaAnimationElement mEntryAnimation = null;
		[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )] protected D3DViewElement mEntryView = null;
		[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )] protected RichMediaConfigElement mEntryConfiguration = null;
		[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )] protected RichMediaPresentationElement mEntryPresentation = null;
		[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )] protected ArrayElement<FileSpecificationElement> mEntryScripts = null;
    #endregion
  }
}
