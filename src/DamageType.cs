/// <summary>
/// What caused a hit. Flags: an enchanted or magic hit adds Burning or Frozen to Entity.
/// </summary>
[System.Flags]
public enum DamageType
{
    None = 0,
    Entity = 1,
    Fall = 2,
    Hunger = 4,
    Drown = 8,
    Cactus = 16,
    Burning = 32,
    Frozen = 64
}
