/*
 * Static timer. Start records a base time, each Step records a timestamp, and EndAndLog returns
 * the seconds since Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyProfiler
{
	private static float timeStart;
	private static List<float>	stepTimeList = new List<float>();

	public static void Start()
	{
		timeStart = Time.realtimeSinceStartup;
		stepTimeList.Clear();
	}

	public static void Step()
	{
		stepTimeList.Add(Time.realtimeSinceStartup);
	}

	public static float EndAndLog(string name)
	{
		float time = Time.realtimeSinceStartup - timeStart;

		if(stepTimeList.Count < 1)
		{
			return time;
		}

		float[] stepTimes = new float[stepTimeList.Count];
		// Turns the step timestamps into gaps between consecutive steps, with the first gap
		// measured from Start.
		stepTimes[0] = stepTimeList[0] - timeStart;
		for(int i = 1; i < stepTimes.Length; i++)
		{
			stepTimes[i] = stepTimeList[i] - stepTimeList[i-1];
		}
		string str = string.Empty;
		for(int i = 0; i < stepTimes.Length; i++)
		{
			str += stepTimes[i] + ",";
		}

		return time;
	}
}
