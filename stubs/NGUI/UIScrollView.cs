// Replacement for NGUI's UIScrollView: drags delivered to its object move the panel's contents; releasing after a drag fires onDragFinished.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragFinished();

    public OnDragFinished onDragFinished;
    public UIProgressBar horizontalScrollBar;
    public UIProgressBar verticalScrollBar;
    public bool canMoveHorizontally = true;
    public bool canMoveVertically;
    /// <summary>
    /// The last drag step; UICenterOnPage projects it ahead by momentumAmount * 0.1.
    /// </summary>
    public Vector3 currentMomentum;
    public float momentumAmount = 35f;

    private UIPanel mPanel;
    private bool mDragged;
    private bool mHasStart;
    private Vector3 mStartPosition;
    private Vector2 mStartClipOffset;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null)
            {
                mPanel = GetComponent<UIPanel>();
            }
            return mPanel;
        }
    }

    private void Awake()
    {
        KeepStart();
    }

    private void KeepStart()
    {
        if (!mHasStart)
        {
            mHasStart = true;
            mStartPosition = transform.localPosition;
            mStartClipOffset = panel != null ? panel.clipOffset : Vector2.zero;
        }
    }

    /// <summary>
    /// Moves the contents by relative, keeping the clipped area where it is.
    /// </summary>
    public void MoveRelative(Vector3 relative)
    {
        KeepStart();
        transform.localPosition = transform.localPosition + relative;
        if (panel != null)
        {
            panel.clipOffset = panel.clipOffset - new Vector2(relative.x, relative.y);
        }
    }

    /// <summary>
    /// Puts the contents back where they were when the scroll view woke, and stops any momentum.
    /// </summary>
    public void ResetPosition()
    {
        KeepStart();
        transform.localPosition = mStartPosition;
        if (panel != null)
        {
            panel.clipOffset = mStartClipOffset;
        }
        currentMomentum = Vector3.zero;
    }

    private void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            mDragged = false;
            currentMomentum = Vector3.zero;
        }
        else if (mDragged)
        {
            mDragged = false;
            if (onDragFinished != null)
            {
                onDragFinished();
            }
        }
    }

    private void OnDrag(Vector2 delta)
    {
        Vector3 step = new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f, 0f);
        mDragged = true;
        currentMomentum = step;
        MoveRelative(step);
    }
}
