/// <summary>
/// Gain kinds: None, Heal, Defence or Hypnosis, numbered 0 to 3.
/// </summary>
public enum GainType{
	None,
	Heal,
	Defence,
	Hypnosis
}
