/*
 * Shows an axis-aligned box as a wireframe mesh: SetByAABB resizes the mesh to the box's size and
 * moves the object to the box's centre. Scaling always starts from the vertices captured in Start,
 * so repeated resizes do not compound. The mesh is rebuilt only when the size changes, and Start
 * must run before SetByAABB because it fills the vertex buffers.
 */
using UnityEngine;

public class AABBWireFrame : MonoInstance<AABBWireFrame>
{
    Mesh mesh;
    MeshFilter mf;
    Vector3 meshScale;
    bool isShow;
    Vector3[] initVertices;
    Vector3[] vertices;

    void Start()
    {
        isShow = false;
        renderer.enabled = false;
        mf = GetComponent<MeshFilter>();
        mesh = mf.mesh;
        vertices = mesh.vertices.Clone() as Vector3[];
        initVertices = vertices.Clone() as Vector3[];
        RegenerateMesh(Vector3.one);
    }

    public void Show()
    {
        if (isShow) return;
        isShow = true;
        renderer.enabled = true;
    }

    public void Hide()
    {
        if (!isShow)return;
        isShow = false;
        renderer.enabled = false;
    }

    public void SetByAABB(AABB aabb)
    {
        Vector3 curCenter = aabb.center;
        Vector3 curSize = aabb.size;

        if (curSize != meshScale)
        {
            RegenerateMesh(curSize);
        }

        transform.position = curCenter;
    }

    private void RegenerateMesh(Vector3 size)
    { 
        for (int i = 0; i < vertices.Length; ++i)
        {
            vertices[i] = Vector3.Scale(initVertices[i], size);
        }

        mesh.vertices = vertices;
        meshScale = size;
        mf.mesh = mesh;
    }
}
