/*
 * Presents a PDF array atom as a typed list of T elements and implements both the generic and the
 * non-generic list and collection interfaces over it. Reads go through GetElement, which wraps
 * each item atom as T through ElementFactory and keeps the wrapper in _cache, keyed by atom.
 * Writes store the element's RefOrAtom into ArrayAtom, then replace DictUpdate with the result of
 * DictUpdate.Commit. The interface members delegate to the private helpers in the caching region,
 * so the null rule, element reads and commit step each live in one place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// PDF array containing a given element type.
    /// </summary>
    [Serializable, DebuggerTypeProxy(typeof(ArrayElementDebugView<>)), DebuggerDisplay("{DebugValue,nq}")]
    public sealed class ArrayElement<T> : Element, IList<T>, ICollection<T>, IEnumerable<T>, IEnumerable, IList, ICollection
        where T : Element, new()
    {

        /// <summary>
        /// Initializes a new ArrayElement.
        /// </summary>
        public ArrayElement() { }

        /// <summary>
        /// Initializes a new ArrayElement wrapping an existing Atom.
        /// </summary>
        /// <param name="atom">Atom</param>
        /// <param name="host">Host</param>
        /// <returns>New ArrayElement</returns>
        public ArrayElement(Atom atom, IndirectObject host) : this()
        {
            // Assign succeeds only if the base accepts the atom and the stored Atom is an
            // ArrayAtom, so wrapping a non-array atom throws here.
            if (!Assign(atom, host))
            {
                throw new ArgumentException("Cannot assign element to atom");
            }
        }

        /// <summary>
        /// Initializes a new ArrayElement wrapping an existing indirect Atom.
        /// </summary>
        /// <param name="obj">Indirect Object</param>
        /// <returns>New ArrayElement</returns>
        public ArrayElement(IndirectObject obj) : this()
        {
            // A false result from the inherited Assign means the object could not be wrapped, and
            // the constructor throws instead of returning an unassigned element.
            if (!Assign(obj))
            {
                throw new ArgumentException("Cannot assign element to object");
            }
        }

        /// <summary>
        /// Initializes a new ArrayElement in a given Document.
        /// </summary>
        /// <param name="relation">Related Element</param>
        /// <param name="options">Options</param>
        /// <returns>New ArrayElement</returns>
        public ArrayElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default leaves Indirect as it was; only the explicit Indirect and Direct options
            // change it, and both are applied before Create runs.
            if (options == CreationOptions.Indirect) { this.Indirect = true; }
            if (options == CreationOptions.Direct) { this.Indirect = false; }
            // The new array is created in the same host as the related element.
            Create(relation.Host);
        }

        /// <summary>
        /// Every new array starts as an empty ArrayAtom in the given host.
        /// </summary>
        protected override void Create(IndirectObject host)
        {
            Assign(new ArrayAtom(), host);
        }

        /// <summary>
        /// Checks whether an Atom may be correctly assigned. 
        /// </summary>
        /// <param name="atom">Atom</param>
        /// <param name="host">Host</param>
        /// <returns>True if valid</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The type test reads the Atom property after base.Assign has run, so it checks the
            // atom the base stored rather than the argument.
            return base.Assign(atom, host) && Atom is ArrayAtom;
        }

        #region Other

        /// <summary>
        /// GetElement passes this to Element.FromAtom when it converts item atoms to T.
        /// </summary>
        internal Element.Factory ElementFactory { get; set; }

        /// <summary>
        /// Get the type of element that can be stored in this array.
        /// </summary>
        public Type ElementType { get { return typeof(T); } }

        /// <summary>
        /// Get/set whether internal elements should be saved as indirect.
        /// </summary>
        public bool ElementsIndirect { get; set; }

        /// <summary>
        /// Get/set whether internal elements can be null.
        /// </summary>
        public bool Nullable { get; set; }

        #endregion

        #region Atom Caching

        /// <summary>
        /// The cache is keyed by the item atom, so repeated reads of the same atom return the same
        /// T instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Dictionary<Atom, T> _cache = new Dictionary<Atom, T>();

        internal DictUpdate DictUpdate { get; set; }

        /// <summary>
        /// For an ElementType named Foo.Bar with 3 items, this gives "Array(Bar[3])". A name with
        /// no dot is used whole.
        /// </summary>
        string DebugValue
        {
            get
            {
                string name = this.ElementType.ToString();
                int i = name.LastIndexOf('.');
                if (i >= 0)
                {
                    name = name.Substring(i + 1);
                }
                return "Array(" + name + "[" + Count.ToString() + "])";
            }
        }

        /// <summary>
        /// A null atom gives null. Otherwise the method returns the cached wrapper or builds a new
        /// one with Element.FromAtom. The index goes to the new element and to validation reports.
        /// </summary>
        T GetElement(Atom atom, int index)
        {
            if (atom == null) { return null; }
            T element = null;
            _cache.TryGetValue(atom, out element);
            if (element != null)
            {
                return element;
            }
            element = Element.FromAtom<T>(ElementFactory, atom, Host, index);

            // A failed conversion is reported only while a Validate pass has set
            // ValidationContext. In a Nullable array, an item that resolves through Host to a
            // NullAtom is accepted without a report.
            if (element == null && ValidationContext != null)
            {
                if (!(Nullable && Host.Resolve(atom) is NullAtom))
                {
                    ValidationContext.Start(index);
                    ValidationContext.ReportIncorrectItemType(typeof(T).Name, null, atom);
                }
            }

            // Null results are stored as well. TryGetValue then yields null for that atom, so the
            // next read calls FromAtom again.
            _cache[atom] = element;

            // When ElementsIndirect is set, items must be RefAtom references, and a direct atom
            // that converted successfully is rejected.
            if(element != null && ElementsIndirect && !(atom is RefAtom))
            {
                throw new ArgumentException(ElementType.Name + " expects a reference", "index");
            }

            return element;
        }

        /// <summary>
        /// This overload looks up the item atom by position in ArrayAtom.
        /// </summary>
        T GetElement(int index)
        {
            return GetElement(this.ArrayAtom[index], index);
        }

        /// <summary>
        /// Null is rejected unless Nullable is true. A null value stores a null atom; any other
        /// value stores its RefOrAtom.
        /// </summary>
        void SetElement(int index, T value)
        {
            if (value == null && !Nullable)
            {
                throw new System.NullReferenceException();
            }
            Atom atom = value != null ? value.RefOrAtom : null;
            this.ArrayAtom[index] = atom;
            // InsertElement, RemoveElementAt and ClearElements also end with this step after they
            // change the atom array.
            this.DictUpdate = ABCpdf13.Elements.DictUpdate.Commit(this.DictUpdate);
        }

        /// <summary>
        /// The match is made on the element's RefOrAtom, not on the T wrapper. A null value looks
        /// for a null atom.
        /// </summary>
        int IndexOfElement(T value)
        {
            Atom atom = value != null ? value.RefOrAtom : null;
            return this.ArrayAtom.IndexOf(atom);
        }

        /// <summary>
        /// This follows the same null rule as SetElement. Add and IList.Add call it with index
        /// equal to Count to append.
        /// </summary>
        void InsertElement(int index, T value)
        {
            if (value == null && !Nullable)
            {
                throw new System.NullReferenceException();
            }
            Atom atom = value != null ? value.RefOrAtom : null;
            this.ArrayAtom.Insert(index, atom);
            this.DictUpdate = ABCpdf13.Elements.DictUpdate.Commit(this.DictUpdate);
        }

        void RemoveElementAt(int index)
        {
            this.ArrayAtom.RemoveAt(index);
            this.DictUpdate = ABCpdf13.Elements.DictUpdate.Commit(this.DictUpdate);
        }

        void ClearElements()
        {
            this.ArrayAtom.Clear();
            this.DictUpdate = ABCpdf13.Elements.DictUpdate.Commit(this.DictUpdate);
        }

        int GetCount()
        {
            return this.ArrayAtom.Count;
        }

        #endregion

        #region IList<T>

        /// <summary>
        /// The getter goes through the cache. The setter only replaces the atom, and _cache is
        /// keyed by atom.
        /// </summary>
        public T this[int index]
        {
            get { return GetElement(index); }
            set { SetElement(index, value); }
        }

        public int IndexOf(T value)
        {
            return this.IndexOfElement(value);
        }

        public void Insert(int index, T value)
        {
            this.InsertElement(index, value);
        }

        public void RemoveAt(int index)
        {
            this.RemoveElementAt(index);
        }

        #endregion

        #region IList

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool IList.IsFixedSize { get { return false; } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool IList.IsReadOnly { get { return false; } }

        /// <summary>
        /// The cast to T throws InvalidCastException for an object of another type. A null passes
        /// the cast and then meets the Nullable rule.
        /// </summary>
        object IList.this[int index]
        {
            get { return GetElement(index); }
            set { SetElement(index, (T)value); }
        }

        /// <summary>
        /// The return value is the count before the insert, which is the index where the item was
        /// placed.
        /// </summary>
        int IList.Add(object obj)
        {
            int count = this.Count;
            this.Insert(count, (T)obj);
            return count;
        }

        void IList.Clear() { this.ClearElements(); }

        bool IList.Contains(object obj) { return this.IndexOfElement((T)obj) >= 0; }

        int IList.IndexOf(object obj) { return this.IndexOfElement((T)obj); }

        void IList.Insert(int index, object obj) { this.InsertElement(index, (T)obj); }

        /// <summary>
        /// Only the first match is removed, and nothing happens when the item is absent.
        /// </summary>
        void IList.Remove(object obj)
        {
            int index = this.IndexOfElement((T)obj);
            if (index >= 0)
            {
                this.RemoveElementAt(index);
            }
        }

        void IList.RemoveAt(int index) { this.RemoveElementAt(index); }

        #endregion

        #region ICollection<T>

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Count { get { return this.GetCount(); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsReadOnly { get { return false; } }

        public void Add(T value)
        {
            this.Insert(Count, value);
        }

        public void Clear()
        {
            this.ClearElements();
        }

        public bool Contains(T value)
        {
            return this.IndexOfElement(value) >= 0;
        }

        /// <summary>
        /// Count items are written starting at index, each converted through GetElement, so an item
        /// that cannot be wrapped is copied as null.
        /// </summary>
        public void CopyTo(T[] array, int index)
        {
            int count = this.GetCount();
            for (int i = 0; i < count; ++i)
            {
                array[index++] = this.GetElement(i);
            }
        }

        /// <summary>
        /// The result reports whether an item was found and removed.
        /// </summary>
        public bool Remove(T value)
        {
            int index = this.IndexOfElement(value);
            if (index >= 0)
            {
                this.RemoveElementAt(index);
            }
            return (index >= 0);
        }

        #endregion

        #region ICollection

        int ICollection.Count { get { return this.GetCount(); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool ICollection.IsSynchronized { get { return false; } }

        /// <summary>
        /// The list itself serves as the lock object.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        object ICollection.SyncRoot { get { return this; } }

        /// <summary>
        /// This works like the generic CopyTo but uses Array.SetValue, so the target array's
        /// element type must accept T.
        /// </summary>
        void ICollection.CopyTo(Array array, int index)
        {
            int count = this.GetCount();
            for (int i = 0; i < count; ++i)
            {
                array.SetValue(this.GetElement(i), index++);
            }
        }

        #endregion

        #region IEnumerable<T>

        /// <summary>
        /// Count is read once before the loop. Each wrapper is fetched or created from ArrayAtom
        /// and the cache only as the enumerator advances.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            int count = this.GetCount();
            for (int i = 0; i < count; ++i)
            {
                yield return this.GetElement(this.ArrayAtom[i], i);
            }
        }

        #endregion

        #region IEnumerable

        /// <summary>
        /// Yields the same sequence as the generic enumerator.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            int count = this.GetCount();
            for (int i = 0; i < count; ++i)
            {
                yield return this.GetElement(this.ArrayAtom[i], i);
            }
        }

        #endregion
    }
}
