using UnityEngine;

/// <summary>
/// The main menu's front page; imgTutotial is the tutorial button.
/// </summary>
public class UIMain : MonoBehaviour
{
    public UISprite imgTutotial;
}
