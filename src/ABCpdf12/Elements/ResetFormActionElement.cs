/*
 * Represents a ResetForm action dictionary on top of ActionElement. The Fields array and the Flags
 * number are read and written through base-class helpers, and Fields stays cached in mEntryFields
 * until ClearCache drops it. GetRequiredEntries and GetEntryVersion add this action's S, Fields
 * and Flags entries to the base answers. Validate checks that S is present and equals ResetForm,
 * validates each non-null field item in turn and reads Flags, reporting problems to the Validation
 * object instead of throwing.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	// 1058 ResetForm Action
	public class ResetFormActionElement : ActionElement
	{
		#region private vars
		/// <summary>
		/// Cache for the Fields wrapper: the first EntryFields get fills it, and ClearCache sets it
		/// back to null so the next read rebuilds it.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<FieldElement> mEntryFields;
		#endregion private vars

		#region construction/initialization
		public ResetFormActionElement() : base()
		{
		}

		/// <summary>
		/// Throws ArgumentException when Assign rejects the atom, so a constructed instance is
		/// never left unbound.
		/// </summary>
		public ResetFormActionElement(Atom atom, IndirectObject host) : this()
		{	
			if (!Assign(atom, host))
				throw new ArgumentException("Invalid atom.");
		}
		
		public ResetFormActionElement(IndirectObject obj) : this()
		{	
			if (!Assign(obj))
				throw new ArgumentException("Invalid atom.");
		}
	
		/// <summary>
		/// The Default option leaves Indirect as the base constructor set it. Only Indirect and
		/// Direct change it, and both take effect before Create builds the element in the
		/// relation's host.
		/// </summary>
		public ResetFormActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// handle indirect
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// then elements
			Create(relation.Host);
		}
		#endregion construction/initialization

		#region public object overrides
		public override object Clone()
		{
			// Passes the current Indirect flag, so the copy keeps the same direct or indirect
			// form.
			return Element.Clone<ResetFormActionElement>(this, Indirect);
		}
		#endregion public object overrides

		#region internal methods
		/// <summary>
		/// Appends S after the entries the base class requires, so callers get the combined list.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			// base version
			base.GetRequiredEntries(entries);
			// add required
			entries.AddRange(new string[] { "S" });
		}
		#endregion internal methods

		#region public methods
		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base mapping wins: only entries the base reports as NA fall through to the
			// switch, and names not listed there stay NA.
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.NA) return ver;
			
			switch (entry)
			{
				case "S": return PDFVersion.PDF10;
				case "Fields": return PDFVersion.PDF10;
				case "Flags": return PDFVersion.PDF10;

				default: return PDFVersion.NA;
			}
		}
		// validation
		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still runs the finally block, so the context is cleared and
				// Finish is called even when Start declines the element.
				if (!validation.Start(this)) return;
				// base validation
				base.Validate(validation);
				// our state
				ValidationContext = validation;
				// S - required, must be name "ResetForm"
                validation.Start("S");
				string S = EntryS;
				// A missing S is reported as a missing required entry. A present S with another
				// value, such as SubmitForm, fails the next check and is reported as an incorrect
				// value.
				if (S == null)
					validation.ReportMissingRequiredEntry();
                if (S != null && S != "ResetForm") validation.ReportIncorrectEntryValue(S);
				// Fields - optional, array of text strings, no version
				validation.Start("Fields");
				ArrayElement<FieldElement> Fields = EntryFields;
				if (Fields != null) {
					int i, count = Fields.Count;
					FieldElement obj;
					try {
						// The EntryFields get above has just filled mEntryFields, so this sets the
						// context on the same object as Fields; null items are skipped in the
						// loop.
						mEntryFields.ValidationContext = ValidationContext; // temp set for atomic validation
						for (i = 0; i < count; i++) {
							obj = Fields[i];
							if (obj != null) obj.Validate(validation);
						}
					}
					finally {
						// Cleared in finally so the context does not stay on the array, even when
						// an item's validation throws.
						mEntryFields.ValidationContext = null;
					}
				}
				// Flags - optional, not version-dependant
				validation.Start("Flags");
				// Flags is only read, not range-checked; if reading it throws, the catch below
				// reports it.
				_ = EntryFlags;
			}
			catch (System.Exception ex)
			{
				// Any exception from the checks above goes to ReportException instead of leaving
				// Validate.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion public methods

		#region public properties
		
		// array of fields
		public ArrayElement<FieldElement> EntryFields
		{
			get
			{
				// The array wrapper is built on first access and reused until ClearCache or the
				// setter replaces it.
				if (mEntryFields == null) mEntryFields = GetArrayElement<FieldElement>("Fields", true, Factories.FieldElementFromAtom);
				return mEntryFields;
			}
			set
			{
				// The cache takes whatever SetArrayElement returns, keeping the field and the
				// stored entry in step.
				mEntryFields = SetArrayElement<FieldElement>("Fields", true, Factories.FieldElementFromAtom, value);
			}
		}
		

		// int
		public int? EntryFlags
		{
			get { return GetNum("Flags"); }
			set { SetNum("Flags", value); }
		}
		#endregion public properties

		#region public overrides
		/// <summary>
		/// Clears the base cache first, then the Fields cache, so the next EntryFields read goes
		/// back to the stored entry.
		/// </summary>
		public override void ClearCache()
		{
			// super
			base.ClearCache();
			// ours
			mEntryFields = null;
		}
		#endregion public overrides

		#region factory management
		/// <summary>
		/// Holds the factory that both GetArrayElement and SetArrayElement receive for the Fields
		/// items.
		/// </summary>
		private static class Factories
		{
			public static Element.Factory FieldElementFromAtom;
		}
		#endregion factory management
	}
}
