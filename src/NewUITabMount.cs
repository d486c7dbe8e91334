using UnityEngine;

/// <summary>
/// The mount tab of the backpack: the tamed mounts with their feed and favour.
/// </summary>
public class NewUITabMount : MonoBehaviour
{
	public UISlider favorBar;

	public GameObject dialogFeed;

	/// <summary>
	/// Set by the tutorial: a touch beside the feed dialog does not close it.
	/// </summary>
	public bool forbidFeed;

	/// <summary>
	/// Redraws the favour of the selected mount; called every world tick.
	/// </summary>
	public void RefreshFeed()
	{
		if (this.favorBar == null || !base.gameObject.active || MonoInstance<World>.instance == null)
		{
			return;
		}
		TamedEntityManager manager = MonoInstance<World>.instance.tamedEntityManager;
		this.favorBar.value = manager.GetSummoningFavorabilityRatio(manager.selectedEntity);
	}

	public void SetSelect(int index)
	{
		MonoInstance<World>.instance.tamedEntityManager.SetSelect(index);
		this.RefreshFeed();
	}

	public void SetSelectPrev()
	{
		this.SetSelect(MonoInstance<World>.instance.tamedEntityManager.selectedEntity - 1);
	}

	public void SetSelectNext()
	{
		this.SetSelect(MonoInstance<World>.instance.tamedEntityManager.selectedEntity + 1);
	}

	public void HideDialogFeed()
	{
		if (this.dialogFeed != null)
		{
			NGUITools.SetActive(this.dialogFeed, false);
		}
	}
}
