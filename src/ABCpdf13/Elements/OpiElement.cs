#if WPF

using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operations;
using WebAlvetor.ABCpdf13.Xps.Serialize;
using WebAlvetor.ABCpdf13.Xps.Xaml;

namespace WebAlvetor.ABCpdf13.Elements
{
    ///<exclude/>
    public class OpiElement : Element
    {
        ///<exclude/>
        public OpiElement()
            : base()
        { }

        ///<exclude/>
        public OpiElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }

        ///<exclude/>
        public OpiElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }

        ///<exclude/>
        public OpiElement(Element relation, CreationOptions options = CreationOptions.Default)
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
			return Element.Clone<OpiElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);

			entries.AddRange(new string[] { am.bkh(-420746712) });
		}

		///<exclude/>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != 0) return v;

			if (entry == am.bkh(-420760090)) v = PDFVersion.PDF10;
			else if (entry == am.bkh(-420746712)) v = PDFVersion.PDF10;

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
                if (entryType != am.bkh(-420795699) && entryType != null)
                {
                    validation.ReportIncorrectEntryValue(entryType);
                }
                validation.Start(am.bkh(-420746712));
                if (!EntryVersion.HasValue)
                {
                    validation.ReportMissingRequiredEntry();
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
        public double? EntryVersion
        {
            get
            {
                return GetReal(am.bkh(-420746712));
            }
            set
            {
                SetReal(am.bkh(-420746712), value);
            }
        }

        ///<exclude/>
        public override void ClearCache()
        {
            base.ClearCache();
        }
    }
}

#endif
