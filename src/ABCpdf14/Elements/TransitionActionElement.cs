using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// A transition action
	/// </summary>
	public class TransitionActionElement : ActionElement
	{
		/// <summary>
		/// Construct a new TransitionActionElement
		/// </summary>
		public TransitionActionElement() : base() { }
		/// <summary>
		/// Construct a new TransitionActionElement with a specified atom and host
		/// </summary>
		/// <param name="atom">Atom to represent.</param>
		/// <param name="host">Host object to resolve indirect atoms against.</param>
		public TransitionActionElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
			: this()
		{
			// Assign returns false when the atom cannot be taken on, and the constructor turns
			// that into an exception so that no half-built element escapes.
			if (!Assign(atom, host))
				throw new ArgumentException(WebAlvetor.ABCpdf14.Internal.StringTable.iih_Bad_Arg);
		}
		/// <summary>
		/// Construct a new TransitionActionElement with a specified atom's host
		/// </summary>
		/// <param name="obj">Host object to resolve indirect atoms against.</param>
		public TransitionActionElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(WebAlvetor.ABCpdf14.Internal.StringTable.iih_Bad_Arg);
		}
		/// <summary>
		/// Construct a new element with an indirect dictionary based on an existing element
		/// </summary>
		/// <param name="relation">Existing element.</param>
		/// <param name="options">Creation options.</param>
		public TransitionActionElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Default leaves Indirect as the base constructor set it, so only an explicit option
			// overrides it.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// The new dictionary is created in the same host as the relation, so both resolve
			// indirect references against one document.
			Create(relation.Host);
		}

		/// <summary>
		/// Clone this element.
		/// </summary>
		public override object Clone()
		{
			return Element.Clone<TransitionActionElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
		{
			// The base entries come first and the S and Trans keys are appended after them, so the
			// list holds both sets.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{
				iih_S,
				iih_Trans,
			});
		}
		/// <summary>
		/// Return what version of PDF a particular entry became valid.
		/// </summary>
		/// <param name="entry">The dictionary key for the entry.</param>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version known to the base class wins; the local switch only answers for keys the
			// base reports as None.
			PDFVersion retVal = base.GetEntryVersion(entry);
			if (retVal != WebAlvetor.ABCpdf14.Elements.PDFVersion.None)
				return retVal;
			switch (entry)
			{
				case iih_S:
				case iih_Trans: return PDFVersion.PDF10;
			}
			return retVal;
		}

		/// <summary>
		/// Validation entrypoint.
		/// </summary>
		/// <param name="validation">Validation interface that defines the validation context.</param>
		/// <seealso cref="Validation"/>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// The context is set only after base.Validate, so the base class runs without it,
				// and the finally block clears it even on an early return or an exception.
				ValidationContext = validation;
				validation.Start(iih_S);
				// A missing S is reported here, and the switch below then skips null, so an absent
				// entry is never also reported as an incorrect value.
				if (EntryS == null)
					validation.ReportMissingRequiredEntry();
				switch (EntryS)
				{
					case iih_Trans: break;

					default:
						if (EntryS != null)
							validation.ReportIncorrectEntryValue(EntryS); break;
				}
				validation.Start(iih_Trans);
				TransitionElement e;
				// A null Trans yields a missing-entry report, and nested validation runs only on a
				// present transition.
				if ((e = EntryTrans) == null)
					validation.ReportMissingRequiredEntry();
				if (e != null) e.Validate(validation);
			}
			catch (Exception ex)
			{
				// Any exception is reported against this element rather than thrown, so one bad
				// entry does not abort validation of the rest of the document.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// Required Trans entry, an indirect object.
		/// </summary>
		public TransitionElement EntryTrans
		{
			get
			{
				// The element is cached after the first read, so ClearCache must run if the
				// underlying dictionary changes behind this wrapper.
				if (mEntryTrans == null)
					mEntryTrans = GetElement<TransitionElement>(iih_Trans, false, null);
				return mEntryTrans;
			}
			set
			{
				mEntryTrans = SetElement<TransitionElement>(iih_Trans, false, null, value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected TransitionElement mEntryTrans;
		/// <summary>
		/// Clear a cached entry.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cache forces the next EntryTrans read to rebuild from the dictionary.
			mEntryTrans = null;
		}
	}
}
