/*
 * Saved pair of a mission id and its progress code.
 */
using UnityEngine;

public struct MissionProgressUnion
{
    public int id;
    public int progress;

    public MissionProgressUnion(int id, int progress)
    {
        this.id = id;
        this.progress = progress;
    }
}
