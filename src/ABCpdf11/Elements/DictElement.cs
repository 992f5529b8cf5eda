using System;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// Provides advanced access to a dictionary. In most cases it's best to work exclusively with
	/// <see cref="Doc.Objects">Doc.Objects</see>.
	/// </summary>
	/// <typeparam name="T">Specifies the type of the <see cref="Element"/> that will be created automatically when requested.</typeparam>
	[System.Serializable]
	[System.Diagnostics.DebuggerTypeProxyAttribute(typeof(DictionaryElementDebugView<>))]
	[System.Diagnostics.DebuggerDisplayAttribute("{DebugValue,nq}")]
	public sealed class DictElement<T> : Element, IDictionary<string, T>, IDictionary where T : Element, new() {
		/// <summary>
		/// Create a new Dictionary that supports keys and values of type T.
		/// </summary>
		public DictElement() : base() {
			AnyEntryOK = true;
		}

		/// <summary>
		/// Create a new Dictionary based on an existing atom. The atom will be inspected recursively
		/// to ensure it correctly represents a structure that can be represented by the DictElement.
		/// </summary>
		/// <param name="atom"><see cref="Atom"/> to be used to create the dictionary.</param>
		/// <param name="host"><see cref="IndirectObject"/> that owns the atom.</param>
		public DictElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host))
				throw new System.ArgumentException(ABC.trc(4006, "DictElement<T>.DictElement(Atom,IndirectObject)"));
		}

		/// <summary>
		/// Create a new Dictionary from an existing <see cref="IndirectObject"/>. The object should
		/// contain a dictionary that conforms to the expectations of DictElement<T>.
		/// </summary>
		/// <param name="obj">The <see cref="IndirectObject"/> that contains the dictionary.</param>
		public DictElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new System.ArgumentException(ABC.trc(4007, "DictElement<T>.DictElement(IndirectObject)"));
		}

		/// <summary>
		/// Implementation of Element constructor.
		/// </summary>
		public DictElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Re-implementation of base class member.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) {
			// Assignment succeeds only when the base accepts the atom and the resulting atom is a
			// dictionary; the constructors turn a false result into an ArgumentException.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		internal Element.Factory ElementFactory { get; set; }

		/// <summary>
		/// Gets the type of <see cref="Element"/> associated with this DictElement.
		/// </summary>
		public System.Type ElementType { get { return typeof(T); } }

		/// <summary>
		/// Ensures that all non-null values in the dictionary are indirect, if that is possible. All
		/// elements will be added automatically to a relevant <see cref="Doc.ObjectSoup">Doc.ObjectSoup</see>.
		/// </summary>
		public bool ElementsIndirect { get; set; }

		// validate the dictionary's contents
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// The context is set only after Start succeeds, so that GetHelper can report
				// wrongly typed entries while the values are enumerated below. The finally block
				// clears it even when an exception cuts validation short.
				ValidationContext = validation;
				// Enumerating goes through GetHelper for every entry, so wrongly typed entries are
				// reported here even though they come back as null values and are skipped.
				foreach(var kvp in this) {
					if (kvp.Value != null)
						kvp.Value.Validate(validation);
				}
			} catch (System.Exception ex) {
				// report and finish part way through
				validation.ReportException(this,ex);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		// helper function to retrieve an element and do some extra type checks/fixups
		private T GetHelper(Atom a,string key) {
			if (a == null)
				return default(T);
			T result = default(T);
			// Elements are cached per atom, so repeated reads of the same entry return the same
			// wrapper instance rather than a fresh one each time.
			_cache.TryGetValue(a,out result);
			if(result != null)
				return result;
			result = Element.FromAtom<T>(ElementFactory,a,Host,key);
			// During validation a value that cannot be read as T is reported against its key and
			// returned as null rather than cached. Outside validation a null result falls through
			// and is cached as null.
			if(result==null && ValidationContext!=null) {
				ValidationContext.Start(key);
				ValidationContext.ReportIncorrectItemType(typeof(T).Name,null,a);
				return default(T);
			}
			// The result is cached before the indirect check, so a direct value throws once and is
			// then returned from the cache on later reads without throwing.
			_cache[a] = result;
			// if the element argument should have been indirect...
			if (result != null && ElementsIndirect && !(a is RefAtom))
				throw new System.ArgumentException(ElementType.Name + ABC.trc(4008, "indirect argument expected"), ABC.trc(4009, "value"));
			return result;
		}


		private string DebugValue {
			get {
				var name = ElementType.ToString();

				var lastdotidx = name.LastIndexOf('.');
				if (lastdotidx >= 0)
					name = name.Substring(lastdotidx + 1);

				return ABC.trc(4010, "Dictionary(") + name + ABC.trc(4011, ") Count=") + Count.ToString() + ABC.trc(4012, "");
			}
		}

		/// <summary>
		/// Gets a key collection for the dictionary.
		/// </summary>
		public KeyCollection Keys {
			get {
				// The key and value views are created lazily and reused, and they read the live
				// dictionary rather than a snapshot.
				if (_keys == null)
					_keys = new KeyCollection(this);
				return _keys;
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private KeyCollection _keys;

		/// <summary>
		/// Gets a value collection for the dictionary.
		/// </summary>
		public ValueCollection Values {
			get {
				if (_values == null)
					_values = new ValueCollection(this);
				return _values;
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ValueCollection _values;

		/// <summary>
		/// Determines whether the dictionary contains a specific value.
		/// </summary>
		/// <param name="value">The value to locate in the dictionary.</param>
		/// <returns> true if value is found in the dictionary; otherwise, false.</returns>
		public bool ContainsValue(T value) {
			foreach (T tt in Values) {
				// Calls Equals on the argument, so passing null throws a NullReferenceException
				// when the dictionary has any entries.
				if (value.Equals(tt))
					return true;
			}
			return false;
		}

		#region IDictionary<TKey,TValue> Members

		ICollection<string> IDictionary<string,T>.Keys { get { return Keys; } }

		ICollection<T> IDictionary<string,T>.Values { get { return Values; } }

		/// <summary>
		/// Gets or sets a dictionary value based on its key.
		/// </summary>
		/// <param name="key">The dictionary key of the value.</param>
		/// <value>The matched value.</value>
		/// <returns>The value matching the key.</returns>
		public T this[string key] {
			get {
				T result;
				if (!TryGetValue(key, out result))
					throw new System.Collections.Generic.KeyNotFoundException(ABC.trc(4013, "key"));
				return result;
			}
			set {
				if (key == null)
					throw new System.ArgumentNullException(ABC.trc(4014, "key"));
				// Stores the value's RefOrAtom, so an indirect value is held as a reference. A
				// null value throws on dereference, so null cannot be stored through this setter.
				DictAtom[key] = value.RefOrAtom;
			}
		}

		/// <summary> Raises exception if key is null.</summary>
		/// <returns>true if the dictionary contains the data using that key, otherwise false </returns>
		public bool ContainsKey(string key) {
			if (key == null)
				throw new System.ArgumentNullException(ABC.trc(4015, "key"));
			return DictAtom.Contains(key);
		}

		/// <summary>
		/// Determines whether the <see cref="DictElement{T}"/> contains a value with a specified key.
		/// </summary>
		/// <param name="key">The key in question.</param>
		/// <param name="value">The result of the match, or null if no match was found.</param>
		/// <returns>True if the key was found.</returns>
		public bool TryGetValue(string key, out T value) {
			// The out value is cleared before the null check, so callers see null even when an
			// exception is thrown.
			value = null;
			if (key == null)
				throw new System.ArgumentNullException(ABC.trc(4016, "key"));
			if (DictAtom.Contains(key)) {
				// A key that is present may still yield null, when its atom is null or cannot be
				// read as T during validation, and the method still returns true.
				value = GetHelper(DictAtom[key],key);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Adds the specified key and value to the <see cref="T:System.Collection.Generic.IDictionary{TKey,TValue}"></see>.
		/// </summary>
		/// <param name="key">The key of the element to add.</param>
		/// <param name="value">The value of the element to add.</param>
		public void Add(string key, T value) {
			if (ContainsKey(key))
				throw new System.ArgumentException(ABC.trc(4017, "key already set"), ABC.trc(4018, "key"));
			// just let the this[] handle possible exceptions
			this[key] = value;
		}

		/// <summary>
		/// Removes the element with the specified key.
		/// </summary>
		/// <param name="key">The key of the element to remove.</param>
		/// <returns> true if the element is successfully removed; otherwise, false. This method also returns false if key was not found in the <see cref="T:System.Collections.Generic.IDictionary{T}"></see>.</returns>
		public bool Remove(string key) {
			bool result = ContainsKey(key);
			if (result)
				DictAtom.Remove(key);
			return result;
		}
		#endregion

		#region LIST INTERFACE
		/// <summary>
		/// Gets the number of elements contained in the dictionary.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		public int Count { get { return DictAtom.Count; } }
		bool ICollection<KeyValuePair<string,T>>.IsReadOnly { get { return false; } }

		bool ICollection<KeyValuePair<string,T>>.Contains(KeyValuePair<string,T> item) {
			T value = null;
			// Values are compared by reference, so an equal but separate wrapper does not match.
			// The cache usually returns the same instance for the same atom.
			return TryGetValue(item.Key, out value) && value == item.Value;
		}

		void ICollection<KeyValuePair<string,T>>.Add(KeyValuePair<string,T> item) {
			Add(item.Key, item.Value);
		}

		/// <summary>
		/// Removes all keys and values from the <see cref="T:System.Collections.Generic.ICollection{T}"></see>.
		/// </summary>
		public void Clear() {
			DictAtom.Clear();
		}

		bool ICollection<KeyValuePair<string,T>>.Remove(KeyValuePair<string,T> item) {
			bool result = false;
			T current = null;
			if (TryGetValue(item.Key, out current))
				result = current == item.Value;
			if(result)
				Remove(item.Key);
			return result;
		}

		void ICollection<KeyValuePair<string,T>>.CopyTo(KeyValuePair<string,T>[] array, int index) {
			if (array == null)
				throw new System.ArgumentNullException(ABC.trc(4019, "array"));
			if (index < 0 || index > array.Length)
				throw new System.ArgumentOutOfRangeException(ABC.trc(4020, "index"));
			// Worked example: with Count 3 and an array of length 5, index 2 fits (2 + 3 = 5) but
			// index 3 throws.
			if (index + this.Count > array.Length)
				throw new System.ArgumentException(ABC.trc(4021, "destination array too small"));
			foreach (string k in Keys) {
				// Each value is read through the indexer, so a null or wrongly typed entry is
				// copied as null rather than skipped.
				array[index++] = new KeyValuePair<string, T>(k,this[k]);
			}
		}

		#endregion

		#region IDictionary Members
		bool IDictionary.IsFixedSize { get { return false; } }

		bool IDictionary.IsReadOnly { get { return false; } }

		ICollection IDictionary.Keys { get { return Keys; } }

		ICollection IDictionary.Values { get { return Values; } }

		object IDictionary.this[object key] {
			get {
				if (key == null)
					throw new System.ArgumentNullException(ABC.trc(4022, "key"));
				// A non-string key cannot be present in a dictionary keyed by name, so the getter
				// returns null instead of throwing, matching how the non-generic IDictionary
				// reports a missing key.
				if (!(key is string))
					return null;
				T result = null;
				TryGetValue((string)key, out result);
				return result;
			}
			set {
				if (key == null)
					throw new System.ArgumentNullException(ABC.trc(4023, "key"));
				if (!(key is string))
					throw new System.ArgumentException(string.Format(ABC.trc(4024, "key '{0}' is of type '{1}'. Expected type '{2}'"), key, typeof(string), typeof(DictElement<T>)), ABC.trc(4025, "key"));
				// The `is` test rejects null, so a null value is refused here with an
				// ArgumentException rather than failing later in the typed setter.
				if (!(value is T))
					throw new System.ArgumentException(string.Format(ABC.trc(4024, "key '{0}' is of type '{1}'. Expected type '{2}'"), value, typeof(T), typeof(DictElement<T>)), ABC.trc(4026, "value"));
				this[(string)key] = (T)value;
			}
		}

		bool IDictionary.Contains(object key) {
			if (key == null)
				throw new System.ArgumentNullException(ABC.trc(4027, "key"));
			if(!(key is string))
				return false;
			return ContainsKey(key as string);
		}

		void IDictionary.Add(object key, object value) {
			if (key == null)
				throw new System.ArgumentNullException(ABC.trc(4028, "key"));
			if (!(key is string))
				throw new System.ArgumentException(string.Format(ABC.trc(4024, "key '{0}' is of type '{1}'. Expected type '{2}'"), key, typeof(string), typeof(DictElement<T>)), ABC.trc(4029, "key"));
			if (!(value is T))
				throw new System.ArgumentException(string.Format(ABC.trc(4024, "key '{0}' is of type '{1}'. Expected type '{2}'"), value, typeof(T), typeof(DictElement<T>)), ABC.trc(4030, "value"));
			Add((string)key, (T)value);
		}

		/// <summary>
		/// A key that is not a string is ignored silently, matching the non-generic contract that
		/// removing an absent key is not an error.
		/// </summary>
		void IDictionary.Remove(object key) {
			if (key == null)
				throw new System.ArgumentNullException(ABC.trc(4031, "key"));
			if (key is string)
				Remove((string)key);
		}

		#endregion

		#region ICollection Members

		bool ICollection.IsSynchronized { get { return false; } }

		object ICollection.SyncRoot { get { return this; } }

		void ICollection.CopyTo(System.Array array, int index) {
			if (array == null)
				throw new System.ArgumentNullException(ABC.trc(4032, "array"));
			if (index < 0 || index > array.Length)
				throw new System.ArgumentOutOfRangeException(ABC.trc(4033, "index"));
			if (index + this.Count > array.Length)
				throw new System.ArgumentException(ABC.trc(4021, "destination array too small"));
			foreach (string k in Keys) {
				// Entries are boxed as DictionaryEntry, so the target array must accept that type
				// or SetValue throws.
				array.SetValue(new DictionaryEntry(k, this[k]), index++);
			}
		}

		#endregion

		#region IEnumerable Members

		/// <summary>
		/// Returns an enumerator that iterates through the <see cref="DictElement{T}"/>.
		/// </summary>
		/// <returns>An <see cref="T:System.Collections.Generic.Dictionary`2.Enumerator"></see> structure for the <see cref="T:System.Collections.Generic.Dictionary{T,T}"></see>.</returns>
		public Enumerator GetEnumerator() {
			return new Enumerator(_GetEnumerator());
		}

		System.Collections.Generic.IEnumerator<KeyValuePair<string,T>> IEnumerable<KeyValuePair<string,T>>.GetEnumerator() {
			return GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}

		IDictionaryEnumerator IDictionary.GetEnumerator() {
			return GetEnumerator();
		}

		private IEnumerator<KeyValuePair<string, T>> _GetEnumerator() {
			foreach (string s in Keys) {
				// Every value is fetched again by key through the indexer, so the cache and the
				// validation reporting in GetHelper apply during enumeration too.
				yield return new KeyValuePair<string, T>(s, this[s]);
			}
		}

		/// <summary>
		/// A wrapper around an implementation built around an iterator to hide the implementation.
		/// </summary>
		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
		public struct Enumerator : IEnumerator<KeyValuePair<string,T>>, IDictionaryEnumerator {
			internal Enumerator(IEnumerator<KeyValuePair<string,T>> enumerator) {
				_enumerator = enumerator;
			}
			#region IEnumerator<KeyValuePair<string,T>> Members
			/// <summary>
			/// Release the enumerator from the DictElement<T>.
			/// </summary>
			public void Dispose() {
				_enumerator.Dispose();
			}
			/// <summary>
			/// Gets the current value.
			/// </summary>
			public KeyValuePair<string,T> Current { get { return _enumerator.Current; } }
			/// <summary>
			/// Proceed to the next item.
			/// </summary>
			public bool MoveNext() {
				return _enumerator.MoveNext();
			}

			#endregion

			#region IEnumerator Members
			/// <summary>
			/// Non-generic callers receive a DictionaryEntry rather than the KeyValuePair, as
			/// IDictionaryEnumerator requires.
			/// </summary>
			object IEnumerator.Current { get { var result = _enumerator.Current; return new DictionaryEntry(result.Key, result.Value); } }
			DictionaryEntry IDictionaryEnumerator.Entry { get { var result = _enumerator.Current; return new DictionaryEntry(result.Key, result.Value); } }
			void IEnumerator.Reset() { _enumerator.Reset(); }
			#endregion

			#region IDictionaryEnumerator Members
			object IDictionaryEnumerator.Key { get { return _enumerator.Current.Key; } }
			object IDictionaryEnumerator.Value { get { return _enumerator.Current.Value; } }
			#endregion
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			private IEnumerator<KeyValuePair<string, T>> _enumerator;
		}
		#endregion

		#region POSH KEY / VALUE COLLECTIONS
		/// <summary>
		/// A collection of Keys from a <see cref="DictElement{T}"/>.
		/// </summary>
		public sealed class KeyCollection : ICollection<string>, ICollection {
			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="dictionary">Dictionary to which this keyset applies.</param>
			public KeyCollection(DictElement<T> dictionary) {
				_dictionary = dictionary; // Parameter validation should occur from Dictionary
			}
			/// <summary>The number of keys in the collection.</summary>
			public int Count { get { return _dictionary.Count; } }
			/// <summary>
			/// The key and value views are read-only, and their mutators throw
			/// NotSupportedException. Changes must go through the dictionary itself.
			/// </summary>
			bool ICollection<string>.IsReadOnly { get { return true; } }
			bool ICollection.IsSynchronized { get { return false; } }
			object ICollection.SyncRoot { get { return ((ICollection)_dictionary).SyncRoot; } }

			bool ICollection<string>.Contains(string item) {
				return _dictionary.ContainsKey(item);
			}
			void ICollection<string>.Clear() {
				throw new NotSupportedException(ABC.trc(4034, "KeyCollection.ICollection<string>.Clear()"));
			}
			void ICollection<string>.Add(string item) {
				throw new NotSupportedException(ABC.trc(4034, "KeyCollection.ICollection<string>.Clear()"));
			}
			bool ICollection<string>.Remove(string item) {
				throw new NotSupportedException(ABC.trc(4034, "KeyCollection.ICollection<string>.Clear()"));
			}
			/// <summary>
			/// Copy the keys in this keyset to an array.
			/// </summary>
			/// <param name="array">Destination array (raises exceptions on wrong types and array-too-small).</param>
			/// <param name="index">Offset in destination array at which to start copying .</param>
			public void CopyTo(string[] array, int index) {
				if (array == null)
					throw new System.ArgumentNullException(ABC.trc(4019, "array"));
				if (index < 0 || index > array.Length)
					throw new System.ArgumentOutOfRangeException(ABC.trc(4020, "index"));
				if (index + _dictionary.Count > array.Length)
					throw new System.ArgumentException(ABC.trc(4021, "destination array too small"));
				foreach (string s in this)
					array[index++] = s;
			}
			void ICollection.CopyTo(Array array, int index) {
				if (array == null)
					throw new System.ArgumentNullException(ABC.trc(4035, "array"));
				if (index < 0 || index > array.Length)
					throw new System.ArgumentOutOfRangeException(ABC.trc(4036, "index"));
				if (index + _dictionary.Count > array.Length)
					throw new System.ArgumentException(ABC.trc(4021, "destination array too small"));
				// An empty dictionary copies nothing. The range checks above still run first, so a
				// bad index throws even then.
				if (_dictionary.Count <= 0)
					return;
				foreach (string s in this)
					array.SetValue(s, index++);
			}
			/// <summary>
			/// Return an enumerator expressed as a wrapped iterator.
			/// </summary>
			/// <returns>Enumerator over strings.</returns>
			public KeyCollection.Enumerator GetEnumerator() {
				return new KeyCollection.Enumerator(_GetEnumerator());
			}
			IEnumerator<string> IEnumerable<string>.GetEnumerator() {
				return GetEnumerator();
			}
			IEnumerator IEnumerable.GetEnumerator() {
				return GetEnumerator();
			}

			private IEnumerator<string> _GetEnumerator() {
				// Keys come straight from the underlying atom, so they reflect later changes to
				// the dictionary. Changing the dictionary while this iterator runs depends on how
				// the atom's key collection behaves.
				foreach (string key in _dictionary.DictAtom.Keys)
					yield return key;
			}
			/// <summary>
			/// Enumerator for the KeyCollection.
			/// </summary>
			[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
			public struct Enumerator : IEnumerator<string> {
				internal Enumerator(IEnumerator<string> enumerator) {
					_enumerator = enumerator;
				}
				/// <summary>
				/// Release the enumerator from the DictElement<T>.
				/// </summary>
				public void Dispose() {
					_enumerator.Dispose();
				}
				/// <summary>
				/// Get the current value.
				/// </summary>
				public string Current { get { return _enumerator.Current; } }
				/// <summary>
				/// Proceed to the next value.
				/// </summary>
				public bool MoveNext() {
					return _enumerator.MoveNext();
				}
				object IEnumerator.Current { get { return _enumerator.Current; } }
				void IEnumerator.Reset() { _enumerator.Reset(); }
				[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
				private IEnumerator<string> _enumerator;
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			private DictElement<T> _dictionary;
		}

		/// <summary>
		/// Class to support iteration over the values in a DictElement.
		/// </summary>
		public sealed class ValueCollection : ICollection<T>, ICollection {
			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="dictionary">Dictionary to which these values belong.</param>
			public ValueCollection(DictElement<T> dictionary) {
				_dictionary = dictionary;
			}
			/// <summary>
			/// The number of values.
			/// </summary>
			public int Count { get { return _dictionary.Count; } }
			bool ICollection<T>.IsReadOnly { get { return true; } }
			bool ICollection.IsSynchronized { get { return false; } }
			object ICollection.SyncRoot { get { return ((ICollection)_dictionary).SyncRoot; } }
			bool ICollection<T>.Contains(T item) {
				return _dictionary.ContainsValue(item);
			}
			void ICollection<T>.Clear() {
				throw new NotSupportedException(ABC.trc(4037, "ValueCollection.ICollection<T>.Clear()"));
			}
			void ICollection<T>.Add(T item) {
				throw new NotSupportedException(ABC.trc(4037, "ValueCollection.ICollection<T>.Clear()"));
			}
			bool ICollection<T>.Remove(T item) {
				throw new NotSupportedException(ABC.trc(4037, "ValueCollection.ICollection<T>.Clear()"));
			}
			/// <summary>
			/// Copy the values to an array.
			/// </summary>
			/// <param name="array">Destination array.</param>
			/// <param name="index">Index in destination array at which to start copying.</param>
			/// <see cref="Array.CopyTo(Array, int)"/>.
			public void CopyTo(T[] array, int index) {
				if (array == null)
					throw new System.ArgumentNullException(ABC.trc(4038, "array"));
				if (index < 0 || index > array.Length)
					throw new System.ArgumentOutOfRangeException(ABC.trc(4039, "index"));
				if (index + _dictionary.Count > array.Length)
					throw new System.ArgumentException(ABC.trc(4021, "destination array too small"));
				if (_dictionary.Count <= 0)
					return;
				foreach (T t in this) {
					array[index++] = t;
				}
			}
			void ICollection.CopyTo(System.Array array, int index) {
				if (array == null)
					throw new System.ArgumentNullException(ABC.trc(4040, "array"));
				if (index < 0 || index > array.Length)
					throw new System.ArgumentOutOfRangeException(ABC.trc(4041, "index"));
				if (index + _dictionary.Count > array.Length)
					throw new System.ArgumentException(ABC.trc(4021, "destination array too small"));
				if(_dictionary.Count <= 0)
					return;
				foreach (T t in this) {
					array.SetValue(t, index++);
				}
			}
			/// <summary>
			/// Return an enumerator expressed as a wrapped iterator.
			/// </summary>
			/// <returns>Enumerator over the values.</returns>
			public ValueCollection.Enumerator GetEnumerator() {
				return new ValueCollection.Enumerator(_GetEnumerator());
			}
			System.Collections.Generic.IEnumerator<T> IEnumerable<T>.GetEnumerator() {
				return GetEnumerator();
			}
			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
				return GetEnumerator();
			}

			private IEnumerator<T> _GetEnumerator() {
				foreach (KeyValuePair<string, Atom> e in _dictionary.DictAtom) {
					// Values go through GetHelper with their key, so they share the per-atom cache
					// and any validation reporting.
					yield return _dictionary.GetHelper(e.Value, e.Key);
				}
			}
			/// <summary>
			/// Enumeration class to hide the implementation of the Enumerator.
			/// </summary>
			[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
			public struct Enumerator : IEnumerator<T> {
				internal Enumerator(IEnumerator<T> enumerator) {
					_enumerator = enumerator;
				}
				/// <summary>
				/// Cleanup.
				/// </summary>
				public void Dispose() {
					_enumerator.Dispose();
				}
				/// <summary>
				/// Get the current value (unwrap iterator).
				/// </summary>
				public T Current { get { return _enumerator.Current; } }
				/// <summary>
				/// Moves the enumerator to the next item in the collection.
				/// </summary>
				public bool MoveNext() {
					return _enumerator.MoveNext();
				}
				object IEnumerator.Current { get { return _enumerator.Current; } }
				void IEnumerator.Reset() { _enumerator.Reset(); }
				[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
				private IEnumerator<T> _enumerator;
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			private DictElement<T> _dictionary;
		}
		#endregion

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Dictionary<Atom, T> _cache = new Dictionary<Atom, T>();
	}
}
