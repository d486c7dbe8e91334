/*
 * Draws a chunk as one child object per block material, each with its own mesh filter and a
 * renderer using that material. Init must run first to build the children, then CreateFromChunk
 * copies the chunk's per-material vertex, uv, color and index lists into the matching child
 * meshes. Reset only clears the converted flag.
 */
using UnityEngine;

public class ChunkGameObject : MonoBehaviour
{
    public Shader[] shaders;
    public GameObject[] ojHolders;
    private MeshFilter[] meshFilters;
    private MeshRenderer[] meshRenders;

    public Vector3 newPos;

    public bool hasConvertToUnityMesh = false;

    public void Init()
    {
        // Index i of every array here matches material i and the chunk's map i.
        int lenght = MonoInstance<BlockMaterialController>.instance.materialCount;
        meshFilters = new MeshFilter[lenght];
        meshRenders = new MeshRenderer[lenght];
        ojHolders = new GameObject[lenght];

        for (int i = 0; i < ojHolders.Length; i++)
        {
            ojHolders[i] = new GameObject(i.ToString());
            ojHolders[i].transform.parent = transform;
            ojHolders[i].transform.localPosition = Vector3.zero;
            if (i == 0)
            {
                ojHolders[i].layer = 13;
            }
        }

        for (int i = 0; i < ojHolders.Length; i++)
        {
            meshFilters[i] = ojHolders[i].AddComponent<MeshFilter>();
            meshRenders[i] = ojHolders[i].AddComponent<MeshRenderer>();
            meshRenders[i].sharedMaterial = MonoInstance<BlockMaterialController>.instance.materials[i];
        }
    }

    public void Reset()
    {
        hasConvertToUnityMesh = false;
    }

    public void CreateFromChunk(Chunk chunk)
    {
        for (int i = 0; i < ojHolders.Length; i++)
        {
            // Every mesh is cleared even when its index list is empty, so a material with no faces
            // drops its old geometry; vertices are set before triangles because Unity checks
            // triangle indices against the current vertex count.
            meshFilters[i].mesh.Clear();
            if (chunk.indeiceMap[i].size > 0)
            {
                meshFilters[i].mesh.vertices = chunk.verticeMap[i].ToArray();
                meshFilters[i].mesh.uv = chunk.uvMap[i].ToArray();
                meshFilters[i].mesh.colors32 = chunk.colorMap[i].ToArray();
                meshFilters[i].mesh.triangles = chunk.indeiceMap[i].ToArray();
            }
        }
        gameObject.SetActiveRecursively(true);
        hasConvertToUnityMesh = true;
    }
}
