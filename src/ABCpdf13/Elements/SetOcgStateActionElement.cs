namespace WebAlvetor.ABCpdf13.Elements
{
    using am = WebAlvetor.ABCpdf13.Internal.AppMessages;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf13;
    using WebAlvetor.ABCpdf13.Atoms;
    using WebAlvetor.ABCpdf13.Elements;
    using WebAlvetor.ABCpdf13.Objects;
    using WebAlvetor.ABCpdf13.Util;
    using WebAlvetor.ABCpdf13.Xps;
    /// <summary>
    ///An OCG action.
    ///Defined by the SetOCGStateElement entity, in &#0167;12.6.4.12 of ISO 32000-1 (PDF 1.7).
    ///Legacy entry &quot;Name&quot; not included.
    ///</summary>
    public class SetOcgStateActionElement : ActionElement
    {
/// <summary>
///Defined by the SetOCGStateElement entity, in &#0167;12.6.4.12 of ISO 32000-1 (PDF 1.7).
///Legacy entry &quot;Name&quot; not included.
///</summary>
public SetOcgStateActionElement()
{
}
/// <summary>
///Defined by the SetOCGStateElement entity, in &#0167;12.6.4.12 of ISO 32000-1 (PDF 1.7).
///Legacy entry &quot;Name&quot; not included.
///</summary>
public SetOcgStateActionElement(Atom atom, IndirectObject host) : this()
{
        // Throws when the atom cannot be taken as this element, so a constructed instance is
        // always bound to an atom.
        if (!Assign(atom, host))
        {
            throw new ArgumentException(am.bkh(-420744256));
        }
}
/// <summary>
///Defined by the SetOCGStateElement entity, in &#0167;12.6.4.12 of ISO 32000-1 (PDF 1.7).
///Legacy entry &quot;Name&quot; not included.
///</summary>
public SetOcgStateActionElement(IndirectObject obj) : this()
{
        if (!Assign(obj))
        {
            throw new ArgumentException(am.bkh(-420744436));
        }
}
/// <summary>
///Defined by the SetOCGStateElement entity, in &#0167;12.6.4.12 of ISO 32000-1 (PDF 1.7).
///Legacy entry &quot;Name&quot; not included.
///</summary>
public SetOcgStateActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
{
        // Only the explicit Indirect or Direct options change the indirect flag; any other option
        // keeps the default set by the parameterless constructor.
        if (options == CreationOptions.Indirect) { Indirect = true; }
        if (options == CreationOptions.Direct) { Indirect = false; }
        // The new object is created in the same host as the relation element, so both belong to
        // one document.
        Create(relation.Host);
}
public override object Clone()
{
    return Clone<SetOcgStateActionElement>(this, Indirect);
}
internal override void GetRequiredEntries(List<string> entries)
{
    base.GetRequiredEntries(entries);
    // Adds the two entries this action cannot do without to those the base class requires, keeping
    // the base list first.
    entries.AddRange(new string[] {
        am.bkh(-420750033),
        am.bkh(-420786117)});
}
public override PDFVersion GetEntryVersion(string entry)
{
    // Entries known to the base class keep the base version; this class is asked only about
    // entries the base reports as None.
    var res = base.GetEntryVersion(entry);
    if (res != PDFVersion.None)
    {
        return res;
    }
    if (entry == am.bkh(-420750033))
    { res = PDFVersion.PDF10; }
    else if (entry == am.bkh(-420786117))
    { res = PDFVersion.PDF10; }
    else if (entry == am.bkh(-420786121))
    { res = PDFVersion.PDF10; }
    // An entry unknown here stays PDFVersion.None.
    return res;
}
        public override void Validate(Validation validation)
        {
            try
            {
                // Start returns false when this element should not be checked again, and the
                // method then returns at once; the finally block still runs Finish.
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                ValidationContext = validation;
                // Each Start names the entry that the reports after it refer to, so it must come
                // before that entry is read or checked.
                validation.Start(am.bkh(-420750033));
                string entryS_ = EntryS;
                if (entryS_ == null) { validation.ReportMissingRequiredEntry(); }
                // Only one name value is allowed here; a missing value is reported once, as
                // missing, and not also as incorrect.
                if (entryS_ != am.bkh(-420743746) && entryS_ != null) { validation.ReportIncorrectEntryValue(entryS_); }
                validation.Start(am.bkh(-420786117));
                var entryState_ = EntryState;
                if (entryState_ == null) { validation.ReportMissingRequiredEntry(); }
                if (entryState_ != null)
                {
                    int entryState_Count = entryState_.Count;
                    try
                    {
                        // The array shares this element's validation context only while its items
                        // are checked; the finally block clears it even if an item throws.
                        mEntryState.ValidationContext = ValidationContext;
                        for (int i0 = 0; i0 < entryState_Count; ++i0)
                        {
                            var item = entryState_[i0];
                            // Null items are skipped, not reported.
                            if (item != null) { item.Validate(validation); }
                        }
                    }
                    finally { mEntryState.ValidationContext = null; }
                }
                validation.Start(am.bkh(-420786121));
                var entryPreserveRB_ = EntryPreserveRB;
            }
            catch (Exception e) { validation.ReportException(this, e); }
            finally
            {
                // Clearing the context in finally keeps a failed validation from leaving a stale
                // context on the element.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
/// <summary>
///Array of (not necessarily indirect) optional content group dictionaries and/or optional
///content membership dictionaries.
///<para>PDF 1.5.</para>
///<para>Since 8.1.0.2</para>
///<para>Required.</para>
///</summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected ArrayElement<Element> mEntryState;
public ArrayElement<Element> EntryState
{
    get
    {
        if (mEntryState == null)
        {
            // The array is read once and cached; ClearCache drops it so the next read comes from
            // the dictionary again.
            mEntryState = base.GetArrayElement<Element>(am.bkh(-420786117), false, false, false, ElementFactories.AutodetectFactory);
        }
        return mEntryState;
    }
    set { mEntryState = base.SetArrayElement<Element>(am.bkh(-420786117), false, false, false, ElementFactories.AutodetectFactory, value); }
}
/// <summary>
///Indicates whether to restore OCGs involved in radio button relationships during the action.
///<para>Since 8.1.0.2</para>
///<para>Optional.</para>
///</summary>
public bool? EntryPreserveRB
{
    get { return GetBool(am.bkh(-420786121)); }
    set { SetBool(am.bkh(-420786121), value); }
}
        public override void ClearCache()
        {
            base.ClearCache();
            // Only the cached array needs dropping; the boolean entry is read from the dictionary
            // on every access.
            mEntryState = null;
        }
    }
}
