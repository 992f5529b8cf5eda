using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// The CryptParametersElement class implements a checked interface to a
	/// crypt parameters object.
	/// </summary>
	public class CryptParametersElement: ParameterElement
	{
		/// <summary>
		/// Create an empty CryptParametersElement.
		/// </summary>
		public CryptParametersElement(): base()
		{
		}

		/// <summary>
		/// Create a wrapper around an atom, referencing an atom within the
		/// given indirect object.
		/// </summary>
		/// <param name="atom">An atom to wrap.</param>
		/// <param name="host">The indirect object the atom is in, or nothing.</param>
		public CryptParametersElement(Atom atom, IndirectObject host): this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(Kernel.SafeSR("PassedArgumentNotCorrectElement"));
			}
		}

		/// <summary>
		/// Create a wrapper around an indirect object.
		/// </summary>
		/// <param name="obj">An indirect object to wrap.</param>
		public CryptParametersElement(IndirectObject obj): this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(Kernel.SafeSR("PassedArgumentNotCorrectElement"));
			}
		}

		/// <summary>
		/// Create a new CryptParametersElement from an Element's host doc.
		/// </summary>
		/// <param name="relation">An element to take host from.</param>
		/// <param name="options">Indirectness of new object.</param>
		public CryptParametersElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Copy an existing object.
		/// </summary>
		/// <returns>Object copy.</returns>
		public override object Clone()
		{
			return Element.Clone<CryptParametersElement>(this, Indirect);
		}

		/// <summary>
		/// Get the PDF version of an entry.
		/// </summary>
		/// <param name="entry">Key string to identify entry.</param>
		/// <returns>The version the entry was introduced in.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Keys known to the parameter base class win; only unrecognised keys reach the switch.
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.Earliest) return ver;
			switch (entry)
			{
				case "Type": ver = PDFVersion.PDF10; break;
				case "Name": ver = PDFVersion.PDF10; break;
			}
			return ver;
		}

		/// <summary>
		/// Perform internal validation.
		/// </summary>
		/// <param name="validation">Validation context.</param>
		/// <remarks>Any fatal errors should be reported to the validation rather than by throwing directly.</remarks>
		public override void Validate(Validation validation)
		{
			try
			{
				// Start returns false when this element should not be checked; Finish in the
				// finally block still runs.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set after the parent is validated and always cleared in the finally block.
				ValidationContext = validation;

				// Validate Type.
				validation.Start("Type");
				string type = EntryType;
				// Type is optional, so only a value other than CryptFilterDecodeParms is reported.
				if (type != "CryptFilterDecodeParms" && type != null)
				{
					validation.ReportIncorrectEntryValue(type);
				}

				// Validate Name.
				validation.Start("Name");
				string name = EntryName;
			}
			catch (Exception e)
			{
				// An unexpected exception becomes a report so validation of the rest of the
				// document continues.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Gets or sets the Type entry, returns nothing if one is not found.
		/// </summary>
		/// <remarks>
		/// Version: 1.0.
		/// </remarks>
		public string EntryType
		{
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}

		/// <summary>
		/// Gets or sets the Name entry, returns nothing if one is not found.
		/// </summary>
		/// <remarks>
		/// Required: Yes for this class.
		/// Version: 1.0.
		/// </remarks>
		public string EntryName
		{
			// Name is read as a PDF name, not a text string.
			get { return GetName("Name"); }
			set { SetName("Name", value); }
		}

		/// <summary>
		/// Collapse any cached properties into the underlying PDF structure.
		/// </summary>
		public override void ClearCache()
		{
			// This class caches no entries, so only the base cache needs clearing.
			base.ClearCache();
		}
	}
}
