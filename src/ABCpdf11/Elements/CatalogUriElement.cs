using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// A URI dictionary may be used as a document catalog entry to identify a default target for all URI actions in the document for which no URI base is explicitly specified
	/// </summary>
	public partial class CatalogUriElement : Element
	{
		/// <summary>
		/// Constructs an unassigned element
		/// </summary>
		public CatalogUriElement() {}

		/// <summary>
		/// Constructs a element based on an existing Atom
		/// </summary>
		/// <param name='atom'>The atom</param>
		/// <param name='host'>The Element's host</param>
		public CatalogUriElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returns false rather than throwing, so a failed match is turned into an
			// ArgumentException here and no half-bound element escapes the constructor.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		/// <summary>
		/// Constructs an element based on an existing IndirectObject
		/// </summary>
		/// <param name='obj'>The IndirectObject</param>
		public CatalogUriElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		/// <summary>
		/// Constructs an element within the relation
		/// </summary>
		/// <param name='relation'>An element that delineates the scope of the new element</param>
		/// <param name='options'>How to create the new element</param>
		public CatalogUriElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only the explicit Indirect and Direct options change the flag; Default leaves
			// whatever the base class chose.
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			// Create runs after the flag is set, so the new dictionary is made direct or indirect
			// within the relation's host as chosen.
			Create(relation.Host);
		}

		/// <summary>
		/// Determines if the Element is based on the supplied Atom
		/// </summary>
		/// <param name='atom'>The atom</param>
		/// <param name='host'>The Element's host</param>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base match is checked first and the atom must also be a dictionary; any other
			// atom type is refused.
			return base.Assign(atom, host)
				&& Atom is DictAtom;
		}

#pragma warning disable CS1591
		public override object Clone()
		{
			return WebAlvetor.ABCpdf11.Elements.Element.Clone(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			// An entry already known to the base class keeps the base answer; only entries it
			// reports as NotSet fall through to this class's own list.
			PDFVersion retVal = base.GetEntryVersion(entry);
			if (retVal != PDFVersion.NotSet)
			{
				return retVal;
			}
			if (entry == am.bkh(-420745823))
			{
				retVal = PDFVersion.PDF10;
			}
			// An entry this class does not recognise comes back as NotSet.
			return retVal;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				// ValidationContext is set only after the base class has validated, and the
				// finally block clears it even when a read throws.
				ValidationContext = validation;
				validation.Start(am.bkh(-420745823));
				// Reading the value is the check: a wrongly typed entry makes the getter throw,
				// and the catch below reports that throw.
				string entryBase = EntryBase;
			}
			catch (Exception exception1)
			{
				// An exception is reported against this element instead of being rethrown, so one
				// bad dictionary does not stop a wider validation pass.
				validation.ReportException(this, exception1);
			}
			finally
			{
				ValidationContext = null;
				// Finish is in the finally block so that every Start above, including one that
				// returned early, is always paired with it.
				validation.Finish(this);
			}
		}
#pragma warning restore CS1591

		/// <summary>
		///  (Optional) The base URI that should be used in completing relative URI in URI actions
		/// </summary>
		public string EntryBase
		{
			get
			{
				return GetString(am.bkh(-420745823));
			}
			set
			{
				SetString(am.bkh(-420745823), value);
			}
		}

		/// <summary>
		/// Discards any cached data, releasing memory...
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
