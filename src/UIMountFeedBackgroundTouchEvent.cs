/*
 * Closes the mount's feed dialog on a background click unless the tutorial is running and feeding
 * is forbidden.
 */
using UnityEngine;

public class UIMountFeedBackgroundTouchEvent : MonoBehaviour
{
    public NewUITabMount uiMount;

    // Use this for initialization
    void Start()
    {
        GetComponent<UIEventListener>().onClick = ScreenClick;
    }

    void ScreenClick(GameObject go)
    {
        if (!MonoInstance<World>.instance.isTutorial || !uiMount.forbidFeed)
        {
            uiMount.HideDialogFeed();
        }
    }
}
