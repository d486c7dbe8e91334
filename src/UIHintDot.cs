using UnityEngine;

/// <summary>
/// A dot that flies from a message along a curve to a target and hides there.
/// </summary>
public class UIHintDot : MonoBehaviour
{
	public float duration = 0.6f;

	public float arcHeight = 100f;

	private Vector3 start;

	private Vector3 control;

	private Vector3 end;

	private float elapsed;

	/// <summary>
	/// True while the dot is flying.
	/// </summary>
	public bool IsEnabled
	{
		get
		{
			return base.gameObject.active;
		}
	}

	public void StartBezier(Vector3 start, Vector3 end)
	{
		this.start = start;
		this.end = end;
		this.control = (start + end) * 0.5f + new Vector3(0f, this.arcHeight, 0f);
		this.elapsed = 0f;
		base.transform.localPosition = start;
		NGUITools.SetActive(base.gameObject, true);
	}

	private void Update()
	{
		this.elapsed += UITweener.DeltaTime(true);
		float t = Mathf.Clamp01(this.elapsed / this.duration);
		// Quadratic Bezier through the control point above the middle.
		base.transform.localPosition = (1f - t) * (1f - t) * this.start + 2f * (1f - t) * t * this.control + t * t * this.end;
		if (t >= 1f)
		{
			NGUITools.SetActive(base.gameObject, false);
		}
	}
}
