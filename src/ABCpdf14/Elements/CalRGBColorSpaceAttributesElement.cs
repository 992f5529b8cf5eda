namespace WebAlvetor.ABCpdf14.Elements
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    using WebAlvetor.ABCpdf14.Atoms;
    using WebAlvetor.ABCpdf14.Objects;

    ///<summary>
    ///Produced automatically from ISO 32000-1:2008, Table 63 - Entries in a CalRGB colour space dictionary.
    ///</summary>
    public class CalRGBColorSpaceAttributesElement : Element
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
        /// Underlying field for Entry.Gamma
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryGamma = null;
        /// <summary>
        /// Underlying field for Entry.Matrix
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryMatrix = null;
        /// <summary>
        /// Sets up an empty CalRGBColorSpaceAttributesElement.
        /// </summary>
        public CalRGBColorSpaceAttributesElement()
        {
        }
        /// <summary>
        /// Sets up a CalRGBColorSpaceAttributesElement based on an existing Atom.
        /// </summary>
        /// <param name="atom">The Atom on which this Element will be based. An ArgumentException will be thrown if the Atom cannot be interpreted as this type of Element. Pass <see langword="null"/> to create an empty Element, which may be end up as a direct or indirect Object.</param>
        /// <param name="host">This should almost always be the IndirectObject containing the Atom, and will be required to interpret the Element if it contains any indirect references. If the Atom argument is <see langword="null"/>, this argument determines whether the empty Element will end up as a direct or indirect Object (<see langword="null"/> means direct).</param>
        public CalRGBColorSpaceAttributesElement(Atom atom, IndirectObject host) : this()
        {
            // Throws when Assign rejects the Atom, so a constructed element is always backed by a
            // dictionary.
            if (!Assign(atom, host))
            {
                throw (new ArgumentException(am.bkh(-420744256)));
            }
        }
        /// <summary>
        /// Sets up a CalRGBColorSpaceAttributesElement based on an existing IndirectObject.
        /// </summary>
        /// <param name="obj">The IndirectObject on which this Element will be based. An ArgumentException will be thrown if the Atom it contains (as <c>obj.Atom</c>) cannot be interpreted as this type of Element.</param>
        public CalRGBColorSpaceAttributesElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw (new ArgumentException(am.bkh(-420744436)));
            }
        }
        /// <summary>
        /// Sets up a CalRGBColorSpaceAttributesElement based on an existing Element. This will create a new indirect Object
        /// unless the Object containing the Element is direct. It will also throw an ArgumentException
        /// if the Relation contains an invalid Atom for this Element, but since this is almost always
        /// created dynamically after a Resolve operation, this is very unlikely.
        /// </summary>
        /// <param name="relation">The Element from which the Object containing the Element that will host the new one will be taken.</param>
        /// <param name="options">This affects whether the new CalRGBColorSpaceAttributesElement will live inside an indirect or direct Object. By default (or when <see cref="CreationOptions.Default"/> or <see cref="CreationOptions.Infer"/> are used) the <paramref name="options"/> argument is ignored and the Element will be created in the same sort of Object as the Element based on which it is being created. If you specify <see cref="CreationOptions.Indirect"/>, it will always be indirect, and if you specify <see cref="CreationOptions.Direct"/>, it will always be direct.</param>
        public CalRGBColorSpaceAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Only Indirect and Direct override the inherited setting; other options leave it
            // unchanged.
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }

            // relation must not be null, since its Host is read before creation.
            Create(relation.Host);
        }
        /// <summary>
        /// Lets an existing CalRGBColorSpaceAttributesElement take on a new Atom.
        /// </summary>
        /// <param name="atom">The Atom on which the existing Element will now be based. In this case false is returned if the Atom cannot be interpreted as this type of Element. Pass <see langword="null"/> to clear up all the content and structure associated with the existing Element if any.</param>
        /// <param name="host">This should almost always be the IndirectObject containing the Atom, and will be required to interpret the Element if it contains any indirect references. If the Atom argument is <see langword="null"/>, this argument determines whether the empty Element will end up as a direct or indirect Object (<see langword="null"/> means direct).</param>
        /// <returns>Indicates success.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The base assignment must succeed and leave a DictAtom, because all four entries are
            // read by key.
            return (base.Assign(atom, host) && Atom is DictAtom);
        }
        /// <summary>
        /// Produces a complete (and if necessary new) Object graph that has an identical content to this CalRGBColorSpaceAttributesElement, but belongs to a different <see cref="Doc"/>.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override object Clone()
        {
            // The clone keeps the same direct or indirect kind as this element.
            return Clone<CalRGBColorSpaceAttributesElement>(this, Indirect);
        }
        /// <summary>
        /// Lists any required child Elements (those it is invalid not to have).
        /// </summary>
        /// <param name="entries">Entries will be added to this list</param>
        internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Only the white point is required; black point, gamma and matrix are checked only
            // when present.
            entries.AddRange(new string[] { am.bkh(-420746597) });
        }

        /// <summary>
        /// Determines the minimum PDF version associated with a given entry. This is usually information recorded in the PDF reference, but not readily accessible from code, so will only be available if it has been coded up.
        /// </summary>
        /// <param name="entry">The entry in question.</param>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion result;

            // Versions from the base class take precedence over the local table.
            result = base.GetEntryVersion(entry);

            if (result != PDFVersion.Unspecified)
            {
                return result;
            }

            // All four keys of this dictionary map to PDF 1.0; any other key stays Unspecified.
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
            else if (entry == am.bkh(-420760978))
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
                // A false Start means this element was already visited, so validation stops at
                // once.
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);

                // now make checks
                ValidationContext = validation;

                //WhitePoint
                validation.Start(am.bkh(-420746597));
                // Reading the property fills mEntryWhitePoint, which the loop below relies on when
                // it sets the array's context.
                IList<double> entryWhitePoint = EntryWhitePoint;
                if (entryWhitePoint == null)
                {
                    validation.ReportMissingRequiredEntry();
                }

                // count is reused by each of the array checks that follow.
                int count = 0;

                if (entryWhitePoint != null)
                {
                    count = entryWhitePoint.Count;
                    if (count != 3)
                    {
                        validation.ReportIncorrectNumberOfEntries(3, count);
                    }

                    try
                    {
                        mEntryWhitePoint.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            double temp = entryWhitePoint[i];

                            // White point components must be strictly positive; zero is reported.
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

                            // Black point components may be zero but not negative.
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
                // Unlike CalGray, gamma here is an array with one value per component, so three
                // items are expected.
                IList<double> entryGamma = EntryGamma;

                if (entryGamma != null)
                {
                    count = entryGamma.Count;
                    if (count != 3)
                    {
                        validation.ReportIncorrectNumberOfEntries(3, count);
                    }

                    try
                    {
                        mEntryGamma.ValidationContext = ValidationContext;
                        // Each gamma item is only read, not range-checked; reading still goes
                        // through the array element while its context is set.
                        for (int i = 0; i < count; i++)
                        {
                            double temp = entryGamma[i];
                        }
                    }
                    finally
                    {
                        mEntryGamma.ValidationContext = null;
                    }
                }

                //Matrix
                validation.Start(am.bkh(-420760978));
                IList<double> entryMatrix = EntryMatrix;
                if (entryMatrix != null)
                {
                    count = entryMatrix.Count;
                    // The matrix must hold nine numbers, three rows of three; any other count is
                    // reported.
                    if (count != 9)
                    {
                        validation.ReportIncorrectNumberOfEntries(9, count);
                    }

                    try
                    {
                        mEntryMatrix.ValidationContext = ValidationContext;
                        // Matrix items are read but not range-checked; any exception from a read
                        // is caught and reported below.
                        for (int i = 0; i < count; i++)
                        {
                            double temp = entryMatrix[i];
                        }
                    }
                    finally
                    {
                        mEntryMatrix.ValidationContext = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions raised while resolving entries become validation reports instead of
                // propagating.
                validation.ReportException(this, ex);
            }
            finally
            {
                // Runs on every path so each Start is matched by Finish.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        /// <summary>
        ///Corresponds to the literal PDF name <c>/WhitePoint</c> in the text of the PDF specification version 1.7 where it holds for a CalRGBColorSpaceAttributesElement. Accessing this property will Resolve an Entry in the content Dict as directed by the Handles logic, but not unpack its value.
        ///</summary>
        public IList<double> EntryWhitePoint
        {
            get
            {
                if (mEntryWhitePoint == null)
                {
                    // Looked up only while the cache is empty; an absent entry stays null and is
                    // retried on each read.
                    mEntryWhitePoint = GetAtomicArrayElement<double>(am.bkh(-420746597), false, AtomicTypes.Numbers);
                }

                return mEntryWhitePoint;
            }
            set
            {
                // The returned element replaces the cache so reads match the new entry.
                mEntryWhitePoint = SetAtomicArrayElement(am.bkh(-420746597), AtomicTypes.Numbers, mEntryWhitePoint, value);
            }
        }
        /// <summary>
        ///Corresponds to the literal PDF name <c>/BlackPoint</c> in the text of the PDF specification version 1.7 where it holds for a CalRGBColorSpaceAttributesElement. Accessing this property will Resolve an Entry in the content Dict as directed by the Handles logic, but not unpack its value.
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
        ///Corresponds to the literal PDF name <c>/Gamma</c> in the text of the PDF specification version 1.7 where it holds for a CalRGBColorSpaceAttributesElement. Accessing this property will Resolve an Entry in the content Dict as directed by the Handles logic, but not unpack its value.
        ///</summary>
        public IList<double> EntryGamma
        {
            get
            {
                if (mEntryGamma == null)
                {
                    // Cached like the other arrays; ClearCache must reset it too or a replaced
                    // Atom would leave stale values.
                    mEntryGamma = GetAtomicArrayElement<double>(am.bkh(-420772113), false, AtomicTypes.Numbers);
                }

                return mEntryGamma;
            }
            set
            {
                mEntryGamma = SetAtomicArrayElement(am.bkh(-420772113), AtomicTypes.Numbers, mEntryGamma, value);
            }
        }
        /// <summary>
        ///Corresponds to the literal PDF name <c>/Matrix</c> in the text of the PDF specification version 1.7 where it holds for a CalRGBColorSpaceAttributesElement. Accessing this property will Resolve an Entry in the content Dict as directed by the Handles logic, but not unpack its value.
        ///</summary>
        public IList<double> EntryMatrix
        {
            get
            {
                if (mEntryMatrix == null)
                {
                    mEntryMatrix = GetAtomicArrayElement<double>(am.bkh(-420760978), false, AtomicTypes.Numbers);
                }

                return mEntryMatrix;
            }
            set
            {
                // The setter stores the returned element so the cache and the dictionary agree.
                mEntryMatrix = SetAtomicArrayElement(am.bkh(-420760978), AtomicTypes.Numbers, mEntryMatrix, value);
            }
        }
        /// <summary>
        /// Instructs cached properties of the Element to refresh themselves. For example, any Element that exposes access to other Elements via cached properties should clear those caches. This is normally chained through the whole Object structure.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // All four caches are reset so the next read resolves against the current Atom.
            mEntryWhitePoint = null;
            mEntryBlackPoint = null;
            mEntryGamma = null;
            mEntryMatrix = null;
        }
    }
}
