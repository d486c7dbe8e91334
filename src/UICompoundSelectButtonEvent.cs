/*
 * Forwards a click to the crafting tab, selecting the craft entry found on the parent object at
 * Start.
 */
using UnityEngine;

public class UICompoundSelectButtonEvent : MonoBehaviour
{
    public NewUITabCrafting uiTabCrafting;
    private NewUIItemCraftEntry itemEntry;

    void Start()
    {
        itemEntry = transform.parent.GetComponent<NewUIItemCraftEntry>();

        GetComponent<UIEventListener>().onClick = ButtonClick;
    }

    void ButtonClick(GameObject go)
    {
        uiTabCrafting.SetSelectItem(itemEntry);
    }
}
