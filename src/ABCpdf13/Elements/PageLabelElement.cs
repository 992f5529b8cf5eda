using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using Border = WebAlvetor.ABCpdf13.Atoms.Border;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Element PageLabel.
	/// </summary>
	public class PageLabelElement : Element
	{
		#region PageLabel

		#region Construction

	/// <summary>
	/// Create a <see cref="PageLabelElement"/> element. 
	/// </summary>
		public PageLabelElement()
		{
		}

		/// <summary>
		/// Create a <see cref="PageLabelElement"/> element from a prototype atom.
		/// </summary>
		/// <param name="atom">Prototype atom.</param>
		/// <param name="host">The object which will host the element.</param>
		public PageLabelElement(Atom atom, IndirectObject host) : this()
		{
			// A prototype atom that is not a dictionary is rejected by Assign and turned into an
			// exception.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		/// <summary>
		/// Create a <see cref="PageLabelElement"/> for the given indirect object.
		/// </summary>
		/// <param name="obj">Indirect object.</param>
		public PageLabelElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		/// <summary>
		/// Create a new <see cref="PageLabelElement"/> based on the host of an existing element.
		/// </summary>
		/// <param name="relation">Linked element.</param>
		/// <param name="options">Creation options.</param>
		public PageLabelElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// CreationOptions.Default keeps the current Indirect setting; only the explicit
			// options change it.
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
		#endregion
		#region Methods
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion eV = base.GetEntryVersion(entry);
			// A non-PDF10 version from the base class is returned unchanged.
			if (eV != PDFVersion.PDF10)
			{
				return eV;
			}
			// All four entries are valid from PDF10, so they never raise the required version.
			if (entry == am.bkh(-420760090))
			{
				eV = PDFVersion.PDF10;
				return eV;
			}
			if (entry == am.bkh(-420750033))
			{
				eV = PDFVersion.PDF10;
				return eV;
			}
			if (entry == am.bkh(-420773322))
			{
				eV = PDFVersion.PDF10;
				return eV;
			}
			if (entry == am.bkh(-420783863))
			{
				eV = PDFVersion.PDF10;
			}
			return eV;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// If Start declines, nothing is checked, but Finish still runs in the finally
				// block.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420760090));
				string entryTypeVar = EntryType;
				// A missing Type is accepted; only a present value other than the single allowed
				// name is reported.
				if (entryTypeVar != null && entryTypeVar != am.bkh(-420794253))
				{
					validation.ReportIncorrectEntryValue(entryTypeVar);
				}
				validation.Start(am.bkh(-420750033));
				string entrySVar = EntryS;
				// The numbering style is optional; a present value must be one of the five allowed
				// names or it is reported.
				if (entrySVar != null
					&& entrySVar != am.bkh(-420743909)
					&& entrySVar != am.bkh(-420750981)
					&& entrySVar != am.bkh(-420783866)
					&& entrySVar != am.bkh(-420750951)
					&& entrySVar != am.bkh(-420783746))
				{
					validation.ReportIncorrectEntryValue(entrySVar);
				}
				validation.Start(am.bkh(-420773322));
				// The prefix and start value are read so that read errors are reported under their
				// entries, but no value rule is applied.
				string entryPVar = EntryP;
				validation.Start(am.bkh(-420783863));
				int? entryStVar = EntrySt;
				return;
			}
			catch (Exception exception)
			{
				// Read failures become a validation report against this element rather than an
				// exception to the caller.
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// Entry Type.
		/// </summary>
		/// <remarks>The entry is optional.</remarks>
		public string EntryType
		{
			get
			{
				return GetName(am.bkh(-420760090));
			}
			set
			{
				SetName(am.bkh(-420760090), value);
			}
		}

		/// <summary>
		/// Entry S.
		/// </summary>
		/// <remarks>The entry is optional.</remarks>
		public string EntryS
		{
			get
			{
				return GetName(am.bkh(-420750033));
			}
			set
			{
				SetName(am.bkh(-420750033), value);
			}
		}

		/// <summary>
		/// Entry P.
		/// </summary>
		/// <remarks>The entry is optional.</remarks>
		public string EntryP
		{
			get
			{
				return GetString(am.bkh(-420773322));
			}
			set
			{
				SetString(am.bkh(-420773322), value);
			}
		}

		/// <summary>
		/// Entry St.
		/// </summary>
		/// <remarks>The entry is optional.</remarks>
		public int? EntrySt
		{
			get
			{
				return GetNum(am.bkh(-420783863));
			}
			set
			{
				SetNum(am.bkh(-420783863), value);
			}
		}
		#endregion

		#region Overrides
		public override void ClearCache()
		{
			// No element-valued entries are cached here, so only the base cache needs clearing.
			base.ClearCache();
		}
		#endregion
		#endregion
	}
}
