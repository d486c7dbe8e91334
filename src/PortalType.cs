/// <summary>
/// Two portal kinds: Main (0) and Dungeon (1).
/// </summary>
public enum PortalType{
	Main,
	Dungeon
}
