/*
 * Tab button that passes its tabIndex to uiTabHolder.SetSelect on click.
 */
using UnityEngine;

public class UIPackageTabButtonEvent : MonoBehaviour {

    public NewUITabHolder uiTabHolder;
    public int tabIndex;

    void Start()
    {
        GetComponent<UIEventListener>().onClick = ButtonClick;
    }

    void ButtonClick(GameObject go)
    {
        uiTabHolder.SetSelect(tabIndex);
    }
}
