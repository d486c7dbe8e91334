/*
 * Forwards a click to the converter as a compound selection, passing the craft entry found on the
 * parent at Start.
 */
using UnityEngine;

public class UIConverterCompoundSelectButtonEvent : MonoBehaviour
{
    public NewUIConverter uiConverter;
    private NewUIItemCraftEntry itemEntry;

    void Start()
    {
        itemEntry = transform.parent.GetComponent<NewUIItemCraftEntry>();

        GetComponent<UIEventListener>().onClick = ButtonClick;
    }

    void ButtonClick(GameObject go)
    {
        uiConverter.HandleCompoundSelectEvent(itemEntry);
    }
}
