/*
 * Wraps a type 1 halftone dictionary so its entries can be read, written and checked. Plain values
 * go straight through the base class's typed getters and setters. The spot function and transfer
 * function entries are wrapped as elements and cached in two fields, which ClearCache resets.
 * Validate walks the keys in a fixed order, opening each one on the Validation object before its
 * checks and reading values through the properties while ValidationContext is set. GetEntryVersion
 * and GetRequiredEntries extend the lists the base class provides.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// Provides structural support to work with PDF's Type1 halftone elements.
    /// </summary>
    public class Type1HalftoneElement : HalftoneElement
    {
        /// <summary>
        /// Cache for EntrySpotFunction; while it is null the getter reads the dictionary again on
        /// every call, so an absent entry is never cached.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntrySpotFunction;
        /// <summary>
        /// Cache for EntryTransferFunction, filled and reset by the same rules as the spot function
        /// cache.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryTransferFunction;

        public Type1HalftoneElement()
        {
        }

        /// <summary>
        /// Wraps an existing atom; when Assign rejects it, an ArgumentException is thrown rather
        /// than leaving an unusable element.
        /// </summary>
        public Type1HalftoneElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkh(-420744256));
        }

        /// <summary>
        /// Same rule as the atom constructor, applied to a whole indirect object.
        /// </summary>
        public Type1HalftoneElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(am.bkh(-420744436));
        }

        /// <summary>
        /// Builds a new halftone in relation's host. Default leaves Indirect as it is; only
        /// Indirect or Direct changes it before Create runs. A null relation fails on
        /// relation.Host.
        /// </summary>
        public Type1HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Copies through the shared generic helper, passing this element's Indirect setting.
        /// </summary>
        public override object Clone()
        {
            return Element.Clone<Type1HalftoneElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Appends four keys after the base list: the key Validate checks EntryHalftoneType
            // under, and the keys behind EntryFrequency, EntryAngle and EntrySpotFunction.
            entries.AddRange(new string[] { am.bkh(-420793130), am.bkh(-420787256), am.bkh(-420787400), am.bkh(-420787404) });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base class is asked first and any non-default answer wins. Only when it returns
            // default are the eight keys below matched, each giving PDF10; any other key returns
            // default.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != default(PDFVersion))
                return version;
            if (entry == am.bkh(-420760090)
                || entry == am.bkh(-420793130)
                || entry == am.bkh(-420787305)
                || entry == am.bkh(-420787256)
                || entry == am.bkh(-420787400)
                || entry == am.bkh(-420787404)
                || entry == am.bkh(-420787429)
                || entry == am.bkh(-420787206))
                version = PDFVersion.PDF10;
            return version;
        }

        private static bool IsPredefinedSpotFunction(string name)
        {
            // Rebuilds the 21 accepted names on every call and searches them one by one;
            // Array.IndexOf compares strings by value, so a match must be exact, including case.
            string[] names = new string[] {
                am.bkh(-420787443), am.bkh(-420787331), am.bkh(-420787347),
                am.bkh(-420787363), am.bkh(-420787387),
                am.bkh(-420784876), am.bkh(-420793436),
                am.bkh(-420787050), am.bkh(-420787070), am.bkh(-420786946), am.bkh(-420786966),
                am.bkh(-420786970), am.bkh(-420795784),
                am.bkh(-420786992), am.bkh(-420787005), am.bkh(-420787150), am.bkh(-420787155),
                am.bkh(-420787172), am.bkh(-420787193),
                am.bkh(-420787027), am.bkh(-420793812)
            };
            return Array.IndexOf(names, name) >= 0;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // When Start declines this element, the return still runs the finally block, so
                // Finish is called and ValidationContext is cleared.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                // Set after the base checks, so the getters read below run with this validation as
                // context; it is cleared again in finally.
                ValidationContext = validation;

                validation.Start(am.bkh(-420760090));
                string type = EntryType;
                // An absent type passes; only a present value other than the expected one is
                // reported.
                if (type != am.bkh(-420794943) && type != null)
                    validation.ReportIncorrectEntryValue(type);

                validation.Start(am.bkh(-420793130));
                int? halftoneType = EntryHalftoneType;
                // A missing value gets the missing report; any other value than 1, such as 5, is
                // reported with its text "5".
                if (!halftoneType.HasValue)
                    validation.ReportMissingRequiredEntry();
                else if (halftoneType.Value != 1)
                    validation.ReportIncorrectEntryValue(halftoneType.ToString());

                validation.Start(am.bkh(-420787305));
                // Read only so that the getter runs with ValidationContext set; the value itself
                // is not checked further.
                _ = EntryHalftoneName;

                validation.Start(am.bkh(-420787256));
                // Frequency and angle are only checked for presence; any number passes.
                if (!EntryFrequency.HasValue)
                    validation.ReportMissingRequiredEntry();

                validation.Start(am.bkh(-420787400));
                if (!EntryAngle.HasValue)
                    validation.ReportMissingRequiredEntry();

                validation.Start(am.bkh(-420787404));
                Element spotFunction = EntrySpotFunction;
                // Only a name is checked against the predefined list, and a name whose text is
                // null is skipped; both names and functions are then validated as elements.
                if (spotFunction != null && spotFunction.Atom is NameAtom)
                {
                    string name = ((NameAtom)spotFunction.Atom).Text;
                    if (name != null && !IsPredefinedSpotFunction(name))
                        validation.ReportIncorrectEntryValue(name);
                }
                if (spotFunction != null)
                    spotFunction.Validate(validation);

                validation.Start(am.bkh(-420787429));
                // Read for the getter's own effect, in the same way as the halftone name.
                _ = EntryAccurateScreens;

                validation.Start(am.bkh(-420787206));
                Element transferFunction = EntryTransferFunction;
                if (transferFunction != null && transferFunction.Atom is NameAtom)
                {
                    string name = ((NameAtom)transferFunction.Atom).Text;
                    // Here a single name is accepted, unlike the longer spot function list.
                    if (name != am.bkh(-420753574) && name != null)
                        validation.ReportIncorrectEntryValue(name);
                }
                if (transferFunction != null)
                    transferFunction.Validate(validation);
            }
            catch (Exception ex)
            {
                // Any exception raised while reading entries is reported against this element
                // instead of reaching the caller.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public string EntryHalftoneName
        {
            get { return GetString(am.bkh(-420787305)); }
            set { SetString(am.bkh(-420787305), value); }
        }

        public double? EntryFrequency
        {
            get { return GetReal(am.bkh(-420787256)); }
            set { SetReal(am.bkh(-420787256), value); }
        }

        public double? EntryAngle
        {
            get { return GetReal(am.bkh(-420787400)); }
            set { SetReal(am.bkh(-420787400), value); }
        }

        public Element EntrySpotFunction
        {
            get
            {
                // Resolves the raw atom through Host, so a reference is followed. A name keeps the
                // unresolved atom in a plain Element; anything else goes through the autodetecting
                // factory as a FunctionElement. When nothing resolves, null is returned and
                // nothing is cached.
                if (mEntrySpotFunction == null)
                {
                    Atom atom = DictAtom[am.bkh(-420787404)];
                    Atom resolved = Host.Resolve(atom);
                    if (resolved != null)
                    {
                        if (resolved is NameAtom)
                            mEntrySpotFunction = new Element(atom, Host);
                        else
                            mEntrySpotFunction = GetElement<FunctionElement>(am.bkh(-420787404), false, ElementFactories.AutodetectFactory);
                    }
                }
                return mEntrySpotFunction;
            }
            set
            {
                // Names are stored as plain elements, FunctionElement values keep their type,
                // other elements are stored as generic elements, and null is passed on with no
                // factory. The cache takes whatever SetElement returns.
                if (value != null && value.Atom is NameAtom)
                    mEntrySpotFunction = SetElement<Element>(am.bkh(-420787404), false, ElementFactories.AutodetectFactory, value);
                else if (value is FunctionElement function)
                    mEntrySpotFunction = SetElement<FunctionElement>(am.bkh(-420787404), false, ElementFactories.AutodetectFactory, function);
                else if (value != null)
                    mEntrySpotFunction = SetElement<Element>(am.bkh(-420787404), false, ElementFactories.AutodetectFactory, value);
                else
                    mEntrySpotFunction = SetElement<Element>(am.bkh(-420787404), false, null, null);
            }
        }

        public bool? EntryAccurateScreens
        {
            get { return GetBool(am.bkh(-420787429)); }
            set { SetBool(am.bkh(-420787429), value); }
        }

        public Element EntryTransferFunction
        {
            get
            {
                if (mEntryTransferFunction == null)
                {
                    // Uses the same resolution rule as EntrySpotFunction, applied to the transfer
                    // function key.
                    Atom atom = DictAtom[am.bkh(-420787206)];
                    Atom resolved = Host.Resolve(atom);
                    if (resolved != null)
                    {
                        if (resolved is NameAtom)
                            mEntryTransferFunction = new Element(atom, Host);
                        else
                            mEntryTransferFunction = GetElement<FunctionElement>(am.bkh(-420787206), false, ElementFactories.AutodetectFactory);
                    }
                }
                return mEntryTransferFunction;
            }
            set
            {
                // Uses the same four-way branching as the spot function setter, applied to the
                // transfer function key.
                if (value != null && value.Atom is NameAtom)
                    mEntryTransferFunction = SetElement<Element>(am.bkh(-420787206), false, ElementFactories.AutodetectFactory, value);
                else if (value is FunctionElement function)
                    mEntryTransferFunction = SetElement<FunctionElement>(am.bkh(-420787206), false, ElementFactories.AutodetectFactory, function);
                else if (value != null)
                    mEntryTransferFunction = SetElement<Element>(am.bkh(-420787206), false, ElementFactories.AutodetectFactory, value);
                else
                    mEntryTransferFunction = SetElement<Element>(am.bkh(-420787206), false, null, null);
            }
        }

        public override void ClearCache()
        {
            // Both function caches are dropped after the base cache, so the next getter call
            // rebuilds them from the dictionary.
            base.ClearCache();
            mEntrySpotFunction = null;
            mEntryTransferFunction = null;
        }
    }
}
