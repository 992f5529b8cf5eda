using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// OptionalContentUsageCreatorElement is a PDF Optional Content Usage Creator elemnt. 
	/// </summary>
	public partial class OptionalContentUsageCreatorElement : Element
	{
		#region Constructors + Dispose

		/// <summary>
		/// Constructs the OptionalContentUsageCreatorElement.
		/// </summary>
		public OptionalContentUsageCreatorElement()
		{
			// Entries beyond Creator and Subtype are allowed in this dictionary, so unknown keys
			// are not treated as errors.
			AnyEntryOK = true;
		}

		/// <summary>
		/// Constructs the OptionalContentUsageCreatorElement based on a previously existing Atom in the PDF.
		/// </summary>
		/// <param name="atom">The atom containing the element data.</param>
		/// <param name="host">The host PDF's ObjectSoup.</param>
		/// <seealso cref="WebAlvetor.ABCpdf14.Atoms.Atom"/>
		public OptionalContentUsageCreatorElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(Exceptions.BadDataToCreateObject);
		}

		/// <summary>
		/// Constructs the OptionalContentUsageCreatorElement from an existing indirect object.
		/// </summary>
		/// <param name="obj">The indirect object.</param>
		public OptionalContentUsageCreatorElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(Exceptions.BadDataToCreateObject);
		}

		/// <summary>
		/// Constructs the OptionalContentUsageCreatorElement.
		/// </summary>
		/// <param name="relation">Any existing element.</param>
		/// <param name="options">Whether or not to make the element indirect.</param>
		public OptionalContentUsageCreatorElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Public Methods

		/// <inheritdoc />
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <inheritdoc />
		public override object Clone()
		{
			 return Element.Clone<OptionalContentUsageCreatorElement>(this, Indirect);
		}
		#endregion

		#region Element Management

		/// <inheritdoc />
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Creator and Subtype are both required; Validate reports each one that is absent.
			entries.AddRange( new string[] { "Creator", "Subtype" } );
		}

		/// <inheritdoc />
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;
			
			switch (entry)
			{
				case "Creator" : version = PDFVersion.PDF10; break;
				case "Subtype" : version = PDFVersion.PDF10; break;
			}
			return version;
		}

		/// <inheritdoc />
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);

				ValidationContext = validation;

				validation.Start( "Creator" );
				// Only presence is checked; Creator and Subtype are not tested against any list of
				// allowed values.
				if (EntryCreator == null) validation.ReportMissingRequiredEntry();
				validation.Start( "Subtype" );
				if (EntrySubtype == null) validation.ReportMissingRequiredEntry();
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
		#endregion

		#region Entries

		/// <summary>
		/// PDF dictionary entry: Creator.
		/// </summary>
		/// <seealso cref="WebAlvetor.ABCpdf14.Atoms.StringAtom"/>
		/// <seealso cref="EntryCreator"/>
		public string EntryCreator
		{
			get
			{
				return GetString("Creator");
			}
			set
			{
				SetString("Creator", value);
			}
		}

		/// <summary>
		/// PDF dictionary entry: Subtype.
		/// </summary>
		/// <seealso cref="WebAlvetor.ABCpdf14.Atoms.NameAtom"/>
		/// <seealso cref="EntrySubtype"/>
		public string EntrySubtype
		{
			get
			{
				return GetName("Subtype");
			}
			set
			{
				SetName("Subtype", value);
			}
		}
		#endregion

		#region Private

		/// <inheritdoc />
		public override void ClearCache()
		{
			// This class caches no entry wrappers, so only the base cache is cleared.
			base.ClearCache();
		}
		#endregion
	}
}
