using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;
using am = WebAlvetor.ABCpdf11.Decryption.am.bb;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>BorderStyleElement</summary>
    public class BorderStyleElement : Element
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryD;

        /// <summary>Initializes a new instance of the BorderStyleElement class.</summary>
        public BorderStyleElement() { }

        /// <summary>
        ///     Initializes a new instance of the BorderStyleElement class, as a reference to an Atom.
        ///     Set entries on objects without backing atoms by calling Create.
        /// </summary>
        /// <param name="atom">Required.</param>
        /// <param name="host">Required.</param>
        public BorderStyleElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) { throw new ArgumentException(am.bkh(-420744256)); } }

        /// <summary>
        ///     Initializes a new instance of the BorderStyleElement class, as a reference to an IndirectObject.
        ///     Set entries on objects without backing atoms by calling Create.
        /// </summary>
        /// <param name="obj">Required.</param>
        public BorderStyleElement(IndirectObject obj) : this() { if (!Assign(obj)) { throw new ArgumentException(am.bkh(-420744436)); } }

        /// <summary>
        ///     Initializes a new instance of the BorderStyleElement class,
        ///     and create backing atoms to attach to the host of the specified relation.
        ///     Set entries on objects without backing atoms by calling Create.
        /// </summary>
        /// <param name="relation">Required.</param>
        /// <param name="options">Optional.</param>
        public BorderStyleElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Only the explicit Indirect and Direct options change Indirect; Default leaves it
            // unchanged.
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }

            // A null relation throws here, since creation needs the relation's host.
            Create(relation.Host);
        }

        /// <summary>Assign an atom plus host to this object so it has a backing dictionary.</summary>
        /// <param name="atom">Required.</param>
        /// <param name="host">Required.</param>
        /// <returns>True if successful.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The base must accept the pair and the atom must be a dictionary, or the atom
            // constructor throws.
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
            // A version from the base class takes priority over the entries listed here.
            PDFVersion entryVersion = base.GetEntryVersion(entry);
            if (entryVersion != PDFVersion.Unspecified) return entryVersion;
            // All four entries this class declares need only the first PDF version.
            if (entry == am.bkh(-420760090) || entry == am.bkh(-420754843) || entry == am.bkh(-420750033) || entry == am.bkh(-420743909))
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
                // Returning early on a false Start still runs Finish in the finally block.
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                ValidationContext = validation;
                int i;
                // Type
                validation.Start(am.bkh(-420760090));
                string entryType = EntryType;
                // An absent Type is accepted; a present Type with any other name is reported.
                if (entryType != null && entryType != am.bkh(-420773168))
                {
                    validation.ReportIncorrectEntryValue(entryType);
                } // Type==BorderStyle
                // W
                validation.Start(am.bkh(-420754843));
                // W is read only so its entry is visited; no range check is applied to it.
                double? entryW = EntryW;
                // S
                validation.Start(am.bkh(-420750033));
                string entryS = EntryS;
                // S must be one of five names if present; an absent S is not reported.
                if (entryS != null && entryS != am.bkh(-420750033) && entryS != am.bkh(-420743909) && entryS != am.bkh(-420754515) && entryS != am.bkh(-420743416) && entryS != am.bkh(-420743917))
                {
                    validation.ReportIncorrectEntryValue(entryS);
                } // S U D B I
                // D
                validation.Start(am.bkh(-420743909));
                // Reading EntryD fills the cache field, so mEntryD is the same array that is
                // checked for null here.
                ArrayElement<Element> entryD = EntryD;
                if (entryD != null)
                {
                    int entryDLength = entryD.Count;
                    try
                    {
                        // Array items validate against this element's context, which is cleared
                        // again in finally even when an item throws.
                        mEntryD.ValidationContext = ValidationContext;
                        for (i = 0; i < entryDLength; i++)
                        {
                            Element value = entryD[i];
                            // Null items are skipped, so an array holding gaps is not reported for
                            // them.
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
                // Exceptions from reading or validating items are reported for this element and do
                // not stop document validation.
                validation.ReportException(this, e);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>Get/set Entry Type</summary>
        public string EntryType
        {
            get { return GetName(am.bkh(-420760090)); }
            set { SetName(am.bkh(-420760090), value); }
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
                    // The array is read once and cached until ClearCache or the setter replaces
                    // it.
                    mEntryD = GetArrayElement<Element>(am.bkh(-420743909), false, false, false, ElementFactories.AutodetectFactory);
                }

                return mEntryD;
            }
            // The setter keeps the cache in step with the stored entry by caching what
            // SetArrayElement returns.
            set { mEntryD = SetArrayElement(am.bkh(-420743909), false, false, false, ElementFactories.AutodetectFactory, value); }
        }

        /// <summary>Clear cached Elements.</summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Dropping the cached array makes the next EntryD read fetch it again from the
            // dictionary.
            mEntryD = null;
        }
    }
}
