/*
 * Presents a PDF array atom as a typed list of strings, ints, doubles, nullable doubles or
 * booleans, converting items on each read and write instead of holding copies. The generic and
 * non-generic list, collection and enumerator members all route through the private L-prefixed
 * helpers, which work directly on the underlying ArrayAtom. Reads resolve references through Host
 * and map atoms to T via LAtomToT, and writes build atoms via LTToAtom. Each helper that changes
 * the array then commits DictUpdate, so the class keeps no item state of its own between calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Collections;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
  // Wraps an array atom so indirect objects are resolved.
  // You can map different atomic PDF objects to T. So if they're all allowed to be strings, you
  // can map to either NameAtom or StringAtom. In mixtures, where both are allowed, read will
  // return a string, but write will create a name atom.
  [Serializable]
  [DebuggerTypeProxy(typeof(AtomicArrayElementDebugView<>))]
  [DebuggerDisplay("{DebugValue,nq}")]
  sealed public class AtomicArrayElement<T> : Element, IList<T>, IList {
    /// <summary>
    /// T is restricted to five types so that the casts through object in the conversion helpers are
    /// always to a type they handle. Any other T fails here at construction with
    /// InvalidOperationException, not later on first access.
    /// </summary>
    public AtomicArrayElement() {
      if (typeof(T) != typeof(string) && typeof(T) != typeof(int) && typeof(T) != typeof(double) && typeof(T) != typeof(double?) && typeof(T) != typeof(bool)) {
        throw new InvalidOperationException(@"AtomicArrayElement<" + typeof(T).ToString() + @"> unsupported.");
      }
      // All four atomic kinds are accepted by default, so a string list reads both names and
      // strings. Narrowing this changes what reads accept and what writes create.
      AtomicTypes = AtomicTypes.Names | AtomicTypes.Strings | AtomicTypes.Numbers | AtomicTypes.Booleans;
    }
    /// <summary>
    /// Fails unless base.Assign succeeds and the atom is an ArrayAtom (see the Assign override).
    /// </summary>
    public AtomicArrayElement(Atom atom, IndirectObject host) : this() {
      if (!Assign(atom, host)) {
        throw new ArgumentException(@"Invalid arguments to element.");
      }
    }    
    public AtomicArrayElement(IndirectObject obj) : this() {
      if (!Assign(obj)) {
        throw new ArgumentException(@"Invalid argument to element.");
      }
    }
    /// <summary>
    /// Default options leave Indirect at its base value. Then a fresh empty ArrayAtom is created in
    /// the relation's host.
    /// </summary>
    public AtomicArrayElement(Element relation,CreationOptions options=CreationOptions.Default) : this() {
      if(options==CreationOptions.Indirect) {
        Indirect=true;
      }
      if(options==CreationOptions.Direct) {
        Indirect=false;
      }
      Create(relation.Host);
    }
    protected override void Create(IndirectObject host) {
      Assign(new ArrayAtom(), host);
    }
    public override bool Assign(Atom atom, IndirectObject host) {
      // Both checks must pass, so a non-array atom is refused even if the base accepts it.
      return base.Assign(atom,host) && Atom as ArrayAtom != null;
    }
    /// <summary>
    /// Flags that choose which atom kinds LAtomToT accepts and LTToAtom creates. With string T and
    /// both Names and Strings set, reads accept either kind, but writes always produce a NameAtom
    /// because names are checked first.
    /// </summary>
    public AtomicTypes AtomicTypes { get; set; }

    /// <summary>
    /// Replaced with the result of DictUpdate.Commit after every mutation.
    /// </summary>
    internal DictUpdate DictUpdate { get; set; }
    
    /// <summary>
    /// Builds the debugger text from the last dotted part of the lowercased type name, for example
    /// T=int with three items gives "system.int32", then "int32", then "[int32 3]".
    /// </summary>
    string LViewString() {
      string type=typeof(T).ToString().ToLowerInvariant();
      int pos=type.LastIndexOf('.');
      if(pos>=0) type=type.Substring(pos+1);
      return @"["+type+@" "+Count.ToString()+@"]";
    }
    /// <summary>
    /// Records the raw atom as seen (as a RefAtom, which is null for direct atoms), then resolves
    /// it. It tries each enabled kind that matches T and returns the first match. If nothing
    /// matches, it reports the last expected kind and returns default(T): null, 0 or false.
    /// </summary>
    T LAtomToT(Atom atom) {
      if(ValidationContext!=null) {
        ValidationContext.Seen(atom as RefAtom);
      }
      atom=Host.Resolve(atom);
      string expected=null;
      // For string T, a NameAtom returns its text here. Otherwise the StringAtom check below runs,
      // and expected ends as "strings" if that fails too.
      if((AtomicTypes&AtomicTypes.Names)==AtomicTypes.Names) {
        if(typeof(T)==typeof(string)) {
          NameAtom name=atom as NameAtom;
          if(name!=null) return (T)(object)name.Text;
          expected=@"names";
        }
      }
      if((AtomicTypes&AtomicTypes.Strings)==AtomicTypes.Strings) {
        if(typeof(T)==typeof(string)) {
          StringAtom str=atom as StringAtom;
          if(str!=null) return (T)(object)str.Text;
          expected=@"strings";
        }
      }
      if((AtomicTypes&AtomicTypes.Numbers)==AtomicTypes.Numbers) {
        if(typeof(T)==typeof(double)) {
          NumAtom num=atom as NumAtom;
          if(num!=null) return (T)(object)num.Real;
          expected=@"numbers";
        }
      }
      if((AtomicTypes&AtomicTypes.Numbers)==AtomicTypes.Numbers) {
        if(typeof(T)==typeof(double?)) {
          NumAtom num=atom as NumAtom;
          if(num!=null) return (T)(object)num.Real;
          // A PDF null maps to a null double?, which is the inverse of the write in LTToAtom.
          if(atom as NullAtom!=null) return default(T);
          expected=@"numbers";
        }
      }
      if((AtomicTypes&AtomicTypes.Numbers)==AtomicTypes.Numbers) {
        if(typeof(T)==typeof(int)) {
          NumAtom num=atom as NumAtom;
          if(num!=null) return (T)(object)num.Num;
          expected=@"numbers";
        }
      }
      if((AtomicTypes&AtomicTypes.Booleans)==AtomicTypes.Booleans) {
        if(typeof(T)==typeof(bool)) {
          BoolAtom boolean=atom as BoolAtom;
          if(boolean!=null) return (T)(object)boolean.Truth;
          expected=@"booleans";
        }
      }

      if(ValidationContext!=null) {
        // A null atom after resolving is reported with the type name "n/a".
        ValidationContext.ReportIncorrectItemType(expected,atom!=null?atom.GetType().Name:@"n/a",atom);
      }

      return default(T);
    }
    /// <summary>
    /// The first enabled kind matching T wins, with names tried before strings. It returns null if
    /// no enabled kind fits T, for example int with Numbers cleared.
    /// </summary>
    Atom LTToAtom(T value) {
      if((AtomicTypes&AtomicTypes.Names)==AtomicTypes.Names) {
        if(typeof(T)==typeof(string)) {
          return new NameAtom((string)(object)value);
        }
      }
      if((AtomicTypes&AtomicTypes.Strings)==AtomicTypes.Strings) {
        if(typeof(T)==typeof(string)) {
          return new StringAtom((string)(object)value);
        }
      }
      if((AtomicTypes&AtomicTypes.Numbers)==AtomicTypes.Numbers) {
        if(typeof(T)==typeof(int)) {
          return new NumAtom((int)(object)value);
        }
      }
      if((AtomicTypes&AtomicTypes.Numbers)==AtomicTypes.Numbers) {
        if(typeof(T)==typeof(double)) {
          return new NumAtom((double)(object)value);
        }
      }
      if((AtomicTypes&AtomicTypes.Numbers)==AtomicTypes.Numbers) {
        if (typeof(T) == typeof(double?)) {
          double? d=(double?)(object)value;
          if(d.HasValue) {
            return new NumAtom(d.Value);
          } else {
            // A null double? is written as a PDF null, so it round-trips through the read path.
            return new NullAtom();
          }
        }
      }
      if((AtomicTypes&AtomicTypes.Booleans)==AtomicTypes.Booleans) {
        if(typeof(T)==typeof(bool)) {
          return new BoolAtom((bool)(object)value);
        }
      }
      return null;
    }
    T LGetItemAt(int index) {
      return LAtomToT(ArrayAtom[index]);
    }
    /// <summary>
    /// No range check is made here, so a bad index is handled by the ArrayAtom indexer.
    /// </summary>
    void LSetItemAt(int index,T value) {
      ArrayAtom[index]=LTToAtom(value);
      DictUpdate=ABCpdf13.Elements.DictUpdate.Commit(DictUpdate);
    }
    /// <summary>
    /// Linear scan that returns the first match, comparing in T terms. A NameAtom "A" and a
    /// StringAtom "A" both equal "A". Items that fail conversion compare as default(T), so
    /// searching for 0, false or null can match them.
    /// </summary>
    int LIndexOf(T value) {
      ArrayAtom aa=ArrayAtom;
      int count=aa.Count;
      for (int i=0;i < count;i++) {
        Atom a=Host.Resolve(aa[i]);
        T obj=LAtomToT(a);
        if (EqualityComparer<T>.Default.Equals(value,obj)) {
          return i;
        }
      }
      return -1;
    }
    void LInsertItemAt(int index,T value) {
      ArrayAtom.Insert(index,LTToAtom(value));
      DictUpdate=ABCpdf13.Elements.DictUpdate.Commit(DictUpdate);
    }
    void LRemoveItemAt(int index) {
      ArrayAtom.RemoveAt(index);
      DictUpdate=ABCpdf13.Elements.DictUpdate.Commit(DictUpdate);
    }
    void LClear() {
      ArrayAtom.Clear();
      DictUpdate=ABCpdf13.Elements.DictUpdate.Commit(DictUpdate);
    }
    int LCountItems() {
      return ArrayAtom.Count;
    }
    #region IList<T> Members
    public T this[int index] {
      get {
        return LGetItemAt(index);
      }
      set {
        LSetItemAt(index,value);
      }
    }
    public int IndexOf(T value) {
      return LIndexOf(value);
    }
    public void Insert(int index,T value) {
      LInsertItemAt(index,value);
    }
    public void RemoveAt(int index) {
      LRemoveItemAt(index);
    }
    #endregion
    #region IList Members
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    bool IList.IsFixedSize {
      get { return false; }
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    bool IList.IsReadOnly {
      get { return false; }
    }
    object IList.this[int index] {
      get {
        return LGetItemAt(index);
      }
      set {
        LSetItemAt(index,(T)value);
      }
    }
    /// <summary>
    /// Returns the appended position, which is the count before insertion. The (T) cast throws if
    /// obj is not a T.
    /// </summary>
    int IList.Add(object obj) {
      int index=Count;
      Insert(index,(T)obj);
      return index;
    }
    void IList.Clear() {
      LClear();
    }
    bool IList.Contains(object obj) {
      return LIndexOf((T)obj)>=0;
    }
    int IList.IndexOf(object obj) {
      return LIndexOf((T)obj);
    }
    void IList.Insert(int index,object obj) {
      LInsertItemAt(index,(T)obj);
    }
    /// <summary>
    /// Removes only the first matching item, and does nothing when there is no match.
    /// </summary>
    void IList.Remove(object obj) {
      int index=LIndexOf((T)obj);
      if(index>=0) {
        LRemoveItemAt(index);
      }
    }
    void IList.RemoveAt(int  index) {
      LRemoveItemAt(index);
    }
    #endregion
    #region ICollection<T> Members
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Count {
      get { return LCountItems(); }
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsReadOnly {
      get { return false; }
    }
    public void Add(T value) {
      Insert(Count,value);
    }
    public void Clear() {
      LClear();
    }
    public bool Contains(T value) {
      return LIndexOf(value)>=0;
    }
    /// <summary>
    /// Copies converted items starting at index. Too small an array throws from the array indexer
    /// partway through the copy.
    /// </summary>
    public void CopyTo(T[] array,int index) {
      int count=LCountItems();
      for(int i=0;i<count;i++) array[index++]=LGetItemAt(i);
    }
    public bool Remove(T value) {
      int index=LIndexOf(value);
      if(index>=0) {
        LRemoveItemAt(index);
      }
      return index>=0;
    }
    #endregion
    #region ICollection Members
    int ICollection.Count {
      get { return LCountItems(); }
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    bool ICollection.IsSynchronized {
      get { return false; }
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    object ICollection.SyncRoot {
      get { return this; }
    }
    void ICollection.CopyTo(Array array,int index) {
      int count=LCountItems();
      for (int i=0;i < count;i++) array.SetValue(LGetItemAt(i),index++);
    }
    #endregion
    #region IEnumerable<T> Members
    /// <summary>
    /// The count is read once when enumeration starts, and each item is converted lazily. Changes
    /// made to the array during enumeration are not detected.
    /// </summary>
    public IEnumerator<T> GetEnumerator() {
      int length=LCountItems();
      for(int i=0;i<length;i++) {
        yield return LGetItemAt(i);
      }
    }
    #endregion
    #region IEnumerable Members
    IEnumerator IEnumerable.GetEnumerator() {
      int length=LCountItems();
      for(int i=0;i<length;i++) {
        yield return LGetItemAt(i);
      }
    }
    #endregion
  }
}
