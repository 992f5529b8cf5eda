using SysDebug = System.Diagnostics.Debug;
using System;
using System.Reflection.Emit;
using System.Text;
using System.Text.RegularExpressions;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using SysInt = System.Int32;
using SysFlo = System.Single;
using SysDou = System.Double;
using SysRegex = System.Text.RegularExpressions.Regex;
using SysEncoding = System.Text.Encoding;
using SysMath = WebAlvetor.ABCpdf11.SysMathInternal;
using SysMathB = System.Math;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// A PDF transition element.
	/// </summary>
	public class TransitionElement : Element
	{
		/// <summary>
		/// Initializes a new instance of the TransitionElement class.
		/// </summary>
		public TransitionElement() {}

		/// <summary>
		/// Initializes a new instance of the TransitionElement class with an Atom and a host.
		/// </summary>
		/// <param name="atom">The Atom containing the PDF transition.</param>
		/// <param name="host">The IndirectObject that is host the TransitionElement.</param>
		/// <exception cref="ArgumentException">atom is not a valid DictAtom for this class or host is null.</exception>
		public TransitionElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("atom is not a valid DictAtom for this class or host is null.");
		}

		/// <summary>
		/// Initializes a new instance of the TransitionElement class with an IndirectObject.
		/// </summary>
		/// <param name="obj">The IndirectObject containing the PDF transition.</param>
		/// <exception cref="ArgumentException">obj is not a valid DictAtom for this class or obj is null.</exception>
		public TransitionElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("obj is not a valid DictAtom for this class or obj is null.");
		}

		/// <summary>
		/// Initializes a new instance of the TransitionElement class with a Element and a CreationOptions.
		/// </summary>
		/// <param name="relation">The Element that will host this TransitionElement.</param>
		/// <param name="options">Creation options for the Element.</param>
		/// <exception cref="ArgumentNullException">relation is null.</exception>
		/// <exception cref="ArgumentException">relation.Host is not set.</exception>
		public TransitionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Assign a new Atom and host to the Element.
		/// </summary>
		/// <param name="atom">The new element value.</param>
		/// <param name="host">The IndirectObject for the new element.</param>
		/// <returns>True if the Element accepts the Atom, false if it doesn't.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment runs first and must succeed; the atom is then rejected unless it
			// resolved to a dictionary.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>
		/// Returns a copy of the TransitionElement.
		/// The copy may be edited without affecting the original, but must be added to a document's resources to take affect.
		/// </summary>
		/// <returns>A copy of the TransitionElement.</returns>
		public override object Clone()
		{
			return Clone(this, Indirect);
		}
		/// <summary>
		/// Get the PDF version that an entry was added in.
		/// </summary>
		/// <param name="entry">The entry name.</param>
		/// <returns>PDF version that the entry was introduced in.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			// Entries known to the base Element take precedence over the versions listed here.
			if (result != 0) return result;
			switch(entry)
			{
				case "D" : return PDFVersion.PDF10; 
				case "Di" : return PDFVersion.PDF10; 
				case "Dm" : return PDFVersion.PDF10; 
				case "M" : return PDFVersion.PDF10; 
				case "S" : return PDFVersion.PDF10; 
				// SS and B are reported as PDF 1.5 entries, unlike the other transition keys,
				// which are PDF 1.0.
				case "SS" : return PDFVersion.PDF15; 
				case "Type" : return PDFVersion.PDF10; 
				case "B" : return PDFVersion.PDF15; 
			}
			return result;
		}

		/// <summary>
		/// Check an TransitionElement and all sub-elements are PDF specification compliant.
		/// </summary>
		/// <param name="validation">Validation context.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;

				base.Validate(validation);

				// set validation context (temporarily) to the element's 
				// host document for the purpose of resolving named destinations
				ValidationContext = validation;

				// if this entry is found...
				validation.Start("Type");
				String objEntryType = EntryType;
				// check it has fixed values
				switch(objEntryType)
				{
					case "Trans" : break;
					case null: break;
					// Type is optional, so null is accepted, but any name other than Trans is
					// reported.
					default: validation.ReportIncorrectEntryValue(objEntryType); break;
				}

				// if this entry is found...
				validation.Start("S");
				String objEntryS = EntryS;
				// check it has fixed values
				switch(objEntryS)
				{
					case "R" : break;
					case "Split" : break;
					case "Blinds" : break;
					case "Box" : break;
					case "Wipe" : break;
					case "Dissolve" : break;
					case "Glitter" : break;
					case "Fly" : break;
					case "Push" : break;
					case "Cover" : break;
					case "Uncover" : break;
					case "Fade" : break;
					case null: break;
					// Any style name outside this fixed list is reported; an absent S is allowed.
					default: validation.ReportIncorrectEntryValue(objEntryS); break;
				}

				// if this element is found
				validation.Start("D");
				// D, SS and B are only read, so a value of the wrong type is caught by the getter
				// rather than checked against a range.
				double? objEntryD = EntryD;

				// if this entry is found...
				validation.Start("Dm");
				String objEntryDm = EntryDm;
				// check it has fixed values
				switch(objEntryDm)
				{
					case "H" : break;
					case "V" : break;
					case null: break;
					default: validation.ReportIncorrectEntryValue(objEntryDm); break;
				}

				// if this entry is found...
				validation.Start("M");
				String objEntryM = EntryM;
				// check it has fixed values
				switch(objEntryM)
				{
					case "I" : break;
					case "O" : break;
					case null: break;
					default: validation.ReportIncorrectEntryValue(objEntryM); break;
				}

				// if this element is found
				validation.Start("Di");
				// Di may be a number or a name; a number is read but not range checked, and the
				// only name accepted is None.
				Element objEntryDi = EntryDi;
				// check its sub-elements
				// read a direct numeric value
				if ((objEntryDi != null) && (objEntryDi.Atom is NumAtom))
				{ double _value = ((NumAtom) objEntryDi.Atom).Real; }
				// check a direct name value
				if ((objEntryDi != null) && (objEntryDi.Atom is NameAtom))
				{
					// if this entry is found...
					string NameAtomValue = ((NameAtom) objEntryDi.Atom).Text;
					// Only a name value reaches this switch, so the value None passes and every
					// other name is reported.
					switch(NameAtomValue)
					{
						case "None" : break;
						case null: break;
						default: validation.ReportIncorrectEntryValue(NameAtomValue); break;
					}
				}

				// if this element is found
				validation.Start("SS");
				double? objEntrySS = EntrySS;

				// if this element is found
				validation.Start("B");
				bool? objEntryB = EntryB;

			}
			catch(Exception e) { validation.ReportException(this, e); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		/// <summary>
		/// Gets or sets the 'Type' entry.
		/// </summary>
		/// <remarks>This entry is optional.</remarks>
		public String EntryType
		{
			get
			{
				return GetName("Type");
			}
			set
			{
				SetName("Type", value);
			}
		}
		/// <summary>
		/// Gets or sets the 'S' entry.
		/// </summary>
		/// <remarks>This entry is optional.</remarks>
		public String EntryS
		{
			get
			{
				return GetName("S");
			}
			set
			{
				SetName("S", value);
			}
		}
		/// <summary>
		/// Gets or sets the 'D' entry.
		/// </summary>
		/// <remarks>This entry is optional.</remarks>
		public double? EntryD
		{
			get
			{
				return GetReal("D");
			}
			set
			{
				SetReal("D", value);
			}
		}
		/// <summary>
		/// Gets or sets the 'Dm' entry.
		/// </summary>
		/// <remarks>This entry is optional.</remarks>
		public String EntryDm
		{
			get
			{
				return GetName("Dm");
			}
			set
			{
				SetName("Dm", value);
			}
		}
		/// <summary>
		/// Gets or sets the 'M' entry.
		/// </summary>
		/// <remarks>This entry is optional.</remarks>
		public String EntryM
		{
			get
			{
				return GetName("M");
			}
			set
			{
				SetName("M", value);
			}
		}
		/// <summary>
		/// Gets or sets the 'Di' entry.
		/// </summary>
		/// <remarks>This entry is optional.</remarks>
		public Element EntryDi
		{
			get
			{
				// check if cached element exists
				if (mEntryDi == null)
				{
					// if not, create new one and cache it in member field
					Atom _atom = DictAtom["Di"]; Atom _resolved = Host.Resolve(_atom);
					// The stored atom, not the resolved one, is wrapped so that an indirect
					// reference is kept; any type other than a number or a name leaves the cache
					// null.
					if (_resolved != null) { if (_resolved is NumAtom) { mEntryDi = new Element(_atom, Host); } else if (_resolved is NameAtom) { mEntryDi = new Element(_atom, Host); } }
				}
				return mEntryDi;
			}
			// Numbers, names and any other non-null element are all stored the same way; only null
			// clears the entry.
			set
			{
				// check if valid element
				if ((value != null) && (value.Atom is NumAtom))
					mEntryDi = SetElement<Element>("Di", false, ElementFactories.AutodetectFactory, value);
				// check if valid element
				else if ((value != null) && (value.Atom is NameAtom))
					mEntryDi = SetElement<Element>("Di", false, ElementFactories.AutodetectFactory, value);
				// check if value is at least provided
				else if (value != null)
					mEntryDi = SetElement<Element>("Di", false, ElementFactories.AutodetectFactory, value);
				// if not, clear the value
				else
					mEntryDi = SetElement<Element>("Di", false, null, null);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		/// <summary>
		/// Cached instance for EntryDi.
		/// </summary>
		protected Element mEntryDi;
		/// <summary>
		/// Gets or sets the 'SS' entry.
		/// </summary>
		/// <remarks>This entry is optional.</remarks>
		public double? EntrySS
		{
			get
			{
				return GetReal("SS");
			}
			set
			{
				SetReal("SS", value);
			}
		}
		/// <summary>
		/// Gets or sets the 'B' entry.
		/// </summary>
		/// <remarks>This entry is optional.</remarks>
		public bool? EntryB
		{
			get
			{
				return GetBool("B");
			}
			set
			{
				SetBool("B", value);
			}
		}
		/// <summary>
		/// Removes all references to cached elements.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();

			// D, S and the other scalar entries are read directly each time, so Di is the only
			// cache to clear.
			mEntryDi = null;
		}
	}
}
