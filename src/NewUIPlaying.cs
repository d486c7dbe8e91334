using UnityEngine;

/// <summary>
/// The in-game HUD: the quick slots (the first slots of the bag) with the selected one in the hand,
/// the backpack button, the money, the boss health bar, the mount button and the magic buttons.
/// </summary>
public class NewUIPlaying : MonoBehaviour
{
	/// <summary>
	/// Selected quick-slot index, -1 for none.
	/// </summary>
	public int currentSelect;

	public GameObject shortPackage;

	public NewUIItemPackageEntry[] shortEntrys;

	/// <summary>
	/// The backpack button.
	/// </summary>
	public UISprite imgPackage;

	/// <summary>
	/// Blocks the HUD's buttons while the tutorial points at one.
	/// </summary>
	public GameObject buttonMask;

	public UISlider bossHealthBar;

	public GameObject btMount;

	public UILabel txtCoins;

	public UILabel txtGems;

	/// <summary>
	/// Casts the learned shoot magic; shown while the skill tab's route gives one.
	/// </summary>
	public GameObject btShootMagic;

	public NewUICirclePercentage shootMagicCoolDown;

	/// <summary>
	/// Casts the learned gain magic; shown while the skill tab's route gives one.
	/// </summary>
	public GameObject btGainMagic;

	public NewUICirclePercentage gainMagicCoolDown;

	private float shootMagicTime = -1000f;

	private float gainMagicTime = -1000f;

	private void Start()
	{
		for (int i = 0; i < this.shortEntrys.Length; i++)
		{
			UIEventListener.Get(this.shortEntrys[i].imgBt.gameObject).onClick = this.OnShortEntryClick;
		}
		UIEventListener.Get(this.btShootMagic).onClick = this.OnShootMagicClick;
		UIEventListener.Get(this.btGainMagic).onClick = this.OnGainMagicClick;
		this.RefreshMoney();
	}

	private void OnShortEntryClick(GameObject bt)
	{
		this.SetSelect(NewUIItemPackageEntry.IndexOf(this.shortEntrys, bt));
	}

	/// <summary>
	/// Takes the quick slot into the hand.
	/// </summary>
	public void SetSelect(int index)
	{
		MonoInstance<AudioManager>.instance.PlayButtonSound();
		this.currentSelect = index;
		MonoInstance<World>.instance.OnSetItemSelect(index);
	}

	/// <summary>
	/// Redraws the quick slots; a selected slot whose item changed (used up, crafted into, swapped
	/// with a chest) is taken into the hand again.
	/// </summary>
	private void Update()
	{
		World world = MonoInstance<World>.instance;
		if (!world.isLoaded)
		{
			return;
		}
		for (int i = 0; i < this.shortEntrys.Length; i++)
		{
			this.shortEntrys[i].SetItem(world.itemPackage.GetItemPackageEntry(i));
			if (i == this.currentSelect)
			{
				this.shortEntrys[i].SetSelected();
			}
			else
			{
				this.shortEntrys[i].SetUnselected();
			}
		}
		ItemPackageEntry entry = world.itemPackage.GetItemPackageEntry(this.currentSelect);
		if ((entry == null ? -1 : entry.id) != world.handHolder.currentHoldItemId)
		{
			world.OnSetItemSelect(this.currentSelect);
		}
		SkillManager skills = world.player.skillManager;
		this.UpdateMagicButton(this.btShootMagic, this.shootMagicCoolDown, skills.CanUseShootMagic(), this.shootMagicTime, skills.MagicCoolTime);
		this.UpdateMagicButton(this.btGainMagic, this.gainMagicCoolDown, skills.CanUseGainMagic(), this.gainMagicTime, skills.GainCoolTime);
	}

	/// <summary>
	/// Shows the button while its magic is learned, and its ring, filling, while it cools down.
	/// </summary>
	private void UpdateMagicButton(GameObject button, NewUICirclePercentage ring, bool canUse, float castTime, float coolTime)
	{
		NGUITools.SetActive(button, canUse);
		float passed = MonoInstance<TimeManager>.instance.time - castTime;
		if (passed < coolTime)
		{
			ring.Show();
			ring.SetPercentage((int)(passed / coolTime * ring.percentageImg.Length));
		}
		else
		{
			ring.Hide();
		}
	}

	/// <summary>
	/// Spends the cost unless the magic cast at castTime still cools down or the mana is short.
	/// </summary>
	private bool Cast(ref float castTime, float coolTime, int cost)
	{
		float time = MonoInstance<TimeManager>.instance.time;
		if (time - castTime < coolTime || !MonoInstance<World>.instance.player.skillManager.UseMagic(cost))
		{
			return false;
		}
		castTime = time;
		return true;
	}

	/// <summary>
	/// Shoots the magic's projectile along the view from the hand, as the wand does.
	/// </summary>
	private void OnShootMagicClick(GameObject bt)
	{
		EntityPlayer player = MonoInstance<World>.instance.player;
		SkillManager skills = player.skillManager;
		if (!this.Cast(ref this.shootMagicTime, skills.MagicCoolTime, skills.MagicCost))
		{
			return;
		}
		Transform spawn = player.handHolder.arrowSpawnPos;
		MonoInstance<ProjectileFactory>.instance.Create(
			skills.magicType, spawn.position + player.velocity * Time.deltaTime, spawn.rotation, Camera.main.transform.rotation,
			skills.MagicSpeed, skills.MagicDamage, Entity.CollideLayer.Animal, player.pos, skills.MagicLevel);
	}

	/// <summary>
	/// Sets the gain magic's buff on the player and shows it on the screen.
	/// </summary>
	private void OnGainMagicClick(GameObject bt)
	{
		EntityPlayer player = MonoInstance<World>.instance.player;
		SkillManager skills = player.skillManager;
		if (!this.Cast(ref this.gainMagicTime, skills.GainCoolTime, skills.GainCost))
		{
			return;
		}
		player.buffController.SetBuff(skills.gainType, skills.GainAddition, skills.GainDuration);
		MonoInstance<GameSceneController>.instance.uiGainMagic.PlayAnimScreenEffect(skills.gainType);
	}

	public void ShowShortPackage()
	{
		NGUITools.SetActive(this.shortPackage, true);
	}

	public void HideShortPackage()
	{
		NGUITools.SetActive(this.shortPackage, false);
	}

	/// <summary>
	/// The quick slot holding the item, or null.
	/// </summary>
	public NewUIItemPackageEntry GetItemEntry(int itemID)
	{
		for (int i = 0; i < this.shortEntrys.Length; i++)
		{
			ItemPackageEntry entry = MonoInstance<World>.instance.itemPackage.GetItemPackageEntry(i);
			if (entry != null && entry.id == itemID)
			{
				return this.shortEntrys[i];
			}
		}
		return null;
	}

	public void SetBossHealthVisibility(bool visible)
	{
		if (this.bossHealthBar != null)
		{
			NGUITools.SetActive(this.bossHealthBar.gameObject, visible);
		}
	}

	/// <summary>
	/// ratio is the boss's health, 0 to 1.
	/// </summary>
	public void SetBossHealth(float ratio)
	{
		if (this.bossHealthBar != null)
		{
			this.bossHealthBar.value = ratio;
		}
	}

	public void ShowMountButton()
	{
		if (this.btMount != null)
		{
			NGUITools.SetActive(this.btMount, true);
		}
	}

	public void RefreshMoney()
	{
		UIInAppPurchase.ShowMoney(this.txtCoins, this.txtGems);
	}

	public void ShowUIPackage()
	{
		MonoInstance<GameSceneController>.instance.uiPackage.Show();
	}
}
