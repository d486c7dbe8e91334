using UnityEngine;

/// <summary>
/// Game clocks read by the UI and indicators. World calls UpdateTime every loaded frame and
/// SetSceneTime once the world has loaded, so sceneTime counts from the end of loading.
/// </summary>
public class TimeManager : MonoInstance<TimeManager>
{
	/// <summary>
	/// Scaled game time in seconds.
	/// </summary>
	public float time;

	/// <summary>
	/// Unscaled time in seconds; keeps running while the game is paused.
	/// </summary>
	public float realtime;

	/// <summary>
	/// Unscaled seconds since SetSceneTime.
	/// </summary>
	public float sceneTime;

	private float sceneStartTime;

	private new void Awake()
	{
		base.Awake();
		this.UpdateTime();
		this.sceneStartTime = this.realtime;
	}

	public void UpdateTime()
	{
		this.time = Time.time;
		this.realtime = Time.realtimeSinceStartup;
		this.sceneTime = this.realtime - this.sceneStartTime;
	}

	public void SetSceneTime()
	{
		this.UpdateTime();
		this.sceneStartTime = this.realtime;
		this.sceneTime = 0f;
	}
}
