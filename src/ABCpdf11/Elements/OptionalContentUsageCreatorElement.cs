using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Delegates;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents a creator info dictionary
	/// </summary>
	public class OptionalContentUsageCreatorElement : Element
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public OptionalContentUsageCreatorElement() :
			base()
		{
			// Any entry is accepted in this dictionary, so keys beyond the two below are not
			// treated as errors.
			AnyEntryOK = true;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="atom">internal, do not use</param>
		/// <param name="host">internal, do not use</param>
		/// <exception cref="ArgumentException">internal, do not use</exception>
		public OptionalContentUsageCreatorElement(Atom atom, IndirectObject host) :
			this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(StringTable.Get(-420744256));
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="obj">internal, do not use</param>
		/// <exception cref="ArgumentException">internal, do not use</exception>
		public OptionalContentUsageCreatorElement(IndirectObject obj) :
			this()
		{
			if (!Assign(obj))
				throw new ArgumentException(StringTable.Get(-420744436));
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="relation">internal, do not use</param>
		/// <param name="options">internal, do not use</param>
		public OptionalContentUsageCreatorElement(Element relation, CreationOptions options = CreationOptions.Default) :
			this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// This element clones itself. This override is used internally by other elements.
		/// </summary>
		/// <returns>a clone of the element</returns>
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Both keys are required and each is reported separately when absent.
			entries.AddRange(new string[] { StringTable.Get(-420791264), StringTable.Get(-420772616) });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.PDF10)
				return ret;
			if (entry == StringTable.Get(-420791264))
				return PDFVersion.PDF10;
			if (entry == StringTable.Get(-420772616))
				return PDFVersion.PDF10;
			return PDFVersion.PDF10;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (validation.Start(this))
				{
					base.Validate(validation);
					ValidationContext = validation;
					validation.Start(StringTable.Get(-420791264));
					// Only presence is checked; any string or name value is accepted.
					if (EntryCreator == null)
						validation.ReportMissingRequiredEntry();
					validation.Start(StringTable.Get(-420772616));
					if (EntrySubtype == null)
						validation.ReportMissingRequiredEntry();
				}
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

#pragma warning disable CS1570
		/// <summary>
		/// Gets or sets the "Creator" entry value. (Required) The name of the application or feature that created the enclosing optional content group.
		/// </summary>
		/// <remarks>PDF2.0, Required, text string</remarks>
		/// <exception cref="AbcException">internal, do not use</exception>
		public string EntryCreator
		{
			get { return GetString(StringTable.Get(-420791264)); }
			set { SetString(StringTable.Get(-420791264), value); }
		}
#pragma warning restore CS1570

#pragma warning disable CS1570
		/// <summary>
		/// Gets or sets the "Subtype" entry value. (Required) The kind of content controlled by the enclosing optional context group, that is, the type of application-specific data.
		/// </summary>
		/// <remarks>PDF2.0, Required, name</remarks>
		/// <exception cref="AbcException">internal, do not use</exception>
		public string EntrySubtype
		{
			get { return GetName(StringTable.Get(-420772616)); }
			set { SetName(StringTable.Get(-420772616), value); }
		}
#pragma warning restore CS1570

		/// <summary>
		/// Clears the cached entry elements.
		/// </summary>
		public override void ClearCache()
		{
			// There are no cached fields here, so only the base cache is cleared.
			base.ClearCache();
		}
	}
}
