// Stand-ins for Unity's Renderer, MeshRenderer, MeshFilter, Mesh, Material, Shader, Texture and Texture2D: plain state, nothing drawn.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        [NonSerialized] bool ownMaterials;

        public Material sharedMaterial
        {
            get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
            set
            {
                Material[] m = sharedMaterials.Length > 0 ? (Material[])sharedMaterials.Clone() : new Material[1];
                m[0] = value;
                sharedMaterials = m;
            }
        }

        /// <summary>This renderer's own copy of the shared material, made on first use.</summary>
        public Material material
        {
            get
            {
                OwnMaterials();
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownMaterials = true;
            }
        }

        public Material[] materials
        {
            get
            {
                OwnMaterials();
                return (Material[])sharedMaterials.Clone();
            }
            set
            {
                sharedMaterials = (Material[])value.Clone();
                ownMaterials = true;
            }
        }

        void OwnMaterials()
        {
            if (!ownMaterials)
            {
                // Copies keep the source name, while Unity adds " (Instance)" to each material it
                // instantiates for a renderer.
                sharedMaterials = Array.ConvertAll(sharedMaterials, m => m == null ? null : new Material(m));
                ownMaterials = true;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        [NonSerialized] bool ownMesh;

        /// <summary>This filter's own copy of the shared mesh, made on first use.</summary>
        public Mesh mesh
        {
            get
            {
                if (!ownMesh)
                {
                    // The copy keeps the mesh name; Unity names a mesh instance made this way with
                    // an " Instance" suffix.
                    sharedMesh = sharedMesh == null ? new Mesh() : sharedMesh.Copy();
                    ownMesh = true;
                }
                return sharedMesh;
            }
            set
            {
                sharedMesh = value;
                ownMesh = true;
            }
        }
    }

    public class Mesh : Object
    {
        /// <summary>
        /// These are plain fields, so editing an array in place changes the mesh; Unity's mesh
        /// array properties return copies that must be assigned back.
        /// </summary>
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public Color32[] colors32 = new Color32[0];
        public int[] triangles = new int[0];
        public Bounds bounds;

        public Color[] colors
        {
            get => Array.ConvertAll(colors32, c => (Color)c);
            set => colors32 = Array.ConvertAll(value, c => (Color32)c);
        }

        public void Clear()
        {
            vertices = new Vector3[0];
            normals = new Vector3[0];
            uv = new Vector2[0];
            colors32 = new Color32[0];
            triangles = new int[0];
            bounds = new Bounds();
        }

        /// <summary>Per-vertex normals averaged from the faces that use the vertex.</summary>
        public void RecalculateNormals()
        {
            var n = new Vector3[vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
                Vector3 face = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
                n[a] += face;
                n[b] += face;
                n[c] += face;
            }
            normals = Array.ConvertAll(n, v => v.normalized);
        }

        public void RecalculateBounds()
        {
            if (vertices.Length == 0)
            {
                bounds = new Bounds();
                return;
            }
            Vector3 lo = vertices[0], hi = vertices[0];
            foreach (Vector3 v in vertices)
            {
                lo = Vector3.Min(lo, v);
                hi = Vector3.Max(hi, v);
            }
            bounds = new Bounds((lo + hi) * 0.5f, hi - lo);
        }

        internal Mesh Copy()
        {
            return new Mesh
            {
                name = name,
                vertices = (Vector3[])vertices.Clone(),
                normals = (Vector3[])normals.Clone(),
                uv = (Vector2[])uv.Clone(),
                colors32 = (Color32[])colors32.Clone(),
                triangles = (int[])triangles.Clone(),
                bounds = bounds
            };
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        /// <summary>
        /// This is fixed at 2000 whatever the shader, whereas Unity reports the queue the shader
        /// sets unless one is assigned.
        /// </summary>
        public int renderQueue = 2000;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
            renderQueue = source.renderQueue;
        }
    }

    /// <summary>
    /// Unity's Shader.Find returns null for a name it cannot find.
    /// </summary>
    public class Shader : Object
    {
        /// <summary>A shader object with the given name; every name is found.</summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }
}
