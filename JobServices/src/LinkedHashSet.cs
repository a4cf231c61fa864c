using System.Collections;
using System.Collections.Generic;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// A set that keeps its items in the order they were first added.
	/// </summary>
	public class LinkedHashSet<T> : ICollection<T>
	{
		private readonly Dictionary<T, LinkedListNode<T>> mNodes = new Dictionary<T, LinkedListNode<T>>();
		private readonly LinkedList<T> mItems = new LinkedList<T>();

		public LinkedHashSet()
		{
		}

		public LinkedHashSet(IEnumerable<T> items)
		{
			foreach (T item in items)
			{
				Add(item);
			}
		}

		public int Count
		{
			get { return mItems.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		/// <summary>Adds the item at the end; false when it is already there.</summary>
		public bool Add(T item)
		{
			if (mNodes.ContainsKey(item))
			{
				return false;
			}
			mNodes[item] = mItems.AddLast(item);
			return true;
		}

		void ICollection<T>.Add(T item)
		{
			Add(item);
		}

		public bool Remove(T item)
		{
			LinkedListNode<T> node;
			if (!mNodes.TryGetValue(item, out node))
			{
				return false;
			}
			mNodes.Remove(item);
			mItems.Remove(node);
			return true;
		}

		public bool Contains(T item)
		{
			return mNodes.ContainsKey(item);
		}

		public void Clear()
		{
			mNodes.Clear();
			mItems.Clear();
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			mItems.CopyTo(array, arrayIndex);
		}

		public IEnumerator<T> GetEnumerator()
		{
			return mItems.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
