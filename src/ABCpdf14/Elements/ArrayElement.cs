using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {

	/// <summary>
	/// Used to represent an ordered collection of <see cref="Element"/>s.
	/// This is a generic type that is implemented as an <see cref="Element"/> and an <see cref="IList{T}"/> of the specified types.
	/// </summary>
	/// <remarks>
	/// <para>ArrayElements are typically backed by <see cref="ArrayAtom"/>s.
	/// When accessing many elements, such as when iterating across the array many times,
	/// it will be beneficial to build a wrapping <see cref="ArrayElement{Element}"/>.
	/// Otherwise, each access will have to concert and, possibly, validate each <see cref="Atom"/> each time.</para>
	/// <para>Where support is provided by the underlying <see cref="Element"/> type, <see cref="ArrayElement{T}"/>
	/// acts like other generic <see cref="IList{T}"/> types.</para>
	/// </remarks>
	[Serializable]
	[DebuggerTypeProxy( typeof( ArrayElementDebugView<> ) )]
	[DebuggerDisplay( "{DebugValue,nq}" )]
	public sealed class ArrayElement<T> : Element, IList<T>, IList where T : Element, new() {

		// PERFORMANCE: This is a really big saving for bigger arrays.
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		Dictionary<Atom, T> _cache = new Dictionary<Atom, T>();

		/// <summary>
		/// Constructs a new, empty <see cref="ArrayElement{T}"/>.
		/// The object is orphaned and must be assigned an <see cref="Atom"/>/<see cref="Objects.IndirectObject"/> pair before use.
		/// </summary>
		public ArrayElement () { }

		/// <summary>
		/// Constructs a new instance of from an <see cref="Atom"/>/<see cref="IndirectObject"/> pair.
		/// <seealso cref="Assign(Atom,IndirectObject)"/>
		/// </summary>
		/// <param name="atom"><see cref="Atom"/> to set for the value of this <see cref="Element"/>.</param>
		/// <param name="host"><see cref="IndirectObject"/> that this <see cref="Element"/> belongs too.</param>
		public ArrayElement ( Atom atom, IndirectObject host ) : this() {
			// Assign returning false means the atom was rejected, for instance because it does not
			// end up as an ArrayAtom, so construction fails rather than leaving an unusable list.
			if ( !Assign( atom, host ) )
				throw new ArgumentException( ExArrayElement.BadAtomType );
		}

		/// <summary>
		/// Constructs a new instance from an <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="obj"><see cref="IndirectObject"/> to set for the value of this <see cref="Element"/>.</param>
		public ArrayElement ( IndirectObject obj ) : this() {
			if ( !Assign( obj ) )
				throw new ArgumentException( ExArrayElement.BadObjectType );
		}

		/// <summary>
		/// Constructs a new, empty instance in the same host as an existing <see cref="Element"/>.
		/// </summary>
		/// <param name="relation">The other <see cref="Element"/> whose host is used.</param>
		/// <param name="options">Indicates whether the new <see cref="Element"/> is indirect or direct.</param>
		public ArrayElement ( Element relation, CreationOptions options = CreationOptions.Default ) : this() {
			// Default leaves Indirect untouched, so only the explicit Indirect and Direct options
			// override it before Create runs.
			if ( options == CreationOptions.Indirect )
				Indirect = true;
			if ( options == CreationOptions.Direct )
				Indirect = false;
			Create( relation.Host );
		}

		/// <summary>
		/// Assigns a new, empty <see cref="ArrayAtom"/> in the given host.
		/// </summary>
		/// <param name="host"></param>
		protected override void Create ( IndirectObject host ) {
			Assign( new ArrayAtom(), host );
		}

		/// <summary>
		/// <see cref="Atom"/>s of this type are <see cref="ArrayAtom"/>s.
		/// <seealso cref="Element.Assign(Atom,IndirectObject)"/>
		/// </summary>
		/// <param name="atom"></param>
		/// <param name="host"></param>
		public override bool Assign ( Atom atom, IndirectObject host ) {
			// The base assignment happens first, so a non-array atom still yields false here,
			// which the constructors turn into an ArgumentException.
			return base.Assign( atom, host ) && Atom is ArrayAtom;
		}

		internal Factory ElementFactory { get; set; }

		/// <summary>
		/// The <see cref="Type"/> of <see cref="Element"/>s in this instance.
		/// </summary>
		public Type ElementType {
			get { return typeof( T ); }
		}

		/// <summary>
		/// Gets or sets a value indicating if this <see cref="ArrayElement{T}"/> contains only
		/// <see cref="Element.Indirect"/> <see cref="Element"/>s. Each <see cref="Element"/> retrieved
		/// will be checked to be a <see cref="RefAtom"/>, and will throw a Exception otherwise.
		/// </summary>
		/// <exception cref="ArgumentException">Thrown if a direct <see cref="Element"/> is retrieved.</exception>
		public bool ElementsIndirect { get; set; }

		/// <summary>
		/// Gets or sets a value indicating if the item values maybe <see langword="null" />.
		/// Where <see langword="false" /> a <see cref="NullReferenceException"/> will be thrown if attempt is made to add a null value.
		/// </summary>
		public bool Nullable { get; set; }

		internal DictUpdate DictUpdate { get; set; }

		/// <summary>
		/// Strips the namespace from the element type so the debugger shows, for example, "{
		/// Type=Element, Count=3 }".
		/// </summary>
		string DebugValue () {
			string typeName = ElementType.ToString();
			int lastDot = typeName.LastIndexOf( '.' );
			if ( lastDot >= 0 )
				typeName = typeName.Substring( lastDot + 1 );
			return "{ Type=" + typeName + ", Count=" + Count + " }";
		}

		/// <summary>
		/// Items are cached per Atom, so repeated reads of the same entry return the same T
		/// instance instead of converting and validating again.
		/// </summary>
		T GetChecked ( Atom atom, int index ) {
			if ( atom == null )
				return null;

			// does cache lookup
			T item = null;
			// A cached null is indistinguishable from a miss, so entries that failed to convert
			// are loaded and reported again on every access.
			_cache.TryGetValue( atom, out item );
			if ( item != null )
				return item;

			// not found, so load new one from Atom
			item = Element.FromAtom<T>( ElementFactory, atom, Host, index );
			// A failed conversion is only reported while validating; outside validation a null is
			// returned silently.
			if ( item == null && ValidationContext != null ) {
				// When Nullable is set, a resolved NullAtom is an accepted empty slot and is not
				// reported as a wrong item type.
				if ( !Nullable || ( Host.Resolve( atom ) as NullAtom ) == null ) {
					ValidationContext.Start( index );
					ValidationContext.ReportIncorrectItemType( typeof( T ).Name, null, atom );
				}
			}
			// The item is cached before the indirect check, so a direct entry that throws here is
			// still cached and a later read returns it without throwing.
			_cache[atom] = item;

			// With ElementsIndirect set, every non-null item must be stored as a reference; a
			// direct value throws even though conversion succeeded.
			if ( item != null && ElementsIndirect && !( atom is RefAtom ) )
				throw new ArgumentException( ElementType.Name + ExArrayElement.NotIndirect, ExArrayElement.BadType );

			return item;
		}

		T GetChecked ( int index ) {
			return GetChecked( ArrayAtom[index], index );
		}

		void SetChecked ( int index, T value ) {
			if ( value == null && !Nullable )
				throw new NullReferenceException();

			// The stored atom is the element's reference when it has one, so indirect elements are
			// written as references rather than copied inline.
			Atom newAtom = value == null ? null : value.RefOrAtom;
			ArrayAtom[index] = newAtom;
			// Every mutation commits DictUpdate and keeps the returned value, so owners are
			// notified of each change in order.
			DictUpdate = DictUpdate.Commit( DictUpdate );
		}

		int FindIndex ( T value ) {
			// Matching is by stored atom, so an element found here must be stored the same way, as
			// reference or direct, as in the array.
			Atom atom = value == null ? null : value.RefOrAtom;
			return ArrayAtom.IndexOf( atom );
		}

		void InsertChecked ( int index, T value ) {
			if ( value == null && !Nullable )
				throw new NullReferenceException();

			Atom newAtom = value == null ? null : value.RefOrAtom;
			ArrayAtom.Insert( index, newAtom );
			DictUpdate = DictUpdate.Commit( DictUpdate );
		}

		void RemoveAtChecked ( int index ) {
			ArrayAtom.RemoveAt( index );
			DictUpdate = DictUpdate.Commit( DictUpdate );
		}

		void ClearChecked () {
			ArrayAtom.Clear();
			DictUpdate = DictUpdate.Commit( DictUpdate );
		}

		int GetCount () {
			return ArrayAtom.Count;
		}

		#region IList<T> Members

		/// <summary>
		/// Gets or sets the <see cref="Element"/> of a given index.
		/// <seealso cref="IndexOf"/>
		/// </summary>
		/// <param name="index">Index to retrieve. Must be within 0 to <c>Count</c>-1.</param>
		/// <returns>The <see cref="Element"/> at the given index.</returns>
		/// <exception cref="ArgumentOutOfRangeException">Thrown if <paramref name="index"/> is out of this range of the array.</exception>
		/// <exception cref="NullReferenceException">Thrown if the value set is <see langword="null" /> and the <see cref="Nullable"/> is not set.</exception>
		public T this[int index] {
			get {
				return GetChecked( index );
			}
			set {
				SetChecked( index, value );
			}
		}

		/// <summary>
		/// Gets the zero-based index of a given <see cref="Element"/>. The <see cref="Element.Indirect"/> of the
		/// value must match what is in this collection for the match to succeed.
		/// </summary>
		/// <param name="value">The <see cref="Element"/> to search</param>
		/// <returns>The index or -1 if not found.</returns>
		public int IndexOf ( T value ) {
			return FindIndex( value );
		}

		/// <summary>
		/// Inserts the specified <see cref="Element"/> at the given index. An <see cref="ArgumentOutOfRangeException"/>
		/// is thrown if the index is not within the collection plus one.
		/// </summary>
		/// <param name="index">Index to insert at. Must be within 0 to <c>Count</c></param>
		/// <param name="value">The <see cref="Element"/> to insert.</param>
		/// <exception cref="ArgumentOutOfRangeException">Thrown if <paramref name="index"/> is out of this range of the array.</exception>
		/// <exception cref="NullReferenceException">Thrown if an attempt is made to insert a <see langword="null" /> value and the <see cref="Nullable"/> is not set.</exception>
		public void Insert ( int index, T value ) {
			InsertChecked( index, value );
		}

		/// <summary>
		/// Remove the <see cref="Element"/> at the given index.
		/// </summary>
		/// <param name="index">Index to remove.</param>
		/// <exception cref="ArgumentOutOfRangeException">Thrown if <paramref name="index"/> is out of this range of the array.</exception>
		public void RemoveAt ( int index ) {
			RemoveAtChecked( index );
		}

		#endregion

		#region IList Members

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		bool IList.IsFixedSize { get { return false; } }

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		bool IList.IsReadOnly { get { return false; } }

		object IList.this[int index] {
			// The non-generic indexer goes through the same cached and checked path as the typed
			// one.
			get {
				return GetChecked( index );
			}
			set {
				// The cast throws InvalidCastException for an object that is not a T, before any
				// null check runs.
				SetChecked( index, (T) value );
			}
		}

		int IList.Add ( object obj ) {
			// The index is captured before inserting, so the returned value is the position of the
			// new item.
			int index = Count;
			Insert( index, (T) obj );
			return index;
		}

		void IList.Clear () {
			ClearChecked();
		}

		bool IList.Contains ( object obj ) {
			return FindIndex( (T) obj ) >= 0;
		}

		int IList.IndexOf ( object obj ) {
			return FindIndex( (T) obj );
		}

		void IList.Insert ( int index, object obj ) {
			InsertChecked( index, (T) obj );
		}

		void IList.Remove ( object obj ) {
			// Removes only the first matching entry; a missing entry is ignored without error.
			int index = FindIndex( (T) obj );
			if ( index >= 0 )
				RemoveAtChecked( index );
		}

		void IList.RemoveAt ( int index ) {
			RemoveAtChecked( index );
		}

		#endregion

		#region ICollection<T> Members

		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		/// <summary>
		/// Gets the <see cref="Element"/> count of the array.
		/// </summary>
		public int Count {
			get { return GetCount(); }
		}

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		public bool IsReadOnly { get { return false; } }

		public void Add ( T value ) {
			Insert( Count, value );
		}

		public void Clear () {
			ClearChecked();
		}

		public bool Contains ( T value ) {
			return FindIndex( value ) >= 0;
		}

		/// <summary>
		/// No bounds check is made here; an array too small to take Count items from index throws
		/// from the array itself.
		/// </summary>
		public void CopyTo ( T[] array, int index ) {
			int count = GetCount();
			for ( int i = 0; i < count; i++ )
				array[index++] = GetChecked( i );
		}

		public bool Remove ( T value ) {
			int index = FindIndex( value );
			if ( index >= 0 )
				RemoveAtChecked( index );
			return index >= 0;
		}

		#endregion

		#region ICollection Members

		int System.Collections.ICollection.Count { get { return GetCount(); } }

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		bool System.Collections.ICollection.IsSynchronized { get { return false; } }

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		object System.Collections.ICollection.SyncRoot { get { return this; } }

		/// <summary>
		/// Each item is boxed into the untyped array by SetValue, so an array of an incompatible
		/// element type throws.
		/// </summary>
		void System.Collections.ICollection.CopyTo ( Array array, int index ) {
			int count = GetCount();
			for ( int i = 0; i < count; i++ )
				array.SetValue( GetChecked( i ), index++ );
		}

		#endregion

		#region IEnumerable<T> Members

		/// <summary>
		/// Used to create an <see cref="T:IEnumerator{Item}"/> for this instance.
		/// This allows applications to use convenient <code>foreach</code> construct and is equivalent to
		/// building a for loop to index 0 through the array to index <see cref="Count"/>-1 and
		/// getting the <see cref="this[int]"/>s.
		/// You may use LINQ extensions such as <code>Cast&lt;TargetType&gt;()</code> for typed arrays.
		/// </summary>
		/// <returns>An <see cref="IEnumerator{T}"/> to explore all <see cref="Element"/>s.</returns>
		public IEnumerator<T> GetEnumerator () {
			// The count is read once, so changing the array while enumerating is not detected and
			// can skip items or go out of range.
			int count = GetCount();
			for ( int i = 0; i < count; i++ )
				yield return GetChecked( i );
		}

		#endregion

		#region IEnumerable Members

		/// <summary>
		/// Used to create an <see cref="IEnumerator"/> for this instance.
		/// This allows applications to use convenient <code>foreach</code> construct and is equivalent to
		/// building a for loop to index 0 through the array to index <see cref="Count"/>-1 and
		/// getting the <see cref="this[int]"/>s.
		/// Non-generic iterations will return an <see cref="Element"/> for each entry.
		/// </summary>
		/// <returns>An <see cref="IEnumerator"/> to explore all <see cref="Element"/>s.</returns>
		IEnumerator IEnumerable.GetEnumerator () {
			int count = GetCount();
			for ( int i = 0; i < count; i++ )
				yield return GetChecked( i );
		}

		#endregion
	}
}
