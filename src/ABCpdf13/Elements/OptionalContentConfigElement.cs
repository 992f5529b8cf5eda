#if WPF

using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operations;
using WebAlvetor.ABCpdf13.Xps.Serialize;
using WebAlvetor.ABCpdf13.Xps.Xaml;

namespace WebAlvetor.ABCpdf13.Elements
{
    ///<exclude/>
    public class OptionalContentConfigElement : Element
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<OptionalContentGroupElement> mEntryON;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<OptionalContentGroupElement> mEntryOFF;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<String> mEntryIntent;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<UsageApplicationElement> mEntryAS;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryOrder;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryRBGroups;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<OptionalContentGroupElement> mEntryLocked;

        ///<exclude/>
        public OptionalContentConfigElement()
            : base()
        { }

        ///<exclude/>
        public OptionalContentConfigElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }

        ///<exclude/>
        public OptionalContentConfigElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }

        ///<exclude/>
        public OptionalContentConfigElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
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

        ///<exclude/>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        ///<exclude/>
		public override Object Clone()
		{
			return Element.Clone<OptionalContentConfigElement>(this, Indirect);
		}

		///<exclude/>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != 0) return v;

			if (entry == am.bkh(-420805212)) v = PDFVersion.PDF10;
			else if (entry == am.bkh(-420794933)) v = PDFVersion.PDF10;
			else if (entry == am.bkh(-420743930)) v = PDFVersion.PDF10;
			else if (entry == am.bkh(-420796839)) v = PDFVersion.PDF10;
			else if (entry == am.bkh(-420791264)) v = PDFVersion.PDF10;
			else if (entry == am.bkh(-420795116)) v = PDFVersion.PDF10;
			else if (entry == am.bkh(-420796486)) v = PDFVersion.PDF10;
			else if (entry == am.bkh(-420796490)) v = PDFVersion.PDF10;
			else if (entry == am.bkh(-420796511)) v = PDFVersion.PDF10;
			else if (entry == am.bkh(-420796855)) v = PDFVersion.PDF16;
			else if (entry == am.bkh(-420794926)) v = PDFVersion.PDF10;

			return v;
		}

        ///<exclude/>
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
                validation.Start(am.bkh(-420805212));
                String validateEntryName = EntryName;
                validation.Start(am.bkh(-420791264));
                String validateEntryCreator = EntryCreator;
                validation.Start(am.bkh(-420796839));
                String validateEntryBaseState = EntryBaseState;
                if (validateEntryBaseState != am.bkh(-420794926) && validateEntryBaseState != am.bkh(-420794933) && validateEntryBaseState != am.bkh(-420796528) && validateEntryBaseState != null)
                {
                    validation.ReportIncorrectEntryValue(validateEntryBaseState);
                }
                validation.Start(am.bkh(-420794926));
                ArrayElement<OptionalContentGroupElement> validateEntryON = EntryON;
                if (validateEntryON != null)
                {
                    Int32 validateCountON = validateEntryON.Count;
                    try
                    {
                        mEntryON.ValidationContext = ValidationContext;

                        for (Int32 i = 0; i < validateCountON; i++)
                        {
                            OptionalContentGroupElement validateElementON = validateEntryON[i];
                            if (validateElementON != null)
                            {
                                validateElementON.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryON.ValidationContext = null;
                    }
                }
                validation.Start(am.bkh(-420794933));
                ArrayElement<OptionalContentGroupElement> validateEntryOFF = EntryOFF;
                if (validateEntryOFF != null)
                {
                    Int32 validateCountOFF = validateEntryOFF.Count;
                    try
                    {
                        mEntryOFF.ValidationContext = ValidationContext;

                        for (Int32 i = 0; i < validateCountOFF; i++)
                        {
                            OptionalContentGroupElement validateElementOFF = validateEntryOFF[i];
                            if (validateElementOFF != null)
                            {
                                validateElementOFF.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryOFF.ValidationContext = null;
                    }
                }
                validation.Start(am.bkh(-420743930));
                ArrayElement<UsageApplicationElement> validateEntryAS = EntryAS;
                if (validateEntryAS != null)
                {
                    Int32 validateCountAS = validateEntryAS.Count;
                    try
                    {
                        mEntryAS.ValidationContext = ValidationContext;

                        for (Int32 i = 0; i < validateCountAS; i++)
                        {
                            UsageApplicationElement validateElementAS = validateEntryAS[i];
                            if (validateElementAS != null)
                            {
                                validateElementAS.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryAS.ValidationContext = null;
                    }
                }
                validation.Start(am.bkh(-420796486));
                ArrayElement<Element> validateEntryOrder = EntryOrder;
                if (validateEntryOrder != null)
                {
                    Int32 validateCountOrder = validateEntryOrder.Count;
                    try
                    {
                        mEntryOrder.ValidationContext = ValidationContext;

                        for (Int32 i = 0; i < validateCountOrder; i++)
                        {
                            Element validateElementOrder = validateEntryOrder[i];
                            if (validateElementOrder != null)
                            {
                                validateElementOrder.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryOrder.ValidationContext = null;
                    }
                }
                validation.Start(am.bkh(-420796490));
                String validateEntryListMode = EntryListMode;
                if (validateEntryListMode != am.bkh(-420796419) && validateEntryListMode != am.bkh(-420796436) && validateEntryListMode != null)
                {
                    validation.ReportIncorrectEntryValue(validateEntryListMode);
                }
                validation.Start(am.bkh(-420796511));
                ArrayElement<Element> validateEntryRBGroups = EntryRBGroups;
                if (validateEntryRBGroups != null)
                {
                    Int32 validateCountRBGroups = validateEntryRBGroups.Count;
                    try
                    {
                        mEntryRBGroups.ValidationContext = ValidationContext;

                        for (Int32 i = 0; i < validateCountRBGroups; i++)
                        {
                            Element validateElementRBGroups = validateEntryRBGroups[i];
                            if (validateElementRBGroups != null)
                            {
                                validateElementRBGroups.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryRBGroups.ValidationContext = null;
                    }
                }
                validation.Start(am.bkh(-420796855));
                ArrayElement<OptionalContentGroupElement> validateEntryLocked = EntryLocked;
                if (validateEntryLocked != null)
                {
                    Int32 validateCountLocked = validateEntryLocked.Count;
                    try
                    {
                        mEntryLocked.ValidationContext = ValidationContext;

                        for (Int32 i = 0; i < validateCountLocked; i++)
                        {
                            OptionalContentGroupElement validateElementLocked = validateEntryLocked[i];
                            if (validateElementLocked != null)
                            {
                                validateElementLocked.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryLocked.ValidationContext = null;
                    }
                }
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

        ///<exclude/>
        ///<internalonly/>
        public String EntryName
        {
            get
            {
                return GetString(am.bkh(-420805212));
            }
            set
            {
                SetString(am.bkh(-420805212), value);
            }
        }

        ///<exclude/>
        ///<internalonly/>
        public String EntryCreator
        {
            get
            {
                return GetString(am.bkh(-420791264));
            }
            set
            {
                SetString(am.bkh(-420791264), value);
            }
        }

        ///<exclude/>
        ///<internalonly/>
        public String EntryBaseState
        {
            get
            {
                return GetName(am.bkh(-420796839));
            }
            set
            {
                SetName(am.bkh(-420796839), value);
            }
        }

        ///<exclude/>
        ///<internalonly/>
        public ArrayElement<OptionalContentGroupElement> EntryON
        {
            get
            {
                if (mEntryON == null)
                {
                    mEntryON = GetArrayElement<OptionalContentGroupElement>(am.bkh(-420794926), false, false, false, null);
                }

                return mEntryON;
            }
            set
            {
                mEntryON = SetArrayElement<OptionalContentGroupElement>(am.bkh(-420794926), false, false, false, null, value);
            }
        }

        ///<exclude/>
        ///<internalonly/>
        public ArrayElement<OptionalContentGroupElement> EntryOFF
        {
            get
            {
                if (mEntryOFF == null)
                {
                    mEntryOFF = GetArrayElement<OptionalContentGroupElement>(am.bkh(-420794933), false, false, false, null);
                }

                return mEntryOFF;
            }
            set
            {
                mEntryOFF = SetArrayElement<OptionalContentGroupElement>(am.bkh(-420794933), false, false, false, null, value);
            }
        }

        ///<exclude/>
        ///<internalonly/>
        public IList<String> EntryIntent
        {
            get
            {
                if (mEntryIntent == null)
                {
                    mEntryIntent = GetAtomicArrayElement<String>(am.bkh(-420795116), true, AtomicTypes.Names);
                }

                return mEntryIntent;
            }
            set
            {
                mEntryIntent = SetAtomicArrayElement<String>(am.bkh(-420795116), AtomicTypes.Names, mEntryIntent, value);
            }
        }

        ///<exclude/>
        ///<internalonly/>
        public ArrayElement<UsageApplicationElement> EntryAS
        {
            get
            {
                if (mEntryAS == null)
                {
                    mEntryAS = GetArrayElement<UsageApplicationElement>(am.bkh(-420743930), false, false, false, null);
                }

                return mEntryAS;
            }
            set
            {
                mEntryAS = SetArrayElement<UsageApplicationElement>(am.bkh(-420743930), false, false, false, null, value);
            }
        }

        ///<exclude/>
        ///<internalonly/>
        public ArrayElement<Element> EntryOrder
        {
            get
            {
                if (mEntryOrder == null)
                {
                    mEntryOrder = GetArrayElement<Element>(am.bkh(-420796486), false, false, false, ElementFactories.AutodetectFactory);
                }

                return mEntryOrder;
            }
            set
            {
                mEntryOrder = SetArrayElement<Element>(am.bkh(-420796486), false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }

        ///<exclude/>
        ///<internalonly/>
        public String EntryListMode
        {
            get
            {
                return GetName(am.bkh(-420796490));
            }
            set
            {
                SetName(am.bkh(-420796490), value);
            }
        }

        ///<exclude/>
        ///<internalonly/>
        public ArrayElement<Element> EntryRBGroups
        {
            get
            {
                if (mEntryRBGroups == null)
                {
                    mEntryRBGroups = GetArrayElement<Element>(am.bkh(-420796511), false, false, false, ElementFactories.AutodetectFactory);
                }

                return mEntryRBGroups;
            }
            set
            {
                mEntryRBGroups = SetArrayElement<Element>(am.bkh(-420796511), false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }

        ///<exclude/>
        ///<internalonly/>
        public ArrayElement<OptionalContentGroupElement> EntryLocked
        {
            get
            {
                if (mEntryLocked == null)
                {
                    mEntryLocked = GetArrayElement<OptionalContentGroupElement>(am.bkh(-420796855), false, false, false, null);
                }

                return mEntryLocked;
            }
            set
            {
                mEntryLocked = SetArrayElement<OptionalContentGroupElement>(am.bkh(-420796855), false, false, false, null, value);
            }
        }

        ///<exclude/>
        public override void ClearCache()
        {
            base.ClearCache();

            mEntryON = null;
            mEntryOFF = null;
            mEntryIntent = null;
            mEntryAS = null;
            mEntryOrder = null;
            mEntryRBGroups = null;
            mEntryLocked = null;
        }
    }
}

#endif
