/*
 * Wraps a PDF explicit destination array of the form [page /Type params...]. The target sits at
 * index 0, the fit type name at index 1, and up to four numbers at indexes 2 to 5. SetTarget
 * rebuilds the whole array from a page and a DestinationType. The static GetDestinationType
 * overloads read the type back by narrowing an atom to an array, its second entry to a name, and
 * the name to an enum value. The target is cached in mEntryTarget, so ClearCache must run whenever
 * the array changes underneath it.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class DestinationElement : Element
	{
		public DestinationElement()
			: base()
		{
		}
		public DestinationElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign returns false when the atom is not an array, and that mismatch surfaces here
			// as an exception rather than as a half-built element.
			if (!Assign(atom, host))
				throw new ArgumentException("incompatible constructor arguments");
		}
		public DestinationElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException("incompatible constructor argument");
		}
		public DestinationElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Default leaves the base class's choice of Indirect untouched; only the two explicit
			// options override it.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		protected override void Create(IndirectObject host)
		{
			// A new destination starts as an empty array, which SetTarget or the Entry setters
			// then fill.
			Assign(new ArrayAtom(), host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is ArrayAtom;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start returns false, the early return still passes through finally, so
				// Finish is called after every Start.
				if (!validation.Start(this))
					return;
				base.Validate(validation);

				validation.Start(kEntryTarget);
				Element target = EntryTarget;
				if (target == null)
					validation.ReportMissingRequiredEntry();
				if (target != null)
				{
					// A page-object target is allowed from PDF 1.0, while any other kind of target
					// raises the required version to 1.3.
					validation.ReportEntryVersion(kEntryTarget, target is PageObjectElement ? PDFVersion.PDF10 : PDFVersion.PDF13);
					target.Validate(validation);
				}

				ValidationContext = validation;

				return;
			}
			catch (Exception x)
			{
				validation.ReportException(this, x);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public void SetTarget(PageObjectElement page, DestinationType type)
		{
			// Emptying first means DestinationType.None leaves an empty array, and earlier
			// parameters never survive a change of type.
			ArrayAtom.Clear();
			if (type == DestinationType.None)
				return;
			RefAtom atomRef = new RefAtom();
			if (page != null)
				atomRef.ID = page.Object.ID;
			ArrayAtom.Add(atomRef);
			ArrayAtom.Add(new NameAtom(type.ToString()));
			// Fit and FitB match no case and end with just the reference and the name, two entries
			// in all.
			switch (type)
			{
				// XYZ gets three zero parameters, giving five entries in all, for example
				// [ref /XYZ 0 0 0]; FitR gets four, giving six.
				case DestinationType.XYZ:
				case DestinationType.FitR:
					ArrayAtom.Add(new NumAtom(0));
					ArrayAtom.Add(new NumAtom(0));
					ArrayAtom.Add(new NumAtom(0));
					if (type == DestinationType.FitR)
						ArrayAtom.Add(new NumAtom(0));
					break;
				case DestinationType.FitH:
				case DestinationType.FitV:
				case DestinationType.FitBH:
				case DestinationType.FitBV:
					ArrayAtom.Add(new NumAtom(0));
					break;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryTarget;
		public Element EntryTarget
		{
			// Read once through the destination target factory and cached until ClearCache runs or
			// the setter replaces it.
			get { if (mEntryTarget == null) mEntryTarget = GetElement<Element>(0, true, ElementFactories.DestinationTargetFactory); return mEntryTarget; }
			set { mEntryTarget = SetElement<Element>(0, true, ElementFactories.DestinationTargetFactory, value); }
		}
		public string EntryType
		{
			get { return GetName(ArrayAtom, 1); }
			set { SetName(ArrayAtom, 1, value); }
		}
		public double? EntryParameter1
		{
			get { return GetReal(ArrayAtom, 2); }
			set { SetReal(ArrayAtom, 2, value); }
		}
		public double? EntryParameter2
		{
			get { return GetReal(ArrayAtom, 3); }
			set { SetReal(ArrayAtom, 3, value); }
		}
		public double? EntryParameter3
		{
			get { return GetReal(ArrayAtom, 4); }
			set { SetReal(ArrayAtom, 4, value); }
		}
		public double? EntryParameter4
		{
			get { return GetReal(ArrayAtom, 5); }
			set { SetReal(ArrayAtom, 5, value); }
		}

		public override void ClearCache()
		{
			base.ClearCache();
			mEntryTarget = null;
		}

		internal static DestinationType GetDestinationType(Atom atom, IndirectObject host)
		{
			ArrayAtom arr = atom as ArrayAtom;
			if (arr != null)
				return GetDestinationType(arr, host);
			return DestinationType.None;
		}
		internal static DestinationType GetDestinationType(ArrayAtom array, IndirectObject host)
		{
			// Fewer than two entries means there is no type name. The entry is resolved through
			// the host because it may be an indirect reference rather than a name written in
			// place.
			if (array != null && array.Count >= 2)
			{
				Atom atom = host.Resolve(array[1]);
				if (atom is NameAtom)
					return GetDestinationType((NameAtom)atom, host);
			}
			return DestinationType.None;
		}
		internal static DestinationType GetDestinationType(NameAtom atom, IndirectObject host)
		{
			string name = Atom.GetName(atom);
			if (name != null)
				return GetDestinationType(name);
			return DestinationType.None;
		}
		internal static DestinationType GetDestinationType(string name)
		{
			// Switching on length first limits the comparisons; for example "FitBH" has five
			// characters, so only FitBH and FitBV are tried. Any other name gives
			// DestinationType.None.
			if (!string.IsNullOrEmpty(name) && name != null)
				switch (name.Length)
				{
					case 3:
						if (name == DestinationType.XYZ.ToString()) return DestinationType.XYZ;
						if (name == DestinationType.Fit.ToString()) return DestinationType.Fit;
						break;
					case 4:
						if (name == DestinationType.FitH.ToString()) return DestinationType.FitH;
						if (name == DestinationType.FitV.ToString()) return DestinationType.FitV;
						if (name == DestinationType.FitR.ToString()) return DestinationType.FitR;
						if (name == DestinationType.FitB.ToString()) return DestinationType.FitB;
						break;
					case 5:
						if (name == DestinationType.FitBH.ToString()) return DestinationType.FitBH;
						if (name == DestinationType.FitBV.ToString()) return DestinationType.FitBV;
						break;
				}
			return DestinationType.None;
		}
	}
}
