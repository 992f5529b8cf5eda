using System;
using System.Collections.Generic;
using System.Diagnostics;
namespace WebAlvetor.ABCpdf13.Elements
{
	///<summary>Represents an action dictionary that's used as PDF entry value.</summary>
	public class TransitionActionElement : ActionElement
	{
		#region Fields ////////////////////////////////////////////////////////////
		/// <summary>
		/// Cached wrapper for the Trans entry, filled lazily by EntryTrans and dropped by
		/// ClearCache so the next read sees the current dictionary.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected TransitionElement			mEntryTrans;
		#endregion

		#region Construction //////////////////////////////////////////////////////
		///<summary>See also: 
		/// <see cref="Element()"/></summary>
		public TransitionActionElement() : base()
		{
		}
		///<summary>See also: 
		/// <see cref="Element(Atoms.Atom, Objects.IndirectObject)"/></summary>
		public TransitionActionElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			// Assign returns false when the atom cannot back this element, and construction fails
			// rather than leaving an unbound instance.
			if (!Assign(atom, host))
				throw new ArgumentException(Resources.Errors.AtomWrongTypeForInit);
		}
		///<summary>See also: 
		/// <see cref="Element(Objects.IndirectObject)"/></summary>
		public TransitionActionElement(Objects.IndirectObject obj) : this()
		{
			// Same rule as the atom constructor: an object that cannot be assigned is rejected
			// with an exception.
			if (!Assign(obj))
				throw new ArgumentException(Resources.Errors.AtomWrongTypeForInit);
		}
		///<summary>See also: 
		/// <see cref="Element(Element, CreationOptions)"/></summary>
		public TransitionActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only the explicit Indirect or Direct options change the setting; Default keeps
			// whatever the base constructor chose.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// The new dictionary is created in the same document as the related element, so the
			// two can refer to each other.
			Create(relation.Host);
		}
		#endregion

		#region Element ///////////////////////////////////////////////////////////
		///<summary>Returns a copy of this Element.</summary>
		///<remarks>If this instance exists outside any document, the returned Element will be added to 
		/// a new empty document. If this instance is a direct Element, the returned Element will also 
		/// be direct.</remarks>
		///<returns></returns>
		public override object Clone()
		{
			// Passing Indirect keeps a direct element direct in the copy, as the remarks state.
			return Element.Clone<TransitionActionElement>(this, Indirect);
		}
		/// <summary>
		/// Adds S and Trans after the base entries, so the list holds both the inherited required
		/// entries and these two.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]
			{
				Literals.TransitionActionElement.Entries._entry_S.Boxed, 
				Literals.TransitionActionElement.Entries._entry_Trans.Boxed
			});
		}
		///<summary>See base class method.</summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Base entries take priority; this class only answers for S and Trans when the base
			// reports Unspecified.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unspecified) return version;
			if (entry == Literals.TransitionActionElement.Entries._entry_S.Boxed) return PDFVersion.PDF10;
			if (entry == Literals.TransitionActionElement.Entries._entry_Trans.Boxed) return PDFVersion.PDF10;
			// Unspecified here means the entry is unknown to both this class and its bases.
			return version;
		}
		public override void Validate(Validation validation)
		{
			// Start returning false ends validation of this element early; the finally block still
			// calls Finish, so every Start is paired.
			try { if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set after the base validation so that child lookups below report into this
				// validation, and cleared in finally, even on exceptions.
				ValidationContext = validation;

				//----------- Requirement 0
				validation.Start(Literals.TransitionActionElement.Entries._entry_S);
				string _s = EntryS;
				// A missing S is reported as a missing entry, and any other value than Trans as an
				// incorrect one; both checks never fire together.
				if (_s ==  null) validation.ReportMissingRequiredEntry();
				if (_s != null && _s !=  Literals.TransitionActionElement.Entry_S_.Values._Trans
				) validation.ReportIncorrectEntryValue(_s);
				//----------- Requirement 1
				validation.Start(Literals.TransitionActionElement.Entries._entry_Trans);
				TransitionElement _trans = EntryTrans;
				// A missing Trans entry is reported, and a present one is validated recursively
				// under the same validation.
				if (_trans ==  null) validation.ReportMissingRequiredEntry();
				if (_trans != null) _trans.Validate(validation);
			}
			catch (Exception x) { validation.ReportException(this, x); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		#endregion

		#region Types /////////////////////////////////////////////////////////////
		#endregion

		#region Properties ////////////////////////////////////////////////////////
		///<summary>Gets or sets Entry Trans (TransitionElement).</summary>
		///<remarks>Gets or sets the transition dictionary describing the effect to use when updating the display.
		///-<para>(Required)</para></remarks>
		public TransitionElement								EntryTrans
		{
			// Read once and cached; later reads return the same wrapper until ClearCache or the
			// setter replaces it.
			get { if (mEntryTrans == null) mEntryTrans = GetElement<TransitionElement>(Literals.TransitionActionElement.Entries._entry_Trans, false, null); return mEntryTrans; }
			// The setter writes the dictionary entry and caches the element it returns, so getter
			// and entry stay in step.
			set { mEntryTrans = SetElement<TransitionElement>(Literals.TransitionActionElement.Entries._entry_Trans, false, null, value); }
		}
		#endregion

		#region Methods ///////////////////////////////////////////////////////////
		/// <summary>See base class method.</summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Base caches are cleared first, then the Trans wrapper, so no stale element survives
			// a change to the underlying dictionary.
			mEntryTrans = null;
		}
		#endregion

		#region Operators /////////////////////////////////////////////////////////
		#endregion
	}
}
