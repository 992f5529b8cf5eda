/*
 * Extends the form field wrapper with two signature-specific dictionary entries, each exposed as a
 * lazily cached element property. New instances default to indirect objects. GetEntryVersion
 * defers to FieldElement first and marks both of its own keys PDF15. Validate runs the base field
 * checks first. For each entry that is present, it reports when the entry is stored inline rather
 * than as an indirect object and then validates it anyway.
 */
namespace WebAlvetor.ABCpdf13.Elements
{
    using am = WebAlvetor.ABCpdf13.Internal.AppMessages;
    using System;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf13;
    using WebAlvetor.ABCpdf13.Atoms;
    using WebAlvetor.ABCpdf13.Elements;
    using WebAlvetor.ABCpdf13.Objects;
    using WebAlvetor.ABCpdf13.Util;
    using WebAlvetor.ABCpdf13.Xps;
    /// <summary>
    ///A signature field.
    ///</summary>
    public class SignatureFieldElement : FieldElement
    {
/// <summary>
///Constructor for signature field elements.
///</summary>
public SignatureFieldElement()
{
        // Every constructor chains here. Only the relation constructor with CreationOptions.Direct
        // makes the field direct.
        Indirect = true;
}
/// <summary>
///Constructor for signature field elements.
///</summary>
public SignatureFieldElement(Atom atom, IndirectObject host) : this()
{
        if (!Assign(atom, host))
        {
            // No Assign override appears in this class, so acceptance of the atom depends on the
            // base field rules.
            throw new ArgumentException(am.bkh(-420744256));
        }
}
/// <summary>
///Constructor for signature field elements.
///</summary>
public SignatureFieldElement(IndirectObject obj) : this()
{
        if (!Assign(obj))
        {
            throw new ArgumentException(am.bkh(-420744436));
        }
}
/// <summary>
///Constructor for signature field elements.
///</summary>
public SignatureFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
{
        if (options == CreationOptions.Indirect) { Indirect = true; }
        if (options == CreationOptions.Direct) { Indirect = false; }
        // The new field dictionary is created in relation's host, so relation must not be null.
        Create(relation.Host);
}
public override object Clone()
{
    return Clone<SignatureFieldElement>(this, Indirect);
}
public override PDFVersion GetEntryVersion(string entry)
{
    // Field keys known to FieldElement are answered there. Only the two keys read by EntryLock and
    // EntrySV fall through to the PDF15 checks.
    var res = base.GetEntryVersion(entry);
    if (res != PDFVersion.None)
    {
        return res;
    }
    if (entry == am.bkh(-420785708))
    { res = PDFVersion.PDF15; }
    else if (entry == am.bkh(-420793618))
    { res = PDFVersion.PDF15; }
    return res;
}
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) { return; }
                // The base field checks run before this class assigns ValidationContext for its
                // own two entries.
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkh(-420785708));
                var entryLock_ = EntryLock;
                if (entryLock_ != null)
                {
                    // A null Ref means the lock dictionary is stored inline. That is reported as
                    // not indirect, but the element is still validated afterwards.
                    if (entryLock_.Ref == null && ValidationContext != null) { ValidationContext.ReportNotIndirectObject(); }
                    entryLock_.Validate(validation);
                }
                validation.Start(am.bkh(-420793618));
                var entrySV_ = EntrySV;
                if (entrySV_ != null)
                {
                    // The seed value entry gets the same treatment: an inline dictionary is
                    // reported and still validated.
                    if (entrySV_.Ref == null && ValidationContext != null) { ValidationContext.ReportNotIndirectObject(); }
                    entrySV_.Validate(validation);
                }
            }
            catch (Exception e) { validation.ReportException(this, e); }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
/// <summary>
///Optional.
///</summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected SignatureFieldLockElement mEntryLock;
public SignatureFieldLockElement EntryLock
{
    get
    {
        if (mEntryLock == null)
        {
            // Both getters here pass true as the second argument and no factory, so each entry is
            // wrapped as its declared element type.
            mEntryLock = base.GetElement<SignatureFieldLockElement>(am.bkh(-420785708), true, null);
        }
        return mEntryLock;
    }
    set { mEntryLock = base.SetElement<SignatureFieldLockElement>(am.bkh(-420785708), true, null, value); }
}
/// <summary>
///Optional.
///</summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected SignatureFieldSeedValueElement mEntrySV;
public SignatureFieldSeedValueElement EntrySV
{
    get
    {
        if (mEntrySV == null)
        {
            mEntrySV = base.GetElement<SignatureFieldSeedValueElement>(am.bkh(-420793618), true, null);
        }
        return mEntrySV;
    }
    set { mEntrySV = base.SetElement<SignatureFieldSeedValueElement>(am.bkh(-420793618), true, null, value); }
}
        /// <summary>
        /// Both cached wrappers are cleared after the base caches, so the next read rebuilds them
        /// from the dictionary.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryLock = null;
            mEntrySV = null;
        }
    }
}
