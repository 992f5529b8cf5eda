/*
 * Wraps a PDF signature dictionary and maps its entries to typed properties over the underlying
 * dictionary atom. New instances default to indirect objects. Array and element entries are cached
 * on first read in protected fields, which ClearCache resets. GetEntryVersion maps each key to a
 * PDF version, and for one key it adds a deprecation flag that depends on the current
 * EntrySubFilter value. Validate checks the entries in a fixed order under validation.Start calls:
 * it compares some name entries against allowed values, reports required entries that are missing,
 * holds one array to exactly three items and records a nested element as seen.
 */
namespace WebAlvetor.ABCpdf13.Elements
{
    using am = WebAlvetor.ABCpdf13.Internal.AppMessages;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf13;
    using WebAlvetor.ABCpdf13.Atoms;
    using WebAlvetor.ABCpdf13.Elements;
    using WebAlvetor.ABCpdf13.Objects;
    using WebAlvetor.ABCpdf13.Util;
    using WebAlvetor.ABCpdf13.Xps;
    /// <summary>
    ///A &#39;signature&#39; dictionary [PDFRef16, Table 8.59], see below.
    ///</summary>
    public class SignatureElement : Element
    {
/// <summary>
///Constructor for signature elements.
///</summary>
public SignatureElement()
{
        // Every constructor chains here, so signatures start indirect. Only the relation
        // constructor with CreationOptions.Direct switches that off.
        Indirect = true;
}
/// <summary>
///Constructor for signature elements.
///</summary>
public SignatureElement(Atom atom, IndirectObject host) : this()
{
        if (!Assign(atom, host))
        {
            // The Assign override below also rejects any atom that is not a dictionary, so such
            // input ends here.
            throw new ArgumentException(am.bkh(-420744256));
        }
}
/// <summary>
///Constructor for signature elements.
///</summary>
public SignatureElement(IndirectObject obj) : this()
{
        if (!Assign(obj))
        {
            throw new ArgumentException(am.bkh(-420744436));
        }
}
/// <summary>
///Constructor for signature elements.
///</summary>
public SignatureElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
{
        if (options == CreationOptions.Indirect) { Indirect = true; }
        if (options == CreationOptions.Direct) { Indirect = false; }
        // The dictionary is created in relation's host after Indirect has been settled, and a null
        // relation throws here.
        Create(relation.Host);
}
public override bool Assign(Atom atom, IndirectObject host)
{
    // Both conditions must hold: the base assignment has to succeed and the atom must be a
    // dictionary.
    return base.Assign(atom, host) && Atom is DictAtom;
}
public override object Clone()
{
    return Clone<SignatureElement>(this, Indirect);
}
internal override void GetRequiredEntries(List<string> entries)
{
    base.GetRequiredEntries(entries);
    // The four keys are those read by EntryFilter, EntryContents, EntryCert and EntryByteRange.
    entries.AddRange(new string[] {
        am.bkh(-420792930),
        am.bkh(-420743852),
        am.bkh(-420792333),
        am.bkh(-420786156)});
}
public override PDFVersion GetEntryVersion(string entry)
{
    var res = base.GetEntryVersion(entry);
    if (res != PDFVersion.None)
    {
        return res;
    }
    // Version flags combine with |, so one key can carry both the version that introduced it and a
    // later deprecation; the key of EntryR, for example, yields PDF10 | PDF20Deprecated. The
    // EntrySubFilter key starts at PDF13 and gains PDF20Deprecated only when its current value
    // equals one of two specific names, so its answer depends on the document being read.
    if (entry == am.bkh(-420760090))
    { res = PDFVersion.PDF10; }
    else if (entry == am.bkh(-420792930))
    { res = PDFVersion.PDF10; }
    else if (entry == am.bkh(-420792684))
    { res = PDFVersion.PDF13; string s = EntrySubFilter; if (s != null && (s == am.bkh(-420768504) || s == am.bkh(-420768474))) { res |= PDFVersion.PDF20Deprecated; } }
    else if (entry == am.bkh(-420743852))
    { res = PDFVersion.PDF10; }
    else if (entry == am.bkh(-420792333))
    { res = PDFVersion.PDF10; }
    else if (entry == am.bkh(-420786156))
    { res = PDFVersion.PDF10; }
    else if (entry == am.bkh(-420786063))
    { res = PDFVersion.PDF15; }
    else if (entry == am.bkh(-420786079))
    { res = PDFVersion.PDF10; }
    else if (entry == am.bkh(-420786096))
    { res = PDFVersion.PDF10; }
    else if (entry == am.bkh(-420805212))
    { res = PDFVersion.PDF10; }
    else if (entry == am.bkh(-420743540))
    { res = PDFVersion.PDF10; }
    else if (entry == am.bkh(-420786172))
    { res = PDFVersion.PDF10; }
    else if (entry == am.bkh(-420750981))
    { res = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated; }
    else if (entry == am.bkh(-420746856))
    { res = PDFVersion.PDF15; }
    else if (entry == am.bkh(-420786110))
    { res = PDFVersion.PDF10; }
    else if (entry == am.bkh(-420785744))
    { res = PDFVersion.PDF15; }
    else if (entry == am.bkh(-420785759))
    { res = PDFVersion.PDF15; }
    else if (entry == am.bkh(-420785771))
    { res = PDFVersion.PDF15; }
    else if (entry == am.bkh(-420779604))
    { res = PDFVersion.PDF15 | PDFVersion.PDF17ErrataDeprecated; }
    else if (entry == am.bkh(-420779630))
    { res = PDFVersion.PDF15 | PDFVersion.PDF17ErrataDeprecated; }
    // Keys matched neither by the base nor by this chain come back as None.
    return res;
}
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                ValidationContext = validation;
                // Each Start names the key that the following reports belong to, so the order of
                // Start and checks per entry must be kept.
                validation.Start(am.bkh(-420760090));
                string _EntryType = EntryType;
                // A missing EntryType passes. Only a present value other than the single expected
                // name is reported.
                if (_EntryType != am.bkh(-420794285) && _EntryType != null) { validation.ReportIncorrectEntryValue(_EntryType); }
                validation.Start(am.bkh(-420792930));
                var EntryFilter_ = EntryFilter;
                // Only a null value is reported here; any present filter name is accepted.
                if (EntryFilter_ == null) { validation.ReportMissingRequiredEntry(); }
                validation.Start(am.bkh(-420792684));
                var entrySubFilter_ = EntrySubFilter;
                validation.Start(am.bkh(-420743852));
                var EntryContents_ = EntryContents;
                if (EntryContents_ == null) { validation.ReportMissingRequiredEntry(); }
                validation.Start(am.bkh(-420792333));
                var entryCert_ = EntryCert;
                if (entryCert_ != null)
                {
                    int entryCert_Count = entryCert_.Count;
                    try
                    {
                        // mEntryCert was filled by the getter just called, so it is non-null here.
                        // The finally detaches the shared context even if an item read throws.
                        mEntryCert.ValidationContext = ValidationContext;
                        for (int i1 = 0; i1 < entryCert_Count; ++i1)
                        {
                            var item = entryCert_[i1];
                        }
                    }
                    finally { mEntryCert.ValidationContext = null; }
                }
                validation.Start(am.bkh(-420786156));
                var entryByteRange_ = EntryByteRange;
                if (entryByteRange_ != null)
                {
                    int entryByteRange_Count = entryByteRange_.Count;
                    try
                    {
                        // The same pattern applies to the byte range: the context is attached
                        // while items are read and detached in the finally.
                        mEntryByteRange.ValidationContext = ValidationContext;
                        for (int i2 = 0; i2 < entryByteRange_Count; ++i2)
                        {
                            var item = entryByteRange_[i2];
                        }
                    }
                    finally { mEntryByteRange.ValidationContext = null; }
                }
                validation.Start(am.bkh(-420786063));
                var entryReference_ = EntryReference;
                if (entryReference_ != null)
                {
                    int entryReference_Count = entryReference_.Count;
                    try
                    {
                        mEntryReference.ValidationContext = ValidationContext;
                        for (int i3 = 0; i3 < entryReference_Count; ++i3)
                        {
                            var item = entryReference_[i3];
                            // Each reference item validates itself, and null items are skipped.
                            if (item != null) { item.Validate(validation); }
                        }
                    }
                    finally { mEntryReference.ValidationContext = null; }
                }
                validation.Start(am.bkh(-420786096));
                var entryChanges_ = EntryChanges;
                if (entryChanges_ != null)
                {
                    int entryChanges_Count = entryChanges_.Count;
                    // The change counts must number exactly three. A two-item array, for example,
                    // reports expected 3 and found 2, and its items are still read afterwards.
                    if (entryChanges_Count != 3) { validation.ReportIncorrectNumberOfEntries(3, entryChanges_Count); }
                    try
                    {
                        mEntryChanges.ValidationContext = ValidationContext;
                        for (int i4 = 0; i4 < entryChanges_Count; ++i4)
                        {
                            var item = entryChanges_[i4];
                        }
                    }
                    finally { mEntryChanges.ValidationContext = null; }
                }
                validation.Start(am.bkh(-420805212));
                var entryName_ = EntryName;
                validation.Start(am.bkh(-420743540));
                var entryM_ = EntryM;
                validation.Start(am.bkh(-420786079));
                var entryLocation_ = EntryLocation;
                validation.Start(am.bkh(-420786172));
                var entryReason_ = EntryReason;
                validation.Start(am.bkh(-420786110));
                var entryContactInfo_ = EntryContactInfo;
                validation.Start(am.bkh(-420750981));
                var entryR_ = EntryR;
                validation.Start(am.bkh(-420746856));
                var entryV_ = EntryV;
                validation.Start(am.bkh(-420785744));
                var entryProp_Build_ = EntryProp_Build;
                // The build-properties element is not validated here; its Ref is only recorded
                // with the context through Seen.
                if (entryProp_Build_ != null && ValidationContext != null) { ValidationContext.Seen(entryProp_Build_.Ref); }
                validation.Start(am.bkh(-420785759));
                var entryProp_AuthTime_ = EntryProp_AuthTime;
                validation.Start(am.bkh(-420785771));
                string entryProp_AuthType_ = EntryProp_AuthType;
                // Only three names are accepted; a null value passes, while any other name is
                // reported as an incorrect value.
                if (entryProp_AuthType_ != am.bkh(-420785671) && entryProp_AuthType_ != am.bkh(-420785673) && entryProp_AuthType_ != am.bkh(-420785690) && entryProp_AuthType_ != null) { validation.ReportIncorrectEntryValue(entryProp_AuthType_); }
            }
            catch (Exception e) { validation.ReportException(this, e); }
            finally
            {
                // Runs even on the early return after Start(this) fails, so Finish always pairs
                // with that Start.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
/// <summary>
///Required.
///</summary>
public string EntryType
{
    // Name-typed entries go through GetName and SetName, and text entries through GetString and
    // SetString. These scalar getters keep no cache and read the dictionary on each call.
    get { return GetName(am.bkh(-420760090)); }
    set { SetName(am.bkh(-420760090), value); }
}
/// <summary>
///Required.
///</summary>
public string EntryFilter
{
    get { return GetName(am.bkh(-420792930)); }
    set { SetName(am.bkh(-420792930), value); }
}
/// <summary>
///See the documentation for SubFilter types in the PDF 2.0 Reference.
///Optional.
///</summary>
public string EntrySubFilter
{
    get { return GetName(am.bkh(-420792684)); }
    set { SetName(am.bkh(-420792684), value); }
}
/// <summary>
///Required.
///</summary>
public string EntryContents
{
    get { return GetString(am.bkh(-420743852)); }
    set { SetString(am.bkh(-420743852), value); }
}
/// <summary>
///Optional.
///</summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected AtomicArrayElement<string> mEntryCert;
public IList<string> EntryCert
{
    get
    {
        if (mEntryCert == null)
        {
            // This array getter passes true as its second argument, where the other array getters
            // in this class pass false.
            mEntryCert = base.GetAtomicArrayElement<string>(am.bkh(-420792333), true, AtomicTypes.Strings);
        }
        return mEntryCert;
    }
    set { mEntryCert = base.SetAtomicArrayElement<string>(am.bkh(-420792333), AtomicTypes.Strings, mEntryCert, value); }
}
/// <summary>
///Required.
///</summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected AtomicArrayElement<int> mEntryByteRange;
public IList<int> EntryByteRange
{
    get
    {
        if (mEntryByteRange == null)
        {
            // The byte range is exposed as a list of ints and cached until it is replaced by the
            // setter or dropped by ClearCache.
            mEntryByteRange = base.GetAtomicArrayElement<int>(am.bkh(-420786156), false, AtomicTypes.Numbers);
        }
        return mEntryByteRange;
    }
    // The current cache and the new values both go to the base setter, and the returned wrapper
    // becomes the new cache.
    set { mEntryByteRange = base.SetAtomicArrayElement<int>(am.bkh(-420786156), AtomicTypes.Numbers, mEntryByteRange, value); }
}
/// <summary>
///Optional.
///</summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected ArrayElement<SignatureReferenceElement> mEntryReference;
public ArrayElement<SignatureReferenceElement> EntryReference
{
    get
    {
        if (mEntryReference == null)
        {
            // No factory is supplied, so items are wrapped as SignatureReferenceElement directly.
            mEntryReference = base.GetArrayElement<SignatureReferenceElement>(am.bkh(-420786063), false, false, false, null);
        }
        return mEntryReference;
    }
    set { mEntryReference = base.SetArrayElement<SignatureReferenceElement>(am.bkh(-420786063), false, false, false, null, value); }
}
/// <summary>
///Optional.
///</summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected AtomicArrayElement<int> mEntryChanges;
public IList<int> EntryChanges
{
    get
    {
        if (mEntryChanges == null)
        {
            // Validate expects this list to hold exactly three numbers.
            mEntryChanges = base.GetAtomicArrayElement<int>(am.bkh(-420786096), false, AtomicTypes.Numbers);
        }
        return mEntryChanges;
    }
    set { mEntryChanges = base.SetAtomicArrayElement<int>(am.bkh(-420786096), AtomicTypes.Numbers, mEntryChanges, value); }
}
/// <summary>
///Optional.
///</summary>
public string EntryName
{
    get { return GetString(am.bkh(-420805212)); }
    set { SetString(am.bkh(-420805212), value); }
}
/// <summary>
///Optional.
///</summary>
public string EntryM
{
    get { return GetString(am.bkh(-420743540)); }
    set { SetString(am.bkh(-420743540), value); }
}
/// <summary>
///Optional.
///</summary>
public string EntryLocation
{
    get { return GetString(am.bkh(-420786079)); }
    set { SetString(am.bkh(-420786079), value); }
}
/// <summary>
///Optional.
///</summary>
public string EntryReason
{
    get { return GetString(am.bkh(-420786172)); }
    set { SetString(am.bkh(-420786172), value); }
}
/// <summary>
///Optional.
///</summary>
public string EntryContactInfo
{
    get { return GetString(am.bkh(-420786110)); }
    set { SetString(am.bkh(-420786110), value); }
}
/// <summary>
///Optional.
///</summary>
public int? EntryR
{
    get { return GetNum(am.bkh(-420750981)); }
    set { SetNum(am.bkh(-420750981), value); }
}
/// <summary>
///Optional.
///</summary>
public int? EntryV
{
    get { return GetNum(am.bkh(-420746856)); }
    set { SetNum(am.bkh(-420746856), value); }
}
/// <summary>
///Optional.
///</summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected Element mEntryProp_Build;
public Element EntryProp_Build
{
    get
    {
        if (mEntryProp_Build == null)
        {
            // The entry is wrapped as a plain Element with no factory, and Validate uses only its
            // Ref.
            mEntryProp_Build = base.GetElement<Element>(am.bkh(-420785744), false, null);
        }
        return mEntryProp_Build;
    }
    set { mEntryProp_Build = base.SetElement<Element>(am.bkh(-420785744), false, null, value); }
}
/// <summary>
///Optional.
///</summary>
public int? EntryProp_AuthTime
{
    get { return GetNum(am.bkh(-420785759)); }
    // Like the other int? properties, this value is stored through SetNum and read back through
    // GetNum.
    set { SetNum(am.bkh(-420785759), value); }
}
/// <summary>
///Optional.
///</summary>
public string EntryProp_AuthType
{
    get { return GetName(am.bkh(-420785771)); }
    set { SetName(am.bkh(-420785771), value); }
}
        /// <summary>
        /// All five cached wrappers are reset. The scalar string, name and number properties read
        /// through to the dictionary and are unaffected.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryCert = null;
            mEntryByteRange = null;
            mEntryReference = null;
            mEntryChanges = null;
            mEntryProp_Build = null;
        }
    }
}
