using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Delegates;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Object implementing the PDF 1.5 SignatureField element construct.
    /// </summary>
    public class SignatureFieldElement : FieldElement
    {
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the SignatureFieldElement class.  Creates an empty SignatureFieldElement object.
		/// </summary>
		public SignatureFieldElement() : base()
        {
			// A new signature field defaults to indirect. The element constructor can override it
			// with Direct.
			this.Indirect = true;
		}

		/// <summary>
		/// Initializes a new instance of the SignatureFieldElement class.
		/// </summary>
		/// <exception cref="System.ArgumentException">Atom to Element conversion failed.</exception>
		/// <param name="atom">An atom from which to build the element.</param>
		/// <param name="host">An IndirectObject to host the element.</param>
		public SignatureFieldElement( Atom atom, IndirectObject host) : this()
		{
			// Throws when the atom cannot be bound as a field.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(Internal.Message.CreateFromAtomFailed);
			}
		}

		/// <summary>
		/// Initializes a new instance of the SignatureFieldElement class.
		/// </summary>
		/// <exception cref="System.ArgumentException">Atom to Element conversion failed.</exception>
		/// <param name="obj">An IndirectObject from which to build the element.</param>
		public SignatureFieldElement( IndirectObject obj) : this()
		{
			// Throws when the object cannot be wrapped.
			if (!Assign(obj))
			{
				throw new ArgumentException(Internal.Message.CreateFromObjFailed);
			}
		}

		/// <summary>
		/// Initializes a new instance of the SignatureFieldElement class.
		/// </summary>
		/// <exception cref="System.ArgumentException">Invalid Element.</exception>
		/// <param name="relation">An Element from which to build the object.</param>
		/// <param name="options">CreationOptions controling use of indirection.</param>
		public SignatureFieldElement( Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default keeps the indirect default from the parameterless constructor.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// Create runs last so the chosen indirection is used.
			Create(relation.Host);
		}
		#endregion

		/// <summary>
		/// Creates copy of object instance.  Creates an indirect object if called from an indirect object.
		/// </summary>
		/// <returns>Clone of object as object.</returns>
		public override object Clone()
		{
			// The copy keeps this field's indirection.
			return Element.Clone<SignatureFieldElement>(this, this.Indirect );
		}

		#region Versions

		/// <summary>
		/// Returns the required PDF Version for the given dictionary entry and value.
		/// </summary>
		/// <param name="entry">A dictionary entry.</param>
		/// <returns>Returns a PDFVersion.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// FieldElement answers first. Only Lock and SV are resolved here, and other unknown
			// keys stay at default.
			if (version != default(PDFVersion)) return version;
			switch (entry)
			{
				case "Lock": version = ABCpdf12.PDFVersion.PDF15; break;
				case "SV": version = ABCpdf12.PDFVersion.PDF15; break;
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
			try
			{
				// An early return still runs Finish through the finally block.
				if (!validation.Start(this)) return;
				base.Validate (validation);
				// The context is set only after the base field checks and cleared in finally.
				ValidationContext = validation;
				validation.Start("Lock");
				SignatureFieldLockElement val_Lock = EntryLock;
				if (val_Lock != null) {
					// Lock is expected to be an indirect object. A Lock with no reference is
					// reported but still validated.
					if (val_Lock.Ref == null && this.ValidationContext != null) this.ValidationContext.ReportNotIndirectObject();
					val_Lock.Validate(validation);
				}
				validation.Start("SV");
				SignatureFieldSeedValueElement val_SV = EntrySV;
				if (val_SV != null) {
					// The same indirect-object rule applies to the seed value dictionary.
					if (val_SV.Ref == null && this.ValidationContext != null) this.ValidationContext.ReportNotIndirectObject();
					val_SV.Validate(validation);
				}
			}
			catch (Exception ex)
			{
				// Exceptions are reported, not rethrown, so validation of the document can
				// continue.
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
		/// Gets or sets a signature field lock dictionary that contains information about a set of form fields that shall be locked when this signature field is signed. Represented by the PDF dictionary key 'Lock' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>A SignatureFieldLock.</returns>
		public SignatureFieldLockElement EntryLock
		{
			// Lock is read with the flag set to true, matching the indirect-object requirement
			// checked in Validate.
			get { return this.mEntryLock ?? ( this.mEntryLock = GetElement<SignatureFieldLockElement>("Lock", true)); }
			set { this.mEntryLock = SetElement<SignatureFieldLockElement>("Lock", true, null, value); }
		}

		/// <summary>
		/// Gets or sets a seed value dictionary that includes information that constrains the properties of a signature that is applied to the associated field. Represented by the PDF dictionary key 'SV' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>A SignatureFieldSeedValue.</returns>
		public SignatureFieldSeedValueElement EntrySV
		{
			// SV uses the same true flag as Lock and is cached until ClearCache.
			get { return this.mEntrySV ?? ( this.mEntrySV = GetElement<SignatureFieldSeedValueElement>("SV", true)); }
			set { this.mEntrySV = SetElement<SignatureFieldSeedValueElement>("SV", true, null, value); }
		}
		#endregion

		#region Indirect Cache Clearance
		/// <summary>
		/// Clears indirect objects cached by this element.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache ();
			// Both cached dictionaries are dropped so the next reads rebuild them from the field.
			this.mEntryLock = null;
			this.mEntrySV = null;
		}
		#endregion

		#region Dictionary Objects

		/// <summary>
		/// Gets or sets a signature field lock dictionary that contains information about a set of form fields that shall be locked when this signature field is signed. Represented by the PDF dictionary key 'Lock' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>A SignatureFieldLock.</returns>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected SignatureFieldLockElement mEntryLock;

		/// <summary>
		/// Gets or sets a seed value dictionary that includes information that constrains the properties of a signature that is applied to the associated field. Represented by the PDF dictionary key 'SV' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>A SignatureFieldSeedValue.</returns>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected SignatureFieldSeedValueElement mEntrySV;
		#endregion
	}
}
