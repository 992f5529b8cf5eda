/*
 * Wraps a dictionary atom as an element with two required entries: a color space element and an
 * array of name strings. The EntryColorSpace and EntryComponents properties read each entry once
 * and cache the result in a field; ClearCache drops both caches so the next read reloads from the
 * atom. Validate walks both entries, reporting absent ones and catching any exception instead of
 * throwing. The constructors that wrap existing data throw ArgumentException when Assign fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
namespace WebAlvetor.ABCpdf12.Elements
{
    public class DeviceNProcessElement : Element
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ColorSpaceElement mEntryColorSpace;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryComponents;
        public DeviceNProcessElement(): base()
        {
        }
        public DeviceNProcessElement(Atom atom, IndirectObject host): this()
        {
            // Assign returns false for any atom that is not a dictionary, so that case throws
            // here.
            if (!Assign(atom,host)) throw new ArgumentException(am.bkh(-420744256));
        }
        public DeviceNProcessElement(IndirectObject obj): this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
        }
        public DeviceNProcessElement(Element relation, CreationOptions options = CreationOptions.Default): this()
        {
            // Default changes neither branch, so Indirect keeps the value set by the base
            // constructor.
            if (options==CreationOptions.Indirect) Indirect=true;
            if (options==CreationOptions.Direct) Indirect=false;
            Create(relation.Host);
        }
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The base assignment runs first, and the dictionary check applies only if it
            // succeeds.
            return base.Assign(atom,host) && Atom is DictAtom;
        }
        public override object Clone()
        {
            return Clone<DeviceNProcessElement>(this, Indirect);
        }
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // These are the same two keys that EntryColorSpace and EntryComponents read.
            entries.AddRange(new string[] { am.bkh(-420759576),am.bkh(-420791372) });
        }
        public override PDFVersion GetEntryVersion(string entry)
        {
            var version = base.GetEntryVersion(entry);
            // A version known to the base class takes precedence; only keys it reports as Unknown
            // are checked here, and keys other than these two stay Unknown.
            if (version != PDFVersion.Unknown) return version;
            if (entry == am.bkh(-420759576)) version = PDFVersion.PDF10;
            else
            if (entry == am.bkh(-420791372)) version = PDFVersion.PDF10;
            return version;
        }
        public override void Validate(Validation validation)
        {
            try
            {
                // The early return still passes through finally, so Finish is called and
                // ValidationContext is cleared even when validation of this element is skipped.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext=validation;
                validation.Start(am.bkh(-420759576));
                ColorSpaceElement entry = EntryColorSpace;
                if (entry==null) validation.ReportMissingRequiredEntry();
                if (entry!=null) entry.Validate(validation);
                validation.Start(am.bkh(-420791372));
                IList<string> entry2 = EntryComponents;
                if (entry2==null) validation.ReportMissingRequiredEntry();
                // The array's ValidationContext is set only for this pass and reset in finally,
                // even if reading an item throws.
                if (entry2!=null) { var entryCount = entry2.Count; try { mEntryComponents.ValidationContext = ValidationContext; for (var entryIndex=0; entryIndex<entryCount; entryIndex++) {var entryItem=entry2[entryIndex];}} finally { mEntryComponents.ValidationContext = null; } }
            }
            catch(Exception e)
            {
                validation.ReportException(this,e);
            }
            finally
            {
                ValidationContext=null;
                validation.Finish(this);
            }
        }
        public ColorSpaceElement EntryColorSpace
        {
            get
            {
                // A null result, such as when the entry is absent, is not cached, so each later
                // read tries again.
                if (mEntryColorSpace==null) mEntryColorSpace=GetElement<ColorSpaceElement>(am.bkh(-420759576),false,ElementFactories.ColorSpaceFactory);
                return mEntryColorSpace;
            }
            set
            {
                mEntryColorSpace = SetElement<ColorSpaceElement>(am.bkh(-420759576), false, ElementFactories.ColorSpaceFactory, value);
            }
        }
        public IList<string> EntryComponents
        {
            get
            {
                if (mEntryComponents==null) mEntryComponents=GetAtomicArrayElement<string>(am.bkh(-420791372),false,AtomicTypes.Names);
                return mEntryComponents;
            }
            set
            {
                // The current cached array is passed in along with the new value, and the returned
                // element replaces the cache.
                mEntryComponents = SetAtomicArrayElement<string>(am.bkh(-420791372), AtomicTypes.Names, mEntryComponents, value);
            }
        }
        public override void ClearCache()
        {
            base.ClearCache();
            // Without this reset, the properties would keep returning elements built from data
            // that may have changed since they were read.
            mEntryColorSpace = null;
            mEntryComponents = null;
        }
    }
}
