/*
 * Wraps an action with a due time so a priority queue can order pending work, and lets the action
 * be cancelled before it runs. ScheduledItem orders by DueTime but counts as equal only to itself.
 * Two items with the same due time therefore tie in ordering yet are never == to each other.
 * SchedulerQueue passes each call straight to a PriorityQueue of these items.
 */
using System;

namespace UniRx.Util
{
	public class ScheduledItem : IComparable<ScheduledItem>
	{
		readonly TimeSpan _dueTime;
		readonly Action _action;
		readonly BooleanDisposable _disposable = new BooleanDisposable();

		public ScheduledItem(Action action, TimeSpan dueTime)
		{
			_dueTime = dueTime;
			_action = action;
		}

		public TimeSpan DueTime {
			get { return _dueTime; }
		}

		public void Invoke()
		{
			// Once Cancellation is disposed, a later Invoke does nothing, whether or not the item
			// is still queued.
			if (!_disposable.IsDisposed)
				_action();
		}

		/// <summary>
		/// Any item counts as greater than null, so a null other sorts first. Comparing an item due
		/// at 2s with one due at 5s gives a negative result, so the 2s item is the smaller.
		/// </summary>
		public int CompareTo(ScheduledItem other)
		{
			if (ReferenceEquals(other, null))
				return 1;
			return DueTime.CompareTo(other.DueTime);
		}

		public static bool operator <(ScheduledItem left, ScheduledItem right)
		{
			return left.CompareTo(right) < 0;
		}

		public static bool operator <=(ScheduledItem left, ScheduledItem right)
		{
			return left.CompareTo(right) <= 0;
		}

		public static bool operator >(ScheduledItem left, ScheduledItem right)
		{
			return left.CompareTo(right) > 0;
		}

		public static bool operator >=(ScheduledItem left, ScheduledItem right)
		{
			return left.CompareTo(right) >= 0;
		}

		/// <summary>
		/// Equality is by identity, not due time. Two items both due at 3s are neither &lt; nor
		/// &gt; each other, yet they are not == either.
		/// </summary>
		public static bool operator ==(ScheduledItem left, ScheduledItem right)
		{
			return ReferenceEquals(left, right);
		}

		public static bool operator !=(ScheduledItem left, ScheduledItem right)
		{
			return !(left == right);
		}

		public override bool Equals(object obj)
		{
			return ReferenceEquals(this, obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public IDisposable Cancellation {
			get { return _disposable; }
		}

		public bool IsCanceled {
			get { return _disposable.IsDisposed; }
		}
	}

	class SchedulerQueue
	{
		readonly PriorityQueue<ScheduledItem> _queue;

		public SchedulerQueue() : this(1024)
		{
		}

		/// <summary>
		/// Only the sign of capacity is checked, so 0 is accepted.
		/// </summary>
		public SchedulerQueue(int capacity)
		{
			if (capacity < 0)
				throw new ArgumentOutOfRangeException("capacity");
			_queue = new PriorityQueue<ScheduledItem>(capacity);
		}

		public int Count {
			get { return _queue.Count; }
		}

		public void Enqueue(ScheduledItem scheduledItem)
		{
			_queue.Enqueue(scheduledItem);
		}

		public bool Remove(ScheduledItem scheduledItem)
		{
			return _queue.Remove(scheduledItem);
		}

		public ScheduledItem Dequeue()
		{
			return _queue.Dequeue();
		}

		public ScheduledItem Peek()
		{
			return _queue.Peek();
		}
	}
}
