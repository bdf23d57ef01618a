/*
 * Keeps items in a list laid out as a binary min-heap, where the children of slot i are 2i+1 and
 * 2i+2. Each entry carries an insertion number, and Less breaks ties with it, so equal items leave
 * first in, first out. Enqueue appends and sifts up. Dequeue and Remove move the last entry into
 * the gap and restore the order.
 */
using System;
using System.Collections.Generic;

namespace UniRx.Util
{
	/// <summary>
	/// A binary heap that gives the smallest item first; items that compare equal come out in the order they went
	/// in.
	/// </summary>
	public class PriorityQueue<T> where T : IComparable<T>
	{
		readonly List<Entry> _items;
		/// <summary>
		/// The next insertion number; it only grows, so no two entries share an Id.
		/// </summary>
		long _count;

		public PriorityQueue(int capacity)
		{
			_items = new List<Entry>(capacity);
		}

		public int Count {
			get { return _items.Count; }
		}

		public void Enqueue(T item)
		{
			_items.Add(new Entry(item, _count++));
			Up(_items.Count - 1);
		}

		public T Peek()
		{
			if (_items.Count == 0)
				throw new InvalidOperationException("The queue is empty.");
			return _items[0].Value;
		}

		public T Dequeue()
		{
			var result = Peek();
			RemoveAt(0);
			return result;
		}

		public bool Remove(T item)
		{
			for (var i = 0; i < _items.Count; i++) {
				// Takes the first equal item in heap order, which need not be the oldest.
				if (EqualityComparer<T>.Default.Equals(_items[i].Value, item)) {
					RemoveAt(i);
					return true;
				}
			}
			return false;
		}

		void RemoveAt(int index)
		{
			var last = _items.Count - 1;
			_items[index] = _items[last];
			_items.RemoveAt(last);
			// The entry moved in from the end can be too big for its new children or too small for
			// its new parent. For example, in heap 1,10,2,11,12,3,4, removing slot 4 puts 4 under
			// 10, and Up swaps them. When the removed slot was the last one, nothing is left to
			// fix.
			if (index < _items.Count) {
				Down(index);
				Up(index);
			}
		}

		bool Less(int left, int right)
		{
			var order = _items[left].Value.CompareTo(_items[right].Value);
			return order < 0 || (order == 0 && _items[left].Id < _items[right].Id);
		}

		void Swap(int left, int right)
		{
			var item = _items[left];
			_items[left] = _items[right];
			_items[right] = item;
		}

		void Up(int index)
		{
			while (index > 0) {
				// For example, slot 5's parent is slot 2.
				var parent = (index - 1) / 2;
				if (!Less(index, parent))
					return;
				Swap(index, parent);
				index = parent;
			}
		}

		void Down(int index)
		{
			while (true) {
				var smallest = index;
				var left = 2 * index + 1;
				var right = left + 1;
				if (left < _items.Count && Less(left, smallest))
					smallest = left;
				if (right < _items.Count && Less(right, smallest))
					smallest = right;
				if (smallest == index)
					return;
				Swap(index, smallest);
				index = smallest;
			}
		}

		struct Entry
		{
			public readonly T Value;
			public readonly long Id;

			public Entry(T value, long id)
			{
				Value = value;
				Id = id;
			}
		}
	}
}
