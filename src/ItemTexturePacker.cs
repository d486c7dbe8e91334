/*
 * Pairs item ids with textures in a serializable list beside one atlas, with no behavior.
 */
using UnityEngine;

[System.Serializable]
public class ItemTextureUnion
{
	public int id;
	public Texture2D texture;
}

public class ItemTexturePacker : MonoBehaviour {
	public ItemTextureUnion[] textureArrayList;
	public AtlasTexture atlas;
}
