// Replacement for NGUI's UICamera: the host delivers a touch on a GameObject (Press, Drag, DragOver/DragOut, Click) and it is sent on as NGUI messages.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public enum ClickNotification
    {
        None,
        Always,
    }

    /// <summary>
    /// The touch being delivered: set from Press(go, true) until the release has been handled, null otherwise.
    /// </summary>
    public class MouseOrTouch
    {
        public GameObject pressed;
        public Vector2 delta;
        public Vector2 totalDelta;
        public bool dragStarted;
        public ClickNotification clickNotification = ClickNotification.Always;
    }

    /// <summary>
    /// A touch that has moved farther than this in total no longer counts as a click.
    /// </summary>
    private const float clickDragLimit = 10f;

    public static MouseOrTouch currentTouch;

    /// <summary>
    /// Press starts a touch on go: OnPress(true). Release ends it: OnDragEnd if it was dragged, OnPress(false), then
    /// OnClick unless the touch moved away or clickNotification was set to None; a release with no touch on go
    /// presses it first. Returns false when go is inactive or a switched-off UIButton (nothing is sent then); on
    /// release, whether OnClick was sent.
    /// </summary>
    public static bool Press(GameObject go, bool isPressed)
    {
        if (isPressed)
        {
            if (!CanTouch(go))
            {
                return false;
            }
            currentTouch = new MouseOrTouch();
            currentTouch.pressed = go;
            Send(go, "OnPress", true);
            return true;
        }
        if (currentTouch == null || currentTouch.pressed != go)
        {
            if (!Press(go, true))
            {
                return false;
            }
        }
        MouseOrTouch touch = currentTouch;
        if (touch.dragStarted)
        {
            Send(go, "OnDragEnd", null);
        }
        Send(go, "OnPress", false);
        bool click = touch.clickNotification != ClickNotification.None && CanTouch(go);
        if (click)
        {
            Send(go, "OnClick", null);
        }
        currentTouch = null;
        return click;
    }

    /// <summary>
    /// A tap: Press(go, true) then Press(go, false). Returns whether OnClick was sent.
    /// </summary>
    public static bool Click(GameObject go)
    {
        return Press(go, true) && Press(go, false);
    }

    /// <summary>
    /// Moves the touch on go by delta: OnDrag(delta). Presses go first when no touch on it is under way.
    /// </summary>
    public static bool Drag(GameObject go, Vector2 delta)
    {
        if (currentTouch == null || currentTouch.pressed != go)
        {
            if (!Press(go, true))
            {
                return false;
            }
        }
        currentTouch.delta = delta;
        currentTouch.totalDelta = currentTouch.totalDelta + delta;
        currentTouch.dragStarted = true;
        if (currentTouch.totalDelta.sqrMagnitude > clickDragLimit * clickDragLimit)
        {
            currentTouch.clickNotification = ClickNotification.None;
        }
        Send(go, "OnDrag", delta);
        return true;
    }

    /// <summary>
    /// The dragging touch moves onto go: OnDragOver(pressed object).
    /// </summary>
    public static bool DragOver(GameObject go)
    {
        if (currentTouch == null || go == null)
        {
            return false;
        }
        Send(go, "OnDragOver", currentTouch.pressed);
        return true;
    }

    /// <summary>
    /// The dragging touch leaves go: OnDragOut(pressed object). Leaving the pressed object cancels its click.
    /// </summary>
    public static bool DragOut(GameObject go)
    {
        if (currentTouch == null || go == null)
        {
            return false;
        }
        if (go == currentTouch.pressed)
        {
            currentTouch.clickNotification = ClickNotification.None;
        }
        Send(go, "OnDragOut", currentTouch.pressed);
        return true;
    }

    /// <summary>
    /// Like SendMessage with DontRequireReceiver: calls the named method (private ones too) on every script of an
    /// active go, disabled scripts included, with arg when it is not null.
    /// </summary>
    private static void Send(GameObject go, string message, object arg)
    {
        if (!go.activeInHierarchy)
        {
            return;
        }
        object[] args = arg == null ? new object[0] : new object[] { arg };
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
        {
            MethodInfo method = FindMethod(mb.GetType(), message, args);
            if (method == null)
            {
                continue;
            }
            try
            {
                method.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    private static MethodInfo FindMethod(Type type, string name, object[] args)
    {
        for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (m.Name == name && ps.Length == args.Length && (args.Length == 0 || ps[0].ParameterType.IsInstanceOfType(args[0])))
                {
                    return m;
                }
            }
        }
        return null;
    }

    private static bool CanTouch(GameObject go)
    {
        if (go == null || !go.activeInHierarchy)
        {
            return false;
        }
        UIButton button = go.GetComponent<UIButton>();
        return button == null || button.isEnabled;
    }
}
