/*
 * Turns compass needles toward each active indicator, measured against the camera's heading on the
 * XZ plane. Update pairs trIndicatorList[i] with IndicatorManager's indicatorList[i] by index, so
 * the two arrays must line up.
 */
using UnityEngine;

public class Compass : MonoBehaviour
{
	public UISprite[] imgIndicator;
	public Transform[] trIndicatorList;
	public Transform trCamera;
	
	public void Show()
	{
		NGUITools.SetActive(gameObject, true);
		for(int i = 0 ; i < imgIndicator.Length ; i++) {
			// A sprite is shown only if the indicator at the same index is active.
			imgIndicator[i].enabled = MonoInstance<IndicatorManager>.instance.indicatorList[i].isActived;
		}
	}
	
	public void Hide()
	{
		NGUITools.SetActive(gameObject, false);
	}
	
	void Update()
	{
		for(int i = 0 ; i < trIndicatorList.Length ; i++) {
			SetIndicator(trIndicatorList[i], MonoInstance<IndicatorManager>.instance.indicatorList[i]);
		}
	}
	
	void SetIndicator(Transform trIndicator, Indicator indicator)
	{
		if(!indicator.isActived)
			return;
		
		Vector3 pos = MonoInstance<World>.instance.player.pos;
		Vector2 relpos = indicator.showPosition - new Vector2(pos.x, pos.z);
		float angle = Vector2.Angle(relpos, Vector2.up);
		if(relpos.x > 0f)
			angle = -angle;
		
		Vector3 forward = trCamera.forward;
		float camAngle = Vector2.Angle(new Vector2(forward.x, forward.z), Vector2.up);
		if(forward.x < 0f)
			camAngle = -camAngle;
		
		// The target bearing plus the camera heading gives the needle's roll. For example, a
		// target due east gives -90, and a camera facing east gives +90, so the needle points
		// straight up.
		trIndicator.localEulerAngles = new Vector3(0f, 0f, angle+camAngle);
	}
}
