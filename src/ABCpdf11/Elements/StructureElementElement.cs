using System;
using System.Collections;
using System.Collections.Generic;

using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements
{
public class StructureElementElement : Element
    {
    #region properties
    [System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
    protected
    Element mEntryP = null;
    [System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
    protected
    PageObjectElement mEntryPg = null;
    [System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
    protected
    ArrayElement<Element> mEntryK = null;
    [System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
    protected
    ArrayElement<Element> mEntryA = null;
    [System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
    protected
    Element mEntryC = null;
    [System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
    protected
    ArrayElement<StructureElementElement> mEntryRef = null;
    [System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
    protected
    ArrayElement<FileSpecificationElement> mEntryAF = null;
    [System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
    protected
    NamespaceElement mEntryNS = null;
    #endregion

    #region public object members
    /// <summary>
    /// Structure elements are created indirect by default, because P, K and Ref in other elements
    /// refer to them by reference.
    /// </summary>
    public StructureElementElement() : base() { this.Indirect = true; }
    /// <summary>
    /// Assign fails if the atom is not a dictionary, so construction throws instead of producing an
    /// element with no entries.
    /// </summary>
    public StructureElementElement( Atom atom, IndirectObject host ) : this() { if ( !Assign( atom, host ) ) throw new ArgumentException( WebAlvetor.ABCpdf11.am.bkh( -420744256 ) ); }
    public StructureElementElement( IndirectObject obj ) : this() { if ( !Assign( obj ) ) throw new ArgumentException( WebAlvetor.ABCpdf11.am.bkh( -420744436 ) ); }
    /// <summary>
    /// Default keeps the indirect setting from the parameterless constructor. Only an explicit
    /// Direct makes the new element direct. The new object lives in the same host as relation, and
    /// relation must not be null.
    /// </summary>
    public StructureElementElement( Element relation, CreationOptions options = CreationOptions.Default ) : this() { if ( options == CreationOptions.Indirect ) Indirect = true; if ( options == CreationOptions.Direct ) Indirect = false; Create( relation.Host ); }
    #endregion

    #region element members
    /// <summary>
    ///   Attach existing atom data to the element
    /// </summary>
    /// <param name="atom" type="Atom">An atom to use</param>
    /// <param name="host" type="Object">A host context</param>
    /// <returns type="bool">If the atom was successfully attached</returns>
    public override bool Assign( Atom atom, IndirectObject host) { return base.Assign( atom, host ) && Atom is DictAtom; }
    /// <summary>
    /// The clone keeps this element's direct or indirect status.
    /// </summary>
    public override Object Clone() { return Element.Clone<StructureElementElement>( this, Indirect ); }
    internal override void GetRequiredEntries( List<string> entries )
        {
        base.GetRequiredEntries( entries );
        // These two keys are the ones validated as S and P below. Subclasses extend this list
        // instead of replacing it, so the base entries come first.
        entries.AddRange( new string[] { WebAlvetor.ABCpdf11.am.bkh( -420750033 ), WebAlvetor.ABCpdf11.am.bkh( -420773322 ) } );
        }
    /// <summary>
    ///   Entry minimum PDF version
    /// </summary>
    /// <param name="entry">An entry name</param>
    /// <returns type="PDFVersion">The minimum PDF version</returns>
    public override PDFVersion GetEntryVersion( string entry )
        {
        // Entries known to the base class take precedence. Only unknown keys fall through to the
        // table below, and an unrecognised key yields Unknown.
        var rv = base.GetEntryVersion( entry );
        if ( rv != PDFVersion.Unknown ) return rv;
        if ( entry == WebAlvetor.ABCpdf11.am.bkh( -420760090 ) ) return PDFVersion.PDF10;
        if ( entry == WebAlvetor.ABCpdf11.am.bkh( -420750033 ) ) return PDFVersion.PDF10;
        if ( entry == WebAlvetor.ABCpdf11.am.bkh( -420773322 ) ) return PDFVersion.PDF10;
        if ( entry == WebAlvetor.ABCpdf11.am.bkh( -420805436 ) ) return PDFVersion.PDF10;
        if ( entry == WebAlvetor.ABCpdf11.am.bkh( -420798387 ) ) return PDFVersion.PDF10;
        if ( entry == WebAlvetor.ABCpdf11.am.bkh( -420755886 ) ) return PDFVersion.PDF10;
        if ( entry == WebAlvetor.ABCpdf11.am.bkh( -420750951 ) ) return PDFVersion.PDF10;
        if ( entry == WebAlvetor.ABCpdf11.am.bkh( -420743548 ) ) return PDFVersion.PDF10;
        if ( entry == WebAlvetor.ABCpdf11.am.bkh( -420750981 ) ) return PDFVersion.PDF10;
        if ( entry == WebAlvetor.ABCpdf11.am.bkh( -420746848 ) ) return PDFVersion.PDF10;
        // Lang, ActualText and E need PDF 1.4 or 1.5, and Ref, AF, NS and the phonetic entries
        // need PDF 2.0. Setting any of these raises the document's minimum version.
        if ( entry == WebAlvetor.ABCpdf11.am.bkh( -420743847 ) ) return PDFVersion.PDF14;
        if ( entry == WebAlvetor.ABCpdf11.am.bkh( -420797955 ) ) return PDFVersion.PDF10;
        if ( entry == WebAlvetor.ABCpdf11.am.bkh( -420743893 ) ) return PDFVersion.PDF15;
        if ( entry == WebAlvetor.ABCpdf11.am.bkh( -420788115 ) ) return PDFVersion.PDF14;
        if ( entry == WebAlvetor.ABCpdf11.am.bkh( -420795689 ) ) return PDFVersion.PDF20;
        if ( entry == WebAlvetor.ABCpdf11.am.bkh( -420743499 ) ) return PDFVersion.PDF20;
        if ( entry == WebAlvetor.ABCpdf11.am.bkh( -420746837 ) ) return PDFVersion.PDF20;
        if ( entry == WebAlvetor.ABCpdf11.am.bkh( -420788142 ) ) return PDFVersion.PDF20;
        if ( entry == WebAlvetor.ABCpdf11.am.bkh( -420788155 ) ) return PDFVersion.PDF20;
        return PDFVersion.Unknown;
        }
    public override void Validate( Validation validation )
        {
        try
            {
            // Start returning false means this element is already being validated or should be
            // skipped. Returning here stops cycles through P, K and Ref, since a parent refers
            // back to its children.
            if ( !validation.Start( this ) ) return;
            base.Validate( validation );
            // The context is set after base validation, so the indirect-object reports below go to
            // the current validation. The outer finally clears it.
            this.ValidationContext = validation;

            // Type
            validation.Start( WebAlvetor.ABCpdf11.am.bkh( -420760090 ) );
            var v_Type = EntryType;
            // A missing Type is allowed. Only a present Type with a different name is reported.
            if ( v_Type != null && v_Type != WebAlvetor.ABCpdf11.am.bkh( -420790483 ) ) validation.ReportIncorrectEntryValue( v_Type );

            // S
            validation.Start( WebAlvetor.ABCpdf11.am.bkh( -420750033 ) );
            // S is the only entry whose absence is reported. P is listed as required in
            // GetRequiredEntries, but no missing-P check is made here.
            if ( EntryS == null ) validation.ReportMissingRequiredEntry();

            // P
            validation.Start( WebAlvetor.ABCpdf11.am.bkh( -420773322 ) );
            var v_P = EntryP;
            if ( v_P != null )
                {
                // P must be an indirect reference. A direct dictionary is reported, but it is
                // still validated below.
                if ( v_P.Ref == null && ValidationContext != null ) ValidationContext.ReportNotIndirectObject();
                v_P.Validate( validation );
                }

            // ID
            validation.Start( WebAlvetor.ABCpdf11.am.bkh( -420805436 ) );
            var v_ID = EntryID;

            // Pg
            validation.Start( WebAlvetor.ABCpdf11.am.bkh( -420798387 ) );
            var v_Pg = EntryPg;
            if ( v_Pg != null )
                {
                // Pg carries the same indirect-reference rule as P.
                if ( v_Pg.Ref == null && ValidationContext != null ) ValidationContext.ReportNotIndirectObject();
                v_Pg.Validate( validation );
                }

            // K
            validation.Start( WebAlvetor.ABCpdf11.am.bkh( -420755886 ) );
            var v_K = EntryK;
            if ( v_K != null )
                {
                int countK = v_K.Count;
                try
                    {
                    // The array borrows this element's validation context only while its items are
                    // validated. The finally block detaches it even when an item throws, so no
                    // context outlives the pass.
                    mEntryK.ValidationContext = this.ValidationContext;
                    for ( int k = 0; k < countK; k++ )
                        {
                        var v_K_item = v_K[k];
                        // Null items are skipped instead of reported, so an unresolvable kid does
                        // not stop the remaining kids from being validated.
                        if ( v_K_item != null ) v_K_item.Validate( validation );
                        }
                    }
                finally { mEntryK.ValidationContext = null; }
                }

            // A
            validation.Start( WebAlvetor.ABCpdf11.am.bkh( -420750951 ) );
            var v_A = EntryA;
            if ( v_A != null )
                {
                int countA = v_A.Count;
                try
                    {
                    mEntryA.ValidationContext = this.ValidationContext;
                    for ( int k = 0; k < countA; k++ )
                        {
                        var v_A_item = v_A[k];
                        if ( v_A_item != null ) v_A_item.Validate( validation );
                        }
                    }
                finally { mEntryA.ValidationContext = null; }
                }

            // C
            validation.Start( WebAlvetor.ABCpdf11.am.bkh( -420743548 ) );
            var v_C = EntryC;
            if ( v_C != null && v_C.Atom is NameAtom ) { var s = ( ( NameAtom )v_C.Atom ).Text; }
            if ( v_C != null && v_C.GetType().IsGenericType && v_C.GetType().GetGenericTypeDefinition() == typeof( ArrayElement<> ) )
                {
                IList<Element> list = ( IList<Element> )v_C;
                if ( list != null )
                    {
                    // The count is read once. The loop relies on the list not changing while its
                    // items are validated.
                    for ( int k = 0, c = list.Count; k < c; k++ )
                        {
                        var v_list_item = list[k];
                        if ( v_list_item != null ) v_list_item.Validate( validation );
                        }
                    }
                }

            // R
            validation.Start( WebAlvetor.ABCpdf11.am.bkh( -420750981 ) );
            var v_R = EntryR;
            // R is a revision number, so only negative values are rejected. Zero is accepted.
            if ( v_R != null && v_R < 0 ) validation.ReportIncorrectEntryValue( v_R.ToString() );

            // T
            validation.Start( WebAlvetor.ABCpdf11.am.bkh( -420746848 ) );
            var v_T = EntryT;

            // Lang
            validation.Start( WebAlvetor.ABCpdf11.am.bkh( -420743847 ) );
            var v_Lang = EntryLang;

            // Alt
            validation.Start( WebAlvetor.ABCpdf11.am.bkh( -420797955 ) );
            var v_Alt = EntryAlt;

            // E
            validation.Start( WebAlvetor.ABCpdf11.am.bkh( -420743893 ) );
            var v_E = EntryE;

            // ActualText
            validation.Start( WebAlvetor.ABCpdf11.am.bkh( -420788115 ) );
            var v_ActualText = EntryActualText;

            // Ref
            validation.Start( WebAlvetor.ABCpdf11.am.bkh( -420795689 ) );
            var v_Ref = EntryRef;
            if ( v_Ref != null )
                {
                int countRef = v_Ref.Count;
                try
                    {
                    mEntryRef.ValidationContext = this.ValidationContext;
                    for ( int k = 0; k < countRef; k++ )
                        {
                        var v_Ref_item = v_Ref[k];
                        if ( v_Ref_item != null ) v_Ref_item.Validate( validation );
                        }
                    }
                finally { mEntryRef.ValidationContext = null; }
                }

            // AF
            validation.Start( WebAlvetor.ABCpdf11.am.bkh( -420743499 ) );
            var v_AF = EntryAF;
            if ( v_AF != null )
                {
                int countAF = v_AF.Count;
                try
                    {
                    mEntryAF.ValidationContext = this.ValidationContext;
                    for ( int k = 0; k < countAF; k++ )
                        {
                        var v_AF_item = v_AF[k];
                        if ( v_AF_item != null ) v_AF_item.Validate( validation );
                        }
                    }
                finally { mEntryAF.ValidationContext = null; }
                }

            // NS
            validation.Start( WebAlvetor.ABCpdf11.am.bkh( -420746837 ) );
            var v_NS = EntryNS;
            if ( v_NS != null )
                {
                // NS carries the same indirect-reference rule as P.
                if ( v_NS.Ref == null && ValidationContext != null ) ValidationContext.ReportNotIndirectObject();
                v_NS.Validate( validation );
                }

            // PhoneticAlphabet
            validation.Start( WebAlvetor.ABCpdf11.am.bkh( -420788142 ) );
            var v_PhoneticAlphabet = EntryPhoneticAlphabet;

            // Phoneme
            validation.Start( WebAlvetor.ABCpdf11.am.bkh( -420788155 ) );
            var v_Phoneme = EntryPhoneme;

            }
        catch ( Exception e ) { validation.ReportException( this, e ); }
        finally { this.ValidationContext = null; validation.Finish( this ); }
        }
    #endregion

    #region entries

    /// <summary>
    ///   (Optional) The type of PDF object that this dictionary describes; must be StructElem for a structure element.
    /// </summary>
    public string EntryType
        {
        get { return GetName( WebAlvetor.ABCpdf11.am.bkh( -420760090 ) ); }
        set { SetName( WebAlvetor.ABCpdf11.am.bkh( -420760090 ), value ); }
        }
    /// <summary>
    ///   (Required) The type of structure element that this dictionary represents
    /// </summary>
    public string EntryS
        {
        get { return GetName( WebAlvetor.ABCpdf11.am.bkh( -420750033 ) ); }
        set { SetName( WebAlvetor.ABCpdf11.am.bkh( -420750033 ), value ); }
        }
    /// <summary>
    ///   (Required; must be an indirect reference) The structure element that is the immediate parent of this one in the structure tree.
    /// </summary>
    public Element EntryP
        {
        get
            {
            // The wrapper is cached. If the dictionary is changed behind this element, ClearCache
            // must be called, or the stale wrapper is returned.
            if ( mEntryP == null )
                {
                Atom atom = DictAtom[WebAlvetor.ABCpdf11.am.bkh( -420773322 )];
                Atom resolved = Host.Resolve( atom );
                if ( resolved != null )
                    {
                    // A parent dictionary whose Type name matches the compared value is wrapped as
                    // the structure tree root; any other parent is wrapped as a structure element.
                    // This lets a top-level element point at the root, which is not a
                    // StructureElementElement.
                    if ( resolved is DictAtom && ( ( DictAtom )resolved )[WebAlvetor.ABCpdf11.am.bkh( -420760090 )] is NameAtom && ( ( NameAtom )( ( DictAtom )resolved )[WebAlvetor.ABCpdf11.am.bkh( -420760090 )] ).Text == WebAlvetor.ABCpdf11.am.bkh( -420746494 ) )
                        mEntryP = GetElement<StructureTreeRootElement>( WebAlvetor.ABCpdf11.am.bkh( -420773322 ), true, null );
                    else
                        mEntryP = GetElement<StructureElementElement>( WebAlvetor.ABCpdf11.am.bkh( -420773322 ), true, null );
                    }
                }
            return mEntryP;
            }
        set
            {
            // The type tests go from most specific to least. An unrecognised element type falls
            // back to the autodetect factory, and null removes the entry instead of storing a null
            // reference.
            if ( value is StructureElementElement )
                mEntryP = SetElement<StructureElementElement>( WebAlvetor.ABCpdf11.am.bkh( -420773322 ), true, null, value as StructureElementElement );
            else if ( value is StructureTreeRootElement )
                mEntryP = SetElement<StructureTreeRootElement>( WebAlvetor.ABCpdf11.am.bkh( -420773322 ), true, null, value as StructureTreeRootElement );
            else if ( value != null )
                mEntryP = SetElement<Element>( WebAlvetor.ABCpdf11.am.bkh( -420773322 ), true, ElementFactories.AutodetectFactory, value );
            else
                mEntryP = SetElement<Element>( WebAlvetor.ABCpdf11.am.bkh( -420773322 ), false, null, null );
            }
        }
    /// <summary>
    ///   (Optional) A byte string identifying this structure element. The Identifier must be unique among the elements in this structure tree, so that references to them can be accurately resolved. An Identifier would not ordinarily be assigned to a leaf element until it has some other reason to be referenced with a unique name (such as from a change bar annotation denoting deleted text).
    /// </summary>
    public string EntryID
        {
        get { return GetString( WebAlvetor.ABCpdf11.am.bkh( -420805436 ) ); }
        set { SetString( WebAlvetor.ABCpdf11.am.bkh( -420805436 ), value ); }
        }
    /// <summary>
    ///   (Optional; must be an indirect reference) A page object representing a page on which some or all of the content items designated by the K entry are rendered.
    /// </summary>
    public PageObjectElement EntryPg
        {
        get
            {
            if ( mEntryPg == null )
                mEntryPg = GetElement<PageObjectElement>( WebAlvetor.ABCpdf11.am.bkh( -420798387 ), true, null );
            return mEntryPg;
            }
        set
            {
            mEntryPg = SetElement<PageObjectElement>( WebAlvetor.ABCpdf11.am.bkh( -420798387 ), true, null, value );
            }
        }
    /// <summary>
    ///   (Optional) The children of this structure element. The child may be a single structure element or marked-content reference or an array of these objects.
    /// </summary>
    public ArrayElement<Element> EntryK
        {
        get
            {
            if ( mEntryK == null )
                mEntryK = GetArrayElement<Element>( WebAlvetor.ABCpdf11.am.bkh( -420755886 ), false, true, false, ElementFactories.StructureElementKidFactory );
            return mEntryK;
            }
        set
            {
            mEntryK = SetArrayElement<Element>( WebAlvetor.ABCpdf11.am.bkh( -420755886 ), false, true, false, ElementFactories.StructureElementKidFactory, value );
            }
        }
    /// <summary>
    ///   (Optional) The attribute object or objects associated with this structure element. The value may be a single object or an array of multiple attribute objects.
    /// </summary>
    public ArrayElement<Element> EntryA
        {
        get
            {
            if ( mEntryA == null )
                mEntryA = GetArrayElement<Element>( WebAlvetor.ABCpdf11.am.bkh( -420750951 ), false, true, false, ElementFactories.AttributesElementFactory );
            return mEntryA;
            }
        set
            {
            mEntryA = SetArrayElement<Element>( WebAlvetor.ABCpdf11.am.bkh( -420750951 ), false, true, false, ElementFactories.AttributesElementFactory, value );
            }
        }
    /// <summary>
    ///   (Optional) One or more classes to which this element belongs.
    /// </summary>
    public Element EntryC
        {
        get
            {
            if ( mEntryC == null )
                {
                Atom atom = DictAtom[WebAlvetor.ABCpdf11.am.bkh( -420743548 )];
                Atom resolved = Host.Resolve( atom );
                if ( resolved != null )
                    {
                    // C may be a single name or an array of names. Any other resolved type leaves
                    // mEntryC null, so the getter reports the entry as absent.
                    if ( resolved is NameAtom )
                        mEntryC = new Element( atom, Host );
                    else if ( resolved is ArrayAtom )
                        mEntryC = GetArrayElement<Element>( WebAlvetor.ABCpdf11.am.bkh( -420743548 ), false, false, false, ElementFactories.AutodetectFactory );
                    }
                }
            return mEntryC;
            }
        set
            {
            // A name-valued element is stored as a single entry. Any other non-null value is
            // stored as an array. If it is not an ArrayElement<Element>, the cast yields null.
            if ( value != null && value.Atom is NameAtom )
                mEntryC = SetElement<Element>( WebAlvetor.ABCpdf11.am.bkh( -420743548 ), false, ElementFactories.AutodetectFactory, value );
            else if ( value != null )
                mEntryC = SetArrayElement<Element>( WebAlvetor.ABCpdf11.am.bkh( -420743548 ), false, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element> );
            else
                mEntryC = SetElement<Element>( WebAlvetor.ABCpdf11.am.bkh( -420743548 ), false, null, null );
            }
        }
    /// <summary>
    ///   (Optional) A 6-digit revision number identifying the last update to any attribute object of this structure element.
    /// </summary>
    public int? EntryR
        {
        get { return GetNum( WebAlvetor.ABCpdf11.am.bkh( -420750981 ) ); }
        set { SetNum( WebAlvetor.ABCpdf11.am.bkh( -420750981 ), value ); }
        }
    /// <summary>
    ///   (Optional; meaningful only if the structure element has no K entry) A short description, in human readable form, of the structure element’s title, heading, section name, or other form of identification. This title may differ from the name of the element itself (which might be Sect or H1), but is more likely to be something like Maximum Sample Rates for Digital Audio. It can be used, for example, in outline or thumbnail views.
    /// </summary>
    public string EntryT
        {
        get { return GetString( WebAlvetor.ABCpdf11.am.bkh( -420746848 ) ); }
        set { SetString( WebAlvetor.ABCpdf11.am.bkh( -420746848 ), value ); }
        }
    /// <summary>
    ///   (Optional) A language identifier specifying the natural language for all text in the structure element except where overridden by language specifications for nested structure elements or marked content. If this entry is absent, the language, if any, specified in the document catalog shall be used.
    /// </summary>
    public string EntryLang
        {
        get { return GetString( WebAlvetor.ABCpdf11.am.bkh( -420743847 ) ); }
        set { SetString( WebAlvetor.ABCpdf11.am.bkh( -420743847 ), value ); }
        }
    /// <summary>
    ///   (Optional) An alternate representation of the structure element and its children in human-readable form, which is useful when extracting the document’s contents in support of accessibility to users with disabilities or for other purposes.
    /// </summary>
    public string EntryAlt
        {
        get { return GetString( WebAlvetor.ABCpdf11.am.bkh( -420797955 ) ); }
        set { SetString( WebAlvetor.ABCpdf11.am.bkh( -420797955 ), value ); }
        }
    /// <summary>
    ///   (Optional; PDF 1.5) An abbreviation or acronym for the structure element and its children.
    /// </summary>
    public string EntryE
        {
        get { return GetString( WebAlvetor.ABCpdf11.am.bkh( -420743893 ) ); }
        set { SetString( WebAlvetor.ABCpdf11.am.bkh( -420743893 ), value ); }
        }
    /// <summary>
    ///   (Optional) Text that is an exact replacement for the structure element and its children.
    /// </summary>
    public string EntryActualText
        {
        get { return GetString( WebAlvetor.ABCpdf11.am.bkh( -420788115 ) ); }
        set { SetString( WebAlvetor.ABCpdf11.am.bkh( -420788115 ), value ); }
        }
    /// <summary>
    ///   (Optional) A list of structure element objects representing references to structure elements that are identified with the same ID entry as this structure element.
    /// </summary>
    public ArrayElement<StructureElementElement> EntryRef
        {
        get
            {
            if ( mEntryRef == null )
                mEntryRef = GetArrayElement<StructureElementElement>( WebAlvetor.ABCpdf11.am.bkh( -420795689 ), true, false, false, null );
            return mEntryRef;
            }
        set
            {
            mEntryRef = SetArrayElement<StructureElementElement>( WebAlvetor.ABCpdf11.am.bkh( -420795689 ), true, false, false, null, value );
            }
        }
    /// <summary>
    ///   (Optional) Array of file specifications for the associated files
    /// </summary>
    public ArrayElement<FileSpecificationElement> EntryAF
        {
        get
            {
            if ( mEntryAF == null )
                mEntryAF = GetArrayElement<FileSpecificationElement>( WebAlvetor.ABCpdf11.am.bkh( -420743499 ), false, false, false, ElementFactories.FileSpecificationFactory );
            return mEntryAF;
            }
        set
            {
            mEntryAF = SetArrayElement<FileSpecificationElement>( WebAlvetor.ABCpdf11.am.bkh( -420743499 ), false, false, false, ElementFactories.FileSpecificationFactory, value );
            }
        }
    /// <summary>
    ///   (Optional; must be an indirect reference) An indirect reference to an associated namespace dictionary
    /// </summary>
    public NamespaceElement EntryNS
        {
        get
            {
            if ( mEntryNS == null )
                mEntryNS = GetElement<NamespaceElement>( WebAlvetor.ABCpdf11.am.bkh( -420746837 ), true, null );
            return mEntryNS;
            }
        set
            {
            mEntryNS = SetElement<NamespaceElement>( WebAlvetor.ABCpdf11.am.bkh( -420746837 ), true, null, value );
            }
        }
    /// <summary>
    ///   (Optional) Name of the phonetic alphabet – anyone from International Phonetic Alphabet (IPA), or X-SAMPA or other phonetic alphabet or extension – used to specify the phonetic information contained in the Phoneme entry
    /// </summary>
    public string EntryPhoneticAlphabet
        {
        get { return GetName( WebAlvetor.ABCpdf11.am.bkh( -420788142 ) ); }
        set { SetName( WebAlvetor.ABCpdf11.am.bkh( -420788142 ), value ); }
        }
    /// <summary>
    ///   (Optional) String representation of the phonetic text in accents or glyphs.
    /// </summary>
    public string EntryPhoneme
        {
        get { return GetString( WebAlvetor.ABCpdf11.am.bkh( -420788155 ) ); }
        set { SetString( WebAlvetor.ABCpdf11.am.bkh( -420788155 ), value ); }
        }
    #endregion

    #region implementation
    /// <summary>
    /// Every cached entry wrapper must be dropped here. A field added to the class but missed here
    /// would return stale data after the dictionary changes underneath.
    /// </summary>
    public override void ClearCache()
        {
        base.ClearCache();
        mEntryP = null;
        mEntryPg = null;
        mEntryK = null;
        mEntryA = null;
        mEntryC = null;
        mEntryRef = null;
        mEntryAF = null;
        mEntryNS = null;
        }
    #endregion
    }
}
