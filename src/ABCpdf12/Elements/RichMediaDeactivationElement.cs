using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Fonts;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// A rule defines the conditions under which a rich media instance
	/// should be deactivated.
	/// </summary>
	public class RichMediaDeactivationElement : Element
	{
		/// <summary>
		/// This element keeps the Indirect default of the base class.
		/// </summary>
		public RichMediaDeactivationElement()
		{
		}

		/// <summary>
		/// Creates a new instance of the element with the specified data.
		/// </summary>
		/// <param name="atom">Must be a DictAtom, or an exception will be thrown.</param>
		/// <param name="host">The parent IndirectObject.</param>
		public RichMediaDeactivationElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(Internal.am.bkh(-420744256));
			}
		}

		/// <summary>
		/// Creates a new instance of the element with the specified data.
		/// </summary>
		/// <param name="obj">The IndirectObject must have an element value.</param>
		public RichMediaDeactivationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(Internal.am.bkh(-420744436));
			}
		}

		/// <summary>
		/// Creates a new instance of the element in the document of the specified relation.
		/// </summary>
		/// <param name="relation">Creation relation.</param>
		/// <param name="options">Creation options.</param>
		public RichMediaDeactivationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Assigns a new atom and/or host, and resets the element.
		/// </summary>
		/// <param name="atom">Must be an atom of the correct type.</param>
		/// <param name="host">The parent IndirectObject.</param>
		/// <returns>True if the value was set.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only dictionary atoms are accepted; any other atom makes Assign return false.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Clones an existing element into a new instance.
		/// </summary>
		/// <returns>A clone of the element instance.</returns>
		public override object Clone()
		{
			return Clone(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion res = base.GetEntryVersion(entry);
			// Entries the base dates after 1.0 keep that version.
			if (res != PDFVersion.PDF10) return res;

			if (entry == Internal.am.bkh(-420760090))
			{
				res = PDFVersion.PDF17Extension3;
			}
			else if (entry == Internal.am.bkh(-420782365))
			{
				res = PDFVersion.PDF17Extension3;
			}

			return res;
		}

		/// <summary>
		/// Validates PDF data.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

                validation.Start(Internal.am.bkh(-420760090));
                string etEntryType;
                // The type is optional; only a present value that does not match is reported.
                if ((etEntryType = EntryType) != null && etEntryType != Internal.am.bkh(-420794080)) validation.ReportIncorrectEntryValue(etEntryType);

                validation.Start(Internal.am.bkh(-420782365));
                string etEntryCondition;
                etEntryCondition = EntryCondition;
				// An absent condition passes; a present condition must be one of the three
				// accepted names.
				if (etEntryCondition != null &&
					etEntryCondition != Internal.am.bkh(-420805275) &&
					etEntryCondition != Internal.am.bkh(-420743732) &&
					etEntryCondition != Internal.am.bkh(-420743886))
				{
					validation.ReportIncorrectEntryValue(etEntryCondition);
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

		/// <summary>
		/// The type of subelement.
		/// </summary>
		public string EntryType
		{
			get
			{
				return GetName(Internal.am.bkh(-420760090));
			}
			set
			{
                SetName(Internal.am.bkh(-420760090), value);
			}
		}

		/// <summary>
		/// The condition for the rule.
		/// </summary>
		public string EntryCondition
		{
			get
			{
				return GetName(Internal.am.bkh(-420782365));
			}
			set
			{
                SetName(Internal.am.bkh(-420782365), value);
			}
		}

		/// <summary>
		/// Clears any cached subelements.
		/// </summary>
		public override void ClearCache()
		{
			// No subelements are cached here, so only the base cache needs clearing.
			base.ClearCache();
		}
	}

}
