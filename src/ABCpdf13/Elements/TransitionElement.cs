using System;
using System.Diagnostics;
namespace WebAlvetor.ABCpdf13.Elements
{
	///<summary>Represents a transition dictionary that's used as PDF entry value.</summary>
	public class TransitionElement : Element
	{
		#region Fields ////////////////////////////////////////////////////////////
		/// <summary>
		/// Cache for Di, which may hold either a number or a name, so it is kept as a plain
		/// Element.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element					mEntryDi;
		#endregion

		#region Construction //////////////////////////////////////////////////////
		///<summary>See also: 
		/// <see cref="Element()"/></summary>
		public TransitionElement() : base()
		{
		}
		///<summary>See also: 
		/// <see cref="Element(Atoms.Atom, Objects.IndirectObject)"/></summary>
		public TransitionElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			// Assign here also requires a dictionary atom, so non-dictionary input makes this
			// constructor throw.
			if (!Assign(atom, host))
				throw new ArgumentException(Resources.Errors.AtomWrongTypeForInit);
		}
		///<summary>See also: 
		/// <see cref="Element(Objects.IndirectObject)"/></summary>
		public TransitionElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(Resources.Errors.AtomWrongTypeForInit);
		}
		///<summary>See also: 
		/// <see cref="Element(Element, CreationOptions)"/></summary>
		public TransitionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only explicit Indirect or Direct options change the setting; Default leaves it
			// unchanged.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Element ///////////////////////////////////////////////////////////
		///<summary>See base class method.</summary>
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			// Base assignment must succeed and the resulting atom must be a dictionary; a stream
			// or array is refused.
			return (base.Assign(atom, host) && Atom is Atoms.DictAtom);
		}
		///<summary>Returns a copy of this Element.</summary>
		///<remarks>If this instance exists outside any document, the returned Element will be added to 
		/// a new empty document. If this instance is a direct Element, the returned Element will also 
		/// be direct.</remarks>
		///<returns></returns>
		public override object Clone()
		{
			// The copy keeps this element's direct or indirect state.
			return Element.Clone<TransitionElement>(this, Indirect);
		}
		///<summary>See base class method.</summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Entries known to the base class are answered there first.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unspecified) return version;
			if (entry ==  Literals.TransitionElement.Entries._entry_Type.Boxed) return PDFVersion.PDF10;
			if (entry ==  Literals.TransitionElement.Entries._entry_S.Boxed) return PDFVersion.PDF10;
			if (entry ==  Literals.TransitionElement.Entries._entry_D.Boxed) return PDFVersion.PDF10;
			if (entry ==  Literals.TransitionElement.Entries._entry_Dm.Boxed) return PDFVersion.PDF10;
			if (entry ==  Literals.TransitionElement.Entries._entry_M.Boxed) return PDFVersion.PDF10;
			if (entry ==  Literals.TransitionElement.Entries._entry_Di.Boxed) return PDFVersion.PDF10;
			// SS and B are the only entries here that need PDF 1.5; all the others date from PDF
			// 1.0.
			if (entry ==  Literals.TransitionElement.Entries._entry_SS.Boxed) return PDFVersion.PDF15;
			if (entry ==  Literals.TransitionElement.Entries._entry_B.Boxed) return PDFVersion.PDF15;
			// Unspecified is returned for any entry this class does not recognise.
			return version;
		}
		public override void Validate(Validation validation)
		{
			// Each requirement block below starts its own entry context before reporting, so
			// errors are attributed to the right key.
			try { if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				//----------- Requirement 0
				validation.Start(Literals.TransitionElement.Entries._entry_Type);
				string _type = EntryType;
				// Type is optional; only a present value that differs from the expected name is
				// reported.
				if (_type != null && _type !=  Literals.TransitionActionElement.Entries._entry_Trans.Boxed
				) validation.ReportIncorrectEntryValue(_type);
				//----------- Requirement 1
				validation.Start(Literals.TransitionElement.Entries._entry_S);
				{
				string _s = EntryS;
				// S is optional, so a missing style is not reported; a present one must be one of
				// the twelve listed style names.
				if (_s != null)
				switch(_s)
				{
				case Literals.TransitionElement.EntryS_.Values._Split:
				case Literals.TransitionElement.EntryS_.Values._Blinds:
				case Literals.TransitionElement.EntryS_.Values._Box:
				case Literals.TransitionElement.EntryS_.Values._Wipe:
				case Literals.TransitionElement.EntryS_.Values._Dissolve:
				case Literals.TransitionElement.EntryS_.Values._Glitter:
				case Literals.TransitionElement.EntryS_.Values._R:
				case Literals.TransitionElement.EntryS_.Values._Fly:
				case Literals.TransitionElement.EntryS_.Values._Push:
				case Literals.TransitionElement.EntryS_.Values._Cover:
				case Literals.TransitionElement.EntryS_.Values._Uncover:
				case Literals.TransitionElement.EntryS_.Values._Fade:
					break;
				default:	validation.ReportIncorrectEntryValue(_s);	break;
				}
				}
				//----------- Requirement 2
				validation.Start(Literals.TransitionElement.Entries._entry_D);
				// D, SS and B are read only so that a read failure inside the try block is
				// reported as an exception; no range is checked.
				double? _d = EntryD;
				//----------- Requirement 3
				validation.Start(Literals.TransitionElement.Entries._entry_Dm);
				{
				string _dm = EntryDm;
				// Dm is optional and, when present, must be H or V.
				if (_dm != null)
				switch(_dm)
				{
				case Literals.TransitionElement.EntryDm_.Values._H:
				case Literals.TransitionElement.EntryDm_.Values._V:
					break;
				default:	validation.ReportIncorrectEntryValue(_dm);	break;
				}
				}
				//----------- Requirement 4
				validation.Start(Literals.TransitionElement.Entries._entry_M);
				{
				string _m = EntryM;
				if (_m != null)
				switch(_m)
				{
				case Literals.TransitionElement.EntryM_.Values._I:
				case Literals.TransitionElement.EntryM_.Values._O:
					break;
				default:	validation.ReportIncorrectEntryValue(_m);	break;
				}
				}
				//----------- Requirement 5
				validation.Start(Literals.TransitionElement.Entries._entry_Di);
				Element _di = EntryDi;
				// A numeric Di is accepted with any value; only the name form is restricted.
				if (_di != null && _di.Atom is Atoms.NumAtom)
				{
				double _numValue = ((Atoms.NumAtom) _di.Atom).Real;
				}
				// The only accepted name for Di is None; any other name is reported as incorrect.
				if (_di != null && _di.Atom is Atoms.NameAtom)
				{
				string _nameValue = ((Atoms.NameAtom) _di.Atom).Text;
				if (_nameValue != null) switch(_nameValue)
				{
				case Literals.TransitionElement.EntryDi_.Values._None:
					break;
				default:	validation.ReportIncorrectEntryValue(_nameValue);	break;
				}
				}
				//----------- Requirement 7
				validation.Start(Literals.TransitionElement.Entries._entry_SS);
				double? _ss = EntrySS;
				//----------- Requirement 8
				validation.Start(Literals.TransitionElement.Entries._entry_B);
				bool? _b = EntryB;
			}
			catch (Exception x) { validation.ReportException(this, x); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		#endregion

		#region Types /////////////////////////////////////////////////////////////
		#endregion

		#region Properties ////////////////////////////////////////////////////////
		///<summary>Gets or sets Entry Type (String).</summary>
		///<remarks>Gets or sets  the type of PDF object that this dictionary describes.
		///-<para>If present, must be Trans.</para></remarks>
		public string 											EntryType
		{
			get { return GetName(Literals.TransitionElement.Entries._entry_Type); }
			set { SetName(Literals.TransitionElement.Entries._entry_Type, value); }
		}
		///<summary>Gets or sets Entry S (String).</summary>
		///<remarks>Gets or sets  the transition style to use.
		///-<para>(Optional) The name of the transition style.</para></remarks>
		public string 											EntryS
		{
			get { return GetName(Literals.TransitionActionElement.Entries._entry_S); }
			set { SetName(Literals.TransitionActionElement.Entries._entry_S, value); }
		}
		///<summary>Gets or sets Entry D (Real).</summary>
		///<remarks>Gets or sets  the duration of the transition effect, in seconds.
		///-<para>(Optional) A number.</para></remarks>
		public System.Nullable<double> 							EntryD
		{
			get { return GetReal(Literals.TransitionElement.Entries._entry_D); }
			set { SetReal(Literals.TransitionElement.Entries._entry_D, value); }
		}
		///<summary>Gets or sets Entry Dm (String).</summary>
		///<remarks>Gets or sets  the dimension in which the specified transition effect shall occur.
		///-<para>(Optional) The name H or V.</para></remarks>
		public string 											EntryDm
		{
			get { return GetName(Literals.TransitionElement.Entries._entry_Dm); }
			set { SetName(Literals.TransitionElement.Entries._entry_Dm, value); }
		}
		///<summary>Gets or sets Entry M (String).</summary>
		///<remarks>Gets or sets the direction of motion of the transition, inward or outward.
		///-<para>(Optional) The name I or O.</para></remarks>
		public string 											EntryM
		{
			get { return GetName(Literals.TransitionElement.Entries._entry_M); }
			set { SetName(Literals.TransitionElement.Entries._entry_M, value); }
		}
		///<summary>Gets or sets Entry Di (Element).</summary>
		///<remarks>Gets or sets the direction in which the effect shall move.
		///-<para>(Optional) A number in degrees, or the name None.</para></remarks>
		public Element										EntryDi
		{
			get
			{
				// The raw atom is resolved only to decide its kind; the element is built from the
				// unresolved atom so an indirect reference stays a reference.
				if (mEntryDi == null)
				{
					Atoms.Atom atom = DictAtom[Literals.TransitionElement.Entries._entry_Di];
					Atoms.Atom resolved = Host.Resolve(atom);
					// A missing Di, or one that is neither a number nor a name, leaves the cache
					// null and the getter returns null.
					if (resolved != null)
					{
						if (resolved is Atoms.NumAtom)
							mEntryDi = new Element(atom, Host);
						else if (resolved is Atoms.NameAtom)
							mEntryDi = new Element(atom, Host);
					}
				}
				// A null result is not cached, so the next read looks up the dictionary again.
				return mEntryDi; }
			set
			{
				// Any non-null value is stored through the autodetect factory; null clears the
				// entry and the cache.
				if (value != null && value.Atom is Atoms.NumAtom) mEntryDi = SetElement<Element>(Literals.TransitionElement.Entries._entry_Di, false, ElementFactories.AutodetectFactory, value);
				else if (value != null && value.Atom is Atoms.NameAtom) mEntryDi = SetElement<Element>(Literals.TransitionElement.Entries._entry_Di, false, ElementFactories.AutodetectFactory, value);
				else if (value != null) mEntryDi = SetElement<Element>(Literals.TransitionElement.Entries._entry_Di, false, ElementFactories.AutodetectFactory, value);
				else mEntryDi = SetElement<Element>(Literals.TransitionElement.Entries._entry_Di, false, null, null);
			}
		}
		///<summary>Gets or sets Entry SS (Real).</summary>
		///<remarks>Gets or sets  the starting or ending scale at which the changes shall be drawn.
		///-<para>PDF 1.5, set ABC.PDF.Global.SetIntegerFromMajorAndMinor(1, 5).</para>
		///-<para>(Optional) A number.</para></remarks>
		public System.Nullable<double> 							EntrySS
		{
			get { return GetReal(Literals.TransitionElement.Entries._entry_SS); }
			set { SetReal(Literals.TransitionElement.Entries._entry_SS, value); }
		}
		///<summary>Gets or sets Entry B (Boolean).</summary>
		///<remarks>Gets or sets whether the area that is flown in is rectangular and opaque.
		///-<para>PDF 1.5, set ABC.PDF.Global.SetIntegerFromMajorAndMinor(1, 5).</para>
		///-<para>(Optional)</para></remarks>
		public System.Nullable<bool> 							EntryB
		{
			get { return GetBool(Literals.TransitionElement.Entries._entry_B); }
			set { SetBool(Literals.TransitionElement.Entries._entry_B, value); }
		}
		#endregion

		#region Enums /////////////////////////////////////////////////////////////
		#endregion

		#region Methods ///////////////////////////////////////////////////////////
		/// <summary>See base class method.</summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Clears the Di cache so a changed entry is read again on next access.
			mEntryDi = null;
		}
		#endregion

		#region Operators /////////////////////////////////////////////////////////
		#endregion
	}
}
