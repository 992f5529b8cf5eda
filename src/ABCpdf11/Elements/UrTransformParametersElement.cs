/*
 * Exposes and validates a transform-parameters dictionary that holds a type name, five name arrays
 * (EntryDocument, EntryAnnots, EntryForm, EntrySignature, EntryEF), a message string, a name read
 * by EntryV and a boolean read by EntryP. The name arrays are cached in protected fields on first
 * read and dropped by ClearCache, while the scalar entries go straight to GetName, GetString or
 * GetBool. GetEntryVersion maps the known keys to PDF 1.0, except two that map to PDF 1.6.
 * Validate reports values that fall outside fixed allowed sets, and it never reports an absent
 * entry as missing.
 */
namespace WebAlvetor.ABCpdf11.Elements
{
	public class UrTransformParametersElement : TransformParametersElement
	{
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryDocument;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryAnnots;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryForm;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntrySignature;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryEF;
	
		/// <summary>
		/// Unlike the shading elements, this constructor does not set Indirect, so whatever default
		/// the base class gives is kept.
		/// </summary>
		public UrTransformParametersElement()
		{
		}
	
		public UrTransformParametersElement(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host) : this()
		{
			if (Assign(atom, host) == false) {
				throw new System.ArgumentException(am.bkh(-420744256));
			}
		}
	
		public UrTransformParametersElement(WebAlvetor.ABCpdf11.Objects.IndirectObject obj) : this()
		{
			if (Assign(obj) == false) {
				// Thrown when Assign rejects the indirect object, so a successfully constructed
				// instance is always bound.
				throw new System.ArgumentException(am.bkh(-420744436));
			}
		}
	
		public UrTransformParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			// relation must already have a Host, because Create builds the new object there.
			Create(relation.Host);
		}
	
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}
	
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version found by the base class takes priority over the table below.
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != default(PDFVersion)) {
				return v;
			}
			// A null key returns the base result without being compared against the table.
			if (entry == null) {
				return v;
			}
			if (entry == am.bkh(-420760090)) {
				v = PDFVersion.PDF10;
			} else if (entry == am.bkh(-420786827)) {
				v = PDFVersion.PDF10;
			} else if (entry == am.bkh(-420786844)) {
				v = PDFVersion.PDF10;
			} else if (entry == "V") {
				v = PDFVersion.PDF10;
			} else if (entry == am.bkh(-420773179)) {
				v = PDFVersion.PDF10;
			} else if (entry == am.bkh(-420751282)) {
				v = PDFVersion.PDF10;
			} else if (entry == am.bkh(-420758167)) {
				v = PDFVersion.PDF10;
			} else if (entry == am.bkh(-420757975)) {
				// The EntryEF key and the literal "P" map to PDF16, while every other listed key,
				// including the literal "V", maps to PDF10. Unlisted keys fall through and return
				// default(PDFVersion).
				v = PDFVersion.PDF16;
			} else if (entry == "P") {
				v = PDFVersion.PDF16;
			}
			return v;
		}
	
		public override void Validate(Validation validation)
		{
			try {
				if (validation.Start(this) == false) {
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
	
				int i0;
				int i1;
				int i2;
				int i3;
				int i4;
				validation.Start(am.bkh(-420760090));
				{
					string property0 = EntryType;
					// Only a value other than the single allowed name is reported; an absent type
					// passes.
					if (property0 != am.bkh(-420791161) && property0 != null) {
						validation.ReportIncorrectEntryValue(property0);
					}
				}
				validation.Start(am.bkh(-420786827));
				{
					System.Collections.Generic.IList<string> property1 = EntryDocument;
					if (property1 != null) {
						int i5 = property1.Count;
						try {
							// mEntryDocument was filled by the EntryDocument getter above. The
							// context is lent for the loop and returned to null in finally, even
							// if a read throws.
							mEntryDocument.ValidationContext = ValidationContext;
							for (i0 = 0; i0 != i5; ++i0) {
								string s0 = property1[i0];
								// Each item must be one of two allowed names, and null items pass.
								if (s0 != am.bkh(-420786862) && s0 != am.bkh(-420784411) && s0 != null) {
									validation.ReportIncorrectEntryValue(s0);
								}
							}
						} finally {
							mEntryDocument.ValidationContext = null;
						}
					}
				}
				validation.Start(am.bkh(-420786844));
				// The message is read but its content is not checked; an exception while reading
				// it still reaches the catch below.
				string sb = EntryMsg;
				validation.Start(am.bkh(-420746856));
				{
					string property2 = EntryV;
					// Two names are allowed, and an absent value passes.
					if (property2 != am.bkh(-420786867) && property2 != am.bkh(-420786501) && property2 != null) {
						validation.ReportIncorrectEntryValue(property2);
					}
				}
				validation.Start(am.bkh(-420773179));
				{
					System.Collections.Generic.IList<string> property3 = EntryAnnots;
					if (property3 != null) {
						int i6 = property3.Count;
						try {
							mEntryAnnots.ValidationContext = ValidationContext;
							for (i1 = 0; i1 != i6; ++i1) {
								string s2 = property3[i1];
								// Each item is checked against nine allowed names. An unknown item
								// is reported with its own value, and checking then continues with
								// the next item, so one array can produce several reports.
								if (s2 != null
									&& s2 != am.bkh(-420786509)
									&& s2 != am.bkh(-420786514)
									&& s2 != am.bkh(-420786523)
									&& s2 != am.bkh(-420786538)
									&& s2 != am.bkh(-420786557)
									&& s2 != am.bkh(-420786436)
									&& s2 != am.bkh(-420796602)
									&& s2 != am.bkh(-420786455)
									&& s2 != am.bkh(-420786470)) {
									validation.ReportIncorrectEntryValue(s2);
								}
							}
						} finally {
							mEntryAnnots.ValidationContext = null;
						}
					}
				}
				validation.Start(am.bkh(-420751282));
				{
					System.Collections.Generic.IList<string> property4 = EntryForm;
					if (property4 != null) {
						int i7 = property4.Count;
						try {
							mEntryForm.ValidationContext = ValidationContext;
							for (i2 = 0; i2 != i7; ++i2) {
								string s3 = property4[i2];
								// The Form list allows eleven names. Several use the same am.bkh
								// arguments as the Annots list, so those names are valid in both
								// arrays.
								if (s3 != null
									&& s3 != am.bkh(-420786509)
									&& s3 != am.bkh(-420786488)
									&& s3 != am.bkh(-420786489)
									&& s3 != am.bkh(-420786627)
									&& s3 != am.bkh(-420786538)
									&& s3 != am.bkh(-420786436)
									&& s3 != am.bkh(-420796602)
									&& s3 != am.bkh(-420786455)
									&& s3 != am.bkh(-420786645)
									&& s3 != am.bkh(-420786670)
									&& s3 != am.bkh(-420786683)) {
									validation.ReportIncorrectEntryValue(s3);
								}
							}
						} finally {
							mEntryForm.ValidationContext = null;
						}
					}
				}
				validation.Start(am.bkh(-420758167));
				{
					System.Collections.Generic.IList<string> property8 = EntrySignature;
					if (property8 != null) {
						int i8 = property8.Count;
						try {
							mEntrySignature.ValidationContext = ValidationContext;
							for (i3 = 0; i3 != i8; ++i3) {
								string s4 = property8[i3];
								// Only one name is allowed for each signature item, and null items
								// pass.
								if (s4 != am.bkh(-420786557) && s4 != null) {
									validation.ReportIncorrectEntryValue(s4);
								}
							}
						} finally {
							mEntrySignature.ValidationContext = null;
						}
					}
				}
				validation.Start(am.bkh(-420757975));
				{
					System.Collections.Generic.IList<string> property9 = EntryEF;
					if (property9 != null) {
						int i9 = property9.Count;
						try {
							mEntryEF.ValidationContext = ValidationContext;
							for (i4 = 0; i4 != i9; ++i4) {
								string s6 = property9[i4];
								// EF items likewise accept a single name.
								if (s6 != am.bkh(-420786583) && s6 != null) {
									validation.ReportIncorrectEntryValue(s6);
								}
							}
						} finally {
							mEntryEF.ValidationContext = null;
						}
					}
				}
				validation.Start(am.bkh(-420773322));
				// The boolean is only read, so a failed read surfaces through the catch; its value
				// is never judged.
				bool? b0 = EntryP;
			} catch (System.Exception e0) {
				// Any exception from the checks is recorded against this element, and the finally
				// block still clears the context and calls Finish.
				validation.ReportException(this, e0);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		
		public System.Collections.Generic.IList<string> EntryDocument
		{
			get
			{
				if (mEntryDocument == null) {
					// If this returns null for an absent entry, nothing is cached and Validate
					// skips the array.
					mEntryDocument = GetAtomicArrayElement<string>(am.bkh(-420786827), false, AtomicTypes.Names);
				}
				return mEntryDocument;
			}
			set
			{
				// The existing cache is handed to SetAtomicArrayElement, and its return becomes
				// the new cache.
				mEntryDocument = SetAtomicArrayElement<string>(am.bkh(-420786827), AtomicTypes.Names, mEntryDocument, value);
			}
		}
		
		public string EntryMsg
		{
			get
			{
				// Read directly on every access, so the message has no cache to clear.
				return GetString(am.bkh(-420786844));
			}
			set
			{
				SetString(am.bkh(-420786844), value);
			}
		}
		
		public string EntryV
		{
			get
			{
				return GetName(am.bkh(-420746856));
			}
			set
			{
				SetName(am.bkh(-420746856), value);
			}
		}
		
		public System.Collections.Generic.IList<string> EntryAnnots
		{
			get
			{
				if (mEntryAnnots == null) {
					mEntryAnnots = GetAtomicArrayElement<string>(am.bkh(-420773179), false, AtomicTypes.Names);
				}
				return mEntryAnnots;
			}
			set
			{
				mEntryAnnots = SetAtomicArrayElement<string>(am.bkh(-420773179), AtomicTypes.Names, mEntryAnnots, value);
			}
		}
		
		public System.Collections.Generic.IList<string> EntryForm
		{
			get
			{
				if (mEntryForm == null) {
					mEntryForm = GetAtomicArrayElement<string>(am.bkh(-420751282), false, AtomicTypes.Names);
				}
				return mEntryForm;
			}
			set
			{
				mEntryForm = SetAtomicArrayElement<string>(am.bkh(-420751282), AtomicTypes.Names, mEntryForm, value);
			}
		}
		
		public System.Collections.Generic.IList<string> EntrySignature
		{
			get
			{
				if (mEntrySignature == null) {
					mEntrySignature = GetAtomicArrayElement<string>(am.bkh(-420758167), false, AtomicTypes.Names);
				}
				return mEntrySignature;
			}
			set
			{
				mEntrySignature = SetAtomicArrayElement<string>(am.bkh(-420758167), AtomicTypes.Names, mEntrySignature, value);
			}
		}
		
		public System.Collections.Generic.IList<string> EntryEF
		{
			get
			{
				if (mEntryEF == null) {
					mEntryEF = GetAtomicArrayElement<string>(am.bkh(-420757975), false, AtomicTypes.Names);
				}
				return mEntryEF;
			}
			set
			{
				mEntryEF = SetAtomicArrayElement<string>(am.bkh(-420757975), AtomicTypes.Names, mEntryEF, value);
			}
		}
		
		public System.Nullable<bool> EntryP
		{
			get
			{
				return GetBool(am.bkh(-420773322));
			}
			set
			{
				SetBool(am.bkh(-420773322), value);
			}
		}
		
		public override void ClearCache()
		{
			base.ClearCache();
			// Only the five name-array caches are reset here; the scalar entries are never cached.
			mEntryDocument = null;
			mEntryAnnots = null;
			mEntryForm = null;
			mEntrySignature = null;
			mEntryEF = null;
		}
	}
}
