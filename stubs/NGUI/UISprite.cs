// Replacement for NGUI's UISprite: a widget that holds the name of its atlas sprite and how much of it is filled.
public class UISprite : UIWidget
{
    public string spriteName;
    public float fillAmount = 1f;
}
