namespace WebAlvetor.ABCpdf14.Elements
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;

	using WebAlvetor.ABCpdf14.Atoms;
	using WebAlvetor.ABCpdf14.Objects;

	/// <summary>
	/// The RichMediaInstance class represents PDF richmediainstances.
	/// </summary>
	/// <preliminary/>
	public class RichMediaInstanceElement : Element
	{
		/// <summary>
		/// Create a new PDF RichMediaInstance.
		/// <para/>
		/// As specified in the Adobe PDF reference, the default value is <b>Indirect</b> if <b>true</b>.
		/// </summary>
		public RichMediaInstanceElement() : base()
		{
			// A new instance is created indirect by default; the relation constructor below can
			// still override this through its options.
			Indirect = true;
		}

		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public RichMediaInstanceElement(Atoms.Atom atom, IndirectObject host) : this()
		{
			// Throws when the atom cannot be bound, including when it resolves to something other
			// than a dictionary, as Assign requires.
			if (!Assign(atom, host)) throw new ArgumentException(KnownXrefIndex.Frac(-420744256));
		}
		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public RichMediaInstanceElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(KnownXrefIndex.Frac(-420744436));
		}
		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public RichMediaInstanceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only an explicit Indirect or Direct option changes the flag. Any other option keeps
			// the indirect default set by this().
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// The new dictionary is created in the same host as the relation, so references
			// between the two stay within one document.
			Create(relation.Host);
		}

		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public override bool Assign(WebAlvetor.ABCpdf14.Atoms.Atom atom, IndirectObject host)
		{
			// Both checks must pass. A non-dictionary atom makes Assign return false, so the
			// constructors throw instead of producing a view that the dictionary-based accessors
			// cannot read.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public override object Clone() { return Element.Clone<RichMediaInstanceElement>(this, Indirect); }

		/// <summary>
		/// Returns a <b>RichMediaParamsElement</b> that represents PDF RichMedia params.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaParamsElement mEntryParams;
		/// <summary>
		/// Returns a <b>FileSpecificationElement</b> that represents PDF FileSpecification.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryAsset;

		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// These are the entries read by EntrySubtype and EntryAsset, which Validate reports
			// when they are missing. Keep this list in step with those checks.
			entries.AddRange(new string[] { KnownXrefIndex.Frac(-420772616), KnownXrefIndex.Frac(-420782192) });
		}
		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			// A version already fixed by the base class takes precedence. Only entries the base
			// leaves at Any get a rich-media version here.
			if (result != PDFVersion.Any) return result;
			// Type, Subtype, Params and Asset all need PDF 1.7 extension level 3. Any other entry
			// stays at Any.
			if (entry == KnownXrefIndex.Frac(-420760090)) result = PDFVersion.PDF17Extension3;
			else if (entry == KnownXrefIndex.Frac(-420772616) ||
					 entry == KnownXrefIndex.Frac(-420792029) ||
					 entry == KnownXrefIndex.Frac(-420782192)) result = PDFVersion.PDF17Extension3;
			return result;
		}
		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				// Start returns false when this element should not be validated again, for example
				// when it has already been visited, so nested elements are not checked twice.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// ValidationContext is set only for the duration of this call. The finally block
				// clears it so a later, unrelated access does not report into a finished
				// validation.
				ValidationContext = validation;

				validation.Start(KnownXrefIndex.Frac(-420760090));
				string type = EntryType;
				// A missing Type is accepted. Only a present Type with a different value is
				// reported.
				if (type != KnownXrefIndex.Frac(-420794171) && type != null) validation.ReportIncorrectEntryValue(type);
				validation.Start(KnownXrefIndex.Frac(-420772616));
				string subtype = EntrySubtype;
				// A missing Subtype is reported as missing. The value check that follows ignores
				// null, so the same problem is not reported twice.
				if (subtype == null) validation.ReportMissingRequiredEntry();
				if (subtype != KnownXrefIndex.Frac(-420804686) && subtype != KnownXrefIndex.Frac(-420782496) &&
					subtype != KnownXrefIndex.Frac(-420744059) && subtype != KnownXrefIndex.Frac(-420782500) && subtype != null) validation.ReportIncorrectEntryValue(subtype);
				validation.Start(KnownXrefIndex.Frac(-420792029));
				RichMediaParamsElement eparams = EntryParams;
				if (eparams != null) eparams.Validate(validation);
				validation.Start(KnownXrefIndex.Frac(-420782192));
				FileSpecificationElement asset = EntryAsset;
				// Asset is required; an absent Asset is reported here and is not validated
				// further.
				if (asset == null) validation.ReportMissingRequiredEntry();
				if (asset != null)
				{
					// The asset must be an indirect object. A Ref of null means it is stored
					// directly, and that is reported.
					if (asset.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					asset.Validate(validation);
				}
			}
			catch (Exception e) { validation.ReportException(this, e); }
			finally { ValidationContext = null; validation.Finish(this); }
		}

		/// <summary>
		/// Gets or sets the <code>Type</code> entry.
		/// </summary>
		public string EntryType
		{
			get { return GetName(KnownXrefIndex.Frac(-420760090)); }
			set { SetName(KnownXrefIndex.Frac(-420760090), value); }
		}

		/// <summary>
		/// Gets or sets the <code>Subtype</code> entry.
		/// </summary>
		public string EntrySubtype
		{
			get { return GetName(KnownXrefIndex.Frac(-420772616)); }
			set { SetName(KnownXrefIndex.Frac(-420772616), value); }
		}

		/// <summary>
		/// Gets or sets the <code>Params</code> entry.
		/// </summary>
		public RichMediaParamsElement EntryParams
		{
			get
			{
				// The element is cached on first read. ClearCache must reset this field after the
				// underlying dictionary changes.
				if (mEntryParams == null) mEntryParams = GetElement<RichMediaParamsElement>(KnownXrefIndex.Frac(-420792029), false, null);
				return mEntryParams;
			}
			set
			{
				mEntryParams = SetElement<RichMediaParamsElement>(KnownXrefIndex.Frac(-420792029), false, null, value);
			}
		}

		/// <summary>
		/// Gets or sets the <code>Asset</code> entry.
		/// </summary>
		public FileSpecificationElement EntryAsset
		{
			get
			{
				// Asset is read as indirect through the file specification factory, which matches
				// the indirect-object check in Validate.
				if (mEntryAsset == null) mEntryAsset = GetElement<FileSpecificationElement>(KnownXrefIndex.Frac(-420782192), true, ElementFactories.FileSpecificationFactory);
				return mEntryAsset;
			}
			set
			{
				// The setter stores the element returned by SetElement, so the cache holds what
				// was actually written to the dictionary.
				mEntryAsset = SetElement<FileSpecificationElement>(KnownXrefIndex.Frac(-420782192), true, ElementFactories.FileSpecificationFactory, value);
			}
		}

		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached children makes the next getter read the dictionary again.
			mEntryParams = null;
			mEntryAsset = null;
		}
	}
}
