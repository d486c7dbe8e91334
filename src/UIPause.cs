/// <summary>
/// The pause screen, opened by GameSceneController.OnPause when the game resumes. It lists the
/// active missions and pays a completed one's reward when its check button is clicked.
/// </summary>
public class UIPause : NewUIBase
{
	public UIQuestEntry[] questEntrys;

	public override void Show()
	{
		base.Show();
		this.RefreshQuests();
	}

	/// <summary>
	/// Redraws the quest list after a mission changed; a claimed mission is left out until the
	/// controller removes it.
	/// </summary>
	public void RefreshQuests()
	{
		int count = 0;
		MissionController controller = MonoInstance<MissionController>.instance;
		if (controller != null)
		{
			foreach (TopologyNode node in controller.ActivedMission)
			{
				if (!node.mission.IsFinished && count < this.questEntrys.Length)
				{
					this.questEntrys[count++].Show(node.mission);
				}
			}
		}
		for (int i = count; i < this.questEntrys.Length; i++)
		{
			this.questEntrys[i].Hide();
		}
	}

	public void FinishMission(UIQuestEntry entry)
	{
		// The entry's check button is enabled only once its mission is completed.
		entry.mission.OnFinish();
		this.RefreshQuests();
	}
}
