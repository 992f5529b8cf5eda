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
    public class ObjectReferenceElement : Element
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected PageObjectElement mEntryPg;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryObj;

        ///<exclude/>
        public ObjectReferenceElement()
            : base()
        { }

        ///<exclude/>
        public ObjectReferenceElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }

        ///<exclude/>
        public ObjectReferenceElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }

        ///<exclude/>
        public ObjectReferenceElement(Element relation, CreationOptions options = CreationOptions.Default)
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
			return Element.Clone<ObjectReferenceElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);

			entries.AddRange(new string[] { am.bkh(-420760090), am.bkh(-420796923) });
		}

		///<exclude/>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != 0) return v;

			if (entry == am.bkh(-420760090)) v = PDFVersion.PDF10;
			else if (entry == am.bkh(-420798387)) v = PDFVersion.PDF10;
			else if (entry == am.bkh(-420796923)) v = PDFVersion.PDF10;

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
				validation.Start(am.bkh(-420760090));
				String entryType = EntryType;
				if (entryType == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (entryType != am.bkh(-420790398) && entryType != null)
				{
					validation.ReportIncorrectEntryValue(entryType);
				}
				validation.Start(am.bkh(-420798387));
				PageObjectElement entryPg = EntryPg;
				if (entryPg != null)
				{
					if (entryPg.Ref == null && ValidationContext != null)
					{
						ValidationContext.ReportNotIndirectObject();
					}
					entryPg.Validate(validation);
				}
				validation.Start(am.bkh(-420796923));
				Element entryObj = EntryObj;
				if (entryObj == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (entryObj != null && ValidationContext != null)
				{
					ValidationContext.Seen(entryObj.Ref);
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
        public String EntryType
        {
            get
            {
                return GetName(am.bkh(-420760090));
            }
            set
            {
                SetName(am.bkh(-420760090), value);
            }
        }

        ///<exclude/>
        ///<internalonly/>
        public PageObjectElement EntryPg
        {
            get
            {
                if (mEntryPg == null)
                {
                    mEntryPg = GetElement<PageObjectElement>(am.bkh(-420798387), true, null);
                }

                return mEntryPg;
            }
            set
            {
                mEntryPg = SetElement<PageObjectElement>(am.bkh(-420798387), true, null, value);
            }
        }

        ///<exclude/>
        ///<internalonly/>
        public Element EntryObj
        {
            get
            {
                if (mEntryObj == null)
                {
                    mEntryObj = GetElement<Element>(am.bkh(-420796923), false, null);
                }

                return mEntryObj;
            }
            set
            {
                mEntryObj = SetElement<Element>(am.bkh(-420796923), false, null, value);
            }
        }

        ///<exclude/>
        public override void ClearCache()
        {
            base.ClearCache();

            mEntryPg = null;
            mEntryObj = null;
        }
    }
}

#endif
