/*
 * Shows one pop-up message: Show starts a zoom-in, Update holds it two seconds of TimeManager real
 * time, zooms out and hides it, while RiseUp can shift it upward. A hidden entry is free for
 * reuse.
 */
using UnityEngine;

public class UIMessageEntry : MonoBehaviour
{
	private const float DURATION_TIME = 2;

    public UILabel description;
    public UIAnimationZoom zoomAnimation;
    public UIAnimationTranslate translateAnimation;
	
	private float timeFlag;
	private bool zoomInFlag = false;
	private bool zoomOutFlag = false;
	private bool moveFlag = false;
	private bool showHint = false;
	
	public void Show (MessageUnion message)
	{
		transform.parent.gameObject.SetActive(true);
		
		description.text = message.message;
		showHint = message.showHint;

		NGUITools.SetActive (gameObject, true);
		
		zoomInFlag = true;
		zoomOutFlag = false;
		
		zoomAnimation.direction = UIAnimationZoom.ZoomDirection.In;
		zoomAnimation.Reset();
		
		translateAnimation.Reset(Vector3.zero, Vector3.zero);
	}

	/// <summary>
	/// True while the entry is inactive, meaning it can take a new message.
	/// </summary>
	public bool IsValid ()
	{
		return !gameObject.active;
	}
	
	/// <summary>
	/// True once the zoom-in animation has finished.
	/// </summary>
	public bool IsShowedUp ()
	{
		return !zoomInFlag;
	}
	
	public void Hide ()
	{
		NGUITools.SetActive (gameObject, false);
		
		// The hint appears at the entry's local position, including any rise.
		if (showHint)
		{
			GameSceneController.instance.uiMessage.ShowMessageHint (transform.localPosition);
		}
	}
	
	public void RiseUp (float offset)
	{
		moveFlag = true;
		translateAnimation.AddTargetOffset (new Vector3 (0, offset, 0));
	}
	
	void Update ()
	{
		// The rise runs apart from the zoom, so it continues in any phase.
		if (moveFlag && translateAnimation.Update())
		{
			moveFlag = false;
		}
		
		if (zoomInFlag)
		{
			if (zoomAnimation.Update())
			{
				zoomInFlag = false;
				timeFlag = TimeManager.instance.realtime;
			}
		}
		else
		{
			if (!zoomInFlag && !zoomOutFlag)
			{
				// Example: the zoom-in ends at realtime 10, so the zoom-out starts on the first
				// frame after 12.
				if (TimeManager.instance.realtime - timeFlag > DURATION_TIME)
				{
					zoomOutFlag = true;
					zoomAnimation.direction = UIAnimationZoom.ZoomDirection.Out;
					zoomAnimation.Reset();
				}
			}
			
			if (zoomOutFlag)
			{
				if (zoomAnimation.Update())
				{
					zoomOutFlag = false;
					
					Hide();
				}
			}
		}
	}
}
