using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Represents a Uri action.
	/// </summary>
	/// <seealso cref="ActionElement"/>
	public class UriActionElement : ActionElement
	{
		/// <summary>
		/// Creates a new instance of UriActionElement.
		/// </summary>
		public UriActionElement() : base()
		{
		}

		/// <summary>
		/// Wraps an existing Atom and represents the result as an UriActionElement.
		/// </summary>
		/// <param name="atom">Atom to be wrapped.</param>
		/// <param name="host">Host IndirectObject (owner).</param>
		public UriActionElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returns false when the atom and host cannot be wrapped, so construction fails
			// instead of leaving an unassigned element.
			if (!Assign(atom, host)) throw new ArgumentException("Cannot assign arguments to element.");
		}

		/// <summary>
		/// Wraps an existing IndirectObject and represents the result as an UriActionElement.
		/// </summary>
		/// <param name="obj">IndirectObject to be wrapped.</param>
		public UriActionElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException("Cannot assign arguments to element.");
		}

		/// <summary>
		/// Creates an UriActionElement relative to an existing Element.
		/// </summary>
		/// <param name="relation">Relative Element.</param>
		/// <param name="options">Creation options.</param>
		public UriActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default leaves Indirect unchanged, so only an explicit Indirect or Direct option
			// overrides the base setting.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// The new dictionary is created in the same host as the relation, so both belong to
			// one document.
			Create(relation.Host);
		}

		/// <summary>
		/// Clones the UriActionElement. This method may be slow for elements with a large number of
		/// indirect descendants.
		/// </summary>
		/// <returns>Cloned Element.</returns>
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		/// <summary>
		/// Type and URI are added after the base entries, so the list holds inherited requirements
		/// first.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { Constants.Type, Constants.URI });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion baseResult = base.GetEntryVersion(entry);
			// A base result other than PDF10 wins, so an inherited entry keeps its own version;
			// every entry listed here is PDF10.
			if (baseResult != PDFVersion.PDF10) return baseResult;
			switch (entry)
			{
				case Constants.Type:
				case Constants.URI:
				case Constants.IsMap:
					return PDFVersion.PDF10;
			}
			return PDFVersion.PDF10;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// Start returns false for an element that should be skipped, but the finally block
				// still calls Finish, keeping Start and Finish paired.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// The context is set only after base validation and cleared in finally, so it
				// never outlives this call.
				ValidationContext = validation;
				validation.Start(Constants.Type);
				string S = EntryS;
				if (S == null) validation.ReportMissingRequiredEntry();
				// A present value other than the expected name is reported, separately from a
				// missing one.
				if (S != null && S != Constants.URI) validation.ReportIncorrectEntryValue(S);
				validation.Start(Constants.URI);
				if (EntryURI == null) validation.ReportMissingRequiredEntry();
				validation.Start(Constants.IsMap);
				// IsMap is read only so that a malformed value can surface as an exception and be
				// reported.
				bool? IsMap = EntryIsMap;
			}
			catch (Exception x)
			{
				// Any failure while reading entries is reported against this element rather than
				// aborting the caller's validation.
				validation.ReportException(this, x);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		// entries
		/// <summary>
		/// URI entry, a text string.
		/// </summary>
		public string EntryURI
		{
			get
			{
				return GetString(Constants.URI);
			}
			set
			{
				SetString(Constants.URI, value);
			}
		}
		/// <summary>
		/// IsMap entry, a boolean value.
		/// </summary>
		public bool? EntryIsMap
		{
			get
			{
				return GetBool(Constants.IsMap);
			}
			set
			{
				SetBool(Constants.IsMap, value);
			}
		}
		// ClearCache
		/// <summary>
		/// Clears the internal cache created by the accessor properties.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
