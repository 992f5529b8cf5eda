/*
 * Gives typed access to a remote go-to action dictionary with keys S, F, D, NewWindow and SD, and
 * checks it during validation. F and SD are cached as typed wrappers. D is cached either as a
 * plain element or as a destination, depending on the resolved atom. NewWindow is read straight
 * from the dictionary on each access. Validate requires S to equal GoToR and F to be present, then
 * validates F, D and SD when they exist. GetRequiredEntries and GetEntryVersion add this
 * dictionary's keys on top of the ActionElement base.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// Represents a Remote go-to action.
    /// See 12.6.4.4
    /// </summary>
    public class RemoteGoToActionElement : ActionElement
    {
        /// <summary>
        /// Cached F file specification, filled by EntryF and reset by ClearCache.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected FileSpecificationElement mEntryF;		/* ref WebAlvetor.ABCpdf13.Elements.FileSpecificationElement */
        /// <summary>
        /// Cached D value. Its runtime type depends on which branch of the EntryD getter or setter
        /// produced it.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryD;		/* (byte[] OR PdfString OR ref WebAlvetor.ABCpdf13.Objects.DestinationElement) */
        /// <summary>
        /// Cached SD destination, filled by EntrySD and reset by ClearCache.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected DestinationElement mEntrySD;		/* ref WebAlvetor.ABCpdf13.Elements.DestinationElement */

        #region construction

        /// <summary>
        /// Constructor.
        /// </summary>
        public RemoteGoToActionElement()
            : base()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="atom"></param>
        /// <param name="host"></param>
        public RemoteGoToActionElement(Atom atom, IndirectObject host)
            : this()
        {
            // A false result from Assign becomes an ArgumentException naming atom.
            if (!Assign(atom, host))
                throw new System.ArgumentException("atom");
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="obj"></param>
        public RemoteGoToActionElement(IndirectObject obj)
            : this()
        {
            // A false result from Assign(obj) becomes an ArgumentException naming obj.
            if (!Assign(obj))
                throw new System.ArgumentException("obj");
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="relation">Existing element that this element will have the specified relation to</param>
        /// <param name="options">Whether to create indirect element (defaults to Default)</param>
        public RemoteGoToActionElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Indirect and Direct force the flag, while Default leaves it as the base constructor
            // set it.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            // Creates the dictionary in relation's host. A null relation fails here, because Host
            // is read.
            Create(relation.Host);
        }

        #endregion
        #region Element

        public override object Clone()
        {
            // Passes Indirect so the copy keeps this element's direct or indirect form.
            return Clone<RemoteGoToActionElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Appends S, F and D after whatever the base class listed, so callers get the union of
            // both lists. No duplicate filtering happens here.
            entries.AddRange(new string[] {
                "S",
                "F",
                "D",
            });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            // A nonzero base version wins over this switch.
            PDFVersion ver = base.GetEntryVersion(entry);
            if (ver != 0)
                return ver;
            switch (entry)
            {
                case "S":
                    ver = PDFVersion.PDF10;
                    break;
                case "F":
                    ver = PDFVersion.PDF10;
                    break;
                case "D":
                    ver = PDFVersion.PDF10;
                    break;
                // NewWindow maps to PDF12 and SD to PDF20. Any key not listed returns 0.
                case "NewWindow":
                    ver = PDFVersion.PDF12;
                    break;
                case "SD":
                    ver = PDFVersion.PDF20;
                    break;
            }
            return ver;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                ValidationContext = validation;

                {
                    validation.Start("S");
                    var val = EntryS;
                    // A missing S is reported once. The switch then sees null, and the default
                    // branch's null check prevents a second, incorrect-value report.
                    if (val == null)
                        validation.ReportMissingRequiredEntry();
                    switch (val)
                    {
                        // GoToR is the only accepted S value. Any other name, for example "GoTo",
                        // is reported as incorrect.
                        case "GoToR":
                            break;
                        default:
                            if (val != null)
                                validation.ReportIncorrectEntryValue(val);
                            break;
                    }
                }
                {
                    validation.Start("F");
                    var val = EntryF;
                    // F is required: its absence is reported, and when present the file
                    // specification is validated in turn.
                    if (val == null)
                        validation.ReportMissingRequiredEntry();
                    if (val != null)
                        val.Validate(validation);
                }
                {
                    validation.Start("D");
                    // Whatever EntryD built is validated when present: a plain element for a name
                    // or string, or a DestinationElement otherwise.
                    var el = EntryD;
                    switch (el?.Atom)
                    {
                        case NameAtom a: { var val = a.Text; break; }
                        case StringAtom sa: { var val = sa.Text; break; }
                    }
                    if (el != null)
                        el.Validate(validation);
                }
                {
                    validation.Start("NewWindow");
                    // NewWindow is only read, with no value check. A read that throws is caught
                    // and reported in the catch below.
                    var val = EntryNewWindow;
                }
                {
                    validation.Start("SD");
                    // SD is optional and is validated only when present.
                    var val = EntrySD;
                    if (val != null)
                        val.Validate(validation);
                }

            }
            catch (Exception ex)
            {
                // Exceptions from any entry check are reported against this action rather than
                // propagated.
                validation.ReportException(this, ex);
            }
            finally
            {
                // Runs on every exit, including the early return, pairing Finish with Start.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion

        #region private

        private static class LocalFactories
        {
            public static Element.Factory RemoteGoToActionFileDirectFactory;
            public static Element.Factory RemoteGoToActionFileIndirectFactory;
        }

        #endregion

        #region public

        public FileSpecificationElement EntryF		/* ref WebAlvetor.ABCpdf13.Elements.FileSpecificationElement */
        {
            get
            {
                // Built once through FileSpecificationFactory and cached until ClearCache.
                if (mEntryF == null)
                    mEntryF = GetElement<FileSpecificationElement>("F", false, ElementFactories.FileSpecificationFactory);
                return mEntryF;
            }
            set
            {
                mEntryF = SetElement<FileSpecificationElement>("F", false, ElementFactories.FileSpecificationFactory, value);
            }
        }

        public Element EntryD		/* (byte[] OR PdfString OR ref WebAlvetor.ABCpdf13.Objects.DestinationElement) */
        {
            get
            {
                if (mEntryD == null)
                {
                    // Reads the raw atom and resolves it through Host, so an indirect reference is
                    // followed before its type is tested.
                    var atom = DictAtom["D"];
                    var val = Host.Resolve(atom);
                    if (val != null)
                    {
                        // Name and string values are wrapped as plain elements around the
                        // unresolved atom. Anything else is built as a DestinationElement by the
                        // autodetect factory. When resolving yields null, the cache stays null and
                        // the next read tries again.
                        if (val is NameAtom)
                            mEntryD = new Element(atom, Host);
                        else if (val is StringAtom)
                            mEntryD = new Element(atom, Host);
                        else
                            mEntryD = GetElement<DestinationElement>("D", false, ElementFactories.AutodetectFactory);
                    }
                }
                return mEntryD;
            }
            set
            {
                // Picks the SetElement call by what value holds: a name or string atom, then a
                // DestinationElement, then any other element. A null value goes through with no
                // factory and no value, and the result replaces the cache.
                if (value != null && value.Atom is NameAtom)
                    mEntryD = SetElement<Element>("D", false, ElementFactories.AutodetectFactory, value);
                else if (value != null && value.Atom is StringAtom)
                    mEntryD = SetElement<Element>("D", false, ElementFactories.AutodetectFactory, value);
                else if (value is DestinationElement)
                    mEntryD = SetElement<DestinationElement>("D", false, ElementFactories.AutodetectFactory, value as DestinationElement);
                else if (value != null)
                    mEntryD = SetElement<Element>("D", false, ElementFactories.AutodetectFactory, value);
                else
                    mEntryD = SetElement<Element>("D", false, null, null);
            }
        }

        /// <summary>
        /// Nullable and uncached: each access reads or writes NewWindow directly, so ClearCache has
        /// nothing to reset for it.
        /// </summary>
        public bool? EntryNewWindow
        {
            get
            {
                return GetBool("NewWindow");
            }
            set
            {
                SetBool("NewWindow", value);
            }
        }

        public DestinationElement EntrySD		/* ref WebAlvetor.ABCpdf13.Elements.DestinationElement */
        {
            get
            {
                // SD is built with no factory, unlike F and D.
                if (mEntrySD == null)
                    mEntrySD = GetElement<DestinationElement>("SD", false, null);
                return mEntrySD;
            }
            set
            {
                mEntrySD = SetElement<DestinationElement>("SD", false, null, value);
            }
        }

        #endregion
        #region public NC

        /// <summary>
        /// Clears the base cache, then the three cached wrappers, so later reads rebuild them from
        /// the dictionary.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryF = null;
            mEntryD = null;
            mEntrySD = null;
        }

        #endregion

    }
}
