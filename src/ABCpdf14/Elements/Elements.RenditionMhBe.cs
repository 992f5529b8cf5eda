using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements 
{ 
	/// <summary>
	/// Models a rendition MH or BE dictionary.
	/// </summary>
	/// <reference>14.4</reference>
	public partial class RenditionMhBeElement : Element
	{
		/// <summary>
		/// Internal reference to C
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected	MediaCriteriaElement	mEntryC;

		/// <summary>
		/// Creates an empty instance.
		/// </summary>
		public RenditionMhBeElement() 
		{
		}
		/// <summary>
		/// Creates an instance of the target type against the supplied atom and host.
		/// </summary>
		/// <param name="atom">Target atom, must never be null.</param>
		/// <param name="host">Atom host, must never be null.</param>
		public RenditionMhBeElement(Atom atom, IndirectObject host) : this()
		{
			// Construction throws when the atom is not a dictionary or cannot be bound to the
			// host.
			if (!Assign(atom, host)) throw new System.ArgumentException(1.ToString());
		}
		/// <summary>
		/// Wraps the supplied object.
		/// </summary>
		/// <param name="obj">Source object. Assigning a value of null releases existing content.</param>
		public RenditionMhBeElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new System.ArgumentException(1.ToString());
		}
		/// <summary>
		/// Creates an instance from a reference to another instance. 
		/// By default the instance will have the same atom/host combination .
		/// </summary>
		/// <param name="relation">Source reference.</param>
		/// <param name="options">Creation options. Indirect results in a new independent cloned copy; direct results in a copy with the same atom but a different host. Defaults to indirect</param>
		public RenditionMhBeElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{	
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// Assigns the specified atom and host.
		/// </summary>
		/// <param name="atom">Atom.</param>
		/// <param name="host">Host.</param>
		/// <returns>True when the instance was assigned.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// MH and BE holders must be dictionaries; other atom types cause assignment to fail.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>
		/// Creates a copy.
		/// </summary>
		/// <returns>Copy of the instance.</returns>
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}
		/// <summary>
		/// Returns the PDF version of the indicated dictionary entry. Returns <see cref="PDFVersion.None"/> for inapplicable or unknown entries.
		/// </summary>
		/// <param name="entry">Entry.</param>
		/// <returns>PDF version.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;
			switch(entry)
			{
				// C is the only entry this holder adds; other names fall back to the base version.
				case "C": return PDFVersion.PDF10;
			}
			return version;
		}
		/// <summary>
		/// Implementation of validation.
		/// </summary>
		/// <param name="validation">Validation context.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// Start returns false for an element already visited, ending validation early.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("C");
    // The holder only carries criteria under C, so validation delegates to the media criteria
    // element when present.
    if (EntryC != null) EntryC.Validate(validation);
			}
			catch(Exception x) {validation.ReportException(this, x);}
			finally {ValidationContext = null;validation.Finish(this);}
		}
		/// <summary>
		/// C
		/// </summary>
		/// <reference>14.4; 14.10</reference>
		public MediaCriteriaElement EntryC	// Resolved common pdf
		{
			// creation from none
			get => 
				mEntryC ??= GetElement<MediaCriteriaElement>("C", false, null);
			// setter
			set => 
				mEntryC = SetElement<MediaCriteriaElement>("C", false, null, value);
		}

		/// <summary>
		/// Clears any cached element instances. Any changes to the PDF will be reflected in element properties when accessed again. Use this method to release memory resources when the instance may be out of step with the PDF.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached criteria lets the next read pick up changes in the PDF.
			mEntryC = null;
		}

	}
}
