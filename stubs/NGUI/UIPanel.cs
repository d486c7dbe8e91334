// Replacement for NGUI's UIPanel: the clipped area that holds widgets; a scroll moves the panel and shifts clipOffset back, so the area stays put.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
    public Vector2 clipOffset;
    /// <summary>
    /// Width and height of the clipped area in the panel's local units, centred on clipOffset.
    /// </summary>
    public Vector2 clipSize = new Vector2(800f, 480f);

    public Transform cachedTransform
    {
        get { return transform; }
    }

    public GameObject cachedGameObject
    {
        get { return gameObject; }
    }

    /// <summary>
    /// The clipped area's corners in world space: bottom-left, top-left, top-right, bottom-right.
    /// </summary>
    public Vector3[] worldCorners
    {
        get
        {
            float x0 = clipOffset.x - clipSize.x * 0.5f;
            float x1 = clipOffset.x + clipSize.x * 0.5f;
            float y0 = clipOffset.y - clipSize.y * 0.5f;
            float y1 = clipOffset.y + clipSize.y * 0.5f;
            Transform t = transform;
            return new Vector3[]
            {
                t.TransformPoint(new Vector3(x0, y0, 0f)),
                t.TransformPoint(new Vector3(x0, y1, 0f)),
                t.TransformPoint(new Vector3(x1, y1, 0f)),
                t.TransformPoint(new Vector3(x1, y0, 0f)),
            };
        }
    }

    /// <summary>
    /// Nothing is drawn, so there is nothing to rebuild.
    /// </summary>
    public void RebuildAllDrawCalls()
    {
    }
}
