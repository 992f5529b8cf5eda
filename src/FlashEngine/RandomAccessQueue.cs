using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// A queue that can also be read by index and searched (its items are kept in ascending
	/// order by the action reader).
	/// </summary>
	internal sealed class RandomAccessQueue<T> {
		private readonly List<T> items = new List<T>();

		public RandomAccessQueue() { }

		public int Count {
			get { return items.Count; }
		}

		public T this[int index] {
			get { return items[index]; }
		}

		/// <summary>Adds an item; capacity is the most the queue is expected to hold.</summary>
		public void Enqueue(T item, int capacity) {
			if (items.Capacity < items.Count + 1 && items.Capacity < capacity)
				items.Capacity = System.Math.Min(capacity, System.Math.Max(16, items.Capacity * 2));
			items.Add(item);
		}

		/// <summary>Drops the first item and adds one at the end.</summary>
		public void DequeueAndEnqueue(T item) {
			items.RemoveAt(0);
			items.Add(item);
		}

		/// <summary>The index of the item, or the complement of where it would go (as List.BinarySearch).</summary>
		public int BinarySearch(T item) {
			return items.BinarySearch(item);
		}
	}
}
