using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Dictionary structure representing measure.
	/// </summary>
	public class MeasureElement : Element
	{
		#region Constructors

		/// <summary>
		/// Create a default Dict.
		/// </summary>
		public MeasureElement() : base() { }

		/// <summary>
		/// Constructs an element using a valid Atom and Host.
		/// </summary>
		/// <param name="atom">Atom containing Ref.</param>
		/// <param name="host">Owner of the Atom.</param>
		public MeasureElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw(new System.ArgumentException(Errors.InvalidAtomType));
		}

		/// <summary>
		/// Constructs an element using an IndirectObject.
		/// </summary>
		/// <param name="obj">An IndirectObject.</param>
		public MeasureElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw(new System.ArgumentException(Errors.InvalidAtomType));
		}

		/// <summary>
		/// Constructs a new element using another element for context.
		/// </summary>
		/// <param name="relation">Source element.</param>
		/// <param name="options">Creation options.</param>
		public MeasureElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		#endregion

		#region Clone

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Assignment succeeds only when the atom is a dictionary, so a wrong type makes the
			// constructors throw.
			return base.Assign(atom, host) && (this.Atom is DictAtom);
		}

		public override object Clone()
		{
			return Element.Clone<MeasureElement>(this, Indirect);
		}

		#endregion

		#region Validate

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion verOK = base.GetEntryVersion(entry);
			// The base class's version wins; only Type and Subtype are given a version here.
			if (verOK != PDFVersion.PDFUnpecified) return verOK;
			switch (entry)
			{
				case DictNames.Type: verOK = PDFVersion.PDF10; break;
				case DictNames.Subtype: verOK = PDFVersion.PDF10; break;
			}
			return verOK;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// Returning early still runs finally, so Finish always pairs with Start.
				if (!validation.Start(this)) return;
				base.Validate(validation);

				this.ValidationContext = validation;
				validation.Start(DictNames.Type);
				// Type is optional: null passes silently, Measure is accepted, and any other name
				// is reported.
				switch (EntryType)
				{
					case EntryNames.Measure: break; // optional
					default:
						if (EntryType != null) validation.ReportIncorrectEntryValue(EntryType);
						break;
				}

				validation.Start(DictNames.Subtype);
				// Subtype is also optional; only GEO and RL are accepted, and an absent value is
				// not reported.
				switch (EntrySubtype)
				{
					case EntryNames.GEO: break; // optional
					case EntryNames.RL: break; // optional
					default:
						if (EntrySubtype != null) validation.ReportIncorrectEntryValue(EntrySubtype);
						break;
				}
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region Entries

		/// <summary>
		/// The Measure dictionary type.
		/// </summary>
		public string EntryType
		{
			get { return GetName(DictNames.Type); }
			set { SetName(DictNames.Type, value); }
		}

		/// <summary>
		/// The subtype of the measure dictionary.
		/// </summary>
		public string EntrySubtype
		{
			get { return GetName(DictNames.Subtype); }
			set { SetName(DictNames.Subtype, value); }
		}

		/// <summary>
		/// There are no cached entry fields in this class, so only the base cache needs clearing.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
		}

		#endregion
	}
}
