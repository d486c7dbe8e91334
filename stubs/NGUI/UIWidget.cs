// Replacement for NGUI's UIWidget: the plain state of one UI element (colour, depth, size, anchors); nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;
    public int width = 100;
    public int height = 100;
    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint();

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    /// <summary>
    /// What the host lists as on screen: the component is enabled and its object is active in the hierarchy.
    /// </summary>
    public bool isVisible
    {
        get { return enabled && gameObject.activeInHierarchy; }
    }

    /// <summary>
    /// One edge's anchor: a fraction of the target's size plus an offset in pixels. Only kept, not laid out.
    /// </summary>
    [System.Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public float absolute;

        public void Set(float relative, float absolute)
        {
            this.relative = relative;
            this.absolute = absolute;
        }
    }
}
