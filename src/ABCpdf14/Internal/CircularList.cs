/*
 * Fixed-size ring that keeps the most recent values added, overwriting the oldest once full, with
 * index 0 the newest.
 */
namespace WebAlvetor.ABCpdf14.Internal
{
    using System;
    using System.Diagnostics;

    internal sealed class CircularList<T>
    {
        CircularList() { }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        T[] Values;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int EndIndex;

        public CircularList(int size)
        {
            Values = new T[size];
            EndIndex = 0;
        }

        /// <summary>
        /// Only the counter is reset; old values stay in the array until overwritten.
        /// </summary>
        public void Clear()
        {
            EndIndex = 0;
        }

        public void Add(T value)
        {
            // EndIndex counts every add. With size 3, adding a, b, c, d leaves d in slot 0 and
            // Count at 3.
            Values[EndIndex++ % Values.Length] = value;
        }

        public int Count { get { return EndIndex < Values.Length ? EndIndex : Values.Length; } }

        public T this[int i]
        {
            get
            {
                if (i < 0 || i >= Count) throw new ArgumentOutOfRangeException();
                // Counts back from the newest: in that example this[0] reads slot (4-0-1)%3 = 0,
                // which is d, and this[2] reads slot 1, which is b.
                return Values[(EndIndex - i - 1) % Values.Length];
            }
            set
            {
                if (i < 0 || i >= Count) throw new ArgumentOutOfRangeException();
                Values[(EndIndex - i - 1) % Values.Length] = value;
            }
        }

        /// <summary>
        /// Copy ordered newest first.
        /// </summary>
        internal T[] Items
        {
            get
            {
                var vals = new T[Count];
                for (int i = 0; i < vals.Length; i++) vals[i] = this[i];
                return vals;
            }
        }


    }

}
