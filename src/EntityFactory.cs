using UnityEngine;

/// <summary>
/// Prototype entities (the prefabs) by entity id, as the spawn tables and mount slots name them.
/// </summary>
public class EntityFactory : MonoInstance<EntityFactory>
{
    /// <summary>
    /// Indexed by entity id; null where an id is unused.
    /// </summary>
    public Entity[] entityList;

    public Entity GetEntityByID(int id)
    {
        if (entityList == null || id < 0 || id >= entityList.Length)
        {
            return null;
        }
        return entityList[id];
    }
}
