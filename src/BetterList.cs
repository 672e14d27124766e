/*
 * A growable list that exposes its backing array and count as public fields, so callers can index
 * the buffer directly. The array starts at 32 slots and doubles when full. Only the first size
 * slots are meaningful. Removals shift later items down and reset the freed slots to default, and
 * the sort reorders the buffer in place.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class BetterList<T>
{
	public delegate int CompareFunc(T left, T right);

	public T[] buffer;
	public int size;

	public IEnumerator<T> GetEnumerator()
	{
		if (buffer != null)
		{
			for (int i = 0; i < size; i++)
				yield return buffer[i];
		}
	}

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	/// <summary>
	/// Doubles the capacity, with a floor of 32, and copies the old contents across. For example, a
	/// full 32-slot buffer becomes 64 slots.
	/// </summary>
	void AllocateMore()
	{
		T[] newList = (buffer != null) ? new T[Math.Max(buffer.Length << 1, 32)] : new T[32];
		if (buffer != null && size > 0) buffer.CopyTo(newList, 0);
		buffer = newList;
	}

	/// <summary>
	/// Shrinks the buffer to exactly size elements. When the list is empty, the buffer becomes null
	/// instead.
	/// </summary>
	void Trim()
	{
		if (size > 0)
		{
			if (size < buffer.Length)
			{
				T[] newList = new T[size];
				for (int i = 0; i < size; ++i) newList[i] = buffer[i];
				buffer = newList;
			}
		}
		else buffer = null;
	}

	/// <summary>
	/// Only the count is reset. The array and the references it holds stay allocated, and later
	/// calls to Add overwrite them.
	/// </summary>
	public void Clear()
	{
		size = 0;
	}

	public void Release()
	{
		size = 0;
		buffer = null;
	}

	public void Add(T item)
	{
		if (buffer == null || size == buffer.Length) AllocateMore();
		buffer[size++] = item;
	}

	/// <summary>
	/// An index outside 0..size-1 appends the item at the end instead. For size 3 and index 1, the
	/// loop moves slot 2 into slot 3 and slot 1 into slot 2, then writes slot 1.
	/// </summary>
	public void Insert(int index, T item)
	{
		if (buffer == null || size == buffer.Length) AllocateMore();

		if (index > -1 && index < size)
		{
			for (int i = size; i > index; --i) buffer[i] = buffer[i - 1];
			buffer[index] = item;
			++size;
		}
		else Add(item);
	}

	public bool Contains(T item)
	{
		if (buffer == null) return false;
		for (int i = 0; i < size; ++i) if (buffer[i].Equals(item)) return true;
		return false;
	}

	public int IndexOf(T item)
	{
		if (buffer == null) return -1;
		for (int i = 0; i < size; ++i) if (buffer[i].Equals(item)) return i;
		return -1;
	}

	public bool Remove(T item)
	{
		if (buffer != null)
		{
			EqualityComparer<T> comp = EqualityComparer<T>.Default;

			for (int i = 0; i < size; ++i)
			{
				if (comp.Equals(buffer[i], item))
				{
					--size;
					// Freed slots are reset to default so the array keeps no stale reference past
					// size.
					buffer[i] = default(T);
					for (int b = i; b < size; ++b) buffer[b] = buffer[b + 1];
					buffer[size] = default(T);
					return true;
				}
			}
		}
		return false;
	}

	public void RemoveAt(int index)
	{
		if (buffer != null && index > -1 && index < size)
		{
			--size;
			buffer[index] = default(T);
			for (int b = index; b < size; ++b) buffer[b] = buffer[b + 1];
			buffer[size] = default(T);
		}
	}

	/// <summary>
	/// Removes and returns the last item, or returns default(T) when the list is empty.
	/// </summary>
	public T Pop()
	{
		if (buffer != null && size != 0)
		{
			T val = buffer[--size];
			buffer[size] = default(T);
			return val;
		}
		return default(T);
	}

	/// <summary>
	/// Returns the trimmed internal array itself. The list then holds an array with no spare room,
	/// so the next Add reallocates.
	/// </summary>
	public T[] ToArray()
	{
		Trim();
		return buffer;
	}

	/// <summary>
	/// Sorts in place with a bubble sort that repeats passes until none swaps. A list with fewer
	/// than two items never enters the inner loop.
	/// </summary>
	public void Sort(CompareFunc comparer)
	{
		int start = 0;
		int max = size - 1;
		bool changed = true;

		while (changed)
		{
			changed = false;

			for (int i = start; i < max; ++i)
			{
				// Check to see if the item is greater than the next one: if so, swap them
				if (comparer(buffer[i], buffer[i + 1]) > 0)
				{
					T temp = buffer[i];
					buffer[i] = buffer[i + 1];
					buffer[i + 1] = temp;
					changed = true;
				}
				// If we're still swapping items, there is no point in processing the rest of the list
				else if (!changed)
				{
					start = (i == 0) ? 0 : i - 1;
				}
			}
		}
	}
}
