using System;
using UnityEngine;

/// <summary>
/// Scales a UI object from 0 to 1 (In) or from 1 to 0 (Out) in real time. Update steps it once and
/// returns true when it has finished.
/// </summary>
[Serializable]
public class UIAnimationZoom : IUIAnimation
{
	public enum ZoomDirection
	{
		In,
		Out
	}

	public Transform target;

	public float duration = 0.2f;

	public ZoomDirection direction;

	private float elapsed;

	public void Reset()
	{
		this.elapsed = 0f;
		this.Apply(0f);
	}

	public bool Update()
	{
		this.elapsed += UITweener.DeltaTime(true);
		float t = this.duration > 0f ? Mathf.Clamp01(this.elapsed / this.duration) : 1f;
		this.Apply(t);
		return t >= 1f;
	}

	private void Apply(float t)
	{
		if (this.target != null)
		{
			this.target.localScale = Vector3.one * (this.direction == ZoomDirection.In ? t : 1f - t);
		}
	}
}
