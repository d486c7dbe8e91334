/*
 * Closes the converter's fuel dialog on a background click, but ignores the click during the
 * tutorial while fuel is forbidden.
 */
using UnityEngine;

public class UIConverterFuelBackgroundTouchEvent : MonoBehaviour
{
    public NewUIConverter uiConverter;

    // Use this for initialization
    void Start()
    {
        GetComponent<UIEventListener>().onClick = ScreenClick;
    }

    void ScreenClick(GameObject go)
    {
        if (!MonoInstance<World>.instance.isTutorial || !uiConverter.forbidFuel)
        {
            uiConverter.HideDialogFuel();
        }
    }
}
