/*
 * Switches the portal screen to the tab of this button's PortalType on click.
 */
using UnityEngine;

public class UIPortalSwitchTabEvent : MonoBehaviour {

    public UIPortal uiPortal;
    public PortalType type;

    void Start()
    {
        GetComponent<UIEventListener>().onClick = ButtonClick;
    }

    private void ButtonClick(GameObject go)
    {
        uiPortal.SwitchTab(type);
    }
}
