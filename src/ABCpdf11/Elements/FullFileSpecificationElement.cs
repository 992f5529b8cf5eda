using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
#pragma warning disable 1591 // disable warning for missing xml comment

    #region Object Model

    // PDFRef-32000:2008 7.11.3 File Specifications - Table 43 - Entries in a file specification dictionary
    public class FullFileSpecificationElement : FileSpecificationElement {

        #region Construction

        /// <summary>
        /// Construct empty <see cref="FullFileSpecificationElement"/>.
        /// </summary>
        public FullFileSpecificationElement() {
            // A file specification built through any constructor starts out indirect; only the
            // relation constructor given CreationOptions.Direct turns this off.
            Indirect = true;
        }

        /// <summary>
        /// Construct from <see cref="Atom"/> and <see cref="IndirectObject"/>.
        /// </summary>
        /// <param name="atom">Underlying <see cref="Atom"/>.</param>
        /// <param name="host">Host <see cref="IndirectObject"/>.</param>
        public FullFileSpecificationElement(Atom atom, IndirectObject host) : this() {
            // Assign reports a mismatch by returning false, so a wrapper that could not take the
            // atom never reaches the caller half-built.
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkh(-420744256));
        }

        /// <summary>
        /// Construct from <see cref="IndirectObject"/>.
        /// </summary>
        /// <param name="obj"><see cref="IndirectObject"/>.</param>
        public FullFileSpecificationElement(IndirectObject obj) : this() {
            if (!Assign(obj))
                throw new ArgumentException(am.bkh(-420744436));
        }

        /// <summary>
        /// Construct from <see cref="Element"/>.
        /// </summary>
        /// <param name="relation"><see cref="Element"/> describing the host <see cref="Document"/>.</param>
        /// <param name="options"><see cref="CreationOptions"/> for construction.</param>
        public FullFileSpecificationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {

            // process creation options
            if (options == CreationOptions.Indirect)
                Indirect = true;
            // Both options are tested separately so that CreationOptions.Default keeps the
            // indirect setting made by the parameterless constructor.
            if (options == CreationOptions.Direct)
                Indirect = false;

            // create new object
            Create(relation.Host);
        }
        #endregion

        /// <summary>
        /// The clone keeps this element's current direct or indirect form.
        /// </summary>
        public override object Clone() {
            return Clone<FullFileSpecificationElement>(this, Indirect);
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<String> mEntryID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected EmbeddedFileSetElement mEntryEF;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RelatedFileSetElement mEntryRF;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected CollectionItemElement mEntryCI;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ImageXObjectElement mEntryThumb;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected EncryptedPayloadElement mEntryEP;

        /// <summary>
        /// The base class's required entries come first and the four keys of this dictionary are
        /// appended after them; duplicates are not filtered.
        /// </summary>
        internal override void GetRequiredEntries(List<String> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new [] {
                am.bkh(-420757864),
                am.bkh(-420757853),
                am.bkh(-420757975),
                am.bkh(-420795497)
            });
        }

        /// <summary>
        /// An entry the base class already knows keeps the base version, and only a zero result
        /// falls through to the keys checked here.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ver = base.GetEntryVersion(entry);
            if (ver != 0)
                return ver;

            if (entry == am.bkh(-420760090))
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420792509))
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420757864))
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420757853))
                return PDFVersion.PDF17;
            // The flags are combined, so callers get the introducing version together with the
            // obsolescent and deprecated markers in one value.
            if (entry == am.bkh(-420757872))
                return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
            if (entry == am.bkh(-420757874))
                return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
            if (entry == am.bkh(-420757884))
                return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
            if (entry == am.bkh(-420805436))
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420746856))
                return PDFVersion.PDF12;
            if (entry == am.bkh(-420757975))
                return PDFVersion.PDF13;
            if (entry == am.bkh(-420757978))
                return PDFVersion.PDF13;
            if (entry == am.bkh(-420745454))
                return PDFVersion.PDF16;
            if (entry == am.bkh(-420796184))
                return PDFVersion.PDF17;
            if (entry == am.bkh(-420796191))
                return PDFVersion.PDF17Extension3;
            if (entry == am.bkh(-420795497))
                return PDFVersion.PDF20;
            if (entry == am.bkh(-420795508))
                return PDFVersion.PDF20;
            // An unknown key leaves ver at zero, which callers can read as "not an entry of this
            // dictionary".
            return ver;
        }

        /// <summary>
        /// Validation reports problems through the Validation object instead of throwing; any
        /// exception raised while reading entries is caught and reported against this element.
        /// </summary>
        public override void Validate(Validation validation) {
            try {

                // start
                if (!validation.Start(this))
                    return;
                // The base entries are checked before ValidationContext is set, so readings done
                // by the base run without this element's context.
                base.Validate(validation);

                // validate the object
                ValidationContext = validation;

                // the entries
                validation.Start(am.bkh(-420760090));
                // Reading each entry property after Start lets its getter report a bad value
                // against the entry just started, even where the value itself is not used.
                String type = EntryType;

                // check value
                if (type != am.bkh(-420790514) && type != null)
                    validation.ReportIncorrectEntryValue(type);

                // FS: A name representing the file system to be used to interpret this file specification
                validation.Start(am.bkh(-420792509));
                var fileSystem = EntryFS;

                // F: A standard file specification string
                validation.Start(am.bkh(-420757864));
                var file = EntryF;

                // UF: A text string encoded in PDFDocEncoding that represents a platform-independent file specification
                // or URL (see "Byte Strings," on page 59)
                validation.Start(am.bkh(-420757853));
                var unicodeFile = EntryUF;

                // DOS: A file specification string representing a DOS file
                validation.Start(am.bkh(-420757872));
                var dosFile = EntryDOS;

                // Mac: A file specification string representing a Macintosh file.
                validation.Start(am.bkh(-420757874));
                var macFile = EntryMac;

                // Unix: A file specification string representing a UNIX file..
                validation.Start(am.bkh(-420757884));
                var unixFile = EntryUnix;

                // ID: An array of two byte strings constituting a file identifier for the file referenced by
                // the file specification dictionary
                validation.Start(am.bkh(-420805436));
                // Reading ids here also fills mEntryID, which the loop below relies on being
                // non-null whenever ids is non-null.
                IList<String> ids = EntryID;
                if (ids != null) {
                    int count = ids.Count;
                    // A count other than two is reported but every element is still read, so a
                    // three-item array yields a count error plus any per-item errors.
                    if (count != 2)
                        validation.ReportIncorrectNumberOfEntries(2, count);
                    try {
                        // The array gets the context only while its items are read, so bad items
                        // are reported here and later reads elsewhere stay silent.
                        mEntryID.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; ++i) {
                            var dummy = ids[i];
                        }
                    } finally {
                        // The finally clears the context even when an item read throws, leaving
                        // the cached array without a stale validation reference.
                        mEntryID.ValidationContext = null;
                    }
                }

                // V: A flag set to indicate that the contents of the referenced file were modified at the time the
                // PDF file was created, thereby potentially invalidating any digital signature
                validation.Start(am.bkh(-420746856));
                var modified = EntryV;

                // EF: embedded file set
                validation.Start(am.bkh(-420757975));
                EmbeddedFileSetElement embeddedFiles = EntryEF;
                if (embeddedFiles != null) embeddedFiles.Validate(validation);

                // RF: related file set
                validation.Start(am.bkh(-420757978));
                RelatedFileSetElement relatedFiles = EntryRF;
                if (relatedFiles != null) relatedFiles.Validate(validation);

                // Desc: Descriptive text associated with the file specification
                validation.Start(am.bkh(-420745454));
                var description = EntryDesc;

                // CI: collection item
                validation.Start(am.bkh(-420796184));
                CollectionItemElement collectionItem = EntryCI;
                if (collectionItem != null) {
                    // CI and Thumb are fetched as indirect entries; one stored directly has no Ref
                    // and is reported before its contents are checked.
                    if (collectionItem.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    collectionItem.Validate(validation);
                }

                // Thumb: A thumbnail image associated with the file specification
                validation.Start(am.bkh(-420796191));
                ImageXObjectElement thumbnail = EntryThumb;
                if (thumbnail != null) {
                    if (thumbnail.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    thumbnail.Validate(validation);
                }

                // EP: encrypted payload dictionary
                validation.Start(am.bkh(-420795497));
                EncryptedPayloadElement payload = EntryEP;
                if (payload != null) payload.Validate(validation);

                // AFRelationship
                validation.Start(am.bkh(-420795508));
                String relationship = EntryAFRelationship;
                // A missing relationship is allowed; only a present name outside the seven listed
                // values is reported.
                if (relationship != null
                    && relationship != am.bkh(-420795407)
                    && relationship != am.bkh(-420766782)
                    && relationship != am.bkh(-420792175)
                    && relationship != am.bkh(-420746906)
                    && relationship != am.bkh(-420792659)
                    && relationship != am.bkh(-420795417)
                    && relationship != am.bkh(-420745250))
                    validation.ReportIncorrectEntryValue(relationship);
            } catch (Exception ex) {
                validation.ReportException(this, ex);
            } finally {
                // The context is cleared and Finish always runs, also on an early exception, so
                // Start and Finish stay paired.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
 
        #region Entries

        /// <summary>
        /// The type of PDF object that this dictionary describes.
        /// </summary>
        public String EntryType { get { return GetName(am.bkh(-420760090)); } set { SetName(am.bkh(-420760090), value); } }

        /// <summary>
        /// A name representing the file system to be used to interpret this file specification, or
        /// absent if no such preference is indicated.
        /// </summary>
        public String EntryFS { get { return GetName(am.bkh(-420792509)); } set { SetName(am.bkh(-420792509), value); } }

        /// <summary>
        /// A standard file specification string, in any format, providing read-only backward
        /// compatibility (see "Appearance of File Specifications" on page 798).
        /// </summary>
        public String EntryF { get { return GetString(am.bkh(-420757864)); } set { SetString(am.bkh(-420757864), value); } }

        /// <summary>
        /// A text string encoded in PDFDocEncoding that represents a platform-independent file specification
        /// or URL (see "Byte Strings," on page 59), or UTF-16BE Unicode character string with
        /// a leading byte order marker), use entry instead of F. 
        /// </summary>
        public String EntryUF { get { return GetString(am.bkh(-420757853)); } set { SetString(am.bkh(-420757853), value); } }

        /// <summary>
        /// A file specification string representing a DOS file.
        /// </summary>
        public String EntryDOS { get { return GetString(am.bkh(-420757872)); } set { SetString(am.bkh(-420757872), value); } }

        /// <summary>
        /// A file specification string representing a Macintosh file.
        /// </summary>
        public String EntryMac { get { return GetString(am.bkh(-420757874)); } set { SetString(am.bkh(-420757874), value); } }

        /// <summary>
        /// A file specification string representing a UNIX file.
        /// </summary>
        public String EntryUnix { get { return GetString(am.bkh(-420757884)); } set { SetString(am.bkh(-420757884), value); } }

        /// <summary>
        /// An array of two byte strings constituting a file identifier (see "File Identifiers" on page 107) for the file referenced by the file specification dictionary.
        /// </summary>
        public IList<String> EntryID {
            get {
                // The array is read once and cached; later reads reuse it until ClearCache or the
                // setter replaces it.
                if (mEntryID == null) mEntryID = GetAtomicArrayElement<String>(am.bkh(-420805436), false, AtomicTypes.Strings);
                return mEntryID;
            }
            // The setter stores whatever SetAtomicArrayElement returns, so the cache always
            // follows the value now held in the dictionary.
            set { mEntryID = SetAtomicArrayElement(am.bkh(-420805436), AtomicTypes.Strings, mEntryID, value); }
        }

        /// <summary>
        /// A flag set to indicate that the contents of the referenced file were modified at the time the
        /// PDF file was created, thereby potentially invalidating any digital signature; PDF writers making
        /// such modifications should set this flag to true and PDF readers encountering a file with the flag
        /// set to true should warn the user before proceeding.
        /// </summary>
        public Boolean? EntryV { get { return GetBool(am.bkh(-420746856)); } set { SetBool(am.bkh(-420746856), value); } }

        /// <summary>
        /// A dictionary containing a subset of the keys F, UF, DOS, Mac, and Unix, corresponding to entries in the file specification dictionary (see Table 42).
        /// </summary>
        public EmbeddedFileSetElement EntryEF {
            get {
                if (mEntryEF == null) mEntryEF = GetElement<EmbeddedFileSetElement>(am.bkh(-420757975), false, null);
                return mEntryEF;
            }
            set { mEntryEF = SetElement(am.bkh(-420757975), false, null, value); }
        }

        /// <summary>
        /// A dictionary containing one or more keys, corresponding to entries in the file specification dictionary (see Table 42), whose values are arrays of
        /// related file specifications. Each array's elements are file specification strings representing files whose contents are related in some way to the
        /// contents of the main file.
        /// </summary>
        public RelatedFileSetElement EntryRF {
            get {
                if (mEntryRF == null) mEntryRF = GetElement<RelatedFileSetElement>(am.bkh(-420757978), false, null);
                return mEntryRF;
            }
            set { mEntryRF = SetElement(am.bkh(-420757978), false, null, value); }
        }

        /// <summary>
        /// Descriptive text associated with the file specification.
        /// </summary>
        public String EntryDesc { get { return GetString(am.bkh(-420745454)); } set { SetString(am.bkh(-420745454), value); } }

        /// <summary>
        /// A dictionary containing the collection schema. The presence of this entry indicates the associated file is intended to be a collection item.
        /// The dictionary must be present as an indirect reference.
        /// </summary>
        public CollectionItemElement EntryCI {
            get {
                // The second argument is true for CI and Thumb and false for EF, RF and EP,
                // matching the indirect-reference checks in Validate.
                if (mEntryCI == null) mEntryCI = GetElement<CollectionItemElement>(am.bkh(-420796184), true, null);
                return mEntryCI;
            }
            set { mEntryCI = SetElement(am.bkh(-420796184), true, null, value); }
        }

        /// <summary>
        /// A thumbnail image associated with the file specification.
        /// </summary>
        public ImageXObjectElement EntryThumb {
            get {
                if (mEntryThumb == null) mEntryThumb = GetElement<ImageXObjectElement>(am.bkh(-420796191), true, null);
                return mEntryThumb;
            }
            set { mEntryThumb = SetElement(am.bkh(-420796191), true, null, value); }
        }

        /// <summary>
        /// A dictionary containing an encrypted payload, This overrides all other attributes.
        /// </summary>
        public EncryptedPayloadElement EntryEP {
            get {
                if (mEntryEP == null) mEntryEP = GetElement<EncryptedPayloadElement>(am.bkh(-420795497), false, null);
                return mEntryEP;
            }
            set { mEntryEP = SetElement(am.bkh(-420795497), false, null, value); }
        }

        /// <summary>
        /// A name indicating the the relationship of the related or embedded file.
        /// </summary>
        public String EntryAFRelationship { get { return GetName(am.bkh(-420795508)); } set { SetName(am.bkh(-420795508), value); } }


        #endregion

        #region Cache

        /// <summary>
        /// Every cached entry wrapper is dropped so the next property read rebuilds it from the
        /// underlying dictionary.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryID = null;
            mEntryEF = null;
            mEntryRF = null;
            mEntryCI = null;
            mEntryThumb = null;
            mEntryEP = null;
        }
        #endregion
    }

    #endregion

#pragma warning restore 1591
}
