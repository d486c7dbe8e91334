/// <summary>
/// The one-shot effects of SimpleEffectPool, in the order of its prefab list; None plays nothing.
/// </summary>
public enum SimpleEffectType
{
	None = -1,
	Love,
	Smoke,
	Explosion
}
