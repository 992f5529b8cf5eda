using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Typed view over a PDF object: an <see cref="Atoms.Atom"/> held in a host
	/// <see cref="IndirectObject"/>. Derived elements expose the entries of their dictionary or
	/// array as typed properties built on the entry accessors here, report the PDF version of
	/// each entry and validate themselves.
	/// </summary>
	/// <remarks>
	/// An element that refers to an indirect object keeps the reference in <see cref="Ref"/>; its
	/// <see cref="Host"/> is then the object itself. A direct element has no reference and lives
	/// inside the atom of its host.
	/// </remarks>
	[Serializable]
	public partial class Element : ICloneable
	{
		/// <summary>
		/// How a new element is stored when it is created next to an existing one.
		/// </summary>
		public enum CreationOptions
		{
			/// <summary>As the element type prefers (see <see cref="Element.Indirect"/>).</summary>
			Default,
			/// <summary>As a new indirect object.</summary>
			Indirect,
			/// <summary>As a direct object, inside the object that holds it.</summary>
			Direct
		}

		/// <summary>
		/// Makes an element for an atom found in a host object, or returns null when the atom does
		/// not fit. The context is the entry name or array index the atom was found under.
		/// </summary>
		public delegate Element Factory(Atom atom, IndirectObject host, object context);

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private Atom mAtom;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private IndirectObject mHost;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private RefAtom mRef;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private static readonly Dictionary<Type, HashSet<string>> sKnownEntries = new Dictionary<Type, HashSet<string>>();

		/// <summary>
		/// Constructs an element that is not yet assigned to an atom.
		/// </summary>
		public Element() { }

		/// <summary>
		/// Constructs an element for an atom in a host object.
		/// </summary>
		public Element(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
		}

		/// <summary>
		/// Constructs an element for an indirect object.
		/// </summary>
		public Element(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}

		/// <summary>
		/// Constructs a new, empty element in the same document as an existing one.
		/// </summary>
		public Element(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		#region State

		/// <summary>
		/// The validation in progress, while <see cref="Validate(Validation)"/> runs. Entry
		/// accessors report entries of the wrong type to it.
		/// </summary>
		internal Validation ValidationContext { get; set; }

		/// <summary>
		/// Whether the element is, or is to be made, an indirect object. New elements are created
		/// indirect when this is set, and validation reports an element that should be indirect
		/// but is not.
		/// </summary>
		public bool Indirect { get; set; }

		/// <summary>
		/// The indirect object that holds the atom; for an indirect element, the object itself.
		/// </summary>
		public IndirectObject Host { get { return mHost; } }

		/// <summary>
		/// The atom of the element, with any reference resolved.
		/// </summary>
		public Atom Atom { get { return mAtom; } }

		/// <summary>
		/// The reference to the element when it is an indirect object, otherwise null.
		/// </summary>
		public RefAtom Ref { get { return mRef; } }

		/// <summary>
		/// The atom to store where this element is used: the reference when the element is
		/// indirect, otherwise the atom itself.
		/// </summary>
		public Atom RefOrAtom { get { return mRef != null ? (Atom)mRef : mAtom; } }

		/// <summary>
		/// The indirect object when the element is one, otherwise null.
		/// </summary>
		public IndirectObject Object { get { return mRef != null ? mHost : null; } }

		/// <summary>
		/// The element that handed this one out as one of its direct entries, or null.
		/// </summary>
		public Element Owner { get; internal set; }

		/// <summary>
		/// Set where any entry name is allowed, so that validation reports no unknown names.
		/// </summary>
		internal bool AnyEntryOK { get; set; }

		/// <summary>
		/// Entry names that validation accepts besides the element's own.
		/// </summary>
		internal HashSet<string> SomeEntriesOK { get; set; }

		/// <summary>The atom as a dictionary, or null.</summary>
		protected internal DictAtom DictAtom { get { return mAtom as DictAtom; } }
		/// <summary>The atom as an array, or null.</summary>
		protected internal ArrayAtom ArrayAtom { get { return mAtom as ArrayAtom; } }
		/// <summary>The atom as a number, or null.</summary>
		protected internal NumAtom NumAtom { get { return mAtom as NumAtom; } }
		/// <summary>The atom as a string, or null.</summary>
		protected internal StringAtom StringAtom { get { return mAtom as StringAtom; } }
		/// <summary>The atom as a name, or null.</summary>
		protected internal NameAtom NameAtom { get { return mAtom as NameAtom; } }

		#endregion

		#region Assignment and creation

		/// <summary>
		/// Assigns the element to an atom in a host object. A reference is followed, so that the
		/// element then stands for the referenced object. Derived elements return false for
		/// atoms of a type they cannot wrap.
		/// </summary>
		public virtual bool Assign(Atom atom, IndirectObject host)
		{
			if (atom == null || host == null) return false;
			RefAtom refAtom = atom as RefAtom;
			if (refAtom != null)
			{
				IndirectObject obj = host.ResolveObj(refAtom);
				if (obj == null) return false;
				mRef = refAtom;
				mHost = obj;
				mAtom = obj.Atom;
			}
			else
			{
				mHost = host;
				mAtom = atom;
				// The top level atom of the host is the host itself, an indirect object.
				mRef = IsTopAtom(atom, host) ? new RefAtom(host) : null;
			}
			ClearCache();
			return mAtom != null;
		}

		/// <summary>
		/// Assigns the element to an indirect object.
		/// </summary>
		public bool Assign(IndirectObject obj)
		{
			if (obj == null) return false;
			mRef = new RefAtom(obj);
			mHost = obj;
			mAtom = obj.Atom;
			ClearCache();
			return mAtom != null;
		}

		/// <summary>
		/// True when the atom is the top level atom of the host object, which is in a document.
		/// </summary>
		private static bool IsTopAtom(Atom atom, IndirectObject host)
		{
			if (host.Soup == null || atom is RefAtom) return false;
			Atom top = host.Atom;
			return top != null && GetUnwrappedAtom(top) == GetUnwrappedAtom(atom);
		}

		/// <summary>
		/// Assigns a new, empty dictionary in the document of the host, as an indirect object
		/// when <see cref="Indirect"/> is set.
		/// </summary>
		protected virtual void Create(IndirectObject host)
		{
			AssignNew(new DictAtom(), host);
		}

		/// <summary>
		/// Assigns an atom that is not yet stored anywhere: as a new indirect object in the
		/// document of the host when <see cref="Indirect"/> is set, otherwise directly.
		/// </summary>
		private bool AssignNew(Atom atom, IndirectObject host)
		{
			if (Indirect && host != null && host.Soup != null)
				return Assign(AddObject(atom, host.Soup));
			return Assign(atom, host);
		}

		/// <summary>
		/// Adds a new indirect object holding the atom to the document.
		/// </summary>
		private static IndirectObject AddObject(Atom atom, ObjectSoup soup)
		{
			IndirectObject obj = new IndirectObject();
			soup.Add(obj);
			obj.Atom = atom;
			// The soup hands out the object as the type its contents call for.
			return soup[obj.ID] ?? obj;
		}

		/// <summary>
		/// Drops cached entry elements, so that they are read again from the atom.
		/// </summary>
		public virtual void ClearCache() { }

		/// <summary>
		/// Makes a copy of the element and its atom.
		/// </summary>
		public virtual object Clone()
		{
			return Clone(this, Indirect);
		}

		/// <summary>
		/// Makes a copy of an element and its atom in the same document: a new indirect object
		/// when <paramref name="indirect"/> is set, otherwise a direct atom.
		/// </summary>
		public static T Clone<T>(T element, bool indirect) where T : Element
		{
			if (element == null) return null;
			T clone = (T)Activator.CreateInstance(element.GetType(), true);
			clone.Indirect = indirect;
			clone.AnyEntryOK = element.AnyEntryOK;
			clone.SomeEntriesOK = element.SomeEntriesOK;
			Atom copy = element.Atom == null ? null : element.Atom.Clone();
			if (copy != null) clone.AssignNew(copy, element.Host);
			return clone;
		}

		/// <summary>
		/// Makes an element of type <typeparamref name="T"/> for an atom, through the factory when
		/// there is one. Returns null for a missing or null atom and for an atom that does not fit.
		/// </summary>
		public static T FromAtom<T>(Factory factory, Atom atom, IndirectObject host, object context) where T : Element, new()
		{
			if (atom == null || host == null) return null;
			Atom resolved = host.Resolve(atom);
			if (resolved == null || resolved is NullAtom) return null;
			if (factory != null)
			{
				T made = factory(atom, host, context) as T;
				if (made != null) return made;
			}
			T element = new T();
			return element.Assign(atom, host) ? element : null;
		}

		/// <summary>
		/// The native handle of an atom, the same for every wrapper of one atom.
		/// </summary>
		public static IntPtr GetUnwrappedAtom(Atom atom)
		{
			return AtomAccessor.GetUnwrappedAtom(atom);
		}

		/// <summary>
		/// The name of the element: the name of its type.
		/// </summary>
		protected internal Name Name { get { return new Name(GetType().Name); } }

		/// <summary>
		/// Returns a message as it is.
		/// </summary>
		protected static string Localize(string text) { return text; }

		#endregion

		#region Versions and validation

		/// <summary>
		/// The PDF version in which an entry first appears. The base returns
		/// <see cref="PDFVersion.None"/> (zero): no particular version.
		/// </summary>
		public virtual PDFVersion GetEntryVersion(string entry)
		{
			return PDFVersion.None;
		}

		/// <summary>
		/// Adds the names of the entries the element type lists as required. Validation takes them
		/// as known names; the derived elements report those that must be present and are not.
		/// </summary>
		internal virtual void GetRequiredEntries(List<string> entries) { }

		/// <summary>
		/// Checks the element against the rules of the specification and reports what is wrong
		/// to the validation: entries of a later PDF version, entry names the element does not
		/// know and an element that should be indirect but is not. Derived elements call this
		/// first and then check their own entries, the required ones among them.
		/// </summary>
		public virtual void Validate(Validation validation)
		{
			if (validation == null || validation is EntryRecorder || mAtom == null) return;
			if (Indirect && mRef == null) validation.ReportNotIndirectObject();
			DictAtom dict = DictAtom;
			if (dict == null) return;
			List<string> required = new List<string>();
			GetRequiredEntries(required);
			HashSet<string> known = AnyEntryOK ? null : GetKnownEntries();
			foreach (string entry in new List<string>(dict.Keys))
			{
				PDFVersion version = GetEntryVersion(entry);
				if (version != PDFVersion.None)
				{
					validation.Start(entry);
					validation.ReportEntryVersion(entry, version);
				}
				else if (known != null && !known.Contains(entry) && !required.Contains(entry)
					&& (SomeEntriesOK == null || !SomeEntriesOK.Contains(entry)))
				{
					validation.Start(entry);
					validation.ReportUnknownEntryName(entry);
				}
			}
		}

		/// <summary>
		/// The entry names the element type checks. Found once per type, by running the
		/// validation of the element with a validation that only records the entries it is told
		/// about and does not go into other elements.
		/// </summary>
		private HashSet<string> GetKnownEntries()
		{
			Type type = GetType();
			HashSet<string> known;
			lock (sKnownEntries)
			{
				if (sKnownEntries.TryGetValue(type, out known)) return known;
			}
			EntryRecorder recorder = new EntryRecorder(this);
			Validation context = ValidationContext;
			try { Validate(recorder); }
			catch (Exception) { }
			finally { ValidationContext = context; }
			lock (sKnownEntries)
			{
				sKnownEntries[type] = recorder.Entries;
			}
			return recorder.Entries;
		}

		/// <summary>
		/// A validation that records the entry names one element checks, at every level of its
		/// class, and reports nothing. It does not go into other elements.
		/// </summary>
		private sealed class EntryRecorder : Validation
		{
			private readonly Element mTarget;
			private readonly Stack<Element> mStack = new Stack<Element>();
			public readonly HashSet<string> Entries = new HashSet<string>();
			public EntryRecorder(Element target) { mTarget = target; }
			public override bool Start(Element element) { mStack.Push(element); return ReferenceEquals(element, mTarget); }
			public override void Start(string entry) { if (entry != null && mStack.Count > 0 && ReferenceEquals(mStack.Peek(), mTarget)) Entries.Add(entry); }
			public override void Start(int index) { }
			public override void Finish(Element element) { if (mStack.Count > 0) mStack.Pop(); }
			public override void Seen(RefAtom refAtom) { }
			public override void ReportEntryVersion(string entry, PDFVersion version) { }
			public override void ReportUnknownEntryName(string entry) { }
			public override void ReportIncorrectEntryValue(string value) { }
			public override void ReportMissingRequiredEntry() { }
			public override void ReportNotIndirectObject() { }
			public override void ReportIncorrectItemType(string expectedType, string actualType, Atom atom) { }
			public override void ReportIncorrectNumberOfEntries(int expected, int found) { }
			public override void ReportException(Element element, Exception ex) { }
			public override void ReportRecursiveStructure() { }
		}

		/// <summary>
		/// The atom of an entry of the dictionary, or null.
		/// </summary>
		private Atom GetEntry(string key)
		{
			DictAtom dict = DictAtom;
			if (dict == null || key == null) return null;
			return dict[key];
		}

		/// <summary>
		/// The atom of an item of an array, or null.
		/// </summary>
		private Atom GetItem(ArrayAtom array, int index)
		{
			if (array == null || index < 0 || index >= array.Count) return null;
			return array[index];
		}

		/// <summary>
		/// Stores an atom in an entry of the dictionary; null removes the entry.
		/// </summary>
		private void SetEntry(string key, Atom atom)
		{
			DictAtom dict = DictAtom;
			if (dict == null) throw new InvalidOperationException(am.bkh(-420744256));
			if (atom == null) { if (dict.Contains(key)) dict.Remove(key); }
			else dict[key] = atom;
		}

		/// <summary>
		/// Stores an atom in an item of an array, padding the array with nulls as needed.
		/// </summary>
		private static void SetItem(ArrayAtom array, int index, Atom atom)
		{
			if (array == null) throw new InvalidOperationException(am.bkh(-420744256));
			while (array.Count <= index) array.Add(new NullAtom());
			array[index] = atom ?? new NullAtom();
		}

		/// <summary>
		/// Resolves an atom and checks its type. An atom of another type reads as null and is
		/// reported while validating.
		/// </summary>
		private TAtom Resolve<TAtom>(Atom atom, string expected) where TAtom : Atom
		{
			if (atom == null || mHost == null) return null;
			Atom resolved = mHost.Resolve(atom);
			TAtom typed = resolved as TAtom;
			if (typed == null && resolved != null && !(resolved is NullAtom) && ValidationContext != null)
				ValidationContext.ReportIncorrectItemType(expected, resolved.GetType().Name, atom);
			return typed;
		}

		#endregion

		#region Atomic entries

		/// <summary>The value of a name entry, or null.</summary>
		protected internal string GetName(string key) { NameAtom a = Resolve<NameAtom>(GetEntry(key), "a name"); return a == null ? null : a.Text; }
		/// <summary>Sets a name entry; null removes it.</summary>
		protected internal void SetName(string key, string value) { SetEntry(key, value == null ? null : new NameAtom(value)); }
		/// <summary>The value of a name item of an array, or null.</summary>
		protected internal string GetName(ArrayAtom array, int index) { NameAtom a = Resolve<NameAtom>(GetItem(array, index), "a name"); return a == null ? null : a.Text; }
		/// <summary>Sets a name item of an array.</summary>
		protected internal void SetName(ArrayAtom array, int index, string value) { SetItem(array, index, value == null ? null : new NameAtom(value)); }

		/// <summary>The value of a string entry, or null.</summary>
		protected internal string GetString(string key) { StringAtom a = Resolve<StringAtom>(GetEntry(key), "a string"); return a == null ? null : a.Text; }
		/// <summary>Sets a string entry; null removes it.</summary>
		protected internal void SetString(string key, string value) { SetEntry(key, value == null ? null : new StringAtom(value)); }

		/// <summary>The value of an integer entry, or null.</summary>
		protected internal int? GetNum(string key) { NumAtom a = Resolve<NumAtom>(GetEntry(key), "a number"); return a == null ? (int?)null : a.Num; }
		/// <summary>Sets an integer entry; null removes it.</summary>
		protected internal void SetNum(string key, int? value) { SetEntry(key, value.HasValue ? new NumAtom(value.Value) : null); }
		/// <summary>The value of an integer item of an array, or null.</summary>
		protected internal int? GetNum(ArrayAtom array, int index) { NumAtom a = Resolve<NumAtom>(GetItem(array, index), "a number"); return a == null ? (int?)null : a.Num; }
		/// <summary>Sets an integer item of an array.</summary>
		protected internal void SetNum(ArrayAtom array, int index, int? value) { SetItem(array, index, value.HasValue ? new NumAtom(value.Value) : null); }

		/// <summary>The value of a number entry, or null.</summary>
		protected internal double? GetReal(string key) { NumAtom a = Resolve<NumAtom>(GetEntry(key), "a real number"); return a == null ? (double?)null : a.Real; }
		/// <summary>Sets a number entry; null removes it.</summary>
		protected internal void SetReal(string key, double? value) { SetEntry(key, value.HasValue ? new NumAtom(value.Value) : null); }
		/// <summary>The value of a number item of an array, or null.</summary>
		protected internal double? GetReal(ArrayAtom array, int index) { NumAtom a = Resolve<NumAtom>(GetItem(array, index), "a real number"); return a == null ? (double?)null : a.Real; }
		/// <summary>Sets a number item of an array.</summary>
		protected internal void SetReal(ArrayAtom array, int index, double? value) { SetItem(array, index, value.HasValue ? new NumAtom(value.Value) : null); }

		/// <summary>The value of a boolean entry, or null.</summary>
		protected internal bool? GetBool(string key) { BoolAtom a = Resolve<BoolAtom>(GetEntry(key), "a truth"); return a == null ? (bool?)null : a.Truth; }
		/// <summary>Sets a boolean entry; null removes it.</summary>
		protected internal void SetBool(string key, bool? value) { SetEntry(key, value.HasValue ? new BoolAtom(value.Value) : null); }

		/// <summary>
		/// True when the entry is, or contains, a reference to an indirect object.
		/// </summary>
		protected internal bool GetEntryHasReferences(string key)
		{
			return HasReferences(GetEntry(key));
		}

		private static bool HasReferences(Atom atom)
		{
			if (atom == null) return false;
			if (atom is RefAtom) return true;
			ArrayAtom array = atom as ArrayAtom;
			if (array != null)
			{
				for (int i = 0; i < array.Count; i++)
					if (HasReferences(array[i])) return true;
				return false;
			}
			DictAtom dict = atom as DictAtom;
			if (dict != null)
			{
				foreach (string key in new List<string>(dict.Keys))
					if (HasReferences(dict[key])) return true;
			}
			return false;
		}

		#endregion

		#region Element entries

		/// <summary>
		/// Makes the element for an entry atom, owned by this element when the atom is direct.
		/// A missing or unfitting atom gives null; an unfitting one is reported while validating.
		/// </summary>
		private T MakeEntry<T>(Atom atom, Factory factory, object context) where T : Element, new()
		{
			if (atom == null || mHost == null) return null;
			T element = FromAtom<T>(factory, atom, mHost, context);
			if (element == null)
			{
				Atom resolved = mHost.Resolve(atom);
				if (ValidationContext != null && resolved != null && !(resolved is NullAtom))
					ValidationContext.ReportIncorrectItemType(typeof(T).Name, resolved.GetType().Name, atom);
				return null;
			}
			if (!(atom is RefAtom)) element.Owner = this;
			return element;
		}

		/// <summary>
		/// Prepares an element for storing: made indirect when asked, and assigned to this
		/// element's document when it has no atom yet.
		/// </summary>
		private Atom Store(Element value, bool indirect)
		{
			if (value.Atom == null) { if (indirect) value.Indirect = true; value.Create(mHost); }
			if (indirect && value.Ref == null && mHost != null && mHost.Soup != null)
				value.Assign(AddObject(value.Atom, mHost.Soup));
			return value.RefOrAtom;
		}

		/// <summary>
		/// The element in a dictionary entry, or null.
		/// </summary>
		protected internal T GetElement<T>(string key, bool storeAsIndirect = false, Factory factory = null) where T : Element, new()
		{
			return MakeEntry<T>(GetEntry(key), factory, key);
		}

		/// <summary>
		/// Stores an element in a dictionary entry, as a reference when it is (or is to be made)
		/// indirect; null removes the entry. Returns the element as stored.
		/// </summary>
		protected internal T SetElement<T>(string key, bool storeAsIndirect, Factory factory, T value) where T : Element
		{
			if (value == null) { SetEntry(key, null); return null; }
			SetEntry(key, Store(value, storeAsIndirect));
			if (value.Ref == null) { value.Assign(DictAtom[key], mHost); value.Owner = this; }
			return value;
		}

		/// <summary>
		/// Stores an element in a dictionary entry.
		/// </summary>
		protected internal T SetElement<T>(string key, bool storeAsIndirect, T value = null) where T : Element
		{
			return SetElement<T>(key, storeAsIndirect, null, value);
		}

		/// <summary>
		/// The element in an item of the array, or null.
		/// </summary>
		protected internal T GetElement<T>(int index, bool storeAsIndirect, Factory factory = null) where T : Element, new()
		{
			return MakeEntry<T>(GetItem(ArrayAtom, index), factory, index);
		}

		/// <summary>
		/// Stores an element in an item of the array. Returns the element as stored.
		/// </summary>
		protected internal T SetElement<T>(int index, bool storeAsIndirect, Factory factory, T value) where T : Element
		{
			ArrayAtom array = ArrayAtom;
			if (value == null) { SetItem(array, index, null); return null; }
			SetItem(array, index, Store(value, storeAsIndirect));
			if (value.Ref == null) { value.Assign(array[index], mHost); value.Owner = this; }
			return value;
		}

		/// <summary>
		/// Stores an element in an item of the array.
		/// </summary>
		protected internal T SetElement<T>(int index, bool storeAsIndirect, T value) where T : Element
		{
			return SetElement<T>(index, storeAsIndirect, null, value);
		}

		/// <summary>
		/// Reads a cached entry element, making it on first use.
		/// </summary>
		protected internal T GetElement<T>(ref T cache, string key, bool indirect, Factory factory) where T : Element, new()
		{
			if (cache == null) cache = GetElement<T>(key, indirect, factory);
			return cache;
		}

		/// <summary>
		/// Stores an entry element and keeps it as the cached one.
		/// </summary>
		protected internal void SetElement<T>(ref T cache, T value, string key, bool indirect, Factory factory) where T : Element
		{
			cache = SetElement<T>(key, indirect, factory, value);
		}

		/// <summary>
		/// Reads a cached entry element, making it through the factory on first use.
		/// </summary>
		protected internal T GetElementFromAtom<T>(ref T cache, string key, bool indirect, Factory factory) where T : Element, new()
		{
			return GetElement<T>(ref cache, key, indirect, factory);
		}

		/// <summary>
		/// Stores an entry element and keeps it as the cached one.
		/// </summary>
		protected internal void SetElementFromAtom<T>(ref T cache, T value, string key, bool indirect, Factory factory) where T : Element
		{
			SetElement<T>(ref cache, value, key, indirect, factory);
		}

		/// <summary>
		/// The stream of the indirect object of this element, when the object is a stream.
		/// </summary>
		protected internal StreamElement GetStreamElement()
		{
			if (mRef == null || !(mHost is StreamObject)) return null;
			StreamElement stream = new StreamElement();
			return stream.Assign(mHost) ? stream : null;
		}

		/// <summary>
		/// Stores an element in a dictionary entry; null removes the entry.
		/// </summary>
		protected internal Element SetElement(string key, bool storeAsIndirect, Factory factory, Element value)
		{
			return SetElement<Element>(key, storeAsIndirect, factory, value);
		}

		/// <summary>
		/// The array of elements in a dictionary entry, or null.
		/// </summary>
		protected internal ArrayElement<Element> GetArrayElement(string key, bool indirect, bool elementsIndirect, bool nullable, Factory factory)
		{
			return GetArrayElement<Element>(key, indirect, elementsIndirect, nullable, factory);
		}

		/// <summary>
		/// Stores an array in a dictionary entry; null removes the entry.
		/// </summary>
		protected internal ArrayElement<T> SetArrayElement<T>(string key, bool indirect, bool elementsIndirect, ArrayElement<T> value) where T : Element, new()
		{
			return SetArrayElement<T>(key, indirect, elementsIndirect, false, null, value);
		}

		/// <summary>
		/// The metadata stream of the object (the Metadata entry), or null.
		/// </summary>
		public MetadataStreamElement EntryMetadata
		{
			get { return GetElement<MetadataStreamElement>(am.bkh(-420746297), true, null); }
			set { SetElement<MetadataStreamElement>(am.bkh(-420746297), true, null, value); }
		}

		/// <summary>
		/// The widget annotation merged into the dictionary of this field, or null when the
		/// dictionary is not also a widget.
		/// </summary>
		protected internal WidgetAnnotationElement GetWidgetElement()
		{
			if (DictAtom == null || mHost == null) return null;
			NameAtom subtype = mHost.Resolve(DictAtom["Subtype"]) as NameAtom;
			if (subtype == null || subtype.Text != "Widget") return null;
			WidgetAnnotationElement widget = new WidgetAnnotationElement();
			return widget.Assign(RefOrAtom, mHost) ? widget : null;
		}

		/// <summary>
		/// The form field merged into the dictionary of this widget, or null when the dictionary
		/// is not also a field (it has no field type of its own).
		/// </summary>
		protected internal FieldElement GetFieldElement()
		{
			if (DictAtom == null || mHost == null) return null;
			if (!DictAtom.Contains("FT") && !DictAtom.Contains("T")) return null;
			return FromAtom<FieldElement>(ElementFactories.FieldElementFromAtom, RefOrAtom, mHost, null);
		}

		#endregion

		#region Array and dictionary entries

		/// <summary>
		/// The array in a dictionary entry, or null. A single item where an array is expected is
		/// read as an array of one, written back as an array when it is changed.
		/// </summary>
		protected internal ArrayElement<T> GetArrayElement<T>(string key, bool indirect = false, bool elementsIndirect = false, bool nullable = false, Factory factory = null) where T : Element, new()
		{
			Atom atom = GetEntry(key);
			if (atom == null || mHost == null) return null;
			Atom resolved = mHost.Resolve(atom);
			if (resolved == null || resolved is NullAtom) return null;
			ArrayElement<T> array = new ArrayElement<T>();
			if (resolved is ArrayAtom)
			{
				array.Assign(atom, mHost);
				if (!(atom is RefAtom)) array.Owner = this;
			}
			else
			{
				ArrayAtom single = new ArrayAtom();
				single.Add(atom);
				array.Assign(single, mHost);
				array.DictUpdate = new DictUpdate(DictAtom, key, single);
				array.Owner = this;
			}
			array.ElementFactory = factory;
			array.ElementsIndirect = elementsIndirect;
			array.Nullable = nullable;
			return array;
		}

		/// <summary>
		/// Stores an array in a dictionary entry; null removes the entry.
		/// </summary>
		protected internal ArrayElement<T> SetArrayElement<T>(string key, bool indirect, bool elementsIndirect, bool nullable, Factory factory, ArrayElement<T> value) where T : Element, new()
		{
			value = SetElement<ArrayElement<T>>(key, indirect, null, value);
			if (value != null)
			{
				value.ElementFactory = factory;
				value.ElementsIndirect = elementsIndirect;
				value.Nullable = nullable;
			}
			return value;
		}

		/// <summary>
		/// The array of plain values in a dictionary entry, or null. Where a single value may stand
		/// in place of the array (<paramref name="missingAsNull"/> set, as where the array is
		/// missing and the entry holds one value), it is read as an array of one, written back as
		/// an array when it is changed.
		/// </summary>
		protected internal AtomicArrayElement<T> GetAtomicArrayElement<T>(string key, bool missingAsNull = false, AtomicTypes types = AtomicTypes.Numbers | AtomicTypes.Names | AtomicTypes.Strings | AtomicTypes.Booleans)
		{
			Atom atom = GetEntry(key);
			if (atom == null || mHost == null) return null;
			Atom resolved = mHost.Resolve(atom);
			if (resolved == null || resolved is NullAtom) return null;
			AtomicArrayElement<T> array = new AtomicArrayElement<T>();
			array.AtomicTypes = types;
			if (resolved is ArrayAtom)
			{
				array.Assign(atom, mHost);
				if (!(atom is RefAtom)) array.Owner = this;
				return array;
			}
			if (!missingAsNull)
			{
				if (ValidationContext != null) ValidationContext.ReportIncorrectItemType("an array", resolved.GetType().Name, atom);
				return null;
			}
			ArrayAtom single = new ArrayAtom();
			single.Add(resolved);
			array.Assign(single, mHost);
			array.DictUpdate = new DictUpdate(DictAtom, key, single);
			array.Owner = this;
			return array;
		}

		/// <summary>
		/// Stores values as an array in a dictionary entry; null removes the entry. Returns the
		/// array element now in the entry.
		/// </summary>
		protected internal AtomicArrayElement<T> SetAtomicArrayElement<T>(string key, AtomicTypes types, AtomicArrayElement<T> cache, IList<T> value)
		{
			if (value == null) { SetEntry(key, null); return null; }
			List<T> items = new List<T>(value);
			SetEntry(key, new ArrayAtom());
			AtomicArrayElement<T> array = new AtomicArrayElement<T>();
			array.AtomicTypes = types;
			array.Assign(DictAtom[key], mHost);
			array.Owner = this;
			foreach (T item in items) array.Add(item);
			return array;
		}

		/// <summary>
		/// The dictionary of elements in a dictionary entry, or null.
		/// </summary>
		protected internal DictElement<T> GetDictElement<T>(string key, bool indirect = false, Factory factory = null) where T : Element, new()
		{
			DictElement<T> dict = GetElement<DictElement<T>>(key, indirect, null);
			if (dict != null) dict.ElementFactory = factory;
			return dict;
		}

		/// <summary>
		/// Stores a dictionary of elements in a dictionary entry; null removes the entry.
		/// </summary>
		protected internal DictElement<T> SetDictElement<T>(string key, bool indirect, Factory factory, DictElement<T> value) where T : Element, new()
		{
			value = SetElement<DictElement<T>>(key, indirect, null, value);
			if (value != null) value.ElementFactory = factory;
			return value;
		}

		#endregion
	}
}
