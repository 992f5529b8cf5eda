namespace WebAlvetor.ABCpdf14.Elements
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    using WebAlvetor.ABCpdf14.Atoms;
    using WebAlvetor.ABCpdf14.Objects;

    ///<summary>
    ///Produced automatically from ISO 32000-1:2008, Table 62 - Entries in a CalGray colour space dictionary.
    ///</summary>
    public class CalGrayColorSpaceAttributesElement : Element
    {
        /// <summary>
        /// Underlying field for Entry.WhitePoint
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryWhitePoint = null;
        /// <summary>
        /// Underlying field for Entry.BlackPoint
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryBlackPoint = null;
        /// <summary>
        /// Sets up an empty CalGrayColorSpaceAttributesElement.
        /// </summary>
        public CalGrayColorSpaceAttributesElement()
        {
        }
        /// <summary>
        /// Sets up a CalGrayColorSpaceAttributesElement based on an existing Atom.
        /// </summary>
        /// <param name="atom">The Atom on which this Element will be based. An ArgumentException will be thrown if the Atom cannot be interpreted as this type of Element. Pass <see langword="null"/> to create an empty Element, which may be end up as a direct or indirect Object.</param>
        /// <param name="host">This should almost always be the IndirectObject containing the Atom, and will be required to interpret the Element if it contains any indirect references. If the Atom argument is <see langword="null"/>, this argument determines whether the empty Element will end up as a direct or indirect Object (<see langword="null"/> means direct).</param>
        public CalGrayColorSpaceAttributesElement(Atom atom, IndirectObject host) : this()
        {
            // Assign fails here when the Atom is not a dictionary, so a non-dictionary Atom never
            // yields a half-built element.
            if (!Assign(atom, host))
            {
                throw (new ArgumentException(am.bkh(-420744256)));
            }
        }
        /// <summary>
        /// Sets up a CalGrayColorSpaceAttributesElement based on an existing IndirectObject.
        /// </summary>
        /// <param name="obj">The IndirectObject on which this Element will be based. An ArgumentException will be thrown if the Atom it contains (as <c>obj.Atom</c>) cannot be interpreted as this type of Element.</param>
        public CalGrayColorSpaceAttributesElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw (new ArgumentException(am.bkh(-420744436)));
            }
        }
        /// <summary>
        /// Sets up a CalGrayColorSpaceAttributesElement based on an existing Element. This will create a new indirect Object
        /// unless the Object containing the Element is direct. It will also throw an ArgumentException
        /// if the Relation contains an invalid Atom for this Element, but since this is almost always
        /// created dynamically after a Resolve operation, this is very unlikely.
        /// </summary>
        /// <param name="relation">The Element from which the Object containing the Element that will host the new one will be taken.</param>
        /// <param name="options">This affects whether the new CalGrayColorSpaceAttributesElement will live inside an indirect or direct Object. By default (or when <see cref="CreationOptions.Default"/> or <see cref="CreationOptions.Infer"/> are used) the <paramref name="options"/> argument is ignored and the Element will be created in the same sort of Object as the Element based on which it is being created. If you specify <see cref="CreationOptions.Indirect"/>, it will always be indirect, and if you specify <see cref="CreationOptions.Direct"/>, it will always be direct.</param>
        public CalGrayColorSpaceAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Only Indirect and Direct override the inherited setting; Default and Infer leave
            // Indirect as the constructor set it.
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }

            // The new element is created in the host of the relation, so relation must not be null
            // or this throws before anything is created.
            Create(relation.Host);
        }
        /// <summary>
        /// Lets an existing CalGrayColorSpaceAttributesElement take on a new Atom.
        /// </summary>
        /// <param name="atom">The Atom on which the existing Element will now be based. In this case false is returned if the Atom cannot be interpreted as this type of Element. Pass <see langword="null"/> to clear up all the content and structure associated with the existing Element if any.</param>
        /// <param name="host">This should almost always be the IndirectObject containing the Atom, and will be required to interpret the Element if it contains any indirect references. If the Atom argument is <see langword="null"/>, this argument determines whether the empty Element will end up as a direct or indirect Object (<see langword="null"/> means direct).</param>
        /// <returns>Indicates success.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Both checks must hold: the base assignment first, then the Atom it left behind must
            // be a DictAtom, because every entry is read by key.
            return (base.Assign(atom, host) && Atom is DictAtom);
        }
        /// <summary>
        /// Produces a complete (and if necessary new) Object graph that has an identical content to this CalGrayColorSpaceAttributesElement, but belongs to a different <see cref="Doc"/>.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override object Clone()
        {
            // Passing the current Indirect flag keeps the clone in the same kind of Object, direct
            // or indirect, as this one.
            return Clone<CalGrayColorSpaceAttributesElement>(this, Indirect);
        }
        /// <summary>
        /// Lists any required child Elements (those it is invalid not to have).
        /// </summary>
        /// <param name="entries">Entries will be added to this list</param>
        internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Only the white point key is listed as required; black point and gamma are optional
            // and are checked only when present.
            entries.AddRange(new string[] { am.bkh(-420746597) });
        }

        /// <summary>
        /// Determines the minimum PDF version associated with a given entry. This is usually information recorded in the PDF reference, but not readily accessible from code, so will only be available if it has been coded up.
        /// </summary>
        /// <param name="entry">The entry in question.</param>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion result;

            // A version known to the base class wins; the local table is consulted only when the
            // base reports Unspecified.
            result = base.GetEntryVersion(entry);

            if (result != PDFVersion.Unspecified)
            {
                return result;
            }

            // All three keys of this dictionary map to PDF 1.0; any other key stays Unspecified.
            if (entry == am.bkh(-420746597))
            {
                result = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420746616))
            {
                result = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420772113))
            {
                result = PDFVersion.PDF10;
            }

            return result;
        }

        /// <summary>
        ///Validate the element against criteria that are either documented or assumed in the PDF specification, and are not necessarily checked programmatically when the Element is populated. This is provided to assist with debugging only, and specific results should not be taken as definitive that a PDF satisfies the PDF reference standard.
        ///</summary>
        ///<param name="validation">Used to hold context, to suppress similar messages etc.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // Start returns false when this element is already being or has been validated,
                // which stops repeat reports and loops through shared objects.
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);

                // now make checks
                ValidationContext = validation;

                //WhitePoint
                validation.Start(am.bkh(-420746597));
                // Reading the property resolves and caches the array, so mEntryWhitePoint is
                // non-null from here on whenever entryWhitePoint is non-null.
                IList<double> entryWhitePoint = EntryWhitePoint;
                if (entryWhitePoint == null)
                {
                    validation.ReportMissingRequiredEntry();
                }

                // count is shared by the later array checks and is reassigned before each use.
                int count = 0;

                if (entryWhitePoint != null)
                {
                    count = entryWhitePoint.Count;
                    // The count is reported but the loop still checks every element present, so a
                    // two-item array gets both a count and a value report.
                    if (count != 3)
                    {
                        validation.ReportIncorrectNumberOfEntries(3, count);
                    }

                    try
                    {
                        // The array element reports through the same context only while this loop
                        // runs; the finally clears it even if an element read throws.
                        mEntryWhitePoint.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            double temp = entryWhitePoint[i];

                            // White point values must be strictly positive, so 0.0 is reported;
                            // black point below allows zero.
                            if (temp <= 0.0)
                            {
                                validation.ReportIncorrectEntryValue(temp.ToString());
                            }
                        }
                    }
                    finally
                    {
                        mEntryWhitePoint.ValidationContext = null;
                    }
                }

                //BlackPoint
                validation.Start(am.bkh(-420746616));
                IList<double> entryBlackPoint = EntryBlackPoint;
                // A missing black point is not reported because the entry is optional.
                if (entryBlackPoint != null)
                {
                    count = entryBlackPoint.Count;
                    if (count != 3)
                    {
                        validation.ReportIncorrectNumberOfEntries(3, count);
                    }

                    try
                    {
                        mEntryBlackPoint.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            double temp = entryBlackPoint[i];

                            // Black point components may be zero but not negative, for example 0,
                            // 0, 0 passes.
                            if (temp < 0.0)
                            {
                                validation.ReportIncorrectEntryValue(temp.ToString());
                            }
                        }
                    }
                    finally
                    {
                        mEntryBlackPoint.ValidationContext = null;
                    }
                }

                //Gamma
                validation.Start(am.bkh(-420772113));
                double? entryGamma = EntryGamma;

                // Gamma here is a single number, not an array; null means absent and only values
                // at or below zero are reported, so 0.0 fails and 1.8 passes.
                if ((entryGamma != null) && (entryGamma <= 0.0))
                {
                    validation.ReportIncorrectEntryValue(entryGamma.ToString());
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown while resolving entries is recorded as a validation report
                // instead of escaping to the caller.
                validation.ReportException(this, ex);
            }
            finally
            {
                // The context is cleared and Finish is called on every path, including the early
                // return when Start declined, so Start and Finish stay paired.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        /// <summary>
        ///Corresponds to the literal PDF name <c>/WhitePoint</c> in the text of the PDF specification version 1.7 where it holds for a CalGrayColorSpaceAttributesElement. Accessing this property will Resolve an Entry in the content Dict as directed by the Handles logic, but not unpack its value.
        ///</summary>
        public IList<double> EntryWhitePoint
        {
            get
            {
                if (mEntryWhitePoint == null)
                {
                    // The lookup runs only while the cache is empty; a missing entry returns null
                    // and is looked up again on the next read.
                    mEntryWhitePoint = GetAtomicArrayElement<double>(am.bkh(-420746597), false, AtomicTypes.Numbers);
                }

                return mEntryWhitePoint;
            }
            set
            {
                // The setter stores whatever SetAtomicArrayElement returns, so the cache always
                // matches the entry now in the dictionary.
                mEntryWhitePoint = SetAtomicArrayElement(am.bkh(-420746597), AtomicTypes.Numbers, mEntryWhitePoint, value);
            }
        }
        /// <summary>
        ///Corresponds to the literal PDF name <c>/BlackPoint</c> in the text of the PDF specification version 1.7 where it holds for a CalGrayColorSpaceAttributesElement. Accessing this property will Resolve an Entry in the content Dict as directed by the Handles logic, but not unpack its value.
        ///</summary>
        public IList<double> EntryBlackPoint
        {
            get
            {
                if (mEntryBlackPoint == null)
                {
                    mEntryBlackPoint = GetAtomicArrayElement<double>(am.bkh(-420746616), false, AtomicTypes.Numbers);
                }

                return mEntryBlackPoint;
            }
            set
            {
                mEntryBlackPoint = SetAtomicArrayElement(am.bkh(-420746616), AtomicTypes.Numbers, mEntryBlackPoint, value);
            }
        }
        /// <summary>
        ///Corresponds to the literal PDF name <c>/Gamma</c> in the text of the PDF specification version 1.7 where it holds for a CalGrayColorSpaceAttributesElement. Accessing this property will Resolve an Entry in the content Dict as directed by the Handles logic, but not unpack its value.
        ///</summary>
        public double? EntryGamma
        {
            get
            {
                // Gamma is read straight from the dictionary each time and is not cached, so
                // ClearCache has nothing to reset for it.
                return GetReal(am.bkh(-420772113));
            }
            set
            {
                SetReal(am.bkh(-420772113), value);
            }
        }
        /// <summary>
        /// Instructs cached properties of the Element to refresh themselves. For example, any Element that exposes access to other Elements via cached properties should clear those caches. This is normally chained through the whole Object structure.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Dropping the cached arrays makes the next property read resolve the dictionary
            // again; without it a changed Atom would be shadowed by stale arrays.
            mEntryWhitePoint = null;
            mEntryBlackPoint = null;
        }
    }
}
