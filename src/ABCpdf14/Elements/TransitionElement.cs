using System;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// A transition
	/// </summary>
	public class TransitionElement : Element
	{
		/// <summary>
		/// Construct a new TransitionElement
		/// </summary>
		public TransitionElement() : base() { }
		/// <summary>
		/// Construct a new TransitionElement with a specified atom and host
		/// </summary>
		/// <param name="atom">Atom to represent.</param>
		/// <param name="host">Host object to resolve indirect atoms against.</param>
		public TransitionElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(WebAlvetor.ABCpdf14.Internal.StringTable.iih_Bad_Arg);
		}
		/// <summary>
		/// Construct a new TransitionElement with a specified atom's host
		/// </summary>
		/// <param name="obj">Host object to resolve indirect atoms against.</param>
		public TransitionElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(WebAlvetor.ABCpdf14.Internal.StringTable.iih_Bad_Arg);
		}
		/// <summary>
		/// Construct a new element with an indirect dictionary based on an existing element
		/// </summary>
		/// <param name="relation">Existing element.</param>
		/// <param name="options">Creation options.</param>
		public TransitionElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
		{
			// The atom must resolve to a dictionary; any other type makes Assign fail even when
			// the base accepted it.
			return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf14.Atoms.DictAtom;
		}
		/// <summary>
		/// Clone this element.
		/// </summary>
		public override object Clone()
		{
			return Element.Clone<TransitionElement>(this, Indirect);
		}

		/// <summary>
		/// Return what version of PDF a particular entry became valid.
		/// </summary>
		/// <param name="entry">The dictionary key for the entry.</param>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base answer takes priority; SS and B are the only local entries that need PDF
			// 1.5.
			PDFVersion retVal = base.GetEntryVersion(entry);
			if (retVal != WebAlvetor.ABCpdf14.Elements.PDFVersion.None)
				return retVal;
			switch (entry)
			{
				case iih_Type: return PDFVersion.PDF10;
				case iih_S: return PDFVersion.PDF10;
				case iih_D: return PDFVersion.PDF10;
				case iih_Dm: return PDFVersion.PDF10;
				case iih_M: return PDFVersion.PDF10;
				case iih_Di: return PDFVersion.PDF10;
				case iih_SS: return PDFVersion.PDF15;
				case iih_B: return PDFVersion.PDF15;
			}
			return retVal;
		}

		/// <summary>
		/// Validation entrypoint.
		/// </summary>
		/// <param name="validation">Validation interface that defines the validation context.</param>
		/// <seealso cref="Validation"/>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				// Type is optional here, so only a present value other than Trans is reported.
				validation.Start(iih_Type);
				switch (EntryType)
				{
					case iih_Trans: break;

					default:
						if (EntryType != null)
							validation.ReportIncorrectEntryValue(EntryType); break;
				}
				validation.Start(iih_S);
				// An absent S is accepted silently; only a name outside the twelve styles listed
				// is reported.
				switch (EntryS)
				{
					case "Split": break;
					case "Blinds": break;
					case "Box": break;
					case "Wipe": break;
					case "Dissolve": break;
					case "Glitter": break;
					case "R": break;
					case "Fly": break;
					case "Push": break;
					case "Cover": break;
					case "Uncover": break;
					case "Fade": break;

					default:
						if (EntryS != null)
							validation.ReportIncorrectEntryValue(EntryS); break;
				}
				validation.Start(iih_D);
				// D is read only so that a read failure is caught and reported; its range is not
				// checked.
				double? temp = EntryD;
				validation.Start(iih_Dm);
				switch (EntryDm)
				{
					case "H": break;
					case "V": break;

					default:
						if (EntryDm != null)
							validation.ReportIncorrectEntryValue(EntryDm); break;
				}
				validation.Start(iih_M);
				switch (EntryM)
				{
					case "I": break;
					case "O": break;

					default:
						if (EntryM != null)
							validation.ReportIncorrectEntryValue(EntryM); break;
				}
				validation.Start(iih_Di);
				Element e = EntryDi;
				// A numeric Di is read but its value is not range checked; only a name other than
				// None is reported.
				if (e != null && e.Atom is WebAlvetor.ABCpdf14.Atoms.NumAtom)
				{
					double? dval = ((WebAlvetor.ABCpdf14.Atoms.NumAtom)e.Atom).Real;
				}
				if (e != null && e.Atom is WebAlvetor.ABCpdf14.Atoms.NameAtom)
				{
					string val = ((WebAlvetor.ABCpdf14.Atoms.NameAtom)e.Atom).Text;
					switch (val)
					{
						case "None": break;

						default:
							if (val != null) validation.ReportIncorrectEntryValue(val); break;
					}
				}
				validation.Start(iih_SS);
				// SS and B are read only so that read errors surface under their own keys.
				double? dSS = EntrySS;
				validation.Start(iih_B);
				bool? bval = EntryB;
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
		/// <summary>
		/// Required Type entry, equal to "Trans".
		/// </summary>
		public string EntryType
		{
			get
			{
				return GetName(iih_Type);
			}
			set
			{
				SetName(iih_Type, value);
			}
		}
		/// <summary>
		/// Required S entry.
		/// </summary>
		public string EntryS
		{
			get
			{
				return GetName(iih_S);
			}
			set
			{
				SetName(iih_S, value);
			}
		}
		/// <summary>
		/// Optional D entry, a number.
		/// </summary>
		public double? EntryD
		{
			get
			{
				return GetReal(iih_D);
			}
			set
			{
				SetReal(iih_D, value);
			}
		}
		/// <summary>
		/// Optional Dm entry.
		/// </summary>
		public string EntryDm
		{
			get
			{
				return GetName(iih_Dm);
			}
			set
			{
				SetName(iih_Dm, value);
			}
		}
		/// <summary>
		/// Optional M entry.
		/// </summary>
		public string EntryM
		{
			get
			{
				return GetName(iih_M);
			}
			set
			{
				SetName(iih_M, value);
			}
		}
		/// <summary>
		/// Optional Di entry, a number or name.
		/// </summary>
		public Element EntryDi
		{
			get
			{
				if (mEntryDi == null)
				{
					WebAlvetor.ABCpdf14.Atoms.Atom a = DictAtom[iih_Di];
					WebAlvetor.ABCpdf14.Atoms.Atom res = Host.Resolve(a);
					// Only number or name values are wrapped; any other type leaves the cache
					// null, so EntryDi then reads as absent.
					if (res != null)
						if (res is WebAlvetor.ABCpdf14.Atoms.NumAtom)
							mEntryDi = new Element(a, Host);
						else
							if (res is WebAlvetor.ABCpdf14.Atoms.NameAtom)
							mEntryDi = new Element(a, Host);
				}
				return mEntryDi;
			}
			set
			{
				// Every non-null value takes the same auto-detect path whatever its atom type;
				// only null removes the entry.
				if (value != null && value.Atom is WebAlvetor.ABCpdf14.Atoms.NumAtom)
					mEntryDi = SetElement<Element>(iih_Di, false, ElementFactories.AutodetectFactory, value);
				else
					if (value != null && value.Atom is WebAlvetor.ABCpdf14.Atoms.NameAtom)
					mEntryDi = SetElement<Element>(iih_Di, false, ElementFactories.AutodetectFactory, value);
				else
					if (value != null)
					mEntryDi = SetElement<Element>(iih_Di, false, ElementFactories.AutodetectFactory, value);
				else
					mEntryDi = SetElement<Element>(iih_Di, false, null, null);
			}
		}
		/// <summary>
		/// Optional SS entry, a number.
		/// </summary>
		public double? EntrySS
		{
			get
			{
				return GetReal(iih_SS);
			}
			set
			{
				SetReal(iih_SS, value);
			}
		}
		/// <summary>
		/// Optional B entry, a boolean.
		/// </summary>
		public bool? EntryB
		{
			get
			{
				return GetBool(iih_B);
			}
			set
			{
				SetBool(iih_B, value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryDi;
		/// <summary>
		/// Clear a cached entry.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Only Di is cached in this class; the other entries are read fresh from the
			// dictionary each time.
			mEntryDi = null;
		}
	}
}
