/*
 * Wraps a PDF dictionary whose entries are read and written through typed properties, checked by
 * Validate and mapped to the PDF version that introduced each one. An instance either adopts an
 * existing atom or indirect object, and the constructor throws ArgumentException unless it is a
 * dictionary, or it creates a new object in the host of a related element. Validate walks the
 * entries in a fixed order and reports each bad value after starting that entry's key. The one
 * entry that may hold either a number or a name is cached in mEntryPS until ClearCache drops it.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf12.Elements
{
	/************************************************************************/
	public class ProjectionElement : Element
	{
		#region " Constructors "
		/********************************************************************/
		public ProjectionElement() : base() { }
		/********************************************************************/
		public ProjectionElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			// Assign returns false when the base rejects the atom or the atom is not a dictionary,
			// so the constructor throws instead of returning an unusable instance.
			if (!Assign(atom, host)) throw new System.ArgumentException(am.bkh(-420744256));
		}
		/********************************************************************/
		public ProjectionElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new System.ArgumentException(am.bkh(-420744436));
		}
		/********************************************************************/
		public ProjectionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default matches neither test, so Indirect keeps the value it already had; the new
			// object is then created in the related element's host.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion
		#region " Public methods "
		/********************************************************************/
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			// Short-circuits: the type test runs only after the base accepts the atom, and a base
			// success with a non-dictionary atom still returns false.
			return base.Assign(atom, host) && Atom is Atoms.DictAtom;
		}
		/********************************************************************/
		public override object Clone() { return Element.Clone<ProjectionElement>(this, Indirect); }
		#endregion
		#region " Internal "
		/********************************************************************/
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Three keys are appended after the base's own, so the base requirements come first in
			// the list.
			entries.AddRange(new string[]
			{ am.bkh(-420772616), am.bkh(-420743424), am.bkh(-420782938) });
		}
		/********************************************************************/
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			// A version known to the base wins, and only keys the base leaves Unknown are looked
			// up here. Every listed key maps to PDF10 except the last, which maps to PDF17, and a
			// key that matches none of them stays Unknown.
			if (ret != PDFVersion.Unknown) return ret;
			if (entry == am.bkh(-420772616)) ret = PDFVersion.PDF10;
			else if (entry == am.bkh(-420770952)) ret = PDFVersion.PDF10;
			else if (entry == am.bkh(-420757864)) ret = PDFVersion.PDF10;
			else if (entry == am.bkh(-420743424)) ret = PDFVersion.PDF10;
			else if (entry == am.bkh(-420782938)) ret = PDFVersion.PDF10;
			else if (entry == am.bkh(-420769867)) ret = PDFVersion.PDF10;
			else if (entry == am.bkh(-420782948)) ret = PDFVersion.PDF10;
			else if (entry == am.bkh(-420782955)) ret = PDFVersion.PDF17;
			return ret;
		}
		#endregion
		#region " Validation "
		/********************************************************************/
		public override void Validate(Validation validation)
		{
			try
			{
				// If Start declines this element, the return still passes through finally, so
				// Finish runs and ValidationContext is cleared either way.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// The context is set only after the base has validated, so the base's run does not
				// see it; finally resets it to null.
				ValidationContext = validation;
				validation.Start(am.bkh(-420772616));
				string subType = EntrySubtype;
				// A missing value is reported once here, and the next test excludes null, so it is
				// not also reported as incorrect.
				if (subType == null) validation.ReportMissingRequiredEntry();
				if (subType != am.bkh(-420747089) && subType != am.bkh(-420773322) && subType != null) validation.ReportIncorrectEntryValue(subType);
				validation.Start(am.bkh(-420770952));
				string cs = EntryCS;
				if (cs != am.bkh(-420782974) &&
					cs != am.bkh(-420782856) &&
					cs != am.bkh(-420782858) &&
					cs != null
				) validation.ReportIncorrectEntryValue(cs);
				validation.Start(am.bkh(-420757864));
				double? f = EntryF;
				validation.Start(am.bkh(-420743424));
				double? n;
				{
					n = EntryN;
					// Comparing a null double? with 0 gives false, so an absent entry raises
					// nothing. A value of 0 or -2 is reported as its ToString text, while 0.5
					// passes.
					if (n <= 0) validation.ReportIncorrectEntryValue(n.ToString());
				}
				validation.Start(am.bkh(-420782938));
				double? fov = EntryFOV;
				validation.Start(am.bkh(-420769867));
				Element ps = EntryPS;
				double? ps0 = null;
				string ps1 = null;
				// The entry accepts two shapes: a number, which must be greater than zero, or a
				// name from a fixed set of four. Any other atom skips both checks.
				if (ps != null && ps.Atom is Atoms.NumAtom)
				{
					ps0 = ((Atoms.NumAtom)ps.Atom).Real;
					if (ps0 != null)
					{
						if (ps0 <= 0) validation.ReportIncorrectEntryValue(ps0.ToString());
					}
				}
				if (ps != null && ps.Atom is Atoms.NameAtom)
				{
					ps1 = ((Atoms.NameAtom)ps.Atom).Text;
					if (ps1 != am.bkh(-420754843) &&
						ps1 != am.bkh(-420745424) &&
						ps1 != am.bkh(-420782868) &&
						ps1 != am.bkh(-420782886) &&
						ps1 != null
					) validation.ReportIncorrectEntryValue(ps1);
				}
				validation.Start(am.bkh(-420782948));
				double? os = EntryOS;
				// Follows the same nullable rule as the N check: an absent entry gives no report,
				// and zero or below is reported.
				if (os <= 0) validation.ReportIncorrectEntryValue(os.ToString());
				validation.Start(am.bkh(-420782955));
				string ob = EntryOB;
				// The value may be absent; if present it must be one of five fixed names.
				if (ob != am.bkh(-420754843) &&
					ob != am.bkh(-420745424) &&
					ob != am.bkh(-420782868) &&
					ob != am.bkh(-420782886) &&
					ob != am.bkh(-420782896) &&
					ob != null
				) validation.ReportIncorrectEntryValue(ob);
			}
			catch (System.Exception e) { validation.ReportException(this, e); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		#endregion
		#region " Entry accessors "
		/********************************************************************/
		public string EntrySubtype { get { return GetName(am.bkh(-420772616)); } set { SetName(am.bkh(-420772616), value); } }
		/********************************************************************/
		public string EntryCS { get { return GetName(am.bkh(-420770952)); } set { SetName(am.bkh(-420770952), value); } }
		/********************************************************************/
		public double? EntryF { get { return GetReal(am.bkh(-420757864)); } set { SetReal(am.bkh(-420757864), value); } }
		/********************************************************************/
		public double? EntryN { get { return GetReal(am.bkh(-420743424)); } set { SetReal(am.bkh(-420743424), value); } }
		/********************************************************************/
		public double? EntryFOV { get { return GetReal(am.bkh(-420782938)); } set { SetReal(am.bkh(-420782938), value); } }
		/********************************************************************/
		public Element EntryPS
		{
			get
			{
				if (mEntryPS == null)
				{
					// Resolves the raw atom through the host only to test its type; the cached
					// Element wraps the unresolved atom.
					Atoms.Atom atom = DictAtom[am.bkh(-420769867)];
					Atoms.Atom value = Host.Resolve(atom);

					// When the entry is absent or resolves to something other than a number or a
					// name, mEntryPS stays null, so the lookup repeats on every read.
					if (value != null)
					{
						if (value is Atoms.NumAtom)
						{
							mEntryPS = new Element(atom, Host);
						}
						else if (value is Atoms.NameAtom)
						{
							mEntryPS = new Element(atom, Host);
						}
					}
				}

				return mEntryPS;
			}
			set
			{
				// Every non-null value is stored through SetElement with the autodetect factory,
				// whatever its atom type. Null is passed to SetElement with no factory, and
				// whatever element SetElement returns becomes the cache.
				if (value != null && value.Atom is Atoms.NumAtom) mEntryPS = SetElement(am.bkh(-420769867), false, ElementFactories.AutodetectFactory, value);
				else if (value != null && value.Atom is Atoms.NameAtom) mEntryPS = SetElement(am.bkh(-420769867), false, ElementFactories.AutodetectFactory, value);
				else if (value != null) mEntryPS = SetElement(am.bkh(-420769867), false, ElementFactories.AutodetectFactory, value);
				else mEntryPS = SetElement<Element>(am.bkh(-420769867), false, null, null);
			}
		}
		/********************************************************************/
		public double? EntryOS { get { return GetReal(am.bkh(-420782948)); } set { SetReal(am.bkh(-420782948), value); } }
		/********************************************************************/
		public string EntryOB { get { return GetName(am.bkh(-420782955)); } set { SetName(am.bkh(-420782955), value); } }
		/// <summary>
		/// Cache behind EntryPS, hidden from the debugger view; the setter replaces it and
		/// ClearCache drops it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryPS;
		#endregion
		#region " Overrides "
		/********************************************************************/
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cache makes the next EntryPS read go back to the dictionary.
			mEntryPS = null;
		}
		#endregion
	}
}
