/*
 * Wraps a PDF shading dictionary and exposes its entries as typed properties that read and write
 * the underlying dictionary atom through the base Element getters and setters. Array and element
 * entries are built once and cached in protected fields. Each setter replaces its cache with
 * whatever the base setter returns, and ClearCache drops the caches so the next read goes back to
 * the atom. Validate walks the entries in a fixed order and calls validation.Start with each key
 * before checking that entry. GetRequiredEntries and GetEntryVersion publish which keys must exist
 * and which PDF version each key belongs to.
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
    ///A &#39;shading&#39; dictionary [PDFRef16, Table 4.24], see below.
    ///</summary>
    public class ShadingElement : Element
    {
/// <summary>
///Constructor for shading elements.
///</summary>
public ShadingElement()
{
}
/// <summary>
///Constructor for shading elements.
///</summary>
public ShadingElement(Atom atom, IndirectObject host) : this()
{
        // Assign here is the override below, so an atom that is not a dictionary also makes this
        // constructor throw.
        if (!Assign(atom, host))
        {
            throw new ArgumentException(am.bkh(-420744256));
        }
}
/// <summary>
///Constructor for shading elements.
///</summary>
public ShadingElement(IndirectObject obj) : this()
{
        if (!Assign(obj))
        {
            throw new ArgumentException(am.bkh(-420744436));
        }
}
/// <summary>
///Constructor for shading elements.
///</summary>
public ShadingElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
{
        // Only the explicit Indirect and Direct options change Indirect, and they do so before
        // Create runs. Default leaves whatever the constructor chain set.
        if (options == CreationOptions.Indirect) { Indirect = true; }
        if (options == CreationOptions.Direct) { Indirect = false; }
        // The new dictionary is created in the same host as relation, so a null relation throws
        // NullReferenceException here.
        Create(relation.Host);
}
public override bool Assign(Atom atom, IndirectObject host)
{
    // The base assignment must succeed first, and then the assigned atom must be a dictionary; a
    // base Assign that succeeds on a non-dictionary atom still yields false.
    return base.Assign(atom, host) && Atom is DictAtom;
}
public override object Clone()
{
    // The clone keeps this element's Indirect setting.
    return Clone<ShadingElement>(this, Indirect);
}
internal override void GetRequiredEntries(List<string> entries)
{
    base.GetRequiredEntries(entries);
    // The two keys added are the ones read by EntryShadingType and EntryColorSpace, the same two
    // entries Validate reports as missing.
    entries.AddRange(new string[] {
        am.bkh(-420793120),
        am.bkh(-420759576)});
}
public override PDFVersion GetEntryVersion(string entry)
{
    // A key the base class knows takes precedence. Only when the base returns None are this
    // class's five keys checked, and any other key stays None.
    var res = base.GetEntryVersion(entry);
    if (res != PDFVersion.None)
    {
        return res;
    }
    if (entry == am.bkh(-420793120))
    { res = PDFVersion.PDF10; }
    else if (entry == am.bkh(-420759576))
    { res = PDFVersion.PDF10; }
    else if (entry == am.bkh(-420745722))
    { res = PDFVersion.PDF10; }
    else if (entry == am.bkh(-420760973))
    { res = PDFVersion.PDF10; }
    else if (entry == am.bkh(-420786140))
    { res = PDFVersion.PDF10; }
    return res;
}
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                ValidationContext = validation;
                // Start names the key that the following reports refer to, so it must come before
                // that entry's checks.
                validation.Start(am.bkh(-420793120));
                var entryShadingType_ = EntryShadingType;
                if (entryShadingType_ == null) { validation.ReportMissingRequiredEntry(); }
                if (entryShadingType_ != null)
                {
                    // Only types 1 to 7 pass; a stored 0 or 8 is reported by its text form as an
                    // incorrect value. The null case was handled above, so GetValueOrDefault never
                    // sees null.
                    switch (entryShadingType_.GetValueOrDefault())
                    {
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                        case 6:
                        case 7: break;
                        default: validation.ReportIncorrectEntryValue(entryShadingType_.ToString()); break;
                    }
                }
                validation.Start(am.bkh(-420759576));
                var entryColorSpace_ = EntryColorSpace;
                if (entryColorSpace_ == null) { validation.ReportMissingRequiredEntry(); }
                // The color space element validates its own content against the same validation.
                if (entryColorSpace_ != null) { entryColorSpace_.Validate(validation); }
                validation.Start(am.bkh(-420745722));
                var entryBackground_ = EntryBackground;
                if (entryBackground_ != null)
                {
                    int entryBackground_Count = entryBackground_.Count;
                    try
                    {
                        // mEntryBackground is the field the getter just filled, so it is non-null
                        // whenever entryBackground_ is. The finally resets its context even if
                        // reading an item throws.
                        mEntryBackground.ValidationContext = ValidationContext;
                        for (int i0 = 0; i0 < entryBackground_Count; ++i0)
                        {
                            var item = entryBackground_[i0];
                        }
                    }
                    finally { mEntryBackground.ValidationContext = null; }
                }
                validation.Start(am.bkh(-420760973));
                var entryBBox_ = EntryBBox;
                if (entryBBox_ != null) { entryBBox_.Validate(validation); }
                validation.Start(am.bkh(-420786140));
                var entryAntiAlias_ = EntryAntiAlias;
            }
            catch (Exception e) { validation.ReportException(this, e); }
            finally
            {
                // This runs even when Start(this) returned false and the method left early, so
                // Finish always pairs with that Start and the context never outlives the call.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
/// <summary>
///Required.
///</summary>
public int? EntryShadingType
{
    // Validate treats a null result from this getter as a missing required entry.
    get { return GetNum(am.bkh(-420793120)); }
    set { SetNum(am.bkh(-420793120), value); }
}
/// <summary>
///Required.
///</summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected ColorSpaceElement mEntryColorSpace;
public ColorSpaceElement EntryColorSpace
{
    get
    {
        if (mEntryColorSpace == null)
        {
            // The wrapper is built once and reused until the setter or ClearCache replaces it;
            // ColorSpaceFactory chooses the concrete ColorSpaceElement type.
            mEntryColorSpace = base.GetElement<ColorSpaceElement>(am.bkh(-420759576), false, ElementFactories.ColorSpaceFactory);
        }
        return mEntryColorSpace;
    }
    set { mEntryColorSpace = base.SetElement<ColorSpaceElement>(am.bkh(-420759576), false, ElementFactories.ColorSpaceFactory, value); }
}
/// <summary>
///Optional.
///</summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected AtomicArrayElement<double> mEntryBackground;
public IList<double> EntryBackground
{
    get
    {
        if (mEntryBackground == null)
        {
            mEntryBackground = base.GetAtomicArrayElement<double>(am.bkh(-420745722), false, AtomicTypes.Numbers);
        }
        return mEntryBackground;
    }
    // The current cache is passed in along with the new values, and the returned wrapper becomes
    // the new cache.
    set { mEntryBackground = base.SetAtomicArrayElement<double>(am.bkh(-420745722), AtomicTypes.Numbers, mEntryBackground, value); }
}
/// <summary>
///Optional.
///</summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected RectangleElement mEntryBBox;
public RectangleElement EntryBBox
{
    get
    {
        if (mEntryBBox == null)
        {
            // No factory is given, unlike the color space entry, so the plain RectangleElement
            // type is used.
            mEntryBBox = base.GetElement<RectangleElement>(am.bkh(-420760973), false, null);
        }
        return mEntryBBox;
    }
    set { mEntryBBox = base.SetElement<RectangleElement>(am.bkh(-420760973), false, null, value); }
}
/// <summary>
///Optional.
///</summary>
public bool? EntryAntiAlias
{
    get { return GetBool(am.bkh(-420786140)); }
    set { SetBool(am.bkh(-420786140), value); }
}
        /// <summary>
        /// Only the cached wrappers are dropped; EntryShadingType and EntryAntiAlias read the
        /// dictionary on every access and need no reset.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryColorSpace = null;
            mEntryBackground = null;
            mEntryBBox = null;
        }
    }
}
