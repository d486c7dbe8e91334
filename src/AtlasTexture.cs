/// <summary>
/// A packed texture atlas, set in the inspector of the texture packers; nothing reads it.
/// </summary>
[System.Serializable]
public class AtlasTexture
{
}
