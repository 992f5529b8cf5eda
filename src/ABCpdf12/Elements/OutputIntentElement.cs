/*
 * Wraps one dictionary atom as an output intent and exposes its entries as typed properties that
 * read and write that dictionary through the base Element helpers. Name and string entries are
 * read on every access. The four object-valued entries are wrapped on first read and cached in the
 * protected fields until a setter or ClearCache replaces them. Validate checks the type name, two
 * entries it treats as required and whether the destination profile is indirect, then recurses
 * into the linked objects. GetRequiredEntries and GetEntryVersion give the per-key rules.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Diagnostics;

#endregion

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>Represents a output intent.</summary>
    public class OutputIntentElement : Element
    {
        #region Factory

        /// <summary>
        /// Cached profile stream; Validate reports it when it has no Ref, unlike the other three
        /// cached entries.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ICCProfileStreamElement mEntryDestOutputProfile;

        /// <summary>
        /// Cached wrapper for the one entry that GetEntryVersion maps to PDF20.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OutputProfilesElement mEntryDestOutputProfileRef;

        /// <summary>
        /// Cached wrapper built on first read of EntryMixingHints and reset by ClearCache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DeviceNMixingHintsElement mEntryMixingHints;

        /// <summary>
        /// Typed as plain Element, so no specific wrapper type is chosen for this entry.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntrySpectralData;


        #endregion

        #region Construction

        /// <summary>Initializes a new instance.</summary>
        public OutputIntentElement()
        {
        }

        /// <summary>Initializes a new instance wrapping an existing atom.</summary>
        /// <param name="atom">The atom to wrap.</param>
        /// <param name="host">The indirect object that hosts the atom.</param>
        public OutputIntentElement(Atoms.Atom atom, Objects.IndirectObject host)
            : this()
        {
            // Assign rejects atoms that are not dictionaries, which ends in ArgumentException
            // here.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(EncodedStrings.Decode(-420744256));
            }
        }

        /// <summary>Initializes a new instance wrapping an existing indirect object.</summary>
        /// <param name="obj">The indirect object to wrap.</param>
        public OutputIntentElement(Objects.IndirectObject obj)
            : this()
        {
            // Same dictionary requirement as the atom constructor, reached through the
            // indirect-object overload of Assign.
            if (!Assign(obj))
            {
                throw new ArgumentException(EncodedStrings.Decode(-420744436));
            }
        }

        /// <summary>Initializes a new instance as part of an existing relationship.</summary>
        /// <param name="relation">The other half of the relationship.</param>
        /// <param name="options">Optional additional behaviors.</param>
        public OutputIntentElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // The parameterless constructor here sets no Indirect value, so Default keeps whatever
            // the base class starts with.
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }

            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }

            // Only the relation's Host is read, so the new dictionary is created in the same
            // document without being linked to the relation.
            Create(relation.Host);
        }

        #endregion

        #region Assignment

        /// <summary>Assigns from an existing atom.</summary>
        /// <param name="atom">The atom.</param>
        /// <param name="host">The indirect object that hosts the atom.</param>
        /// <returns>True if assigned OK.</returns>
        public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
        {
            // Both the base assignment and a dictionary atom are needed, because every accessor
            // reads through the dictionary.
            return base.Assign(atom, host) && Atom is Atoms.DictAtom;
        }

        /// <summary>Gets a clone of this element.</summary>
        /// <returns>A cloned element.</returns>
        public override object Clone()
        {
            // Passes the current Indirect flag so the copy keeps the source's directness.
            return Clone<OutputIntentElement>(this, Indirect);
        }
        #endregion

        #region Compliance

        /// <summary>Gets the required entries.</summary>
        /// <param name="entries">List to be filled.</param>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Adds six keys after the base ones: those read by EntryS,
            // EntryOutputConditionIdentifier, EntryInfo, EntryDestOutputProfile, EntryMixingHints
            // and EntrySpectralData.
            entries.AddRange(new[] { EncodedStrings.Decode(-420750033), EncodedStrings.Decode(-420784024), EncodedStrings.Decode(-420805571), EncodedStrings.Decode(-420784056), EncodedStrings.Decode(-420791754), EncodedStrings.Decode(-420783696) });
        }

        /// <summary>Gets the version of an entry.</summary>
        /// <param name="entry">The entry.</param>
        /// <returns>The version.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version known to the base class wins over the table below.
            var baseVersion = base.GetEntryVersion(entry);
            if (baseVersion != PDFVersion.Undefined)
            {
                return baseVersion;
            }

            var version = PDFVersion.Undefined;
            // Nine keys, including the one EntryType reads, map to PDF10. The key read by
            // EntryDestOutputProfileRef maps to PDF20, and any other key gives Undefined.
            if (entry == EncodedStrings.Decode(-420760090)
                || entry == EncodedStrings.Decode(-420750033)
                || entry == EncodedStrings.Decode(-420783705)
                || entry == EncodedStrings.Decode(-420784024)
                || entry == EncodedStrings.Decode(-420783735)
                || entry == EncodedStrings.Decode(-420805571)
                || entry == EncodedStrings.Decode(-420784056)
                || entry == EncodedStrings.Decode(-420791754)
                || entry == EncodedStrings.Decode(-420783696))
            {
                version = PDFVersion.PDF10;
            }
            else if (entry == EncodedStrings.Decode(-420783620))
            {
                version = PDFVersion.PDF20;
            }

            return version;
        }

        /// <summary>Validates the element.</summary>
        /// <param name="validation">Validation.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // When Start declines, the early return still passes through finally, so Finish is
                // called.
                if (!validation.Start(this))
                {
                    return;
                }

                base.Validate(validation);
                // Set after base.Validate so that ReportNotIndirectObject below reaches this
                // validation; the finally block clears it.
                ValidationContext = validation;

                validation.Start(EncodedStrings.Decode(-420760090));
                var ep11 = EntryType;
                // An absent type entry (null) passes; any value other than the single expected
                // name is reported with the value found.
                if (ep11 != EncodedStrings.Decode(-420794234) && ep11 != null)
                {
                    validation.ReportIncorrectEntryValue(ep11);
                }

                validation.Start(EncodedStrings.Decode(-420750033));
                // Of the keys walked here, only this one and the output condition identifier are
                // reported when absent.
                if (EntryS == null)
                {
                    validation.ReportMissingRequiredEntry();
                }

                validation.Start(EncodedStrings.Decode(-420783705));
                var ep12 = EntryOutputCondition;

                validation.Start(EncodedStrings.Decode(-420784024));
                if (EntryOutputConditionIdentifier == null)
                {
                    validation.ReportMissingRequiredEntry();
                }

                validation.Start(EncodedStrings.Decode(-420783735));
                var ep13 = EntryRegistryName;

                validation.Start(EncodedStrings.Decode(-420805571));
                var ep14 = EntryInfo;

                validation.Start(EncodedStrings.Decode(-420784056));
                var ep15 = EntryDestOutputProfile;
                if (ep15 != null)
                {
                    // A profile stream without a Ref is reported, then still validated.
                    if (ep15.Ref == null && ValidationContext != null)
                    {
                        ValidationContext.ReportNotIndirectObject();
                    }

                    ep15.Validate(validation);
                }

                validation.Start(EncodedStrings.Decode(-420783620));
                var ep16 = EntryDestOutputProfileRef;
                if (ep16 != null)
                {
                    // The remaining linked objects are validated without any check that they are
                    // indirect.
                    ep16.Validate(validation);
                }

                validation.Start(EncodedStrings.Decode(-420791754));
                var ep17 = EntryMixingHints;
                if (ep17 != null)
                {
                    ep17.Validate(validation);
                }

                validation.Start(EncodedStrings.Decode(-420783696));
                var ep18 = EntrySpectralData;
                if (ep18 != null)
                {
                    ep18.Validate(validation);
                }
            }
            catch (Exception exception)
            {
                // Exceptions from entry reads are reported against this element instead of
                // propagating.
                validation.ReportException(this, exception);
            }
            finally
            {
                // Cleared before Finish so reads made after validation do not report into a
                // finished run.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion

        #region Entries
        public string EntryType
        {
            // Read as a name, unlike the string-typed entries below; both kinds are read from the
            // dictionary on every access.
            get { return GetName(EncodedStrings.Decode(-420760090)); }
            set { SetName(EncodedStrings.Decode(-420760090), value); }
        }

        public string EntryS
        {
            get { return GetName(EncodedStrings.Decode(-420750033)); }
            set { SetName(EncodedStrings.Decode(-420750033), value); }
        }

        public string EntryOutputCondition
        {
            get { return GetString(EncodedStrings.Decode(-420783705)); }
            set { SetString(EncodedStrings.Decode(-420783705), value); }
        }

        public string EntryOutputConditionIdentifier
        {
            get { return GetString(EncodedStrings.Decode(-420784024)); }
            set { SetString(EncodedStrings.Decode(-420784024), value); }
        }

        public string EntryRegistryName
        {
            get { return GetString(EncodedStrings.Decode(-420783735)); }
            set { SetString(EncodedStrings.Decode(-420783735), value); }
        }

        public string EntryInfo
        {
            get { return GetString(EncodedStrings.Decode(-420805571)); }
            set { SetString(EncodedStrings.Decode(-420805571), value); }
        }

        public ICCProfileStreamElement EntryDestOutputProfile
        {
            get
            {
                if (mEntryDestOutputProfile == null)
                {
                    // The second argument is true here and false for the other three cached
                    // entries.
                    mEntryDestOutputProfile = GetElement<ICCProfileStreamElement>(EncodedStrings.Decode(-420784056), true);
                }

                return mEntryDestOutputProfile;
            }
            set
            {
                mEntryDestOutputProfile = SetElement<ICCProfileStreamElement>(EncodedStrings.Decode(-420784056), true, null, value);
            }
        }

        public OutputProfilesElement EntryDestOutputProfileRef
        {
            get
            {
                if (mEntryDestOutputProfileRef == null)
                {
                    mEntryDestOutputProfileRef = GetElement<OutputProfilesElement>(EncodedStrings.Decode(-420783620), false);
                }

                return mEntryDestOutputProfileRef;
            }
            set
            {
                mEntryDestOutputProfileRef = SetElement<OutputProfilesElement>(EncodedStrings.Decode(-420783620), false, null, value);
            }
        }

        public DeviceNMixingHintsElement EntryMixingHints
        {
            get
            {
                if (mEntryMixingHints == null)
                {
                    mEntryMixingHints = GetElement<DeviceNMixingHintsElement>(EncodedStrings.Decode(-420791754), false);
                }

                return mEntryMixingHints;
            }
            set
            {
                mEntryMixingHints = SetElement<DeviceNMixingHintsElement>(EncodedStrings.Decode(-420791754), false, null, value);
            }
        }

        public Element EntrySpectralData
        {
            get
            {
                if (mEntrySpectralData == null)
                {
                    mEntrySpectralData = GetElement<Element>(EncodedStrings.Decode(-420783696), false);
                }

                return mEntrySpectralData;
            }
            set
            {
                mEntrySpectralData = SetElement<Element>(EncodedStrings.Decode(-420783696), false, null, value);
            }
        }
        #endregion

        #region Cache

        /// <summary>Clears the cache for this element.</summary>
        public override void ClearCache()
        {
            // Only the four object-valued entries are cached, so only they are reset; their next
            // reads rebuild wrappers from the dictionary.
            base.ClearCache();
            mEntryDestOutputProfile = null;
            mEntryDestOutputProfileRef = null;
            mEntryMixingHints = null;
            mEntrySpectralData = null;
        }

        #endregion

        #region Implementation
        #endregion
    }
}
