/*
 * Wraps a PDF dictionary atom as a typed element. Each public Entry property reads or writes one
 * key of that dictionary. Scalar values go straight through GetName, GetReal, GetNum, GetBool and
 * their setters. Composite values are built on first read and cached in the protected mEntry
 * fields: arrays, function, halftone and soft-mask elements, and entries that may hold either a
 * name or an object. Validate checks the entries one key at a time against fixed allowed names,
 * array lengths and nested validation. GetEntryVersion maps each key to a PDFVersion value, and
 * ClearCache drops every cached wrapper.
 */
namespace WebAlvetor.ABCpdf12.Elements {
using System;
using System.Collections;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Operations;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Instances are only usable over a DictAtom, because Assign rejects any other atom. Every key
/// string comes from the same am.bkh expression in the getter, setter, Validate and
/// GetEntryVersion, so a key must be changed in all four places together.
/// </summary>
public class GraphicsStateParameterElement : Element
{	
    public GraphicsStateParameterElement()
	{
	}
    /// <summary>
    /// Throws ArgumentException when Assign returns false, for example when the atom is an array
    /// rather than a dictionary.
    /// </summary>
    public GraphicsStateParameterElement(Atom atom, IndirectObject host) : this()
	{
		if (!Assign(atom, host))
		{
			throw new ArgumentException(am.bkh(-420744256));			
		}
	}
	/// <summary>
	/// Binds to an existing indirect object and throws ArgumentException if Assign(obj) reports
	/// failure.
	/// </summary>
	public GraphicsStateParameterElement(IndirectObject obj) : this()
	{
		if (!Assign(obj))
		{
			throw new ArgumentException(am.bkh(-420744436));			
		}
	}
	/// <summary>
	/// Only Indirect and Direct change the Indirect flag; Default leaves whatever value the base
	/// class starts with. The relation must not be null, because its Host is read unconditionally.
	/// </summary>
	public GraphicsStateParameterElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
	{
        if (options == CreationOptions.Indirect)
        {
            Indirect = true;
        }
		if (options == CreationOptions.Direct)
		{
			Indirect = false;
		}

        // The new dictionary is created in the same host as the relation element, so both live in
        // one document.
        Create(relation.Host);
	}

	#region internal
	
	/// <summary>
	/// Succeeds only when the base accepts the atom and the resulting Atom is a DictAtom; an array
	/// or number atom makes the constructors above throw.
	/// </summary>
	public override bool Assign(Atom atom, IndirectObject host)
	{
		return base.Assign(atom, host) && Atom is DictAtom;
	}

	public override object Clone()
	{
		// Passes the current Indirect setting, so the clone keeps the same direct or indirect form
		// as this element.
		return Clone<GraphicsStateParameterElement>(this, Indirect);
	}

	/// <summary>
	/// Returns the PDFVersion value for a dictionary key, or 0 when the key is unknown. Callers can
	/// test the result against zero to see whether the key belongs to this dictionary.
	/// </summary>
	public override PDFVersion GetEntryVersion(string entry)
	{
		PDFVersion version;
		// A non-zero answer from the base class wins, so keys the base knows are never looked up
		// in the list below.
		if ((version = base.GetEntryVersion(entry)) != 0) return version;
		if (entry == am.bkh(-420760090)) return PDFVersion.PDF10;
		if (entry == am.bkh(-420795181)) return PDFVersion.PDF13;
		if (entry == am.bkh(-420795192)) return PDFVersion.PDF13;
		if (entry == am.bkh(-420795199)) return PDFVersion.PDF13;
		if (entry == am.bkh(-420795330)) return PDFVersion.PDF13;
		if (entry == am.bkh(-420743909)) return PDFVersion.PDF13;
		if (entry == am.bkh(-420743372)) return PDFVersion.PDF13;
		if (entry == am.bkh(-420795348)) return PDFVersion.PDF10;
		if (entry == am.bkh(-420795355)) return PDFVersion.PDF13;
		if (entry == am.bkh(-420795274)) return PDFVersion.PDF13;
		if (entry == am.bkh(-420770329)) return PDFVersion.PDF13;
		if (entry == am.bkh(-420743361)) return PDFVersion.PDF10;
		if (entry == am.bkh(-420795284)) return PDFVersion.PDF13;
		if (entry == am.bkh(-420795302)) return PDFVersion.PDF10;
		if (entry == am.bkh(-420795164)) return PDFVersion.PDF13;
		// Flags are OR-ed together. This key reports both its base version and PDF20Deprecated,
		// and a caller must mask the result rather than compare it for equality.
		if (entry == am.bkh(-420795374)) return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
		if (entry == am.bkh(-420795312)) return PDFVersion.PDF13 | PDFVersion.PDF20Deprecated;
		if (entry == am.bkh(-420795381)) return PDFVersion.PDF10;
		if (entry == am.bkh(-420795337)) return PDFVersion.PDF13;
		if (entry == am.bkh(-420795392)) return PDFVersion.PDF13;
		if (entry == am.bkh(-420791833)) return PDFVersion.PDF10;
		// The version for this key depends on the stored value. If the resolved value is an
		// ArrayAtom, PDF20Deprecated is added to PDF14; a name, an absent key or a null DictAtom
		// gives plain PDF14.
		if (entry == am.bkh(-420743492)) return ((DictAtom != null ? Host.Resolve(DictAtom[am.bkh(-420743492)]) : null) is ArrayAtom) ? PDFVersion.PDF14 | PDFVersion.PDF20Deprecated : PDFVersion.PDF14;
		if (entry == am.bkh(-420763084)) return PDFVersion.PDF14;
		if (entry == am.bkh(-420743525)) return PDFVersion.PDF14;
		if (entry == am.bkh(-420743518)) return PDFVersion.PDF14;
		if (entry == am.bkh(-420805177)) return PDFVersion.PDF14;
		if (entry == am.bkh(-420795271)) return PDFVersion.PDF14;
		if (entry == am.bkh(-420795324)) return PDFVersion.PDF20;
		if (entry == am.bkh(-420795314)) return PDFVersion.PDF20;
		// Zero here is the "unknown key" signal used by the base check at the top of this method.
		return 0;
	}

	/// <summary>
	/// Finds problems with object.
	/// </summary>
	/// <param name="validation">Validation state object.</param>
	public override void Validate(Validation validation)
	{
		// Each entry is checked in a fixed sequence under the same try. An exception thrown while
		// checking one key skips every key after it; the exception is reported and Finish is still
		// called.
		try
		{
			// When Start(this) returns false the method returns at once. The finally block still
			// runs, so ValidationContext is reset and Finish(this) is called in that case too.
			if (!validation.Start(this)) return;
			base.Validate(validation);
			
			// Stored so nested array wrappers can be handed the same context below; it is cleared
			// in the finally block.
			ValidationContext = validation;

			// Each validation.Start(key) call sets which entry any following Report call refers
			// to. The key must therefore be started before its value is read and checked.
			validation.Start(am.bkh(-420760090));
			{						
				var EntryType = this.EntryType;
				// A null value means the entry is absent and is not reported; any other name must
				// equal the single allowed value.
				if (EntryType != null && EntryType != am.bkh(-420759560))
				{
					validation.ReportIncorrectEntryValue(EntryType);
				}
			}

			validation.Start(am.bkh(-420795181));
			{						
				var EntryLW = this.EntryLW;
			}

			validation.Start(am.bkh(-420795192));
			{						
				var EntryLC = this.EntryLC;
			}

			validation.Start(am.bkh(-420795199));
			{						
				var EntryLJ = this.EntryLJ;
			}

			validation.Start(am.bkh(-420795330));
			{						
				var EntryML = this.EntryML;
			}

			validation.Start(am.bkh(-420743909));
			{						
                var EntryD = this.EntryD;
				// The context is given to the cached array wrapper only while its items are
				// validated, and the finally block removes it even if an item's Validate throws.
				if (EntryD != null)
				{                    
					var count = EntryD.Count;
					try
					{
						mEntryD.ValidationContext = ValidationContext;

						for (var i = 0; i < count; i++)
						{
                            var aElementD = EntryD[i];
							// Null items are skipped rather than reported, so an array with
							// unresolvable members passes this loop.
							if (aElementD != null)
							{
								aElementD.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryD.ValidationContext = null;
					}						
				}
			}

			validation.Start(am.bkh(-420743372));
			{
				var EntryRI = this.EntryRI;
				// Four names are accepted here. For example, a value equal to the third allowed
				// name passes, while any other non-null name is reported once.
				if (EntryRI != null
					&& EntryRI != am.bkh(-420794967)
					&& EntryRI != am.bkh(-420794988)
					&& EntryRI != am.bkh(-420743654)
					&& EntryRI != am.bkh(-420794893))
				{
					validation.ReportIncorrectEntryValue(EntryRI);
				}
			}

			validation.Start(am.bkh(-420795348));
			{						
				var EntryOP = this.EntryOP;
			}

			validation.Start(am.bkh(-420795355));
			{						
				var Entry_op = this.Entry_op;
			}

			validation.Start(am.bkh(-420795274));
			{						
				var EntryOPM = this.EntryOPM;
			}

			validation.Start(am.bkh(-420770329));
			{						
                var EntryFont = this.EntryFont;
				if (EntryFont != null)
				{                    
					var count = EntryFont.Count;
					try
					{
						mEntryFont.ValidationContext = ValidationContext;

						for (var i = 0; i < count; i++)
						{
                            var aElementFont = EntryFont[i];
							if (aElementFont != null)
							{
								aElementFont.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryFont.ValidationContext = null;
					}						
				}
			}

			validation.Start(am.bkh(-420743361));
			{						
				var EntryBG = this.EntryBG;				
				if (EntryBG != null) EntryBG.Validate(validation);
			}

			validation.Start(am.bkh(-420795284));
			{						
				var EntryBG2 = this.EntryBG2;
				// The entry may be either a name or a function object. Only the name form is
				// compared against the one allowed name; the element is then validated in either
				// form.
				if (EntryBG2 != null && EntryBG2.Atom is NameAtom)
				{
					var EntryBG2NameText = ((NameAtom) EntryBG2.Atom).Text;
					if (EntryBG2NameText != null && EntryBG2NameText != am.bkh(-420794912))
						validation.ReportIncorrectEntryValue(EntryBG2NameText);
				}
				if (EntryBG2 != null && EntryBG2 != null) EntryBG2.Validate(validation);
			}

			validation.Start(am.bkh(-420795302));
			{						
				var EntryUCR = this.EntryUCR;				
				if (EntryUCR != null) EntryUCR.Validate(validation);
			}

			validation.Start(am.bkh(-420795164));
			{						
				var EntryUCR2 = this.EntryUCR2;
				if (EntryUCR2 != null && EntryUCR2.Atom is NameAtom)
				{
					var EntryUCR2NameText = ((NameAtom) EntryUCR2.Atom).Text;
					if (EntryUCR2NameText != null && EntryUCR2NameText != am.bkh(-420794912))
						validation.ReportIncorrectEntryValue(EntryUCR2NameText);
				}
				if (EntryUCR2 != null && EntryUCR2 != null) EntryUCR2.Validate(validation);
			}

			validation.Start(am.bkh(-420795374));
			{						
				var EntryTR = this.EntryTR;
				if (EntryTR != null && EntryTR.Atom is NameAtom)
				{
					var EntryTRNameText = ((NameAtom) EntryTR.Atom).Text;
					if (EntryTRNameText != null && EntryTRNameText != am.bkh(-420753574))
						validation.ReportIncorrectEntryValue(EntryTRNameText);
				}
				// EntryTR is typed as Element, so the array form is detected through the generic
				// type definition. For an array, the getter always produces an ArrayElement of
				// FunctionElement, which makes the IList cast below valid.
				if (EntryTR != null && EntryTR.GetType().IsGenericType && EntryTR.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
				{
					var listTR = (IList<FunctionElement>)EntryTR;
					if (listTR != null)
					{
						var count = listTR.Count;
						for (var i = 0; i < count; i++)
						{
							var aElementTR = listTR[i];
							if (aElementTR != null) aElementTR.Validate(validation);
						}
					}
				}
			}

			validation.Start(am.bkh(-420795312));
			{						
				var EntryTR2 = this.EntryTR2;
				if (EntryTR2 != null && EntryTR2.Atom is NameAtom)
				{
					var EntryTR2NameText = ((NameAtom) EntryTR2.Atom).Text;
					// Unlike EntryTR, this entry accepts two names: the one EntryTR allows and the
					// one EntryBG2 allows.
					if (EntryTR2NameText != null && EntryTR2NameText != am.bkh(-420753574) && EntryTR2NameText != am.bkh(-420794912))
						validation.ReportIncorrectEntryValue(EntryTR2NameText);
				}
				if (EntryTR2 != null && EntryTR2.GetType().IsGenericType && EntryTR2.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
				{
					var listTR2 = (IList<FunctionElement>)EntryTR2;
					if (listTR2 != null)
					{
						var count = listTR2.Count;
						for (var i = 0; i < count; i++)
						{
							var aElementTR2 = listTR2[i];
							if (aElementTR2 != null) aElementTR2.Validate(validation);
						}
					}
				}
			}

			validation.Start(am.bkh(-420795381));
			{						
				var EntryHT = this.EntryHT;
				if (EntryHT != null && EntryHT.Atom is NameAtom)
				{
					var EntryHTNameText = ((NameAtom) EntryHT.Atom).Text;
					if (EntryHTNameText != null && EntryHTNameText != am.bkh(-420794912))
						validation.ReportIncorrectEntryValue(EntryHTNameText);
				}
				if (EntryHT != null && EntryHT != null) EntryHT.Validate(validation);
			}

			validation.Start(am.bkh(-420795337));
			{						
				var EntryFL = this.EntryFL;
			}

			validation.Start(am.bkh(-420795392));
			{						
				var EntrySM = this.EntrySM;
			}

			validation.Start(am.bkh(-420791833));
			{						
				var EntrySA = this.EntrySA;
			}

			validation.Start(am.bkh(-420743492));
			{						
                var EntryBM = this.EntryBM;
				if (EntryBM != null)
				{                    
					var count = EntryBM.Count;
					try
					{
						mEntryBM.ValidationContext = ValidationContext;

						for (var i = 0; i < count; i++)
						{
							// Items that are not strings become null through the as cast and are
							// skipped. Every other item must equal one of the 17 listed names or
							// it is reported individually.
							var aValueBM = EntryBM[i] as string;
							if (aValueBM != null
								&& aValueBM != am.bkh(-420743428)
								&& aValueBM != am.bkh(-420743447)
								&& aValueBM != am.bkh(-420743462)
								&& aValueBM != am.bkh(-420743465)
								&& aValueBM != am.bkh(-420743484)
								&& aValueBM != am.bkh(-420743627)
								&& aValueBM != am.bkh(-420743654)
								&& aValueBM != am.bkh(-420743669)
								&& aValueBM != am.bkh(-420743573)
								&& aValueBM != am.bkh(-420743579)
								&& aValueBM != am.bkh(-420743593)
								&& aValueBM != am.bkh(-420743609)
								&& aValueBM != am.bkh(-420743241)
								&& aValueBM != am.bkh(-420743257)
								&& aValueBM != am.bkh(-420743560)
								&& aValueBM != am.bkh(-420743273)
								&& aValueBM != am.bkh(-420743283))
							{
								validation.ReportIncorrectEntryValue(aValueBM);
							}
						}
					}
					finally
					{
						mEntryBM.ValidationContext = null;
					}						
				}
			}

			validation.Start(am.bkh(-420763084));
			{						
				var EntrySMask = this.EntrySMask;  
				if (EntrySMask != null && EntrySMask.Atom is NameAtom)
				{                                        
					var EntrySMaskNameText = ((NameAtom) EntrySMask.Atom).Text;
				} 

				if (EntrySMask != null && EntrySMask != null) EntrySMask.Validate(validation);
			}

			validation.Start(am.bkh(-420743525));
			{						
				var EntryCA = this.EntryCA;
			}

			validation.Start(am.bkh(-420743518));
			{						
				var Entry_ca = this.Entry_ca;
			}

			validation.Start(am.bkh(-420805177));
			{						
				var EntryAIS = this.EntryAIS;
			}

			validation.Start(am.bkh(-420795271));
			{						
				var EntryTK = this.EntryTK;
			}

			validation.Start(am.bkh(-420795324));
			{						
				var EntryUseBlackPtComp = this.EntryUseBlackPtComp;
				if (EntryUseBlackPtComp != null
					&& EntryUseBlackPtComp != am.bkh(-420794926)
					&& EntryUseBlackPtComp != am.bkh(-420794933)
					&& EntryUseBlackPtComp != am.bkh(-420794912))
				{
					validation.ReportIncorrectEntryValue(EntryUseBlackPtComp);
				}
			}

			validation.Start(am.bkh(-420795314));
			{						
				var EntryHTO = this.EntryHTO;
				if (EntryHTO != null) 
				{
                    
					var count = EntryHTO.Count;
					// The array must have exactly two numbers. For example, three numbers report
					// ReportIncorrectNumberOfEntries(2, 3), but the loop still runs over all
					// three.
					if (count != 2) validation.ReportIncorrectNumberOfEntries(2, count);
					try
					{
						mEntryHTO.ValidationContext = ValidationContext;

						for (var i = 0; i < count; i++)
						{
							var EntryHTOItem = EntryHTO[i];
						}
					}
					finally
					{
						mEntryHTO.ValidationContext = null;
					}						
				}
			}
		}
		catch (Exception ex)
		{
			// Any exception from an entry check is recorded against this element instead of
			// propagating to the caller.
			validation.ReportException(this, ex);  
		}
		finally
		{
			// Runs on every path, including the early return, so a later Validate call starts with
			// no leftover context.
			ValidationContext = null;
			validation.Finish(this);
		}
	}
	#endregion
	
	#region API	
	/// <summary>
	/// Scalar entries like this one are never cached. Every get and set goes straight to
	/// GetName/SetName, or to GetReal, GetNum and GetBool for the other scalars, so ClearCache does
	/// not affect them.
	/// </summary>
	public string EntryType
	{
		get { return GetName(am.bkh(-420760090)); }
		set { SetName(am.bkh(-420760090), value); }
	}

	public Double? EntryLW
	{
		get { return GetReal(am.bkh(-420795181)); }
		set { SetReal(am.bkh(-420795181), value); }
	}

	public Int32? EntryLC
	{
		get { return GetNum(am.bkh(-420795192)); }
		set { SetNum(am.bkh(-420795192), value); }
	}

	public Int32? EntryLJ
	{
		get { return GetNum(am.bkh(-420795199)); }
		set { SetNum(am.bkh(-420795199), value); }
	}

	public Double? EntryML
	{
		get { return GetReal(am.bkh(-420795330)); }
		set { SetReal(am.bkh(-420795330), value); }
	}

	public ArrayElement<Element> EntryD
	{
		get
		{
            // Built once and kept in mEntryD. If the lookup returns null the field stays null, and
            // the next read tries the dictionary again.
            if (mEntryD == null)
            {
                mEntryD = GetArrayElement<Element>(am.bkh(-420743909), false, false, false, ElementFactories.AutodetectFactory);
            }
            
			return mEntryD; 
        }
		set
		{
			// The cache is replaced with whatever SetArrayElement returns, so the next get returns
			// the stored wrapper rather than the caller's object.
			mEntryD = SetArrayElement<Element>(am.bkh(-420743909), false, false, false, ElementFactories.AutodetectFactory, value);
		}
	}

	public string EntryRI
	{
		get { return GetName(am.bkh(-420743372)); }
		set { SetName(am.bkh(-420743372), value); }
	}

	public bool? EntryOP
	{
		get { return GetBool(am.bkh(-420795348)); }
		set { SetBool(am.bkh(-420795348), value); }
	}

	public bool? Entry_op
	{
		get { return GetBool(am.bkh(-420795355)); }
		set { SetBool(am.bkh(-420795355), value); }
	}

	public Int32? EntryOPM
	{
		get { return GetNum(am.bkh(-420795274)); }
		set { SetNum(am.bkh(-420795274), value); }
	}

    public ArrayElement<Element> EntryFont
	{
		get
		{
            if (mEntryFont == null)
            {
                // Same as EntryD except that the first flag passed to GetArrayElement is true; the
                // setter passes the same flags so reads and writes agree.
                mEntryFont = GetArrayElement<Element>(am.bkh(-420770329), true, false, false, ElementFactories.AutodetectFactory);
            }
            
			return mEntryFont; 
        }
		set
		{
			mEntryFont = SetArrayElement<Element>(am.bkh(-420770329), true, false, false, ElementFactories.AutodetectFactory, value);
		}
	}

	public FunctionElement EntryBG
	{
		get
        {
            if (mEntryBG == null)
            {
                // A null result leaves the cache empty, so an absent key is looked up again on
                // each read.
                mEntryBG = GetElement<FunctionElement>(am.bkh(-420743361), false, ElementFactories.AutodetectFactory);
            }
			return mEntryBG; 
        }
		set 
        {
			mEntryBG = SetElement<FunctionElement>(am.bkh(-420743361), false, ElementFactories.AutodetectFactory, value); 
        }
	}

	public Element EntryBG2
	{
		get
		{
            if (mEntryBG2 == null)
            {
                // The raw value is read first and resolved through Host. A name gets a plain
                // Element over the unresolved atom, and anything else is loaded as a
                // FunctionElement. A missing key leaves the cache null.
                var imEntryBG2 = DictAtom[am.bkh(-420795284)];
                var iimEntryBG2 = Host.Resolve(imEntryBG2);
                if (iimEntryBG2 != null) 
                {
                    if (iimEntryBG2 is NameAtom) 
                    {
                        mEntryBG2 = new Element(imEntryBG2, Host);
                    }
                    else
                    {
                        mEntryBG2 = GetElement<FunctionElement>(am.bkh(-420795284), false, ElementFactories.AutodetectFactory);
                    }
                }
            }

			return mEntryBG2; 
		}
		set
		{
			// Branches are tested in order: a name atom first, then a FunctionElement, then any
			// other element. A null value calls SetElement with a default factory and a null
			// element.
			if (value != null && value.Atom is NameAtom) mEntryBG2 = SetElement<Element>(am.bkh(-420795284), false, ElementFactories.AutodetectFactory, value);
			else if (value is FunctionElement) mEntryBG2 = SetElement<FunctionElement>(am.bkh(-420795284), false, ElementFactories.AutodetectFactory, value as FunctionElement);
			else if (value != null) mEntryBG2 = SetElement<Element>(am.bkh(-420795284), false, ElementFactories.AutodetectFactory, value);
			else mEntryBG2 = SetElement<Element>(am.bkh(-420795284), false, default(Element.Factory), default(Element));
		}
	}

	public FunctionElement EntryUCR
	{
		get
        {
            if (mEntryUCR == null)
            {
                // Built on first read and cached like EntryBG; a null lookup is retried on later
                // reads.
                mEntryUCR = GetElement<FunctionElement>(am.bkh(-420795302), false, ElementFactories.AutodetectFactory);
            }
			return mEntryUCR; 
        }
		set 
        {
			mEntryUCR = SetElement<FunctionElement>(am.bkh(-420795302), false, ElementFactories.AutodetectFactory, value); 
        }
	}

	public Element EntryUCR2
	{
		get
		{
            if (mEntryUCR2 == null)
            {
                // Same name-or-function dispatch as EntryBG2, applied to this entry's key.
                var imEntryUCR2 = DictAtom[am.bkh(-420795164)];
                var iimEntryUCR2 = Host.Resolve(imEntryUCR2);
                if (iimEntryUCR2 != null) 
                {
                    if (iimEntryUCR2 is NameAtom) 
                    {
                        mEntryUCR2 = new Element(imEntryUCR2, Host);
                    }
                    else
                    {
                        mEntryUCR2 = GetElement<FunctionElement>(am.bkh(-420795164), false, ElementFactories.AutodetectFactory);
                    }
                }
            }

			return mEntryUCR2; 
		}
		set
		{
			// Same four-way dispatch as the EntryBG2 setter, writing to this entry's key.
			if (value != null && value.Atom is NameAtom) mEntryUCR2 = SetElement<Element>(am.bkh(-420795164), false, ElementFactories.AutodetectFactory, value);
			else if (value is FunctionElement) mEntryUCR2 = SetElement<FunctionElement>(am.bkh(-420795164), false, ElementFactories.AutodetectFactory, value as FunctionElement);
			else if (value != null) mEntryUCR2 = SetElement<Element>(am.bkh(-420795164), false, ElementFactories.AutodetectFactory, value);
			else mEntryUCR2 = SetElement<Element>(am.bkh(-420795164), false, default(Element.Factory), default(Element));
		}
	}

	public Element EntryTR
	{
		get
		{
            if (mEntryTR == null)
            {
                // Only a name or an ArrayAtom is wrapped. Any other resolved type, such as a
                // single dictionary, leaves mEntryTR null, so the getter returns null even though
                // the key is present.
                var imEntryTR = DictAtom[am.bkh(-420795374)];
                var iimEntryTR = Host.Resolve(imEntryTR);
                if (iimEntryTR != null) 
                {
                    if (iimEntryTR is NameAtom) 
                    {
                        mEntryTR = new Element(imEntryTR, Host);
                    }
                    else if (iimEntryTR is ArrayAtom) 
                    {
                        mEntryTR = GetArrayElement<FunctionElement>(am.bkh(-420795374), false, true, false, ElementFactories.AutodetectFactory);
                    }
                }
            }

			return mEntryTR; 
		}
		set
		{
			// An ArrayElement of FunctionElement is written through SetArrayElement with the same
			// flags the getter uses. Other non-null elements go through SetElement, and null
			// clears the key.
			if (value != null && value.Atom is NameAtom) mEntryTR = SetElement<Element>(am.bkh(-420795374), false, ElementFactories.AutodetectFactory, value);
			else if (value is ArrayElement<FunctionElement>) mEntryTR = SetArrayElement<FunctionElement>(am.bkh(-420795374), false, true, false, ElementFactories.AutodetectFactory, value as ArrayElement<FunctionElement>);
			else if (value != null) mEntryTR = SetElement<Element>(am.bkh(-420795374), false, ElementFactories.AutodetectFactory, value);
			else mEntryTR = SetElement<Element>(am.bkh(-420795374), false, default(Element.Factory), default(Element));
		}
	}

	public Element EntryTR2
	{
		get
		{
            if (mEntryTR2 == null)
            {
                // Same name-or-array handling as EntryTR. A value of any other type is not exposed
                // and is read again on each access.
                var imEntryTR2 = DictAtom[am.bkh(-420795312)];
                var iimEntryTR2 = Host.Resolve(imEntryTR2);
                if (iimEntryTR2 != null) 
                {
                    if (iimEntryTR2 is NameAtom) 
                    {
                        mEntryTR2 = new Element(imEntryTR2, Host);
                    }
                    else if (iimEntryTR2 is ArrayAtom) 
                    {
                        mEntryTR2 = GetArrayElement<FunctionElement>(am.bkh(-420795312), false, true, false, ElementFactories.AutodetectFactory);
                    }
                }
            }

			return mEntryTR2; 
		}
		set
		{
			// Same dispatch as the EntryTR setter, writing to this entry's key.
			if (value != null && value.Atom is NameAtom) mEntryTR2 = SetElement<Element>(am.bkh(-420795312), false, ElementFactories.AutodetectFactory, value);
			else if (value is ArrayElement<FunctionElement>) mEntryTR2 = SetArrayElement<FunctionElement>(am.bkh(-420795312), false, true, false, ElementFactories.AutodetectFactory, value as ArrayElement<FunctionElement>);
			else if (value != null) mEntryTR2 = SetElement<Element>(am.bkh(-420795312), false, ElementFactories.AutodetectFactory, value);
			else mEntryTR2 = SetElement<Element>(am.bkh(-420795312), false, default(Element.Factory), default(Element));
		}
	}

	public Element EntryHT
	{
		get
		{
            if (mEntryHT == null)
            {
                // A name becomes a plain Element over the raw atom; any other resolved value is
                // loaded as a HalftoneElement.
                var imEntryHT = DictAtom[am.bkh(-420795381)];
                var iimEntryHT = Host.Resolve(imEntryHT);
                if (iimEntryHT != null) 
                {
                    if (iimEntryHT is NameAtom) 
                    {
                        mEntryHT = new Element(imEntryHT, Host);
                    }
                    else
                    {
                        mEntryHT = GetElement<HalftoneElement>(am.bkh(-420795381), false, ElementFactories.AutodetectFactory);
                    }
                }
            }

			return mEntryHT; 
		}
		set
		{
			// A HalftoneElement is stored with its own type so the cache keeps that type; other
			// elements are stored as plain Element.
			if (value != null && value.Atom is NameAtom) mEntryHT = SetElement<Element>(am.bkh(-420795381), false, ElementFactories.AutodetectFactory, value);
			else if (value is HalftoneElement) mEntryHT = SetElement<HalftoneElement>(am.bkh(-420795381), false, ElementFactories.AutodetectFactory, value as HalftoneElement);
			else if (value != null) mEntryHT = SetElement<Element>(am.bkh(-420795381), false, ElementFactories.AutodetectFactory, value);
			else mEntryHT = SetElement<Element>(am.bkh(-420795381), false, default(Element.Factory), default(Element));
		}
	}

	public Double? EntryFL
	{
		get { return GetReal(am.bkh(-420795337)); }
		set { SetReal(am.bkh(-420795337), value); }
	}

	public Double? EntrySM
	{
		get { return GetReal(am.bkh(-420795392)); }
		set { SetReal(am.bkh(-420795392), value); }
	}

	public Boolean? EntrySA
	{
		get { return GetBool(am.bkh(-420791833)); }
		set { SetBool(am.bkh(-420791833), value); }
	}

	public IList<string> EntryBM
	{
		get
		{
            if (mEntryBM == null)
            {
                // Read as an atomic list of name strings. Validate uses each item of this list as
                // a string.
                mEntryBM = GetAtomicArrayElement<string>(am.bkh(-420743492), true, AtomicTypes.Names);
            }
            
			return mEntryBM; 
        }
		// The current cache is passed in with the new list, and the returned wrapper becomes the
		// new cache.
		set { mEntryBM = SetAtomicArrayElement<string>(am.bkh(-420743492), AtomicTypes.Names, mEntryBM, value); }
	}

	public Element EntrySMask
	{
		get
		{
            if (mEntrySMask == null)
            {
                // Same name-or-object split as the other union entries. The object form is loaded
                // as a SoftMaskElement.
                var imEntrySMask = DictAtom[am.bkh(-420763084)];
                var iimEntrySMask = Host.Resolve(imEntrySMask);
                if (iimEntrySMask != null) 
                {
                    if (iimEntrySMask is NameAtom) 
                    {
                        mEntrySMask = new Element(imEntrySMask, Host);
                    }
                    else
                    {
                        // The object form is built with a default factory rather than
                        // ElementFactories.AutodetectFactory, so detection of its subtype is left
                        // to GetElement.
                        mEntrySMask = GetElement<SoftMaskElement>(am.bkh(-420763084), false, default(Element.Factory));
                    }
                }
            }

			return mEntrySMask; 
		}
		set
		{
			// Only the SoftMaskElement branch passes a default factory; the name and generic
			// branches use ElementFactories.AutodetectFactory.
			if (value != null && value.Atom is NameAtom) mEntrySMask = SetElement<Element>(am.bkh(-420763084), false, ElementFactories.AutodetectFactory, value);
			else if (value is SoftMaskElement) mEntrySMask = SetElement<SoftMaskElement>(am.bkh(-420763084), false, default(Element.Factory), value as SoftMaskElement);
			else if (value != null) mEntrySMask = SetElement<Element>(am.bkh(-420763084), false, ElementFactories.AutodetectFactory, value);
			else mEntrySMask = SetElement<Element>(am.bkh(-420763084), false, default(Element.Factory), default(Element));
		}
	}

	public Double? EntryCA
	{
		get { return GetReal(am.bkh(-420743525)); }
		set { SetReal(am.bkh(-420743525), value); }
	}

	public Double? Entry_ca
	{
		get { return GetReal(am.bkh(-420743518)); }
		set { SetReal(am.bkh(-420743518), value); }
	}

	public Boolean? EntryAIS
	{
		get { return GetBool(am.bkh(-420805177)); }
		set { SetBool(am.bkh(-420805177), value); }
	}

	public Boolean? EntryTK
	{
		get { return GetBool(am.bkh(-420795271)); }
		set { SetBool(am.bkh(-420795271), value); }
	}

	public string EntryUseBlackPtComp
	{
		get { return GetName(am.bkh(-420795324)); }
		set { SetName(am.bkh(-420795324), value); }
	}

	public IList<double> EntryHTO
	{
		get
		{
            if (mEntryHTO == null)
            {
                // Read as an atomic list of numbers; Validate expects exactly two of them.
                mEntryHTO = GetAtomicArrayElement<double>(am.bkh(-420795314), false, AtomicTypes.Numbers);
            }
            
			return mEntryHTO; 
        }
		// As with EntryBM, the previous cache is handed to SetAtomicArrayElement and replaced by
		// its result.
		set { mEntryHTO = SetAtomicArrayElement<double>(am.bkh(-420795314), AtomicTypes.Numbers, mEntryHTO, value); }
	}
	#endregion


	#region mEntryFields	
    /// <summary>
    /// Lazily filled caches for the composite entries, hidden from the debugger view. Each stays
    /// null until its getter first finds a value, and ClearCache resets all of them.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 	protected ArrayElement<Element> mEntryD;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> mEntryFont;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 	protected FunctionElement mEntryBG;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 	protected Element mEntryBG2;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 	protected FunctionElement mEntryUCR;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 	protected Element mEntryUCR2;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 	protected Element mEntryTR;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 	protected Element mEntryTR2;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 	protected Element mEntryHT;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 	protected AtomicArrayElement<string> mEntryBM;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 	protected Element mEntrySMask;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
 	protected AtomicArrayElement<double> mEntryHTO;
	#endregion

	/// <summary>
	/// Drops every cached wrapper after the base cache is cleared. The next read of each composite
	/// entry then rebuilds it from the current dictionary contents; scalar entries are unaffected
	/// because they are never cached.
	/// </summary>
	public override void ClearCache()
	{
		base.ClearCache();

		mEntryD = null;
		mEntryFont = null;
		mEntryBG = null;
		mEntryBG2 = null;
		mEntryUCR = null;
		mEntryUCR2 = null;
		mEntryTR = null;
		mEntryTR2 = null;
		mEntryHT = null;
		mEntryBM = null;
		mEntrySMask = null;
		mEntryHTO = null;
	}
}
}
