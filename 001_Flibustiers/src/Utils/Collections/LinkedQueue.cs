/*
 * A first-in, first-out queue on a linked list that can also remove an item from any position,
 * which lets the loader cancel waiting requests. Dequeue and Peek throw InvalidOperationException
 * when the queue is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Utils.Collections
{
  public class LinkedQueue<T> : IEnumerable<T>
  {
    private readonly LinkedList<T> _items = new LinkedList<T>();

    public void Clear()
    {
      if (_items != null && _items.Count > 0)
        _items.Clear();
    }

    public int Count
    {
      get { return _items.Count; }
    }

    public void Enqueue(T item)
    {
      _items.AddLast(item);
    }

    public T Dequeue()
    {
      if (_items.First == null)
        throw new InvalidOperationException("queue is empty");

      var result = _items.First.Value;
      _items.RemoveFirst();
      
      return result;
    }

    public T Peek()
    {
      if (_items.First == null)
        throw new InvalidOperationException("queue is empty");

      return _items.First.Value;
    }

    public bool Remove(T item)
    {
      // Removes only the first equal item, searching from the front, so the cost grows with the
      // length of the queue.
      return _items.Remove(item);
    }

    public bool RemoveAt(int index)
    {
      // Walks to the given position; an index past the end throws.
      var node = _items.First;
      for (var i = 0; i < index && node != null; i++)
        node = node.Next;
      if (node == null)
        throw new InvalidOperationException("Sequence contains no elements");
      _items.Remove(node);
      return true;
    }

    public bool Contains(T item)
    {
      return _items.Contains(item);
    }

    public IEnumerator<T> GetEnumerator()
    {
      return _items.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }
  }
}
