/// <summary>
/// A set of block textures, set in the inspector of BlockTexturePacker; nothing reads it.
/// </summary>
[System.Serializable]
public class Texture2DArray
{
}
