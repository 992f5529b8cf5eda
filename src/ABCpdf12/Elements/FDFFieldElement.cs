/*
 * Wraps PDF dictionaries from an FDF file in typed objects: one for a form field and one for the
 * JavaScript set of its name dictionary. Each class reads and writes its entries through Entry
 * properties. Element-valued entries are loaded on first read into protected cache fields, setters
 * store whatever the base Set helpers return, and ClearCache empties the caches so the next read
 * goes back to the dictionary. Validate walks the entries in a fixed order and calls
 * validation.Start for each key before reading it, so anything reported is tied to that key.
 * GetEntryVersion asks the base class first and only then looks at its own keys.
 */
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	///		An FDF field dictionary.
	///	</summary>
	public class FDFFieldElement : Element
	{
		/// <summary>
		/// Cache for EntryKids: null until the getter first runs, and reset by ClearCache. Validate
		/// also sets its ValidationContext while the kids are checked.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]			protected ArrayElement<FieldElement> mEntryKids = null;
		/// <summary>
		/// Cache for EntryV, holding whichever element type the getter picked. It stays null when
		/// the entry is absent or is a null atom, so each read in those cases looks at the
		/// dictionary again.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]			protected Element mEntryV = null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]			protected AppearanceElement mEntryAP = null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]			protected AppearanceElement mEntryAPRef = null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]			protected IconFitElement mEntryIF = null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]			protected ArrayElement<Element> mEntryOpt = null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]			protected ActionElement mEntryA = null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]			protected FormFieldAdditionalActionsElement mEntryAA = null;
		/// <summary>
		/// Cache for EntryRV, which holds either a plain string Element or a TextStreamElement. It
		/// stays null while the entry is absent.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]			protected Element mEntryRV = null;
		
		public FDFFieldElement()
		{
		}
	
		/// <summary>
		/// Wraps an existing atom in its host and throws ArgumentException when Assign returns
		/// false. With the override below, that includes any atom that is not a dictionary.
		/// </summary>
		public FDFFieldElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new System.ArgumentException(am.bkh(-420744256));
		}

		/// <summary>
		/// Wraps an indirect object and throws ArgumentException when Assign(obj) returns false.
		/// </summary>
		public FDFFieldElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new System.ArgumentException(am.bkh(-420744436));
		}
	
		/// <summary>
		/// Builds a new dictionary in the same host as relation. Indirect is set before Create
		/// runs, so the choice is in place when the object is created. Default leaves Indirect as
		/// it is. A null relation throws when Host is read.
		/// </summary>
		public FDFFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
	
		/// <summary>
		///		Assigns an atom to the element.
		///	</summary>
		///	<param name="atom">The object that this element will represent.</param>
		///	<param name="host">The object that contains the atom as part of its value.</param>
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			// The && short-circuits, so the dictionary test runs only after the base assignment
			// succeeds. A non-dictionary atom makes this return false, and the constructors turn
			// that into an exception.
			return base.Assign(atom, host) && Atom is Atoms.DictAtom;
		}
	
		/// <summary>
		///		Creates a copy of this element.
		///	</summary>
		///	<returns>A new element.</returns>
		public override object Clone()
		{
			// Passes the current Indirect value, so the copy keeps the same direct or indirect
			// form as the original.
			return Clone<FDFFieldElement>(this, Indirect);
		}

		/// <summary>
		/// The base requirements are kept and T is added after them. Validate reports
		/// it as missing when it is absent.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			// The base entries go into the list first and this class's key is appended after them.
			// Callers that read the list in order see the inherited requirements first.
			base.GetRequiredEntries(entries);

			entries.AddRange(new []
			{
				  am.bkh(-420746848)
			});
		}
		
		/// <summary>
		///		Returns the version of PDF that an entry is first valid.
		///	</summary>
		///	<param name="entry">The dictionary entry.</param>
		///	<returns>A version of PDF.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// An answer from the base class wins over the list below. A key not found in either
			// place gives Indeterminate. For example, the APRef and IF keys give PDF13, RV gives
			// PDF15, and Kids gives PDF10.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Indeterminate)
				return version;
			
			// others
			if (entry == am.bkh(-420772470)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420746848)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420746856)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420745576)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420792417)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420792437)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420757864)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420792388)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420792405)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420760789)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420792441)) return PDFVersion.PDF13;
			if (entry == am.bkh(-420743398)) return PDFVersion.PDF13;
			if (entry == am.bkh(-420758183)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420750951)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420746463)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420792410)) return PDFVersion.PDF15;
			
			return PDFVersion.Indeterminate;
		}

		/// <summary>
		///		Checks that the element complies with the PDF standard.
		///	</summary>
		///	<param name="validation">The context of the validation.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// A false from Start returns at once, but because this is inside the try the
				// finally block still runs. Finish is therefore called and ValidationContext is
				// cleared even on this early exit.
				if (!validation.Start(this)) return;
	
				// predefined
				base.Validate(validation);
	
				// validation core
				ValidationContext = validation;
				
				// ENTRY Kids
				validation.Start(am.bkh(-420772470));
				// Reading through EntryKids fills mEntryKids, which is why the code below can use
				// the field directly once Kids is known to be non-null.
				ArrayElement<FieldElement> Kids = EntryKids;
				if (Kids != null)
				{
					// The count is read once before the loop. Null items are skipped, not
					// reported.
					int lim = Kids.Count;
					try
					{
						// The array's context is set only while its items are validated, and the
						// finally clears it even when an item throws. The exception still reaches
						// the outer catch.
						mEntryKids.ValidationContext = ValidationContext;
						for (int i = 0; i < lim; i++)
							if (Kids[i] != null) Kids[i].Validate(validation);
					}
					finally
					{
						mEntryKids.ValidationContext = null;
					}
				}
				
				// ENTRY T
				validation.Start(am.bkh(-420746848));
				// T is the only entry whose absence is reported here. Validation carries on with
				// the remaining entries after the report.
				if (EntryT == null) validation.ReportMissingRequiredEntry();
				
				// ENTRY V
				validation.Start(am.bkh(-420746856));
				// The getter's type choice decides which Validate override runs below, for example
				// the SignatureElement or StreamElement one for a dictionary value.
				Element V = EntryV;
				if (V != null && V.Atom is Atoms.NameAtom)
				{
					string n = ((Atoms.NameAtom)V.Atom).Text;
				}
				else if (V != null && V.GetType().IsGenericType && V.GetType().GetGenericTypeDefinition() == typeof(AtomicArrayElement<>))
				{
					IList<string> a = (IList<string>)V;
					if (a != null)
						for (int i=0; i<a.Count; i++)
						{
							string s = a[i];
						}
				}
				// Every non-null V is validated, whether it is a name, a string array, a signature
				// or a stream.
				if (V != null) V.Validate(validation);

				// ENTRY Ff
				validation.Start(am.bkh(-420745576));
				// The flag entries are only read inside their Start context. If a read throws, the
				// outer catch reports the exception and the checks for all later entries are
				// skipped.
				int? Ff = EntryFf;
				
				// ENTRY SetFf
				validation.Start(am.bkh(-420792417));
				int? SetFf = EntrySetFf;
				
				// ENTRY ClrFf
				validation.Start(am.bkh(-420792437));
				int? ClrFf = EntryClrFf;
				
				// ENTRY F
				validation.Start(am.bkh(-420757864));
				int? F = EntryF;
				
				// ENTRY SetF
				validation.Start(am.bkh(-420792388));
				int? SetF = EntrySetF;
				
				// ENTRY ClrF
				validation.Start(am.bkh(-420792405));
				int? ClrF = EntryClrF;
				
				// ENTRY AP
				validation.Start(am.bkh(-420760789));
				// Optional sub-dictionaries are validated only when present. Their absence is
				// never reported.
				AppearanceElement AP = EntryAP;
				if (AP != null) AP.Validate(validation);
				
				// ENTRY APRef
				validation.Start(am.bkh(-420792441));
				AppearanceElement APRef = EntryAPRef;
				if (APRef != null) APRef.Validate(validation);
				
				// ENTRY IF
				validation.Start(am.bkh(-420743398));
				IconFitElement IF = EntryIF;
				if (IF != null) IF.Validate(validation);
				
				// ENTRY Opt
				validation.Start(am.bkh(-420758183));
				ArrayElement<Element> Opt = EntryOpt;
				// Opt is optional, so an absent one is not reported. When it is present, each
				// non-null item is validated in turn.
				if (Opt != null)
				{
					int lim = Opt.Count;
					try
					{
						mEntryOpt.ValidationContext = ValidationContext;
						for (int i = 0; i < lim; i++)
							if (Opt[i] != null) Opt[i].Validate(validation);
					}
					finally
					{
						mEntryOpt.ValidationContext = null;
					}
				}
				
				// ENTRY A
				validation.Start(am.bkh(-420750951));
				// EntryA uses AutodetectFactory, so the ActionElement that comes back may be a
				// more specific type with its own Validate.
				ActionElement A = EntryA;
				if (A != null) A.Validate(validation);
				
				// ENTRY AA
				validation.Start(am.bkh(-420746463));
				FormFieldAdditionalActionsElement AA = EntryAA;
				if (AA != null) AA.Validate(validation);
				
				// ENTRY RV
				validation.Start(am.bkh(-420792410));
				Element RV = EntryRV;
				// RV may be a plain string or a text stream. Both forms go through RV.Validate
				// below.
				if (RV != null && RV.Atom is Atoms.StringAtom)
				{
					string s = ((Atoms.StringAtom)RV.Atom).Text;
				}
				if (RV != null) RV.Validate(validation);
			}
			catch (System.Exception ex)
			{
				// The exception is handed to the validation context, not rethrown.
				// ValidationContext is cleared afterwards and Finish runs in the finally whether
				// or not anything failed.
				validation.ReportException(this, ex);
			}
			finally
			{
				// validation core
				ValidationContext = null;
				
				// predefined
				validation.Finish(this);
			}
		}
		
		//
		// entries
		//

		/// <summary>
		/// Kids property.
		/// </summary>
		public ArrayElement<FieldElement> EntryKids {
			get {
#pragma warning disable CS0618 // Type or member is obsolete
				// Loads the array once and caches it. FieldElementFromAtom builds each kid as a
				// FieldElement.
				if (mEntryKids == null) mEntryKids = GetArrayElement<FieldElement>(am.bkh(-420772470), true, false, false, ElementFactories.FieldElementFromAtom);
#pragma warning restore CS0618 // Type or member is obsolete
				return mEntryKids;
			}
			// The cache is set to what SetArrayElement returns, so a following get returns that
			// same object and does not reread the dictionary.
			set { mEntryKids = SetArrayElement<FieldElement>(am.bkh(-420772470), true, false, false, ElementFactories.FieldElementFromAtom, value);}
		}

		/// <summary>
		/// T property.
		/// </summary>
		public string EntryT {
			// T has no cache: every get reads the dictionary and every set writes to it straight
			// away.
			get { return GetString(am.bkh(-420746848));}
			set { SetString(am.bkh(-420746848), value);}
		}

		/// <summary>
		/// Value property.
		/// </summary>
		public Element EntryV {
			get
			{
				// The value is resolved to pick a type, but the name branch keeps the original
				// atom, so an indirect reference stays a reference in the wrapper. For example, a
				// single string counts as a string array, and a dictionary with any one of the
				// three listed keys counts as a signature.
				if (mEntryV == null)
				{
					Atoms.Atom originalAtom = DictAtom[am.bkh(-420746856)];
					Atoms.Atom resolved = Host.Resolve(originalAtom);
					// Name value: wrapped as a plain Element over the unresolved atom.
					if (resolved != null && resolved is Atoms.NameAtom)
					{
						mEntryV = new Element(originalAtom, Host);
					}
					else if (resolved != null && (resolved is Atoms.ArrayAtom || resolved is Atoms.StringAtom))
					{
#pragma warning disable CS0618 // Type or member is obsolete
						// Array or single string: read as a list of strings through
						// AtomicTypes.Strings.
						mEntryV = GetAtomicArrayElement<string>(am.bkh(-420746856), true, AtomicTypes.Strings);
#pragma warning restore CS0618 // Type or member is obsolete
					}
					else if (resolved != null && resolved is Atoms.NullAtom)
					{
						// An explicit null atom is treated like an absent entry, so the cache
						// stays empty and the next get checks again.
						mEntryV = null;
					}
					else if (resolved != null && resolved is Atoms.DictAtom && (((Atoms.DictAtom)resolved)[am.bkh(-420743852)] != null || ((Atoms.DictAtom)resolved)[am.bkh(-420792684)] != null || ((Atoms.DictAtom)resolved)[am.bkh(-420792333)] != null)) // Rect, Subject, M
					{
#pragma warning disable CS0618 // Type or member is obsolete
						mEntryV = GetElement<SignatureElement>(am.bkh(-420746856), false, null);
#pragma warning restore CS0618 // Type or member is obsolete
					}
					else if (resolved != null)
					{
#pragma warning disable CS0618 // Type or member is obsolete
						// Any other resolved value, including a dictionary without those keys,
						// falls back to StreamElement.
						mEntryV = GetElement<StreamElement>(am.bkh(-420746856), false, null);
#pragma warning restore CS0618 // Type or member is obsolete
					}
				}

				return mEntryV;
			}
			set
			{
				// The branches are tested in this order: name, string array, null atom, signature,
				// stream, any other element, then null. A value that matches more than one test
				// takes the first one. A null value reaches the last branch, which passes null to
				// SetElement and clears the cache.
				if (value != null && value.Atom is Atoms.NameAtom)
				{
#pragma warning disable CS0618 // Type or member is obsolete
					mEntryV = SetElement<Element>(am.bkh(-420746856), false, ElementFactories.AutodetectFactory, value);
#pragma warning restore CS0618 // Type or member is obsolete
				}
				else if (value is AtomicArrayElement<string>)
				{
#pragma warning disable CS0618 // Type or member is obsolete
					// The same object is passed both as the element and as its string list, so the
					// helper gets the wrapper and its strings from one value.
					mEntryV = SetAtomicArrayElement<string>(am.bkh(-420746856), AtomicTypes.Strings, value as AtomicArrayElement<string>, (IList<string>)value);
#pragma warning restore CS0618 // Type or member is obsolete
				}
				else if (value != null && value.Atom is Atoms.NullAtom)
				{
#pragma warning disable CS0618 // Type or member is obsolete
					mEntryV = SetElement<Element>(am.bkh(-420746856), false, null, value);
#pragma warning restore CS0618 // Type or member is obsolete
				}
				else if (value is SignatureElement)
				{
#pragma warning disable CS0618 // Type or member is obsolete
					mEntryV = SetElement<SignatureElement>(am.bkh(-420746856), false, null, value as SignatureElement);
#pragma warning restore CS0618 // Type or member is obsolete
				}
				else if (value is StreamElement)
				{
#pragma warning disable CS0618 // Type or member is obsolete
					mEntryV = SetElement<StreamElement>(am.bkh(-420746856), false, null, value as StreamElement);
#pragma warning restore CS0618 // Type or member is obsolete
				}
				else if (value != null)
				{
#pragma warning disable CS0618 // Type or member is obsolete
					mEntryV = SetElement<Element>(am.bkh(-420746856), false, ElementFactories.AutodetectFactory, value);
#pragma warning restore CS0618 // Type or member is obsolete
				}
				else
				{
#pragma warning disable CS0618 // Type or member is obsolete
					mEntryV = SetElement<Element>(am.bkh(-420746856), false, null, null);
#pragma warning restore CS0618 // Type or member is obsolete
				}
			}
		}

		/// <summary>
		/// Ff property.
		/// </summary>
		public int? EntryFf {
			// The flag entries are not cached. Each get asks GetNum, and each set passes the
			// nullable value to SetNum.
			get { return GetNum(am.bkh(-420745576));}
			set { SetNum(am.bkh(-420745576), value);}
		}

		/// <summary>
		/// SetFf property.
		/// </summary>
		public int? EntrySetFf {
			get { return GetNum(am.bkh(-420792417));}
			set { SetNum(am.bkh(-420792417), value);}
		}

		/// <summary>
		/// ClrFf property.
		/// </summary>
		public int? EntryClrFf {
			get { return GetNum(am.bkh(-420792437));}
			set { SetNum(am.bkh(-420792437), value);}
		}

		/// <summary>
		/// F property.
		/// </summary>
		public int? EntryF {
			get { return GetNum(am.bkh(-420757864));}
			set { SetNum(am.bkh(-420757864), value);}
		}

		/// <summary>
		/// SetF property.
		/// </summary>
		public int? EntrySetF {
			get { return GetNum(am.bkh(-420792388));}
			set { SetNum(am.bkh(-420792388), value);}
		}

		/// <summary>
		/// ClrF property.
		/// </summary>
		public int? EntryClrF {
			get { return GetNum(am.bkh(-420792405));}
			set { SetNum(am.bkh(-420792405), value);}
		}

		/// <summary>
		/// AP property.
		/// </summary>
		public AppearanceElement EntryAP {
			get {
#pragma warning disable CS0618 // Type or member is obsolete
				// Loaded once and cached. Because no factory is given, the key's atom is wrapped
				// as an AppearanceElement.
				if (mEntryAP == null) mEntryAP = GetElement<AppearanceElement>(am.bkh(-420760789), false, null);
#pragma warning restore CS0618 // Type or member is obsolete
				return mEntryAP;
			}
			set { mEntryAP = SetElement<AppearanceElement>(am.bkh(-420760789), false, null, value);}
		}

		/// <summary>
		/// APRef property.
		/// </summary>
		public AppearanceElement EntryAPRef {
			get {
#pragma warning disable CS0618 // Type or member is obsolete
				if (mEntryAPRef == null) mEntryAPRef = GetElement<AppearanceElement>(am.bkh(-420792441), false, null);
#pragma warning restore CS0618 // Type or member is obsolete
				return mEntryAPRef;
			}
			set { mEntryAPRef = SetElement<AppearanceElement>(am.bkh(-420792441), false, null, value);}
		}

		/// <summary>
		/// IF property.
		/// </summary>
		public IconFitElement EntryIF {
			get {
#pragma warning disable CS0618 // Type or member is obsolete
				if (mEntryIF == null) mEntryIF = GetElement<IconFitElement>(am.bkh(-420743398), false, null);
#pragma warning restore CS0618 // Type or member is obsolete
				return mEntryIF;
			}
			set { mEntryIF = SetElement<IconFitElement>(am.bkh(-420743398), false, null, value);}
		}

		/// <summary>
		/// Opt property.
		/// </summary>
		public ArrayElement<Element> EntryOpt {
			get {
#pragma warning disable CS0618 // Type or member is obsolete
				// AutodetectFactory builds each option item, so items may come back as different
				// element types.
				if (mEntryOpt == null) mEntryOpt = GetArrayElement<Element>(am.bkh(-420758183), false, false, false, ElementFactories.AutodetectFactory);
#pragma warning restore CS0618 // Type or member is obsolete
				return mEntryOpt;
			}
			set { mEntryOpt = SetArrayElement<Element>(am.bkh(-420758183), false, false, false, ElementFactories.AutodetectFactory, value);}
		}

		/// <summary>
		/// A property.
		/// </summary>
		public ActionElement EntryA {
			get {
#pragma warning disable CS0618 // Type or member is obsolete
				// Loaded once and cached. AutodetectFactory chooses the concrete ActionElement.
				if (mEntryA == null) mEntryA = GetElement<ActionElement>(am.bkh(-420750951), false, ElementFactories.AutodetectFactory);
#pragma warning restore CS0618 // Type or member is obsolete
				return mEntryA;
			}
			set { mEntryA = SetElement<ActionElement>(am.bkh(-420750951), false, ElementFactories.AutodetectFactory, value);}
		}

		/// <summary>
		/// AA property.
		/// </summary>
		public FormFieldAdditionalActionsElement EntryAA {
			get {
#pragma warning disable CS0618 // Type or member is obsolete
				if (mEntryAA == null) mEntryAA = GetElement<FormFieldAdditionalActionsElement>(am.bkh(-420746463), false, null);
#pragma warning restore CS0618 // Type or member is obsolete
				return mEntryAA;
			}
			set { mEntryAA = SetElement<FormFieldAdditionalActionsElement>(am.bkh(-420746463), false, null, value);}
		}

		/// <summary>
		/// RV property.
		/// </summary>
		public Element EntryRV {
			get
			{
				if (mEntryRV == null)
				{
					// Same pattern as EntryV: the resolved atom picks the type, and the string
					// case keeps the original atom. Any non-string value is read as a
					// TextStreamElement.
					Atoms.Atom originalAtom = DictAtom[am.bkh(-420792410)];
					Atoms.Atom resolved = Host.Resolve(originalAtom);
					if (resolved != null && resolved is Atoms.StringAtom)
					{
						mEntryRV = new Element(originalAtom, Host);
					}
					else if (resolved != null)
					{
#pragma warning disable CS0618 // Type or member is obsolete
						mEntryRV = GetElement<TextStreamElement>(am.bkh(-420792410), true, null);
#pragma warning restore CS0618 // Type or member is obsolete
					}
				}
				
				return mEntryRV;
			}
			set
			{
				// A string-backed element is tested before TextStreamElement, so a string value is
				// stored as a plain Element. A null value clears the entry's cache through
				// SetElement.
				if (value != null && value.Atom is Atoms.StringAtom)
				{
#pragma warning disable CS0618 // Type or member is obsolete
					mEntryRV = SetElement<Element>(am.bkh(-420792410), false, ElementFactories.AutodetectFactory, value);
#pragma warning restore CS0618 // Type or member is obsolete
				}
				else if (value is TextStreamElement)
				{
#pragma warning disable CS0618 // Type or member is obsolete
					mEntryRV = SetElement<TextStreamElement>(am.bkh(-420792410), true, null, value as TextStreamElement);
#pragma warning restore CS0618 // Type or member is obsolete
				}
				else if (value != null)
				{
#pragma warning disable CS0618 // Type or member is obsolete
					// Any other element goes through AutodetectFactory with the same true flag
					// that the text-stream branch passes.
					mEntryRV = SetElement<Element>(am.bkh(-420792410), true, ElementFactories.AutodetectFactory, value);
#pragma warning restore CS0618 // Type or member is obsolete
				}
				else
				{
#pragma warning disable CS0618 // Type or member is obsolete
					mEntryRV = SetElement<Element>(am.bkh(-420792410), false, null, null);
#pragma warning restore CS0618 // Type or member is obsolete
				}
			}
		}

		public override void ClearCache()
		{
			// Runs the base first, then drops every cached entry in this class. T and the numeric
			// flags have no cache, so they need no reset.
			base.ClearCache();
			mEntryKids = null;
			mEntryV = null;
			mEntryAP = null;
			mEntryAPRef = null;
			mEntryIF = null;
			mEntryOpt = null;
			mEntryA = null;
			mEntryAA = null;
			mEntryRV = null;
		}
	}
	
	/// <summary>
	///		An FDF name dictionary JavaScript.
	///	</summary>
	public class FDFJavaScriptElement : Element
	{
		/// <summary>
		/// Cache for EntryBefore, either a string-backed Element or a TextStreamElement. It is null
		/// while unread or absent.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]			protected Element mEntryBefore = null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]			protected Element mEntryAfter = null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]			protected Element mEntryAfterPermsReady = null;
		/// <summary>
		/// Cache for EntryDoc, filled on first read and reset by ClearCache. Validate sets its
		/// ValidationContext while the items are checked.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]			protected ArrayElement<Element> mEntryDoc = null;
	
		
		public FDFJavaScriptElement()
		{
		}
	
		/// <summary>
		/// Throws ArgumentException when the atom is rejected, which includes any atom that is not
		/// a dictionary.
		/// </summary>
		public FDFJavaScriptElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new System.ArgumentException(am.bkh(-420744256));
		}

		public FDFJavaScriptElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new System.ArgumentException(am.bkh(-420744436));
		}
	
		/// <summary>
		/// Indirect is set before Create, the same way as in the field element.
		/// CreationOptions.Default leaves it unchanged.
		/// </summary>
		public FDFJavaScriptElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
	
		/// <summary>
		///		Assigns an atom to the element.
		///	</summary>
		///	<param name="atom">The object that this element will represent.</param>
		///	<param name="host">The object that contains the atom as part of its value.</param>
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			// Accepts only dictionary atoms, and only after the base assignment succeeds.
			return base.Assign(atom, host) && Atom is Atoms.DictAtom;
		}
	
		/// <summary>
		///		Creates a copy of this element.
		///	</summary>
		///	<returns>A new element.</returns>
		public override object Clone()
		{
			// Keeps the direct or indirect form of the original in the copy.
			return Clone<FDFJavaScriptElement>(this, Indirect);
		}
		
		/// <summary>
		///		Returns the version of PDF that an entry is first valid.
		///	</summary>
		///	<param name="entry">The dictionary entry.</param>
		///	<returns>A version of PDF.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base answer comes first. Of the four keys, only AfterPermsReady is PDF16, and
			// the rest are PDF10.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Indeterminate)
				return version;
			
			// others
			if (entry == am.bkh(-420792338)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420792357)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420792361)) return PDFVersion.PDF16;
			if (entry == am.bkh(-420792519)) return PDFVersion.PDF10;
			
			return PDFVersion.Indeterminate;
		}

		/// <summary>
		///		Checks that the element complies with the PDF standard.
		///	</summary>
		///	<param name="validation">The context of the validation.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// An early return still runs the finally, so Finish is called either way.
				if (!validation.Start(this)) return;
	
				// predefined
				base.Validate(validation);
	
				// validation core
				ValidationContext = validation;
				
				// ENTRY Before
				validation.Start(am.bkh(-420792338));
				// Before, After and AfterPermsReady follow the same steps: read under their own
				// Start key, then validate when present, whether the value is a string or a text
				// stream.
				Element Before = EntryBefore;
				if (Before != null && Before.Atom is Atoms.StringAtom)
				{
					string s = ((Atoms.StringAtom)Before.Atom).Text;
				}
				if (Before != null) Before.Validate(validation);
				
				// ENTRY After
				validation.Start(am.bkh(-420792357));
				Element After = EntryAfter;
				if (After != null && After.Atom is Atoms.StringAtom)
				{
					string s = ((Atoms.StringAtom)After.Atom).Text;
				}
				if (After != null) After.Validate(validation);
				
				// ENTRY AfterPermsReady
				validation.Start(am.bkh(-420792361));
				Element AfterPermsReady = EntryAfterPermsReady;
				if (AfterPermsReady != null && AfterPermsReady.Atom is Atoms.StringAtom)
				{
					string s = ((Atoms.StringAtom)AfterPermsReady.Atom).Text;
				}
				if (AfterPermsReady != null) AfterPermsReady.Validate(validation);
				
				// ENTRY Doc
				validation.Start(am.bkh(-420792519));
				ArrayElement<Element> Doc = EntryDoc;
				if (Doc != null)
				{
					// The count is taken once, and null items in Doc are skipped.
					int lim = Doc.Count;
					try
					{
						// The finally resets the array's context even when an item's Validate
						// throws.
						mEntryDoc.ValidationContext = ValidationContext;
						for (int i = 0; i < lim; i++)
							if (Doc[i] != null) Doc[i].Validate(validation);
					}
					finally
					{
						mEntryDoc.ValidationContext = null;
					}
				}
			}
			catch (System.Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				// validation core
				ValidationContext = null;
				
				// predefined
				validation.Finish(this);
			}
		}
		
		//
		// entries
		//

		/// <summary>
		/// Before property.
		/// </summary>
		public Element EntryBefore {
			get
			{
				// The entry is resolved to choose its form. A string keeps the original atom in a
				// plain Element, any other value becomes a TextStreamElement, and an absent entry
				// leaves the cache null.
				if (mEntryBefore == null)
				{
					Atoms.Atom originalAtom = DictAtom[am.bkh(-420792338)];
					Atoms.Atom resolved = Host.Resolve(originalAtom);
					if (resolved != null && resolved is Atoms.StringAtom)
					{
						mEntryBefore = new Element(originalAtom, Host);
					}
					else if (resolved != null)
					{
#pragma warning disable CS0618 // Type or member is obsolete
						mEntryBefore = GetElement<TextStreamElement>(am.bkh(-420792338), true, null);
#pragma warning restore CS0618 // Type or member is obsolete
					}
				}
				
				return mEntryBefore;
			}
			set
			{
				// String-backed values are checked first, then TextStreamElement, then any other
				// element. A null value clears the entry.
				if (value != null && value.Atom is Atoms.StringAtom)
				{
#pragma warning disable CS0618 // Type or member is obsolete
					mEntryBefore = SetElement<Element>(am.bkh(-420792338), false, ElementFactories.AutodetectFactory, value);
#pragma warning restore CS0618 // Type or member is obsolete
				}
				else if (value is TextStreamElement)
				{
#pragma warning disable CS0618 // Type or member is obsolete
					mEntryBefore = SetElement<TextStreamElement>(am.bkh(-420792338), true, null, value as TextStreamElement);
#pragma warning restore CS0618 // Type or member is obsolete
				}
				else if (value != null)
				{
#pragma warning disable CS0618 // Type or member is obsolete
					mEntryBefore = SetElement<Element>(am.bkh(-420792338), true, ElementFactories.AutodetectFactory, value);
#pragma warning restore CS0618 // Type or member is obsolete
				}
				else
				{
#pragma warning disable CS0618 // Type or member is obsolete
					mEntryBefore = SetElement<Element>(am.bkh(-420792338), false, null, null);
#pragma warning restore CS0618 // Type or member is obsolete
				}
			}
		}

		/// <summary>
		/// After property.
		/// </summary>
		public Element EntryAfter {
			get
			{
				if (mEntryAfter == null)
				{
					// Same resolution as EntryBefore, applied to the After key.
					Atoms.Atom originalAtom = DictAtom[am.bkh(-420792357)];
					Atoms.Atom resolved = Host.Resolve(originalAtom);
					if (resolved != null && resolved is Atoms.StringAtom)
					{
						mEntryAfter = new Element(originalAtom, Host);
					}
					else if (resolved != null)
					{
#pragma warning disable CS0618 // Type or member is obsolete
						mEntryAfter = GetElement<TextStreamElement>(am.bkh(-420792357), true, null);
#pragma warning restore CS0618 // Type or member is obsolete
					}
				}
				
				return mEntryAfter;
			}
			set
			{
				// Same setter order as EntryBefore: string first, then TextStreamElement, then any
				// element, then null.
				if (value != null && value.Atom is Atoms.StringAtom)
				{
#pragma warning disable CS0618 // Type or member is obsolete
					mEntryAfter = SetElement<Element>(am.bkh(-420792357), false, ElementFactories.AutodetectFactory, value);
#pragma warning restore CS0618 // Type or member is obsolete
				}
				else if (value is TextStreamElement)
				{
#pragma warning disable CS0618 // Type or member is obsolete
					mEntryAfter = SetElement<TextStreamElement>(am.bkh(-420792357), true, null, value as TextStreamElement);
#pragma warning restore CS0618 // Type or member is obsolete
				}
				else if (value != null)
				{
#pragma warning disable CS0618 // Type or member is obsolete
					mEntryAfter = SetElement<Element>(am.bkh(-420792357), true, ElementFactories.AutodetectFactory, value);
#pragma warning restore CS0618 // Type or member is obsolete
				}
				else
				{
#pragma warning disable CS0618 // Type or member is obsolete
					mEntryAfter = SetElement<Element>(am.bkh(-420792357), false, null, null);
#pragma warning restore CS0618 // Type or member is obsolete
				}
			}
		}

		/// <summary>
		/// AfterPermsReady property.
		/// </summary>
		public Element EntryAfterPermsReady {
			get
			{
				if (mEntryAfterPermsReady == null)
				{
					// Same resolution as EntryBefore, applied to the AfterPermsReady key.
					Atoms.Atom originalAtom = DictAtom[am.bkh(-420792361)];
					Atoms.Atom resolved = Host.Resolve(originalAtom);
					if (resolved != null && resolved is Atoms.StringAtom)
					{
						mEntryAfterPermsReady = new Element(originalAtom, Host);
					}
					else if (resolved != null)
					{
#pragma warning disable CS0618 // Type or member is obsolete
						mEntryAfterPermsReady = GetElement<TextStreamElement>(am.bkh(-420792361), true, null);
#pragma warning restore CS0618 // Type or member is obsolete
					}
				}
				
				return mEntryAfterPermsReady;
			}
			set
			{
				// Same setter order as EntryBefore, for the AfterPermsReady key.
				if (value != null && value.Atom is Atoms.StringAtom)
				{
#pragma warning disable CS0618 // Type or member is obsolete
					mEntryAfterPermsReady = SetElement<Element>(am.bkh(-420792361), false, ElementFactories.AutodetectFactory, value);
#pragma warning restore CS0618 // Type or member is obsolete
				}
				else if (value is TextStreamElement)
				{
#pragma warning disable CS0618 // Type or member is obsolete
					mEntryAfterPermsReady = SetElement<TextStreamElement>(am.bkh(-420792361), true, null, value as TextStreamElement);
#pragma warning restore CS0618 // Type or member is obsolete
				}
				else if (value != null)
				{
#pragma warning disable CS0618 // Type or member is obsolete
					mEntryAfterPermsReady = SetElement<Element>(am.bkh(-420792361), true, ElementFactories.AutodetectFactory, value);
#pragma warning restore CS0618 // Type or member is obsolete
				}
				else
				{
#pragma warning disable CS0618 // Type or member is obsolete
					mEntryAfterPermsReady = SetElement<Element>(am.bkh(-420792361), false, null, null);
#pragma warning restore CS0618 // Type or member is obsolete
				}
			}
		}

		/// <summary>
		/// Doc property.
		/// </summary>
		public ArrayElement<Element> EntryDoc {
			get {
#pragma warning disable CS0618 // Type or member is obsolete
				// Unlike Opt, no factory is passed, so items are not run through
				// AutodetectFactory.
				if (mEntryDoc == null) mEntryDoc = GetArrayElement<Element>(am.bkh(-420792519), false, false, false, null);
#pragma warning restore CS0618 // Type or member is obsolete
				return mEntryDoc;
			}
			set { mEntryDoc = SetArrayElement<Element>(am.bkh(-420792519), false, false, false, null, value);}
		}

		public override void ClearCache()
		{
			// The base cache is cleared first, then the four entry caches, so the next get of each
			// entry reads the dictionary again.
			base.ClearCache();
			mEntryBefore = null;
			mEntryAfter = null;
			mEntryAfterPermsReady = null;
			mEntryDoc = null;
		}
	}
}
