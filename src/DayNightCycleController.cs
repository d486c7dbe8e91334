using UnityEngine;

/// <summary>
/// Day clock driven by World.timeTicks (one tick a second). A day is 1200 ticks: noon at 300 (a new
/// world starts there), sunset at 600, midnight at 900 (the boss stage's fixed time), sunrise at
/// 1200. The sky darkens over 120 ticks around sunset and brightens over 120 around sunrise;
/// SkyLightReduce goes from 0 by day to 11 at night (sky light 15 becomes 4).
/// </summary>
public class DayNightCycleController : MonoInstance<DayNightCycleController>
{
	public const int MAX_SKY_LIGHT_REDUCE = 11;

	private const int NOON = 300;

	private const int TWILIGHT = 120;

	public int totalTicksPerDay = 1200;

	public Transform sun;

	public Transform moon;

	/// <summary>
	/// How much sky light is taken off every block (Chunk.GetLightValue). Read by the chunk thread.
	/// </summary>
	public int SkyLightReduce;

	private int timeOfDay;

	public void Initialize(int ticks)
	{
		this.ForceSetTime(ticks);
	}

	/// <summary>
	/// Moves the clock; when the sky light changes, World rebuilds the lit meshes.
	/// </summary>
	public void SetTime(int ticks)
	{
		int reduce = this.SkyLightReduce;
		this.ForceSetTime(ticks);
		if (reduce != this.SkyLightReduce && MonoInstance<World>.instance != null)
		{
			MonoInstance<World>.instance.NeedUpdateSkyLight = true;
		}
	}

	/// <summary>
	/// Sets the clock at once; the caller asks for the relight itself.
	/// </summary>
	public void ForceSetTime(int ticks)
	{
		this.timeOfDay = (ticks % this.totalTicksPerDay + this.totalTicksPerDay) % this.totalTicksPerDay;
		this.SkyLightReduce = Mathf.RoundToInt(MAX_SKY_LIGHT_REDUCE * this.Darkness());
		// The sun stands straight up at noon and the moon opposite it.
		float angle = (float)(this.timeOfDay - NOON) * 360f / (float)this.totalTicksPerDay + 90f;
		if (this.sun != null)
		{
			this.sun.rotation = Quaternion.Euler(angle, 0f, 0f);
		}
		if (this.moon != null)
		{
			this.moon.rotation = Quaternion.Euler(angle + 180f, 0f, 0f);
		}
	}

	/// <summary>
	/// The first tick after ticks at which the morning twilight is over.
	/// </summary>
	public int SetToDayTime(int ticks)
	{
		int morning = NOON - this.totalTicksPerDay / 4 + TWILIGHT / 2;
		int day = ticks / this.totalTicksPerDay;
		if (ticks % this.totalTicksPerDay >= morning)
		{
			day++;
		}
		return day * this.totalTicksPerDay + morning;
	}

	/// <summary>
	/// Full night, between the twilights: monsters spawn.
	/// </summary>
	public bool IsAtNight()
	{
		return this.Darkness() >= 1f;
	}

	/// <summary>
	/// The sun is below the horizon, from sunset to sunrise: the player may sleep.
	/// </summary>
	public bool IsSkyDark()
	{
		return this.DistanceFromMidnight() < this.totalTicksPerDay / 4;
	}

	/// <summary>
	/// 0 by day, 1 by night, linear through the twilights.
	/// </summary>
	private float Darkness()
	{
		return Mathf.Clamp01((float)(this.totalTicksPerDay / 4 + TWILIGHT / 2 - this.DistanceFromMidnight()) / (float)TWILIGHT);
	}

	private int DistanceFromMidnight()
	{
		int d = Mathf.Abs(this.timeOfDay - (NOON + this.totalTicksPerDay / 2));
		return Mathf.Min(d, this.totalTicksPerDay - d);
	}
}
