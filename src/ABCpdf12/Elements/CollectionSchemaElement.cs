/*
 * Four dictionary-backed element types share one pattern: schema, sort, split and sub-item.
 * Constructors either bind an existing atom or object, throwing ArgumentException when Assign
 * rejects it, or Create a fresh object in another element's host. Typed properties read and write
 * dictionary keys through the base Get and Set helpers. GetEntryVersion maps each known key to a
 * PDF version, and Validate walks the keys in a fixed order and reports bad values. Array-valued
 * and element-valued properties are cached in fields on first read, and ClearCache drops those
 * caches so that the next read goes back to the dictionary.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
namespace WebAlvetor.ABCpdf12.Elements
{
	public class CollectionSchemaElement: Element
	{
		public CollectionSchemaElement() : base()
		{
			// This is set before any chained constructor calls Assign, so it is already in place
			// when the atom is bound.
			AnyEntryOK = true;
		}

		public CollectionSchemaElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returns false for anything that is not a dictionary, so such an atom ends
			// construction with an ArgumentException.
			if(Assign(atom, host) == false)
				throw new ArgumentException(am.bkh(-420744256));
		}

		public CollectionSchemaElement(IndirectObject obj) : this()
		{
			if(Assign(obj) == false)
				throw new ArgumentException(am.bkh(-420744436));
		}

		public CollectionSchemaElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// CreationOptions.Default leaves Indirect as the parameterless constructor set it;
			// only the other two options force it. The new object goes into relation's host, so
			// relation must not be null.
			if(options == CreationOptions.Indirect)
				Indirect = true;
			if(options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// The atom is accepted only when the base accepts it and the bound Atom is a DictAtom.
		/// Every constructor that takes an atom or object relies on this check to reject other
		/// kinds.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return(
				(base.Assign(atom, host) &&
				Atom is DictAtom));
		}

		public override object Clone()
		{
			// The current Indirect flag is passed on, so the copy is direct or indirect like this
			// element.
			return Clone<CollectionSchemaElement>(this, Indirect);
		}

		/// <summary>
		/// Base versions win. Only when the base reports None is the key checked here, and any key
		/// this class does not know stays None.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			if(ret != PDFVersion.None)
				return ret;
			if(entry == am.bkh(-420760090))
				ret = PDFVersion.PDF10;
			return ret;
		}

		public override void Validate(Validation validation)
		{
			// The finally block also runs when Start(this) returns false and the method returns
			// early, so ValidationContext is cleared and Finish follows Start on every path.
			// Exceptions thrown while reading entries are reported against this element and do not
			// escape.
			try {
				if(validation.Start(this) == false)
					return;
				base.Validate(validation);
				ValidationContext = validation;
				// Start(key) sets the entry that later reports refer to, which is why
				// ReportIncorrectEntryValue and ReportMissingRequiredEntry take no key.
				validation.Start(am.bkh(-420760090));
				/* type of element is name */ {
					// A missing entry (null) is accepted; only a present name that differs from
					// the single fixed value is reported.
					string name;
					/* fixed value */ if ((name = (EntryType)) != am.bkh(-420749133) && name != null) {
						validation.ReportIncorrectEntryValue(name);
					}
				}
			}
			catch(Exception ex) {
				validation.ReportException(this, ex);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public string EntryType {
			get {
				return GetName(am.bkh(-420760090));
			}
			set {
				SetName(am.bkh(-420760090), value);
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
		}

		#region Members
		#endregion
	}
	public class CollectionSortElement: Element
	{
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryS = null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<bool> mEntryA = null;

		public CollectionSortElement() : base()
		{
		}

		public CollectionSortElement(Atom atom, IndirectObject host) : this()
		{
			if(Assign(atom, host) == false)
				throw new ArgumentException(am.bkh(-420744256));
		}

		public CollectionSortElement(IndirectObject obj) : this()
		{
			if(Assign(obj) == false)
				throw new ArgumentException(am.bkh(-420744436));
		}

		public CollectionSortElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if(options == CreationOptions.Indirect)
				Indirect = true;
			if(options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			return(
				(base.Assign(atom, host) &&
				Atom is DictAtom));
		}

		public override object Clone()
		{
			return Clone<CollectionSortElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Listing the key behind EntryS as required matches Validate, which reports
			// ReportMissingRequiredEntry when EntryS is absent.
			entries.AddRange(new string[] { am.bkh(-420750033) });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			if(ret != PDFVersion.None)
				return ret;
			// The key behind EntryType and both array keys all map to PDF10 here.
			if(entry == am.bkh(-420760090))
				ret = PDFVersion.PDF10;
			else if(entry == am.bkh(-420750033))
				ret = PDFVersion.PDF10;
			else if(entry == am.bkh(-420750951))
				ret = PDFVersion.PDF10;
			return ret;
		}

		public override void Validate(Validation validation)
		{
			try {
				if(validation.Start(this) == false)
					return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420760090));
				/* type of element is name */ {
					string name;
					/* fixed value */ if ((name = (EntryType)) != am.bkh(-420749158) && name != null) {
						validation.ReportIncorrectEntryValue(name);
					}
				}
				validation.Start(am.bkh(-420750033));
				/* type of element is string array */ {
					IList<string> array;
					// Reading EntryS fills mEntryS, so whenever array is non-null, mEntryS is that
					// same object and can take the ValidationContext below.
					if((array = (EntryS)) == null) {
						validation.ReportMissingRequiredEntry();
					}
					if(array != null) {
						int _;
						int num = array.Count;
						try {
							// Each item is read while the array wrapper carries the current
							// validation. The finally block detaches it even if a read throws.
							mEntryS.ValidationContext = ValidationContext;
							for(_ = 0; _ < num; _++) {
								string __value = array[_];
							}
						}
						finally {
							mEntryS.ValidationContext = null;
						}
					}
				}
				validation.Start(am.bkh(-420750951));
				/* type of element is boolean array */ {
					IList<bool> array;
					// Unlike EntryS, this array is optional: when it is absent, nothing is
					// reported.
					if((array = (EntryA)) != null) {
						int _;
						int num = array.Count;
						try {
							mEntryA.ValidationContext = ValidationContext;
							for(_ = 0; _ < num; _++) {
								bool __value = array[_];
							}
						}
						finally {
							mEntryA.ValidationContext = null;
						}
					}
				}
			}
			catch(Exception ex) {
				validation.ReportException(this, ex);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public string EntryType {
			get {
				return GetName(am.bkh(-420760090));
			}
			set {
				SetName(am.bkh(-420760090), value);
			}
		}

		public IList<string> EntryS {
			get {
				// The wrapper is built once and typed as names over the dictionary entry. Later
				// reads reuse it until ClearCache runs or the setter replaces it.
				if(mEntryS == null)
					mEntryS = GetAtomicArrayElement<string>(am.bkh(-420750033), true, AtomicTypes.Names);
				return mEntryS;
			}
			set {
				// SetAtomicArrayElement receives the current cached wrapper and returns the one to
				// cache from now on.
				mEntryS = SetAtomicArrayElement(am.bkh(-420750033), AtomicTypes.Names, mEntryS, value);
			}
		}

		public IList<bool> EntryA {
			get {
				if(mEntryA == null)
					mEntryA = GetAtomicArrayElement<bool>(am.bkh(-420750951), true, AtomicTypes.Booleans);
				return mEntryA;
			}
			set {
				mEntryA = SetAtomicArrayElement(am.bkh(-420750951), AtomicTypes.Booleans, mEntryA, value);
			}
		}

		public override void ClearCache()
		{
			// Both array caches are dropped, so the next property read rebuilds them from the
			// dictionary.
			base.ClearCache();
			mEntryS = null;
			mEntryA = null;
		}

		#region Members
		#endregion
	}
	public class CollectionSplitElement: Element
	{
		public CollectionSplitElement() : base()
		{
		}

		public CollectionSplitElement(Atom atom, IndirectObject host) : this()
		{
			if(Assign(atom, host) == false)
				throw new ArgumentException(am.bkh(-420744256));
		}

		public CollectionSplitElement(IndirectObject obj) : this()
		{
			if(Assign(obj) == false)
				throw new ArgumentException(am.bkh(-420744436));
		}

		public CollectionSplitElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if(options == CreationOptions.Indirect)
				Indirect = true;
			if(options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			return(
				(base.Assign(atom, host) &&
				Atom is DictAtom));
		}

		public override object Clone()
		{
			return Clone<CollectionSplitElement>(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			if(ret != PDFVersion.None)
				return ret;
			// Here the key behind EntryType maps to PDF20, while the direction and position keys
			// map to PDF17Extension3.
			if(entry == am.bkh(-420760090))
				ret = PDFVersion.PDF20;
			else if(entry == am.bkh(-420749169))
				ret = PDFVersion.PDF17Extension3;
			else if(entry == am.bkh(-420749057))
				ret = PDFVersion.PDF17Extension3;
			return ret;
		}

		public override void Validate(Validation validation)
		{
			try {
				if(validation.Start(this) == false)
					return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420760090));
				/* type of element is name */ {
					string name;
					/* fixed value */ if ((name = (EntryType)) != am.bkh(-420749074) && name != null) {
						validation.ReportIncorrectEntryValue(name);
					}
				}
				validation.Start(am.bkh(-420749169));
				/* type of element is name */ {
					// Three names are accepted for the direction. An absent entry is also
					// accepted; any other name is reported.
					string name;
					/* fixed value */ if ((name = (EntryDirection)) != am.bkh(-420745424) && name != am.bkh(-420746856) && name != am.bkh(-420743424) && name != null) {
						validation.ReportIncorrectEntryValue(name);
					}
				}
				validation.Start(am.bkh(-420749057));
				/* type of element is number */ {
					// The position is only read; any exception the read raises is reported by the
					// catch below.
					double? num = EntryPosition;
				}
			}
			catch(Exception ex) {
				validation.ReportException(this, ex);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public string EntryType {
			get {
				return GetName(am.bkh(-420760090));
			}
			set {
				SetName(am.bkh(-420760090), value);
			}
		}

		public string EntryDirection {
			get {
				return GetName(am.bkh(-420749169));
			}
			set {
				SetName(am.bkh(-420749169), value);
			}
		}

		public double? EntryPosition {
			get {
				// The value is nullable in both directions: null from GetReal is returned
				// unchanged, and a null value is passed straight to SetReal.
				return GetReal(am.bkh(-420749057));
			}
			set {
				SetReal(am.bkh(-420749057), value);
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
		}
		#region Members
		#endregion
	}
	public class CollectionSubItemElement: Element
	{
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryD = null;

		public CollectionSubItemElement() : base()
		{
		}

		public CollectionSubItemElement(Atom atom, IndirectObject host) : this()
		{
			if(Assign(atom, host) == false)
				throw new ArgumentException(am.bkh(-420744256));
		}

		public CollectionSubItemElement(IndirectObject obj) : this()
		{
			if(Assign(obj) == false)
				throw new ArgumentException(am.bkh(-420744436));
		}

		public CollectionSubItemElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if(options == CreationOptions.Indirect)
				Indirect = true;
			if(options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			return(
				(base.Assign(atom, host) &&
				Atom is DictAtom));
		}

		public override object Clone()
		{
			return Clone<CollectionSubItemElement>(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			if(ret != PDFVersion.None)
				return ret;
			// All three known keys map to PDF10; every other key stays at whatever the base
			// returned.
			if(entry == am.bkh(-420760090))
				ret = PDFVersion.PDF10;
			else if(entry == am.bkh(-420743909))
				ret = PDFVersion.PDF10;
			else if(entry == am.bkh(-420773322))
				ret = PDFVersion.PDF10;
			return ret;
		}

		public override void Validate(Validation validation)
		{
			try {
				if(validation.Start(this) == false)
					return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420760090));
				/* type of element is name */ {
					string name;
					/* fixed value */ if ((name = (EntryType)) != am.bkh(-420749104) && name != null) {
						validation.ReportIncorrectEntryValue(name);
					}
				}
				validation.Start(am.bkh(-420743909));
				/* type of element is either */ {
					Element either;
					// The atom type tests pick a number branch or a string branch. Each branch
					// reads the value but checks nothing further.
					if((either = (EntryD)) != null && either.Atom is NumAtom) {
						NumAtom typed = (NumAtom)either.Atom;
						/* type of element is number */ {
							double value = typed.Real;
						}
					}
					if(either != null && either.Atom is StringAtom) {
						StringAtom typed = (StringAtom)either.Atom;
						/* type of element is string */ {
							string value = typed.Text;
						}
					}
				}
				validation.Start(am.bkh(-420773322));
				/* type of element is string */ {
					string text;
					// EntryP is only read; an exception from the read reaches the catch below.
					text = EntryP;
				}
			}
			catch(Exception ex) {
				validation.ReportException(this, ex);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public string EntryType {
			get {
				return GetName(am.bkh(-420760090));
			}
			set {
				SetName(am.bkh(-420760090), value);
			}
		}

		public Element EntryD {
			get {
				if(mEntryD == null) {
					// The raw atom, possibly a reference, is resolved through Host only to test
					// its type, and the Element is built over the unresolved atom. For any other
					// type mEntryD stays null, so the lookup repeats on every read.
					Atom atom = DictAtom.GetAtom(am.bkh(-420743909));
					Atom resolved = Host.Resolve(atom);
					if(resolved != null) {
						if(resolved is NumAtom) {
							mEntryD = new Element(atom, Host);
						}
						else if(resolved is StringAtom) {
							mEntryD = new Element(atom, Host);
						}
					}
				}
				return mEntryD;
			}
			set {
				// Every non-null value is stored through SetElement with AutodetectFactory,
				// whatever its atom type. Null goes to SetElement<Element> with no value.
				if(value != null && value.Atom is NumAtom) {
					mEntryD = SetElement(am.bkh(-420743909), false, AutodetectFactory, value);
				}
				else if(value != null && value.Atom is StringAtom) {
					mEntryD = SetElement(am.bkh(-420743909), false, AutodetectFactory, value);
				}
				else if(value != null) {
					mEntryD = SetElement(am.bkh(-420743909), false, AutodetectFactory, value);
				}
				else {
					mEntryD = SetElement<Element>(am.bkh(-420743909), false);
				}
			}
		}

		public string EntryP {
			get {
				return GetString(am.bkh(-420773322));
			}
			set {
				SetString(am.bkh(-420773322), value);
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
			// Clearing the cached element makes the next EntryD read look the entry up again.
			mEntryD = null;
		}

		#region Members
		private static class Factories
		{
			public static Element.Factory EntryDFactory;
		}
		#endregion
	}
}
