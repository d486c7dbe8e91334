/// <summary>
/// The pooled block particles of ParticleController, in the order of its prefabList.
/// </summary>
public enum ParticleType
{
	TorchFire,
	Fire
}
