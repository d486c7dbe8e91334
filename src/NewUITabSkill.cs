using UnityEngine;

/// <summary>
/// The skill tab of the package screen: the combat routes and the passive nodes as UISkillEntry
/// buttons. A click selects a node and shows its text; a click on the selected node spends a skill
/// point on it. The reset button refunds every point.
/// </summary>
public class NewUITabSkill : MonoBehaviour
{
    /// <summary>
    /// Slot i of route r is combatEntrys[r * 3 + i].
    /// </summary>
    public UISkillEntry[] combatEntrys;

    public UISkillEntry[] passiveEntrys;

    public UILabel txtSkillPoints;

    public UILabel txtName;

    public UILabel txtDescription;

    public GameObject btReset;

    private UISkillEntry selected;

    private bool started;

    private void Start()
    {
        started = true;
        UIEventListener.Get(btReset).onClick = ResetSkillTree;
        Refresh();
    }

    private void OnEnable()
    {
        if (started)
        {
            Refresh();
        }
    }

    public void HandleSkillEvent(UISkillButtonEvent skillEvent)
    {
        SkillManager skillManager = MonoInstance<World>.instance.player.skillManager;
        SkillNode node;
        if (skillEvent.magicType == UISkillButtonEvent.MagicType.Combat)
        {
            node = skillManager.skillTree.combatSkills.routes[skillEvent.routeIndex][skillEvent.index];
        }
        else
        {
            node = skillManager.skillTree.passiveSkills[skillEvent.index];
        }
        UISkillEntry entry = skillEvent.GetComponent<UISkillEntry>();
        if (entry == selected)
        {
            skillManager.LevelUpSkill(node);
        }
        else
        {
            if (selected != null)
            {
                selected.SetUnselected();
            }
            selected = entry;
            entry.SetSelected();
        }
        txtName.text = node.name;
        txtDescription.text = node.GetDescription();
        Refresh();
    }

    private void ResetSkillTree(GameObject go)
    {
        MonoInstance<World>.instance.player.skillManager.ResetSkillTree();
        Refresh();
    }

    /// <summary>
    /// A combat node is open when it starts a route while none is chosen, or follows a learned node
    /// of the chosen route, as SkillManager.LevelUpSkill allows.
    /// </summary>
    public void Refresh()
    {
        SkillManager skillManager = MonoInstance<World>.instance.player.skillManager;
        SkillRoutes combat = skillManager.skillTree.combatSkills;
        for (int r = 0; r < combat.routes.Length; r++)
        {
            for (int i = 0; i < combat.routes[r].Count; i++)
            {
                bool open = combat.selected < 0 ? i == 0 : combat.selected == r && (i == 0 || combat.routes[r][i - 1].level > 0);
                ShowEntry(combatEntrys[r * 3 + i], combat.routes[r][i], open);
            }
        }
        for (int i = 0; i < skillManager.skillTree.passiveSkills.Count; i++)
        {
            ShowEntry(passiveEntrys[i], skillManager.skillTree.passiveSkills[i], true);
        }
        txtSkillPoints.text = skillManager.SkillPoints.ToString();
    }

    private static void ShowEntry(UISkillEntry entry, SkillNode node, bool open)
    {
        entry.SetLevel(node.level);
        if (open && node.level < node.maxLevel && !node.IsLevelLimited())
        {
            entry.SetSelectable();
        }
        else
        {
            entry.SetUnselectable();
        }
    }
}
