using UnityEngine;

/// <summary>
/// The main menu's tutorial overlay: a message box, an arrow and a finger that point at buttons.
/// </summary>
public class UIIntro : MonoBehaviour
{
    public UITutorialMessageEntry messageEntry;

    /// <summary>
    /// The message box positions, in UIMessage.MessagePosition order.
    /// </summary>
    public Vector3[] messagePosition;

    public UISprite rightArrow;

    public UISprite finger;

    public void ShowMessage(string message, UIMessage.MessagePosition position)
    {
        messageEntry.Show(message, messagePosition[(int)position]);
    }

    public void HideMessage()
    {
        messageEntry.ShowOver();
    }
}
