/// <summary>
/// The pause screen, opened by GameSceneController.OnPause when the game resumes.
/// </summary>
public class UIPause : NewUIBase
{
	/// <summary>
	/// Redraws the quest list after a mission changed.
	/// </summary>
	public void RefreshQuests()
	{
	}
}
