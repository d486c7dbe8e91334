/// <summary>
/// The scene that the interlude scene loads next.
/// </summary>
public enum InterludeType
{
	loadingGame,
	loadingMain
}
