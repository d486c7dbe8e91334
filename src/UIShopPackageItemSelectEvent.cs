using UnityEngine;

/// <summary>
/// Clicking a slot of the shop's package grid selects the package entry on the parent object.
/// </summary>
public class UIShopPackageItemSelectEvent : MonoBehaviour
{
    public UIShopPackage uiShopPackage;

    void Start()
    {
        GetComponent<UIEventListener>().onClick = ButtonClick;
    }

    void ButtonClick(GameObject go)
    {
        uiShopPackage.SetSelect(transform.parent.GetComponent<NewUIItemPackageEntry>());
    }
}
