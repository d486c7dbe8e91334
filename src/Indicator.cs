/*
 * Holds one map marker: its stored position, the world centerAxis it was recorded under, and
 * showPosition, the point the compass aims at. Hide leaves isActived set, so a hidden marker still
 * counts as active.
 */
using UnityEngine;

public class Indicator : MonoBehaviour
{
	const float DELAY = 2f;

	public bool isActived;
	public Vector2 showPosition;
	public Vector2 position;
	public Vector2i centerAxis;
	float timeFlag;
	bool autoDestruct;
	
	public void SetPosition(Vector2 position, Vector2i centerAxis)
	{
		this.position = position;
		this.showPosition = position;
		transform.position = new Vector3(position.x, 0f, position.y);
		this.centerAxis = centerAxis;
	}
	
	public void ResetPosition()
	{
		// The offset is the stored axis minus the current axis. A stored axis (100,50) against a
		// current axis (80,50) gives (20,0), which moves the marker 20 along x.
		Vector2i diff = new Vector2i(centerAxis.x - MonoInstance<World>.instance.centerAxis.x, centerAxis.z - MonoInstance<World>.instance.centerAxis.z);
		transform.position = new Vector3(position.x + diff.x, 0f, position.y + diff.z);
		this.showPosition = new Vector2(position.x + diff.x, position.y + diff.z);
	}
	
	void Update() 
	{
		// This auto-hides the marker 2 time units after Show, but only while global indicator
		// display is off.
		if(!GlobalData.showIndicator && autoDestruct && MonoInstance<TimeManager>.instance.time - timeFlag > DELAY) {
			Hide();
		}
	}
	
	public void Show(bool autoDestruct)
	{
		this.autoDestruct = autoDestruct;
		timeFlag = MonoInstance<TimeManager>.instance.time;
		gameObject.SetActiveRecursively(true);
	}

	public void Hide()
	{
		gameObject.SetActiveRecursively(false);
	}
}
