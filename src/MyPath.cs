using System.Collections.Generic;

/// <summary>
/// PathFinder's open list: a binary heap with the lowest f_distanceToTarget on top. Each queued
/// point keeps its heap slot in PathPoint.index, and -1 once it leaves the heap.
/// </summary>
public class MyPath
{
    private List<PathPoint> heap = new List<PathPoint>();

    public MyPath()
    {
    }

    public void ClearPath()
    {
        for (int i = 0; i < heap.Count; i++)
        {
            heap[i].index = -1;
        }
        heap.Clear();
    }

    public bool IsPathEmpty()
    {
        return heap.Count == 0;
    }

    public int GetCount()
    {
        return heap.Count;
    }

    public PathPoint AddPoint(PathPoint point)
    {
        point.index = heap.Count;
        heap.Add(point);
        SortBack(point.index);
        return point;
    }

    public PathPoint Dequeue()
    {
        PathPoint top = heap[0];
        int last = heap.Count - 1;
        Put(heap[last], 0);
        heap.RemoveAt(last);
        if (heap.Count > 0)
        {
            SortForward(0);
        }
        top.index = -1;
        return top;
    }

    public void ChangeDistance(PathPoint point, float newF)
    {
        float oldF = point.f_distanceToTarget;
        point.f_distanceToTarget = newF;
        if (newF < oldF)
        {
            SortBack(point.index);
        }
        else
        {
            SortForward(point.index);
        }
    }

    private void Put(PathPoint point, int index)
    {
        heap[index] = point;
        point.index = index;
    }

    /// <summary>
    /// Moves the point at index up while it is cheaper than its parent.
    /// </summary>
    private void SortBack(int index)
    {
        PathPoint point = heap[index];
        while (index > 0)
        {
            int parent = (index - 1) >> 1;
            if (point.f_distanceToTarget >= heap[parent].f_distanceToTarget)
            {
                break;
            }
            Put(heap[parent], index);
            index = parent;
        }
        Put(point, index);
    }

    /// <summary>
    /// Moves the point at index down while a child is cheaper.
    /// </summary>
    private void SortForward(int index)
    {
        PathPoint point = heap[index];
        while (true)
        {
            int child = (index << 1) + 1;
            if (child >= heap.Count)
            {
                break;
            }
            if (child + 1 < heap.Count && heap[child + 1].f_distanceToTarget < heap[child].f_distanceToTarget)
            {
                child++;
            }
            if (heap[child].f_distanceToTarget >= point.f_distanceToTarget)
            {
                break;
            }
            Put(heap[child], index);
            index = child;
        }
        Put(point, index);
    }
}
