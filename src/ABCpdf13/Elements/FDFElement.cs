/*
 * Wraps a dictionary atom as a typed element whose entries are read and written through the Entry
 * properties, each bound to one key that GetEntryVersion and Validate also use. Object-valued
 * entries are built by the Get helpers on first read and cached in the protected fields. Setters
 * store the wrapper the Set helpers return, and ClearCache drops every cached wrapper so the next
 * read builds it again. Validate walks the entries in a fixed order and shares its
 * ValidationContext with each array wrapper while that array's items are checked.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{

	/// <summary>
	/// String and name entries have no cache field; they are read from the dictionary on every
	/// access.
	/// </summary>
	public class FDFElement
	: Element
	{
	
		/// <summary>
		/// Each field caches the wrapper for one Entry property; null means not yet read, or
		/// cleared by ClearCache, and the getter then fills it. The attribute hides these fields
		/// from debugger variable windows.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF = null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryID = null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<FDFFieldElement> mEntryFields = null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<FDFPageElement> mEntryPages = null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<AnnotationElement> mEntryAnnots = null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected StreamElement mEntryDifferences = null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryEmbeddedFDFs = null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FDFJavaScriptElement mEntryJavaScript = null;

		/// <summary>
		/// Create a new empty FDF element.
		/// </summary>
		public FDFElement()
		: base()
		{ }

		/// <summary>
		/// Create an instance around an existing Atom.
		/// </summary>
		public FDFElement(Atom atom, IndirectObject host)
		: this()
		{ if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
		
		/// <summary>
		/// Create an instance around an existing Indirect Object.
		/// </summary>
		public FDFElement(IndirectObject obj)
		: this()
		{ if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }

		/// <summary>
		/// Create an instance as related to another instance.
		/// </summary>
		public FDFElement(Element relation, CreationOptions options = CreationOptions.Default)
		: this()
		{ if (options == CreationOptions.Indirect) Indirect = true;
		  // CreationOptions.Default matches neither test, so it leaves Indirect as the base
		  // constructor set it; Indirect is set before Create is called.
		  if (options == CreationOptions.Direct) Indirect = false;
		  // Create uses relation's host, so a null relation throws NullReferenceException here.
		  Create(relation.Host); }

		/// <summary>
		/// Accepts only when the base accepts and the resulting Atom is a DictAtom; the atom and
		/// indirect-object constructors throw ArgumentException when this returns false.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{ return base.Assign(atom, host) && Atom as DictAtom != null; }
		
		/// <summary>
		/// Delegates to the generic Element.Clone and passes the current Indirect flag.
		/// </summary>
		public override object Clone()
		{ return Element.Clone<FDFElement>(this, Indirect); }


		public override PDFVersion GetEntryVersion(string entry)
		{
			// A nonzero base result wins; this class maps its own keys only when the base returns
			// 0.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0) return version;
			
			// The keys of EntryF, EntryID, EntryFields and EntryStatus give PDF10. EntryPages,
			// EntryEncoding and EntryAnnots give PDF13. EntryDifferences, EntryTarget,
			// EntryEmbeddedFDFs and EntryJavaScript give PDF14. Any other key returns 0.
			if (entry == am.bkh(-420757864)
				|| entry == am.bkh(-420805436)
				|| entry == am.bkh(-420792778)
				|| entry == am.bkh(-420792797)) version = PDFVersion.PDF10;
			else if (entry == am.bkh(-420746692)
				|| entry == am.bkh(-420773055)
				|| entry == am.bkh(-420773179)) version = PDFVersion.PDF13;
			else if (entry == am.bkh(-420792641)
				|| entry == am.bkh(-420791950)
				|| entry == am.bkh(-420792804)
				|| entry == am.bkh(-420744072)) version = PDFVersion.PDF14;
			return version;
		}
		
		public override void Validate(Validation validation)
		{
			try {
				// If Start returns false the method exits, but the outer finally still clears
				// ValidationContext and calls Finish, so Start(this) is always paired with
				// Finish(this).
				if (!validation.Start(this)) return;
				base.Validate(validation);

				// Set for this call only so the Differences check and the array wrappers can
				// report through it.
				ValidationContext = validation;

				//Required						
				validation.Start(am.bkh(-420757864)); FileSpecificationElement F = EntryF; if (F != null) F.Validate(validation);

				//Optional
				int id = 0;
				// Each section starts with validation.Start on that entry's key so later reports
				// are attributed to it. A present ID array must hold exactly two items; a
				// three-item array reports expected 2, found 3.
				validation.Start(am.bkh(-420805436)); IList<string> ID = EntryID; if (ID != null) { 
					int len = ID.Count;
					if (len != (2)) validation.ReportIncorrectNumberOfEntries(2, len);
					// mEntryID is non-null here because the EntryID getter returns the field it
					// just filled; the inner finally detaches the context even if reading an item
					// throws.
					try { mEntryID.ValidationContext = ValidationContext; for (id = 0; id < len; id++) { string item = ID[id]; } }
					finally { mEntryID.ValidationContext = null; } };

				// One index is shared by the four array loops below.
				int i;
				validation.Start(am.bkh(-420792778)); ArrayElement<FDFFieldElement> Fields = EntryFields; if (Fields != null) { 
					int len = Fields.Count;
					// Null items are skipped; each present item validates itself with the same
					// validation object, so nested reports land in the same result.
					try { mEntryFields.ValidationContext = ValidationContext; for (i = 0; i < len; i++) { FDFFieldElement item = Fields[i]; if (item != null) item.Validate(validation); } }
					finally { mEntryFields.ValidationContext = null; } };
				// Status and Target are read under their own Start but their values are not
				// checked.
				validation.Start(am.bkh(-420792797)); string Status = EntryStatus;
				validation.Start(am.bkh(-420746692)); ArrayElement<FDFPageElement> Pages = EntryPages; if (Pages != null) { 
					int len = Pages.Count;
					try { mEntryPages.ValidationContext = ValidationContext; for (i = 0; i < len; i++) { FDFPageElement item = Pages[i]; if (item != null) item.Validate(validation); } }
					finally { mEntryPages.ValidationContext = null; } };
				validation.Start(am.bkh(-420773055)); string Encoding = EntryEncoding;
				// The encoding must be absent (null) or equal one of six fixed names; any other
				// value is reported along with the value itself.
				if (Encoding != am.bkh(-420792829)
					&& Encoding != am.bkh(-420792716)
					&& Encoding != am.bkh(-420792736)
					&& Encoding != am.bkh(-420792750)
					&& Encoding != am.bkh(-420792760)
					&& Encoding != am.bkh(-420792762)
					&& Encoding != null) validation.ReportIncorrectEntryValue(Encoding);
				validation.Start(am.bkh(-420773179)); ArrayElement<AnnotationElement> Annots = EntryAnnots; if (Annots != null) { 
					int len = Annots.Count;
					// Annotation items come from AutodetectFactory, while Fields and Pages pass
					// null as the factory.
					try { mEntryAnnots.ValidationContext = ValidationContext; for (i = 0; i < len; i++) { AnnotationElement item = Annots[i]; if (item != null) item.Validate(validation); } }
					finally { mEntryAnnots.ValidationContext = null; } };
				validation.Start(am.bkh(-420792641)); StreamElement Differences = EntryDifferences;
				if (Differences != null) {
					// A Differences stream with no Ref is reported as not indirect, then validated
					// anyway.
					if (Differences.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					Differences.Validate(validation); }
				validation.Start(am.bkh(-420791950)); string Target = EntryTarget;
				validation.Start(am.bkh(-420792804)); ArrayElement<FileSpecificationElement> EmbeddedFDFs = EntryEmbeddedFDFs; if (EmbeddedFDFs != null) { 
					int len = EmbeddedFDFs.Count;
					try { mEntryEmbeddedFDFs.ValidationContext = ValidationContext; for (i = 0; i < len; i++) { FileSpecificationElement item = EmbeddedFDFs[i]; if (item != null) item.Validate(validation); } }
					finally { mEntryEmbeddedFDFs.ValidationContext = null; } };
				validation.Start(am.bkh(-420744072)); FDFJavaScriptElement JavaScript = EntryJavaScript;
				if (JavaScript != null) JavaScript.Validate(validation);

			}
			catch (Exception ex) { validation.ReportException(this, ex); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		
		/// <summary>
		/// Get or set the F required entry.
		/// </summary>
		public FileSpecificationElement EntryF
		{
			get { return mEntryF ?? (mEntryF = GetElement<FileSpecificationElement>(am.bkh(-420757864), false
				, ElementFactories.FileSpecificationFactory)); }
			set { mEntryF = SetElement<FileSpecificationElement>(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory, value); }
		}

		/// <summary>
		/// Get or set the ID optional entry.
		/// </summary>
		public IList<string> EntryID
		{
			get { return mEntryID ?? (mEntryID = GetAtomicArrayElement<string>(am.bkh(-420805436), false, 
				AtomicTypes.Strings)); }
			// Unlike the other array setters, this one passes the current mEntryID to the helper
			// along with the new list.
			set { mEntryID = SetAtomicArrayElement<string>(am.bkh(-420805436), AtomicTypes.Strings, mEntryID, value); }
		}
		
		/// <summary>
		/// Get or set the Fields optional entry.
		/// </summary>
		public ArrayElement<FDFFieldElement> EntryFields
		{
			get { return mEntryFields ?? (mEntryFields = GetArrayElement<FDFFieldElement>(am.bkh(-420792778), false, 
				false, false, null)); }
			set { mEntryFields = SetArrayElement<FDFFieldElement>(am.bkh(-420792778), false, false, false,
				null, value); }
		}
		
		/// <summary>
		/// Get or set the Status optional entry.
		/// </summary>
		public string EntryStatus
		{
			// Not cached, so ClearCache has nothing to reset for this entry.
			get { return GetString(am.bkh(-420792797)); }
			set { SetString(am.bkh(-420792797), value); }
		}
		
		/// <summary>
		/// Get or set the Pages optional entry.
		/// </summary>
		public ArrayElement<FDFPageElement> EntryPages
		{
			get { return mEntryPages ?? (mEntryPages = GetArrayElement<FDFPageElement>(am.bkh(-420746692), false,
				false, false, null)); }
			set { mEntryPages = SetArrayElement<FDFPageElement>(am.bkh(-420746692), false, false, false,
				null, value); }
		}
		
		/// <summary>
		/// Get or set the Encoding optional entry.
		/// </summary>
		public string EntryEncoding
		{
			// Uses the name helpers, not the string helpers used by EntryStatus and EntryTarget;
			// Validate compares this name with its allowed values.
			get { return GetName(am.bkh(-420773055)); }
			set { SetName(am.bkh(-420773055), value); }
		}
		
		/// <summary>
		/// Get or set the Annots optional entry.
		/// </summary>
		public ArrayElement<AnnotationElement> EntryAnnots
		{
			get { return mEntryAnnots ?? (mEntryAnnots = GetArrayElement<AnnotationElement>(am.bkh(-420773179), false, 
				false, false, ElementFactories.AutodetectFactory)); }
			set { mEntryAnnots = SetArrayElement<AnnotationElement>(am.bkh(-420773179), false, false, false,
				ElementFactories.AutodetectFactory, value); }
		}
		
		/// <summary>
		/// Get or set the Differences optional entry.
		/// </summary>
		public StreamElement EntryDifferences
		{
			// Passes true as the second argument, where the other element getters pass false.
			get { return mEntryDifferences ?? (mEntryDifferences = GetElement<StreamElement>(am.bkh(-420792641), true, null)); }
			set { mEntryDifferences = SetElement<StreamElement>(am.bkh(-420792641), true, null, value); }
		}
		
		/// <summary>
		/// Get or set the Target optional entry.
		/// </summary>
		public string EntryTarget
		{
			get { return GetString(am.bkh(-420791950)); }
			set { SetString(am.bkh(-420791950), value); }
		}
		
		/// <summary>
		/// Get or set the EmbeddedFDFs optional entry.
		/// </summary>
		public ArrayElement<FileSpecificationElement> EntryEmbeddedFDFs
		{
			get { return mEntryEmbeddedFDFs ?? (mEntryEmbeddedFDFs = GetArrayElement<FileSpecificationElement>(am.bkh(-420792804), false, 
				false, false, ElementFactories.FileSpecificationFactory)); }
			set { mEntryEmbeddedFDFs = SetArrayElement<FileSpecificationElement>(am.bkh(-420792804), false, false, false,
				ElementFactories.FileSpecificationFactory, value); }
		}
		
		/// <summary>
		/// Get or set the JavaScript optional entry.
		/// </summary>
		public FDFJavaScriptElement EntryJavaScript
		{
			get { return mEntryJavaScript ?? (mEntryJavaScript = GetElement<FDFJavaScriptElement>(am.bkh(-420744072), false, null)); }
			set { mEntryJavaScript = SetElement<FDFJavaScriptElement>(am.bkh(-420744072), false, null, value); }
		}

		public override void ClearCache()
		{
			// The base cache is cleared first. Then every wrapper field is set to null, so the
			// next property read rebuilds it through the Get helpers.
			base.ClearCache();
			
			mEntryF = null;
			mEntryID = null;
			mEntryFields = null;
			mEntryPages = null;
			mEntryAnnots = null;
			mEntryDifferences = null;
			mEntryEmbeddedFDFs = null;
			mEntryJavaScript = null;
		}
	}
}
