using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Class that provides access to a DocumentPartGoToActionElement element dictionary. The GoTo (go to) action identifies a document part that should be the target of a GoTo action.
	/// </summary>
	public class DocumentPartGoToActionElement : ActionElement
	{
		/// <summary>
		/// Creates a new DocumentPartGoToActionElement element.
		/// </summary>
		public DocumentPartGoToActionElement()
		{
		}

		/// <summary>
		/// Creates a DocumentPartGoToActionElement element and attaches it to the given atom.
		/// </summary>
		/// <param name="atom">The Atom to be attached to.</param>
		/// <param name="host">The IndirectObject that contains the atom.</param>
		public DocumentPartGoToActionElement(Atoms.Atom atom, Objects.IndirectObject host)
		{
			// No chaining to this(), so the object takes the base class defaults for Indirect.
			if (!Assign(atom, host)) throw new ArgumentException("Invalid DocumentPartGoToActionElement.");
		}

		/// <summary>
		/// Creates a DocumentPartGoToActionElement element wrapping the given indirect object.
		/// </summary>
		/// <param name="obj">The IndirectObject that contains an atom to be attached to.</param>
		public DocumentPartGoToActionElement(Objects.IndirectObject obj)
		{
			if (!Assign(obj)) throw new ArgumentException("Invalid DocumentPartGoToActionElement.");
		}

		/// <summary>
		/// Creates a DocumentPartGoToActionElement element as a child of the specific element.
		/// </summary>
		/// <param name="relation">The parent element.</param>
        /// <param name="options">On or more CreationOptions to consider.</param>
		public DocumentPartGoToActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Method implements IClonable.Clone.
		/// </summary>
		/// <returns>Returns a deep copy and an indirect object valid to within the current Doc. (Implemented from IClonable.)</returns>
		public override object Clone()
		{
			return Element.Clone<DocumentPartGoToActionElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// S and DP are added to the entries the base action already requires.
			entries.AddRange(new string[] { "S", "DP" });
		}

		/// <summary>
		/// Returns the minimum version of PDF that will support the specified entry.
		/// </summary>
		/// <param name="entry">The entry to check.</param>
		/// <returns>The minimum version of PDF that will support the specified entry or PDFVersion.None if no particular version is required.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// A nonzero version from the base class takes precedence over the PDF 2.0 entries
			// here.
			if (version != 0) return version;
			switch (entry)
			{
				case "S":
					return PDFVersion.PDF20;
				case "DP":
					return PDFVersion.PDF20;
				default:
					return version;
			}
		}

		/// <summary>
		/// Performs validation on the element according to the specified criteria.
		/// </summary>
		/// <param name="validation">The Validation object specifying validation criteria.</param>
		public override void Validate(Validation validation)
		{
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                {
                    validation.Start("S");
                    string n = EntryS;
                    // A missing S is reported once as missing, and the value check below skips
                    // null so it is not reported twice.
                    if (n == null) validation.ReportMissingRequiredEntry();
                    // This action type requires the subtype name GoToDP.
                    if (n != "GoToDP" && n != null) validation.ReportIncorrectEntryValue(n);
                }
                {
                    validation.Start("DP");
                    // The property EntryDp reads the dictionary key DP.
                    DocumentPartElement n = EntryDp;
                    if (n == null) validation.ReportMissingRequiredEntry();
                    if (n != null)
                    {
                        // The target part has to be an indirect object; a direct one is reported
                        // but still validated.
                        if (n.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                        n.Validate(validation);
                    }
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

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DocumentPartElement mEntryDp;
		/// <summary>
		/// A document part dictionaries specifying the target for the GoTo action. Required.
		/// </summary>
		public DocumentPartElement EntryDp { get { if (mEntryDp == null) mEntryDp = GetElement <DocumentPartElement> ("DP", true, null); return mEntryDp; } set { mEntryDp = SetElement<DocumentPartElement>("DP", true, null, value); } }

		/// <summary>
		/// Clear internal element caches.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropped so the next read of EntryDp reloads the target from the dictionary.
			mEntryDp = null;
		}

	}
}
