/*
 * A popup that zooms in on Show, holds for 1.2 seconds of TimeManager real time, zooms out and
 * hides itself. Update drives these phases through the two flags. IsValid means the popup is
 * hidden and free, and IsShowedUp means its zoom-in has finished.
 */
using UnityEngine;

public class UIErrorMessage : MonoBehaviour
{
	public void Show(string message)
	{
		this.description.text = message;
		NGUITools.SetActive(base.gameObject, true);
		this.zoomInFlag = true;
		this.zoomOutFlag = false;
		this.zoomAnimation.direction = UIAnimationZoom.ZoomDirection.In;
		this.zoomAnimation.Reset();
	}

	public bool IsValid()
	{
		return !base.gameObject.active;
	}

	public bool IsShowedUp()
	{
		return !this.zoomInFlag;
	}

	public void Hide()
	{
		NGUITools.SetActive(base.gameObject, false);
	}

	private void Update()
	{
		if (this.zoomInFlag)
		{
			// The hold starts timing only once the zoom-in animation reports completion.
			if (this.zoomAnimation.Update())
			{
				this.zoomInFlag = false;
				this.timeFlag = MonoInstance<TimeManager>.instance.realtime;
			}
			return;
		}
		else if (!this.zoomInFlag && !this.zoomOutFlag && MonoInstance<TimeManager>.instance.realtime - this.timeFlag > 1.2f)
		{
			this.zoomOutFlag = true;
			this.zoomAnimation.direction = UIAnimationZoom.ZoomDirection.Out;
			this.zoomAnimation.Reset();
		}
		// The zoom-out is first advanced in the same frame it is started.
		if (this.zoomOutFlag && this.zoomAnimation.Update())
		{
			this.zoomOutFlag = false;
			this.Hide();
		}
	}

	private const float DURATION_TIME = 1.2f;

	public UILabel description;

	public UIAnimationZoom zoomAnimation;

	private float timeFlag;

	private bool zoomInFlag;

	private bool zoomOutFlag;
}
