/*
 * Wraps a dictionary atom (Assign accepts only a DictAtom) and exposes eight of its entries as
 * typed properties: seven name-keyed dictionaries of sub-elements and one list of names. Each
 * property reads its entry from the atom on first access and caches the wrapper in a protected
 * field until ClearCache drops it. GetEntryVersion maps an entry key to the minimum PDF version
 * and lets the base class answer first. Validate walks the same entries in a fixed order under a
 * Validation object, validating every non-null member, and reports any exception to that object
 * instead of throwing.
 */
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Elements
{
  /// <summary>
  /// ResourceElement class.
  /// </summary>
  public class ResourceElement : Element
  {
		#region ResourceElement interface
    /// <summary>
    /// Constructs a new instance of an element.
    /// </summary>
    public ResourceElement() {}

    /// <summary>
    /// Constructs a new instance of an element from an atom.
    /// </summary>
    /// <param name="atom">Atom to wrap.</param>
    /// <param name="host">Host object.</param>
    public ResourceElement( Atom atom, IndirectObject host ) : this() 
    {
      // A false result from Assign, because the base rejects the atom or the atom is not a
      // DictAtom, becomes an ArgumentException, so this constructor never returns an instance that
      // wraps something other than a dictionary.
      if ( !Assign( atom, host ) )
        throw new System.ArgumentException(am.bkh(-420744256));
    }
		
    /// <summary>
    /// Constructs a new instance of an element from an indirect object.
    /// </summary>
    /// <param name="obj">Object to wrap.</param>
    public ResourceElement( IndirectObject obj ) : this() 
    {
      // The single-argument Assign is inherited, and a false result from it likewise throws.
      if ( !Assign( obj ) )
        throw new System.ArgumentException(am.bkh(-420744436));
    }
		
    /// <summary>
    /// Constructs a new instance of an element specifying the element context and target.
    /// </summary>
    /// <param name="relation">Context of the element relative to its host.</param>
    /// <param name="options">Creation options.</param>
    public ResourceElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
    {
      // CreationOptions.Default matches neither test, so it leaves Indirect at whatever value the
      // instance already holds.
      if ( options == CreationOptions.Indirect )
        Indirect = true;
      if ( options == CreationOptions.Direct )
        Indirect = false;

      // relation must not be null because its Host is dereferenced here. The new content is
      // created under that host, not under relation itself.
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
      // The && order matters: base.Assign runs first and sets Atom, so the DictAtom test checks
      // the atom just assigned. A base failure short-circuits and the type test is skipped.
      return base.Assign( atom, host ) && Atom is DictAtom;
    }

    /// <summary>
    /// Returns a clone of the element.
    /// </summary>
    /// <returns>Clone.</returns>
    override public object Clone()
    {
      // The current Indirect flag is passed to the shared generic clone helper along with this
      // instance.
      return Element.Clone<ResourceElement>(this, Indirect );
    }

    /// <summary>
    /// Returns the minimum PDF version required for inclusion of an entry for this element.
    /// </summary>
    /// <param name="entry">The PDF entry to check.</param>
    /// <returns>The minimum version.</returns>
    override public PDFVersion GetEntryVersion( string entry )
    {
			// A version known to the base class wins. Only an Unspecified result falls through to
			// the entry keys of this class.
			PDFVersion pdfVersion = base.GetEntryVersion( entry );
			if (pdfVersion != PDFVersion.Unspecified)
				return pdfVersion;
			
      // A null entry skips the lookup and returns Unspecified, since pdfVersion can only be
      // Unspecified at this point.
      if ( entry != null )
      {
      	int length = entry.Length;
      	// Switching on length and then on one character narrows each entry to at most one string
      	// comparison. For example, an entry of length 7 whose second character is 'h' is compared
      	// only with the key EntryShading uses, and it yields PDF13 if they are equal.
      	switch (length)
      	{
      	
      		case 10: 
      		{
      			// Within length 10, the first character decides whether the entry is checked
      			// against the EntryColorSpace key or the EntryProperties key.
      			switch (entry[0])
      			{
      			
      				case 'C': 
      				{
			if ( entry == am.bkh(-420759576) )
        return PDFVersion.PDF10;
								// This jumps to the inner default, which breaks. The outer goto
								// default at the end of the case then breaks out, so a mismatch
								// ends in the final return.
								goto default;

      				}

      				case 'P': 
      				{
			if ( entry == am.bkh(-420782464) )
        return PDFVersion.PDF12;
								goto default;

      				}

      				default:
      				{
      					break;
      				
      				}
      			
      			}
      			goto default;

      		}

      		case 7: 
      		{
      			// This inner switch tests the second character, entry[1], which is always in range
      			// because the length is already known to be 7.
      			switch (entry[1])
      			{
      			
      				case 'O': 
      				{
			if ( entry == am.bkh(-420770560) )
        return PDFVersion.PDF10;
								goto default;

      				}

      				case 'a': 
      				{
			if ( entry == am.bkh(-420758900) )
        return PDFVersion.PDF10;
								goto default;

      				}

      				case 'h': 
      				{
			if ( entry == am.bkh(-420759591) )
        return PDFVersion.PDF13;
								goto default;

      				}

      				case 'r': 
      				{
			// Two PDFVersion values are combined with bitwise OR and returned as one result for
			// the EntryProcSet key.
			if ( entry == am.bkh(-420782351) )
        return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
								goto default;

      				}

      				default:
      				{
      					break;
      				
      				}
      			
      			}
      			goto default;

      		}

      		// Lengths 9 and 4 each have only one candidate key, so no character test is needed
      		// before the comparison.
      		case 9: 
      		{
			if ( entry == am.bkh(-420759560) )
        return PDFVersion.PDF10;
							goto default;

      		}

      		case 4: 
      		{
			if ( entry == am.bkh(-420770329) )
        return PDFVersion.PDF10;
							goto default;

      		}

      		default:
      		{
		break;
      		
      	}
				}
			}
			
			// Reaching this line means no rule matched, so the value is the Unspecified result
			// from the base class.
			return pdfVersion;
    }

    /// <summary>
    /// This method is called before an object is written to a pdf file.
    /// </summary>
    override public void Validate( Validation validation )
    {
      try
      {
				// Returning early here still runs the finally block, so Finish(this) is called
				// even when Start declines this element.
				if ( !validation.Start( this ) )
					return;

				// Base validation runs before ValidationContext is set, so base checks run without
				// this class's context.
				base.Validate( validation );

				// The context stays set for the whole walk so that child arrays can copy it (see
				// the EntryProcSet section). The finally block clears it again.
				ValidationContext = validation;

				// Each section starts with validation.Start on the same key that the following
				// property reads, before that entry's members are checked.
				validation.Start(am.bkh(-420759560));
      	int num1;
				
				DictElement<GraphicsStateParameterElement> dict = EntryExtGState;
				if ( dict != null ) 
				{
					// Entries whose value is null are skipped. Each non-null value is validated
					// with the same Validation object, recursing into that element.
					foreach ( System.Collections.Generic.KeyValuePair<string, GraphicsStateParameterElement> item in dict)
        {
          GraphicsStateParameterElement element = item.Value;
					if ( element != null )
						element.Validate( validation );
        }
				}


				validation.Start(am.bkh(-420759576));
				
				DictElement<ColorSpaceElement> dict1 = EntryColorSpace;
				if ( dict1 != null ) 
				{
					foreach ( System.Collections.Generic.KeyValuePair<string, ColorSpaceElement> item1 in dict1)
        {
          ColorSpaceElement element1 = item1.Value;
					if ( element1 != null )
						element1.Validate( validation );
        }
				}


				validation.Start(am.bkh(-420758900));
				
				DictElement<PatternElement> dict2 = EntryPattern;
				if ( dict2 != null ) 
				{
					foreach ( System.Collections.Generic.KeyValuePair<string, PatternElement> item2 in dict2)
        {
          PatternElement element2 = item2.Value;
					if ( element2 != null )
						element2.Validate( validation );
        }
				}


				validation.Start(am.bkh(-420759591));
				
				DictElement<ShadingElement> dict3 = EntryShading;
				if ( dict3 != null ) 
				{
					foreach ( System.Collections.Generic.KeyValuePair<string, ShadingElement> item3 in dict3)
        {
          ShadingElement element3 = item3.Value;
					if ( element3 != null )
						element3.Validate( validation );
        }
				}


				validation.Start(am.bkh(-420770560));
				
				DictElement<XObjectElement> dict4 = EntryXObject;
				if ( dict4 != null ) 
				{
					foreach ( System.Collections.Generic.KeyValuePair<string, XObjectElement> item4 in dict4)
        {
          XObjectElement element4 = item4.Value;
					if ( element4 != null )
						element4.Validate( validation );
        }
				}


				validation.Start(am.bkh(-420770329));
				
				DictElement<FontElement> dict5 = EntryFont;
				if ( dict5 != null ) 
				{
					foreach ( System.Collections.Generic.KeyValuePair<string, FontElement> item5 in dict5)
        {
          FontElement element5 = item5.Value;
					if ( element5 != null )
						element5.Validate( validation );
        }
				}


				validation.Start(am.bkh(-420782351));
				
				System.Collections.Generic.IList<string> array = EntryProcSet;
				if ( array != null )
				{
					int count = array.Count;

					try
					{
						// mEntryProcSet is the object the EntryProcSet getter just cached and
						// returned, so it is non-null here. Its context is cleared in the finally
						// even if reading an item throws.
						mEntryProcSet.ValidationContext = ValidationContext;

						for ( num1 = 0, count = count; num1 < count; num1++ ) 
						{
							string atom = array[num1];
						}
					}
					finally
					{
						mEntryProcSet.ValidationContext = null;
					}
				}


				validation.Start(am.bkh(-420782464));
				
				DictElement<Element> dict6 = EntryProperties;
				if ( dict6 != null ) 
				{
					foreach ( System.Collections.Generic.KeyValuePair<string, Element> item6 in dict6)
        {
          Element element6 = item6.Value;
					if ( element6 != null )
						element6.Validate( validation );
        }
				}

      }
      catch(System.Exception exception)
      {
				// An exception at any step is reported against this element rather than rethrown,
				// and entries after the failing one are not visited.
				validation.ReportException( this, exception );
      }
      finally
      {
      	// The context is cleared before Finish so the element carries no validation state
      	// afterwards.
      	ValidationContext = null;
        validation.Finish( this );
      }
    }
    #endregion

    #region ResourceElement properties
    /// <summary>
    /// A dictionary mapping resource names to graphics state parameter dictionaries.
    /// Optional.
    /// </summary>
    public DictElement<GraphicsStateParameterElement> EntryExtGState
    {
      get
      {
        // A null field means the entry has not been read yet. If GetDictElement itself returns
        // null, the field stays null and the next access reads again.
        if ( mEntryExtGState == null )
          mEntryExtGState = GetDictElement<GraphicsStateParameterElement>( am.bkh(-420759560), 
            false, null );
        return mEntryExtGState;
      }
      set
      {
        // The field takes whatever SetDictElement returns, so the cache matches what was written
        // to the atom.
        mEntryExtGState = SetDictElement<GraphicsStateParameterElement>( am.bkh(-420759560), 
          false, null, value );
      }
    }

		
    /// <summary>
    /// A dictionary mapping resource names to colour space dictionaries.
    /// Optional.
    /// </summary>
    public DictElement<ColorSpaceElement> EntryColorSpace
    {
      get
      {
        if ( mEntryColorSpace == null )
          mEntryColorSpace = GetDictElement<ColorSpaceElement>( am.bkh(-420759576), 
            false, ElementFactories.ColorSpaceFactory );
        return mEntryColorSpace;
      }
      set
      {
        mEntryColorSpace = SetDictElement<ColorSpaceElement>( am.bkh(-420759576), 
          false, ElementFactories.ColorSpaceFactory, value );
      }
    }

		
    /// <summary>
    /// A dictionary mapping resource names to pattern dictionaries.
    /// Optional.
    /// </summary>
    public DictElement<PatternElement> EntryPattern
    {
      get
      {
        if ( mEntryPattern == null )
          mEntryPattern = GetDictElement<PatternElement>( am.bkh(-420758900), 
            false, ElementFactories.AutodetectFactory );
        return mEntryPattern;
      }
      set
      {
        mEntryPattern = SetDictElement<PatternElement>( am.bkh(-420758900), 
          false, ElementFactories.AutodetectFactory, value );
      }
    }

		
    /// <summary>
    /// A dictionary mapping resource names to shading dictionaries.
    /// Optional.
    /// </summary>
    public DictElement<ShadingElement> EntryShading
    {
      get
      {
        if ( mEntryShading == null )
          mEntryShading = GetDictElement<ShadingElement>( am.bkh(-420759591), 
            false, ElementFactories.AutodetectFactory );
        return mEntryShading;
      }
      set
      {
        mEntryShading = SetDictElement<ShadingElement>( am.bkh(-420759591), 
          false, ElementFactories.AutodetectFactory, value );
      }
    }

		
    /// <summary>
    /// A dictionary mapping resource names to external object dictionaries.
    /// Optional.
    /// </summary>
    public DictElement<XObjectElement> EntryXObject
    {
      get
      {
        if ( mEntryXObject == null )
          mEntryXObject = GetDictElement<XObjectElement>( am.bkh(-420770560), 
            false, ElementFactories.AutodetectFactory );
        return mEntryXObject;
      }
      set
      {
        mEntryXObject = SetDictElement<XObjectElement>( am.bkh(-420770560), 
          false, ElementFactories.AutodetectFactory, value );
      }
    }

		
    /// <summary>
    /// A dictionary mapping resource names to font dictionaries.
    /// Optional.
    /// </summary>
    public DictElement<FontElement> EntryFont
    {
      get
      {
        if ( mEntryFont == null )
          mEntryFont = GetDictElement<FontElement>( am.bkh(-420770329), 
            false, ElementFactories.AutodetectFactory );
        return mEntryFont;
      }
      set
      {
        mEntryFont = SetDictElement<FontElement>( am.bkh(-420770329), 
          false, ElementFactories.AutodetectFactory, value );
      }
    }

		
    /// <summary>
    /// An array of names of procedure sets that shall be considered.
    /// Optional.
    /// </summary>
    public System.Collections.Generic.IList<string> EntryProcSet
    {
      get
      {
        if ( mEntryProcSet == null )
          mEntryProcSet = GetAtomicArrayElement<string>( am.bkh(-420782351), 
            false, AtomicTypes.Names );
        return mEntryProcSet;
      }
      set
      {
        // Unlike the getter, the setter passes no boolean but does pass the current cached
        // mEntryProcSet along with the new value.
        mEntryProcSet = SetAtomicArrayElement<string>( am.bkh(-420782351), 
          AtomicTypes.Names, mEntryProcSet, value );
      }
    }

		
    /// <summary>
    /// A dictionary mapping resource names to property list dictionaries for marked content.
    /// Optional.
    /// </summary>
    public DictElement<Element> EntryProperties
    {
      get
      {
        // Values here are typed only as Element and are built by PrivateObjectFactory.
        if ( mEntryProperties == null )
          mEntryProperties = GetDictElement<Element>( am.bkh(-420782464), 
            false, ElementFactories.PrivateObjectFactory );
        return mEntryProperties;
      }
      set
      {
        mEntryProperties = SetDictElement<Element>( am.bkh(-420782464), 
          false, ElementFactories.PrivateObjectFactory, value );
      }
    }
    #endregion //ResourceElement properties
    
    #region Element overrides
    override public void ClearCache()
    {
      // After the base clears its own state, all eight cached wrappers are dropped so that the
      // next getter call rebuilds each one from the atom. A field left uncleared would keep
      // serving its old wrapper.
      base.ClearCache();

			mEntryExtGState = null;
			mEntryColorSpace = null;
			mEntryPattern = null;
			mEntryShading = null;
			mEntryXObject = null;
			mEntryFont = null;
			mEntryProcSet = null;
			mEntryProperties = null;
    }
    #endregion
    
    #region Private fields
		/// <summary>
		/// Each property has one backing field: null until first access or after ClearCache. The
		/// fields are protected and hidden from the debugger's variable views.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )] protected DictElement<GraphicsStateParameterElement> mEntryExtGState = null;
		[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )] protected DictElement<ColorSpaceElement> mEntryColorSpace = null;
		[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )] protected DictElement<PatternElement> mEntryPattern = null;
		[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )] protected DictElement<ShadingElement> mEntryShading = null;
		[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )] protected DictElement<XObjectElement> mEntryXObject = null;
		[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )] protected DictElement<FontElement> mEntryFont = null;
		[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )] protected AtomicArrayElement<string> mEntryProcSet = null;
		[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )] protected DictElement<Element> mEntryProperties = null;
    #endregion
  }
}
