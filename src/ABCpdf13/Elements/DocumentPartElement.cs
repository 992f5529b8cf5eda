using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Class that provides access to a DocumentPartElement element dictionary.
	/// A document part may contain references to documents parts and optionally appear as the target of a GoTo (go to) action. 
	/// </summary>
	public class DocumentPartElement : Element
	{
		/// <summary>
		/// Creates a new DocumentPartElement element.
		/// </summary>
		public DocumentPartElement()
		{
			// A document part defaults to an indirect object, which its Parent, Start and End
			// references elsewhere are checked against.
			Indirect = true;
		}

		/// <summary>
		/// Creates a DocumentPartElement element and attaches it to the given atom.
		/// </summary>
		/// <param name="atom">The Atom to be attached to.</param>
		/// <param name="host">The IndirectObject that contains the atom.</param>
		public DocumentPartElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException("Invalid DocumentPartElement.");
		}

		/// <summary>
		/// Creates a DocumentPartElement element wrapping the given indirect object.
		/// </summary>
		/// <param name="obj">The IndirectObject that contains an atom to be attached to.</param>
		public DocumentPartElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException("Invalid DocumentPartElement.");
		}

		/// <summary>
		/// Creates a DocumentPartElement element as a child of the specific element.
		/// </summary>
		/// <param name="relation">The parent element.</param>
        /// <param name="options">On or more CreationOptions to consider.</param>
		public DocumentPartElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Attaches the element to the specified atom. Generally this method should not be used. It is provided to allow the creation of low-level elements.
		/// </summary>
		/// <param name="atom">An Atoms.Atom object to wrap.</param>
		/// <param name="host">An Objects.IndirectObject object that contains the specified atom.</param>
		/// <returns></returns>
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			// Only a dictionary atom is accepted; otherwise the constructors throw
			// ArgumentException.
			return base.Assign(atom, host) && Atom is Atoms.DictAtom;
		}

		/// <summary>
		/// Method implements IClonable.Clone.
		/// </summary>
		/// <returns>Returns a deep copy and an indirect object valid to within the current Doc. (Implemented from IClonable.)</returns>
		public override object Clone()
		{
			return Element.Clone<DocumentPartElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Start and End are listed as required here, although Validate reports only a missing
			// Parent.
			entries.AddRange(new string[] { "Parent", "DParts", "Start", "End" });
		}

		/// <summary>
		/// Returns the minimum version of PDF that will support the specified entry.
		/// </summary>
		/// <param name="entry">The entry to check.</param>
		/// <returns>The minimum version of PDF that will support the specified entry or PDFVersion.None if no particular version is required.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// Entries the base class versions keep that version; everything defined here needs PDF
			// 2.0.
			if (version != 0) return version;
			switch (entry)
			{
				case "Type":
					return PDFVersion.PDF20;
				case "Parent":
					return PDFVersion.PDF20;
				case "DParts":
					return PDFVersion.PDF20;
				case "Start":
					return PDFVersion.PDF20;
				case "End":
					return PDFVersion.PDF20;
				case "DPM":
					return PDFVersion.PDF20;
				case "AF":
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
                    validation.Start("Type");
                    string n = EntryType;
                    if (n != "DPart" && n != null) validation.ReportIncorrectEntryValue(n);
                }
                {
                    validation.Start("Parent");
                    DocumentPartElement n = EntryParent;
                    // Parent is the only entry whose absence is reported as missing in this
                    // method.
                    if (n == null) validation.ReportMissingRequiredEntry();
                    if (n != null)
                    {
                        // Parent has to be an indirect reference; a direct dictionary is reported
                        // but still validated.
                        if (n.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                        n.Validate(validation);
                    }
                }
                {
                    validation.Start("DParts");
                    ArrayElement<Element> n = EntryDParts;
                    if (n != null)
                    {
                        int count = n.Count;
                        try
                        {
                            // The cached array field is used here; reading EntryDParts above
                            // filled it, so it is not null at this point.
                            mEntryDParts.ValidationContext = ValidationContext;
                            for (int i = 0; i < count; i++)
                            {
                                // Items are built by the autodetect factory, so each is validated
                                // as whatever type it was detected as; null items are skipped.
                                Element foo = n[i];
                                if (foo != null) foo.Validate(validation);
                            }
                        }
                        finally
                        {
                            // Cleared in finally so the array's context does not outlive this
                            // validation pass, even when an item throws.
                            mEntryDParts.ValidationContext = null;
                        }
                    }
                }
                {
                    validation.Start("Start");
                    PageObjectElement n = EntryStart;
                    if (n != null)
                    {
                        // Start and End are optional, but when present they must be indirect page
                        // references.
                        if (n.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                        n.Validate(validation);
                    }
                }
                {
                    validation.Start("End");
                    PageObjectElement n = EntryEnd;
                    if (n != null)
                    {
                        if (n.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                        n.Validate(validation);
                    }
                }
                {
                    validation.Start("DPM");
                    Element n = EntryDPM;
                    if (n != null) n.Validate(validation);
                }
                {
                    validation.Start("AF");
                    ArrayElement<FileSpecificationElement> n = EntryAF;
                    if (n != null)
                    {
                        int count = n.Count;
                        try
                        {
                            // EntryAF has just filled mEntryAF, so it can take the validation
                            // context for its items.
                            mEntryAF.ValidationContext = ValidationContext;
                            for (int i = 0; i < count; i++)
                            {
                                FileSpecificationElement foo = n[i];
                                if (foo != null) foo.Validate(validation);
                            }
                        }
                        finally
                        {
                            mEntryAF.ValidationContext = null;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                validation.ReportException(this, exception);
            }
            finally
            {
                // The context is always reset and Finish always called, even after an early return
                // or an exception.
                ValidationContext = null;
                validation.Finish(this);
			}
		}

		/// <summary>
		/// The type of DPart dictionary being described this shall be DPart. 
		/// </summary>
		public string EntryType { get { return GetName("Type"); } set { SetName("Type", value); } }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DocumentPartElement mEntryParent;
		/// <summary>
		/// An indirect reference to the parent for the DPart node. Required.
		/// </summary>
		public DocumentPartElement EntryParent { get { if (mEntryParent == null) mEntryParent = GetElement <DocumentPartElement> ("Parent", true, null); return mEntryParent; } set { mEntryParent = SetElement<DocumentPartElement>("Parent", true, null, value); } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryDParts;
		/// <summary>
		/// An array referencing to other document parts, which may be other external document parts, internal document parts, or a mixture of both. Required.
		/// </summary>
		public ArrayElement<Element> EntryDParts { get { if (mEntryDParts == null) mEntryDParts = GetArrayElement <Element> ("DParts", false, false, false, ElementFactories.AutodetectFactory); return mEntryDParts; } set { mEntryDParts = SetArrayElement<Element>("DParts", false, false, false, ElementFactories.AutodetectFactory, value); } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PageObjectElement mEntryStart;
		/// <summary>
		/// An indirect reference to a page object identifying the first page object within a DPart. Optional.
		/// </summary>
		public PageObjectElement EntryStart { get { if (mEntryStart == null) mEntryStart = GetElement <PageObjectElement> ("Start", true, null); return mEntryStart; } set { mEntryStart = SetElement<PageObjectElement>("Start", true, null, value); } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PageObjectElement mEntryEnd;
		/// <summary>
		/// An indirect reference to a page object identifying the last page object within a DPart. Optional.
		/// </summary>
		public PageObjectElement EntryEnd { get { if (mEntryEnd == null) mEntryEnd = GetElement <PageObjectElement> ("End", true, null); return mEntryEnd; } set { mEntryEnd = SetElement<PageObjectElement>("End", true, null, value); } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryDPM;
		/// <summary>
		/// Indicates how the DPart shall be rendered. Optional.
		/// </summary>
		public Element EntryDPM { get { if (mEntryDPM == null) mEntryDPM = GetElement <Element> ("DPM", false, null); return mEntryDPM; } set { mEntryDPM = SetElement<Element>("DPM", false, null, value); } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryAF;
		/// <summary>
		/// An array of file specification dictionaries, each of which denotes a document part that is directly attributable to this DPart. Optional.
		/// </summary>
		public ArrayElement<FileSpecificationElement> EntryAF { get { if (mEntryAF == null) mEntryAF = GetArrayElement <FileSpecificationElement> ("AF", false, false, false, ElementFactories.FileSpecificationFactory); return mEntryAF; } set { mEntryAF = SetArrayElement<FileSpecificationElement>("AF", false, false, false, ElementFactories.FileSpecificationFactory, value); } }

		/// <summary>
		/// Clear internal element caches.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Every cached entry is dropped so the next reads reflect the current dictionary.
			mEntryParent = null;
			mEntryDParts = null;
			mEntryStart = null;
			mEntryEnd = null;
			mEntryDPM = null;
			mEntryAF = null;
		}

	}

}
