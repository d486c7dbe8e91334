// Replacement for NGUI's SpringPanel: eases a panel's local position toward a target over frames, then calls onFinished.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target;
    public float strength = 10f;
    public OnFinished onFinished;

    /// <summary>
    /// Starts (or restarts) the spring on go, adding the component if needed. onFinished is cleared; set it on the result.
    /// </summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null)
        {
            sp = go.AddComponent<SpringPanel>();
        }
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }

    private void Update()
    {
        Transform t = transform;
        Vector3 before = t.localPosition;
        // Closes the same share of the remaining distance each second, whatever the frame step.
        float share = 1f - (float)System.Math.Exp(-strength * UITweener.DeltaTime(true));
        Vector3 after = before + (target - before) * share;
        bool arrived = (after - target).sqrMagnitude < 0.01f;
        if (arrived)
        {
            after = target;
        }
        t.localPosition = after;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.clipOffset = panel.clipOffset - new Vector2(after.x - before.x, after.y - before.y);
        }
        if (arrived)
        {
            enabled = false;
            if (onFinished != null)
            {
                onFinished();
            }
        }
    }
}
