/*
 * Page button for the mount tab: a click passes its index to uiMount.SetSelect, and the tab calls
 * the other methods to swap the lock sprite, scale the selected button to 1.2 and show the check
 * mark.
 */
using UnityEngine;

public class UIMountPageButtonEvent : MonoBehaviour {

    public NewUITabMount uiMount;
    public int index;
    public UISprite icon;
    public UISprite imgCheck;
    public string lockSpriteName;
    public string normalSpriteaName;

    void Start()
    {
        // Assigning onClick replaces any handler already on the listener.
        GetComponent<UIEventListener>().onClick = ButtonClick;
    }

    void ButtonClick(GameObject go)
    {
        uiMount.SetSelect(index);
    }

    public void SetUnlock()
    {
        icon.spriteName = normalSpriteaName;
    }

    public void SetLock()
    {
        icon.spriteName = lockSpriteName;
    }

    public void SetSelected()
    {
        transform.localScale = new Vector3(1.2f, 1.2f, 1f);
    }

    public void SetUnselected()
    {
        transform.localScale = Vector3.one;
    }

    public void SetChecked()
    {
        imgCheck.enabled = true;
    }

    public void SetUnchecked()
    {
        imgCheck.enabled = false;
    }
}
