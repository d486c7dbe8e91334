/*
 * Forwards a click to the mount tab as an add-feed event for the package entry found on the parent
 * at Start.
 */
using UnityEngine;

public class UIMountFeedSelectEvent : MonoBehaviour
{
    public NewUITabMount uiMount;
    private NewUIItemPackageEntry itemEntry;

    void Start()
    {
        itemEntry = transform.parent.GetComponent<NewUIItemPackageEntry>();

        GetComponent<UIEventListener>().onClick = ButtonClick;
    }

    void ButtonClick(GameObject go)
    {
        uiMount.HandleAddFeedEvent(itemEntry);
    }
}
