/// <summary>
/// Two skill kinds: Combat (0) and Passive (1).
/// </summary>
public enum SkillType{
	Combat,
	Passive
}
