// Replacement for NGUI's UIProgressBar: a bar (also a scroll bar) holding a value from 0 to 1; releasing it reports the end of a drag.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public delegate void OnDragFinished();

    public OnDragFinished onDragFinished;

    private float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }

    protected void OnPress(bool isPressed)
    {
        if (!isPressed && onDragFinished != null)
        {
            onDragFinished();
        }
    }
}
