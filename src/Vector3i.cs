/*
 * Integer coordinate value type. Arithmetic and equality work component by component. Equals and
 * GetHashCode agree with ==, so it can key dictionaries and sets. Conversions to and from Vector3
 * are explicit.
 */
using UnityEngine;

/// <summary>
/// Integer block position. The cast from Vector3 floors, since scene coordinates can be negative.
/// </summary>
[System.Serializable]
public struct Vector3i
{
    public int x;
    public int y;
    public int z;

    public static readonly Vector3i Zero = new Vector3i(0, 0, 0);
    public static readonly Vector3i Down = new Vector3i(0, -1, 0);

    public Vector3i(int x, int y, int z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3i operator +(Vector3i a, Vector3i b)
    {
        return new Vector3i(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public static Vector3i operator -(Vector3i a, Vector3i b)
    {
        return new Vector3i(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public static bool operator ==(Vector3i a, Vector3i b)
    {
        return a.x == b.x && a.y == b.y && a.z == b.z;
    }

    public static bool operator !=(Vector3i a, Vector3i b)
    {
        return !(a == b);
    }

    public static explicit operator Vector3i(Vector3 v)
    {
        // FloorToInt sends -0.5 to -1, where a plain int cast would give 0, the neighbouring
        // block.
        return new Vector3i(Mathf.FloorToInt(v.x), Mathf.FloorToInt(v.y), Mathf.FloorToInt(v.z));
    }

    public static explicit operator Vector3(Vector3i v)
    {
        return new Vector3(v.x, v.y, v.z);
    }

    public override bool Equals(object obj)
    {
        // A boxed value of any other type gives false rather than throwing.
        return obj is Vector3i && this == (Vector3i)obj;
    }

    public override int GetHashCode()
    {
        // Overflow wraps, since int arithmetic is unchecked by default. Equal vectors always give
        // equal hashes.
        return (x * 73856093) ^ (y * 19349663) ^ (z * 83492791);
    }

    public override string ToString()
    {
        return "(" + x + ", " + y + ", " + z + ")";
    }
}
