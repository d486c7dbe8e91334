/// <summary>
/// The first three follow the skill routes: (ProjectileType)(route + 1).
/// </summary>
public enum ProjectileType
{
    None = 0,
    Fireball = 1,
    IceLance = 2,
    Arcana = 3,
    Arrow,
    Poison,
    Vampire,
    HagMagic,
    WandMagic
}
