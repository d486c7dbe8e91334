/*
 * Shows the player status on click and, when mapSizeLevel is not 0, turns the target about the Y
 * axis while the user drags.
 */
using UnityEngine;

public class UIEquipShowStatusEvent : MonoBehaviour
{
    public NewUITabEquip uiTabEquip;
    public Transform target;
    public float speed;

    void Start()
    {
        GetComponent<UIEventListener>().onClick = SpriteClick;
    }

    void SpriteClick(GameObject go)
    {
        uiTabEquip.ShowPlayerStatus();
    }

    void OnDrag(Vector2 delta)
    {
        if (GlobalData.mapSizeLevel == 0) return;
        
        // Keeps a drag from also counting as a click; delta.x 10 at speed 2 turns the target by
        // -10 degrees.
        UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;

        if (target != null)
        {
            target.localRotation = Quaternion.Euler(0, -0.5f * delta.x * speed, 0) * target.localRotation;
        }
    }
}
