using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;
using am = WebAlvetor.ABCpdf11.Decryption.am.bb;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>BoxColorInformationElement</summary>
    public class BoxColorInformationElement : Element
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BoxStyleElement mEntryCropBox;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BoxStyleElement mEntryBleedBox;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BoxStyleElement mEntryTrimBox;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BoxStyleElement mEntryArtBox;

        /// <summary>Initializes a new instance of the BoxColorInformationElement class.</summary>
        public BoxColorInformationElement() { }

        /// <summary>
        ///     Initializes a new instance of the BoxColorInformationElement class, as a reference to an Atom.
        ///     Set entries on objects without backing atoms by calling Create.
        /// </summary>
        /// <param name="atom">Required.</param>
        /// <param name="host">Required.</param>
        public BoxColorInformationElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) { throw new ArgumentException(am.bkh(-420744256)); } }

        /// <summary>
        ///     Initializes a new instance of the BoxColorInformationElement class, as a reference to an IndirectObject.
        ///     Set entries on objects without backing atoms by calling Create.
        /// </summary>
        /// <param name="obj">Required.</param>
        public BoxColorInformationElement(IndirectObject obj) : this() { if (!Assign(obj)) { throw new ArgumentException(am.bkh(-420744436)); } }

        /// <summary>
        ///     Initializes a new instance of the BoxColorInformationElement class,
        ///     and create backing atoms to attach to the host of the specified relation.
        ///     Set entries on objects without backing atoms by calling Create.
        /// </summary>
        /// <param name="relation">Required.</param>
        /// <param name="options">Optional.</param>
        public BoxColorInformationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Indirect changes only for the explicit Indirect and Direct options.
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }

            // Creation needs the relation's host, so a null relation throws.
            Create(relation.Host);
        }

        /// <summary>Assign an atom plus host to this object so it has a backing dictionary.</summary>
        /// <param name="atom">Required.</param>
        /// <param name="host">Required.</param>
        /// <returns>True if successful.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The atom must be a dictionary as well as being accepted by the base.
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
            // The base class answers first; only entries it leaves unspecified are checked here.
            PDFVersion entryVersion = base.GetEntryVersion(entry);
            if (entryVersion != PDFVersion.Unspecified) return entryVersion;
            // Each of the four box entries needs only the first PDF version.
            if (entry == am.bkh(-420746865) || entry == am.bkh(-420746759) || entry == am.bkh(-420746776) || entry == am.bkh(-420746790))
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
                // A false Start returns at once, but finally still runs Finish.
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                // The context is held only for the length of this call and is cleared in finally.
                ValidationContext = validation;
                // CropBox
                validation.Start(am.bkh(-420746865));
                BoxStyleElement entryCropBox = EntryCropBox;
                // Absent boxes are skipped; each present box validates itself under its own entry
                // name.
                if (entryCropBox != null)
                {
                    entryCropBox.Validate(validation);
                }
                // BleedBox
                validation.Start(am.bkh(-420746759));
                BoxStyleElement entryBleedBox = EntryBleedBox;
                if (entryBleedBox != null)
                {
                    entryBleedBox.Validate(validation);
                }
                // TrimBox
                validation.Start(am.bkh(-420746776));
                BoxStyleElement entryTrimBox = EntryTrimBox;
                if (entryTrimBox != null)
                {
                    entryTrimBox.Validate(validation);
                }
                // ArtBox
                validation.Start(am.bkh(-420746790));
                BoxStyleElement entryArtBox = EntryArtBox;
                if (entryArtBox != null)
                {
                    entryArtBox.Validate(validation);
                }
            }
            catch (Exception e)
            {
                // An exception in any box is reported for this element, and the remaining boxes
                // are not visited.
                validation.ReportException(this, e);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>Get/set Entry CropBox</summary>
        public BoxStyleElement EntryCropBox
        {
            get
            {
                if (mEntryCropBox == null)
                {
                    // Each box element is read once and cached until ClearCache runs or the setter
                    // replaces it.
                    mEntryCropBox = GetElement<BoxStyleElement>(am.bkh(-420746865), false, null);
                }

                return mEntryCropBox;
            }
            // The setter caches what SetElement returns, so later reads give back the stored
            // element.
            set { mEntryCropBox = SetElement(am.bkh(-420746865), false, null, value); }
        }

        /// <summary>Get/set Entry BleedBox</summary>
        public BoxStyleElement EntryBleedBox
        {
            get
            {
                if (mEntryBleedBox == null)
                {
                    mEntryBleedBox = GetElement<BoxStyleElement>(am.bkh(-420746759), false, null);
                }

                return mEntryBleedBox;
            }
            set { mEntryBleedBox = SetElement(am.bkh(-420746759), false, null, value); }
        }

        /// <summary>Get/set Entry TrimBox</summary>
        public BoxStyleElement EntryTrimBox
        {
            get
            {
                if (mEntryTrimBox == null)
                {
                    mEntryTrimBox = GetElement<BoxStyleElement>(am.bkh(-420746776), false, null);
                }

                return mEntryTrimBox;
            }
            set { mEntryTrimBox = SetElement(am.bkh(-420746776), false, null, value); }
        }

        /// <summary>Get/set Entry ArtBox</summary>
        public BoxStyleElement EntryArtBox
        {
            get
            {
                if (mEntryArtBox == null)
                {
                    mEntryArtBox = GetElement<BoxStyleElement>(am.bkh(-420746790), false, null);
                }

                return mEntryArtBox;
            }
            set { mEntryArtBox = SetElement(am.bkh(-420746790), false, null, value); }
        }

        /// <summary>Clear cached Elements.</summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // All four cached boxes are dropped so the next reads fetch them again from the
            // dictionary.
            mEntryCropBox = null;
            mEntryBleedBox = null;
            mEntryTrimBox = null;
            mEntryArtBox = null;
        }
    }
}
