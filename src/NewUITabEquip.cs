using UnityEngine;

/// <summary>
/// The equipment tab of the backpack: the bag, the four armour parts (head, body, legs, hands, in
/// EquipMaterialController's order) and the player's model. A tap on armour in the bag wears it,
/// a tap on a worn part takes it off; a tap on the model shows the player's status.
/// </summary>
public class NewUITabEquip : MonoBehaviour
{
    public NewUIItemPackageEntry[] itemEntrys;

    public NewUIItemPackageEntry[] equipEntrys;

    public EquipMaterialController equipMaterialController;

    public GameObject dialogStatus;

    public UILabel txtHealth;

    public UILabel txtDamage;

    private void Start()
    {
        for (int i = 0; i < this.itemEntrys.Length; i++)
        {
            UIEventListener.Get(this.itemEntrys[i].imgBt.gameObject).onClick = this.OnItemClick;
        }
        for (int i = 0; i < this.equipEntrys.Length; i++)
        {
            UIEventListener.Get(this.equipEntrys[i].imgBt.gameObject).onClick = this.OnEquipClick;
        }
    }

    private void OnEnable()
    {
        this.Refresh();
    }

    private void OnItemClick(GameObject bt)
    {
        this.Wear(NewUIItemPackageEntry.IndexOf(this.itemEntrys, bt));
    }

    private void OnEquipClick(GameObject bt)
    {
        this.TakeOff(NewUIItemPackageEntry.IndexOf(this.equipEntrys, bt));
    }

    /// <summary>
    /// Puts the armour in the bag slot on its part; what was worn there goes into the slot.
    /// </summary>
    public void Wear(int slot)
    {
        ItemToolProperty tool = Item.GetItemProperty(MonoInstance<World>.instance.itemPackage.itemEntrys[slot].id) as ItemToolProperty;
        if (tool != null && tool.toolType >= ToolType.Helmet && tool.toolType <= ToolType.Gauntlets)
        {
            this.Swap(slot, tool.toolType - ToolType.Helmet);
        }
    }

    /// <summary>
    /// Puts the piece worn on the part into the first empty bag slot.
    /// </summary>
    public void TakeOff(int part)
    {
        ItemPackage bag = MonoInstance<World>.instance.itemPackage;
        for (int i = 0; i < bag.currentCapacity; i++)
        {
            if (bag.itemEntrys[i].id < 0)
            {
                this.Swap(i, part);
                return;
            }
        }
    }

    private void Swap(int slot, int part)
    {
        ItemPackage bag = MonoInstance<World>.instance.itemPackage;
        ItemPackage equip = MonoInstance<World>.instance.player.equipPackage;
        ItemPackageEntry entry = bag.itemEntrys[slot];
        bag.itemEntrys[slot] = equip.itemEntrys[part];
        equip.itemEntrys[part] = entry;
        MonoInstance<AudioManager>.instance.PlayButtonSound();
        this.Refresh();
    }

    /// <summary>
    /// Redraws the slots and dresses the model in the worn armour.
    /// </summary>
    public void Refresh()
    {
        ItemPackage bag = MonoInstance<World>.instance.itemPackage;
        ItemPackage equip = MonoInstance<World>.instance.player.equipPackage;
        for (int i = 0; i < this.itemEntrys.Length; i++)
        {
            this.itemEntrys[i].SetItem(bag.GetItemPackageEntry(i));
        }
        for (int i = 0; i < this.equipEntrys.Length; i++)
        {
            this.equipEntrys[i].SetItem(equip.itemEntrys[i]);
            ItemToolProperty tool = Item.GetItemProperty(equip.itemEntrys[i].id) as ItemToolProperty;
            this.equipMaterialController.ChangeMaterial(i, tool != null ? tool.material : ItemMaterial.None);
        }
        this.SetStatus();
    }

    /// <summary>
    /// Opens or closes the status dialog.
    /// </summary>
    public void ShowPlayerStatus()
    {
        NGUITools.SetActive(this.dialogStatus, !this.dialogStatus.active);
        this.SetStatus();
    }

    private void SetStatus()
    {
        EntityPlayer player = MonoInstance<World>.instance.player;
        this.txtHealth.text = Mathf.RoundToInt(player.health) + "/" + player.maxHealth;
        this.txtDamage.text = player.GetDamage().ToString();
    }
}
