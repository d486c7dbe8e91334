using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The oven screen: its recipes, its queue of products and the fuel dialog. A tap on a recipe
/// takes its materials from the bag and queues it; a tap on a finished product puts it in the bag;
/// a tap on a fuel in the dialog burns one of it in the oven.
/// </summary>
public class NewUIConverter : NewUIBase
{
    public GameObject prefabCraftEntry;

    public GameObject craftList;

    public Vector2 craftPosOffset;

    public List<NewUIItemCraftEntry> craftEntrys;

    public NewUIItemPackageEntry[] uiQueueEntrys;

    public GameObject btFuel;

    public GameObject dialogFuel;

    public NewUIItemPackageEntry[] fuelEntrys;

    /// <summary>
    /// Set by the tutorial: a touch beside the fuel dialog does not close it.
    /// </summary>
    public bool forbidFuel;

    public UILabel txtFuel;

    public UISlider progressBar;

    public GameObject btClose;

    private ItemConverterController.Converter converter;

    /// <summary>
    /// The bag's fuels, in the order of fuelEntrys.
    /// </summary>
    private List<ItemPackageEntry> fuels = new List<ItemPackageEntry>();

    private void Start()
    {
        UIEventListener.Get(this.btClose).onClick = delegate(GameObject go)
        {
            this.Hide();
        };
        UIEventListener.Get(this.btFuel).onClick = delegate(GameObject go)
        {
            this.ShowDialogFuel();
        };
        for (int i = 0; i < this.fuelEntrys.Length; i++)
        {
            UIEventListener.Get(this.fuelEntrys[i].imgBt.gameObject).onClick = this.OnFuelClick;
        }
        for (int i = 0; i < this.uiQueueEntrys.Length; i++)
        {
            UIEventListener.Get(this.uiQueueEntrys[i].imgBt.gameObject).onClick = this.OnQueueClick;
        }
    }

    /// <summary>
    /// Opens the screen of the oven; an oven without fuel asks for fuel first.
    /// </summary>
    public void Show(ItemConverterController.Converter converter)
    {
        this.converter = converter;
        base.Show();
        this.InstanceCraftEntrys();
        if (converter.fuel > 0)
        {
            this.HideDialogFuel();
        }
        else
        {
            this.ShowDialogFuel();
        }
        this.Refresh();
    }

    private void InstanceCraftEntrys()
    {
        if (this.craftEntrys != null)
        {
            return;
        }
        this.craftEntrys = NewUIItemCraftEntry.InstanceEntrys(this.prefabCraftEntry, this.craftList, true, this.craftPosOffset);
        foreach (NewUIItemCraftEntry entry in this.craftEntrys)
        {
            entry.imgBt.gameObject.AddComponent<UIConverterCompoundSelectButtonEvent>().uiConverter = this;
        }
    }

    /// <summary>
    /// The oven ticks while its screen is open.
    /// </summary>
    private void Update()
    {
        this.Refresh();
    }

    private void Refresh()
    {
        this.txtFuel.text = this.converter.fuel.ToString();
        this.progressBar.value = (float)this.converter.progress / (float)ItemConverterController.CONVERT_TICKS;
        for (int i = 0; i < this.uiQueueEntrys.Length; i++)
        {
            CompundTable.Recipe recipe = i < this.converter.queue.Count ? CompundTable.GetRecipe(this.converter.queue[i]) : null;
            this.uiQueueEntrys[i].SetItem(recipe != null ? new ItemPackageEntry(recipe.productID, recipe.productCount, -1) : null);
            if (i < this.converter.finished)
            {
                this.uiQueueEntrys[i].SetSelected();
            }
            else
            {
                this.uiQueueEntrys[i].SetUnselected();
            }
        }
    }

    /// <summary>
    /// Queues the entry's recipe when the queue has room and the bag holds its materials.
    /// </summary>
    public void HandleCompoundSelectEvent(NewUIItemCraftEntry itemEntry)
    {
        CompundTable.Recipe recipe = CompundTable.GetRecipe(itemEntry.compoundID);
        ItemConverter itemConverter = MonoInstance<World>.instance.itemConverter;
        if (this.converter.queue.Count >= this.uiQueueEntrys.Length || !itemConverter.HasMaterials(recipe))
        {
            return;
        }
        MonoInstance<AudioManager>.instance.PlayButtonSound();
        itemConverter.TakeMaterials(recipe);
        this.converter.queue.Add(recipe.id);
        this.Refresh();
    }

    /// <summary>
    /// A finished product goes into the bag when it fits.
    /// </summary>
    private void OnQueueClick(GameObject bt)
    {
        int i = NewUIItemPackageEntry.IndexOf(this.uiQueueEntrys, bt);
        if (i >= this.converter.finished || !MonoInstance<World>.instance.itemConverter.AddProduct(CompundTable.GetRecipe(this.converter.queue[i])))
        {
            return;
        }
        MonoInstance<AudioManager>.instance.PlayButtonSound();
        this.converter.queue.RemoveAt(i);
        this.converter.finished--;
        this.Refresh();
    }

    public void ShowDialogFuel()
    {
        NGUITools.SetActive(this.dialogFuel, true);
        this.RefreshFuel();
    }

    public void HideDialogFuel()
    {
        NGUITools.SetActive(this.dialogFuel, false);
    }

    private void RefreshFuel()
    {
        this.fuels.Clear();
        foreach (ItemPackageEntry entry in MonoInstance<World>.instance.itemPackage.itemEntrys)
        {
            ItemCommonProperty property = Item.GetItemProperty(entry.id);
            if (property != null && property.burnTime > 0)
            {
                this.fuels.Add(entry);
            }
        }
        for (int i = 0; i < this.fuelEntrys.Length; i++)
        {
            this.fuelEntrys[i].SetItem(i < this.fuels.Count ? this.fuels[i] : null);
        }
    }

    /// <summary>
    /// One of the fuel goes into the oven.
    /// </summary>
    private void OnFuelClick(GameObject bt)
    {
        int i = NewUIItemPackageEntry.IndexOf(this.fuelEntrys, bt);
        if (i >= this.fuels.Count)
        {
            return;
        }
        MonoInstance<AudioManager>.instance.PlayButtonSound();
        this.converter.fuel += Item.GetItemProperty(this.fuels[i].id).burnTime;
        MonoInstance<World>.instance.itemPackage.RemoveItem(this.fuels[i], 1);
        if (MonoInstance<World>.instance.isTutorial)
        {
            MonoInstance<TutorialManager>.instance.IsFuelOK = true;
        }
        this.RefreshFuel();
        this.Refresh();
    }

    /// <summary>
    /// The fuel dialog's slot of that item, or null.
    /// </summary>
    public NewUIItemPackageEntry GetFuelEntry(int fuelID)
    {
        this.RefreshFuel();
        int i = this.fuels.FindIndex(entry => entry.id == fuelID);
        return i >= 0 && i < this.fuelEntrys.Length ? this.fuelEntrys[i] : null;
    }

    public NewUIItemCraftEntry GetCraftEntry(int craftID)
    {
        this.InstanceCraftEntrys();
        return this.craftEntrys.Find(entry => entry.compoundID == craftID);
    }
}
