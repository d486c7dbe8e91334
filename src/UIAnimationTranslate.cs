using System;
using UnityEngine;

/// <summary>
/// Moves a UI object from its start position by an offset that runs towards a target offset at a
/// fixed speed, in real time. Update steps it once and returns true when it has arrived.
/// </summary>
[Serializable]
public class UIAnimationTranslate : IUIAnimation
{
	public Transform target;

	public float speed = 300f;

	private bool hasOrigin;

	private Vector3 origin;

	private Vector3 offset;

	private Vector3 targetOffset;

	public void Reset(Vector3 offset, Vector3 targetOffset)
	{
		if (!this.hasOrigin && this.target != null)
		{
			this.origin = this.target.localPosition;
			this.hasOrigin = true;
		}
		this.offset = offset;
		this.targetOffset = targetOffset;
		this.Apply();
	}

	public void AddTargetOffset(Vector3 offset)
	{
		this.targetOffset += offset;
	}

	public bool Update()
	{
		Vector3 rest = this.targetOffset - this.offset;
		float step = this.speed * UITweener.DeltaTime(true);
		this.offset = rest.magnitude <= step ? this.targetOffset : this.offset + rest.normalized * step;
		this.Apply();
		return this.offset == this.targetOffset;
	}

	private void Apply()
	{
		if (this.target != null && this.hasOrigin)
		{
			this.target.localPosition = this.origin + this.offset;
		}
	}
}
