using System;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Class that provides access to an additional actions DocumentCatalogAdditionalActionsElement element dictionary. 
	/// </summary>
	public class DocumentCatalogAdditionalActionsElement : Element
	{
		/// <summary>
		/// Creates a new DocumentCatalogAdditionalActionsElement element.
		/// </summary>
		public DocumentCatalogAdditionalActionsElement()
			: base()
		{
		}

		/// <summary>
		/// Creates a DocumentCatalogAdditionalActionsElement element and attaches it to the given atom.
		/// </summary>
		/// <param name="atom">The Atom to be attached to.</param>
		/// <param name="host">The IndirectObject that contains the atom.</param>
		public DocumentCatalogAdditionalActionsElement(Atoms.Atom atom, Objects.IndirectObject host)
		{
			if (!Assign(atom, host)) throw new ArgumentException("Invalid DocumentCatalogAdditionalActionsElement.");
		}

		/// <summary>
		/// Creates a DocumentCatalogAdditionalActionsElement element wrapping the given indirect object.
		/// </summary>
		/// <param name="obj">The IndirectObject that contains an atom to be attached to.</param>
		public DocumentCatalogAdditionalActionsElement(Objects.IndirectObject obj)
		{
			if (!Assign(obj)) throw new ArgumentException("Invalid DocumentCatalogAdditionalActionsElement.");
		}

		/// <summary>
		/// Creates a DocumentCatalogAdditionalActionsElement element as a child of the specific element.
		/// </summary>
		/// <param name="relation">The parent element.</param>
        /// <param name="options">On or more CreationOptions to consider.</param>
		public DocumentCatalogAdditionalActionsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			// Only a dictionary atom is accepted; on any other atom the constructors throw
			// ArgumentException.
			return base.Assign(atom, host) && Atom is Atoms.DictAtom;
		}

		/// <summary>
		/// Method implements IClonable.Clone.
		/// </summary>
		/// <returns>Returns a deep copy and an indirect object valid to within the current Doc. (Implemented from IClonable.)</returns>
		public override object Clone()
		{
			return Element.Clone<DocumentCatalogAdditionalActionsElement>(this, Indirect);
		}

		/// <summary>
		/// Returns the minimum version of PDF that will support the specified entry.
		/// </summary>
		/// <param name="entry">The entry to check.</param>
		/// <returns>The minimum version of PDF that will support the specified entry or PDFVersion.None if no particular version is required.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// A nonzero version from the base class wins; the switch only covers entries the base
			// does not know.
			if (version != 0) return version;
			switch (entry)
			{
				// All five trigger entries share the same minimum version.
				case "WC":
				case "WS":
				case "DS":
				case "WP":
				case "DP":
					return PDFVersion.PDF14;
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
                // Finish in the finally block still runs when Start returns false.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                {
                    validation.Start("WC");
                    JavaScriptActionElement n = EntryWC;
                    // Every trigger is optional, so a missing one is skipped and only present
                    // actions are validated.
                    if (n != null) n.Validate(validation);
                }
                {
                    validation.Start("WS");
                    JavaScriptActionElement n = EntryWS;
                    if (n != null) n.Validate(validation);
                }
                {
                    validation.Start("DS");
                    JavaScriptActionElement n = EntryDS;
                    if (n != null) n.Validate(validation);
                }
                {
                    validation.Start("WP");
                    JavaScriptActionElement n = EntryWP;
                    if (n != null) n.Validate(validation);
                }
                {
                    validation.Start("DP");
                    JavaScriptActionElement n = EntryDP;
                    if (n != null) n.Validate(validation);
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
		protected JavaScriptActionElement mEntryWC;
		/// <summary>
		/// A JavaScript action invoked before closing the document. (PDF 1.4) Optional.
		/// </summary>
		public JavaScriptActionElement EntryWC
		{
			// The wrapper is created on first read and cached; a missing entry leaves the cache
			// null, so each later read tries again.
			get { if (mEntryWC == null) mEntryWC = GetElement <JavaScriptActionElement> ("WC", false, null); return mEntryWC; }
			// The setter replaces the cache with the element SetElement returns, keeping cache and
			// dictionary in step.
			set { mEntryWC = SetElement<JavaScriptActionElement>("WC", false, null, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected JavaScriptActionElement mEntryWS;
		/// <summary>
		/// A JavaScript action invoked before saving the document. (PDF 1.4) Optional.
		/// </summary>
		public JavaScriptActionElement EntryWS
		{
			get { if (mEntryWS == null) mEntryWS = GetElement <JavaScriptActionElement> ("WS", false, null); return mEntryWS; }
			set { mEntryWS = SetElement<JavaScriptActionElement>("WS", false, null, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected JavaScriptActionElement mEntryDS;
		/// <summary>
		/// A JavaScript action invoked after saving the document. (PDF 1.4) Optional.
		/// </summary>
		public JavaScriptActionElement EntryDS
		{
			get { if (mEntryDS == null) mEntryDS = GetElement <JavaScriptActionElement> ("DS", false, null); return mEntryDS; }
			set { mEntryDS = SetElement<JavaScriptActionElement>("DS", false, null, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected JavaScriptActionElement mEntryWP;
		/// <summary>
		/// A JavaScript action invoked before printing the document. (PDF 1.4) Optional.
		/// </summary>
		public JavaScriptActionElement EntryWP
		{
			get { if (mEntryWP == null) mEntryWP = GetElement <JavaScriptActionElement> ("WP", false, null); return mEntryWP; }
			set { mEntryWP = SetElement<JavaScriptActionElement>("WP", false, null, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected JavaScriptActionElement mEntryDP;
		/// <summary>
		/// A JavaScript action invoked after printing the document. (PDF 1.4) Optional.
		/// </summary>
		public JavaScriptActionElement EntryDP
		{
			get { if (mEntryDP == null) mEntryDP = GetElement <JavaScriptActionElement> ("DP", false, null); return mEntryDP; }
			set { mEntryDP = SetElement<JavaScriptActionElement>("DP", false, null, value); }
		}

		/// <summary>
		/// Clear internal element caches.
		/// </summary>
		public override void ClearCache()
		{
			// Every cached entry wrapper is dropped so the next read rebuilds it from the current
			// dictionary.
			base.ClearCache();
			mEntryWC = null;
			mEntryWS = null;
			mEntryDS = null;
			mEntryWP = null;
			mEntryDP = null;
		}

	}
}
