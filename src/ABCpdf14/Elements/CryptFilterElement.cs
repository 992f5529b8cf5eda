using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// The CryptFilterElement class implements a checked interface to a crypt
	/// filter object.
	/// </summary>
	public class CryptFilterElement: Element
	{
		/// <summary>
		/// Create an empty CryptFilterElement.
		/// </summary>
		public CryptFilterElement(): base()
		{
		}

		/// <summary>
		/// Create a wrapper around an atom, referencing an atom within the
		/// given indirect object.
		/// </summary>
		/// <param name="atom">An atom to wrap.</param>
		/// <param name="host">The indirect object the atom is in, or nothing.</param>
		public CryptFilterElement(Atom atom, IndirectObject host): this()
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
		public CryptFilterElement(IndirectObject obj): this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(Kernel.SafeSR("PassedArgumentNotCorrectElement"));
			}
		}

		/// <summary>
		/// Create a new CryptFilterElement from an Element's host doc.
		/// </summary>
		/// <param name="relation">An element to take host from.</param>
		/// <param name="options">Indirectness of new object.</param>
		public CryptFilterElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Assign this element to some dictionary atom.
		/// </summary>
		/// <param name="atom">Dictionary atom to assign to.</param>
		/// <param name="host">Indirect object containing atom.</param>
		/// <returns>True, if successful.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return (base.Assign(atom, host) && (Atom is DictAtom));
		}

		/// <summary>
		/// Copy an existing object.
		/// </summary>
		/// <returns>Object copy.</returns>
		public override object Clone()
		{
			return Element.Clone<CryptFilterElement>(this, Indirect);
		}

		/// <summary>
		/// Get the PDF version of an entry.
		/// </summary>
		/// <param name="entry">Key string to identify entry.</param>
		/// <returns>The version the entry was introduced in.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Keys known to the base element win; only unrecognised keys fall through to the
			// switch.
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.Earliest) return ver;
			switch (entry)
			{
				case "Type": ver = PDFVersion.PDF10; break;
				case "CFM": ver = PDFVersion.PDF10; break;
				case "AuthEvent": ver = PDFVersion.PDF10; break;
				// Length is flagged both with the version it appeared in and as deprecated in PDF
				// 2.0.
				case "Length": ver = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated; break;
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

				// Validate parent.
				base.Validate(validation);
				// Set only after the parent is validated and always cleared in the finally block.
				ValidationContext = validation;

				// Validate Type.
				validation.Start("Type");
				string type = EntryType;
				// Type is optional, so only a value other than CryptFilter is reported.
				if (type != "CryptFilter" && type != null)
				{
					validation.ReportIncorrectEntryValue(type);
				}

				// Validate CFM.
				validation.Start("CFM");
				string cfm = EntryCFM;
				// CFM is optional; any value outside the four accepted method names is reported.
				if (cfm != "None" && cfm != "V2" && cfm != "AESV2" && cfm != "AESV3" && cfm != null)
				{
					validation.ReportIncorrectEntryValue(cfm);
				}

				// Validate AuthEvent.
				validation.Start("AuthEvent");
				string authev = EntryAuthEvent;
				// AuthEvent is optional; only DocOpen and EFOpen are accepted.
				if (authev != "DocOpen" && authev != "EFOpen" && authev != null)
				{
					validation.ReportIncorrectEntryValue(authev);
				}

				// Validate Length.
				validation.Start("Length");
				int? len = EntryLength;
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
		/// Gets or sets the CFM entry, returns nothing if one is not found.
		/// </summary>
		/// <remarks>
		/// Version: 1.0.
		/// </remarks>
		public string EntryCFM
		{
			get { return GetName("CFM"); }
			set { SetName("CFM", value); }
		}

		/// <summary>
		/// Gets or sets the AuthEvent entry, returns nothing if one is not found.
		/// </summary>
		/// <remarks>
		/// Version: 1.0.
		/// </remarks>
		public string EntryAuthEvent
		{
			get { return GetName("AuthEvent"); }
			set { SetName("AuthEvent", value); }
		}

		/// <summary>
		/// Gets or sets the Length entry, returns nothing if one is not found.
		/// </summary>
		/// <remarks>
		/// Version: 1.0.
		/// </remarks>
		public int? EntryLength
		{
			get { return GetNum("Length"); }
			set { SetNum("Length", value); }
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
