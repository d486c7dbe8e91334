/*
 * Forwards jump button input to inputHandler: press and drag-over report down, drag-out and
 * drag-end cancel, and a click reports release.
 */
using UnityEngine;

public class UIPlayingJumpButtonEvent : MonoBehaviour {
    public InputHandler inputHandler;

    void Start()
    {
        UIEventListener listener = GetComponent<UIEventListener>();
        listener.onDragOver = DragOver;
        listener.onDragOut = DragOut;
        listener.onDragEnd = DragEnd;
        listener.onClick = ButtonClick;
        listener.onPress = ButtonPress;
    }

    void DragOver(GameObject go1, GameObject go2)
    {
        inputHandler.OnBtDown(true);
    }

    void DragOut(GameObject go1, GameObject go2)
    {
        inputHandler.OnBtCancel();
    }

    void DragEnd(GameObject go)
    {
        inputHandler.OnBtCancel();
    }

    void ButtonPress(GameObject go, bool isPressed)
    {
        // Passes the pressed state as given, so releasing also calls OnBtDown with false before
        // the click handler runs.
        inputHandler.OnBtDown(isPressed);
    }

    void ButtonClick(GameObject go)
    {
        inputHandler.OnBtUp();
    }

}
