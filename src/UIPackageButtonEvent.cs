/*
 * Opens the package screen through uiPlaying when the button is clicked.
 */
using UnityEngine;

public class UIPackageButtonEvent : MonoBehaviour {

    public NewUIPlaying uiPlaying;

    void Start()
    {
        GetComponent<UIEventListener>().onClick = ButtonClick;
    }

    private void ButtonClick(GameObject gameObject)
    {
        uiPlaying.ShowUIPackage();
    }
}
