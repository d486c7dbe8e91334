/*
 * Walks an entity along pathPosList one segment at a time, setting its horizontal velocity toward
 * the next point and turning it to face that way, then disables itself after the last point.
 */
using UnityEngine;
using System.Collections.Generic;

public class EntityPathMove : MonoBehaviour {
    
    public Entity entity;

    public int index;
    public Vector3 curStart;
    public List<Vector3> pathPosList = new List<Vector3>();

    private void Start() {
        // Index 1 is the first target, and the entity's position at start serves as the first
        // segment's start.
        index = 1;
        curStart = entity.pos;
    }

    void Update() {
        Vector3 pos = pathPosList[index];
        Vector3 curDir = (pos - curStart).normalized;
        entity.velocity.x = curDir.x * entity.moveSpeed;
        entity.velocity.z = curDir.z * entity.moveSpeed;
        Quaternion rot = Quaternion.LookRotation(new Vector3(curDir.x, 0, curDir.z));
        entity.transform.rotation = Quaternion.Lerp(entity.transform.rotation, rot, Time.deltaTime * 5);
        if (IsArriveTarget(pos, entity.pos)) {
            curStart = pathPosList[index];
            index++;
            if (index >= pathPosList.Count) {
                this.enabled = false;
            }
        }
    }

    public bool IsArriveTarget(Vector3 targetPos, Vector3 curPos) {
        // Arrival means the entity has passed the target along the segment, making the dot product
        // negative, or is within about 0.03 units of it (squared distance under 0.001).
        return Vector3.Dot(targetPos - curStart, targetPos - curPos) < 0f || Vector3.SqrMagnitude(targetPos - curPos) < 0.001f;
    }
}
