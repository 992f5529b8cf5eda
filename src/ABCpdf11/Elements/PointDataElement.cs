using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// A class that wraps a dictionary holding Point Data.
    /// </summary>
    public class PointDataElement : Element
    {
        #region Object

        ///<summary>
        /// Default constructor.
        ///</summary>
        public PointDataElement ()
            : base ()
        {
        }

        #endregion

        #region Atom

        /// <summary>
        /// Assigns a dictionary atom in the form of a dictionary object.
        /// </summary>
        /// <param name="atom">Dictionary atom.</param>
        /// <param name="host">Host document object.</param>
        /// <returns>True if successful.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Assignment succeeds only if the base accepts the atom and it is a dictionary.
            // Otherwise it returns false and the constructors throw ArgumentException.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        public override object Clone()
        {
            return Clone<PointDataElement>(this, Indirect);
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PointDataElement"/> class.
        /// </summary>
        /// <param name="atom">The atom.</param>
        /// <param name="host">The host.</param>
        /// <exception cref="System.ArgumentException">Thrown if assignment fails (atom must be a dictionary atom object).</exception>
        public PointDataElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(Helper.AtomParameters);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PointDataElement"/> class.
        /// </summary>
        /// <param name="obj">The object to assign.</param>
        /// <exception cref="System.ArgumentException">Thrown if assignment fails (obj must be a dictionary atom object).</exception>
        public PointDataElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(Helper.AtomParameters);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PointDataElement"/> class.
        /// </summary>
        /// <param name="relation">The relative document.</param>
        /// <param name="options">Object creation options.</param>
        /// <exception cref="System.ArgumentException">Thrown if assignment fails (obj must be a dictionary atom object).</exception>
        public PointDataElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only an explicit Indirect or Direct option changes storage. Default keeps the base
            // setting, and Create must come after so the choice applies.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        #endregion

        #region Validation

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // The base entries are added first, so the list holds inherited required entries
            // followed by these four.
            entries.AddRange(new string[] { "Type", "Subtype", "Names", "XPTS" });
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // Returning here still runs the finally block, so Finish is called even when Start
                // declines.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;

                // Required: Yes
                // Type: Dictionary
                // Inheritable: No

                //Type
                validation.Start("Type");
                string EntryTypeTmp = EntryType;
                // A missing Type is reported once as missing. The value check below skips null, so
                // the same entry is not also reported as incorrect.
                if (EntryTypeTmp == null) validation.ReportMissingRequiredEntry();
                if (EntryTypeTmp != "PtData")
                {
                    if (EntryTypeTmp != null) validation.ReportIncorrectEntryValue(EntryTypeTmp);
                }

                //Subtype
                validation.Start("Subtype");
                // Same pattern as Type: null reports a missing entry, and any other non-null value
                // than Cloud reports an incorrect value.
                string cc0 = EntrySubtype;
                if (cc0 == null) validation.ReportMissingRequiredEntry();
                if (cc0 != "Cloud")
                {
                    if (cc0 != null) validation.ReportIncorrectEntryValue(cc0);
                }

                //Names
                validation.Start("Names");
                // Each name must be one of the three accepted values. An empty array passes, and
                // null items are skipped without a report.
                IList<string> cc1 = EntryNames;
                if (cc1 == null) validation.ReportMissingRequiredEntry();
                if (cc1 != null)
                {
                    int cc10 = cc1.Count;
                    try
                    {
                        // The array wrapper shares this element's context only for the loop. The
                        // finally block clears it even if an item check throws.
                        mEntryNames.ValidationContext = ValidationContext;
                        for (int ii = 0; ii < cc10; ii++)
                        {
                            string cc11 = cc1[ii];
                            if (cc11 != "Location3D")
                            {
                                if (cc11 != "IFCMapclassificationreference")
                                {
                                    if (cc11 != "IFCLibraryReference")
                                    {
                                        if (cc11 != null) validation.ReportIncorrectEntryValue(cc11);
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        mEntryNames.ValidationContext = null;
                    }
                }

                //Xpts
                validation.Start("XPTS");
                ArrayElement<Element> cc2 = EntryXPTS;
                // XPTS is required, but its items are only checked by their own Validate. Null
                // items are skipped.
                if (cc2 == null) validation.ReportMissingRequiredEntry();
                if (cc2 != null)
                {
                    int cc20 = cc2.Count;
                    try
                    {
                        // The context is lent to the array for the loop and always taken back in
                        // finally.
                        mEntryXPTS.ValidationContext = ValidationContext;
                        for (int ii = 0; ii < cc20; ii++)
                        {
                            Element cc21 = cc2[ii];
                            if (cc21 != null) cc21.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryXPTS.ValidationContext = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are recorded against this element instead of propagating, so one bad
                // entry does not stop validation of the document.
                validation.ReportException(this, ex);
            }
            finally
            {
                // The context is cleared before Finish so it is never left set after this call
                // returns.
                ValidationContext = null;
                validation.Finish(this);
            }
        }


        #endregion

        #region Entries
        
        /// <summary>
        /// (Required; must be PtData) The type of PDF object that this dictionary describes; must be PtData for a point data dictionary.
        /// </summary>
        /// <value>The entry type.</value>
        public string EntryType
        {
            get { return GetName("Type"); }
            set { SetName("Type", value); }
        }
        

        /// <summary>
        /// (Required) The subtype of a point data dictionary.
        /// </summary>
        /// <value>The entry subtype.</value>
        public string EntrySubtype
        {
            get { return GetName("Subtype"); }
            set { SetName("Subtype", value); }
        }

        #region Names

        /// <summary>
        /// (Required) An array of names containing the point data type dictionaries contained in the point dictionary XPTS.
        /// </summary>
        /// <value>The entry names.</value>
        public IList<string> EntryNames
        {
            get
            {
                // The wrapper is cached, and later edits through it act on the same array.
                // ClearCache resets this so the next read rebuilds it from the dictionary.
                if (mEntryNames != null) return mEntryNames;
                mEntryNames = GetAtomicArrayElement<string>("Names", false, AtomicTypes.Names);
                return mEntryNames;
            }
            set { mEntryNames = SetAtomicArrayElement<string>("Names", AtomicTypes.Names, mEntryNames, value); }
        }
        
        #endregion

        #region XPTS

        public ArrayElement<Element> EntryXPTS
        {
            get
            {
                if (mEntryXPTS != null) return mEntryXPTS;
                // Items are wrapped by the autodetect factory, so each element's type comes from
                // its own contents rather than a fixed class.
                mEntryXPTS = GetArrayElement<Element>("XPTS", false, false, false, ElementFactories.AutodetectFactory);
                return mEntryXPTS;
            }
            set { mEntryXPTS = SetArrayElement<Element>("XPTS", false, false, false, ElementFactories.AutodetectFactory, value); }
        }

        #endregion

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            // The base class is asked first. A nonzero answer there overrides the table below.
            if ((int) version != 0) return version;

            switch (entry)
            {
                case "Type":
                case "Subtype":
                case "Names":
                case "XPTS":
                    // All four entries share one version, PDF 1.7 with extension level 3.
                    return PDFVersion.PDF17Extension3;
            }

            return version;
        }

        public override void ClearCache()
        {
            base.ClearCache();
            // Only the cached wrappers are dropped. Type and Subtype are read from the dictionary
            // on every access, so they need no reset.
            mEntryNames = null;
            mEntryXPTS = null;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryNames;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryXPTS;

        #endregion
    }
}
