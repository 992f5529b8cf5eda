using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// EncryptedPayload represents the <b>EncryptedPayload</b> dictionary as defined in
	/// Table 29 of the PDF 2.0 Reference.
	/// </summary>
	public class EncryptedPayloadElement : Element
	{
		/// <summary>
		/// Create an empty element.
		/// </summary>
		public EncryptedPayloadElement() : base() { }
		/// <summary>
		/// Create a shell allowing for <see cref="Fill"/>.
		/// </summary>
		/// <param name="atom">Atom to wrap.</param>
		/// <param name="host">Parent object.</param>
		public EncryptedPayloadElement(Atom atom, IndirectObject host) : this()
		{
			// Assign fails for any atom that is not a dictionary, so construction throws rather
			// than wrapping one.
			if (!Assign(atom, host)) { throw new ArgumentException(XStr.NoAssign); }
		}
		/// <summary>
		/// Create an element based on the specified <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="obj">The object to wrap in an element.</param>
		public EncryptedPayloadElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) { throw new ArgumentException(XStr.NoAssign); }
		}
		/// <summary>
		/// Create an element bound to the specified object.
		/// </summary>
		/// <param name="relation">An element already attached to an object.</param>
		/// <param name="options">Indirectness.</param>
		public EncryptedPayloadElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) { Indirect = true; }
			if (options == CreationOptions.Direct) { Indirect = false; }
			// Indirectness must be decided before Create places the new dictionary in the
			// relation's host.
			this.Create(relation.Host);
		}
		/// <summary>
		/// Wrap an object in an element.
		/// </summary>
		/// <param name="atom">The object to wrap.</param>
		/// <param name="host">Document. Required to resolve indirect objects.</param>
		/// <returns>Success.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment runs first so that Atom is set before it is tested for being a
			// dictionary.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>
		/// Clone the element.
		/// </summary>
		/// <returns>A new object element, directly attached to the parent object.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
		public override object Clone()
		{
			return Element.Clone<EncryptedPayloadElement>(this, Indirect);
		}
		/// <summary>
		/// Add required entries to the supplied list.
		/// </summary>
		/// <param name="entries">List to add required entries to.</param>
		/// <remarks>Supports element validation.</remarks>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Only Subtype is listed, so Type and Version stay optional for validation.
			entries.AddRange(new string[] { "Subtype" });
		}
		/// <summary>
		/// States the oldest PDF version where a specific entry is available.
		/// </summary>
		/// <param name="entry">The entry to check.</param>
		/// <returns>Approximate oldest PDF version for the entry.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			// A version known to the base class takes precedence. All three local entries date
			// from PDF 2.0, and any other name stays at zero.
			if (version == 0)
			{
				if (entry == "Type")
				{
					version = PDFVersion.PDF20;
				}
				else if (entry == "Subtype")
				{
					version = PDFVersion.PDF20;
				}
				else if (entry == "Version")
				{
					version = PDFVersion.PDF20;
				}
			}
			return version;
		}
		/// <summary>
		/// Validate the element and briefly report problems.
		/// </summary>
		/// <param name="validation">Validation.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// An early return still reaches the finally, so Finish always pairs with a
				// successful Start.
				if (!validation.Start(this)) { return; }
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Type");
				var tyVal = EntryType;
				// A missing Type is accepted; only a present name other than EncryptedPayload is
				// reported.
				if (tyVal != "EncryptedPayload" && tyVal != null) { validation.ReportIncorrectEntryValue(tyVal); }
				validation.Start("Subtype");
				// Subtype is checked only for presence, and any name value passes.
				if (EntrySubtype == null) { validation.ReportMissingRequiredEntry(); }
				validation.Start("Version");
				// Version is read but not compared, so only a failure while reading it surfaces,
				// through the catch below.
				var _ = EntryVersion;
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
		/// <summary>
		/// Represents the optional <b>Type</b> entry.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Type")]
		public string EntryType
		{
			get
			{
				return GetName("Type");
			}
			set
			{
				SetName("Type", value);
			}
		}
		/// <summary>
		/// Represents the required <b>Subtype</b> entry.
		/// </summary>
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
		/// <summary>
		/// Represents the optional <b>Version</b> entry.
		/// </summary>
		public string EntryVersion
		{
			get
			{
				return GetName("Version");
			}
			set
			{
				SetName("Version", value);
			}
		}
		/// <summary>
		/// Clear the cache of wrapped objects.
		/// </summary>
		public override void ClearCache()
		{
			// There are no cached wrappers here, so only the base cache needs clearing.
			base.ClearCache();
		}
	}
}
