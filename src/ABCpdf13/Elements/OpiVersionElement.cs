#if WPF

using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operations;
using WebAlvetor.ABCpdf13.Xps.Serialize;
using WebAlvetor.ABCpdf13.Xps.Xaml;

namespace WebAlvetor.ABCpdf13.Elements
{
    ///<exclude/>
    public class OpiVersionElement : Element
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Version13OpiElement mEntry13;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Version20OpiElement mEntry20;

        ///<exclude/>
        public OpiVersionElement()
            : base()
        { }

        ///<exclude/>
        public OpiVersionElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }

        ///<exclude/>
        public OpiVersionElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }

        ///<exclude/>
        public OpiVersionElement(Element relation, CreationOptions options = CreationOptions.Default)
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
			return Element.Clone<OpiVersionElement>(this, Indirect);
		}

		///<exclude/>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != 0) return v;

			if (entry == am.bkh(-420793275)) v = PDFVersion.PDF12;
			else if (entry == am.bkh(-420792909)) v = PDFVersion.PDF12;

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
                validation.Start(am.bkh(-420793275));
                Version13OpiElement entry13 = Entry13;
                if (entry13 != null)
                {
                    entry13.Validate(validation);
                }
                validation.Start(am.bkh(-420792909));
                Version20OpiElement entry20 = Entry20;
                if (entry20 != null)
                {
                    entry20.Validate(validation);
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
        public Version13OpiElement Entry13
        {
            get
            {
                if (mEntry13 == null)
                {
                    mEntry13 = GetElement<Version13OpiElement>(am.bkh(-420793275), false, null);
                }

                return mEntry13;
            }
            set
            {
                mEntry13 = SetElement<Version13OpiElement>(am.bkh(-420793275), false, null, value);
            }
        }

        ///<exclude/>
        public Version20OpiElement Entry20
        {
            get
            {
                if (mEntry20 == null)
                {
                    mEntry20 = GetElement<Version20OpiElement>(am.bkh(-420792909), false, null);
                }

                return mEntry20;
            }
            set
            {
                mEntry20 = SetElement<Version20OpiElement>(am.bkh(-420792909), false, null, value);
            }
        }

        ///<exclude/>
        public override void ClearCache()
        {
            base.ClearCache();

            mEntry13 = null;
            mEntry20 = null;
        }
    }
}

#endif
