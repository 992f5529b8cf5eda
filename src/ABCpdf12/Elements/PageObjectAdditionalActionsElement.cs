using System;
using System.Diagnostics;

#pragma warning disable 0419 // Ambiguous reference in cref attribute

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Typed view of a page's additional actions dictionary: O runs when the page opens, C when it
	/// closes.
	/// </summary>
	public class PageObjectAdditionalActionsElement : Element
	{
		#region Cached entries declarations
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryO;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryC;
		#endregion
			
		#region Constructors
		public PageObjectAdditionalActionsElement() : base() {}
			
		/// <summary>
		/// Throws ArgumentException when the atom cannot be assigned or is not a dictionary.
		/// </summary>
		public PageObjectAdditionalActionsElement(WebAlvetor.ABCpdf12.Atoms.Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host) : this() { if (!Assign(atom, host)) throw new System.ArgumentException("atom"); }
		public PageObjectAdditionalActionsElement(WebAlvetor.ABCpdf12.Objects.IndirectObject obj) : this() { if (!Assign(obj)) throw new System.ArgumentException("atom"); }
		public PageObjectAdditionalActionsElement(Element relation, CreationOptions options = CreationOptions.Default) : base()
		{
			// Default leaves Indirect untouched, so only an explicit Indirect or Direct option
			// changes it.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is Atoms.DictAtom;
		}

		public override System.Object Clone()
		{
			return Clone<PageObjectAdditionalActionsElement>(this, Indirect);
		}

		/// <summary>
		/// Retrieves the PDF version a given entry was introduced.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			// A version known to the base class takes precedence; O and C date from PDF 1.2.
			if (v != PDFVersion.Unspecified) return v;
			switch (entry)
			{
				case Names.O: return PDFVersion.PDF12;
				case Names.C: return PDFVersion.PDF12;
			}
			return PDFVersion.Unspecified;
		}
		#endregion
		#region Validation
		/// <summary>
		/// Validates the entries of this element.
		/// </summary>
		/// <param name="validation"></param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(Names.O);
				var entryO = EntryO;
				// An absent action is skipped; a present one validates its own entries
				// recursively.
				if (entryO != null) entryO.Validate(validation);
				validation.Start(Names.C);
				var entryC = EntryC;
				if (entryC != null) entryC.Validate(validation);
			}
			catch (Exception e)
			{
				// An exception is reported against this element rather than thrown, so validation
				// of the rest of the document goes on.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Entries Getters and Setters
		/// <summary>
		/// An action that shall be performed when the page is opened (for example, when transitioning to it from another page). The action shall be an ActionElement.
		/// </summary>
		public ActionElement EntryO
		{
			// The autodetect factory picks the concrete action type from the stored dictionary.
			// The result is cached until ClearCache runs.
			get { return mEntryO ?? (mEntryO = GetElement<ActionElement>(Names.O, false, ElementFactories.AutodetectFactory));  }
			// The wrapper returned by SetElement becomes the cached value.
			set { mEntryO = SetElement(Names.O, false, ElementFactories.AutodetectFactory, value); }
		}

		/// <summary>
		/// An action that shall be performed when the page is closed (for example, when transitioning to another page). The action shall be an ActionElement.
		/// </summary>
		public ActionElement EntryC
		{
			get { return mEntryC ?? (mEntryC = GetElement<ActionElement>(Names.C, false, ElementFactories.AutodetectFactory));  }
			set { mEntryC = SetElement(Names.C, false, ElementFactories.AutodetectFactory, value); }
		}

		#endregion
		/// <summary>
		/// Clears cached entry value.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping both cached actions makes the next read go back to the dictionary.
			mEntryO = null;
			mEntryC = null;
		}
	}
}
