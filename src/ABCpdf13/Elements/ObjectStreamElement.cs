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
    public class ObjectStreamElement : Element
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ObjectStreamElement mEntryExtends;

        ///<exclude/>
        public ObjectStreamElement() : base()
        {
            Indirect = true;
        }

        ///<exclude/>
        public ObjectStreamElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }

        ///<exclude/>
        public ObjectStreamElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }

        ///<exclude/>
        public ObjectStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
        protected override void Create(IndirectObject host)
        {
            Assign(new StreamObject(host.Soup));
        }

        ///<exclude/>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            return base.Assign(atom, host) && Object is StreamObject;
        }

        ///<exclude/>
		public override Object Clone()
		{
			return Element.Clone<ObjectStreamElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);

			entries.AddRange(new string[] { am.bkh(-420760090), am.bkh(-420743424), am.bkh(-420796813) });
		}

		///<exclude/>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != 0) return v;

			StreamElement e = StreamElement;
			if (e != null)
			{
				v = e.GetEntryVersion(entry);
				if (v != 0) return v;
			}
			if (entry == am.bkh(-420760090)) v = PDFVersion.PDF10;
			else if (entry == am.bkh(-420743424)) v = PDFVersion.PDF10;
			else if (entry == am.bkh(-420796813)) v = PDFVersion.PDF10;
			else if (entry == am.bkh(-420796817)) v = PDFVersion.PDF10;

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
                Element entryStreamElement = StreamElement;
                String entryType;
                if (entryStreamElement != null)
                {
                    entryStreamElement.Validate(validation);
                }
                if (entryStreamElement == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                validation.Start(am.bkh(-420760090));
                entryType = EntryType;
                if (entryType == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (entryType != am.bkh(-420790683) && entryType != null)
                {
                    validation.ReportIncorrectEntryValue(entryType);
                }
                validation.Start(am.bkh(-420743424));
                if (!EntryN.HasValue)
                {
                    validation.ReportMissingRequiredEntry();
                }
                validation.Start(am.bkh(-420796813));
                if (!EntryFirst.HasValue)
                {
                    validation.ReportMissingRequiredEntry();
                }
                validation.Start(am.bkh(-420796817));
                ObjectStreamElement entryExtends = EntryExtends;
                if (entryExtends != null)
                {
                    if (entryExtends.Ref == null && ValidationContext != null)
                    {
                        ValidationContext.ReportNotIndirectObject();
                    }
                    entryExtends.Validate(validation);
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
        public StreamElement StreamElement
        {
            get
            {
                return GetStreamElement();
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
        public int? EntryN
        {
            get
            {
                return GetNum(am.bkh(-420743424));
            }
            set
            {
                SetNum(am.bkh(-420743424), value);
            }
        }

        ///<exclude/>
        ///<internalonly/>
        public int? EntryFirst
        {
            get
            {
                return GetNum(am.bkh(-420796813));
            }
            set
            {
                SetNum(am.bkh(-420796813), value);
            }
        }

        ///<exclude/>
        ///<internalonly/>
        public ObjectStreamElement EntryExtends
        {
            get
            {
                if (mEntryExtends == null)
                {
                    mEntryExtends = GetElement<ObjectStreamElement>(am.bkh(-420796817), true, null);
                }

                return mEntryExtends;
            }
            set
            {
                mEntryExtends = SetElement<ObjectStreamElement>(am.bkh(-420796817), true, null, value);
            }
        }

        ///<exclude/>
        public override void ClearCache()
        {
            base.ClearCache();

            mEntryExtends = null;
        }
    }
}

#endif
