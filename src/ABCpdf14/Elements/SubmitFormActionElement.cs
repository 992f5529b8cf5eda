/*
 * Wraps an action dictionary that extends ActionElement with typed access to a file specification,
 * a field array, a flags number and a character-set string. Object-valued entries are fetched on
 * first read through factories and cached in fields until ClearCache. Validate first runs the base
 * action checks, then requires the S entry to hold one accepted name and the F entry to be
 * present, and validates the F specification and each field.
 */
namespace WebAlvetor.ABCpdf14.Elements
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf14.Atoms;
    using WebAlvetor.ABCpdf14.Objects;

    public class SubmitFormActionElement : ActionElement
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FileSpecificationElement mEntryF;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<FieldElement> mEntryFields;

        /// <summary>
        /// Leaves the Indirect default to ActionElement; only the relation constructor sets it
        /// here.
        /// </summary>
        public SubmitFormActionElement() : base() 
        {
        }

        public SubmitFormActionElement(Atom atom, IndirectObject host) : this() 
        {
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }

        public SubmitFormActionElement(IndirectObject obj) : this() 
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }

        /// <summary>
        /// Indirect and Direct override the inherited default, and Default leaves it as
        /// ActionElement set it. The new object is created in the relation's host document.
        /// </summary>
        public SubmitFormActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() 
        {
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }                
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }                
            Create(relation.Host);
        }

        public override object Clone()
        {
            return Element.Clone<SubmitFormActionElement>(this, Indirect);
        }

        /// <summary>
        /// Adds the keys for S and F to the base action list. Validate reports both of them as
        /// missing when absent.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]
            {
                am.bkh(-420750033),
                am.bkh(-420757864)
            });
        }

        /// <summary>
        /// A key the base class already versions keeps that answer. The character-set key is the
        /// only one here that maps to PDF20, and the other four listed keys map to PDF10.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Unknown)
            {
                return version;
            }
            if (entry == am.bkh(-420750033) || entry == am.bkh(-420757864) || entry == am.bkh(-420792778) || entry == am.bkh(-420796212))
            {
                return PDFVersion.PDF10;
            }
            if (entry == am.bkh(-420772424))
            {
                return PDFVersion.PDF20;
            }
            return version;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkh(-420750033));
                string text = EntryS;
                if (text == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                // Null has already been reported as missing, so only a non-null value other than
                // the single accepted name is flagged as incorrect.
                if (text != am.bkh(-420744166) && text != null)
                {
                    validation.ReportIncorrectEntryValue(text);
                }
                validation.Start(am.bkh(-420757864));
                FileSpecificationElement entryF = EntryF;
                // A missing F is reported but does not stop validation of the remaining entries.
                if (entryF == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (entryF != null)
                {
                    entryF.Validate(validation);
                }
                validation.Start(am.bkh(-420792778));
                ArrayElement<FieldElement> entryFields = EntryFields;
                if (entryFields != null)
                {
                    int count = entryFields.Count;
                    try
                    {
                        // The array gets the context only for the loop and loses it in finally,
                        // even if a field's Validate throws.
                        mEntryFields.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            FieldElement fieldElement = entryFields[i];
                            if (fieldElement != null)
                            {
                                fieldElement.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryFields.ValidationContext = null;
                    }
                }
                validation.Start(am.bkh(-420796212));
                int? entryFlags = EntryFlags;
                validation.Start(am.bkh(-420772424));
                string entryCharSet = EntryCharSet;
            }
            catch (Exception ex)
            {
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public FileSpecificationElement EntryF
        {
            get
            {
                if (mEntryF == null)
                {
                    mEntryF = GetElement<FileSpecificationElement>(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory);
                }
                return mEntryF;
            }
            set
            {
                mEntryF = SetElement<FileSpecificationElement>(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory, value);
            }
        }

        public ArrayElement<FieldElement> EntryFields
        {
            get
            {
                if (mEntryFields == null)
                {
                    // Each array item is built by FieldElementFromAtom, so items are FieldElement
                    // instances produced by that factory, and an item it cannot build comes back
                    // null and is skipped in Validate.
                    mEntryFields = GetArrayElement<FieldElement>(am.bkh(-420792778), true, false, false, ElementFactories.FieldElementFromAtom);
                }
                return mEntryFields;
            }
            set
            {
                mEntryFields = SetArrayElement<FieldElement>(am.bkh(-420792778), true, false, false, ElementFactories.FieldElementFromAtom, value);
            }
        }

        public int? EntryFlags
        {
            get
            {
                return GetNum(am.bkh(-420796212));
            }
            set
            {
                SetNum(am.bkh(-420796212), value);
            }
        }

        public string EntryCharSet
        {
            get
            {
                return GetString(am.bkh(-420772424));
            }
            set
            {
                SetString(am.bkh(-420772424), value);
            }
        }

        /// <summary>
        /// Resets only the two cached wrappers; the flags and character-set properties read the
        /// dictionary directly each time and hold no cache.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryF = null;
            mEntryFields = null;
        }
    }
}
