// Replacement for NGUI's UIEventListener: turns the NGUI messages its object receives into delegate calls.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);
    public delegate void ObjectDelegate(GameObject go, GameObject dragged);

    /// <summary>
    /// Forwards only click, press, drag, drag end, drag over and drag out; NGUI's listener also
    /// forwards hover, select, scroll, drop, key and submit messages, which this stub ignores.
    /// </summary>
    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public VectorDelegate onDrag;
    public VoidDelegate onDragEnd;
    /// <summary>
    /// Two arguments, as UIPlayingJumpButtonEvent assigns them: this object and the object being dragged.
    /// </summary>
    public ObjectDelegate onDragOver;
    public ObjectDelegate onDragOut;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }

    private void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    private void OnPress(bool isPressed)
    {
        if (onPress != null)
        {
            onPress(gameObject, isPressed);
        }
    }

    private void OnDrag(Vector2 delta)
    {
        if (onDrag != null)
        {
            onDrag(gameObject, delta);
        }
    }

    private void OnDragEnd()
    {
        if (onDragEnd != null)
        {
            onDragEnd(gameObject);
        }
    }

    private void OnDragOver(GameObject dragged)
    {
        if (onDragOver != null)
        {
            onDragOver(gameObject, dragged);
        }
    }

    private void OnDragOut(GameObject dragged)
    {
        if (onDragOut != null)
        {
            onDragOut(gameObject, dragged);
        }
    }
}
