/*
 * Presents a PDF dictionary atom as a string-keyed dictionary of typed Element wrappers, through
 * both the generic and non-generic dictionary interfaces. Writes store value.RefOrAtom straight
 * into DictAtom, and Count, key tests, removal and key listing also read DictAtom directly. Reads
 * go through TryGetValue or the value iterator to ECValue, which builds a T from the stored atom
 * with FromAtom and caches it by atom, so later reads of the same atom return the same wrapper.
 * The Keys and Values views and the enumerators are live, read-only views over DictAtom. Validate
 * sets ValidationContext for the length of a pass, so ECValue can report entries that fail to
 * convert.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Operations;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Provides a wrapper for collections of values stored in PDF dictionary objects. A DictElement object can be used as a <see cref="Dictionary{TKey,TValue}" />.
	/// </summary>
	/// <seealso cref="Element"/>
	/// <seealso cref="IndirectObject"/>
	/// <seealso cref="Validation"/>
	[Serializable]
	[DebuggerTypeProxy(typeof(DictionaryElementDebugView<>))]
	[DebuggerDisplay("{DebugValue,nq}")]
	public sealed class DictElement<T> : Element, IDictionary<string,T>, IDictionary where T: Element, new() {
		/// <summary>
		/// Creates a <see cref="DictElement{T}"/> object initialized with an empty dictionary.
		/// </summary>
		public DictElement() {
			AnyEntryOK = true; // default to any key being allowed
		}

        /// <summary>
        /// Creates a DictElement from an Atom.
        /// </summary>
        /// <param name="atom">The atom containing the PDF object data.</param>
        /// <param name="host">The indirect object that contains the specified atom.</param>
        public DictElement(Atom atom, IndirectObject host) : this() {
            // Assign returns false when the base assignment fails or the atom is not a DictAtom,
            // and the constructor throws rather than leave a wrapper with no dictionary behind it.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(PDFToolkitMessages.NowhereNestedMessage);
            }
        }

		/// <summary>
		/// Creates a DictElement from an <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="obj">An <see cref="IndirectObject"/> containing a Dictionary.</param>
		public DictElement(IndirectObject obj) : this() {
            // A false result from assigning the indirect object becomes an ArgumentException, so a
            // constructed instance always has passed assignment.
            if (!Assign(obj))
            {
                throw new ArgumentException(PDFToolkitMessages.NowhereIndirectMessage);
            }
        }

		/// <summary>
		/// Creates a new <see cref="DictElement{T}"/> object in the host of the specified element.
		/// </summary>
		/// <param name="relation">An <see cref="Element"/> whose host is used for the new dictionary.</param>
        /// <param name="options">The creation options for the new element.</param>
		public DictElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            // Only the explicit Indirect and Direct options set Indirect; Default leaves the value
            // from the base constructor. relation must not be null, because its Host is read to
            // create the new dictionary.
            if (options == CreationOptions.Indirect)
            {
                this.Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                this.Indirect = false;
            }
			Create(relation.Host);
		}

		#region Internal

        /// <summary>
        /// Assigns a new atom to the element, initializing it and parsing the parameters of the atom.
        /// </summary>
        /// <param name="atom">The atom containing the PDF object data.</param>
        /// <param name="host">The indirect object that contains the specified atom.</param>
        public override bool Assign(Atom atom, IndirectObject host) {
			// The type check runs only when base.Assign succeeds, so false means either the base
			// rejected the pair or the assigned atom is not a DictAtom.
			return base.Assign(atom,host) && Atom is DictAtom;
		}

        /// <summary>
        /// Passed to FromAtom by ECValue each time a value wrapper is built.
        /// </summary>
        internal Element.Factory ElementFactory { get; set; }

        // the type of Element objects held in the dictionary
        public Type ElementType {
            get {
                return typeof(T);
            }
        }

		// should new sub-elements be created indirect?
		public bool ElementsIndirect { get; set; }
	
		// validate this Element with the Validation's strategies
		public override void Validate(Validation validation) {
			// An early return when Start declines still runs the finally block, so Finish is
			// called for every Start, and ValidationContext is cleared even when a child throws.
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set before the loop so that ECValue, reached through the enumerator, reports
				// values that fail to convert; clearing it afterwards keeps ordinary reads from
				// reporting.
				ValidationContext = validation;
				// Enumeration converts each entry through the indexer; entries that convert to
				// null are skipped, and an exception from any child ends the loop and is reported
				// rather than thrown.
				foreach (KeyValuePair<string,T> kp in this) if (kp.Value != null) kp.Value.Validate(validation);
			}
			catch (Exception e) {
				validation.ReportException(this,e);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
						
		// create or cache elements
		T ECValue(Atom entry, string key) {
			// Returns the cached wrapper for an atom when there is one, otherwise converts the
			// atom with FromAtom and stores the result in the cache.
			if (entry == null) return null;
			else {
				T item = null;
				// The cache is keyed by atom, not by key, so giving a key a new atom yields a
				// fresh wrapper on its next read.
				_cache.TryGetValue(entry,out item);
				if (item != null) return item;
				item = FromAtom<T>(ElementFactory,entry,Host,key);
				// During validation a failed conversion is reported against the key and null is
				// returned without caching; outside validation a failed conversion simply yields
				// null.
				if (item == null && ValidationContext != null) {
                    ValidationContext.Start(key);
					ValidationContext.ReportIncorrectItemType(typeof(T).Name,null,entry);
					return null;
				}
				_cache[entry] = item;
				// When ElementsIndirect is set, a successfully converted value that is held
				// directly rather than through a RefAtom is rejected with an ArgumentException.
				if (item != null && ElementsIndirect && !(entry is RefAtom)) throw new ArgumentException(ElementType.Name+PDFToolkitMessages.AppliedIndirectlyMessage,PDFToolkitMessages.AppliedIndirectlyArg);
				return item;
			}
		}

		// provide readable description of object
		string ReadableValue() {
			// Keeps only the text after the last dot of the type name; a name with no dot is used
			// whole.
			string sname = this.ElementType.ToString();
			int dot = sname.LastIndexOf('.');
			if(dot >= 0) sname = sname.Substring(dot+1);
			return PDFToolkitMessages.DictionaryElementHeader+sname+PDFToolkitMessages.DictionaryElementContains+this.Count.ToString()+PDFToolkitMessages.DictionaryElementTail;
		}
		#endregion
		
		#region IDictionary

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		KeyCollection _keys;
		public KeyCollection Keys {
			get {  
				// Built once and then reused; it holds no copy of the keys, so it always shows the
				// current contents of DictAtom.
				if(_keys == null) _keys = new KeyCollection(this);
				return ((KeyCollection)_keys);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ValueCollection _values;
		public ValueCollection Values {
			get {  
				// Built once like Keys; its values are converted on demand each time it is
				// enumerated.
				if(_values == null) _values = new ValueCollection(this);
				return _values;
			}
		}

		/// <summary>
		/// Scans every value, so every entry is converted or taken from the cache. value must not
		/// be null, because Equals is called on it, and entries that convert to null never match.
		/// </summary>
		public Boolean ContainsValue(T value) {
			foreach (T val in Values) {
				if (value.Equals( val )) return true;
			}				
			return false;
		}

		ICollection<string> IDictionary<string,T>.Keys {
			get {  
				return Keys;
			}
		}

		ICollection<T> IDictionary<string,T>.Values {
			get {  
				return Values;
			}
		}

		public T this[String key] {
			get {
				T value;
				// A missing key throws, but a key whose atom fails to convert returns null,
				// because TryGetValue still reports success.
				if (!TryGetValue(key,out value)) throw new KeyNotFoundException(PDFToolkitMessages.KeyNotFoundMessage);
				return value;
			}
			set {
				if (key == null) throw new ArgumentNullException(PDFToolkitMessages.DictionaryMessage);
				// Overwrites any existing entry, unlike Add. value must not be null, because its
				// RefOrAtom is read, and the stored atom is wrapped afresh, or found in the cache,
				// on the next read.
				DictAtom[key] = value.RefOrAtom;
			}
		}

		public Boolean ContainsKey(String key) {
			if (key == null) throw new ArgumentNullException(PDFToolkitMessages.DictionaryMessage);
			return DictAtom.Contains(key);
		}

		public Boolean TryGetValue(string key, out T value) {
			value = null;
			if (key == null) throw new ArgumentNullException(PDFToolkitMessages.KeyMessage);
			// Returns true whenever the key exists, even when conversion gives null, so callers
			// must check value as well as the result.
			if (DictAtom.Contains(key)) {
				value = ECValue(DictAtom[key],key);
				return true;
			}
			else return false;
		}
		
		public void Add(string key, T value) {
			// Duplicate keys are rejected here, and the indexer setter then stores the value; a
			// null key throws from ContainsKey first.
			if (ContainsKey(key)) throw new ArgumentException(PDFToolkitMessages.AlreadyContainsMessage, PDFToolkitMessages.KeyArg);
			this[key] = value;
		}

		public Boolean Remove(string key) {
			// Checking first means a null key throws ArgumentNullException and a missing key
			// returns false without touching DictAtom.
			Boolean arc = ContainsKey(key);
			if(arc) DictAtom.Remove(key);
            return arc;
        }

		// number of data items in the dictionary
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public Int32 Count { get { return DictAtom.Count; } }

		// Is this a ReadyOnly collection?
		Boolean ICollection<KeyValuePair<string,T>>.IsReadOnly { 
			get {
				return false;
			}
		}

		Boolean ICollection<KeyValuePair<string,T>>.Contains(KeyValuePair<string,T> item) {
			T value = null;
			// Compares with ==, unlike ContainsValue, which uses Equals.
			return TryGetValue(item.Key,out value) && value == item.Value;
		}
		
		void ICollection<KeyValuePair<string,T>>.Add(KeyValuePair<string,T> item) {
			Add(item.Key,item.Value);
		}

		public void Clear() {    
			DictAtom.Clear();
		}

		Boolean ICollection<KeyValuePair<string,T>>.Remove(KeyValuePair<string,T> item) {
			Boolean arc = false;
			T value = null;
			// The pair is removed only when the key exists and its stored value matches item.Value
			// by ==.
			if (TryGetValue(item.Key,out value)) arc = value == item.Value;
			if (arc) Remove(item.Key);
			return arc;
		}

		void ICollection<KeyValuePair<string,T>>.CopyTo(KeyValuePair<string,T>[] array, Int32 index) {
			if (array == null) throw new ArgumentNullException(PDFToolkitMessages.ArrayMessage);
			// index may equal array.Length when the dictionary is empty. Example: with an array of
			// length 5 and index 3, two entries fit, while three throw ArgumentException.
			if (index < 0 || index > array.Length) throw new ArgumentOutOfRangeException(PDFToolkitMessages.IndexMessage);
			if (index+Count > array.Length) throw new ArgumentException(PDFToolkitMessages.LengthsMessage);
			// Each value is read through the indexer, so conversion runs for every key copied.
			foreach (String key in Keys) array[index++] = new KeyValuePair<string,T>(key,this[key]);
		}

		/// <summary>
		/// Maps each stored atom to the wrapper built for it; only ECValue writes to it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Dictionary<Atom,T> _cache = new Dictionary<Atom,T>();
		#endregion

		#region IDictionary explicit

		Boolean IDictionary.IsFixedSize {
			get { 
				return false;
			}
		}

		Boolean IDictionary.IsReadOnly { 
			get {
				return false;
			}
		}

		ICollection IDictionary.Keys { 
			get {
				return Keys;
			}
		}

		ICollection IDictionary.Values { 
			get {
				return Values;
			}
		}

		object IDictionary.this[object key] {
			get {
				if (key == null) throw new ArgumentNullException(PDFToolkitMessages.KeyMessage);
				// Unlike the generic indexer, a non-string key or a missing key gives null instead
				// of an exception.
				if (!(key is string)) return null;
				T value = null;
				TryGetValue((string)key,out value);
				return value;
			}
			set {
				if (key == null) throw new ArgumentNullException(PDFToolkitMessages.DictionaryMessage);
				if (!(key is string)) throw new ArgumentException(string.Format(PDFToolkitMessages.NotInstanceMessage,key,typeof(string),typeof(DictElement<T>)),PDFToolkitMessages.KeyMessage);
				// The is-T test fails for null, so null values are rejected here with
				// ArgumentException before they reach the generic indexer.
				if (!(value is T)) throw new ArgumentException(string.Format(PDFToolkitMessages.NotInstanceMessage,value,typeof(T),typeof(DictElement<T>)),PDFToolkitMessages.ValueMessage);
				this[(string)key] = (T)value;
			}
		}

		Boolean IDictionary.Contains(object key) {
			if (key == null) throw new ArgumentNullException(PDFToolkitMessages.KeyMessage);
			// A non-string key can never be present, so false is returned without a lookup.
			if (!(key is string)) return false;
			return ContainsKey((string)key);
		}

		void IDictionary.Add(object key, object value) {
			if (key == null) throw new ArgumentNullException(PDFToolkitMessages.KeyMessage);
			if (!(key is string)) throw new ArgumentException(string.Format(PDFToolkitMessages.NotInstanceMessage,key,typeof(string),typeof(DictElement<T>)),PDFToolkitMessages.KeyMessage);
			if (!(value is T)) throw new ArgumentException(string.Format(PDFToolkitMessages.NotInstanceMessage,value,typeof(T),typeof(DictElement<T>)),PDFToolkitMessages.ValueMessage);
			Add((string)key,(T)value);
		}

		void IDictionary.Remove(object key) {
			if (key == null) throw new ArgumentNullException(PDFToolkitMessages.KeyMessage);
			// A non-string key is ignored silently, with no exception.
			if (key is string) Remove((string)key);
		}

		Boolean ICollection.IsSynchronized {
			get {
				return false;
			}
		}

		Object ICollection.SyncRoot {
			get {
				// KeyCollection and ValueCollection forward their SyncRoot here, so the dictionary
				// and both views share one lock object.
				return this;
			}
		}

		void ICollection.CopyTo(Array array, Int32 index) {
			if (array == null) throw new ArgumentNullException(PDFToolkitMessages.ArrayMessage);
			if (index < 0 || index > array.Length) throw new ArgumentOutOfRangeException(PDFToolkitMessages.IndexMessage);
			if (index+Count > array.Length) throw new ArgumentException(PDFToolkitMessages.LengthsMessage);
			// Each pair is boxed into a DictionaryEntry, matching what the non-generic enumerator
			// yields.
			foreach (String key in Keys) array.SetValue(new DictionaryEntry(key,this[key]),index++);
		}

		#endregion

		#region IEnumerable

		public Enumerator GetEnumerator() {
			return new Enumerator(IEnumerators());
		}

		IEnumerator<KeyValuePair<string,T>> IEnumerable<KeyValuePair<string,T>>.GetEnumerator() {
			return GetEnumerator();
		}
		
		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}
		
		IDictionaryEnumerator IDictionary.GetEnumerator() {
			return GetEnumerator();
		}

		IEnumerator<KeyValuePair<string,T>> IEnumerators() {
			// A lazy iterator over Keys that looks up each value through the indexer, so each step
			// costs a key lookup plus a conversion or a cache hit.
			foreach (string key in Keys) yield return new KeyValuePair<string,T>(key,this[key]);
		}
		#endregion

		#region Enumerator

		/// <summary>
		/// A struct wrapper over the iterator; copies of the struct share the same underlying
		/// iterator object, so advancing one copy advances all of them.
		/// </summary>
		public struct Enumerator : IEnumerator<KeyValuePair<string,T>>, IDictionaryEnumerator {
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			IEnumerator<KeyValuePair<string,T>> enumerator;
			
			internal Enumerator(IEnumerator<KeyValuePair<string,T>> enumerator) {
				this.enumerator = enumerator;
			}

			public void Dispose() {
				enumerator.Dispose();
			}

			public KeyValuePair<string,T> Current {
				get {
					return enumerator.Current;
				}
			}

			public Boolean MoveNext() {
				return enumerator.MoveNext();
			}

			Object IEnumerator.Current { 
				get {
					KeyValuePair<string,T> cur = enumerator.Current;
					// The non-generic views box the current pair into a new DictionaryEntry on
					// every access.
					return new DictionaryEntry(cur.Key,cur.Value);
				}
			}

			DictionaryEntry IDictionaryEnumerator.Entry { 
				get {
					KeyValuePair<string,T> cur = enumerator.Current;
					return new DictionaryEntry(cur.Key,cur.Value);
				}
			}

			void IEnumerator.Reset() {
				// The wrapped object comes from an iterator block, whose Reset throws
				// NotSupportedException.
				enumerator.Reset();
			}
		
			object IDictionaryEnumerator.Key { 
				get {
					return enumerator.Current.Key;
				}
			}
			
			object IDictionaryEnumerator.Value { 
				get { 
					return enumerator.Current.Value;
				}
			}
		}
		#endregion

		#region KeyCollection
		/// <summary>
		/// A read-only, live view of the keys: Count and membership delegate to the dictionary, and
		/// every mutator throws NotSupportedException.
		/// </summary>
		public sealed class KeyCollection : ICollection<String>, ICollection {
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			DictElement<T> dictionary;

			// new collection is based on dictionary
			public KeyCollection(DictElement<T> dictionary) {
				this.dictionary = dictionary;
			}

			// number of keys
			public Int32 Count {
				get {
					return dictionary.Count;
				}
			}

			// is read only
			Boolean ICollection<String>.IsReadOnly { 
				get {
				return true;
				}
			}

			// is synchronized
			Boolean ICollection.IsSynchronized {
				get {
					return false;
				}
			}

			// synchronization anchor
			Object ICollection.SyncRoot {
				get {
					return ((ICollection)dictionary).SyncRoot;
				}
			}

			// does the key exist in the dictionary
			Boolean ICollection<String>.Contains(string item) {
				return dictionary.ContainsKey(item);
			}

			// unsupported
			void ICollection<String>.Clear() {
				throw new NotSupportedException(PDFToolkitMessages.ReadOnlyMessage);
			}

			// unsupported
			void ICollection<String>.Add(string item) {
				throw new NotSupportedException(PDFToolkitMessages.ReadOnlyMessage);
			}

			// unsupported
			Boolean ICollection<String>.Remove(string item) {
				throw new NotSupportedException(PDFToolkitMessages.ReadOnlyMessage);
			}

			// copy the keys to an array
			public void CopyTo(string[] array, int index) {
				if (array == null) throw new ArgumentNullException(PDFToolkitMessages.ArrayMessage);
				if (index < 0 || index > array.Length) throw new ArgumentOutOfRangeException(PDFToolkitMessages.IndexMessage);
				// Same bounds rules as the dictionary's CopyTo; index plus the key count must not
				// pass the array length.
				if (index+dictionary.Count > array.Length) throw new ArgumentException(PDFToolkitMessages.LengthsMessage);
				foreach (String key in this) array[index++] = key;
			}

			// copy the keys to an array
			void ICollection.CopyTo(Array array, int index) {
				if (array == null) throw new ArgumentNullException(PDFToolkitMessages.ArrayMessage);
				if (index < 0 || index > array.Length) throw new ArgumentOutOfRangeException(PDFToolkitMessages.IndexMessage);
				if (index+dictionary.Count > array.Length) throw new ArgumentException(PDFToolkitMessages.LengthsMessage);
				if (dictionary.Count > 0) {
					// put them each into the array
					foreach (String key in this) array.SetValue(key,index++);
				}
			}

			// get the enumerator
			public Enumerator GetEnumerator() {
				return new Enumerator(IEnumerators());
			}

			// get the enumerator from interface
			IEnumerator<String> IEnumerable<String>.GetEnumerator() {
			return GetEnumerator();
			}
		
			// get the enumerator from interface
			IEnumerator IEnumerable.GetEnumerator() {
				return GetEnumerator();
			}
			
			IEnumerator<String> IEnumerators() {
				// Keys come straight from DictAtom.Keys, so listing them never converts a value.
				foreach (string key in dictionary.DictAtom.Keys) yield return key;
			}

			#region Enumerator
			public struct Enumerator : IEnumerator<String> {
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				IEnumerator<string> enumerator;

				internal Enumerator(IEnumerator<string> enumerator) {
					this.enumerator = enumerator;
				}

				public void Dispose() {
					enumerator.Dispose();
				}

				public string Current {
					get {
						return enumerator.Current;
					}
				}

				Object IEnumerator.Current { 
					get {
						return enumerator.Current;
					}
				}

				public Boolean MoveNext() {
					return enumerator.MoveNext();
				}

				void IEnumerator.Reset() {
					enumerator.Reset();
				}
			}
			#endregion
		}
		#endregion

		#region ValueCollection
		/// <summary>
		/// A read-only, live view of the values; Contains is a linear ContainsValue scan, and
		/// mutators throw NotSupportedException.
		/// </summary>
		public sealed class ValueCollection : ICollection<T>, ICollection {
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			DictElement<T> dictionary;

			// new collection is based on dictionary
			public ValueCollection(DictElement<T> dictionary) {
				this.dictionary = dictionary;
			}

			public Int32 Count {
				get {
					return dictionary.Count;
				}
			}

			Boolean ICollection<T>.IsReadOnly { 
				get {
				return true;
				}
			}

			Boolean ICollection.IsSynchronized {
				get {
					return false;
				}
			}

			Object ICollection.SyncRoot {
				get {
					return ((ICollection)dictionary).SyncRoot;
				}
			}

			bool ICollection<T>.Contains(T item) {
				return dictionary.ContainsValue(item);
			}
			void ICollection<T>.Clear() {
				throw new NotSupportedException(PDFToolkitMessages.ReadOnlyMessage);
			}
			void ICollection<T>.Add(T item) {
				throw new NotSupportedException(PDFToolkitMessages.ReadOnlyMessage);
			}
			Boolean ICollection<T>.Remove(T item) {
				throw new NotSupportedException(PDFToolkitMessages.ReadOnlyMessage);
			}

			public void CopyTo(T[] array, Int32 index) {
				if (array == null) throw new ArgumentNullException(PDFToolkitMessages.ArrayMessage);
				if (index < 0 || index > array.Length) throw new ArgumentOutOfRangeException(PDFToolkitMessages.IndexMessage);
				if (index+dictionary.Count > array.Length) throw new ArgumentException(PDFToolkitMessages.LengthsMessage);
				if (dictionary.Count > 0) {
					// Enumerating this view converts every entry, and entries that fail conversion
					// are copied as null.
					foreach (T val in this) array[index++] = val;
				}
			}

			void System.Collections.ICollection.CopyTo(Array array, Int32 index) {
				if (array == null) throw new ArgumentNullException(PDFToolkitMessages.ArrayMessage);
				if (index < 0 || index > array.Length) throw new ArgumentOutOfRangeException(PDFToolkitMessages.IndexMessage);
				if (index+dictionary.Count > array.Length) throw new ArgumentException(PDFToolkitMessages.LengthsMessage);
				if (dictionary.Count > 0) {
					foreach (T val in this) array.SetValue(val,index++);
				}
			}
		
			public Enumerator GetEnumerator() {
				return new Enumerator(IEnumerators());
			}

			System.Collections.Generic.IEnumerator<T> IEnumerable<T>.GetEnumerator() {
				return GetEnumerator();
			}
		
			IEnumerator IEnumerable.GetEnumerator() {
				return GetEnumerator();
			}

			IEnumerator<T> IEnumerators() {
				// Passes each key along with its atom, so ECValue can report failures against the
				// right key during validation.
				foreach (KeyValuePair<string,Atom> kp in dictionary.DictAtom) yield return dictionary.ECValue(kp.Value,kp.Key);
			}

			#region Enumerator
			public struct Enumerator : IEnumerator<T> {
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				IEnumerator<T> enumerator;

				internal Enumerator(IEnumerator<T> enumerator) {
					this.enumerator = enumerator;
				}

				public void Dispose() {
					enumerator.Dispose();
				}

				public T Current {
					get {
						return enumerator.Current;
					}
				}

				Object IEnumerator.Current { 
					get {
						return enumerator.Current;
					}
				}

				public Boolean MoveNext() {
					return enumerator.MoveNext();
				}

				void IEnumerator.Reset() {
					enumerator.Reset();
				}
			}
			#endregion
		}
		#endregion

	}
}
