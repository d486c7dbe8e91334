/*
 * Holds a world's numeric id and its name as a mutable StringBuilder.
 */
using UnityEngine;
using System.Text;

public class WorldInfo
{
    public int id;
    public StringBuilder name;
}
