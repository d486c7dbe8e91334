// Replacement for NGUI's UIButtonColor: tints the target widget while the object is pressed.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    /// <summary>
    /// The object whose widget is tinted; null means this object.
    /// </summary>
    public GameObject tweenTarget;
    public Color defaultColor = Color.white;
    public Color hover = Color.white;
    public Color pressed = Color.grey;

    protected void SetColor(Color c)
    {
        GameObject go = tweenTarget != null ? tweenTarget : gameObject;
        UIWidget widget = go.GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.color = c;
        }
    }

    /// <summary>
    /// NGUI message. Messages reach disabled components too, so a disabled one leaves the colour alone.
    /// </summary>
    protected void OnPress(bool isPressed)
    {
        if (enabled)
        {
            SetColor(isPressed ? pressed : defaultColor);
        }
    }
}
