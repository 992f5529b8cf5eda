/*
 * Gives typed access to a rendition dictionary with keys Type, S, AC, FC, O and CV, and validates
 * it. AC and FC are cached wrappers, while Type, S, O and CV are read from the dictionary on every
 * access. Validate accepts Type only as Rendition and requires S, checking it against a fixed list
 * of sixteen names. It accepts FC either as the name Always or as an array whose items are
 * validated, and it validates each AC item. S is the only key listed as required, and every key
 * maps to PDF10.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// Represents a Rendition dictionary with rendition mode RM.
    /// See 13.2.3.3
    /// </summary>
    public class RenderModeElement : Element
    {
        /// <summary>
        /// Cached AC array, built by EntryAC through the autodetect factory and cleared by
        /// ClearCache.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryAC;		/* one of (ref ArrayElement<WebAlvetor.ABCpdf13.Elements.MediaClipElement>, ref ArrayElement<WebAlvetor.ABCpdf13.Elements.SoundObjectElement>) */
        /// <summary>
        /// Cached FC value: a plain element when FC is a name, an ArrayElement&lt;Element&gt; when
        /// it is an array.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryFC;		/* one of (byte[], ref ArrayElement<WebAlvetor.ABCpdf13.Objects.NameElement>) */

        #region construction

        /// <summary>
        /// Constructor.
        /// </summary>
        public RenderModeElement()
            : base()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="atom"></param>
        /// <param name="host"></param>
        public RenderModeElement(Atom atom, IndirectObject host)
            : this()
        {
            // A false result from Assign, including a non-dictionary atom, becomes an
            // ArgumentException naming atom.
            if (!Assign(atom, host))
                throw new System.ArgumentException("atom");
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="obj"></param>
        public RenderModeElement(IndirectObject obj)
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
        public RenderModeElement(Element relation, CreationOptions options = CreationOptions.Default)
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

        /// <summary>
        /// Accepts only atoms that the base class binds and that turn out to be a DictAtom. The
        /// &amp;&amp; skips the type test after a failed base bind.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            return (base.Assign(atom, host) && (Atom as DictAtom) != null);
        }

        public override object Clone()
        {
            // Passes Indirect so the copy keeps this element's direct or indirect form.
            return Clone<RenderModeElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Only S is added to the base list. Type, AC, FC, O and CV stay optional.
            entries.AddRange(new string[] {
                "S",
            });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            // A nonzero base version wins over this switch.
            PDFVersion ver = base.GetEntryVersion(entry);
            if (ver != 0)
                return ver;
            // All six keys map to PDF10. Other keys keep the base result of 0.
            switch (entry)
            {
                case "Type":
                    ver = PDFVersion.PDF10;
                    break;
                case "S":
                    ver = PDFVersion.PDF10;
                    break;
                case "AC":
                    ver = PDFVersion.PDF10;
                    break;
                case "FC":
                    ver = PDFVersion.PDF10;
                    break;
                case "O":
                    ver = PDFVersion.PDF10;
                    break;
                case "CV":
                    ver = PDFVersion.PDF10;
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
                    // Type is optional: null passes silently, and any value other than Rendition
                    // is reported as incorrect.
                    validation.Start("Type");
                    var val = EntryType;
                    switch (val)
                    {
                        case "Rendition":
                            break;
                        default:
                            if (val != null)
                                validation.ReportIncorrectEntryValue(val);
                            break;
                    }
                }
                {
                    // S is read through EntrySubtype. Its absence is reported as missing, and the
                    // switch below then ignores the null.
                    validation.Start("S");
                    var val = EntrySubtype;
                    if (val == null)
                        validation.ReportMissingRequiredEntry();
                    switch (val)
                    {
                        // Sixteen names are accepted, each ending the switch with no report. For
                        // example, "RM" passes, while "XX" is reported as incorrect.
                        case "MR":
                            break;
                        case "SS":
                            break;
                        case "OL":
                            break;
                        case "RM":
                            break;
                        case "BE":
                            break;
                        case "B":
                            break;
                        case "HP":
                            break;
                        case "TG":
                            break;
                        case "LC":
                            break;
                        case "TT":
                            break;
                        case "ST":
                            break;
                        case "PC":
                            break;
                        case "PV":
                            break;
                        case "PO":
                            break;
                        case "SE":
                            break;
                        case "PK":
                            break;
                        default:
                            if (val != null)
                                validation.ReportIncorrectEntryValue(val);
                            break;
                    }
                }
                {
                    validation.Start("AC");
                    var val = EntryAC;
                    if (val != null)
                    {
                        int count = val.Count;
                        try
                        {
                            // Reading EntryAC above cached the array in mEntryAC, so the field
                            // names the same array while its context is set. Finally clears it
                            // even when an item throws.
                            mEntryAC.ValidationContext = this.ValidationContext;
                            for (int i = 0; i < count; i++)
                            {
                                var el = val[i];
                                // Null items are skipped without a report.
                                if (el != null)
                                    el.Validate(validation);
                            }
                        }
                        finally
                        {
                            mEntryAC.ValidationContext = null;
                        }
                    }
                }
                {
                    validation.Start("FC");
                    var el = EntryFC;
                    // Only a name atom gets the value check here, and Always is the sole accepted
                    // name.
                    if (el != null && el.Atom is NameAtom)
                    {
                        string val = (el.Atom as NameAtom).Text;
                        switch (val)
                        {
                            case "Always":
                                break;
                            default:
                                if (val != null)
                                    validation.ReportIncorrectEntryValue(val);
                                break;
                        }
                    }
                    // Matches only an ArrayElement<Element>, which is what EntryFC builds for an
                    // array atom. Each non-null item is validated through the IList<Element> view.
                    // A name element matches no case and is not validated again.
                    switch (el)
                    {
                        case ArrayElement<Element> _: for (int i = 0, count = ((System.Collections.Generic.IList<Element>)el).Count; i < count; i++) { Element v; if ((v = ((System.Collections.Generic.IList<Element>)el)[i]) != null) v.Validate(validation); } break;
                    }
                }
                {
                    validation.Start("O");
                    // O and CV are only read, with no presence or range check. A read that throws
                    // is caught and reported below.
                    var val = EntryO;
                }
                {
                    validation.Start("CV");
                    var val = EntryCV;
                }

            }
            catch (Exception ex)
            {
                // Any exception from the entry checks is reported against this element rather than
                // propagated.
                validation.ReportException(this, ex);
            }
            finally
            {
                // Runs on every exit, including the early return, so Finish always pairs with
                // Start.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion

        #region private

        private static class LocalFactories
        {
            public static Element.Factory RenderModeFactory;
        }

        #endregion

        #region public

        /// <summary>
        /// Type and S are read and written as names on every access, with no cached field.
        /// </summary>
        public string EntryType
        {
            get
            {
                return GetName("Type");
            }
            set
            {
                SetName("Type", value);
            }
        }

        public string EntrySubtype
        {
            get
            {
                return GetName("S");
            }
            set
            {
                SetName("S", value);
            }
        }

        public ArrayElement<Element> EntryAC		/* one of (ref ArrayElement<WebAlvetor.ABCpdf13.Elements.MediaClipElement>, ref ArrayElement<WebAlvetor.ABCpdf13.Elements.SoundObjectElement>) */
        {
            get
            {
                // Built once through the autodetect factory and cached until ClearCache.
                if (mEntryAC == null)
                    mEntryAC = GetArrayElement<Element>("AC", false, false, false, ElementFactories.AutodetectFactory);
                return mEntryAC;
            }
            set
            {
                // Caches the wrapper SetArrayElement returns, not value itself.
                mEntryAC = SetArrayElement<Element>("AC", false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }

        public Element EntryFC		/* one of (byte[], ref ArrayElement<WebAlvetor.ABCpdf13.Objects.NameElement>) */
        {
            get
            {
                if (mEntryFC == null)
                {
                    // Resolves FC through Host so an indirect reference is followed before the
                    // type test. A name becomes a plain element around the raw atom, and an array
                    // becomes an ArrayElement<Element>. Any other atom type leaves the cache null,
                    // so the next read resolves again.
                    var atom = DictAtom["FC"];
                    var val = Host.Resolve(atom);
                    if (val != null)
                    {
                        if (val is NameAtom)
                            mEntryFC = new Element(atom, Host);
                        else if (val is ArrayAtom)
                            mEntryFC = GetArrayElement<Element>("FC", false, false, false, ElementFactories.AutodetectFactory);
                    }
                }
                return mEntryFC;
            }
            set
            {
                // A name element is stored with SetElement. Any other non-null value goes through
                // SetArrayElement as an ArrayElement<Element>. Null goes through SetElement with
                // no factory and no value.
                if (value != null && value.Atom is NameAtom)
                    mEntryFC = SetElement<Element>("FC", false, ElementFactories.AutodetectFactory, value);
                else if (value != null)
                    mEntryFC = SetArrayElement<Element>("FC", false, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
                else
                    mEntryFC = SetElement<Element>("FC", false, null, null);
            }
        }

        /// <summary>
        /// O and CV are nullable reals read and written directly, so ClearCache does not touch
        /// them.
        /// </summary>
        public double? EntryO
        {
            get
            {
                return GetReal("O");
            }
            set
            {
                SetReal("O", value);
            }
        }

        public double? EntryCV
        {
            get
            {
                return GetReal("CV");
            }
            set
            {
                SetReal("CV", value);
            }
        }

        #endregion
        #region public NC

        /// <summary>
        /// Clears the base cache, then the AC and FC wrappers, so the next reads rebuild them from
        /// the dictionary.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryAC = null;
            mEntryFC = null;
        }

        #endregion

    }
}
