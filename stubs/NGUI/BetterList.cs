// Replacement for NGUI's BetterList: a growable array whose buffer is kept on Clear, so chunk meshes can be rebuilt without new allocations.
using System;

public class BetterList<T>
{
    public T[] buffer;
    public int size;

    public T this[int i]
    {
        get { return buffer[i]; }
        set { buffer[i] = value; }
    }

    public void Add(T item)
    {
        if (buffer == null)
        {
            buffer = new T[32];
        }
        else if (size == buffer.Length)
        {
            Array.Resize(ref buffer, size * 2);
        }
        buffer[size++] = item;
    }

    public bool Contains(T item)
    {
        return buffer != null && Array.IndexOf(buffer, item, 0, size) >= 0;
    }

    public bool Remove(T item)
    {
        int index = buffer == null ? -1 : Array.IndexOf(buffer, item, 0, size);
        if (index < 0)
        {
            return false;
        }
        RemoveAt(index);
        return true;
    }

    public void RemoveAt(int index)
    {
        if (index < 0 || index >= size)
        {
            return;
        }
        size--;
        Array.Copy(buffer, index + 1, buffer, index, size - index);
        buffer[size] = default(T);
    }

    /// <summary>
    /// Empties the list and keeps its buffer.
    /// </summary>
    public void Clear()
    {
        size = 0;
    }

    public T[] ToArray()
    {
        T[] result = new T[size];
        if (size > 0)
        {
            Array.Copy(buffer, result, size);
        }
        return result;
    }
}
