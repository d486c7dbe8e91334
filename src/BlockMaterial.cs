/*
 * Holds a texture index and a UV rectangle for each distinct face.
 */
using UnityEngine;

public class BlockMaterial
{
	public int[] textureIndexs;

	public Rect[] uvs;

	public BlockMaterial(int differentFacesCount)
	{
		textureIndexs = new int[differentFacesCount];
		uvs = new Rect[differentFacesCount];
	}
}
