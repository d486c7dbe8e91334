/*
 * Keeps the player's level, experience, skill points and mana, and which combat route supplies the
 * active enchant, magic and gain. Combat getters read skillTree.combatSkills.routes at the type's
 * value minus one, with slot 0 for enchant, 1 for magic and 2 for gain; passive getters read
 * passiveSkills by position. Init builds the skill tree and must run before those getters, and
 * SetLevelUpExperience must come before any experience method. UpdateTimer, fed frame time,
 * recovers one mana whenever the regulator fires, and mana and experience changes are pushed to
 * the status UI.
 */
using UnityEngine;

public class SkillManager
{
	public const int MAX_LEVEL = 60;

	private const int INITIAL_SKILL_POINTS = 0;

	public const int MOUNT_LEVEL_LIMIT = 0;

	public const int SKILL_LEVEL_LIMIT = 0;

	private NewUIPlayerStatus uiPlayerStatus;

	private int experience;

	private int[] levelUpExperience;

	private int level;

	private int skillPoints;

	private int magic;

	public EnchantType enchantType;

	public ProjectileType magicType;

	public GainType gainType;

	public SkillTree skillTree;

	/// <summary>
	/// Cap for RecoveryMagic; Init fills mana up to it.
	/// </summary>
	public int maxMagic = 20;

	private Regulator magicRecoveryTimer;

	public int SkillPoints
	{
		get
		{
			return skillPoints;
		}
		set
		{
			skillPoints = value;
		}
	}

	public int MagicValue
	{
		get
		{
			return magic;
		}
		set
		{
			magic = value;
		}
	}

	public int ExpValue
	{
		get
		{
			return experience;
		}
		set
		{
			experience = value;
		}
	}

	public int Level
	{
		get
		{
			return level;
		}
		set
		{
			// Only the upper bound is clamped; a negative value is stored as given.
			level = Mathf.Min(MAX_LEVEL, value);
		}
	}

	public float EnchantDamage
	{
		get
		{
			if (enchantType == EnchantType.None)
			{
				return 0f;
			}
			// LevelUpSkill stores route + 1 into these types, so subtracting one gives back the
			// route index.
			return skillTree.combatSkills.routes[(int)(enchantType - 1)][0].GetDamage();
		}
	}

	public int EnchantLevel
	{
		get
		{
			if (enchantType == EnchantType.None)
			{
				return 0;
			}
			return skillTree.combatSkills.routes[(int)(enchantType - 1)][0].level;
		}
	}

	public int MagicLevel
	{
		get
		{
			if (magicType == ProjectileType.None)
			{
				return 0;
			}
			return skillTree.combatSkills.routes[(int)(magicType - 1)][1].level;
		}
	}

	public float MagicSpeed
	{
		get
		{
			if (magicType == ProjectileType.None)
			{
				// With no magic type the speed is 2 rather than 0.
				return 2f;
			}
			return skillTree.combatSkills.routes[(int)(magicType - 1)][1].GetSpeed();
		}
	}

	public float MagicDamage
	{
		get
		{
			if (magicType == ProjectileType.None)
			{
				return 0f;
			}
			return skillTree.combatSkills.routes[(int)(magicType - 1)][1].GetDamage();
		}
	}

	public int MagicCost
	{
		get
		{
			if (magicType == ProjectileType.None)
			{
				return 0;
			}
			return skillTree.combatSkills.routes[(int)(magicType - 1)][1].GetMagicCost();
		}
	}

	public float MagicCoolTime
	{
		get
		{
			if (magicType == ProjectileType.None)
			{
				return 0f;
			}
			return skillTree.combatSkills.routes[(int)(magicType - 1)][1].GetCoolTime();
		}
	}

	public float GainAddition
	{
		get
		{
			if (gainType == GainType.None)
			{
				return 0f;
			}
			return skillTree.combatSkills.routes[(int)(gainType - 1)][2].GetGainAddition();
		}
	}

	public float GainDuration
	{
		get
		{
			if (gainType == GainType.None)
			{
				return 0f;
			}
			return skillTree.combatSkills.routes[(int)(gainType - 1)][2].GetDuration();
		}
	}

	public int GainCost
	{
		get
		{
			if (gainType == GainType.None)
			{
				return 0;
			}
			return skillTree.combatSkills.routes[(int)(gainType - 1)][2].GetMagicCost();
		}
	}

	public float GainCoolTime
	{
		get
		{
			if (gainType == GainType.None)
			{
				return 0f;
			}
			return skillTree.combatSkills.routes[(int)(gainType - 1)][2].GetCoolTime();
		}
	}

	public int GainLevel
	{
		get
		{
			if (gainType == GainType.None)
			{
				return 0;
			}
			return skillTree.combatSkills.routes[(int)(gainType - 1)][2].level;
		}
	}

	public float SawSpeedUp
	{
		get
		{
			return skillTree.passiveSkills[0].GetAddition();
		}
	}

	public float PickaxeSpeedUp
	{
		get
		{
			return skillTree.passiveSkills[1].GetAddition();
		}
	}

	public float SwimSpeedUp
	{
		get
		{
			return 1f;
		}
	}

	public int MaxOxygenLevel
	{
		get
		{
			// Until the skill is ready the cap is 10; after that it is 10 times the addition,
			// rounded, so 1.5 gives 15.
			if (!skillTree.passiveSkills[2].Ready())
			{
				return 10;
			}
			return Mathf.RoundToInt(10f * skillTree.passiveSkills[2].GetAddition());
		}
	}

	public float JumpSpeedUp
	{
		get
		{
			return skillTree.passiveSkills[3].GetAddition();
		}
	}

	public bool EnableDoubleJump
	{
		get
		{
			// True only at exactly level 5 of passive skill 3.
			return skillTree.passiveSkills[3].level == 5;
		}
	}

	public float FallDamageReduce
	{
		get
		{
			return skillTree.passiveSkills[4].GetAddition();
		}
	}

	public float HungerExhuastionReduce
	{
		get
		{
			return skillTree.passiveSkills[5].GetAddition();
		}
	}

	public SkillManager(NewUIPlayerStatus uiPlayerStatus)
	{
		this.uiPlayerStatus = uiPlayerStatus;
		magicRecoveryTimer = new Regulator(2f);
	}

	public void SetLevelUpExperience(int[] levelUpExperience)
	{
		this.levelUpExperience = levelUpExperience;
	}

	public void Init()
	{
		experience = 0;
		level = 0;
		skillPoints = INITIAL_SKILL_POINTS;
		magic = maxMagic;
		enchantType = EnchantType.None;
		magicType = ProjectileType.None;
		gainType = GainType.None;
		skillTree = new SkillTree();
		uiPlayerStatus.SetMagic(magic);
	}

	public void UpdateTimer(float deltaTime)
	{
		if (magicRecoveryTimer.IsReady(deltaTime))
		{
			RecoveryMagic(1);
		}
	}

	public void AddExperience(int amount)
	{
		if (amount <= 0)
		{
			return;
		}
		experience += amount;
		if (level >= MAX_LEVEL)
		{
			// Experience added at the cap is discarded and the UI is not refreshed.
			experience = 0;
			return;
		}
		// levelUpExperience[level] is the cost from level to level + 1, and the loop can cross
		// several levels: with costs 100 and 200 from level 0, adding 350 gives level 2 with 50
		// left.
		while (experience >= levelUpExperience[level])
		{
			experience -= levelUpExperience[level];
			level++;
			Platform.FlurryLevelUp(level);
			if (level >= 0)
			{
				// Points are granted only while the new level is non-negative.
				skillPoints++;
			}
			if (level >= MAX_LEVEL)
			{
				// The UI update below still reads index MAX_LEVEL, so the table needs at least
				// MAX_LEVEL + 1 entries.
				experience = 0;
				break;
			}
		}
		uiPlayerStatus.SetExp(level, (float)experience / levelUpExperience[level]);
	}

	public void LevelUp()
	{
		if (level >= MAX_LEVEL)
		{
			return;
		}
		level++;
		if (level >= 0)
		{
			skillPoints++;
		}
		// Leftover experience is dropped rather than carried into the new level.
		experience = 0;
		uiPlayerStatus.SetExp(level, (float)experience / levelUpExperience[level]);
	}

	public bool UseMagic(int cost)
	{
		// Spending exactly the remaining mana is allowed; a shortfall shows an error and deducts
		// nothing.
		if (cost > magic)
		{
			MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_no_mana"]);
			return false;
		}
		magic -= cost;
		uiPlayerStatus.SetMagic(magic);
		return true;
	}

	public void RecoveryMagic(int amount)
	{
		// At or above the cap nothing changes, not even the UI.
		if (magic >= maxMagic)
		{
			return;
		}
		magic += amount;
		if (magic > maxMagic)
		{
			magic = maxMagic;
		}
		uiPlayerStatus.SetMagic(magic);
	}

	public void RefreshUI()
	{
		uiPlayerStatus.SetMagic(magic);
	}

	public bool LevelUpSkill(SkillNode skillNode)
	{
		// Points are checked first, so no node is touched without one.
		if (skillPoints <= 0)
		{
			MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_no_skill_point"]);
			return false;
		}
		NodeCombat nodeCombat = skillNode as NodeCombat;
		if (nodeCombat != null)
		{
			int route = 0;
			int slot = 0;
			bool found = false;
			// Finds the route and the slot within it that hold the node.
			for (route = 0; route < skillTree.combatSkills.routes.Length; route++)
			{
				for (slot = 0; slot < skillTree.combatSkills.routes[route].Count; slot++)
				{
					if (skillTree.combatSkills.routes[route][slot] == nodeCombat)
					{
						found = true;
						break;
					}
				}
				if (found)
				{
					break;
				}
			}
			// A combat node that is not in the tree fails without spending a point.
			if (!found)
			{
				return false;
			}
			// Until a route is chosen, only slot 0, an enchant, can be learned.
			if (skillTree.combatSkills.selected < 0 && slot != 0)
			{
				MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_skill_not_available"]);
				return false;
			}
			// Once a route is chosen, every other route is locked.
			if (skillTree.combatSkills.selected >= 0 && skillTree.combatSkills.selected != route)
			{
				MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_skill_not_available"]);
				return false;
			}
			// Within the chosen route each slot needs the previous slot learned, so the order is
			// enchant, then magic, then gain.
			if (skillTree.combatSkills.selected >= 0 && slot > 0 && skillTree.combatSkills.routes[route][slot - 1].level <= 0)
			{
				MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_skill_not_available"]);
				return false;
			}
			// If the node refuses to level, no point is spent and the route choice stays as it
			// was.
			if (!skillNode.LevelUp())
			{
				return false;
			}
			// The first successful learn fixes the route.
			skillTree.combatSkills.selected = route;
			if (slot == 0)
			{
				enchantType = (EnchantType)(route + 1);
				// Learning an enchant also refreshes the held item's material.
				MonoInstance<World>.instance.handHolder.ChangeCurrentHoldItemMaterial();
			}
			else if (slot == 1)
			{
				magicType = (ProjectileType)(route + 1);
			}
			else if (slot == 2)
			{
				gainType = (GainType)(route + 1);
			}
		}
		else if (!skillNode.LevelUp())
		{
			return false;
		}
		// One point is spent for combat and non-combat nodes alike.
		skillPoints--;
		return true;
	}

	/// <summary>
	/// A stored level above MAX_LEVEL is clamped, and experience is zeroed at MAX_LEVEL.
	/// </summary>
	public void ResetExperience(int level, int experience)
	{
		this.level = Mathf.Min(MAX_LEVEL, level);
		if (this.level == MAX_LEVEL)
		{
			experience = 0;
		}
		// The UI is not updated here; RefreshExperience shows the new values.
		this.experience = experience;
	}

	public void RefreshExperience()
	{
		uiPlayerStatus.SetExp(level, (float)experience / levelUpExperience[level]);
	}

	public void ResetSkillTree()
	{
		// Refunds one point per level and none for a negative level: level 12 gives 12 points.
		skillPoints = INITIAL_SKILL_POINTS + Mathf.Max(0, level);
		skillTree.ResetLevel();
		enchantType = EnchantType.None;
		magicType = ProjectileType.None;
		gainType = GainType.None;
		MonoInstance<World>.instance.handHolder.ChangeCurrentHoldItemMaterial();
		GlobalData.resetTimes++;
		// The reset count is saved under the "Reset" key and reported along with the level.
		PlayerPrefs.SetInt("Reset", GlobalData.resetTimes);
		Platform.FlurryResetLevel(level);
		Platform.FlurryResetTimes(GlobalData.resetTimes);
	}

	public bool CanUseShootMagic()
	{
		// Only these three projectile types allow shooting; None and any other type do not.
		if (magicType != ProjectileType.Fireball && magicType != ProjectileType.IceLance && magicType != ProjectileType.Arcana)
		{
			return false;
		}
		return true;
	}

	public bool CanUseGainMagic()
	{
		if (gainType == GainType.None)
		{
			return false;
		}
		return true;
	}

	public bool CanUseSkill()
	{
		return level >= 0;
	}

	public bool CanUseMount()
	{
		return level >= 0;
	}

	public int LearnedCombatSkillCount
	{
		get
		{
			// Counts learned nodes in the chosen route only; with no route chosen it is 0.
			if (skillTree.combatSkills.selected < 0)
			{
				return 0;
			}
			int count = 0;
			for (int i = 0; i < skillTree.combatSkills.routes[skillTree.combatSkills.selected].Count; i++)
			{
				if (skillTree.combatSkills.routes[skillTree.combatSkills.selected][i].level > 0)
				{
					count++;
				}
			}
			return count;
		}
	}

	public int LearnedPassiveSkillCount
	{
		get
		{
			int count = 0;
			// Counts passive skills whose level is above zero.
			for (int i = 0; i < skillTree.passiveSkills.Count; i++)
			{
				if (skillTree.passiveSkills[i].level > 0)
				{
					count++;
				}
			}
			return count;
		}
	}
}
