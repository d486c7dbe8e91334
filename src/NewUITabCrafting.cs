using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The crafting tab of the backpack: the recipes made from the bag; a tap on one crafts it.
/// </summary>
public class NewUITabCrafting : MonoBehaviour
{
    public GameObject prefabCraftEntry;

    public GameObject craftList;

    public Vector2 craftPosOffset;

    public List<NewUIItemCraftEntry> craftEntrys;

    private void OnEnable()
    {
        this.InstanceCraftEntrys();
    }

    private void InstanceCraftEntrys()
    {
        if (this.craftEntrys != null)
        {
            return;
        }
        this.craftEntrys = NewUIItemCraftEntry.InstanceEntrys(this.prefabCraftEntry, this.craftList, false, this.craftPosOffset);
        foreach (NewUIItemCraftEntry entry in this.craftEntrys)
        {
            entry.imgBt.gameObject.AddComponent<UICompoundSelectButtonEvent>().uiTabCrafting = this;
        }
    }

    /// <summary>
    /// Crafts the entry's recipe when the bag holds its materials.
    /// </summary>
    public void SetSelectItem(NewUIItemCraftEntry itemEntry)
    {
        MonoInstance<AudioManager>.instance.PlayButtonSound();
        MonoInstance<World>.instance.itemConverter.Compound(CompundTable.GetRecipe(itemEntry.compoundID));
    }

    /// <summary>
    /// The entry of that recipe, or null.
    /// </summary>
    public NewUIItemCraftEntry GetCraftEntry(int craftID)
    {
        this.InstanceCraftEntrys();
        return this.craftEntrys.Find(entry => entry.compoundID == craftID);
    }
}
