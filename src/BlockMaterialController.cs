using UnityEngine;

/// <summary>
/// The block materials, one per chunk mesh layer: 0 opaque cubes, 1 cut-out plants and pads,
/// 2 water. Chunk sizes its mesh buffers from materialCount.
/// </summary>
public class BlockMaterialController : MonoInstance<BlockMaterialController>
{
	public int materialCount = 3;

	public Material[] materials = new Material[3];
}
