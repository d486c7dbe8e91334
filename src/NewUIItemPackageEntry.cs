using UnityEngine;

/// <summary>
/// One slot of a package grid: the item's icon (the slot's button), its count, its wear and the
/// selection highlight.
/// </summary>
public class NewUIItemPackageEntry : MonoBehaviour
{
    public UISprite imgBt;

    public UILabel txtNum;

    public UIDurabilityBar durabilityBar;

    public UISprite imgSelect;

    /// <summary>
    /// A hidden slot shows nothing and takes no click.
    /// </summary>
    public void Show()
    {
        NGUITools.SetActive(imgBt.gameObject, true);
        NGUITools.SetActive(txtNum.gameObject, true);
    }

    public void Hide()
    {
        NGUITools.SetActive(imgBt.gameObject, false);
        NGUITools.SetActive(txtNum.gameObject, false);
        if (durabilityBar != null)
        {
            durabilityBar.Hide();
        }
    }

    public void SetSelected()
    {
        imgSelect.enabled = true;
    }

    public void SetUnselected()
    {
        imgSelect.enabled = false;
    }
}
