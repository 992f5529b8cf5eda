using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// <para>A PDF structure element element class.</para>
	/// </summary>
	[DebuggerDisplay("StructElem \"{EntryS}\"")]
	[DebuggerTypeProxy(typeof(StructureElementDebuggerProxy))]
	public class StructureElementElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryP;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PageObjectElement mEntryPg;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryK;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryA;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<StructureElementElement> mEntryRef;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryAF;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NamespaceElement mEntryNS;

		/// <summary>
		/// <para>Creates an instance of the StructureElementElement class.</para>
		/// <para>The new class instance must be assigned a dictionary atom and host in order to be populated with valid data.</para>
		/// </summary>
		public StructureElementElement()
		{
			// Structure elements default to indirect objects; the Element constructor may override
			// this from its options.
			Indirect = true;
		}

		/// <summary>
		/// <para>Creates an instance of the StructureElementElement class with the given atom and host.</para>
		/// </summary>
		/// <param name="atom">The dictionary atom to populate the object with.</param>
		/// <param name="host">The owner indirect object.</param>
		public StructureElementElement(Atom atom, IndirectObject host) : this()
		{
			// Assign fails for any atom that is not a dictionary, so a non-dictionary atom always
			// throws.
			if (!Assign(atom, host)) { throw new ArgumentException("Can't create StructureElementElement from specified atom."); }
		}

		/// <summary>
		/// <para>Creates an instance of the StructureElementElement class with the given PDF document indirect object.</para>
		/// <para>The object must be backed by an atom that contains valid PDF.</para>
		/// </summary>
		/// <param name="obj">A wrapped PDF document indirect object.</param>
		public StructureElementElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) { throw new ArgumentException("Can't create StructureElementElement from specified object."); }
		}

		/// <summary>
		/// <para>Creates an instance of the StructureElementElement class in the specified host, optionally adding an indirect object for it.</para>
		/// </summary>
		/// <param name="relation">The element to copy data from. If the relation is an indirect object, a reference is created otherwise the data is copied.</param>
		/// <param name="options">How the element is to be created: <see cref="CreationOptions.Default"/> uses the indirect value of the current dictionary (or array), <see cref="CreationOptions.Direct"/> forces direct creation and <see cref="CreationOptions.Indirect"/> forces an indirect object.</param>
		public StructureElementElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// With Default the indirect setting from the parameterless constructor is kept.
			if (options == CreationOptions.Indirect) { Indirect = true; }
			if (options == CreationOptions.Direct) { Indirect = false; }
			// Only the relation's host is used; no data is copied from the relation here.
			Create(relation.Host);
		}

		#region Core
		/// <summary>
		/// <para>Assigns an new atom and host to the element.</para>
		/// <see cref="Element.Host"/>
		/// <see cref="Element.Atom"/>
		/// </summary>
		/// <param name="atom">The atom to join with this element.</param>
		/// <param name="host">The owner indirect object.</param>
		/// <returns>True on success.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
					{ return base.Assign(atom, host) && (Atom is DictAtom); }
		/// <summary>
		/// <para>Creates an indirect or direct copy of the element. The duplicate element will be returned with no owner.</para>
		/// </summary>
		/// <returns>Returns an indirect or direct copy of the Element with no owner.</returns>
		/// <seealso cref="Element"/>
		/// <seealso cref="IndirectObject"/>
		public override object Clone()			{ return Clone<StructureElementElement>(this, Indirect); }

		/// <summary>
		/// S and P are the keys this element must carry, added on top of those the base requires.
		/// </summary>
		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				"S",
				"P",
			});
		}
		/// <summary>
		/// <para>Returns the PDF version that the entry was first used in.</para>
		/// </summary>
		/// <param name="entry">The entry to check for.</param>
		/// <returns>The PDF version that the entry was first used in.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// entries may be overridden
			var result = base.GetEntryVersion(entry);
			// A non-default version from the base class wins, so a base entry cannot be redefined
			// here; unknown keys fall through and return that default.
			if (result != default(PDFVersion)) { return result; }
			switch (entry)
			{
				case "Type":				return PDFVersion.PDF10;
				case "K":					return PDFVersion.PDF10;
				case "P":					return PDFVersion.PDF10;
				case "ID":					return PDFVersion.PDF10;
				case "Pg":					return PDFVersion.PDF10;
				case "A":					return PDFVersion.PDF10;
				case "S":					return PDFVersion.PDF10;
				case "C":					return PDFVersion.PDF10;
				case "T":					return PDFVersion.PDF10;
                // Lang and ActualText date from 1.4, E from 1.5, and Ref, AF, NS and the phonetic
                // entries from 2.0; a document using them needs at least that version.
                case "Lang":                return PDFVersion.PDF14;
                case "Alt":                 return PDFVersion.PDF10;
                case "E":                   return PDFVersion.PDF15;
                case "ActualText":          return PDFVersion.PDF14;
                case "R":                   return PDFVersion.PDF10;
                case "Ref":                 return PDFVersion.PDF20;
                case "AF":                  return PDFVersion.PDF20;
                case "NS":                  return PDFVersion.PDF20;
                case "PhoneticAlphabet":    return PDFVersion.PDF20;
                case "Phoneme":             return PDFVersion.PDF20;
            }
			return result;
		}

		/// <summary>
		/// <para>Checks the element for validity using the given validation.</para>
		/// <para>The validation is used as the validation context for the duration of the check.</para>
		/// </summary>
		/// <param name="validation">The validation to check this element with.</param>
		/// <seealso cref="Element"/>
		public override void Validate(Validation validation)		
		{
			Element element;

			try // cleanup
			{
				// Start returns false when this element is already being validated, which stops
				// infinite recursion through cycles such as P pointing back down the tree or Ref
				// pointing at each other.
				if (!validation.Start(this)) { return; } // check in case recursive
				base.Validate(validation);
				// The context is set after base validation so the child arrays below can hand the
				// same context to their items; the finally block clears it so no later access
				// reports into a finished validation.
				this.ValidationContext = validation;

				validation.Start("Type");
                switch (this.EntryType)
				{
                    case "StructElem":	break;
					case null:			break;
					default:    		validation.ReportIncorrectEntryValue(EntryType); break;
				}
				validation.Start("S");
				if (EntryS == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				validation.Start("P");
				element = EntryP;
				if (element != null)
				{
					// The parent must be an indirect object; a direct dictionary is reported but
					// still validated.
					if (element.Ref == null && ValidationContext != null) { ValidationContext.ReportNotIndirectObject(); }
					element.Validate(validation);
				}
				validation.Start("ID");
				// Reading an entry after Start lets any type error raised by the getter be
				// reported against that key, even where the value itself is not checked.
				var idelement = EntryID;
				validation.Start("Pg");
				var pgelement = EntryPg;
				if (pgelement != null)
				{
					if (pgelement.Ref == null && ValidationContext != null) { ValidationContext.ReportNotIndirectObject(); }
					pgelement.Validate(validation);
				}
				validation.Start("K");
				var kelement = EntryK;
				if (kelement != null)
				{
					int items = kelement.Count;
					try
					{
						// The array gets the context only while its items are being read and
						// checked, and the finally resets it even if an item throws.
						mEntryK.ValidationContext = ValidationContext;
						for (int i = 0; i < items; ++i)
						{
							element = kelement[i];
							if (element != null) { element.Validate(validation); }
						}
					}
					finally { mEntryK.ValidationContext = null; }
				}
				validation.Start("A");
				var aelement = EntryA;
				if (aelement != null)
				{
					int items = aelement.Count;
					try
					{
						mEntryA.ValidationContext = ValidationContext;
						for (int i = 0; i < items; ++i)
						{
							element = aelement[i];
							if (element != null) { element.Validate(validation); }
						}
					}
					finally { mEntryA.ValidationContext = null; }
				}
				validation.Start("C");
				var celement = EntryC;
				// A name value for C has nothing further to check.
				if (celement != null && celement.Atom is NameAtom)
				{
					var t = ((celement.Atom) as NameAtom).Text; //no validation required
				}
				// Only the open generic ArrayElement<> is matched, so a subclass of an array
				// element would not have its items validated here.
				if (celement != null && celement.GetType().IsGenericType && celement.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
				{
					System.Collections.Generic.IList<Element> kids = (System.Collections.Generic.IList<Element>)celement; //get the kids
					if (kids != null)
					{
						int items = kids.Count;
						for (int i = 0; i < items; ++i)
						{
							element = kids[i];
							if (element != null) { element.Validate(validation); }
						}
					}
				}
				validation.Start("R");
				var relement = EntryR;
				// R must not be negative; null and zero pass.
				if (relement != null && relement < 0)
				{
					validation.ReportIncorrectEntryValue(relement.ToString());
				}
				validation.Start("T");
				var telement = EntryT;
				validation.Start("Lang");
				var langelement = EntryLang;
				validation.Start("Alt");
				var altelement = EntryAlt;
				validation.Start("E");
				var eelement = EntryE;
				validation.Start("ActualText");
				var actualtextelement = EntryActualText;
				validation.Start("Ref");
				var refelement = EntryRef;
				if (refelement != null)
				{
					int items = refelement.Count;
					try
					{
						mEntryRef.ValidationContext = ValidationContext;
						for (int i = 0; i < items; ++i)
						{
							StructureElementElement sysitem = refelement[i];
							if (sysitem != null) { sysitem.Validate(validation); }
						}
					}
					finally { mEntryRef.ValidationContext = null; }
				}
				validation.Start("AF");
				var afelement = EntryAF;
				if (afelement != null)
				{
					int items = afelement.Count;
					try
					{
						mEntryAF.ValidationContext = ValidationContext;
						for (int i = 0; i < items; ++i)
						{
							FileSpecificationElement filespecitem = afelement[i];
							if (filespecitem != null) { filespecitem.Validate(validation); }
						}
					}
					finally { mEntryAF.ValidationContext = null; }
				}
				validation.Start("NS");
				var nselem = EntryNS;
				if (nselem != null)
				{
					if (nselem.Ref == null && ValidationContext != null) { ValidationContext.ReportNotIndirectObject(); }
					nselem.Validate(validation);
				}
				validation.Start("PhoneticAlphabet");
				var phoneticalphabetelement = EntryPhoneticAlphabet;
				validation.Start("Phoneme");
				var phonemeelement = EntryPhoneme;
			}
			catch (Exception ex) { validation.ReportException(this, ex); }
			finally
			{
				this.ValidationContext = null;
				// Finish pairs with the Start at the top and runs even on the early return, so the
				// recursion guard is released in every path.
				validation.Finish(this);
            }
        }

		/// <summary>
		/// <para>Gets or sets the "Type" entry in the element dictionary.</para>
		/// </summary>
		public string EntryType				{ get { return GetName("Type"); } set { SetName("Type", value); } }
		/// <summary>
		/// <para>Gets or sets the "S" entry in the element dictionary.</para>
		/// </summary>
		public string EntryS					{ get { return GetName("S"); } set { SetName("S", value); } }

		/// <summary>
		/// <para>Gets or sets the "P" entry in the element dictionary.</para>
		/// </summary>
		public Element EntryP				
		{ 
			get 
			{
				if (mEntryP != null) { return mEntryP; }
				// The raw reference is read before resolving so GetElement still sees the indirect
				// reference; resolution here only inspects the target's Type to decide which
				// wrapper to build.
				Atom atomP = DictAtom["P"]; // deliberately unresolved
				Atom atom = this.Host.Resolve(atomP);
				if (atom != null)
				{
					// A parent dictionary whose Type is the name StructElem, or which has no Type,
					// is wrapped as a structure element; anything else that resolves is wrapped as
					// the structure tree root.
					if (atom is DictAtom && ((atom as DictAtom)["Type"] == null || ((atom as DictAtom)["Type"] is NameAtom && ((atom as DictAtom)["Type"] as NameAtom).Text == "StructElem")))
					{
						mEntryP = GetElement<StructureElementElement>("P", true);
					}
					else
					{
						mEntryP = GetElement<StructureTreeRootElement>("P", true);
					}
				}
				return mEntryP;
			}
			set
			{
				// The branch chosen sets the wrapper type cached for P; a null value removes the
				// entry.
				if (value is StructureElementElement)		{ mEntryP = SetElement<StructureElementElement>("P", true, null, value as StructureElementElement); }
				else if (value is StructureTreeRootElement)	{ mEntryP = SetElement<StructureTreeRootElement>("P", true, null, value as StructureTreeRootElement); }
				else if (value != null)						{ mEntryP = SetElement<Element>("P", true, ElementFactories.AutodetectFactory, value); }
				else										{ mEntryP = SetElement<Element>("P", false, null, null); }
			}
		}

        /// <summary>
        /// <para>Gets or sets the "ID" entry in the element dictionary.</para>
        /// </summary>
        public string EntryID
        {
            get
            {
                return GetString("ID");
            }
            set
            {
                SetString("ID", value);
            }
        }

		/// <summary>
		/// <para>Gets or sets the "Pg" entry in the element dictionary.</para>
		/// </summary>
		public PageObjectElement EntryPg	
		{ 
			// Pg, NS and P are stored as indirect references, matching the indirect-object checks
			// in Validate.
			get { return mEntryPg ?? (mEntryPg = GetElement<PageObjectElement>("Pg", true)); }
			set { mEntryPg = SetElement<PageObjectElement>("Pg", true, null, value); }
		}
		/// <summary>
		/// <para>Gets or sets the "K" entry in the element dictionary.</para>
		/// </summary>
		public ArrayElement<Element> EntryK
		{ 
			// K is read so that a single kid not held in an array still comes back as an array
			// element, with each item built by the kid factory.
			get { return mEntryK ?? (mEntryK = GetArrayElement<Element>("K", false, true, false, ElementFactories.StructureElementKidFactory)); }
			set { mEntryK = SetArrayElement<Element>("K", false, true, false, ElementFactories.StructureElementKidFactory, value); }
		}
		/// <summary>
		/// <para>Gets or sets the "A" entry in the element dictionary.</para>
		/// </summary>
		public ArrayElement<Element> EntryA
		{ 
			get { return mEntryA ?? (mEntryA = GetArrayElement<Element>("A", false, true, false, ElementFactories.AttributesElementFactory)); }
			set { mEntryA = SetArrayElement<Element>("A", false, true, false, ElementFactories.AttributesElementFactory, value); }
		}

		/// <summary>
		/// <para>Gets or sets the "C" entry in the element dictionary.</para>
		/// </summary>
		public Element EntryC
		{ 
			get 
			{
				if(mEntryC != null) { return mEntryC; }
				// The raw reference is kept because a name reached through an indirect reference
				// is wrapped with the unresolved atom, so the element still points at the
				// reference.
				Atom atomC = DictAtom["C"]; // deliberately unresolved
				Atom atom = this.Host.Resolve(atomC);
				if (atom != null)
				{
					// C holds either a single name or an array; any other resolved type leaves the
					// cache null and the getter returns null, and it retries on every call.
					if (atom is NameAtom)
					{
						mEntryC = new Element(atomC, Host);
					}
					else if (atom is ArrayAtom)
					{
						mEntryC = GetArrayElement<Element>("C");
					}
				}
				return mEntryC;
			}
			set
			{
				if(value != null && value.Atom is NameAtom)
				{
					mEntryC = SetElement<Element>("C", false, ElementFactories.AutodetectFactory, value);
				}
				else if (value != null) { mEntryC = SetArrayElement<Element>("C", false, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>); }
                else                    { mEntryC = SetElement<Element>("C", false, null, null); }
            }
		}
		/// <summary>
		/// <para>Gets or sets the "R" entry in the element dictionary.</para>
		/// </summary>
		public int?		EntryR					{ get { return GetNum("R"); } set { SetNum("R", value); } }
		/// <summary>
		/// <para>Gets or sets the "T" entry in the element dictionary.</para>
		/// </summary>
		public string EntryT					{ get { return GetString("T"); } set { SetString("T", value); } }
        /// <summary>
        /// <para>Gets or sets the "Lang" entry in the element dictionary.</para>
        /// </summary>
        public string EntryLang					{ get { return GetString("Lang"); } set { SetString("Lang", value); } }
        /// <summary>
        /// <para>Gets or sets the "Alt" entry in the element dictionary.</para>
        /// </summary>
        public string EntryAlt					{ get { return GetString("Alt"); } set { SetString("Alt", value); } }
        /// <summary>
        /// <para>Gets or sets the "E" entry in the element dictionary.</para>
        /// </summary>
        public string EntryE					{ get { return GetString("E"); } set { SetString("E", value); } }
        /// <summary>
        /// <para>Gets or sets the "ActualText" entry in the element dictionary.</para>
        /// </summary>
        public string EntryActualText			{ get { return GetString("ActualText"); } set { SetString("ActualText", value); } }

        /// <summary>
        /// <para>Gets or sets the "Ref" entry in the element dictionary.</para>
        /// </summary>
        public ArrayElement<StructureElementElement> EntryRef
        { 
			// Ref items are always held as indirect references to other structure elements.
			get { return mEntryRef ?? (mEntryRef = GetArrayElement<StructureElementElement>("Ref", true, false, false, null)); }
			set { mEntryRef = SetArrayElement<StructureElementElement>("Ref", true, false, false, null, value); }
		}
        /// <summary>
        /// <para>Gets or sets the "AF" entry in the element dictionary.</para>
        /// </summary>
        public ArrayElement<FileSpecificationElement> EntryAF
        { 
			get { return mEntryAF ?? (mEntryAF = GetArrayElement<FileSpecificationElement>("AF", false, false, false, ElementFactories.FileSpecificationFactory)); }
			set { mEntryAF = SetArrayElement<FileSpecificationElement>("AF", false, false, false, ElementFactories.FileSpecificationFactory, value); }
		}
        /// <summary>
        /// <para>Gets or sets the "NS" entry in the element dictionary.</para>
        /// </summary>
        public NamespaceElement EntryNS
        { 
			get { return mEntryNS ?? (mEntryNS = GetElement<NamespaceElement>("NS", true)); }
			set { mEntryNS = SetElement<NamespaceElement>("NS", true, null, value); }
		}
        /// <summary>
        /// <para>Gets or sets the "PhoneticAlphabet" entry in the element dictionary.</para>
        /// </summary>
        public string EntryPhoneticAlphabet { get { return GetName("PhoneticAlphabet"); } set { SetName("PhoneticAlphabet", value); } }
        /// <summary>
        /// <para>Gets or sets the "Phoneme" entry in the element dictionary.</para>
        /// </summary>
        public string EntryPhoneme                  { get { return GetString("Phoneme"); } set { SetString("Phoneme", value); } }
        #endregion

		/// <summary>
		/// <para>Flushes any cached content. The cache holds the results of past queries and the cache is flushed when its underlying atom is changed.</para>
		/// <para>Manual flushes are very infrequent and should never need to be called unless extremely rare circumstances.</para>
		/// </summary>
		public override void ClearCache()
		{
			// Every cached wrapper is dropped so the next getter call rebuilds it from the current
			// dictionary; a field added to this class that caches an entry needs clearing here
			// too.
			base.ClearCache();
			mEntryP = null;
			mEntryPg = null;
			mEntryK = null;
			mEntryA = null;
			mEntryC = null;
			mEntryRef = null;
			mEntryAF = null;
			mEntryNS = null;
		}
		#region Internal
		private sealed class StructureElementDebuggerProxy
		{
			private StructureElementElement mElement;

			public StructureElementDebuggerProxy(StructureElementElement element)
			{
				mElement = element;
			}
		}
        #endregion
    }
}
