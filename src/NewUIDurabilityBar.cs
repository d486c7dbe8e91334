/// <summary>
/// The wear bar of an item slot: a sprite filled by the wear left.
/// </summary>
public class NewUIDurabilityBar : UISprite
{
    public void Show()
    {
        this.enabled = true;
    }

    public void Hide()
    {
        this.enabled = false;
    }

    /// <summary>
    /// durability is the wear left, 0 to 1.
    /// </summary>
    public void SetDurability(float durability)
    {
        this.fillAmount = durability;
    }
}
