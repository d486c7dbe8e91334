/// <summary>
/// One row of UIItemIconFactory's table: an item id and its icon's sprite name.
/// </summary>
[System.Serializable]
public class TextureIDEntry
{
    public int id;

    public string spriteName;
}
