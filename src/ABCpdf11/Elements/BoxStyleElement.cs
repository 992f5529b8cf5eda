using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;
using am = WebAlvetor.ABCpdf11.Decryption.am.bb;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>BoxStyleElement</summary>
    public class BoxStyleElement : Element
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryC;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryD;

        /// <summary>Initializes a new instance of the BoxStyleElement class.</summary>
        public BoxStyleElement() { }

        /// <summary>
        ///     Initializes a new instance of the BoxStyleElement class, as a reference to an Atom.
        ///     Set entries on objects without backing atoms by calling Create.
        /// </summary>
        /// <param name="atom">Required.</param>
        /// <param name="host">Required.</param>
        public BoxStyleElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) { throw new ArgumentException(am.bkh(-420744256)); } }

        /// <summary>
        ///     Initializes a new instance of the BoxStyleElement class, as a reference to an IndirectObject.
        ///     Set entries on objects without backing atoms by calling Create.
        /// </summary>
        /// <param name="obj">Required.</param>
        public BoxStyleElement(IndirectObject obj) : this() { if (!Assign(obj)) { throw new ArgumentException(am.bkh(-420744436)); } }

        /// <summary>
        ///     Initializes a new instance of the BoxStyleElement class,
        ///     and create backing atoms to attach to the host of the specified relation.
        ///     Set entries on objects without backing atoms by calling Create.
        /// </summary>
        /// <param name="relation">Required.</param>
        /// <param name="options">Optional.</param>
        public BoxStyleElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Only the explicit Indirect and Direct options set Indirect.
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }

            // A null relation throws, because creation uses its host.
            Create(relation.Host);
        }

        /// <summary>Assign an atom plus host to this object so it has a backing dictionary.</summary>
        /// <param name="atom">Required.</param>
        /// <param name="host">Required.</param>
        /// <returns>True if successful.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The atom must be a dictionary and must be accepted by the base.
            return base.Assign(atom, host) && (Atom is DictAtom);
        }

        /// <summary>Return a clone of this element which shares resources but does not share state.</summary>
        /// <returns>Required.</returns>
        public override object Clone()
        {
            return Clone(this, Indirect);
        }

        /// <summary>Get the required PDF version to support this entry.</summary>
        /// <param name="entry">Required.</param>
        /// <returns>Required.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base version takes priority over the four entries listed here.
            PDFVersion entryVersion = base.GetEntryVersion(entry);
            if (entryVersion != PDFVersion.Unspecified) return entryVersion;
            if (entry == am.bkh(-420743548) || entry == am.bkh(-420754843) || entry == am.bkh(-420750033) || entry == am.bkh(-420743909))
            {
                return PDFVersion.PDF10;
            }

            return PDFVersion.Unspecified;
        }

        /// <summary>Validate.</summary>
        /// <param name="validation">Required.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // An early return on a false Start still runs Finish in finally.
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                ValidationContext = validation;
                int i;
                // C
                validation.Start(am.bkh(-420743548));
                IList<double> entryC = EntryC;
                if (entryC != null)
                {
                    int entryCLength = entryC.Count;
                    // C must hold exactly three numbers; a count of two is reported, and its items
                    // are still range-checked.
                    if (entryCLength != 3)
                    {
                        validation.ReportIncorrectNumberOfEntries(3, entryCLength);
                    }
                    try
                    {
                        // EntryC's getter filled mEntryC above, so the context is set on the same
                        // array that is iterated.
                        mEntryC.ValidationContext = ValidationContext;
                        for (i = 0; i < entryCLength; i++)
                        {
                            double value = entryC[i];
                            // Each item must lie between 0 and 1 inclusive; for example -0.1 and
                            // 1.2 are each reported once.
                            if (value < 0)
                            {
                                validation.ReportIncorrectEntryValue(value.ToString());
                            } // >= 0.0
                            if (value > 1)
                            {
                                validation.ReportIncorrectEntryValue(value.ToString());
                            } // <= 1.0
                        }
                    }
                    finally
                    {
                        mEntryC.ValidationContext = null;
                    }
                }
                // W
                validation.Start(am.bkh(-420754843));
                // W is only visited; no range is enforced on it.
                double? entryW = EntryW;
                // S
                validation.Start(am.bkh(-420750033));
                string entryS = EntryS;
                // S, if present, must be one of two names.
                if (entryS != null && entryS != am.bkh(-420750033) && entryS != am.bkh(-420743909))
                {
                    validation.ReportIncorrectEntryValue(entryS);
                } // S D
                // D
                validation.Start(am.bkh(-420743909));
                ArrayElement<Element> entryD = EntryD;
                // Null items are skipped, and the array's context is cleared in finally even if an
                // item throws.
                if (entryD != null)
                {
                    int entryDLength = entryD.Count;
                    try
                    {
                        mEntryD.ValidationContext = ValidationContext;
                        for (i = 0; i < entryDLength; i++)
                        {
                            Element value = entryD[i];
                            if (value != null)
                            {
                                value.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryD.ValidationContext = null;
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are reported for this element and do not end document validation.
                validation.ReportException(this, e);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>Get/set Entry C</summary>
        public IList<double> EntryC
        {
            get
            {
                if (mEntryC == null)
                {
                    // The numeric array is read once and cached until ClearCache runs or the
                    // setter replaces it.
                    mEntryC = GetAtomicArrayElement<double>(am.bkh(-420743548), false, AtomicTypes.Numbers);
                }

                return mEntryC;
            }
            // The current cache is passed in so SetAtomicArrayElement can work from it, and its
            // result becomes the new cache.
            set { mEntryC = SetAtomicArrayElement(am.bkh(-420743548), AtomicTypes.Numbers, mEntryC, value); }
        }

        /// <summary>Get/set Entry W</summary>
        public double? EntryW
        {
            get { return GetReal(am.bkh(-420754843)); }
            set { SetReal(am.bkh(-420754843), value); }
        }

        /// <summary>Get/set Entry S</summary>
        public string EntryS
        {
            get { return GetName(am.bkh(-420750033)); }
            set { SetName(am.bkh(-420750033), value); }
        }

        /// <summary>Get/set Entry D</summary>
        public ArrayElement<Element> EntryD
        {
            get
            {
                if (mEntryD == null)
                {
                    mEntryD = GetArrayElement<Element>(am.bkh(-420743909), false, false, false, ElementFactories.AutodetectFactory);
                }

                return mEntryD;
            }
            set { mEntryD = SetArrayElement(am.bkh(-420743909), false, false, false, ElementFactories.AutodetectFactory, value); }
        }

        /// <summary>Clear cached Elements.</summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Both cached arrays are dropped so the next reads fetch them again from the
            // dictionary.
            mEntryC = null;
            mEntryD = null;
        }
    }
}
