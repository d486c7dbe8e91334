/*
 * Forwards a click on this object to the chest package, selecting the item entry found on the
 * parent object at Start.
 */
using UnityEngine;

public class UIChestPackageItemSelectEvent : MonoBehaviour
{
    public UIChestPackage uiChestPackage;
    public NewUIItemPackageEntry itemEntry;

    void Start()
    {
        itemEntry = transform.parent.GetComponent<NewUIItemPackageEntry>();

        GetComponent<UIEventListener>().onClick = ButtonClick;
    }

    void ButtonClick(GameObject go)
    {
        uiChestPackage.SetSelect(itemEntry);
    }
}
