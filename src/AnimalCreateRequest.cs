using UnityEngine;

/// <summary>
/// A creature waiting to be made by AnimalCreator; pos is in scene coordinates.
/// </summary>
public class AnimalCreateRequest
{
    public AnimalType animalType;
    public Vector3 pos;
    public Quaternion rot;
    public float health;
    public int lastTimeTick;

    public AnimalCreateRequest(AnimalType animalType, Vector3 pos, Quaternion rot, float health, int lastTimeTick)
    {
        this.animalType = animalType;
        this.pos = pos;
        this.rot = rot;
        this.health = health;
        this.lastTimeTick = lastTimeTick;
    }
}
