// Replacement for NGUI's UIButton: a tinted button that can be switched off, which stops touches reaching it.
using UnityEngine;

public class UIButton : UIButtonColor
{
    public Color disabledColor = Color.grey;

    private bool mIsEnabled = true;

    /// <summary>
    /// False works like NGUI's disabled collider: UICamera delivers no press, drag or click to the object.
    /// </summary>
    public bool isEnabled
    {
        get { return mIsEnabled; }
        set
        {
            mIsEnabled = value;
            UpdateColor(value, true);
        }
    }

    /// <summary>
    /// Applies defaultColor or disabledColor at once; there is no fade, so immediate changes nothing.
    /// </summary>
    public void UpdateColor(bool shouldBeEnabled, bool immediate)
    {
        SetColor(shouldBeEnabled ? defaultColor : disabledColor);
    }
}
