using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// An element representing a TimeStamp dictionary.
	/// </summary>
	public class SignatureFieldTimeStampElement : Element
	{
		/// <summary>
		/// URL and Ff are appended to the base class's required entries.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				"URL",
				"Ff",
			});
		}
		/// <summary>
		/// Default constructor.
		/// </summary>
		public SignatureFieldTimeStampElement()
		{
		}
		/// <summary>
		/// Constructor from raw Atom and IndirectObject.
		/// </summary>
		/// <param name="atom">Raw Atom value.</param>
		/// <param name="host">Host IndirectObject.</param>
		public SignatureFieldTimeStampElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returns false for a non-dictionary atom, so construction throws.
			if (!Assign(atom, host)) throw new ArgumentException("bad params");
		}
		/// <summary>
		/// Constructor from Atom-containing IndirectObject.
		/// </summary>
		/// <param name="obj">Containing IndirectObject.</param>
		public SignatureFieldTimeStampElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException("bad params");
		}
		/// <summary>
		/// Constructor from Element relation.
		/// </summary>
		/// <param name="relation">A related Element.</param>
		/// <param name="options">Creation options.</param>
		public SignatureFieldTimeStampElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// The parameterless constructor here does not set Indirect, unlike the lock and seed
			// value elements. Default therefore keeps the base setting.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// Try to assign to raw Atom and IndirectObject.
		/// </summary>
		/// <param name="atom">Raw Atom value.</param>
		/// <param name="host">Host IndirectObject.</param>
		/// <returns>Boolean indicating success.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The dictionary check runs only after the base assignment has succeeded.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>
		/// Create a new copy of the object.
		/// </summary>
		/// <returns>New object clone.</returns>
		public override object Clone()
		{
			return Clone<SignatureFieldTimeStampElement>(this, Indirect);
		}
		/// <summary>
		/// Return version of PDF element is first appear in (or null if version irrelevant).
		/// </summary>
		/// <param name="entry">entry label</param>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// Base class versions win. URL and Ff are the only entries added here.
			if (version != PDFVersion.Unknown) return version;
			switch (entry)
			{
				case "URL": return PDFVersion.PDF10;
				case "Ff": return PDFVersion.PDF10;
			}
			return version;
		}
		/// <summary>
		/// Validate element stack.
		/// </summary>
		/// <param name="validation">Validation object containing result.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start returns false this element is skipped, and the finally block still
				// calls Finish.
				if (!validation.Start(this))
				{
					return;
				}

				// base
				base.Validate(validation);
				ValidationContext = validation;

				// --

				validation.Start("URL");
				// var
				string EntryURLLoc = EntryURL;

				// --

				validation.Start("Ff");
				// Ff is only read. No bit or range check is applied here.
				int? EntryFfLoc = EntryFf;
			}
			catch (Exception x)
			{
				validation.ReportException(this, x);
			}
			finally
			{
				// The context is cleared in finally even when an exception was reported.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// Required element url. Specifies the URL of the Time Stamp Authority service.
		/// </summary>
		public string EntryURL
		{
			get => GetString("URL");
			set => SetString("URL", value);
		}
		/// <summary>
		/// Required element ff.
		/// </summary>
		public int? EntryFf
		{
			get => GetNum("Ff");
			set => SetNum("Ff", value);
		}
		/// <summary>
		/// Clears any intermediary object references that may have been cached for optimization. 
		/// </summary>
		public override void ClearCache()
		{
			// This class caches no entries of its own, so only the base cache is cleared.
			base.ClearCache();
		}
	}
}
