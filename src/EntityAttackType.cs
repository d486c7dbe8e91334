/// <summary>
/// Entity attack kinds: None, Normal, Projectile or Rage, from 0.
/// </summary>
public enum EntityAttackType{
	None,
	Normal,
	Projectile,
	Rage
}
