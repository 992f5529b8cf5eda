/*
 * Adds typed access to a file specification, a field array, a flags number and a character-set
 * string on top of ActionElement, each property reading or writing one dictionary key. The F and
 * Fields wrappers are created lazily and cached until ClearCache, while Flags and CharSet are read
 * from the dictionary on each access. Validate checks the action-type entry and F, validates each
 * field and reads the remaining values so that read errors are reported, holding ValidationContext
 * only during that walk.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Operations;
using WebAlvetor.ABCpdf12.Delegates;
using WebAlvetor.ABCpdf12.Interface;
using WebAlvetor.ABCpdf12.Records;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// A SubmitFormActionElement class.
    /// </summary>
    public class SubmitFormActionElement : ActionElement
    {
        /// <summary>
        /// A SubmitFormActionElement constructor.
        /// </summary>
        public SubmitFormActionElement()
        {
        }
        /// <summary>
        /// A SubmitFormActionElement constructor.
        /// </summary>
        /// <param name="atom">A Atom.</param>
        /// <param name="host">A IndirectObject.</param>
        public SubmitFormActionElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign is not overridden here, so the base class decides which atoms are accepted; a
            // false result throws ArgumentException.
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkh(-420744256));
        }
        /// <summary>
        /// A SubmitFormActionElement constructor.
        /// </summary>
        /// <param name="obj">A IndirectObject.</param>
        public SubmitFormActionElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(am.bkh(-420744436));
        }
        /// <summary>
        /// A SubmitFormActionElement constructor.
        /// </summary>
        /// <param name="relation">A Element.</param>
        /// <param name="options">A CreationOptions. The default value is Default.</param>
        public SubmitFormActionElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only Indirect and Direct change the flag; Default keeps whatever the base
            // constructor set, since the parameterless constructor here sets nothing.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }
        /// <summary>
        /// A SubmitFormActionElement.Clone function.
        /// </summary>
        /// <returns>The object value.</returns>
        public override object Clone()
        {
            return Element.Clone<SubmitFormActionElement>(this, Indirect);
        }
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Adds, after the base class's keys, the keys whose sections Validate opens for EntryS
            // and EntryF; Validate reports both when absent.
            entries.AddRange(new string[] { am.bkh(-420750033), am.bkh(-420757864) });
        }
        /// <summary>
        /// A SubmitFormActionElement.GetEntryVersion function.
        /// </summary>
        /// <param name="entry">A String.</param>
        /// <returns>The PDFVersion value.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base mapping wins; otherwise the keys validated with EntryS, EntryF, EntryFields
            // and EntryFlags map to PDF10, the EntryCharSet key to PDF20, and anything else to
            // Unknown.
            PDFVersion ret = base.GetEntryVersion(entry);
            if (ret != PDFVersion.Unknown)
                return ret;
            if (entry == am.bkh(-420750033))
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420757864))
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420792778))
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420796212))
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420772424))
                return PDFVersion.PDF20;
            return PDFVersion.Unknown;
        }
        /// <summary>
        /// A SubmitFormActionElement.Validate function.
        /// </summary>
        /// <param name="validation">A Validation.</param>
        public override void Validate(Validation validation)
        {

            try
            {
                // A declined Start still passes through the finally block, which clears the
                // context and calls Finish.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkh(-420750033));
                string s = EntryS;
                if (s == null)
                    validation.ReportMissingRequiredEntry();
                // A null value is reported only as missing; a present value other than the single
                // expected one is reported with the value found.
                if (s != am.bkh(-420744166) && s != null)
                    validation.ReportIncorrectEntryValue(s);
                validation.Start(am.bkh(-420757864));
                FileSpecificationElement f = EntryF;
                // A missing F is reported but validation continues with the remaining keys; a
                // present F is validated with the same Validation.
                if (f == null)
                    validation.ReportMissingRequiredEntry();
                if (f != null)
                    f.Validate(validation);
                validation.Start(am.bkh(-420792778));
                ArrayElement<FieldElement> fields = EntryFields;
                if (fields != null)
                {
                    int count = fields.Count;
                    try
                    {
                        // mEntryFields is the object EntryFields just returned, so it is non-null
                        // here; the context is cleared in finally even if a field's validation
                        // throws.
                        mEntryFields.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            FieldElement item = fields[i];
                            if (item != null)
                                item.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryFields.ValidationContext = null;
                    }
                }
                validation.Start(am.bkh(-420796212));
                // Flags and CharSet are read and discarded only so that any exception from GetNum
                // or GetString is caught below and reported; no range or value checks are made.
                _ = EntryFlags;
                validation.Start(am.bkh(-420772424));
                _ = EntryCharSet;
            }
            catch (Exception e)
            {
                validation.ReportException(this, e);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FileSpecificationElement mEntryF;
        /// <summary>
        /// A SubmitFormActionElement.F property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FileSpecificationElement EntryF
        {
            get
            {
                if (mEntryF == null)
                    mEntryF = GetElement<FileSpecificationElement>(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory);
                return mEntryF;
            }
            set { mEntryF = SetElement<FileSpecificationElement>(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory, value); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<FieldElement> mEntryFields;
        /// <summary>
        /// A SubmitFormActionElement.Fields property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ArrayElement<FieldElement> EntryFields
        {
            get
            {
                if (mEntryFields == null)
                    mEntryFields = GetArrayElement<FieldElement>(am.bkh(-420792778), true, false, false, ElementFactories.FieldElementFromAtom);
                return mEntryFields;
            }
            set { mEntryFields = SetArrayElement<FieldElement>(am.bkh(-420792778), true, false, false, ElementFactories.FieldElementFromAtom, value); }
        }
        /// <summary>
        /// A SubmitFormActionElement.Flags property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int? EntryFlags
        {
            get { return GetNum(am.bkh(-420796212)); }
            set { SetNum(am.bkh(-420796212), value); }
        }
        /// <summary>
        /// A SubmitFormActionElement.CharSet property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string EntryCharSet
        {
            get { return GetString(am.bkh(-420772424)); }
            set { SetString(am.bkh(-420772424), value); }
        }
        /// <summary>
        /// A SubmitFormActionElement.ClearCache function.
        /// </summary>
        public override void ClearCache()
        {
            // Only F and Fields are cached; Flags and CharSet read the dictionary each time and
            // need no reset.
            base.ClearCache();
            mEntryF = null;
            mEntryFields = null;
        }
    }
}
