using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Delegates;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Object implementing the PDF 1.5 SetOcgState element construct.
    /// </summary>
    public class SetOcgStateActionElement : ActionElement
    {
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the SetOcgStateActionElement class.  Creates an empty SetOcgStateActionElement object.
		/// </summary>
		public SetOcgStateActionElement() : base()
        {
		}

		/// <summary>
		/// Initializes a new instance of the SetOcgStateActionElement class.
		/// </summary>
		/// <exception cref="System.ArgumentException">Atom to Element conversion failed.</exception>
		/// <param name="atom">An atom from which to build the element.</param>
		/// <param name="host">An IndirectObject to host the element.</param>
		public SetOcgStateActionElement( Atom atom, IndirectObject host) : this()
		{
			// Assign fails when the atom cannot be wrapped. The constructor throws rather than
			// leave a half-built element.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(Internal.Message.CreateFromAtomFailed);
			}
		}

		/// <summary>
		/// Initializes a new instance of the SetOcgStateActionElement class.
		/// </summary>
		/// <exception cref="System.ArgumentException">Atom to Element conversion failed.</exception>
		/// <param name="obj">An IndirectObject from which to build the element.</param>
		public SetOcgStateActionElement( IndirectObject obj) : this()
		{
			// Builds the element from an existing object instead of a raw atom. It throws on
			// failure, like the atom constructor.
			if (!Assign(obj))
			{
				throw new ArgumentException(Internal.Message.CreateFromObjFailed);
			}
		}

		/// <summary>
		/// Initializes a new instance of the SetOcgStateActionElement class.
		/// </summary>
		/// <exception cref="System.ArgumentException">Invalid Element.</exception>
		/// <param name="relation">An Element from which to build the object.</param>
		/// <param name="options">CreationOptions controling use of indirection.</param>
		public SetOcgStateActionElement( Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default leaves Indirect as the parameterless constructor set it. Only an explicit
			// option overrides it.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// Create must come after Indirect is settled, because it decides whether a new object
			// is added to the relation's host.
			Create(relation.Host);
		}
		#endregion

		/// <summary>
		/// Creates copy of object instance.  Creates an indirect object if called from an indirect object.
		/// </summary>
		/// <returns>Clone of object as object.</returns>
		public override object Clone()
		{
			// The clone keeps this element's indirection. An indirect original yields an indirect
			// copy.
			return Element.Clone<SetOcgStateActionElement>(this, this.Indirect );
		}

		#region Internals
		internal override void GetRequiredEntries(List<string> entries)
		{
			// Base entries come first and this type's entries are appended. A caller sees the full
			// required set for an action.
			base.GetRequiredEntries (entries);
			entries.AddRange( new string[]{
				"S",
				"State",
			} );
		}
		#endregion

		#region Versions

		/// <summary>
		/// Returns the required PDF Version for the given dictionary entry and value.
		/// </summary>
		/// <param name="entry">A dictionary entry.</param>
		/// <returns>Returns a PDFVersion.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// A non-default answer from the base class wins. The switch below only covers keys the
			// base does not know. An unknown key returns default(PDFVersion).
			if (version != default(PDFVersion)) return version;
			switch (entry)
			{
				case "S": version = ABCpdf12.PDFVersion.PDF10; break;
				case "State": version = ABCpdf12.PDFVersion.PDF10; break;
				case "PreserveRB": version = ABCpdf12.PDFVersion.PDF10; break;
			}
			return version;
		}
		#endregion

		#region Validation

		/// <summary>
		/// Validate the IndirectObject's properties.
		/// </summary>
		/// <param name="validation">Validation context from parent's Validation.</param>
		public override void Validate (Validation validation)
		{
			// Failures inside validation are reported through the context, not thrown. The finally
			// block always closes the scope.
			try
			{
				// A false Start skips the checks. The return still passes through finally, so
				// Finish is always paired with Start.
				if (!validation.Start(this)) return;
				base.Validate (validation);
				// Set after base.Validate, so the base works with its own context. Cleared in
				// finally so a stale context is not kept between runs.
				ValidationContext = validation;
				validation.Start("S");
				string val_S = EntryS;
				if (val_S == null) validation.ReportMissingRequiredEntry();
				// Only an S of SetOCGState is accepted. A missing S has already been reported
				// above, so null is not reported twice.
				if (val_S != "SetOCGState" && val_S != null) validation.ReportIncorrectEntryValue(val_S);
				validation.Start("State");
				ArrayElement<Element> val_State = EntryState;
				if (val_State == null) validation.ReportMissingRequiredEntry();
				if (val_State != null)
				{
					int count = val_State.Count;
					try
					{
						// The getter above caches the array in mEntryState, so the field is
						// non-null here. It shares the context only while its items are checked.
						this.mEntryState.ValidationContext = this.ValidationContext;
						for (int i = 0 ; i < count; i++)
						{
							Element obj = val_State[i];
							// Array slots may be null. Null slots are skipped rather than counted
							// as errors.
							if (obj != null) obj.Validate(validation);
						}
					}
					finally
					{
						this.mEntryState.ValidationContext = null;
					}
				}
				validation.Start("PreserveRB");
				bool? val_PreserveRB = EntryPreserveRB;
			}
			catch (Exception ex)
			{
				validation.ReportException (this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish (this);
			}
		}
		#endregion

		#region Dictionary Entries
		/// <summary>
		/// Gets or sets an array of optional content group dictionaries and/or optional content membership dictionaries.  Represented by the PDF dictionary key 'State' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>Element array.</returns>
		public ArrayElement<Element> EntryState
		{
			// The array wrapper is read once and cached. ClearCache drops it so the next read
			// picks up the underlying dictionary again.
			get { return this.mEntryState ?? ( this.mEntryState = GetArrayElement<Element>("State", false, false, false, ElementFactories.AutodetectFactory )); }
			set { this.mEntryState = SetArrayElement<Element>("State", false, false, false, ElementFactories.AutodetectFactory, value ); }
		}

		/// <summary>
		/// Gets or sets a flag specifying whether to preserve the radio-button state of markup annotation dictionaries in the states array that are not then hidden. Represented by the PDF dictionary key 'PreserveRB' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>Element bool? value.</returns>
		public bool? EntryPreserveRB
		{
			get { return GetBool("PreserveRB"); }
			set { SetBool("PreserveRB", value); }
		}
		#endregion

		#region Indirect Cache Clearance
		/// <summary>
		/// Clears indirect objects cached by this element.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache ();
			// Cached wrappers must be dropped with the base cache. Otherwise the getters would
			// return objects for data that has since changed.
			this.mEntryState = null;
		}
		#endregion

		#region Dictionary Objects

		/// <summary>
		/// Gets or sets an array of optional content group dictionaries and/or optional content membership dictionaries.  Represented by the PDF dictionary key 'State' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>Element array.</returns>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryState;
		#endregion
	}
}
