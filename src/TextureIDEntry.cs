/// <summary>
/// One row of UIItemIconFactory's table: the atlas sprite of an item id.
/// </summary>
[System.Serializable]
public class TextureIDEntry
{
    public int id;

    public string spriteName;
}
