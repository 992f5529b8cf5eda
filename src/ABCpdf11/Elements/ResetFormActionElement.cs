using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Operations;
using WebAlvetor.ABCpdf11.Objects;
using System.Linq;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// ResetFormActionElement represents a PDF Reset Form Action Element.
	/// </summary>
	public class ResetFormActionElement : ActionElement
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FieldElement> mEntryFields = null;
		/// <summary>
		/// Create a ResetFormActionElement.
		/// </summary>
		public ResetFormActionElement() : base() {}
		/// <summary>
		/// Create an ResetFormActionElement from a supplied Atom and IndirectObject.
		/// </summary>
		/// <param name="atom">The atom for the element</param>
		/// <param name="host">Optional host</param>
		public ResetFormActionElement(Atom atom, IndirectObject host) : this()
		{
			// Assign reports a mismatch by returning false, so a supplied atom that does not fit
			// never yields a half-built element to the caller.
			if (!Assign(atom, host)) throw new ArgumentException(Constants.Errors.InvalidElement);
		}
		/// <summary>
		/// Create an ResetFormActionElement on a supplied indirect object.
		/// </summary>
		public ResetFormActionElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(Constants.Errors.InvalidElement);
		}
		/// <summary>
		/// Create an ResetFormActionElement on a supplied relation.
		/// </summary>
		public ResetFormActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default leaves Indirect as the base class set it; only the two explicit options
			// override it. Setting it before Create means Create already knows whether to make a
			// new indirect object.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// Only the relation's Host is used, so the new element is created in the same document
			// but not linked into the relation.
			Create(relation.Host);
		}
		/// <summary>
		/// Clone the element. If the original element was indirect then the clone will share the same host, but be a new indirect object.
		/// 
		/// Direct elements are not shared, and the entire hierarchy will be deep cloned, including sub indirect elements.
		/// </summary>
		/// <returns>A clone of the element</returns>
		public override object Clone() { return Element.Clone(this, Indirect); }
		/// <summary>
		/// Add the names of the required entries of this element to the supplied list.
		/// </summary>
		/// <param name="entries">List of required entries</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// S is the only entry this action adds to the required entries; anything the base
			// class requires is kept because it is added first.
			entries.AddRange(new string[] { Constants.Keys.S });
		}
		/// <summary>
		/// Given an entry, what is the supported version of the Specification.
		/// </summary>
		/// <param name="entry">Name of the entry.</param>
		/// <returns>PDF Version Information</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion (entry);
			// A version known to the base class wins, so shared action keys keep one answer across
			// all action types.
			if (ret != PDFVersion.Unknown) return ret;
			switch (entry)
			{
			case Constants.Keys.S: ret = PDFVersion.PDF10; break;
			case Constants.Keys.Fields: ret = PDFVersion.PDF10; break;
			case Constants.Keys.Flags: ret = PDFVersion.PDF10; break;
			}
			return ret;
		}
		/// <summary>
		/// Validate element and subelements.
		/// </summary>
		/// <param name="validation">The validation object</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (validation.Start(this))
				{
					base.Validate(validation);
					// ValidationContext is set only after base.Validate, so the base pass never
					// sees this element's context. The finally below always clears it, even when
					// an entry getter throws.
					ValidationContext = validation;
					
					// Entry S
					validation.Start(Constants.Keys.S); 
					string sEntryS = EntryS; 
					// A missing S is reported as a missing required entry, while any other value
					// than ResetForm is reported as an incorrect value. The two cases never both
					// fire.
					if (sEntryS == null) validation.ReportMissingRequiredEntry();
					else if (sEntryS != Constants.Keys.ResetForm) validation.ReportIncorrectEntryValue(sEntryS);

					// Entry Fields
					validation.Start(Constants.Keys.Fields); 
					// Reading EntryFields also stores the array in mEntryFields, which the try
					// block below relies on. Reading it here first keeps that field non-null
					// there.
					ArrayElement<FieldElement> arrayEntryFields = EntryFields;
					if (arrayEntryFields != null)
					{
						int cEntryFields = arrayEntryFields.Count;
						try
						{
							mEntryFields.ValidationContext = ValidationContext;
							for (int i = 0; i < cEntryFields; i++) 
							{
								FieldElement fieldElement = arrayEntryFields[i];
								if (fieldElement != null) fieldElement.Validate(validation);
							}
						}
						finally { mEntryFields.ValidationContext = null; }
					}

					// Entry Flags
					validation.Start(Constants.Keys.Flags); 
					// The value is read only so that a malformed Flags entry can surface as an
					// exception and be reported through the catch below. No range check is made.
					_ = EntryFlags; 
				}
			}
				
			catch (System.Exception exception) {validation.ReportException(this, exception);}
			finally {ValidationContext = null; validation.Finish(this);}
		}
		/// <summary>
		/// Entry Fields.
		/// There is no description in the specification.
		/// </summary>
		/// <value>Array of Fields.</value>
		/// <remarks>
		/// <para>
		/// Changes to properties and subelements of elements contained in the array will be tracked and updates returned to the Parent and Host.
		/// Alternatively, use the <see cref="GetUpdateHost()" /> method.
		/// </para>
		/// </remarks>
		public ArrayElement<FieldElement> EntryFields 
		{ 
			// There is no null check here, so every read rebuilds the array from the dictionary
			// and replaces the cache. Readers therefore see edits made directly in the underlying
			// atoms.
			get {return mEntryFields = (ArrayElement<FieldElement>) GetArrayElement<FieldElement>(Constants.Keys.Fields, true, false, false, ElementFactories.FieldElementFromAtom);}
			set {mEntryFields = (ArrayElement<FieldElement>) SetArrayElement<FieldElement>(Constants.Keys.Fields, true, false, false, ElementFactories.FieldElementFromAtom, value);}
		}
		/// <summary>
		/// Entry Flags.
		/// A set of flags specifying various characteristics of the action (see "Form-Field-Related Action Flags," 
		/// below). PDF 1.2
		/// </summary>
		/// <value>An integer.</value>
		public int? EntryFlags 
		{ 
			get {return GetNum(Constants.Keys.Flags);}
			set {SetNum(Constants.Keys.Flags, value);}
		}
		/// <summary>
		/// Clear sub-element's caches.
		/// 
		/// If a sub-element is changed through manipulation with a referring array or dictionary element, then the
		/// element cache needs to be manually cleared before the change exposed. Otherwise the sub-element's 
		/// cache is automatically cleared on access or modification.
		/// </summary>
		public override void ClearCache()
		{
			// Fields is the only cache this element owns; the base class clears its own state.
			base.ClearCache();
			mEntryFields = null;
		}
	}
}
