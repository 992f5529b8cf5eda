/*
 * Two element classes wrap dictionary-style entries as typed properties, answer which PDF version
 * each entry key needs, and check the entries during validation. D3DAngularMeasurementElement
 * builds on D3DMeasurementElement. It caches its numeric-array entries and one nested element in
 * protected fields: getters fill these fields on first read, and ClearCache empties them. Its
 * Validate walks the entries in a fixed order and sets ValidationContext only for that walk,
 * reporting missing required keys and out-of-range values; GetRequiredEntries lists the same
 * required keys. D3DAnimationStyleElement is smaller: it accepts only dictionary atoms, caches
 * nothing, and checks four entries. The constructors bind or create the backing object before any
 * property or Validate call uses it.
 */
using System.Collections.Generic;
namespace WebAlvetor.ABCpdf11.Elements
{
    /// <exclude/>
    public class D3DAngularMeasurementElement : D3DMeasurementElement
    {
        /// <exclude/>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryAP;

        /// <exclude/>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryA1;

        /// <exclude/>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryD1;

        /// <exclude/>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryA2;

        /// <exclude/>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryD2;

        /// <exclude/>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryTP;

        /// <exclude/>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryTX;

        /// <exclude/>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryTY;

        /// <exclude/>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryC;

        /// <exclude/>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ProjectionAnnotationElement mEntryS;

        /// <exclude/>
        public D3DAngularMeasurementElement() : base()
        {
        }

        /// <exclude/>
        public D3DAngularMeasurementElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
        {
            // If Assign returns false, construction stops with an ArgumentException, so the caller
            // never receives an instance whose Assign failed.
            if(!Assign(atom, host))
            {
                throw new System.ArgumentException(am.bkh(-420744256));
            }
        }

        /// <exclude/>
        public D3DAngularMeasurementElement(Objects.IndirectObject obj) : this()
        {
            // Same guard as the atom constructor, here for binding to a whole indirect object.
            if(!Assign(obj))
            {
                throw new System.ArgumentException(am.bkh(-420744436));
            }
        }

        /// <exclude/>
        public D3DAngularMeasurementElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Only Indirect and Direct change the flag. Default, or any other option, leaves
            // Indirect at the value it holds after this().
            if(options == CreationOptions.Indirect)
            {
                Indirect = true;
            }

            if(options == CreationOptions.Direct)
            {
                Indirect = false;
            }

            // The new element is created in the relation's Host, not inside the relation itself. A
            // null relation throws a NullReferenceException here.
            Create(relation.Host);
        }

        /// <exclude/>
        public override object Clone()
        {
            // The copy is requested with this instance's current Indirect flag.
            return Element.Clone<D3DAngularMeasurementElement>(this, this.Indirect);
        }

        /// <exclude/>
        internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
        {
            // The base keys come first, then ten more are appended. These ten are the same keys
            // whose absence Validate reports with ReportMissingRequiredEntry: the keys of
            // EntrySubtype, EntryAP, EntryA1, EntryD1, EntryA2, EntryD2, EntryTP, EntryTX, EntryTY
            // and EntryV. When a required entry is added or removed, update both places together.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { am.bkh(-420772616), am.bkh(-420760789), am.bkh(-420804932), am.bkh(-420804939), am.bkh(-420804958), am.bkh(-420804965), am.bkh(-420743405), am.bkh(-420804976), am.bkh(-420804983), am.bkh(-420746856) } );
        }

        /// <exclude/>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Any version the base class knows for the key wins. Only a PDFNone result falls
            // through to the checks below.
            var result = base.GetEntryVersion(entry);
            if(result != PDFVersion.PDFNone)
            {
                return result;
            }

            // A null key skips the lookup, and result stays PDFNone from the base call.
            if(entry != null)
            {
                // Keys are narrowed first by length and then by one character, before any full
                // string comparison. A key that no branch matches keeps PDFNone.
                int h = entry.Length;
                switch(h)
                {
                    case 2:
                        // Two-character keys are grouped by their second character. Under '1', for
                        // example, the keys used by EntryA1, EntryD1 and EntryN1 are each compared
                        // in full.
                        switch(entry[1])
                        {
                            case '1':
                                {
                                    if(entry == am.bkh(-420804932))
                                    {
                                        result = PDFVersion.PDF17Extension3;
                                    }
                                    else if(entry == am.bkh(-420804939))
                                    {
                                        result = PDFVersion.PDF17Extension3;
                                    }
                                    else if(entry == am.bkh(-420804986))
                                    {
                                        result = PDFVersion.PDF17Extension3;
                                    }
                                    break;
                                }

                            // Under '2': the keys of EntryA2, EntryD2 and EntryN2.
                            case '2':
                                {
                                    if(entry == am.bkh(-420804958))
                                    {
                                        result = PDFVersion.PDF17Extension3;
                                    }
                                    else if(entry == am.bkh(-420804965))
                                    {
                                        result = PDFVersion.PDF17Extension3;
                                    }
                                    else if(entry == am.bkh(-420804865))
                                    {
                                        result = PDFVersion.PDF17Extension3;
                                    }
                                    break;
                                }

                            // Under 'P': the keys of EntryAP and EntryTP.
                            case 'P':
                                {
                                    if(entry == am.bkh(-420760789))
                                    {
                                        result = PDFVersion.PDF17Extension3;
                                    }
                                    else if(entry == am.bkh(-420743405))
                                    {
                                        result = PDFVersion.PDF17Extension3;
                                    }
                                    break;
                                }

                            // Under 'X' and 'Y': the keys of EntryTX and EntryTY, each compared in
                            // full.
                            case 'X':
                                {
                                    if(entry == am.bkh(-420804976))
                                    {
                                        result = PDFVersion.PDF17Extension3;
                                    }
                                    break;
                                }

                            case 'Y':
                                {
                                    if(entry == am.bkh(-420804983))
                                    {
                                        result = PDFVersion.PDF17Extension3;
                                    }
                                    break;
                                }

                            // The keys of EntryTS, EntryUT and EntryDR sit under 'S', 'T' and 'R'
                            // respectively.
                            case 'S':
                                {
                                    if(entry == am.bkh(-420804876))
                                    {
                                        result = PDFVersion.PDF17Extension3;
                                    }
                                    break;
                                }

                            case 'T':
                                {
                                    if(entry == am.bkh(-420804883))
                                    {
                                        result = PDFVersion.PDF17Extension3;
                                    }
                                    break;
                                }

                            case 'R':
                                {
                                    if(entry == am.bkh(-420804902))
                                    {
                                        result = PDFVersion.PDF17Extension3;
                                    }
                                    break;
                                }
                        }

                        break;
                    case 1:
                        // A one-character key is fully determined by its character, so these cases
                        // make no string comparison. Any key of length one that is C, P, S or V
                        // gets PDF17Extension3.
                        switch(entry[0])
                        {
                            case 'C':
                                {
                                    result = PDFVersion.PDF17Extension3;
                                    break;
                                }

                            case 'P':
                                {
                                    result = PDFVersion.PDF17Extension3;
                                    break;
                                }

                            case 'S':
                                {
                                    result = PDFVersion.PDF17Extension3;
                                    break;
                                }

                            case 'V':
                                {
                                    result = PDFVersion.PDF17Extension3;
                                    break;
                                }
                        }

                        break;
                    case 4:
                        // The only four-character key recognised here is the one Validate checks
                        // in its Type region.
                        if(entry == am.bkh(-420760090))
                        {
                            result = PDFVersion.PDF17Extension3;
                        }
                        break;
                    case 7:
                        // The only seven-character key recognised here is the one used for
                        // Subtype, which is also the first required key in GetRequiredEntries.
                        if(entry == am.bkh(-420772616))
                        {
                            result = PDFVersion.PDF17Extension3;
                        }
                        break;
                }
            }

            // Every key matched above maps to PDF17Extension3; every other key returns PDFNone.
            return result;
        }

        /// <exclude/>
        public override void Validate(Validation validation)
        {
            // The whole walk is wrapped so that any exception is passed to ReportException instead
            // of escaping. The finally block clears ValidationContext and calls Finish on every
            // path, including the early return when Start(this) fails.
            try
            {
                // A false Start skips all checks. Because the return happens inside the try,
                // Finish is still called for this element.
                if(!validation.Start(this))
                {
                    return;
                }

                // The base entries are validated before ValidationContext is assigned here.
                base.Validate(validation);
                ValidationContext = validation;
                #region Entry Type
                // Each region calls validation.Start with the key it checks, and only then reads
                // the value and makes any Report calls for it.
                validation.Start(am.bkh(-420760090));

                var _entryType = this.EntryType;
                // Type is optional: null passes, and any other value must equal the one accepted
                // value.
                if(_entryType != am.bkh(-420804909) && _entryType != null)
                {
                    validation.ReportIncorrectEntryValue(_entryType);
                }
                #endregion

                #region Entry Subtype
                validation.Start(am.bkh(-420772616));

                var _entrySubtype = this.EntrySubtype;
                // Subtype is required. A null value gets only the missing-entry report, because
                // the value test below skips null.
                if(_entrySubtype == null)
                {
                    validation.ReportMissingRequiredEntry();
                }

                if(_entrySubtype != am.bkh(-420804925) && _entrySubtype != null)
                {
                    validation.ReportIncorrectEntryValue(_entrySubtype);
                }
                #endregion

                #region Entry AP
                validation.Start(am.bkh(-420760789));

                var _entryAP = this.EntryAP;
                // AP is required. The getter also fills mEntryAP, so when _entryAP is non-null it
                // is the same object as mEntryAP, and setting that object's ValidationContext is
                // valid.
                if(_entryAP == null)
                {
                    validation.ReportMissingRequiredEntry();
                }

                if(_entryAP != null)
                {
                    var _count = _entryAP.Count;
                    // Each item is read while the array carries this element's ValidationContext.
                    // The finally block resets it even if a read throws, before the outer catch
                    // reports the exception. An empty array runs no reads and raises no report.
                    try
                    {
                        mEntryAP.ValidationContext = ValidationContext;
                        for(int i = 0; i < _count; ++i)
                        {
                            double item = _entryAP[i];
                        }
                    }
                    finally
                    {
                        mEntryAP.ValidationContext = null;
                    }
                }
                #endregion

                #region Entry A1
                validation.Start(am.bkh(-420804932));

                // A1 follows the same pattern as AP: it is required, and each item is read under
                // the array's ValidationContext.
                var _entryA1 = this.EntryA1;
                if(_entryA1 == null)
                {
                    validation.ReportMissingRequiredEntry();
                }

                if(_entryA1 != null)
                {
                    var _count = _entryA1.Count;
                    try
                    {
                        mEntryA1.ValidationContext = ValidationContext;
                        for(int i = 0; i < _count; ++i)
                        {
                            double item = _entryA1[i];
                        }
                    }
                    finally
                    {
                        mEntryA1.ValidationContext = null;
                    }
                }
                #endregion

                #region Entry D1
                validation.Start(am.bkh(-420804939));

                // D1 is required and is checked the same way as AP.
                var _entryD1 = this.EntryD1;
                if(_entryD1 == null)
                {
                    validation.ReportMissingRequiredEntry();
                }

                if(_entryD1 != null)
                {
                    var _count = _entryD1.Count;
                    try
                    {
                        mEntryD1.ValidationContext = ValidationContext;
                        for(int i = 0; i < _count; ++i)
                        {
                            double item = _entryD1[i];
                        }
                    }
                    finally
                    {
                        mEntryD1.ValidationContext = null;
                    }
                }
                #endregion

                #region Entry N1
                validation.Start(am.bkh(-420804986));

                // N1 is optional. It is only read; no value rule applies.
                var _entryN1 = this.EntryN1;
                #endregion

                #region Entry A2
                validation.Start(am.bkh(-420804958));

                // A2 is required and is checked the same way as AP.
                var _entryA2 = this.EntryA2;
                if(_entryA2 == null)
                {
                    validation.ReportMissingRequiredEntry();
                }

                if(_entryA2 != null)
                {
                    var _count = _entryA2.Count;
                    try
                    {
                        mEntryA2.ValidationContext = ValidationContext;
                        for(int i = 0; i < _count; ++i)
                        {
                            double item = _entryA2[i];
                        }
                    }
                    finally
                    {
                        mEntryA2.ValidationContext = null;
                    }
                }
                #endregion

                #region Entry D2
                validation.Start(am.bkh(-420804965));

                // D2 is required and is checked the same way as AP.
                var _entryD2 = this.EntryD2;
                if(_entryD2 == null)
                {
                    validation.ReportMissingRequiredEntry();
                }

                if(_entryD2 != null)
                {
                    var _count = _entryD2.Count;
                    try
                    {
                        mEntryD2.ValidationContext = ValidationContext;
                        for(int i = 0; i < _count; ++i)
                        {
                            double item = _entryD2[i];
                        }
                    }
                    finally
                    {
                        mEntryD2.ValidationContext = null;
                    }
                }
                #endregion

                #region Entry N2
                validation.Start(am.bkh(-420804865));

                // N2 is optional and is only read.
                var _entryN2 = this.EntryN2;
                #endregion

                #region Entry TP
                validation.Start(am.bkh(-420743405));

                // TP is required and is checked the same way as AP.
                var _entryTP = this.EntryTP;
                if(_entryTP == null)
                {
                    validation.ReportMissingRequiredEntry();
                }

                if(_entryTP != null)
                {
                    var _count = _entryTP.Count;
                    try
                    {
                        mEntryTP.ValidationContext = ValidationContext;
                        for(int i = 0; i < _count; ++i)
                        {
                            double item = _entryTP[i];
                        }
                    }
                    finally
                    {
                        mEntryTP.ValidationContext = null;
                    }
                }
                #endregion

                #region Entry TX
                validation.Start(am.bkh(-420804976));

                // TX is required and is checked the same way as AP.
                var _entryTX = this.EntryTX;
                if(_entryTX == null)
                {
                    validation.ReportMissingRequiredEntry();
                }

                if(_entryTX != null)
                {
                    var _count = _entryTX.Count;
                    try
                    {
                        mEntryTX.ValidationContext = ValidationContext;
                        for(int i = 0; i < _count; ++i)
                        {
                            double item = _entryTX[i];
                        }
                    }
                    finally
                    {
                        mEntryTX.ValidationContext = null;
                    }
                }
                #endregion

                #region Entry TY
                validation.Start(am.bkh(-420804983));

                // TY is required and is checked the same way as AP.
                var _entryTY = this.EntryTY;
                if(_entryTY == null)
                {
                    validation.ReportMissingRequiredEntry();
                }

                if(_entryTY != null)
                {
                    var _count = _entryTY.Count;
                    try
                    {
                        mEntryTY.ValidationContext = ValidationContext;
                        for(int i = 0; i < _count; ++i)
                        {
                            double item = _entryTY[i];
                        }
                    }
                    finally
                    {
                        mEntryTY.ValidationContext = null;
                    }
                }
                #endregion

                #region Entry TS
                validation.Start(am.bkh(-420804876));

                // TS is optional. It is read with no range check.
                var _entryTS = this.EntryTS;
                #endregion

                #region Entry C
                validation.Start(am.bkh(-420743548));

                var _entryC = this.EntryC;
                // C is optional. When present it must hold exactly three numbers, each from 0 to 1
                // inclusive. For example, {0.2, 1.5} reports a count of 2 against 3 and also
                // reports 1.5 as incorrect; 0 and 1 themselves pass. A wrong count does not stop
                // the per-item checks.
                if(_entryC != null)
                {
                    var _count = _entryC.Count;
                    if(_count != 3)
                    {
                        validation.ReportIncorrectNumberOfEntries(3, _count);
                    }

                    try
                    {
                        mEntryC.ValidationContext = ValidationContext;
                        for(int i = 0; i < _count; ++i)
                        {
                            double item = _entryC[i];
                            if(item < 0d)
                            {
                                validation.ReportIncorrectEntryValue(item.ToString());
                            }

                            if(item > 1d)
                            {
                                validation.ReportIncorrectEntryValue(item.ToString());
                            }
                        }
                    }
                    finally
                    {
                        mEntryC.ValidationContext = null;
                    }
                }
                #endregion

                #region Entry V
                validation.Start(am.bkh(-420746856));

                var _entryV = this.EntryV;
                // V is required. A value with no HasValue counts as missing, and there is no range
                // check.
                if(!_entryV.HasValue)
                {
                    validation.ReportMissingRequiredEntry();
                }
                #endregion

                #region Entry P
                validation.Start(am.bkh(-420773322));

                // P, UT and DR below are optional and are only read.
                var _entryP = this.EntryP;
                #endregion

                #region Entry UT
                validation.Start(am.bkh(-420804883));

                var _entryUT = this.EntryUT;
                #endregion

                #region Entry DR
                validation.Start(am.bkh(-420804902));

                var _entryDR = this.EntryDR;
                #endregion

                #region Entry S
                validation.Start(am.bkh(-420750033));

                var _entryS = this.EntryS;
                // S is optional. When present it must be an indirect object, so a null Ref is
                // reported. The nested element is then validated with the same validation object,
                // so its reports join this run.
                if(_entryS != null)
                {
                    if(_entryS.Ref == null && ValidationContext != null)
                    {
                        ValidationContext.ReportNotIndirectObject();
                    }

                    _entryS.Validate(validation);
                }
                #endregion
            }
            catch(System.Exception ex)
            {
                // An exception ends the walk at the region that threw. The remaining regions are
                // skipped and the exception is recorded against this element.
                validation.ReportException(this, ex);
            }
            finally
            {
                // The context is cleared before Finish, so property reads after validation run
                // without it.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <exclude/>
        public System.Collections.Generic.IList<double> EntryAP
        {
            get
            {
                // On the first read the array wrapper is fetched and cached in mEntryAP. Later
                // reads return that same instance until the setter replaces it or ClearCache
                // empties the field. Validate relies on this, because it uses mEntryAP right after
                // calling the getter.
                if(mEntryAP == null)
                {
                    mEntryAP = this.GetAtomicArrayElement<double>(am.bkh(-420760789), false, AtomicTypes.Numbers);
                }

                return mEntryAP;
            }

            set
            {
                // The setter receives the cached wrapper together with the new value. The field
                // then holds whatever SetAtomicArrayElement returns, replacing the cached wrapper.
                mEntryAP = this.SetAtomicArrayElement<double>(am.bkh(-420760789), AtomicTypes.Numbers, mEntryAP, value);
            }
        }

        /// <exclude/>
        public System.Collections.Generic.IList<double> EntryA1
        {
            get
            {
                // Same lazy caching as EntryAP, in mEntryA1.
                if(mEntryA1 == null)
                {
                    mEntryA1 = this.GetAtomicArrayElement<double>(am.bkh(-420804932), false, AtomicTypes.Numbers);
                }

                return mEntryA1;
            }

            set
            {
                mEntryA1 = this.SetAtomicArrayElement<double>(am.bkh(-420804932), AtomicTypes.Numbers, mEntryA1, value);
            }
        }

        /// <exclude/>
        public System.Collections.Generic.IList<double> EntryD1
        {
            get
            {
                // Same lazy caching as EntryAP, in mEntryD1.
                if(mEntryD1 == null)
                {
                    mEntryD1 = this.GetAtomicArrayElement<double>(am.bkh(-420804939), false, AtomicTypes.Numbers);
                }

                return mEntryD1;
            }

            set
            {
                mEntryD1 = this.SetAtomicArrayElement<double>(am.bkh(-420804939), AtomicTypes.Numbers, mEntryD1, value);
            }
        }

         /// <exclude/>
        public string EntryN1
        {
            get
            {
                // N1 has no cache field. Each get reads the entry again, so ClearCache has nothing
                // to reset for it.
                return this.GetString(am.bkh(-420804986));
            }

            set
            {
                this.SetString(am.bkh(-420804986), value);
            }
        }

        /// <exclude/>
        public System.Collections.Generic.IList<double> EntryA2
        {
            get
            {
                // Same lazy caching as EntryAP, in mEntryA2.
                if(mEntryA2 == null)
                {
                    mEntryA2 = this.GetAtomicArrayElement<double>(am.bkh(-420804958), false, AtomicTypes.Numbers);
                }

                return mEntryA2;
            }

            set
            {
                mEntryA2 = this.SetAtomicArrayElement<double>(am.bkh(-420804958), AtomicTypes.Numbers, mEntryA2, value);
            }
        }

        /// <exclude/>
        public System.Collections.Generic.IList<double> EntryD2
        {
            get
            {
                // Same lazy caching as EntryAP, in mEntryD2.
                if(mEntryD2 == null)
                {
                    mEntryD2 = this.GetAtomicArrayElement<double>(am.bkh(-420804965), false, AtomicTypes.Numbers);
                }

                return mEntryD2;
            }

            set
            {
                mEntryD2 = this.SetAtomicArrayElement<double>(am.bkh(-420804965), AtomicTypes.Numbers, mEntryD2, value);
            }
        }

         /// <exclude/>
        public string EntryN2
        {
            get
            {
                // N2 is read fresh each time, like N1.
                return this.GetString(am.bkh(-420804865));
            }

            set
            {
                this.SetString(am.bkh(-420804865), value);
            }
        }

        /// <exclude/>
        public System.Collections.Generic.IList<double> EntryTP
        {
            get
            {
                // Same lazy caching as EntryAP, in mEntryTP.
                if(mEntryTP == null)
                {
                    mEntryTP = this.GetAtomicArrayElement<double>(am.bkh(-420743405), false, AtomicTypes.Numbers);
                }

                return mEntryTP;
            }

            set
            {
                mEntryTP = this.SetAtomicArrayElement<double>(am.bkh(-420743405), AtomicTypes.Numbers, mEntryTP, value);
            }
        }

        /// <exclude/>
        public System.Collections.Generic.IList<double> EntryTX
        {
            get
            {
                // Same lazy caching as EntryAP, in mEntryTX.
                if(mEntryTX == null)
                {
                    mEntryTX = this.GetAtomicArrayElement<double>(am.bkh(-420804976), false, AtomicTypes.Numbers);
                }

                return mEntryTX;
            }

            set
            {
                mEntryTX = this.SetAtomicArrayElement<double>(am.bkh(-420804976), AtomicTypes.Numbers, mEntryTX, value);
            }
        }

        /// <exclude/>
        public System.Collections.Generic.IList<double> EntryTY
        {
            get
            {
                // Same lazy caching as EntryAP, in mEntryTY.
                if(mEntryTY == null)
                {
                    mEntryTY = this.GetAtomicArrayElement<double>(am.bkh(-420804983), false, AtomicTypes.Numbers);
                }

                return mEntryTY;
            }

            set
            {
                mEntryTY = this.SetAtomicArrayElement<double>(am.bkh(-420804983), AtomicTypes.Numbers, mEntryTY, value);
            }
        }

         /// <exclude/>
        public double? EntryTS
        {
            get
            {
                // TS is read as a nullable real each time and is never cached.
                return this.GetReal(am.bkh(-420804876));
            }

            set
            {
                this.SetReal(am.bkh(-420804876), value);
            }
        }

        /// <exclude/>
        public System.Collections.Generic.IList<double> EntryC
        {
            get
            {
                if(mEntryC == null)
                {
                    // Same lazy caching as EntryAP, in mEntryC. Validate expects three items, each
                    // from 0 to 1.
                    mEntryC = this.GetAtomicArrayElement<double>(am.bkh(-420743548), false, AtomicTypes.Numbers);
                }

                return mEntryC;
            }

            set
            {
                mEntryC = this.SetAtomicArrayElement<double>(am.bkh(-420743548), AtomicTypes.Numbers, mEntryC, value);
            }
        }

         /// <exclude/>
        public double? EntryV
        {
            get
            {
                // V is read uncached as a nullable real. Validate reports it as missing when
                // HasValue is false.
                return this.GetReal(am.bkh(-420746856));
            }

            set
            {
                this.SetReal(am.bkh(-420746856), value);
            }
        }

         /// <exclude/>
        public int? EntryP
        {
            get
            {
                // P is read uncached as a nullable integer.
                return this.GetNum(am.bkh(-420773322));
            }

            set
            {
                this.SetNum(am.bkh(-420773322), value);
            }
        }

         /// <exclude/>
        public string EntryUT
        {
            get
            {
                return this.GetString(am.bkh(-420804883));
            }

            set
            {
                this.SetString(am.bkh(-420804883), value);
            }
        }

         /// <exclude/>
        public bool? EntryDR
        {
            get
            {
                // DR is read uncached as a nullable boolean.
                return this.GetBool(am.bkh(-420804902));
            }

            set
            {
                this.SetBool(am.bkh(-420804902), value);
            }
        }

        /// <exclude/>
        public ProjectionAnnotationElement EntryS
        {
            get
            {
                if(mEntryS == null)
                {
                    // The nested element is cached in mEntryS after the first read. Validate
                    // requires it to have a Ref, meaning an indirect object.
                    mEntryS = this.GetElement<ProjectionAnnotationElement>(am.bkh(-420750033), true, null);
                }

                return mEntryS;
            }

            set
            {
                // The field takes whatever SetElement returns, so the cache follows the value just
                // stored.
                mEntryS = this.SetElement<ProjectionAnnotationElement>(am.bkh(-420750033), true, null, value);
            }
        }

        /// <exclude/>
        public override void ClearCache()
        {
            // The base cache is cleared first, then all ten cached fields are nulled so that the
            // next get reads them again. Scalar entries have no field here. Any new cached
            // property needs its own line in this method.
            base.ClearCache();
            mEntryAP = null;
            mEntryA1 = null;
            mEntryD1 = null;
            mEntryA2 = null;
            mEntryD2 = null;
            mEntryTP = null;
            mEntryTX = null;
            mEntryTY = null;
            mEntryC = null;
            mEntryS = null;
        }
    }

    /// <exclude/>
    public class D3DAnimationStyleElement : Element
    {
        /// <exclude/>
        public D3DAnimationStyleElement() : base()
        {
        }

        /// <exclude/>
        public D3DAnimationStyleElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
        {
            // Fails construction when Assign returns false; the Assign override below also rejects
            // non-dictionary atoms.
            if(!Assign(atom, host))
            {
                throw new System.ArgumentException(am.bkh(-420744256));
            }
        }

        /// <exclude/>
        public D3DAnimationStyleElement(Objects.IndirectObject obj) : this()
        {
            // Same guard, for binding to an indirect object.
            if(!Assign(obj))
            {
                throw new System.ArgumentException(am.bkh(-420744436));
            }
        }

        /// <exclude/>
        public D3DAnimationStyleElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Only Indirect and Direct change the flag; Default leaves it as it is after this().
            if(options == CreationOptions.Indirect)
            {
                Indirect = true;
            }

            if(options == CreationOptions.Direct)
            {
                Indirect = false;
            }

            Create(relation.Host);
        }

        /// <exclude/>
        public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
        {
            // The atom is accepted only if base.Assign succeeds and the bound atom is a DictAtom.
            // Because && short-circuits, the type test runs only after the base call returns true.
            // A non-dictionary atom makes the atom constructor throw.
            return base.Assign(atom, host) && this.Atom is Atoms.DictAtom;
        }

        /// <exclude/>
        public override object Clone()
        {
            // The copy is requested with the current Indirect flag.
            return Element.Clone<D3DAnimationStyleElement>(this, this.Indirect);
        }

        /// <exclude/>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base class's answer takes precedence; only PDFNone falls through.
            var result = base.GetEntryVersion(entry);
            if(result != PDFVersion.PDFNone)
            {
                return result;
            }

            // The four keys this class checks in Validate (Type, Subtype, PC and TM) all map to
            // PDF10. Any other key stays PDFNone.
            if(entry == am.bkh(-420760090))
            {
                result = PDFVersion.PDF10;
            }
            else if(entry == am.bkh(-420772616))
            {
                result = PDFVersion.PDF10;
            }
            else if(entry == am.bkh(-420743732))
            {
                result = PDFVersion.PDF10;
            }
            else if(entry == am.bkh(-420805063))
            {
                result = PDFVersion.PDF10;
            }

            return result;
        }

        /// <exclude/>
        public override void Validate(Validation validation)
        {
            try
            {
                // As in the angular class, an early return here still reaches Finish in the
                // finally block.
                if(!validation.Start(this))
                {
                    return;
                }

                base.Validate(validation);
                ValidationContext = validation;
                #region Entry Type
                validation.Start(am.bkh(-420760090));

                var _entryType = this.EntryType;
                // Type is optional: null passes, and otherwise only one value is accepted.
                if(_entryType != am.bkh(-420805066) && _entryType != null)
                {
                    validation.ReportIncorrectEntryValue(_entryType);
                }
                #endregion

                #region Entry Subtype
                validation.Start(am.bkh(-420772616));

                var _entrySubtype = this.EntrySubtype;
                // Subtype is optional: null passes, and otherwise it must be one of three accepted
                // values. Unlike the angular class, there is no missing-entry report.
                if(_entrySubtype != am.bkh(-420746559) && _entrySubtype != am.bkh(-420805095) && _entrySubtype != am.bkh(-420805110) && _entrySubtype != null)
                {
                    validation.ReportIncorrectEntryValue(_entrySubtype);
                }
                #endregion

                #region Entry PC
                validation.Start(am.bkh(-420743732));

                // PC is only read; no rule applies.
                var _entryPC = this.EntryPC;
                #endregion

                #region Entry TM
                validation.Start(am.bkh(-420805063));

                var _entryTM = this.EntryTM;
                // This is a lifted comparison on double?, so a null TM compares false and a
                // missing TM raises no report. A TM of 0 or -2.5 is reported, while 0.5 passes.
                if(_entryTM <= 0d)
                {
                    validation.ReportIncorrectEntryValue(_entryTM.ToString());
                }
                #endregion
            }
            catch(System.Exception ex)
            {
                // Any exception is recorded against this element, and the remaining checks are
                // skipped.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

         /// <exclude/>
        public string EntryType
        {
            get
            {
                // Type is read as a name each time, with no cache.
                return this.GetName(am.bkh(-420760090));
            }

            set
            {
                this.SetName(am.bkh(-420760090), value);
            }
        }

         /// <exclude/>
        public string EntrySubtype
        {
            get
            {
                // Subtype is read as a name each time, with no cache.
                return this.GetName(am.bkh(-420772616));
            }

            set
            {
                this.SetName(am.bkh(-420772616), value);
            }
        }

         /// <exclude/>
        public int? EntryPC
        {
            get
            {
                // PC is read uncached as a nullable integer.
                return this.GetNum(am.bkh(-420743732));
            }

            set
            {
                this.SetNum(am.bkh(-420743732), value);
            }
        }

         /// <exclude/>
        public double? EntryTM
        {
            get
            {
                // TM is read uncached as a nullable real. Validate rejects values of zero or
                // below.
                return this.GetReal(am.bkh(-420805063));
            }

            set
            {
                this.SetReal(am.bkh(-420805063), value);
            }
        }

        /// <exclude/>
        public override void ClearCache()
        {
            // This class keeps no cached fields, so only the base cache is cleared.
            base.ClearCache();
        }
    }
}
