using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
  /// <summary>
  /// Creates an array object with atomic type <typeparamref name="T"/>.
  /// </summary>
  [Serializable, DebuggerTypeProxy(typeof(AtomicArrayElementDebugView<>)), DebuggerDisplay("{DebugValue,nq}")]
  public sealed class AtomicArrayElement<T> : Element, IList<T>, IList
  {
    #region ** constructors

    /// <summary>
    /// Creates an empty atomic array object.
    /// </summary>
    public AtomicArrayElement()
    {
      // Only string, int, double, double? and bool are allowed, because DoGet and DoSet only know
      // how to convert those. Any other T fails here, at construction, rather than later on first
      // access.
      if (typeof(T) != typeof(string) && typeof(T) != typeof(int) && typeof(T) != typeof(double) && typeof(T) != typeof(double?) && typeof(T) != typeof(bool))
      {
        throw new InvalidOperationException("Atomic array cannot have elements of type " + typeof(T).ToString() + ".");
      }
      // By default all four atomic kinds are allowed. For string this means names win over strings
      // on both read and write, since DoGet and DoSet test Names first.
      AtomicTypes = AtomicTypes.Names | AtomicTypes.Strings | AtomicTypes.Numbers | AtomicTypes.Booleans;
    }

    /// <summary>
    /// Creates an atomic array object of type <typeparamref name="T"/>, from an atom.
    /// </summary>
    /// <param name="atom">Underlying atom.</param>
    /// <param name="host">Host</param>
    public AtomicArrayElement(Atom atom, IndirectObject host) : this()
    {
      // If the atom is not an array, Assign returns false and construction fails. The base
      // assignment has already run by that point.
      if (!Assign(atom, host))
      {
        throw new ArgumentException("Atom is not a supported type.");
      }
    }

    /// <summary>
    /// Creates an atomic array object of type <typeparamref name="T"/>, from an indirect 
    /// object.
    /// </summary>
    /// <param name="obj">Indirect object.</param>
    public AtomicArrayElement(IndirectObject obj) : this()
    {
      if (!Assign(obj))
      {
        throw new ArgumentException("Indirect object does not contain a supported type.");
      }
    }

    /// <summary>
    /// Creates an atomic array object of type <typeparamref name="T"/>.
    /// </summary>
    /// <param name="relation">A related element.</param>
    /// <param name="options">Indirect or Direct creation.</param>
    public AtomicArrayElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
      // Default leaves Indirect as the base class sets it. Only an explicit option overrides it.
      if (options == CreationOptions.Indirect) Indirect = true;
      if (options == CreationOptions.Direct) Indirect = false;

      Create(relation.Host);
    }

    #endregion

    #region ** object model

    /// <summary>
    /// Creates an empty array object.
    /// </summary>
    /// <param name="host">The host.</param>
    protected override void Create(IndirectObject host)
    {
      Assign(new ArrayAtom(), host);
    }

    /// <summary>
    /// Takes object contents from an Atom object.
    /// </summary>
    /// <param name="atom">Source Atom object.</param>
    /// <param name="host">Container.</param>
    /// <returns>True if assignment was successful.</returns>
    public override bool Assign(Atom atom, IndirectObject host)
    {
      // Base assignment runs first so that Atom is set. The result is then rejected unless the
      // atom is an array.
      return base.Assign(atom, host) && (Atom is ArrayAtom);
    }
    #endregion

    #region ** properties

    /// <summary>
    /// Underlying atomic types allowed in the array.
    /// </summary>
    public AtomicTypes AtomicTypes { get; set; }

    /// <summary>
    /// A mutation passes this value to DictUpdate.Commit and stores the result. Every change to the
    /// array goes through that commit.
    /// </summary>
    internal DictUpdate DictUpdate { get; set; }

    #endregion

    #region ** debug

    string DebugValue
    {
      get
      {
        // The display keeps the lower-cased short type name and the count. For example,
        // System.Double with three items shows as "{double}[3]".
        string typeName = typeof(T).ToString().ToLowerInvariant();
        int i = typeName.LastIndexOf('.');
        if (i >= 0) typeName = typeName.Substring(i + 1);
        return "{" + typeName + "}[" + Count + "]";
      }
    }
    #endregion

    #region ** underlying backing

    private T DoGet(Atom atom)
    {
      // A reference is recorded as seen before it is resolved, so the validator still knows which
      // indirect object was visited. If the atom is not a RefAtom, null is passed.
      if (ValidationContext != null)
      {
        ValidationContext.Seen(atom as RefAtom);
      }

      atom = Host.Resolve(atom);

      string type = null;
      // Branches are tried in order and each one overwrites type. The reported expected type is
      // therefore the last branch that matched T and the allowed kinds. For string with both Names
      // and Strings allowed, that is "a string".
      if ((AtomicTypes & AtomicTypes.Names) == AtomicTypes.Names && typeof(T) == typeof(string))
      {
        NameAtom name = atom as NameAtom;
        if (name != null) return (T)(object)name.Text;
        type = "a name";
      }
      if ((AtomicTypes & AtomicTypes.Strings) == AtomicTypes.Strings && typeof(T) == typeof(string))
      {
        StringAtom text = atom as StringAtom;
        if (text != null) return (T)(object)text.Text;
        type = "a string";
      }
      if ((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(double))
      {
        NumAtom value = atom as NumAtom;
        if (value != null) return (T)(object)value.Real;
        type = "a real number";
      }
      if ((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(double?))
      {
        NumAtom value = atom as NumAtom;
        if (value != null) return (T)(object)value.Real;
        // For double?, a PDF null reads as a null value rather than as a type error.
        if (atom is NullAtom) return default(T);
        type = "a real number";
      }
      if ((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(int))
      {
        NumAtom value = atom as NumAtom;
        // For int, the value is taken from Num rather than Real. How a non-integral number maps to
        // an int depends on NumAtom.
        if (value != null) return (T)(object)value.Num;
        type = "a real number";
      }
      if ((AtomicTypes & AtomicTypes.Booleans) == AtomicTypes.Booleans && typeof(T) == typeof(bool))
      {
        BoolAtom truth = atom as BoolAtom;
        if (truth != null) return (T)(object)truth.Truth;
        type = "a truth";
      }

      // A mismatch is reported only while validating. In every case it yields default(T), such as
      // 0, false or null, instead of throwing.
      if (ValidationContext != null)
      {
        ValidationContext.ReportIncorrectItemType(type, atom != null ? atom.GetType().Name : "null atom", atom);
      }

      return default(T);
    }

    private Atom DoSet(T value)
    {
      // Names is tested before Strings, so a string value is written as a name whenever names are
      // allowed. To write PDF strings, AtomicTypes must exclude Names.
      if ((AtomicTypes & AtomicTypes.Names) == AtomicTypes.Names && typeof(T) == typeof(string))
      {
        return new NameAtom((string)(object)value);
      }
      if ((AtomicTypes & AtomicTypes.Strings) == AtomicTypes.Strings && typeof(T) == typeof(string))
      {
        return new StringAtom((string)(object)value);
      }
      if ((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(int))
      {
        return new NumAtom((int)(object)value);
      }
      if ((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(double))
      {
        return new NumAtom((double)(object)value);
      }
      if ((AtomicTypes & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof(double?))
      {
        double? r = (double?)(object)value;
        if (r.HasValue) return new NumAtom(r.Value);
        else return new NullAtom();
      }
      if ((AtomicTypes & AtomicTypes.Booleans) == AtomicTypes.Booleans && typeof(T) == typeof(bool))
      {
        return new BoolAtom((bool)(object)value);
      }
      // This returns null when T and AtomicTypes share no kind, for example T string with only
      // Numbers allowed.
      return null;
    }
    #endregion

    #region ** backing

    private T DoGet(int index)
    {
      return DoGet(ArrayAtom[index]);
    }

    private void DoSet(int index, T value)
    {
      ArrayAtom[index] = DoSet(value);
      DictUpdate = Elements.DictUpdate.Commit(DictUpdate);
    }

    private int DoIndexOf(T value)
    {
      ArrayAtom arr = ArrayAtom;
      int count = arr.Count;
      for (int t = 0; t < count; t++)
      {
        // This resolution happens before DoGet, which resolves again. A value behind a reference
        // therefore compares by its resolved content.
        Atom u = Host.Resolve(arr[t]);
        T v = DoGet(u);
        // Comparison uses converted values, so an unreadable entry reads as default(T). It can
        // match a search for that same default value.
        if (EqualityComparer<T>.Default.Equals(value, v))
        {
          return t;
        }
      }
      return -1;
    }

    private void DoInsert(int index, T value)
    {
      ArrayAtom.Insert(index, DoSet(value));
      DictUpdate = Elements.DictUpdate.Commit(DictUpdate);
    }

    private void DoRemoveAt(int index)
    {
      ArrayAtom.RemoveAt(index);
      DictUpdate = Elements.DictUpdate.Commit(DictUpdate);
    }

    private void DoClear()
    {
      ArrayAtom.Clear();
      DictUpdate = Elements.DictUpdate.Commit(DictUpdate);
    }

    private int DoCount()
    {
      return ArrayAtom.Count;
    }

    #endregion

    #region ** implementation: IList<T>

    /// <summary>
    /// Gets or sets the <typeparamref name="T"/> at the specified index.
    /// </summary>
    /// <param name="index">The index to get or set.</param>
    /// <returns>The value of <typeparamref name="T"/> at index.</returns>
    public T this[int index] { get => DoGet(index); set => DoSet(index, value); }

    /// <summary>
    /// Determines the index of a specific item in the list.
    /// </summary>
    /// <param name="value">The object to locate in the list.</param>
    /// <returns>The index of the item if found in the list; otherwise, -1.</returns>
    public int IndexOf(T value) { return DoIndexOf(value); }

    /// <summary>
    /// Inserts an item to the list at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index at which value should be inserted.</param>
    /// <param name="value">The value to insert into the list.</param>
    public void Insert(int index, T value) { DoInsert(index, value); }

    /// <summary>
    /// Removes the list item at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index of the item to remove.</param>
    public void RemoveAt(int index) { DoRemoveAt(index); }

    #endregion

    #region ** implementation: IList

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    bool IList.IsFixedSize => false;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    bool IList.IsReadOnly => false;

    object IList.this[int index] { get => DoGet(index); set => DoSet(index, (T)value); }

    /// <summary>
    /// The return value is the index the item was added at, which is the count before the insert.
    /// </summary>
    int IList.Add(object obj) { int c = Count; Insert(c, (T)obj); return c; }
    void IList.Clear() { DoClear(); }
    bool IList.Contains(object obj) { return DoIndexOf((T)obj) >= 0; }
    int IList.IndexOf(object obj) { return DoIndexOf((T)obj); }
    void IList.Insert(int index, object obj) { DoInsert(index, (T)obj); }
    void IList.Remove(object obj) { int i = DoIndexOf((T)obj); if (i >= 0) DoRemoveAt(i); }
    void IList.RemoveAt(int a) { DoRemoveAt(a); }

    #endregion

    #region ** implementation: ICollection<T>

    /// <summary>
    /// Gets the number of elements actually contained in the <see cref="AtomicArrayElement{T}"/>.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Count => DoCount();

    /// <summary>
    /// Gets a value indicating whether the <see cref="AtomicArrayElement{T}"/> is read-only.
    /// </summary>
    /// <returns>
    /// true if the <see cref="AtomicArrayElement{T}"/> is read-only; otherwise, false.
    /// </returns>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsReadOnly => false;

    /// <summary>
    /// Adds an item to the <see cref="AtomicArrayElement{T}"/>.
    /// </summary>
    /// <param name="value">The object to add to the <see cref="AtomicArrayElement{T}"/>.</param>
    public void Add(T value) { Insert(Count, value); }

    /// <summary>
    /// Removes all items from the <see cref="AtomicArrayElement{T}"/>.
    /// </summary>
    public void Clear() { DoClear(); }

    /// <summary>
    /// Determines whether the <see cref="AtomicArrayElement{T}"/> contains a specific value.
    /// </summary>
    /// <param name="value">The object to locate in the <see cref="AtomicArrayElement{T}"/>.</param>
    /// <returns>
    /// true if value is found in the <see cref="AtomicArrayElement{T}"/>; otherwise, false.
    /// </returns>
    public bool Contains(T value) { return DoIndexOf(value) >= 0; }

    /// <summary>
    /// Copies the elements of the <see cref="AtomicArrayElement{T}"/> to an <see cref="Array"/>, 
    /// starting at a particular <see cref="Array"/> index.
    /// </summary>
    /// <param name="array">The one-dimensional <see cref="Array"/> that is the destination of the elements copied from <see cref="AtomicArrayElement{T}"/>. The <see cref="Array"/> must have zero-based indexing.</param>
    /// <param name="index">The zero-based index in array at which copying begins.</param>
    /// <exception cref="ArgumentNullException">array is null.</exception>
    /// <exception cref="ArgumentOutOfRangeException">index is less than 0.</exception>
    /// <exception cref="ArgumentException">index is equal to or greater than the length of array.-or-The number of elements in the source <see cref="AtomicArrayElement{T}"/> is greater than the available space from index to the end of the destination array.</exception>
    public void CopyTo(T[] array, int index)
    {
      // Count is read once. Changing the array during the copy is not reflected.
      int count = DoCount();
      for (int i = 0; i < count; i++)
      {
        // Range and null checks on array come from the array indexer, not from this method.
        array[index++] = DoGet(i);
      }
    }

    /// <summary>
    /// Removes the first occurrence of a specific object from the <see cref="AtomicArrayElement{T}"/>.
    /// </summary>
    /// <param name="value">The object to remove from the <see cref="AtomicArrayElement{T}"/>.</param>
    /// <returns>
    /// true if value was successfully removed from the <see cref="AtomicArrayElement{T}"/>; otherwise, false. This method also returns false if value is not found in the original <see cref="AtomicArrayElement{T}"/>.
    /// </returns>
    public bool Remove(T value) 
    {
      int pos = DoIndexOf(value);
      if (pos >= 0)
      {
        DoRemoveAt(pos);
      }
      return pos >= 0;
    }

    #endregion

    #region ** implementation: ICollection

    int ICollection.Count => DoCount();

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    bool ICollection.IsSynchronized => false;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    object ICollection.SyncRoot => this;

    void ICollection.CopyTo(System.Array array, int index)
    { int count = DoCount(); for (int i = 0; i < count; i++) { array.SetValue(DoGet(i), index++); } }

    #endregion

    #region ** implementation: IEnumerable<T>

    /// <summary>
    /// Returns an enumerator that iterates through the collection.
    /// </summary>
    /// <returns>
    /// A System.Collections.Generic.IEnumerator&lt;T&gt; that can be used to iterate through the collection.
    /// </returns>
    public IEnumerator<T> GetEnumerator()
    {
      // Count is captured when enumeration starts. Removing items while enumerating can then index
      // past the end.
      int count = DoCount();
      for (int i = 0; i < count; i++)
      {
        yield return DoGet(i);
      }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      int count = DoCount();
      for (int i = 0; i < count; i++)
      {
        yield return DoGet(i);
      }
    }
    #endregion
  }
}
