/*
 * Wraps a PDF dictionary as a document security store with a Type entry, a VRI dictionary of
 * signature validation entries, and Certs, OCSPs and CRLs arrays of streams. Each typed property
 * reads or writes its entry through the base Element helpers, and the wrapper elements for the
 * dictionary and the three arrays are cached in protected fields on first read. ClearCache
 * discards those caches so the next read rebuilds them from the atoms. Validate visits the entries
 * in a fixed order, opening a scope per entry name, then recurses into every non-null VRI value
 * and array stream.
 */
#nullable disable

using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// A document security store.
    /// </summary>
    public class DocumentSecurityStoreElement : Element
    {
        /// <summary>
        /// Cached wrapper for the VRI entry, null until the EntryVRI getter first reads it; the
        /// setter replaces it and ClearCache resets it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DictElement<SignatureValidationRelatedInformationElement> mEntryVRI;
        /// <summary>
        /// The three array caches follow the same lazy pattern, and Validate also attaches its
        /// validation context to them while it indexes their items.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<StreamElement> mEntryCerts;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<StreamElement> mEntryOCSPs;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<StreamElement> mEntryCRLs;

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentSecurityStoreElement"/> class.
        /// </summary>
        [DebuggerStepThrough]
        public DocumentSecurityStoreElement()
        {
            // Set before any chained constructor body runs, so Assign or Create sees indirect
            // unless the relation constructor overrides it.
            Indirect = true; // indirect by default
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentSecurityStoreElement"/> class around an existing atom.
        /// </summary>
        /// <param name="atom">The atom from which the element will be created.</param>
        /// <param name="host">The host. Optional for direct atom, must be supplied for indirect atom.</param>
        [DebuggerStepThrough]
        public DocumentSecurityStoreElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign returns false when the base rejects the atom or the atom is not a dictionary,
            // so an unusable atom fails construction.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(Res.Errors.Internal);
            }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentSecurityStoreElement"/> class around an existing indirect object.
        /// </summary>
        /// <param name="obj">The indirect object from which the element will be created.</param>
        [DebuggerStepThrough]
        public DocumentSecurityStoreElement(IndirectObject obj)
            : this()
        {
            // A rejected indirect object throws here instead of leaving the element unassigned.
            if (!Assign(obj))
            {
                throw new ArgumentException(Res.Errors.Internal);
            }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentSecurityStoreElement"/> class.
        /// </summary>
        /// <remarks>Creates atom and the associated indirect object for future use.</remarks>
        /// <param name="relation">The nearest element in the item hierarchy that has a host. For efficiency, this is usually the owner element.</param>
        /// <param name="options"><see cref="CreationOptions.Indirect"/> (the default option) or <see cref="CreationOptions.Direct"/>.</param>
        [DebuggerStepThrough]
        public DocumentSecurityStoreElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // An option other than Indirect or Direct leaves Indirect at true, as set by the
            // parameterless constructor.
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }

            // Reads relation.Host directly, so a null relation throws a NullReferenceException
            // before anything is created.
            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Short-circuit order means the dictionary check runs only after the base assignment
            // succeeds.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        public override object Clone()
        {
            // Passing the current Indirect flag makes the copy keep the same direct or indirect
            // form as this element.
            return Clone(this, Indirect);
        }

        /// <summary>
        /// A version from the base class takes precedence; only when it is Unspecified are the five
        /// local entries mapped to PDF 2.0, so for example "VRI" yields PDF20 while an unknown name
        /// stays Unspecified.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            var result = base.GetEntryVersion(entry);
            if (result != PDFVersion.Unspecified)
            {
                return result;
            }
            switch (entry)
            {
                case "Type":
                case "VRI":
                case "Certs":
                case "OCSPs":
                case "CRLs":
                    return PDFVersion.PDF20;
            }
            return result;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // When Start declines, the method returns early, but the finally block still
                // clears the context and calls Finish.
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                // Stored so that array elements indexed below can report into this validation; it
                // is cleared in the finally block.
                ValidationContext = validation;
                validation.Start("Type");
                var entryType = EntryType;
                // A missing Type is accepted; any other name, such as "Sig", is reported as
                // incorrect.
                if (entryType != "DSS" && entryType != null)
                {
                    validation.ReportIncorrectEntryValue(entryType);
                }
                validation.Start("VRI");
                var entryVRI = EntryVRI;
                if (entryVRI != null)
                {
                    // VRI values that resolve to null are skipped rather than reported.
                    foreach (var item in entryVRI)
                    {
                        if (item.Value != null)
                        {
                            item.Value.Validate(validation);
                        }
                    }
                }
                validation.Start("Certs");
                var entryCerts = EntryCerts;
                if (entryCerts != null)
                {
                    var count = entryCerts.Count;
                    // The try and finally make sure the array's context is detached even if
                    // validating one stream throws.
                    try
                    {
                        // Attaching the context makes problems found while resolving each indexed
                        // item report into the current validation.
                        mEntryCerts.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            var value = entryCerts[i];
                            // Items that resolve to null are skipped instead of being validated.
                            if (value != null)
                            {
                                value.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryCerts.ValidationContext = null;
                    }
                }
                validation.Start("OCSPs");
                var entryOCSPs = EntryOCSPs;
                if (entryOCSPs != null)
                {
                    var count = entryOCSPs.Count;
                    try
                    {
                        mEntryOCSPs.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            var value = entryOCSPs[i];
                            if (value != null)
                            {
                                value.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryOCSPs.ValidationContext = null;
                    }
                }
                validation.Start("CRLs");
                var entryCRLs = EntryCRLs;
                if (entryCRLs != null)
                {
                    var count = entryCRLs.Count;
                    try
                    {
                        mEntryCRLs.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            var value = entryCRLs[i];
                            if (value != null)
                            {
                                value.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryCRLs.ValidationContext = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception raised during validation is recorded against this element rather
                // than propagated to the caller.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public string EntryType
        {
            get => GetName("Type");
            set => SetName("Type", value);
        }

        public DictElement<SignatureValidationRelatedInformationElement> EntryVRI
        {
            // Created on first access and reused afterwards, so repeated reads return the same
            // wrapper until ClearCache or the setter replaces it.
            get => mEntryVRI ??= GetDictElement<SignatureValidationRelatedInformationElement>("VRI");
            set => mEntryVRI = SetDictElement("VRI", false, null, value);
        }

        public ArrayElement<StreamElement> EntryCerts
        {
            get => mEntryCerts ??= GetArrayElement<StreamElement>("Certs");
            // The element returned by SetArrayElement becomes the new cache, so later reads see
            // the array that was just written.
            set => mEntryCerts = SetArrayElement("Certs", false, false, false, null, value);
        }

        public ArrayElement<StreamElement> EntryOCSPs
        {
            get => mEntryOCSPs ??= GetArrayElement<StreamElement>("OCSPs");
            set => mEntryOCSPs = SetArrayElement("OCSPs", false, false, false, null, value);
        }

        public ArrayElement<StreamElement> EntryCRLs
        {
            get => mEntryCRLs ??= GetArrayElement<StreamElement>("CRLs");
            set => mEntryCRLs = SetArrayElement("CRLs", false, false, false, null, value);
        }


        /// <summary>
        /// Call if you have changed any properties directly through an atom.
        /// </summary>
        /// <remarks>This method ensures that any cached property elements are freshened from the atoms.</remarks>
        [DebuggerStepThrough]
        public override void ClearCache()
        {
            // Nulling every cached wrapper forces each getter to rebuild its element from the
            // current atoms on its next read.
            base.ClearCache();
            mEntryVRI = null;
            mEntryCerts = null;
            mEntryOCSPs = null;
            mEntryCRLs = null;
        }

    }
}
