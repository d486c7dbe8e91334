using UnityEngine;

/// <summary>
/// One item slot of the package screens: the icon button, the count, the wear bar and the
/// selection frame. A hidden slot keeps its button, so an empty slot can still be picked.
/// </summary>
public class NewUIItemPackageEntry : MonoBehaviour
{
    /// <summary>
    /// Raised above the tutorial's button mask (depth 20) while the tutorial points at the slot.
    /// </summary>
    public const int DEPTH_UP = 21;

    public UISprite imgBt;

    public UILabel txtNum;

    public NewUIDurabilityBar durabilityBar;

    public UISprite imgSelected;

    public void Show()
    {
        this.imgBt.enabled = true;
        this.txtNum.enabled = true;
    }

    public void Hide()
    {
        this.imgBt.enabled = false;
        this.txtNum.enabled = false;
        this.durabilityBar.Hide();
    }

    public void SetSelected()
    {
        this.imgSelected.enabled = true;
    }

    public void SetUnselected()
    {
        this.imgSelected.enabled = false;
    }

    public void SetDepthUp()
    {
        this.imgBt.depth += DEPTH_UP;
        this.txtNum.depth += DEPTH_UP;
    }

    public void ResetDepth()
    {
        this.imgBt.depth -= DEPTH_UP;
        this.txtNum.depth -= DEPTH_UP;
    }

    /// <summary>
    /// Shows the entry's icon, count and wear, or hides them for an empty slot or an id without
    /// an icon.
    /// </summary>
    public void SetItem(ItemPackageEntry entry)
    {
        string spriteName = entry == null || entry.id < 0 ? null : MonoInstance<UIItemIconFactory>.instance.spriteNames[entry.id];
        if (string.IsNullOrEmpty(spriteName))
        {
            this.Hide();
            return;
        }
        this.Show();
        this.imgBt.spriteName = spriteName;
        this.txtNum.text = entry.count.ToString();
        if (entry.maxDurability > 0 && entry.maxDurability != entry.durability)
        {
            this.durabilityBar.Show();
            this.durabilityBar.SetDurability((float)entry.durability / (float)entry.maxDurability);
        }
        else
        {
            this.durabilityBar.Hide();
        }
    }

    /// <summary>
    /// The index of the entry whose button is bt in entrys, -1 if none.
    /// </summary>
    public static int IndexOf(NewUIItemPackageEntry[] entrys, GameObject bt)
    {
        for (int i = 0; i < entrys.Length; i++)
        {
            if (entrys[i].imgBt.gameObject == bt)
            {
                return i;
            }
        }
        return -1;
    }
}
