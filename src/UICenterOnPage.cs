/*
 * Snaps a scroll view so that a page of items sits in place after each drag. Recenter runs when
 * the component is enabled, and again after each drag-finished callback from the scroll view or
 * its scroll bars. It treats every itemsPerPage-th entry of the list given to SetChildList as the
 * start of a page. It picks the page start nearest a momentum-adjusted anchor and may step to a
 * neighbouring entry when the touch dragged past nextPageThreshold. CenterOn then springs the
 * panel so the target lands on the anchor, and onPageSwitch receives the page index.
 */
using UnityEngine;

public class UICenterOnPage : UnityEngine.MonoBehaviour {
	private void OnEnable()
	{
		this.Recenter();
	}

	private void OnDragFinished()
	{
		if (base.enabled)
		{
			this.Recenter();
		}
	}

	private void OnValidate()
	{
		// Keeps the threshold non-negative, so an entered -50 becomes 50.
		this.nextPageThreshold = Mathf.Abs(this.nextPageThreshold);
	}

	public void Recenter()
	{
		// The scroll view is looked up once and cached; the drag hooks are installed only on that
		// first lookup.
		if (this.mScrollView == null)
		{
			this.mScrollView = NGUITools.FindInParents<UIScrollView>(base.gameObject);
			if (this.mScrollView == null)
			{
				Debug.LogWarning(string.Concat(new object[]
				{
					base.GetType(),
					" requires ",
					typeof(UIScrollView),
					" on a parent object in order to work"
				}), this);
				// Without a parent UIScrollView the component turns itself off after warning.
				base.enabled = false;
				return;
			}
			// Plain assignment replaces any handler already held by these delegates instead of
			// adding to it.
			this.mScrollView.onDragFinished = new UIScrollView.OnDragFinished(this.OnDragFinished);
			if (this.mScrollView.horizontalScrollBar != null)
			{
				this.mScrollView.horizontalScrollBar.onDragFinished = new UIProgressBar.OnDragFinished(this.OnDragFinished);
			}
			if (this.mScrollView.verticalScrollBar != null)
			{
				this.mScrollView.verticalScrollBar.onDragFinished = new UIProgressBar.OnDragFinished(this.OnDragFinished);
			}
		}
		if (this.mScrollView.panel == null)
		{
			return;
		}
		// Until SetChildList has been called there is nothing to page through.
		if (this.mChildObjectList == null)
		{
			return;
		}
		Vector3[] worldCorners = this.mScrollView.panel.worldCorners;
		// The panel's visible width is split into itemsPerPage equal slots.
		float slotWidth = (worldCorners[2].x - worldCorners[0].x) / this.itemsPerPage;
		Vector3 anchor = (worldCorners[2] + worldCorners[0]) * 0.5f;
		// Moves the anchor from the panel center to the center of the first slot. With a width of
		// 400 and 4 items per page, slotWidth is 100 and the shift is 150, so the anchor lands 50
		// from the left edge.
		anchor.x -= slotWidth * ((this.itemsPerPage - 1) / 2f);
		// Shifting the reference against the current momentum (scaled by momentumAmount * 0.1)
		// lets a fling bias which page is chosen. Clearing the momentum afterwards stops the view
		// drifting on its own.
		Vector3 referencePoint = anchor - this.mScrollView.currentMomentum * (this.mScrollView.momentumAmount * 0.1f);
		this.mScrollView.currentMomentum = Vector3.zero;
		float closestSqrDistance = float.MaxValue;
		Transform target = null;
		int closestIndex = 0;
		for (int i = 0; i < this.mChildObjectList.Length; i++)
		{
			// Items from the first inactive one on are ignored, so hidden trailing entries never
			// count as pages.
			if (!this.mChildObjectList[i].active)
			{
				break;
			}
			// Only page-starting entries are candidates; with 4 per page these are indices 0, 4, 8
			// and so on.
			if (i % this.itemsPerPage == 0)
			{
				Transform firstItem = this.mChildObjectList[i].transform;
				float sqrMagnitude = (firstItem.position - referencePoint).sqrMagnitude;
				if (sqrMagnitude < closestSqrDistance)
				{
					closestSqrDistance = sqrMagnitude;
					target = firstItem;
					closestIndex = i;
				}
			}
		}
		// This applies only when the nearest page is the one already centered and the drag passed
		// the threshold. A rightward drag then targets the previous entry and a leftward drag the
		// next one, while closestIndex stays unchanged.
		if (this.nextPageThreshold > 0f && UICamera.currentTouch != null && this.mCenteredObject != null && this.mCenteredObject.transform == this.mChildObjectList[closestIndex].transform)
		{
			Vector2 totalDelta = UICamera.currentTouch.totalDelta;
			if (totalDelta.x > this.nextPageThreshold)
			{
				if (closestIndex > 0)
				{
					target = this.mChildObjectList[closestIndex - 1].transform;
				}
			}
			else if (totalDelta.x < -this.nextPageThreshold && closestIndex < this.mChildObjectList.Length - 1)
			{
				target = this.mChildObjectList[closestIndex + 1].transform;
			}
		}
		// target is null when the list is empty or its first entry is inactive; CenterOn then
		// clears mCenteredObject.
		this.CenterOn(target, anchor);
		if (this.onPageSwitch != null)
		{
			// The reported page is closestIndex divided by itemsPerPage, so index 8 with 4 per
			// page gives page 2.
			this.onPageSwitch(closestIndex / this.itemsPerPage);
		}
	}

	/// <summary>
	/// Works in the panel's local space. Spring-moving the panel by minus (target - center) brings
	/// the target onto the center, with axes the view cannot scroll and z zeroed.
	/// </summary>
	private void CenterOn(Transform target, Vector3 panelCenter)
	{
		if (target != null && this.mScrollView != null && this.mScrollView.panel != null)
		{
			Transform cachedTransform = this.mScrollView.panel.cachedTransform;
			this.mCenteredObject = target.gameObject;
			Vector3 targetLocal = cachedTransform.InverseTransformPoint(target.position);
			Vector3 centerLocal = cachedTransform.InverseTransformPoint(panelCenter);
			Vector3 offset = targetLocal - centerLocal;
			if (!this.mScrollView.canMoveHorizontally)
			{
				offset.x = 0f;
			}
			if (!this.mScrollView.canMoveVertically)
			{
				offset.y = 0f;
			}
			offset.z = 0f;
			SpringPanel.Begin(this.mScrollView.panel.cachedGameObject, cachedTransform.localPosition - offset, this.springStrength).onFinished = this.onFinished;
		}
		else
		{
			this.mCenteredObject = null;
		}
	}

	/// <summary>
	/// Uses the panel's true center, not the first-slot anchor that Recenter uses.
	/// </summary>
	public void CenterOn(Transform target)
	{
		if (this.mScrollView != null && this.mScrollView.panel != null)
		{
			Vector3[] worldCorners = this.mScrollView.panel.worldCorners;
			Vector3 panelCenter = (worldCorners[2] + worldCorners[0]) * 0.5f;
			this.CenterOn(target, panelCenter);
		}
	}

	public void SetChildList(MonoBehaviour[] childList)
	{
		// The order of childList decides which entries start pages.
		this.mChildObjectList = new GameObject[childList.Length];
		for (int i = 0; i < childList.Length; i++)
		{
			this.mChildObjectList[i] = childList[i].gameObject;
		}
	}

	private UIScrollView mScrollView;

	public float springStrength = 8f;

	/// <summary>
	/// Measured against the touch's totalDelta.x; 0 turns the extra step off.
	/// </summary>
	public float nextPageThreshold;

	public SpringPanel.OnFinished onFinished;

	public UICenterOnPage.OnPageSwitch onPageSwitch;

	private GameObject[] mChildObjectList;

	/// <summary>
	/// The last entry centered, used to tell whether a drag began on the page already shown.
	/// </summary>
	private GameObject mCenteredObject;

	/// <summary>
	/// Used as a divisor and modulus, so it must not be 0.
	/// </summary>
	public int itemsPerPage = 4;

	public delegate void OnPageSwitch(int page);
}
