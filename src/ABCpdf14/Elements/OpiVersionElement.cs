/*
 * Wraps a dictionary atom holding up to two optional nested elements: one read as
 * Version13OpiElement through Entry13 and one read as Version20OpiElement through Entry20. The
 * getters load each child on first use and cache it until ClearCache. Validate validates whichever
 * children are present, and GetEntryVersion marks both keys as needing PDF12. The class adds no
 * required entries, so an empty dictionary passes its own checks.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class OpiVersionElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Version13OpiElement mEntry13;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Version20OpiElement mEntry20;

		#region Construction

		public OpiVersionElement()
		{
		}

		public OpiVersionElement(Atom atom, IndirectObject host) :
		this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
		}
		public OpiVersionElement(IndirectObject obj) :
		this()
		{
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}

		public OpiVersionElement(Element relation, CreationOptions options = CreationOptions.Default) :
		this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			return
				base.Assign(atom, host) &&
				Atom is DictAtom;
		}
		public override object Clone()
		{
			return Clone<OpiVersionElement>(this, Indirect);
		}
		#endregion

        #region Customization
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            // Example: if the base answers PDF10 for the Entry13 key, the result is PDF12. For any
            // other key the base's PDF10 is returned unchanged, and a base answer above PDF10 is
            // returned before either key is compared.
            if (version != PDFVersion.PDF10) return version;
            if (entry == am.bkh(-420793275))
                return PDFVersion.PDF12;
            if (entry == am.bkh(-420792909))
                return PDFVersion.PDF12;
            return version;
        }
        #endregion

		#region Validation
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				
				// 1.3
				validation.Start(am.bkh(-420793275));
				// Neither child is required. A missing one is skipped without a report, and a
				// present one is validated recursively with the same Validation object, under the
				// key started just before it.
				Version13OpiElement entry13 = Entry13;
				if (entry13 != null)
					entry13.Validate(validation);
				
				// 2.0
				validation.Start(am.bkh(-420792909));
				Version20OpiElement entry20 = Entry20;
				if (entry20 != null)
					entry20.Validate(validation);
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Element Entries
		public Version13OpiElement Entry13
		{
			get
			{
				// Passes false, as SetElement does in the setter below; keep the two in step when
				// changing either.
				if (mEntry13 == null) mEntry13 = GetElement<Version13OpiElement>(am.bkh(-420793275), false, null);
				return mEntry13;
			}
			set { mEntry13 = SetElement(am.bkh(-420793275), false, null, value); }
		}
		public Version20OpiElement Entry20
		{
			get
			{
				if (mEntry20 == null) mEntry20 = GetElement<Version20OpiElement>(am.bkh(-420792909), false, null);
				return mEntry20;
			}
			set { mEntry20 = SetElement(am.bkh(-420792909), false, null, value); }
		}
		#endregion
		
        #region Housekeeping
        public override void ClearCache()
        {
            base.ClearCache();
			// Both cached children are dropped, so later Entry13 and Entry20 gets reload them from
			// the dictionary.
			mEntry13 = null;
			mEntry20 = null;
        }
        #endregion
	}
}
