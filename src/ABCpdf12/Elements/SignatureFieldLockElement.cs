using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// An element representing a SigFieldLock dictionary.
	/// </summary>
	public class SignatureFieldLockElement : Element
	{
		/// <summary>
		/// Cached wrapper for the Fields array. It is filled on first access and reset by
		/// ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryFields;
		/// <summary>
		/// Entries named here are the ones this dictionary must carry. This class appends its own
		/// to whatever the base class already requires.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				"Action",
				"Fields",
			});
		}
		/// <summary>
		/// Default constructor.
		/// </summary>
		public SignatureFieldLockElement()
		{
			// Lock dictionaries start out as indirect objects unless a creation option overrides
			// this.
			Indirect = true;
		}
		/// <summary>
		/// Constructor from raw Atom and IndirectObject.
		/// </summary>
		/// <param name="atom">Raw Atom value.</param>
		/// <param name="host">Host IndirectObject.</param>
		public SignatureFieldLockElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returns false when the atom is not a dictionary, so construction throws
			// rather than wrapping the wrong kind of object.
			if (!Assign(atom, host)) throw new ArgumentException("bad params");
		}
		/// <summary>
		/// Constructor from Atom-containing IndirectObject.
		/// </summary>
		/// <param name="obj">Containing IndirectObject.</param>
		public SignatureFieldLockElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException("bad params");
		}
		/// <summary>
		/// Constructor from Element relation.
		/// </summary>
		/// <param name="relation">A related Element.</param>
		/// <param name="options">Creation options.</param>
		public SignatureFieldLockElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// CreationOptions.Default changes neither flag, so the indirect setting from the
			// parameterless constructor stands.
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
			// The base assignment must succeed first, because only then is Atom set and the
			// dictionary check meaningful.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>
		/// Create a new copy of the object.
		/// </summary>
		/// <returns>New object clone.</returns>
		public override object Clone()
		{
			return Clone<SignatureFieldLockElement>(this, Indirect);
		}
		/// <summary>
		/// Return version of PDF element is first appear in (or null if version irrelevant).
		/// </summary>
		/// <param name="entry">entry label</param>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Entries known to the base class take precedence. Only unknown ones fall through to
			// this table, and an entry not listed here returns Unknown.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown) return version;
			switch (entry)
			{
				case "Type": return PDFVersion.PDF10;
				case "Action": return PDFVersion.PDF10;
				case "Fields": return PDFVersion.PDF10;
				case "P": return PDFVersion.PDF17Extension3;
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
				// When Start returns false this element is skipped, but the finally block still
				// calls Finish.
				if (!validation.Start(this))
				{
					return;
				}

				// base
				base.Validate(validation);
				// The context is set after base validation so the array checks below can report
				// against this element.
				ValidationContext = validation;

				// --

				validation.Start("Type");
				switch (EntryType)
				{
					case "SigFieldLock":
						break;
					default:
						// Type is optional, so an absent value is not reported. Only a present
						// value other than SigFieldLock is reported.
						if (EntryType != null) validation.ReportIncorrectEntryValue(EntryType);
						break;
				}

				// --

				validation.Start("Action");
				// var
				string EntryActionLoc = EntryAction;
				// required entry
				if (EntryActionLoc == null) validation.ReportMissingRequiredEntry();
				// A missing Action is already reported above. The null case falls to default and
				// is not reported a second time as an incorrect value.
				switch (EntryActionLoc)
				{
					case "All":
						break;
					case "Include":
						break;
					case "Exclude":
						break;
					default:
						if (EntryActionLoc != null) validation.ReportIncorrectEntryValue(EntryActionLoc);
						break;
				}

				// --

				validation.Start("Fields");
				// var
				IList<string> EntryFieldsLoc = EntryFields;
				// objects in array
				if (EntryFieldsLoc != null)
				{
					int c = EntryFieldsLoc.Count;
					// allow access to object validation contexts
					try
					{
						// The array borrows this element's validation context while its items are
						// read. The finally block clears it even if reading an item throws.
						mEntryFields.ValidationContext = ValidationContext;
						for (int i = 0; i < c; i++)
						{
							// Each item is read but not checked. Any exception thrown while
							// reading it is caught and reported below.
							string t = EntryFieldsLoc[i];
						}
					}
					// clear access to object validation contexts
					finally
					{
						mEntryFields.ValidationContext = null;
					}
				}

				// --

				validation.Start("P");
				// optional entry
				int? EntryPLoc = EntryP;
				// number
				if (EntryPLoc != null)
				{
					// minimum
					if (EntryPLoc < 1) validation.ReportIncorrectEntryValue(EntryPLoc.ToString());
					// maximum
					if (EntryPLoc > 3) validation.ReportIncorrectEntryValue(EntryPLoc.ToString());
				}
			}
			catch (Exception x)
			{
				// An exception ends validation of this element but is recorded instead of
				// propagating to the caller.
				validation.ReportException(this, x);
			}
			finally
			{
				// The context is cleared in finally so it never outlives this validation pass.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// Optional element type. Must be SigFieldLock.
		/// </summary>
		public string EntryType
		{
			get => GetName("Type");
			set => SetName("Type", value);
		}
		/// <summary>
		/// Required element action. Indicates what action to use on form fields.
		/// </summary>
		public string EntryAction
		{
			get => GetName("Action");
			set => SetName("Action", value);
		}
		/// <summary>
		/// Required element fields array. Defines the fields that will be subject to the specified action.
		/// </summary>
		public IList<string> EntryFields
		{
			get
			{
				// Read lazily and cached, so repeated access returns the same wrapper until
				// ClearCache runs.
				if (mEntryFields == null) mEntryFields = GetAtomicArrayElement<string>("Fields", false, AtomicTypes.Strings);
				return mEntryFields;
			}
			// The setter keeps whatever SetAtomicArrayElement returns, so the cache stays in step
			// with the dictionary.
			set => mEntryFields = SetAtomicArrayElement("Fields", AtomicTypes.Strings, mEntryFields, value);
		}
		/// <summary>
		/// Optional element p. Indicates the permission changes.
		/// </summary>
		public int? EntryP
		{
			get => GetNum("P");
			set => SetNum("P", value);
		}
		/// <summary>
		/// Clears any intermediary object references that may have been cached for optimization. 
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryFields = null;
		}
	}
}
