/*
 * Holds inspector-set texture arrays, atlases and a material count, with no behavior.
 */
using UnityEngine;

public class BlockTexturePacker : MonoBehaviour {
	public Texture2DArray[] textureArrayList;
	public AtlasTexture[] atlasList;
	public int materialCount;
}
