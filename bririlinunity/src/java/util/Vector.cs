/*
 * A Java Vector over a List. Each call holds the list's lock for its own step only, so a run of
 * calls such as Size then ElementAt is not atomic.
 */
using System.Collections.Generic;

namespace java.util
{
	/// <summary>java.util.Vector of objects.</summary>
	public class Vector : Vector<object>
	{
	}

	/// <summary>java.util.Vector; the methods lock the list as Java's do.</summary>
	public class Vector<T>
	{
		protected readonly List<T> list_ = new List<T>();

		public int Size()
		{
			lock (list_) return list_.Count;
		}

		public T ElementAt(int index)
		{
			lock (list_) return list_[index];
		}

		public T FirstElement()
		{
			lock (list_) return list_[0];
		}

		public T LastElement()
		{
			// On an empty list, this and FirstElement throw as List indexing does.
			lock (list_) return list_[list_.Count - 1];
		}

		public void AddElement(T obj)
		{
			lock (list_) list_.Add(obj);
		}

		public bool Add(T obj)
		{
			AddElement(obj);
			return true;
		}

		public void InsertElementAt(T obj, int index)
		{
			lock (list_) list_.Insert(index, obj);
		}

		public void SetElementAt(T obj, int index)
		{
			lock (list_) list_[index] = obj;
		}

		public int IndexOf(T obj)
		{
			lock (list_) return list_.IndexOf(obj);
		}

		public bool Contains(T obj)
		{
			// IndexOf takes the lock, and equality is the element type's default comparer.
			return IndexOf(obj) != -1;
		}

		public bool RemoveElement(T obj)
		{
			lock (list_) return list_.Remove(obj);
		}

		public void RemoveElementAt(int index)
		{
			lock (list_) list_.RemoveAt(index);
		}

		public void RemoveAllElements()
		{
			lock (list_) list_.Clear();
		}
	}
}
