using UnityEngine;

/// <summary>
/// The wear bar of a package slot: the fill is the durability left, 0 to 1.
/// </summary>
public class UIDurabilityBar : MonoBehaviour
{
    public UISprite imgBar;

    public void Show()
    {
        NGUITools.SetActive(gameObject, true);
    }

    public void Hide()
    {
        NGUITools.SetActive(gameObject, false);
    }

    public void SetDurability(float durability)
    {
        imgBar.fillAmount = durability;
    }
}
